/*
 * Fetches a remote XML document and a campaign icon, deserializes the XML into Campaign and
 * VersionInfo, and raises ServerDataLoaded with the result. Start runs as a coroutine: in a debug
 * build with debugMode set it reads both from Resources instead; otherwise it downloads the XML
 * and then the icon. Both downloads must succeed before ProcessDataFound runs, which calls
 * LoadData, attaches the icon to the campaign and fires the event. dataLoaded records whether the
 * last attempt succeeded.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Campaign
{
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("url")]
    public string url;
    [XmlAttribute("overlayTitle")]
    public string overlayTitle;
    [XmlAttribute("overlayMessage")]
    public string overlayMessage;
    [XmlAttribute("overlayAcceptText")]
    public string overlayAcceptText;
    [XmlAttribute("overlayCancelText")]
    public string overlayCancelText;

    /// <summary>
    /// Not read from the XML; ProcessDataFound fills it with the separately loaded icon.
    /// </summary>
    public Texture iconTexture;
}

[Serializable]
public class VersionInfo
{
    [XmlAttribute("version")]
    public string version;
    [XmlAttribute("changes")]
    public string changes;
    [XmlAttribute("downloadUrl")]
    public string downloadUrl;
}

[Serializable]
public class ServerData
{
    [XmlElement("Campaign")]
    public Campaign campaign;
    [XmlElement("VersionInfo")]
    public VersionInfo versionInfo;
}

public class ServerDataManager : MonoBehaviour
{
    public delegate void ServerDataLoadedCallback(Campaign campaign, VersionInfo versionInfo);
    public event ServerDataLoadedCallback ServerDataLoaded;

    public bool debugMode;

    public Campaign campaign;

    public VersionInfo versionInfo;

    public DataLoaded dataLoaded;

    private string dataUrl = "http://www.game-data-host.example/game-data/ServerData.xml";
    private string iconUrl = "http://www.game-data-host.example/game-data/CampaignIcon.png";

    public IEnumerator Start()
    {
        // Both flags are needed, so debugMode has no effect in release builds.
        if ((debugMode) && (Debug.isDebugBuild))
        {
            TestLoadLocal();
            yield break;
        }

        WWW wwwXML = new WWW(dataUrl);

        yield return wwwXML;

        if (string.IsNullOrEmpty(wwwXML.error))
        {
            WWW wwwPNG = new WWW(iconUrl);

            yield return wwwPNG;

            // A failed icon download discards the already fetched XML and raises no event.
            if (string.IsNullOrEmpty(wwwPNG.error))
            {
                ProcessDataFound(wwwXML.text, wwwPNG.texture);
            }
            else
            {
                dataLoaded = DataLoaded.No;
            }
        }
        else
        {
            dataLoaded = DataLoaded.No;
        }

        yield return null;
    }

    public void ProcessDataFound(string xmlText, Texture texture)
    {
        LoadData(xmlText);

        if (campaign != null)
        {
            campaign.iconTexture = texture;
        }

        // The event fires even when LoadData failed, carrying whatever campaign and versionInfo
        // held before; listeners can check dataLoaded.
        if (ServerDataLoaded != null)
        {
            ServerDataLoaded(campaign, versionInfo);
        }
    }

    public void TestLoadLocal()
    {
        TextAsset xmlAsset = (TextAsset)Resources.Load("ServerData/ServerData");
        Texture texture = (Texture)Resources.Load("ServerData/CampaignIcon");

        ProcessDataFound(xmlAsset.text, texture);
    }

    public void LoadData(string xmlText)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ServerData));
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // A null resolver keeps the reader from fetching external DTDs or entities referenced
            // by the downloaded XML.
            readerSettings.XmlResolver = null;

            using (StringReader reader = new StringReader(xmlText))
            using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
            {
                ServerData serverData = (ServerData)serializer.Deserialize(xmlReader);
                // A missing Campaign or VersionInfo element leaves the matching field null.
                campaign = serverData.campaign;
                versionInfo = serverData.versionInfo;
            }

            dataLoaded = DataLoaded.Yes;
        }
        catch
        {
            Debug.Log("Failed to load server data");

            dataLoaded = DataLoaded.No;
        }
    }

    internal void InitializeInstance()
    {
    }
}
