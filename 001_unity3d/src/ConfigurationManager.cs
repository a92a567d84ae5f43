/*
 * Keeps one shared manager that loads, caches, saves and deletes configuration objects, each kept
 * through SerializeHandler as a .dat file named after its configuration type inside the
 * Configuration folder. Reads go through GetConfigurationInfo, which serves from an in-memory
 * dictionary and falls back to deserializing the file. Saves update that dictionary before
 * writing, and deletes drop the entry before removing files. GetConfigsNeedUpdate compares an
 * incoming version table with the stored ConfigsVersion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 服务器配置管理器
/// </summary>
public class ConfigurationManager
{
	#region Lazy Singleton Instance

	/// <summary>
	/// Every file path is built from this folder plus the enum member name and .dat, e.g.
	/// ItemConfig becomes Configuration/ItemConfig.dat.
	/// </summary>
	const string ConfigurationFolderName = "Configuration";
	private static ConfigurationManager instance;
	/// <summary>
	/// One entry per configuration type. Values are cast back with as, so a null entry or one of a
	/// different class both read as null.
	/// </summary>
	private Dictionary<FWConfigurationType, ConfigurationBase> cachedConfigs = new Dictionary<FWConfigurationType, ConfigurationBase>();

	private ConfigurationManager() { }

	private static readonly object lockObj = new object();
	public static ConfigurationManager Instance
	{
		get
		{
			if (instance == null)
			{
				lock (lockObj)
				{
					instance = new ConfigurationManager();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Each typed property reads through the cache. When nothing was loaded, it returns a new
	/// default object that is not cached, so edits to it are lost unless passed to
	/// SaveConfiguration.
	/// </summary>
	public AvatarConfig AvatarConfig
	{
		get { return this.GetConfigurationInfo<AvatarConfig>(FWConfigurationType.AvatarConfig) ?? new AvatarConfig(); }
	}

	public BuildConfig BuildConfig
	{
		get { return this.GetConfigurationInfo<BuildConfig>(FWConfigurationType.BuildingConfig) ?? new BuildConfig(); }
	}

	public FWConfigsVersion ConfigsVersion
	{
		get { return this.GetConfigurationInfo<FWConfigsVersion>(FWConfigurationType.ConfigsVersion) ?? new FWConfigsVersion(); }
	}

	public FWHttpErrorConfig HttpErrorConfig
	{
		get { return this.GetConfigurationInfo<FWHttpErrorConfig>(FWConfigurationType.HttpErrorConfig) ?? new FWHttpErrorConfig(); }
	}

	public ItemConfig ItemConfig
	{
		get { return this.GetConfigurationInfo<ItemConfig>(FWConfigurationType.ItemConfig) ?? new ItemConfig(); }
	}

	public PVEDropConfig PVEDropConfig
	{
		get { return this.GetConfigurationInfo<PVEDropConfig>(FWConfigurationType.PVEDropConfig) ?? new PVEDropConfig(); }
	}

	public QQInviteRwardConfig QQInviteRwardConfig
	{
		get { return this.GetConfigurationInfo<QQInviteRwardConfig>(FWConfigurationType.QQInviteRwardConfig) ?? new QQInviteRwardConfig(); }
	}

	public SendPowerRewardConfig SendPowerRewardConfig
	{
		get { return this.GetConfigurationInfo<SendPowerRewardConfig>(FWConfigurationType.SendPowerRewardConfig) ?? new SendPowerRewardConfig(); }
	}

	public TeamModeConfig TeamModeConfig
	{
		get { return this.GetConfigurationInfo<TeamModeConfig>(FWConfigurationType.TeamModeConfig) ?? new TeamModeConfig(); }
	}

	public RuneConfig RuneConfig
	{
		get { return this.GetConfigurationInfo<RuneConfig>(FWConfigurationType.RuneConfig) ?? new RuneConfig(); }
	}
	public AchievementConfig AchievementConfig
	{
		get { return this.GetConfigurationInfo<AchievementConfig>(FWConfigurationType.AchievementConfig) ?? new AchievementConfig(); }
	}

	public FWPetConfig PetConfig
	{
		get { return this.GetConfigurationInfo<FWPetConfig>(FWConfigurationType.PetConfig) ?? new FWPetConfig(); }
	}

	public FWLotteryConfig LotteryConfig
	{
		get { return this.GetConfigurationInfo<FWLotteryConfig>(FWConfigurationType.LotteryConfig) ?? new FWLotteryConfig(); }
	}

	#endregion

	#region Actions

	/// <summary>
	/// The cache is cleared first so later reads cannot return objects whose files are gone. The
	/// return value reflects only the folder deletion.
	/// </summary>
	public bool DeleteAllConfigurations()
	{
		this.cachedConfigs.Clear();
		return SerializeHandler.Instance.DeleteFolder(ConfigurationFolderName);
	}

	public bool DeleteConfigurationOfType(FWConfigurationType configurationType)
	{
		if (this.cachedConfigs.ContainsKey(configurationType))
		{
			this.cachedConfigs.Remove(configurationType);
		}

		return SerializeHandler.Instance.DeleteFile(configurationType + ".dat",
				ConfigurationFolderName);
	}

	/// <summary>
	/// Example: stored {Item:3, Pet:1} and incoming {Item:4, Pet:1, Rune:1} yield [Item, Rune].
	/// Keys present only in the stored table are not reported. A null argument or null incoming
	/// table yields an empty list, and a null stored table lists every incoming key.
	/// </summary>
	public List<String> GetConfigsNeedUpdate(FWConfigsVersion configsVersion)
	{
		List<string> updateList = new List<string>();
		if (configsVersion == null)
		{
			return updateList;
		}

		Dictionary<String, int> inCommingConfigsVersionDictionary = configsVersion.ConfigsVersionDictionary;
		Dictionary<String, int> currentConfigsVersionDictionary = this.ConfigsVersion.ConfigsVersionDictionary;
		if (null == inCommingConfigsVersionDictionary)return updateList;

		foreach (var item in inCommingConfigsVersionDictionary)
		{
			if (null == currentConfigsVersionDictionary) { updateList.Add(item.Key); }
			else
			{
				if (currentConfigsVersionDictionary.ContainsKey(item.Key))
				{
					if (currentConfigsVersionDictionary[item.Key] != item.Value)
						updateList.Add(item.Key);
				}
				else
				{
					updateList.Add(item.Key);
				}
			}
		}

		return updateList;
	}

	/// <summary>
	/// With useCache false, the file is read again and replaces the cached entry. A null
	/// deserialization result is cached too, so later cached reads return null without touching
	/// disk.
	/// </summary>
	public T GetConfigurationInfo<T>(FWConfigurationType configurationType, Boolean useCache = true) where T : ConfigurationBase
	{
		if (useCache && this.cachedConfigs.ContainsKey(configurationType)) { return this.cachedConfigs[configurationType] as T; }

		T configurationInfo = (T)SerializeHandler.Instance
				.Deserialize<T>(ConfigurationFolderName + "/" + configurationType + ".dat");
		if (cachedConfigs.ContainsKey(configurationType))
		{
			this.cachedConfigs[configurationType] = configurationInfo;
		}
		else { this.cachedConfigs.Add(configurationType, configurationInfo); }

		return configurationInfo;
	}

	public bool SaveConfiguration<T>(T configuration) where T : ConfigurationBase
	{
		if (configuration == null)
		{
			return false;
		}

		// Keyed by the object's own ConfigType rather than by T, so that value decides which cache
		// slot and file the object lands in.
		if (cachedConfigs.ContainsKey(configuration.ConfigType))
		{
			this.cachedConfigs[configuration.ConfigType] = configuration;
		}
		else { this.cachedConfigs.Add(configuration.ConfigType, configuration); }

		// The cache already holds the new object here, even if writing fails and false is
		// returned.
		return SerializeHandler.Instance.Serialize<T>(configuration, configuration.ConfigType + ".dat",
				ConfigurationFolderName);
	}

	public bool UpdateConfiguration<T>(T configuration) where T : ConfigurationBase
	{
		return this.SaveConfiguration<T>(configuration);
	}

	#endregion
}
