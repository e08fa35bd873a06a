// A stand-in for the Unity engine, written from the scripts' calls: not the engine.
// Vectors, colours, Mathf, random numbers, time, the log and WaitForSeconds.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero => new(0, 0);
    public static Vector2 up => new(0, 1);
    public static Vector2 right => new(1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    // A vector too short to have a direction gives zero.
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => a * d;
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
}

public struct Quaternion
{
    /// <summary>
    /// This stub's Quaternion has no fields, so identity holds no rotation, unlike Unity's, which
    /// is (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity => new();
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public static class Mathf
{
    public static int Min(int a, int b) => System.Math.Min(a, b);
}

public static class Random
{
    /// <summary>
    /// Numbers come from System.Random, so a seed gives a sequence other than the one Unity's
    /// Random would give for it.
    /// </summary>
    static System.Random numbers = new();

    internal static void Seed(int seed) => numbers = new(seed);

    // The maximum is left out.
    public static int Range(int minInclusive, int maxExclusive) => numbers.Next(minInclusive, maxExclusive);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)numbers.NextDouble() * (maxInclusive - minInclusive);
}

public static class Time
{
    // The frame's time times timeScale.
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}
