// Part of the host that plays the Unity player's part: the car list scene ("OutDoor").
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class OutDoorScene
{
    public static void Build()
    {
        var canvas = Make.Scene();
        int width = Make.ScreenWidth, height = Make.ScreenHeight;

        // The viewport is one page: the full screen in canvas pixels; pages sit side by side in Content from its left edge.
        var list = Make.UI("CarsList", canvas, 0, 0, width, height);
        var content = Make.UI("Content", list.transform, -width / 2f, 0, width, height);
        var contentRect = (RectTransform)content.transform;
        contentRect.pivot = contentRect.anchorMin = contentRect.anchorMax = new Vector2(0, 0.5f);
        content.AddComponent<HorizontalLayoutGroup>();
        Make.Add<GarageListSpacing>(content, ("tall", 40f), ("middle", 80f), ("wide", 120f));

        var pool = Make.Obj("CarsPool").AddComponent<ObjectsPool>();

        var scroll = list.AddComponent<ScrollRect>();
        scroll.content = contentRect;
        scroll.horizontal = true;
        scroll.vertical = false;
        list.AddComponent<UI_InfiniteScroll>();
        var snap = list.AddComponent<CustomInfinityScrollSnap>();
        Make.Add<OutDoorCars>(list, ("carListItem", ListItem()), ("carsPool", pool), ("IapPopup", Cars.IAPPopup.instance));
        var animator = Make.Add<CarsListAnimator>(list, ("carsListRect", scroll));
        Prefabs.Sound(list);
        scroll.onValueChanged.AddListener(v => snap.OnScrollValueChange());
        scroll.onValueChanged.AddListener(v => animator.OnScrollValueChange());

        var home = Make.Button("Home", canvas, -560, 290, null);
        var loader = home.gameObject.AddComponent<SceneLoader>();
        home.onClick.AddListener(() => loader.LoadScene("Start"));
        StartScene.Decorate(home);
        StartScene.RateButton(canvas, 560, 290);
    }

    // The list item prefab: a page-wide button under a lock overlay; OutDoorCars fills in the rest.
    // The lock covers its page and the page's column above and below it: a swipe throws the cars
    // up off their pages (the stand-in has no gravity to bring them back), and a touch on a locked
    // car still meets its lock.
    static GameObject ListItem()
    {
        UnityHost.buildingAssets = true;
        var item = Make.UI("CarListItem", null, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        var lockObject = Make.UI("Lock", item.transform, 0, 0, Make.ScreenWidth, Make.ScreenHeight * 1000);
        lockObject.AddComponent<Image>();
        lockObject.AddComponent<Lock>();
        Make.Add<CarListItem>(item, ("lockObject", lockObject));
        UnityHost.buildingAssets = false;
        return item;
    }
}
