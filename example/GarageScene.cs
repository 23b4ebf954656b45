// Part of the host that plays the Unity player's part: the "Garage" scene (paint, wheels, upgrades and stickers stations).
using UnityEngine;
using UnityEngine.EventSystems;

public static class GarageScene
{
    /// <summary>
    /// This is the x distance between stations: paint at 0, wheels at 20, upgrades at 40 and
    /// stickers at 60. GarageAnimations gets the same value.
    /// </summary>
    const float Station = 20f;

    /// <summary>
    /// Build creates the controller and paint mesh first, then one station per department under
    /// View. The department order matches the order of the stations along x.
    /// </summary>
    public static void Build()
    {
        var canvas = Make.Scene();
        // Host.Hit falls back to colliders only when Camera.main carries an enabled
        // PhysicsRaycaster, and Physics2DRaycaster is one. So the garage's 2D colliders can only
        // be tapped if this object is the main camera.
        canvas.parent.gameObject.AddComponent<Physics2DRaycaster>();

        var controller = Make.Obj("GarageController");
        var spawn = Make.Obj("CarSpawnPoint");
        var paintMesh = Make.Obj("PaintCarMesh");
        // The paint mesh sits at z = -0.1 and gets a 3D BoxCollider of 2.56 by 1.28 by 0.1.
        paintMesh.transform.localPosition = new Vector3(0, 0, -0.1f);
        var magicPaint = paintMesh.AddComponent<MagicPaint>();
        paintMesh.AddComponent<BoxCollider>().size = new Vector3(2.56f, 1.28f, 0.1f);
        Make.Add<GarageController>(controller, ("carSpawnPoint", spawn.transform), ("paintCarMesh", paintMesh.transform));

        var view = Make.Obj("View");
        Make.Add<GarageAnimations>(view, ("view", view.transform), ("stationDistance", Station));

        var paint = Paint(view.transform, paintMesh, magicPaint);
        var wheels = Wheels(view.transform);
        var upgrades = Upgrades(view.transform);
        var stickers = Stickers(view.transform, paintMesh);
        // The order here is paint, wheels, upgrades, stickers, the same order as the stations' x
        // positions.
        var departments = Make.Add<DepartmentsController>(Make.Obj("Departments"),
            ("departments", new DepartmentBase[] { paint, wheels, upgrades, stickers }));

        var ui = Make.Add<UIGarage>(Make.Obj("UIGarage"), ("departmentsController", departments));
        ui.leftArrow = ArrowButton("Left", canvas, -560, 0, ui.GoPreviousDepartment);
        ui.rightArrow = ArrowButton("Right", canvas, 560, 0, ui.GoNextDepartment);
        ui.homeButton = ArrowButton("Home", canvas, -560, 280, ui.GoOutDoor);
        ui.raceButton = ArrowButton("Race", canvas, 560, 280, ui.GoMap);
        // The left arrow starts hidden; the other three buttons start shown.
        ui.leftArrow.SetActive(false);
    }

    static GameObject ArrowButton(string name, Transform canvas, float x, float y, UnityEngine.Events.UnityAction onClick)
    {
        // The Animator goes on the button's object, and that object is what UIGarage's fields
        // receive.
        var button = Make.Button(name, canvas, x, y, onClick);
        button.gameObject.AddComponent<Animator>();
        return button.gameObject;
    }

    static GameObject Selection(Transform parent)
    {
        // The selection is a 100 by 100 sprite child; callers keep only its SpriteRenderer.
        var go = Make.Obj("Selection", parent);
        Make.Sprite(go, 100, 100);
        return go;
    }

