/// <summary>
/// 玩家在游戏中的状态
/// </summary>
using System;
/// <summary>
/// Per-player match state; serializable so it can be stored or copied with the standard serializer.
/// </summary>
[Serializable]
public class UIUserPlayingState
{
    private int _groupId;                             ///   玩家所在角色组
    private FWUIFactionColor _faction;               ///   玩家战斗阵营
    private bool _isMainClient;                       ///   玩家的是不是主玩家 
    private int _modeScore;                           ///   玩法计分

    //默认构造函数
    public UIUserPlayingState()
    {
    }

    /// <summary>
    /// 玩家所在角色组
    /// </summary>
    public int groupId 
    {
        get { return _groupId; }
        set { _groupId = value; }
    }

    /// <summary>
    /// 玩家战斗阵营
    /// </summary>
    public FWUIFactionColor faction 
    {
        get { return _faction; }
        set { _faction = value; }
    }

    /// <summary>
    /// 玩法计分
    /// </summary>
    public int modeScore 
    {
        get { return _modeScore; }
        set { _modeScore = value; }
    }

    /// <summary>
    /// 玩家的是不是主玩家 
    /// </summary>
    public bool isMainClient 
    {
        get { return _isMainClient; }
        set { _isMainClient = value; }
    }
}
