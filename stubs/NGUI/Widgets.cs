// Stand-in for the NGUI 2.x UI library's widgets (UIWidget, UILabel, UISprite, UIFilledSprite, UITexture, UIPanel, UIDraggablePanel, UIButtonMessage).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    string mText = "";

    // A change is printed as "[label] <objectName>: <text>", the stand-in for drawing it.
    public string text
    {
        get { return mText; }
        set
        {
            if (mText == value)
                return;
            mText = value;
            Engine.Log("[label] " + name + ": " + value);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UIFilledSprite : UISprite
{
    public float fillAmount { get; set; } = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange { get; set; }
    public float alpha { get; set; } = 1f;
}

public class UIDraggablePanel : MonoBehaviour
{
    // The UIPanel on the same object (attached if missing).
    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    public void DisableSpring()
    {
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // Sends functionName to target (its own object when target is null), with the button's object as the
    // argument when the method takes one.
    public void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject);
    }
}
