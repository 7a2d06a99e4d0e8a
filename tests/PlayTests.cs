/*
 * Plays chapter one through GameRun's typed commands and checks the printed scene tree, along with
 * a few values read live from the game's objects. The last tests skip the story: they build a
 * WeldeniaLabel on a bare GameObject and compare where its glyph labels land. Every game type is
 * fetched from the run's own loaded assembly, and members are reached through dynamic or
 * reflection, because the test project's compile-time types belong to a different load context.
 */
using Xunit;

public class PlayTests
{
    [Fact]
    public void StageAndCharactersEnterSpeakChangeAndLeave()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        string first = game.Tree();
        Assert.Contains("UISprite [study]", first);
        // The expected text puts the face sprite on the next line, indented under the body sprite,
        // so the check also fixes which sprite is the other's child.
        Assert.Contains("UISprite [hayoon_stand]\n          UISprite [hayoon_normal]", first);

        Assert.Contains("UISprite [hayoon_smile]", game.TapUntil("탐정님, 오늘 밤은 조용하네요."));
        // A line that ends with a markup tag types out whole, and its end mark shows.
        Assert.Contains("EndMark", game.TapUntil("WeldeniaLabel \"둘 다 [b]모였네요.[/b]\""));
        string seated = game.TapUntil("그럼 잠깐 앉을게.");
        Assert.Contains("UISprite [minjun_sit]\n          UISprite [minjun_sit_normal]", seated);
        // The new pose takes its own size: 900 by 900 shown 1080 high.
        Assert.Equal(1080, (int)game.Find("민준").GetComponent(game.Type("UISprite")).width);

