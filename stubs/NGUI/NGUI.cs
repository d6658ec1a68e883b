// Stand-in for the NGUI user-interface plug-in: only the members this project calls. Widgets keep
// what is set on them; nothing is drawn. UIEventListener receives the OnClick message that a click
// (or the host) sends to its GameObject and hands it to onClick, unless its collider is disabled.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public int width { get; set; }
    public int height { get; set; }
    public Color color { get; set; } = Color.white;

    public GameObject cachedGameObject => gameObject;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally }

    public Flip flip { get; set; }
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIWidgetContainer : MonoBehaviour
{
    /// <summary>Lays out the active children on screen; nothing is drawn here.</summary>
    public virtual void Reposition()
    {
    }
}

public class UITable : UIWidgetContainer
{
}

public class UIGrid : UIWidgetContainer
{
}

public class UIButton : UIWidgetContainer
{
}

/// <summary>The camera that draws the user interface, found by the layer it draws.</summary>
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera => Camera.main;

    public static Camera mainCamera => Camera.main;

    public Camera cachedCamera => Camera.main;

    public static UICamera FindCameraForLayer(int layer) => new GameObject("UICamera").AddComponent<UICamera>();
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener ? listener : go.AddComponent<UIEventListener>();
    }

    /// <summary>As in NGUI, an object whose collider is disabled takes no click.</summary>
    private void OnClick()
    {
        Collider collider = GetComponent<Collider>();
        if (onClick != null && (!collider || collider.enabled))
            onClick(gameObject);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static Camera FindCameraForLayer(int layer) => Camera.main;

    /// <summary>Builds the draw calls of the panels under go; nothing is drawn here.</summary>
    public static void ImmediatelyCreateDrawCalls(GameObject go)
    {
    }
}
