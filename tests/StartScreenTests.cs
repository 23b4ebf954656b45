/*
 * Checks the start screen: the camera moves while the road tile stays on set positions, Play opens
 * OutDoor, the title font follows the language, and only this platform's badge shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests : Game
{
    [Fact]
    public void PlayGoesToTheCarListAndTheTilesFollowTheCamera()
    {
        Run("wait 10");
        var camera = Camera.main.transform.position.x;
        Assert.True(camera > 15);
        // Only 0, 20 or 40 pass, so a road tile at any other x fails.
        Assert.Contains(Find("Road").transform.position.x, new[] { 0f, 20f, 40f });
        Run("tap Play", "wait 4");
        Assert.Equal("OutDoor", ScenesManager.instance.currentSceneName);
    }

    [Fact]
    public void TheTitleFontFollowsTheLanguageAndOnlyThisPlatformsBadgeShows()
    {
        var title = Find("Title").GetComponent<Text>();
        Assert.Equal(("Default", 60), (title.font.name, title.fontSize));
        try
        {
            Run("lang ru");
            Assert.Equal(("Cyrillic", 54), (title.font.name, title.fontSize));
        }
        finally
        {
            // English is restored even when an assertion fails, so a failure here does not leave
            // later tests running in Russian.
            Run("lang en");
        }
        Assert.Equal(("Default", 60), (title.font.name, title.fontSize));
        var safeArea = Find("SafeArea").transform;
        Assert.True(safeArea.Find("GooglePlayBadge").gameObject.activeSelf);
        Assert.False(safeArea.Find("AppStoreBadge").gameObject.activeSelf);
    }
}