        // The text window is toggled off for the camera's moves and on again; the stage meanwhile
        // takes another picture, and its own back after the line.
        game.TapUntil("UISprite [backSerif] (transparent)", 1);
        // With taps set to 1, TapUntil gives a single tap and throws if the text is not there
        // after it, so each of these steps must come on the very next tap.
        Assert.Contains("UISprite [study_dark]", game.TapUntil("방 안의 공기가 갑자기 무거워졌다.", 1));
        // A value of several words is stored whole under the variable's name.
        game.TapUntil("시계가 가리키는 시각은밤 12 시였다.", 1);
        string left = game.TapUntil("민준이 나가자");
        Assert.DoesNotContain("[minjun_", left);
        Assert.Contains("UISprite [study]", left);
    }

    [Fact]
    public void ALineTypesOutAndATapCompletesIt()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        // 26 frames stop the line partway. The checks below need its first character shown and its
        // end not yet shown.
        game.Do("click ScreenBtn", "frames 26");
        string typing = game.Tree();
        Assert.Contains("WeldeniaLabel \"탐", typing);
        Assert.DoesNotContain("조용하네요.", typing);
        // No frames follow this click, so the whole line and its end mark must already be there
        // when the click returns.
        game.Do("click ScreenBtn");
        string done = game.Tree();
        Assert.Contains("WeldeniaLabel \"탐정님, 오늘 밤은 조용하네요.\"", done);
        Assert.Contains("EndMark", done);
    }

    [Fact]
    public void MusicPlaysPausesAndStops()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        Assert.Contains("SoundModule <bgm_rain playing>", game.TapUntil("음악이 흐르기 시작했다."));
        Assert.Contains("SoundModule <bgm_rain paused>", game.TapUntil("음악이 멈췄어."));
        Assert.Contains("SoundModule <bgm_rain stopped>", game.TapUntil("민준이 나가자"));
    }

    [Fact]
    public void MusicFadesOutBeforeItStops()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.TapUntil("음악이 흐르기 시작했다.");
        // The fade is started straight on the game's SoundModule rather than from the script. At
        // the stub's fixed 1/60 s a frame, 30 frames are half of the one-second fade, so volume
        // 0.50 is expected; 40 more frames (70 in all) pass its end.
        game.Find("SoundModule").GetComponent(game.Type("SoundModule")).StopBGM(1f);
        Assert.Contains("SoundModule <bgm_rain playing, volume 0.50>", game.Do("frames 30", "tree"));
        Assert.Contains("SoundModule <bgm_rain stopped, volume 0.00>", game.Do("frames 40", "tree"));
    }

    [Fact]
    public void ATapEndsRunningEffectsBeforeTheStoryGoesOn()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.TapUntil("그럼 잠깐 앉을게.");
        // Five frames into the move, x must lie strictly between 100 and 300. The range leaves out
        // 100, the end value checked next, so the move must still be running.
        game.Do("click ScreenBtn", "frames 5");
        float halfway = game.Find("민준").transform.parent.localPosition.x;
        Assert.InRange(halfway, 101f, 299f);
        // This tap must snap the move to its end and keep the same line on screen. Only the 300
        // frames after it let the story go on to the next line and the camera's 1.1 scale.
        game.Do("click ScreenBtn");
        Assert.Equal(100f, (float)game.Find("민준").transform.parent.localPosition.x);
        Assert.Contains("그럼 잠깐 앉을게.", game.Tree());
        game.Do("frames 300");
        Assert.Contains("방 안의 공기가 갑자기 무거워졌다.", game.Tree());
        Assert.Equal(1.1f, (float)game.Find("Camera").transform.localScale.x);
    }

    [Fact]
    public void TappingADrawableRunsItsClickScript()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.TapUntil("편지를 읽어 볼까?");
        // OnPress is sent straight to the object, outside the click path, and the letter sprite
        // must then not be listed as transparent. The click that follows is what must run the
        // drawable's script.
        game.Find("편지").SendMessage("OnPress", true);
        Assert.DoesNotContain("[letter] (transparent)", game.Tree());
        game.Do("click 편지", "frames 120");
        string opened = game.Tree();
        Assert.Contains("편지에는 단 한 줄이 적혀 있었다.", opened);
        Assert.Contains("UISprite [letter_open]", opened);
    }

    [Fact]
    public void ClearingALayerRemovesOnlyItsCharacters()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        string cleared = game.TapUntil("서재에는 다시 빗소리만 남았다.");
        Assert.DoesNotContain("[hayoon_", cleared);
        Assert.Contains("UISprite [study]", cleared);
    }

    [Fact]
    public void SkipFromTheMenuRunsTheLinesOnByItself()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.Do("click MenuBtn", "click SkipBtn", "frames 600");
        // Skip runs on until something waits for the player: here, the name request.
        Assert.Contains("탐정님, 이름을 다시 한번 알려 주시겠어요?", game.Tree());
    }

    [Fact]
    public void AutoAdvancesEachFinishedLine()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        // Opens the options from the menu, turns auto text on, and closes both windows, all
        // without frames between. The 200 frames then run with auto on.
        game.Do("click MenuBtn", "click OptionBtn", "click BtnTextAutoOn", "click BtnClose", "click MenuBack", "frames 200");
        Assert.Contains("탐정님, 오늘 밤은 조용하네요.", game.Tree());
        game.Do("frames 200");
        Assert.Contains("아무도 대답하지 않았다.", game.Tree());
    }

    [Fact]
    public void TheBacklogListsTheLinesShown()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.TapUntil("아무도 대답하지 않았다.");
        game.Do("click MenuBtn", "click LogBtn");
        string log = game.Tree();
        Assert.Contains("UILabel \"비 오는 밤, 서재에는 나 혼자였다.\"", log);
        Assert.Contains("UILabel \"탐정님, 오늘 밤은 조용하네요.\"", log);
    }

    [Fact]
    public void ATwoFingerTapHidesTheInterfaceAndATapShowsIt()
    {
        using var game = new GameRun();
        game.StartChapterOne();
        game.Do("tap2");
        string hidden = game.Tree();
        Assert.DoesNotContain("TextWindow", hidden);
        Assert.DoesNotContain("WeldeniaBtnsUI", hidden);
        game.Do("click ScreenBtn");
        string shown = game.Tree();
        Assert.Contains("WeldeniaBtnsUI", shown);
        Assert.Contains("비 오는 밤, 서재에는 나 혼자였다.", shown);
    }

    [Fact]
    public void TypingAfterANewlineAddsEachCharacterOnce()
    {
        using var game = new GameRun();
        // The object is built from the run's own GameObject type, since the game assembly is
        // loaded in its own context.
        var go = System.Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "label");
        dynamic label = ((dynamic)go).AddComponent(game.Type("WeldeniaLabel"));
        label.width = 800;
        label.height = 400;
        // Each text is set straight after the last, with no frame between. The final "ab\ncd" has
        // four visible characters, and the newline adds no glyph, so exactly 4 labels are
        // expected.
        foreach (string typed in new[] { "a", "ab", "ab\n", "ab\nc", "ab\ncd" }) label.text = typed;
        game.Do("frames 1");
        // GetComponentsInChildren is generic over a type known only at run time, so it is closed
        // with MakeGenericMethod and invoked by reflection.
        var labels = (System.Array)((object)label).GetType()
            .GetMethod("GetComponentsInChildren").MakeGenericMethod(game.Type("UILabel")).Invoke(label, null);
        Assert.Equal(4, labels.Length);
    }

    /// <summary>
    /// A WeldeniaLabel of the given box given the texts in turn, a frame apart; its glyph labels.
    /// </summary>
    static dynamic[] Lay(GameRun game, string anchor, int width, int height, params string[] texts)
    {
        var go = System.Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "label");
        dynamic label = ((dynamic)go).AddComponent(game.Type("WeldeniaLabel"));
        label.width = width;
        label.height = height;
        label.fontSize = 40;
        // "WeldeniaLabel+Anchor" is reflection's name for the enum nested in WeldeniaLabel.
        label.anchor = (dynamic)System.Enum.Parse(game.Type("WeldeniaLabel+Anchor"), anchor);
        foreach (string text in texts)
        {
            label.text = text;
            // A frame after each text lets it be laid out before the next text replaces it.
            game.Do("frames 1");
        }
        var labels = (System.Array)((object)label).GetType()
            .GetMethod("GetComponentsInChildren").MakeGenericMethod(game.Type("UILabel")).Invoke(label, null);
        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<dynamic>(labels));
    }

    static string Placed(dynamic[] labels)
    {
        // Each glyph reads as its text, its own local x, and its parent's local y. The glyph's
        // line height is read from the parent, not from the glyph itself.
        return string.Join(" ", System.Linq.Enumerable.Select(labels, l => (string)l.text + (float)l.transform.localPosition.x + "," + (float)l.transform.parent.localPosition.y));
    }

    [Fact]
    public void ALabelPlacesGrownChangedAndShrunkTextAsIfSetAtOnce()
    {
        using var game = new GameRun();
        // Growing "가나" to "가나다", and then changing "가나" to "가가나", must place the glyphs exactly as
        // setting the final text at once does.
        Assert.Equal(Placed(Lay(game, "MID", 800, 100, "가나다")), Placed(Lay(game, "MID", 800, 100, "가나", "가나다")));
        Assert.Equal(Placed(Lay(game, "MID", 800, 100, "가가나")), Placed(Lay(game, "MID", 800, 100, "가나", "가가나")));

        // The second line shrinks the font; the first line's glyphs are spaced at the same size.
        dynamic[] shrunk = Lay(game, "MID", 100, 1000, "가가\n가가가가");
        Assert.Equal((int)shrunk[0].fontSize, (float)shrunk[1].transform.localPosition.x - (float)shrunk[0].transform.localPosition.x);

        // A bottom-anchored line rests on the box's bottom edge: its middle half a line above it.
        Assert.Equal(-100f + 20f, (float)Lay(game, "BOTTOM", 800, 200, "가")[0].transform.parent.localPosition.y);
    }
}
