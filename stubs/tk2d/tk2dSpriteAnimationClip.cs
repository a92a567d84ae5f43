// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: the clip handed to the animator's callbacks.
public class tk2dSpriteAnimationClip
{
}
