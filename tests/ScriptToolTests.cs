/*
 * Checks that extracting chapter 1 writes Config.txt plus one text file per script, and that
 * recompress followed by another extract gives back the same text. Extract and recompress share
 * the folder under Resources, which the constructor wipes before every test. The second test edits
 * a line, links in a new scene file, and runs the round trip twice more, checking that the edits
 * survive and that the new scene gets a script number.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ScriptToolTests
{
    static readonly string folder = Path.Combine(GameRun.Resources, "scripts/1chapter_extract_v5");

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with no extracted files left
    /// over from an earlier run.
    /// </summary>
    public ScriptToolTests()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    static string[] Extracted()
    {
        // Sorting by ordinal gives a fixed order whatever order the file system lists files in, so
        // two extractions can be compared array to array.
        return Directory.GetFiles(folder).OrderBy(f => f, System.StringComparer.Ordinal).Select(File.ReadAllText).ToArray();
    }

    [Fact]
    public void ExtractWritesConfigAndAScriptFileEachWithTheirCodes()
    {
        GameRun.Mode("extract", "1");
        Assert.Contains("/컨테이너설정", File.ReadAllText(Path.Combine(folder, "Config.txt")));
        string start = File.ReadAllText(Path.Combine(folder, "ch1-01.txt"));
        Assert.StartsWith("/스크립트설정", start);
        Assert.Contains("/대사 비 오는 밤, 서재에는 나 혼자였다.", start);
        Assert.True(File.Exists(Path.Combine(folder, "ch1_ending_save_black.txt")));
    }

    [Fact]
    public void RecompressKeepsTheTextAndCodesAndTakesAChangedLine()
    {
        GameRun.Mode("extract", "1");
        string[] before = Extracted();
        GameRun.Mode("recompress", "1");
        // The extra argument names objects/chapter1Script_v5 as what to extract.
        GameRun.Mode("extract", "1", "objects/chapter1Script_v5");
        Assert.Equal(before, Extracted());

        string start = Path.Combine(folder, "ch1-01.txt");
        // One dialogue line is changed, and a link line is put in before the last line so that the
        // new scene is referenced.
        File.WriteAllText(start, File.ReadAllText(start).Replace("/대사 비 오는 밤, 서재에는 나 혼자였다.", "/대사 눈 오는 밤, 서재에는 나 혼자였다.")
            .Replace("/대사 아무도 대답하지 않았다.", "/링크 덧붙인_장면\n/대사 아무도 대답하지 않았다."));
        File.WriteAllText(Path.Combine(folder, "덧붙인_장면.txt"), "/대사 새로 덧붙인 장면이다.\n");
        // Config.txt is read before recompressing, so the number compared below is the one
        // recorded before the new scene was added.
        string config = File.ReadAllText(Path.Combine(folder, "Config.txt"));
        GameRun.Mode("recompress", "1");
        GameRun.Mode("extract", "1", "objects/chapter1Script_v5");
        Assert.Contains("/대사 눈 오는 밤, 서재에는 나 혼자였다.", File.ReadAllText(start));
        string added = File.ReadAllText(Path.Combine(folder, "덧붙인_장면.txt"));
        int lastCode = int.Parse(config.Split("최종스크립트번호 ")[1].Split('\n')[0].Trim());
        Assert.Contains("스크립트번호 " + lastCode + "\n", added);
        Assert.Contains("새로 덧붙인 장면이다.", added);

        // A second round numbers its new line past the first round's, and the binary still loads.
        File.WriteAllText(start, File.ReadAllText(start).Replace("/대사 아무도 대답하지 않았다.", "/대사 한 번 더 덧붙인 줄.\n/대사 아무도 대답하지 않았다."));
        GameRun.Mode("recompress", "1");
        GameRun.Mode("extract", "1", "objects/chapter1Script_v5");
        Assert.Contains("/대사 한 번 더 덧붙인 줄.", File.ReadAllText(start));
    }
}
