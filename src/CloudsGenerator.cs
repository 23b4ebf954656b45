using UnityEngine;

/// <summary>
/// Scatters its child clouds around the camera at start and puts a cloud back on the far side of
/// the camera when it drifts out of range, at a new height and speed.
/// </summary>
public class CloudsGenerator : MonoBehaviour
{
    public static CloudsGenerator instance;

    public float rangeX = 60f;
    public float minHeight = 10f;
    public float maxHeight = 30f;
    // Negative speeds drift left, against the race.
    public float minSpeed = -3f;
    public float maxSpeed = -1f;

    private Transform _cameraTransform;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        _cameraTransform = Camera.main.transform;

        foreach (var cloud in GetComponentsInChildren<Cloud>())
        {
            Place(cloud.transform, _cameraTransform.position.x + Random.Range(-rangeX, rangeX));
        }
    }

    public void GenerateCloud(Transform cloud)
    {
        var side = cloud.position.x < _cameraTransform.position.x ? 1 : -1;
        Place(cloud, _cameraTransform.position.x + side * rangeX);
    }

    private void Place(Transform cloud, float x)
    {
        cloud.position = new Vector3(x, Random.Range(minHeight, maxHeight), cloud.position.z);
        cloud.GetComponent<Cloud>().Initialize(_cameraTransform, rangeX, Random.Range(minSpeed, maxSpeed));
    }
}
