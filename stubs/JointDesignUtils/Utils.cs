// Stand-in for the support library JointDesignUtils shipped with the host: the static helpers the
// modules and dialogs call, doing their work on the stand-in joint.
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    public static partial class Utils
    {
        /// <summary>
        /// Prepares the joint for the module: the module's own data is created on first use by the
        /// joint's module data calls, so nothing needs doing when the joint is missing or present.
        /// </summary>
        public static void InitializeNAJointDesignData(StressModuleJoint joint, INodeStressAppModule module)
        {
        }

        /// <summary>
        /// When a dialog has overridden the parameter and its attribute puts the override in force,
        /// the override value becomes the joint parameter; otherwise the joint is left as it is.
        /// </summary>
        public static void useSituationParameter(StressModuleJoint joint, string name)
        {
            object value = null;
            if (joint.GetOvrdJointParamAttr(name) != 0 && joint.GetOvrdJointParam(name, ref value)) {
                joint.SetJointParam(value, name);
            }
        }

        /// <summary>The override a dialog stored for the parameter, if any.</summary>
        public static bool getOvrdJointParameter(INodeStressAppModule rule, string name, ref object value)
        {
            return rule.Joint.GetOvrdJointParam(name, ref value);
        }

        /// <summary>Whether the override of the parameter is in force.</summary>
        public static bool getOvrdJointAttribute(INodeStressAppModule rule, string name)
        {
            return rule.Joint.GetOvrdJointParamAttr(name) != 0;
        }
    }
}
