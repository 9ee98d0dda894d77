// Stand-in for the Ext namespace (an imported plugin namespace): src imports it but uses nothing
// from it, so it only has to exist.
namespace Ext
{
    internal static class NamespacePlaceholder { }
}
