// The start: plays Unity's part and nothing more. Loads the scene named on the command line
// ("GamePlayScene" by default, or "LevelEditor"), runs frames and reads typed commands.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var player = new Player();
        player.Load(args.Length > 0 ? args[0] : "GamePlayScene");
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            try { player.Run(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
        return 0;
    }
}
