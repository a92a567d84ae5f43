// Stand-in for UnityEngine.Coroutine: a running coroutine, which another coroutine can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine() { }
    }
}
