using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarListTests : GarageGame
{
    static float Page(ScrollRect list) => list.horizontalNormalizedPosition / 0.1f;

    [Fact]
    public void TheListShowsEveryCarLocksPaidOnesPagesOnAndAFreeCarGoesToTheGarage()
    {
        Run("tap Play", "wait 4");
        Assert.Equal("OutDoor", Scene);
        var items = Find("Content").transform.Cast<Transform>().ToArray();
        var cars = items.Select(i => i.GetComponentInChildren<CarView>()).ToArray();
        Assert.Equal(Enumerable.Range(1, 11).Select(n => "Car_" + n).OrderBy(k => k), cars.Select(c => c.name).OrderBy(k => k));
        var free = BookStore.UserPreferences.instance.freeCarsKeys;
        foreach (var item in items)
        {
            var car = item.GetComponentInChildren<CarView>();
            bool locked = !free.Contains(car.name.Split('_')[1]);
            Assert.Equal(locked, item.GetComponent<CarListItem>().lockObject.activeSelf);
            Assert.Equal(locked ? new Color(0.65f, 0.65f, 0.65f) : Color.white, car.GetComponent<SpriteRenderer>().color);
        }

        // The opening scroll rests on a whole page; a swipe past half a page moves to the next whole page and the cars' wheels turn.
        var list = Find("CarsList").GetComponent<ScrollRect>();
        var start = Page(list);
        Assert.Equal(Math.Round(start), start, 1);
        var wheel = cars[0].transform.Find("FrontWheel");
        var angle = wheel.eulerAngles.z;
        Run("drag CarsList -100 360", "wait 2");
        Assert.Equal(Math.Round(Page(list)), Page(list), 1);
        Assert.NotEqual(Math.Round(start), Math.Round(Page(list)));
        Assert.NotEqual(angle, wheel.eulerAngles.z);

        ToGarage();
        Assert.Equal("Car_1", CarManager.instance.currentCarKey);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void TappingALockOpensThePurchasePopupInsteadOfTheGarage()
    {
        Run("tap Play", "wait 4");
        // The host taps the first active Lock in the list's order.
        var item = Find("Content").transform.Cast<Transform>().First(i => i.GetComponent<CarListItem>().lockObject.activeInHierarchy);
        var key = item.GetComponentInChildren<CarView>().name;
        var log = Run("tap Lock", "wait 2");
        Assert.True(Cars.IAPPopup.instance.gameObject.activeInHierarchy);
        Assert.Same(Cars.IAPPopup.instance, PopupsController.activePopups.Last());
        Assert.Equal("car_" + key, BookStore.UserPreferences.instance.lastTouchedIAP);
        Assert.DoesNotContain("car/click", log);
        Assert.Equal("OutDoor", Scene);
        Assert.DoesNotContain("Error:", Log);
    }
}
