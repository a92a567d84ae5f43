// Pet explore map awards, skill unlock costs and unlock conditions (rows of the pet config).

[System.Serializable]
public class FWPetMapBaseAwardItem
{
    public int GoodsId { get; set; }
    public int Count { get; set; }
}

[System.Serializable]
public class FWPetMapRandomAwardItem
{
    public int GoodsId { get; set; }
    public int Count { get; set; }
    public int Probability { get; set; }
}

[System.Serializable]
public class FWPetSkillUnlockCost
{
    public int GoodsId { get; set; }
    public int CountNeeded { get; set; }
}

[System.Serializable]
public class FWPetUnlockCondition
{
    public FWPetUnlockConditionType ConditionType { get; set; }
    public int CountNeeded { get; set; }
}
