using System;

/// <summary>
/// 捕猎机配置文件
/// </summary>
[Serializable]
public class FWLotteryConfig : ConfigurationBase {

	/// <summary>
	/// Holds only the Version and ConfigType inherited from ConfigurationBase.
	/// </summary>
	public FWLotteryConfig () {

	}

}
