// Stand-in for NGUI's UIPlaySound: would play a clip on click; no sound is played here, so it holds only its enabled flag.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
}
