/*
 * Purchase tests open the store popup from a lock on the car list, then go through Buy or Restore,
 * the parental gate and StoreStandIn. StoreStandIn fails purchases unless a test sets
 * purchasesSucceed, which Game.Dispose clears.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : Journey
{
    void OpenStore() => Run("tap Lock", "wait 1");

    [Fact]
    public void BuyingAsksTheGateThenTheStoreAnswersUnpaidAndCarsStayLocked()
    {
        ToCarList();
        // The active locks are counted first, so the failed purchase can be shown to change
        // nothing.
        int locks = Active("Lock").Count;
        OpenStore();
        Assert.Equal("Buy all for $0.99", Text("Price"));
        Run("tap Buy", "wait 1");
        Assert.True(Shown("ParentalGate"));
        PassGate();
        Assert.Contains("Analytics: inapp/beginPurchase", Log);
        Assert.Contains("inapp: FAILED", Log);
        Assert.True(Shown("IAPPopup"));
        Assert.Equal(locks, Active("Lock").Count);
        Assert.False(BookStore.UserPreferences.instance.isPurchased);
        NoErrors(Log);
    }

    [Fact]
    public void ASucceedingStoreUnlocksTheCarsAndThePaidUpgrades()
    {
        StoreStandIn.purchasesSucceed = true;
        ToCarList();
        OpenStore();
        Run("tap Buy", "wait 1");
        PassGate();
        // A successful purchase takes every lock off and shows the car list's sprites in plain
        // white.
        Assert.Contains("Analytics: inapp/purhased {lockObjectName: car_", Log);
        Assert.Empty(Active("Lock"));
        var items = Object.FindObjectsOfType<CarListItem>();
        Assert.All(items, i => Assert.False(i.lockObject.activeSelf));
        Assert.All(items.SelectMany(i => i.GetComponentsInChildren<SpriteRenderer>()), r => Assert.Equal(Color.white, r.color));
        Assert.False(Shown("IAPPopup"));

        Run("wait 1"); // the popup lets go of the EventSystem
        TapCar("Car_3");
        // Car_3 is then taken to the upgrades station, where P1 is shown.
        Run("tap Right", "wait 2", "tap Right", "wait 3");
        Assert.True(Shown("P1(Clone)"));
        NoErrors(Log);
    }

    [Fact]
    public void OfflineBuyingAndRestoringShowTheConnectionAlert()
    {
        ToCarList();
        OpenStore();
        // Offline, both Buy and Restore stop at the ConnectionAlert before the gate and log
        // nothing to inapp analytics.
        Run("offline", "tap Buy", "wait 1");
        Assert.True(Shown("ConnectionAlert"));
        Assert.False(Shown("ParentalGate"));
        Run("tap AlertClose", "wait 1", "tap Restore", "wait 1");
        Assert.True(Shown("ConnectionAlert"));
        Assert.False(Shown("ParentalGate"));
        Assert.DoesNotContain("inapp/", Log);
    }

    [Fact]
    public void RestoringShowsTheProcessingScreenThenClosesThePopup()
    {
        ToCarList();
        OpenStore();
        Run("tap Restore", "wait 1");
        var digits = GateDigits();
        // The three digits are tapped by hand with a 0.4 second wait, so the processing screen is
        // caught while it shows.
        Run("tap Digit" + digits[0], "tap Digit" + digits[1], "tap Digit" + digits[2], "wait 0.4");
        Assert.True(Shown("ProcessingScreen"));
        Assert.False(Touchable);
        var dot = Find("Dot").transform.localScale.x;
        Run("wait 0.1");
        Assert.NotEqual(dot, Find("Dot").transform.localScale.x);
        Run("wait 1");
        Assert.False(Shown("ProcessingScreen") || Shown("IAPPopup"));
        Assert.True(Touchable);
        NoErrors(Log);
    }

    [Fact]
    public void AWrongThirdDigitAsksNewDigitsAndClosingTheGateMakesNoPurchase()
    {
        ToCarList();
        OpenStore();
        Run("tap Buy", "wait 1");
        var digits = GateDigits();
        Run("tap Digit" + digits[0], "tap Digit" + digits[1]);
        Assert.Equal(digits[0] + " " + digits[1], Text("Answer"));
        // (digits[2] + 1) % 10 is always a different digit, with 9 wrapping to 0. The wrong answer
        // clears the Answer text, and three digits are asked again.
        Run("tap Digit" + (digits[2] + 1) % 10);
        Assert.Equal("", Text("Answer"));
        Assert.True(Shown("ParentalGate"));
        Assert.Equal(3, GateDigits().Count(d => d >= 0));

        Run("tap GateClose", "wait 1");
        Assert.False(Shown("ParentalGate"));
        Assert.True(Shown("IAPPopup"));
        Assert.DoesNotContain("inapp/beginPurchase", Log);
    }
}
