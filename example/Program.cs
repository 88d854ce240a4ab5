// The start: does the engine host's part for the game's scripts.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
