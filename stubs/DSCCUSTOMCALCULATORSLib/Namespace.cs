// Stand-in for the host's custom calculators library (DSCCUSTOMCALCULATORSLib). Files import the
// namespace but name nothing from it; the marker only makes the namespace exist.
namespace DSCCUSTOMCALCULATORSLib
{
    internal static class NamespaceMarker
    {
    }
}
