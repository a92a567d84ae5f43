// Stand-in for UnityEngine.WaitForFixedUpdate: resumes a coroutine after the FixedUpdate calls.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
