// Stand-in for the NGUI screen kit: the widgets the game's scripts call, keeping their values only;
// a tween puts its object at the end position at once.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UIButton : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public static class TweenPosition
{
    public static void Begin(GameObject go, float duration, Vector3 pos)
    {
        go.transform.localPosition = pos;
    }
}

public static class NGUITools
{
    public static float soundVolume = 1;
}
