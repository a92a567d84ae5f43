/*
 * Keeps every live army in a table keyed by army id, and creates, looks up and destroys armies
 * through it. Each created army gets a reference back to this manager. The army uses it to reach
 * warManager, to hand over rows entering a tower, and to ask for its own removal once its last row
 * is gone. The query methods walk the whole table and read each army's FWUIArmy data, counting or
 * filtering by faction or target tower. warManager has to be assigned before armies need it for
 * speed, map data or row entry.
 */
using UnityEngine;
using System.Collections.Generic;


// The Manager of Armies
public class ArmyManager : MonoBehaviour
{
    private WarManager _warManager;
    /// <summary>
    /// Maps army id to army GameObject, with one entry per id.
    /// </summary>
    private Dictionary<int, GameObject> armyTable = new Dictionary<int, GameObject>();		//Army列表

	private void Start() {
	
		
	}

    public void DestroySelf()
    {
        DestroyAllArmys();
    }

    #region 创建、删除、查找、修改 Armys
    /// <summary>
    /// Creates an empty GameObject named after the id, tags it and gives it an ArmyController that
    /// points back here. An existing entry with the same id is replaced in the table.
    /// </summary>
    public GameObject CreateArmyfromId(int armyId)
    {
		GameObject newArmy = new GameObject(armyId.ToString());
		newArmy.transform.position = Vector3.zero;
		newArmy.tag = "ArmyController";
		newArmy.AddComponent<ArmyController>();
		newArmy.GetComponent<ArmyController>().armyManager = this;
        if (armyTable.ContainsKey(armyId))
        {
            armyTable.Remove(armyId);
        }
        armyTable.Add(armyId, newArmy);

        return newArmy;
    }

