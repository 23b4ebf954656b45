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

        // The swipe threw the cars up off their pages (the stand-in has no gravity); a free car's page still takes a tap.
        int page = Active("CarListItem(Clone)").FindIndex(i => i.transform.Find("Car_1") != null) + 1;
        Run("tap CarListItem(Clone) " + page, "wait 4");
        Assert.Equal("Garage", Scene);
        Assert.Equal("Car_1", CarManager.instance.currentCarKey);
        Assert.DoesNotContain("Error:", Log);
    }

    [Fact]
    public void TappingALockedCarOpensThePurchasePopupBeforeAndAfterASwipeAndThePopupCoversTheList()
    {
        Run("tap Play", "wait 4");
        var locked = Find("Content").transform.Cast<Transform>().Where(i => i.GetComponent<CarListItem>().lockObject.activeSelf)
            .Select(i => i.GetComponentInChildren<CarView>().name).ToArray();
        foreach (var (car, before) in new[] { (locked[0], "wait 0"), (locked[^1], "drag CarsList -300 360") })
        {
            var log = Run(before, "wait 2", "tap " + car, "wait 2");
            Assert.True(Cars.IAPPopup.instance.gameObject.activeInHierarchy);
            Assert.Equal("car_" + car, BookStore.UserPreferences.instance.lastTouchedIAP);
            Assert.DoesNotContain("car/click", log);
            // The open popup covers the list: a free car and the home button behind it get nothing.
            Run("tap Car_1", "tap Home", "wait 2");
            Assert.Equal("OutDoor", Scene);
            Run("tap Close", "wait 1");
        }
        Assert.DoesNotContain("Error:", Log);
    }
}
