/*
 * Frees unused assets through a self-creating singleton component. Instance builds a GameObject
 * carrying it on first access. ReleaseAssets runs Resources.UnloadUnusedAssets and a garbage
 * collection in a coroutine, invokes onReleaseCompleted, and then destroys its own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

public class UnloadUnusedAssets : MonoBehaviour
{
	private static UnloadUnusedAssets instance;

	public static UnloadUnusedAssets Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("UnloadUnusedAssets");
				instance = go.AddComponent<UnloadUnusedAssets>();
			}
			return instance;
		}
	}

    private bool isUnloading;

    public delegate void OnReleaseCompleted();
    public OnReleaseCompleted onReleaseCompleted;

    public void ReleaseAssets()
    {
        // Ignores calls while an unload is in progress.
        if (isUnloading) return;
        isUnloading = true;
        StartCoroutine(Unload());
    }

    public IEnumerator Unload()
    {
        // Waits for the asset unload to finish before collecting garbage.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        isUnloading = false;

        if(onReleaseCompleted != null)
        {
            onReleaseCompleted();
        }
        // instance is not reset here, but after destruction Unity's overloaded equality makes it
        // compare equal to null, so the next Instance access creates a new object.
        Destroy(gameObject);
    } 
}
