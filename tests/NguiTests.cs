// Game pages that run on the NGUI stand-in: a tap reaching a page's handler through UIEventListener, a page's tweens calling it back.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class NguiTests
{
    // The invitation dialog as its view holds it: a panel with a collider, two buttons and its labels.
    private static InviteConfirmLayer MakeInviteLayer()
    {
        // Builds the children that InviteConfirmLayer looks up by name.
        GameObject root = new GameObject("InviteConfirmLayer");
        root.AddComponent<UIPanel>();
        root.AddComponent<BoxCollider>();
        foreach (string name in new[] { "ButtonConfirm", "ButtonCancel" })
        {
            GameObject button = new GameObject(name);
            button.transform.parent = root.transform;
            button.AddComponent<BoxCollider>();
            button.AddComponent<UIButton>();
        }
        foreach (string name in new[] { "InfoLabel", "BufferLabel", "LabelCountDown" })
        {
            GameObject label = new GameObject(name);
            label.transform.parent = root.transform;
            label.AddComponent<UILabel>();
        }
        new GameObject("Widget").transform.parent = root.transform;
        root.transform.Find("Widget").gameObject.AddComponent<UIWidget>();
        // Added last, so every child exists when its startup code runs on the next step.
        return root.AddComponent<InviteConfirmLayer>();
    }

    [Fact]
    public void Tapping_confirm_on_the_invitation_answers_once_and_stops_the_countdown()
    {
        EngineLoop.Reset();
        InviteConfirmLayer layer = MakeInviteLayer();
        int confirmed = 0, cancelled = 0;
        // Also checks that the callback receives the layer's root object.
        layer.onConfirm = go => { Assert.Same(layer.gameObject, go); confirmed++; };
        layer.onCancel = go => cancelled++;
        layer.friendName = "Ann";
        // One frame lets the layer fill its labels, including the friend's name.
        EngineLoop.Step(0.02f);
        Assert.Contains("Ann", layer.transform.Find("InfoLabel").GetComponent<UILabel>().text);

        UICamera.Click(layer.transform.Find("ButtonConfirm").gameObject);
        // 12 s in 0.1 s frames is longer than the countdown; no cancel and a label still at "10"
        // show the tap stopped the countdown at its start.
        EngineLoop.RunFor(12f, 0.1f);

        Assert.Equal(1, confirmed);
        Assert.Equal(0, cancelled);
        Assert.Equal("10", layer.transform.Find("LabelCountDown").GetComponent<UILabel>().text);
    }

    [Fact]
    public void An_unanswered_invitation_cancels_itself_a_second_after_showing_zero()
    {
        EngineLoop.Reset();
        InviteConfirmLayer layer = MakeInviteLayer();
        int cancelled = 0;
        layer.onCancel = go => cancelled++;
        EngineLoop.Step(0.02f);

        // After 10.5 s the count has reached 0 but has not yet cancelled; one more second does.
        EngineLoop.RunFor(10.5f, 0.1f);
        Assert.Equal("0", layer.transform.Find("LabelCountDown").GetComponent<UILabel>().text);
        Assert.Equal(0, cancelled);
        EngineLoop.RunFor(1f, 0.1f);
        Assert.Equal(1, cancelled);
    }

    [Fact]
    public void A_tip_fades_in_stays_fades_out_and_then_removes_itself()
    {
        EngineLoop.Reset();
        GameObject root = new GameObject("TipsLayer");
        UIPanel panel = root.AddComponent<UIPanel>();
        // The panel starts transparent and the label hidden, the states the tip itself changes.
        panel.alpha = 0f;
        GameObject label = new GameObject("Label");
        label.transform.parent = root.transform;
        label.AddComponent<UILabel>();
        label.SetActive(false);
        TipsLayer tips = root.AddComponent<TipsLayer>();
        tips.labelTipsLayer_ = label;
        tips.content = "[7FFF00FF]saved";

        // By 0.5 s the tip has shown its label with the content and faded the panel in fully.
        EngineLoop.RunFor(0.5f);
        Assert.True(label.activeSelf);
        Assert.Equal("[7FFF00FF]saved", label.GetComponent<UILabel>().text);
        Assert.Equal(1f, panel.alpha);

        // At 1.9 s it is fading out but still exists; by 2.7 s it has destroyed itself.
        EngineLoop.RunFor(1.4f);
        Assert.True(root != null);
        Assert.True(panel.alpha < 1f);

        EngineLoop.RunFor(0.8f);
        Assert.True(root == null);
    }
}
