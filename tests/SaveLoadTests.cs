/*
 * Checks saving and loading: the slot display, loading in a later run over the same data folder,
 * the autosave, resaves that are identical byte for byte, a new game that drops the old timer, and
 * a round trip of three save helpers through a MemoryStream. The files in UserData show the
 * autosave as save0 and slot N as saveN.
 */
using System.IO;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void ASaveInASlotShowsItsChapterMemoAndTime()
    {
        using var game = new GameRun();
        game.PickInChapterOne("창밖을 본다");
        game.Do("click MenuBtn", "click SaveBtn", "frames 10", "click AutoSave", "frames 10");
        // The autosave slot refuses a manual save with a message box.
        Assert.Contains("저장할 수 없는 슬롯입니다.", game.Tree());
        game.Do("click 확인", "frames 5", "click 1", "frames 10");
        // Saving into slot 1 asks for a memo, and typing it gives no output from Do.
        Assert.Equal("", game.Do("type 창밖을 본 뒤"));
        string saved = game.Do("frames 10", "tree");
        Assert.Contains("저장되었습니다.", saved);
        // The slot lists its number, memo and chapter, then the time. The time starts with the
        // year modulo 100 followed by 년.
        Assert.Contains("UILabel \"File. 01\"\n              UILabel \"창밖을 본 뒤\"\n              UILabel \"chapter1\"\n              UILabel \"" + System.DateTime.Now.Year % 100 + "년", saved);

        // Closing the message, the save screen and the menu returns to the story as it was, one
        // tap from the next line.
        game.Do("click 확인", "frames 5", "click BtnClose", "frames 5", "click MenuBack", "frames 5");
        Assert.DoesNotContain("SaveScene", game.Tree());
        game.TapUntil("지금까지 모은 점수는10점이다.", 1);
    }

    [Fact]
    public void ASaveLoadsInALaterRunAsItWasLeft()
    {
        using var first = new GameRun();
        first.PickInChapterOne("창밖을 본다");
        // quit ends the first run after slot 1 is written. The second run, given its UserData,
        // reads that folder.
        first.Do("click MenuBtn", "click SaveBtn", "frames 10", "click 1", "frames 10", "type 창밖", "frames 10", "click 확인", "quit");
        using var game = new GameRun(first.UserData);
        game.Do("click Load", "frames 10", "click 2", "frames 10");
        // Slot 2 is empty, so it refuses to load with a message.
        Assert.Contains("불러올 기록이 없습니다.", game.Tree());
        game.Do("click 확인", "frames 5", "click 1", "frames 10", "click 확인", "frames 60");
        string loaded = game.Tree();
        Assert.Contains("WeldeniaLabel \"창밖에는 아무도 없었다.\"", loaded);
        // The load brings back the character's stand and face sprites, the background and the line
        // that was shown.
        Assert.Contains("UISprite [hayoon_stand]\n          UISprite [hayoon_normal]", loaded);
        Assert.Contains("UISprite [study]", loaded);
        game.TapUntil("지금까지 모은 점수는10점이다.", 1);
    }

    [Fact]
    public void TheFiftiethClickWaitWritesTheAutosaveThatLoads()
    {
        using var game = new GameRun();
        game.ReachTheCorridor();
        // The autosave comes on the fiftieth click wait. On this path that is the arrow#1 click,
        // so save0 is still missing after arrow#2.
        Assert.False(File.Exists(Path.Combine(game.UserData, "save0")));
        game.Do("click ScreenBtn", "frames 30", "click 증거파일", "frames 10", "click 편지", "frames 10", "click 제시하기", "frames 120");
        game.Do("click ScreenBtn", "frames 30", "click 닫기", "frames 120", "click ScreenBtn", "frames 30");
        game.Do("click 민준", "frames 10", "click 제시하기", "frames 120");
        game.TapUntil("그날 밤 나는 집에 있었어.");
        game.Do("click arrow#2", "frames 120");
        Assert.False(File.Exists(Path.Combine(game.UserData, "save0")));
        game.Do("click arrow#1", "frames 120");
        Assert.True(File.Exists(Path.Combine(game.UserData, "save0")));

        // Loading the autosave reopens the interrupt phase at its first scene, and its arrows
        // still work.
        game.Do("click MenuBtn", "click LoadBtn", "frames 10", "click AutoSave", "frames 10", "click 확인", "frames 120");
        string loaded = game.Tree();
        Assert.Contains("InterruptUI", loaded);
        Assert.Contains("그날 밤 나는 집에 있었어.", loaded);
        game.Do("click arrow#2", "frames 120");
        Assert.Contains("편지는 아침에야 처음 봤어.", game.Tree());
    }

    [Fact]
    public void LoadingThenSavingAgainWritesTheSameFile()
    {
        using var first = new GameRun();
        first.ReachTheCorridor();
        first.Do("click MenuBtn", "click SaveBtn", "frames 10", "click 1", "frames 10", "type 복도", "frames 10", "quit");
        using var game = new GameRun(first.UserData);
        game.Do("click Load", "frames 10", "click 1", "frames 10", "click 확인", "frames 60");
        game.Do("click MenuBtn", "click SaveBtn", "frames 10", "click 2", "frames 10", "type 복도", "frames 10");
        // Loading slot 1 and saving again to slot 2 writes the same bytes, so the save holds
        // nothing that loading loses or adds.
        Assert.Equal(File.ReadAllBytes(Path.Combine(game.UserData, "save1")), File.ReadAllBytes(Path.Combine(game.UserData, "save2")));
    }

    [Fact]
    public void ANewGameCarriesNoTimerOfTheLastIntoItsSaves()
    {
        using var game = new GameRun();
        game.ReachTheInvestigation();
        // This tap starts a timer line, and leaving to the title while that timer runs comes next.
        game.Do("click ScreenBtn", "frames 60");
        Assert.Contains("잠시만 기다려 보죠.", game.Tree());
        game.Do("click MenuBtn", "click TitleBtn", "frames 5", "click 확인", "frames 10");
        game.StartChapterOne();
        game.Do("click MenuBtn", "click SaveBtn", "frames 10", "click 1", "frames 10", "type 새 게임", "frames 10");
        game.Do("click 확인", "frames 5", "click BtnClose", "click MenuBack", "frames 5");
        // Loading the new game's save shows its opening line after 200 frames, with no jump from
        // the old timer.
        game.Do("click MenuBtn", "click LoadBtn", "frames 10", "click 1", "frames 10", "click 확인", "frames 200");
        Assert.Contains("비 오는 밤, 서재에는 나 혼자였다.", game.Tree());
    }

    [Fact]
    public void EntriesMadeForUnknownNamesSurviveTheRoundTrip()
    {
        var save = LeSaveManager.Instance;
        // Looking up an unknown name creates an entry for it, and the loop saves these entries and
        // reads them back.
        save.SoundSaveHelper.GetSoundObject("없는소리");
        save.DetectivePointSaveHelper.GetDetectivePoint("없는점수");
        save.DrawableSaveHelper.GetLeDrawable("층없는그림");
        foreach (SaveHelper helper in new SaveHelper[] { save.SoundSaveHelper, save.DetectivePointSaveHelper, save.DrawableSaveHelper })
        {
            var stream = new MemoryStream();
            // Save writes the helper's ID and then an int, which Load takes as its second
            // argument.
            helper.Save(new BinaryWriter(stream));
            // Reset clears the helper, so only the load can bring the entries back.
            helper.Reset();
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            Assert.Equal(helper.helperID, reader.ReadInt32());
            helper.Load(reader, reader.ReadInt32());
            // Load must consume exactly the bytes that Save wrote.
            Assert.Equal(stream.Length, stream.Position);
        }
        // The entries come back as they were made: the drawable without a layer key and the sound
        // with an empty path.
        Assert.False(save.DrawableSaveHelper.TryGetLeDrawable("층없는그림").HasLayerKey);
        Assert.Equal("", save.SoundSaveHelper.GetSoundObject("없는소리").path);
    }
}
