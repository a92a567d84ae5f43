/*
 * Ensures the object has a SphereCollider and, at Start, multiplies its inspector-set radius and
 * center by AdjustScreenHandler.ScreenScale.
 */
using UnityEngine;

public class TowerCollider : MonoBehaviour {

    public float realRadius;
    public float colliderRadius;
    public Vector3 colliderCenter;

    private SphereCollider sphereCollider;

    void Awake()
    {
        sphereCollider = GetComponent<SphereCollider>();
        // The collider is added at runtime when missing, so Start always has one to set.
        if (sphereCollider == null)
        {
            sphereCollider = gameObject.AddComponent<SphereCollider>();
        }
    }

    void Start()
    {
        sphereCollider.radius = colliderRadius * AdjustScreenHandler.ScreenScale;
        sphereCollider.center = colliderCenter * AdjustScreenHandler.ScreenScale;
    }

    void Update()
    {
    }
}
