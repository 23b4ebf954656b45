// Part of the host that plays the Unity player's part: the prefabs under Resources (cars, wheels, upgrades, stickers, track parts).
using UnityEngine;

public static class Prefabs
{
    /// <summary>
    /// Order sets both wheel size and car choice. Register makes the wheel at index i 64 + 16·i
    /// pixels square, so W1 is 64 and W4 is 112. Car picks keys by index, so reordering changes
    /// every car's wheels.
    /// </summary>
    public static readonly string[] WheelKeys = { "W1", "W2", "W3", "W4" };
    public static readonly string[] DefaultUpgrades = { "D1", "D2" };
    public static readonly string[] OnlyOneUpgrades = { "O1", "O2" };
    public static readonly string[] BalloonUpgrades = { "B1", "B2", "B3", "B4", "B5" };
    public static readonly string[] PremiumUpgrades = { "P1", "P2" };
    public static readonly string[] AnimalStickers = { "Cat", "Dog" };
    public static readonly string[] StarStickers = { "Star", "Moon" };

    /// <summary>
    /// Wheel fills this cache and CarWheelObject reads it. The wheel loop in Register must
    /// therefore run before any Car call, or the lookup throws KeyNotFoundException.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, GameObject> wheels = new System.Collections.Generic.Dictionary<string, GameObject>();

    public static void Register()
    {
        // Raised for the whole build and lowered only after the last prefab is registered, so
        // every RegisterPrefab call below happens while it is true.
        UnityHost.buildingAssets = true;
        for (int i = 0; i < WheelKeys.Length; i++)
            Wheel(WheelKeys[i], 64 + 16 * i);
        // Builds Car_1 to Car_11. The number also picks each car's wheels, its anchor height and
        // whether it is free.
        for (int i = 1; i <= 11; i++)
            Car(i);
        foreach (var key in DefaultUpgrades)
            Upgrade("Default", key);
        foreach (var key in OnlyOneUpgrades)
            Upgrade("OnlyOne", key);
        foreach (var key in BalloonUpgrades)
            Upgrade("Balloons", key);
        foreach (var key in PremiumUpgrades)
            Upgrade("Premium", key);
        foreach (var key in AnimalStickers)
            Sticker("Animals", key);
        foreach (var key in StarStickers)
            Sticker("Stars", key);

        var background = Make.Obj("CityBackground");
        background.transform.localPosition = new Vector3(0, 3, 5);
        Make.Sprite(background, 512, 256).transform.localScale = new Vector3(6, 3, 1);
        Make.Add<BackgroundPiece>(background, ("length", 30f), ("onSceneCount", 15));
        UnityHost.RegisterPrefab("Tracks/City/Background/CityBackground", background);

        var finish = Make.Obj("CityFinish");
        Make.Sprite(Make.Obj("FinishGate", finish.transform, 20, 1), 128, 256);
        // The finish piece gets its road the same way as any piece passed to Road, under the
        // piece's own transform.
        Road(finish.transform);
        UnityHost.RegisterPrefab("Tracks/City/TrackFinish/CityFinish", finish);
        UnityHost.buildingAssets = false;
    }

    public static GameObject Road(Transform piece)
    {
        var road = Make.Obj("Road", piece, 20, -1.3f);
        road.tag = "Road";
        CityScene.Box(road, 40, 1);
        return road;
    }

    public static Sound Sound(GameObject go, int clips = 1)
    {
        // One clip per slot, named after the object: a sticker Cat with clips 2 gets CatSound0 and
        // CatSound1. A clips value of 0 gives an empty array.
        var list = new AudioClip[clips];
        for (int i = 0; i < clips; i++)
            list[i] = Make.Clip(go.name + "Sound" + i);
        return Make.Add<Sound>(go, ("clips", list));
    }

    static void Wheel(string key, int size)
    {
        var go = Make.Obj(key);
        Make.Sprite(go, size, size);
        // The collider radius follows the sprite size: 64 gives 0.32 and 112 gives 0.56.
        go.AddComponent<CircleCollider2D>().radius = size / 200f;
        wheels[key] = go;
        UnityHost.RegisterPrefab("Wheels/" + key, go);
    }

    static GameObject CarWheelObject(string name, Transform car, float x, string key)
    {
        // Throws KeyNotFoundException for a key that Wheel has not registered.
        var wheelPrefab = wheels[key];
        var go = Make.Obj(name, car, x, -0.55f);
        // Copies the sprite and radius from the registered prefab rather than instantiating it.
        // Each car wheel therefore gets its own Rigidbody2D and GetOnRoad while matching the
        // prefab's look and size.
        go.AddComponent<SpriteRenderer>().sprite = wheelPrefab.GetComponent<SpriteRenderer>().sprite;
        go.AddComponent<CircleCollider2D>().radius = wheelPrefab.GetComponent<CircleCollider2D>().radius;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<GetOnRoad>();
        return go;
    }

