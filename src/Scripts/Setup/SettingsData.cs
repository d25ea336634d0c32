/*
 * Serializable settings; new instances default to camera style 0 and language 1.
 */
using System;

[Serializable]
public class SettingsData
{

    public SettingsData()
    {
        cameraStyle = 0;
        language = 1;
    }

    public int cameraStyle;
    public int language;
}
