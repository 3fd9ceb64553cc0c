// Stand-in for the CAD host's joint object (AstSTEELAUTOMATIONLib.StressModuleJoint): a data holder
// that the host example fills from a joint file. Joint parameters, the parameters a dialog
// overrides with their attributes, and the module-specific data of each module.
using System;
using System.Collections.Generic;
using ASTCONTROLSLib;

namespace AstSTEELAUTOMATIONLib
{
    public partial interface IStressModuleJoint
    {
        IUnitsManager Units { get; set; }
        /// <summary>The value of a joint parameter; throws when the joint has no such parameter.</summary>
        object GetJointParam(string name, ref bool modifiable);
        void SetJointParam(object value, string name);
        /// <summary>The value a dialog set for a parameter; false when it set none.</summary>
        bool GetOvrdJointParam(string name, ref object value);
        void SetOvrdJointParam(object value, string name);
        /// <summary>1 when the override of the parameter is in force, else 0.</summary>
        int GetOvrdJointParamAttr(string name);
        void SetOvrdJointParamAttr(string name, int attr);
    }

    public partial interface StressModuleJoint : IStressModuleJoint
    {
    }

    /// <summary>The joint the host example builds.</summary>
    public partial class StressModuleJointClass : StressModuleJoint
    {
        public readonly Dictionary<string, object> JointParams = new Dictionary<string, object>();
        public readonly Dictionary<string, object> OvrdParams = new Dictionary<string, object>();
        public readonly Dictionary<string, int> OvrdAttrs = new Dictionary<string, int>();
        /// <summary>Every SetJointParam call in order, so the host can show what a module wrote.</summary>
        public readonly List<KeyValuePair<string, object>> WrittenParams = new List<KeyValuePair<string, object>>();

        public IUnitsManager Units { get; set; } = new UnitsManagerClass(false);

        public object GetJointParam(string name, ref bool modifiable)
        {
            if (!JointParams.TryGetValue(name, out object value)) {
                throw new ArgumentException("The joint has no parameter " + name);
            }
            modifiable = true;
            return value;
        }

        public void SetJointParam(object value, string name)
        {
            JointParams[name] = value;
            WrittenParams.Add(new KeyValuePair<string, object>(name, value));
        }

        public bool GetOvrdJointParam(string name, ref object value)
        {
            return OvrdParams.TryGetValue(name, out value);
        }

        public void SetOvrdJointParam(object value, string name)
        {
            OvrdParams[name] = value;
        }

        public int GetOvrdJointParamAttr(string name)
        {
            return OvrdAttrs.TryGetValue(name, out int attr) ? attr : 0;
        }

        public void SetOvrdJointParamAttr(string name, int attr)
        {
            OvrdAttrs[name] = attr;
        }
    }
}
