using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using AxASTCONTROLSLib;
using JointDesignUtils;

namespace NAJointDesign
{
    /// <summary>
    /// Situation parameters of the single gusset joint. Edits are written to the joint as they happen;
    /// the form offers only a cancel button and keeps no copy of the old values to restore.
    /// </summary>
    public class SingleGussetParametersDlg : Form
    {
        INodeStressAppModule m_pCurSMRule;

        private IContainer components;
        private CheckBox axCheckBolts;
        private AxBoltStandards axBolts;
        private CheckBox axCheckDistBtwBeams;
        private AxAstUnitControl axDistBtwBeams;
        private Button button1;

        public SingleGussetParametersDlg()
        {
            InitializeComponent();

            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Text = AstCrtlDb.Instance.readUPS_PRP(96678);

            // Sizes the bolt control to four combo rows plus 6 px, then stacks each row under the
            // one above, so the layout follows any DPI-driven height change.
            axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
            axDistBtwBeams.Top = axBolts.Bottom + 6;
            axCheckDistBtwBeams.Top = axDistBtwBeams.Top + (axDistBtwBeams.Height - axCheckDistBtwBeams.Height) / 2;
            button1.Top = axDistBtwBeams.Bottom + 12;
            ClientSize = new System.Drawing.Size(ClientSize.Width, button1.Bottom + 12);
        }

        /// <summary>
        /// Loads the joint's overrides into the controls, or the defaults where there are none,
        /// and applies read-only mode. Must run before the dialog is shown, because the change
        /// handlers use m_pCurSMRule.
        /// </summary>
        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            m_pCurSMRule = pVal;

            axDistBtwBeams.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

            object value = null;
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDBoltsStandard", ref value))
                axBolts.BoltStandard = (string)value;
            else
                axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDBoltsSet", ref value))
                axBolts.BoltSet = (string)value;
            else
                axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDBoltsMaterial", ref value))
                axBolts.BoltMaterial = (string)value;
            else
                axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDDiameter", ref value))
                axBolts.BoltDiameter = (double)value;
            else
                axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            // Without an override the field shows the module's default, 20.0.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "DistBtwBeams", ref value))
                axDistBtwBeams.DoubleValue = (double)value;
            else
                axDistBtwBeams.DoubleValue = 20.0;

            // The bolt box is read from the diameter attribute only, as its handler sets all four
            // together. A change of Checked raises CheckedChanged, which writes the values just
            // loaded back to the joint with the override flags.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "GDDiameter");
            axCheckDistBtwBeams.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "DistBtwBeams");

            foreach (Control control in Controls) {
                control.Enabled = !bReadOnly;
            }
        }

        /// <summary>
        /// Any bolt change writes all four bolt values, so the joint holds the standard, set,
        /// material and diameter exactly as the control shows them.
        /// </summary>
        private void axBolts_BoltChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "GDBoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "GDBoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "GDBoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "GDDiameter");
        }

        private void axDistBtwBeams_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axDistBtwBeams.DoubleValue, "DistBtwBeams");
        }

        /// <summary>
        /// Stores the current bolt values, then sets the override flag of all four to 1 when
        /// checked and 0 when not. Failures are swallowed.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "GDBoltsStandard");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "GDBoltsMaterial");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "GDBoltsSet");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "GDDiameter");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDDiameter", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDBoltsStandard", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDBoltsMaterial", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDBoltsSet", axCheckBolts.Checked ? 1 : 0);
            } catch (Exception) {
            }
        }

        private void axCheckDistBtwBeams_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axDistBtwBeams.DoubleValue, "DistBtwBeams");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("DistBtwBeams", axCheckDistBtwBeams.Checked ? 1 : 0);
            } catch (Exception) {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SingleGussetParametersDlg));
            axCheckBolts = new CheckBox();
            axBolts = new AxBoltStandards();
            axCheckDistBtwBeams = new CheckBox();
            axDistBtwBeams = new AxAstUnitControl();
            button1 = new Button();
            ((ISupportInitialize)axBolts).BeginInit();
            ((ISupportInitialize)axDistBtwBeams).BeginInit();
            SuspendLayout();

            resources.ApplyResources(axCheckBolts, "axCheckBolts");
            axCheckBolts.Name = "axCheckBolts";
            axCheckBolts.UseVisualStyleBackColor = true;
            axCheckBolts.CheckedChanged += new EventHandler(axCheckBolts_CheckedChanged);

            resources.ApplyResources(axBolts, "axBolts");
            axBolts.Name = "axBolts";
            axBolts.OcxState = (AxHost.State)resources.GetObject("axBolts.OcxState");
            axBolts.BoltDiameterChanged += new EventHandler(axBolts_BoltChanged);
            axBolts.BoltStandardChanged += new EventHandler(axBolts_BoltChanged);
            axBolts.BoltMaterialChanged += new EventHandler(axBolts_BoltChanged);
            axBolts.BoltSetChanged += new EventHandler(axBolts_BoltChanged);

            resources.ApplyResources(axCheckDistBtwBeams, "axCheckDistBtwBeams");
            axCheckDistBtwBeams.Name = "axCheckDistBtwBeams";
            axCheckDistBtwBeams.UseVisualStyleBackColor = true;
            axCheckDistBtwBeams.CheckedChanged += new EventHandler(axCheckDistBtwBeams_CheckedChanged);

            resources.ApplyResources(axDistBtwBeams, "axDistBtwBeams");
            axDistBtwBeams.Name = "axDistBtwBeams";
            axDistBtwBeams.OcxState = (AxHost.State)resources.GetObject("axDistBtwBeams.OcxState");
            axDistBtwBeams.ValueChanged += new EventHandler(axDistBtwBeams_ValueChanged);

            button1.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.TabStop = false;
            button1.UseVisualStyleBackColor = true;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button1;
            Controls.Add(axCheckBolts);
            Controls.Add(axBolts);
            Controls.Add(axCheckDistBtwBeams);
            Controls.Add(axDistBtwBeams);
            Controls.Add(button1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SingleGussetParametersDlg";
            ShowInTaskbar = false;
            ((ISupportInitialize)axBolts).EndInit();
            ((ISupportInitialize)axDistBtwBeams).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
