using System;
using System.Collections.Generic;
using Rewired.Integration.UnityUI;
using UnityEngine;

public class DebugController : MonoBehaviour 
{
    [SerializeField] public bool showDebug;
    [SerializeField] public DebugLevel debugLevel;

    private readonly Dictionary<DebugLevel, List<GameObject>> goFilters;

    RewiredStandaloneInputModule rewiredStandaloneInputModule;
    
    public DebugController ()
    {
        this.goFilters = new Dictionary<DebugLevel, List<GameObject>>() {
            {DebugLevel.Disabled, new List<GameObject>()},
            {DebugLevel.Development, new List<GameObject>()},
            {DebugLevel.Release, new List<GameObject>()}
        };
    }

	void Start () 
    {
        ShowDebugUI(showDebug);
	}
	
	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.F1)) {
            if (showDebug) {
                DisableDebug();
            }
            else {
                EnableDebug();
            }
        }
	}

    void EnableDebug() {
        ShowDebugUI(true);

        this.rewiredStandaloneInputModule = gameObject.transform.root.GetComponentInChildren<RewiredStandaloneInputModule>();

        if (this.rewiredStandaloneInputModule != null) {
            this.rewiredStandaloneInputModule.allowMouseInput = true;
        }
    }

    void DisableDebug() {
        ShowDebugUI(false);

        if(this.rewiredStandaloneInputModule != null) {
            this.rewiredStandaloneInputModule.allowMouseInput = false;
        }
    }

    public void ShowDebugUI(bool show) {
        showDebug = show;

        foreach (KeyValuePair<DebugLevel, List<GameObject>> list in this.goFilters) {
            if(IsLevelEnabled(list.Key)) {
                list.Value.ForEach((go) => go.SetActive(show));
            }
            else {
                list.Value.ForEach((go) => go.SetActive(false));
            }          
        };
    }

    public void AddFiltering(DebugLevel newLevel, GameObject debugObject)
    {
        this.goFilters[newLevel].Add(debugObject);

        if (IsLevelEnabled(newLevel)) {
            debugObject.SetActive(showDebug);
        }
    }

    public bool IsLevelEnabled(DebugLevel level)
    {
        return showDebug && !(this.debugLevel > level);
    }

    public void ModifyFiltering(DebugLevel oldLevel, DebugLevel newLevel, GameObject debugObject)
    {
        debugObject.SetActive(false); 
        this.goFilters[oldLevel].Remove(debugObject);
        this.goFilters[newLevel].Add(debugObject);

        if (IsLevelEnabled(newLevel)) {
            debugObject.SetActive(true);
        }
    }

    public void PrintState()
    {
        PrintLevel(DebugLevel.Development);
        PrintLevel(DebugLevel.Disabled);
        PrintLevel(DebugLevel.Release);
    }

    public void PrintLevel(DebugLevel level)
    {
        List<GameObject> list = this.goFilters[level];
        Debug.Log(level.ToString() + ": " + list.Count);
        foreach(GameObject go in list) {
            Debug.Log("    " + go.name);
        }
    }
}
