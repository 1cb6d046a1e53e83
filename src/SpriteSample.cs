/*
 * Serializable pairing of a sprite with a text label.
 */
using UnityEngine;
using System;

[Serializable]
public struct SpriteSample
{
    public Sprite sprite;
    public string label;
}
