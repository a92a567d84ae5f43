/*
 * Drives one player slot in the battle icon panel. Awake hides the slot, caches its child widgets
 * and reads the slot's screen anchor from the GameObject's own name. ShowPlayerInfo later fills in
 * the avatar, the coloured name, the faction and the pet fury icon, and makes the slot visible.
 * After that the manager pushes tower buffs, fury fractions and rune timers into it, and a click
 * on the fury icon broadcasts a pet-skill request when the slot belongs to the local player. Left
 * and right anchors use different fill ranges of the fury bar sprite, and a one-time guide arrow
 * appears the first time the local player's fury fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPPlayerIcon : MonoBehaviour {

    /// <summary>
    /// Parsed from the GameObject name in Awake; the manager keys its icon map by this value.
    /// </summary>
    public TextAnchor pos;
    /// <summary>
    /// Set from the shown player's faction; the manager matches buff and rune updates on it.
    /// </summary>
    public FWUIFactionColor flagcolor;
    public GameObject iconSprite;
    public GameObject flag;
    public GameObject playerNameLabel;
    public GameObject colorFlagSprite;
    public GameObject countOnFlagLabel;
    public GameObject buffGameObject;
    public UISprite attack1sprite;
    public UISprite attack2sprite;
    public UISprite attack3sprite;
    public UISprite runebuffsprite;
    public UISprite petFuryIcon;
    public UISprite petFuryBar;
    public GameObject petFuryFx;
    /// <summary>
    /// Null until ShowPlayerInfo runs; the fury, rune and guide-arrow code check it before use.
    /// </summary>
    public FWUserData_War_Static thisUserData;
    private WarManager _WarManager;
	/// <summary>
	/// Fury bar fill range, chosen per side in ShowPlayerInfo; UpdateFuryValue maps 0..1 into this
	/// range.
	/// </summary>
	private float maxFuryBarValue;
	private float minFuryBarValue;
	private float currentFuryValue;
	/// <summary>
	/// Rune effect length in seconds, used to turn the tween's 1..0 value into the remaining
	/// seconds shown on the label.
	/// </summary>
	private float runeBuffcountDown;
    /// <summary>
    /// Scales the flag.
    /// </summary>
    private void ScaleFlag()
    {
        // Grows the colour flag to 2.5x over 0.5 s, then after a 1 s delay shrinks it back over
        // 0.5 s. Each tween destroys itself when it finishes, so a later call can add fresh ones.
        TweenScale ts = colorFlagSprite.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = Vector3.one * 2.5f;
        ts.duration = 0.5f;
        ts.style = UITweener.Style.Once;
        ts.AddOnFinished(
            
            ()=>{
                Destroy(ts);
                TweenScale s = colorFlagSprite.AddComponent<TweenScale>();
                s.to = Vector3.one;
                s.from= Vector3.one * 2.5f;
                s.duration = 0.5f;
                s.delay = 1.0f;
                s.style = UITweener.Style.Once;
                s.AddOnFinished(()=>{
                    Destroy(s);
                	return;
                });
                return;
        });

    }
    /// <summary>
    /// Unity OnAwake
    /// </summary>
    void Awake()
    {
		// The slot starts fully transparent until ShowPlayerInfo raises its alpha to 1.
		transform.GetComponent<UISprite>().alpha = 0.0f;
        // Enum.Parse throws unless the GameObject is named exactly after a TextAnchor member, such
        // as UpperLeft.
        pos = (TextAnchor)(System.Enum.Parse(typeof(TextAnchor),name));

        iconSprite = transform.FindChild("icon_sprite").gameObject;
         playerNameLabel = transform.FindChild("name_bg/name_label").gameObject;
        buffGameObject = transform.FindChild("buff").gameObject;
		attack1sprite = buffGameObject.transform.FindChild("attack1").GetComponent<UISprite>();
		attack2sprite = buffGameObject.transform.FindChild("attack2").GetComponent<UISprite>();
        attack3sprite = buffGameObject.transform.FindChild("attack3").GetComponent<UISprite>();
    	runebuffsprite = buffGameObject.transform.FindChild("rune").GetComponent<UISprite>();
        petFuryIcon = transform.FindChild("petFuryBar").GetComponent<UISprite>();
        petFuryBar = transform.FindChild("petFuryBar/base/bar").GetComponent<UISprite>();
        petFuryFx = petFuryIcon.transform.FindChild("FxAni").gameObject;
        runebuffsprite.alpha = 0f;
 
    }

    void OnDisable()
    {
    }

    private void Start()
    {
        if(petFuryIcon != null) {
            // The click handler is wired once; SendRequestPetSkill reads thisUserData, which
            // ShowPlayerInfo sets.
            UIEventListener.Get(petFuryIcon.gameObject).onClick =  (GameObject go)=>{ SendRequestPetSkill(); };
        }
    }
    
    public void ShowPlayerInfo(WarManager warManager,FWUserData_War_Static userData,FWUIGameType gameType)
    {
        _WarManager = warManager;
        thisUserData = userData;
		transform.GetComponent<UISprite>().alpha = 1.0f;
        iconSprite.GetComponent<UISprite> ().spriteName = "Sprite_avatar_"+userData.avatarId;
		
        // The name is wrapped in an NGUI colour tag chosen by faction; a faction not listed here
        // leaves the tag empty.
        string color = string.Empty;
        if (userData.faction.ToString() == "Blue") {
			color = "[0281e2]";
		}
		if (userData.faction.ToString() == "Green") {
			color = "[06d001]";
		}
		if (userData.faction.ToString() == "Red") {
			color = "[e63217]";
		}
		if (userData.faction.ToString() == "Yellow") {
			color = "[fdd300]";
		}
		// With AI_MODE 1 the user id is prefixed in red, for example [FF2D2D]7[-] before the
		// coloured name.
		playerNameLabel.GetComponent<UILabel> ().text = (StaticConfigure.AI_MODE == 1 ? "[FF2D2D]" + userData.id + "[-]": string.Empty) + color + userData.name + "[-]";

        flagcolor = userData.faction;

        attack1sprite.gameObject.SetActive(false);
		attack2sprite.gameObject.SetActive(false);
        attack3sprite.gameObject.SetActive (false);

        petFuryIcon.alpha = 0;
        // Only the first pet state is used, because the break ends the loop after one pass; a
        // PetId of 0 keeps the icon hidden.
        if(userData.listPetState != null)
        {
            foreach(FWPetCurrentState petData in userData.listPetState)
            {
                if(petFuryIcon != null)
                {
                    petFuryIcon.spriteName = "PetIcon_id_" + petData.PetId + "_level_" + petData.ActivedCombatSkillId + "_ingame";
                    petFuryIcon.alpha = 1;
                    if(petData.PetId == 0)
                    {
						petFuryIcon.alpha = 0;
                    }
				}
                break;
            }
        }
        // Left anchors fill the bar from 0.5 to 0.85 and the others from 0.15 to 0.5; both spans
        // are 0.35 wide.
        if(pos == TextAnchor.LowerLeft || pos == TextAnchor.UpperLeft) {
            minFuryBarValue = 0.5f;
            maxFuryBarValue = 0.85f;
        } else {
			maxFuryBarValue = 0.5f;
			minFuryBarValue = 0.15f;
        }
        // Outside PVP the fury icon stays hidden even when a pet was found.
        if(gameType != FWUIGameType.PVP && petFuryIcon != null) {
			petFuryIcon.alpha = 0;
        }
        // The bar starts empty and the full-fury effect starts off until UpdateFuryValue is
        // called.
        if(petFuryBar != null) {
            petFuryBar.fillAmount = 0f;
        }
        if(petFuryFx != null) {
            petFuryFx.SetActive(false);
        }
    }

    /// <summary>
    /// 更新合
    /// </summary>
    /// <param name="count">Count.</param>
    /// <param name="totalCount">Total count.</param>
    public void UpdateFlagCountLabel(int count = 0, int totalCount = 0)
    {
    }

	public void UpdateFuryValue(float percent)
    {
		if (petFuryBar != null) {
            // Maps the fraction into this side's range. On the left, 0.5 gives 0.5 + 0.5 × 0.35 =
            // 0.675; on the right it gives 0.15 + 0.175 = 0.325. Values above 1 are not clamped.
            petFuryBar.fillAmount = minFuryBarValue + (percent * (maxFuryBarValue - minFuryBarValue));
        }
        if(petFuryFx != null) {
            // The effect shows only at a value of 1 or more.
            petFuryFx.SetActive((percent >= 1));
        }
        currentFuryValue = percent;
        // The guide arrow needs all of these: the slot is the local player's, that player's
        // LastPVPWithPetTime is 0, fury is full, and the FirstPVPWithPet preference is still
        // "false", its default. SendRequestPetSkill sets that preference to "true".
        if(thisUserData != null && thisUserData.id == FWUserManager.GetInstance().SelfData.id && FWUserManager.GetInstance().SelfData.LastPVPWithPetTime == 0
            && percent >= 1 && PlayerPrefs.GetString("FWNewbieguide.FirstPVPWithPet","false") == "false" &&
            petFuryIcon != null && petFuryBar != null) {
            FWArrowDirection dir;
            float offset = 0 ;
            // Left-side slots point the arrow left with a +30 offset and the others point it right
            // with -30; the arrow is attached to the bar's grandparent.
            if(pos == TextAnchor.LowerLeft || pos == TextAnchor.UpperLeft) {
                dir = FWArrowDirection.Left;
                offset = 30f;
			} else {
				offset = -30f;
                dir = FWArrowDirection.Right;
            } 
            FWArrowManager.Instance.ShowArrow(new Vector3(offset,0),10f,dir,true,petFuryBar.transform.parent.parent.gameObject);
		}
           
    }
    //[2014-1-22] 底下做了修改 加入了buff更新功能 
    /// <summary>
    /// Updates an icon's special face.
    /// </summary>
    /// <param name="towers">Towers.</param>
    public void UpdateBuff(List<GameObject> towers)
    {
        // All three buff sprites are hidden first, so a level of 0 leaves none of them shown.
        attack1sprite.gameObject.SetActive (false);
        attack2sprite.gameObject.SetActive (false);
        attack3sprite.gameObject.SetActive (false);

        int maxBuffLevel = 0;
        if(towers != null)
        {
            // Each technology tower adds 2 at level 1 and 3 at any other level, and other tower
            // types add nothing; every item must carry a TowerEntity.
            foreach(GameObject item in towers)
            {
                if(item.GetComponent<TowerEntity>().towerInfo.type == FWUITowerType.TechnologyTower)
                {
                    if( item.GetComponent<TowerEntity>().towerInfo.level == FWUITowerLevel.TowerLevel_1 )
                    {
                        maxBuffLevel += 2;
                    }
                    else
                    {
                        maxBuffLevel += 3;
                    }
                }
            }
        }
        // The total is capped at 6. Sprites fill left to right at two points per sprite with the
        // 0_2 frames, and an odd remainder shows the 0_1 frames on the next sprite. One level-1
        // tower and one higher tower give 5, so sprites 1 and 2 use 0_2 and sprite 3 uses 0_1.
        maxBuffLevel = (maxBuffLevel > 6) ? 6 : maxBuffLevel;
        if(maxBuffLevel == 1) {
            attack1sprite.gameObject.SetActive(true);
            UISpriteAnimation attack1Anim1 = attack1sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack1Anim1.loop = false;
            attack1Anim1.framesPerSecond = 8;
            attack1Anim1.namePrefix = "BUFF_attack_0_1_";
            attack1Anim1.Reset();
        } else if(maxBuffLevel == 2) {
            attack1sprite.gameObject.SetActive(true);
            UISpriteAnimation attack1Anim2 = attack1sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack1Anim2.loop = false;
            attack1Anim2.framesPerSecond = 8;
            // The sprite was just activated, so the 1_2 frames are chosen whenever its parents are
            // also active; 0_2 is used only when the buff object is inactive in the hierarchy.
            attack1Anim2.namePrefix = attack1sprite.gameObject.activeInHierarchy ? "BUFF_attack_1_2_" : "BUFF_attack_0_2_";
            attack1Anim2.Reset();
        } else if(maxBuffLevel == 3) {
            attack1sprite.gameObject.SetActive(true);
            UISpriteAnimation attack1Anim3 = attack1sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack1Anim3.loop = false;
            attack1Anim3.framesPerSecond = 8;
            attack1Anim3.namePrefix = "BUFF_attack_0_2_";
            attack1Anim3.Reset();
            attack2sprite.gameObject.SetActive(true);
            UISpriteAnimation attack2Anim1 = attack2sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack2Anim1.loop = false;
            attack2Anim1.framesPerSecond = 8;
            attack2Anim1.namePrefix = "BUFF_attack_0_1_";
            attack2Anim1.Reset();
        } else if(maxBuffLevel == 4) {
            attack1sprite.gameObject.SetActive(true);
            UISpriteAnimation attack1Anim4 = attack1sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack1Anim4.loop = false;
            attack1Anim4.framesPerSecond = 8;
            attack1Anim4.namePrefix = "BUFF_attack_0_2_";
            attack1Anim4.Reset();
            attack2sprite.gameObject.SetActive(true);
            UISpriteAnimation attack2Anim1 = attack2sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack2Anim1.loop = false;
            attack2Anim1.framesPerSecond = 8;
            attack2Anim1.namePrefix = "BUFF_attack_0_2_";
            attack2Anim1.Reset();
        } else if(maxBuffLevel == 5) {
            attack1sprite.gameObject.SetActive(true);
            UISpriteAnimation attack1Anim5 = attack1sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack1Anim5.loop = false;
            attack1Anim5.framesPerSecond = 8;
            attack1Anim5.namePrefix = "BUFF_attack_0_2_";
            attack1Anim5.Reset();
            attack2sprite.gameObject.SetActive(true);
            UISpriteAnimation attack2Anim2 = attack2sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack2Anim2.loop = false;
            attack2Anim2.framesPerSecond = 8;
            attack2Anim2.namePrefix = "BUFF_attack_0_2_";
            attack2Anim2.Reset();
            attack3sprite.gameObject.SetActive(true);
            UISpriteAnimation attack3Anim1 = attack3sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack3Anim1.loop = false;
            attack3Anim1.framesPerSecond = 8;
            attack3Anim1.namePrefix = "BUFF_attack_0_1_";
            attack3Anim1.Reset();
        } else if(maxBuffLevel == 6) {
            attack1sprite.gameObject.SetActive(true);
            UISpriteAnimation attack1Anim6 = attack1sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack1Anim6.loop = false;
            attack1Anim6.framesPerSecond = 8;
            attack1Anim6.namePrefix = "BUFF_attack_0_2_";
            attack1Anim6.Reset();
            attack2sprite.gameObject.SetActive(true);
            UISpriteAnimation attack2Anim3 = attack2sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack2Anim3.loop = false;
            attack2Anim3.framesPerSecond = 8;
            attack2Anim3.namePrefix = "BUFF_attack_0_2_";
            attack2Anim3.Reset();
            attack3sprite.gameObject.SetActive(true);
            UISpriteAnimation attack3Anim2 = attack3sprite.gameObject.GetComponent<UISpriteAnimation>();
            attack3Anim2.loop = false;
            attack3Anim2.framesPerSecond = 8;
            attack3Anim2.namePrefix = "BUFF_attack_0_2_";
            attack3Anim2.Reset();
        }
    }

    /// <summary>
    /// Shows the rune buffO icon.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="countDown">Count down.</param>
    public void UpdateRuneBuff(RuneType type, float  countDown)
    {
        // The tween runs from 1 to 0 over countDown/1000 seconds, since iTween time is in seconds
        // (15000 gives 15 s). It calls ShowRuneBuff by name on each update and with 0 on
        // completion, which hides the icon; iTween reaches the private method through SendMessage.
        if (thisUserData != null && runebuffsprite != null )
        {
            iTween.ValueTo(gameObject,
            iTween.Hash("from",1,
                        "to",0,
                        "time", countDown / 1000,
                        "onupdate","ShowRuneBuff",
                        "oncomplete","ShowRuneBuff",
                        "oncompleteparams",0
                        ));
            runeBuffcountDown = countDown / 1000;
            runebuffsprite.spriteName = "RuneBuffIcon_" + type;
        }
    }

    private void ShowRuneBuff(float clipValue)
    {
        if (runebuffsprite == null)
        {
            return;
        }
        // While time remains, the icon shows, the mask fill grows as the value falls, and the
        // label shows the remaining whole seconds. With 15 s in total and 0.4 left, the mask is
        // 0.6 and the label reads 6.
        if (clipValue > 0)
        {
            runebuffsprite.alpha = 1;
            var mask = runebuffsprite.transform.FindChild("mask").GetComponent<UISprite>();
            mask.fillAmount = 1 - clipValue;
            mask.invert = true;
            runebuffsprite.transform.FindChild("countdown").GetComponent<UILabel>().text = ((int)(clipValue * runeBuffcountDown)).ToString (); 
        }
        else
        {
            runebuffsprite.alpha = 0;
        }
    }

    private void SendRequestPetSkill() {
        // Only the local player's slot sends the skill request. When fury is full, the click also
        // closes the guide arrow and stores the preference that stops the arrow from reappearing.
        if (thisUserData.id == FWUserManager.GetInstance().SelfData.id) {
            Messenger.Broadcast(FWEventType.PetAction_RequestReleaseSkill);
            if (currentFuryValue >= 1f) {
                FWArrowManager.Instance.DestroySelf();
                PlayerPrefs.SetString("FWNewbieguide.FirstPVPWithPet","true");
            }
        }
    }
}
