// Stand-in for the Unity engine (UnityEngine): Quaternion, with System.Numerics doing the maths.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    private N.Quaternion ToNumerics() => new N.Quaternion(x, y, z, w);
    private static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    private static N.Quaternion Axis(N.Vector3 axis, float degrees) => N.Quaternion.CreateFromAxisAngle(axis, degrees * Mathf.Deg2Rad);

    // Unity's order: z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => From(Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z));

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public Vector3 eulerAngles
    {
        get
        {
            // Rows of a System.Numerics rotation matrix are the rotated axes: R(row i, column j) is M(j+1)(i+1).
            N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(ToNumerics());
            float sx = Math.Clamp(-m.M32, -1f, 1f);
            bool gimbal = Math.Abs(sx) > 0.99999f;
            float ey = gimbal ? MathF.Atan2(-m.M13, m.M11) : MathF.Atan2(m.M31, m.M33);
            float ez = gimbal ? 0f : MathF.Atan2(m.M12, m.M22);
            return new Vector3(Wrap(MathF.Asin(sx)), Wrap(ey), Wrap(ez));
        }
    }

    private static float Wrap(float radians)
    {
        float angle = radians * Mathf.Rad2Deg % 360f;
        return angle < 0f ? angle + 360f : angle + 0f;
    }

    public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.ToNumerics()));

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Slerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        N.Vector3 f = N.Vector3.Normalize(forward.ToNumerics());
        N.Vector3 r = N.Vector3.Cross(upwards.ToNumerics(), f);
        if (r.LengthSquared() < 1e-12f)
        {
            return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, f.Z > 0f ? 0f : MathF.PI));
        }
        r = N.Vector3.Normalize(r);
        N.Vector3 u = N.Vector3.Cross(f, r);
        var m = new N.Matrix4x4(r.X, r.Y, r.Z, 0f, u.X, u.Y, u.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f);
        return From(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.ToNumerics() * b.ToNumerics());
    public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics()));
    public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.ToNumerics(), b.ToNumerics()) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

    public override bool Equals(object other) => other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
}
