// Stand-in for the Spine.Unity namespace, which the game names in a using line only.
namespace Spine.Unity
{
    internal static class NamespaceMarker
    {
    }
}
