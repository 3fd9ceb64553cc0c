/*
 * A dialog that edits a joint's anchor bolt standard, set, material and diameter through one
 * bolt-selection control and an override check box. setJoint must run first: it stores the joint
 * rule, fills each field from the joint's override parameter when one exists and from the anchor
 * defaults otherwise, and enables or disables the controls. After that, every change event on the
 * bolt control writes all four current values back to the joint as override parameters. The check
 * box additionally sets or clears the override attribute on those four keys.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

using JointDesignUtils;
using NAJointDesign;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots;

namespace NAJointDesign
{
	public class CornerBasePlateParametersDlg : System.Windows.Forms.Form
	{
        /// <summary>
        /// Joint rule being edited; it stays null until setJoint runs, and every event handler
        /// dereferences it.
        /// </summary>
        INodeStressAppModule m_pCurSMRule = null;

        private AxASTCONTROLSLib.AxBoltStandards axBolts;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox axCheckBolts;
		
		public CornerBasePlateParametersDlg()
		{
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            // The window title is read from the product database by numeric id.
            string sTitle = AstCrtlDb.Instance.readUPS_PRP(96826);
            Text = sTitle;

            // Sizes the bolt control to four combo-box client heights plus 6 pixels, so it scales
            // with DPI; with a 20-pixel client height the control is 86 pixels tall.
            this.axBolts.Height = AstDpi.GetComboBoxClientRectHeight(this.axBolts) * 4 + 6;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            m_pCurSMRule = pVal;
			
            object vOvrdJointParam = null;


            // The defaults key read here picks which anchor default record fills the five out
            // values below.
            int key = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
            string sStandart, sSet, sMaterial;
            double dDiameter, dLength;
            JointDesignUtils.ASDefaultsProvider.Instance.GetAnchorDefaults(key, out sStandart, out sSet, out sMaterial, out dDiameter, out dLength);

            // The same pattern repeats for each field: a joint override wins, else the default
            // applies. vOvrdJointParam is reused across lookups, and the cast expects the stored
            // override to be a string, or a double for the diameter.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref vOvrdJointParam))
            {
                axBolts.BoltStandard = (string)vOvrdJointParam;
            }
            else
            {
                axBolts.BoltStandard = sStandart;
            }

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref vOvrdJointParam))
            {
                axBolts.BoltSet = (string)vOvrdJointParam;
            }
            else
            {
                axBolts.BoltSet = sSet;
            }

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref vOvrdJointParam))
            {
                axBolts.BoltMaterial = (string)vOvrdJointParam;
            }
            else
            {
                axBolts.BoltMaterial = sMaterial;
            }

            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref vOvrdJointParam))
            {
                axBolts.BoltDiameter = (double)vOvrdJointParam;
            }
            else
            {
                axBolts.BoltDiameter = dDiameter;
            }

            // The check state is taken only from the BoltsDiameter attribute, while the
            // CheckedChanged handler writes the attribute for all four keys.
            axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");

            // Anchor length always comes from the defaults, and no handler in this dialog writes
            // it back to the joint.
            axBolts.AnchorLength = dLength;

            // Controls holds both the check box and the bolt control, so this loop covers every
            // control on the form.
            foreach (Control cCntrl in Controls)
                cCntrl.Enabled = !bReadOnly;

            axBolts.Enabled = !bReadOnly;
        }

       

        /// <summary>
        /// All four values are written, not just the changed one, so the joint always holds a
        /// complete matching set; the other three change handlers do the same.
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
        
	    /// <summary>
	    /// After writing the four values, it sets the override attribute on each key to 1 when
	    /// checked and 0 when not. Any exception is discarded, so a failed write shows no error.
	    /// </summary>
	    void axCheckBolts_CheckedChanged(object sender, System.EventArgs e)
	    {
		    try{
			    m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard,		"BoltsStandard");
            	m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial,      "BoltsMaterial");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet,			"BoltsSet");
                m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter,		"BoltsDiameter");
   
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsDiameter",		axCheckBolts.Checked ? 1 : 0);
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsStandard",		axCheckBolts.Checked ? 1 : 0);
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsMaterial",		axCheckBolts.Checked ? 1 : 0);
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsSet",			axCheckBolts.Checked ? 1 : 0);
		    }
		    catch(Exception)
		    {

		    }
	    }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose, not when called with disposing
			// false.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CornerBasePlateParametersDlg));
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
            // CornerBasePlateParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CornerBasePlateParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		
	}
}
