// A stand-in for the Unity engine, written from the scripts' calls: not the engine.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}

public class Button : Behaviour
{
    // What a click calls, as the scene wires it.
    public System.Action onClick;
}
