// Stand-in for 2D Toolkit's tk2dBaseSprite: keeps colour, scale and the current sprite name; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    // Without sprite data every sprite is taken as one unit square before its scale.
    private const float SpriteSize = 1f;

    private readonly tk2dSpriteDefinition currentSprite = new tk2dSpriteDefinition();

    public Color color { get; set; } = Color.white;

    public Vector3 scale { get; set; } = Vector3.one;

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return currentSprite; }
    }

    public void SetSprite(string spriteName)
    {
        currentSprite.name = spriteName;
    }

    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(SpriteSize * Mathf.Abs(scale.x), SpriteSize * Mathf.Abs(scale.y), 0f));
    }
}
