/*
 * Battle-mode entry panel: Start wires the PvE and PvP buttons, which broadcast requests to open
 * their panels, and fills the progress labels and ladder sprite from the unlocked level count and
 * the current user's ladder level.
 */
using UnityEngine;

public class PanelBattleEntrance : MonoBehaviour {

    public GameObject buttonPVE_;
    public GameObject buttonPVP_;

    public GameObject spriteLadderLevel_;
    public GameObject labelPvEProgress_;
    public GameObject labelPvPProgress_;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(buttonPVP_).onClick = onButtonPVPClicked;
        UIEventListener.Get(buttonPVE_).onClick = onButtonPVEClicked;

        // Each label joins a fixed text prefix with the unlocked level count or the ladder level's
        // display name.
        string pveProgressLabelText = "单人模式：" + PVELevelsData.GetUnlockedLevelsCount().ToString() + "关";
        string pvpProgressLabelText = "多人模式：" + Utils.getPvPLadderLevelNameByLevel(FWUserManager.GetInstance().GetUserData().ladder_level);
        labelPvEProgress_.GetComponent<UILabel>().text = pveProgressLabelText;
        labelPvPProgress_.GetComponent<UILabel>().text = pvpProgressLabelText;
        spriteLadderLevel_.GetComponent<UISprite>().spriteName = Utils.getPvPLadderSpriteNameByLevel(FWUserManager.GetInstance().GetUserData().ladder_level);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void onButtonPVPClicked(GameObject obj)
    {
        // The PvP panel is asked to open in its STATE_RANK state.
        Messenger.Broadcast<PvPPanelState>(FWEventType.U2U_LocalShowPVPPanel, PvPPanelState.STATE_RANK);
    }

    private void onButtonPVEClicked(GameObject obj)
    {
        Messenger.Broadcast(FWEventType.U2U_LocalShowPVEPanel);
    }    
}
