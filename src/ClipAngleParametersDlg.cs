/*
 * A dialog that edits the override parameters stored on a stress-module joint: the bolt standard,
 * set, material and diameter, the number of angles, the long leg side, "WeldedAt", bolt stagger
 * and "CutBack". The constructor builds the controls, sets the caption and stacks the rows
 * vertically. setJoint must be called before the user edits anything, because every event handler
 * reaches the joint through m_pCurSMRule. setJoint fills each control from the joint's stored
 * override, or from a default when there is none, and ticks each checkbox from the override's
 * attribute flag. From then on, each control change is written straight back to the joint with
 * SetOvrdJointParam, and each checkbox change also sets that parameter's attribute to 1 or 0.
 */
using System;
using System.Windows.Forms;
using AstDocReport;
using AstSTEELAUTOMATIONLib;

namespace NAJointDesign
{
    /// <summary>
    /// Summary description for ClipAngleParametersDlg.
    /// </summary>
    public class ClipAngleParametersDlg : Form
    {
        /// <summary>
        /// Joint rule being edited. It stays null until setJoint runs, and all the change handlers
        /// dereference it, so an event raised before setJoint would throw.
        /// </summary>
        private INodeStressAppModule m_pCurSMRule;
        private System.ComponentModel.IContainer components;
        private CheckBox axCheckClearance;
        private CheckBox axCheckConnectionType;
        private CheckBox axCheckLongLegSide;
        private CheckBox axCheckNoAngles;
        private CheckBox axCheckBolts;
        private AxASTCONTROLSLib.AxAstUnitControl axClearance;
        private AxASTCONTROLSLib.AxAstComboTableControl axLongLegSide;
        private AxASTCONTROLSLib.AxAstComboTableControl axNoAngles;
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private AxASTCONTROLSLib.AxAstComboTableControl axBoltStagger;
        private AxASTCONTROLSLib.AxAstComboTableControl axConnectionType;
        private CheckBox axCheckBoltStagger;
        private Button button1;

