/*
 * Holds serializable UI-side copies of server data: a prop item with lookups for its display name
 * and value multiplier, a pet's fury value, a pet skill result with its per-tower entries, and a
 * player's id, name and avatar id. The constructors that take a server message copy its fields one
 * by one, and the default ones leave values at their defaults.
 */
using System;
using System.Collections.Generic;
using FWProtoPackage;
/// <summary>
/// 道具结构
/// </summary>
[Serializable]
public class UIPropsItem
{
    private int _type;
    private int _count;

    ///默认构造函数
    public UIPropsItem()
    {
        // A new prop starts as type 103 with a count of zero, so both lookups below return their
        // fallbacks until the count is raised.
        _type = 103;
        _count = 0;
    }

    /// <summary>
    /// 带参构造函数
    /// </summary>
    /// <param name="item"></param>
    public UIPropsItem(User.PropsItem item)
    {
        // Takes the type and count straight from the server item, with no check that the type is a
        // known UIPropsType.
        _type = item.Props;
        _count = item.Count;
    }
    public string GetPropsName()
    {
        string propsName = string.Empty;
        // Only props the player holds at least one of get a name; a zero or negative count, or a
        // type outside the five listed, returns an empty string.
        if (_count >= 1)
        {
            switch ((UIPropsType)_type)
            {
                case UIPropsType.Nerve: propsName = "勇气药剂";
                    break;
                case UIPropsType.Volition: propsName = "意志药剂";
                    break;
                case UIPropsType.Sprint: propsName = "疾跑药剂";
                    break;
                case UIPropsType.NoFireToken: propsName = "免战令牌";
                    break;
                case UIPropsType.WinToken: propsName = "凯旋令牌";
                    break;
                default:
                    break;
            }
        }
        return propsName;
    }
    public float GetPropsValue()
    {
        // Returns a multiplier where 1.0 is neutral: with a count of at least 1, Nerve and
        // Volition give 1.05 and Sprint gives 1.10; any other type, or a count below 1, gives 1.0.
        float propsValue = 1.0f;
        if (_count >= 1)
        {
            switch ((UIPropsType)_type)
            {
                case UIPropsType.Nerve:
                    propsValue = 1.05f;
                    break;
                case UIPropsType.Volition:
                    propsValue = 1.05f;
                    break;
                case UIPropsType.Sprint:
                    propsValue = 1.10f;
                    break;
                default:
                    propsValue = 1.0f;
                    break;
            }
        }
        return propsValue;
    }

    public int type 
    {
        get { return _type; }
        set { _type = value; }
    }

    public int count 
    {
        get { return _count; }
        set { _count = value; }
    }
 }
/// <summary>
/// 宠物怒气值
/// </summary>
[Serializable]
public class FWUIPetFury 
{
    ///默认构造函数
    public FWUIPetFury() { }
    /// <summary>
    /// 带参构造函数
    /// </summary>
    /// <param name="fury"></param>
    public FWUIPetFury(PetEvent.Fury fury)
    {
        userId = fury.userId;
        furyValue = fury.value;
    }
    /// <summary>
    /// 玩家id
    /// </summary>
    public int userId { get; set; }
    /// <summary>
    /// 怒气值
    /// </summary>
    public int furyValue { get; set; }
}

//技能结果,用于UIPet结构中
[Serializable]
public class FWUIPetSkillResult
{
    /// <summary>
    /// ///得到攻击结果偏移量
    /// </summary>
    public struct SkillItem
    {
        public int targetTowerId;
        public int changeCount;
    }
    ///默认构造函数
    public FWUIPetSkillResult() { }
    /// <summary>
    /// 带参构造函数
    /// </summary>
    /// <param name="result"></param>
    public FWUIPetSkillResult(PetEvent.SkillResult result)
    {
        userId = result.skillOwnerUserId;
        skillId = result.skillId;
        // listSkillItem stays null when the event carries no items; otherwise each event item is
        // copied into a new SkillItem in the same order.
        if (result.listSkillItem != null && result.listSkillItem.Count > 0)
        {
            listSkillItem = new List<SkillItem>();
            foreach (PetEvent.SkillItem item in result.listSkillItem)
            {
                SkillItem skillItem = new SkillItem();
                skillItem.targetTowerId = item.targetTowerId;
                skillItem.changeCount = item.changeCount;
                listSkillItem.Add(skillItem);
            }
        }
    }
    /// <summary>
    /// 玩家id
    /// </summary>
    public int userId { get; set; }
    /// <summary>
    /// ///技能id
    /// </summary>
    public int skillId { get; set; }
    /// <summary>
    /// 得到攻击结果偏移量
    /// </summary>
    public List<SkillItem> listSkillItem { get; set; }
}
[Serializable]
public class FWUserDataBase
{
    /// <summary>
    /// 此类是为了玩家地升级动画,其中还有一些PauseLayer中用到的数据
    /// </summary>
    public FWUserDataBase()
    {
    }

    /// <summary>
    /// Sets only the three identity values; the default constructor leaves name null and both ids
    /// at zero.
    /// </summary>
    public FWUserDataBase(int nId, string strName, int nAvatarId)
    {
        id = nId;
        name = strName;
        avatarId = nAvatarId;
    }

    /// <summary>
    /// 玩家id
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 玩家头像id
    /// </summary>
    public int avatarId { get; set; }
}
