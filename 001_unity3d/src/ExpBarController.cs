/*
 * Animates an experience bar by growing this object's x scale from the fill of the starting level
 * and exp toward the fill of the target. Once per level gained it resets the bar to empty and
 * raises onUpgrade. On the last level it stops at the target fill and raises onComplete. Each fill
 * fraction comes from the user data's level exp thresholds.
 */
using System.Collections;
using UnityEngine;

public class ExpBarController : MonoBehaviour 
{
	private Transform myTransform = null;
	public float AnimateSpeed = 0.5f;
	public int ExpBarLength = 1000;

	public void AnimateExp(int fromLevel, int toLevel, int fromExp, int toExp, OnUpgrade onUpgrade = null, OnComplete onComplete = null)
	{
		// Bad input is only logged; the animation still runs.
		if(fromLevel <= 0 || toLevel <= 0 || fromExp > toExp)
		{
			Debug.LogError("Error!");
		}

		var fromScale = GetExpScale(fromLevel, fromExp);
		var toScale = GetExpScale(toLevel, toExp);
		myTransform.localScale = new Vector3(ExpBarLength * fromScale, myTransform.localScale.y, 1f);
		// The coroutine wraps the bar once for each level gained (toLevel - fromLevel).
		StartCoroutine(DoAnimation(toLevel - fromLevel, toScale, onUpgrade, onComplete));
	}

    void Awake()
    {
		// AnimateExp relies on this cache being set first.
		myTransform = transform;
    }

    IEnumerator DoAnimation(int upgradeLevelCount, float toScale, OnUpgrade onUpgrade = null, OnComplete onComplete = null)
    {
		while(upgradeLevelCount >= 0)
		{
			var deltaScale = Time.deltaTime * AnimateSpeed;
			myTransform.localScale += new Vector3(ExpBarLength * deltaScale, 0, 0);
			if(upgradeLevelCount == 0)
			{
				// Clamps to the target fill, then drops the count to -1, which ends the loop.
				if(myTransform.localScale.x >= ExpBarLength || myTransform.localScale.x >= ExpBarLength * toScale)
				{
					myTransform.localScale = new Vector3(ExpBarLength * toScale, myTransform.localScale.y, myTransform.localScale.z);
					upgradeLevelCount--;
					if(onComplete != null)
						onComplete();
				}
			}
			else if (myTransform.localScale.x >= ExpBarLength)
			{
				// Each wrap uses up one gained level.
				myTransform.localScale = new Vector3(0, myTransform.localScale.y, myTransform.localScale.z);
				upgradeLevelCount--;
				if(onUpgrade != null)
					onUpgrade ();
			}

			yield return null;
		}
    }

	float GetExpScale(int level, int exp)
	{
		int needExp = 0;
		var userData = FWUserManager.GetInstance().GetUserData();

		if(userData == null)
		{
			return 0;
		}

		if(level > 1)
		{
			needExp = userData.CalcUpgradeNeedExp(level - 1);
		}

		int max = userData.CalcUpgradeNeedExp(level);

		// For example, with previous threshold 100, this level's threshold 300 and exp 200, this
		// is (200-100)/(300-100) = 0.5, clamped to 0..1.
		float maxExp = exp - needExp * 1f;
		float maxNeedExp = max - needExp * 1f;
		var scale = Mathf.Min(Mathf.Max(maxExp / maxNeedExp, 0), 1);
		return scale;
	}

    public delegate void OnComplete();
    public delegate void OnUpgrade();
}
