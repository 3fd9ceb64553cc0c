// Stand-in for the host's report generator library (AstREPORTGENERATORLib). Files import the
// namespace but name nothing from it; the marker only makes the namespace exist.
namespace AstREPORTGENERATORLib
{
    internal static class NamespaceMarker
    {
    }
}
