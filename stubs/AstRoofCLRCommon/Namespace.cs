// Stand-in for the host's AstRoofCLRCommon library. Files import the namespace but name nothing
// from it; the marker only makes the namespace exist.
namespace AstRoofCLRCommon
{
    internal static class NamespaceMarker
    {
    }
}
