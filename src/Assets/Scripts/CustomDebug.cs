using System;
using UnityEngine;

/// <summary>
/// Custom debug logger that filters messages by level and tags each one
/// with the time and the calling object
/// </summary>
public static class CustomDebug
{
    public static LogLevel minLevel = LogLevel.Off;
    private static LogLevel defaultLevel = LogLevel.Info;
    

    public static void Log(UnityEngine.Object caller, object message)
    {
        Log(caller, message, CustomDebug.defaultLevel);
    }

    public static void Log(UnityEngine.Object caller, object message, LogLevel level)
    {
        try
        {
            if (level >= CustomDebug.minLevel)
            {
                UnityEngine.Debug.Log(DateTime.Now.ToLongTimeString() + ": " + caller + " || " + message);
            }
        }
        catch (NullReferenceException e)
        {
            Debug.LogError("Error in custom logger " + e.StackTrace);
            UnityEngine.Debug.Log(Time.time + " " + message);
        }
    }

    public static void Warn(UnityEngine.Object caller, object message)
    {
        Log(caller, message, LogLevel.Warning);
    }

    public static void Error(UnityEngine.Object caller, object message)
    {
        Log(caller, message, LogLevel.Error);
    }
}
