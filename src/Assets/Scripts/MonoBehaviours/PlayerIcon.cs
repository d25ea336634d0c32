/*
 * Floating player-number label that follows a player. Init sets the color and label and stores two
 * transforms: x and z come from one and y from the other to form the target point. Update eases
 * the icon toward that point plus offset, and hides the canvas while the player's useHead is
 * holding.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerIcon : MonoBehaviour
{
    public Vector3 offset = new Vector3(0f, 2.5f, 0f);

    public Canvas canvas;
    public CanvasGroup canvasGroup;
    public Image image;
    public TextMeshProUGUI text;

    public Animator anim;

    Transform xzTarget;
    Transform yTarget;
    UseHead useHead;
    PlayerNumber playerNumber;
    bool textInitialized;

    // ANIMATION HASHES
    int disappear = Animator.StringToHash("Disappear");

    void PlayDisappearAnim()
    {
        anim.SetTrigger(disappear);
    }

    public void OnEnable()
    {
        // Before Init the targets are null, so enabling does nothing; after Init it snaps to the
        // target point without the offset.
        if (xzTarget == null)
        {
            return;
        }

        if (yTarget == null)
        {
            return;
        }

        this.transform.position = new Vector3(xzTarget.position.x, yTarget.position.y, xzTarget.position.z);

        // textInitialized stays false within this class, so each enable re-reads the label from
        // textManager.
        if(textInitialized == false)
        {
            this.text.text = GameManager.instance.textManager.GetPlayerNumber(playerNumber);
        }
    }

    public void Init(PlayerController player, PlayerNumber playerNumber, Transform xzTarget, Transform yTarget, Color color)
    {
        this.image.color = color;
        this.text.color = color;

        this.xzTarget = xzTarget;
        this.yTarget = yTarget;
    
        this.text.text = GameManager.instance.textManager.GetPlayerNumber(playerNumber);
        this.useHead = player.useHead;
        this.playerNumber = playerNumber;
    }

    public void Disappear()
    {
        PlayDisappearAnim();
    }

    void Update()
    {
        // At zero alpha the icon is fully faded and skips all work, including the canvas toggle.
        if (canvasGroup.alpha <= 0)
        {
            return;
        }
        else if (useHead.holding)
        {
            this.canvas.enabled = false;
        }
        else
        {
            this.canvas.enabled = true;
            Vector3 targetPosition = new Vector3(xzTarget.position.x, yTarget.position.y, xzTarget.position.z);
            // A factor of 0.9 moves the icon 90% of the remaining distance each frame, so it
            // trails the target only slightly.
            transform.position = Vector3.Lerp(transform.position, targetPosition + offset, 0.9f);
        }
    }
}
