/*
 * Requests the tasks on Start and, while enabled, rebuilds its whole grid from each reply: it
 * destroys the old cells, creates one prefab cell per task, and maps each of that cell's buttons
 * to its task. The click handlers find their task through that map and broadcast a request. The
 * reply that follows a refresh or commit rebuilds the grid again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily task page: asks for the tasks on Start and shows a row per task (text, progress, first
/// award). A refreshable task can be refreshed, a finished one claimed (committed), and the PVP
/// task's go button opens the PVP panel. Each refresh or commit brings the list again.
/// </summary>
public class MissionPanel : MonoBehaviour {

	public GameObject buttonClose_;

	public GameObject gridMission_;

	private List<GameObject> cellList_ = new List<GameObject>();

	private Dictionary<GameObject, MissionData> missionOfButton_ = new Dictionary<GameObject, MissionData>();

	// Use this for initialization
	void Start () {
		PackageAndBuildData.AddTweenScale(this.gameObject);

		UIEventListener.Get(buttonClose_).onClick = onButtonCloseClicked;

		// Unity runs OnEnable before Start, so the listener is already in place when this
		// request's reply comes back.
		Messenger.Broadcast(FWEventType.U2G_RequestDT);
	}

	private void OnEnable() {
		Messenger.AddListener<NetWorkHttpError, List<MissionData>>(FWEventType.G2U_RespondDT, onDailyTaskRespond);
	}

	private void OnDisable() {
		Messenger.RemoveListener<NetWorkHttpError, List<MissionData>>(FWEventType.G2U_RespondDT, onDailyTaskRespond);
	}

	private void onDailyTaskRespond(NetWorkHttpError error, List<MissionData> listTask)
	{
		// On an error, the rows already shown stay as they were.
		if (error.nCode != 0) {
			return;
		}

		// The old cells are destroyed and the map is cleared first, so the map never keeps buttons
		// from destroyed cells.
		foreach (GameObject cell in cellList_) {
			NGUITools.Destroy(cell);
		}
		cellList_.Clear();
		missionOfButton_.Clear();

		for (int i = 0; i < listTask.Count; i++) {
			MissionData mission = listTask[i];
			GameObject cell = NGUITools.AddChild(gridMission_, (GameObject)Resources.Load("UI/Mission/MissionItem"));
			cell.name = "MissionItem" + i.ToString();

			cell.transform.FindChild("LabelText").GetComponent<UILabel>().text = mission.missionDescribe;
			// Shows progress as completed over target, for example "1/3".
			cell.transform.FindChild("LabelProgress").GetComponent<UILabel>().text = mission.missionCompleteCount + "/" + mission.missionCount;

			// Only the first award is drawn.
			GameObject award = cell.transform.FindChild("Award").gameObject;
			if (mission.rewardList.Count > 0) {
				award.transform.FindChild("SpriteGoods").GetComponent<UISprite>().spriteName = UITools.getGoodsIconSpriteName(mission.rewardList[0].itemId);
				award.transform.FindChild("LabelCount").GetComponent<UILabel>().text = mission.rewardList[0].rewardCount.ToString();
			} else {
				award.SetActive(false);
			}

			GameObject buttonRefresh = cell.transform.FindChild("ButtonRefresh").gameObject;
			// The refresh button is still registered when hidden; it can only be clicked while
			// refreshStatus is true.
			buttonRefresh.SetActive(mission.refreshStatus);
			addButton(buttonRefresh, mission, onButtonRefreshClicked);

			// The commit button is always shown; onButtonCommitClicked checks whether the task is
			// finished.
			addButton(cell.transform.FindChild("ButtonCommit").gameObject, mission, onButtonCommitClicked);

			GameObject buttonGo = cell.transform.FindChild("ButtonGo").gameObject;
			// Only a task of the PVP kind shows its go button.
			buttonGo.SetActive(mission.dailyTaskType == DailyTaskType.PVPComplete);
			addButton(buttonGo, mission, onButtonGoClicked);

			cellList_.Add(cell);
		}
		// Called after all cells are added so the grid lays them out together.
		gridMission_.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// The map is keyed by the button object, so each of a cell's three buttons leads back to the
	/// same task when clicked.
	/// </summary>
	private void addButton(GameObject button, MissionData mission, UIEventListener.VoidDelegate onClick)
	{
		UIEventListener.Get(button).onClick = onClick;
		missionOfButton_[button] = mission;
	}

	private void onButtonRefreshClicked(GameObject obj)
	{
		Messenger.Broadcast<int>(FWEventType.U2G_RequestRefreshDT, missionOfButton_[obj].missionID);
	}

	private void onButtonCommitClicked(GameObject obj)
	{
		MissionData mission = missionOfButton_[obj];
		// An unfinished task, such as 2 of 3, only shows the error tip; a finished one, such as 3
		// of 3, is committed as a one-item list.
		if (mission.missionCompleteCount < mission.missionCount) {
			TipsLayer.showError("任务还未完成", gameObject);
			return;
		}
		Messenger.Broadcast<List<MissionData>>(FWEventType.U2G_CommitDT, new List<MissionData> { mission });
	}

	private void onButtonGoClicked(GameObject obj)
	{
		// Always opens the PVP panel in its 1v1 state.
		Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_MissonToPvP, PvPPanelState.STATE_1V1);
	}

	private void onButtonCloseClicked(GameObject obj)
	{
		Messenger.Broadcast(FWEventType.U2U_RemoveMissionPanel);
	}
}
