/*
 * Fills the first-win reward panel for the current level from that level's drop table. Awake
 * caches the coin label, three drop slots and the level id. Start shows key -2 as the coin count
 * "+N", gives the three smallest remaining keys to the slots as Sprite_material_<id> sprites, and
 * lets AddRemark give each slot its item tooltip. Example: keys -2, 105, 101, 103 show "+" with
 * entry -2's Count, then sprites 101, 103, 105.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class PVEGameResultWinFirstTime : MonoBehaviour
{
	private GameObject coinLabel;
	private GameObject dropItem1;
	private GameObject dropItem2;
	private GameObject dropItem3;
	private int levelId;
	private Transform mTransform;

	private void Awake()
	{
		this.mTransform = base.transform;
		Transform tNode = this.mTransform.FindChild ("Coin/Count/Label");
		if (tNode != null) {
			this.coinLabel = tNode.gameObject;
		}
		tNode = this.mTransform.FindChild ("DropItem1");
		if (tNode != null) {
			this.dropItem1 = tNode.gameObject;
		}
		tNode = this.mTransform.FindChild ("DropItem2");
		if (tNode != null) {
			this.dropItem2 = tNode.gameObject;
		}
		tNode = this.mTransform.FindChild ("DropItem3");
		if (tNode != null) {
			this.dropItem3 = tNode.gameObject;
		}

		this.levelId = PVEManager.Instance.CurrentLevelId;

	}

	private void Start()
	{
		PVEDropConfig conf = ConfigurationManager.Instance.PVEDropConfig;
		Dictionary<int, PVEDropItem> currentLevelDrop = conf.DropDictionary.ContainsKey (this.levelId) ? conf.DropDictionary[this.levelId] : null;
		// Fewer than four entries leaves the panel as authored.
		if (currentLevelDrop == null || currentLevelDrop.Keys.Count < 4) {
			return;
		}
		List<int> dropKeys = currentLevelDrop.Keys.ToList ();
		if (this.coinLabel != null && dropKeys.Contains (-2)) {
			this.coinLabel.GetComponent<UILabel> ().text = "+" + currentLevelDrop [-2].Count.ToString ();
			dropKeys.Remove (-2);
		}
		// Slots follow ascending key order.
		dropKeys.Sort (delegate(int id1, int id2) {
			return id1.CompareTo (id2);
		});
		if (this.dropItem1 != null) {
			this.dropItem1.GetComponent<UISprite> ().spriteName = "Sprite_material_" + dropKeys [0].ToString ();
		}
		if (this.dropItem2 != null) {
			this.dropItem2.GetComponent<UISprite> ().spriteName = "Sprite_material_" + dropKeys [1].ToString ();
		}
		if (this.dropItem3 != null) {
			this.dropItem3.GetComponent<UISprite> ().spriteName = "Sprite_material_" + dropKeys [2].ToString ();
		}
		
		PVELevelDetail.AddRemark(dropItem1);
		PVELevelDetail.AddRemark(dropItem2);
		PVELevelDetail.AddRemark(dropItem3);
	}
}
