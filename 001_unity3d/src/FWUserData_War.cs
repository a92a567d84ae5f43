using System;
using System.Collections.Generic;

/// <summary>
/// A player of a match as the game server describes them when the match starts: faction, team,
/// potions, buildings and pets.
/// </summary>
[Serializable]
public class FWUserData_War_Static : FWUserDataBase
{
    // The empty player a corner's icon holds until ShowPlayerInfo fills it (id 0).
    public FWUserData_War_Static()
    {
    }

    public FWUserData_War_Static(User.UserInformation info)
        : base(info.userID, info.name, info.avatarId)
    {
        if (info.userState != null)
        {
            faction = info.userState.faction;
            groupId = info.userState.groupId;
        }
        listBuff = new List<UIPropsItem>();
        foreach (User.PropsItem item in info.Buffs)
        {
            listBuff.Add(new UIPropsItem(item));
        }
        listBuilding = new List<FWBuildIndex>();
        foreach (User.UserBuilding building in info.buildings)
        {
            listBuilding.Add(new FWBuildIndex
            {
                BuildType = (BuildType)building.buildingType,
                StageId = building.id,
                Page = building.page,
                Level = building.level
            });
            combatPower += building.combatPower;
        }
        listPetState = new List<FWPetCurrentState>();
        foreach (User.UserPet pet in info.pets)
        {
            FWPetCurrentState state = new FWPetCurrentState
            {
                PetId = pet.petId,
                PropertyFire = pet.propertyFire,
                PropertyWater = pet.propertyWater,
                PropertyWind = pet.propertyWind,
                ActivedExploreSkillId = pet.activedExploreSkillId
            };
            if (pet.activeSkills.Count > 0)
            {
                state.ActivedCombatSkillId = pet.activeSkills[0].id;
            }
            foreach (User.UserPet.PassiveSkill skill in pet.passiveSkills)
            {
                FWPetPassiveSkillLevel level;
                if (Enum.TryParse(skill.level, true, out level))
                {
                    state.ActivedPassiveSkillIdDic[level] = skill.id;
                }
            }
            listPetState.Add(state);
            combatPower += pet.combatPower;
        }
    }

    public FWUIFactionColor faction { get; private set; }
    public int groupId { get; private set; }
    public List<UIPropsItem> listBuff { get; private set; }
    public List<FWBuildIndex> listBuilding { get; private set; }
    public List<FWPetCurrentState> listPetState { get; private set; }

    private int combatPower;

    /// <summary>
    /// The combat power of the player's buildings and pets.
    /// </summary>
    public int CalcTotalCombatPower()
    {
        return combatPower;
    }
}

/// <summary>
/// A player's state that changes during a match: mode score, pet fury and the runes held.
/// </summary>
public class FWUserData_War_Dynamic
{
    public FWUserData_War_Dynamic(User.UserInformation info)
    {
        id = info.userID;
        name = info.name;
        if (info.userState != null)
        {
            isMainClient = info.userState.isMainClient;
            modeScore = info.userState.modeScore;
        }
        ListRune = new List<RuneType>();
    }

    public int id { get; private set; }
    public string name { get; private set; }
    public bool isMainClient { get; private set; }
    public int modeScore { get; set; }
    public int fury { get; set; }
    public List<RuneType> ListRune { get; private set; }
}
