// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: keeps the texture it builds a sprite from; nothing is drawn.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;

    // Builds the sprite mesh from the texture; there is no mesh here.
    public void ForceBuild()
    {
    }
}
