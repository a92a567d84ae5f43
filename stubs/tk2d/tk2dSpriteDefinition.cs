// Stand-in for 2D Toolkit's tk2dSpriteDefinition: the name of a sprite in a collection.
public class tk2dSpriteDefinition
{
    public string name;
}
