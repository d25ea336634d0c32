/*
 * Pulses the alpha of the attached Image between minAlpha and maxAlpha at speed alpha units per
 * second, and restarts from minAlpha each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AlphaBlink : MonoBehaviour {

    public float maxAlpha = 1f;
    public float minAlpha;
    public float speed = 1f;

    private Image image;
    private int direction = 1;        
    private float alpha;

    private void Start() {
        alpha = minAlpha;
        image = GetComponent<Image>();
        UpdateAlpha();
    }

    void OnEnable()
    {
        alpha = minAlpha;
        // OnEnable runs before Start on the first activation, so the Image has to be fetched here
        // too.
        if(image == null)
        {
            image = GetComponent<Image>();
        }
        UpdateAlpha();
    }

    // Update is called once per frame
    void Update ()
    {
        // The new alpha is applied before the bounds are checked, so it can pass a bound by up to
        // one frame's step. For example, with speed 1, deltaTime 0.1 and alpha 0.95, it becomes
        // 1.05 and only then turns downward.
        alpha += (direction * Time.deltaTime * speed);
        UpdateAlpha();
        if (alpha >= maxAlpha) {
            direction = -1;
        } else if (alpha <= minAlpha) {
            direction = 1;
        }
    }

    public void UpdateAlpha()
    {
        Color textColor = image.color;
        textColor.a = alpha;
        image.color = textColor;
    }
}
