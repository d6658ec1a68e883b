// Stand-in for the NGUI user-interface plug-in: only the members this project calls. Widgets keep
// what is set on them; nothing is drawn. UIEventListener receives the OnClick message that a click
// (or the host) sends to its GameObject and hands it to onClick.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public int width { get; set; }
    public int height { get; set; }

    public GameObject cachedGameObject => gameObject;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UITable : MonoBehaviour
{
    /// <summary>Lays out the active children on screen; nothing is drawn here.</summary>
    public void Reposition()
    {
    }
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

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    /// <summary>Builds the draw calls of the panels under go; nothing is drawn here.</summary>
    public static void ImmediatelyCreateDrawCalls(GameObject go)
    {
    }
}
