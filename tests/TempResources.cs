using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A temporary folder made the current directory, so that Application.dataPath ("Assets") and the
/// Resources stand-in read what a test writes under Assets/Resources.
/// </summary>
public sealed class TempResources : IDisposable
{
    readonly string previous = Directory.GetCurrentDirectory();
    public readonly string Root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public TempResources()
    {
        Directory.CreateDirectory(Path.Combine(Root, "Assets/Resources/objects"));
        Directory.SetCurrentDirectory(Root);
    }

    public void Write(string resourcePath, string text)
    {
        string file = Path.Combine(Root, "Assets/Resources", resourcePath);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(Root, true);
    }
}
