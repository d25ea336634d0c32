using UnityEngine;
using UnityEngine.UI;

// Bar over a player showing how charged the throw of its head or item is.
public class PowerBar : MonoBehaviour
{
    public Vector3 offset = new Vector3(0f, 3f, 0f);

    public Canvas canvas;
    public Image fillImage;

    Transform xzTarget;
    Transform yTarget;

    internal float fill
    {
        get { return fillImage.fillAmount; }
        set
        {
            fillImage.fillAmount = value;
            canvas.enabled = value > 0f;
        }
    }

    public void Init(Transform xzTarget, Transform yTarget, Color color)
    {
        this.xzTarget = xzTarget;
        this.yTarget = yTarget;
        fillImage.color = color;
        fill = 0f;
    }

    void LateUpdate()
    {
        if (xzTarget == null || yTarget == null)
        {
            return;
        }

        transform.position = new Vector3(xzTarget.position.x, yTarget.position.y, xzTarget.position.z) + offset;
    }
}
