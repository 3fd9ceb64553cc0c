/*
 * Edits a joint's override parameters for one stress-module rule and writes every change straight
 * back to that rule's joint. setJoint must run first: it stores the rule, loads each control from
 * its stored override or a default, sets the override check boxes from the stored attributes, and
 * then enables or disables the controls. After that, each value-control event writes its current
 * value as an override parameter. Each check box event writes the paired value and then sets that
 * parameter's override attribute to 1 or 0. Every handler reads m_pCurSMRule, so no event may
 * reach a handler before setJoint has assigned it.
 */
using AstSTEELAUTOMATIONLib;
using System;
using System.Windows.Forms;

namespace NAJointDesign
{
    public partial class ShearPlateParametersDlg : Form
    {
        /// <summary>
        /// The rule whose Joint, cast to IStressModuleJoint, receives every read and write in this
        /// dialog; it is assigned only in setJoint.
        /// </summary>
        private INodeStressAppModule m_pCurSMRule;

        public ShearPlateParametersDlg()
        {
            InitializeComponent();
            // The window icon is taken from the running assembly's file.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(
                System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The caption is a string looked up in the database by a numeric id.
            string appName = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance
                .readUPS_PRP(96360);
            Text = appName;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            // The rule is stored before any control is set, so a change event raised while the
            // controls load already has a joint to write to.
            m_pCurSMRule = pVal;
            // The clearance control takes the joint's units manager and is given it before CutBack
            // is loaded into it.
            axClearance.Units = (ASTCONTROLSLib.IUnitsManager)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

            // Each lookup reuses this slot. When a lookup returns true, the cast that follows
            // assumes the stored type: string for the bolt texts, double for the diameter and
            // CutBack, int for the combo indexes and the stiffener flag.
            object oValOvrd = null;

            // Each bolt property without an override falls back to the defaults in group 401 under
            // its own key, so a joint can mix overridden and default bolt fields.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref oValOvrd))
                axBolts.BoltStandard = (string)oValOvrd;
            else
                axBolts.BoltStandard = JointDesignUtils.ASDefaultsProvider.Instance
                    .GetDefaultString(401, "Norm");
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref oValOvrd))
                axBolts.BoltSet = (string)oValOvrd;
            else
                axBolts.BoltSet = JointDesignUtils.ASDefaultsProvider.Instance
                    .GetDefaultString(401, "Garnitur");
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref oValOvrd))
                axBolts.BoltMaterial = (string)oValOvrd;
            else
                axBolts.BoltMaterial = JointDesignUtils.ASDefaultsProvider.Instance
                    .GetDefaultString(401, "Material");
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref oValOvrd))
                axBolts.BoltDiameter = (double)oValOvrd;
            else
                axBolts.BoltDiameter = JointDesignUtils.ASDefaultsProvider.Instance
                    .GetDefaultDouble(401, "Diameter");

            // Both combos fall back to index 0 when no override is stored.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "ChangeSide", ref oValOvrd))
                axPlateSide.comboIndex = (int)oValOvrd;
            else
                axPlateSide.comboIndex = 0;

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "PlateType", ref oValOvrd))
                axPlateShape.comboIndex = (int)oValOvrd;
            else
                axPlateShape.comboIndex = 0;

            // The flag is stored as an int, and only the value 1 reads as checked. The handlers
            // write it back as 1 or 0.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "CreateStiffener", ref oValOvrd))
                axCreateStiffener.Value = ((int)oValOvrd == 1);
            else
                axCreateStiffener.Value = false;

            // Without a stored CutBack the clearance starts at 0.0.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "CutBack", ref oValOvrd))
                axClearance.DoubleValue = (double)oValOvrd;
            else
                axClearance.DoubleValue = 0.0;

            // The single bolts check box reflects only the BoltsDiameter attribute, because its
            // handler always sets the attributes of all four bolt parameters together. Setting
            // Checked to a different value raises CheckedChanged, which writes the value and the
            // attribute back to the joint.
            axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
            axCheckPlateSide.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "ChangeSide");
            axCheckPlateShape.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "PlateType");
            axCheckCreateStiffener.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "CreateStiffener");
            axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "CutBack");

            // Every top-level control follows the read-only flag, including the Cancel button.
            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = !bReadOnly;
            }
            axBolts.Enabled = !bReadOnly;
            axPlateSide.Enabled = !bReadOnly;
            axPlateShape.Enabled = !bReadOnly;
            axCreateStiffener.Enabled = !bReadOnly;
            axClearance.Enabled = !bReadOnly;
        }

        // ActiveX event handlers
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }
        /// <summary>
        /// Like the diameter handler, each bolt event writes all four bolt properties, so the joint
        /// receives the control's full current bolt selection whichever property changed.
        /// </summary>
        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }
        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }
        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }
        /// <summary>
        /// The selected combo index is stored as an int, the same type setJoint casts it back to.
        /// </summary>
        private void axPlateSide_SelChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axPlateSide.comboIndex, "ChangeSide");
        }
        /// <summary>
        /// The plate shape index is written under PlateType and read back as an int in setJoint.
        /// </summary>
        private void axPlateShape_SelChange(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axPlateShape.comboIndex, "PlateType");
        }
        /// <summary>
        /// The check state is written as 1 or 0 to match how setJoint reads CreateStiffener.
        /// </summary>
        private void axCreateStiffener_Clicked(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCreateStiffener.Value ? 1 : 0, "CreateStiffener");
        }
        /// <summary>
        /// The clearance is written as a double under CutBack.
        /// </summary>
        private void axClearance_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam((double)axClearance.DoubleValue, "CutBack");
        }

        // CheckBox event handlers
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // The current bolt values are written before the attributes, so the stored overrides
            // match what the dialog shows when the override is switched on. Checked maps to 1 and
            // unchecked to 0 on all four bolt attributes. Any exception is caught and ignored, so
            // if a call fails partway, the writes before it stay in place.
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The side index is written first, then the ChangeSide attribute is set from the check
        /// box. Failures are ignored.
        /// </summary>
        private void axCheckPlateSide_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axPlateSide.comboIndex, "ChangeSide");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("ChangeSide", axCheckPlateSide.Checked ? 1 : 0);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The shape index is stored, and then the PlateType attribute follows the check box.
        /// </summary>
        private void axCheckPlateShape_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axPlateShape.comboIndex, "PlateType");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("PlateType", axCheckPlateShape.Checked ? 1 : 0);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The stiffener value is written as 1 or 0 before its attribute is set from the check box.
        /// </summary>
        private void axCheckCreateStiffener_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCreateStiffener.Value ? 1 : 0, "CreateStiffener");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("CreateStiffener", axCheckCreateStiffener.Checked ? 1 : 0);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The clearance value is written first, then the CutBack attribute is set to 1 or 0 from
        /// the check box. Failures are ignored.
        /// </summary>
        private void axCheckClearance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam((double)axClearance.DoubleValue, "CutBack");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBack", axCheckClearance.Checked ? 1 : 0);
            }
            catch (Exception) { }
        }
    }
}
