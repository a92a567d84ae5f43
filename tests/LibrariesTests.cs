// Game code that runs on the Messenger, MiniJSON and UniLua stand-ins.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LibrariesTests
{
    [Fact]
    public void EscapeReleaseBroadcastsKeyEscapeUpOnce()
    {
        EngineLoop.Reset();
        int heard = 0;
        Callback onEscape = () => heard++;
        // Registers on the Messenger's static table; the finally block removes the listener even
        // if an assert fails, so later tests' broadcasts don't reach it.
        Messenger.AddListener(FWEventType.G2U_KeyEscapeUp, onEscape);
        try
        {
            new GameObject("FWKeyEventsListener").AddComponent<FWKeyEventsListener>();
            // One frame with no key pressed broadcasts nothing.
            EngineLoop.Step(0.02f);
            Assert.Equal(0, heard);

            Input.PressKey(KeyCode.Escape);
            // Two frames pass so the key's press and its release are both seen; the count of 1
            // shows a single broadcast.
            EngineLoop.Step(0.02f);
            EngineLoop.Step(0.02f);
            Assert.Equal(1, heard);
        }
        finally
        {
            Messenger.RemoveListener(FWEventType.G2U_KeyEscapeUp, onEscape);
        }
    }
}
