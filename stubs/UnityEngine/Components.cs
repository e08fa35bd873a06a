// A stand-in for the Unity engine, written from the scripts' calls: not the engine.
// A phone's input, the camera, the animator, sound, sprites and 2D physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum TouchPhase { Began, Stationary, Ended }

public struct Touch
{
    public int fingerId;
    public Vector2 position;
    public TouchPhase phase;
}

// A phone: a touch screen, an accelerometer and the keyboard's Horizontal axis, set by the host.
// It has no mouse, but as on a phone the first touch also plays the left mouse button.
public static class Input
{
    public static Vector3 acceleration;
    public static float horizontal;
    static readonly List<Touch> fingers = new();

    public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    public static bool GetMouseButtonDown(int button) => MouseIs(button, TouchPhase.Began);
    public static bool GetMouseButton(int button) => button == 0 && fingers.Count > 0 && fingers[0].phase != TouchPhase.Ended;
    public static bool GetMouseButtonUp(int button) => MouseIs(button, TouchPhase.Ended);
    static bool MouseIs(int button, TouchPhase phase) => button == 0 && fingers.Count > 0 && fingers[0].phase == phase;
    public static Vector3 mousePosition => fingers.Count > 0 ? fingers[0].position : new();
    public static int touchCount => fingers.Count;
    public static Touch[] touches => fingers.ToArray();
    public static Touch GetTouch(int index) => fingers[index];

    // A finger put down is a touch in phase Began for this frame, Stationary after.
    public static void FingerDown(Vector2 position)
    {
        int id = Enumerable.Range(0, fingers.Count + 1).First(i => fingers.All(t => t.fingerId != i));
        fingers.Add(new Touch { fingerId = id, position = position, phase = TouchPhase.Began });
    }

    // Lifts the first finger that is down: Ended for this frame, gone after. False when none is down.
    public static bool FingerUp(Vector2 position)
    {
        int i = fingers.FindIndex(t => t.phase != TouchPhase.Ended);
        if (i >= 0)
            fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = position, phase = TouchPhase.Ended };
        return i >= 0;
    }

    internal static void NextFrame()
    {
        fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
        for (int i = 0; i < fingers.Count; i++)
            fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = fingers[i].position, phase = TouchPhase.Stationary };
    }

    internal static void Reset()
    {
        acceleration = new();
        horizontal = 0;
        fingers.Clear();
    }
}

// An orthographic camera on a portrait phone screen of 720 × 1280 px that shows 10 units of height.
public class Camera : Behaviour
{
    const float Width = 720, Height = 1280, PixelsPerUnit = Height / 10;

    public static Camera main => Player.objects.Where(o => o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    public Vector3 WorldToScreenPoint(Vector3 position) => new(
        Width / 2 + (position.x - transform.position.x) * PixelsPerUnit,
        Height / 2 + (position.y - transform.position.y) * PixelsPerUnit,
        position.z - transform.position.z);
}

public class Animator : Behaviour
{
    public float speed = 1;
}

public class AudioSource : Behaviour
{
    public bool isPlaying;

    public void Play() => isPlaying = true;
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color = new(1, 1, 1);
}

public enum ForceMode2D { Force, Impulse }

// Mass 1, no gravity and no drag. A Force changes the velocity at the next fixed step, an Impulse at once.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    Vector2 force;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        if (mode == ForceMode2D.Impulse)
            velocity += force;
        else
            this.force += force;
    }

    internal void Step()
    {
        velocity += force * Player.FixedStep;
        force = Vector2.zero;
        transform.position = (Vector2)transform.position + velocity * Player.FixedStep;
    }
}

public class Collider2D : Behaviour
{
}

public class Collision2D
{
    public GameObject gameObject { get; }

    public Collision2D(GameObject other) => gameObject = other;
}
