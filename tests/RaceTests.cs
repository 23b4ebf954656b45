/*
 * Race tests reach the City with ToCity, or with Race and MapPiece taps from the Garage. They
 * place and push the car with move and push commands, then check the physics, props, camera and
 * scene changes. Piece finds a track piece by name under TracksGenerator, inactive ones included.
 * Playing and InState read a child's particle system and the base animator layer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Journey
{
    static Transform Piece(string name) => GameObject.Find("TracksGenerator").transform.Find(name);
    static CarWheel Wheel => Car.GetComponent<CarWheel>();
    static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    static bool Playing(Transform prop, string name) => prop.Find(name).GetComponent<ParticleSystem>().isPlaying;
    static bool InState(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    // The car enters the half of the track that turns the piece on (the first piece only from its right), then is placed on its prop.
    void Reach(Transform piece, float offset = 20, float y = 0, float speed = 5)
    {
        // For a piece at x 10 the car first stops at 60, to its right, then goes to 30 at speed 5.
        // For a piece at x 90 it stops at 80 and then goes to 110.
        float x = piece.position.x;
        Run($"move {Car.name} {(x > 10 ? x - 10 : x + 50)} 0", $"push {Car.name} 0 0",
            $"move {Car.name} {x + offset} {y}", $"push {Car.name} {speed} 0");
    }

    [Fact]
    public void TheRaceLaysTheTrackDrivesAndGoesBackToTheGarage()
    {
        ToCity();
        // The ten pieces are laid 40 units apart from x 10, so they sit at 10, 50 and so on up to
        // 370, whatever their names.
        var xs = Enumerable.Range(1, 10).Select(i => Piece("Track" + i).position.x).OrderBy(x => x);
        Assert.Equal(Enumerable.Range(0, 10).Select(i => 10f + 40 * i), xs);
        Assert.False(Find("LoadingScreen").transform.Find("Content").gameObject.activeSelf);
        Assert.True(Wheel.enabled);
        Assert.True(InState(Wheel.heroAnimation, "Hello"));

        // A touch on the right half drives: the rear motor turns at minus maxSpeed, and the hero
        // animator's StopExit flag is set.
        Run("touch 1000 300 1");
        Assert.Equal(-Wheel.maxSpeed, Wheel.rearWheel.motor.motorSpeed);
        Assert.True(Wheel.heroAnimation.heroAnimator.GetBool("StopExit"));
        Run($"move {Car.name} 100 0", "wait 2");
        Assert.Equal(100, Camera.main.transform.position.x, 0.5);

        Run("tap Back", "wait 4");
        Assert.Equal("Garage", Scene);
        NoErrors(Log);
    }

    [Fact]
    public void TouchesWaitForTheEngineThenTheLeftHalfBrakesAndTheCarCanBeDragged()
    {
        ToGarage();
        // Two seconds after the map tap the engine has not started, and a touch leaves the motor
        // still.
        Run("tap Race", "wait 4", "tap MapPiece", "wait 2", "touch 1000 300 0.5");
        Assert.False(Car.GetComponent<CarSounds>()._startedEngine);
        Assert.Equal(0, Wheel.rearWheel.motor.motorSpeed);

        // Three seconds later the engine runs, and a left-half touch on the pushed car sets speed
        // 0 and gives the front wheel the brake torque.
        Run("wait 3", $"push {Car.name} 20 0", "touch 200 300 0.5");
        Assert.True(Car.GetComponent<CarSounds>()._startedEngine);
        Assert.Equal(0, Wheel.curSpeed);
        Assert.Equal(Wheel.breakTorque, Wheel.frontWheel.motor.maxMotorTorque);

        Run($"move {Car.name} 0 0", $"push {Car.name} 0 0", "wait 1");
        // A touch 20 pixels above the stopped car's screen point grabs it, putting DragPoint
        // within one unit of the car in x.
        var screen = Camera.main.WorldToScreenPoint(Car.transform.position);
        Run($"touch {screen.x} {screen.y + 20} 0.5");
        Assert.InRange(Find("DragPoint").transform.position.x - Car.transform.position.x, -1, 1);
        NoErrors(Log);
    }

    [Fact]
    public void PiecesTurnOnAroundTheCarAndCloudsComeBackIntoView()
    {
        ToCity();
        var pieces = Enumerable.Range(1, 10).Select(i => Piece("Track" + i)).OrderBy(p => p.position.x).ToArray();
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 10).Where(i => pieces[i].gameObject.activeSelf));
        // x runs 30, 50, 70, 90 and 110, and the integer division gives k 0, 0, 1, 1 and 2. So
        // pieces 0 and 1 are on, then 1 and 2, then 2 and 3.
        for (int x = 30; x <= 110; x += 20)
        {
            Run($"move {Car.name} {x} 0", $"push {Car.name} 0 0");
            int k = (x - 30) / 40; // the piece the car is on and the next, or the one before
            Assert.Equal(new[] { k, k + 1 }, Enumerable.Range(0, 10).Where(i => pieces[i].gameObject.activeSelf));
        }

        // At x 400, past the last piece, four clouds stay within 20.5 units of the camera.
        Run($"move {Car.name} 400 0", $"push {Car.name} 0 0", "wait 5");
        var clouds = Active("Cloud");
        Assert.Equal(4, clouds.Count);
        Assert.All(clouds, c => Assert.InRange(c.transform.position.x - Camera.main.transform.position.x, -20.5, 20.5));
        var before = clouds.Select(c => c.transform.position.x).ToArray();
        Run("wait 1");
        // After one more second each cloud has either moved left or jumped more than ten units
        // right, back into view.
        Assert.All(clouds.Select((c, i) => c.transform.position.x - before[i]), dx => Assert.True(dx < 0 || dx > 10));
    }

    [Fact]
    public void EveryPropReactsWhenTheCarReachesIt()
    {
        ToCity();
        var hero = Wheel.heroAnimation;
        Reach(Piece("Track1"));
        var cake = Piece("Track1").Find("Cake");
        Assert.True(Playing(cake, "SplashRight") && InState(cake, "Tort") && InState(hero, "Cake"));

        Reach(Piece("Track2"));
        var cones = Piece("Track2").Find("Cones");
        Assert.All(new[] { "Firework", "Firework1", "Firework2", "Firework3" }, f => Assert.True(Playing(cones, f)));
        Assert.True(cones.GetComponent<AudioSource>().isPlaying);

        Reach(Piece("Track3"));
        var dandelion = Piece("Track3").Find("Dandelion");
        Assert.True(Playing(dandelion, "DandelionParticle"));
        Assert.False(dandelion.Find("DandelionCollider").gameObject.activeSelf);

        Reach(Piece("Track4"), y: 1);
        Assert.True(InState(Piece("Track4").Find("BalloonRed"), "Balloon"));
        var track9 = Piece("Track9");
        Reach(track9, y: 1);
        Assert.True(InState(track9.Find("BalloonBlue") ?? track9.Find("BalloonGreen"), "Balloon"));

        Reach(Piece("Track5"), speed: 30);
        var bridge = Piece("Track5").Find("Bridge").GetComponents<AudioSource>();
        Assert.True(bridge[0].isPlaying && bridge[1].isPlaying); // birds, then the columns at speed

        Reach(Piece("Track7"));
        var ball = Find("Ball").transform;
        Assert.Null(ball.parent);
        // The ball, freed from its piece, is moved to y -60 and is destroyed within 0.1 seconds.
        // Assert.False relies on Unity's bool conversion of a destroyed object.
        Run("move Ball 0 -60", "wait 0.1");
        Assert.False(ball);
        NoErrors(Log);
    }

    [Fact]
    public void TheLoopTakesTheCarRoundAndHandsItBack()
    {
        ToCity();
        Reach(Piece("Track6"), 15);
        var loop = Piece("Track6").GetComponentInChildren<LoopScript>();
        Assert.True(loop.insideLoop && loop.firstPC.enabled);
        Assert.False(Wheel.enabled);

        // Placed left of the loop's centre at height 4 and moving left, the car has passed the
        // top, so secondPC takes over from firstPC.
        Run($"move {Car.name} {loop.transform.position.x - 1} 4", $"push {Car.name} -5 0"); // past the top
        Assert.True(loop.secondPC.enabled && !loop.firstPC.enabled);

        Reach(Piece("Track6"), 25);
        // Leaving ten units right of the loop ends it and gives control back to CarWheel.
        Run($"move {Car.name} {loop.transform.position.x + 10} 0", $"push {Car.name} 5 0");
        Assert.False(loop.insideLoop || loop.secondPC.enabled);
        Assert.True(Wheel.enabled);
    }

    [Fact]
    public void TheBoxJumpsUnderTheFinger()
    {
        ToCity();
        Reach(Piece("Track8"), 10, speed: 0);
        Run("wait 2");
        var box = Piece("Track8").Find("Box");
        var screen = Camera.main.WorldToScreenPoint(box.position);
        // The box follows a 0.3 second touch 20 pixels to its right. Its x ends up matching that
        // screen point turned into world space at depth 10.
        Run($"touch {screen.x + 20} {screen.y} 0.3");
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(screen.x + 20, screen.y, 10)).x, box.position.x, 2);
        Assert.True(Wheel.isInteractive);
        NoErrors(Log);
    }

    [Fact]
    public void TheRaceToolsReloadResetAndSwitchCars()
    {
        ToCity();
        int races = BookStore.UserPreferences.instance.trackFinishCount;
        Run("tap RaceAgain", "wait 6");
        Assert.Equal("Race", ActiveScene);
        Assert.EndsWith("(Clone)", Car.name);

        Run("tap Reset", "wait 6");
        Assert.Equal("TestRace", ActiveScene);
        // Loaded past ScenesManager, the scene keeps the City's name and runs as the City does: the engine starts, a touch drives.
        Assert.Equal("City", Scene);
        Run("touch 1000 300 1");
        Assert.True(Car.GetComponent<CarSounds>()._startedEngine);
        Assert.Equal(-Wheel.maxSpeed, Wheel.rearWheel.motor.motorSpeed);
        var list = Find("CarList").GetComponent<CarList>();
        Run("tap ChangeCar");
        Assert.Equal(1, list.current);
        Assert.True(list.cars[1].activeSelf && !list.cars[0].activeSelf);

        // Past ScenesManager too, the Garage goes by its own name, counts the race once, and back leads to the car list.
        Run("tap ToGarage", "wait 4");
        Assert.Equal("Garage", Scene);
        // In the Garage the car has no CarSounds, and the race counts once, even after Back to the
        // car list.
        Assert.Null(Car.GetComponent<CarSounds>());
        Assert.Equal(races + 1, BookStore.UserPreferences.instance.trackFinishCount);
        Run("key escape", "wait 4");
        Assert.Equal("OutDoor", Scene);
        Assert.Equal(races + 1, BookStore.UserPreferences.instance.trackFinishCount);
        NoErrors(Log);
    }

    [Fact]
    public void UpgradesFittedInTheGarageComeAliveInTheCity()
    {
        ToGarage();
        Run("tap Right", "wait 2", "tap Right", "wait 3", "drag D1(Clone) 400 360", "wait 3"); // a miss: D2 is offered
        Assert.False(Find("D2(Clone)").transform.Find("Particle System").gameObject.activeSelf);
        // D2 misses too, and then D1 and O1 are fitted on the car before the race.
        Run("drag D2(Clone) 400 360", "wait 3", "drag D1(Clone) 640 230", "drag O1(Clone) 600 230",
            "tap Race", "wait 4", "tap MapPiece", "wait 6");
        var upgrades = Car.transform.Find("Upgrades");
        var rockets = upgrades.Find("D1(Clone)");
        // In the City D1's fire is on, its AttachPoint is gone and its animator's layer 1 weighs
        // 0.7.
        Assert.True(rockets.Find("Fire").gameObject.activeSelf);
        Assert.Null(rockets.Find("AttachPoint"));
        Assert.Equal(0.7f, rockets.GetComponent<Animator>().GetLayerWeight(1));
        var animator = upgrades.Find("O1(Clone)").GetComponent<Animator>();
        // O1's animator is off on arrival and comes on 4.3 seconds later, with the SoundsPlayer
        // playing.
        Assert.False(animator.enabled);
        Run("wait 4.3");
        Assert.True(animator.enabled);
        Assert.True(Find("SoundsPlayer").GetComponent<AudioSource>().isPlaying);
        // Away from the Garage's platforms an upgrade cannot be dragged off the car.
        Run("drag D1(Clone) 100 100", "wait 1");
        Assert.Same(upgrades, rockets.parent);
        NoErrors(Log);
    }
}
