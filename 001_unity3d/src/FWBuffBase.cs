/*
 * Default buff behaviour: Update and Unload do nothing, Apply yields no derived buffs, and a new
 * buff starts inactive.
 */
using System.Collections.Generic;

public class FWBuffBase {

	public FWBuffBase() {
		Actived = false;
	}

	public FWBuffCategory BuffCategory { get; set; }
    public FWEntityType TargetType { get; set; }
	public bool Actived { get; set; }
	public FWBuffManager BuffManager { get; set; }

    public virtual void Update() { }

    public virtual List<FWBuffBase> Apply() {
	    return new List<FWBuffBase>();
    }

    /// <summary>
    /// Returns the same instance, not a copy.
    /// </summary>
    public virtual FWBuffBase Clone() {
        return this;
    }

    public virtual void Unload() { }

}
