// Stand-in for NGUI's widgets: a label's text, a button's sprite name and a slider's value.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIButton : MonoBehaviour
{
    public string normalSprite;
}

// The value is kept within 0..1, like a slider's fill.
public class UISlider : MonoBehaviour
{
    float sliderValue = 1;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Math.Clamp(value, 0f, 1f); }
    }
}
