using System;

/// <summary>The start of the game: loads MainMenu, then reads the host's commands from standard input.</summary>
public static class Program
{
    public static void Main()
    {
        var host = new GameHost();
        host.Start();
        string line;
        while (!host.Stopped && (line = Console.ReadLine()) != null) host.Run(line);
        host.End();
    }
}
