// Stand-in for the Unity engine (UnityEngine): Transform hierarchy and RectTransform, plain TRS maths (no skew).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent
    {
        get => parentTransform;
        set => SetParent(value, true);
    }

    public Transform root => parentTransform == null ? this : parentTransform.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public void SetAsLastSibling() => MoveTo(int.MaxValue);
    public void SetAsFirstSibling() => MoveTo(0);

    private void MoveTo(int index)
    {
        // An object without a parent stays where it is, while Unity also reorders root objects
        // among a scene's roots.
        if (parentTransform != null)
        {
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
    }

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform p, bool worldPositionStays)
    {
        p = p == null ? null : p;
        if (p == parentTransform)
        {
            return;
        }
        Vector3 pos = position;
        Quaternion rot = rotation;
        Vector3 scale = lossyScale;
        SetParentRaw(p);
        if (worldPositionStays)
        {
            rotation = rot;
            position = pos;
            localScale = Div(scale, p == null ? Vector3.one : p.lossyScale);
        }
        World.RefreshActive(gameObject);
    }

    internal void SetParentRaw(Transform p)
    {
        parentTransform?.children.Remove(this);
        parentTransform = p;
        p?.children.Add(this);
    }

    private static Vector3 Div(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
        set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value);
    }

    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value);
    }

    public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

    public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
    public Vector3 InverseTransformPoint(Vector3 point) => Div(Quaternion.Inverse(rotation) * (point - position), lossyScale);

    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

    // Finds inactive children too; "a/b" walks down by names.
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            t = t.children.Find(c => c.gameObject.name == part);
            if (t == null)
            {
                return null;
            }
        }
        return t;
    }
}

// anchoredPosition is (localPosition.x, localPosition.y); anchors and pivot are only stored.
// rect: size = sizeDelta + (offsetMax - offsetMin), placed at -pivot * size.
public sealed class RectTransform : Transform
{
    public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    public Vector2 offsetMin { get; set; }
    public Vector2 offsetMax { get; set; }

    public Vector2 anchoredPosition
    {
        get => new Vector2(localPosition.x, localPosition.y);
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }

    public Rect rect
    {
        get
        {
            Vector2 size = sizeDelta + offsetMax - offsetMin;
            return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
        }
    }
}
