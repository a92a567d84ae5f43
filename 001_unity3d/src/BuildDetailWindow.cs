/*
 * Popup that shows a building's name, description, feature, tips, function text and icon from a
 * BuildLevelAttribute. Start routes the close button through HandleEvent, which destroys the
 * window, and adds the scale tween.
 */
using UnityEngine;

public class BuildDetailWindow : MonoBehaviour {

	public GameObject CloseButton;
	public UILabel nameLabel;
	public GameObject IconSprite;
	public UILabel descriptionLabel;
	public UILabel featureLabel;
	public UILabel tipsLabel;
	public UILabel funDesLabel;

        public class BuildDetail
		{
			public BuildType buildtype;
			public int stageId = 0;
			public int page = 0;
			public string name = string.Empty;
			public string des = string.Empty;
			public string feature = string.Empty;
			public string tip = string.Empty;
			public string fundescription = string.Empty;
		}
		void Start () {
				OnButtonRegister();
				PackageAndBuildData.AddTweenScale(this.gameObject,null);
		}

        
        void OnButtonRegister()
		{
				UIEventListener.Get(CloseButton).onClick = HandleEvent;
		}
        
        /// <summary>
        /// Dispatches on the clicked object's name, so the close button object must be named
        /// "CloseButton" or clicks do nothing.
        /// </summary>
        void HandleEvent(GameObject Button)
		{
			switch(Button.name)
			{
				case "CloseButton":
					Destroy(this.gameObject);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// A null detail leaves every label as it was. The icon name follows the scheme used by
		/// BuildItem, e.g. page 1 stage 2 gives "building_&lt;type&gt;_blue_page1_stage2".
		/// </summary>
		public void ShowContent(BuildLevelAttribute detail)
    	{
				if(detail==null){
					return ;
				}else{
					nameLabel.text = detail.BuildName;
					descriptionLabel.text = detail.BuildDescription;
					featureLabel.text = detail.FeatureTitle +"\n" + detail.Feature;
					tipsLabel.text = detail.Tips;
					funDesLabel.text = detail.FunDescription;
					IconSprite.GetComponent<UISprite>().spriteName = "building_" + detail.BuildIndex.BuildType+ "_blue_page"+ detail.BuildIndex.Page+"_stage"+detail.BuildIndex.StageId;
				}
    	}

	void Update () {
	
	}
}
