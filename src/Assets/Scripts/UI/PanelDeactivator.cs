using UnityEngine;

public class PanelDeactivator : MonoBehaviour {

    public Animator anim;
    public float timeBeforeHide = 3.0f;

    int hide = Animator.StringToHash("Hide");
    /// <summary>
    /// MaxValue means no hide is scheduled.
    /// </summary>
    float visibleUntilTime = float.MaxValue;

    void OnEnable()
    {
        // The countdown restarts on every enable.
        visibleUntilTime = Time.time + timeBeforeHide;
    }

    void Update()
    {
        // Hide the panel once its visible time has elapsed.
        if (visibleUntilTime <= Time.time){
            Hide();
        }
    }

    public void DeactivatePanel ()
    {
        // Clearing the trigger and rebinding drop any pending Hide and the animator state, so the
        // next enable starts fresh.
        gameObject.SetActive(false);

        // Reset animations to keep track since they're conflicting with other stuff.
        anim.ResetTrigger(hide);
        anim.Rebind();
    }

    private void Hide()
    {
        // Cleared before the trigger, so the hide animation is triggered only once per showing.
        visibleUntilTime = float.MaxValue;
        PlayHideAnim();
    }

    private void PlayHideAnim()
    {
        anim.SetTrigger(hide);
    }
}
