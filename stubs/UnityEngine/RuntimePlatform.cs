// Stand-in for UnityEngine.RuntimePlatform: the platforms the code tells apart (values as Unity's).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }
}
