/*
 * Builds and refreshes the in-battle panel of player icons and game-mode score markers. The panel
 * is one lazily created singleton: Instance finds a tagged panel or loads a prefab and attaches
 * this component, and Awake parents it under the UI root and gives the marker grid a numeric
 * custom sort. ShowPLayersIcons must run first. It records the game mode and war manager, maps
 * each child PVPPlayerIcon by its anchor and fills it from the user dictionary, and in Score mode
 * adds one crown marker per shown player. Later writes to UserDataList rerun UpdateInfo, which
 * rewrites scores on the crowns or recolours the Seize stars built when ModeLogoCount is set,
 * while buff, fury and rune updates are forwarded to the icons by faction or user id.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using System.Linq;

public class FWPlayersIconsMgr : MonoBehaviour {

    

    /// <summary>
    /// 实现单件FWPlayersIconsMgr的静态获取实例接口
    /// </summary>
    private static FWPlayersIconsMgr instance;
    
    /// <summary>
    /// 游戏模式
    /// </summary>
    private FWUIGameMode gamemode;

    /// <summary>
    /// 游戏模式图标
    /// </summary>
    private GameObject modeGrid;

    /// <summary>
    /// Player图标
    /// </summary>
    private Dictionary<TextAnchor,PVPPlayerIcon> icoDic = new Dictionary<TextAnchor, PVPPlayerIcon>();

    /// <summary>
    /// 游戏模式图标
    /// </summary>
    private List<GameObject> modeIcons = new List<GameObject>();

    /// <summary>
    /// Transform组件
    /// </summary>
    private Transform mTransform;

    /// <summary>
    /// 构造函数
    /// </summary>
    private FWPlayersIconsMgr() {
        
    }
    //简单单件实现的锁对象
    private static readonly object LockObj = new object();

    /// <summary>
    /// 用户数据队列
    /// </summary>
    private List<FWUserData_War_Dynamic> userDataList;
    /// <summary>
    /// 用户数据队列
    /// </summary>
    public List<FWUserData_War_Dynamic> UserDataList{ 
        get { 
            return  userDataList;
        }
        // Assigning the list is the refresh trigger: UpdateInfo runs on every set, but it returns
        // early until ShowPLayersIcons has supplied a war manager.
        set{
            userDataList = value;
            UpdateInfo();
        }
    }

    /// <summary>
    /// 战场管理器
    /// </summary>
    private WarManager _warManager;
    /// <summary>
    /// 游戏模式Logo数量
    /// </summary>
    private int _modeLogoCount = 0;
    /// <summary>
    /// 游戏模式Logo数量
    /// </summary>
    public int ModeLogoCount { 
        get { 
            return  _modeLogoCount;
        }
        set{
            _modeLogoCount = value;
            // Stars are built only once, in Seize mode, after ShowPLayersIcons has set gamemode
            // and cleared the list; later sets only store the number. For example, setting 5
            // creates five colourless stars, and UpdateInfo then colours them by faction score.
            if(gamemode == FWUIGameMode.Seize && modeGrid != null && modeIcons.Count == 0)
            {
                for(int i = 0;i<ModeLogoCount;i++)
                {
                    GameObject modeLogo = Instantiate(Resources.Load("UI/PVP/GameModeItem/modeItem")) as GameObject;
                    if(modeLogo != null)
                    {
                        modeIcons.Add(modeLogo);
                        modeLogo.transform.parent = modeGrid.transform;
                        modeLogo.transform.localScale = Vector3.one;
                        modeLogo.transform.localPosition = Vector3.one;
                        // The name 100 sorts after every faction marker in the grid's numeric
                        // sort, so empty stars sit at the end.
                        modeLogo.name = 100 + "";
                        modeLogo.GetComponent<UISprite>().spriteName = "Sprite_War_Star_Colourless";
                        modeLogo.GetComponent<UISprite>().MakePixelPerfect();
                        // Stars carry no visible score label; only their sprite changes.
                        modeLogo.transform.FindChild("Label").localScale = Vector3.zero;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 实现单件FWPlayersIconsMgr的静态获取实例接口
    /// </summary>
    public static FWPlayersIconsMgr Instance
    {
        // Lazy lookup: reuse a panel already in the scene with the FWPlayersIconPanel tag,
        // otherwise load the prefab and add this component, which runs Awake at once. Unity's
        // overloaded == treats a destroyed panel as null, so after HidePVPPlayersIcons the next
        // access builds a new one.
        get
        {
            if (instance == null)
            {
				lock(LockObj)
				{
                    var panel = GameObject.FindWithTag("FWPlayersIconPanel");
                    if (panel == null)
                    {
                        panel = GameObject.Instantiate(Resources.Load("UI/PVP/FW_Players_Icon_Panel")) as GameObject;
                        instance = panel.AddComponent<FWPlayersIconsMgr>();
                    }
                    else
                    {
                        // A tagged panel is expected to already carry this component; GetComponent
                        // returns null otherwise.
                        instance = panel.GetComponent<FWPlayersIconsMgr> ();
                    }
				}
            }
            return instance;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Awake runs inside the AddComponent call in Instance, so the panel is placed under the
        // scene's UI Root and reset to unit scale at the origin before any caller uses it.
        mTransform = transform;
        mTransform.parent = GameObject.Find("UI Root").transform;
        mTransform.localScale = Vector3.one;
        mTransform.localPosition = Vector3.zero;

        var _grid = transform.FindChild ("modeScrollView/Grid").gameObject;
        if (_grid != null) {
            modeGrid = _grid;
            modeGrid.GetComponent<UIGrid> ().sorting = UIGrid.Sorting.Custom;
            // Grid children are ordered by their names parsed as integers, ascending. Seize names
            // Red 1, Green 3, Yellow 4, Blue 99 and empty stars 100, so the stars group as Red,
            // Green, Yellow, Blue, then empty. Score crowns are named by the faction's integer
            // value, with Blue forced to 99 so that it sorts last.
            modeGrid.GetComponent<UIGrid> ().onCustomSort = (Transform a, Transform b)=>{
                return PVETools.TryParseInt(a.name).CompareTo (PVETools.TryParseInt(b.name));
            };
        }
        userDataList = new List<FWUserData_War_Dynamic>();
    }

    /// <summary>
    /// Sets the room identifier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="level">Level.</param>
    public void SetRoomId(long id,PVPAIController.AI_LEVEL level = PVPAIController.AI_LEVEL.AL_Normal)
    {
        // The room id label shows only when StaticConfigure.TestCrash is set, with the AI level
        // appended when AI_MODE is 1 (id 42 at the default level gives 42_AL_Normal); otherwise
        // the label is hidden.
        if (transform != null)
        {
            var num = transform.FindChild("roomID").GetComponent<UILabel>();
            if (StaticConfigure.TestCrash)
            {
                if (StaticConfigure.AI_MODE == 1)
                {
                    num.text = id + "_" + level;
                }
                else
                {
                    num.text = id + "";
                }
            }
            else if (num != null)
            {
                num.gameObject.SetActive(false);
            }
         }
    }

    /// <summary>
    /// 销毁Mode
    /// </summary>
    public void DestroyModeLogos()
    {
        // Destroys the marker objects but leaves the list itself unchanged; ShowPLayersIcons
        // clears it on the next show.
        if (modeIcons != null)
        {
            foreach (GameObject ico in modeIcons)
            {
                Destroy(ico);
            }
        }
    }

    /// <summary>
    /// 隐藏PVP玩家头像状态栏
    /// </summary>
    public void HidePVPPlayersIcons()
    {
        // Clears the anchor map, then destroys the whole panel at once; the next Instance access
        // creates a new one.
        icoDic.Clear();
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Shows the players icons.
    /// </summary>
    /// <param name="userdic">玩家（玩家颜色，玩家数据）.</param>
    /// <param name="mode">游戏模式状态.</param>
    /// <param name="warManager">战场管理器.</param>
    /// <param name="gametype">游戏类型（PVE、PVP等）.</param>
    public void ShowPLayersIcons(Dictionary<TextAnchor, FWUserData_War_Dynamic> userdic, FWUIGameMode mode, WarManager warManager, FWUIGameType gametype = FWUIGameType.PVE)
    {
        // The mode and war manager are recorded first because UpdateInfo and ShowRuneBuff both
        // need _warManager. userDataList is assigned to the field directly, so no refresh runs
        // here.
        gamemode = mode;

        userDataList = userdic.Values.ToList ();
        _warManager = warManager;

        modeIcons.Clear();

        // icoDic must not already hold these anchors, because Dictionary.Add throws on a repeated
        // key. A second show therefore needs HidePVPPlayersIcons, which clears the map, to run in
        // between.
        var icons = mTransform.GetComponentsInChildren<PVPPlayerIcon>();
        foreach (var ico in icons)
        {
            icoDic.Add(ico.pos,ico);
        }
        foreach(KeyValuePair<TextAnchor,FWUserData_War_Dynamic> pair in userdic)
        {
            //pair.Key 颜色  pair.Value 玩家数据
            if (pair.Value.id == 0 && gametype == FWUIGameType.PVP)
            {
                continue;
            }
            if (icoDic.ContainsKey(pair.Key) && _warManager != null)
            {
                // The icon is fed the war manager's static user record, looked up by id, rather
                // than the dynamic entry from the dictionary.
                icoDic[pair.Key].ShowPlayerInfo(_warManager,_warManager.GetUserData(pair.Value.id),gametype);
                if (mode == FWUIGameMode.Score && modeGrid != null)
                {
                    GameObject modeLogo = Instantiate(Resources.Load("UI/PVP/GameModeItem/modeItem")) as GameObject;
                    if (modeLogo != null) {
                        modeIcons.Add(modeLogo);
                        modeLogo.transform.parent = modeGrid.transform;
                        modeLogo.transform.localScale = Vector3.one;
                        modeLogo.transform.localPosition = Vector3.one;
                        FWUIFactionColor faction =_warManager.GetUserData(pair.Value.id).faction;
                        // The crown's name is the faction's integer value, which UpdateInfo later
                        // compares to find each player's crown; Blue is renamed 99 so that the
                        // custom sort puts it last.
                        modeLogo.name = (int)faction + "";
                        if (faction == FWUIFactionColor.Blue)
                        {
                            modeLogo.name = 99 + "";
                        }
                        modeLogo.GetComponent<UISprite>().spriteName = "Sprite_War_Crown_"+faction;
                    }
                }
            }
        }
        if (modeGrid != null)
        {
            // Reposition applies the numeric custom sort set in Awake to the new crowns.
            modeGrid.GetComponent<UIGrid>().Reposition();
        }
    }

    //[2014-1-23] 加入了buff更新功能 
    /// <summary>
    /// Updates the buffs.
    /// </summary>
    /// <param name="buffs">Buffs.</param>
    public void UpdateBuffs(Dictionary<FWUIFactionColor,List<GameObject>> buffs)
    {
        // Buff lists are keyed by faction and matched against each icon's flagcolor, which
        // ShowPlayerInfo sets; icons without an entry keep their current buff sprites.
        foreach (KeyValuePair<TextAnchor,PVPPlayerIcon> pair in icoDic)
        {
            if(buffs.ContainsKey(pair.Value.flagcolor))
            {
                pair.Value.UpdateBuff(buffs[pair.Value.flagcolor]);
            }
        }
    }

    /// <summary>
    /// Fury values are keyed by user id. Each value is the fill fraction that UpdateFuryValue maps
    /// onto the icon's bar, and 1 or more counts as full.
    /// </summary>
    public void UpdateFury(Dictionary<int,float> data) {
        foreach (KeyValuePair<TextAnchor,PVPPlayerIcon> pair in icoDic)
        {
            // This reads thisUserData.id, so icons that never had ShowPlayerInfo called are
            // skipped.
            if(pair.Value.thisUserData != null && data.ContainsKey(pair.Value.thisUserData.id) ) {
                pair.Value.UpdateFuryValue(data[pair.Value.thisUserData.id]);
            }
        }
    }
	
    /// <summary>
    /// Shows the rune buff.
    /// </summary>
    /// <param name="userList">User list.</param>
    public void ShowRuneBuff(List<FWUserData_War_Dynamic> userList ) {
        // For every user and every icon, the icon whose flag colour equals that user's faction in
        // the war manager gets the first rune in the user's list; colourless icons and users with
        // no runes are skipped.
        if (icoDic != null && userList != null) {
            foreach(FWUserData_War_Dynamic userdata in userList)
            {
                foreach(KeyValuePair<TextAnchor,PVPPlayerIcon> icoPair in icoDic)
                {
                    if (_warManager != null && _warManager.GetUserData(userdata.id) != null && icoPair.Value.flagcolor == _warManager.GetUserData(userdata.id).faction) {
                        if( icoPair.Value.flagcolor !=  FWUIFactionColor.Colourless &&  userdata.ListRune != null && userdata.ListRune.Count > 0) {
                            float countDown = 0;
                            // Only the first rune is shown. Its EffectTime from the rune config
                            // becomes the countdown, and a rune type outside these four cases
                            // leaves countDown at 0.
                            switch(userdata.ListRune [0]) {
                            case RuneType.Attack:
                                countDown = ConfigurationManager.Instance.RuneConfig.AttackConfig.EffectTime;
                                break;
                            case RuneType.Defense:
                                countDown = ConfigurationManager.Instance.RuneConfig.DefenseConfig.EffectTime;
                                break;
                            case RuneType.Population:
                                countDown = ConfigurationManager.Instance.RuneConfig.ProductConfig.EffectTime;
                                break;
                            case RuneType.Speed:
                                countDown = ConfigurationManager.Instance.RuneConfig.SpeedConfig.EffectTime;
                                break;
                            }
                            icoPair.Value.UpdateRuneBuff (userdata.ListRune [0],countDown);
                        }

                    }
                }
            }
        }
       
    }

    /// <summary>
    /// 得到玩家的位置
    /// </summary>
    /// <returns>The user anchor.</returns>
    /// <param name="id">Identifier.</param>
    public TextAnchor GetUserAnchor(int id)
    {
        // Linear search over the icons for the one whose shown user has this id.
        if (icoDic != null) {
            foreach (KeyValuePair<TextAnchor,PVPPlayerIcon> pair in icoDic)
            {
                if(pair.Value.thisUserData != null && pair.Value.thisUserData.id == id)
                {
                    return  pair.Key;
                }
            }
        }
        // Fallback when no icon matches; it cannot be told apart from a real player at LowerLeft.
        return TextAnchor.LowerLeft;
    }

    /// <summary>
    /// 更新玩家的信息
    /// </summary>
    private void UpdateInfo()
    {
        // Nothing happens before ShowPLayersIcons has supplied a war manager, so early
        // UserDataList sets are stored but not drawn.
        if (userDataList == null || _warManager == null)
        {
            return;
        }
        if (gamemode == FWUIGameMode.Score)
        {
            foreach(var userdata in userDataList)
            {
                if(modeIcons != null)
                {
                    // Selects the crowns tagged with this user's faction, which is name 99 for
                    // Blue and the faction's integer value otherwise, matching the names given in
                    // ShowPLayersIcons.
                    foreach(GameObject obj in modeIcons.Where((GameObject t) => {
                        var user1 = _warManager.GetUserData(userdata.id);
                        if (user1 != null)
                        {
                            if (user1.faction == FWUIFactionColor.Blue)
                            {
                                return t.name == (99 + "");
                            }
                            else
                            {
                                return t.name == ((int)user1.faction).ToString();
                            }
                        }
                        return false;
                    } ))
                    {
                        obj.transform.FindChild("Label").GetComponent<UILabel>().text = userdata.modeScore + "";
                        // A score of 200 or more starts a ping-pong pulse between 1x and 1.5x
                        // scale, with each swing lasting 0.5 seconds; lower scores remove any
                        // pulse and reset the scale.
                        if(userdata.modeScore >= 200)
                        {
                            // othersHaveTweenScale is set here and not cleared anywhere in this
                            // class, so at most one crown gets a pulse for the life of this panel.
                            if(obj.GetComponent<TweenScale>() == null && !othersHaveTweenScale)
                            {
                                TweenScale ts = obj.AddComponent<TweenScale> ();
                                ts.from = Vector3.one;
                                ts.to = Vector3.one * 1.5f;
                                ts.style = UITweener.Style.PingPong;
                                ts.duration = 0.5f;
                                othersHaveTweenScale = true;
                            }
                        }else{
                            Destroy(obj.GetComponent<TweenScale>());
                            obj.transform.localScale = Vector3.one;
                        }

                    }
                }
            }
           
        }
        else if(gamemode == FWUIGameMode.Seize)
        {
            int loopCount = 0;
            // Seize recolouring starts by making every star colourless, then hands out stars in a
            // fixed faction order.
            foreach (GameObject obj in modeIcons) {
                    obj.GetComponent<UISprite> ().spriteName = "Sprite_War_Star_Colourless";
            }
            Dictionary<FWUIFactionColor,int> dicFaction = new Dictionary<FWUIFactionColor, int>();
            foreach(FWUserData_War_Dynamic userdata in userDataList)
            {
                if(_warManager != null && _warManager.GetUserData(userdata.id) != null)
                {
                    // One score per faction: Dictionary.Add throws if two users resolve to the
                    // same faction.
                    dicFaction.Add(_warManager.GetUserData(userdata.id).faction,userdata.modeScore);
                }
            }

            // Stars are filled consecutively, Red first and then Blue, Green and Yellow, each
            // taking as many stars as its score. With 5 stars, Red 2 and Blue 1, stars 0 and 1
            // turn red (name 1), star 2 turns blue (name 99), and the rest are reset below. The
            // bounds checks drop any surplus once the stars run out.
            if (dicFaction.ContainsKey (FWUIFactionColor.Red)) {
                for(int i = 0;i < dicFaction[FWUIFactionColor.Red];i++)
                {
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].GetComponent<UISprite>().spriteName = "Sprite_War_Star_"+FWUIFactionColor.Red;
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].name = 1 + "";
                    loopCount ++;
                }
            }
            if (dicFaction.ContainsKey (FWUIFactionColor.Blue)) {
                for(int i = 0;i < dicFaction[FWUIFactionColor.Blue];i++)
                {
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].GetComponent<UISprite>().spriteName = "Sprite_War_Star_"+FWUIFactionColor.Blue;
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].name =  99 + "";
                    loopCount ++;
                }
            }
            if (dicFaction.ContainsKey (FWUIFactionColor.Green)) {
                for(int i = 0;i < dicFaction[FWUIFactionColor.Green];i++)
                {
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].GetComponent<UISprite>().spriteName = "Sprite_War_Star_"+FWUIFactionColor.Green;
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].name = 3 + "";
                    loopCount ++;
                }
            }
            if (dicFaction.ContainsKey (FWUIFactionColor.Yellow)) {
                for(int i = 0;i < dicFaction[FWUIFactionColor.Yellow];i++)
                {
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].GetComponent<UISprite>().spriteName = "Sprite_War_Star_"+FWUIFactionColor.Yellow;
                    if(modeIcons.Count > loopCount)
                        modeIcons[loopCount].name =  4 + "";
                    loopCount ++;
                }
            }
            // Any stars past the last faction's share go back to colourless with the last-place
            // name 100.
            for(int i = loopCount;i < modeIcons.Count;i++)
            {
                modeIcons[i].GetComponent<UISprite>().spriteName = "Sprite_War_Star_Colourless";
                modeIcons[i].name = 100 + "";
            }
        }
        if (modeGrid != null) {
            modeGrid.GetComponent<UIGrid> ().Reposition ();
        }
    }
    
    private bool othersHaveTweenScale = false;

    private static BetterList<Transform>.CompareFunc air;


}
