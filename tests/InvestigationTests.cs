/*
 * Covers the investigation: the notices for record changes, the detective notebook, the points
 * bar, the map, and a direct check of PersonAccessibleChange. The game tests drive a GameRun into
 * the investigation and read the tree. The last test and Count work without a run.
 */
using Xunit;

public class InvestigationTests
{
    [Fact]
    public void ARecordChangeShowsANoticeThatTheNextTapRemoves()
    {
        using var game = new GameRun();
        game.ReachTheInvestigation();
        // The notice appears on its own tap. The next single tap both removes it and reaches the
        // following line.
        Assert.Contains("WeldeniaLabel \"편지를 획득하였습니다.\"", game.TapUntil("InfoChangeNotice"));
        string next = game.TapUntil("편지를 증거로 챙겼다.", 1);
        Assert.DoesNotContain("InfoChangeNotice", next);
        Assert.Contains("WeldeniaLabel \"자정의 편지를 알게 되었습니다.\"", game.TapUntil("InfoChangeNotice", 1));
    }

    [Fact]
    public void TheNotebookListsWhatTheRecordsMadeVisible()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        // The notebook button is absent at the start of the chapter and shows once the
        // investigation reaches its notebook line.
        Assert.DoesNotContain("DETECTIVE NOTE", game.Tree());
        game.Do("click MenuBtn", "click SkipBtn", "frames 600", "type 한결", "frames 600", "click 창밖을 본다", "frames 120");
        game.TapUntil("민준의 이름도 조용히 적어 두었다.");
        game.Do("click ScreenBtn", "frames 10", "click 확인", "frames 300");
        Assert.Contains("DETECTIVE NOTE", game.TapUntil("수첩을 펼쳐 보세요."));

        game.Do("click DetectiveBtn", "frames 10");
        string persons = game.Tree();
        Assert.Contains("PersonLayer", persons);
        Assert.Contains("WeldeniaLabel \"하윤\"", persons);
        Assert.Contains("WeldeniaLabel \"민준\"", persons);
        // The notebook pauses GameModule. The component is read through dynamic because it belongs
        // to the run's load context.
        Assert.True((bool)game.Find("GameModule").GetComponent(game.Type("GameModule")).Pause);

        game.Do("click 증거파일", "frames 10", "click 편지", "frames 10");
        Assert.Contains("비에 젖은 편지. 자정에 서재로 오라고 적혀 있다.", game.Tree());

        // Closing the item view and then the notebook removes DetectiveScene, and one tap resumes
        // the story.
        game.Do("click 닫기", "frames 5", "click BtnClose", "frames 5");
        Assert.DoesNotContain("DetectiveScene", game.Tree());
        game.TapUntil("저를 얼마나 믿으시는지 보여요.", 1);
    }

    [Fact]
    public void ThePointsBarShowsItsVariableAndFollowsIt()
    {
        using var game = new GameRun();
        game.ReachTheInvestigation();
        string three = game.TapUntil("저를 얼마나 믿으시는지 보여요.");
        Assert.Contains("신뢰\n", three);
        // Each filled point is one dp sprite: 3 at first, and 4 one tap later.
        Assert.Equal(3, Count(three, "UISprite [dp]"));
        Assert.Equal(4, Count(game.TapUntil("조금 더 믿어 주시는군요.", 1), "UISprite [dp]"));
        // Moved to another point and back after an exit, the bar shows and follows the first.
        Assert.Equal(1, Count(game.TapUntil("의심은 아직 조금뿐이에요.", 1), "UISprite [dp]"));
        // Back on the first point, the bar shows 5.
        Assert.Equal(5, Count(game.TapUntil("믿음은 그대로예요.", 1), "UISprite [dp]"));
    }

    [Fact]
    public void TheMapOffersOpenAreasAndMovesToAStagesScript()
    {
        using var game = new GameRun();
        game.ReachTheInvestigation();
        game.TapUntil("이제 저택을 둘러봐요.");
        game.Do("click ScreenBtn", "frames 60", "click WeldeniaUIBtnMap", "frames 150", "click ScreenBtn", "frames 60");
        game.Do("click WeldeniaUIBtnMap", "frames 10");
        string firstFloor = game.Tree();
        Assert.Contains("WeldeniaLabel \"서재\"", firstFloor);
        // An area not yet opened is left out of the list.
        Assert.DoesNotContain("지하실", firstFloor);

        // Area 1 on the second floor is not open and gives a message. After it is confirmed, area
        // 0 loads the corridor's script and closes the map.
        game.Do("click 2층", "frames 10", "click 1", "frames 10");
        Assert.Contains("없는 구역입니다.", game.Tree());
        game.Do("click 확인", "frames 10", "click 0", "frames 10", "click 확인", "frames 150");
        string moved = game.Tree();
        Assert.DoesNotContain("MapScene", moved);
        Assert.Contains("2층 복도는 어둡고 조용했다.", moved);
    }

    [Fact]
    public void APersonMovesOnlyFromOrToNoneOrToMemorized()
    {
        var person = new LePersonInfomation("증인");
        // OnChange returns whether the change was taken. 2 is taken from a new person, 1 is
        // refused right after, and 3 is taken and leaves the person MEMORIZED. 0 is then taken
        // again.
        Assert.True(new PersonAccessibleChange(new LeValue("2")).OnChange(person));
        Assert.False(new PersonAccessibleChange(new LeValue("1")).OnChange(person));
        Assert.True(new PersonAccessibleChange(new LeValue("3")).OnChange(person));
        Assert.Equal(LeVisibility.MEMORIZED, person.Visibility);
        Assert.True(new PersonAccessibleChange(new LeValue("0")).OnChange(person));
    }

    static int Count(string text, string part)
    {
        // Counts the occurrences by the length lost when all of them are removed. Three copies of
        // the 13-character "UISprite [dp]" lose 39 characters, and 39 / 13 = 3.
        return (text.Length - text.Replace(part, "").Length) / part.Length;
    }
}
