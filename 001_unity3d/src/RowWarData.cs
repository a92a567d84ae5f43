using UnityEngine;
using System;

/// <summary>
/// 战场加成数据
/// </summary>
[Serializable]
public class RowWarData
{
    public RowWarData()
    {
        // Additive terms default to 0 and multiplier terms to 1, so a bonus left unset neither
        // adds to nor scales the attack.
        Attack_basic = 0f;
        // With all fields at their defaults, every multiplier is 1 and every additive term 0, e.g.
        // a basic attack of 10 stays 10 if the terms combine that way.
        Attack_props = 1f;
        Attack_soldierType = 1f;
        Attack_technology_war = 0f;
        Attack_technology_Building = 1f;
        Attack_rune = 0f;
        Attack_pet = 1f;
    }
    /// <summary>
    /// 基础
    /// </summary>
    public float Attack_basic { get; set; }
    /// <summary>
    /// 道具
    /// </summary>
    public float Attack_props { get; set; }
    /// <summary>
    /// 特技
    /// </summary>
    public float Attack_soldierType { get; set; }
    /// <summary>
    /// 战争科技
    /// </summary>
    public float Attack_technology_war { get; set; }
    /// <summary>
    /// 建筑科技
    /// </summary>
    public float Attack_technology_Building { get; set; }
    /// <summary>
    /// 符能
    /// </summary>
    public float Attack_rune { get; set; }
    /// <summary>
    /// 宠物状态加成
    /// </summary>
    public float Attack_pet { get; set; }
}
