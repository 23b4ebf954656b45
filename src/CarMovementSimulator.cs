/*
 * Drives a display car with physics, mainly from a scrolling car list. Initialize must run first
 * because every other member uses the ConstantForce2D and Rigidbody2D it caches. It also records
 * the start local position and turns on the per-step clamping. Callers push the car with torque,
 * upward force and wheel spin. FixedUpdate then keeps it within ±5° of tilt and at its starting x.
 */
using UnityEngine;

public class CarMovementSimulator : MonoBehaviour {

  public int forwardTorque; //распространие усилия
  public int backTorque; //распространие усилия (назад)

  ConstantForce2D _constantForce2D;
  Rigidbody2D _carRigidbody2D; //сам прэфаб
  Vector2 _startLocalPosition; // позиция машины в корне
  bool _initialized; // инициализация

  /// <summary>
  /// Points to the most recently initialized simulator.
  /// </summary>
  public static CarMovementSimulator instance;

  #region Initialize
  public void Initialize()
  {
    // Each call adds another ConstantForce2D, so Initialize is meant to run once per car.
    _constantForce2D = gameObject.AddComponent<ConstantForce2D> ();
	 _carRigidbody2D = GetComponent<Rigidbody2D>();
	 if(ScenesManager.instance.currentSceneName.Equals("OutDoor"))
      _carRigidbody2D.constraints = RigidbodyConstraints2D.FreezePositionX;
	_startLocalPosition = transform.localPosition;

    instance = this;

    _initialized = true;
  }
  #endregion

  #region Interface
  //простое вращение колес
  public void TorqueConstant (CarSimulationDirection carSimulationDirection)
  {
	// Any other direction leaves the current constant torque unchanged.
	if(carSimulationDirection == CarSimulationDirection.Front)
    _constantForce2D.torque = forwardTorque;
	else if(carSimulationDirection == CarSimulationDirection.Back)
	{
		_constantForce2D.torque = backTorque;
	}
  }

	  public void StopConstantTorque()
  {
    if (_carRigidbody2D != null)
    {
      _constantForce2D.torque = 0;
    }
  }

  public void Torque(CarSimulationDirection carSimulationDirection)
  {
	  if(carSimulationDirection == CarSimulationDirection.Front)
	  {
		  	  // rotation.z is a quaternion component, not degrees; 0.1 is roughly 11.5° of tilt.
		  	  if (transform.rotation.z < 0.1f)
    {
      // Integer division: with forwardTorque 100 this adds 1, and any value below 70 adds 0.
      _carRigidbody2D.AddTorque(forwardTorque / 70);
    }
	  }
	  else if(carSimulationDirection == CarSimulationDirection.Back)
	  {
		  		  if (transform.rotation.z > -0.1f)
    {
      _carRigidbody2D.AddTorque(backTorque/ 70);
    }
	  }
  }

  //добaвление вертикальной силы машине = попугать машину
  public void AddUpForce(float value = 290)
  {
    // Upward force is applied only while the car is under 50 units above where it started, which
    // caps the bounce.
    float maxUpPosition = _startLocalPosition.y + 50f;
    if (transform.localPosition.y < maxUpPosition)
    {
      _carRigidbody2D.AddForce(new Vector2(0, value), ForceMode2D.Force);
    }
  }

  //попугать машину
  public void SimulateSelection()
  {
    // Uses a much stronger push than the default of 290 for a visible hop.
    AddUpForce(4000);
  }

  //вращение колес
  public void RotateWheels (float angularSpeed)
  {
    var carTransform = _carRigidbody2D.gameObject.transform;
    // Spins both wheel children by angularSpeed × 5000 degrees; a scroll delta of 0.01 turns them
    // 50°.
    carTransform.Find("FrontWheel").transform.Rotate(new Vector3(0, 0, angularSpeed * 5000));
    carTransform.Find("RearWheel").transform.Rotate(new Vector3(0, 0, angularSpeed * 5000));
  }
    #endregion

  void FixedUpdate()
  {
    if (_initialized)
     {
      //ограничение вращения машины
		 float zAngle = ClampAngle(transform.localEulerAngles.z, -5f, 5f);
		 // Overwriting the physics result each step keeps the tilt within -5° to 5°.
		 transform.localEulerAngles = new Vector3(0, 0, zAngle);

		 //переход по вертикали
		 Vector3 localPosition = transform.localPosition;
		 // X is pinned to the start value, so the car can only move vertically.
		 transform.localPosition = new Vector3(_startLocalPosition.x, localPosition.y, localPosition.z);
    }
  }

  /// <summary>
  /// Clamps an angle to a range that may wrap past 0 by comparing within half-circles. Example with
  /// min -5 and max 5: 350 wraps min to 355, and 350 fails the lower test, so 355 (-5°) is
  /// returned. An angle of 3 passes both tests and is returned unchanged.
  /// </summary>
  private static float ClampAngle(float angle, float min, float max)
  {
    bool inverse = false;

    angle = Mathf.Repeat(angle, 360);
    min = Mathf.Repeat(min, 360);
    max = Mathf.Repeat(max, 360);

    float tmin = min;
    float tangle = angle;
    if (min > 180)
    {
      inverse = !inverse;
      tmin -= 180;
    }
    if (angle > 180)
    {
      inverse = !inverse;
      tangle -= 180;
    }

    // Each value above 180 is shifted down by 180 and flips the comparison, so the order test
    // stays correct across the 0/360 seam.
    bool result = !inverse ? tangle > tmin : tangle < tmin;
    if (!result)
      angle = min;

    inverse = false;
    tangle = angle;
    float tmax = max;
    if (angle > 180)
    {
      inverse = !inverse;
      tangle -= 180;
    }
    if (max > 180)
    {
      inverse = !inverse;
      tmax -= 180;
    }

    result = !inverse ? tangle < tmax : tangle > tmax;
    if (!result)
      angle = max;

    return angle;
  }
}
