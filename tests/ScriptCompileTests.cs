/*
 * Writes small script files into a temporary Resources folder, runs them through
 * LeScriptCompressor and reads them back through LeScriptContainer. The tests then check the
 * actions and printed text that survive the round trip. TempResources makes the temporary folder
 * the current directory, so these reads and writes stay inside it.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

public class ScriptCompileTests
{
    /// <summary>
    /// Compresses the chapter and then loads the chapter's scriptFile into the container. The
    /// script under test is therefore the one read back by the container, starting from the given
    /// file.
    /// </summary>
    static LeScript ReadBack(TempResources res, string start)
    {
        var chapter = new ChapterFileInfo("scripts/t", "scripts/t_extract", "objects/tScript", "objects/tScript_p", start, true);
        LeScriptCompressor.Instance.Compress(chapter);
        LeScriptContainer.Instance.ScriptContain(chapter.scriptFile);
        return LeScriptContainer.Instance.StartScript;
    }

    static Type[] ActionTypes(LeScript script)
    {
        // Reads the private field allActionList by name, so renaming that field breaks these
        // tests.
        var actions = (LeAction[])typeof(LeScript).GetField("allActionList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
        return actions.Select(a => a.GetType()).ToArray();
    }

    [Fact]
    public void ChapterCompilesAndReadsBackInOrder()
    {
        using var res = new TempResources();
        res.Write("scripts/t/start.txt",
            "// a comment\n첫 줄\n/* block */\n둘째 줄\n/선택지 {\n\t가자 {\n\t\t갔다\n\t}\n\t말자 {\n\t\t안 갔다\n\t}\n}\n/링크 second\n");
        res.Write("scripts/t/second.txt", "둘째 파일\n");

        LeScript start = ReadBack(res, "start");
        string text = start.ToString();

        int first = text.IndexOf("첫 줄"), second = text.IndexOf("둘째 줄"), select = text.IndexOf("/선택지"), link = text.IndexOf("/링크 second");
        Assert.True(first >= 0 && first < second && second < select && select < link, text);
        Assert.Contains("가자", text);
        Assert.Contains("말자", text);
        // Each plain line compiles to a window clear, the line and a click wait. The choice block
        // gives one select and the link one link, while line and block comments give no action at
        // all.
        Assert.Equal(new[] { typeof(LeActionWindowClear), typeof(LeActionLine), typeof(LeActionClickDelay),
                typeof(LeActionWindowClear), typeof(LeActionLine), typeof(LeActionClickDelay), typeof(LeActionSelect), typeof(LeActionLink) },
            ActionTypes(start));

        // The second file must be reachable by its own script code after the start file links to
        // it.
        int secondCode = LeScriptContainer.Instance.GetFileScriptCode("second");
        Assert.Contains("둘째 파일", LeScriptContainer.Instance[secondCode].ToString());
    }

    [Fact]
    public void ActionsOnceLeftUnregisteredSurviveTheCompile()
    {
        using var res = new TempResources();
        res.Write("scripts/t/start.txt",
            "/포인트표시 ㅇㅇ 점수\n/글자굵게 ㅇㅇ\n/글자색깔 1 0 0 1\n/글자그림자 2 2 0 0 0 1\n/글자크기 30\n/장소이동 복도\n");

        // Each of the six commands must come back as exactly one action of the listed type, in
        // order.
        Assert.Equal(new[] { typeof(LeActionDetectivePointShow), typeof(LeActionFontBold), typeof(LeActionFontColor),
                typeof(LeActionFontShadow), typeof(LeActionFontSize), typeof(LeActionStageMove) },
            ActionTypes(ReadBack(res, "start")));
    }

    [Fact]
    public void ShortFormsCompileAndPrintBack()
    {
        using var res = new TempResources();
        res.Write("scripts/t/start.txt", "/>\n/글자그림자\n/회전 하윤 {\n\t각도 5\n}\n/레이어이동 배경 {\n\t위치 -50 0\n}\n"
            + "/타이머 {\n\t시간 1000\n\t두 {\n\t}\n}\n");

        string text = ReadBack(res, "start").ToString();
        // Split yields one more piece than there are matches, so this counts exactly two "시간 0" in
        // the printed text, besides the timer's own 1000.
        Assert.Equal(2, text.Split("시간 0").Length - 1);
        Assert.Contains("시간 1000", text);
    }

    [Fact]
    public void EasingsFrameTagsAndCameraConditionsSurviveTheCompile()
    {
        using var res = new TempResources();
        res.Write("scripts/t/start.txt", "/카메라이동 {\n\t위치 1 2\n\t가속도 Ease 3 4\n}\n/레이어이동 배경 {\n\t위치 5 6\n\t가속도 Ease 7\n}\n"
            + "/교체 편지 {\n\t프레임속도 8\n\t반복 9\n}\n/트리거 길 {\n\t조건 카메라 1 2 3 4\n\t두 {\n\t}\n}\n");

        string text = ReadBack(res, "start").ToString();
        Assert.Contains("가속도 Ease 3 4", text);
        Assert.Contains("가속도 Ease 7", text);
        Assert.Contains("프레임속도 8", text);
        Assert.Contains("반복 9", text);
        Assert.Contains("조건 카메라 1 2 3 4", text);
    }

    [Fact]
    public void AShadowWithOnlyItsOffsetsIsAParseError()
    {
        using var res = new TempResources();
        // Two offsets with no colour must fail to parse. The same command with all six numbers, or
        // with none at all, compiles in the tests above.
        res.Write("scripts/t/start.txt", "/글자그림자 2 2\n");
        Assert.Throws<LeParseError>(() => ReadBack(res, "start"));
    }
}
