// Plain stand-in for the 2DxFX sprite effects: they only render, so they hold their fields, and the
// scene listing shows the colours a player would see.
using UnityEngine;

public class _2dxFX_Color : MonoBehaviour
{
    public Color _Color = new Color(1, 1, 1, 1);
    internal override string Describe() => "colour " + _Color;
}

public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR, _ColorG, _ColorB;
    internal override string Describe() => $"colour RGB({_ColorR:0.##}, {_ColorG:0.##}, {_ColorB:0.##})";
}

public class _2dxFX_GrayScale : MonoBehaviour
{
    internal override string Describe() => "grey";
}
