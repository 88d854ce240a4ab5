using System;
using System.Linq;

/// <summary>
/// The start: the host loads the menu (or, as the editor would, the scene named by the first
/// argument) and reads commands from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool verbose = args.Contains("--log");
        if (!verbose) UnityEngine.Debug.logger = null;
        string scene = args.FirstOrDefault(a => !a.StartsWith("--"));
        Scenes.Register();
        var host = new Host(Console.Out, scene == null ? 0 : Scenes.IndexOf(scene));
        host.Run(Console.In);
        UnityEngine.PlayerPrefs.Save();
        return 0;
    }
}
