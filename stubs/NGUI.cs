// Stand-in for the NGUI plug-in's widgets: a label's text, a sprite's name and a button. Nothing is
// drawn; the host reads them to show the screen and clicks the buttons.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button being clicked, set by the host while it delivers the click.</summary>
    public static UIButton current;
    public bool isEnabled = true;
    /// <summary>The handler method that the scene wires the button to.</summary>
    public System.Action onClick;
}
