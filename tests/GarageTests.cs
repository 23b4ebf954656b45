/*
 * GarageGame's helpers read the current CarView's upgrade keys and a copy of its main texture's
 * raw RGBA bytes, and find a named descendant even when it is inactive. Each test enters the
 * Garage and walks the four stations with Right and Left taps: wheels at index 1, upgrades at 2
 * and stickers at 3. It drags wheels, upgrades and stickers to screen points, then checks the car,
 * the platforms, the analytics lines in the log and that no "Error:" line was printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Tests that start in the Garage with the free car Car_1, chosen from the car list as a child would.
public abstract class GarageGame : Journey
{
    protected static string[] UpgradeKeys => CarView.instance.upgrades.Select(u => u.key).ToArray();

    /// <summary>
    /// Pixels returns a copy, so a value taken before a command keeps its bytes and can be compared
    /// with a later one.
    /// </summary>
    protected static byte[] Pixels => CarView.instance.mainTexture.GetRawTextureData();

    /// <summary>
    /// FirstOrDefault gives null when no such descendant exists, which some tests assert, and the
    /// true argument includes inactive objects.
    /// </summary>
    protected static GameObject Child(string parent, string name) =>
        Find(parent).GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
}

public class GarageTests : GarageGame
{
    [Fact]
    public void ArrowsWalkTheFourStationsAndHomeGoesToTheCarList()
    {
        ToGarage();
        Assert.NotNull(Find("CarSpawnPoint").transform.Find("Car_1(Clone)"));
        var ui = Find("UIGarage").GetComponent<UIGarage>();
        Assert.False(ui.leftArrow.activeSelf);

        // Three Right taps, a second apart, end on station 3, the last one. The right arrow goes,
        // the left one shows, and of the stations' panels only the sticker panel is on.
        var log = Run("tap Right", "wait 1", "tap Right", "wait 1", "tap Right", "wait 1");
        Assert.Equal(3, DepartmentsController.instance.currentDepartmentIndex);
        Assert.Equal(-60f, Find("View").transform.position.x, 2);
        Assert.True(Find("StickerPanel").activeInHierarchy);
        Assert.False(Child("PaintStation", "Brushes").activeSelf);
        Assert.False(Child("WheelsStation", "WheelPlatforms").activeSelf);
        Assert.False(Child("UpgradesStation", "UpgradePanel").activeSelf);
        Assert.False(ui.rightArrow.activeSelf);
        Assert.True(ui.leftArrow.activeSelf);
        // Leaving each of stations 0, 1 and 2 logs one department/exit line carrying its index and
        // a time.
        foreach (var station in new[] { "{0: {time:", "{1: {time:", "{2: {time:" })
            Assert.Contains("Analytics: department/exit " + station, log);

        Run("tap Left", "wait 1");
        Assert.Equal(2, DepartmentsController.instance.currentDepartmentIndex);
        Assert.True(ui.rightArrow.activeSelf);
        Assert.True(Find("UpgradePanel").activeInHierarchy);
        Assert.False(Child("StickersStation", "StickerPanel").activeSelf);

        Run("tap Home", "wait 2");
        Assert.Equal("OutDoor", Scene);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void PaintingTheCarColoursItsTextureWithTheChosenBrushAndColour()
    {
        ToGarage();
        var before = Pixels;
        // Brush 2 picks the Spray, as the analytics line shows, and the 0.3 second touch at
        // 640,212 paints over the car.
        var log = Run("tap Brush 2", "tap Color 1", "touch 640 212 0.3");
        Assert.Contains("Analytics: paintTool/click {name: Spray}", log);
        var after = Pixels;
        // Row 64, column x of a 256-pixel-wide RGBA32 texture starts at byte (64*256+x)*4, so for
        // x 128 that is 66048, and four bytes are compared there.
        Assert.NotEqual(before, after);
        // Around the car's middle (256x128 texture) the spray's wide dab is the picked red; the pencil's would not reach 8 pixels.
        foreach (var x in new[] { 128, 136 })
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, after.Skip((64 * 256 + x) * 4).Take(4).ToArray());
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void AWheelDroppedOnACellChangesThatWheelAndThePlatformOffersANewOne()
    {
        ToGarage();
        Run("tap Right", "wait 1");
        // Dragging W3 to 701,101 sets the front wheel and W2 to 578,101 the rear one. Each is
        // logged as attached, and the car shows the very sprite of the prefab in Resources.
        var log = Run("drag WheelW3 701 101", "drag WheelW2 578 101", "wait 1");
        Assert.Contains("Analytics: wheel/attached {key: W3}", log);
        Assert.Contains("Analytics: wheel/attached {key: W2}", log);
        Assert.Equal("W3", CarView.instance.frontWheelKey);
        Assert.Equal("W2", CarView.instance.rearWheelKey);
        var car = CarView.instance.transform;
        Assert.Same(Resources.Load<GameObject>("Wheels/W3").GetComponent<SpriteRenderer>().sprite,
            car.Find("FrontWheel").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(Resources.Load<GameObject>("Wheels/W2").GetComponent<SpriteRenderer>().sprite,
            car.Find("RearWheel").GetComponent<SpriteRenderer>().sprite);
        // Each platform popped up a fresh, draggable wheel.
        foreach (var key in new[] { "W3", "W2" })
            Assert.True(Find("Wheel" + key + "(Clone)").GetComponent<Collider2D>().enabled);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void DropsBesideTheCarFallAndLeaveItAsItWas()
    {
        ToGarage();
        Run("tap Right", "wait 1");
        var front = CarView.instance.frontWheelKey;
        var rear = CarView.instance.rearWheelKey;
        var wheel = Find("WheelW4");
        var platform = wheel.transform.parent;
        var log = Run("drag WheelW4 400 500");
        Assert.Contains("Analytics: wheel/dropped {key: W4}", log);
        Assert.DoesNotContain("wheel/attached", log);
        Assert.Equal(front, CarView.instance.frontWheelKey);
        Assert.Equal(rear, CarView.instance.rearWheelKey);
        // A drop at 400,500 misses the car, so the wheel falls below y 0. After 1.5 seconds it is
        // destroyed, which Unity's overloaded == reports as null, and the platform holds a fresh
        // W4 clone.
        Assert.True(wheel.transform.position.y < 0);
        Run("wait 1.5");
        Assert.True(wheel == null);
        Assert.Equal("WheelW4(Clone)", platform.GetChild(0).name);

        // Two more Right taps reach the stickers, where a Star dropped at 100,100 is not pasted
        // and leaves the texture bytes unchanged.
        Run("tap Right", "wait 1", "tap Right", "wait 1");
        var pixels = Pixels;
        log = Run("drag Star(Clone) 100 100");
        Assert.Contains("Analytics: sticker/dropped {key: Star}", log);
        Assert.DoesNotContain("sticker/pasted", Run("wait 2"));
        Assert.Equal(pixels, Pixels);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void AnUpgradeDroppedOnTheCarIsAttachedAndTheNextOneIsOffered()
    {
        ToGarage();
        Run("tap Right", "wait 1", "tap Right", "wait 1");
        // The point 660,164 lands on the car: D1 goes under the car's Upgrades child in the
        // Attached state, and D2 takes its place on DefaultPlatform.
        var log = Run("drag D1(Clone) 660 164", "wait 1");
        Assert.Contains("Analytics: upgrade/attached {key: D1}", log);
        Assert.Equal(new[] { "D1" }, UpgradeKeys);
        var upgrade = Find("D1(Clone)");
        Assert.Same(CarView.instance.transform.Find("Upgrades"), upgrade.transform.parent);
        Assert.Equal(UpgradeState.Attached, upgrade.GetComponent<DragableUpgrade>().upgradeState);
        Assert.Same(Find("DefaultPlatform").transform, Find("D2(Clone)").transform.parent);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void AFourthBalloonSendsTheOldestAwayAndThreeStay()
    {
        ToGarage();
        Run("tap Right", "wait 1", "tap Right", "wait 1");
        for (int i = 1; i <= 3; i++)
            Run("drag B" + i + "(Clone) 660 164", "wait 1");
        Assert.Equal(new[] { "B1", "B2", "B3" }, UpgradeKeys);
        var oldest = Find("B1(Clone)");
        var y = oldest.transform.position.y;

        // A fourth balloon drops the oldest key, B1, from the list. Right after the drag B1 is
        // either destroyed or has risen more than one unit, and a second later it is gone, leaving
        // three children under Upgrades.
        var log = Run("drag B4(Clone) 660 164");
        Assert.Contains("Analytics: upgrade/attached {key: B4}", log);
        Assert.Equal(new[] { "B2", "B3", "B4" }, UpgradeKeys);
        Assert.True(oldest == null || oldest.transform.position.y > y + 1);
        Run("wait 1");
        Assert.True(oldest == null);
        Assert.Equal(3, CarView.instance.transform.Find("Upgrades").childCount);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void AMissedUpgradeGoesBackToTheQueueAndAnOnlyOneGetsNoReplacement()
    {
        ToGarage();
        Run("tap Right", "wait 1", "tap Right", "wait 1");
        var platform = Find("OnlyOnePlatform").transform;
        // Field reads the platform's private queue by reflection and returns the queue object
        // itself, so the later checks see what the platform did to it.
        var queue = Field<System.Collections.Generic.Queue<string>>(platform.GetComponent<UpgradePlatform>(), "_upgradesKeysQueue");
        var log = Run("drag O1(Clone) 100 100", "wait 1");
        Assert.Contains("Analytics: upgrade/dropped {key: O1}", log);
        Assert.Empty(CarView.instance.upgrades);
        Assert.True(Child("OnlyOnePlatform", "O1(Clone)") == null);
        // The missed O1 went back to the queue behind O2, which the platform now offers.
        Assert.Equal(new[] { "O1" }, queue.ToArray());
        Assert.Equal(new[] { "O2(Clone)" }, platform.Cast<Transform>().Select(t => t.name).ToArray());

        // An attached OnlyOne upgrade leaves its platform empty: no replacement.
        log = Run("wait 1", "drag O2(Clone) 660 164", "wait 2");
        Assert.Contains("Analytics: upgrade/attached {key: O2}", log);
        Assert.Equal(new[] { "O2" }, UpgradeKeys);
        Assert.Equal(0, platform.childCount);
        Assert.Equal(new[] { "O1" }, queue.ToArray());
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void PaidUpgradesStayHiddenUntilAPurchase()
    {
        ToGarage();
        Run("tap Right", "wait 1", "tap Right", "wait 1");
        // The paid P1 sits inactive on PremiumPlatform, so Child is needed to reach it, and a drag
        // on it is refused with a message.
        var premium = Child("PremiumPlatform", "P1(Clone)");
        Assert.False(premium.activeSelf);
        Assert.Contains("drag: no active object P1(Clone)", Run("drag P1(Clone) 660 164"));

        // StoreStandIn is told to let purchases succeed, and Dispose turns the switch off again
        // for the next test.
        UnityEngine.Purchasing.StoreStandIn.purchasesSucceed = true;
        // Calling Purchase on the popup directly, with no taps, marks the purchase in
        // UserPreferences, and a second later P1 is active.
        Cars.IAPPopup.instance.Purchase(false);
        Run("wait 1");
        Assert.True(BookStore.UserPreferences.instance.isPurchased);
        Assert.True(premium.activeInHierarchy);
        Assert.Contains("Analytics: upgrade/attached {key: P1}", Run("drag P1(Clone) 660 164"));
        Assert.Equal(new[] { "P1" }, UpgradeKeys);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void AStickerDroppedOnTheCarIsPastedAndTheNextOneIsOffered()
    {
        ToGarage();
        // Three Right taps reach the stickers. Cat dropped at 640,140 changes the texture bytes,
        // the Cat object is removed, and Dog is offered on AnimalsPlatform.
        Run("tap Right", "wait 1", "tap Right", "wait 1", "tap Right", "wait 1");
        var before = Pixels;
        var log = Run("drag Cat(Clone) 640 140", "wait 1");
        Assert.Contains("Analytics: sticker/pasted {key: Cat}", log);
        Assert.NotEqual(before, Pixels);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Cat(Clone)");
        Assert.Same(Find("AnimalsPlatform").transform, Find("Dog(Clone)").transform.parent);
        Assert.DoesNotContain("Error:", Log);
    }
}
