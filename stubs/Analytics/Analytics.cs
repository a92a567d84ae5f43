// Stand-in for Umeng's Analytics: the event calls the game makes; nothing is recorded or sent.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// Empty here; Umeng's SDK initialises its analytics session with this app key and channel.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }

        public static void UpdateOnlineConfig() { }

        public static void Event(string eventId) { }

        public static void Event(string eventId, string label) { }

        public static void Event(string eventId, Dictionary<string, string> attributes) { }

        public static void Event(string eventId, Dictionary<string, string> attributes, int value) { }

        public static void EventBegin(string eventId) { }

        public static void EventEnd(string eventId) { }

        public static void EventBeginWithPrimarykeyAndAttributes(string eventId, string primaryKey, Dictionary<string, string> attributes) { }

        public static void EventEndWithPrimarykey(string eventId, string primaryKey) { }

        public static void PageBegin(string pageName) { }

        public static void PageEnd(string pageName) { }
    }
}
