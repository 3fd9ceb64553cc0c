/*
 * A fixed-size dialog for the override parameters of a double-sided end plate joint: bolt
 * standard, set, material and diameter, and one plate clearance value. The constructor builds and
 * positions the controls, and setJoint must then bind the dialog to a rule before any change
 * handler runs, since every handler reaches the joint through m_pCurSMRule. setJoint fills each
 * control from the joint's override when one exists, otherwise from a default. After that, each
 * control edit writes straight back to the joint, and the two checkboxes set the override
 * attribute flags of their parameters.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace NAJointDesign
{
    public class DoubleSideEndPlateParametersDlg : Form
    {
        /// <summary>
        /// Rule whose joint is read and written by every handler; null until setJoint is called.
        /// </summary>
        private AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;
        private IContainer components;
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private AxASTCONTROLSLib.AxAstUnitControl axClearance;
        private CheckBox axCheckBolts;
        private CheckBox axCheckClearance;

        public DoubleSideEndPlateParametersDlg()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            // The window title comes from an AstCrtlDb lookup by this numeric id.
            string sPRP96355 = AstCrtlDb.Instance.readUPS_PRP(96355);
            Text = sPRP96355;
            // Sizes the bolt control to four combo-box rows plus 6 pixels; a row height of 21
            // gives 21 * 4 + 6 = 90.
            axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
            // Stacks the clearance control 1 pixel below the bolt control, so both follow the
            // computed height.
            axClearance.Top = axBolts.Bottom + 1;
            // Centres the checkbox vertically beside the clearance control; heights 24 and 17 give
            // an offset of (24 - 17) / 2 = 3 with integer division.
            axCheckClearance.Top = axClearance.Top + (axClearance.Height - axCheckClearance.Height) / 2;
        }

        public void setJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule pVal, bool bReadOnly)
        {
            // Stored before any control value is set, so a change event raised while filling the
            // controls finds a bound rule.
            m_pCurSMRule = pVal;
            // The joint's units object is cast through object because it comes from a different
            // COM interop type than the one the unit control expects.
            axClearance.Units = (ASTCONTROLSLib.IUnitsManager)(object)((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).Units;
            object value = null;

            // getOvrdJointParameter returns true and fills value by ref when the joint carries
            // that override; the same value variable is reused for each lookup.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref value))
                axBolts.BoltStandard = (string)value;
            else
                axBolts.BoltStandard = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref value))
                axBolts.BoltSet = (string)value;
            else
                axBolts.BoltSet = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref value))
                axBolts.BoltMaterial = (string)value;
            else
                axBolts.BoltMaterial = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material");

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref value))
                axBolts.BoltDiameter = (double)value;
            else
                axBolts.BoltDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            // Both clearance parameters feed the one control, so the value left after the
            // PlateClearance2 step is what is shown, and it is 0.0 when that override is absent.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "PlateClearance1", ref value))
                axClearance.DoubleValue = (double)value;
            else
                axClearance.DoubleValue = 0.0;

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "PlateClearance2", ref value))
                axClearance.DoubleValue = (double)value;
            else
                axClearance.DoubleValue = 0.0;

            // The bolt checkbox reflects only the BoltsDiameter attribute, although its handler
            // sets the flag on all four bolt parameters.
            axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
            axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "PlateClearance1");
            axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "PlateClearance2");

            // Read-only mode turns off every control on the form, and false turns them back on.
            foreach (object control in this.Controls)
            {
                ((Control)control).Enabled = !bReadOnly;
            }
            axBolts.Enabled = !bReadOnly;
            axClearance.Enabled = !bReadOnly;
        }

        /// <summary>
        /// Whichever bolt property changed, all four current values are written, so the joint
        /// always holds the full combination shown in the control; the other three bolt handlers do
        /// the same.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// One control value is written to both clearance parameters, which keeps the two sides
        /// equal.
        /// </summary>
        private void axClearance_ValueChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "PlateClearance1");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "PlateClearance2");
        }

        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from the joint calls is discarded, so the checkbox keeps its new state
            // even if the joint was only partly updated.
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", axCheckBolts.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", axCheckBolts.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", axCheckBolts.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckClearance_CheckedChanged(object sender, EventArgs e)
        {
            // Each clearance parameter gets its value written before its attribute flag, and the
            // same checkbox state sets the flag for both sides; as above, exceptions are
            // discarded.
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "PlateClearance1");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("PlateClearance1", axCheckClearance.Checked ? 1 : 0);

                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "PlateClearance2");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("PlateClearance2", axCheckClearance.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the designer-held components before the base form disposes itself and its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four controls, restores the ActiveX controls' saved state from resources
        /// between BeginInit and EndInit, and wires the change handlers, so the handlers are live
        /// as soon as the constructor returns.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DoubleSideEndPlateParametersDlg));
            axBolts = new global::AxASTCONTROLSLib.AxBoltStandards();
            axClearance = new global::AxASTCONTROLSLib.AxAstUnitControl();
            axCheckBolts = new CheckBox();
            axCheckClearance = new CheckBox();
            ((ISupportInitialize)(axBolts)).BeginInit();
            ((ISupportInitialize)(axClearance)).BeginInit();
            SuspendLayout();
            // 
            // axBolts
            // 
            resources.ApplyResources(axBolts, "axBolts");
            axBolts.Name = "axBolts";
            axBolts.OcxState = ((AxHost.State)(resources.GetObject("axBolts.OcxState")));
            axBolts.BoltDiameterChanged += axBolts_BoltDiameterChanged;
            axBolts.BoltStandardChanged += axBolts_BoltStandardChanged;
            axBolts.BoltMaterialChanged += axBolts_BoltMaterialChanged;
            axBolts.BoltSetChanged += axBolts_BoltSetChanged;
            // 
            // axClearance
            // 
            resources.ApplyResources(axClearance, "axClearance");
            axClearance.Name = "axClearance";
            axClearance.OcxState = ((AxHost.State)(resources.GetObject("axClearance.OcxState")));
            axClearance.ValueChanged += axClearance_ValueChanged;
            // 
            // axCheckBolts
            // 
            resources.ApplyResources(axCheckBolts, "axCheckBolts");
            axCheckBolts.Name = "axCheckBolts";
            axCheckBolts.UseVisualStyleBackColor = true;
            axCheckBolts.CheckedChanged += axCheckBolts_CheckedChanged;
            // 
            // axCheckClearance
            // 
            resources.ApplyResources(axCheckClearance, "axCheckClearance");
            axCheckClearance.Name = "axCheckClearance";
            axCheckClearance.UseVisualStyleBackColor = true;
            axCheckClearance.CheckedChanged += axCheckClearance_CheckedChanged;
            // 
            // DoubleSideEndPlateParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(axCheckClearance);
            Controls.Add(axCheckBolts);
            Controls.Add(axClearance);
            Controls.Add(axBolts);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DoubleSideEndPlateParametersDlg";
            ShowInTaskbar = false;
            ((ISupportInitialize)(axBolts)).EndInit();
            ((ISupportInitialize)(axClearance)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
