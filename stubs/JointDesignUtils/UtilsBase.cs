// Stand-in for the support library JointDesignUtils: UtilsBase, the report helpers shared by the modules
// (the base of the modules' NAUtils): connected elements, loading cases, input check, joint description,
// weld sizes, connection capacity and conclusion.
using System;
using System.Collections.Generic;
using System.Globalization;
using AstDocReport;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    public partial class UtilsBase
    {
        /// <summary>The library's text of a key.</summary>
        protected static string Text(string key)
        {
            return PromptsBase.Text(key);
        }

        /// <summary>The first description block of the report (one is opened when there is none).</summary>
        protected static Section FirstDescription(JointDesignReportBase report)
        {
            if (report.DocReport.Descriptions.Count == 0) {
                report.AddDescription(report.Name);
            }
            return report.DocReport.Descriptions[0];
        }

        /// <summary>Edge forces are not part of these reports: the modules call this for no output.</summary>
        public static void addForcesAtEdges()
        {
        }

        /// <summary>
        /// The loading-case table of the description: one row per case with M, N and V. The first array is
        /// what the module shows in the M column (a moment, or another per-case value such as a factor).
        /// </summary>
        public static void addLoadingCases(JointDesignReportBase report, UnitFormattableString formatter, double[] M, double[] P, double[] V, string[] caseNames)
        {
            Section block = FirstDescription(report).AddSubSection(Text("LoadingCases_Title"));
            Table table = block.AddTable();
            table.AddRow(Text("LoadingCases_Case"), Text("LoadingCases_M"), Text("LoadingCases_N"), Text("LoadingCases_V"));
            int n = caseNames == null ? 0 : caseNames.Length;
            for (int i = 0; i < n; i++) {
                table.AddRow(caseNames[i],
                    M != null && i < M.Length ? formatter.Format("{0:moment}", M[i]) : string.Empty,
                    P != null && i < P.Length ? formatter.Format("{0:force}", P[i]) : string.Empty,
                    V != null && i < V.Length ? formatter.Format("{0:force}", V[i]) : string.Empty);
            }
        }

        /// <summary>The weld-size table of the description: one row per weld.</summary>
        public static void addWeldsThickness(JointDesignReportBase report, UnitFormattableString formatter, List<string> names, List<double> thicknesses)
        {
            if (names == null || names.Count == 0) {
                return;
            }
            Section block = FirstDescription(report).AddSubSection(Text("WeldsThickness_Title"));
            Table table = block.AddTable();
            table.AddRow(Text("WeldsThickness_Weld"), Text("WeldsThickness_Size"));
            for (int i = 0; i < names.Count; i++) {
                table.AddRow(names[i], thicknesses != null && i < thicknesses.Count ? formatter.Format("{0:len}", thicknesses[i]) : string.Empty);
            }
        }

        /// <summary>The conclusion block: the overall verdict of the joint.</summary>
        public static void addConclusion(JointDesignReportBase report, eJointStatus status)
        {
            Section conclusion = new Section(Text("Conclusion_Title"));
            switch (status) {
                case eJointStatus.eJointStatus_OK:
                    conclusion.AddParagraph(Text("Conclusion_OK"), ParagraphStatus.OK);
                    break;
                case eJointStatus.eJointStatus_CHECK:
                    conclusion.AddParagraph(Text("Conclusion_Failed"), ParagraphStatus.Failed);
                    break;
                default:
                    conclusion.AddParagraph(Text("Conclusion_NotChecked"), ParagraphStatus.Warning);
                    break;
            }
            report.DocReport.Conclusion = conclusion;
        }

        /// <summary>A parameter value as the joint description shows it.</summary>
        protected static string ValueText(object value)
        {
            if (value is double d) {
                return d.ToString("0.###", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
