/*
 * Describes one mail for the UI: id, type, state, title, icon, send time, sender, recipient,
 * expiry, text, a reference number, parsed message text and a reward list. Two constructors set
 * defaults, and one of them also attaches a single reward.
 */
using System.Collections.Generic;

public class UIMail
{
    /// <summary>
    /// One reward entry, stored as a pair of reward and count numbers.
    /// </summary>
    public struct MailReceiveData
    {
        public int rewards;
        public int count;
    }

    private long _id;

    public long id
    {
        get { return _id; }
        set { _id = value; }
    }

    private UIMailType _type;

    public UIMailType type
    {
        get { return _type; }
        set { _type = value; }
    }

    private string _title;
    public string title
    {
        get { return _title; }
        set { _title = value; }
    }

    private string _iconId;
    public string iconId
    {
        get { return _iconId; }
        set { _iconId = value; }
    }

    private UIMailState _state;

    public UIMailState state
    {
        get { return _state; }
        set { _state = value; }
    }

    private int _time;

    public int time
    {
        get { return _time; }
        set { _time = value; }
    }

    private int _from;

    public int from
    {
        get { return _from; }
        set { _from = value; }
    }

    private int _to;

    public int to
    {
        get { return _to; }
        set { _to = value; }
    }

    private int _expire;

    public int expire
    {
        get { return _expire; }
        set { _expire = value; }
    }

    private string _text;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    private long _reference;

    public long reference
    {
        get { return _reference; }
        set { _reference = value; }
    }

    private string _parseText;

    /// <summary>
    /// Exposes the parsed-text field, which is kept separately from the raw text property.
    /// </summary>
    public string Message
    {
        get { return _parseText; }
        set { _parseText = value; }
    }

    private List<MailReceiveData> _listReward;

    public List<MailReceiveData> listReword
    {
        get { return _listReward; }
        set { _listReward = value; }
    }

    /// <summary>
    /// Defaults to Friend type and UnRead state; the reward list stays null here.
    /// </summary>
    public UIMail()
    {
        _id = 0;
        _type = UIMailType.Friend;
        _state = UIMailState.UnRead;
        _time = 0;
    }

    /// <summary>
    /// Sets id, time, expiry and reference to 0 and the state to UnRead.
    /// </summary>
    public UIMail(UIMailType newtype, int newfrom, int newto, MailReceiveData newgiftData)
    {
        id = 0;
        type = newtype;
        state = UIMailState.UnRead;
        time = 0;
        from = newfrom;
        to = newto;
        expire = 0;
        // The list is always null at this point in a new object, so it is created holding only the
        // given reward.
        if (listReword == null)
        {
            listReword = new List<MailReceiveData>();
            listReword.Add(newgiftData);
        }
        reference = 0;
    }

}
