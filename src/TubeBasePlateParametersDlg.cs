/*
 * A fixed-size dialog that edits the anchor bolt standard, assembly, grade and diameter of one
 * joint through an ActiveX bolt picker and a check box. setJoint stores the joint module and fills
 * the picker: for each of the four values it uses the joint's stored override if there is one, and
 * otherwise the anchor defaults. Every change event on the picker writes all four current values
 * back as joint overrides. Toggling the check box does the same and also sets the override flag of
 * all four on or off. The handlers use m_pCurSMRule, so setJoint has to run before the user can
 * edit anything.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using System.ComponentModel;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace NAJointDesign
{
    public class TubeBasePlateParametersDlg : Form
    {
        /// <summary>
        /// Joint module received in setJoint; every event handler reads and writes overrides
        /// through its Joint.
        /// </summary>
        INodeStressAppModule m_pCurSMRule;
        private System.ComponentModel.IContainer components;

        public TubeBasePlateParametersDlg()
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);

            string sTitle = AstCrtlDb.Instance.readUPS_PRP(96827);
            this.Text = sTitle;

            // Sizes the picker to four combo box rows plus 6 pixels. For example, a row height of
            // 20 gives a height of 86.
            axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            // Stored first because the property setters and the Checked assignment below can raise
            // handlers that use this field.
            m_pCurSMRule = pVal;

            // Shared out-buffer for the four lookups. It is overwritten only when a lookup
            // succeeds.
            object varVal = null;

            int anchorDefKey = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
            string type, assembly, grade;
            double diameter, anchorLength;
            // Fetched once and used only as fallbacks when the joint has no override for a value.
            ASDefaultsProvider.Instance.GetAnchorDefaults(anchorDefKey, out type, out assembly, out grade, out diameter, out anchorLength);

            // A stored override must be a string, otherwise the cast throws. The same holds below
            // for the grade and assembly, and diameter must be a double.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "AnchorType", ref varVal))
                axBolts.BoltStandard = (string)varVal;
            else
                axBolts.BoltStandard = type;

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "AnchorAssembly", ref varVal))
                axBolts.BoltSet = (string)varVal;
            else
                axBolts.BoltSet = assembly;

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "AnchorGrade", ref varVal))
                axBolts.BoltMaterial = (string)varVal;
            else
                axBolts.BoltMaterial = grade;

            if (Utils.getOvrdJointParameter(m_pCurSMRule, "AnchorDiameter", ref varVal))
                axBolts.BoltDiameter = (double)varVal;
            else
                axBolts.BoltDiameter = diameter;

            // Only the diameter's override flag is read. The check box handler sets the flags of
            // all four values together.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "AnchorDiameter");

            // Anchor length always comes from the defaults and is never read from or written to
            // the joint.
            axBolts.AnchorLength = anchorLength;

            // Read-only mode disables every child control, so nothing can change the overrides.
            foreach (Control ctrl in Controls)
                ctrl.Enabled = !bReadOnly;
            axBolts.Enabled = !bReadOnly;
        }

        // overrides
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            // All four values are written, not just the diameter, so the joint holds a complete
            // and matching anchor set.
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "AnchorDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler.
        /// </summary>
        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "AnchorDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler.
        /// </summary>
        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "AnchorDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler.
        /// </summary>
        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "AnchorDiameter");
        }

        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception is swallowed. If a write fails, the later writes and flags in this
            // block are skipped without notice.
            try
            {
                // Overrides
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "AnchorType");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "AnchorGrade");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "AnchorAssembly");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "AnchorDiameter");
                // Override status
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorDiameter", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorType", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorGrade", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorAssembly", axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disposes designer components before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout and text come from the form's resources. OcxState restores the ActiveX control's
        /// saved state. The event wiring here connects the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TubeBasePlateParametersDlg));
            this.axCheckBolts = new System.Windows.Forms.CheckBox();
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
            this.SuspendLayout();
            // 
            // axCheckBolts
            // 
            resources.ApplyResources(this.axCheckBolts, "axCheckBolts");
            this.axCheckBolts.Name = "axCheckBolts";
            this.axCheckBolts.UseVisualStyleBackColor = true;
            this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);
            // 
            // axBolts
            // 
            resources.ApplyResources(this.axBolts, "axBolts");
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState")));
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltStandardChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
            // 
            // TubeBasePlateParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TubeBasePlateParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private CheckBox axCheckBolts;
        /// <summary>
        /// ActiveX bolt picker. Its four Changed events each lead to a full override write.
        /// </summary>
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
    }
}
