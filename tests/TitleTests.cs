/*
 * Drives the title screen and its menus end to end through GameRun. Each test feeds Do scripted
 * commands (clicks, frame waits, drags, keys, quit) and then checks substrings of the text dump
 * that Tree returns. Tests spanning two runs pass the first run's UserData into a second GameRun,
 * so progress and settings must survive a quit. Call and Type reach named game types by
 * reflection, for example to mark a purchase or read a quit flag.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class TitleTests
{
    [Fact]
    public void ChapterOnePlaysFromChapterSelect()
    {
        using var game = new GameRun();
        // Chapter 1 needs no purchase and no earlier ending, so chapter select opens it directly.
        game.Do("click ChStart", "frames 120", "click 1", "frames 70");
        Assert.Contains("labelEndingName \"Chapter 1\"", game.Tree());
        game.Do("click ChTitleScene", "frames 300");
        Assert.Contains("비 오는 밤, 서재에는 나 혼자였다.", game.Tree());
    }

    [Fact]
    public void ALaterChapterNeedsItsPurchaseAndAnEndingOfTheChapterBefore()
    {
        using var game = new GameRun();
        game.Do("click ChStart", "frames 120", "click 2", "frames 10");
        string shop = game.Tree();
        Assert.Contains("ShopScene", shop);
        Assert.Contains("Normal\n", shop);

        game.Do("click close", "frames 10");
        // Marking product 0 bought gets chapter 2 past the shop to the next gate, where the locked
        // message shows because no chapter 1 ending is recorded yet.
        game.Call("UnityEngine.AndroidDevice", "MarkBought", 0);
        game.Do("click 2", "frames 10");
        string locked = game.Tree();
        Assert.Contains("이전챕터를 클리어하셔야 합니다.", locked);
        Assert.DoesNotContain("ShopScene", locked);
    }

    [Fact]
    public void ABoughtChapterOpensOnceTheChapterBeforeHasItsEnding()
    {
        using var first = new GameRun();
        first.ReachTheEnding("진실을 밝힌다");
        first.Do("quit");
        // The second run starts from the UserData saved when the first run reached a chapter 1
        // ending and quit, so only the purchase still has to be marked.
        using var game = new GameRun(first.UserData);
        game.Call("UnityEngine.AndroidDevice", "MarkBought", 0);
        game.Do("click ChStart", "frames 120", "click 2", "frames 70");
        Assert.Contains("labelEndingName \"Chapter 2\"", game.Tree());
    }

    [Fact]
    public void TheStoreAnswersEveryBuyAndRestoreAsNotBought()
    {
        using var game = new GameRun();
        game.Do("click Shop", "frames 10", "click 0", "frames 10");
        Assert.Contains("상편을 구입하시겠습니까?", game.Tree());
        game.Do("click 확인", "frames 10");
        string answered = game.Tree();
        Assert.Contains("처리가 완료되었습니다.", answered);
        // Button 0 still shows its price and buy label after the completion message, which shows
        // the purchase was not recorded.
        Assert.Contains("0 [btnPurchase1]\n              UILabel \"₩ 3000\"\n              UILabel \"구매하기\"", answered);

        // Restore goes through the same confirm-then-answer path as buy.
        game.Do("click 확인", "frames 10", "click ui_refresh", "frames 10");
        Assert.Contains("구매복원을 시도하시겠습니까?", game.Tree());
        game.Do("click 확인", "frames 10");
        Assert.Contains("처리가 완료되었습니다.", game.Tree());
        game.Do("click 확인", "frames 10", "click close", "frames 10");
        Assert.DoesNotContain("ShopScene", game.Tree());
    }

    [Fact]
    public void TheFreeCasesStartPlaysItsChapter()
    {
        using var game = new GameRun();
        game.Do("click Shop", "frames 10", "click ui_shop_dlc", "frames 10", "click START", "frames 70");
        Assert.Contains("labelEndingName \"잠자는 한울님이여\"", game.Tree());
        game.Do("click ChTitleScene", "frames 300");
        Assert.Contains("잠든 하늘 아래, 마지막 이야기가 시작되었다.", game.Tree());
    }

    [Fact]
    public void SettingsReachTheModulesAndComeBackInTheNextRun()
    {
        using var first = new GameRun();
        first.Do("click Option", "frames 10", "click BtnTextAutoOn", "frames 5");
        Assert.Contains("BtnTextAutoOff [scrollbar] (disabled)", first.Tree());
        // The drags set BGM to 0.36 and speed to 1.00, and the SoundModule line shows the new
        // volume reaches audio at once.
        first.Do("drag BarBGM/Thumb -450 0", "drag BarSpeed/Thumb 450 0", "frames 5");
        Assert.Contains("SoundModule <mainmenu playing, volume 0.36>", first.Tree());
        first.Do("click BtnClose", "frames 5", "quit");
        // The same values read back in this second run prove the settings were saved on quit.
        using var game = new GameRun(first.UserData);
        game.Do("click Option", "frames 10");
        string settings = game.Tree();
        Assert.Contains("BarSpeed [scrollframe] (value 1.00)", settings);
        Assert.Contains("BarBGM [scrollframe] (value 0.36)", settings);
        Assert.Contains("SoundModule <mainmenu playing, volume 0.36>", settings);
    }

    [Fact]
    public void EscapeClosesAPopupOrAsksToQuit()
    {
        using var game = new GameRun();
        // The first Escape closes the config popup, and the next one, with nothing open, asks to
        // quit.
        game.Do("click Option", "frames 5", "key Escape", "frames 5");
        Assert.DoesNotContain("ConfigScene", game.Tree());

        game.Do("key Escape", "frames 5");
        Assert.Contains("WeldeniaLabel \"종료하시겠습니까?\"", game.Tree());
        // The backdrop's collider covers the screen, so a tap beside the window lands on it.
        Assert.Equal(1080f, (float)game.Find("QuitScene/Back").GetComponent(game.Type("UnityEngine.BoxCollider")).size.y);
        // Escape also closes the quit prompt, so the following click reaches the start button
        // behind it.
        game.Do("key Escape", "frames 5", "click ChStart", "frames 120");
        Assert.Contains("    StartBtns\n", game.Tree());

        game.Do("key Escape", "frames 5", "click NO", "frames 5", "click Back", "frames 120");
        Assert.Contains("    MainBtns\n", game.Tree());

        // YES is the only answer that sets the private static HasQuit flag, while NO just closed
        // the prompt.
        game.Do("key Escape", "frames 5", "click YES");
        Assert.True((bool)game.Type("UnityEngine.Application").GetProperty("HasQuit", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
    }

    [Fact]
    public void EscapeOverAPopupInTheStoryReturnsToItUnpaused()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        // TapUntil shows the story still advances after Escape closes the load popup, so it was
        // not left paused.
        game.Do("click MenuBtn", "click LoadBtn", "frames 10", "key Escape", "frames 5");
        Assert.DoesNotContain("LoadScene", game.Tree());
        game.TapUntil("탐정님, 오늘 밤은 조용하네요.", 1);
    }

    [Fact]
    public void TheCommunityLinkAndTheOpeningEntryAnswer()
    {
        using var game = new GameRun();
        var printed = new StringWriter();
        TextWriter before = Console.Out;
        // The link shows up only as printed output, so Console is captured and the finally
        // restores the old writer even if the click throws.
        Console.SetOut(printed);
        try
        {
            game.Do("click btnCafe");
        }
        finally
        {
            Console.SetOut(before);
        }
        Assert.Contains("open http://community.example/studio", printed.ToString());

        // The opening entry under Extra answers with a notice popup instead of playing.
        game.Do("click Extra", "frames 120", "click Openinglect", "frames 5");
        Assert.Contains("준비중입니다.", game.Tree());
    }
}
