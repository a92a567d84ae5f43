using System;
using System.Collections;
using UnityEngine;

public class UnloadUnusedAssets : MonoBehaviour
{
	public static UnloadUnusedAssets Instance
	{
		get
		{
			var go = new GameObject("UnloadUnusedAssets");
			return go.AddComponent<UnloadUnusedAssets>();
		}
	}

    private bool isUnloading;

    public delegate void OnReleaseCompleted();
    public OnReleaseCompleted onReleaseCompleted;

    public void ReleaseAssets()
    {
        if (isUnloading) return;
        isUnloading = true;
        StartCoroutine(Unload());
    }

    public IEnumerator Unload()
    {
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        isUnloading = false;

        if(onReleaseCompleted != null)
        {
            onReleaseCompleted();
        }
        Destroy(gameObject);
    } 
}
