/// <summary>
/// Static registry of four HeadData entries built in the static constructor, plus a selected index
/// that starts at 0. SetSelectedHeadIndex does no range check, so GetSelectedHead throws
/// IndexOutOfRangeException for any index outside 0–3.
/// </summary>
public class HeadList
{
    public static HeadData[] HEADS;

    private static int numHeads;
    private static int selectedHeadIndex;

    static HeadList()
    {
        numHeads = 4;
        HEADS = new HeadData[numHeads];

        HEADS[0] = new HeadData("Argo", "Argo");
        HEADS[1] = new HeadData("Catfish", "Catfish");
        HEADS[2] = new HeadData("Jackal", "Jackal");
        HEADS[3] = new HeadData("Cat", "Cat");

        selectedHeadIndex = 0;
    }

    public static int NumHeads
    {
    	get { return numHeads; }
    }

    public static void SetSelectedHeadIndex(int headIndex)
    {
        selectedHeadIndex = headIndex;
    } 

    public static int GetSelectedHeadIndex()
    {
    	return selectedHeadIndex;
    }

    public static HeadData GetSelectedHead()
    {
        return HEADS[selectedHeadIndex];
    }
}
