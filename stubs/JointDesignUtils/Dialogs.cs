// Stand-in for the support library JointDesignUtils: the pages it offers the modules for the host's
// property sheets: TorsorsDlg (the detailed loads of a joint) and NAStandardDlg (the design settings).
// For now the smallest pages: they keep the module (and the member) they show; their controls come later.
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    /// <summary>The detailed loads page of a module.</summary>
    public class TorsorsDlg : UserControl
    {
        /// <param name="bJointSupportsMoments">Whether the joint takes moments.</param>
        public TorsorsDlg(bool bJointSupportsMoments) : this(bJointSupportsMoments, true)
        {
        }

        /// <param name="bJointSupportsMoments">Whether the joint takes moments.</param>
        /// <param name="bJointSupportsShearForce">Whether the joint takes shear forces.</param>
        public TorsorsDlg(bool bJointSupportsMoments, bool bJointSupportsShearForce)
        {
            JointSupportsMoments = bJointSupportsMoments;
            JointSupportsShearForce = bJointSupportsShearForce;
        }

        public bool JointSupportsMoments { get; }
        public bool JointSupportsShearForce { get; }
        /// <summary>The module whose loads the page shows.</summary>
        public INodeStressAppModule Module { get; private set; }
        /// <summary>The input index of the member whose loads the page shows (1 when the joint has one).</summary>
        public int MemberIndex { get; private set; } = 1;

        public void setJoint(INodeStressAppModule module)
        {
            Module = module;
        }

        public void setJoint(INodeStressAppModule module, int memberIndex)
        {
            Module = module;
            MemberIndex = memberIndex;
        }
    }

    /// <summary>The design settings page of a module.</summary>
    public class NAStandardDlg : UserControl
    {
        /// <param name="bJointSupportsMoments">Whether the joint takes moments (true for the base plates, end plates and splices).</param>
        public NAStandardDlg(bool bJointSupportsMoments)
        {
            JointSupportsMoments = bJointSupportsMoments;
        }

        public bool JointSupportsMoments { get; }
        /// <summary>The module whose settings the page shows.</summary>
        public INodeStressAppModule Module { get; private set; }

        public void setJoint(INodeStressAppModule module)
        {
            Module = module;
        }
    }
}

// The library's namespace of its tools for the host's Advance objects: a file imports it and names nothing in it.
namespace JointDesignUtils.ADUtils
{
    internal static class NamespaceMarker
    {
    }
}
