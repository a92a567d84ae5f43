/*
 * Fills one leaderboard row: name, score, rank, ladder sprite and avatar. The top three ranks get
 * a medal background, and an optional marker shows up, down or unchanged by comparing currentRank
 * with beforeTodayLastRank.
 */
using UnityEngine;

public class RankListCell : MonoBehaviour {

    public GameObject labelName_;
    public GameObject labelScore_;
    public GameObject labelRank_;
    public GameObject spriteAvatar_;
    public GameObject spriteLadderLevel_;
    public GameObject spriteRankBkg_;
    public GameObject spriteRankChangeBkg_;
    public GameObject spriteRankChangeLabel_;

    /// <summary>
    /// The background sprite name the prefab starts with, captured on the first updateCell so
    /// reused cells can restore it after showing a medal.
    /// </summary>
    private string defaultRankBkgSpriteName_ = null;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void updateCell(UIUserRankItem item, bool isShowRankChange)
    {
        labelName_.GetComponent<UILabel>().text = item.nickName;
        labelScore_.GetComponent<UILabel>().text = item.score.ToString();
        labelRank_.GetComponent<UILabel>().text = item.rank.ToString();
        spriteLadderLevel_.GetComponent<UISprite>().spriteName = Utils.getPvPLadderSpriteNameByLevel(item.ladder_level);
        spriteAvatar_.GetComponent<UISprite>().spriteName = ConfigurationManager.Instance.AvatarConfig.AvatarItemDic[item.avatarId].strSpriteFileName;

        // Stays empty for any rank other than 1, 2 or 3, which selects the plain background below.
        string rankBkgSpriteName = string.Empty;
        switch(item.rank)
        {
            case 1:
                rankBkgSpriteName = "Sprite_Rank_1st";
                break;
            case 2:
                rankBkgSpriteName = "Sprite_Rank_2nd";
                break;
            case 3:
                rankBkgSpriteName = "Sprite_Rank_3rd";
                break;
            default:
                break;
        }

        if (defaultRankBkgSpriteName_ == null)
        {
            defaultRankBkgSpriteName_ = spriteRankBkg_.GetComponent<UISprite>().spriteName;
        }

        if (rankBkgSpriteName.Length > 0)
        {
            // Top ranks hide the number label and show the medal sprite.
            labelRank_.SetActive(false);
            spriteRankBkg_.GetComponent<UISprite>().spriteName = rankBkgSpriteName;
        }
        else
        {
            // Other ranks show the number label and the cell's original background.
            labelRank_.SetActive(true);
            spriteRankBkg_.GetComponent<UISprite>().spriteName = defaultRankBkgSpriteName_;
        }

        if (isShowRankChange)
        {
            spriteRankChangeBkg_.SetActive(true);
            // The change label object is always hidden here; only the background sprite shows the
            // direction.
            spriteRankChangeLabel_.SetActive(false);

            // A smaller rank number is better, so a negative difference means up: a rank of 8
            // before and 5 now gives -3 and the up sprite.
            int change = item.currentRank - item.beforeTodayLastRank;
            // A beforeTodayLastRank of 0 is shown as unchanged whatever the current rank is.
            if(item.beforeTodayLastRank == 0 || change == 0)
            {
                spriteRankChangeBkg_.GetComponent<UISprite>().spriteName = "Sprite_Rank_Unchange";
            }
            else if(change < 0)
            {
                spriteRankChangeBkg_.GetComponent<UISprite>().spriteName = "Sprite_Rank_Up";
            }
            else
            {
                spriteRankChangeBkg_.GetComponent<UISprite>().spriteName = "Sprite_Rank_Down";
            }
        }
        else
        {
            spriteRankChangeBkg_.SetActive(false);
        }
    }
}