        public ClipAngleParametersDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Uses the icon associated with the executing assembly's file as the dialog icon.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string csTitleText;
            // The caption is looked up by numeric id in AstCrtlDb rather than taken from the
            // resources.
            csTitleText = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96352);
            Text = csTitleText;
            // button1 is hidden here but stays registered as the form's CancelButton with
            // DialogResult.Cancel.
            button1.Visible = false;
            // Sizes the bolt selector to four combo client-rect heights plus 6 pixels, for example
            // 4 * 20 + 6 = 86 when a combo row is 20 pixels tall. This must run after
            // InitializeComponent, because ApplyResources sets the original positions and this
            // code overrides them.
            axBolts.Height = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
            // Each value control is placed 1 pixel below the one above it, so changing
            // axBolts.Height moves every row below it.
            axNoAngles.Top = axBolts.Bottom + 1;
            // Centres the checkbox on its row, using integer division. For a 21-pixel combo and a
            // 17-pixel checkbox, Top = combo.Top + (21 - 17) / 2 = combo.Top + 2. An odd
            // difference rounds down.
            axCheckNoAngles.Top = axNoAngles.Top + (axNoAngles.Height - axCheckNoAngles.Height) / 2;
            // This row is measured from the bottom of the checkbox, not the combo, and uses a
            // 5-pixel gap instead of 1.
            axLongLegSide.Top = axCheckNoAngles.Bottom + 5;
            axCheckLongLegSide.Top = axLongLegSide.Top + (axLongLegSide.Height - axCheckLongLegSide.Height) / 2;
            axConnectionType.Top = axLongLegSide.Bottom + 1;
            axCheckConnectionType.Top = axConnectionType.Top + (axConnectionType.Height - axCheckConnectionType.Height) / 2;
            axBoltStagger.Top = axConnectionType.Bottom + 1;
            axCheckBoltStagger.Top = axBoltStagger.Top + (axBoltStagger.Height - axCheckBoltStagger.Height) / 2;
            axClearance.Top = axBoltStagger.Bottom + 1;
            axCheckClearance.Top = axClearance.Top + (axClearance.Height - axCheckClearance.Height) / 2;
        }

        /// <summary>
        /// Specifies which joint is handled and selected rules, if there are more than one
        /// </summary>
        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            // Stored first because setting Checked below raises CheckedChanged whenever the value
            // changes, and those handlers read m_pCurSMRule.
            m_pCurSMRule = pVal;
            // The clearance control shows and converts its value using the joint's unit manager.
            axClearance.Units = (ASTCONTROLSLib.IUnitsManager)((IStressModuleJoint)m_pCurSMRule.Joint).Units;
            // Set controls
            object csValue = null;
            // getOvrdJointParameter returns true and fills csValue when an override exists.
            // Otherwise the bolt fields fall back to the defaults provider under section 401.
            // csValue is reused for every lookup and is read only on the true branch.
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref csValue) == true)
            {
                axBolts.BoltStandard = (string)csValue;
            }
            else
            {
                axBolts.BoltStandard = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref csValue) == true)
            {
                axBolts.BoltSet = (string)csValue;
            }
            else
            {
                axBolts.BoltSet = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref csValue) == true)
            {
                axBolts.BoltMaterial = (string)csValue;
            }
            else
            {
                axBolts.BoltMaterial = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material");
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref csValue) == true)
            {
                // The unbox needs a boxed double exactly. A stored int or float would throw
                // InvalidCastException.
                axBolts.BoltDiameter = (double)csValue;
            }
            else
            {
                axBolts.BoltDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "NoAngles", ref csValue) == true)
            {
                // The override holds the combo's selected index as a boxed int, not the displayed
                // text.
                axNoAngles.comboIndex = (int)csValue;
            }
            else
            {
                // With no override stored, the combo falls back to its first entry.
                axNoAngles.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "LongLegSide", ref csValue) == true)
            {
                axLongLegSide.comboIndex = (int)csValue;
            }
            else
            {
                axLongLegSide.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "WeldedAt", ref csValue) == true)
            {
                axConnectionType.comboIndex = (int)csValue;
            }
            else
            {
                axConnectionType.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStagger", ref csValue) == true)
            {
                axBoltStagger.comboIndex = (int)csValue;
            }
            else
            {
                axBoltStagger.comboIndex = 0;
            }
            if (JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "CutBack", ref csValue) == true)
            {
                axClearance.DoubleValue = (double)csValue;
            }
            else
            {
                // With no stored "CutBack", the clearance shows 0.0.
                axClearance.DoubleValue = 0.0;
            }
            // A checkbox is ticked when the joint reports an override attribute for that
            // parameter. Only the "BoltsDiameter" attribute decides the bolts checkbox, even
            // though its handler writes the attribute to all four bolt parameters.
            axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
            axCheckNoAngles.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "NoAngles");
            axCheckLongLegSide.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "LongLegSide");
            axCheckConnectionType.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "WeldedAt");
            axCheckBoltStagger.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsStagger");
            axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "CutBack");
            // Controls holds every child added in InitializeComponent, so the checkboxes and the
            // hidden button are disabled too when bReadOnly is true.
            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = !bReadOnly;
            }
            axBolts.Enabled               = !bReadOnly;
            axNoAngles.Enabled            = !bReadOnly;
            axLongLegSide.Enabled         = !bReadOnly;
            axConnectionType.Enabled      = !bReadOnly;
            axBoltStagger.Enabled         = !bReadOnly;
            axClearance.Enabled           = !bReadOnly;
        }

        /// <summary>
        /// A change to any one bolt field rewrites all four bolt values, so the stored standard,
        /// material, set and diameter always come from the same state of the selector. The other
        /// three bolt handlers do the same.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Stores only the new index. The attribute flag is left as it is, so whether the override
        /// is active depends only on axCheckNoAngles.
        /// </summary>
        private void axNoAngles_SelChange(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axNoAngles.comboIndex, "NoAngles");
        }
        private void axLongLegSide_SelChange(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axLongLegSide.comboIndex, "LongLegSide");
        }

        private void axConnectionType_SelChange(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axConnectionType.comboIndex, "WeldedAt");
        }

        private void axBoltStagger_SelChange(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBoltStagger.comboIndex, "BoltsStagger");
        }

        /// <summary>
        /// Writes the clearance in whatever numeric form DoubleValue returns for the joint's units.
        /// </summary>
        private void axClearance_ValueChanged(object sender, EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "CutBack");
        }

        /// <summary>
        /// Writes the current bolt values before the flag, so ticking the box activates the values
        /// the user sees even if no bolt change event has fired. The same flag, 1 when ticked and 0
        /// when cleared, goes to all four bolt parameters.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from the joint is discarded. The checkbox keeps its new state, and the
            // user gets no message.
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltStandard, "BoltsStandard");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltMaterial, "BoltsMaterial");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltSet, "BoltsSet");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBolts.BoltDiameter, "BoltsDiameter");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", axCheckBolts.Checked ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", axCheckBolts.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern for a single parameter: store the selected index, then set "NoAngles"
        /// active (1) or inactive (0) from the checkbox.
        /// </summary>
        private void axCheckNoAngles_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axNoAngles.comboIndex, "NoAngles");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("NoAngles", axCheckNoAngles.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckLongLegSide_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axLongLegSide.comboIndex, "LongLegSide");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("LongLegSide", axCheckLongLegSide.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckConnectionType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axConnectionType.comboIndex, "WeldedAt");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("WeldedAt", axCheckConnectionType.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        private void axCheckBoltStagger_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axBoltStagger.comboIndex, "BoltsStagger");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStagger", axCheckBoltStagger.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the current clearance value, then the "CutBack" flag from the checkbox, with
        /// exceptions discarded as in the other checkbox handlers.
        /// </summary>
        private void axCheckClearance_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(axClearance.DoubleValue, "CutBack");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBack", axCheckClearance.Checked ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the designer container only on explicit disposal. The child controls are
        /// disposed through the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, restores each ActiveX control's saved state from OcxState between
        /// BeginInit and EndInit, applies the localised resources and connects every change event
        /// to its handler. The controls added to Controls here are the ones setJoint later enables
        /// or disables.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClipAngleParametersDlg));
            axCheckClearance = new CheckBox();
            axCheckConnectionType = new CheckBox();
            axCheckLongLegSide = new CheckBox();
            axCheckNoAngles = new CheckBox();
            axCheckBolts = new CheckBox();
            axCheckBoltStagger = new CheckBox();
            axBoltStagger = new AxASTCONTROLSLib.AxAstComboTableControl();
            axClearance = new AxASTCONTROLSLib.AxAstUnitControl();
            axLongLegSide = new AxASTCONTROLSLib.AxAstComboTableControl();
            axNoAngles = new AxASTCONTROLSLib.AxAstComboTableControl();
            axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            axConnectionType = new AxASTCONTROLSLib.AxAstComboTableControl();
            button1 = new Button();
            ((System.ComponentModel.ISupportInitialize)axBoltStagger).BeginInit();
            ((System.ComponentModel.ISupportInitialize)axClearance).BeginInit();
            ((System.ComponentModel.ISupportInitialize)axLongLegSide).BeginInit();
            ((System.ComponentModel.ISupportInitialize)axNoAngles).BeginInit();
            ((System.ComponentModel.ISupportInitialize)axBolts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)axConnectionType).BeginInit();
            SuspendLayout();
            //
            // axCheckClearance
            //
            resources.ApplyResources(axCheckClearance, "axCheckClearance");
            axCheckClearance.Name = "axCheckClearance";
            axCheckClearance.UseVisualStyleBackColor = true;
            axCheckClearance.CheckedChanged += new EventHandler(axCheckClearance_CheckedChanged);
            //
            // axCheckConnectionType
            //
            resources.ApplyResources(axCheckConnectionType, "axCheckConnectionType");
            axCheckConnectionType.Name = "axCheckConnectionType";
            axCheckConnectionType.UseVisualStyleBackColor = true;
            axCheckConnectionType.CheckedChanged += new EventHandler(axCheckConnectionType_CheckedChanged);
            //
            // axCheckLongLegSide
            //
            resources.ApplyResources(axCheckLongLegSide, "axCheckLongLegSide");
            axCheckLongLegSide.Name = "axCheckLongLegSide";
            axCheckLongLegSide.UseVisualStyleBackColor = true;
            axCheckLongLegSide.CheckedChanged += new EventHandler(axCheckLongLegSide_CheckedChanged);
            //
            // axCheckNoAngles
            //
            resources.ApplyResources(axCheckNoAngles, "axCheckNoAngles");
            axCheckNoAngles.Name = "axCheckNoAngles";
            axCheckNoAngles.UseVisualStyleBackColor = true;
            axCheckNoAngles.CheckedChanged += new EventHandler(axCheckNoAngles_CheckedChanged);
            //
            // axCheckBolts
            //
            resources.ApplyResources(axCheckBolts, "axCheckBolts");
            axCheckBolts.Name = "axCheckBolts";
            axCheckBolts.UseVisualStyleBackColor = true;
            axCheckBolts.CheckedChanged += new EventHandler(axCheckBolts_CheckedChanged);
            //
            // axCheckBoltStagger
            //
            resources.ApplyResources(axCheckBoltStagger, "axCheckBoltStagger");
            axCheckBoltStagger.Name = "axCheckBoltStagger";
            axCheckBoltStagger.UseVisualStyleBackColor = true;
            axCheckBoltStagger.CheckedChanged += new EventHandler(axCheckBoltStagger_CheckedChanged);
            //
            // axBoltStagger
            //
            resources.ApplyResources(axBoltStagger, "axBoltStagger");
            axBoltStagger.Name = "axBoltStagger";
            axBoltStagger.OcxState = (AxHost.State)resources.GetObject("axBoltStagger.OcxState");
            axBoltStagger.SelChange += new EventHandler(axBoltStagger_SelChange);
            //
            // axClearance
            //
            resources.ApplyResources(axClearance, "axClearance");
            axClearance.Name = "axClearance";
            axClearance.OcxState = (AxHost.State)resources.GetObject("axClearance.OcxState");
            axClearance.ValueChanged += new EventHandler(axClearance_ValueChanged);
            //
            // axLongLegSide
            //
            resources.ApplyResources(axLongLegSide, "axLongLegSide");
            axLongLegSide.Name = "axLongLegSide";
            axLongLegSide.OcxState = (AxHost.State)resources.GetObject("axLongLegSide.OcxState");
            axLongLegSide.SelChange += new EventHandler(axLongLegSide_SelChange);
            //
            // axNoAngles
            //
            resources.ApplyResources(axNoAngles, "axNoAngles");
            axNoAngles.Name = "axNoAngles";
            axNoAngles.OcxState = (AxHost.State)resources.GetObject("axNoAngles.OcxState");
            axNoAngles.SelChange += new EventHandler(axNoAngles_SelChange);
            //
            // axBolts
            //
            resources.ApplyResources(axBolts, "axBolts");
            axBolts.Name = "axBolts";
            axBolts.OcxState = (AxHost.State)resources.GetObject("axBolts.OcxState");
            axBolts.BoltDiameterChanged += new EventHandler(axBolts_BoltDiameterChanged);
            axBolts.BoltStandardChanged += new EventHandler(axBolts_BoltStandardChanged);
            axBolts.BoltMaterialChanged += new EventHandler(axBolts_BoltMaterialChanged);
            axBolts.BoltSetChanged += new EventHandler(axBolts_BoltSetChanged);
            //
            // axConnectionType
            //
            resources.ApplyResources(axConnectionType, "axConnectionType");
            axConnectionType.Name = "axConnectionType";
            axConnectionType.OcxState = (AxHost.State)resources.GetObject("axConnectionType.OcxState");
            axConnectionType.SelChange += new EventHandler(axConnectionType_SelChange);
            //
            // button1
            //
            button1.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.TabStop = false;
            button1.UseVisualStyleBackColor = true;
            //
            // ClipAngleParametersDlg
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button1;
            Controls.Add(axCheckBoltStagger);
            Controls.Add(axBoltStagger);
            Controls.Add(axConnectionType);
            Controls.Add(axCheckClearance);
            Controls.Add(axCheckConnectionType);
            Controls.Add(axCheckLongLegSide);
            Controls.Add(axCheckNoAngles);
            Controls.Add(axCheckBolts);
            Controls.Add(axClearance);
            Controls.Add(axLongLegSide);
            Controls.Add(axNoAngles);
            Controls.Add(axBolts);
            Controls.Add(button1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ClipAngleParametersDlg";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)axBoltStagger).EndInit();
            ((System.ComponentModel.ISupportInitialize)axClearance).EndInit();
            ((System.ComponentModel.ISupportInitialize)axLongLegSide).EndInit();
            ((System.ComponentModel.ISupportInitialize)axNoAngles).EndInit();
            ((System.ComponentModel.ISupportInitialize)axBolts).EndInit();
            ((System.ComponentModel.ISupportInitialize)axConnectionType).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
