// Stand-in for the UnityEngine.SocialPlatforms namespace: src imports it but uses nothing from it,
// so it only has to exist.
namespace UnityEngine.SocialPlatforms
{
    internal static class NamespacePlaceholder { }
}
