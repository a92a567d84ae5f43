/*
 * UI model of a purchasable good with type, payment, price, owned count, name, description and
 * icon, plus a confirmation prompt built from them.
 */
using System;

public class UIMarketGoods
{
    public int _priority { get; set; }
    private UIPropsType _type;

    public UIPropsType type
    {
        get { return _type; }
        set { _type = value; }
    }

    private UIPayment _payMent;

    public UIPayment payMent
    {
        get { return _payMent; }
        set { _payMent = value; }
    }

    private float _price;

    public float price
    {
        get { return _price; }
        set { _price = value; }
    }

    private int _haveCount;

    public int haveCount
    {
        get { return _haveCount; }
        set { _haveCount = value; }
    }

    private string _name;

    public string name
    {
        get { return _name; }
        set { _name = value; }
    }

    /// <summary>
    /// 获取购买提示字符串
    /// </summary>
    public string GetBuyString()
    {
        // Fills the price, currency word and name into the prompt; for example, price 1 with Coin
        // and name X inserts "1", the coin word and X.
        return String.Format("确认花费{0}{1}购买1个{2}吗？", _price.ToString(), GetPaymentString(), _name);
    }

    //获取支付类型字符串
    private string GetPaymentString()
    {
        // Payment values other than Coin and Diamond yield an empty currency word.
        string moneyStr = String.Empty;
        if (_payMent == UIPayment.Coin)
        {
            moneyStr = "金币";
        }
        if (_payMent == UIPayment.Diamond)
        {
            moneyStr = "钻石";
        }
        return moneyStr;
    }

    private string _describe;

    public string describe
    {
        get { return _describe; }
        set { _describe = value; }
    }

    public UIMarketGoods()
    {
        // New goods default to Coin payment, price 1 and count 0.
        _payMent = UIPayment.Coin;
        _price = 1;
        _haveCount = 0;
        _name = String.Empty;
        _describe = String.Empty;
    }

    public string strSpriteIcon;
}
