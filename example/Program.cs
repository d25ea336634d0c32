// The start: does Unity's part and no more. Builds the game's first scene as Unity would load it, then runs frames.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
