using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one live instance of every car prefab, named as its prefab (the car key), until taken.
/// </summary>
public class ObjectsPool : MonoBehaviour
{
    private readonly Queue<GameObject> _objects = new Queue<GameObject>();

    public int objectsCount
    {
        get { return _objects.Count; }
    }

    void Awake()
    {
        foreach (var prefab in ResourcesManager.GetCarPrefabs())
        {
            var car = Instantiate(prefab);
            car.name = prefab.name;
            car.transform.SetParent(transform, false);
            _objects.Enqueue(car);
        }
    }

    public GameObject Pop()
    {
        return _objects.Dequeue();
    }
}
