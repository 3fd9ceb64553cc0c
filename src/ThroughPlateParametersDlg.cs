/*
 * Implements a fixed-size dialog for editing the override parameters of a through-plate joint:
 * bolt standard, set, material and diameter, plate side, plate shape, and one clearance value.
 * setJoint loads each value from the joint's stored overrides, or from a default when none is
 * stored, and reads each checkbox from the matching override attribute. After that, every edit
 * writes the control's current value back through SetOvrdJointParam. Toggling a checkbox also sets
 * the attribute flag to 1 or 0 with SetOvrdJointParamAttr. setJoint must run before any handler
 * fires, because every handler uses m_pCurSMRule.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots;
using JointDesignUtils;

namespace NAJointDesign
{
    public class ThroughPlateParametersDlg : Form
    {
        /// <summary>
        /// Designer container; it is only disposed in Dispose, and InitializeComponent never
        /// assigns it.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Joint module set by setJoint; every event handler reads and writes overrides through its
        /// Joint.
        /// </summary>
        private AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;

        private AxASTCONTROLSLib.AxBoltStandards axBolts;

        private AxASTCONTROLSLib.AxAstComboTableControl axPlateSide;

        private AxASTCONTROLSLib.AxAstComboTableControl axPlateShape;

        private AxASTCONTROLSLib.AxAstUnitControl axClearance1;

        private CheckBox axCheckBolts;

        private CheckBox axCheckPlateSide;

        private CheckBox axCheckPlateShape;

        private CheckBox axCheckClearance1;

        private Button button1;

        public ThroughPlateParametersDlg()
        {
            this.InitializeComponent();
            // The window icon is the one associated with the executing assembly's file on disk.
            base.Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The caption text comes from readUPS_PRP for a fixed id, so it follows whatever that
            // lookup returns.
            string str = AstCrtlDb.Instance.readUPS_PRP(96362);
            this.Text = str;
            this.button1.Visible = false;
            // InitializeComponent's resource layout is replaced here at runtime. The bolt control
            // gets the height of four combo rows plus 6 pixels, so a row height of 21 gives 90.
            this.axBolts.Height = 4 * AstDpi.GetComboBoxClientRectHeight(this.axBolts) + 6;
            // Each control below is stacked 1 pixel under the previous one. Its checkbox is
            // centred vertically using Top + (control height − checkbox height) / 2 with integer
            // division, so 24 and 17 give an offset of 3.
            this.axPlateShape.Top = this.axBolts.Bottom + 1;
            this.axCheckPlateShape.Top = this.axPlateShape.Top + (this.axPlateShape.Height - this.axCheckPlateShape.Height) / 2;
            this.axPlateSide.Top = this.axPlateShape.Bottom + 1;
            this.axCheckPlateSide.Top = this.axPlateSide.Top + (this.axPlateSide.Height - this.axCheckPlateShape.Height) / 2;
            this.axClearance1.Top = this.axPlateSide.Bottom + 1;
            this.axCheckClearance1.Top = this.axClearance1.Top + (this.axClearance1.Height - this.axCheckClearance1.Height) / 2;
        }

        public void setJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule pVal, bool bReadOnly)
        {
            this.m_pCurSMRule = pVal;
            // Gives the clearance control the joint's units manager, so its value is shown and
            // entered in the joint's units.
            this.axClearance1.Units = (ASTCONTROLSLib.IUnitsManager)(object)((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).Units;
            // This one box is reused by every lookup below. Each cast assumes the stored type
            // (string, double or int), and a different type throws InvalidCastException.
            object value = null;
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsStandard", ref value))
            {
                this.axBolts.BoltStandard = (string)value;
            }
            else
            {
                // With no override stored, each bolt field falls back to a default read by table
                // number and key name.
                this.axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");
            }
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsSet", ref value))
            {
                this.axBolts.BoltSet = (string)value;
            }
            else
            {
                this.axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");
            }
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsMaterial", ref value))
            {
                this.axBolts.BoltMaterial = (string)value;
            }
            else
            {
                this.axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");
            }
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsDiameter", ref value))
            {
                this.axBolts.BoltDiameter = (double)value;
            }
            else
            {
                this.axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            }
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "ChangeSide", ref value))
            {
                this.axPlateSide.comboIndex = (int)value;
            }
            else
            {
                // Without an override, both combos start at index 0 and the clearance starts at 0.
                this.axPlateSide.comboIndex = 0;
            }
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "PlateType", ref value))
            {
                this.axPlateShape.comboIndex = (int)value;
            }
            else
            {
                this.axPlateShape.comboIndex = 0;
            }
            if (Utils.getOvrdJointParameter(this.m_pCurSMRule, "CutBack1", ref value))
            {
                this.axClearance1.DoubleValue = (double)value;
            }
            else
            {
                this.axClearance1.DoubleValue = 0;
            }
            // Setting Checked raises CheckedChanged when the state changes. Those handlers then
            // write the loaded values and flags back to the joint, which is why m_pCurSMRule is
            // assigned first.
            this.axCheckBolts.Checked = Utils.getOvrdJointAttribute(this.m_pCurSMRule, "BoltsDiameter");
            this.axCheckPlateSide.Checked = Utils.getOvrdJointAttribute(this.m_pCurSMRule, "ChangeSide");
            this.axCheckPlateShape.Checked = Utils.getOvrdJointAttribute(this.m_pCurSMRule, "PlateType");
            this.axCheckClearance1.Checked = Utils.getOvrdJointAttribute(this.m_pCurSMRule, "CutBack1");
            this.axCheckClearance1.Checked = Utils.getOvrdJointAttribute(this.m_pCurSMRule, "CutBack2");
            // Read-only mode disables every control directly on the form, including the hidden
            // button.
            foreach (Control control in this.Controls)
            {
                control.Enabled = !bReadOnly;
            }
            this.axBolts.Enabled = !bReadOnly;
            this.axPlateSide.Enabled = !bReadOnly;
            this.axPlateShape.Enabled = !bReadOnly;
            this.axClearance1.Enabled = !bReadOnly;
        }

        /// <summary>
        /// Writes all four bolt properties, not just the diameter, so the stored bolt override
        /// always matches the whole control. These calls are not wrapped in try, so a failure
        /// propagates to the control's event.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Same four writes as the diameter handler, raised when the material changes.
        /// </summary>
        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Wired to both BoltSetChanged and BoltStandardChanged in InitializeComponent.
        /// </summary>
        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// One checkbox sets the flag for all four bolt keys, 1 when checked and 0 otherwise.
        /// setJoint reads its state back only from BoltsDiameter. An exception here is caught and
        /// dropped, so the remaining calls in the block are skipped without notice.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", this.axCheckBolts.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", this.axCheckBolts.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", this.axCheckBolts.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", this.axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The selected combo index itself is stored as the ChangeSide value, and setJoint restores
        /// it as comboIndex.
        /// </summary>
        private void axPlateSide_SelChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axPlateSide.comboIndex, "ChangeSide");
        }

        /// <summary>
        /// Writes the current side index before its flag, so the flag never refers to a stale
        /// value. Failures are swallowed.
        /// </summary>
        private void axCheckPlateSide_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axPlateSide.comboIndex, "ChangeSide");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("ChangeSide", this.axCheckPlateSide.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the shape combo's index under PlateType, the key setJoint reads it back from.
        /// </summary>
        private void axPlateShape_SelChange(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axPlateShape.comboIndex, "PlateType");
        }

        /// <summary>
        /// Same pattern as the side checkbox, applied to PlateType.
        /// </summary>
        private void axCheckPlateShape_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axPlateShape.comboIndex, "PlateType");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("PlateType", this.axCheckPlateShape.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The single clearance value is written under both CutBack1 and CutBack2, so the two
        /// cutbacks are always stored equal.
        /// </summary>
        private void axClearance1_ValueChanged(object sender, EventArgs e)
        {
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance1.DoubleValue, "CutBack1");
            ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance1.DoubleValue, "CutBack2");
        }

        /// <summary>
        /// Both cutback flags follow the one checkbox. Any exception drops the rest of the writes.
        /// </summary>
        private void axCheckClearance1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance1.DoubleValue, "CutBack1");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance1.DoubleValue, "CutBack2");
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBack1", this.axCheckClearance1.Checked ? 1 : 0);
                ((AstSTEELAUTOMATIONLib.IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBack2", this.axCheckClearance1.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Standard designer dispose; hosted controls added to Controls are released by the base
        /// Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, restores each ActiveX control's saved OcxState from resources, and
        /// wires every handler. BeginInit/EndInit and Suspend/ResumeLayout bracket the setup, so
        /// the hosted controls apply their state only after all properties are set. The constructor
        /// then repositions the controls after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThroughPlateParametersDlg));
            this.axCheckBolts = new CheckBox();
            this.axCheckPlateSide = new CheckBox();
            this.axCheckPlateShape = new CheckBox();
            this.axCheckClearance1 = new CheckBox();
            this.axClearance1 = new AxASTCONTROLSLib.AxAstUnitControl();
            this.axPlateShape = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axPlateSide = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.button1 = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.axClearance1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateShape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateSide)).BeginInit();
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
            // axCheckPlateSide
            // 
            resources.ApplyResources(this.axCheckPlateSide, "axCheckPlateSide");
            this.axCheckPlateSide.Name = "axCheckPlateSide";
            this.axCheckPlateSide.UseVisualStyleBackColor = true;
            this.axCheckPlateSide.CheckedChanged += new System.EventHandler(this.axCheckPlateSide_CheckedChanged);
            // 
            // axCheckPlateShape
            // 
            resources.ApplyResources(this.axCheckPlateShape, "axCheckPlateShape");
            this.axCheckPlateShape.Name = "axCheckPlateShape";
            this.axCheckPlateShape.UseVisualStyleBackColor = true;
            this.axCheckPlateShape.CheckedChanged += new System.EventHandler(this.axCheckPlateShape_CheckedChanged);
            // 
            // axCheckClearance1
            // 
            resources.ApplyResources(this.axCheckClearance1, "axCheckClearance1");
            this.axCheckClearance1.Name = "axCheckClearance1";
            this.axCheckClearance1.UseVisualStyleBackColor = true;
            this.axCheckClearance1.CheckedChanged += new System.EventHandler(this.axCheckClearance1_CheckedChanged);
            // 
            // axClearance1
            // 
            resources.ApplyResources(this.axClearance1, "axClearance1");
            this.axClearance1.Name = "axClearance1";
            this.axClearance1.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("axClearance1.OcxState"));
            this.axClearance1.ValueChanged += new EventHandler(this.axClearance1_ValueChanged);
            // 
            // axPlateShape
            // 
            resources.ApplyResources(this.axPlateShape, "axPlateShape");
            this.axPlateShape.Name = "axPlateShape";
            this.axPlateShape.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("axPlateShape.OcxState"));
            this.axPlateShape.SelChange += new EventHandler(this.axPlateShape_SelChange);
            // 
            // axPlateSide
            // 
            resources.ApplyResources(this.axPlateSide, "axPlateSide");
            this.axPlateSide.Name = "axPlateSide";
            this.axPlateSide.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("axPlateSide.OcxState"));
            this.axPlateSide.SelChange += new EventHandler(this.axPlateSide_SelChanged);
            // 
            // axBolts
            // 
            resources.ApplyResources(this.axBolts, "axBolts");
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState"));
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new EventHandler(this.axBolts_BoltSetChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new EventHandler(this.axBolts_BoltSetChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // ThroughPlateParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.Controls.Add(this.axCheckClearance1);
            this.Controls.Add(this.axCheckPlateShape);
            this.Controls.Add(this.axCheckPlateSide);
            this.Controls.Add(this.axClearance1);
            this.Controls.Add(this.axPlateShape);
            this.Controls.Add(this.axPlateSide);
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThroughPlateParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axClearance1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateShape)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateSide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
