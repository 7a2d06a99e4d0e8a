using System;

public static class GameRunChapter
{
    /// <summary>
    /// From the title: the start button, a tap on the chapter's title card, and the first line.
    /// </summary>
    public static void StartChapterOne(this GameRun game)
    {
        game.Do("click Start", "frames 70", "click ChTitleScene", "frames 300");
    }

    /// <summary>
    /// Skips from the start to the name request, answers it, skips on to the choice and picks.
    /// </summary>
    public static void PickInChapterOne(this GameRun game, string choice, string name = "한결")
    {
        game.StartChapterOne();
        game.Do("click MenuBtn", "click SkipBtn", "frames 600", "type " + name, "frames 600", "click " + choice, "frames 120");
    }

    /// <summary>
    /// Past the choice and the message box, on to the records of the investigation.
    /// </summary>
    public static void ReachTheInvestigation(this GameRun game)
    {
        game.PickInChapterOne("창밖을 본다");
        game.TapUntil("민준의 이름도 조용히 적어 두었다.");
        game.Do("click ScreenBtn", "frames 10", "click 확인", "frames 300");
    }

    /// <summary>
    /// Through the map to the second floor's corridor, where the confrontation begins.
    /// </summary>
    public static void ReachTheCorridor(this GameRun game)
    {
        game.ReachTheInvestigation();
        game.TapUntil("이제 저택을 둘러봐요.");
        game.Do("click ScreenBtn", "frames 60", "click WeldeniaUIBtnMap", "frames 150", "click ScreenBtn", "frames 60",
            "click WeldeniaUIBtnMap", "frames 10", "click 2층", "frames 10", "click 0", "frames 10", "click 확인", "frames 150");
        game.TapUntil("여기까지 무슨 일이야?");
    }

    /// <summary>
    /// Through the confrontation to the last choice, and the ending it picks.
    /// </summary>
    public static void ReachTheEnding(this GameRun game, string choice)
    {
        game.ReachTheCorridor();
        game.Do("click ScreenBtn", "frames 30", "click 증거파일", "frames 10", "click 편지", "frames 10", "click 제시하기", "frames 120");
        game.Do("click ScreenBtn", "frames 30", "click 닫기", "frames 120", "click ScreenBtn", "frames 30");
        game.Do("click 민준", "frames 10", "click 제시하기", "frames 120");
        game.TapUntil("그날 밤 나는 집에 있었어.");
        game.Do("click arrow#1", "frames 120", "drag btnInter -900 0", "frames 120");
        game.TapUntil("이제 어떻게 하실 건가요?");
        game.Do("click ScreenBtn", "frames 60", "click " + choice, "frames 120", "click ScreenBtn", "frames 120");
    }

    /// <summary>
    /// Taps the story on, a line at a time, until the screen shows the text; the screen then.
    /// </summary>
    public static string TapUntil(this GameRun game, string text, int taps = 40)
    {
        for (int i = 0; i < taps; i++)
        {
            game.Do("click ScreenBtn", "frames 120");
            string tree = game.Tree();
            if (tree.Contains(text)) return tree;
        }
        throw new Exception("never shown: " + text + "\n" + game.Tree());
    }

    public static dynamic Find(this GameRun game, string name)
    {
        return game.Call("Launcher", "Find", name);
    }
}
