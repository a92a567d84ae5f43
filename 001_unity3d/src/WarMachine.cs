/*
 * Drives a panel for one activity, showing the remaining time, its start times, a progress slider
 * and three reward buttons that unlock at 3, 5 and 10 completions. SetData stores the activity
 * item and redraws everything through UpdateTime, so it must run before clicks or replies arrive.
 * Clicking an unlocked button shows a waiting layer and broadcasts a claim request. The reply
 * comes back through Messenger, is matched on activity id, redraws the buttons and records the
 * claimed ids.
 */
using System;
using System.Collections.Generic;
using FWProtoPackage;
using UnityEngine;
using com.xd.FieldWarsEnterprise.Active.unity3d;

public class WarMachine : MonoBehaviour
{
    private const int CompleteNull = 0;
    /// <summary>
    /// These completion counts unlock the three rewards. The same numbers are sent as the reward id
    /// when claiming and are looked up in claim lists.
    /// </summary>
    private const int CompleteThree = 3;
    private const int CompleteFive = 5;
    private const int CompleteTen = 10;
    private const string IconRewardOneHLName = "Sprite_material_201";
    private const string IconRewardTwoHLName = "Sprite_material_202";
    private const string IconRewardThreeHLName = "Sprite_material_208";
    private const string IconRewardOneGrayName = "Sprite_gray_material_201";
    private const string IconRewardTwoGrayName = "Sprite_gray_material_202";
    private const string IconRewardThreeGrayName = "Sprite_gray_material_208";


    public GameObject _rewardOne;
    public GameObject _rewardTwo;
    public GameObject _rewardThree;
    public GameObject _titleTime;
    public GameObject _countLabel;
    public GameObject _uiSlider;

    /// <summary>
    /// Set by SetData and read by every handler; its claimed-id list is updated in place when a
    /// claim succeeds.
    /// </summary>
    private ActiveItem selfData;

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    /// <summary>
    /// Click handlers are assigned, not added, so re-enabling does not stack them. The Messenger
    /// listener added here is removed in OnDisable.
    /// </summary>
    void OnEnable()
    {
        UIEventListener.Get(_rewardOne).onClick = this.HandleEvent;
        UIEventListener.Get(_rewardTwo).onClick = this.HandleEvent;
        UIEventListener.Get(_rewardThree).onClick = this.HandleEvent;
        InitListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void InitListener()
    {
        Messenger.AddListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, this.OnReceiveActiveReward);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener<NetWorkHttpError, ActiveReceiveData>(FWEventType.G2U_ReceiveActiveReward, this.OnReceiveActiveReward);
    }

    private void OnReceiveActiveReward(NetWorkHttpError error, ActiveReceiveData data)
    {
        // The waiting layer shown by HandleEvent is removed before the id check, so it closes even
        // for failed claims and for replies that belong to another activity.
        Messenger.Broadcast(FWEventType.U2U_RemoveWaitingLayer);
        if (selfData.activeID == data.activeID)
        {
            if (error.nCode == 0)
            {
                // Buttons are redrawn from this reply's receiveLogs, and then those ids are merged
                // into the stored list, skipping any already present.
                SetRewardItem(data.receiveLogs);
                foreach (var id in data.receiveLogs)
                {
                    if (!selfData.warMachineRewardList.Contains(id))
                    {
                        selfData.warMachineRewardList.Add(id);
                    }
                }
                Messenger.Broadcast(FWEventType.U2G_PAY_GET_Balance);
            }
            else if (TXHttpNetworkErrorCode.Err_TX == error.nCode)
            {
                TipsLayer.showError(error.txError.msg, transform.parent.gameObject);
            }
            else
            {
                TipsLayer.showError(error.nCode, transform.parent.gameObject);
            }
        }
    }

