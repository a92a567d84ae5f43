/*
 * Holds an army's move-speed parts as integers: basic and rune start at 0, the three percent parts
 * at 1.
 */
using UnityEngine;

/// <summary>
/// Army速度数据
/// </summary>
public class ArmySpeedData {
	public ArmySpeedData()
	{
		MoveSpeed_basic = 0;
		MoveSpeed_props = 1;
		MoveSpeed_building = 1;
		MoveSpeed_technology = 1;
		MoveSpeed_rune = 0;
	}
	public int MoveSpeed_basic {get; set;}
	public int MoveSpeed_props {get; set;}
	public int MoveSpeed_building {get; set;}
	public int MoveSpeed_technology {get; set;}
	public int MoveSpeed_rune {get; set;}
}
