// Stand-in for UnityEngine.Space: the frame of reference of Transform.Translate.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
}
