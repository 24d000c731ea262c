using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLevelOneAndHangsTheBallInWood()
    {
        using var g = Game.Start();
        Assert.Contains("SDK startLevel level_1", g.All);
        var screen = g.Run("screen");
        Assert.Contains("MainUI/Progress/left/Text: 01", screen);
        Assert.Contains("MainUI/Progress/right/Text: 02", screen);
        Assert.Contains("Ball: BallState_Start, height 2.00", screen);
    }
}
