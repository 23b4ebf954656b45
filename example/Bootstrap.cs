// Part of the host that plays the Unity player's part: the objects that live across scenes.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Bootstrap
{
    /// <summary>
    /// Build creates the cross-scene managers first. It then builds one inactive popups canvas and
    /// wires its popups to each other. Only after that is the canvas kept across scenes and
    /// switched on. UserPreferences is created before RateManager because RateManager is handed
    /// that same instance. The PopupsController is kept in a variable so its ratePopup can be set
    /// once the rate popup exists.
    /// </summary>
    public static void Build()
    {
        Persistent<ScenesManager>("ScenesManager", false);
        Persistent<AppFilesManager>("AppFilesManager", false);
        Persistent<CarManager>("CarManager", false);
        Persistent<AnalyticsManager>("AnalyticsManager", false);
        // The returned component is passed to RateManager below, so both hold the same preferences
        // object.
        var prefs = Persistent<BookStore.UserPreferences>("UserPreferences", false, ("freeCarsKeys", new[] { "1", "2" }));
        Persistent<Cars.Billing>("Billing", true, ("nonConsumableInAppId", "com.example.cars.full"));
        Persistent<RateManager>("RateManager", true, ("_userPreferences", prefs));
        Persistent<Timer>("Timer", false);
        Persistent<SoundsPlayer>("SoundsPlayer", true);
        Persistent<BackButtonHandler>("BackButtonHandler", true);
        Persistent<ScreenSleepBlocker>("ScreenSleepBlocker", true);
        var controller = Persistent<PopupsController>("PopupsController", true);

        var canvas = Make.UI("Popups", null, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        // The canvas stays inactive while its children get components, so no popup wakes before
        // its fields are filled in. It is switched on near the end of Build.
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        var root = canvas.transform;

        var alert = Popup<BasePopup>("ConnectionAlert", root);
        Label("AlertText", alert.content, 0, 50, "No internet connection");
        Make.Button("AlertClose", alert.content, 0, -100, alert.Hide);

        var gate = Popup<ParentalGatePopup>("ParentalGate", root);
        gate.questionText = Label("Question", gate.content, 0, 150, "");
        gate.answerText = Label("Answer", gate.content, 0, 80, "");
        gate.digitsSound = Make.Clip("digit");
        // Ten digit buttons, 0 to 9, are spaced 80 apart starting at x = -360, so Digit9 sits at x
        // = 360.
        for (int i = 0; i < 10; i++)
        {
            // A C# for loop shares one i across all iterations. Without this copy, every lambda
            // would read the final value 10 instead of its own digit.
            int digit = i;
            Make.Button("Digit" + i, gate.content, -360 + 80 * i, -50, () => gate.PressedNumber(digit));
        }
        Make.Button("GateClose", gate.content, 350, 200, gate.Hide);

        var processing = Make.UI("ProcessingScreen", root, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        var dots = new Image[3];
        for (int i = 0; i < dots.Length; i++)
            dots[i] = Make.UI("Dot", processing.transform, -60 + 60 * i, 0, 40, 40).AddComponent<Image>();
        // The processing screen gets its three dots and a CanvasGroup on its own object.
        var processingScreen = Make.Add<Cars.ProcessingScreen>(processing, ("dots", dots), ("canvasGroup", processing.AddComponent<CanvasGroup>()));

        // The IAP, rate and for-parents popups receive the parental gate through Popup's
        // parentalGatePopup field. The alert and the gate itself are built with it left null.
        var iap = Popup<Cars.IAPPopup>("IAPPopup", root, gate);
        iap.connectionAlertPopup = alert;
        iap.processingScreen = processingScreen;
        iap.sevenObject = Label("Seven", iap.content, 0, 150, "7 more cars").gameObject;
        iap.nineObject = Label("Nine", iap.content, 0, 150, "9 more cars").gameObject;
        // Both count labels start hidden and share one position.
        iap.sevenObject.SetActive(false);
        iap.nineObject.SetActive(false);
        var price = Make.UI("Price", iap.content, 0, 60);
        price.AddComponent<Text>().text = "Buy all for {0}";
        price.AddComponent<PriceText>();
        Make.Button("Buy", iap.content, -150, -100, () => iap.Purchase(true));
        Make.Button("Restore", iap.content, 150, -100, () => iap.RestorePurchases(true));
        Make.Button("Close", iap.content, 350, 200, iap.Hide);

        var rate = Popup<BookStore.RatePopup>("RatePopup", root, gate);
        rate.connectionAlertPopup = alert;
        // All three views are children of the rate popup's content and are built inactive, each
        // with its own close event name.
        var contactView = View("ContactView", rate, "rate_close_contact");
        Make.Button("ContactUs", contactView.transform, 0, -100, () => rate.ContactUs(true));
        var rateView = View("RateUsView", rate, "rate_close_rate");
        Make.Button("RateUs", rateView.transform, 0, -100, () => rate.Rate(true));
        // The like view is the starting view. The other two are reached only through the Like and
        // Dislike buttons, which record the choice before switching views.
        rate.startView = View("LikeView", rate, "rate_close_like");
        Make.Button("Like", rate.startView.transform, -150, -100, () => { rate.LikeApp(true); rate.SwitchView(rateView); });
        Make.Button("Dislike", rate.startView.transform, 150, -100, () => { rate.LikeApp(false); rate.SwitchView(contactView); });
        Make.Button("RateClose", rate.content, 350, 200, rate.Close);
        controller.ratePopup = rate;

        var parents = Popup<ForParentsPopup>("ForParentsPopup", root, gate);
        parents.canShowParentalGateBeforeShow = true;
        Make.Button("ParentsContact", parents.content, -150, -100, parents.ContactUs);
        Make.Button("Privacy", parents.content, 150, -100, parents.OpenPrivacyPolicy);
        Make.Button("ParentsClose", parents.content, 350, 200, parents.Hide);

        // Keeping the canvas root keeps every popup under it across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(canvas);
        // Activating the canvas wakes each popup once with its fields already set. The loop below
        // then hides them all again, so this order must hold.
        canvas.SetActive(true);
        foreach (var popup in new MonoBehaviour[] { alert, gate, processingScreen, iap, rate, parents })
            popup.gameObject.SetActive(false);
    }

    // Built inactive and woken once wired, as a saved scene's objects are; keep when the script does not call DontDestroyOnLoad itself.
    static T Persistent<T>(string name, bool keep, params (string field, object value)[] fields) where T : Component
    {
        // The component is returned so callers can pass it on, as prefs and controller are.
        var go = new GameObject(name);
        go.SetActive(false);
        var component = Make.Add<T>(go, fields);
        if (keep)
            UnityEngine.Object.DontDestroyOnLoad(go);
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// Each popup is a full-screen root with two children. The first is a full-screen fade, an
    /// Image plus a CanvasGroup handed over as fadeScreen. The second is a 900 by 500 content
    /// panel. popupSound is a clip named after the popup.
    /// </summary>
    static T Popup<T>(string name, Transform canvas, ParentalGatePopup gate = null) where T : BasePopup
    {
        var go = Make.UI(name, canvas, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        var fade = Make.UI(name + "Fade", go.transform, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        fade.AddComponent<Image>();
        var content = Make.UI(name + "Content", go.transform, 0, 0, 900, 500);
        content.AddComponent<Image>();
        return Make.Add<T>(go, ("fadeScreen", fade.AddComponent<CanvasGroup>()), ("content", (RectTransform)content.transform),
            ("popupSound", Make.Clip(name)), ("parentalGatePopup", gate));
    }

    static BookStore.RateView View(string name, BookStore.RatePopup popup, string closeEvent)
    {
        // The view fills the popup's 900 by 500 content panel. It carries a label that shows the
        // view's own name, and is left inactive.
        var go = Make.UI(name, popup.content, 0, 0, 900, 500);
        Label(name + "Text", go.transform, 0, 100, name);
        var view = Make.Add<BookStore.RateView>(go, ("closeEvent", closeEvent));
        go.SetActive(false);
        return view;
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        // Labels are always 600 by 60, centred at (x, y) under the parent.
        var label = Make.UI(name, parent, x, y, 600, 60).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
