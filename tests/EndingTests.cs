/*
 * Checks the three kinds of endings that ReachTheEnding reaches with different last choices, then
 * the galleries and a music fade. Each test drives a GameRun with clicks and frames and reads the
 * tree. The gallery test runs the game twice over one data folder, so the second run sees what the
 * first one opened.
 */
using Xunit;

public class EndingTests
{
    [Fact]
    public void AChapterEndingLeadsThroughTheIntermissionToTheNextChapterOnceBought()
    {
        using var game = new GameRun();
        game.ReachTheEnding("진실을 밝힌다");
        string ending = game.Tree();
        // This choice gives chapter 1's ending 1, and the ending name shows between angle
        // brackets.
        Assert.Contains(" chapter 1 Ending 1\"", ending);
        Assert.Contains("labelEndingName \"<편지의 진실을 밝혀냈다.>\"", ending);

        game.Do("click EndingScene", "frames 120");
        string shop = game.Tree();
        Assert.Contains("IntermissionScene", shop);
        Assert.Contains("ShopScene", shop);
        // Nothing is bought yet, so the intermission opens the shop. After the shop is closed,
        // clicking the intermission again only reopens the shop.
        Assert.Contains("btnTotal [btnTotalPurchase]", shop);
        game.Do("click close", "frames 10", "click IntermissionScene", "frames 10");
        Assert.Contains("ShopScene", game.Tree());

        game.Do("click close", "frames 10");
        // MarkBought is called on the AndroidDevice type of the run's own load context with item
        // 0. After that, the intermission goes on to the Chapter 2 title card.
        game.Call("UnityEngine.AndroidDevice", "MarkBought", 0);
        game.Do("click IntermissionScene", "frames 70");
        Assert.Contains("labelEndingName \"Chapter 2\"", game.Tree());
        // Three hundred frames after the title card is tapped, chapter 2's first line shows.
        game.Do("click ChTitleScene", "frames 300");
        Assert.Contains("다음 날 아침, 저택에는 새 손님이 찾아왔다.", game.Tree());
    }

    [Fact]
    public void ATitleEndingReturnsToTheTitle()
    {
        using var game = new GameRun();
        game.ReachTheEnding("민준을 고발한다");
        Assert.Contains("<민준을 고발하고 저택을 떠났다.>", game.Tree());
        // This ending leads back to the title, where the Start button shows.
        game.Do("click EndingScene", "frames 240");
        Assert.Contains("Start [btn_start]", game.Tree());
    }

    [Fact]
    public void AGoingOnEndingReturnsToTheStoryWhichRollsTheStaffRoll()
    {
        using var game = new GameRun();
        game.ReachTheEnding("하윤에게 맡긴다");
        Assert.Contains("<하윤에게 모든 것을 맡겼다.>", game.Tree());
        // This ending returns to the story. Tapping on reaches a second EndingScene, and clicking
        // it starts the staff roll.
        game.Do("click EndingScene", "frames 200");
        Assert.Contains("하지만 이야기는 아직 끝나지 않았다.", game.Tree());

        game.TapUntil("EndingScene");
        game.Do("click EndingScene", "frames 200");
        string roll = game.Tree();
        Assert.Contains("StaffRollScene", roll);
        Assert.Contains("UILabel \"기획\"", roll);
        // The last credit starts below the screen, so the tree marks it off screen.
        Assert.Contains("UILabel \"감사합니다\" (off screen)", roll);

        // Clicking during the roll asks whether to end it. Cancel lets the roll run on.
        game.Do("click StaffRollScene", "frames 10");
        Assert.Contains("스탭롤을 종료하시겠습니까.", game.Tree());
        game.Do("click 취소", "frames 700");
        string end = game.Tree();
        // The match ends at the newline, so after 700 frames no off-screen mark follows the last
        // credit.
        Assert.Contains("UILabel \"감사합니다\"\n", end);
        // After the roll, a click returns to the title.
        game.Do("click StaffRollScene", "frames 240");
        Assert.Contains("Start [btn_start]", game.Tree());
    }

    [Fact]
    public void TheGalleriesShowWhatWasOpenedInEarlierRuns()
    {
        using var first = new GameRun();
        first.ReachTheEnding("민준을 고발한다");
        // The first run saved what it opened. It stays undisposed until the second run, which is
        // given its UserData, is done.
        first.Do("quit");
        using var game = new GameRun(first.UserData);
        game.Do("click Extra", "frames 120", "click CGCollect", "frames 30");
        string cgs = game.Tree();
        Assert.Contains("서재의_편지 [cg_letter]", cgs);
        game.Do("click 서재의_편지", "frames 10");
        // Clicking a thumbnail shows the CG on a white sprite. Clicking the image closes it before
        // BtnClose closes the gallery.
        Assert.Contains("UIPanel\n            UISprite [white]\n              UISprite [cg_letter]", game.Tree());
        game.Do("click cg_letter", "frames 10", "click BtnClose", "frames 10");

        game.Do("click SoundCollect", "frames 30", "click 일상", "frames 10");
        // A track picked in the sound gallery replaces the BGM, and closing the gallery brings the
        // main menu music back.
        Assert.Contains("SoundModule <daily playing>", game.Tree());
        game.Do("click BtnClose", "frames 10");
        Assert.Contains("SoundModule <mainmenu playing>", game.Tree());

        game.Do("click EndingCollect", "frames 30");
        string endings = game.Tree();
        Assert.Contains("WeldeniaLabel \"민준을 고발하고 저택을 떠났다.\"", endings);
        // Only the ending reached in the first run is listed.
        Assert.DoesNotContain("편지의 진실을 밝혀냈다.", endings);
    }

    [Fact]
    public void AMusicFadeInEndsAtTheMusicVolume()
    {
        using var game = new GameRun();
        // The component comes from the run's own load context. It is reached through dynamic and
        // game.Type rather than by a cast to SoundModule.
        dynamic sound = game.Find("SoundModule").GetComponent(game.Type("SoundModule"));
        sound.BGMVolume = 0.5f;
        sound.SetBGM("bgm_rain");
        sound.PlayBGM(0.5f, true);
        game.Do("frames 60");
        // After a fade-in and 60 frames, the AudioSource's volume must land exactly on the 0.5
        // that was set as BGMVolume.
        Assert.Equal(0.5f, (float)game.Find("SoundModule").GetComponent(game.Type("UnityEngine.AudioSource")).volume);
    }
}
