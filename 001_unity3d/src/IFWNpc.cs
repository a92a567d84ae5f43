/// <summary>
/// The newbie guide's talking NPC (FWNpcManager, FWSkeletenNpc).
/// </summary>
public interface IFWNpc
{
    void ShowNpc(System.Action showNpcCompleted = null);
    void HideNpc(System.Action hideCompleted = null);
    void NpcTalk(string message, bool animated = false, System.Action talkCompleted = null, bool withShadow = false);
    void NpcTalkAnimation(System.Action talkComplete = null);
    void DestroySelf();
}
