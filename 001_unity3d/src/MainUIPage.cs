/*
 * Runs the home screen. Start looks up named children under PlayWindow and RankWindow, attaches
 * one shared click handler to each button it finds, fills the player panel from the user data that
 * FWUserManager holds, and keeps the play and mail buttons locked until AnimationComplete. Clicks
 * are routed by object name, either to UIManager main-page events or to the ranking tabs. The
 * friends tab runs as a chain of Weibo callbacks: DidCompleteAuth, then
 * DidCompleteRequestUserInfo, then DidCompleteRequestFriends. Each of these falls back to the
 * login view when the response reports an error. A pair of coroutines loops a flash animation on
 * the mail button.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class MainUIPage : UIPageBase
{
    /// <summary>
    /// Chooses which mail-button child PlayAnimation and StopAnimation act on: Letter drives
    /// "Flash" and Corner drives "Flash_Corner". Each type has its own sprite prefix, frame rate
    /// and run time.
    /// </summary>
    public enum FlashType
    {
        Letter = 1,
        Corner = 2
    }

    private GameObject _playWindow;
    private GameObject _rankWindow;

    private GameObject _mailButton;
    private GameObject _singlePlayButton;
    private GameObject _multiPlayButton;

    private GameObject _levelLabel;
    private GameObject _levelBg;
    private GameObject _levelProgress;
    private GameObject _playerNameLabel;
    private GameObject _winCountLabel;
    private GameObject _totalCountLabel;
    private GameObject _scoreLabel;
    private GameObject _rankLabel;
    private GameObject _buffObjs;

    private GameObject _globalRankButton;
    private GameObject _friendsRankButton;

    private GameObject _weiboLoginView;

    private GameObject _infoButton;
    private GameObject _avatarTexture;

    /// <summary>
    /// Read once in Start. RefreshUserInfo works only from this reference and does nothing while it
    /// is null.
    /// </summary>
    private FWUIUserData _selfUserData;

    /// <summary>
    /// Becomes true the first time ShowRanking adds rows, so the "SetPanel" message is sent at most
    /// once per page instance.
    /// </summary>
    private bool _bAdjustList;

    void Start()
    {
        // Must run before RefreshUserInfo, because that method only writes to labels whose fields
        // are filled here.
        InitPlayWindow();
        _selfUserData = FWUserManager.GetInstance().GetUserData();

        if (_selfUserData != null)
        {
            RefreshUserInfo();
			AdjustButtonTouchRect();
        }
        else
        {
            Logs.AddLog(this, "_selfUserData == null");
        }
        // The buttons are locked whether or not user data was found, and stay locked until
        // AnimationComplete releases them.
        LockedUI(true);

        Logs.AddLog(this, "Start---------");
    }

    /// <summary>
    /// Reached through Invoke one second after AnimationComplete. It starts a single PVP match only
    /// when GlobalConfig.AI_MODE equals 1, and otherwise does nothing.
    /// </summary>
    void AutoMatching()
    {
        if ( GlobalConfig.AI_MODE==1 )
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.GotoPVPSingle, null, UIPropsType.Nerve);
        }
    }

    /// <summary>
    /// The unguarded lookups need every named child to exist in the page hierarchy, because reading
    /// .gameObject on a missing Transform throws before any later null check runs.
    /// </summary>
    void InitPlayWindow()
    {
        _playWindow = gameObject.transform.FindChild("PlayWindow").gameObject;
        _rankWindow = gameObject.transform.FindChild("RankWindow").gameObject;

        _levelLabel = _playWindow.transform.FindChild("LevelLabel").gameObject;
        GameObject levelTmp = _playWindow.transform.FindChild("LevelProgressScaleObject").gameObject;
        _levelBg = levelTmp.transform.FindChild("LevelBorder").gameObject;
        _levelProgress = levelTmp.transform.FindChild("LevelProgressSprite").gameObject;
        
        _mailButton = _rankWindow.transform.FindChild("MailButton").gameObject;
        UIEventListener.Get(_mailButton).onClick = HandleEvent;
        _singlePlayButton = _playWindow.transform.FindChild("SingleButton").gameObject;
        UIEventListener.Get(_singlePlayButton).onClick = HandleEvent;
        _multiPlayButton = _playWindow.transform.FindChild("MultiButton").gameObject;          
        UIEventListener.Get(_multiPlayButton).onClick = HandleEvent;

        GameObject infoButton = _playWindow.transform.FindChild("InfoButton").gameObject;
        UIEventListener.Get(infoButton).onClick = HandleEvent;


        _playerNameLabel = _playWindow.transform.FindChild("PlayerNameLabel").gameObject;
        _winCountLabel = _playWindow.transform.FindChild("WinCountLabel").gameObject;
        _totalCountLabel = _playWindow.transform.FindChild("TotalCountLabel").gameObject;
        _scoreLabel = _playWindow.transform.FindChild("ScoreLabel").gameObject;
        _rankLabel = _playWindow.transform.FindChild("MyRankingLabel").gameObject;
        _buffObjs = _playWindow.transform.FindChild("BuffsObject").gameObject;

        if (_playWindow != null)
        {
            _infoButton = _playWindow.transform.FindChild("InfoButton").gameObject;
            _avatarTexture = _playWindow.transform.FindChild("Avatar").gameObject;
            _infoButton.SetActive(true);
            _avatarTexture.SetActive(false);
            // The callback may arrive after this method returns. Until it delivers a non-null
            // texture, the info button stays visible and the avatar stays hidden. A null texture
            // leaves that state as it is.
            WeiboTool.GetWeiboAvatar((texture) =>
                {
                    if (texture != null)
                    {
                        _avatarTexture.GetComponent<UITexture>().mainTexture = texture;
                        _infoButton.SetActive(false);
                        _avatarTexture.SetActive(true);
                    }
                });
        }       

        if (_rankWindow != null)
        {
            _globalRankButton = _rankWindow.transform.FindChild("GlobalRankButton").gameObject;
            _friendsRankButton = _rankWindow.transform.FindChild("FriendRankButton").gameObject;
            _weiboLoginView = _rankWindow.transform.FindChild("WeiboLoginView").gameObject;
            // The rank tabs and the login button are wired only when all three objects are
            // present. The page then opens on the global tab.
            if (_globalRankButton != null && _friendsRankButton != null && _weiboLoginView != null)
            {
                UIEventListener.Get(_globalRankButton).onClick = HandleEvent;
                UIEventListener.Get(_friendsRankButton).onClick = HandleEvent;
                if (_weiboLoginView.transform.FindChild("WeiboLoginButton") != null)
                {
                    GameObject loginButton = _weiboLoginView.transform.FindChild("WeiboLoginButton").gameObject;
                    UIEventListener.Get(loginButton).onClick = HandleEvent;  
                }
                ShowGlobalRank(true);
            }
        }
    }

    /// <summary>
    /// flag true selects the global tab: its button is disabled and drawn with its Down sprite so
    /// the active tab can't be pressed again, and the friends button is enabled with its Up sprite.
    /// False reverses both. Only selecting global hides the login prompt; false leaves the prompt
    /// as the caller set it.
    /// </summary>
    void ShowGlobalRank(bool flag)
    {
        if (_globalRankButton != null && _friendsRankButton != null)
        {
            _globalRankButton.GetComponent<UIButton>().isEnabled = !flag;
            _friendsRankButton.GetComponent<UIButton>().isEnabled = flag;
            if (flag)
            {
                _globalRankButton.GetComponentInChildren<UISlicedSprite>().spriteName = "UI_Button_Home_WorldStandings_Down";
                _friendsRankButton.GetComponentInChildren<UISlicedSprite>().spriteName = "UI_Button_Home_FriendsList_Up";
            }
            else
            {
                _globalRankButton.GetComponentInChildren<UISlicedSprite>().spriteName = "UI_Button_Home_WorldStandings_Up";
                _friendsRankButton.GetComponentInChildren<UISlicedSprite>().spriteName = "UI_Button_Home_FriendsList_Down";
            }
        }
        if (flag)
        {
            ShowWeiboLoginView(false);
        }
    }

    /// <summary>
    /// Shows either the Weibo login prompt or the RankList, never both. true shows the prompt and
    /// hides the list. Nothing changes unless both objects are found.
    /// </summary>
    void ShowWeiboLoginView(bool flag)
    {
        if (_rankWindow != null)
        {
            Transform rankListTransform = _rankWindow.transform.FindChild("RankList");
            if (_weiboLoginView != null && rankListTransform != null)
            {
                _weiboLoginView.SetActive(flag);
                rankListTransform.gameObject.SetActive(!flag);
            }
        }
    }

    //调整触发区域
    void AdjustButtonTouchRect()
    {
        UITools.AdjustButtonTouchRect(_mailButton);
        UITools.AdjustButtonTouchRect(_singlePlayButton);
        UITools.AdjustButtonTouchRect(_multiPlayButton);
    }

    private void RefreshUserInfo()
    {
        if ( _selfUserData != null )
        {
            if (_playerNameLabel != null)
            {
                // The bracketed hex prefixes are NGUI colour markup that set the label colour.
                _playerNameLabel.GetComponent<UILabel>().text = "[ECD69A]" + _selfUserData.name;
            }
            if (_winCountLabel != null)
            {
                _winCountLabel.GetComponent<UILabel>().text = "[3C3222]胜利次数: " + _selfUserData.winnerCount;
            }
            if (_totalCountLabel != null)
            {
                _totalCountLabel.GetComponent<UILabel>().text = "[3C3222]总 场 次 : " + _selfUserData.totalCount;
            }
            if (_scoreLabel != null)
            {
                _scoreLabel.GetComponent<UILabel>().text = "[3C3222]我的积分: " + _selfUserData.score;
            }
            if ( _rankLabel != null )
            {
                _rankLabel.GetComponent<UILabel>().text = "[3C3222]我的排名: " + _selfUserData.ranking ;
            }
            if (_levelLabel != null)
            {
                _levelLabel.GetComponent<UILabel>().text = "[ECD69A]等级" + _selfUserData.GetUserLevel();
            }
            if (_levelBg != null && _levelProgress != null)
            {
                // Bar width is the background's x scale times the experience fraction from
                // CalcExpScale, minus 6 units scaled by the UI width factor, then raised to at
                // least 50. For example, background 400, fraction 0.5 and width factor 1 give
                // 400×0.5−6 = 194. A fraction of 0.1 gives 34, which becomes 50.
                float widthScale = _levelBg.transform.localScale.x;
                float levelScale = widthScale * _selfUserData.CalcExpScale() - 6 * UIManager.GetInstance().GetWidthScale();
                if( levelScale <= 50f )
                {
                    levelScale = 50f;
                }
                _levelProgress.transform.localScale = new Vector3(levelScale, _levelProgress.transform.localScale.y,
                    _levelProgress.transform.localScale.z);
            }
            if (_mailButton != null)
            {
                GameObject cornerSprite = _mailButton.transform.FindChild("CornerSprite").gameObject;
                // The corner badge appears only when unreadMailCount is above zero, so zero or a
                // negative count hides it.
                if (_selfUserData.unreadMailCount > 0)
                {
                    cornerSprite.SetActive(true);
                }
                else
                {
                    cornerSprite.SetActive(false);
                }
            }
            // Each buff type maps to a named child of BuffsObject. Types outside the five cases
            // leave the name empty and are skipped.
            if (_selfUserData.listBuff != null && _selfUserData.listBuff.Count > 0 && _buffObjs != null)
            {
                foreach (UIPropsItem item in _selfUserData.listBuff)
                {
                    string name = string.Empty;
                    switch ((UIPropsType)item.type)
                    {
                        case UIPropsType.Nerve:
                            name = "BuffNerveButton";
                            break;
                        case UIPropsType.Volition:
                            name = "BuffVolitionButton";
                            break;
                        case UIPropsType.Sprint:
                            name = "BuffSprintButton";
                            break;
                        case UIPropsType.NoFireToken:
                            name = "BuffNoFireTokenButton";
                            break;
                        case UIPropsType.WinToken:
                            name = "BuffWinTokenButton";
                            break;
                    }

                    if (!string.IsNullOrEmpty(name))
                    {
                        Logs.AddLog(this, name);
                        GameObject obj2 = _buffObjs.transform.FindChild(name).gameObject;
                        if (obj2 != null)
                        {
                            GameObject countBg = obj2.transform.FindChild("CountBg").gameObject;
                            GameObject countLabel = obj2.transform.FindChild("CountLabel").gameObject;
                            // A positive count enables the button and shows its normal sprite. A
                            // count of zero or less disables it and shows the disabled sprite. The
                            // count label is shown in both cases.
                            if (item.count > 0)
                            {
                                obj2.GetComponent<UIButton>().isEnabled = true;
                                countLabel.SetActive(true);
                                countLabel.GetComponent<UILabel>().text = "[FFFFFF]" + item.count;
                                obj2.transform.GetComponentInChildren<UISlicedSprite>().spriteName = obj2.GetComponent<UIButton>().normalSprite;
                            }
                            else
                            {
                                obj2.GetComponent<UIButton>().isEnabled = false;
                                countLabel.SetActive(true);
                                countLabel.GetComponent<UILabel>().text = "[FFFFFF]" + item.count ;
                                obj2.transform.GetComponentInChildren<UISlicedSprite>().spriteName = obj2.GetComponent<UIButton>().disabledSprite;
                            }
                            UIEventListener.Get(obj2).onClick = HandleEvent;
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Waits for delay, shows the flash child, adds a UISpriteAnimation that cycles sprites with
    /// the given prefix, then schedules StopAnimation after 0.6 s for Letter or 1.8 s for Corner.
    /// StopAnimation schedules this method again after 3 s. The loop therefore repeats until this
    /// method finds _mailButton gone, because only then does it skip scheduling the stop.
    /// </summary>
    IEnumerator PlayAnimation(FlashType type, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_mailButton != null)
        {
            if (type == FlashType.Letter)
            {
                GameObject _flashLetter = _mailButton.transform.FindChild("Flash").gameObject;
                if (_flashLetter != null)
                {
                    _flashLetter.SetActive(true);
                    _flashLetter.GetComponent<UISprite>().type = UIBasicSprite.Type.Simple;
                    // A new animation component is added on every cycle. StopAnimation destroys
                    // it, so components don't pile up on the flash object.
                    _flashLetter.AddComponent<UISpriteAnimation>();
                    _flashLetter.GetComponent<UISpriteAnimation>().Reset();
                    _flashLetter.GetComponent<UISpriteAnimation>().namePrefix = "Animation_Letter_";
                    _flashLetter.GetComponent<UISpriteAnimation>().framesPerSecond = 16;
                    CallLaterMono.instance.delayCall(StopAnimation(type, 0.6f));
                }
            }
            if (type == FlashType.Corner)
            {
                GameObject _flashCorner = _mailButton.transform.FindChild("Flash_Corner").gameObject;
                if (_flashCorner != null)
                {
                    _flashCorner.SetActive(true);
                    _flashCorner.GetComponent<UISprite>().type = UIBasicSprite.Type.Simple;
                    _flashCorner.AddComponent<UISpriteAnimation>();
                    _flashCorner.GetComponent<UISpriteAnimation>().Reset();
                    _flashCorner.GetComponent<UISpriteAnimation>().namePrefix = "Animation_Corner_";
                    _flashCorner.GetComponent<UISpriteAnimation>().framesPerSecond = 9;
                    CallLaterMono.instance.delayCall(StopAnimation(type, 1.8f));
                }
            }

        }
    }

    IEnumerator StopAnimation(FlashType type, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_mailButton != null)
        {
            if (type == FlashType.Letter)
            {
                GameObject _flashLetter = _mailButton.transform.FindChild("Flash").gameObject;
                if (_flashLetter != null)
                {
                    _flashLetter.SetActive(false);
                    Destroy(_flashLetter.GetComponent<UISpriteAnimation>());
                }
            }
            if (type == FlashType.Corner)
            {
                GameObject _flashCorner = _mailButton.transform.FindChild("Flash_Corner").gameObject;
                if (_flashCorner != null)
                {
                    _flashCorner.SetActive(false);
                    Destroy(_flashCorner.GetComponent<UISpriteAnimation>());
                }
            }

        }

        // Rescheduled after 3 s even when _mailButton is gone. The loop ends in PlayAnimation, not
        // here.
        CallLaterMono.instance.delayCall(PlayAnimation(type, 3f));
    }
    /// <summary>
    /// Releases the manager-level lock for MainMenu and then this page's own buttons. Auto-matching
    /// is scheduled by method name, so AutoMatching must keep that exact name for Invoke to find
    /// it.
    /// </summary>
    public override void AnimationComplete()
    {
        UIManager.GetInstance().LockedUIforType(UIPageType.MainMenu, false);
        LockedUI(false);
        Invoke("AutoMatching", 1f);
    }

    public override void DestroySelf()
    {
        if (_playWindow != null)
        {
            Destroy(_playWindow);
            _playWindow = null;
        }

        if (_rankWindow != null)
        {
            Destroy(_rankWindow);
            _rankWindow = null;
        }
        if (_singlePlayButton != null)
        {
            Destroy(_singlePlayButton);
            _singlePlayButton = null;
        }
        if (_multiPlayButton != null)
        {
            Destroy(_multiPlayButton);
            _multiPlayButton = null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// FindGameObjectsWithTag searches the whole scene, and only active objects. So every active
    /// object tagged UI_PVPMainPageRankItem is removed, not only this page's rows. DestroyImmediate
    /// removes them at once rather than at the end of the frame, so rows added straight afterwards
    /// by ShowRanking don't share the grid with the old ones.
    /// </summary>
    void ClearRankList()
    {
        GameObject rankList = _rankWindow.transform.FindChild("RankList").gameObject;
        GameObject panelRanking = rankList.transform.FindChild("PanelRanking").gameObject;

        GameObject[] tmp = GameObject.FindGameObjectsWithTag("UI_PVPMainPageRankItem");
        for (int i = 0, max = tmp.Length; i < max; i++)
        {
            DestroyImmediate(tmp[i]);
            tmp[i] = null;
            panelRanking.GetComponent<UIGrid>().repositionNow = true;
        }        
    }

    /// <summary>
    /// A null or empty list leaves the current rows untouched. selfUserData is read without a
    /// check, so it must not be null. Each row is created from Resources "UI/RankItem", named
    /// "item" plus its rank, placed under PanelRanking at half scale and tagged for ClearRankList.
    /// </summary>
    void ShowRanking(List<UIUserRankItem> list, UIUserRankItem selfUserData)
    {
        GameObject rankList = _rankWindow.transform.FindChild("RankList").gameObject;
        GameObject panelRanking = rankList.transform.FindChild("PanelRanking").gameObject;
        string tmpStr = "[FF0000]";

        bool isExistSelf = false;
        if (list != null && list.Count > 0)
        {
            ClearRankList();
            foreach (UIUserRankItem item in list)
            {
                GameObject obj = (GameObject) Instantiate(Resources.Load("UI/RankItem"));
                obj.name = "item" + item.rank.ToString();
                obj.AddComponent<RankItem>();
                obj.GetComponent<RankItem>().manager = gameObject;
                obj.GetComponent<RankItem>().rankItem = item;
                obj.GetComponent<RankItem>().selfUserId = selfUserData.userId;
                obj.transform.parent = panelRanking.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                obj.tag = "UI_PVPMainPageRankItem";
                if (selfUserData.userId == item.userId)
                {
                    isExistSelf = true;
                }
                panelRanking.GetComponent<UIGrid>().repositionNow = true;
            }
            // When the player's userId matches none of the listed rows, one extra row is added for
            // them. For example, ranks 1–10 with the player ranked 57 give 11 rows, the last named
            // "item57".
            if( ! isExistSelf )
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("UI/RankItem"));
                obj.name = "item" + selfUserData.rank.ToString();
                obj.AddComponent<RankItem>();
                obj.GetComponent<RankItem>().manager = gameObject;
                obj.GetComponent<RankItem>().rankItem = selfUserData;
                obj.GetComponent<RankItem>().selfUserId = selfUserData.userId;
                obj.transform.parent = panelRanking.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                obj.tag = "UI_PVPMainPageRankItem";
                panelRanking.GetComponent<UIGrid>().repositionNow = true;
            }
            if( !_bAdjustList )
            {
                _bAdjustList = true;
                // SendMessage with default options expects a receiver, so Unity logs an error if
                // no component on this object has a SetPanel method.
                gameObject.SendMessage("SetPanel");
            }
        }
    }

    /// <summary>
    /// Locking disables the buttons and unlocking enables them. Only the buttons that
    /// SetButtonState covers are affected.
    /// </summary>
    public override void LockedUI(bool bLock)
    {
        SetButtonState(!bLock);
    }

    /// <summary>
    /// Only the single, multi and mail buttons change. The rank tabs, info and buff buttons stay
    /// usable while the page is locked.
    /// </summary>
    public void SetButtonState(bool bTrue)
    {
        if (_singlePlayButton != null)
        {
            _singlePlayButton.GetComponent<UIButton>().isEnabled = bTrue;
        }
        if (_multiPlayButton != null)
        {
            _multiPlayButton.GetComponent<UIButton>().isEnabled = bTrue;
        }
        if (_mailButton != null)
        {
            _mailButton.GetComponent<UIButton>().isEnabled = bTrue;
        }
    }

    /// <summary>
    /// Each name matches at most one branch. The else-if chain starts at MultiButton, so the rank
    /// and login branches are checked only when the name is not MultiButton. The buff branches pass
    /// the button itself so UIManager knows which one was pressed.
    /// </summary>
    void HandleEvent( GameObject button )
    {
        if( button.name.Equals( "InfoButton" ) )
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.TestMail, null, UIPropsType.Nerve);
        }
        if (button.name.Equals("MailButton"))
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.GotoMail, null, UIPropsType.Nerve);
        }
        if( button.name.Equals("SingleButton") )
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.GotoPVPSingle, null, UIPropsType.Nerve);
        }
        if (button.name.Equals("MultiButton"))
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.GotoPVPMulti, null, UIPropsType.Nerve);
        }
        else if( button.name.Equals( "GlobalRankButton" ) )
        {
            ClearRankList();
            ShowGlobalRank(true);
        }
        else if( button.name.Equals("FriendRankButton"))
        {
            ClearRankList();
            if (WeiboTool.CheckWeiboAccessToken())
            {
                WeiboTool.RequestUserInfo("PVPMainPage");
                ShowWeiboLoginView(false);
            }
            else
            {
                ShowWeiboLoginView(true);
            }
            ShowGlobalRank(false);
        }
        else if( button.name.Equals( "WeiboLoginButton" ) )
        {
            WeiboTool.Login("PVPMainPage");
        }
        //other
        if( button.name.Equals("BuffNerveButton") )
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.ShowBuffInfo, button, UIPropsType.Nerve);
        }
        if (button.name.Equals("BuffVolitionButton"))
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.ShowBuffInfo, button, UIPropsType.Volition);
        }
        if (button.name.Equals("BuffSprintButton"))
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.ShowBuffInfo, button, UIPropsType.Sprint);
        }
        if (button.name.Equals("BuffNoFireTokenButton"))
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.ShowBuffInfo, button, UIPropsType.NoFireToken);
        }
        if (button.name.Equals("BuffWinTokenButton"))
        {
            UIManager.GetInstance().HandleMainPageEvent(MainPageEvent.ShowBuffInfo, button, UIPropsType.WinToken);
        }
    }

    /// <summary>
    /// A null reply is ignored and a failure is only logged. A success returns the UI to Normal,
    /// but only while it is in SingleMatching. Other states are left alone.
    /// </summary>
    void Handle_networkManagereventReplyCancelCreateGameMessage(UICancelCreateGame msg)
    {
        if (msg == null)
        {
            return;
        }
        if (msg.type == UICancelCreateGame.ReplyType.Fail)
        {
            Logs.AddLog(this, "退出创建游戏失败");
        }
        else
        {
            Logs.AddLog(this, "退出创建游戏Success");
            if (UIManager.GetInstance().GetUIState() == UIState.SingleMatching)
            {
                UIManager.GetInstance().SwitchUIState(UIState.Normal);
            }
        }
    }

    void OnEnable()
    {
        Logs.AddLog(this, "OnEnable---------");
        // Subscribed here and removed in OnDisable, so the handler is attached once per enable and
        // a disabled page receives no replies. Keep the two paired, or repeated enables will
        // attach duplicate handlers.
        FWNetworkManager.GetInstance().eventReplyCancelCreateGameMessage += Handle_networkManagereventReplyCancelCreateGameMessage;
    }
    void OnDisable()
    {
        Logs.AddLog(this, "OnDisable---------");
        FWNetworkManager.GetInstance().eventReplyCancelCreateGameMessage -= Handle_networkManagereventReplyCancelCreateGameMessage;
    }


    public void DidCompleteAuth(string result)
    {
        // The result text is not read. The decision rests only on whether a Weibo access token is
        // present.
        if (WeiboTool.CheckWeiboAccessToken())
        {
            ShowWeiboLoginView(false);
            WeiboTool.RequestUserInfo("PVPMainPage");
        }
        else
        {
            ShowWeiboLoginView(true);
        }
    }

    public void DidCompleteRequestUserInfo(string result)
    {
        // A null or empty result is ignored. A JSON object with an "error" key clears the stored
        // Weibo data and brings back the login prompt. Otherwise the friends request is sent and
        // the "avatar_large" URL is stored before the avatar refresh, which is run without a
        // completion callback.
        if (result != null && result.Length > 0)
        {           
            Dictionary<string, object> dictData = Json.Deserialize(result) as Dictionary<string, object>;
            if (dictData.ContainsKey(@"error"))
            {
                FWPlayerPrefs.ClearWeibo();
                ShowWeiboLoginView(true);
            }
            else
            {
                string name = dictData["name"] as string;
                WeiboTool.RequestFriends("PVPMainPage");

                string avatarUrl = dictData["avatar_large"] as string;
                FWPlayerPrefs.SetWeiboAvatarUrl(avatarUrl);
                WeiboTool.UpdateWeiboAvatar((WeiboTool.OnGetWeiboAvatarCompleted)null);
            }
        }
    }

    public void DidCompleteRequestFriends(string result)
    {
        // Uses the same error handling as the user-info reply. Only names that are non-null and
        // non-empty are collected from "users". RequestFriendsRank is invoked one second later,
        // and only when at least one name was found. Invoke looks that method up by name on this
        // component.
        if (result != null && result.Length > 0)
        {
            Dictionary<string, object> dictData = Json.Deserialize(result) as Dictionary<string, object>;
            if (dictData.ContainsKey(@"error"))
            {
                FWPlayerPrefs.ClearWeibo();
                ShowWeiboLoginView(true);
            }
            else
            {
                List<object> users = dictData[@"users"] as List<object>;
                if (users != null && users.Count > 0)
                {
                    List<string> userNameList = new List<string>();
                    users.ForEach(user =>
                    {
                        Dictionary<string, object> dictUser = user as Dictionary<string, object>;
                        string name = dictUser["name"] as string;
                        if (name != null && name.Length > 0)
                        {
                            userNameList.Add(name);
                        }
                    });

                    if (userNameList.Count > 0)
                    {
                        Invoke("RequestFriendsRank", 1f);
                    }
                }
            }
        }
    }
}
