// A stand-in for the game engine: the vector, rotation, bounds, maths and random types, in 2D.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }

    public static Vector2 zero => new Vector2(0, 0);
    internal float magnitude => MathF.Sqrt(x * x + y * y);

    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
      var distance = Distance(current, target);
      return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override bool Equals(object other) => other is Vector2 v && this == v;
    public override int GetHashCode() => (x, y).GetHashCode();
  }

  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
  }

  /// <summary>
  /// A rotation about the z axis, the only one a 2D game turns by.
  /// </summary>
  public struct Quaternion
  {
    internal float z;

    public static Quaternion identity => default;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };

    public static Vector3 operator *(Quaternion rotation, Vector3 v)
    {
      float radians = rotation.z * MathF.PI / 180, cos = MathF.Cos(radians), sin = MathF.Sin(radians);
      return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
  }

  public struct Bounds
  {
    public Bounds(Vector3 center, Vector3 size)
    {
      this.center = center;
      this.size = size;
    }

    public Vector3 center { get; set; }
    public Vector3 size { get; set; }
    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color cyan => new Color(0, 1, 1, 1);
  }

  public static class Mathf
  {
    public static float Max(float a, float b) => Math.Max(a, b);
    public static int Max(int a, int b) => Math.Max(a, b);
    public static int Min(int a, int b) => Math.Min(a, b);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static int RoundToInt(float f) => (int)MathF.Round(f);
    public static float Lerp(float a, float b, float t) => LerpUnclamped(a, b, Clamp(t, 0, 1));
    public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
  }

  public static class Random
  {
    static System.Random random = new System.Random();

    public static void InitState(int seed) => random = new System.Random(seed);

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

    public static Vector2 insideUnitCircle
    {
      get
      {
        var angle = Range(0, 2 * MathF.PI);
        return new Vector2(MathF.Cos(angle), MathF.Sin(angle)) * MathF.Sqrt(Range(0f, 1f));
      }
    }
  }
}
