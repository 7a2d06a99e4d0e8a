/*
 * Checks the script logic through a GameRun: choices, variables, the typed name, replacements and
 * inserts, notices, message boxes, timers and the minimap trigger. The operator tables and
 * ComparisonTrigger are checked directly. The direct tests use the game's types as loaded with the
 * test assembly, without a run. Their LeSaveManager singleton is therefore shared with other
 * direct tests and not with any run.
 */
using Xunit;

public class LogicTests
{
    [Fact]
    public void AChoiceWaitsForAPickAndRunsItsBranch()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.Do("click MenuBtn", "click SkipBtn", "frames 600", "type 한결", "frames 600");
        // After skipping to the choice, the option's label is already in the tree, with a trailing
        // space.
        Assert.Contains("WeldeniaLabel \"창밖을 본다 \"", game.Tree());
        // One more tap shows the Selector with its question. A pick removes it and plays the first
        // line of that branch.
        game.Do("click ScreenBtn", "frames 120");
        string waiting = game.Tree();
        Assert.Contains("Selector", waiting);
        Assert.Contains("어디부터 살펴볼까요?", waiting);
        game.Do("click 창밖을 본다", "frames 120");
        string picked = game.Tree();
        Assert.DoesNotContain("Selector", picked);
        Assert.Contains("창밖에는 아무도 없었다.", picked);
    }

    /// <summary>
    /// The two branches leave scores of 10 and 20, and a later comparison picks the verdict from
    /// the score. Each TapUntil fails if its line is not shown within 40 taps.
    /// </summary>
    [Theory]
    [InlineData("창밖을 본다", "지금까지 모은 점수는10점이다.", "단서가 아직 부족하다.")]
    [InlineData("책장을 조사한다", "지금까지 모은 점수는20점이다.", "단서를 충분히 모았다.")]
    public void VariablesCountTheBranchTaken(string choice, string score, string verdict)
    {
        using var game = new GameRun();
        game.PickInChapterOne(choice);
        game.TapUntil(score);
        game.TapUntil(verdict);
    }

    /// <summary>
    /// An empty name leaves the variable as it was, and the line then shows 서태혁.
    /// </summary>
    [Theory]
    [InlineData("한결", "한결, 그것이 나의 이름이다.")]
    [InlineData("", "서태혁, 그것이 나의 이름이다.")]
    public void TheTypedNameLandsInItsVariable(string typed, string line)
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.Do("click MenuBtn", "click SkipBtn", "frames 600");
        // Answering the name request gives no output from Do, even for an empty name.
        Assert.Equal("", game.Do("type " + typed));
        game.Do("click ScreenBtn", "frames 60");
        game.TapUntil(line);
    }

    [Fact]
    public void ReplacementsInsertsAndSimpleScriptsPlayInOrder()
    {
        using var game = new GameRun();
        game.PickInChapterOne("창밖을 본다");
        // The replacement line shows 민준 as the speaker's name.
        Assert.Contains("WeldeniaLabel \"민준\"", game.TapUntil("방금 누가 내 이름을 불렀어?"));
        // Each single-tap TapUntil requires its line on the very next tap, which fixes the order
        // of replacement, insert and simple script.
        game.TapUntil("잠깐 복도에 나갔다 왔어.", 1);
        game.TapUntil("다시 서재로 돌아왔어요.", 1);
        game.TapUntil("간편문서로 짧은 인사를 건넸다.", 1);
        game.TapUntil("단서가 하나 더 늘었네요.", 1);
    }

    [Fact]
    public void NoticesShowOnlyWhileSystemMessagesAreOn()
    {
        using var game = new GameRun();
        game.PickInChapterOne("창밖을 본다");
        game.TapUntil("단서가 하나 더 늘었네요.");
        // The first record shows a notice. The two record lines after it must come with none.
        Assert.Contains("WeldeniaLabel \"하윤을 알게 되었습니다.\"", game.TapUntil("InfoChangeNotice", 1));
        Assert.DoesNotContain("InfoChangeNotice", game.TapUntil("수첩에 하윤의 이름이 적혔다.", 1));
        Assert.DoesNotContain("InfoChangeNotice", game.TapUntil("민준의 이름도 조용히 적어 두었다.", 1));
    }

    [Fact]
    public void AMessageBoxShowsTheScriptsMessageUntilConfirmed()
    {
        using var game = new GameRun();
        game.PickInChapterOne("창밖을 본다");
        game.TapUntil("민준의 이름도 조용히 적어 두었다.");
        // In C#, \\n is a backslash and an n, so the tree holds those two characters at the end of
        // the message.
        Assert.Contains("WeldeniaLabel \"수첩이 갱신되었습니다.\\n\"", game.TapUntil("MessageBox", 1));
        // The story waits behind the box and goes on to the next line only after 확인.
        game.Do("click 확인", "frames 200");
        string after = game.Tree();
        Assert.DoesNotContain("MessageBox", after);
        Assert.Contains("시계 소리가 멎었다.", after);
    }

    [Fact]
    public void ATimerJumpsWhenItRunsOutAndACancelledOneDoesNot()
    {
        using var game = new GameRun();
        game.PickInChapterOne("창밖을 본다");
        game.TapUntil("민준의 이름도 조용히 적어 두었다.");
        game.Do("click ScreenBtn", "frames 10", "click 확인", "frames 300");
        Assert.Contains("시계 소리가 멎었다.", game.Tree());
        // This tap starts the timer's line. With no further tap, 100 frames let the timer run out
        // and jump to its target line.
        game.Do("click ScreenBtn", "frames 60");
        Assert.Contains("잠시만 기다려 보죠.", game.Tree());
        game.Do("frames 100");
        Assert.Contains("시계가 자정을 알렸다.", game.Tree());
    }

    [Fact]
    public void AMinimapTriggerRunsInsteadOfTheMapUntilRemoved()
    {
        using var game = new GameRun();
        game.PickInChapterOne("창밖을 본다");
        game.TapUntil("민준의 이름도 조용히 적어 두었다.");
        game.Do("click ScreenBtn", "frames 10", "click 확인", "frames 300");
        game.TapUntil("이제 저택을 둘러봐요.");
        // The first map click runs the trigger's script instead of the map. Once that script is
        // tapped through, the click opens MapScene.
        game.Do("click ScreenBtn", "frames 60", "click WeldeniaUIBtnMap", "frames 150");
        Assert.Contains("지도를 보기 전에 수첩부터 확인해요.", game.Tree());
        game.Do("click ScreenBtn", "frames 60", "click WeldeniaUIBtnMap", "frames 30");
        Assert.Contains("MapScene", game.Tree());
    }

    [Theory]
    [InlineData("<", "9", "10", true)]
    [InlineData(">=", "10", "10", true)]
    [InlineData("<=", "11", "10", false)]
    [InlineData(">", "열", "0", false)]
    [InlineData("==", "열", "열", true)]
    [InlineData("!=", "열", "열", false)]
    [InlineData("%", "9", "3", true)]
    [InlineData("!%", "9", "3", false)]
    public void ComparisonOperatorsReadNumbersAndText(string op, string a, string b, bool expected)
    {
        // Numbers compare as numbers (9 < 10). Non-numeric text with > gives false, and == or !=
        // compare the text. % is true when a divides evenly by b (9 % 3 leaves 0), and !% is its
        // opposite.
        Assert.Equal(expected, LeComparisonOperator.GetCalculator(op)(a, b));
    }

    [Fact]
    public void AnUnknownOperatorIsAParseError()
    {
        // Each table throws LeParseError for an unknown operator when it is looked up, before
        // anything is calculated.
        Assert.Throws<LeParseError>(() => LeComparisonOperator.GetCalculator("=>"));
        Assert.Throws<LeParseError>(() => LeNumberOperator.GetCalculator("^"));
    }

    [Theory]
    [InlineData("*", "3", "10", 30)]
    [InlineData("-", "3", "10", -7)]
    [InlineData("/", "10", "3", 3)]
    [InlineData("%", "10", "3", 1)]
    public void NumberOperatorsWorkOnIntegers(string op, string a, string b, int expected)
    {
        // Operands apply left to right with integer results: 3 - 10 gives -7, 10 / 3 truncates to
        // 3, and 10 % 3 is 1.
        Assert.Equal(expected, LeNumberOperator.GetCalculator(op)(a, b));
    }

    [Fact]
    public void AComparisonUsesAVariablesValueAndAnUnknownNameAsText()
    {
        // The variable is stored in the shared singleton for all later direct tests.
        LeSaveManager.Instance.VariableSaveHelper.AddValue("단서", "3");
        Assert.True(Compare("단서", "=", "3"));
        // A name with no variable compares as its own text, so it equals itself and not 3.
        Assert.True(Compare("없는변수", "=", "없는변수"));
        Assert.False(Compare("없는변수", "=", "3"));
    }

    static bool Compare(string a, string op, string b)
    {
        // ComparisonTrigger is a non-public nested type. It is created by reflection, its calc,
        // value1 and value2 fields are filled, and RESULT is read.
        var type = typeof(LeActionIf).GetNestedType("ComparisonTrigger", System.Reflection.BindingFlags.NonPublic);
        object trigger = System.Activator.CreateInstance(type);
        type.GetField("calc").SetValue(trigger, LeComparisonOperator.GetCalculator(op));
        type.GetField("value1").SetValue(trigger, new LeValue(a));
        type.GetField("value2").SetValue(trigger, new LeValue(b));
        return (bool)type.GetProperty("RESULT").GetValue(trigger);
    }
}
