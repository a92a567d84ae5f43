// Stand-in for UnityEngine.Input: keys the host presses count as pressed and released during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>The host's key command: the key reads as down and up in the coming frame.</summary>
        public static void PressKey(KeyCode key) { lock (pressed) pressed.Add(key); }

        /// <summary>Called by the player loop at the end of each frame.</summary>
        public static void NextFrame() { lock (pressed) pressed.Clear(); }

        public static bool GetKeyUp(KeyCode key) { lock (pressed) return pressed.Contains(key); }
    }
}
