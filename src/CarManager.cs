/*
 * Keeps one instance alive across scene loads, with the last Awake setting instance, and passes
 * car loading and saving to AppFilesManager.instance. SaveCar builds a fresh CarModel from a
 * CarView's key, raw texture bytes and wheel keys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent holder of the chosen car; saves and loads cars through AppFilesManager.
/// </summary>
public class CarManager : MonoBehaviour
{
    public static CarManager instance;

    public string currentCarKey;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public CarModel GetCar(string carKey)
    {
        return AppFilesManager.instance.GetCar(carKey);
    }

    public void SaveCar(CarView carView)
    {
        var carModel = new CarModel();
        carModel.key = carView.carKey;
        carModel.mainTextureRawData = carView.mainTexture.GetRawTextureData();
        carModel.frontWheelKey = carView.frontWheelKey;
        carModel.rearWheelKey = carView.rearWheelKey;
        // This is a new list, so later changes to the view's list leave the saved model's list
        // unchanged.
        carModel.upgrades = new List<UpgradeModel>(carView.upgrades);

        AppFilesManager.instance.SaveCar(carModel);
    }
}
