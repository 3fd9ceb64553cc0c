// Stand-in for the support library JointDesignUtils: the pages it offers the modules for the host's
// property sheets: TorsorsDlg (the detailed loads of a joint, by loading case) and NAStandardDlg (the
// design settings a module reads from its module-specific data on the joint).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace JointDesignUtils
{
    /// <summary>
    /// The detailed loads page of a module: the joint's loading cases with their efforts M, N, V on one
    /// member, taken as the module's loading-case mode takes them (Utils.computeTheEfforts).
    /// </summary>
    public class TorsorsDlg : UserControl
    {
        readonly Label m_heading = new Label();
        readonly ListView m_cases = new ListView();
        readonly Label m_note = new Label();
        readonly bool m_bJointSupportsMoments;
        readonly bool m_bJointSupportsShearForce;
        /// <summary>The module whose loads the page shows.</summary>
        INodeStressAppModule m_module;
        /// <summary>The input index of the member whose loads the page shows.</summary>
        int m_memberIndex = 1;

        /// <param name="bJointSupportsMoments">Whether the joint takes moments.</param>
        public TorsorsDlg(bool bJointSupportsMoments) : this(bJointSupportsMoments, true)
        {
        }

        /// <param name="bJointSupportsMoments">Whether the joint takes moments.</param>
        /// <param name="bJointSupportsShearForce">Whether the joint takes shear forces.</param>
        public TorsorsDlg(bool bJointSupportsMoments, bool bJointSupportsShearForce)
        {
            m_bJointSupportsMoments = bJointSupportsMoments;
            m_bJointSupportsShearForce = bJointSupportsShearForce;

            SuspendLayout();
            Size = new Size(440, 260);
            m_heading.SetBounds(12, 12, 416, 20);
            m_cases.SetBounds(12, 36, 416, 180);
            m_cases.View = View.Details;
            m_cases.FullRowSelect = true;
            m_cases.GridLines = true;
            m_cases.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            m_note.SetBounds(12, 224, 416, 20);
            Controls.Add(m_heading);
            Controls.Add(m_cases);
            Controls.Add(m_note);
            ResumeLayout(false);
        }

        /// <summary>Shows the loads of the one member that the cases load (input 1 when their efforts name none).</summary>
        public void setJoint(INodeStressAppModule module)
        {
            setJoint(module, LoadedMember(module.Joint.GetJointNSAModuleLoadingCases(module), module.Joint.InputObjects));
        }

        public void setJoint(INodeStressAppModule module, int memberIndex)
        {
            m_module = module;
            m_memberIndex = memberIndex;
            Fill();
        }

        /// <summary>
        /// The input index that the efforts of the cases name (M2, N2, V2 act on input 2) when they name one
        /// member only; else the joint's one member when it has one (a column on its base plate), or 1, the
        /// secondary member of most joints.
        /// </summary>
        static int LoadedMember(IJointLoadingCases cases, IAstObjectsArr inputs)
        {
            HashSet<int> members = new HashSet<int>();
            for (int i = 0; i < cases.Count; i++) {
                JointEfforts efforts = cases[i].JointEfforts;
                for (int j = 0; efforts != null && j < efforts.Count; j++) {
                    string name = efforts[j].Name ?? string.Empty;
                    int digits = name.Length;
                    while (digits > 0 && char.IsDigit(name[digits - 1])) {
                        digits--;
                    }
                    if (digits < name.Length) {
                        members.Add(int.Parse(name.Substring(digits), CultureInfo.InvariantCulture));
                    }
                }
            }
            List<int> beams = Enumerable.Range(0, inputs.Count).Where(i => inputs[i] is IBeam).ToList();
            return members.Count == 1 ? members.First() : beams.Count == 1 ? beams[0] : 1;
        }

        /// <summary>Lists the loading cases of the module's joint on the page's member.</summary>
        void Fill()
        {
            StressModuleJoint joint = m_module.Joint;
            UnitClass momentUnit = new UnitClass();
            UnitClass forceUnit = new UnitClass();
            joint.Units.getUnitOfMoment(momentUnit);
            joint.Units.getUnitOfForce(forceUnit);

            Utils.computeTheEfforts(joint, joint.GetJointNSAModuleLoadingCases(m_module), joint.UseDetailedTorsors,
                out double[] M, out double[] N, out double[] V, out string[] names, m_memberIndex);

            m_heading.Text = "Loading cases on member " + m_memberIndex.ToString(CultureInfo.InvariantCulture)
                + (joint.UseDetailedTorsors ? " (detailed loads)" : " (simple loads)");
            m_cases.BeginUpdate();
            m_cases.Columns.Clear();
            m_cases.Items.Clear();
            m_cases.Columns.Add("Case", 160);
            m_cases.Columns.Add("M (" + momentUnit.getSymbol() + ")", 84, HorizontalAlignment.Right);
            m_cases.Columns.Add("N (" + forceUnit.getSymbol() + ")", 84, HorizontalAlignment.Right);
            m_cases.Columns.Add("V (" + forceUnit.getSymbol() + ")", 84, HorizontalAlignment.Right);
            for (int i = 0; i < names.Length; i++) {
                ListViewItem item = new ListViewItem(names[i]);
                item.SubItems.Add(M[i].ToString("0.###", CultureInfo.InvariantCulture));
                item.SubItems.Add(N[i].ToString("0.###", CultureInfo.InvariantCulture));
                item.SubItems.Add(V[i].ToString("0.###", CultureInfo.InvariantCulture));
                m_cases.Items.Add(item);
            }
            m_cases.EndUpdate();

            List<string> unused = new List<string>();
            if (!m_bJointSupportsMoments) {
                unused.Add("M");
            }
            if (!m_bJointSupportsShearForce) {
                unused.Add("V");
            }
            m_note.Text = names.Length == 0 ? "The joint has no loading case for this member."
                : unused.Count > 0 ? "The joint takes no " + string.Join(" or ", unused) + ": the check leaves it aside."
                : string.Empty;
        }
    }

    /// <summary>
    /// The design settings page of a module: one row (label and choice) per setting that the module reads
    /// from its module-specific data, showing the stored value (the module's default stored when there is
    /// none yet) and storing a change back on the joint at once.
    /// </summary>
    public class NAStandardDlg : UserControl
    {
        /// <summary>One choice of a setting: the text shown and the value stored.</summary>
        sealed class Choice
        {
            public Choice(string text, object value)
            {
                Text = text;
                Value = value;
            }

            public string Text { get; }
            public object Value { get; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>A setting: its key in the module data, its default and its control.</summary>
        sealed class Setting
        {
            public string Key;
            public Func<object> Default;
            public ComboBox Box;
        }

        const int RowHeight = 30;
        readonly List<Setting> m_settings = new List<Setting>();
        bool m_filling;
        /// <summary>The module whose settings the page shows.</summary>
        INodeStressAppModule m_module;

        /// <param name="bJointSupportsMoments">Whether the joint takes moments (true for the base plates, end plates and splices).</param>
        public NAStandardDlg(bool bJointSupportsMoments)
        {
            SuspendLayout();
            AddSetting("Design method", "DefaultNAStandard", () => Configuration().NAStandard,
                new Choice("LRFD (load and resistance factor design)", (int)NAStandard.LRFD),
                new Choice("ASD (allowable strength design)", (int)NAStandard.ASD));
            AddSetting("Bolt threads", "BoltThreadCondition", () => (int)eBoltThreadCondition.eFigureOutBoltThreadCondition,
                new Choice("Found from the joint", (int)eBoltThreadCondition.eFigureOutBoltThreadCondition),
                new Choice("In the shear plane", (int)eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane));
            AddSetting("Eccentric bolt groups", "BoltCheckMethod", () => 0,
                new Choice("Instantaneous center of rotation", 0),
                new Choice("Elastic method", 1));
            AddElectrodeSetting("Weld electrode", "WeldElectrode", () => Configuration().WeldElectrode,
                "E60XX", "E70XX", "E80XX", "E90XX", "E100XX", "E110XX");
            AddSetting("Automatic shear", "DefaultUniformLoad", () => Configuration().DefaultUniformLoad,
                new Choice("Shear strength of the beam", 0),
                new Choice("Uniform load reaction", 1));
            AddSetting("Uniform load", "UFLType", () => Configuration().UFLType,
                new Choice("Plastic", 0),
                new Choice("Elastic", 1));
            if (bJointSupportsMoments) {
                AddSetting("Automatic moment", "MomentType", () => Configuration().MomentType,
                    new Choice("Plastic", 0),
                    new Choice("Elastic", 1));
            }
            AddSetting("Detailed report", "ReportFormat", () => ASDefaultsProvider.Instance.GetDefaultInt((int)ASDefaultsData.ALL_APPLICATIONS, "JointDesignReportFormat"),
                new Choice("RTF", (int)eDetailedReportFormat.eDetailedRTFReport),
                new Choice("HTML", (int)eDetailedReportFormat.eDetailedHTMLReport));
            AddSetting("Text report", "ConclusionReportFormat", () => ASDefaultsProvider.Instance.GetDefaultInt((int)ASDefaultsData.ALL_APPLICATIONS, "JointDesignConclusionReportFormat"),
                new Choice("Conclusion", (int)eTextReportFormat.eNormalFormat),
                new Choice("Short", (int)eTextReportFormat.eShortFormat));
            AddSetting("Formulas in the report", "DisplayOptions", () => ASDefaultsProvider.Instance.GetDefaultInt((int)ASDefaultsData.ALL_APPLICATIONS, "JointDesignDisplayOptions"),
                new Choice("Formula, result and verification", (int)eDisplayOptions.eFormulaResultAndVerificationFormula));
            Size = new Size(440, 12 + m_settings.Count * RowHeight + 6);
            ResumeLayout(false);
        }

        public void setJoint(INodeStressAppModule module)
        {
            m_module = module;
            // The base plate modules also read the concrete under the plate: its class and the support area A2.
            if (module.GetType().Name.EndsWith("BasePlateDesign", StringComparison.Ordinal) && !m_settings.Any(s => s.Key == "ConcreteClass")) {
                AddSetting("Concrete class", "ConcreteClass", () => Utils.getDefaultConcreteClass(), ConcreteChoices().ToArray());
                AddElectrodeSetting("Support area A2 (mm²)", "SupportArea", () => "0");
                Size = new Size(440, 12 + m_settings.Count * RowHeight + 6);
            }
            m_filling = true;
            try {
                foreach (Setting setting in m_settings) {
                    object value = Utils.GetOrInitJointNSAModuleSpecificData(module.Joint, module, setting.Key, setting.Default());
                    Show(setting.Box, value);
                }
            } finally {
                m_filling = false;
            }
        }

        /// <summary>The calculation configuration the modules take their defaults from.</summary>
        static (string WeldElectrode, int NAStandard, int DefaultUniformLoad, int UFLType, int MomentType) Configuration()
        {
            AstorJointsCalculation.Instance.getConfigurationData((int)ASDefaultsData.NODE, out string weldElectrode, out int naStandard,
                out int defaultUniformLoad, out int uflType, out int momentType, out int _);
            return (weldElectrode, naStandard, defaultUniformLoad, uflType, momentType);
        }

        /// <summary>The classes of the concrete table, each stored as its place in the table.</summary>
        static IEnumerable<Choice> ConcreteChoices()
        {
            for (int i = 0; ASDefaultsProvider.Instance.ConcreteName(i).Length > 0; i++) {
                yield return new Choice(ASDefaultsProvider.Instance.ConcreteName(i), i);
            }
        }

        /// <summary>Adds a row whose value is one of a list of choices.</summary>
        void AddSetting(string label, string key, Func<object> dflt, params Choice[] choices)
        {
            ComboBox box = AddRow(label, key, dflt, ComboBoxStyle.DropDownList);
            box.Items.AddRange(choices);
            box.SelectedIndexChanged += (s, e) => {
                if (box.SelectedItem is Choice choice) {
                    Store(key, choice.Value);
                }
            };
        }

        /// <summary>Adds a row whose value is a text that may be typed or picked (the weld electrode).</summary>
        void AddElectrodeSetting(string label, string key, Func<object> dflt, params string[] choices)
        {
            ComboBox box = AddRow(label, key, dflt, ComboBoxStyle.DropDown);
            box.Items.AddRange(choices);
            box.TextChanged += (s, e) => Store(key, box.Text.Trim());
        }

        ComboBox AddRow(string label, string key, Func<object> dflt, ComboBoxStyle style)
        {
            int y = 12 + m_settings.Count * RowHeight;
            Label caption = new Label { Text = label, TextAlign = ContentAlignment.MiddleLeft };
            caption.SetBounds(12, y, 150, 22);
            ComboBox box = new ComboBox { DropDownStyle = style, Name = key };
            box.SetBounds(168, y, 260, 22);
            Controls.Add(caption);
            Controls.Add(box);
            m_settings.Add(new Setting { Key = key, Default = dflt, Box = box });
            return box;
        }

        /// <summary>Selects the stored value; a value that none of the choices holds is shown as it is.</summary>
        static void Show(ComboBox box, object value)
        {
            if (box.DropDownStyle == ComboBoxStyle.DropDown) {
                box.Text = Convert.ToString(value, CultureInfo.InvariantCulture);
                return;
            }
            foreach (object item in box.Items) {
                if (Equals(((Choice)item).Value, value)) {
                    box.SelectedItem = item;
                    return;
                }
            }
            Choice stored = new Choice(Convert.ToString(value, CultureInfo.InvariantCulture), value);
            box.Items.Add(stored);
            box.SelectedItem = stored;
        }

        void Store(string key, object value)
        {
            if (m_filling || m_module == null) {
                return;
            }
            m_module.Joint.SetJointNSAModuleSpecificData(m_module, value, key);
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
