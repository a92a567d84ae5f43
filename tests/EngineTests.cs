// Game components on the engine stand-in's frame loop: a view from Resources, coroutines, delayed Destroy, destroyed-equals-null.
using UnityEngine;
using Xunit;

/// <summary>
/// Joins the "Engine" collection, which has parallel runs turned off, so no other test touches the
/// engine loop's static state while this one runs.
/// </summary>
[Collection("Engine")]
public class EngineTests
{
    [Fact]
    public void ReleaseAssets_completes_once_and_the_helper_object_goes_away()
    {
        // Clears the objects and frame state an earlier test left, so the finds below see only
        // what this test makes.
        EngineLoop.Reset();
        UnloadUnusedAssets unloader = UnloadUnusedAssets.Instance;
        int completed = 0;
        unloader.onReleaseCompleted = () => completed++;

        unloader.ReleaseAssets();
        // A second call before any frame has run; the count of 1 below shows that repeated calls
        // still report completion only once.
        unloader.ReleaseAssets();
        EngineLoop.RunFor(0.2f);

        Assert.Equal(1, completed);
        // Uses == rather than Assert.Null, because a destroyed component equals null only through
        // the engine's overloaded equality, while the reference itself is not null.
        Assert.True(unloader == null);
        Assert.True(GameObject.Find("UnloadUnusedAssets") == null);
    }

    [Fact]
    public void CountDown_from_its_view_counts_to_go_then_calls_back_once_and_clears_itself()
    {
        EngineLoop.Reset();
        new GameObject("UI Root");
        int called = 0;

        CountDownMgr.Show(() => called++);
        // Shows again while the first countdown runs; a final count of 1 rather than 101 proves
        // this second callback never runs.
        CountDownMgr.Show(() => called += 100);
        GameObject panel = GameObject.Find("UI Root/CountDownPanel(Clone)");
        Assert.Equal(16, panel.GetComponent<UIPanel>().depth);
        // Half a second in, the sprite already shows the first number of the count.
        EngineLoop.RunFor(0.5f);
        Assert.Equal("countdown_3", panel.transform.FindChild("CountDown").GetComponent<UISprite>().spriteName);
        Assert.True(GameObject.Find("UI Root/MaskLayer") != null);
        // 0.5 + 3.3 = 3.8 s in all covers the count to go and the cleanup, after which the panel
        // and the mask are both gone.
        EngineLoop.RunFor(3.3f);

        Assert.Equal(1, called);
        Assert.True(panel == null);
        Assert.True(GameObject.Find("UI Root/MaskLayer") == null);
    }

    [Fact]
    public void AutoBehaviour_shows_hides_then_destroys_its_target_on_time()
    {
        EngineLoop.Reset();
        GameObject target = new GameObject("target");
        target.SetActive(false);
        AutoBehaviour auto = new GameObject("fx").AddComponent<AutoBehaviour>();
        auto.target = target;
        auto.autoSetActiveTrueDelay = 0.5f;
        auto.autoSetActiveFalseDelay = 1f;
        auto.autoDestroyDelay = 2f;

        // At 0.4 s the 0.5 s show delay has not passed; at 0.6 s it has; at 1.1 s the 1 s hide
        // delay has passed but not the 2 s destroy delay; at 2.1 s the target is destroyed.
        EngineLoop.RunFor(0.4f);
        Assert.False(target.activeSelf);
        EngineLoop.RunFor(0.2f);
        Assert.True(target.activeSelf);
        EngineLoop.RunFor(0.5f);
        Assert.False(target.activeSelf);
        Assert.True(target != null);
        EngineLoop.RunFor(1f);
        Assert.True(target == null);
    }

    [Fact]
    public void AutoBehaviour_with_no_hide_delay_leaves_its_target_shown()
    {
        EngineLoop.Reset();
        GameObject target = new GameObject("target");
        target.SetActive(false);
        AutoBehaviour auto = new GameObject("fx").AddComponent<AutoBehaviour>();
        auto.target = target;
        // Zero delays: the shown target stays active after a second, so a zero hide delay means
        // "never hide".
        auto.autoSetActiveTrueDelay = 0f;
        auto.autoSetActiveFalseDelay = 0f;
        auto.autoDestroyDelay = 0f;

        EngineLoop.RunFor(1f);

        Assert.True(target.activeSelf);
    }
}
