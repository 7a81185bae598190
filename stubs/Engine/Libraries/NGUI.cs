// Stand-in for NGUI: the widgets the game touches (buttons, toggles, sprites, UI camera, alpha tween, event delegates).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback _call;
    public EventDelegate(Callback call) { _call = call; }
    public bool Execute() { if (_call == null) return false; _call(); return true; }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (var d in list) if (d._call == callback) return d;
        var ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }
    public static void Execute(List<EventDelegate> list) { foreach (var d in list.ToArray()) d.Execute(); }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled { get; set; } = true;
    void OnClick() { if (isEnabled && enabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool _value;
    public bool value { get { return _value; } set { if (_value == value) return; _value = value; EventDelegate.Execute(onChange); } }
    void OnClick() { if (enabled) value = !value; }
}

/// <summary>
/// These three are empty here, unlike NGUI, where a sprite draws, the UI camera raises touch events
/// and TweenAlpha fades alpha.
/// </summary>
public class UISprite : MonoBehaviour { }
public class UICamera : MonoBehaviour { }
public class TweenAlpha : MonoBehaviour { }
