using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One run of the game, as the README's start command makes it: the game's assembly loaded afresh
/// in its own context (so every singleton starts new, as in a new process), the start's Boot, then
/// typed commands through the start's own Do. Runs given the same data folder see what earlier
/// runs saved, so an earlier run stays undisposed until the later one is done.
/// </summary>
public sealed class GameRun : IDisposable
{
    static readonly string repo = FindRepo();
    static bool compiled;

    readonly AssemblyLoadContext context = new AssemblyLoadContext("game", true);
    readonly Assembly game;
    public readonly string UserData;

    public GameRun(string userData = null, bool boot = true)
    {
        Directory.SetCurrentDirectory(repo);
        UserData = userData ?? Path.Combine(Path.GetTempPath(), "game-user-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_USERDATA", UserData);
        game = context.LoadFromAssemblyPath(typeof(Launcher).Assembly.Location);
        if (!compiled)
        {
            Call("Launcher", "Compile");
            compiled = true;
        }
        if (boot) Call("Launcher", "Boot");
    }

    /// <summary>
    /// A run of the start in one of its modes (extract, recompress), as its command line gives it.
    /// </summary>
    public static void Mode(params string[] args)
    {
        using var run = new GameRun(boot: false);
        run.Call("Launcher", "Main", (object)args);
    }

    public static string Resources
    {
        get { return Path.Combine(repo, "Assets/Resources"); }
    }

    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands) output += (string)Call("Launcher", "Do", command);
        return output;
    }

    public string Tree()
    {
        return Do("tree");
    }

    public Type Type(string name)
    {
        return game.GetType(name, true);
    }

    public object Call(string type, string method, params object[] args)
    {
        try
        {
            return game.GetType(type, true).GetMethod(method).Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    /// <summary>
    /// Unloads the run and removes its data folder, which a later run given the same folder
    /// removes in its turn.
    /// </summary>
    public void Dispose()
    {
        context.Unload();
        if (Directory.Exists(UserData)) Directory.Delete(UserData, true);
    }

    static string FindRepo()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
