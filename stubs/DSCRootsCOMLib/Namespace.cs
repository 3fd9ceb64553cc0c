// Stand-in for the host's roots library, under both spellings the files import (DSCRootsCOMLib,
// DSCROOTSCOMLib). Files name nothing from it; each marker only makes its namespace exist.
namespace DSCRootsCOMLib
{
    internal static class NamespaceMarker
    {
    }
}

namespace DSCROOTSCOMLib
{
    internal static class NamespaceMarker
    {
    }
}
