using Xunit;
public class SmokeTests
{
    [Fact]
    public void Starts()
    {
        var game = new Game();
        Assert.Contains("Lv: 0", game.Do("print"));
    }
}
