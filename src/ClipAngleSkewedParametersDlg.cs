/*
 * Edits the override parameters of one joint's stress-module rule. setJoint stores the rule in
 * m_pCurSMRule, fills each control from its override or a default, sets each checkbox from the
 * override attribute flag, and enables or disables the controls. From then on every control event
 * writes straight back to the joint: value controls call SetOvrdJointParam, and checkboxes write
 * the current value and then SetOvrdJointParamAttr with 1 or 0. setJoint must run before any
 * handler fires, because every handler dereferences m_pCurSMRule.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace NAJointDesign
{
    public partial class ClipAngleSkewedParametersDlg : Form
    {
        /// <summary>
        /// Rule whose Joint receives every write from this dialog; null until setJoint assigns it,
        /// and each handler casts its Joint to IStressModuleJoint before calling it.
        /// </summary>
        private AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;

        /// <summary>
        /// Builds the form, then replaces the designer's icon with the one associated with the
        /// running assembly and its caption with the string from readUPS_PRP, hides the Cancel
        /// button and restacks the rows by measured heights.
        /// </summary>
        public ClipAngleSkewedParametersDlg()
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            string str = AstCrtlDb.Instance.readUPS_PRP(96353);
            Text = str;

            button1.Visible = false;

            // Bolt block height is four combo rows plus 6 px, e.g. a client height of 21 gives 21
            // * 4 + 6 = 90; every later row is placed relative to the one above, so this must run
            // first.
            axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
            axNoAngles.Top = axBolts.Bottom + 1;
            // Centres the checkbox on its row: Top + (rowHeight - boxHeight) / 2, e.g. 21 and 14
            // give an offset of 3 after integer division.
            axCheckNoAngles.Top = axNoAngles.Top + (axNoAngles.Height - axCheckNoAngles.Height) / 2;
            // This row is placed 5 px below the previous checkbox's bottom rather than 1 px below
            // the previous control, unlike the rows that follow.
            axLongLegSide.Top = axCheckNoAngles.Bottom + 5;
            axCheckLongLegSide.Top = axLongLegSide.Top + (axLongLegSide.Height - axCheckLongLegSide.Height) / 2;
            axConnectionType.Top = axLongLegSide.Bottom + 1;
            axCheckConnectionType.Top = axConnectionType.Top + (axConnectionType.Height - axCheckConnectionType.Height) / 2;
            axBoltStagger.Top = axConnectionType.Bottom + 1;
            axCheckBoltStagger.Top = axBoltStagger.Top + (axBoltStagger.Height - axCheckBoltStagger.Height) / 2;
            axClearance.Top = axBoltStagger.Bottom + 1;
            axCheckClearance.Top = axClearance.Top + (axClearance.Height - axCheckClearance.Height) / 2;
        }

        /// <summary>
        /// Binds the dialog to pVal and loads every control; bReadOnly only controls enabling,
        /// since the handlers themselves do not check it.
        /// </summary>
        public void setJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule pVal, bool bReadOnly)
        {
            // Assigned before any control is set, so change events raised while loading already
            // find a rule to write to.
            m_pCurSMRule = pVal;
            // Clearance values are shown in the joint's own units; the cast goes through object
            // because the two interop interfaces are unrelated types.
            axClearance.Units = (ASTCONTROLSLib.IUnitsManager)(object)((AstSTEELAUTOMATIONLib.IStressModuleJoint)(m_pCurSMRule.Joint)).Units;

            // Reused for every lookup; getOvrdJointParameter returns true and fills it only when
            // the rule holds an override for that key.
            object varValue = null;
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref varValue))
            {
                axBolts.BoltStandard = (string)varValue;
            }
            else
            {
                // Without an override the bolt fields come from the defaults provider's section
                // 401, one key per field.
                axBolts.BoltStandard = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");
            }

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref varValue))
            {
                axBolts.BoltSet = (string)varValue;
            }
            else
            {
                axBolts.BoltSet = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");
            }

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref varValue))
            {
                axBolts.BoltMaterial = (string)varValue;
            }
            else
            {
                axBolts.BoltMaterial = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material");
            }

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref varValue))
            {
                axBolts.BoltDiameter = (double)varValue;
            }
            else
            {
                axBolts.BoltDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            }
            // Combo indexes fall back to 0, and the clearance below to 0.0, when no override
            // exists.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "NoAngles", ref varValue))
            {
                axNoAngles.comboIndex = (int)varValue;
            }
            else
            {
                axNoAngles.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "LongLegSide", ref varValue))
            {
                axLongLegSide.comboIndex = (int)varValue;
            }
            else
            {
                axLongLegSide.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "WeldedAt", ref varValue))
            {
                axConnectionType.comboIndex = (int)varValue;
            }
            else
            {
                axConnectionType.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStagger", ref varValue))
            {
                axBoltStagger.comboIndex = (int)varValue;
            }
            else
            {
                axBoltStagger.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "CutBack", ref varValue))
            {
                axClearance.DoubleValue = (double)varValue;
            }
            else
            {
                axClearance.DoubleValue = 0.0;
            }
            // Only the BoltsDiameter attribute decides the bolt checkbox, though its handler sets
            // all four bolt attributes. Assigning Checked raises CheckedChanged when the value
            // changes, so loading can write values and attributes back to the joint.
            axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
            axCheckNoAngles.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "NoAngles");
            axCheckLongLegSide.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "LongLegSide");
            axCheckConnectionType.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "WeldedAt");
            axCheckBoltStagger.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsStagger");
            axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "CutBack");
            // Toggles every top-level control, then repeats it for the hosted ActiveX controls.
            foreach (Control child in Controls)
            {
                child.Enabled = !bReadOnly;

            }
            axBolts.Enabled = !bReadOnly;
            axNoAngles.Enabled = !bReadOnly;
            axLongLegSide.Enabled = !bReadOnly;
            axConnectionType.Enabled = !bReadOnly;
            axBoltStagger.Enabled = !bReadOnly;
            axClearance.Enabled = !bReadOnly;

        }

        /// <summary>
        /// Any one bolt property change rewrites all four bolt parameters from the control, so
        /// standard, material, set and diameter are stored together.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler.
        /// </summary>
        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler.
        /// </summary>
        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler.
        /// </summary>
        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Stores the selected index, not its text, under NoAngles.
        /// </summary>
        private void axNoAngles_SelChange(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axNoAngles.comboIndex, "NoAngles");
        }

        private void axLongLegSide_SelChange(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axLongLegSide.comboIndex, "LongLegSide");
        }

        /// <summary>
        /// The connection type combo's index is stored under the key WeldedAt.
        /// </summary>
        private void axConnectionType_SelChange(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axConnectionType.comboIndex, "WeldedAt");
        }

        private void axBoltStagger_SelChange(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBoltStagger.comboIndex, "BoltsStagger");
        }

        /// <summary>
        /// The clearance control's value is stored under the key CutBack, in the units taken from
        /// the joint in setJoint.
        /// </summary>
        private void axClearance_ValueChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "CutBack");
        }

        /// <summary>
        /// Writes the current bolt values first, so the flagged overrides hold what the control
        /// shows, then sets the attribute of all four bolt keys to 1 when checked or 0 when
        /// cleared.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from the joint calls is discarded. Writes made before it stay applied,
            // and the checkbox keeps its new state.
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");

                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", (axCheckBolts.Checked ? 1 : 0));
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", (axCheckBolts.Checked ? 1 : 0));
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", (axCheckBolts.Checked ? 1 : 0));
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", (axCheckBolts.Checked ? 1 : 0));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes the current index, then the NoAngles attribute as 1 or 0; exceptions are
        /// swallowed as in the bolt handler.
        /// </summary>
        private void axCheckNoAngles_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axNoAngles.comboIndex, "NoAngles");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("NoAngles", (axCheckNoAngles.Checked ? 1 : 0));
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the current index, then the LongLegSide attribute as 1 or 0; exceptions are
        /// swallowed.
        /// </summary>
        private void axCheckLongLegSide_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axLongLegSide.comboIndex, "LongLegSide");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("LongLegSide", (axCheckLongLegSide.Checked ? 1 : 0));
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the connection type index and the attribute, both under WeldedAt; exceptions are
        /// swallowed.
        /// </summary>
        private void axCheckConnectionType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axConnectionType.comboIndex, "WeldedAt");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("WeldedAt", (axCheckConnectionType.Checked ? 1 : 0));
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the current index, then the BoltsStagger attribute as 1 or 0; exceptions are
        /// swallowed.
        /// </summary>
        private void axCheckBoltStagger_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBoltStagger.comboIndex, "BoltsStagger");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStagger", (axCheckBoltStagger.Checked ? 1 : 0));
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the clearance value, then the attribute, both under CutBack; exceptions are
        /// swallowed.
        /// </summary>
        private void axCheckClearance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "CutBack");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBack", (axCheckClearance.Checked ? 1 : 0));
            }

            catch (Exception)
            {
            }
        }
    }
}
