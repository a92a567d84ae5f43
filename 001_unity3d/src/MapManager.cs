/*
 * Sets the background map texture and builds and tears down a map's obstacle colliders.
 * CreateColliders makes a parent object named Obstacles and, for each ColliderInfo, a child tagged
 * and layered Obstacle holding a box, sphere or capsule collider. Position and centre go through
 * AdjustScreenHandler.RelativePosToRealPos, while sizes and radii are used as given. Each child
 * goes into a static list that ClearColliders destroys and empties; the Obstacle tag is what
 * FWPathNode.analyseNode searches for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour 
{
    /// <summary>
    /// Static, so one list is shared by every MapManager; it holds only the child objects, never
    /// the Obstacles parent.
    /// </summary>
    private static List<GameObject> _listColliders = new List<GameObject>();

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// A null or empty name does nothing. The texture is loaded from Resources under MapTexture/,
    /// handed to the tk2dSpriteFromTexture on the object named GameBgMap, rebuilt with ForceBuild
    /// and shown at double scale; without a GameBgMap object the loaded texture is left unused.
    /// </summary>
    public void InitMapTexture(String mapTextureName)
    {
        if (mapTextureName != null && mapTextureName.Length > 0)
        {
            string path = "MapTexture/" + mapTextureName;
            Texture2D texture2D = (Texture2D)Resources.Load(path);
            GameObject obj = GameObject.Find("GameBgMap");
            if (obj != null)
            {

                tk2dSpriteFromTexture tex = obj.GetComponent<tk2dSpriteFromTexture>();
                tex.texture = texture2D;
                tex.ForceBuild();
                tex.transform.localScale = Vector3.one * 2f;
            }
            texture2D = null;
        }
    }

    public void CreateColliders(List<ColliderInfo> colliders)
    {
        if (colliders != null && colliders.Count != 0)
        {
            // scale_ sets x and y of every child's scale; z stays 1.
            float scale_ = 1f;
            GameObject colliderFather = new GameObject("Obstacles");
            colliderFather.transform.localPosition = Vector3.zero;
            colliderFather.transform.localScale = Vector3.one;
            foreach (var one in colliders)
            {
                GameObject tempGameObject = null;
                // For a collider type other than these three, no object is made and null goes into
                // the list at the end of the loop.
                if (one.colliderType == FWColliderType.Box_Collider)
                {
                    tempGameObject = new GameObject("Obstacle");
                    // add tag
                    tempGameObject.tag = "Obstacle";
                    tempGameObject.layer = LayerMask.NameToLayer("Obstacle");

                    tempGameObject.transform.parent = colliderFather.transform;
                    tempGameObject.transform.localScale = new Vector3(scale_, scale_, 1);
                    Vector3 position = one.position;
                    position = AdjustScreenHandler.RelativePosToRealPos(position);
                    tempGameObject.transform.localPosition = position;

                    // add collider to this game Object
                    BoxCollider tempBoxCollider = tempGameObject.AddComponent<BoxCollider>();
                    Vector3 center = one.center;
                    center = AdjustScreenHandler.RelativePosToRealPos(center);
                    tempBoxCollider.center = center;
                    Vector3 size = one.size;
                    // Size is used as given, unlike position and centre, which are converted
                    // first.
                    tempBoxCollider.size = size;
                    Vector3 rotation = one.rotation;
                    // Only the z angle is applied, set on the child's transform; the sphere branch
                    // sets no rotation.
                    tempBoxCollider.transform.localRotation = Quaternion.Euler(0, 0, rotation.z);
                }
                else if (one.colliderType == FWColliderType.Sphere_Colllider)
                {
                    tempGameObject = new GameObject("Obstacle_Sphere");
                    // add tag
                    tempGameObject.tag = "Obstacle";
                    tempGameObject.layer = LayerMask.NameToLayer("Obstacle");

                    tempGameObject.transform.parent = colliderFather.transform;
                    tempGameObject.transform.localScale = new Vector3(scale_, scale_, 1);
                    Vector3 position = one.position;
                    position = AdjustScreenHandler.RelativePosToRealPos(position);
                    tempGameObject.transform.localPosition = position;

                    // add collider to this game Object
                    SphereCollider tempSphereCollider = tempGameObject.AddComponent<SphereCollider>();
                    Vector3 center = one.center;
                    center = AdjustScreenHandler.RelativePosToRealPos(center);
                    tempSphereCollider.center = center;
                    float radius = one.radius;
                    tempSphereCollider.radius = radius;
                }
                else if (one.colliderType == FWColliderType.Capsule_Collider)
                {
                    tempGameObject = new GameObject("Obstacle_Capsule");
                    // add tag
                    tempGameObject.tag = "Obstacle";
                    tempGameObject.layer = LayerMask.NameToLayer("Obstacle");

                    tempGameObject.transform.parent = colliderFather.transform;
                    tempGameObject.transform.localScale = new Vector3(scale_, scale_, 1);
                    Vector3 position = one.position;
                    position = AdjustScreenHandler.RelativePosToRealPos(position);
                    tempGameObject.transform.localPosition = position;

                    // add collider to this game Object
                    CapsuleCollider tempShpereCollider = tempGameObject.AddComponent<CapsuleCollider>();
                    Vector3 center = one.center;
                    center = AdjustScreenHandler.RelativePosToRealPos(center);
                    tempShpereCollider.center = center;
                    float radius = one.radius;
                    tempShpereCollider.radius = radius;
                    float height = one.height;
                    tempShpereCollider.height = height;
                    Vector3 rotation = one.rotation;
                    tempShpereCollider.transform.localRotation = Quaternion.Euler(0, 0, rotation.z);
                }

                _listColliders.Add(tempGameObject);
            }
        }
    }

    public void ClearColliders()
    {
        // Unity defers Destroy to the end of the frame, but the list is cleared at once, so a
        // later call finds nothing left to destroy. The Obstacles parent, never listed, is not
        // destroyed here.
        if (_listColliders != null && _listColliders.Count > 0)
        {
            foreach (var one in _listColliders)
            {
                GameObject.Destroy(one);
            }
            _listColliders.Clear();
        }
    }

    public void DetroySelf()
    {
        // Only the colliders are removed; this component and its object stay.
        ClearColliders();
    }
}
