/*
 * Shows one player's ready card: Initialize binds a Rewired player by id, SetCardHeader and
 * SetData fill in the header, character art and colours, and Update keeps the back button in step
 * with input. A negative id clears the binding and hides the back button, and Update does nothing
 * while no player is bound.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class Ready_PanelController : MonoBehaviour {

    public Player_PanelNavigator mainPanel;
    public SimpleButton backButton;

    public Text cardHeader;
    public Image playerReadyCharacter;
    public Image playerReadyBackground;
    public Image playerReadyFrame;

    [Header("Localized text")]
    public Text txtReadyText;


    private Player player;
    private PlayerType playerType;
    private TextManager textManager;

    private void OnEnable() {
        textManager = GameManager.instance.textManager;

        txtReadyText.text = textManager.GetText("PLS_RDY");
    }

    private void Update() {
        if (player == null) {
            return;
        }

        bool hasAvailableSlots = mainPanel.AreFreeAvailableSlots();
        // The back button hides while this player holds RESET and the main panel reports free
        // slots, and reappears otherwise.
        if (hasAvailableSlots && player.GetButton((int)GameInput.RESET)) {
            backButton.gameObject.SetActive(false);
        } else if (!backButton.gameObject.activeInHierarchy) {
            backButton.gameObject.SetActive(true);
        }
    }

    public void OnClickCancel() {
        // Cancel is ignored while RESET is held, so a press meant for the AI controls does not go
        // back.
        if (player.GetButton((int)GameInput.RESET)) {
            //
            // To avoid unexpected back clicking while writing
            return;
        }
        mainPanel.OnClickCancelFromReady();
    }

    //
    // 1 - MIMETIC
    // ==========================================
    internal void Initialize(int playerId) {
        if (playerId < 0) {
            Reset();
            backButton.gameObject.SetActive(false);
            return;
        }
        this.player = Rewired.ReInput.players.GetPlayer(playerId);
        backButton.gameObject.SetActive(true);
        backButton.SetPlayerId(playerId);
    }

    internal void Reset() {
        player = null;
    }

    internal void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    internal void SetCardHeader(string header) {
        cardHeader.text = header;
    }

    //
    // 2 - CARD INFO
    // ==========================================
    internal void SetData(Sprite img, Color32 readyBg) {
        playerReadyCharacter.sprite = img;
        playerReadyBackground.color = readyBg;
        // The background and the frame share the same ready colour.
        playerReadyFrame.color = readyBg;
    }
}
