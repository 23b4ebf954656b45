using UnityEngine;
using Xunit;

public class StartScreenTests : Game
{
    [Fact]
    public void PlayGoesToTheCarListAndTheTilesFollowTheCamera()
    {
        Run("wait 10");
        var camera = Camera.main.transform.position.x;
        Assert.True(camera > 15);
        Assert.Contains(Find("Road").transform.position.x, new[] { 0f, 20f, 40f });
        Run("tap Play", "wait 4");
        Assert.Equal("OutDoor", ScenesManager.instance.currentSceneName);
    }
}
