/*
 * Edits the bolt choice and three distances of a triple gusset joint, writing each change straight
 * into the joint's override parameters. The host must call setJoint before showing the form: it
 * stores the module in m_pCurSMRule, fills the controls from overrides or defaults, then sets the
 * check boxes, whose CheckedChanged handlers push those values back with override flags of 1 or 0.
 * After that, value handlers write single parameters as the user edits, and check-box handlers set
 * or clear the flags. Both bolt handlers write the four keys GDBoltsStandard, GDBoltsSet,
 * GDBoltsMaterial and GDDiameter as a group, while each distance control maps onto one key,
 * Dist2Diag1 to Dist2Diag3.
 */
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
    /// Situation parameters of the triple gusset joint. Edits are written to the joint as they happen;
    /// the form offers only a cancel button and keeps no copy of the old values to restore.
    /// </summary>
    public class TripleGussetParametersDlg : Form
    {
        /// <summary>
        /// Set only by setJoint, and every handler reaches the joint through it.
        /// </summary>
        INodeStressAppModule m_pCurSMRule;

        private IContainer components;
        private CheckBox axCheckBolts;
        private AxBoltStandards axBolts;
        /// <summary>
        /// Each check box pairs with the unit control of the same number; ticking it flags that
        /// distance as an override.
        /// </summary>
        private CheckBox axCheckCutBack1;
        private AxAstUnitControl axCutBack1;
        private CheckBox axCheckCutBack2;
        private AxAstUnitControl axCutBack2;
        private CheckBox axCheckCutBack3;
        private AxAstUnitControl axCutBack3;
        private Button button1;

        public TripleGussetParametersDlg()
        {
            InitializeComponent();

            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Text = AstCrtlDb.Instance.readUPS_PRP(96679);

            // Sizes the bolt control to four combo rows plus 6 px, then stacks each row under the
            // one above, so the layout follows any DPI-driven height change.
            axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
            // Worked example: if GetComboBoxClientRectHeight returns 21, axBolts becomes 21 * 4 +
            // 6 = 90 high; with its Top at 10 its Bottom is 100, so axCutBack1.Top becomes 106.
            axCutBack1.Top = axBolts.Bottom + 6;
            // Centres the check box on its row with integer division: a 24 px control and a 17 px
            // box give an offset of (24 - 17) / 2 = 3.
            axCheckCutBack1.Top = axCutBack1.Top + (axCutBack1.Height - axCheckCutBack1.Height) / 2;
            axCutBack2.Top = axCutBack1.Bottom + 6;
            axCheckCutBack2.Top = axCutBack2.Top + (axCutBack2.Height - axCheckCutBack2.Height) / 2;
            axCutBack3.Top = axCutBack2.Bottom + 6;
            axCheckCutBack3.Top = axCutBack3.Top + (axCutBack3.Height - axCheckCutBack3.Height) / 2;
            // The button sits 12 px below the last row, and the client height ends 12 px below the
            // button, with the designer width kept.
            button1.Top = axCutBack3.Bottom + 12;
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

            // The same joint units object is given to all three distance controls, so they show
            // and take values in the joint's units.
            axCutBack1.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;
            axCutBack2.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;
            axCutBack3.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

            // One holder serves every lookup; each branch reads it only when getOvrdJointParameter
            // returned true, so a value left over from an earlier key is never used.
            object value = null;
            // Without an override, each bolt field falls back to the defaults provider under group
            // 401, with the key names shown.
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

            // The diameter is unboxed as a double and the other three bolt values are cast to
            // string, so a stored override of another type throws InvalidCastException here.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDDiameter", ref value))
                axBolts.BoltDiameter = (double)value;
            else
                axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            // Without an override the field shows the module's default, 20.0.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "Dist2Diag1", ref value))
                axCutBack1.DoubleValue = (double)value;
            else
                axCutBack1.DoubleValue = 20.0;

            // Without an override the field shows the module's default, 20.0.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "Dist2Diag2", ref value))
                axCutBack2.DoubleValue = (double)value;
            else
                axCutBack2.DoubleValue = 20.0;

            // Without an override the field shows the module's default, 20.0.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "Dist2Diag3", ref value))
                axCutBack3.DoubleValue = (double)value;
            else
                axCutBack3.DoubleValue = 20.0;

            // The bolt box is read from the diameter attribute only, as its handler sets all four
            // together. A change of Checked raises CheckedChanged, which writes the values just
            // loaded back to the joint with the override flags.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "GDDiameter");
            // A new CheckBox starts unchecked and CheckedChanged fires only on a real change, so a
            // false attribute leaves the joint as it is, while a true one rewrites the loaded
            // value and sets its flag to 1.
            axCheckCutBack1.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "Dist2Diag1");
            axCheckCutBack2.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "Dist2Diag2");
            axCheckCutBack3.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "Dist2Diag3");

            // Covers every control on the form, the cancel button included.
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

        /// <summary>
        /// Writes only the value; the override flag stays as it was and changes only through
        /// axCheckCutBack1.
        /// </summary>
        private void axCutBack1_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack1.DoubleValue, "Dist2Diag1");
        }

        private void axCutBack2_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack2.DoubleValue, "Dist2Diag2");
        }

        private void axCutBack3_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack3.DoubleValue, "Dist2Diag3");
        }

        /// <summary>
        /// Stores the current bolt values, then sets the override flag of all four to 1 when
        /// checked and 0 when not. Failures are swallowed.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // One try covers all eight calls, so a failure part way keeps the earlier writes,
            // skips the rest and shows no message.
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

        /// <summary>
        /// The value is written before the flag, so when the box is ticked the joint already holds
        /// the distance now shown.
        /// </summary>
        private void axCheckCutBack1_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack1.DoubleValue, "Dist2Diag1");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("Dist2Diag1", axCheckCutBack1.Checked ? 1 : 0);
            } catch (Exception) {
            }
        }

        private void axCheckCutBack2_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack2.DoubleValue, "Dist2Diag2");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("Dist2Diag2", axCheckCutBack2.Checked ? 1 : 0);
            } catch (Exception) {
            }
        }

        private void axCheckCutBack3_CheckedChanged(object sender, EventArgs e)
        {
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack3.DoubleValue, "Dist2Diag3");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("Dist2Diag3", axCheckCutBack3.Checked ? 1 : 0);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// components is disposed only when it is non-null; the hosted controls are released by
        /// base.Dispose through the form's Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires every handler before setJoint runs, which is why loading
        /// values in setJoint can already raise those handlers. BeginInit and EndInit wrap the
        /// ActiveX controls so that their OcxState from resources is applied before they finish
        /// initialising.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TripleGussetParametersDlg));
            axCheckBolts = new CheckBox();
            axBolts = new AxBoltStandards();
            axCheckCutBack1 = new CheckBox();
            axCutBack1 = new AxAstUnitControl();
            axCheckCutBack2 = new CheckBox();
            axCutBack2 = new AxAstUnitControl();
            axCheckCutBack3 = new CheckBox();
            axCutBack3 = new AxAstUnitControl();
            button1 = new Button();
            ((ISupportInitialize)axBolts).BeginInit();
            ((ISupportInitialize)axCutBack1).BeginInit();
            ((ISupportInitialize)axCutBack2).BeginInit();
            ((ISupportInitialize)axCutBack3).BeginInit();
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

            resources.ApplyResources(axCheckCutBack1, "axCheckCutBack1");
            axCheckCutBack1.Name = "axCheckCutBack1";
            axCheckCutBack1.UseVisualStyleBackColor = true;
            axCheckCutBack1.CheckedChanged += new EventHandler(axCheckCutBack1_CheckedChanged);

            resources.ApplyResources(axCutBack1, "axCutBack1");
            axCutBack1.Name = "axCutBack1";
            axCutBack1.OcxState = (AxHost.State)resources.GetObject("axCutBack1.OcxState");
            axCutBack1.ValueChanged += new EventHandler(axCutBack1_ValueChanged);

            resources.ApplyResources(axCheckCutBack2, "axCheckCutBack2");
            axCheckCutBack2.Name = "axCheckCutBack2";
            axCheckCutBack2.UseVisualStyleBackColor = true;
            axCheckCutBack2.CheckedChanged += new EventHandler(axCheckCutBack2_CheckedChanged);

            resources.ApplyResources(axCutBack2, "axCutBack2");
            axCutBack2.Name = "axCutBack2";
            axCutBack2.OcxState = (AxHost.State)resources.GetObject("axCutBack2.OcxState");
            axCutBack2.ValueChanged += new EventHandler(axCutBack2_ValueChanged);

            resources.ApplyResources(axCheckCutBack3, "axCheckCutBack3");
            axCheckCutBack3.Name = "axCheckCutBack3";
            axCheckCutBack3.UseVisualStyleBackColor = true;
            axCheckCutBack3.CheckedChanged += new EventHandler(axCheckCutBack3_CheckedChanged);

            resources.ApplyResources(axCutBack3, "axCutBack3");
            axCutBack3.Name = "axCutBack3";
            axCutBack3.OcxState = (AxHost.State)resources.GetObject("axCutBack3.OcxState");
            axCutBack3.ValueChanged += new EventHandler(axCutBack3_ValueChanged);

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
            Controls.Add(axCheckCutBack1);
            Controls.Add(axCutBack1);
            Controls.Add(axCheckCutBack2);
            Controls.Add(axCutBack2);
            Controls.Add(axCheckCutBack3);
            Controls.Add(axCutBack3);
            Controls.Add(button1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TripleGussetParametersDlg";
            ShowInTaskbar = false;
            ((ISupportInitialize)axBolts).EndInit();
            ((ISupportInitialize)axCutBack1).EndInit();
            ((ISupportInitialize)axCutBack2).EndInit();
            ((ISupportInitialize)axCutBack3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