    static PaintDepartment Paint(Transform view, GameObject paintMesh, MagicPaint magicPaint)
    {
        var station = Make.Obj("PaintStation", view);
        var brushes = Make.Obj("Brushes", station.transform, -7, 0);
        // Five brushes are stacked from y = 3 downward in steps of 1.5: 3, 1.5, 0, -1.5, -3.
        var modes = new[] { DrawMode.Pencil, DrawMode.Spray, DrawMode.CustomBrush, DrawMode.Rail, DrawMode.CustomBrushPaster };
        Brush first = null;
        for (int i = 0; i < modes.Length; i++)
        {
            var go = Make.Obj("Brush", brushes.transform, 0, 3 - 1.5f * i);
            Make.Add<BoxCollider2D>(go);
            var tool = Make.Obj("Tool", go.transform);
            Make.Sprite(tool, 100, 40);
            var tip = Make.Obj("Tip", tool.transform, 0.5f, 0);
            tip.tag = "Color";
            Make.Sprite(tip, 20, 20);
            // Brush i gets a square texture of 16 + 8 * i pixels, so 16, 24, 32, 40 and 48.
            var brush = Make.Add<Brush>(go, ("drawMode", modes[i]), ("brush", Make.Texture(16 + 8 * i, 16 + 8 * i)),
                ("paintToolName", modes[i].ToString()), ("audioClip", Make.Clip("brush" + i)),
                ("selection", Selection(go.transform).GetComponent<SpriteRenderer>()));
            // A pointer click on the brush object reaches UseBrush through an EventTrigger.
            Make.Trigger(go.AddComponent<EventTrigger>(), EventTriggerType.PointerClick, data => brush.UseBrush());
            // The first brush built, the pencil, becomes PaintDepartment's lastBrush.
            if (first == null)
                first = brush;
        }

        var colors = Make.Obj("Colors", station.transform, 7, 0);
        // Six colours are stacked from y = 3.5 down by 1.4 each, ending at -3.5. Each swatch is an
        // 80 by 80 sticker tinted with its colour.
        var palette = new[] { Color.red, Color.green, Color.blue, Color.yellow, Color.white, Color.black };
        for (int i = 0; i < palette.Length; i++)
        {
            var go = Make.Obj("Color", colors.transform, 0, 3.5f - 1.4f * i);
            Make.Add<BoxCollider2D>(go);
            Make.Sprite(Make.Obj("Sticker", go.transform), 80, 80).color = palette[i];
            Make.Add<ColorPickElement>(go, ("selection", Selection(go.transform).GetComponent<SpriteRenderer>()));
            Prefabs.Sound(go);
        }
        // The paint mesh is among the department's objects here, and the sticker department lists
        // it too.
        return Make.Add<PaintDepartment>(station, ("lastBrush", first), ("paintCarMesh", paintMesh), ("magicPaint", magicPaint),
            ("departMentObjects", new[] { brushes, colors, paintMesh }));
    }

    static WheelDepartment Wheels(Transform view)
    {
        var station = Make.Obj("WheelsStation", view, Station);
        var platforms = Make.Obj("WheelPlatforms", station.transform, 0, 2.5f);
        // Platforms start at x = -4.5, 3 apart. With four keys they sit at -4.5, -1.5, 1.5 and
        // 4.5.
        for (int i = 0; i < Prefabs.WheelKeys.Length; i++)
        {
            var key = Prefabs.WheelKeys[i];
            var prefab = Resources.Load<GameObject>("Wheels/" + key);
            var platform = Make.Obj("WheelPlatform", platforms.transform, -4.5f + 3 * i, 0);
            platform.AddComponent<WheelPlatform>();
            var wheel = Make.Obj("Wheel" + key, platform.transform);
            // The sprite and collider radius are copied from the Resources prefab, so a missing
            // prefab stops the build with an exception.
            wheel.AddComponent<SpriteRenderer>().sprite = prefab.GetComponent<SpriteRenderer>().sprite;
            wheel.AddComponent<CircleCollider2D>().radius = prefab.GetComponent<CircleCollider2D>().radius;
            Make.Add<DragableWheel>(wheel, ("wheelKey", key));
            Prefabs.Sound(wheel);
        }
        var cells = Make.Obj("WheelCells", station.transform);
        // The front cell sits at x = 0.85 and the rear cell at -0.85, both at y = -2.6, each with
        // a hidden highlight.
        Cell("FrontCell", cells.transform, 0.85f, WheelPosition.Front);
        Cell("RearCell", cells.transform, -0.85f, WheelPosition.Rear);
        return Make.Add<WheelDepartment>(station, ("departMentObjects", new[] { platforms, cells }));
    }

