using UnityEngine;

/// <summary>
/// The lottery page. It follows FWLotteryLogic's free-wish countdown on its label while open; the
/// home screen calls UnRegisterCallbacks before it destroys the page.
/// </summary>
public class LotteryPage : MonoBehaviour
{
    public UILabel labelFreeWishTime;

    void Start()
    {
        FWLotteryLogic.Instance.OnWishKind_1_TimeUpdate += onWishKind1TimeUpdate;
    }

    public void UnRegisterCallbacks()
    {
        FWLotteryLogic.Instance.OnWishKind_1_TimeUpdate -= onWishKind1TimeUpdate;
    }

    void onWishKind1TimeUpdate(long time)
    {
        labelFreeWishTime.text = time > 0 ? time.ToString() : string.Empty;
    }
}
