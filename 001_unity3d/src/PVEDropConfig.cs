using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ionic.Zlib;

[Serializable]
public class PVEDropConfig : ConfigurationBase
{
	/// <summary>
	/// Outer key is a level id and inner key is an item id; -2 is read as the coin entry by the
	/// first-win reward screen.
	/// </summary>
	private Dictionary<int, Dictionary<int, PVEDropItem>> dropDictionary;

	/// <summary>
	/// Initializes a new instance of the <see cref="PVEDropConfig"/> class.
	/// </summary>
	public PVEDropConfig ()
	{
		ConfigType = FWConfigurationType.PVEDropConfig;
	}

	
	/// <summary>
	/// Gets or sets the drop dictionary.
	/// </summary>
	/// <value>The drop dictionary.</value>
	public Dictionary<int, Dictionary<int, PVEDropItem>> DropDictionary {
		// Lazily creates an empty dictionary, so reads never return null, even after null is
		// assigned through the setter.
		get {
			if(this.dropDictionary == null) {
							this.dropDictionary = new Dictionary<int, Dictionary<int, PVEDropItem>>();
			}
			return this.dropDictionary;
		}
		set {
			this.dropDictionary = value;
		}
	}
}


#region Data Definition

/// <summary>
/// One dropped item and how many of it are awarded.
/// </summary>
[Serializable]
public class PVEDropItem
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PVEDropItem"/> class.
	/// </summary>
	public PVEDropItem ()
	{

	}

	/// <summary>
	/// Gets or sets the item identifier.
	/// </summary>
	/// <value>The item identifier.</value>
	public int ItemId {
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the count.
	/// </summary>
	/// <value>The count.</value>
	public int Count {
		get;
		set;
	}
}

#endregion
