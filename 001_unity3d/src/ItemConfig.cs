/*
 * Item configuration: ItemConfig tags itself as the item config type and keeps a map from an int
 * key to ItemInfo records. Each record describes an item's name, icon, bag, quality, use flags,
 * prices, payment and drops.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ItemConfig : ConfigurationBase
{
    /// <summary>
    /// Starts empty and non-null; the setter replaces the whole map.
    /// </summary>
    private Dictionary<int, ItemInfo> _DicItemConfig = new Dictionary<int, ItemInfo>();
    public ItemConfig()
    {
        ConfigType = FWConfigurationType.ItemConfig;
    }
    public Dictionary<int, ItemInfo> DicItemConfig
    {
        get
        {
            return _DicItemConfig;
        }
        set
        {
            _DicItemConfig = value;
        }
    }
}
[Serializable]
public class ItemInfo
{
    public int nItemId { get; set; }
    public string strItemName { get; set; }
    public string strSpriteIcon { get; set; }
    public int nBagType { get; set; }
    public int nItemQuality { get; set; }
    public bool bCanUse { get; set; }
    public bool bAutoUse { get; set; }
    public int SellPrice { get; set; }
    public int nMarketPrice { get; set; }
    public UIPayment PayMent { get; set; }
    public string strItemDesc { get; set; }
    /// <summary>
    /// Marked obsolete in favour of the drop string below, so the compiler warns on any use.
    /// </summary>
    [Obsolete("use drop instead")]
    public List<string> DropList { get; set; }
    public string drop { get; set; }

    public string strFunDescription
    {
        get;
        set;
    }
}
