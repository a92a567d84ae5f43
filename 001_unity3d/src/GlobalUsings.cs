// The client's FWUI* enums are the protocol enums under the names the game code uses.
global using FWUIFactionColor = FWProtoPackage.FactionColor;
global using FWUITowerType = FWProtoPackage.TowerType;
global using FWUITowerLevel = FWProtoPackage.TowerLevel;
global using FWUIArmyState = FWProtoPackage.ArmyState;
global using FWUISoldierLevel = FWProtoPackage.SoldierLevel;
global using FWUIGameMode = Login.GameMode;
global using FWUIGameTeamMode = Login.TeamMode;
