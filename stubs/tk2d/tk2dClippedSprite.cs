// Stand-in for 2D Toolkit's tk2dClippedSprite: a sprite that keeps its clip rectangle.
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}
