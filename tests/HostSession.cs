using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the host in-process, as a player types into it, in a temporary folder that holds a copy
/// of the repository's Assets/.
/// </summary>
public sealed class HostSession : IDisposable
{
    readonly string previousDirectory = Directory.GetCurrentDirectory();
    readonly TextWriter previousOut = Console.Out;
    readonly StringWriter output = new StringWriter();
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly GameHost Host = new GameHost();

    /// <summary>prepare may change the copied Assets/ (its argument is the folder) before the game starts.</summary>
    public HostSession(Action<string> prepare = null)
    {
        string root = AppContext.BaseDirectory;
        while (!System.IO.File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root);
        Copy(Path.Combine(root, "Assets"), Path.Combine(Folder, "Assets"));
        prepare?.Invoke(Folder);
        Directory.SetCurrentDirectory(Folder);
        Console.SetOut(output);
        Host.Start();
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from)) System.IO.File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    /// <summary>Runs the lines and gives back what the host printed for them.</summary>
    public string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines) Host.Run(line);
        return output.ToString().Substring(start);
    }

    public string File(string path) { return System.IO.File.ReadAllText(Path.Combine(Folder, path)); }
    public bool Exists(string path) { return System.IO.File.Exists(Path.Combine(Folder, path)) || Directory.Exists(Path.Combine(Folder, path)); }

    public static T Script<T>(string objectName) where T : Component { return GameObject.Find(objectName).GetComponent<T>(); }

    /// <summary>Shown text of the object at the path, as the host's show prints it.</summary>
    public string Shown(string path) { return Run("show " + path); }

    public void Dispose()
    {
        Console.SetOut(previousOut);
        Directory.SetCurrentDirectory(previousDirectory);
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
