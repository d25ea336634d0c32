/*
 * Persistent singleton holding the graphics options: resolution index, shadows and aliasing. It
 * stores them as three 32-bit ints in a binary file under persistentDataPath. The first instance
 * builds the resolution table, loads and applies any saved file, then survives scene loads; later
 * instances destroy themselves. Save writes the current fields. Load applies them only when the
 * file is exactly twelve bytes long.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicsSettingsController : MonoBehaviour
{
    public static GraphicsSettingsController Instance;
    /// <summary>
    /// Key into resolutions, valid from 0 to 3. Any other value makes SetResolution throw
    /// KeyNotFoundException.
    /// </summary>
    public int resolutionIndex = 1;
    public int shadows = 1;
    public int aliasing = 1;
    private string fileName = "/graphicsSettings.dat";
    private Dictionary<int, Resolution> resolutions = new Dictionary<int, Resolution>();
    
    /// <summary>
    /// Ensure that the Singleton is only available in Instance
    /// </summary>
    private GraphicsSettingsController() { }
    
    private void Awake()
    {
        if (Instance == null)
        {
            // The table must be built before Load, because loading calls SetResolution through
            // BindData.
            InitResolutionOptions();
            Load();
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if(Instance != this)
        {                        
            Destroy(gameObject);
        }                        
    }

    private void InitResolutionOptions()
    {        
        resolutions.Add(0, new Resolution(1024, 768));
        resolutions.Add(1, new Resolution(1280, 720));
        resolutions.Add(2, new Resolution(1280, 800));
        resolutions.Add(3, new Resolution(1920, 1080));             
    }

    public void SetResolution(int newResolutionIndex)
    {
        resolutionIndex = newResolutionIndex;
        // Always requests full screen.
        Screen.SetResolution(resolutions[resolutionIndex].Width, resolutions[resolutionIndex].Height, true);
    }

    private void BindData(GraphicsSettingsData data)
    {
        resolutionIndex = data.Resolution;
        shadows = data.Shadows;
        aliasing = data.Aliasing;
        SetResolution(resolutionIndex);     
    }

    public void Save()
    {
        // File.Create replaces any existing file. The write order Resolution, Shadows, Aliasing
        // must match the read order in Load.
        System.IO.FileStream file = System.IO.File.Create(Application.persistentDataPath + fileName);
        GraphicsSettingsData data = new GraphicsSettingsData(resolutionIndex, shadows, aliasing);
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(file);
        writer.Write(data.Resolution);
        writer.Write(data.Shadows);
        writer.Write(data.Aliasing);
        writer.Flush();
        file.Close();
    }

    public void Load()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + fileName))
        {
            System.IO.FileStream file = System.IO.File.Open(Application.persistentDataPath + fileName, System.IO.FileMode.Open);
            GraphicsSettingsData data = null;
            // Three ints of 4 bytes each give 12 bytes. A file of any other length is ignored and
            // the current values stay.
            if (file.Length == 3 * sizeof(int))
            {
                System.IO.BinaryReader reader = new System.IO.BinaryReader(file);
                int resolution = reader.ReadInt32();
                int savedShadows = reader.ReadInt32();
                int savedAliasing = reader.ReadInt32();
                data = new GraphicsSettingsData(resolution, savedShadows, savedAliasing);
            }
            file.Close();

            // Settings are applied only after the file is closed, and only if it was read.
            if (data != null)
            {
                BindData(data);
            }
        }
    }

    [System.Serializable]
    private class GraphicsSettingsData
    {
        public GraphicsSettingsData(int resolution, int shadows, int aliasing)
        {
            this.Resolution = resolution;
            this.Shadows = shadows;
            this.Aliasing = aliasing;         
        }

        public int Resolution { get; set; }
        public int Shadows { get; set; }
        public int Aliasing { get; set; }
    }
}
