/*
 * Represents one selectable building slot on the build page. InitItem must be called with the page
 * object, the building's attribute and the player's growth data. It sets the icon, then marks the
 * slot locked when no positive level is recorded and in use when it is the selected stage of the
 * selected page for its type. Toggling or clicking records the slot as
 * PanelBuild.CurrentToggleBuildItem on the page. For an unlocked, unused slot, the replace button
 * broadcasts a change request and shows a loader, which the response event clears. Start reads
 * buildAttribute for the tooltip, so it must be set by then.
 */
using UnityEngine;

public class BuildItem: MonoBehaviour
{
    public BuildType _BuildType;
    public int buildPage;
    public int buildStage;
    [SerializeField]
    public BuildLevelAttribute buildAttribute =null;
	public BuildGrowthData growthData = null;
    
    
    public GameObject buildpage;
    public UISprite buildIcon;
	public GameObject loadingSprite;
    public GameObject replaceButton;
    public GameObject lockSprite;
    public GameObject usedSprite;
	public GameObject levelObj;
	public UILabel buildLevelLabel;
	
    public bool lockState;
    public bool useState;

		public void SetLockState(bool islock)
		{
			lockState = islock;
			lockSprite.SetActive(islock);
			// The new name is derived from the current sprite name, so it relies on InitItem
			// having set the base name first.
			buildIcon.spriteName = islock ? (buildIcon.spriteName+"_unlock") : buildIcon.spriteName.Replace("_unlock",string.Empty);
			if(!islock){
				levelObj.SetActive(true);
				if(growthData!=null){
					// Shows e.g. "LV 3/10". The growth entries are indexed directly; InitItem only
					// unlocks a slot when type, page and stage entries all exist.
					buildLevelLabel.text = "LV "+growthData.Buildgrowthdata[this.buildAttribute.BuildIndex.BuildType].data[buildAttribute.BuildIndex.Page].stageLevels[buildAttribute.BuildIndex.StageId]+ "/"+this.buildAttribute.MaxLevel;
				}
			}else{
				levelObj.SetActive(false);
			}
		}
		
		public void SetUseState(bool used)
		{
			this.useState = used;
            usedSprite.SetActive(used);
			ToggleThisBuild(used);
		}
		
