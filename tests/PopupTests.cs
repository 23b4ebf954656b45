/*
 * Tests of the parental gate, the For Parents popup, the rating prompts, the Back key and the
 * loading screen. NextSession quits the game through UnityHost and starts it again on the same
 * data folder, so saved preferences carry over from one session to the next. The rating tests rely
 * on this to count sessions and races.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : Journey
{
    /// <summary>
    /// Russian words for the digits zero to nine, indexed by digit, for reading the gate's question
    /// in that language.
    /// </summary>
    static readonly string[] Russian = { "ноль", "один", "два", "три", "четыре", "пять", "шесть", "семь", "восемь", "девять" };
    static bool RateBtnShown => Find("RateBtn").GetComponent<Image>().enabled;

    // The game quits as the host ends it, then starts again on the same data folder.
    void NextSession()
    {
        UnityHost.Quit();
        Host.Start(dataPath);
    }

    // A race in the City, then back to the Garage: a finished race.
    void Race() => Run("tap Race", "wait 4", "tap MapPiece", "wait 6", "tap Back", "wait 4");

    [Fact]
    public void TheGateAsksThreeLocalizedDigitWordsAndPassesWhenTappedInOrder()
    {
        try
        {
            // With Russian selected, the gate's question is read as words from that list, and its
            // three digits are tapped in order.
            Run("lang ru", "tap ForParents", "wait 1");
            Assert.True(Shown("ParentalGate") && !Shown("ForParentsPopup"));
            foreach (var digit in GateDigits(Russian))
                Run("tap Digit" + digit);
            Run("wait 1");
            Assert.False(Shown("ParentalGate"));
            Assert.True(Shown("ForParentsPopup"));
        }
        finally
        {
            // finally puts English back even when an assertion fails.
            Run("lang en");
        }
    }

    [Fact]
    public void ForParentsOffersContactByMailAndThePrivacyPolicy()
    {
        Run("tap ForParents", "wait 1");
        PassGate();
        Assert.Contains("OpenURL: http://www.kidsgames.example/privacy", Run("tap Privacy"));
        var mail = Run("tap ParentsContact", "wait 1");
        Assert.Contains("Analytics: forparents_writeletter", mail);
        Assert.Contains("OpenURL: mailto:support@example.com", mail);
        // The mail link carries the text Platform: Android percent-encoded, with %3A for the colon
        // and %20 for the space.
        Assert.Contains("Platform%3A%20Android", mail);
        Assert.False(Shown("ForParentsPopup"));
        NoErrors(Log);
    }

    [Fact]
    public void ClosingTheGateKeepsForParentsShut()
    {
        Run("tap ForParents", "wait 1", "tap GateClose", "wait 1");
        Assert.False(Shown("ParentalGate") || Shown("ForParentsPopup"));
        Assert.True(Touchable);
    }

    [Fact]
    public void RatingFromTheRateButtonOpensTheStoreAndHidesTheButton()
    {
        // The rate button needs a finished race and a later session, so one race followed by
        // NextSession brings it up.
        ToGarage();
        Race();
        NextSession();
        Assert.True(RateBtnShown);
        Run("tap RateBtn", "wait 1");
        Assert.True(Shown("LikeView"));
        Run("tap Like", "tap RateUs", "wait 1");
        PassGate();
        Assert.Contains("OpenURL: https://store-link.example/s/rate?lang=en", Log);
        Assert.False(RateBtnShown || Shown("RatePopup"));
        // The choice is kept in the data folder, so the next session still hides the button.
        NextSession();
        Assert.False(RateBtnShown);
        NoErrors(Log);
    }

    [Fact]
    public void TheRateButtonWaitsForAFinishedRaceAndGoesOnDislike()
    {
        NextSession();
        Assert.False(RateBtnShown); // a second session, but no race yet
        ToGarage();
        Race();
        Run("tap Home", "wait 4");
        Assert.True(RateBtnShown);
        // Dislike switches the popup to ContactView and hides the rate button at once, before any
        // contact is made.
        Run("tap RateBtn", "wait 1", "tap Dislike");
        Assert.True(Shown("ContactView"));
        Assert.False(RateBtnShown);
        Run("tap ContactUs", "wait 1");
        PassGate();
        Assert.Contains("Analytics: rate_writeletter", Log);
        Assert.False(Shown("RatePopup"));
        NextSession();
        Assert.False(RateBtnShown);
    }

    [Fact]
    public void TheFirstSessionAsksNoRatingThenARaceBringsTheRatePopupOncePerSession()
    {
        ToGarage();
        Race();
        Race();
        Assert.False(Shown("RatePopup"));
        Run("tap Home", "wait 4");
        Assert.False(RateBtnShown);
        NextSession();
        ToGarage();
        Assert.False(Shown("RatePopup")); // not back from a race
        Race();
        Run("wait 1");
        // In the second session a race brings the popup with its like view one second later.
        // Closing it is logged, and a further race in the same session brings nothing.
        Assert.True(Shown("RatePopup") && Shown("LikeView"));
        Assert.Contains("Analytics: rate_close_like", Run("tap RateClose", "wait 1"));
        Race();
        Assert.False(Shown("RatePopup"));
    }

    [Fact]
    public void OnAndroidTheFourthConditionShowsTheRatePopupPastFifteenSessions()
    {
        // The earlier native-rate flags are switched off and the session count set to 16 before
        // the Garage is entered. One race then meets the fourth condition, which sets its own flag
        // to false.
        var prefs = BookStore.UserPreferences.instance;
        prefs.prefs.Set("show_native_first_rate", false);
        prefs.prefs.Set("show_native_third_rate", false);
        prefs.prefs.Set("session", 16);
        ToGarage();
        Race();
        Run("wait 1");
        Assert.True(Shown("RatePopup"));
        Assert.False(prefs.prefs.Get("show_native_fourth_rate", true));
    }

    [Fact]
    public void BackGoesBackAlongThePathAndQuitsOnTheStartScreen()
    {
        ToGarage();
        Run("key escape", "wait 4");
        Assert.Equal("OutDoor", Scene);
        Run("key escape", "wait 4");
        Assert.Equal("Start", Scene);
        // On the Start screen escape ends the game: Host.Command returns false and the log shows
        // Application.Quit.
        Assert.False(Host.Command("key escape"));
        Assert.Contains("Application.Quit", Log);
    }

    [Fact]
    public void BackClosesTheTopPopupFirst()
    {
        ToCarList();
        // Going offline before Buy opens the ConnectionAlert over the IAPPopup, and each escape
        // closes only the topmost one.
        Run("tap Lock", "wait 1", "offline", "tap Buy", "wait 1", "key escape", "wait 1");
        Assert.False(Shown("ConnectionAlert"));
        Assert.True(Shown("IAPPopup"));
        Run("key escape", "wait 1");
        Assert.False(Shown("IAPPopup"));
        Assert.Equal("OutDoor", Scene);
    }

    [Fact]
    public void BackFromTheCityGoesToTheGarageCountingTheRaceThenToTheCarList()
    {
        ToCity();
        Run("key escape", "wait 4");
        Assert.Equal("Garage", Scene);
        Assert.Equal(1, BookStore.UserPreferences.instance.trackFinishCount);
        Run("key escape", "wait 4");
        Assert.Equal("OutDoor", Scene);
    }

    [Fact]
    public void TheLoadingScreenLocksTouchesUntilTheSceneIsReady()
    {
        ToGarage();
        // 0.2 seconds after the map piece is tapped, only the loading screen's Content canvas is
        // enabled, and taps are refused with a message about the EventSystem.
        Run("tap Race", "wait 4", "tap MapPiece", "wait 0.2");
        var content = Find("LoadingScreen").transform.Find("Content");
        Assert.True(content.gameObject.activeSelf);
        var canvas = content.GetComponent<Canvas>();
        Assert.True(canvas.enabled);
        Assert.All(Object.FindObjectsOfType<Canvas>().Where(c => c != canvas), c => Assert.False(c.enabled));
        Assert.False(Touchable);
        Assert.Contains("the EventSystem is off", Run("tap Back"));
        var dot = content.Find("Dot").localScale.x;
        Run("wait 0.1");
        Assert.NotEqual(dot, content.Find("Dot").localScale.x);
        // Six seconds later the City is loaded, every canvas is enabled again including the
        // loading one, and touches are back.
        Run("wait 6");
        Assert.False(content.gameObject.activeSelf);
        Assert.True(canvas.enabled);
        Assert.All(Object.FindObjectsOfType<Canvas>(), c => Assert.True(c.enabled));
        Assert.True(Touchable);
        Assert.Equal("City", Scene);
    }
}
