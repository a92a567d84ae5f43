/*
 * Shows one reward button's state: its icon sprite, a highlight when the reward can be received,
 * and otherwise a complete label.
 */
using UnityEngine;

public class WarMachineItem : MonoBehaviour
{
    public GameObject _itemIcon;
    public GameObject _iconHL;
    public GameObject _completeLabel;

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    //iconName:  ID: 201;  ID: 202;  ID: 208
    public void UpdateView(bool canReceive, bool completeFlag, string iconName)
    {
        _itemIcon.GetComponent<UISprite>().spriteName = iconName;
        // canReceive wins: when it is true, the complete label is hidden whatever completeFlag
        // says.
        if (canReceive)
        {
            _iconHL.SetActive(canReceive);
            _completeLabel.SetActive(!canReceive);
        }
        else
        {
            _iconHL.SetActive(false);
            _completeLabel.SetActive(completeFlag);
        }
    }
}
