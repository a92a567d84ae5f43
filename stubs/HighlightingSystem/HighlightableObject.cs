// Stand-in for HighlightingSystem's HighlightableObject: the outline component; nothing is drawn.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    // Turns a constant outline of this colour on; there is no outline to draw here.
    public void ConstantOn(Color color)
    {
    }
}
