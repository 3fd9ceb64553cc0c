namespace NAJointDesign
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using AstSTEELAUTOMATIONLib;

    public class ShearPlateNewParametersDlg : Form
    {
        private INodeStressAppModule m_pCurSMRule;
        private IContainer components;
        private Button button1;
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private AxASTCONTROLSLib.AxAstUnitControl axClearance;
        private AxASTCONTROLSLib.AxAstCheckBoxControl axCreateStiffener;
        private AxASTCONTROLSLib.AxAstComboTableControl axPlateShape;
        private AxASTCONTROLSLib.AxAstComboTableControl axPlateSide;
        private CheckBox axCheckBolts;
        private CheckBox axCheckPlateSide;
        private CheckBox axCheckPlateShape;
        private CheckBox axCheckCreateStiffener;
        private CheckBox axCheckCreateColumnStiffener;
        private CheckBox axCheckClearance;
        private GroupBox groupBox_BeamStiff;
        private GroupBox groupBox_ColumnStiff;
        private AxASTCONTROLSLib.AxAstComboTableControl axCreateColumnStiffener;

        public ShearPlateNewParametersDlg()
        {
            this.InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);

            string strPRP_Beam = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96247);
            string strPRP_Column = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96248);
            groupBox_BeamStiff.Text = strPRP_Beam;
            groupBox_ColumnStiff.Text = strPRP_Column;

            string strPRP = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96360);
            this.Text = strPRP;

            this.button1.Visible = false;

            int checkboxTextCorrectionHeight = (this.axPlateShape.Height - this.axCheckPlateShape.Height) / 2;

            this.axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(this.axBolts) * 4 + 6;
            this.axCheckBolts.Top = this.axBolts.Top + checkboxTextCorrectionHeight;

            this.axPlateShape.Top = this.axBolts.Bottom + 1;
            this.axCheckPlateShape.Top = this.axPlateShape.Top + checkboxTextCorrectionHeight;

            this.axPlateSide.Top = this.axPlateShape.Bottom + 1;
            this.groupBox_BeamStiff.Top = this.axPlateSide.Bottom + 1;
            this.groupBox_BeamStiff.Height = this.axCreateStiffener.Height + 22;
            this.axCheckPlateSide.Top = this.axPlateSide.Top + checkboxTextCorrectionHeight;
            this.axCheckCreateStiffener.Top = this.axCreateStiffener.Top;

            this.groupBox_ColumnStiff.Top = this.groupBox_BeamStiff.Bottom;
            this.groupBox_ColumnStiff.Height = this.axCreateColumnStiffener.Height + 22;
            this.axCheckCreateColumnStiffener.Top = this.axCreateColumnStiffener.Top + checkboxTextCorrectionHeight;

            this.axClearance.Top = this.groupBox_ColumnStiff.Bottom + 1;
            this.axCheckClearance.Top = this.axClearance.Top + checkboxTextCorrectionHeight;
        }

        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            this.m_pCurSMRule = pVal;
            this.axClearance.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)this.m_pCurSMRule.Joint).Units;
            object varValue = null;
            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsStandard", ref varValue))
                this.axBolts.BoltStandard = (string)varValue;
            else
                this.axBolts.BoltStandard = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");
            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsSet", ref varValue))
                this.axBolts.BoltSet = (string)varValue;
            else
                this.axBolts.BoltSet = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");
            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsMaterial", ref varValue))
                this.axBolts.BoltMaterial = (string)varValue;
            else
                this.axBolts.BoltMaterial = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material");
            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "BoltsDiameter", ref varValue))
                this.axBolts.BoltDiameter = (double)varValue;
            else
                this.axBolts.BoltDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "ChangeSide", ref varValue))
                this.axPlateSide.comboIndex = (int)varValue;
            else
                this.axPlateSide.comboIndex = 0;

            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "PlateType", ref varValue))
                this.axPlateShape.comboIndex = (int)varValue;
            else
                this.axPlateShape.comboIndex = 0;

            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "CreateStiffener", ref varValue))
                this.axCreateStiffener.Value = (int)varValue == (int)1;
            else
                this.axCreateStiffener.Value = false;

            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "CreateColumnStiff", ref varValue))
                this.axCreateColumnStiffener.comboIndex = (int)varValue;
            else
                this.axCreateColumnStiffener.comboIndex = 0;

            if (JointDesignUtils.Utils.getOvrdJointParameter(this.m_pCurSMRule, "CutBack", ref varValue))
                this.axClearance.DoubleValue = (double)varValue;
            else
                this.axClearance.DoubleValue = 10.0;

            this.axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(this.m_pCurSMRule, "BoltsDiameter");
            this.axCheckPlateSide.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(this.m_pCurSMRule, "ChangeSide");
            this.axCheckPlateShape.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(this.m_pCurSMRule, "PlateType");
            this.axCheckCreateStiffener.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(this.m_pCurSMRule, "CreateStiffener");
            this.axCheckCreateColumnStiffener.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(this.m_pCurSMRule, "CreateColumnStiff");
            this.axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(this.m_pCurSMRule, "CutBack");

            foreach (Control control in ((Control)this).Controls)
                ((Control)control).Enabled = !bReadOnly;
            ((Control)this.axBolts).Enabled = !bReadOnly;
            ((Control)this.axPlateSide).Enabled = !bReadOnly;
            ((Control)this.axPlateShape).Enabled = !bReadOnly;
            ((Control)this.axCreateStiffener).Enabled = !bReadOnly;
            ((Control)this.axCreateColumnStiffener).Enabled = !bReadOnly;
            ((Control)this.axClearance).Enabled = !bReadOnly;
        }
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axPlateSide_SelChanged(object sender, EventArgs e) => ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axPlateSide.comboIndex, "ChangeSide");

        private void axPlateShape_SelChange(object sender, EventArgs e) => ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axPlateShape.comboIndex, "PlateType");

        private void axCreateStiffener_Clicked(object sender, EventArgs e) => ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)(this.axCreateStiffener.Value ? 1 : 0), "CreateStiffener");

        private void axCreateColumnStiffener_SelChange(object sender, EventArgs e) => ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axCreateColumnStiffener.comboIndex, "CreateColumnStiff");

        private void axClearance_ValueChanged(object sender, EventArgs e) => ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axClearance.DoubleValue, "CutBack");

        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltStandard, "BoltsStandard");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltMaterial, "BoltsMaterial");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltSet, "BoltsSet");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axBolts.BoltDiameter, "BoltsDiameter");

                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", this.axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", this.axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", this.axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", this.axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckPlateSide_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axPlateSide.comboIndex, "ChangeSide");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("ChangeSide", this.axCheckPlateSide.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckPlateShape_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axPlateShape.comboIndex, "PlateType");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("PlateType", this.axCheckPlateShape.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckCreateStiffener_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)(this.axCreateStiffener.Value ? 1 : 0), "CreateStiffener");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("CreateStiffener", this.axCheckCreateStiffener.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckCreateColumnStiffener_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axCreateColumnStiffener.comboIndex, "CreateColumnStiff");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("CreateColumnStiff", this.axCheckCreateColumnStiffener.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckClearance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParam((object)this.axClearance.DoubleValue, "CutBack");
                ((IStressModuleJoint)this.m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBack", this.axCheckClearance.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShearPlateNewParametersDlg));
            this.button1 = new Button();
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.axClearance = new AxASTCONTROLSLib.AxAstUnitControl();
            this.axCreateStiffener = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            this.axPlateShape = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axPlateSide = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axCheckBolts = new CheckBox();
            this.axCheckPlateSide = new CheckBox();
            this.axCheckPlateShape = new CheckBox();
            this.axCheckCreateStiffener = new CheckBox();
            this.axCheckCreateColumnStiffener = new CheckBox();
            this.axCheckClearance = new CheckBox();
            this.groupBox_BeamStiff = new GroupBox();
            this.groupBox_ColumnStiff = new GroupBox();
            this.axCreateColumnStiffener = new AxASTCONTROLSLib.AxAstComboTableControl();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axClearance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCreateStiffener)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateShape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateSide)).BeginInit();
            this.groupBox_BeamStiff.SuspendLayout();
            this.groupBox_ColumnStiff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCreateColumnStiffener)).BeginInit();
            this.SuspendLayout();

            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.axBolts, "axBolts");
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axBolts.OcxState");
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltStandardChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);

            resources.ApplyResources(this.axClearance, "axClearance");
            this.axClearance.Name = "axClearance";
            this.axClearance.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axClearance.OcxState");
            this.axClearance.ValueChanged += new System.EventHandler(this.axClearance_ValueChanged);

            resources.ApplyResources(this.axCreateStiffener, "axCreateStiffener");
            this.axCreateStiffener.Name = "axCreateStiffener";
            this.axCreateStiffener.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axCreateStiffener.OcxState");
            this.axCreateStiffener.ClickEvent += new System.EventHandler(this.axCreateStiffener_Clicked);

            resources.ApplyResources(this.axPlateShape, "axPlateShape");
            this.axPlateShape.Name = "axPlateShape";
            this.axPlateShape.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axPlateShape.OcxState");
            this.axPlateShape.SelChange += new System.EventHandler(this.axPlateShape_SelChange);

            resources.ApplyResources(this.axPlateSide, "axPlateSide");
            this.axPlateSide.Name = "axPlateSide";
            this.axPlateSide.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axPlateSide.OcxState");
            this.axPlateSide.SelChange += new System.EventHandler(this.axPlateSide_SelChanged);

            resources.ApplyResources(this.axCheckBolts, "axCheckBolts");
            this.axCheckBolts.Name = "axCheckBolts";
            this.axCheckBolts.UseVisualStyleBackColor = true;
            this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);

            resources.ApplyResources(this.axCheckPlateSide, "axCheckPlateSide");
            this.axCheckPlateSide.Name = "axCheckPlateSide";
            this.axCheckPlateSide.UseVisualStyleBackColor = true;
            this.axCheckPlateSide.CheckedChanged += new System.EventHandler(this.axCheckPlateSide_CheckedChanged);

            resources.ApplyResources(this.axCheckPlateShape, "axCheckPlateShape");
            this.axCheckPlateShape.Name = "axCheckPlateShape";
            this.axCheckPlateShape.UseVisualStyleBackColor = true;
            this.axCheckPlateShape.CheckedChanged += new System.EventHandler(this.axCheckPlateShape_CheckedChanged);

            resources.ApplyResources(this.axCheckCreateStiffener, "axCheckCreateStiffener");
            this.axCheckCreateStiffener.Name = "axCheckCreateStiffener";
            this.axCheckCreateStiffener.UseVisualStyleBackColor = true;
            this.axCheckCreateStiffener.CheckedChanged += new System.EventHandler(this.axCheckCreateStiffener_CheckedChanged);

            resources.ApplyResources(this.axCheckCreateColumnStiffener, "axCheckCreateColumnStiffener");
            this.axCheckCreateColumnStiffener.Name = "axCheckCreateColumnStiffener";
            this.axCheckCreateColumnStiffener.UseVisualStyleBackColor = true;
            this.axCheckCreateColumnStiffener.CheckedChanged += new System.EventHandler(this.axCheckCreateColumnStiffener_CheckedChanged);

            resources.ApplyResources(this.axCheckClearance, "axCheckClearance");
            this.axCheckClearance.Name = "axCheckClearance";
            this.axCheckClearance.UseVisualStyleBackColor = true;
            this.axCheckClearance.CheckedChanged += new System.EventHandler(this.axCheckClearance_CheckedChanged);

            this.groupBox_BeamStiff.Controls.Add(this.axCheckCreateStiffener);
            this.groupBox_BeamStiff.Controls.Add(this.axCreateStiffener);
            resources.ApplyResources(this.groupBox_BeamStiff, "groupBox_BeamStiff");
            this.groupBox_BeamStiff.Name = "groupBox_BeamStiff";
            this.groupBox_BeamStiff.TabStop = false;

            this.groupBox_ColumnStiff.Controls.Add(this.axCreateColumnStiffener);
            this.groupBox_ColumnStiff.Controls.Add(this.axCheckCreateColumnStiffener);
            resources.ApplyResources(this.groupBox_ColumnStiff, "groupBox_ColumnStiff");
            this.groupBox_ColumnStiff.Name = "groupBox_ColumnStiff";
            this.groupBox_ColumnStiff.TabStop = false;

            resources.ApplyResources(this.axCreateColumnStiffener, "axCreateColumnStiffener");
            this.axCreateColumnStiffener.Name = "axCreateColumnStiffener";
            this.axCreateColumnStiffener.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axCreateColumnStiffener.OcxState");
            this.axCreateColumnStiffener.SelChange += new System.EventHandler(this.axCreateColumnStiffener_SelChange);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox_ColumnStiff);
            this.Controls.Add(this.axCheckClearance);
            this.Controls.Add(this.axCheckPlateShape);
            this.Controls.Add(this.axCheckPlateSide);
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axClearance);
            this.Controls.Add(this.axPlateShape);
            this.Controls.Add(this.axPlateSide);
            this.Controls.Add(this.axBolts);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox_BeamStiff);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShearPlateNewParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axClearance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCreateStiffener)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateShape)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateSide)).EndInit();
            this.groupBox_BeamStiff.ResumeLayout(false);
            this.groupBox_BeamStiff.PerformLayout();
            this.groupBox_ColumnStiff.ResumeLayout(false);
            this.groupBox_ColumnStiff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCreateColumnStiffener)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
