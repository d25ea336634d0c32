/*
 * Drives the sibling Light's intensity from LightCurve over GraphScaleX seconds, scaled by
 * GraphScaleY, and restarts the clock once that span passes; with GraphScaleX 2, at 1 s the curve
 * is read at 0.5.
 */
using UnityEngine;

public class LoopingLightCurves : MonoBehaviour 
{
    public AnimationCurve LightCurve = AnimationCurve.EaseInOut(0.0f,0.0f,1.0f,1.0f);   
    public float GraphScaleX = 1.0f;
    public float GraphScaleY = 1.0f;
    private float startTime;
    private Light lightSource;

    void Start()
    {
        lightSource = GetComponent<Light>();
    }

    void OnEnable()
    {
        startTime = Time.time;
    }

    void Update()
    {
        float t = Time.time - startTime;

        if (t <= GraphScaleX)
        {
            float v = LightCurve.Evaluate(t / GraphScaleX) * GraphScaleY;
            lightSource.intensity = v;
        }
        else
        {
            startTime = Time.time;
        }
    }
}
