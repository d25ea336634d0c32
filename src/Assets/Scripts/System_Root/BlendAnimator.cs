using UnityEngine;

// Blends the blend shapes of a head mesh from one BlendshapeProfile (facial expression) to another.
public class BlendAnimator : MonoBehaviour
{
    public delegate void TransitionFinishedCallback(string state);
    public event TransitionFinishedCallback OnTransitionFinished;

    public SkinnedMeshRenderer meshRenderer;

    private BlendshapeProfile initialProfile;
    private BlendshapeProfile targetProfile;
    private BlendAnimation[] animations = new BlendAnimation[0];
    private bool blending;

    private void Awake()
    {
        if (meshRenderer == null)
        {
            meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    private void Update()
    {
        if (!blending)
        {
            return;
        }

        bool finished = true;
        for (int i = 0; i < animations.Length; i++)
        {
            if (!animations[i].HasFinished())
            {
                animations[i].UpdateBlend();
                finished &= animations[i].HasFinished();
            }
        }

        ApplyWeights();

        if (finished)
        {
            blending = false;
            if (OnTransitionFinished != null)
            {
                OnTransitionFinished(targetProfile.name);
            }
        }
    }

    internal void Initialize(BlendshapeProfile profile)
    {
        initialProfile = profile;
        targetProfile = profile;
        blending = false;

        animations = new BlendAnimation[profile.blendshapes.Length];
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i] = new BlendAnimation(i, profile.blendshapes[i]);
        }

        ApplyWeights();
    }

    internal void BlendTo(BlendshapeProfile profile, float[] animKeys = null)
    {
        targetProfile = profile;
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].BlendTo(profile.blendshapes[i], animKeys);
        }
        blending = true;
    }

    internal void RestartAnimator()
    {
        if (initialProfile != null)
        {
            Initialize(initialProfile);
        }
    }

    // Weight of a blend shape between 0 and 1
    internal float GetBlendingWeight01(int index)
    {
        if (index >= animations.Length)
        {
            return 0f;
        }
        return animations[index].currentWeight / BlendAnimation.MAX_WEIGHT;
    }

    private void ApplyWeights()
    {
        for (int i = 0; i < animations.Length; i++)
        {
            meshRenderer.SetBlendShapeWeight(animations[i].index, animations[i].currentWeight);
        }
    }
}
