/*
 * Lets the user edit the override parameters of a double-side clip angle joint in a fixed dialog.
 * setJoint must run first. It stores the rule, loads each control from the joint's override values
 * (falling back to defaults or zero), ticks each check box from the override attribute flags, and
 * disables input when read-only. After that, each control's change event writes its value straight
 * back to the joint through SetOvrdJointParam. Each check box handler rewrites the values and then
 * sets the keys' attribute flag to 1 or 0. Every control drives several joint keys at once, and
 * they always receive the same value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots;
using AstSTEELAUTOMATIONLib;

namespace NAJointDesign
{
    /// <summary>
    /// Keeps no parameter state of its own: the controls hold the current values, and the handlers
    /// read them back when writing to the joint.
    /// </summary>
    public class DoubleSideClipAngleParametersDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until setJoint runs, and every change handler dereferences it, so setJoint must
        /// precede any user edit.
        /// </summary>
        INodeStressAppModule m_pCurSMRule = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox axCheckClearance;
        private System.Windows.Forms.CheckBox axCheckBoltStagger;
        private System.Windows.Forms.CheckBox axCheckConnectionType;
        private System.Windows.Forms.CheckBox axCheckLongLegSide;
        private AxASTCONTROLSLib.AxAstUnitControl axClearance;
        private AxASTCONTROLSLib.AxAstComboTableControl axBoltStagger;
        private AxASTCONTROLSLib.AxAstComboTableControl axConnectionType;
        private AxASTCONTROLSLib.AxAstComboTableControl axLongLegSide;
        private System.Windows.Forms.CheckBox axCheckBolts;
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        /// <summary>
        /// Hidden in the constructor but still registered as the form's CancelButton, with
        /// DialogResult Cancel.
        /// </summary>
        private System.Windows.Forms.Button button1;

        public DoubleSideClipAngleParametersDlg()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so this icon, taken from the executing assembly's
            // file, replaces the resource icon the designer code assigns.
            this.Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The designer title is overwritten by whatever string readUPS_PRP returns for this
            // id.
            string header = AstCrtlDb.Instance.readUPS_PRP(96354);
            this.Text = header;

            this.button1.Visible = false;

            // Control Positions
            this.axBolts.Height = AstDpi.GetComboBoxClientRectHeight(this.axBolts) * 4 + 6;
            // Each row sits 1 pixel below the previous control's bottom, so the stack follows
            // whatever height axBolts gets from the DPI helper (four combo rows plus 6).
            this.axLongLegSide.Top = this.axBolts.Bottom + 1;
            // The check box is centred on its row by integer halving: a 21-high combo and a
            // 14-high box give an offset of (21 - 14) / 2 = 3.
            this.axCheckLongLegSide.Top = this.axLongLegSide.Top + (this.axLongLegSide.Height - this.axCheckLongLegSide.Height) / 2;
            this.axConnectionType.Top = this.axLongLegSide.Bottom + 1;
            this.axCheckConnectionType.Top = this.axConnectionType.Top + (this.axConnectionType.Height - this.axCheckConnectionType.Height) / 2;
            this.axBoltStagger.Top = this.axConnectionType.Bottom + 1;
            this.axCheckBoltStagger.Top = this.axBoltStagger.Top + (this.axBoltStagger.Height - this.axCheckBoltStagger.Height) / 2;
            this.axClearance.Top = this.axBoltStagger.Bottom + 1;
            // The clearance row is 22 high at designer size, so its box sits (22 - 14) / 2 = 4
            // pixels below the row top.
            this.axCheckClearance.Top = this.axClearance.Top + (this.axClearance.Height - this.axCheckClearance.Height) / 2;
        }

        /// <summary>
        /// A true result from getOvrdJointParameter means value holds the stored entry. The casts
        /// below unbox, so each entry must be boxed as exactly string, double or int, or an
        /// InvalidCastException is thrown.
        /// </summary>
        public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
        {
            m_pCurSMRule = pVal;
            // Hands the clearance control the joint's Units object before any value is assigned to
            // it.
            this.axClearance.Units = (ASTCONTROLSLib.IUnitsManager)(object)((IStressModuleJoint)m_pCurSMRule.Joint).Units;

            Object value = null;
            // When a bolt key has no entry, that field falls back to the ASDefaultsProvider value
            // read under the key name shown.
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsStandard", ref value))
                this.axBolts.BoltStandard = (string)value;
            else
                this.axBolts.BoltStandard = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");

            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsSet", ref value))
                this.axBolts.BoltSet = (string)value;
            else
                this.axBolts.BoltSet = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");

            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsMaterial", ref value))
                this.axBolts.BoltMaterial = (string)value;
            else
                this.axBolts.BoltMaterial = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material");

            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "BoltsDiameter", ref value))
                this.axBolts.BoltDiameter = (double)value;
            else
                this.axBolts.BoltDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            // Both long-leg keys feed one combo, and the handlers write them with the same index.
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "LongLegSide1", ref value))
                this.axLongLegSide.comboIndex = (int)value;
            else
                this.axLongLegSide.comboIndex = 0;

            // This read runs last and overwrites the index, so LongLegSide2 alone decides what is
            // shown, and a missing entry resets it to 0.
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "LongLegSide2", ref value))
                this.axLongLegSide.comboIndex = (int)value;
            else
                this.axLongLegSide.comboIndex = 0;

            // All three weld keys feed one combo. They hold the 0/1 flags the handlers below write
            // (WeldAtSec2 follows WeldAtSec1), so the shown index is Main + 2 x Sec1.
            int nWeldIndex = 0;
            // The && short-circuits, so (int)value is unboxed only after a successful lookup. For
            // example, WeldAtMain 1 with WeldAtSec1 1 gives index 3, and WeldAtSec1 alone gives 2.
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "WeldAtMain", ref value) && (int)value != 0)
                nWeldIndex += 1;
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "WeldAtSec1", ref value) && (int)value != 0)
                nWeldIndex += 2;
            this.axConnectionType.comboIndex = nWeldIndex;

            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "StaggerSec1", ref value))
                this.axBoltStagger.comboIndex = (int)value;
            else
                this.axBoltStagger.comboIndex = 0;

            // As with the long-leg pair, StaggerSec2 is read last and alone decides the shown
            // index.
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "StaggerSec2", ref value))
                this.axBoltStagger.comboIndex = (int)value;
            else
                this.axBoltStagger.comboIndex = 0;

            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "CutBackSide1", ref value))
                this.axClearance.DoubleValue = (double)value;
            else
                this.axClearance.DoubleValue = 0.0;
            // The Side2 lookup runs last, so when it finds nothing the field shows 0.0 whatever
            // CutBackSide1 held.
            if (true == JointDesignUtils.Utils.getOvrdJointParameter(m_pCurSMRule, "CutBackSide2", ref value))
                this.axClearance.DoubleValue = (double)value;
            else
                this.axClearance.DoubleValue = 0.0;

            // Only BoltsDiameter's flag is consulted for the bolt group, although the bolt check
            // box handler sets the flag on all four bolt keys.
            this.axCheckBolts.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "BoltsDiameter");
            // Setting Checked to a new value raises CheckedChanged, so loading can already call
            // the check box handlers, which write the current control values and flags back to the
            // joint.
            this.axCheckLongLegSide.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "LongLegSide1");
            // For each paired or tripled key set, the last call wins, so the Side2/Sec2 flag
            // decides the box.
            this.axCheckLongLegSide.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "LongLegSide2");
            this.axCheckConnectionType.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "WeldAtMain");
            this.axCheckConnectionType.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "WeldAtSec1");
            this.axCheckConnectionType.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "WeldAtSec2");
            this.axCheckBoltStagger.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "StaggerSec1");
            this.axCheckBoltStagger.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "StaggerSec2");
            this.axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "CutBackSide1");
            this.axCheckClearance.Checked = JointDesignUtils.Utils.getOvrdJointAttribute(m_pCurSMRule, "CutBackSide2");

            // Every top-level control, including the hidden button and the ActiveX hosts, is
            // enabled only when bReadOnly is false.
            foreach (System.Windows.Forms.Control cLoop in this.Controls)
            {
                cLoop.Enabled = (bReadOnly == false);
            }
            // The ActiveX hosts are set again directly after the loop, to the same value.
            this.axBolts.Enabled = (bReadOnly == false);
            this.axLongLegSide.Enabled = (bReadOnly == false);
            this.axConnectionType.Enabled = (bReadOnly == false);
            this.axBoltStagger.Enabled = (bReadOnly == false);
            this.axClearance.Enabled = (bReadOnly == false);
        }
        /// <summary>
        /// Each of the four bolt events writes all four bolt properties in the order Standard,
        /// Material, Set, Diameter. The joint therefore receives the full current selection
        /// whichever field changed.
        /// </summary>
        private void axBolts_BoltDiameterChanged(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltMaterialChanged(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltSetChanged(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        private void axBolts_BoltStandardChanged(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
        }

        /// <summary>
        /// Writes the same index to both sides but leaves the attribute flags alone; only the check
        /// box handler changes those.
        /// </summary>
        private void axLongLegSide_SelChange(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axLongLegSide.comboIndex, "LongLegSide1");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axLongLegSide.comboIndex, "LongLegSide2");
        }

        /// <summary>
        /// Writes the combo index to the three keys with the same per-key encoding as the
        /// check-box handler below.
        /// </summary>
        private void axConnectionType_SelChange(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam((this.axConnectionType.comboIndex != 0 && this.axConnectionType.comboIndex != 2) ? 1 : 0, "WeldAtMain");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam((this.axConnectionType.comboIndex != 0 && this.axConnectionType.comboIndex != 1) ? 1 : 0, "WeldAtSec1");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam((this.axConnectionType.comboIndex != 0 && this.axConnectionType.comboIndex != 1) ? 1 : 0, "WeldAtSec2");
        }

        /// <summary>
        /// Writes one stagger index to both Sec keys without touching their flags.
        /// </summary>
        private void axBoltStagger_SelChange(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBoltStagger.comboIndex, "StaggerSec1");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBoltStagger.comboIndex, "StaggerSec2");
        }

        /// <summary>
        /// Both cut-back sides receive the same double each time the value changes.
        /// </summary>
        private void axClearance_ValueChanged(object sender, System.EventArgs e)
        {
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance.DoubleValue, "CutBackSide1");
            ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance.DoubleValue, "CutBackSide2");
        }

        /// <summary>
        /// Rewrites the four bolt values before setting their attribute flag (1 when checked, 0
        /// when not), so the joint holds the current control values whenever the flag is switched.
        /// </summary>
        private void axCheckBolts_CheckedChanged(object sender, System.EventArgs e)
        {
            // Any exception stops the sequence at the failing call and is discarded, so later keys
            // stay unchanged and nothing is reported; the other check box handlers share this
            // pattern.
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltStandard, "BoltsStandard");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltMaterial, "BoltsMaterial");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltSet, "BoltsSet");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBolts.BoltDiameter, "BoltsDiameter");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsDiameter", this.axCheckBolts.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsStandard", this.axCheckBolts.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsMaterial", this.axCheckBolts.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("BoltsSet", this.axCheckBolts.Checked == true ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the long-leg index to both sides first, then sets both flags from the box.
        /// </summary>
        private void axCheckLongLegSide_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axLongLegSide.comboIndex, "LongLegSide1");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axLongLegSide.comboIndex, "LongLegSide2");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("LongLegSide1", this.axCheckLongLegSide.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("LongLegSide2", this.axCheckLongLegSide.Checked == true ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the combo index to the three weld values: 0 sets none, 1 sets main only, 2 sets
        /// both secondaries, and any other index sets all three. For example, index 3 writes 1, 1,
        /// 1. For indexes 0 to 3 this matches the SelChange encoding.
        /// </summary>
        private void axCheckConnectionType_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.axConnectionType.comboIndex == 0)
                {
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(0, "WeldAtMain");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(0, "WeldAtSec1");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(0, "WeldAtSec2");
                }
                else if (this.axConnectionType.comboIndex == 1)
                {
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(1, "WeldAtMain");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(0, "WeldAtSec1");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(0, "WeldAtSec2");
                }
                else if (this.axConnectionType.comboIndex == 2)
                {
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(0, "WeldAtMain");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(1, "WeldAtSec1");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(1, "WeldAtSec2");
                }
                else
                {
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(1, "WeldAtMain");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(1, "WeldAtSec1");
                    ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(1, "WeldAtSec2");
                }
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("WeldAtMain", this.axCheckConnectionType.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("WeldAtSec1", this.axCheckConnectionType.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("WeldAtSec2", this.axCheckConnectionType.Checked == true ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the stagger index to both Sec keys, then sets both flags from the box.
        /// </summary>
        private void axCheckBoltStagger_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBoltStagger.comboIndex, "StaggerSec1");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axBoltStagger.comboIndex, "StaggerSec2");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("StaggerSec1", this.axCheckBoltStagger.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("StaggerSec2", this.axCheckBoltStagger.Checked == true ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the clearance to both cut-back sides, then sets both flags from the box.
        /// </summary>
        private void axCheckClearance_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance.DoubleValue, "CutBackSide1");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParam(this.axClearance.DoubleValue, "CutBackSide2");
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBackSide1", this.axCheckClearance.Checked == true ? 1 : 0);
                ((IStressModuleJoint)m_pCurSMRule.Joint).SetOvrdJointParamAttr("CutBackSide2", this.axCheckClearance.Checked == true ? 1 : 0);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Disposes the designer container only on explicit disposal; base Form disposal also
        /// disposes the child controls.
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
        /// Builds the designer layout. Each ActiveX host restores its OcxState from the form's
        /// resources between BeginInit and EndInit, and every change event is wired here. The
        /// constructor later overrides the Top positions, the title and the icon set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NAJointDesign.DoubleSideClipAngleParametersDlg));
            this.axCheckClearance = new System.Windows.Forms.CheckBox();
            this.axCheckBoltStagger = new System.Windows.Forms.CheckBox();
            this.axCheckConnectionType = new System.Windows.Forms.CheckBox();
            this.axCheckLongLegSide = new System.Windows.Forms.CheckBox();
            this.axClearance = new AxASTCONTROLSLib.AxAstUnitControl();
            this.axBoltStagger = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axConnectionType = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axLongLegSide = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axCheckBolts = new System.Windows.Forms.CheckBox();
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axClearance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBoltStagger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axConnectionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axLongLegSide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
            this.SuspendLayout();
            // 
            // axCheckClearance
            // 
            this.axCheckClearance.AutoSize = true;
            this.axCheckClearance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.axCheckClearance.Location = new System.Drawing.Point(316, 157);
            this.axCheckClearance.Name = "axCheckClearance";
            this.axCheckClearance.Size = new System.Drawing.Size(15, 14);
            this.axCheckClearance.TabIndex = 27;
            this.axCheckClearance.UseVisualStyleBackColor = true;
            this.axCheckClearance.CheckedChanged += new System.EventHandler(this.axCheckClearance_CheckedChanged);
            // 
            // axCheckBoltStagger
            // 
            this.axCheckBoltStagger.AutoSize = true;
            this.axCheckBoltStagger.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.axCheckBoltStagger.Location = new System.Drawing.Point(316, 135);
            this.axCheckBoltStagger.Name = "axCheckBoltStagger";
            this.axCheckBoltStagger.Size = new System.Drawing.Size(15, 14);
            this.axCheckBoltStagger.TabIndex = 26;
            this.axCheckBoltStagger.UseVisualStyleBackColor = true;
            this.axCheckBoltStagger.CheckedChanged += new System.EventHandler(this.axCheckBoltStagger_CheckedChanged);
            // 
            // axCheckConnectionType
            // 
            this.axCheckConnectionType.AutoSize = true;
            this.axCheckConnectionType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.axCheckConnectionType.Location = new System.Drawing.Point(316, 115);
            this.axCheckConnectionType.Name = "axCheckConnectionType";
            this.axCheckConnectionType.Size = new System.Drawing.Size(15, 14);
            this.axCheckConnectionType.TabIndex = 25;
            this.axCheckConnectionType.UseVisualStyleBackColor = true;
            this.axCheckConnectionType.CheckedChanged += new System.EventHandler(this.axCheckConnectionType_CheckedChanged);
            // 
            // axCheckLongLegSide
            // 
            this.axCheckLongLegSide.AutoSize = true;
            this.axCheckLongLegSide.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.axCheckLongLegSide.Location = new System.Drawing.Point(316, 95);
            this.axCheckLongLegSide.Name = "axCheckLongLegSide";
            this.axCheckLongLegSide.Size = new System.Drawing.Size(15, 14);
            this.axCheckLongLegSide.TabIndex = 24;
            this.axCheckLongLegSide.UseVisualStyleBackColor = true;
            this.axCheckLongLegSide.CheckedChanged += new System.EventHandler(this.axCheckLongLegSide_CheckedChanged);
            // 
            // axClearance
            // 
            this.axClearance.Location = new System.Drawing.Point(12, 149);
            this.axClearance.Name = "axClearance";
            this.axClearance.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axClearance.OcxState")));
            this.axClearance.Size = new System.Drawing.Size(300, 22);
            this.axClearance.TabIndex = 23;
            this.axClearance.ValueChanged += new System.EventHandler(this.axClearance_ValueChanged);
            // 
            // axBoltStagger
            // 
            this.axBoltStagger.Location = new System.Drawing.Point(12, 128);
            this.axBoltStagger.Name = "axBoltStagger";
            this.axBoltStagger.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBoltStagger.OcxState")));
            this.axBoltStagger.Size = new System.Drawing.Size(300, 21);
            this.axBoltStagger.TabIndex = 22;
            this.axBoltStagger.SelChange += new System.EventHandler(this.axBoltStagger_SelChange);
            // 
            // axConnectionType
            // 
            this.axConnectionType.Location = new System.Drawing.Point(12, 108);
            this.axConnectionType.Name = "axConnectionType";
            this.axConnectionType.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axConnectionType.OcxState")));
            this.axConnectionType.Size = new System.Drawing.Size(300, 21);
            this.axConnectionType.TabIndex = 21;
            this.axConnectionType.SelChange += new System.EventHandler(this.axConnectionType_SelChange);
            // 
            // axLongLegSide
            // 
            this.axLongLegSide.Location = new System.Drawing.Point(12, 88);
            this.axLongLegSide.Name = "axLongLegSide";
            this.axLongLegSide.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axLongLegSide.OcxState")));
            this.axLongLegSide.Size = new System.Drawing.Size(300, 21);
            this.axLongLegSide.TabIndex = 20;
            this.axLongLegSide.SelChange += new System.EventHandler(this.axLongLegSide_SelChange);
            // 
            // axCheckBolts
            // 
            this.axCheckBolts.AutoSize = true;
            this.axCheckBolts.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.axCheckBolts.Location = new System.Drawing.Point(316, 12);
            this.axCheckBolts.Name = "axCheckBolts";
            this.axCheckBolts.Size = new System.Drawing.Size(15, 14);
            this.axCheckBolts.TabIndex = 18;
            this.axCheckBolts.UseVisualStyleBackColor = true;
            this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);
            // 
            // axBolts
            // 
            this.axBolts.Location = new System.Drawing.Point(12, 12);
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState")));
            this.axBolts.Size = new System.Drawing.Size(300, 77);
            this.axBolts.TabIndex = 16;
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltStandardChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(180, 26);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 19);
            this.button1.TabIndex = 28;
            this.button1.TabStop = false;
            this.button1.Text = "Cancel";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // DoubleSideClipAngleParametersDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(340, 222);
            this.Controls.Add(this.axCheckClearance);
            this.Controls.Add(this.axCheckBoltStagger);
            this.Controls.Add(this.axCheckConnectionType);
            this.Controls.Add(this.axCheckLongLegSide);
            this.Controls.Add(this.axClearance);
            this.Controls.Add(this.axBoltStagger);
            this.Controls.Add(this.axConnectionType);
            this.Controls.Add(this.axLongLegSide);
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DoubleSideClipAngleParametersDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Double Side Clip Angle Settings";
            ((System.ComponentModel.ISupportInitialize)(this.axClearance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBoltStagger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axConnectionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axLongLegSide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