    private void SetRewardItem(List<int> indexList)
    {
        if (indexList == null)
        {
            return;
        }

        int completeNum = selfData.schedule.wcnt;
        bool reward1Done = indexList.Contains(CompleteThree);
        bool reward2Done = indexList.Contains(CompleteFive);
        bool reward3Done = indexList.Contains(CompleteTen);

        // Each tier unlocks one more button. Below its threshold a button is gray and cannot be
        // received. At or above it, the button is highlighted if its threshold is absent from
        // indexList and shows the complete label if present. For example, wcnt 6 with indexList
        // {3} shows reward one complete, reward two receivable and reward three gray. A negative
        // wcnt matches no branch and leaves the views unchanged.
        if (completeNum >= 0 && completeNum < CompleteThree)
        {
            _rewardOne.GetComponent<WarMachineItem>().UpdateView(false, false, IconRewardOneGrayName);
            _rewardTwo.GetComponent<WarMachineItem>().UpdateView(false, false, IconRewardTwoGrayName);
            _rewardThree.GetComponent<WarMachineItem>().UpdateView(false, false, IconRewardThreeGrayName);
        }
        else if (completeNum >= CompleteThree && completeNum < CompleteFive)
        {
            _rewardOne.GetComponent<WarMachineItem>().UpdateView(!reward1Done, reward1Done, IconRewardOneHLName);
            _rewardTwo.GetComponent<WarMachineItem>().UpdateView(false, false, IconRewardTwoGrayName);
            _rewardThree.GetComponent<WarMachineItem>().UpdateView(false, false, IconRewardThreeGrayName);
        }
        else if (completeNum >= CompleteFive && completeNum < CompleteTen)
        {
            _rewardOne.GetComponent<WarMachineItem>().UpdateView(!reward1Done, reward1Done, IconRewardOneHLName);
            _rewardTwo.GetComponent<WarMachineItem>().UpdateView(!reward2Done, reward2Done, IconRewardTwoHLName);
            _rewardThree.GetComponent<WarMachineItem>().UpdateView(false, false, IconRewardThreeGrayName);
        }
        else if (completeNum >= CompleteTen)
        {
            _rewardOne.GetComponent<WarMachineItem>().UpdateView(!reward1Done, reward1Done, IconRewardOneHLName);
            _rewardTwo.GetComponent<WarMachineItem>().UpdateView(!reward2Done, reward2Done, IconRewardTwoHLName);
            _rewardThree.GetComponent<WarMachineItem>().UpdateView(!reward3Done, reward3Done, IconRewardThreeHLName);
        }
    }

    public void SetData(ActiveItem data)
    {
        selfData = data;
        UpdateTime();
    }

    void HandleEvent(GameObject obj)
    {
        int completeNum = selfData.schedule.wcnt;
        int chooseNum = 0;

        // Buttons are identified by GameObject name. Any other name leaves chooseNum at 0, which
        // passes the first test but fails the second, so nothing is sent.
        if (obj.name.Equals("RewardOne"))
        {
            chooseNum = CompleteThree;
        }
        else if (obj.name.Equals("RewardTwo"))
        {
            chooseNum = CompleteFive;
        }
        else if (obj.name.Equals("RewardThree"))
        {
            chooseNum = CompleteTen;
        }

        if (chooseNum <= completeNum)
        {
            if (chooseNum == CompleteThree || chooseNum == CompleteFive || chooseNum == CompleteTen)
            {
                Messenger.Broadcast(FWEventType.U2U_ShowWaitingLayer);
                Messenger.Broadcast<int, int>(FWEventType.U2G_ReceiveActiveReward, selfData.activeID, chooseNum);
            }
        }
    }

    public void UpdateTime()
    {
        if (!_countLabel.activeSelf)
        {
            _countLabel.SetActive(true);
        }
        _countLabel.GetComponent<UILabel>().text = selfData.RemainingTime;
        
        string mTimeStr = String.Empty;
        ActiveContent content = selfData.activeContent;
        if (content.enableTimeList != null && content.enableTimeList.Count > 0)
        {
            int index = 1;
            foreach (EnableTime times in content.enableTimeList)
            {
                // Each start time gets ": 00" appended and entries are joined by ", ", so start
                // times 12 and 20 give "12: 00, 20: 00".
                string timeStr = times.startTime.ToString() + ": 00";
                mTimeStr += timeStr;
                if (index < content.enableTimeList.Count)
                {
                    mTimeStr += ", ";
                }
                index++;
            }
        }
        _titleTime.transform.GetComponent<UILabel>().text = mTimeStr;

        // With no completions the slider is hidden. Otherwise it fills by wcnt / 10, capped at 1,
        // so 4 gives 0.4 and 15 gives 1.
        if (selfData.schedule.wcnt == 0)
        {
            _uiSlider.transform.GetComponent<UISlider>().alpha = 0;
        }
        else
        {
            _uiSlider.transform.GetComponent<UISlider>().alpha = 1;
            float value = selfData.schedule.wcnt / 10f;
            if (value > 1)
            {
                value = 1;
            }
            _uiSlider.transform.GetComponent<UISlider>().value = value;
        }
        SetRewardItem(selfData.warMachineRewardList);
    }
}
