// Stand-in for the CAD host's joint object (AstSTEELAUTOMATIONLib.StressModuleJoint): a data holder
// that the host example fills from a joint file. Joint parameters, the parameters a dialog
// overrides with their attributes, the module-specific data and loading cases of each module (kept
// by the module's class name), the input and created objects, and the report path prefix.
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
        /// <summary>The objects the joint connects, in order (0 = main).</summary>
        IAstObjectsArr InputObjects { get; }
        /// <summary>The objects the host's connection created (plates, welds, ...), found by their role.</summary>
        IAstObjectsArr CreatedObjects { get; }
        /// <summary>True when the loads are given as detailed torsors, false for the simple loads page.</summary>
        bool UseDetailedTorsors { get; set; }
        /// <summary>Path prefix of a module's report files (the module appends .txt, .rtf or .html).</summary>
        string GetModuleOutputFileName(object module);
        /// <summary>A value a module stored on the joint; throws when the module stored none under the key.</summary>
        object GetJointNSAModuleSpecificData(object module, string key);
        void SetJointNSAModuleSpecificData(object module, object value, string key);
        /// <summary>The loading cases of the joint for a module.</summary>
        IJointLoadingCases GetJointNSAModuleLoadingCases(object module);
        RulePage CreateRulePage();
        JointLoadingCase CreateJointLoadingCase();
        JointEfforts CreateJointEfforts();
        JointEffort CreateJointEffort();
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

        /// <summary>Module-specific data, per module class name.</summary>
        public readonly Dictionary<string, Dictionary<string, object>> NSAModuleData = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>Loading cases, per module class name.</summary>
        public readonly Dictionary<string, JointLoadingCasesClass> LoadingCases = new Dictionary<string, JointLoadingCasesClass>();

        public IAstObjectsArr InputObjects { get; } = new AstObjectsArrClass();

        public IAstObjectsArr CreatedObjects { get; } = new AstObjectsArrClass();

        public bool UseDetailedTorsors { get; set; }

        /// <summary>The report path prefix the host gives every module.</summary>
        public string OutputFileName { get; set; } = "";

        public string GetModuleOutputFileName(object module)
        {
            return OutputFileName;
        }

        /// <summary>The module-specific data of a module class name (created empty when there is none yet).</summary>
        public Dictionary<string, object> ModuleData(string moduleName)
        {
            if (!NSAModuleData.TryGetValue(moduleName, out Dictionary<string, object> data)) {
                data = new Dictionary<string, object>();
                NSAModuleData[moduleName] = data;
            }
            return data;
        }

        /// <summary>The loading cases of a module class name (created empty when there are none yet).</summary>
        public JointLoadingCasesClass ModuleLoadingCases(string moduleName)
        {
            if (!LoadingCases.TryGetValue(moduleName, out JointLoadingCasesClass cases)) {
                cases = new JointLoadingCasesClass();
                LoadingCases[moduleName] = cases;
            }
            return cases;
        }

        public object GetJointNSAModuleSpecificData(object module, string key)
        {
            if (!ModuleData(module.GetType().Name).TryGetValue(key, out object value)) {
                throw new ArgumentException("The joint holds no data " + key + " for " + module.GetType().Name);
            }
            return value;
        }

        public void SetJointNSAModuleSpecificData(object module, object value, string key)
        {
            ModuleData(module.GetType().Name)[key] = value;
        }

        public IJointLoadingCases GetJointNSAModuleLoadingCases(object module)
        {
            return ModuleLoadingCases(module.GetType().Name);
        }

        public RulePage CreateRulePage()
        {
            return new RulePage();
        }

        public JointLoadingCase CreateJointLoadingCase()
        {
            return new JointLoadingCaseClass();
        }

        public JointEfforts CreateJointEfforts()
        {
            return new JointEffortsClass();
        }

        public JointEffort CreateJointEffort()
        {
            return new JointEffortClass();
        }
    }
}
