using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class DebugComponentFilter : MonoBehaviour
{
    public UnityEngine.Object source;
    public DebugLevel debugLevel;
    public int methodIdx = -1;
    
    private DebugController debugController;
    public List<MethodInfo> availableMethods = new List<MethodInfo>();

    void Awake()
    {
        var guiDebugController = GameObject.Find("GUI/DebugController");

        if (null == guiDebugController) return;

        debugController = guiDebugController.GetComponent<DebugController>();

        if (null == debugController) return;

        debugController.AddFiltering(debugLevel, gameObject);

        RetrieveAvailableMethods();        
    }

    public void RetrieveAvailableMethods()
    {
        if (!source) return;

        availableMethods.Clear();
        
        var methods = source.GetType().GetMethods(BindingFlags.DeclaredOnly
    | BindingFlags.Instance 
    | BindingFlags.Public);

	    for (var i = 0; i < methods.Length; i++) 
        {
            if(!methods[i].IsPublic) continue;

            ParameterInfo[] param = methods[i].GetParameters();

	        if(param.Length != 0) continue;

            availableMethods.Add(methods[i]);
	    }
    }

    public void Draw()
    {
        if(null != debugController && debugController.IsLevelEnabled(this.debugLevel)
            && 0 <= methodIdx && methodIdx < availableMethods.Count) {
            availableMethods[methodIdx].Invoke(source, null);
        }
    }

    public void OnLevelChanged(DebugLevel newLevel)
    {
        if (debugController)
        {
            //Modify it in the filter-> to false gameobject and to add in new place
            debugController.ModifyFiltering(debugLevel, newLevel, gameObject);
        }
        this.debugLevel = newLevel;
    }
}
