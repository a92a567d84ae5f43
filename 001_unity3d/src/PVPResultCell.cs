/*
 * Fills one PvP result row from a FWUIGameResultItem: the given name, a stage sprite named from
 * oldFragment, and score and rank text showing the old value with the change inside NGUI color
 * markup.
 */
using UnityEngine;

public class PVPResultCell : MonoBehaviour {

	public GameObject _nameLabel;
	public GameObject _scoreLabel;
	public GameObject _rankLabel;
    public GameObject _stageSprite;

	public FWUIGameResultItem _item{get;set;}

	public void UpdateData(FWUIGameResultItem item,string name){
		_item=item;
		_nameLabel.GetComponent<UILabel>().text = name;

        _stageSprite.GetComponent<UISprite>().spriteName = "sprite_ladder_level_" + item.oldFragment.ToString();

		// Zero gets no color tag; a loss prints the absolute value after a minus, e.g. oldScore
		// 1200 and changedScore -5 give "1200[E60012]-5".
		if(item.changedScore==0){
            _scoreLabel.GetComponent<UILabel>().text = string.Format("{0}+{1}", item.oldScore, item.changedScore);
		}else if(item.changedScore>0){
            _scoreLabel.GetComponent<UILabel>().text = string.Format("{0}[00FF00]+{1}", item.oldScore, item.changedScore);
		}else{
            _scoreLabel.GetComponent<UILabel>().text = string.Format("{0}[E60012]-{1}", item.oldScore, Mathf.Abs(item.changedScore));
		}
		if(item.changedRanking==0){
			_rankLabel.GetComponent<UILabel>().text = string.Format("{0}↑{1}", item.oldRank, item.changedRanking);
		}else if(item.changedRanking<0){
			_rankLabel.GetComponent<UILabel>().text = string.Format("{0}[00FF00]↑{1}", item.oldRank, Mathf.Abs(item.changedRanking));
		}else{
			_rankLabel.GetComponent<UILabel>().text = string.Format("{0}[E60012]↓{1}", item.oldRank, Mathf.Abs(item.changedRanking));
		}
	}
}
