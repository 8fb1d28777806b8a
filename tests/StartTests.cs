using Xunit;

public class StartTests
{
    [Fact]
    public void SplashPreloaderAsksForTheSplashScreen()
    {
        var output = new GameRun().Play("");
        Assert.Contains("[scene] loaded SplashPreloader", output);
        Assert.Contains("[scene] loaded SplashScreen", output);
    }
}
