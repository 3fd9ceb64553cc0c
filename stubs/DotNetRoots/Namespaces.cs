// Stand-in for namespaces of the host's .NET roots libraries that files import but name nothing
// from (Autodesk.AdvanceSteel.DotNetRoots.Units and .Runtime; DotNetRoots and its Utility,
// Serialization, Advance, JointDesignUtils and Run.Framework2.ASTObjects namespaces). Each marker
// only makes its namespace exist.
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.Runtime
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.Advance
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.JointDesignUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.Run.Framework2.ASTObjects
{
    internal static class NamespaceMarker
    {
    }
}
