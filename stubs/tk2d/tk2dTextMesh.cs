// Stand-in for 2D Toolkit's tk2dTextMesh: keeps its text and colour; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = string.Empty;

    public Color color { get; set; } = Color.white;

    // Rebuilds the mesh from text and colour; there is no mesh here.
    public void Commit()
    {
    }
}
