/*
 * Thin file helpers that catch exceptions, log them through Debug and report success as a bool. It
 * also loads and saves SettingsData as JSON in settings.dat under Application.persistentDataPath.
 */
using UnityEngine;
using System.IO;
using System;

public static class DiskUtils
{
    /// <summary>
    /// Starts with a slash because it is appended directly to persistentDataPath.
    /// </summary>
    const string SETTINGS_FILENAME = "/settings.dat";

    public static void Delete(string filePath)
    {
        if (Exists(filePath))
        {
            try
            {
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + "\nStack Trace: " + ex.StackTrace);
            }
        }
    }

    public static bool Exists(string filepath)
    {
        return File.Exists(filepath);
    }

    public static bool Read(string filePath, out string data)
    {
        bool success = false;
        
        // data is empty whenever false is returned, whether the file was missing or the read
        // failed.
        data = string.Empty;
        if (Exists(filePath))
        {
            try
            {
                data = File.ReadAllText(filePath);
                success = true;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + "\nStack Trace: " + ex.StackTrace);
            }
        }

        return success;
    }

    public static bool Write(string filePath, string contents)
    {
        bool success = false;
        
        try
        {
            // CreateText creates the file or overwrites an existing one.
            StreamWriter sw = File.CreateText(filePath);
            sw.Write(contents);
            sw.Close();
            success = true;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + "\nStack Trace: " + ex.StackTrace);
        }

        return success;
    }
      
    public static SettingsData LoadSettings()
    {
        // Defaults are returned when the file is missing or unreadable, or when it parses to null.
        SettingsData data = new SettingsData();

        string path = Application.persistentDataPath + SETTINGS_FILENAME;
        if (DiskUtils.Exists(path))
        {
            try
            {
                SettingsData loaded = JsonUtility.FromJson<SettingsData>(File.ReadAllText(path));
                if (loaded != null)
                {
                    data = loaded;
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Error reading settings file" + ex);
            }
        }

        return data;
    }

    public static void SaveSettings(SettingsData data)
    {
        try
        {
            // Failures are only logged; callers get no result.
            File.WriteAllText(Application.persistentDataPath + SETTINGS_FILENAME, JsonUtility.ToJson(data));
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
}
