/*
 * Keeps one pet GameObject per owner id. Adding states for an owner replaces the dictionary entry
 * with a new GameObject. Its FWPet takes only the first state in the list, so an empty list throws
 * at index 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetManager : MonoBehaviour
{
    public WarManager warManager;
    //此处USERID为宠物主人ID
    public Dictionary<int, GameObject> dicPet = new Dictionary<int, GameObject>();

    public void AddPetCurrentStates(int userId, List<FWPetCurrentState> listPetCurrentState)
    {
        if (dicPet != null) {
            if (dicPet.ContainsKey(userId)) {
                dicPet.Remove(userId);
            }
            if (!dicPet.ContainsKey(userId)) {
                GameObject obj = new GameObject("Pet" + listPetCurrentState[0].PetId);
                obj.AddComponent<FWPet>();
                FWPet pet = obj.GetComponent<FWPet>();
                pet.petCurrentState = listPetCurrentState[0];
                dicPet.Add(userId,obj);
            }
        }
    }

    /// <summary>
    /// Looks up by owner id only; unknown owners or an empty dictionary give null.
    /// </summary>
    public GameObject GetPet(int userId, int petId = 0)
    {

        if (dicPet != null && dicPet.Count > 0) {

            if (dicPet.ContainsKey(userId)) {
                return dicPet[userId];
            }
        }
        return null;
    }

}
