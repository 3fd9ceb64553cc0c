/*
 * Shows a fixed dialog that edits a joint's anchor settings through a bolt-standards ActiveX
 * control and a checkbox. setJoint must run before any user edit, because every event handler
 * writes through the module that setJoint stores. setJoint fills the control from the joint's
 * overridden parameters where they exist, and from anchor defaults where they do not. Each change
 * in the control writes all four anchor values back as overrides. The checkbox also sets an
 * override attribute on those four values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using static JointDesignUtils.Utils;
using static Autodesk.AdvanceSteel.DotNetRoots.AstDpi;

namespace NAJointDesign
{
    public class BasePlateParametersDlg : System.Windows.Forms.Form
    {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private INodeStressAppModule m_pCurSMRule;
        private System.Windows.Forms.CheckBox axCheckBolts;
        private AxASTCONTROLSLib.AxBoltStandards axBolts;

        public BasePlateParametersDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string joint_name = AstCrtlDb.Instance.readUPS_PRP(96825);
            Text = joint_name;
            axBolts.ElementType = 2;
            // The control's height is five rows of its combo box plus a margin. For example, a
            // client height of 20 gives 20 * 5 + 8 = 108.
            axBolts.Height = GetComboBoxClientRectHeight(axBolts) * 5 + 8;
        }

        public void setJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule pVal, bool bReadOnly)
        {
            // This is stored first so that any handler fired while the control is being filled
            // already has a module to write to.
            m_pCurSMRule = pVal;

            object vValue = null;
            // The key chooses which set of anchor defaults is used for each value that has no
            // override below.
            int nAnchorKey = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");

            string sType, sAssembly, sMaterial;
            double dDia, dLen;
            ASDefaultsProvider.Instance.GetAnchorDefaults(nAnchorKey, out sType, out sAssembly, out sMaterial, out dDia, out dLen);

            // vValue is reused by each lookup. The overridden values are cast directly, so they
            // must be strings for type, assembly and grade and a double for diameter.
            if (getOvrdJointParameter(m_pCurSMRule, "AnchorType", ref vValue))
                axBolts.BoltStandard = (string)vValue;
            else axBolts.BoltStandard = sType;

            if (getOvrdJointParameter(m_pCurSMRule, "AnchorAssembly", ref vValue))
                axBolts.BoltSet = (string)vValue;
            else axBolts.BoltSet = sAssembly;

            if (getOvrdJointParameter(m_pCurSMRule, "AnchorGrade", ref vValue))
                axBolts.BoltMaterial = (string)vValue;
            else axBolts.BoltMaterial = sMaterial;

            if (getOvrdJointParameter(m_pCurSMRule, "AnchorDiameter", ref vValue))
                axBolts.BoltDiameter = (double)vValue;
            else axBolts.BoltDiameter = dDia;

            // The checkbox reflects only the attribute of AnchorDiameter. Setting Checked to a new
            // value raises CheckedChanged, which writes all four values and attributes back.
            axCheckBolts.Checked = getOvrdJointAttribute(m_pCurSMRule, "AnchorDiameter");
            // Length always comes from the defaults and is never written back by any handler.
            axBolts.AnchorLength = dLen;

            // In read-only mode every top-level control is disabled, so no user edit can reach the
            // handlers.
            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = !bReadOnly;
            }

        }

        /// <summary>
        /// All four values are written, not only the one that changed, so the joint's overrides
        /// stay a matching set.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, System.EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard,     "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial,     "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet,          "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter,     "AnchorDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, System.EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard,     "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial,     "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet,          "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter,     "AnchorDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, System.EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard,     "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial,     "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet,          "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter,     "AnchorDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, System.EventArgs e)
        {
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard,     "AnchorType");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial,     "AnchorGrade");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet,          "AnchorAssembly");
            m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter,     "AnchorDiameter");
        }

        private void axCheckBolts_CheckedChanged(object sender, System.EventArgs e)
        {
            // Any exception from the joint is swallowed. A failure partway through leaves the
            // earlier writes in place.
            try
            {
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard,     "AnchorType");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial,     "AnchorGrade");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet,          "AnchorAssembly");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter,     "AnchorDiameter");

                // Checked sets the attribute to 1 and unchecked sets it to 0, the same for all
                // four values.
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorDiameter",     (axCheckBolts.Checked == true ? 1 : 0));
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorType",         (axCheckBolts.Checked == true ? 1 : 0));
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorGrade",        (axCheckBolts.Checked == true ? 1 : 0));
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("AnchorAssembly",     (axCheckBolts.Checked == true ? 1 : 0));
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose. On the finalizer path,
            // only the base cleanup runs.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout from resources and restores the ActiveX state between BeginInit and
        /// EndInit. It also wires the four control events and the checkbox event to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BasePlateParametersDlg));
            axCheckBolts = new System.Windows.Forms.CheckBox();
            axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            ((ISupportInitialize)(axBolts)).BeginInit();
            SuspendLayout();
            // 
            // axCheckBolts
            // 
            resources.ApplyResources(axCheckBolts, "axCheckBolts");
            axCheckBolts.Name = "axCheckBolts";
            axCheckBolts.UseVisualStyleBackColor = true;
            axCheckBolts.CheckedChanged += new System.EventHandler(axCheckBolts_CheckedChanged);
            // 
            // axBolts
            // 
            resources.ApplyResources(axBolts, "axBolts");
            axBolts.Name = "axBolts";
            axBolts.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState"));
            axBolts.BoltDiameterChanged += new System.EventHandler(axBolts_BoltDiameterChanged);
            axBolts.BoltStandardChanged += new System.EventHandler(axBolts_BoltStandardChanged);
            axBolts.BoltMaterialChanged += new System.EventHandler(axBolts_BoltMaterialChanged);
            axBolts.BoltSetChanged += new System.EventHandler(axBolts_BoltSetChanged);
            // 
            // BasePlateParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(axCheckBolts);
            Controls.Add(axBolts);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BasePlateParametersDlg";
            ShowInTaskbar = false;
            ((ISupportInitialize)(axBolts)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
