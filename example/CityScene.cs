// Part of the host that plays the Unity player's part: the race scenes "City", "Race" and "TestRace" (one track, its props and clouds).
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CityScene
{
    /// <summary>
    /// This is the length along x of one track piece. Pieces are laid out this far apart, and the
    /// generator's deltaTrackDistance gets the same value, so the two must agree.
    /// </summary>
    const float PieceLength = 40f;

    /// <summary>
    /// The same Build serves City, Race and TestRace; only TestRace adds a car list. The start
    /// track sits at x = -30, and the first piece at x = 10 matches FirstTrackBeginPoint.
    /// </summary>
    public static void Build()
    {
        var canvas = Make.Scene();
        var sceneName = SceneManager.GetActiveScene().name;

        var spawn = Make.Obj("CarSpawnPoint");
        var generator = Make.Obj("TracksGenerator");
        var start = Make.Obj("StartTrack", null, -30);
        Prefabs.Road(start.transform);
        // There are ten pieces, matching the onSceneTrackPiecesCount of 10 passed to the generator
        // below.
        var pieces = new GameObject[10];
        for (int i = 0; i < pieces.Length; i++)
            pieces[i] = Piece(i, generator.transform);
        // The generator is told not to initialize on Start.
        var tracks = Make.Add<TracksGenerator>(generator, ("startTrackPiece", start),
            ("firstTrackBeginPoint", Make.Obj("FirstTrackBeginPoint", null, 10).transform),
            ("firstBackgroundBeginPoint", Make.Obj("FirstBackgroundBeginPoint", null, -30).transform),
            ("trackPiceses", pieces), ("onSceneTrackPiecesCount", 10), ("deltaTrackDistance", PieceLength),
            ("initializeOnStart", false));
        Make.Add<RaceController>(Make.Obj("RaceController"), ("carSpawnPoint", spawn.transform), ("trackGenerator", tracks));
        Make.Obj("DragableObjects").AddComponent<DragableObjects>();

        // Four cloud children, each with a 256 by 128 sprite, sit under a CloudsGenerator. It is
        // given an x range of 20 and heights from 2.5 to 4.5.
        var clouds = Make.Obj("Clouds");
        Make.Add<CloudsGenerator>(clouds, ("rangeX", 20f), ("minHeight", 2.5f), ("maxHeight", 4.5f));
        for (int i = 0; i < 4; i++)
        {
            var cloud = Make.Obj("Cloud", clouds.transform);
            Make.Sprite(cloud, 256, 128);
            cloud.AddComponent<Cloud>();
        }

        // Back switches to the Garage through ScenesManager.instance directly, while ToGarage goes
        // through UIRace.
        Make.Button("Back", canvas, -560, 280, () => ScenesManager.instance.SwitchScene("Garage"));
        var uiRace = Make.Obj("UIRace").AddComponent<UIRace>();
        Make.Button("RaceAgain", canvas, 440, 280, uiRace.ReloadRaceScene);
        Make.Button("ToGarage", canvas, 560, 280, uiRace.LoadGarageScene);
        // The Reset button has no click action of its own; only the ResetGame component is added
        // to it.
        Make.Button("Reset", canvas, 120, 280, null).gameObject.AddComponent<ResetGame>();

        // sceneName was read from the active scene when Build began.
        if (sceneName == "TestRace")
        {
            var cars = new GameObject[3];
            for (int i = 0; i < cars.Length; i++)
            {
                // Car_1 to Car_3 are loaded from Resources at the spawn point. Each gets its
                // CarWheel enabled and is then deactivated.
                cars[i] = Object.Instantiate(Resources.Load<GameObject>("Cars/Car_" + (i + 1)), spawn.transform.position, Quaternion.identity);
                cars[i].GetComponent<CarWheel>().enabled = true;
                cars[i].SetActive(false);
            }
            var list = Make.Add<CarList>(Make.Obj("CarList"), ("cars", cars));
            Make.Add<ChangeCar>(Make.Button("ChangeCar", canvas, 0, 280, null).gameObject, ("carlist", list));
        }
    }

    static GameObject Piece(int index, Transform generator)
    {
        // Piece i sits at x = 10 + 40 * i, so Track1 is at 10 and Track10 at 370.
        var piece = Make.Obj("Track" + (index + 1), generator, 10 + PieceLength * index);
        Prefabs.Road(piece.transform);
        // Every piece has a house at local x 10 and a tree at x 30, both inactive, each with a 128
        // by 256 sprite.
        var environment = new[] { Prop("House", piece, 10, 1.5f), Prop("Tree", piece, 30, 1.5f) };
        foreach (var go in environment)
            Make.Sprite(go, 128, 256);
        GameObject[] entertainment;
        // The index picks the entertainment. Index 8 gets two balloons, and index 9 falls to the
        // default and gets none.
        switch (index)
        {
            case 0: entertainment = new[] { CakeProp(piece) }; break;
            case 1: entertainment = new[] { ConesProp(piece) }; break;
            case 2: entertainment = new[] { DandelionProp(piece) }; break;
            case 3: entertainment = new[] { BalloonProp(piece, "BalloonRed") }; break;
            case 4: entertainment = new[] { BridgeProp(piece) }; break;
            case 5: entertainment = new[] { LoopProp(piece) }; break;
            case 6: entertainment = new[] { BasketballProp(piece) }; break;
            case 7: entertainment = new[] { BoxProp(piece) }; break;
            case 8: entertainment = new[] { BalloonProp(piece, "BalloonBlue"), BalloonProp(piece, "BalloonGreen") }; break;
            default: entertainment = new GameObject[0]; break;
        }
        Make.Add<TrackPiece>(piece, ("environmentObjects", environment), ("entertainmentObjects", entertainment));
        return piece;
    }

    /// <summary>
    /// A prop is an inactive child at local (x, y). The default (20, 0) is the middle of a 40-long
    /// piece.
    /// </summary>
    static GameObject Prop(string name, GameObject piece, float x = 20, float y = 0)
    {
        var go = Make.Obj(name, piece.transform, x, y);
        go.SetActive(false);
        return go;
    }

    static BoxCollider2D Trigger(GameObject go, float width = 1, float height = 2)
    {
        // The default trigger is 1 wide and 2 high.
        var collider = Box(go, width, height);
        collider.isTrigger = true;
        return collider;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height)
    {
        var collider = go.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    static ParticleSystem Particle(string name, GameObject parent)
    {
        return Make.Obj(name, parent.transform).AddComponent<ParticleSystem>();
    }

    static GameObject CakeProp(GameObject piece)
    {
        var go = Prop("Cake", piece);
        Make.Sprite(go, 128, 128);
        Trigger(go);
        go.AddComponent<Animator>();
        // The two particle children are handed to CakeSplash as its right and left splashes.
        Make.Add<CakeSplash>(go, ("splashRight", Particle("SplashRight", go)), ("splashLeft", Particle("SplashLeft", go)));
        return go;
    }

    static GameObject ConesProp(GameObject piece)
    {
        var go = Prop("Cones", piece);
        Trigger(go);
        var sound = go.AddComponent<AudioSource>();
        sound.clip = Make.Clip("cones", 1);
        // With playOnAwake off, the cones' clip does not play just because the object becomes
        // active.
        sound.playOnAwake = false;
        Make.Add<ConesFirework>(go, ("ConeFirework", Particle("Firework", go)), ("ConeFirework1", Particle("Firework1", go)),
            ("ConeFirework2", Particle("Firework2", go)), ("ConeFirework3", Particle("Firework3", go)), ("ConeSound", sound));
        return go;
    }

    static GameObject DandelionProp(GameObject piece)
    {
        var go = Prop("Dandelion", piece);
        // A kinematic body is not moved by gravity, and it gathers the child's trigger collider
        // into this body.
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var particle = Particle("DandelionParticle", go);
        // The trigger sits on a child object, not on the dandelion itself.
        Trigger(Make.Obj("DandelionCollider", go.transform));
        Make.Add<Dandelion>(go, ("dandelionParticle", particle));
        return go;
    }

    static GameObject BalloonProp(GameObject piece, string name)
    {
        var go = Prop(name, piece, 20, 1);
        Make.Sprite(go, 64, 96);
        var collider = go.AddComponent<CircleCollider2D>();
        collider.radius = 0.5f;
        collider.isTrigger = true;
        go.AddComponent<Animator>();
        go.AddComponent<BalloonExplode>();
        return go;
    }

    static GameObject BridgeProp(GameObject piece)
    {
        var go = Prop("Bridge", piece);
        // The bridge trigger is 10 wide and 3 high.
        Trigger(go, 10, 3);
        Make.Add<BridgeSounds>(go, ("birds", Make.Clip("birds", 2)), ("columnPass", Make.Clip("columnPass", 0.2f)));
        return go;
    }

    static GameObject LoopProp(GameObject piece)
    {
        var go = Prop("LoopGroup", piece);
        // The loop is raised 3 above its group. Its two 6 by 6 boxes are tagged Road and start
        // disabled; LoopScript receives both.
        var loop = Make.Obj("Loop", go.transform, 0, 3);
        var first = Make.Obj("LoopFirst", loop.transform);
        var second = Make.Obj("LoopSecond", loop.transform);
        first.tag = second.tag = "Road";
        var firstPC = Box(first, 6, 6);
        var secondPC = Box(second, 6, 6);
        firstPC.enabled = secondPC.enabled = false;
        var script = Make.Add<LoopScript>(loop, ("firstPC", firstPC), ("secondPC", secondPC));
        // The start trigger at x = -5 is the front one, and the end trigger at x = 5 is marked as
        // the rear trigger. Both point at the same LoopScript.
        foreach (var (name, x, rear) in new[] { ("LoopStart", -5f, false), ("LoopEnd", 5f, true) })
        {
            var end = Make.Obj(name, go.transform, x, 0);
            Trigger(end);
            Make.Add<LoopStartEnd>(end, ("loop", script), ("isRearTrigger", rear));
        }
        return go;
    }

    static GameObject BasketballProp(GameObject piece)
    {
        var go = Prop("BasketballHoop", piece);
        Make.Sprite(go, 64, 256);
        var ball = Make.Obj("Ball", go.transform, 0, 2);
        Make.Sprite(ball, 48, 48);
        ball.AddComponent<CircleCollider2D>().radius = 0.24f;
        // The ball's dynamic body lets it fall from 2 above the hoop.
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Basketball>();
        return go;
    }

    static GameObject BoxProp(GameObject piece)
    {
        var go = Prop("Box", piece, 20, 0.5f);
        // The box is tagged Dragable and given a 0.64 square collider and a dynamic body. It sits
        // on the piece at (20, 0.5).
        go.tag = "Dragable";
        Make.Sprite(go, 64, 64);
        Box(go, 0.64f, 0.64f);
        go.AddComponent<Rigidbody2D>();
        return go;
    }
}
