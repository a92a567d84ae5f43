/*
 * Loads equipment tuning numbers from a Lua script into static GlobalConfig fields, then refreshes
 * them once from the server. On Awake it runs config_equipment.lua in a new Lua state and copies
 * sixty named numbers out of the table the script returns. On Start it requests the equipment
 * config over HTTP. If the response has no Error key, FileIOHandler updates the script file and
 * the values are loaded again. Either way, the component then destroys its own game object, so
 * each instance does this work once.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UniLua;
using Ionic.Zip;


public class EquipmentConfig : MonoBehaviour {

	/// <summary>
	/// Static and replaced by every Load. GetFieldValue_Float reads from whichever state was loaded
	/// last, with the returned table still on its stack.
	/// </summary>
	private static ILuaState Lua;

	private void Awake() {
		this.Load();
	}

	private void Start() {
		this.UpdateConfig ();
	}

	private void UpdateConfig() {
		// The callback runs only after the server responds, so values from Awake stay in use until
		// then. Load's result is not checked here, and a failed reload leaves the earlier
		// GlobalConfig values in place.
		FWHttpController.Instance.SendRequest (FWHTTPRequestType.EquipmentConfig, (Dictionary<string, object> result) => {
			if(!result.ContainsKey("Error")){
				FileIOHandler.GetInstance().UpdateConfigFile("config_equipment.lua");
				Load();
			}
			// Runs on both success and error, ending the component after one update attempt.
			Destroy(this.gameObject);
		}, FWHTTPRequestMethod.Get, null, string.Empty, null, 30);
	}

	public bool Load(){
		string fileName = "config_equipment.lua";
		// A fresh state starts with an empty stack, so a script returning one table leaves it at
		// index 1, which GetFieldValue_Float addresses directly.
		Lua = LuaAPI.NewState();
		Lua.L_OpenLibs();
		ThreadStatus status = Lua.L_DoFile(fileName);
		// If the script fails to load or run, or its last returned value is not a table, an error
		// is logged and false is returned. This happens before any GlobalConfig field is written,
		// so no partial update occurs.
		if(status != ThreadStatus.LUA_OK) {
			Debug.LogError ("Load Lua File Error!");
			return false;
		}
		if(!Lua.IsTable(-1)) {
			Debug.LogError ("Load Lua File Error!");
			return false;
		}
		this.CacheToGlobalConfig ();
		return true;
	}

	/// <summary>
	/// Copies five blocks of twelve values, for the D, C, B, A and S prefixes. Each block covers
	/// weapon attack, armor defense, shoes speed and accessories surge cycle at levels 1 to 3, and
	/// each Lua key matches its GlobalConfig field name.
	/// </summary>
	private void CacheToGlobalConfig(){
		GlobalConfig.D_WEAPON_S_1_ATTACK = GetFieldValue_Float ("D_WEAPON_S_1_ATTACK");
		GlobalConfig.D_WEAPON_S_2_ATTACK = GetFieldValue_Float ("D_WEAPON_S_2_ATTACK");
		GlobalConfig.D_WEAPON_S_3_ATTACK = GetFieldValue_Float ("D_WEAPON_S_3_ATTACK");
		GlobalConfig.D_ARMOR_S_1_DEFENSE = GetFieldValue_Float ("D_ARMOR_S_1_DEFENSE");
		GlobalConfig.D_ARMOR_S_2_DEFENSE = GetFieldValue_Float ("D_ARMOR_S_2_DEFENSE");
		GlobalConfig.D_ARMOR_S_3_DEFENSE = GetFieldValue_Float ("D_ARMOR_S_3_DEFENSE");
		GlobalConfig.D_SHOES_S_1_SPEED = GetFieldValue_Float ("D_SHOES_S_1_SPEED");
		GlobalConfig.D_SHOES_S_2_SPEED = GetFieldValue_Float ("D_SHOES_S_2_SPEED");
		GlobalConfig.D_SHOES_S_3_SPEED = GetFieldValue_Float ("D_SHOES_S_3_SPEED");
		GlobalConfig.D_ACCESSORIES_S_1_SURGE_CYCLE = GetFieldValue_Float ("D_ACCESSORIES_S_1_SURGE_CYCLE");
		GlobalConfig.D_ACCESSORIES_S_2_SURGE_CYCLE = GetFieldValue_Float ("D_ACCESSORIES_S_2_SURGE_CYCLE");
		GlobalConfig.D_ACCESSORIES_S_3_SURGE_CYCLE = GetFieldValue_Float ("D_ACCESSORIES_S_3_SURGE_CYCLE");

		GlobalConfig.C_WEAPON_S_1_ATTACK = GetFieldValue_Float ("C_WEAPON_S_1_ATTACK");
		GlobalConfig.C_WEAPON_S_2_ATTACK = GetFieldValue_Float ("C_WEAPON_S_2_ATTACK");
		GlobalConfig.C_WEAPON_S_3_ATTACK = GetFieldValue_Float ("C_WEAPON_S_3_ATTACK");
		GlobalConfig.C_ARMOR_S_1_DEFENSE = GetFieldValue_Float ("C_ARMOR_S_1_DEFENSE");
		GlobalConfig.C_ARMOR_S_2_DEFENSE = GetFieldValue_Float ("C_ARMOR_S_2_DEFENSE");
		GlobalConfig.C_ARMOR_S_3_DEFENSE = GetFieldValue_Float ("C_ARMOR_S_3_DEFENSE");
		GlobalConfig.C_SHOES_S_1_SPEED = GetFieldValue_Float ("C_SHOES_S_1_SPEED");
		GlobalConfig.C_SHOES_S_2_SPEED = GetFieldValue_Float ("C_SHOES_S_2_SPEED");
		GlobalConfig.C_SHOES_S_3_SPEED = GetFieldValue_Float ("C_SHOES_S_3_SPEED");
		GlobalConfig.C_ACCESSORIES_S_1_SURGE_CYCLE = GetFieldValue_Float ("C_ACCESSORIES_S_1_SURGE_CYCLE");
		GlobalConfig.C_ACCESSORIES_S_2_SURGE_CYCLE = GetFieldValue_Float ("C_ACCESSORIES_S_2_SURGE_CYCLE");
		GlobalConfig.C_ACCESSORIES_S_3_SURGE_CYCLE = GetFieldValue_Float ("C_ACCESSORIES_S_3_SURGE_CYCLE");

		GlobalConfig.B_WEAPON_S_1_ATTACK = GetFieldValue_Float ("B_WEAPON_S_1_ATTACK");
		GlobalConfig.B_WEAPON_S_2_ATTACK = GetFieldValue_Float ("B_WEAPON_S_2_ATTACK");
		GlobalConfig.B_WEAPON_S_3_ATTACK = GetFieldValue_Float ("B_WEAPON_S_3_ATTACK");
		GlobalConfig.B_ARMOR_S_1_DEFENSE = GetFieldValue_Float ("B_ARMOR_S_1_DEFENSE");
		GlobalConfig.B_ARMOR_S_2_DEFENSE = GetFieldValue_Float ("B_ARMOR_S_2_DEFENSE");
		GlobalConfig.B_ARMOR_S_3_DEFENSE = GetFieldValue_Float ("B_ARMOR_S_3_DEFENSE");
		GlobalConfig.B_SHOES_S_1_SPEED = GetFieldValue_Float ("B_SHOES_S_1_SPEED");
		GlobalConfig.B_SHOES_S_2_SPEED = GetFieldValue_Float ("B_SHOES_S_2_SPEED");
		GlobalConfig.B_SHOES_S_3_SPEED = GetFieldValue_Float ("B_SHOES_S_3_SPEED");
		GlobalConfig.B_ACCESSORIES_S_1_SURGE_CYCLE = GetFieldValue_Float ("B_ACCESSORIES_S_1_SURGE_CYCLE");
		GlobalConfig.B_ACCESSORIES_S_2_SURGE_CYCLE = GetFieldValue_Float ("B_ACCESSORIES_S_2_SURGE_CYCLE");
		GlobalConfig.B_ACCESSORIES_S_3_SURGE_CYCLE = GetFieldValue_Float ("B_ACCESSORIES_S_3_SURGE_CYCLE");

		GlobalConfig.A_WEAPON_S_1_ATTACK = GetFieldValue_Float ("A_WEAPON_S_1_ATTACK");
		GlobalConfig.A_WEAPON_S_2_ATTACK = GetFieldValue_Float ("A_WEAPON_S_2_ATTACK");
		GlobalConfig.A_WEAPON_S_3_ATTACK = GetFieldValue_Float ("A_WEAPON_S_3_ATTACK");
		GlobalConfig.A_ARMOR_S_1_DEFENSE = GetFieldValue_Float ("A_ARMOR_S_1_DEFENSE");
		GlobalConfig.A_ARMOR_S_2_DEFENSE = GetFieldValue_Float ("A_ARMOR_S_2_DEFENSE");
		GlobalConfig.A_ARMOR_S_3_DEFENSE = GetFieldValue_Float ("A_ARMOR_S_3_DEFENSE");
		GlobalConfig.A_SHOES_S_1_SPEED = GetFieldValue_Float ("A_SHOES_S_1_SPEED");
		GlobalConfig.A_SHOES_S_2_SPEED = GetFieldValue_Float ("A_SHOES_S_2_SPEED");
		GlobalConfig.A_SHOES_S_3_SPEED = GetFieldValue_Float ("A_SHOES_S_3_SPEED");
		GlobalConfig.A_ACCESSORIES_S_1_SURGE_CYCLE = GetFieldValue_Float ("A_ACCESSORIES_S_1_SURGE_CYCLE");
		GlobalConfig.A_ACCESSORIES_S_2_SURGE_CYCLE = GetFieldValue_Float ("A_ACCESSORIES_S_2_SURGE_CYCLE");
		GlobalConfig.A_ACCESSORIES_S_3_SURGE_CYCLE = GetFieldValue_Float ("A_ACCESSORIES_S_3_SURGE_CYCLE");

		GlobalConfig.S_WEAPON_S_1_ATTACK = GetFieldValue_Float ("S_WEAPON_S_1_ATTACK");
		GlobalConfig.S_WEAPON_S_2_ATTACK = GetFieldValue_Float ("S_WEAPON_S_2_ATTACK");
		GlobalConfig.S_WEAPON_S_3_ATTACK = GetFieldValue_Float ("S_WEAPON_S_3_ATTACK");
		GlobalConfig.S_ARMOR_S_1_DEFENSE = GetFieldValue_Float ("S_ARMOR_S_1_DEFENSE");
		GlobalConfig.S_ARMOR_S_2_DEFENSE = GetFieldValue_Float ("S_ARMOR_S_2_DEFENSE");
		GlobalConfig.S_ARMOR_S_3_DEFENSE = GetFieldValue_Float ("S_ARMOR_S_3_DEFENSE");
		GlobalConfig.S_SHOES_S_1_SPEED = GetFieldValue_Float ("S_SHOES_S_1_SPEED");
		GlobalConfig.S_SHOES_S_2_SPEED = GetFieldValue_Float ("S_SHOES_S_2_SPEED");
		GlobalConfig.S_SHOES_S_3_SPEED = GetFieldValue_Float ("S_SHOES_S_3_SPEED");
		GlobalConfig.S_ACCESSORIES_S_1_SURGE_CYCLE = GetFieldValue_Float ("S_ACCESSORIES_S_1_SURGE_CYCLE");
		GlobalConfig.S_ACCESSORIES_S_2_SURGE_CYCLE = GetFieldValue_Float ("S_ACCESSORIES_S_2_SURGE_CYCLE");
		GlobalConfig.S_ACCESSORIES_S_3_SURGE_CYCLE = GetFieldValue_Float ("S_ACCESSORIES_S_3_SURGE_CYCLE");
	}

	/// <summary>
	/// GetField pushes table[fieldName] and Pop removes it after reading, so the table stays at
	/// index 1 and the stack does not grow over sixty reads. The Lua number is narrowed to float.
	/// </summary>
	private float GetFieldValue_Float(string fieldName){
		Lua.GetField (1, fieldName);
		float value = (float)Lua.ToNumber (-1);
		Lua.Pop (1);
		return value;
	}
}
