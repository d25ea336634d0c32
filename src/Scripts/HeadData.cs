/// <summary>
/// Mutable pair of a descriptive name and a game-object name; the parameterless constructor leaves
/// both null until the properties are set.
/// </summary>
public class HeadData
{
    private string descriptiveName;
    private string gameObjName;

    public HeadData()
    {}

    public HeadData(string descriptiveName, string gameObjName)
    {
        this.descriptiveName = descriptiveName;
        this.gameObjName = gameObjName;
    }

    public string DescriptiveName
    {
        get { return descriptiveName; }
        set { descriptiveName = value; }
    }

    public string GameObjName
    {
        get { return gameObjName; }
        set { gameObjName = value; }
    }
}
