/*
 * Spawns the current car in the garage and connects it to painting and physics. SaveCurrentCar
 * hands the live CarView to CarManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GarageController : MonoBehaviour
{
    public Transform carSpawnPoint;
    public Transform paintCarMesh;

    private CarView _currentCarView;

    public static GarageController instance;

    private void Awake() 
    {
        instance = this;
    }

    private void Start()
    {
        SetupCar();
        Input.multiTouchEnabled = false;
    }

    private void SetupCar()
    {
        var carKey = CarManager.instance.currentCarKey;

        var carPrefab = ResourcesManager.GetCarPrefab(carKey);
        var carGameObject = Instantiate(carPrefab);
        // Subtracting (-x, 2.05, 0) shifts the car right by the spawn point's x and down by 2.05.
        // For example, a prefab at (0, 0, 0) with spawn x = 3 lands at (3, -2.05, 0), and
        // parenting keeps that world position.
        carGameObject.transform.position -= new Vector3(-1 * carSpawnPoint.position.x, 2.05f, 0);
        carGameObject.transform.SetParent(carSpawnPoint);

        _currentCarView = carGameObject.GetComponent<CarView>();

        var carModel = CarManager.instance.GetCar(carKey);
        if (carModel != null) {
            _currentCarView.LoadCar(carModel);
        }

        // Passing false keeps the mesh's local offset, which is now relative to the car.
        paintCarMesh.SetParent(carGameObject.transform, false);

        PaintDepartment.instance.SetPaintTexture(_currentCarView.mainTexture);

        // The prefab's polygon collider is swapped for a freshly added one before physics is
        // enabled.
        Destroy(carGameObject.GetComponent<PolygonCollider2D>());
        carGameObject.AddComponent<PolygonCollider2D>();

        // enable physics and movement

        _currentCarView.EnablePhysics();
        carGameObject.GetComponent<CarMovementSimulator>().Initialize();
    }

    public void SaveCurrentCar()
    {
        CarManager.instance.SaveCar(_currentCarView);
    }
}
