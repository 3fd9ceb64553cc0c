/*
 * Shows a bolt-selection dialog for a joint and writes every choice back to that joint as
 * overridden parameters. setJoint must run before any change handler can act, because each handler
 * uses m_pCurSMRule. setJoint fills the control from the joint's overrides and falls back to
 * defaults record 401 for any value that has none. Every bolt handler writes all four values
 * (standard, set, grade, diameter), not only the one that changed. The check box writes the same
 * four values and then marks each of them as overridden or not.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using AstDocReport;

namespace NAJointDesign
{
    public partial class GableWallEPParametersDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Defaults record read for any bolt value the joint has not overridden; "Norm",
        /// "Garnitur", "Material" and "Diameter" are field names within it.
        /// </summary>
        private const int DefaultsConnectionBoltRecord = 401;

        /// <summary>
        /// Joint being edited; it stays null until setJoint runs.
        /// </summary>
        INodeStressAppModule m_pCurSMRule = null;
        public  GableWallEPParametersDlg()
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(
                System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The caption is read at run time, replacing any text that InitializeComponent applied
            // from resources.
            string dialogCaption = AstCrtlDb.Instance.readUPS_PRP(96358);
            this.Text            = dialogCaption;

            // Hide the bolts override button
            this.button1.Visible = false;

            // Fixing AxBoltStandards height
            axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        { 
            // Stored before the control is filled, so any change event raised during loading has a
            // joint to write to.
            m_pCurSMRule = pVal;
            object objValue      = null;

            // A true result means objValue now holds the override. It is cast to string, so a
            // stored value of another type throws here. objValue is reused by each of the four
            // lookups.
            if(true == Utils.getOvrdJointParameter(m_pCurSMRule, "BoltType", ref objValue))
                axBolts.BoltStandard = (string)objValue;
            else
                axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(DefaultsConnectionBoltRecord, "Norm");

            if(true == Utils.getOvrdJointParameter(m_pCurSMRule, "BoltAssembly", ref objValue))
                axBolts.BoltSet = (string)objValue;
            else
                axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(DefaultsConnectionBoltRecord, "Garnitur");

            if(true == Utils.getOvrdJointParameter(m_pCurSMRule, "BoltGrade", ref objValue))
                axBolts.BoltMaterial = (string)objValue;
            else
                axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(DefaultsConnectionBoltRecord, "Material");

            if(true == Utils.getOvrdJointParameter(m_pCurSMRule, "BoltDiameter", ref objValue))
                axBolts.BoltDiameter = (double)objValue;
            else
                axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(DefaultsConnectionBoltRecord, "Diameter");

            // The single check box reflects only the BoltDiameter attribute, although the handler
            // sets all four. If this changes Checked, WinForms raises CheckedChanged, which writes
            // the values back to the joint.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltDiameter");

            // Every control on the form, axBolts included, is disabled when bReadOnly is true and
            // enabled otherwise.
            foreach (Control item in this.Controls)
            {
                item.Enabled = !bReadOnly;
            }
            axBolts.Enabled = !bReadOnly;
        }

        /// <summary>
        /// The other three bolt handlers repeat these four writes, so any edit stores the control's
        /// full current selection.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");
        }

        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from the joint calls is swallowed. The box keeps its new state even if
            // some writes did not take effect.
            try
            {
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltType");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltGrade");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltAssembly");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltDiameter");

                // Attribute 1 when checked and 0 otherwise, applied the same way to all four
                // parameters.
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltType", (axCheckBolts.Checked == true) ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltGrade", (axCheckBolts.Checked == true) ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltAssembly", (axCheckBolts.Checked == true) ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltDiameter", (axCheckBolts.Checked == true) ? 1 : 0);
            }
            catch (System.Exception)
            {
            }  
        }
    }
}
