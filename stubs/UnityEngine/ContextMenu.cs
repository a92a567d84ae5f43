// Stand-in for UnityEngine.ContextMenu: names an editor menu command; nothing runs it headless.
using System;

namespace UnityEngine
{
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
