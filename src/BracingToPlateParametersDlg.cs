/*
 * Loads a joint's override parameters into a bolt-selection control, a cut-back layout combo and a
 * cut-back value field, and writes every later edit straight back to that joint. setJoint must be
 * called before the user edits anything, because every change handler dereferences the stored
 * rule. Bolt standard, set, material and diameter are always written together, and the two check
 * boxes switch the override attribute on or off for their group of parameters. Missing overrides
 * fall back to Advance Steel defaults or a unit-dependent cut back.
 */
#nullable disable
namespace NAJointDesign;

using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots;
using JointDesignUtils;

public partial class BracingToPlateParametersDlg : Form
{
    private INodeStressAppModule m_pCurSMRule;

    public BracingToPlateParametersDlg()
    {
      InitializeComponent();

      this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
      // The designer caption is replaced at run time by a string read from the control database.
      string s = AstCrtlDb.Instance.readUPS_PRP(89315);
      this.Text = s;
      this.button1.Visible = false;

      // Sizes the bolt control to four combo rows plus 6 pixels; with a row height of 21 it
      // becomes 90 pixels tall.
      axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;
      // Stacks the layout combo and then the cut-back field under it, each 1 pixel below the
      // previous control.
      axCutBackLayout.Top = axBolts.Bottom + 1;
      axCutBack.Top = axCutBackLayout.Bottom + 1;
      // Centres the check box vertically on the cut-back field: with heights 22 and 14 it sits (22
      // - 14) * 0.5 = 4 pixels below the field's top.
      axCheckCutBack.Top = axCutBack.Top +
                           (int)(((double)axCutBack.Height - (double)axCheckCutBack.Height) * 0.5);
    }

    public void setJoint(INodeStressAppModule pVal, bool bReadOnly)
    {
      // Assigned first, so any change handler raised while the controls are filled already has a
      // joint to write to.
      m_pCurSMRule = pVal;
      bool flag1 = !bReadOnly;
      axCutBack.Units = (ASTCONTROLSLib.IUnitsManager) m_pCurSMRule.Joint.Units;
      // Reused by every lookup below, and each cast assumes the stored override has the matching
      // type.
      object pVariant = null;
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "DiagonalBoltsStandard", ref pVariant))
      {
        axBolts.BoltStandard = (string) pVariant;
      }
      else
      {
        axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString(401, "Norm");
      }
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "DiagonalBoltsSet", ref pVariant))
      {
        axBolts.BoltSet = (string) pVariant;
      }
      else
      {
        axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur");
      }
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "DiagonalBoltsMaterial", ref pVariant))
      {
        axBolts.BoltMaterial = (string) pVariant;
      }
      else
      {
        axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString(401, "Material");
      }
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "DiagonalBoltsDiameter", ref pVariant))
      {
        axBolts.BoltDiameter = (double) pVariant;
      }
      else
      {
        axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
      }
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "CutBackLayout", ref pVariant))
      {
        axCutBackLayout.comboIndex = (int) pVariant;
      }
      else
        axCutBackLayout.comboIndex = 0;

      // When no override exists, the cut back comes from the joint through
      // Utils.getUnitDependentValue with two candidate values.
      if (Utils.getOvrdJointParameter(m_pCurSMRule, "CutBack", ref pVariant))
      {
        axCutBack.DoubleValue = (double) pVariant;
      }
      else
      {
        IStressModuleJoint joint = m_pCurSMRule.Joint;
        axCutBack.DoubleValue = Utils.getUnitDependentValue(joint, 25.0, 25.4);
      }

      // Each check box reads the attribute of one representative parameter of its group; the
      // handlers below set the attribute for the whole group at once.
      axCheckBolts.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "DiagonalBoltsDiameter");
      axCheckCutBack.Checked = Utils.getOvrdJointAttribute(m_pCurSMRule, "CutBackLayout");
      // Read-only mode disables every child control, and the three hosted controls are then
      // disabled again explicitly.
      foreach (Control control in Controls)
        control.Enabled = flag1;

      axBolts.Enabled = flag1;
      axCutBackLayout.Enabled = flag1;
      axCutBack.Enabled = flag1;
    }

    private void axBolts_BoltDiameterChanged(object sender, System.EventArgs e)
    {
      // Any single change rewrites all four bolt values, so the stored overrides always hold a
      // matching set.
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltStandard, "DiagonalBoltsStandard");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltMaterial, "DiagonalBoltsMaterial");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltSet, "DiagonalBoltsSet");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltDiameter, "DiagonalBoltsDiameter");
    }

    private void axBolts_BoltMaterialChanged(object sender, System.EventArgs e)
    {
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltStandard, "DiagonalBoltsStandard");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltMaterial, "DiagonalBoltsMaterial");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltSet, "DiagonalBoltsSet");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltDiameter, "DiagonalBoltsDiameter");
    }

    private void axBolts_BoltSetChanged(object sender, System.EventArgs e)
    {
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltStandard, "DiagonalBoltsStandard");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltMaterial, "DiagonalBoltsMaterial");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltSet, "DiagonalBoltsSet");
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltDiameter, "DiagonalBoltsDiameter");
    }

    private void axCutBackLayout_SelChange(object sender, System.EventArgs e)
    {
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axCutBackLayout.comboIndex, "CutBackLayout");
    }

    private void axCutBack_ValueChanged(object sender, System.EventArgs e)
    {
      m_pCurSMRule.Joint.SetOvrdJointParam((object) axCutBack.DoubleValue, "CutBack");
    }

    private void axCheckBolts_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        // Values are written before their attributes are set to 1 or 0. Because exceptions are
        // swallowed, a failure partway through leaves the earlier writes in place.
        m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltStandard, "DiagonalBoltsStandard");
        m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltMaterial, "DiagonalBoltsMaterial");
        m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltSet, "DiagonalBoltsSet");
        m_pCurSMRule.Joint.SetOvrdJointParam((object) axBolts.BoltDiameter, "DiagonalBoltsDiameter");
        m_pCurSMRule.Joint.SetOvrdJointParamAttr("DiagonalBoltsDiameter", axCheckBolts.Checked ? 1 : 0);
        m_pCurSMRule.Joint.SetOvrdJointParamAttr("DiagonalBoltsStandard", axCheckBolts.Checked ? 1 : 0);
        m_pCurSMRule.Joint.SetOvrdJointParamAttr("DiagonalBoltsMaterial", axCheckBolts.Checked ? 1 : 0);
        m_pCurSMRule.Joint.SetOvrdJointParamAttr("DiagonalBoltsSet", axCheckBolts.Checked ? 1 : 0);
      }
      catch (System.Exception)
      {
      }
    }

    private void axCheckCutBack_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        // The layout index and the cut-back value are each stored together with an attribute that
        // follows this one check box.
        m_pCurSMRule.Joint.SetOvrdJointParam((object) axCutBackLayout.comboIndex, "CutBackLayout");
        m_pCurSMRule.Joint.SetOvrdJointParamAttr("CutBackLayout", axCheckCutBack.Checked ? 1 : 0);
        m_pCurSMRule.Joint.SetOvrdJointParam((object) axCutBack.DoubleValue, "CutBack");
        m_pCurSMRule.Joint.SetOvrdJointParamAttr("CutBack", axCheckCutBack.Checked ? 1 : 0);
      }
      catch (System.Exception)
      {
      }
    }
}
