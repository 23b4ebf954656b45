/*
 * Checks that a dressed-up car is saved to disk when it races and comes back unchanged in the City
 * and again in the Garage, and that saved cars are deleted when the player goes Home to OutDoor
 * and when the app quits. DressAndRace stores the upgrade's scale in _upgradeScale and returns the
 * pixels; AssertLoaded compares against both, so it must run after DressAndRace in the same test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveLoadTests : GarageGame
{
    /// <summary>
    /// The file the race is expected to write, under dataPath in the Cars folder.
    /// </summary>
    string SavedCar => Path.Combine(dataPath, "Cars", "Car_1.amayacar");
    /// <summary>
    /// This is looked up again on every read, so it finds the upgrade on whichever CarView.instance
    /// exists after a scene load.
    /// </summary>
    static Transform Upgrade => CarView.instance.transform.Find("Upgrades").GetChild(0);
    float _upgradeScale;

    // Paints the car, fits a W3 front wheel and a D1 upgrade, then races: the car is saved on the way to the Map.
    byte[] DressAndRace()
    {
        Run("tap Color 3", "touch 640 212 0.3", "tap Right", "wait 1", "drag WheelW3 701 101",
            "tap Right", "wait 1", "drag D1(Clone) 660 164");
        // The scale is read before racing so the loaded upgrade can be compared with the size it
        // had when it was placed.
        _upgradeScale = Upgrade.lossyScale.x;
        var pixels = Pixels;
        Run("tap Race", "wait 3");
        Assert.Equal("Map", Scene);
        Assert.True(File.Exists(SavedCar));
        return pixels;
    }

    void AssertLoaded(byte[] pixels)
    {
        Assert.Equal("Car_1(Clone)", CarView.instance.name);
        Assert.Equal("W3", CarView.instance.frontWheelKey);
        Assert.Equal(new[] { "D1" }, UpgradeKeys);
        Assert.Equal("D1(Clone)", Upgrade.name);
        Assert.Equal(_upgradeScale, Upgrade.lossyScale.x, 3); // the size it had when dropped
        Assert.Equal(pixels, Pixels);
    }

    [Fact]
    public void TheRaceSavesTheCarAndTheCityAndGarageLoadItBack()
    {
        ToGarage();
        var pixels = DressAndRace();
        Run("tap MapPiece", "wait 6");
        Assert.Equal("City", Scene);
        AssertLoaded(pixels);
        Run("key escape", "wait 4");
        Assert.Equal("Garage", Scene);
        AssertLoaded(pixels);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void SavedCarsAreWipedWhenTheCarListOpensAndOnQuit()
    {
        ToGarage();
        var pixels = DressAndRace();
        Run("tap MapBack", "wait 2");
        Assert.Equal("Garage", Scene);
        AssertLoaded(pixels);
        Run("tap Home", "wait 2");
        Assert.Equal("OutDoor", Scene);
        // Going Home to OutDoor deleted the save.
        Assert.False(File.Exists(SavedCar));

        // This second race checks that quitting empties the whole Cars folder, not only Car_1.
        ToGarage();
        Run("tap Race", "wait 3");
        Assert.True(File.Exists(SavedCar));
        UnityHost.Quit();
        Assert.Empty(Directory.GetFiles(Path.Combine(dataPath, "Cars")));
        Assert.DoesNotContain("Error:", Log);
    }
}
