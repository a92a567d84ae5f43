/*
 * Abstract base for serializable configurations, carrying a version string and a configuration
 * type.
 */
using System;


[Serializable]
public abstract class ConfigurationBase
{
	protected ConfigurationBase() { }

	#region Properties

	public string Version { get; set; }
	/// <summary>
	/// 配置文件类型
	/// </summary>
	public FWConfigurationType ConfigType { get; set; }

	#endregion
}
