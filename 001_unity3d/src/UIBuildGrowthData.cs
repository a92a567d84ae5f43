/*
 * Growth view state: per widget, a level, a selected page and lock/use flags. Per building type,
 * the selected page, and per page the selected and highest stage, combat force and level by stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildItemGrowthData
{
    public int level;
    public int select_page;//对应当前类型建筑的当前页
    public bool locked;//widget元素的锁定标示
    public bool used;
}

public class BuildGrowthData
{
    public Dictionary<BuildType, TypeData> Buildgrowthdata = new Dictionary<BuildType, TypeData>();

     public class TypeData
    {
        public int selectpage;
        public Dictionary<int, PageData> data = new Dictionary<int, PageData>();
    }

     public class PageData
    {
        public int selectStage;
        public int highestStage;
        public int combatForce;
        public Dictionary<int, int> stageLevels = new Dictionary<int, int>();
    }
}
