/*
 * Moves a cloud along x at a fixed speed each frame. Once the cloud is farther than the given
 * range from the camera horizontally, it passes its transform to the shared CloudsGenerator.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private Transform _cameraTransform;

    private float _rangeX;
    private float _speed;

    public void Initialize(Transform cameraTransform, float rangeX, float speed)
    {
        _speed = speed;
        _rangeX = rangeX;
        _cameraTransform = cameraTransform;
    }

    private void Update()
    {
        // Nothing happens until Initialize has supplied the camera transform.
        if (_cameraTransform == null)
            return;

        if (Mathf.Abs(_cameraTransform.position.x - transform.position.x) > _rangeX)
            CloudsGenerator.instance.GenerateCloud(transform);
        
        transform.position += new Vector3(_speed * Time.deltaTime, 0, 0);
    }
}
