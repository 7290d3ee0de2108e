// Stand-in for the Unity engine's math types: Vector3, Quaternion, Mathf and Random.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// Only an exact zero vector gives zero here; Unity also returns zero when the magnitude is at
    /// most 1e-5.
    /// </summary>
    public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    // As in Unity, == is near-equality.
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object other) => other is Vector3 v && this == v;
    public override int GetHashCode() => (x, y, z).GetHashCode();
    public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 toTarget = target - current;
        float distance = toTarget.magnitude;
        return distance <= maxDistanceDelta ? target : current + toTarget / distance * maxDistanceDelta;
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

/// <summary>A rotation, held as the three axes it turns x, y and z into.</summary>
public struct Quaternion
{
    Vector3 right, up, forward;

    public static Quaternion identity => new Quaternion { right = new Vector3(1, 0, 0), up = Vector3.up, forward = Vector3.forward };

    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
        return new Quaternion { right = r, up = Vector3.Cross(f, r), forward = f };
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) => q.right * v.x + q.up * v.y + q.forward * v.z;
}

public static class Mathf
{
    public static float Floor(float f) => (float)Math.Floor(f);
}

public static class Random
{
    // A fixed seed, so a run is repeatable.
    static readonly System.Random random = new System.Random(1);

    /// <summary>max is excluded.</summary>
    public static int Range(int min, int max) => random.Next(min, max);
}
