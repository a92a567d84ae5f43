using UnityEngine;

public class PVPLoseGuide : MonoBehaviour {

    public GameObject UIAnimation;
    public PVPManager pvpmanager;
    void Start () {
        UIAnimation.SetActive(false);
    }

    void OnEnable()
    {
        // The listener is added in OnEnable and removed in OnDisable, so a disable and re-enable
        // leaves it registered.
        Messenger.AddListener<bool>(FWEventType.U2U_ShowPVPLoseGuide, ShowAni);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<bool>(FWEventType.U2U_ShowPVPLoseGuide, ShowAni);
       
    }

    void ShowAni(bool isactive)
    {
        UIAnimation.SetActive(isactive);

        if (pvpmanager != null)
        {
            // Keeps the manager's flag in step with the animation's visibility.
            pvpmanager.showLoseGuideAni = isactive;
        }
    }
}
