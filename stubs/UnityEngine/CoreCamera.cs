// Stand-in for the Unity engine (UnityEngine): an orthographic Camera mapping screen pixels to world units, and LayerMask.
using System;
using System.Linq;

namespace UnityEngine;

public sealed class Camera : Behaviour
{
    public float orthographicSize { get; set; } = 5f;
    public bool orthographic { get; set; } = true;

    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

    public float aspect => (float)Screen.width / Screen.height;

    private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

    // Pixel (0,0) is the bottom left; z is the distance in front of the camera.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        Vector3 c = transform.position;
        return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 c = transform.position;
        return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
    }

    public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
}

public struct LayerMask
{
    private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Cars" };

    public static int NameToLayer(string layerName) => layerName == "" ? -1 : Array.IndexOf(names, layerName);
}
