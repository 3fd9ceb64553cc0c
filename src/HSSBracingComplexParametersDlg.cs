/*
 * A dialog for viewing and editing a joint's bolt overrides: standard, set, material and diameter.
 * setJoint must be called before use. It stores the joint module, fills the bolt control from
 * overridden joint parameters or falls back to defaults, and sets the checkbox from the diameter's
 * override attribute. Each change event then writes all four values back through the stored
 * module, and the checkbox also sets their override attribute flags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AxASTCONTROLSLib;
using JointDesignUtils;

namespace NAJointDesign
{
	public class HSSBracingComplexParametersDlg : Form
	{
		/// <summary>
		/// Joint module shared by every handler; it stays null until setJoint runs.
		/// </summary>
		private INodeStressAppModule m_pCurSMRule;

		private IContainer components;

		private CheckBox axCheckBolts;

		private AxBoltStandards axBolts;

		private Button button1;

		public HSSBracingComplexParametersDlg()
		{
			InitializeComponent();
			base.Icon = Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
			string text = AstCrtlDb.Instance.readUPS_PRP(95240);
			Text = text;
			button1.Visible = false;
			// Sizes the bolt control to four combo-box client heights plus 6 pixels, so it follows
			// the current DPI.
			axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
		}

		public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
		{
			// Assigned before the control properties below, because the change handlers
			// dereference it.
			m_pCurSMRule = pVal;
			object pVal2 = null;
			if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref pVal2))
			{
				axBolts.BoltStandard = (string)pVal2;
			}
			else
			{
				axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");
			}
			if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref pVal2))
			{
				axBolts.BoltSet = (string)pVal2;
			}
			else
			{
				axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");
			}
			if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref pVal2))
			{
				axBolts.BoltMaterial = (string)pVal2;
			}
			else
			{
				axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");
			}
			if (Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref pVal2))
			{
				axBolts.BoltDiameter = (double)pVal2;
			}
			else
			{
				axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
			}
			// Only the diameter's attribute is read; the checkbox handler sets the same flag on
			// all four parameters.
			axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
			// The bolt control is in Controls too, so this loop and the next line both set it.
			foreach (Control control in base.Controls)
			{
				control.Enabled = !bReadOnly;
			}
			axBolts.Enabled = !bReadOnly;
		}

		/// <summary>
		/// Writes all four values, not just the changed one, so the joint's stored bolt definition
		/// stays complete.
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

		/// <summary>
		/// Checked maps to attribute 1 and unchecked to 0, applied to each of the four parameters
		/// after their values are written. Any exception is discarded, so a failed write does not
		/// propagate out of the event.
		/// </summary>
		private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
				m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
				m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
				m_pCurSMRule.Joint.SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsDiameter", axCheckBolts.Checked ? 1 : 0);
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsStandard", axCheckBolts.Checked ? 1 : 0);
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsMaterial", axCheckBolts.Checked ? 1 : 0);
				m_pCurSMRule.Joint.SetOvrdJointParamAttr("BoltsSet", axCheckBolts.Checked ? 1 : 0);
			}
			catch (Exception)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// BoltStandardChanged is wired to the set handler, which writes the same four values as
		/// the others.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NAJointDesign.HSSBracingSimpleParametersDlg));
			this.axCheckBolts = new System.Windows.Forms.CheckBox();
			this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.axBolts).BeginInit();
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
			this.axBolts.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState")));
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
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(337, 218);
			base.Controls.Add(this.axCheckBolts);
			base.Controls.Add(this.axBolts);
			base.Controls.Add(this.button1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "HSSBracingSimpleParametersDlg";
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HSS Bracing Complex Settings";
			((System.ComponentModel.ISupportInitialize)this.axBolts).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
