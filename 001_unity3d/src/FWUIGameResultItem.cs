/*
 * Wraps one player's entry of a game result message for the UI. The message constructor copies
 * scores, ranks and fragments into private fields, and turns each server LoseStuff into a
 * UILoseStuff carrying id, winOrLose and num. Each value is then read or replaced through a plain
 * get/set property that does no checking. The default constructor only prepares an empty stuff
 * list and leaves every number at zero.
 */
using System.Collections.Generic;
using FWProtoPackage;
using ServerIPC;
/// <summary>
/// 游戏结果中角色玩家的数据
/// </summary>

public class FWUIGameResultItem
{

    private int _id;    /// id
    private int _currentRank;  /// 当前阵营排名
    private int _oldScore;     /// 排名变化前的积分
    private int _changedScore; ///改变的积分
    private int _oldRank;      /// 变化前的排名
    private int _changedRanking;/// 排名变化
    private int _oldFragment; ///变化前玩家的碎片
    private int _changedFragment;  ///碎片变化值
    /// <summary>
    /// Starts as an empty list in the default constructor, but stays null after the message
    /// constructor when the message has no stuff, so readers must handle null.
    /// </summary>
    private List<UILoseStuff> _listLoseStuff;   /// 获取的资源

    public FWUIGameResultItem() 
    {
        _listLoseStuff = new List<UILoseStuff>();
    }
    /// <summary>
    /// 构造传入一个GameResultUserItem
    /// </summary>
    /// <param name="resultItem"></param>
    public FWUIGameResultItem(FWProtoPackage.GameResultUserItem resultItem)
    {
        _id = resultItem.userId ;
        _currentRank = resultItem.currentRanking ;
        _oldScore = resultItem.score;
        _oldRank = resultItem.rank ;
        _oldFragment = resultItem.preFragment;
        // Changes are copied as sent; nothing here derives them from the old and current values.
        _changedScore = resultItem.changedScore ;
        _changedRanking = resultItem.changedRanking ;
        // Filled from the message's curFragment field, while oldFragment comes from preFragment.
        _changedFragment = resultItem.curFragment;
        // A null or empty Stuff collection skips the copy; a new list is built only when there is
        // at least one item, and items are converted in message order.
        if (resultItem.Stuff != null && resultItem.Stuff.Count > 0)
        {
            _listLoseStuff = new List<UILoseStuff>();
            foreach (ServerIPC.LoseStuff loseStuff in resultItem.Stuff)
            {
                UILoseStuff uiLoseStuff = new UILoseStuff();
                uiLoseStuff.id = loseStuff.Id;
                uiLoseStuff.winOrLose = loseStuff.WinOrLose;
                uiLoseStuff.num = loseStuff.Number;
                _listLoseStuff.Add(uiLoseStuff);
            }
        }       
    }

    /// <summary>
    /// id
    /// </summary>
    public int id
    {
        get { return _id; }
        set { _id = value; }
    }
    /// <summary>
    /// 当前排名
    /// </summary>
    public int currentRank
    {
        get { return _currentRank; }
        set { _currentRank = value; }
    }
    /// <summary>
    /// 改变积分前的积分
    /// </summary>
    public int oldScore
    {
        get { return _oldScore; }
        set { _oldScore = value; }
    }
    /// <summary>
    /// 改变前的排名
    /// </summary>
    public int oldRank
    {
        get { return _oldRank; }
        set { _oldRank = value; }
    }
    /// <summary>
    /// 变化前是玩家多少碎片
    /// </summary>
    public int oldFragment
    {
        get { return _oldFragment; }
        set { _oldFragment = value; }
    }
    /// <summary>
    /// 改变的积分值
    /// </summary>
    public int changedScore
    {
        get { return _changedScore; }
        set { _changedScore = value; }
    }
    /// <summary>
    /// 改变的排名
    /// </summary>
    public int changedRanking
    {
        get { return _changedRanking; }
        set { _changedRanking = value; }
    }
    /// <summary>
    /// 玩家改变的碎片值
    /// </summary>
    public int changedFragment
    {
        get { return _changedFragment; }
        set { _changedFragment = value; }
    }

    /// <summary>
    /// 损失的资源
    /// </summary>
    public List<UILoseStuff> listLoseStuff
    {
        get { return _listLoseStuff; }
        set { _listLoseStuff = value; }
    }
}
