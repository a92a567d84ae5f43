// Stand-in for NGUI's UIRoot: the top of the UI, whose manualHeight is the virtual screen height in UI units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