    static void Car(int number)
    {
        var name = "Car_" + number;
        var car = Make.Obj(name);
        car.tag = "Car";
        car.layer = LayerMask.NameToLayer("Cars");
        Make.Sprite(car, 256, 128);
        var body = car.AddComponent<Rigidbody2D>();
        car.AddComponent<PolygonCollider2D>();
        // The front wheel alternates W1/W2 by parity, and the rear cycles W1–W3 by number / 2, so
        // W4 is never picked. Car 5 gets front WheelKeys[1] = W2 and rear WheelKeys[2 % 3] = W3.
        var frontKey = WheelKeys[number % 2];
        var rearKey = WheelKeys[(number / 2) % 3];
        var front = CarWheelObject("FrontWheel", car.transform, 0.85f, frontKey);
        var rear = CarWheelObject("RearWheel", car.transform, -0.85f, rearKey);
        // Both joints sit on the car body, each tied to one wheel's body. Each joint is handed to
        // CarWheel through its own variable, so which joint is front does not depend on component
        // order.
        var frontJoint = car.AddComponent<WheelJoint2D>();
        frontJoint.connectedBody = front.GetComponent<Rigidbody2D>();
        var rearJoint = car.AddComponent<WheelJoint2D>();
        rearJoint.connectedBody = rear.GetComponent<Rigidbody2D>();

        Make.Obj("smokeFront", car.transform, 0.85f, -0.8f).AddComponent<ParticleSystem>();
        Make.Obj("smokeRear", car.transform, -0.85f, -0.8f).AddComponent<ParticleSystem>();
        var heroCar = Make.Obj("HeroCar", car.transform, 0, 0.5f);
        var hero = Make.Obj("Hero", heroCar.transform);
        Make.Sprite(hero, 64, 64);
        var heroAnimator = hero.AddComponent<Animator>();
        var heroAnimation = Make.Add<HeroAnimation>(hero, ("heroAnimator", heroAnimator));
        Make.Obj("Upgrades", car.transform);
        Make.Obj("CenterMass", car.transform, 0, -0.2f);

        // Only cars 1 and 2 are free. anchorY cycles 1, 2, 3 with number % 3, so car 3 gets 1 and
        // car 4 gets 2.
        Make.Add<CarView>(car, ("isFree", number <= 2), ("anchorY", 1f + number % 3),
            ("frontWheelKey", frontKey), ("rearWheelKey", rearKey));
        Make.Add<CarMovementSimulator>(car, ("forwardTorque", 300), ("backTorque", -300));
        var carWheel = Make.Add<CarWheel>(car, ("frontWheel", frontJoint), ("rearWheel", rearJoint), ("heroAnimation", heroAnimation), ("speedUp", 50f));
        // The prefab carries CarWheel switched off, and nothing in this build turns it on.
        carWheel.enabled = false;
        Make.Add<CarSounds>(car, ("startEngine", Make.Clip("startEngine", 1)), ("engineNormal", Make.Clip("engineNormal", 2)),
            ("engineAcceleration", Make.Clip("engineAcceleration", 2)), ("acceleration", Make.Clip("acceleration", 1)),
            ("breaks", Make.Clip("breaks", 1)));
        UnityHost.RegisterPrefab("Cars/" + name, car);
    }

    static void Upgrade(string type, string key)
    {
        var go = Make.Obj(key);
        Make.Sprite(go, 32, 32);
        // Radius 0.16 matches the attach point below, which sits on the bottom edge of this
        // circle.
        go.AddComponent<CircleCollider2D>().radius = 0.16f;
        var attach = Make.Obj("AttachPoint", go.transform, 0, -0.16f);
        Make.Add<DragableUpgrade>(go, ("attachPoint", attach.transform));
        Sound(go);
        // Any key starting with B takes the balloon branch, and the other keys are matched
        // exactly. O2, P1 and P2 fall through and keep only the sprite, collider, attach point,
        // DragableUpgrade and Sound.
        if (key[0] == 'B')
        {
            Make.Add<BalloonScript>(go, ("RotationSpeed", 2f));
            var carConnect = Make.Obj("CarConnect", go.transform, 0, -0.16f);
            carConnect.AddComponent<Rigidbody2D>();
            carConnect.AddComponent<FixedJoint2D>();
            var balloonConnect = Make.Obj("BalloonConnect", go.transform, 0, 0.3f);
            balloonConnect.AddComponent<Rigidbody2D>();
            Make.Sprite(balloonConnect, 32, 48);
        }
        else if (key == "D1")
        {
            go.AddComponent<Animator>();
            go.AddComponent<Rockets>();
            var fire = Make.Obj("Fire", go.transform, -0.2f, 0);
            fire.AddComponent<ParticleSystem>();
            // The rocket fire starts inactive in the prefab.
            fire.SetActive(false);
        }
        else if (key == "D2")
        {
            go.AddComponent<Particles>();
            Make.Obj("Particle System", go.transform).AddComponent<ParticleSystem>();
        }
        else if (key == "O1")
        {
            // The animator starts disabled on this upgrade.
            go.AddComponent<Animator>().enabled = false;
            go.AddComponent<UpgradeAnimation>();
            go.AddComponent<UpgradeSound>();
        }
        // The path joins the group and the key, for example Upgrades/Balloons/B3.
        UnityHost.RegisterPrefab("Upgrades/" + type + "/" + key, go);
    }

    static void Sticker(string type, string key)
    {
        var go = Make.Obj(key);
        go.transform.localScale = new Vector3(72, 72, 1);
        Make.Sprite(go, 64, 64);
        CityScene.Box(go, 0.64f, 0.64f);
        Make.Add<DragableSticker>(go, ("stickerTexture", Make.Texture(64, 64, 255)));
        // Stickers get two sound clips, while upgrades get one.
        Sound(go, 2);
        // The path joins the group and the key, for example Stickers/Animals/Cat.
        UnityHost.RegisterPrefab("Stickers/" + type + "/" + key, go);
    }
}
