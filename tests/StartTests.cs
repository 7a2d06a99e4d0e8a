/*
 * Drives the game from the title screen into chapter one and checks each visible label through the
 * tree dump.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleStartsChapterOneAndTapsAdvanceLineByLine()
    {
        using var game = new GameRun();
        string title = game.Tree();
        Assert.Contains("Start [btn_start]", title);
        Assert.Contains("Load [btn_load]", title);

        // The frame waits give scene changes and text display time to finish before the tree is
        // read.
        game.Do("click Start", "frames 70", "click ChTitleScene", "frames 300");
        string first = game.Tree();
        Assert.Contains("WeldeniaLabel \"비 오는 밤, 서재에는 나 혼자였다.\"", first);
        Assert.Contains("WeldeniaLabel \"하윤\"", first);

        game.Do("click ScreenBtn", "frames 300");
        Assert.Contains("WeldeniaLabel \"탐정님, 오늘 밤은 조용하네요.\"", game.Tree());

        game.Do("click ScreenBtn", "frames 300");
        string last = game.Tree();
        Assert.Contains("WeldeniaLabel \"아무도 대답하지 않았다.\"", last);
        // The speaker label is gone on the final narration line.
        Assert.DoesNotContain("WeldeniaLabel \"하윤\"", last);
    }
}
