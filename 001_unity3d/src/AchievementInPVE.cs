using UnityEngine;

public class AchievementInPVE : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Throws if the object has no DescriptionLabel child.
    /// </summary>
    public void setDescription(string description)
    {
        transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text = description;
    }
}
