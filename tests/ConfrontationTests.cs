/*
 * Drives the corridor confrontation through a GameRun. Each test reaches the corridor, then clicks
 * and advances frames, and checks the text of the rendered tree. The first test checks that
 * presenting the wrong thing plays its own reply and asks again, while the letter moves on. The
 * second checks that pointing out offers persons. The third steps through the interrupt phase's
 * scenes with the arrows and interrupts them by dragging btnInter.
 */
using Xunit;

public class ConfrontationTests
{
    [Fact]
    public void PresentingGoesOnInTheBranchForWhatWasPresented()
    {
        using var game = new GameRun();
        game.ReachTheCorridor();
        game.Do("click ScreenBtn", "frames 30");
        Assert.Contains("UILabel \"편지를 놓고 간 사람을 가리키는 증거는? \"", game.Tree());

        // Presenting a person instead of the letter plays that person's reply. The tap after it
        // brings back WeldeniaSuggest, so the question is still open.
        game.Do("click 인물파일", "frames 10", "click 민준", "frames 10", "click 제시하기", "frames 120");
        Assert.Contains("그건 아무 상관 없잖아.", game.Tree());
        game.Do("click ScreenBtn", "frames 30");
        Assert.Contains("WeldeniaSuggest", game.Tree());

        game.Do("click 증거파일", "frames 10", "click 편지", "frames 10", "click 제시하기", "frames 120");
        Assert.Contains("그 편지... 내가 쓴 게 맞아.", game.Tree());

        game.Do("click ScreenBtn", "frames 30", "click 닫기", "frames 120");
        // After the letter, the suggestion is gone and the closing line shows, so the question is
        // not asked again.
        string skipped = game.Tree();
        Assert.DoesNotContain("WeldeniaSuggest", skipped);
        Assert.Contains("더 없다면 이야기는 여기까지야.", skipped);
    }

    [Fact]
    public void PointingOutListsPersonsAndRunsTheBranchForThatPerson()
    {
        using var game = new GameRun();
        game.ReachTheCorridor();
        // These two calls repeat the first test's right answer and close. The last tap brings up
        // the pointing-out question.
        game.Do("click ScreenBtn", "frames 30", "click 증거파일", "frames 10", "click 편지", "frames 10", "click 제시하기", "frames 120");
        game.Do("click ScreenBtn", "frames 30", "click 닫기", "frames 120", "click ScreenBtn", "frames 30");
        string asked = game.Tree();
        Assert.Contains("UILabel \"자정에 편지를 놓은 사람은? \"", asked);
        // No evidence tab is offered, because this question picks among persons.
        Assert.DoesNotContain("증거파일", asked);

        // Two frames after presenting, the label holds only the first character, so the line is
        // written out over frames. It is whole after 120 more frames.
        game.Do("click 민준", "frames 10", "click 제시하기", "frames 2");
        Assert.Contains("WeldeniaLabel \"그\"", game.Tree());
        game.Do("frames 120");
        Assert.Contains("그래, 내가 놓았어.", game.Tree());
        game.TapUntil("하지만 들어 봐.", 1);
    }

    [Fact]
    public void TheInterruptPhaseStepsThroughScenesAndASlideInterruptsTheOneShown()
    {
        using var game = new GameRun();
        game.ReachTheCorridor();
        game.Do("click ScreenBtn", "frames 30", "click 증거파일", "frames 10", "click 편지", "frames 10", "click 제시하기", "frames 120");
        game.Do("click ScreenBtn", "frames 30", "click 닫기", "frames 120", "click ScreenBtn", "frames 30");
        game.Do("click 민준", "frames 10", "click 제시하기", "frames 120");
        // TapUntil returns the tree at the first scene. There the first arrow is disabled and the
        // second is enabled.
        Assert.Contains("UISprite [arrow] (disabled)\n          UISprite [arrow]\n", game.TapUntil("그날 밤 나는 집에 있었어."));

        // arrow#2 moves to the last scene, where the enabled and disabled arrows swap.
        game.Do("click arrow#2", "frames 120");
        string last = game.Tree();
        Assert.Contains("편지는 아침에야 처음 봤어.", last);
        Assert.Contains("UISprite [arrow]\n          UISprite [arrow] (disabled)\n", last);

        // A -300 drag does not interrupt. InterruptUI stays and the button's local x is 1160.5
        // afterwards.
        game.Do("drag btnInter -300 0", "frames 120");
        Assert.Contains("InterruptUI", game.Tree());
        Assert.Equal(1160.5f, (float)game.Find("btnInter").transform.localPosition.x);

        // A -900 drag interrupts the scene shown and plays its rebuttal. The next tap returns to
        // that same scene with the same arrow states.
        game.Do("drag btnInter -900 0", "frames 120");
        Assert.Contains("아침이라면 편지는 이미 젖어 있었을 텐데?", game.Tree());
        game.Do("click ScreenBtn", "frames 120");
        string returned = game.Tree();
        Assert.Contains("편지는 아침에야 처음 봤어.", returned);
        Assert.Contains("UISprite [arrow]\n          UISprite [arrow] (disabled)\n", returned);

        // On the first scene the same drag plays a different interruption, and one more tap ends
        // the phase.
        game.Do("click arrow#1", "frames 120", "drag btnInter -900 0", "frames 120");
        Assert.Contains("거짓말이다! 네가 직접 썼다고 했잖아.", game.Tree());
        game.TapUntil("...내가 졌어.", 1);
    }
}
