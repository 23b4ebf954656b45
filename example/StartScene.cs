// Part of the host that plays the Unity player's part: the main menu scene ("Start").
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class StartScene
{
    public static void Build()
    {
        // Make.Scene returns the canvas, and the camera is looked up on the canvas's parent, so
        // the scene's camera has to be that parent.
        var canvas = Make.Scene();
        var cam = canvas.parent.GetComponent<Camera>();
        cam.gameObject.AddComponent<CameraDrift>();

        // Two copies of each strip are built at the same spot. StartScreenTilling receives them as
        // arrays, together with the camera and the offsets 20 and 13.
        var road = new GameObject[2];
        var houses = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            road[i] = Make.Obj("Road", null, 0, -4);
            Make.Sprite(road[i], 2000, 200);
            houses[i] = Make.Obj("Houses", null, 0, 0);
            Make.Sprite(houses[i], 1300, 500);
        }
        Make.Add<StartScreenTilling>(Make.Obj("Tilling"), ("cam", cam), ("road", road), ("houses", houses), ("roadOffset", 20f), ("housesOffset", 13f));

        // Spans the full screen and is the only panel given to UISafeAreaResizer. Every menu item
        // below is parented to it.
        var safeArea = Make.UI("SafeArea", canvas, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        Make.Add<UISafeAreaResizer>(canvas.gameObject, ("panels", new[] { (RectTransform)safeArea.transform }));

        var title = Make.UI("Title", safeArea.transform, 0, 250, 800, 120).AddComponent<Text>();
        title.text = "Cars Garage";
        // Uses the default font at size 60. The ru entry switches to the Cyrillic font at size 54.
        Make.Add<LocalizeLabelFont>(title.gameObject, ("text", title), ("defaultFont", new Font("Default")), ("defaultSize", 60),
            ("langTexts", new[] { new LocalizeLabelFont.LangText { code = "ru", font = new Font("Cyrillic"), size = 54 } }));

        // Built with no action because the click needs the SceneLoader, which is added to this
        // same button afterwards. A click loads the OutDoor scene.
        var play = Make.Button("Play", safeArea.transform, 0, 0, null);
        var loader = play.gameObject.AddComponent<SceneLoader>();
        play.onClick.AddListener(() => loader.LoadScene("OutDoor"));
        Decorate(play);
        // ForParents and Rate sit mirrored at x −540 and 540, both at y 280.
        Decorate(Make.Button("ForParents", safeArea.transform, -540, 280, () => ForParentsPopup.instance.Show()));
        RateButton(safeArea.transform, 540, 280);

        // Both badges share the spot (540, −300). Each one is listed under its own platform in
        // PlatformDependentObjects below.
        var android = Make.UI("GooglePlayBadge", safeArea.transform, 540, -300, 200, 60);
        android.AddComponent<Image>();
        var ios = Make.UI("AppStoreBadge", safeArea.transform, 540, -300, 200, 60);
        ios.AddComponent<Image>();
        Make.Add<Cars.PlatformDependentObjects>(safeArea, ("targetPlatforms", new[]
        {
            new Cars.TargetPlatform { buildPlatform = Cars.BuildPlatform.Android, dependentObjects = new[] { android } },
            new Cars.TargetPlatform { buildPlatform = Cars.BuildPlatform.Ios, dependentObjects = new[] { ios } },
        }));
    }

    // Pressed colour through an EventTrigger and a click sound, as the menu buttons have.
    public static void Decorate(Button button)
    {
        var go = button.gameObject;
        // The button's Image goes from white to a 0.6 grey while pressed.
        var color = Make.Add<ButtonColor>(go, ("coloredItems", new[]
        {
            new ColoredItem { image = go.GetComponent<Image>(), normalColor = Color.white, pressedColor = new Color(0.6f, 0.6f, 0.6f) },
        }));
        var trigger = go.AddComponent<EventTrigger>();
        // PointerDown applies the pressed colour and PointerUp restores it. Unity sends PointerUp
        // to the object that got PointerDown, so a press released elsewhere still restores the
        // colour.
        Make.Trigger(trigger, EventTriggerType.PointerDown, data => color.heightlightedColor());
        Make.Trigger(trigger, EventTriggerType.PointerUp, data => color.RestoreColor());
        Make.Add<BtnSound>(go, ("clickSound", Make.Clip("click")));
    }

    public static void RateButton(Transform parent, float x, float y)
    {
        var button = Make.Button("RateBtn", parent, x, y, null);
        // The button keeps its click but hides its own Image.
        button.GetComponent<Image>().enabled = false;
        var rate = button.gameObject.AddComponent<RateBtn>();
        button.onClick.AddListener(rate.OnPress);
    }
}

// Stands in for the menu's camera animation: the camera rolls right so the tiles have work.
public class CameraDrift : MonoBehaviour
{
    public float speed = 2f;

    void Update()
    {
        // Moves at speed units per second whatever the frame rate; at 60 fps each frame adds about
        // 0.033.
        transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
    }
}
