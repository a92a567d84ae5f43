// Stand-in for UnityEngine.YieldInstruction: base of the things a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction { }
}
