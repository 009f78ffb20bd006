// The host example: does Unity's part for the game's scripts. It builds the first scene, then turns typed
// commands into frames and input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new PlayerHost(Console.Out);
        host.Start(args.Length > 0 ? args[0] : Scenes.First);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }
}
