/*
 * Game entity carrying a faction colour and a current pet state.
 */
using UnityEngine;


public class FWPet : FWBaseGameEntity
{
    public FWPet()
    {
       
    }
	
    public FWUIFactionColor Faction {get ; set;}
	public FWPetCurrentState petCurrentState{ get ; set;}

	
}
