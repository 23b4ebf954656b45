/*
 * Spawns the current car at the race start, then initializes the track generator a frame later.
 * Only when the generator calls back is the car's CarWheel enabled and the hero's hello played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RaceController : MonoBehaviour
{
    public Transform carSpawnPoint;
    private CarView _currentCarView;

    public TracksGenerator trackGenerator;

    private IEnumerator Start()
    {
        SetupCar();
        // Track setup is deferred by one frame after the car is spawned and its physics enabled.
        yield return null;
        trackGenerator.Initialize(() => { LookAtCar(); });
        Input.multiTouchEnabled = false;
    }

    private void LookAtCar()
    {
        _currentCarView.GetComponent<CarWheel>().enabled = true;

        FindObjectOfType<HeroAnimation>().PlayHello();
    }

    private void SetupCar()
    {
        var carKey = CarManager.instance.currentCarKey;

        var carPrefab = ResourcesManager.GetCarPrefab(carKey);
        // Unlike in the garage, the car is placed exactly at the spawn point and left unparented.
        var carGameObject = Instantiate(carPrefab, carSpawnPoint.position, Quaternion.identity);
        _currentCarView = carGameObject.GetComponent<CarView>();

        var carModel = CarManager.instance.GetCar(carKey);
        if (carModel != null) {
            _currentCarView.LoadCar(carModel);
        }

        _currentCarView.EnablePhysics();
    }
}
