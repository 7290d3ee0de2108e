// Stand-in for the NGUI widget kit: the widgets the game's scripts set, and the button that sends
// its handler's name to its target when tapped.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        target.SendMessage(functionName);
    }
}
