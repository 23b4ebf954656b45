/*
 * Animates the scene's cars as the user scrolls the car list. Initialize caches every
 * CarMovementSimulator present at that moment and must run before any scroll event. Each scroll
 * change becomes a direction and a delta that drive the simulators.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CarsListAnimator : MonoBehaviour {

  public ScrollRect carsListRect; //список машин

  CarMovementSimulator[] _carMovementSimulators;
  float _lastNormalizedPosition; // позиция предыдующей машины

    #region Initialize
  public void Initialize()
  {
    _carMovementSimulators = FindObjectsOfType<CarMovementSimulator>();
  }
    #endregion

  public void OnScrollValueChange()
  {
    if (_carMovementSimulators.Length == 0)
      return;

    // For example, a move from 0.30 to 0.32 gives a delta of 0.02: direction Front, and the wheels
    // turn 100°.
    var xNormPosDelta = carsListRect.horizontalNormalizedPosition - _lastNormalizedPosition;
	
	CarSimulationDirection carSimulationDirection ;
    // Zero or negative movement counts as Back.
    if (xNormPosDelta > 0)
      carSimulationDirection = CarSimulationDirection.Front;
	else
	{
		carSimulationDirection = CarSimulationDirection.Back;
	}

    SimulateCars(xNormPosDelta, carSimulationDirection);
    // Stored after simulating, so the next change is measured from this position.
    _lastNormalizedPosition = carsListRect.horizontalNormalizedPosition;
  }

  #region Privates
  private void SimulateCars(float delta, CarSimulationDirection carSimulationDirection)
  {
    foreach (var m in _carMovementSimulators)
    {
      // Torque and lift are applied only while the mouse button is held; the wheels spin on every
      // scroll, including inertial scrolling.
      if (Input.GetMouseButton(0))
      {
        m.Torque(carSimulationDirection);
        m.AddUpForce();
      }
      m.RotateWheels(delta);
    }
  }
    #endregion
}
