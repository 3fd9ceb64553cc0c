/*
 * A Windows Forms dialog that shows and edits the bolt settings (standard, set, material,
 * diameter) stored as overrides on a joint rule. setJoint must run first: it stores the rule,
 * loads each value from the joint's override or from a default, and sets the checkbox and enabled
 * state. After that, any change in the bolt control writes all four values back to the joint. The
 * checkbox also sets the override attribute of all four parameters to 1 or 0.
 */
using System;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using ASTCONTROLSLib;
using JointDesignUtils;

namespace NAJointDesign
{
    public class HSSBracingSimpleParametersDlg : Form
    {
        /// <summary>
        /// Rule whose Joint receives every write. It stays null until setJoint runs, so the change
        /// handlers depend on that call.
        /// </summary>
        private INodeStressAppModule m_pCurSMRule;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox axCheckBolts;
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private System.Windows.Forms.Button button1;

        public HSSBracingSimpleParametersDlg()
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(
                        System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The title comes from a resource id and replaces the designer's text.
            string sTitle = AstCrtlDb.Instance.readUPS_PRP(95225);
            this.Text = sTitle;
            // The Cancel button stays in Controls but is hidden.
            button1.Visible = false;

            // Sizes the control to four combo-box rows plus 6 pixels. A row height of 20.5 gives
            // (int)82 + 6 = 88.
            float fHeight = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts);
            axBolts.Height = (int)(fHeight * 4) + 6;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            m_pCurSMRule = pVal;

            object oBoltsStandard = null;
            // The override value is cast straight to string. Any other stored type throws
            // InvalidCastException.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref oBoltsStandard))
                axBolts.BoltStandard = (string)oBoltsStandard;
            else
                axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");

            object oBoltsSet = null;
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref oBoltsSet))
                axBolts.BoltSet = (string)oBoltsSet;
            else
                axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");

            object oBoltsMaterial = null;
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref oBoltsMaterial))
                axBolts.BoltMaterial = (string)oBoltsMaterial;
            else
                axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");

            object oDiameter = null;
            // The boxed value must be a double. A boxed int or float cannot be unboxed this way
            // and throws.
            if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref oDiameter))
                axBolts.BoltDiameter = (double)oDiameter;
            else
                axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            // Only the diameter's attribute drives the checkbox. If Checked changes here,
            // CheckedChanged fires and writes all four values and attributes back at once.
            axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
            // axBolts is one of these child controls; the next assignment sets its state again
            // directly.
            foreach (Control oControl in this.Controls)
                oControl.Enabled = !bReadOnly;

            axBolts.Enabled = !bReadOnly;
        }
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            // All four values are written together, so the joint holds the control's full current
            // state whichever property changed.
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

        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from the joint calls is swallowed, so a write that fails partway
            // leaves the earlier writes in place.
            try
            {
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");

                // 1 marks the parameter as overridden and 0 clears it, applied the same way to all
                // four.
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsDiameter", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsStandard", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsMaterial", axCheckBolts.Checked ? 1 : 0);
                m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsSet", axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Disposes only the designer container, then the base form.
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
        /// The OcxState for the bolt control is loaded from the form's resources.
        /// BoltStandardChanged is wired to the same handler as BoltSetChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager =
                new System.ComponentModel.ComponentResourceManager(typeof(HSSBracingSimpleParametersDlg));
            this.axCheckBolts = new System.Windows.Forms.CheckBox();
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
            this.SuspendLayout();
            this.axCheckBolts.AutoSize = true;
            this.axCheckBolts.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.axCheckBolts.Location = new System.Drawing.Point(318, 12);
            this.axCheckBolts.Name = "axCheckBolts";
            this.axCheckBolts.Size = new System.Drawing.Size(15, 14);
            this.axCheckBolts.TabIndex = 10;
            this.axCheckBolts.UseVisualStyleBackColor = true;
            this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);
            this.axBolts.Location = new System.Drawing.Point(12, 12);
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = (System.Windows.Forms.AxHost.State)(componentResourceManager.GetObject("axBolts.OcxState"));
            this.axBolts.Size = new System.Drawing.Size(300, 77);
            this.axBolts.TabIndex = 9;
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(159, 36);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(46, 19);
            this.button1.TabIndex = 11;
            this.button1.TabStop = false;
            this.button1.Text = "Cancel";
            this.button1.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 218);
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HSSBracingSimpleParametersDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HSS Bracing Simple Settings";
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
