using System;

/// <summary>
/// A position that BinaryFormatter can save, unlike Vector3.
/// </summary>
[Serializable]
public struct CustomVector3
{
    public float x;
    public float y;
    public float z;
}
