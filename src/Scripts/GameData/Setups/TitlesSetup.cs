/*
 * List of title definitions set in the Inspector, with a lookup by TitleType that returns the
 * first match or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitlesSetup : MonoBehaviour
{
    public List<TitleSetup> titles = new List<TitleSetup>();

    internal TitleSetup GetTitleSetup(TitleType titleType)
    {
        TitleSetup tDef = null;
        TitleSetup output = null;
        for (int i = 0; i < titles.Count; i++)
        {
            tDef = titles[i];
            if (tDef.type == titleType)
            {
                output = tDef;
                break;
            }
        }
        return output;
    }
}

/// <summary>
/// Serializable entry pairing a title type with the id of its text and an icon.
/// </summary>
[System.Serializable]
public class TitleSetup
{
    public TitleType type;
    public string titleTxtId;
    public Sprite icon;
}
