/*
 * Hosts a settings dialog for a double gusset joint that edits a bolt selection and two cut-back
 * distances and writes each one straight back to the joint as an override parameter. The caller
 * must call setJoint before the dialog is used, because every handler reaches the joint through
 * m_pCurSMRule. Each value comes from the joint's stored override if one exists, otherwise from a
 * default. Each check box sets an override flag for its group of parameters, and editing a control
 * writes its current values back at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots;

using AstSTEELAUTOMATIONLib;

namespace NAJointDesign
{
public class DoubleGussetParametersDlg : Form
{
    /// <summary>
    /// Joint rule shared by all handlers, and null until setJoint runs.
    /// </summary>
    private INodeStressAppModule m_pCurSMRule;

    private AxASTCONTROLSLib.AxBoltStandards axBolts;
    private CheckBox axCheckBolts;
    private AxASTCONTROLSLib.AxAstUnitControl axCutBack1;
    private CheckBox axCheckCutBack1;
    private Button button1;
    private AxASTCONTROLSLib.AxAstUnitControl axCutBack2;
    private CheckBox axCheckCutBack2;
    private System.ComponentModel.IContainer components;
    
    public DoubleGussetParametersDlg()
    {
      InitializeComponent();
      Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
      // Replaces the designer title with a string read from AstCrtlDb by its numeric key.
      this.Text = AstCrtlDb.Instance.readUPS_PRP(96677);

      button1.Visible = false;
      // Sizes the bolt control to four combo-box rows plus 6 px, then stacks the cut-back rows 1
      // px apart. Each check box is centred against its row, so a 22 px control and a 14 px box
      // give an offset of (22-14)/2 = 4.
      axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
      axCutBack1.Top = axBolts.Bottom + 1;
      axCheckCutBack1.Top = axCutBack1.Top + (axCutBack1.Height - axCheckCutBack1.Height) / 2;
      axCutBack2.Top = axCutBack1.Bottom + 1;
      axCheckCutBack2.Top = axCutBack2.Top + (axCutBack2.Height - axCheckCutBack2.Height) / 2;
    }
    public void setJoint(INodeStressAppModule pVal, bool bReadOnly) 
    {
      // Must be assigned first, because setting the control values below can fire the change
      // handlers, which read this field.
      m_pCurSMRule = pVal;
      // The unit managers are assigned before DoubleValue so the distances are set against the
      // joint's units.
      axCutBack1.Units = (ASTCONTROLSLib.IUnitsManager)((IStressModuleJoint)m_pCurSMRule.Joint).Units;
      axCutBack2.Units = (ASTCONTROLSLib.IUnitsManager)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

      // One boxed slot is reused for every lookup and is read only when the lookup returns true.
      object val = null;
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDBoltsStandard", ref val))
        axBolts.BoltStandard = (string)val;
      else
        axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");

      if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDBoltsSet", ref val))
        axBolts.BoltSet = (string)val;
      else
        axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");

      if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDBoltsMaterial", ref val))
        axBolts.BoltMaterial = (string)val;
      else
        axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");

      if (Utils.getOvrdJointParameter(m_pCurSMRule, "GDDiameter", ref val))
        axBolts.BoltDiameter = (double)val;
      else
        axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
        
      // With no stored override, each cut-back distance falls back to 20.0.
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "Dist2Diag1", ref val))
        axCutBack1.DoubleValue = (double)val;
      else
        axCutBack1.DoubleValue = 20.0;
      
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "Dist2Diag2", ref val))
        axCutBack2.DoubleValue = (double)val;
      else
        axCutBack2.DoubleValue = 20.0;

      // The bolt check box reads only the GDDiameter flag, although checking it sets flags on all
      // four bolt keys.
      axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "GDDiameter");
      axCheckCutBack1.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "Dist2Diag1");
      axCheckCutBack2.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "Dist2Diag2");

      // Read-only mode disables every child control; the ActiveX controls are then also disabled
      // by their own fields.
      foreach (Control control in this.Controls)
        control.Enabled = !bReadOnly;
      axBolts.Enabled = !bReadOnly;
      axCutBack1.Enabled = !bReadOnly;
      axCutBack2.Enabled = !bReadOnly;
    }
    /// <summary>
    /// Rewrites all four bolt fields, whichever one changed, so the stored standard, material, set
    /// and diameter stay a matching group.
    /// </summary>
    private void axBolts_BoltDiameterChanged(object sender, System.EventArgs e)
    {
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "GDBoltsStandard");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "GDBoltsMaterial");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "GDBoltsSet");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "GDDiameter");
    }
    
    private void axBolts_BoltMaterialChanged(object sender, System.EventArgs e)
    {
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "GDBoltsStandard");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "GDBoltsMaterial");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "GDBoltsSet");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "GDDiameter");
    }
    
    private void axBolts_BoltSetChanged(object sender, System.EventArgs e)
    {
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "GDBoltsStandard");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "GDBoltsMaterial");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "GDBoltsSet");
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "GDDiameter");
    }
    
    /// <summary>
    /// Stores the first cut-back distance under Dist2Diag1 on every edit.
    /// </summary>
    private void axCutBack1_ValueChanged(object sender, System.EventArgs e)
    {
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack1.DoubleValue, "Dist2Diag1");
    }
    
    private void axCutBack2_ValueChanged(object sender, System.EventArgs e)
    {
      ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack2.DoubleValue, "Dist2Diag2");
    }
    
    /// <summary>
    /// Writes the current bolt values, then sets the override flag on all four bolt keys to 1 when
    /// checked or 0 when not. Any exception from the joint is caught and dropped.
    /// </summary>
    private void axCheckBolts_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "GDBoltsStandard");
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "GDBoltsMaterial");
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "GDBoltsSet");
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "GDDiameter");
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDDiameter", axCheckBolts.Checked ? 1 : 0);
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDBoltsStandard", axCheckBolts.Checked ? 1 : 0);
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDBoltsMaterial", axCheckBolts.Checked ? 1 : 0);
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("GDBoltsSet", axCheckBolts.Checked ? 1 : 0);
      }
      catch(System.Exception)
      {

      }
    }
    
    /// <summary>
    /// Same write-then-flag order for the first cut-back, under Dist2Diag1.
    /// </summary>
    private void axCheckCutBack1_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack1.DoubleValue, "Dist2Diag1");
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("Dist2Diag1", axCheckCutBack1.Checked ? 1 : 0);
      }
      catch(System.Exception)
      {

      }
    }
    /// <summary>
    /// Same write-then-flag order for the second cut-back, under Dist2Diag2.
    /// </summary>
    private void axCheckCutBack2_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axCutBack2.DoubleValue, "Dist2Diag2");
        ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("Dist2Diag2", axCheckCutBack2.Checked ? 1 : 0);
      }
      catch(System.Exception)
      {

      }
    }
    /// <summary>
    /// Disposes the designer container only during explicit disposal, then lets the form release
    /// its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
  
  /// <summary>
  /// Builds the controls, restores ActiveX state from resources and wires the events.
  /// BoltStandardChanged is routed to the set handler, which writes the same four keys. The
  /// constructor later recomputes the vertical positions set here.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoubleGussetParametersDlg));
    this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
    this.axCheckBolts = new System.Windows.Forms.CheckBox();
    this.axCutBack1 = new AxASTCONTROLSLib.AxAstUnitControl();
    this.axCheckCutBack1 = new System.Windows.Forms.CheckBox();
    this.button1 = new System.Windows.Forms.Button();
    this.axCutBack2 = new AxASTCONTROLSLib.AxAstUnitControl();
    this.axCheckCutBack2 = new System.Windows.Forms.CheckBox();
    ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.axCutBack1)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.axCutBack2)).BeginInit();
    this.SuspendLayout();
    // 
    // axBolts
    // 
    this.axBolts.Location = new System.Drawing.Point(12, 12);
    this.axBolts.Name = "axBolts";
    this.axBolts.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState")));
    this.axBolts.Size = new System.Drawing.Size(300, 77);
    this.axBolts.TabIndex = 4;
    this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
    this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
    this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
    this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
    // 
    // axCheckBolts
    // 
    this.axCheckBolts.AutoSize = true;
    this.axCheckBolts.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.axCheckBolts.Location = new System.Drawing.Point(318, 12);
    this.axCheckBolts.Name = "axCheckBolts";
    this.axCheckBolts.Size = new System.Drawing.Size(15, 14);
    this.axCheckBolts.TabIndex = 5;
    this.axCheckBolts.UseVisualStyleBackColor = true;
    this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);
    // 
    // axCutBack1
    // 
    this.axCutBack1.Location = new System.Drawing.Point(12, 89);
    this.axCutBack1.Name = "axCutBack1";
    this.axCutBack1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCutBack1.OcxState")));
    this.axCutBack1.Size = new System.Drawing.Size(300, 22);
    this.axCutBack1.TabIndex = 6;
    this.axCutBack1.ValueChanged += new System.EventHandler(this.axCutBack1_ValueChanged);
    // 
    // axCheckCutBack1
    // 
    this.axCheckCutBack1.AutoSize = true;
    this.axCheckCutBack1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.axCheckCutBack1.Location = new System.Drawing.Point(318, 89);
    this.axCheckCutBack1.Name = "axCheckCutBack1";
    this.axCheckCutBack1.Size = new System.Drawing.Size(15, 14);
    this.axCheckCutBack1.TabIndex = 7;
    this.axCheckCutBack1.UseVisualStyleBackColor = true;
    this.axCheckCutBack1.CheckedChanged += new System.EventHandler(this.axCheckCutBack1_CheckedChanged);
    // 
    // button1
    // 
    this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.button1.Location = new System.Drawing.Point(159, 36);
    this.button1.Name = "button1";
    this.button1.Size = new System.Drawing.Size(46, 19);
    this.button1.TabIndex = 8;
    this.button1.TabStop = false;
    this.button1.Text = "Cancel";
    this.button1.UseVisualStyleBackColor = true;
    // 
    // axCutBack2
    // 
    this.axCutBack2.Location = new System.Drawing.Point(12, 111);
    this.axCutBack2.Name = "axCutBack2";
    this.axCutBack2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCutBack2.OcxState")));
    this.axCutBack2.Size = new System.Drawing.Size(300, 22);
    this.axCutBack2.TabIndex = 9;
    this.axCutBack2.ValueChanged += new System.EventHandler(this.axCutBack2_ValueChanged);
    // 
    // axCheckCutBack2
    // 
    this.axCheckCutBack2.AutoSize = true;
    this.axCheckCutBack2.Location = new System.Drawing.Point(318, 116);
    this.axCheckCutBack2.Name = "axCheckCutBack2";
    this.axCheckCutBack2.Size = new System.Drawing.Size(80, 17);
    this.axCheckCutBack2.TabIndex = 10;
    this.axCheckCutBack2.UseVisualStyleBackColor = true;
    this.axCheckCutBack2.CheckedChanged += new System.EventHandler(this.axCheckCutBack2_CheckedChanged);
    // 
    // DoubleGussetParametersDlg
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(337, 218);
    this.Controls.Add(this.axCheckCutBack2);
    this.Controls.Add(this.axCutBack2);
    this.Controls.Add(this.axCheckCutBack1);
    this.Controls.Add(this.axCutBack1);
    this.Controls.Add(this.axCheckBolts);
    this.Controls.Add(this.axBolts);
    this.Controls.Add(this.button1);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "DoubleGussetParametersDlg";
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "Double Gusset Settings";
    ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.axCutBack1)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.axCutBack2)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
}
