/*
 * Serializable market records: a page number with its title, and a goods entry holding an id, a
 * payment type, and type, page, show, time, off, count, price and priority numbers.
 */
using System;

[Serializable]
public class MarketGoodsTitleData
{
    public int nPage { get; set; }
    public string title { get; set; }
}

[Serializable]
public class MarketGoods
{
    public int nGoodsId { get; set; }
    public UIPayment PayMent { get; set; }
    public int nGoods_Type { get; set; }
    public int nGoods_Page { get; set; }
    public int nGoods_Show { get; set; }
    public int nGoods_Time { get; set; }
    public int nGoods_off { get; set; }
    public int nGoods_Count { get; set; }
    public int nGoods_Price { get; set; }
    public int nGoods_priority { get; set; }
}
