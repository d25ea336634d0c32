using UnityEngine;

public class DebugFilter : MonoBehaviour 
{
    [SerializeField] public DebugLevel debugLevel;
    private DebugController debugController;

    void Start ()
    {
        this.debugController = FindObjectOfType<DebugController>();
        this.gameObject.SetActive(false);
        debugController.AddFiltering(this.debugLevel, this.gameObject);
    }

    public void OnLevelChanged(DebugLevel newLevel)
    {
        if (debugController)
        {
            //Modify it in the filter-> to false gameobject and to add in new place
            debugController.ModifyFiltering(debugLevel, newLevel, this.gameObject);
        }
        this.debugLevel = newLevel;
    }
}
