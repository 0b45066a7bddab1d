// Small working replacement of the NGUI interface kit: only the members that src/ and the example
// call. No renderer and no layout engine; the kit's input routing is the host's part (the example
// sends OnPress and OnClick).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.callback();
    }
}

public class UIWidget : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public int width = 100, height = 100, depth;
    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();

    public void SetAnchor(GameObject go) { SetAnchor(go.transform); }

    /// <summary>Stretches the widget over the target: left at 0, right and top at 1 of it.</summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor = new AnchorPoint { target = t, relative = 0 };
        rightAnchor = new AnchorPoint { target = t, relative = 1 };
        topAnchor = new AnchorPoint { target = t, relative = 1 };
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick() { value = !value; }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current;

    /// <summary>A new value runs onChange.</summary>
    public float value
    {
        get { return current; }
        set
        {
            if (current == value)
                return;
            current = value;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>Data only: there is no layout engine.</summary>
public class UIAnchor : MonoBehaviour
{
    public GameObject container;
    public Vector2 pixelOffset;
    public Vector2 relativeOffset;
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 40;
    public bool repositionNow;

    /// <summary>Lays the active children one under the other, in order.</summary>
    public void Reposition()
    {
        int row = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(0, -cellHeight * row++, 0);
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    public int manualHeight = 720;

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }
}

public class TweenScale : MonoBehaviour
{
    public Vector3 from = new Vector3(0, 0, 0), to = new Vector3(1, 1, 1);
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor = 1f;
    bool reverse;

    /// <summary>Scales back from `to` to `from` over the duration, then runs onFinished.</summary>
    public void PlayReverse() { reverse = true; }

    void Update()
    {
        if (!reverse)
            return;
        factor -= duration > 0 ? Time.deltaTime / duration : 1f;
        if (factor <= 0)
        {
            factor = 0;
            reverse = false;
        }
        transform.localScale = new Vector3(from.x + (to.x - from.x) * factor, from.y + (to.y - from.y) * factor, from.z + (to.z - from.z) * factor);
        if (!reverse)
            EventDelegate.Execute(onFinished);
    }
}

public class TweenRotation : MonoBehaviour
{
    public float duration = 1f;
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent.</summary>
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }
}
