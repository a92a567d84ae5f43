/*
 * Declares the enums that protobuf-net contracts in three namespaces use on the wire. Each
 * member's ProtoEnum attribute fixes the name written to the schema and the integer that is
 * serialized, so a member's Value and its C# value must stay equal. Changing a number changes what
 * goes on the wire, while renaming a C# member alone leaves the wire number as it is. None of the
 * enums has a Flags attribute, so bit-style values are still ordinary named constants to the
 * language.
 */
namespace FWProtoPackage
{
  /// <summary>
  /// No member is 0, so default(ArmyEventType) and an unset field of this type hold 0, which
  /// matches no name here; Enum.IsDefined returns false for it.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ArmyEventType")]
  public enum ArmyEventType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Enter", Value=1)]
    Enter = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"AdjustRow", Value=2)]
    AdjustRow = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SyncArmyAll", Value=3)]
    SyncArmyAll = 3
  }

  /// <summary>
  /// Starts at 1 like ArmyEventType, so a zero-initialised ArmyState is likewise unnamed.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ArmyState")]
  public enum ArmyState
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Massing", Value=1)]
    Massing = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Moving", Value=2)]
    Moving = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Entering", Value=3)]
    Entering = 3
  }

  [global::ProtoBuf.ProtoContract(Name=@"ColliderType")]
  public enum ColliderType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"BoxCollider", Value=1)]
    BoxCollider = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SphereCollider", Value=2)]
    SphereCollider = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"CapsuleCollider", Value=3)]
    CapsuleCollider = 3
  }

  /// <summary>
  /// Colourless takes 0, so a freshly created field or default(FactionColor) already reads as
  /// Colourless rather than an unnamed value.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"FactionColor")]
  public enum FactionColor
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Colourless", Value=0)]
    Colourless = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Red", Value=1)]
    Red = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Blue", Value=2)]
    Blue = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Green", Value=3)]
    Green = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Yellow", Value=4)]
    Yellow = 4
  }

  /// <summary>
  /// Numbered 1 to 6 with no gaps and no zero member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"GameEventType")]
  public enum GameEventType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"GameOver", Value=1)]
    GameOver = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"UserDisconnected", Value=2)]
    UserDisconnected = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"UserSurrender", Value=3)]
    UserSurrender = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"RefreshUserModeScore", Value=4)]
    RefreshUserModeScore = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"UserExitGame", Value=5)]
    UserExitGame = 5,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ClientCleared", Value=6)]
    ClientCleared = 6
  }

  /// <summary>
  /// Three map kinds numbered 1 to 3; 0 is not a member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MapType")]
  public enum MapType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"PVE", Value=1)]
    PVE = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"PVP", Value=2)]
    PVP = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"NVE", Value=3)]
    NVE = 3
  }

  [global::ProtoBuf.ProtoContract(Name=@"PETEventType")]
  public enum PETEventType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"UpdateFury", Value=1)]
    UpdateFury = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"RequestReleaseSkill", Value=2)]
    RequestReleaseSkill = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ReleaseSkill", Value=3)]
    ReleaseSkill = 3
  }

  [global::ProtoBuf.ProtoContract(Name=@"RuneEventType")]
  public enum RuneEventType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"StartRefreshCountDown", Value=1)]
    StartRefreshCountDown = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ProductionRune", Value=2)]
    ProductionRune = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"GetRune", Value=3)]
    GetRune = 3
  }

  /// <summary>
  /// Each value equals its level number, so an integer level such as 3 casts straight to
  /// SoldierLevel_3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SoldierLevel")]
  public enum SoldierLevel
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"SoldierLevel_1", Value=1)]
    SoldierLevel_1 = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SoldierLevel_2", Value=2)]
    SoldierLevel_2 = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SoldierLevel_3", Value=3)]
    SoldierLevel_3 = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SoldierLevel_4", Value=4)]
    SoldierLevel_4 = 4
  }

  /// <summary>
  /// The first five events are numbered 1 to 5.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"TowerEventType")]
  public enum TowerEventType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Upgrade", Value=1)]
    Upgrade = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ChangeType", Value=2)]
    ChangeType = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Attack", Value=3)]
    Attack = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Dispatch", Value=4)]
    Dispatch = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"AddRow", Value=5)]
    AddRow = 5,
    
    /// <summary>
    /// 65536 is 2 to the 16th and needs 17 bits, so as a protobuf varint it takes three bytes,
    /// while values 1 to 5 take one byte each.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"SyncTowerAll", Value=65536)]
    SyncTowerAll = 65536
  }

  /// <summary>
  /// Same scheme as SoldierLevel: TowerLevel_4 has the value 4.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"TowerLevel")]
  public enum TowerLevel
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"TowerLevel_1", Value=1)]
    TowerLevel_1 = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TowerLevel_2", Value=2)]
    TowerLevel_2 = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TowerLevel_3", Value=3)]
    TowerLevel_3 = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TowerLevel_4", Value=4)]
    TowerLevel_4 = 4
  }

  /// <summary>
  /// Every value is a single bit (1, 2, 4, 8, 16, 64, 128, 256), so bitwise OR gives distinct
  /// results; for example Upgrading | Fighting is 4 + 16 = 20, which is no named member and is only
  /// meaningful as a combination.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"TowerState")]
  public enum TowerState
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Normal", Value=1)]
    Normal = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Upgradable", Value=2)]
    Upgradable = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Upgrading", Value=4)]
    Upgrading = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ChangTyping", Value=8)]
    ChangTyping = 8,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Fighting", Value=16)]
    Fighting = 16,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Firing", Value=64)]
    Firing = 64,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Occupying", Value=128)]
    Occupying = 128,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Attacking", Value=256)]
    Attacking = 256
  }

  /// <summary>
  /// ProducationTower is 0, so default(TowerType) and unset fields read as that member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"TowerType")]
  public enum TowerType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"ProducationTower", Value=0)]
    ProducationTower = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"AttackTower", Value=1)]
    AttackTower = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TechnologyTower", Value=2)]
    TechnologyTower = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Rune", Value=3)]
    Rune = 3
  }

}
namespace Login
{
  /// <summary>
  /// Random is 0 and so is the default; the other modes are single bits 1, 2 and 4, and 3 is not a
  /// member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"GameMode")]
  public enum GameMode
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Random", Value=0)]
    Random = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Normal", Value=1)]
    Normal = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Seize", Value=2)]
    Seize = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Score", Value=4)]
    Score = 4
  }

  /// <summary>
  /// The numbers do not follow the team sizes in the names: TM1V1 is 3, after TM2V2 at 2, so
  /// compare by member and not by ordering.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"TeamMode")]
  public enum TeamMode
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"TM1VN", Value=1)]
    TM1VN = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TM2V2", Value=2)]
    TM2V2 = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TM1V1", Value=3)]
    TM1V1 = 3
  }

}
namespace User {
  /// <summary>
  /// Platforms are numbered 1 to 4; a zero value names no platform.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"OSType")]
  public enum OSType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"OS_IOS", Value=1)]
    OS_IOS = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"OS_Android", Value=2)]
    OS_Android = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"OS_MAC", Value=3)]
    OS_MAC = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"OS_WIN", Value=4)]
    OS_WIN = 4
  }
  
  /// <summary>
  /// Values start at 103 rather than 0 or 1 and skip 107, so casting 107 gives an unnamed PropsType
  /// for which Enum.IsDefined returns false.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PropsType")]
  public enum PropsType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"Nerve", Value=103)]
    Nerve = 103,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Volition", Value=104)]
    Volition = 104,
    
    [global::ProtoBuf.ProtoEnum(Name=@"Sprint", Value=105)]
    Sprint = 105,
    
    [global::ProtoBuf.ProtoEnum(Name=@"NoFireToken", Value=106)]
    NoFireToken = 106,
    
    [global::ProtoBuf.ProtoEnum(Name=@"WinToken", Value=108)]
    WinToken = 108
  }

}
