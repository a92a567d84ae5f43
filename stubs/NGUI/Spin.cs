// Stand-in for NGUI's example script Spin: turns its object about z while enabled (the matching window's busy circle).
using UnityEngine;

public class Spin : MonoBehaviour
{
    public float degreesPerSecond = 36f;

    void Update()
    {
        transform.Rotate(0f, 0f, degreesPerSecond * Time.deltaTime);
    }
}