    static void Cell(string name, Transform parent, float x, WheelPosition position)
    {
        var go = Make.Obj(name, parent, x, -2.6f);
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        var highlight = Make.Obj("Highlight", go.transform);
        Make.Sprite(highlight, 100, 100);
        highlight.SetActive(false);
        Make.Add<WheelDropCell>(go, ("wheelPosition", position), ("highlight", highlight));
    }

    static GameObject Panel(string name, Transform station, float scale = Make.PixelScale)
    {
        // The panel is a full-screen UI object scaled by scale on x and y, which defaults to
        // Make.PixelScale.
        var panel = Make.UI(name, station, 0, 0, Make.ScreenWidth, Make.ScreenHeight);
        panel.transform.localScale = new Vector3(scale, scale, 1);
        return panel;
    }

    static UpgradeDepartment Upgrades(Transform view)
    {
        var station = Make.Obj("UpgradesStation", view, 2 * Station);
        // UpgradePlatform scales an upgrade by 150, so at 1/150 it has the size on the platform that it has on the car.
        var panel = Panel("UpgradePanel", station.transform, 1 / 150f);
        // Four platforms sit at x = -450, -150, 150 and 450, all at y = 220. Only the premium one
        // is not free.
        Platform("DefaultPlatform", panel.transform, -450, "Default", Prefabs.DefaultUpgrades, true, UpgradesAttachingBehavior.Default);
        Platform("OnlyOnePlatform", panel.transform, -150, "OnlyOne", Prefabs.OnlyOneUpgrades, true, UpgradesAttachingBehavior.OnlyOne);
        Platform("BalloonPlatform", panel.transform, 150, "Balloons", Prefabs.BalloonUpgrades, true, UpgradesAttachingBehavior.Balloon);
        Platform("PremiumPlatform", panel.transform, 450, "Premium", Prefabs.PremiumUpgrades, false, UpgradesAttachingBehavior.Default);
        return Make.Add<UpgradeDepartment>(station, ("departMentObjects", new[] { panel }));
    }

    static void Platform(string name, Transform panel, float x, string type, string[] keys, bool free, UpgradesAttachingBehavior behavior)
    {
        var go = Make.UI(name, panel, x, 220, 200, 100);
        Make.Add<UpgradePlatform>(go, ("upgradesKeys", keys), ("isFree", free), ("upgradeType", type),
            ("upgradesAttachingBehavior", behavior));
    }

    static StickerDepartment Stickers(Transform view, GameObject paintMesh)
    {
        var station = Make.Obj("StickersStation", view, 3 * Station);
        var panel = Panel("StickerPanel", station.transform);
        // The two sticker holders sit at x = -300 and 300.
        StickerHolder("Animals", panel.transform, -300, Prefabs.AnimalStickers);
        StickerHolder("Stars", panel.transform, 300, Prefabs.StarStickers);
        return Make.Add<StickerDepartment>(station, ("defaultTexture", Make.Texture(64, 64)), ("departMentObjects", new[] { panel, paintMesh }));
    }

    static void StickerHolder(string type, Transform panel, float x, string[] keys)
    {
        // A 200 by 200 holder contains the platform and a 40 by 40 pin at y = 100, its top edge.
        var holder = Make.UI(type + "Holder", panel, x, 220, 200, 200);
        var platform = Make.UI(type + "Platform", holder.transform);
        Make.Add<StickerPlatform>(platform, ("stickerType", type), ("stickersKeys", keys));
        var pin = Make.UI("Pin", holder.transform, 0, 100, 40, 40);
        pin.AddComponent<Animator>();
    }
}
