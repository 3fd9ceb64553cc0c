/*
 * Provides a modal dialog that shows and edits one overridable joint parameter, "GapBetMems", for
 * the joint held by a stress-app module. setJoint must be called before ShowDialog: it stores the
 * module, binds the unit control to the joint's units, loads the override value and its flag, and
 * disables input when read-only. Each edit to the value or the check box is written straight back
 * to the joint, so there is no confirm step and the only button is Cancel.
 */
using System;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using ASTCONTROLSLib;
using AxASTCONTROLSLib;
using JointDesignUtils;

namespace NAJointDesign
{
    public class FitterJointParametersDlg : Form
    {
        /// <summary>
        /// Module whose Joint is read and written; it stays null until setJoint runs, so both event
        /// handlers depend on that call.
        /// </summary>
        INodeStressAppModule m_pCurSMRule;

        private System.ComponentModel.IContainer components;
        private CheckBox axCheckGap;
        private Button button1;
        private AxAstUnitControl axGap;

        public FitterJointParametersDlg()
        {
            InitializeComponent();

            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The title text is read from the control database by a numeric id rather than set at
            // design time.
            string userPageDescription = AstCrtlDb.Instance.readUPS_PRP(96356);
            Text = userPageDescription;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            m_pCurSMRule = pVal;

            // The unit control converts and displays the gap in the joint's own unit settings.
            axGap.Units = (IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

            object varVal = null;
            // When no override value is returned, the field shows 0.0.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "GapBetMems", ref varVal)) {
                axGap.DoubleValue = (double)varVal;
            } else {
                axGap.DoubleValue = 0.0;
            }

            axCheckGap.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "GapBetMems");

            foreach (Control ctrl in Controls) {
                ctrl.Enabled = !bReadOnly;
            }
            axGap.Enabled = !bReadOnly;
        }

        /// <summary>
        /// Writes the override value on every change, whether or not the check box is ticked.
        /// </summary>
        private void axGap_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axGap.DoubleValue, "GapBetMems");
        }

        private void axCheckGap_CheckedChanged(object sender, EventArgs e)
        {
            // The value is written before the flag, so ticking the box also stores the gap shown
            // at that moment; any exception from either call is ignored.
            try {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axGap.DoubleValue, "GapBetMems");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GapBetMems", axCheckGap.Checked ? 1 : 0);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FitterJointParametersDlg));
            axCheckGap = new CheckBox();
            button1 = new Button();
            axGap = new AxAstUnitControl();
            ((System.ComponentModel.ISupportInitialize)axGap).BeginInit();
            SuspendLayout();

            resources.ApplyResources(axCheckGap, "axCheckGap");
            axCheckGap.Name = "axCheckGap";
            axCheckGap.UseVisualStyleBackColor = true;
            axCheckGap.CheckedChanged += new EventHandler(axCheckGap_CheckedChanged);

            button1.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.TabStop = false;
            button1.UseVisualStyleBackColor = true;

            resources.ApplyResources(axGap, "axGap");
            axGap.Name = "axGap";
            axGap.OcxState = (AxHost.State)resources.GetObject("axGap.OcxState");
            axGap.ValueChanged += new EventHandler(axGap_ValueChanged);

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button1;
            Controls.Add(axGap);
            Controls.Add(button1);
            Controls.Add(axCheckGap);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FitterJointParametersDlg";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)axGap).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
