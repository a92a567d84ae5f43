using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's finger actions on the battle map ("FingerAction" object), turned into the user
/// actions the war manager carries out: a tap on one of his towers selects it and shows its
/// change-type buttons; a tap on another tower then sends the selected tower's army there; a
/// second tap on the selected tower upgrades it. A newbie guide switches it off while only its
/// own target may be touched.
/// </summary>
public class FingerActionController : MonoBehaviour
{
    private GameObject selectedTower;
    private GameObject changeTypePanel;

    void Awake()
    {
        Messenger.AddListener<GameObject>(FWEventType.UserAction_ShowChangeTypeBt, ShowChangeTypeButtons);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<GameObject>(FWEventType.UserAction_ShowChangeTypeBt, ShowChangeTypeButtons);
        Destroy(changeTypePanel);
    }

    void OnEnable()
    {
        FingerGestures.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= OnFingerTap;
    }

    private void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        TowersManager towersManager = TowersManager.GetInstance();
        GameObject tower = TowerAt(towersManager, fingerPos);
        if (tower == null || towersManager.warManager.GetGameState() != FWUIGameState.Playing)
        {
            return;
        }
        bool mine = tower.GetComponent<TowerEntity>().towerInfo.faction == towersManager.warManager.GetFaction();
        if (selectedTower != null && selectedTower != tower)
        {
            Messenger.Broadcast<List<GameObject>, GameObject>(FWEventType.UserAction_Dispatch, new List<GameObject> { selectedTower }, tower);
            Select(null);
        }
        else if (selectedTower == tower)
        {
            Messenger.Broadcast<GameObject>(FWEventType.UserAction_Upgrade, tower);
            Select(null);
        }
        else if (mine)
        {
            Select(tower);
        }
    }

    // The tower whose touch circle (its enabled sphere collider around the tower's centre) holds the point.
    private static GameObject TowerAt(TowersManager towersManager, Vector2 point)
    {
        foreach (GameObject tower in towersManager.GetDicTowers().Values)
        {
            SphereCollider touch = tower.GetComponent<SphereCollider>();
            if (touch != null && touch.enabled && Vector2.Distance(point, tower.GetComponent<TowerEntity>().GetTowerCenterPos()) <= touch.radius)
            {
                return tower;
            }
        }
        return null;
    }

    private void Select(GameObject tower)
    {
        selectedTower = tower;
        Messenger.Broadcast<GameObject>(FWEventType.UserAction_ShowChangeTypeBt, tower);
    }

    /// <summary>
    /// Shows the change-type buttons over tower, one for each other type; null takes them away.
    /// </summary>
    private void ShowChangeTypeButtons(GameObject tower)
    {
        Destroy(changeTypePanel);
        changeTypePanel = null;
        if (tower == null)
        {
            selectedTower = null;
            return;
        }
        if (!TowersManager.GetInstance().warManager.CanOperation(OperationLevel.TowerChangeType))
        {
            return;
        }
        changeTypePanel = (GameObject)Instantiate(Resources.Load("UI/Game/BuildingSelect_Panel"));
        changeTypePanel.transform.parent = GameObject.Find("UI Root").transform;
        changeTypePanel.AddComponent<BuildingChangeBtn>();
        FWUITowerType towerType = tower.GetComponent<TowerEntity>().towerInfo.type;
        string[] buttons = { "building_selected_btn/UpperLeft", "building_selected_btn/UpperRight" };
        int i = 0;
        foreach (FWUITowerType type in Enum.GetValues(typeof(FWUITowerType)))
        {
            if (type != towerType && type != FWUITowerType.Rune && i < buttons.Length)
            {
                UIEventListener.Get(changeTypePanel.transform.FindChild(buttons[i++]).gameObject).onClick = go =>
                {
                    Messenger.Broadcast<GameObject, FWUITowerType>(FWEventType.UserAction_ChangeType, tower, type);
                    Select(null);
                };
            }
        }
    }
}
