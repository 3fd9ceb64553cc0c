// Stand-in for the support library JointDesignUtils: the UtilsBase report helpers that read the joint
// (connected elements, input check, joint parameters, connection capacity written back to the joint).
using System;
using System.Collections.Generic;
using System.Linq;
using AstDocReport;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    public partial class UtilsBase
    {
        /// <summary>
        /// The connected-elements table of the description: one row per label, for the input object at the same
        /// place (main member first): label, section (or plate thickness) and material.
        /// </summary>
        public static void addConnectedElements(JointDesignReportBase report, IStressModuleJoint joint, UnitFormattableString formatter, List<string> labels)
        {
            Section block = FirstDescription(report).AddSubSection(Text("ConnectedElements_Title"));
            Table table = block.AddTable();
            table.AddRow(Text("ConnectedElements_Element"), Text("ConnectedElements_Profile"), Text("ConnectedElements_Material"));
            int n = labels == null ? 0 : labels.Count;
            for (int i = 0; i < n; i++) {
                object input = joint != null && i < joint.InputObjects.Count ? joint.InputObjects[i] : null;
                string section = string.Empty;
                if (input is IBeam beam) {
                    beam.getProfType().getSectionClass(out string _, out string name, out string _);
                    section = name;
                } else if (input is IPlate plate) {
                    section = formatter.Format("{0:len}", plate.Thickness);
                }
                string material = input is IEqualPartObject part ? part.Material : string.Empty;
                table.AddRow(labels[i], section, material);
            }
        }

        /// <summary>Display name of the concrete support in the connected-elements table.</summary>
        public static string getConcreteElemNameForTable(object concrete)
        {
            string material = concrete is IEqualPartObject part && part.Material != null ? part.Material : string.Empty;
            return material.Length == 0 ? "Concrete" : "Concrete " + material;
        }

        /// <summary>
        /// Whether the loading cases can be checked: there is at least one. When there is none, the report gets
        /// the reason and an UNKNOWN conclusion, and the answer is false; no file is written (the callers stop
        /// with UNKNOWN before they write their reports, e.g. ShearPlateDesign.cs:339, CornerBasePlateDesign.cs:473).
        /// </summary>
        public static bool checkInputForces(JointDesignReportBase report, IStressModuleJoint joint, object module, eDetailedReportFormat format, string[] caseNames)
        {
            if (caseNames != null && caseNames.Length > 0) {
                return true;
            }
            FirstDescription(report).AddParagraph(Text("InputForces_NoLoadingCase"), ParagraphStatus.Failed);
            addConclusion(report, eJointStatus.eJointStatus_UNKNOWN);
            return false;
        }

        /// <summary>The joint-parameters block of the description: every parameter of the module's joint, by name.</summary>
        public static void addJointDescription(JointDesignReportBase report, INodeStressAppModule module, UnitFormattableString formatter)
        {
            if (!(module?.Joint is StressModuleJointClass joint) || joint.JointParams.Count == 0) {
                return;
            }
            Section block = FirstDescription(report).AddSubSection(Text("JointDescription_Title"));
            Table table = block.AddTable();
            table.HasHeader = false;
            foreach (KeyValuePair<string, object> parameter in joint.JointParams.OrderBy(p => p.Key, StringComparer.Ordinal)) {
                table.AddRow(parameter.Key, ValueText(parameter.Value));
            }
        }

        /// <summary>The joint's detail sketches: the stand-in holds none, so the report gets nothing.</summary>
        public static void addJointDetailPictures(JointDesignReportBase report, IStressModuleJoint joint, object module, eDetailedReportFormat format, string moduleName)
        {
        }

        /// <summary>Writes the connection's governing capacities (N, V) to the joint as parameters ConnectionCapacityMaxN / MaxV.</summary>
        public static void SetParametersConnectionCapacity(IStressModuleJoint joint, object module, JointDesignReportBase report)
        {
            if (report.ConnectionCapacity.MaxN > 0) {
                joint.SetJointParam(report.ConnectionCapacity.MaxN, "ConnectionCapacityMaxN");
            }
            if (report.ConnectionCapacity.MaxV > 0) {
                joint.SetJointParam(report.ConnectionCapacity.MaxV, "ConnectionCapacityMaxV");
            }
        }
    }
}
