/*
 * Shows a single reward: setData stores an item and a count, and refresh writes the count label
 * and the item's icon sprite, so refresh must follow setData.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour {

	public GameObject rewardObj;
	public GameObject rewardCount;

	private ItemInfo _info;
	private int _rewardCount;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setData(ItemInfo info, int count)
	{
		_info = info;
		_rewardCount = count;
	}

	public void refresh()
	{
		(rewardCount.transform).GetComponent<UILabel>().text = _rewardCount.ToString();
		(rewardObj.transform).GetComponent<UISprite>().spriteName = _info.strSpriteIcon;
	}
}
