// A plain stand-in for the Unity engine's UI: the members that src/ calls.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Slider : Component
{
    float current;
    public float minValue, maxValue = 1;

    public float value
    {
        get => current;
        set => current = Math.Clamp(value, minValue, maxValue);
    }
}

public class Button : Behaviour
{
}

public class RectTransform
{
    public Vector2 sizeDelta;
}

public class RawImage : Component
{
    public RectTransform rectTransform = new();
}