        public void InitItem( GameObject sender, BuildLevelAttribute attribute, BuildGrowthData itemGrowthData)
        {       
			if(attribute!=null && itemGrowthData!=null){
                buildpage = sender;
				this.buildAttribute = attribute;
				this.growthData = itemGrowthData;
				loadingSprite.SetActive(false);
				replaceButton.SetActive(false);
				buildIcon.spriteName = "building_" + this.buildAttribute.BuildIndex.BuildType+ "_blue_page"+ this.buildAttribute.BuildIndex.Page+"_stage"+this.buildAttribute.BuildIndex.StageId;
				// Locked if the type, page or stage is missing or the level is 0 or less. The ||
				// order short-circuits, so each indexer runs only after its key is confirmed.
				SetLockState(!this.growthData.Buildgrowthdata.ContainsKey(buildAttribute.BuildIndex.BuildType)
				|| !this.growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].data.ContainsKey(attribute.BuildIndex.Page)
				|| !this.growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].data[attribute.BuildIndex.Page].stageLevels.ContainsKey(attribute.BuildIndex.StageId)
				|| this.growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].data[attribute.BuildIndex.Page].stageLevels[attribute.BuildIndex.StageId] <= 0);
				// True only when growth data has this type, its selectpage equals this page, that
				// page's data exists and its selectStage equals this stage; otherwise false.
				// SetUseState then calls ToggleThisBuild, which needs buildpage, assigned above.
				SetUseState(this.growthData.Buildgrowthdata.ContainsKey(buildAttribute.BuildIndex.BuildType)?(this.growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].selectpage==buildAttribute.BuildIndex.Page? (growthData.Buildgrowthdata.ContainsKey(buildAttribute.BuildIndex.BuildType)?(growthData.Buildgrowthdata.ContainsKey(buildAttribute.BuildIndex.BuildType)?(growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].data.ContainsKey(growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].selectpage)?growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].data[growthData.Buildgrowthdata[buildAttribute.BuildIndex.BuildType].selectpage].selectStage==buildAttribute.BuildIndex.StageId : false): false):false): false):false);
			}
        }

	/// <summary>
	/// One positive next id adds a single arrow. Two next ids add two arrows at local x 53, the
	/// second mirrored vertically by a y scale of -1.
	/// </summary>
	private void CreatePathArrow(){
			if(buildAttribute!=null && buildAttribute.NextIds.Count>0)
			{
					if(buildAttribute.NextIds.Count==1 && buildAttribute.NextIds[0]>0)
					{
							GameObject arrow = Instantiate(Resources.Load("UI/BuildPage/pathArrow1")) as GameObject;
							if(arrow!=null ){
								arrow.transform.parent = this.transform;
								arrow.transform.localScale = Vector3.one;
								arrow.transform.localPosition = new Vector3(53f,0,0);
							}
					}
					if(buildAttribute.NextIds.Count==2)
					{
							GameObject arrow1 = Instantiate(Resources.Load("UI/BuildPage/pathArrow2")) as GameObject;
							if(arrow1!=null ){
								arrow1.transform.parent = this.transform;
								arrow1.transform.localScale = Vector3.one;
								arrow1.transform.localPosition = new Vector3(53f,0,0);
							}
							
							GameObject arrow2 = Instantiate(Resources.Load("UI/BuildPage/pathArrow2")) as GameObject;
							if(arrow2!=null ){
								arrow2.transform.parent = this.transform;
								arrow2.transform.localScale = new Vector3(1,-1f,1);
								arrow2.transform.localPosition = new Vector3(53f,0,0);
							}
					}
			}
	}
        
        /// <summary>
        /// True registers this slot as current on the page and checks its toggle. False only hides
        /// the replace button.
        /// </summary>
        public void ToggleThisBuild(bool toggle = true)
        {
			if(toggle){
				buildpage.GetComponent<PanelBuild>().CurrentToggleBuildItem = this.gameObject;
				this.gameObject.GetComponent<UIToggle>().value = true;
			}else{
				replaceButton.SetActive(false);
			}
			if(buildAttribute!=null && growthData!=null){
			}
        }

		/// <summary>
		/// Every enabled slot hears the response and hides its loader. A slot reselects itself only
		/// when the error code is 0 and it is now in use.
		/// </summary>
		private void BuildChangeCallback(NetWorkHttpError error)
		{
				loadingSprite.SetActive(false);
				if(error.nCode==0 && useState){
					this.gameObject.GetComponent<UIToggle>().value = true;
					buildpage.GetComponent<PanelBuild>().CurrentToggleBuildItem = this.gameObject;
				}
		}

        /// <summary>
        /// Subscribed while enabled and removed in OnDisable, so inactive or destroyed slots get no
        /// responses.
        /// </summary>
        private void OnEnable()
        {
                Messenger.AddListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, BuildChangeCallback);
        }

        void OnDisable()
        {
                Messenger.RemoveListener<NetWorkHttpError>(FWEventType.N2G_RespondBuildChange, BuildChangeCallback);
        }

        void Start()
        {
				UIToggle toggle = this.gameObject.GetComponent<UIToggle>();
				// The replace button follows the toggle only for unlocked, unused slots. Its click
				// is assigned with =, so repeated toggles do not stack requests.
				toggle.onChange.Add(new EventDelegate(
						()=>{
							ToggleThisBuild(toggle.value);
							if(!useState && !lockState){
								replaceButton.SetActive(toggle.value);
								UIEventListener.Get(replaceButton).onClick = 
										delegate(GameObject go) {
											Messenger.Broadcast<BuildLevelAttribute>(FWEventType.U2G_RequestBuildChange, buildAttribute);
											loadingSprite.SetActive(true);
										};
							}
						}
				));
				//remark
				if(this.gameObject.GetComponent<RemarkLayer>()==null){
						RemarkLayerLisenter panels = this.gameObject.AddComponent<RemarkLayerLisenter>();
						panels.Size = new Vector2(76f,76f);
						panels.Type = RemarkType.TitleContent;
						panels.Position = RemarkPositionType.Up;
						panels.Title= this.buildAttribute.BuildName;
						panels.Content=this.buildAttribute.FeatureTitle;
				}
        }

        /// <summary>
        /// Makes this slot current on any click, whether it is locked or not.
        /// </summary>
        void OnClick()
        {
            buildpage.GetComponent<PanelBuild>().CurrentToggleBuildItem = this.gameObject;
        }
}
