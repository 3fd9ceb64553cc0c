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
    /// Situation parameters of the moment end plate joint. Edits are written to the joint as they happen;
    /// the form offers only a cancel button and keeps no copy of the old values to restore.
    /// </summary>
    public class MomentEndPlateParametersDlg : Form
    {
        INodeStressAppModule m_pCurSMRule;

        private IContainer components;
        private CheckBox axCheckBolts;
        private AxBoltStandards axBolts;
        private CheckBox axCheckClearance;
        private AxAstUnitControl axClearance;
        private Button button1;

        public MomentEndPlateParametersDlg()
        {
            InitializeComponent();

            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Text = AstCrtlDb.Instance.readUPS_PRP(96364);

            // Sizes the bolt control to four combo rows plus 6 px, then stacks each row under the
            // one above, so the layout follows any DPI-driven height change.
            axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
            axClearance.Top = axBolts.Bottom + 6;
            axCheckClearance.Top = axClearance.Top + (axClearance.Height - axCheckClearance.Height) / 2;
            button1.Top = axClearance.Bottom + 12;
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

            axClearance.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

            object value = null;
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltType", ref value))
                axBolts.BoltStandard = (string)value;
            else
                axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltAssembly", ref value))
                axBolts.BoltSet = (string)value;
            else
                axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltGrade", ref value))
                axBolts.BoltMaterial = (string)value;
            else
                axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltDiameter", ref value))
                axBolts.BoltDiameter = (double)value;
            else
                axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            // Without an override the field shows the module's default, 0.0.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "PlateClearance", ref value))
                axClearance.DoubleValue = (double)value;
            else
                axClearance.DoubleValue = 0.0;

            // The bolt box is read from the diameter attribute only, as its handler sets all four
            // together. A change of Checked raises CheckedChanged, which writes the values just
            // loaded back to the joint with the override flags.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltDiameter");
            axCheckClearance.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "PlateClearance");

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
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");
        }

        private void axClearance_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "PlateClearance");
        }

        /// <summary>
        /// Stores the current bolt values, then sets the override flag of all four to 1 when
        /// checked and 0 when not. Failures are swallowed.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltDiameter", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltType", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltGrade", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltAssembly", axCheckBolts.Checked ? 1 : 0);
            } catch (Exception) {
            }
        }

        private void axCheckClearance_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "PlateClearance");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("PlateClearance", axCheckClearance.Checked ? 1 : 0);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MomentEndPlateParametersDlg));
            axCheckBolts = new CheckBox();
            axBolts = new AxBoltStandards();
            axCheckClearance = new CheckBox();
            axClearance = new AxAstUnitControl();
            button1 = new Button();
            ((ISupportInitialize)axBolts).BeginInit();
            ((ISupportInitialize)axClearance).BeginInit();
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

            resources.ApplyResources(axCheckClearance, "axCheckClearance");
            axCheckClearance.Name = "axCheckClearance";
            axCheckClearance.UseVisualStyleBackColor = true;
            axCheckClearance.CheckedChanged += new EventHandler(axCheckClearance_CheckedChanged);

            resources.ApplyResources(axClearance, "axClearance");
            axClearance.Name = "axClearance";
            axClearance.OcxState = (AxHost.State)resources.GetObject("axClearance.OcxState");
            axClearance.ValueChanged += new EventHandler(axClearance_ValueChanged);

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
            Controls.Add(axCheckClearance);
            Controls.Add(axClearance);
            Controls.Add(button1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MomentEndPlateParametersDlg";
            ShowInTaskbar = false;
            ((ISupportInitialize)axBolts).EndInit();
            ((ISupportInitialize)axClearance).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