    /// <summary>
    /// True when any army in the table targets the tower with this id.
    /// </summary>
    public bool IsFightingTowerfromId(int towerId)
    {
        if (armyTable != null && armyTable.Values.Count != 0)
        {
            foreach (GameObject obj in armyTable.Values)
            {
                ArmyController armController = obj.GetComponent<ArmyController>();
                GameObject gameObj = armController.armyInfo.targetTower;
                TowerEntity towerEntity = gameObj.GetComponent<TowerEntity>();
                if (towerEntity.towerInfo.id == towerId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Calls DestroySelf on each army, then clears the table; returns true in every case.
    /// </summary>
    public bool DestroyAllArmys()
    {
        if (armyTable != null && armyTable.Keys.Count != 0)
        {
            foreach (KeyValuePair<int, GameObject> element in armyTable)
            {
                GameObject obj = element.Value;
                ArmyController armController = obj.GetComponent<ArmyController>();
				armController.DestroySelf();
				obj = null;
            }
            armyTable.Clear();
        }
        return true;
    }

    public void DestroyArmy(int armyId)
    {
        // An unknown id gives null, which the overload below ignores.
        DestroyArmy(GetArmyfromId(armyId));
    }

    public void DestroyArmy(GameObject army)
    {
        // The table entry is removed under the army's armyInfo.id before DestroySelf runs.
        if (armyTable != null && armyTable.Count > 0 && armyTable.ContainsValue(army))
        {
            ArmyController armyControll = army.GetComponent<ArmyController>();
            armyTable.Remove(armyControll.armyInfo.id);
			armyControll.DestroySelf();
			armyControll = null;
        }
    }

//	传入目标塔,返回未全速行进且即将到达该塔的兵行
    public List<GameObject> GetArmysfromTargetTower(GameObject targetTower)
    {
        // Returns null rather than an empty list when no row qualifies. Only armies heading to
        // targetTower with occurringSpeed false are checked. Within each army, row ids from 1 up
        // to the current row count are tried in order, missing ids are skipped, and the first row
        // not yet close enough ends that army's scan.
        List<GameObject> listArmys = null;
        if (armyTable != null && armyTable.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> kvp in armyTable)
            {
                GameObject army = kvp.Value;
                ArmyController armyController = army.GetComponent<ArmyController>();
                if (armyController.armyInfo.targetTower == targetTower && armyController.occurringSpeed == false)
                {
                    int rowCount = armyController.armyInfo.dicRow.Values.Count;
                    for (int i = 1; i <= rowCount; i++)
                    {
                        GameObject row = armyController.GetRowObj(i);
                        if (row != null)
                        {
                            SoldierRowController rowController = row.GetComponent<SoldierRowController>();
                            //预测距离不小于到目标塔的距离,即在目标塔附近
                            if (rowController.ForecastDistance >= rowController.GetTargetDistance() &&
                                rowController.ForecastDistance > 0 &&
                                rowController.GetTargetDistance() > 0)
                            {
                                Logs.Log(this, "armyId:" + armyController.armyInfo.id + 
                                    " forecastDistance: " + rowController.ForecastDistance + 
                                    " _targetDistance" + rowController.GetTargetDistance(), LogLevel.NORMAL);
                                if (listArmys == null)
                                {
                                    listArmys = new List<GameObject>();
                                }
                                listArmys.Add(row);
                                Logs.Log(this, row.ToString(), LogLevel.NORMAL);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        return listArmys;
    }

    /// <summary>
    /// Null when the id is not in the table.
    /// </summary>
    public GameObject GetArmyfromId(int armyId)
    {
        if (armyTable != null && armyTable.Count > 0 && armyTable.ContainsKey(armyId))
        {
            return armyTable[armyId];
        }
        return null;
    }

    public GameObject GetRowfromId(int armyId, int rowId)
    {
        GameObject armyObj = GetArmyfromId(armyId);
        if (armyObj != null)
        {
            ArmyController armyController = armyObj.GetComponent<ArmyController>();
            return armyController.GetRowObj(rowId);
        }
        return null;
    }

    public GameObject GetSoldierObjfromId(int armyId, int rowId, int soldierId)
    {
        GameObject armyObj = GetArmyfromId(armyId);
        if (armyObj != null)
        {
            ArmyController armyController = armyObj.GetComponent<ArmyController>();
            return armyController.GetSoldierObj(rowId, soldierId);
        }
        return null;
    }

    /// <summary>
    /// Sets the level on every army of the faction through UpgradeSoldierLevel(FWUISoldierLevel),
    /// which has no range check.
    /// </summary>
    public void ChangeSoldierLevelforFaction(FWUIFactionColor faction, FWUISoldierLevel level)
    {
        if (armyTable != null && armyTable.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> element in armyTable)
            {
                GameObject obj = element.Value;
                ArmyController armyController = obj.GetComponent<ArmyController>();
                if (armyController.armyInfo.faction == faction)
                {
                    armyController.UpgradeSoldierLevel(level);
                }
            }
        }
    }

    /// <summary>
    /// Sums currentSoldierCount over the faction's armies; 0 when the table is empty or nothing
    /// matches.
    /// </summary>
    public int GetFactionSoldierCount(FWUIFactionColor faction)
    {
        if (armyTable != null && armyTable.Count > 0)
        {
            int count = 0;
            foreach (KeyValuePair<int, GameObject> element in armyTable)
            {
                GameObject armyObj = element.Value;
                ArmyController armyController = armyObj.GetComponent<ArmyController>();
                if (faction == armyController.armyInfo.faction)
                {
                    count += armyController.armyInfo.currentSoldierCount;
                }
            }
            return count;
        }
        return 0;
    }

    /// <summary>
    /// Returns null when the table is empty, but an empty list when armies exist and none belong to
    /// the faction.
    /// </summary>
    public List<GameObject> GetArmysforFaction(FWUIFactionColor faction)
    {
        List<GameObject> list = null;
        if (armyTable != null && armyTable.Count > 0)
        {
            list = new List<GameObject>();
            foreach (KeyValuePair<int, GameObject> element in armyTable)
            {
                GameObject armyObj = element.Value;
                ArmyController armyController = armyObj.GetComponent<ArmyController>();
                if (faction == armyController.armyInfo.faction)
                {
                    list.Add(armyObj);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// The same sum as GetFactionSoldierCount, taken across all factions.
    /// </summary>
    public int GetSoldierTotalCount()
    {
        if (armyTable != null && armyTable.Count > 0)
        {
            int count = 0;
            foreach (KeyValuePair<int, GameObject> element in armyTable)
            {
                GameObject armyObj = element.Value;
                ArmyController armyController = armyObj.GetComponent<ArmyController>();
                count += (armyController.armyInfo.currentSoldierCount);
            }
            return count;
        }
        return 0;
    }
    #endregion

    #region 进入塔
    /// <summary>
    /// Rows go to the war manager only for armies still registered here; otherwise the call does
    /// nothing.
    /// </summary>
    public void EnterRow(FWUIArmy armyInfo, GameObject row)
    {
        if (armyTable != null && armyTable.Count > 0 && armyTable.ContainsKey(armyInfo.id))
        {
            _warManager.EnterRow(armyInfo, row);
        }
    }
    #endregion


    #region Class Accessors
    public WarManager warManager
    {
        get
        {
            return _warManager;
        }
        set
        {
            _warManager = value;
        }
    }
    #endregion
}
