/*
 * Dialog for editing a joint's bolt settings. setJoint stores the joint module, then fills the
 * bolt control with each value from the joint's override parameters, or with the default from
 * group 401 when none is found. It also sets the checkbox from the BoltsDiameter override
 * attribute and enables or disables the controls. After that, every change in the bolt control or
 * checkbox writes all four bolt values back to the same joint. setJoint must therefore run before
 * the user can raise any event.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;

namespace NAJointDesign
{
    public partial class FrontPlateSpliceParametersDlg : Form
    {
        /// <summary>
        /// Joint module being edited, assigned by setJoint and read by every event handler; any
        /// handler fired while it is still null throws NullReferenceException.
        /// </summary>
        private INodeStressAppModule m_pCurSMRule;
        public FrontPlateSpliceParametersDlg()
        {
            this.InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(Assembly
              .GetExecutingAssembly().Location);

            string s = AstCrtlDb.Instance.readUPS_PRP(96357);
            Text = s;
            // Sized to four combo-box rows plus 6 pixels, so a row height of 21 gives 4*21+6 = 90.
            axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts)*4 + 6;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            // Stored before the bolt properties are set, so if the control raises its change
            // events during loading, the handlers already have a joint to write to.
            m_pCurSMRule = pVal;
            // Reused by all four lookups; each branch casts it straight to string or double, so a
            // stored value of another type throws InvalidCastException.
            object pParam = null;

            // Get Bolts Parameters from Ovrd Params of APP module
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref pParam))
                axBolts.BoltStandard = (string)pParam;
            else
                axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(
                  401, "Norm");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref pParam))
                axBolts.BoltSet = (string)pParam;
            else
                axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(
                  401, "Garnitur");

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref pParam))
                axBolts.BoltMaterial = (string)pParam;
            else
                axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(
                  401, "Material");

            // The unboxing cast needs a boxed double exactly; a boxed int or float here would
            // throw.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref pParam))
                axBolts.BoltDiameter = (double)pParam;
            else
                axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(
                  401, "Diameter");

            // Only the BoltsDiameter attribute is read, although the checkbox handler writes the
            // attribute to all four keys.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule,
              "BoltsDiameter");

            // Read-only mode disables every child control, not only the bolt control and checkbox.
            foreach (Control ctrl in Controls)
                ctrl.Enabled = !bReadOnly;

            axBolts.Enabled = !bReadOnly;
        }

        /// <summary>
        /// Each bolt handler writes all four values, not just the changed one, so the joint always
        /// holds the control's complete current combination.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");

                // The checkbox maps to attribute 1 when checked and 0 when cleared, applied to all
                // four bolt keys.
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsDiameter", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsStandard", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsMaterial", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsSet", axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            {
                ;
            }
        }
    }
}
