// A stand-in for the Unity engine, written from the scripts' calls: not the engine.
// The objects of a scene, and Player, the host's side: scenes, frames, fixed steps, coroutines,
// and the screen printed as text in place of a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    internal bool destroyed;

    static bool Gone(Object o) => o is null || o.destroyed;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override string ToString() => name + " (" + GetType().Name + ")";

    // Takes the object and its children away at the end of the frame.
    public static void Destroy(GameObject obj) => Player.doomed.Add(obj);

    // Keeps a root object and its children when another scene loads.
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    // Copies the object and its children with their components' fields, where a field that points
    // inside the original points at the copy's own part; then the copies awake.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var copies = new Dictionary<Object, Object>();
        var copy = Copy(original, parent, copies);
        copy.name = original.name + "(Clone)";
        copy.transform.position = position;
        foreach (var (from, to) in copies.Where(c => c.Key is not GameObject && c.Key is not Transform))
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    field.SetValue(to, value is Object part && copies.TryGetValue(part, out var own) ? own : value);
                }
        foreach (var component in copies.Values.OfType<Component>().ToList())
            Player.Send(component, "Awake");
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.SetActive(original.activeSelf);
        copy.transform.SetParent(parent);
        copy.transform.position = original.transform.position;
        copy.transform.angle = original.transform.angle;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (var component in original.components.Skip(1))
            copies[component] = copy.Attach(component.GetType());
        foreach (var child in original.transform.children)
            Copy(child.gameObject, copy.transform, copies);
        return copy;
    }
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform { get; }
    internal readonly List<Component> components = new();
    internal bool kept;
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Attach(typeof(Transform));
        Player.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // The component's Awake runs at once.
    public Component AddComponent(Type componentType)
    {
        var component = Attach(componentType);
        Player.Send(component, "Awake");
        return component;
    }

    internal Component Attach(Type componentType)
    {
        var component = (Component)Activator.CreateInstance(componentType);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    // Calls the method of that name on each component, as the physics engine does with its messages.
    public void SendMessage(string methodName, object value)
    {
        foreach (var component in components.ToList())
            Player.Send(component, methodName, value);
    }

    // The first active object of that name.
    public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
}

public class Transform : Component
{
    public Vector3 position;
    internal float angle;
    internal readonly List<Transform> children = new();
    public Transform parent { get; private set; }

    public void SetParent(Transform parent)
    {
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
    }

    public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

    // Turns about z only, in degrees from 0 to 360, as a 2D game does.
    public void Rotate(Vector3 eulers) => angle = ((angle + eulers.z) % 360 + 360) % 360;
}

public static class Player
{
    internal const float FixedStep = 0.02f;
    internal static readonly List<GameObject> objects = new(), doomed = new();
    static readonly Dictionary<string, Action> scenes = new();
    internal static string pendingScene;
    static readonly List<Routine> routines = new();
    static double now, fixedTime;
    static int frame;

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public double until;
        public int frame;
    }

    // Registers the code that builds a scene under the name that LoadScene takes.
    public static void Register(string scene, Action build) => scenes[scene] = build;
    internal static bool HasScene(string scene) => scenes.ContainsKey(scene);

    // Starts afresh: every object is destroyed; time, input and the random numbers begin again.
    public static void Reset(int seed)
    {
        foreach (var o in objects.ToList())
            Kill(o);
        doomed.Clear();
        routines.Clear();
        pendingScene = null;
        now = fixedTime = 0;
        Time.timeScale = 1;
        Input.Reset();
        Random.Seed(seed);
    }

    // One frame: the fixed steps that its scaled time holds, each with the physics after it; Update;
    // the coroutines; then the end of the frame, where destroyed objects go and a scene loads.
    public static void Frame(float seconds)
    {
        frame++;
        Time.deltaTime = seconds * Time.timeScale;
        now += Time.deltaTime;
        for (fixedTime += Time.deltaTime; fixedTime >= FixedStep; fixedTime -= FixedStep)
        {
            Run("FixedUpdate");
            foreach (var o in objects.Where(o => o.activeInHierarchy).ToList())
                o.GetComponent<Rigidbody2D>()?.Step();
        }
        Run("Update");
        foreach (var routine in routines.ToList())
            if (routine.frame < frame && routine.until <= now)
                Resume(routine);
        Input.NextFrame();
        Sweep();
        if (pendingScene != null)
        {
            var scene = pendingScene;
            pendingScene = null;
            doomed.AddRange(objects.Where(o => o.transform.parent == null && !o.kept));
            Sweep();
            scenes[scene]();
            Sweep();
        }
    }

    // Each active object indented under its parent, with its position where it has a Rigidbody2D,
    // its turn, its text, and its sprite with the sprite's colour.
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (var o in objects.Where(o => o.transform.parent == null))
            Print(o, 0, screen);
        return screen.ToString();
    }

    static void Print(GameObject o, int depth, StringBuilder screen)
    {
        if (!o.activeSelf)
            return;
        screen.Append(' ', depth * 2).Append(o.name);
        if (o.GetComponent<Rigidbody2D>() != null)
            screen.Append(" at ").Append((Vector2)o.transform.position);
        if (o.transform.angle != 0)
            screen.Append(" turned ").Append(o.transform.angle.ToString("0.0"));
        if (o.GetComponent<UI.Text>() is UI.Text text)
            screen.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.sprite != null)
            screen.Append(' ').Append(sprite.sprite.name).Append(' ').Append(sprite.color);
        screen.AppendLine();
        foreach (var child in o.transform.children)
            Print(child.gameObject, depth + 1, screen);
    }

    // For each enabled script on an active object: Start before its first message, then the message.
    static void Run(string message)
    {
        foreach (var script in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
        {
            if (!script.enabled || !script.gameObject.activeInHierarchy)
                continue;
            if (!script.started)
            {
                script.started = true;
                Send(script, "Start");
            }
            Send(script, message);
        }
    }

    // Calls a method by name, private ones too. As in Unity, an exception is logged and play goes on.
    internal static void Send(Component component, string method, params object[] args)
    {
        var target = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            target?.Invoke(component, target.GetParameters().Length == 0 ? null : args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

    // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much scaled time.
    static void Resume(Routine routine)
    {
        routines.Remove(routine);
        if (!routine.body.MoveNext())
            return;
        routine.frame = frame;
        routine.until = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        routines.Add(routine);
    }

    static void Sweep()
    {
        for (; doomed.Count > 0; doomed.RemoveAt(0))
            Kill(doomed[0]);
    }

    static void Kill(GameObject o)
    {
        if (o.destroyed)
            return;
        o.destroyed = true;
        foreach (var component in o.components)
            component.destroyed = true;
        foreach (var child in o.transform.children.ToList())
            Kill(child.gameObject);
        o.transform.SetParent(null);
        objects.Remove(o);
        routines.RemoveAll(r => r.owner.destroyed);
    }
}
