/*
 * Drives the car from mouse or touch input, steers the camera, and picks the driver's animations
 * and wheel smoke from the body's velocity. Update only records a button release; FixedUpdate does
 * the rest each physics step: it limits tilt, moves the camera, applies a release, then either
 * drags the car with a spring joint or turns a press into Accelerate or Break by screen half.
 * Accelerate and Break share one motor and curSpeed, so speed ramps from its last value and
 * braking resets it. Start caches wheels, smoke and road sensors that FixedUpdate needs.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
    /// <summary>
    /// Cap on the absolute motor speed Accelerate may reach.
    /// </summary>
    public float maxSpeed = 2000f;
    public float motorTorque = 500f;
    /// <summary>
    /// Torque used while braking, with motor speed held at 0.
    /// </summary>
    public float breakTorque = 250f;
    public float rotationBackForce = 500f;

    public static CarWheel instance;
    public WheelJoint2D frontWheel;
    public WheelJoint2D rearWheel;
    public GameObject car;
    /// <summary>
    /// Added to the motor speed on every Accelerate call, so it sets how fast speed ramps.
    /// </summary>
    public float speedUp;
    /// <summary>
    /// Last motor speed set; Accelerate builds on it and Break sets it to 0.
    /// </summary>
    public float curSpeed;

    private Transform t;

    public Vector3 cameraOffset = new Vector3(0, 0.1f, 0);
    public float cameraMinDistance = 10f;
    public float cameraMaxDistance = 25f;
    /// <summary>
    /// Highest y the camera may reach; FixedUpdate clamps to it.
    /// </summary>
    public float cameraMaxTop = 57f;

    /// <summary>
    /// Either -1 or 1. A press near standstill on the right half sets -1, the left half sets 1, and
    /// dragging flips it to follow horizontal motion.
    /// </summary>
    private int direction = -1;
    /// <summary>
    /// Screen midpoint in pixels, splitting presses into left and right halves.
    /// </summary>
    private int screenHalf = (int)Mathf.Round(Screen.width / 2);

    private Rigidbody2D rb2d;

    /// <summary>
    /// Shared by both wheel joints; JointMotor2D is a struct, so each change only reaches a joint
    /// when assigned to it again.
    /// </summary>
    private JointMotor2D motor = new JointMotor2D();

    private ParticleSystem _frontSmoke;
    private ParticleSystem _rearSmoke;

    private Rigidbody2D _wheelFrontRB2D;
    private Rigidbody2D _wheelRearRB2D;

    private GetOnRoad _onRoadFront;
    private GetOnRoad _onRoadRear;

    private ParticleSystem.EmissionModule _emFront;
    private ParticleSystem.EmissionModule _emRear;

    private Camera _mainCamera;

    // Drag
    private bool _dragging;
    private Rigidbody2D _dragCar;
    private SpringJoint2D _dragSpringJoint;
    /// <summary>
    /// Offset from the car's position to the first grab point, so the car hangs from where it was
    /// grabbed rather than from its centre.
    /// </summary>
    private Vector2 _dragPointOffset;
    /// <summary>
    /// Car x from the previous drag step, used to detect the drag's horizontal direction.
    /// </summary>
    private float _dragLastPos;
    /// <summary>
    /// Suspension frequency captured in Start and restored when a drag ends.
    /// </summary>
    private float _wheelJointFrequency;
    // A release seen in Update, kept for the next physics step, which may not run in that frame.
    private bool _released;

    public HeroAnimation heroAnimation;
    [HideInInspector]
    public bool isInteractive = true;

    /// <summary>
    /// Time of the last press or release; 15 seconds past it, an idle animation plays.
    /// </summary>
    private float timeWaiting;
    public float yOffset;
    
    private CarSounds _carSound;
    
    public bool accelerate;
    public bool breaks;

    /// <summary>
    /// Half the vertical gap between the body and the average height of the wheels' connected
    /// bodies; body at y 2 and wheels at y 1 gives 0.5.
    /// </summary>
    private float lowerCarYOffset;

    void Awake()
    {
        instance = this;
        car = gameObject;
    }

    // Use this for initialization
    void Start()
    {
        _mainCamera = Camera.main;

        timeWaiting = Time.time;
        _frontSmoke = transform.Find("smokeFront").GetComponent<ParticleSystem>();
        _rearSmoke = transform.Find("smokeRear").GetComponent<ParticleSystem>();

        _emFront = _frontSmoke.emission;
        _emRear = _rearSmoke.emission;

        _wheelFrontRB2D = frontWheel.attachedRigidbody;
        _wheelRearRB2D = rearWheel.attachedRigidbody;

        _onRoadFront = transform.Find("FrontWheel").GetComponent<GetOnRoad>();
        _onRoadRear = transform.Find("RearWheel").GetComponent<GetOnRoad>();

        // The front wheel starts without a motor; only Break turns it on.
        frontWheel.useMotor = false;

        t = transform;
        rb2d = gameObject.GetComponent<Rigidbody2D>();

        Transform centerMassTransform = transform.Find("CenterMass");
        if (centerMassTransform)
        {
            // A CenterMass child, when present, moves the body's centre of mass to its local
            // position.
            rb2d.centerOfMass = new Vector2(centerMassTransform.localPosition.x, centerMassTransform.localPosition.y);
        }

        heroAnimation = transform.Find("HeroCar").Find("Hero").GetComponent<HeroAnimation>();
        yOffset = transform.position.y;
        _wheelJointFrequency = frontWheel.suspension.frequency;

        float bottomWheelsYPos = (frontWheel.connectedBody.transform.position.y + rearWheel.connectedBody.transform.position.y) / 2;
        float carYPos = car.transform.position.y;
        lowerCarYOffset = (carYPos - bottomWheelsYPos) / 2;

        _carSound = GetComponent<CarSounds>();
    }

    /// <summary>
    /// Rear smoke shows in wheelspin, with the motor faster than 500 while the body moves slower
    /// than 18 and the rear wheel on the road; both wheels smoke when braked to motor speed 0 above
    /// 25 and on the road. Every other state clears all smoke. The cached emission modules write
    /// straight through to their particle systems.
    /// </summary>
    private void showSmoke()
    {
        var frontEmission = _frontSmoke.emission;
        var rearEmission = _rearSmoke.emission;

        if (Mathf.Abs(motor.motorSpeed) > 500 && Mathf.Abs(rb2d.velocity.x) < 18 && rearWheel.useMotor)
        {
            if (_onRoadRear.onRoad)
            {
                _emRear.rateOverTime = 5f;
                _emRear.rateOverDistance = 10f;

                // Front smoke is cleared in the wheelspin case, since only the rear wheel is
                // motored.
                _emFront.rateOverTime = 0f;
                _emFront.rateOverDistance = 0f;
            }
            else
            {
                _emRear.rateOverTime = 0f;
                _emRear.rateOverDistance = 0f;
            }
        }
        else if (motor.motorSpeed == 0 && Mathf.Abs(rb2d.velocity.x) > 25 && frontWheel.useMotor)
        {
            if (_onRoadFront.onRoad)
            {
                _emFront.rateOverTime = 2f;
                _emFront.rateOverDistance = 10f;
            }
            else
            {
                _emFront.rateOverTime = 0f;
                _emFront.rateOverDistance = 0f;
            }

            if (_onRoadRear.onRoad)
            {
                _emRear.rateOverTime = 2f;
                _emRear.rateOverDistance = 10f;
            }
            else
            {
                _emRear.rateOverTime = 0f;
                _emRear.rateOverDistance = 0f;
            }
        }
        else
        {
            HideSmoke();
        }
    }

    public void HideSmoke()
    {
        _emFront.rateOverTime = 0f;
        _emFront.rateOverDistance = 0f;

        _emRear.rateOverTime = 0f;
        _emRear.rateOverDistance = 0f;
    }

    /// <summary>
    /// Drives only the rear wheel: each call moves motor speed by speedUp in the current direction
    /// and clamps it to maxSpeed. With speedUp 100, direction -1 and curSpeed 0, calls give -100,
    /// -200 and so on; once a step would pass -2000 it stays at -2000.
    /// </summary>
    private void Accelerate()
    {
        if (_onRoadRear.onRoad)
        {
            accelerate = true;
        }

        breaks = false;
        
        // Drag is cleared here and set to 0.5 on release, so the wheels only coast down while no
        // button is held.
        frontWheel.attachedRigidbody.drag = 0f;
        rearWheel.attachedRigidbody.drag = 0f;

        frontWheel.useMotor = false;
        motor.motorSpeed = curSpeed + speedUp * direction;
        motor.maxMotorTorque = motorTorque;

        if (Mathf.Abs(motor.motorSpeed) > maxSpeed)
        {
            motor.motorSpeed = maxSpeed * direction;
        }

        rearWheel.useMotor = true;
        // Assigned after all fields are set; edits to motor after this line would not reach the
        // joint.
        rearWheel.motor = motor;

        curSpeed = motor.motorSpeed;


        heroAnimation.heroAnimator.SetBool("StopExit", true);

        // The speed poses below are only chosen while neither wheel is on the road.
        if (_onRoadFront.onRoad || _onRoadRear.onRoad) return;
        if (rb2d.velocity.x >= 15)
        {
            // Random.Range with int arguments excludes the upper bound, so this picks 0 or 1.
            switch (Random.Range(0, 2))
            {
                case 0:
                    heroAnimation.heroAnimator.SetBool("SpeedFront", true);
                    break;
                case 1:
                    heroAnimation.heroAnimator.SetBool("SpeedFront2", true);
                    break;
            }
        }

        if (rb2d.velocity.x <= -15)
        {
            heroAnimation.heroAnimator.SetBool("SpeedRear", true);
        }
    }

    /// <summary>
    /// Holds both wheels' motors at speed 0 with breakTorque, which resists wheel rotation.
    /// curSpeed becomes 0, so the next Accelerate ramps from zero. The stop-enter animation plays
    /// only when a wheel is on the road and the body moves faster than 20.
    /// </summary>
    public void Break()
    {
        if (_onRoadFront.onRoad || _onRoadRear.onRoad)
        {
            breaks = true;
        }

        accelerate = false;
        
        frontWheel.attachedRigidbody.drag = 0f;
        rearWheel.attachedRigidbody.drag = 0f;

        rearWheel.useMotor = true;
        motor.motorSpeed = 0;
        motor.maxMotorTorque = breakTorque;

        frontWheel.useMotor = true;
        frontWheel.motor = motor;

        rearWheel.motor = motor;

        curSpeed = motor.motorSpeed;

        // Airborne, braking sets only StopExit and leaves the speed poses as they are.
        if (!_onRoadFront.onRoad && !_onRoadRear.onRoad)
        {

            heroAnimation.heroAnimator.SetBool("StopExit", true);
            return;
        }

        heroAnimation.heroAnimator.SetBool("SpeedFront", false);
        heroAnimation.heroAnimator.SetBool("SpeedFront2", false);

        if (rb2d.velocity.x > -10)
        {
            heroAnimation.heroAnimator.SetBool("SpeedRear", false);
        }

        if (rb2d.velocity.x < 2)
        {
            heroAnimation.heroAnimator.SetBool("StopExit", true);
        }
        if (rb2d.velocity.x > 20)
        {
            heroAnimation.heroAnimator.SetBool("StopExit", false);
            heroAnimation.Play(heroAnimation.stopEnter);
        }
    }

    /// <summary>
    /// Projects the pointer onto the z = 0 plane, where the 2D scene lies, and returns that world
    /// point.
    /// </summary>
    private Vector3 GetMousePoint()
    {
        Ray ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, 0));
        float dist;
        plane.Raycast(ray, out dist);
        return ray.GetPoint(dist);
    }

    /// <summary>
    /// Runs on every physics step while the button is held; a hit on a Car-tagged collider rebinds
    /// the spring joint to that body. The DragPoint object and its kinematic body are created once
    /// and reused, so _dragPointOffset comes from the first grab only.
    /// </summary>
    private void StartDragCar()
    {
        var rayHit = Physics2D.Raycast(GetMousePoint(), Camera.main.ScreenPointToRay(Input.mousePosition).direction);
        if (rayHit.collider != null)
        {
            if (rayHit.collider.tag == "Car")
            {
                _dragging = true;
                _dragCar = rayHit.collider.attachedRigidbody;

                if (!_dragSpringJoint)
                {
                    var dragPoint = new GameObject("DragPoint");
                    dragPoint.transform.position = GetMousePoint();
                    _dragPointOffset = _dragCar.transform.position - dragPoint.transform.position;
                    var dragPointRB2D = dragPoint.AddComponent<Rigidbody2D>();
                    dragPointRB2D.isKinematic = true;
                    _dragSpringJoint = dragPoint.AddComponent<SpringJoint2D>();
                }

                _dragSpringJoint.distance = 1f;
                _dragSpringJoint.frequency = 1f;
                _dragSpringJoint.autoConfigureDistance = false;
                _dragSpringJoint.connectedBody = _dragCar;
                // Places the anchor on the car so the spring pulls the grab point, not the centre,
                // toward the pointer.
                _dragSpringJoint.connectedAnchor = _dragCar.transform.position - _dragSpringJoint.transform.position;
                _dragSpringJoint.connectedAnchor -= _dragPointOffset;

                JointSuspension2D suspension = frontWheel.suspension;
                // Stiffer suspension while dragging; StopDragCar restores the value saved in
                // Start.
                suspension.frequency = 25f;

                // JointSuspension2D is a struct, so the edited copy must be written back to both
                // joints.
                frontWheel.suspension = suspension;
                rearWheel.suspension = suspension;
            }
        }
    }

    /// <summary>
    /// Returns false when no drag is active, so FixedUpdate falls through to driving. While
    /// dragging it clears driving state, smoke and speed poses, marks both wheels off the road, and
    /// moves the spring's anchor to the pointer.
    /// </summary>
    private bool DragCar()
    {
        if (!_dragging)
        {
            return false;
        }

        accelerate = false;
        breaks = false;
        
        _onRoadFront.onRoad = false;
        _onRoadRear.onRoad = false;

        _emFront.rateOverTime = 0f;
        _emFront.rateOverDistance = 0f;

        _emRear.rateOverTime = 0f;
        _emRear.rateOverDistance = 0f;


        heroAnimation.heroAnimator.SetBool("StopExit", true);

        heroAnimation.heroAnimator.SetBool("SpeedFront", false);
        heroAnimation.heroAnimator.SetBool("SpeedFront2", false);

        heroAnimation.heroAnimator.SetBool("SpeedRear", false);

        // Brings rotation into (-360, 360) keeping its sign: 730 becomes 10 and -370 becomes -10;
        // the body then eases toward 0 degrees each step.
        float normalizeAngle = _dragCar.rotation - 360 * (int)(_dragCar.rotation / 360);
        _dragCar.MoveRotation(Mathf.Lerp(normalizeAngle, 0, Time.deltaTime * 7f));

        _dragSpringJoint.transform.position = GetMousePoint();
        _dragSpringJoint.connectedAnchor = _dragCar.transform.position - _dragSpringJoint.transform.position;
        _dragSpringJoint.connectedAnchor -= _dragPointOffset;

        // Caps drag speed at 35 horizontally and 20 vertically, keeping the sign.
        if (Mathf.Abs(_dragCar.velocity.x) > 35)
        {
            _dragCar.velocity = new Vector2(Mathf.Sign(_dragCar.velocity.x) * 35, _dragCar.velocity.y);
        }

        if (Mathf.Abs(_dragCar.velocity.y) > 20)
        {
            _dragCar.velocity = new Vector2(_dragCar.velocity.x, Mathf.Sign(_dragCar.velocity.y) * 20);
        }

        // Moving left flips direction to 1 and moving right flips it to -1, so on release the car
        // drives the way it was last moved.
        if (_dragCar.transform.position.x < _dragLastPos && direction == -1)
        {
            direction = 1;
        }
        else if (_dragCar.transform.position.x > _dragLastPos && direction == 1)
        {
            direction = -1;
        }

        _dragLastPos = _dragCar.transform.position.x;

        // A fast rise or fall plays a scared pose once per drag; StopDragCar clears isScaryed.
        if (rb2d.velocity.y > 15 && !heroAnimation.isScaryed)
        {
            heroAnimation.PlayScary(0);
            heroAnimation.isScaryed = true;
        }
        else if (rb2d.velocity.y < -15 && !heroAnimation.isScaryed)
        {
            heroAnimation.PlayScary(1);
            heroAnimation.isScaryed = true;
        }

        return true;
    }

    /// <summary>
    /// The DragPoint object is kept but detached from the car, and suspension returns to the
    /// frequency captured in Start.
    /// </summary>
    public void StopDragCar()
    {
        if (_dragging)
        {
            _dragCar.isKinematic = false;
            _dragging = false;
            _dragSpringJoint.connectedBody = null;

            JointSuspension2D suspension = frontWheel.suspension;
            suspension.frequency = _wheelJointFrequency;

            frontWheel.suspension = suspension;
            rearWheel.suspension = suspension;

            heroAnimation.isScaryed = false;
        }
    }

    public bool IsDragging()
    {
        return _dragging;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _released = true;
        }
    }

    void FixedUpdate()
    {
        // Keeps tilt within ±50 degrees. eulerAngles.z runs 0 to 360, so 180–310 is a tilt past
        // -50, which is snapped to -50 and pushed back by an impulse; 50–180 is snapped to 50 and
        // pushed the other way.
        Vector3 tempV = t.eulerAngles;
        if (tempV.z < 310 && tempV.z > 180)
        {
            t.eulerAngles = new Vector3(tempV.x, tempV.y, -50);
            rb2d.AddTorque(100f, ForceMode2D.Impulse);
        }
        else if (tempV.z > 50 && tempV.z < 180)
        {
            rb2d.AddTorque(-100f, ForceMode2D.Impulse);
            t.eulerAngles = new Vector3(tempV.x, tempV.y, 50);
        }

        Vector3 targetPosition;

        if (!_dragging)
        {
            // The camera leads the car by up to 40 units against the direction sign and backs off
            // from 10 to 25 units as speed grows; Lerp clamps its factor to 0–1. At |vx| 60 with
            // direction -1, the target is 20 units ahead in x and z is -19.
            targetPosition = new Vector3(t.position.x - Mathf.Lerp(0, 40 * direction, Mathf.Abs(rb2d.velocity.x) / 120),
                t.position.y, Mathf.Lerp(-1f * cameraMinDistance, -1f * cameraMaxDistance, Mathf.Abs(rb2d.velocity.x / 100)));

            _mainCamera.transform.position = Vector3.Lerp(_mainCamera.transform.position, targetPosition, Time.deltaTime * 8) + cameraOffset;
        }
        else
        {
            // While dragging, the camera follows the car itself at the closest distance.
            targetPosition = t.position;
            targetPosition.z = -1f * cameraMinDistance;
            _mainCamera.transform.position = Vector3.Lerp(_mainCamera.transform.position, targetPosition, Time.deltaTime * 8) + cameraOffset;
        }

        if (_mainCamera.transform.position.y > cameraMaxTop)
        {
            _mainCamera.transform.position = new Vector3(_mainCamera.transform.position.x, cameraMaxTop, _mainCamera.transform.position.z);
        }

        // Driving and animations need both joints; a destroyed joint tests false here.
        if (!frontWheel || !rearWheel) return;

        if (!_dragging)
        {
            showSmoke();
        }

        // A release ends any drag, frees both motors and sets drag to 0.5 so the wheels coast to a
        // stop.
        if (_released)
        {
            _released = false;
            StopDragCar();

            rearWheel.useMotor = false;
            frontWheel.useMotor = false;

            frontWheel.attachedRigidbody.drag = 0.5f;
            rearWheel.attachedRigidbody.drag = 0.5f;
            
            accelerate = false;
            breaks = false;
            
            timeWaiting = Time.time;
        }

        // Presses only count once the engine has started, as reported by CarSounds._startedEngine.
        if (isInteractive && Input.GetMouseButton(0) && _carSound._startedEngine)
        {
            StartDragCar();

            // A drag uses up the step, skipping driving and the animation updates below.
            if (DragCar())
            {
                return;
            }

            // Near standstill the touched side picks a new direction, unless Break is holding the
            // front motor. curSpeed survives only if it already points that way: -300 with new
            // direction -1 is kept, with 1 it becomes 0.
            if (Mathf.Abs(rb2d.velocity.x) <= 4f)
            {
                if (frontWheel.useMotor) return;

                direction = Input.mousePosition.x > screenHalf ? -1 : 1;
                curSpeed = curSpeed * direction > 0 ? curSpeed : 0;
            }

            // Touching the side the car heads toward accelerates and the other side brakes:
            // direction -1 goes with the right half, 1 with the left.
            if (Input.mousePosition.x > screenHalf && direction == -1)
            {
                Accelerate();
            }

            else if (Input.mousePosition.x < screenHalf && direction == -1)
            {
                Break();
            }

            else if (Input.mousePosition.x < screenHalf && direction == 1)
            {
                Accelerate();
            }

            else if (Input.mousePosition.x > screenHalf && direction == 1)
            {
                Break();
            }

            timeWaiting = Time.time;

        }

        // Speed poses follow horizontal velocity: forward at 25 and above, backward at -5 and
        // below, and a high-speed pose at 42.
        if (rb2d.velocity.x >= 25)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    heroAnimation.heroAnimator.SetBool("SpeedFront", true);
                    break;
                case 1:
                    heroAnimation.heroAnimator.SetBool("SpeedFront2", true);
                    break;
            }
        }

        if (rb2d.velocity.x < 25)
        {
            heroAnimation.heroAnimator.SetBool("SpeedFront", false);
            heroAnimation.heroAnimator.SetBool("SpeedFront2", false);
        }

        if (rb2d.velocity.x <= -5)
        {
            heroAnimation.heroAnimator.SetBool("SpeedRear", true);
        }

        if (rb2d.velocity.x > -5)
        {
            heroAnimation.heroAnimator.SetBool("SpeedRear", false);
        }

        if (rb2d.velocity.x >= 42)
        {
            heroAnimation.heroAnimator.SetBool("HightSpeed", true);
        }
        if (rb2d.velocity.x < 42)
        {
            heroAnimation.heroAnimator.SetBool("HightSpeed", false);
        }

        if (!breaks)
        {
            heroAnimation.heroAnimator.SetBool("StopExit", true);
        }


        // A hard landing, falling faster than 25 with both wheels on the road, plays the stun
        // animation.
        if (rb2d.velocity.y < -25 && _onRoadFront.onRoad && _onRoadRear.onRoad)
        {
            heroAnimation.heroAnimator.Play(heroAnimation.stun);
        }

        // After 15 seconds with no press or release, one of two idle animations plays and the
        // timer restarts.
        if (timeWaiting + 15 < Time.time)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    heroAnimation.heroAnimator.Play("Whistles");
                    break;
                case 1:
                    heroAnimation.heroAnimator.Play("Yawns");
                    break;
            }
            timeWaiting = Time.time;
        }
    }
}
