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
        Assert.Contains("UISprite [hayoon_stand]\n          UISprite [hayoon_normal]", first);

        Assert.Contains("UISprite [hayoon_smile]", game.TapUntil("탐정님, 오늘 밤은 조용하네요."));
        string seated = game.TapUntil("그럼 잠깐 앉을게.");
        Assert.Contains("UISprite [minjun_sit]\n          UISprite [minjun_sit_normal]", seated);
        // The new pose takes its own size: 900 by 900 shown 1080 high.
        Assert.Equal(1080, (int)game.Find("민준").GetComponent(game.Type("UISprite")).width);

        Assert.DoesNotContain("[minjun_", game.TapUntil("민준이 나가자"));
    }
}
