using UnityEngine;

/// <summary>
/// The achievement page (summary / PVE tabs) on the data of get_achievement_view. Its close button
/// goes to delegateObj, which removes the page.
/// </summary>
public class AchievementPage : MonoBehaviour
{
    public enum State
    {
        STATE_SUMMARY,
        STATE_PVE,
    }

    public interface IAchievementPage
    {
        void onButtonCloseClicked(GameObject obj);
    }

    public IAchievementPage delegateObj;
    public GameObject buttonClose;

    private AchievementInfoData data_;
    private State state_ = State.STATE_SUMMARY;

    void Awake()
    {
        UIEventListener.Get(buttonClose).onClick = onButtonCloseClicked;
    }

    public void initData(AchievementInfoData data, State state)
    {
        data_ = data;
        state_ = state;
    }

    void onButtonCloseClicked(GameObject obj)
    {
        if (delegateObj != null)
        {
            delegateObj.onButtonCloseClicked(obj);
        }
    }
}
