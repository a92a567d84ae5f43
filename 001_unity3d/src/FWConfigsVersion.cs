/*
 * Records client download URL, client version, force-update flag and a version number per
 * configuration name; its constructor tags it as ConfigsVersion.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// FirewoodConfigsResource加载资源记录
/// </summary>
[Serializable]
public class FWConfigsVersion : ConfigurationBase
{
	public FWConfigsVersion()
	{
		this.ConfigType = FWConfigurationType.ConfigsVersion;
	}

	public string ClientGetUrl { get; set; }
	public string ClientVersion { get; set; }
	public Dictionary<String, int> ConfigsVersionDictionary { get; set; }
	public bool ForceUpdate { get; set; }
}
