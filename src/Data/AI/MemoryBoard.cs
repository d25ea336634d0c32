/*
 * Keeps an AI agent's memory as named entries, each an Element with one slot per supported type:
 * flag, number, position, string, MonoBehaviour reference, waypoint list and plinth-switch list.
 * Writers use SetValue or IncValue, which create a missing entry through AddElement and then fill
 * one slot. Readers use the typed getters, which fetch the entry through GetElement and read the
 * matching slot whatever was last written. Awake seeds an entry for every configured key, Reset
 * zeroes values but keeps the keys, and OnDestroy drops every entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector-editable declaration of one memory entry; InitializeMemory turns each into an entry
/// holding the default value for its type.
/// </summary>
[System.Serializable]
public class BlackboardEntry
{
    public BlackboardItem keyType;
    public string entryName;
}

public class MemoryBoard : MonoBehaviour
{
    /// <summary>
    /// Read once by InitializeMemory during Awake; editing the list later adds no entries by
    /// itself.
    /// </summary>
    public List<BlackboardEntry> keys = new List<BlackboardEntry>();

    /// <summary>
    /// Maps each key to its entry; entries are added one at a time and removed only all at once in
    /// OnDestroy.
    /// </summary>
    private Dictionary<string, Element> mMemoryMap = new Dictionary<string, Element>();

    public bool initialized;

    /// <summary>
    /// Adds a new entry and refuses to replace one: an empty key, a null element or an existing key
    /// logs an error and leaves the map unchanged.
    /// </summary>
    public void AddElement(string key, Element elem)
    {
        if (key.Length <= 0)
        {
            Debug.LogError("An invalid key was provided as Memory entry");
            return;
        }
        if (elem == null)
        {
            Debug.LogError("An invalid value was provided as Memory value");
            return;
        }
        Element existing = null;
        if (mMemoryMap.TryGetValue(key, out existing))
        {
            Debug.LogError("Trying to override an existing element from memory");
        }
        else
        {
            mMemoryMap[key] = elem;
        }
    }

    /// <summary>
    /// Each getter reads one slot of the entry whether or not that slot was ever set, so a key
    /// written only with a float reads false here.
    /// </summary>
    public bool GetBool(string key)
    {
        return GetElement(key).mFlag;
    }

    public float GetFloat(string key)
    {
        return GetElement(key).mNum;
    }

    public MonoBehaviour GetBehaviour(string key)
    {
        return GetElement(key).mBehaviour;
    }

    public List<PlinthSwitch> GetPlinthSwitches(string key)
    {
        return GetElement(key).mPlinthSwitches;
    }

    public string GetString(string key)
    {
        return GetElement(key).mString;
    }

    public Vector3 GetVector(string key)
    {
        return GetElement(key).mPosition;
    }

    public List<AIWaypoint> GetWaypoints(string key)
    {
        return GetElement(key).mWaypoints;
    }

    /// <summary>
    /// Adds num to the stored number, creating the entry at 0 if it is missing, and returns the new
    /// total; for example, two calls with 1.5 on a fresh key return 1.5 and then 3.
    /// </summary>
    public float IncValue(string key, float num)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mNum += num;
        return element.mNum;
    }

    /// <summary>
    /// Creates each configured key with its type's default; a duplicated name only rewrites the
    /// existing entry, because SetValue adds an entry only when the key is absent.
    /// </summary>
    public void InitializeMemory()
    {
        for (int i = 0; i < keys.Count; i++)
        {
            BlackboardEntry blackboardEntry = keys[i];
            switch (blackboardEntry.keyType)
            {
                case BlackboardItem.Boolean:
                    SetValue(blackboardEntry.entryName, false);
                    break;
                case BlackboardItem.Float:
                    SetValue(blackboardEntry.entryName, 0f);
                    break;
                case BlackboardItem.GameObject:
                    SetValue(blackboardEntry.entryName, (GameObject)null);
                    break;
                case BlackboardItem.MonoBehaviour:
                    SetValue(blackboardEntry.entryName, (MonoBehaviour)null);
                    break;
                case BlackboardItem.String:
                    SetValue(blackboardEntry.entryName, string.Empty);
                    break;
                case BlackboardItem.Vector3:
                    SetValue(blackboardEntry.entryName, Vector3.zero);
                    break;
            }
        }
    }

    /// <summary>
    /// Resets the values of every entry; the keys stay, so getters keep finding them after a reset.
    /// </summary>
    public void Reset()
    {
        using (Dictionary<string, Element>.Enumerator enumerator = mMemoryMap.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Reset();
            }
        }
    }

    /// <summary>
    /// A missing key is logged by GetElement and otherwise ignored.
    /// </summary>
    public void Reset(string key)
    {
        Element element = GetElement(key);
        if (element != null)
        {
            element.Reset();
        }
    }

    /// <summary>
    /// Every SetValue overload follows one pattern: find or create the entry, then overwrite only
    /// its own slot and leave the other slots as they were.
    /// </summary>
    public void SetValue(string key, bool flag)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mFlag = flag;
    }

    public void SetValue(string key, float num)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mNum = num;
    }

    public void SetValue(string key, string str)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mString = str;
    }

    public void SetValue(string key, MonoBehaviour behaviour)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mBehaviour = behaviour;
    }

    public void SetValue(string key, Vector3 position)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mPosition = position;
    }

    public void SetValue(string key, List<PlinthSwitch> switches)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mPlinthSwitches = switches;
    }

    public void SetValue(string key, List<AIWaypoint> waypoints)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mWaypoints = waypoints;
    }

    /// <summary>
    /// Sets the position slot one component at a time, with the same result as the Vector3
    /// overload.
    /// </summary>
    public void SetValue(string key, float x, float y, float z)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            element = new Element();
            AddElement(key, element);
        }
        element.mPosition.x = x;
        element.mPosition.y = y;
        element.mPosition.z = z;
    }

    /// <summary>
    /// Awake runs before Start, so the configured keys exist before other components' Start methods
    /// read them.
    /// </summary>
    private void Awake()
    {
        InitializeMemory();
    }

    /// <summary>
    /// Logs the missing key and returns null, so any caller that dereferences the result needs the
    /// key to exist.
    /// </summary>
    private Element GetElement(string key)
    {
        Element element = null;
        if (!TryGetValue(key, out element))
        {
            Debug.LogError("Memory value requested by could not be found, key: " + key);
        }
        return element;
    }

    private void OnDestroy()
    {
        mMemoryMap.Clear();
    }

    /// <summary>
    /// Walks every pair and compares keys with string equality; the result matches a hashed lookup,
    /// but the cost grows with the number of entries.
    /// </summary>
    private bool TryGetValue(string key, out Element elem)
    {
        elem = null;
        using (Dictionary<string, Element>.Enumerator enumerator = mMemoryMap.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, Element> current = enumerator.Current;
                if (current.Key == key)
                {
                    elem = current.Value;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// One memory entry with a slot per supported type; a key has exactly one Element, shared by
    /// all the typed accessors.
    /// </summary>
    public class Element
    {
        public bool mFlag;

        public float mNum;

        public Vector3 mPosition = Vector3.zero;

        public string mString = string.Empty;

        public MonoBehaviour mBehaviour;

        public List<AIWaypoint> mWaypoints;

        public List<PlinthSwitch> mPlinthSwitches;

        /// <summary>
        /// Clears the flag, number, position, string and behaviour slots; the waypoint and
        /// plinth-switch lists keep their references.
        /// </summary>
        public void Reset()
        {
            mFlag = false;
            mNum = 0f;
            mPosition = Vector3.zero;
            mString = string.Empty;
            mBehaviour = null;
        }
    }
}
