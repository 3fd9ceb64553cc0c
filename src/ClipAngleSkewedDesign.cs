using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace NAJointDesign
{
  /// <summary>
  /// The fixed GUID together with ComVisible is the identity under which the host creates this
  /// module through COM and then drives it through the three implemented interfaces. Changing the
  /// GUID changes that registered identity.
  /// </summary>
  [Guid("FD1E7E9D-9621-46D3-816D-8FB861CC0903")]
  [ComVisible(true)]

  public class ClipAngleSkewedDesign : INodeStressAppModule, INodeStressAppAutoConnection,
    INodeStressAppModuleExtension
  {
    /// <summary>
    /// Host joint that all calculations read from and write to. InputObjects[0] is cast to the main
    /// IBeam and InputObjects[1] to the secondary IBeam everywhere. Only InitializeDesignModuleData
    /// checks it for null.
    /// </summary>
    private StressModuleJoint m_joint;
    /// <summary>
    /// Created by GenerateReportDescription and returned by GenericString. It stays null until a
    /// report description has been generated, so every GenericString use comes after that call.
    /// </summary>
    private UnitFormattableString m_UnitFormattableString;
    /// <summary>
    /// Settings dialog created by GetUserSettingsPages; it is held here until FreeUserPages
    /// disposes it.
    /// </summary>
    private NAStandardDlg m_pSettingsPage;
    /// <summary>
    /// Load (torsor) dialog created by GetUserPages; FreeUserPages disposes it together with the
    /// settings page.
    /// </summary>
    private TorsorsDlg m_pTorsorsPage;
    /// <summary>
    /// Simple load dialog created by GetUserTorsorsPage; FreeUserTorsorsPage disposes it.
    /// </summary>
    private SimpleTorsorsDlg m_SimpleTorsorsPage;
    /// <summary>
    /// Stored and returned through RecalculateSimpleMaxTorsor only; no calculation in this class
    /// reads it.
    /// </summary>
    private int m_nRecalculateSimpleMaxTorsor;
    /// <summary>
    /// LRFD when the "DefaultNAStandard" setting is 0, ASD otherwise. It selects the report
    /// subtitle and the weld presizing formula, and it is passed to every strength check.
    /// </summary>
    private NAStandard m_NAStandard;
    private DesignSystem m_DesignSystem;
    /// <summary>
    /// Set in setDefaultValues from "BoltThreadCondition": 0 lets the bolt check determine the
    /// thread condition; any other value assumes threads lie in the shear plane.
    /// </summary>
    private eBoltThreadCondition m_BoltThreadCondition;
    private eDetailedReportFormat m_DetailedReportFormat;
    private eTextReportFormat m_ConclusionReportFormat;
    private eDisplayOptions m_DisplayOptions;
    /// <summary>
    /// Bolt check method from configuration or the "BoltCheckMethod" setting. It is passed as
    /// UseElasticMethod only to the bolt checks on the secondary beam.
    /// </summary>
    private int m_nBoltCheckMethod;
    /// <summary>
    /// Uniform-load reactions from getBeamUniformLoadEffort. With automatic values, one of the
    /// plastic, elastic or vertical values becomes the single shear V.
    /// </summary>
    private double m_dfTRPlastic;
    private double m_dfTRElastic;
    private double m_dfVR;
    /// <summary>
    /// Weld electrode strength derived from the "WeldElectrode" setting string. Both the weld
    /// checks and the presizing minimum use it.
    /// </summary>
    private double m_dfFEXX;
    private double m_dfHoleTolerance;
    private double m_dfBoltDiameter;
    /// <summary>
    /// Parallel per-load-case arrays that must always have the same length: name, shear V, axial P,
    /// and the axial and shear values projected at the main beam. Loops run over m_sCaseName.Length
    /// and index the other arrays with the same counter.
    /// </summary>
    private string[] m_sCaseName;
    private double[] m_dfV;
    private double[] m_dfP;
    private double[] m_dfP_proj;
    private double[] m_dfV_proj;
    /// <summary>
    /// Starts as the default plate material. When checking, it is replaced by the material of the
    /// first created cleat object.
    /// </summary>
    private Material m_AngleMaterial;
    private int m_nDefaultUniformLoad;
    /// <summary>
    /// "BoltsStagger" value. 3 removes one bolt from group 1 on the main-beam pattern, 4 removes
    /// one on the secondary pattern, and 1 or 2 add half a spacing per bolt group to the derived
    /// angle length.
    /// </summary>
    private int m_nBoltStagger;
    /// <summary>
    /// Web height of the secondary beam left after copes. It is measured in computeCopeData, or
    /// computed as H minus both cope depths when presizing, and it is passed to the beam strength
    /// check.
    /// </summary>
    private double m_dfSecBeamMinHeight;
    /// <summary>
    /// Cope dimensions of the secondary beam. computeCopeData or computeCopeData4Presize fill them.
    /// checkCopedBeamWebStrength may zero them, and that reset stays in effect for the following
    /// load cases.
    /// </summary>
    private double m_dfTopCopeLength;
    private double m_dfTopCopeDepth;
    private double m_dfBottomCopeLength;
    private double m_dfBottomCopeDepth;
    /// <summary>
    /// Leg lengths of the angle on each beam. getAngleData reads them from parameters, and they
    /// feed the bolt end distances, the weld lengths and the presize fit test.
    /// </summary>
    private double m_dfLegLengthOnMain;
    private double m_dfLegLengthOnSec;
    private double m_dfAngleLength;
    private double m_dfAngleThickness;
    /// <summary>
    /// Cut back of the secondary beam. It shortens the secondary weld length and shifts the
    /// secondary bolt offsets and the cope lengths.
    /// </summary>
    private double m_dfCutBack;
    /// <summary>
    /// Weld sizes listed in the report. Entries are appended only while load case 0 is processed,
    /// one per weld side that is checked or presized.
    /// </summary>
    private List<WeldInfo> m_WeldsThickness;
    /// <summary>
    /// Index 0 holds the main-beam profile and index 1 the secondary profile, as built by
    /// setDefaultValues. The check methods read tw, tf, H, W, R and Material from them.
    /// </summary>
    private ProfileData[] m_ProfilesData;

    /// <summary>
    /// Gives the load arrays length 1, so index 0 is valid before setDefaultValues replaces them.
    /// The dimension defaults here are overwritten once parameters are read.
    /// </summary>
    public ClipAngleSkewedDesign()
    {
      m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
      m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
      m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
      m_nRecalculateSimpleMaxTorsor = 0;
      m_dfLegLengthOnMain = 75.0;
      m_dfLegLengthOnSec = 75.0;
      m_dfAngleThickness = 10.0;
      m_dfAngleLength = 50.0;
      m_dfTopCopeLength = 0.0;
      m_dfTopCopeDepth = 0.0;
      m_dfBottomCopeLength = 0.0;
      m_dfBottomCopeDepth = 0.0;
      m_dfV = new double[1];
      m_dfP = new double[1];
      m_dfP_proj = new double[1];
      m_dfV_proj = new double[1];
      m_sCaseName = new string[1];
      m_dfCutBack = 10.0;
      m_nBoltCheckMethod = 0;
      m_WeldsThickness = new List<WeldInfo>();
    }

    /// <summary>
    /// Empty finalizer. The dialogs are released only through FreeUserPages and
    /// FreeUserTorsorsPage.
    /// </summary>
    ~ClipAngleSkewedDesign()
    {
    }

    /// <summary>
    /// The host assigns the joint through this property before calling the module. Most methods
    /// dereference it without a null check.
    /// </summary>
    public StressModuleJoint Joint
    {
      get { return m_joint; }
      set { m_joint = value; }
    }

    #region INodeStressAppModule Members

    /// <summary>
    /// Fixed module display name.
    /// </summary>
    public string ModuleName
    {
      get { return "NA Design"; }
    }

    //the sub-type for standard connections

    public string Standard
    {
      get { return "Standard"; }
      // The setter ignores its value, so Standard always reads back "Standard".
      set
      {
      }
    }

    /// <summary>
    /// Always reports the design engine as available.
    /// </summary>
    public Boolean DesignEngineAvailable()
    {
      return true;
    }

    /// <summary>
    /// Export is not supported; GetProcessingModes also reports it as unavailable.
    /// </summary>
    public eJointStatus ExportJoint()
    {
      return eJointStatus.eJointStatus_UNKNOWN;
    }

    /// <summary>
    /// Does nothing until a joint has been assigned; otherwise it hands this module to the shared
    /// initializer for NA joint design data.
    /// </summary>
    public void InitializeDesignModuleData()
    {
      if (m_joint == null)
        return;

      Utils.InitializeNAJointDesignData(m_joint, this);
    }

    /// <summary>
    /// Disposes the settings and load dialogs and nulls the fields, so a repeated call does
    /// nothing.
    /// </summary>
    public void FreeUserPages()
    {
      if (m_pSettingsPage != null)
      {
        ((IDisposable)m_pSettingsPage).Dispose();
        m_pSettingsPage = null;
      }

      if (m_pTorsorsPage != null)
      {
        ((IDisposable)m_pTorsorsPage).Dispose();
        m_pTorsorsPage = null;
      }
    }

    /// <summary>
    /// Disposes only the simple load dialog created by GetUserTorsorsPage.
    /// </summary>
    public void FreeUserTorsorsPage()
    {
      if (m_SimpleTorsorsPage != null)
      {
        ((IDisposable)m_SimpleTorsorsPage).Dispose();
        m_SimpleTorsorsPage = null;
      }
    }

    /// <summary>
    /// Always succeeds and reports the feature name used for this module.
    /// </summary>
    public bool GetFeatureName(ref string FeatureName)
    {
      FeatureName = "JOINT_DESIGN_NA";
      return (true);
    }

    public void InvalidFeature(int reserved)
    {
    }

    /// <summary>
    /// Export and import names are empty because neither mode is offered.
    /// </summary>
    public string GetExportName()
    {
      return "";
    }

    public string GetImportName()
    {
      return "";
    }

    /// <summary>
    /// Builds the report path from the joint's module output name. A quick report always ends in
    /// .txt. Otherwise "ReportFormat" is read: 0 gives .rtf and anything else .html. As a side
    /// effect, m_DetailedReportFormat is updated to match.
    /// </summary>
    public string GetLastReportFilename(bool bQuickReportFilename)
    {
      if (bQuickReportFilename)
        return m_joint.GetModuleOutputFileName(this) + ".txt";

      int nDetailedReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
      if (0 == nDetailedReportFormat)
      {
        m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
        return m_joint.GetModuleOutputFileName(this) + ".rtf";
      }
      else
      {
        m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
        return m_joint.GetModuleOutputFileName(this) + ".html";
      }
    }

    /// <summary>
    /// Check and presize are offered; import and export are not. Load cases can be used only when
    /// the stored "AutomaticValues" is 0. If reading that value throws, the code reports true and
    /// stores 1 for later calls.
    /// </summary>
    public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable,
                                   out bool bExportAvailable, out bool bUseLoadCasesAvailable)
    {
      bCheckAvailable = true;
      bPresizeAvailable = true;
      bImportAvailable = false;
      bExportAvailable = false;
      try
      {
        bUseLoadCasesAvailable = (int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0;
      }
      catch (Exception)
      {
        bUseLoadCasesAvailable = true;
        Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
      }
    }

    /// <summary>
    /// Creates the load dialog and wraps its window handle in a host rule page. The dialog stays
    /// referenced in m_pTorsorsPage until FreeUserPages disposes it.
    /// </summary>
    public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
    {
      m_pTorsorsPage = new TorsorsDlg(false);
      m_pTorsorsPage.setJoint(this);

      RulePage pTorsorsPage = (RulePage)m_joint.CreateRulePage();
      pTorsorsPage.title = 88136;
      pTorsorsPage.hWnd = m_pTorsorsPage.Handle.ToInt32();
      pagesRet.Add(pTorsorsPage);
    }

    /// <summary>
    /// Creates the settings dialog that edits the module-specific settings read in
    /// setDefaultValues, and registers it as a settings page.
    /// </summary>
    public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
    {
      pPropSheetData.SheetPrompt = 88140;
      // tab 1 - Configuration
      m_pSettingsPage = new NAStandardDlg(false);
      m_pSettingsPage.setJoint(this);
      RulePage pSettingsPage = (RulePage)m_joint.CreateRulePage();
      pSettingsPage.title = 88140;
      pSettingsPage.hWnd = m_pSettingsPage.Handle.ToInt32();
      pagesSettingsRet.Add(pSettingsPage);
    }

    /// <summary>
    /// Embeds the simple load dialog in the page supplied by the host, instead of creating a new
    /// page.
    /// </summary>
    public void GetUserTorsorsPage(RulePage pageRet)
    {
      m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
      m_SimpleTorsorsPage.setJoint(this);

      pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
    }

    /// <summary>
    /// Import is not supported; it returns UNKNOWN like ExportJoint.
    /// </summary>
    public eJointStatus ImportJoint()
    {
      return eJointStatus.eJointStatus_UNKNOWN;
    }

    /// <summary>
    /// Creates the report shell with the joint's units. It also recreates m_UnitFormattableString,
    /// which GenericString returns, so it must run before any code formats strings through
    /// GenericString. The subtitle follows m_NAStandard.
    /// </summary>
    private JointDesignReport GenerateReportDescription()
    {
      JointDesignReport jointDesignReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      jointDesignReport.Name = Prompts.Instance["ClipAngleSkewed_ReportTitle"];
       m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

      if (m_NAStandard == NAStandard.LRFD)
        jointDesignReport.SubTitle = Prompts.Instance["Standard_LRFD"];
      else
        jointDesignReport.SubTitle = Prompts.Instance["Standard_ASD"];
      jointDesignReport.AddDescription(Prompts.Instance["ClipAngleSkewed_ReportTitle"] + " "
                                + Prompts.Instance["Description"]);
      return jointDesignReport;
    }

    public eJointStatus CheckJoint()
    {
      eJointStatus eState = eJointStatus.eJointStatus_UNKNOWN;
      // Only joints with exactly two input objects (main and secondary beam) are checked. Any
      // other count returns UNKNOWN without writing a report.
      if (m_joint.InputObjects.Count != 2)
        return eJointStatus.eJointStatus_UNKNOWN;
      // The status starts at OK, and each check returning CHECK downgrades it. Nothing upgrades it
      // back, so one failing check in any load case makes the whole joint CHECK.
      eState = eJointStatus.eJointStatus_OK;

      // Default and computed values
      setDefaultValues(true, out bool bShowLoadCaseName);

      // Create the table of contents:
      double[] dfEfficiency = new double[m_sCaseName.Length];

      // Must come after setDefaultValues, which fills the standard used for the subtitle, and
      // before addConnectedElements, which uses GenericString that this call creates.
      JointDesignReport Report = GenerateReportDescription();

      UtilsBase.addConnectedElements(Report, m_joint, GenericString,
      [
        AstCrtlDb.Instance.readUPS_PRP((int)eAstCharConst.eRTSTRING_CLIPANGLES),
        AstCrtlDb.Instance.readUPS_PRP((int)eAstCharConst.eRTSTRING_PLATE)
      ]);
      UtilsBase.addForcesAtEdges();
      // dfEfficiency is a zero-filled array sized to the load cases. It is passed along with the
      // loads and case names to build the loading section.
      UtilsBase.addLoadingCases(Report, GenericString, dfEfficiency, m_dfP, m_dfV, m_sCaseName);

      // If the input forces are rejected, the method returns UNKNOWN here, before any report file
      // is written.
      if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
        return eJointStatus.eJointStatus_UNKNOWN;

      UtilsBase.addJointDescription(Report, this, GenericString);
      UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAClipAngleSkewed_NSAModule");
      // Cope sizes are measured on the modeled solids first. If any geometry call throws, they are
      // computed from the cope parameters instead.
      try
      {
        computeCopeData();
      }
      catch (Exception)
      {
        computeCopeData4Presize();
      }
      // The angle length depends on the bolt stagger read in setDefaultValues, and it must be set
      // before the angle and weld checks that use it.
      computeAngleLength();
      // "WeldedAt": 0 bolts on both legs, 1 welded on main, 2 welded on secondary, 3 welded on
      // both. The same mapping gates the bolt checks (main on 0 or 2, secondary on 0 or 1) and the
      // weld checks (main on 1 or 3, secondary on 2 or 3).
      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);

      // Get bolt pattern on main.
      RectangularBoltPattern BoltPatternOnMain;
      // Both bolt patterns are built once and shared by every load case, because they depend only
      // on parameters and not on the loads.
      getBoltPatternOnMainBeam(out BoltPatternOnMain);

      // Get bolt pattern on secondary.
      RectangularBoltPattern BoltPatternOnSec;
      getBoltPatternOnSecBeam(out BoltPatternOnSec);

      // Check the following load cases
      for (int iCount = 0; iCount < m_sCaseName.Length; iCount++)
      {
        Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[iCount]));

        Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
        // The secondary profile check writes to the report, but its result does not affect the
        // status.
        checkSecondaryBeamProfile(Report);

        // Bolts on the main beam exist unless the angle is welded there (types 1 and 3).
        if ((nConnectionType == 0) || (nConnectionType == 2))
        {
          // Check bolts strength on main.
          if (checkBoltsOnMain(Report, BoltPatternOnMain, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        // Bolts on the secondary beam exist unless the angle is welded there (types 2 and 3).
        if ((nConnectionType == 0) || (nConnectionType == 1))
        {
          // Check bolts strength on secondary.
          if (checkBoltsOnSec(Report, BoltPatternOnSec, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        // Check angle strength on main (and secondary beam weld).
        if (checkAngleOnMain(Report, BoltPatternOnMain, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Check angle strength on secondary (and main beam weld).
        if (checkAngleOnSec(Report, BoltPatternOnSec, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Check beam strength.
        if (checkBeam(Report, BoltPatternOnSec, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Check coped beam web strength.
        if (checkCopedBeamWebStrength(Report, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // The main-beam weld is checked only when the angle is welded to the main beam.
        if ((nConnectionType == 1) || (nConnectionType == 3))
        {
          // Check weld on main.
          if (checkWeldOnMain(Report, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        // The secondary weld is checked only when the angle is welded to the secondary beam.
        if ((nConnectionType == 2) || (nConnectionType == 3))
        {
          // Check weld on secondary.
          if (checkWeldOnSec(Report, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        // These flags go to checkAxialLoad as the prying-check switch and the
        // angle-strength-under-axial-load switch. Both stay true on a bolted side and turn false
        // on a welded side.
        bool bConcentrateBoltsOnMain = true, bConcentrateBoltsOnSec = true;
        if ((nConnectionType == 1) || (nConnectionType == 3)) // If there are no bolts on main...
          bConcentrateBoltsOnMain = false;
        if ((nConnectionType == 2) || (nConnectionType == 3)) // If there are no bolts on sec...
          bConcentrateBoltsOnSec = false;

        // The axial check runs only for a positive projected axial force beyond the equality
        // tolerance. Zero or negative values skip it. For example, P_proj = 0 and P_proj = -5 skip
        // it, while P_proj = 12 runs it.
        if ((m_dfP_proj[iCount] > 0) && !Utils.Equals(m_dfP_proj[iCount], 0.0))
        {
          if (checkAxialLoad(Report, BoltPatternOnMain, BoltPatternOnSec, bConcentrateBoltsOnMain, bConcentrateBoltsOnSec, iCount)
              == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }
      }
      // insert source for capacity used
      UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
      // Adds the capacity summary to the report; the weld thickness list added next holds only
      // entries from load case 0.
      NAUtils.setConnectionCappacity(Report, GenericString);
      NAUtils.addWeldsThickness(Report, GenericString, m_WeldsThickness);

      // The conclusion reflects the accumulated status over all load cases.
      UtilsBase.addConclusion(Report, eState);

      // Output particularities for displaying equations:
      Report.SetSupportMathMl(true);

      Report.SetDisplayFormula(m_DisplayOptions);
      // The text report always goes to the .txt path. m_ConclusionReportFormat only chooses
      // between the full conclusion and the short format.
      if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
        Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
      else
        Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

      // The detailed report is written as RTF or HTML according to m_DetailedReportFormat,
      // matching the extension that GetLastReportFilename returns.
      if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
        Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
      else
        Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
      return eState;
    }

    public eJointStatus PresizeJoint()
    {
      // Same two-object precondition as CheckJoint.
      if (m_joint.InputObjects.Count != 2)
        return eJointStatus.eJointStatus_UNKNOWN;

      // Default and computed values
      setDefaultValues(false, out bool bShowLoadCaseName);

      // With no load cases, checkInputForces is called only for its reporting of the missing
      // forces, and presizing stops with UNKNOWN.
      if (m_sCaseName.Length == 0)
      {
        UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this,
                                   m_DetailedReportFormat, m_sCaseName);
        return eJointStatus.eJointStatus_UNKNOWN;
      }

      // Change the bolt diameter and the gauge (stagger) after having verified the rest of the strengths.
      bool bMainBeamIsColumn = false;
      // The main beam counts as a column when its X axis is parallel to global Z within tolerance
      // 0.1. This changes the gauge lookup, the back mark and the extra fit test in
      // verifySituation4Presize.
      DSCGEOMCOMLib.Vector3d alingnment = new DSCGEOMCOMLib.Vector3dClass();
      alingnment.Create(0.0, 0.0, 1.0);
      bMainBeamIsColumn = alingnment.IsParallelTo(
        (DSCGEOMCOMLib.Vector3d)((IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis, 0.1);

      // Starting gauge preset from the catalog; the loop below walks upward from it.
      int nIndexGauge = AstorJointsCalculation.Instance.GetGaugeType4ClipAngles(1, bMainBeamIsColumn);
      bool bGaugeValuesFitting = true;
      // Each pass writes one gauge preset into the joint parameters and tests whether it fits. The
      // loop stops on the first fit or after the eAngle13A index (2). Starting at 0, it tries at
      // most presets 0, 1 and 2. If none fits, the last preset tried stays applied. A starting
      // index above 2 still runs exactly once.
      do
      {
        // Set the values
        setGaugeValues(nIndexGauge, bMainBeamIsColumn);
        // Verify the values
        bGaugeValuesFitting = verifySituation4Presize(bMainBeamIsColumn);

        nIndexGauge++;
      } while (!bGaugeValuesFitting && (nIndexGauge <= (int)eClipAngleGaugeIndex.eAngle13A));

      // The report is generated from whatever preset the loop left in the joint parameters.
      return doJointPresize();
    }

    private eJointStatus doJointPresize()
    {
      // Follows the CheckJoint sequence, but bolts and welds are resized instead of only verified,
      // and the presized parameters are written back into the joint.
      eJointStatus eState = eJointStatus.eJointStatus_OK;
      double[] dfEfficiency = new double[m_sCaseName.Length];

      // Get situation values
      RectangularBoltPattern BoltPatternOnMain, BoltPatternOnSec;
      // SetPresizeValues writes the recommended bolt parameters and computes the copes before
      // building both patterns. computeAngleLength runs after it, so the derived length sees the
      // updated bolt rows.
      SetPresizeValues(out BoltPatternOnMain, out BoltPatternOnSec);
      computeAngleLength();
      JointDesignReport Report = GenerateReportDescription();

      // Create the table of contents:
      UtilsBase.addConnectedElements(Report, m_joint, GenericString,
      [
        AstCrtlDb.Instance.readUPS_PRP((int)eAstCharConst.eRTSTRING_CLIPANGLES),
        AstCrtlDb.Instance.readUPS_PRP((int)eAstCharConst.eRTSTRING_PLATE)
      ]);
      UtilsBase.addForcesAtEdges();
      UtilsBase.addLoadingCases(Report, GenericString, dfEfficiency, m_dfP, m_dfV, m_sCaseName);

      UtilsBase.addJointDescription(Report, this, GenericString);
      UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAClipAngleSkewed_NSAModule");

      // The connection type here reflects the "WeldedAt" value that setGaugeValues wrote during
      // the preset loop.
      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
      // Check the following load cases
      for (int iCount = 0; iCount < m_sCaseName.Length; iCount++)
      {
        Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[iCount]));

        Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
        checkSecondaryBeamProfile(Report);

        if ((nConnectionType == 0) || (nConnectionType == 2))
        {
          // Bolts presizing on main.
          if (presizeBolts(Report, ref BoltPatternOnMain, true, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }
        if ((nConnectionType == 0) || (nConnectionType == 1))
        {
          // Bolts presizing on secondary.
          if (presizeBolts(Report, ref BoltPatternOnSec, false, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        // Check angle strength on main (and secondary beam weld).
        if (checkAngleOnMain(Report, BoltPatternOnMain, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Check angle strength on secondary (and main beam weld).
        if (checkAngleOnSec(Report, BoltPatternOnSec, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Check beam strength.
        if (checkBeam(Report, BoltPatternOnSec, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Check coped beam web strength.
        if (checkCopedBeamWebStrength(Report, iCount) == eJointStatus.eJointStatus_CHECK)
          eState = eJointStatus.eJointStatus_CHECK;

        // Welds are grown case by case. Each call starts again from the stored weld size
        // parameter, so a size raised for an earlier case carries forward.
        if ((nConnectionType == 1) || (nConnectionType == 3))
        {
          // Weld presizing on main.
          if (presizeWeld(Report, true, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        if ((nConnectionType == 2) || (nConnectionType == 3))
        {
          // Weld presizing on secondary.
          if (presizeWeld(Report, false, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }

        bool bConcentrateBoltsOnMain = true, bConcentrateBoltsOnSec = true;
        if ((nConnectionType == 1) || (nConnectionType == 3)) // If there are no bolts on main...
          bConcentrateBoltsOnMain = false;
        if ((nConnectionType == 2) || (nConnectionType == 3)) // If there are no bolts on sec...
          bConcentrateBoltsOnSec = false;
        // Same axial-load gate as in CheckJoint.
        if ((m_dfP_proj[iCount] > 0) && !Utils.Equals(m_dfP_proj[iCount], 0.0))
        {
          if (checkAxialLoad(Report, BoltPatternOnMain, BoltPatternOnSec, bConcentrateBoltsOnMain,
                             bConcentrateBoltsOnSec, iCount) == eJointStatus.eJointStatus_CHECK)
            eState = eJointStatus.eJointStatus_CHECK;
        }
      }
      // insert source for capacity used
      UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
      NAUtils.setConnectionCappacity(Report, GenericString);
      NAUtils.addWeldsThickness(Report, GenericString, m_WeldsThickness);

      UtilsBase.addConclusion(Report, eState);

      // Output particularities for displaying equations:
      Report.SetSupportMathMl(true);
      Report.SetDisplayFormula(m_DisplayOptions);
      if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
        Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
      else
        Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

      if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
        Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
      else
        Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
      return eState;
    }
    #endregion

    #region INodeStressAppAutoConnection Members

    public void ShowAutoConnectionSituationPages(Boolean bReadOnly)
    {
      // Shows the parameter dialog modally; bReadOnly is passed through so the dialog can block
      // edits.
      ClipAngleSkewedParametersDlg dlg = new ClipAngleSkewedParametersDlg();
      dlg.setJoint(this, bReadOnly);
      dlg.ShowDialog();
    }

    #endregion

    #region INodeStressAppModuleExtension Members

    /// <summary>
    /// Stored for the host and not used by the calculations.
    /// </summary>
    public int RecalculateSimpleMaxTorsor
    {
      get { return m_nRecalculateSimpleMaxTorsor; }
      set { m_nRecalculateSimpleMaxTorsor = value; }
    }

    /// <summary>
    /// Reports the 49 joint parameter names listed below; the q-numbers are only ordinals of the
    /// entries.
    /// </summary>
    public void GetUsedParameters(ref Array pUsedParams)
    {
      string[] tps =
      [
        /*q1.*/ "AlignToSlope",
        /*q2.*/ "AngleLength",
        /*q3.*/ "AngleThickness",
        /*q4.*/ "BoltsDiameter",
        /*q5.*/ "BoltsStagger",
        /*q6.*/ "BottomCope",
        /*q7.*/ "BottomCopeDepth",
        /*q8.*/ "BottomCopeLength",
        /*q9.*/ "BottomCopeSetting4Depth",
        /*q10.*/"BottomCopeSetting4Length",
        /*q11.*/"CopeAlignment",
        /*q12.*/"CutBack",
        /*q13.*/"HorizSetOutMain",
        /*q14.*/"HorizSetOutSec",
        /*q15.*/"MainHorizBackMark",
        /*q16.*/"MainHorizSpacing",
        /*q17.*/"MainLegLength",
        /*q18.*/"MainSlotDirection",
        /*q19.*/"MainSlotLength",
        /*q20.*/"MainSlotOffset",
        /*q21.*/"MainSlottedParts",
        /*q22.*/"NoAngles",
        /*q23.*/"NoBoltsMainHoriz",
        /*q24.*/"NoBoltsSecHoriz",
        /*q25.*/"SecClearance",
        /*q26.*/"SecHorizBackMark",
        /*q27.*/"SecHorizSpacing",
        /*q28.*/"SecLegLength",
        /*q29.*/"SecSlotDirection",
        /*q30.*/"SecSlotLength",
        /*q31.*/"SecSlotOffset",
        /*q32.*/"SecSlottedParts",
        /*q33.*/"TopCope",
        /*q34.*/"TopCopeDepth",
        /*q35.*/"TopCopeLength",
        /*q36.*/"TopCopeSetting4Depth",
        /*q37.*/"TopCopeSetting4Length",
        /*q38.*/"VertDistToFirstGr",
        /*q39.*/"VertEdgeDist",
        /*q40.*/"VertEndDist",
        /*q41.*/"VertNoBoltsGr1",
        /*q42.*/"VertNoBoltsGr2",
        /*q43.*/"VertSetOut",
        /*q44.*/"VertSetOutDist",
        /*q45.*/"VertSpacingGr1",
        /*q46.*/"VertSpacingGr2",
        /*q47.*/"WeldedAt",
        /*q48.*/"WeldSizeMain",
        /*q49.*/"WeldSizeSec"
      ];
      pUsedParams = tps;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Returns the formatter created by the most recent GenerateReportDescription call; it is null
    /// before the first call.
    /// </summary>
    private UnitFormattableString GenericString
    {
      get
      {
        return m_UnitFormattableString;
      }
    }

    // Used for computing weld and bolts strengths
    private double getAngles(out double dAngleLeft, out double dAngleRight)
    {
      // The left angle is measured between the X axes of the two beams, and the right angle is its
      // supplement. Alpha is the smaller of the two, unless a single clip angle is placed.
      // Example: with axes at 60°, left = 60°, right = 120° and alpha = 60°. A single right clip
      // sets left to 0 and alpha to 120°.
      double dAngleAlpha = 0.0;
      dAngleLeft = 0.0; // beam start side
      dAngleRight = 0.0; // beam end side

      IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
      IBeam SecBeam = (IBeam)m_joint.InputObjects[1];

      // Get y axis.
      IVector3d yAxis = SecBeam.PhysicalCSMid.YAxis;

      IVector3d xMainBeam = MainBeam.PhysicalCSMid.XAxis;
      IVector3d xSecBeam = SecBeam.PhysicalCSMid.XAxis;

      // GetAngle works in radians; the rest of the method and its callers compare the result
      // against radian values.
      dAngleLeft = xMainBeam.GetAngle(xSecBeam);

      dAngleRight = Math.PI - dAngleLeft;

      // Get angle alpha.
      dAngleAlpha = Math.Min(dAngleLeft, dAngleRight);

      // Check if the angles are placed on right or left.
      int nAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);

      // "NoAngles": 0 means two clips, 1 one left clip and 2 one right clip, as in eClipAngleType.
      // With two clips both angles are kept.
      if (nAngles == (int)eClipAngleType.e1LeftClipAngle)
      {
        dAngleRight = 0.0;
        dAngleAlpha = dAngleLeft;
      }
      else if (nAngles == (int)eClipAngleType.e1RightClipAngle)
      {
        dAngleLeft = 0.0;
        dAngleAlpha = dAngleRight;
      }
      return dAngleAlpha;
    }

    private eJointStatus checkBoltsOnMain(JointDesignReport Report,
                                          RectangularBoltPattern BoltPattern, int nTorsorsIndex)
    {
      // Bolt checks on the main beam use the projected shear and axial forces only. The angle
      // thickness is paired with the main-beam part the bolts pass through.
      eJointStatus eState;
      double[] dfTensileStrengthOfConnectedMembers = new double[2];
      double[] dfMemberThickness = new double[2];

      dfMemberThickness[0] = m_dfAngleThickness;
      bool bRotatedMainBeam = false;
      Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bRotatedMainBeam, true);
      // When the main beam is rotated relative to the secondary, the bolts go through its web
      // (tw); otherwise through its flange (tf).
      if (bRotatedMainBeam)
        dfMemberThickness[1] = m_ProfilesData[0].tw;
      else
        dfMemberThickness[1] = m_ProfilesData[0].tf;

      dfTensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
      dfTensileStrengthOfConnectedMembers[1] = m_ProfilesData[0].Material.Fu;

      Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnMain"]);
      BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                          Report, m_NAStandard, m_DesignSystem,
                                                          BoltPattern,
                                                          dfTensileStrengthOfConnectedMembers,
                                                          dfMemberThickness, true /*on Main*/, 0.0);
      // "NoAngles" 0 means two angles, so two identical connected objects share the load; any
      // other value means one.
      BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
      BoltCheck.BoltVerticalTopOffset[0] = 0.0;
      BoltCheck.BoltVerticalTopOffset[1] = 0.0;

      BoltCheck.BoltHorizontalLeftOffset[0] = 0.0;
      BoltCheck.BoltHorizontalLeftOffset[1] = 0.0;
      BoltCheck.ThreadCondition = m_BoltThreadCondition;
      BoltCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard",
                                                               ASDefaultsProvider.Instance.GetDefaultString(401,
                                                                 "Norm"));
      BoltCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial",
                                                               ASDefaultsProvider.Instance.GetDefaultString(401,
                                                                 "Material"));
      BoltCheck.VerfiyConditions = false;

      // The detailing conditions are evaluated before the strength check. If they fail, the status
      // is CHECK, and the strength checks below still run so their output reaches the report.
      eState = BoltCheck.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

      // The vertical offset of the rows below the beam top is set only after the conditions check,
      // which therefore sees offset 0. The strength checks see the real offset.
      BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, true);
      // With no projected tension (negative, or zero within tolerance), the bolts are checked for
      // shear alone.
      if ((m_dfP_proj[nTorsorsIndex] < 0) || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
        BoltCheck.OnlyShearForceExists = true;

      // A result is taken only while the status is still OK. Once it is CHECK, the check runs for
      // its report output alone, so a later pass cannot restore OK.
      if (eState == eJointStatus.eJointStatus_OK)
        eState = BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
      else
        BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0);
      
      // Combined tension and shear is verified only under positive projected tension.
      if ((m_dfP_proj[nTorsorsIndex] > 0) && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
      {
        if (eState == eJointStatus.eJointStatus_OK)
          eState = BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex])
                   == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        else
          BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
      }

      return eState;
    }

    private eJointStatus checkBoltsOnSec(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                         int nTorsorsIndex)
    {
      // Bolt checks on the secondary beam pair the angle thickness with the secondary web. They
      // use the direction of the combined force, which depends on "AlignToSlope".
      double[] dfTensileStrengthOfConnectedMembers = new double[2];
      double[] dfMemberThickness = new double[2];
      dfMemberThickness[0] = m_dfAngleThickness;
      dfMemberThickness[1] = m_ProfilesData[1].tw;

      dfTensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
      dfTensileStrengthOfConnectedMembers[1] = m_ProfilesData[1].Material.Fu;

      double dAngleLeft = 0.0;
      if ((int)Utils.getJointParameter(m_joint, "AlignToSlope", 0) == 0)
        Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false,
                                                m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dAngleLeft);
      else
        Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true,
                                                m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dAngleLeft);

      Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnSecondary"]);
      BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                          Report, m_NAStandard, m_DesignSystem,
                                                          BoltPattern,
                                                          dfTensileStrengthOfConnectedMembers,
                                                          dfMemberThickness, false /*on secondary*/, dAngleLeft);
      BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
      BoltCheck.BoltVerticalTopOffset[0] = 0.0;
      BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, false);

      BoltCheck.BoltHorizontalLeftOffset[0] = 0.0;

      double angleBeamLeft = 0.0;
      double angleBeamRight = 0.0;
      // Only alpha is used here. It stays between 0 and π, and it is the side angle when a single
      // clip is placed.
      double retAngleAlpha = getAngles(out angleBeamLeft, out angleBeamRight); //0<angle<180

      // The cut back is stretched by 1/sin α along the skew and applied as a negative left offset.
      // Example: cut back 10 at α = 90° gives -10; at α = 30° it gives -20.
      BoltCheck.BoltHorizontalLeftOffset[1] = -(m_dfCutBack * (1 / Math.Sin(retAngleAlpha)));

      BoltCheck.ThreadCondition = m_BoltThreadCondition;
      BoltCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard",
                                                               ASDefaultsProvider.Instance.GetDefaultString(401,
                                                                 "Norm"));
      BoltCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial",
                                                               ASDefaultsProvider.Instance.GetDefaultString(401,
                                                                 "Material"));
      // Only the secondary bolt checks receive the configured elastic or plastic method.
      BoltCheck.UseElasticMethod = m_nBoltCheckMethod;

      if ((m_dfP_proj[nTorsorsIndex] < 0) || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
        BoltCheck.OnlyShearForceExists = true;
      
      // The first argument is the resultant of V and P. For example, V = 30 and P = 40 give 50.
      // The projected axial and shear values and the raw V follow.
      if (BoltCheck.Check
      (
        Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]),
          m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK)
        return eJointStatus.eJointStatus_OK;
      return eJointStatus.eJointStatus_CHECK;
    }

    private eJointStatus checkAngleOnMain(JointDesignReport Report,
                                          RectangularBoltPattern BoltPattern, int nTorsorsIndex)
    {
      // Checks the angle leg on the main beam against the projected shear, using the angle
      // material and the main-beam profile height.
      double strengthOfConnectedMembers = 0.0;
      double connMemberYieldingStrength = 0.0;
      strengthOfConnectedMembers = m_AngleMaterial.Fu;
      connMemberYieldingStrength = m_AngleMaterial.Fy;
      double connectedObjHeight = m_ProfilesData[0].H;
      bool bIsOnFlange = true;
      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
      // A welded main leg has no bolts, so the check is told the angle is not bolted there.
      if ((nConnectionType == 1) || (nConnectionType == 3))  // If there are no bolts on main...
        bIsOnFlange = false;

      Report.AddChapter(Prompts.Instance["JCheck_AngleCheckingOnMainBeam"]);
      AngleStrengthCheck AngleCheck = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                                             BoltPattern,
                                                             m_dfAngleThickness,
                                                             connectedObjHeight, bIsOnFlange, m_dfAngleLength,
                                                             strengthOfConnectedMembers,
                                                             connMemberYieldingStrength, true /*on main*/);
      // The two-angle count again comes from "NoAngles" == 0.
      AngleCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
      if (AngleCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
        return eJointStatus.eJointStatus_OK;
      return eJointStatus.eJointStatus_CHECK;
    }

    private eJointStatus checkAngleOnSec(JointDesignReport Report,
                                         RectangularBoltPattern BoltPattern, int nTorsorsIndex)
    {
      // Mirrors checkAngleOnMain for the leg on the secondary beam, using the secondary profile
      // height.
      double strengthOfConnectedMembers = 0.0;
      double connMemberYieldingStrength = 0.0;
      strengthOfConnectedMembers = m_AngleMaterial.Fu;
      connMemberYieldingStrength = m_AngleMaterial.Fy;
      double connectedObjHeight = m_ProfilesData[1].H;
      bool bIsOnFlange = true;
      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
      if ((nConnectionType == 2) || (nConnectionType == 3))  // If there are no bolts on secondary...
        bIsOnFlange = false;

      Report.AddChapter(Prompts.Instance["JCheck_AngleCheckingOnSecBeam"]);
      AngleStrengthCheck AngleCheck = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                                             BoltPattern,
                                                             m_dfAngleThickness, connectedObjHeight,
                                                             bIsOnFlange, m_dfAngleLength,
                                                             strengthOfConnectedMembers, connMemberYieldingStrength,
                                                             false /*on secondary*/);
      AngleCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
      if (AngleCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
        return eJointStatus.eJointStatus_OK;
      return eJointStatus.eJointStatus_CHECK;
    }

    private eJointStatus checkBeam(JointDesignReport Report,
                                   RectangularBoltPattern BoltPattern, int nTorsorsIndex)
    {
      // Checks the secondary web at the bolt group with its own material. The web height after
      // copes comes from the cope computation.
      double dfBeamWebThickness = m_ProfilesData[1].tw;
      double dfStrengthOfConnectedMembers = m_ProfilesData[1].Material.Fu;
      double dfConnMemberYieldingStrength = m_ProfilesData[1].Material.Fy;
      bool bIsOnFlange = true;
      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
      if ((nConnectionType == 2) || (nConnectionType == 3))  // If there are no bolts on secondary...
        bIsOnFlange = false;

      Report.AddChapter(Prompts.Instance["JCheck_BeamChecking"]);
      BeamStrengthCheck BeamCheck = new BeamStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                          Report, m_NAStandard, BoltPattern, m_DesignSystem,
                                                          dfBeamWebThickness, m_dfAngleThickness, m_dfSecBeamMinHeight,
                                                          m_ProfilesData[1].Material,
                                                          bIsOnFlange);
      // The same row offset and cut-back shift as the secondary bolt check, except that here the
      // cut back is not divided by sin α.
      BeamCheck.BoltVerticalTopOffset = getBoltRowsStartDistOffsetToBeam(BoltPattern, false);
      BeamCheck.BoltHorizontalLeftOffset = -m_dfCutBack;
      if (BeamCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) return eJointStatus.eJointStatus_OK;
      return eJointStatus.eJointStatus_CHECK;
    }

    private eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nTorsorsIndex)
    {
      // The coped-web check runs only when at least one cope has positive depth and length. Cope
      // types above eStraight are forced to zero first.
      double dfBeamHeight = m_ProfilesData[1].H;
      double dfBeamWebThickness = m_ProfilesData[1].tw;

      int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
      int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);

      // If TopCope is neither 'No cope' nor 'Straight',
      // it doesn't matter what the user enters, TopCopeDepth and TopCopeLength will be set to 0
      if (nTopCope > (int)eCopeType.eStraight)
      {
        m_dfTopCopeDepth = 0.0;
        m_dfTopCopeLength = 0.0;
      }
      // If BottomCope is neither 'No cope' nor 'Straight',
      // it doesn't matter what the user enters, BottomCopeDepth and BottomCopeLength will be set to 0
      if (nBottomCope > (int)eCopeType.eStraight)
      {
        m_dfBottomCopeDepth = 0.0;
        m_dfBottomCopeLength = 0.0;
      }

      // The check is skipped only when both the top and the bottom cope are degenerate. Example:
      // top depth 0 with a bottom cope of depth 25 and length 100 still runs the check.
      if (nTopCope > (int)eCopeType.eStraight || m_dfTopCopeDepth < 0 || Utils.Equals(m_dfTopCopeDepth, 0.0) ||
          m_dfTopCopeLength < 0 || Utils.Equals(m_dfTopCopeLength, 0.0))
      {
        if (nBottomCope > (int)eCopeType.eStraight || m_dfBottomCopeDepth < 0 || Utils.Equals(m_dfBottomCopeDepth, 0.0) ||
            m_dfBottomCopeLength < 0 || Utils.Equals(m_dfBottomCopeLength, 0.0))
          return eJointStatus.eJointStatus_OK;
      }

      Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);
      CopedBeamWebStrengthCheck CopedBeamWebCheck =
        new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                      m_ProfilesData[1].Material.MaterialRunName, m_dfCutBack,
                                      m_dfTopCopeLength, m_dfBottomCopeLength,
                                      m_dfTopCopeDepth, m_dfBottomCopeDepth, dfBeamHeight, dfBeamWebThickness);

      // Get webs nets modulus
      ICS3d Ccs;
      eBeamEnd eEnd;
      ((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out Ccs, out eEnd, true);
      // A line through the cut-plane origin along its Z axis is intersected with the main beam's
      // unnotched body. The last intersection along Z becomes the section point for the net
      // modulus, or the cut origin when there is no hit.
      ILine3d pLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
      pLine.CreateFromVectorAndPoint(Ccs.Origin, Ccs.ZAxis);
      IPoint3dArray pInters = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(pLine);
      Utils.SortPoints(ref pInters, Ccs.ZAxis);
      IPoint3d pntSec = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      pntSec.setFrom(Ccs.Origin);
      if (pInters.Count != 0)
        pntSec.setFrom(pInters[pInters.Count - 1]);

      CopedBeamWebCheck.Snet = ElasticModulus.GetElasticModulus((IBeam)m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, pntSec);

      if (CopedBeamWebCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) return eJointStatus.eJointStatus_OK;
      return eJointStatus.eJointStatus_CHECK;
    }

    private eJointStatus checkWeldOnMain(JointDesignReport Report, int nTorsorsIndex)
    {
      // The weld size on the main beam comes from "WeldSizeMain", falling back to the weld
      // default.
      double dWeldThickness = (double)Utils.getJointParameter(m_joint, "WeldSizeMain",
                                                              ASDefaultsProvider.Instance.GetDefaultDouble(800,
                                                                "Thickness"));
      // The weld runs along the angle length plus both returns of the main leg. Example: length
      // 200 and leg 75 give 200 + 2 × 75 = 350.
      double dWeldLength = m_dfAngleLength + 2.0 * m_dfLegLengthOnMain;

      int nElectrodeStrength = 1; // Useless parameter in LRFD metric.

      double[] memberThickness = new double[2];
      double[] tensileStrengthOfConnectedMembers = new double[2];

      memberThickness[0] = m_dfAngleThickness;
      memberThickness[1] = m_ProfilesData[0].tw;
      tensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
      tensileStrengthOfConnectedMembers[1] = m_ProfilesData[0].Material.Fu;

      Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
      WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                          Report, m_NAStandard, m_DesignSystem, dWeldLength,
                                                          dWeldThickness, m_dfFEXX, nElectrodeStrength,
                                                          memberThickness, tensileStrengthOfConnectedMembers, false);
      WeldCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
      // The weld is checked against the resultant √(V² + P²) of the raw loads, not the projected
      // ones.
      eJointStatus eTempState = WeldCheck.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]
                                                          + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) ==
                                CheckState.OK
                               ? eJointStatus.eJointStatus_OK
                               : eJointStatus.eJointStatus_CHECK;
      // The size is recorded only for the first load case, so the report lists one entry per weld
      // side.
      if (nTorsorsIndex == 0)
        m_WeldsThickness.Add(new WeldInfo()
        {
          Name =
                            Prompts.Instance["JCheck_WeldCheckingOnMain"],
          Thickness = dWeldThickness
        });

      return eTempState;
    }

    private eJointStatus checkWeldOnSec(JointDesignReport Report, int nTorsorsIndex)
    {
      // Mirrors checkWeldOnMain for the secondary leg, with "WeldSizeSec" and the secondary
      // material.
      double dWeldThickness = (double)Utils.getJointParameter(m_joint, "WeldSizeSec",
                                                              ASDefaultsProvider.Instance.GetDefaultDouble(800,
                                                                "Thickness"));
      // The returns on the secondary leg are shortened by the cut back. Example: length 200, leg
      // 75 and cut back 10 give 200 + 2 × 65 = 330.
      double dWeldLength = m_dfAngleLength + 2.0 * (m_dfLegLengthOnSec - m_dfCutBack);
      int nElectrodeStrength = 1; // Useless parameter in LRFD metric.

      double[] memberThickness = new double[2];
      double[] tensileStrengthOfConnectedMembers = new double[2];

      memberThickness[0] = m_dfAngleThickness;
      memberThickness[1] = m_ProfilesData[0].tw;
      tensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
      tensileStrengthOfConnectedMembers[1] = m_ProfilesData[1].Material.Fu;

      int nAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
      bool bOnlySecdClip = false;
      // With two angles, bOnlySecdClip is passed as true to the weld check.
      if (nAngles == 2)
        bOnlySecdClip = true;

      Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
      WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                          Report, m_NAStandard, m_DesignSystem, dWeldLength,
                                                          dWeldThickness, m_dfFEXX, nElectrodeStrength,
                                                          memberThickness, tensileStrengthOfConnectedMembers,
                                                          bOnlySecdClip);
      WeldCheck.NumberOfIdenticalConnObjs = nAngles;
      eJointStatus eTempState = WeldCheck.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]
                                                          + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) ==
                                CheckState.OK
                               ? eJointStatus.eJointStatus_OK
                               : eJointStatus.eJointStatus_CHECK;
      if (nTorsorsIndex == 0)
        m_WeldsThickness.Add(new WeldInfo()
        {
          Name =
                            Prompts.Instance["JCheck_WeldCheckingOnSecondary"],
          Thickness = dWeldThickness
        });

      return eTempState;
    }

    private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPatternOnMain,
                                        RectangularBoltPattern BoltPatternOnSec,
                                        bool bPryingChck, bool bAngleStrengthOnAxialLoad, int nTorsorsIndex)
    {
      // Bolt standard and material come from the joint parameters, with the bolt defaults when
      // they are not set.
      string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard",
                                                             ASDefaultsProvider.Instance.GetDefaultString(401,
                                                               "Norm"));
      string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial",
                                                             ASDefaultsProvider.Instance.GetDefaultString(401,
                                                               "Material"));

      // coeff is the eccentricity passed as AngularCoefficient: the tangent of the skew deviation
      // times half the angle thickness, with a sign for the lean direction. Within 5° of
      // perpendicular on either side it stays 0, because the branches below require the deviation
      // to be under 85°.
      double coeff = 0.0;

      double dAngleLeft, dAngleRight;
      getAngles(out dAngleLeft, out dAngleRight);

      int nClips = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);

      // A perpendicular connection (left angle 90° within tolerance) has no eccentricity.
      if (Utils.Equals(dAngleLeft, (90 * (Math.PI / 180))))
      {
        coeff = 0; //no non-concentric case
      }
      else if (nClips == (int)eClipAngleType.e1RightClipAngle)
      {
        //m_dAngleRight
        if (dAngleRight > (90 * (Math.PI / 180)) && !Utils.Equals(dAngleRight, (90 * (Math.PI / 180))) &&
            (Math.PI - dAngleRight) < (85 * (Math.PI / 180)))
        {
          // Obtuse right angle: the deviation is π minus the angle. Example: right 120° gives tan
          // 60°. With thickness 10 this becomes |1.732 × 5| = 8.66, and the value stays positive.
          coeff = Math.Tan((Math.PI - dAngleRight));
        }
        else if (dAngleRight < (90 * (Math.PI / 180)) && !Utils.Equals(dAngleRight, (90 * (Math.PI / 180))) &&
                 (dAngleRight) < (85 * (Math.PI / 180)))
        {
          coeff = Math.Tan(dAngleRight);
        }
        coeff = Math.Abs(coeff * (m_dfAngleThickness / 2.0));

        // if lean to left
        if (dAngleRight < (90 * (Math.PI / 180)) && !Utils.Equals(dAngleRight, (90 * (Math.PI / 180))) &&
            (dAngleRight) < (85 * (Math.PI / 180)))
        {
          // An acute right angle below 85° gives the same magnitude with a negative sign. Example:
          // 60° gives -8.66 for thickness 10.
          coeff *= -1.0;
        }
      }
      else if (nClips == (int)eClipAngleType.e1LeftClipAngle)
      {
        //left
        if (dAngleLeft > (90 * (Math.PI / 180)) && !Utils.Equals(dAngleLeft, (90 * (Math.PI / 180))) &&
            (Math.PI - dAngleLeft) < (85 * (Math.PI / 180)))
        {
          // The single left clip mirrors the right case: obtuse left angles stay positive, and
          // acute ones below 85° are negated.
          coeff = Math.Tan((Math.PI - dAngleLeft));
        }
        else if (dAngleLeft < (90 * (Math.PI / 180)) && !Utils.Equals(dAngleLeft, (90 * (Math.PI / 180))) &&
                 (dAngleLeft) < (85 * (Math.PI / 180)))
        {
          coeff = Math.Tan(dAngleLeft);
        }
        coeff = Math.Abs(coeff * (m_dfAngleThickness / 2.0));

        // if lean to right
        if (dAngleLeft < (90 * (Math.PI / 180)) && !Utils.Equals(dAngleLeft, (90 * (Math.PI / 180))) &&
            (dAngleLeft) < (85 * (Math.PI / 180)))
        {
          coeff *= -1.0;
        }
      }
      else
      {
        // With two clips, the acute side's tangent is used and the result is always zero or
        // negative. Example: left 60° with thickness 10 gives -(1.732 × 5) = -8.66.
        if (dAngleLeft < (90 * (Math.PI / 180)) && !Utils.Equals(dAngleLeft, (90 * (Math.PI / 180))) &&
            (dAngleLeft) < (85 * (Math.PI / 180)))
        {
          coeff = Math.Tan(dAngleLeft);
        }
        else if (dAngleRight < (90 * (Math.PI / 180)) && !Utils.Equals(dAngleRight, (90 * (Math.PI / 180))) &&
                 (dAngleRight) < (85 * (Math.PI / 180)))
        {
          coeff = Math.Tan(dAngleRight);
        }
        coeff = -1.0 * (Math.Abs(coeff) * (m_dfAngleThickness / 2.0));
      }

      double dBeamWebThickness = m_ProfilesData[1].tw;

      AxialLoadCheck AxialCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                                     BoltPatternOnMain,
                                                     BoltPatternOnSec, m_dfAngleThickness,
                                                     m_AngleMaterial, sBoltStandard, sBoltMaterial, dBeamWebThickness);

      // Receives the bolted-side flags from the caller: prying is checked, and angle strength
      // under axial load is counted, only where bolts exist.
      AxialCheck.PryingCheck = bPryingChck;
      AxialCheck.ObjectStrengthOnAxialLoad = bAngleStrengthOnAxialLoad;
      AxialCheck.AngularCoefficient = coeff;
      // Only the two-clip type sets the identical-object count explicitly.
      if (nClips == (int)eClipAngleType.e2Clip)
        AxialCheck.NumberOfIdenticalConnObjs = 2;

      if (AxialCheck.Check(m_dfP_proj[nTorsorsIndex]) == CheckState.OK)
        return eJointStatus.eJointStatus_OK;
      return eJointStatus.eJointStatus_CHECK;
    }

    // No modification, only computing values.
    private void getBoltPatternOnMainBeam(out RectangularBoltPattern BoltPattern)
    {
      // Compute the vertical edge distance e1 (measured from the CL of flanged slotted holes) and
      // the horizontal back mark (space between the main beam flange and the CL of bolts vertical line).
      // Get angles.

      getAngles(out double dAngleLeft, out double dAngleRight);
      double dfBoltDiameter = m_dfBoltDiameter;

      // With "HorizSetOutMain" = 1, the stored back mark spans both angles. It is reduced by the
      // secondary web width along the skew and then halved. Example: 100 with web 8 at 90° gives
      // (100 - 8) / 2 = 46.
      double dfHorizontalBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark",
                                                                    Utils.getUnitDependentValue(m_joint, 100.0, 101.6));
      if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1))
      {
        double dFlangeThickness = m_ProfilesData[1].tw;
        dfHorizontalBackMark = (dfHorizontalBackMark - dFlangeThickness * (1 / Math.Sin(dAngleLeft))) * 0.5;
      }
      {
        // A nonzero "SecClearance" is subtracted along the skew. Example: clearance 2 at 90° turns
        // 46 into 44.
        double dAngleTolerance = (double)Utils.getJointParameter(m_joint, "SecClearance", 0.0);
        if (!Utils.Equals(dAngleTolerance, 0.0))
          dfHorizontalBackMark -= dAngleTolerance * 1 / Math.Sin(dAngleLeft);
      }

      int nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);

      double dfVertEdgeDistGr = (double)Utils.getJointParameter(m_joint, "VertEdgeDist",
                                                                Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
      double dfVertDistToFirstGr = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr",
                                                                   Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
      double dfHorizontalSpacing = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing",
                                                                   Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

      int nVertNoBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
      // Stagger type 3 drops one bolt from group 1 on the main leg only. For example, 3 rows
      // become 2.
      if (m_nBoltStagger == 3)
        nVertNoBoltsGr1--;

      double dfVertInterBoltsDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1",
                                                                    Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
      int nVertNoBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
      double dfVertInterBoltsDistGr2 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2",
                                                                       Utils.getUnitDependentValue(m_joint, 75.0, 76.2));

      // Compute the vertical end distance e2.
      double dfVertEndDistGr = (double)Utils.getJointParameter(m_joint, "VertEndDist",
                                                               Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

      // dfEndHorizDist is the horizontal distance between the final rows of the bolt pattern and the free edge of the connected part.
      double dfEndHorizDist = m_dfLegLengthOnMain - dfHorizontalBackMark -
                              (dfHorizontalSpacing * (nHorizNoBolts - 1));

      // Slotted holes parameters
      int nSlottedParts = (int)Utils.getJointParameter(m_joint, "MainSlottedParts", 0);
      int nMainSlotDirection = (int)Utils.getJointParameter(m_joint, "MainSlotDirection", 0);
      double dfMainSlotOffset = (double)Utils.getJointParameter(m_joint, "MainSlotOffset", 0.0);
      double dfMainSlotLength = (double)Utils.getJointParameter(m_joint, "MainSlotLength",
                                                                Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

      // The end distance from the last bolt column to the leg edge is leg - back mark - spacing ×
      // (columns - 1). Example: 75 - 44 - 0 = 31 for one column. The pattern has rows for both
      // groups, the set columns, and two connected members.
      BoltPattern = new RectangularBoltPattern(m_DesignSystem, nVertNoBoltsGr1 + nVertNoBoltsGr2, nHorizNoBolts,
                                               dfBoltDiameter, 2);

      // Input addings
      BoltPattern.evT = dfVertEdgeDistGr;
      // Row distances: index 1 to Gr1-1 hold the group-1 spacing, index Gr1 the gap to group 2,
      // the next indices the group-2 spacing, and the last index the end distance. Example: Gr1 =
      // 3 and Gr2 = 2 fill [1]..[2] with spacing 1, [3] with the gap, [4] with spacing 2 and [5]
      // with the end distance.
      for (int iCount = 1; iCount < nVertNoBoltsGr1; iCount++)
        BoltPattern.IntermedDistRows[iCount] = dfVertInterBoltsDist;
      if (nVertNoBoltsGr2 > 0)
      {
        BoltPattern.IntermedDistRows[nVertNoBoltsGr1] = dfVertDistToFirstGr;
        for (int iCount = 1; iCount < nVertNoBoltsGr2; iCount++)
          BoltPattern.IntermedDistRows[nVertNoBoltsGr1 + iCount] = dfVertInterBoltsDistGr2;
      }
      // Without a second group, this index is Gr1 itself, so the end distance directly follows the
      // group-1 spacings.
      BoltPattern.IntermedDistRows[nVertNoBoltsGr1 + nVertNoBoltsGr2] = dfVertEndDistGr;

      // Columns follow the same scheme: the back mark as the left edge, the spacings at 1 to n-1,
      // and the end distance at index n.
      BoltPattern.ehL = dfHorizontalBackMark;
      for (int iCount = 1; iCount < nHorizNoBolts; iCount++)
        BoltPattern.IntermedDistCols[iCount] = dfHorizontalSpacing;
      BoltPattern.IntermedDistCols[nHorizNoBolts] = dfEndHorizDist;

      // Slotted holes definition - If Horizontal cleat, Slots will be transposed
      for (int nFlange = 0; nFlange < 2; nFlange++)
      {
        // "MainSlottedParts": 1 slots member 1 only, 2 member 0 only, 3 both, and 0 neither.
        if ((nFlange == 0 && (nSlottedParts == 2 || nSlottedParts == 3)) ||
            (nFlange == 1 && (nSlottedParts == 1 || nSlottedParts == 3)))
        {
          // Direction 0 puts the slot length and offset in the horizontal hole fields. The other
          // direction puts them in the vertical fields.
          if (nMainSlotDirection == 0) // Vertical slots
          {
            BoltPattern.Hole.HorizLength[nFlange] = dfMainSlotLength;
            BoltPattern.Hole.VertLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[nFlange] = dfMainSlotOffset;
            BoltPattern.Hole.VertOffset[nFlange] = 0.0;
          }
          else // Horizontal slots
          {
            BoltPattern.Hole.HorizLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[nFlange] = dfMainSlotLength;
            BoltPattern.Hole.HorizOffset[nFlange] = 0.0;
            BoltPattern.Hole.VertOffset[nFlange] = dfMainSlotOffset;
          }
        }
        else
        {
          // Unslotted holes are the bolt diameter plus the hole tolerance both ways. Example: 20 +
          // 2 = 22.
          BoltPattern.Hole.HorizLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
          BoltPattern.Hole.VertLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
          BoltPattern.Hole.HorizOffset[nFlange] = 0.0;
          BoltPattern.Hole.VertOffset[nFlange] = 0.0;
        }
      }

      // No holes exist on the main beam if the clip angle is welded on the main beam.
      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
      // For a welded main leg the pattern keeps its distances but has zero rows and columns, so
      // the checks that receive it see no bolts.
      if ((nConnectionType == 1) || (nConnectionType == 3))
      {
        BoltPattern.nv = 0;
        BoltPattern.nh = 0;
      }
    }

    // No modification, only computing values.
    private void getBoltPatternOnSecBeam(out RectangularBoltPattern BoltPattern)
    {
      // Compute the vertical edge distance e1 (measured from the CL of flanged slotted holes) and
      // the horizontal back mark (space between the main beam flange and the CL of bolts vertical line).
      double dfBoltDiameter = m_dfBoltDiameter;

      // The secondary back mark is measured from the cut back when "HorizSetOutSec" is 1. Example:
      // 65 + 10 = 75.
      double dfHorizontalBackMark = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark",
                                                                    Utils.getUnitDependentValue(m_joint, 65.0, 63.5));
      if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", 0))
        dfHorizontalBackMark += m_dfCutBack;

      // Bolt parameters which are supposed to be input fields.
      int nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "NoBoltsSecHoriz", 1);

      double dfVertEdgeDistGr = (double)Utils.getJointParameter(m_joint, "VertEdgeDist",
                                                                Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
      double dfVertDistToFirstGr = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr",
                                                                   Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
      double dfHorizontalSpacing = (double)Utils.getJointParameter(m_joint, "SecHorizSpacing",
                                                                   Utils.getUnitDependentValue(m_joint, 75.0, 76.2));

      int nVertNoBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
      // Stagger type 4 drops one bolt from group 1 on the secondary leg only.
      if (m_nBoltStagger == 4)
        nVertNoBoltsGr1--;

      double dfVertInterBoltsDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1",
                                                                    Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
      int nVertNoBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
      double dfVertInterBoltsDistGr2 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2",
                                                                       Utils.getUnitDependentValue(m_joint, 75.0, 76.2));

      double dfVertEndDistGr = (double)Utils.getJointParameter(m_joint, "VertEndDist",
                                                               Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

      // dfEndHorizDist is the horizontal distance between the final rows of the bolt pattern and the free edge of the connected part.
      double dfEndHorizDist = m_dfLegLengthOnSec - dfHorizontalBackMark -
                              (dfHorizontalSpacing * (nHorizNoBolts - 1));

      // Slotted holes parameters
      int nSlottedParts = (int)Utils.getJointParameter(m_joint, "SecSlottedParts", 0);
      int nMainSlotDirection = (int)Utils.getJointParameter(m_joint, "SecSlotDirection", 0);
      double dfMainSlotOffset = (double)Utils.getJointParameter(m_joint, "SecSlotOffset", 0.0);
      double dfMainSlotLength = (double)Utils.getJointParameter(m_joint, "SecSlotLength",
                                                                Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

      // The row and column layout and the slot handling mirror getBoltPatternOnMainBeam, reading
      // the "Sec..." slot parameters.
      BoltPattern = new RectangularBoltPattern(m_DesignSystem, nVertNoBoltsGr1 + nVertNoBoltsGr2, nHorizNoBolts,
                                               dfBoltDiameter, 2);

      // Input addings
      BoltPattern.evT = dfVertEdgeDistGr;
      for (int iCount = 1; iCount < nVertNoBoltsGr1; iCount++)
        BoltPattern.IntermedDistRows[iCount] = dfVertInterBoltsDist;
      if (nVertNoBoltsGr2 > 0)
      {
        BoltPattern.IntermedDistRows[nVertNoBoltsGr1] = dfVertDistToFirstGr;
        for (int iCount = 1; iCount < nVertNoBoltsGr2; iCount++)
          BoltPattern.IntermedDistRows[nVertNoBoltsGr1 + iCount] = dfVertInterBoltsDistGr2;
      }
      BoltPattern.IntermedDistRows[nVertNoBoltsGr1 + nVertNoBoltsGr2] = dfVertEndDistGr;

      BoltPattern.ehL = dfHorizontalBackMark;
      for (int iCount = 1; iCount < nHorizNoBolts; iCount++)
        BoltPattern.IntermedDistCols[iCount] = dfHorizontalSpacing;
      BoltPattern.IntermedDistCols[nHorizNoBolts] = dfEndHorizDist;

      // Slotted holes definition - If Horizontal cleat, Slots will be transposed
      for (int nFlange = 0; nFlange < 2; nFlange++)
      {
        if ((nFlange == 0 && (nSlottedParts == 2 || nSlottedParts == 3)) ||
            (nFlange == 1 && (nSlottedParts == 1 || nSlottedParts == 3)))
        {
          if (nMainSlotDirection == 0) // Vertical...
          {
            BoltPattern.Hole.HorizLength[nFlange] = dfMainSlotLength;
            BoltPattern.Hole.VertLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[nFlange] = dfMainSlotOffset;
            BoltPattern.Hole.VertOffset[nFlange] = 0.0;
          }
          else  // Horizontal...
          {
            BoltPattern.Hole.HorizLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[nFlange] = dfMainSlotLength;
            BoltPattern.Hole.HorizOffset[nFlange] = 0.0;
            BoltPattern.Hole.VertOffset[nFlange] = dfMainSlotOffset;
          }
        }
        else
        {
          BoltPattern.Hole.HorizLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
          BoltPattern.Hole.VertLength[nFlange] = dfBoltDiameter + m_dfHoleTolerance;
          BoltPattern.Hole.HorizOffset[nFlange] = 0.0;
          BoltPattern.Hole.VertOffset[nFlange] = 0.0;
        }
      }

      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
      // A welded secondary leg gives a pattern with no bolts.
      if ((nConnectionType == 2) || (nConnectionType == 3))
      {
        BoltPattern.nv = 0;
        BoltPattern.nh = 0;
      }
    }

    /// <summary>
    /// Reads both leg lengths and the thickness. Each default comes from one of two values picked
    /// by Utils.getUnitDependentValue for the joint's units.
    /// </summary>
    private void getAngleData()
    {
      m_dfLegLengthOnMain = (double)Utils.getJointParameter(m_joint, "MainLegLength",
                                                            Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
      m_dfLegLengthOnSec = (double)Utils.getJointParameter(m_joint, "SecLegLength",
                                                           Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
      m_dfAngleThickness = (double)Utils.getJointParameter(m_joint, "AngleThickness",
                                                           Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
    }

    private void computeAngleLength()
    {
      // The stored "AngleLength" is used only when both legs are welded and it is positive.
      // Otherwise the length is rebuilt from the bolt layout.
      m_dfAngleLength = (double)Utils.getJointParameter(m_joint, "AngleLength", 0.0);

      int nConnectionType = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);

      if (m_dfAngleLength < 1e-6 || nConnectionType != (int)eClipAngleConnectionType.eBoth)
      {
        double dVertEdgeDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist",
                                                               Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
        double dVertInterBoltsDist = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr",
                                                                     Utils.getUnitDependentValue(m_joint, 75.0, 76.2));

        int nVertNoBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
        double dVertSpacingGr1 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1",
                                                                 Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
        int nVertNoBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
        double dVertSpacingGr2 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2",
                                                                 Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
        double dVertEndDist = (double)Utils.getJointParameter(m_joint, "VertEndDist",
                                                              Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

        // Length = end distance + (Gr1-1) × spacing1 + edge distance + (Gr2-1) × spacing2 + gap to
        // group 2. Example: 50 + 2 × 75 + 50 = 250 for 3 bolts; a second group of 2 with spacing
        // 75 and gap 75 makes 400.
        m_dfAngleLength = dVertEndDist;
        if (nVertNoBoltsGr1 > 0)
          m_dfAngleLength += (nVertNoBoltsGr1 - 1) * dVertSpacingGr1 + dVertEdgeDist;

        if (nVertNoBoltsGr2 > 0)
          m_dfAngleLength += (nVertNoBoltsGr2 - 1) * dVertSpacingGr2 + dVertInterBoltsDist;

        // Full stagger types 1 and 2 add half a spacing per bolt group. Example: 250 becomes 287.5
        // with spacing 75.
        if ((m_nBoltStagger == 1) || (m_nBoltStagger == 2)) // Full stagger
        {
          if (nVertNoBoltsGr1 > 0)
            m_dfAngleLength += dVertSpacingGr1 / 2;
          if (nVertNoBoltsGr2 > 0)
            m_dfAngleLength += dVertSpacingGr2 / 2;
        }
      }
    }

    private double getBoltRowsStartDistOffsetToBeam(RectangularBoltPattern BoltPattern, Boolean bMainBeam)
    {
      // Returns the distance from the beam top to the first bolt row. "VertSetOut" 0 measures from
      // the top flange, 1 from the top of the angle, and 2 centers the group. Any other value
      // leaves 0.
      double dValue = 0.0;

      int nVertNoBolts = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
      int nVertSetOut = (int)Utils.getJointParameter(m_joint, "VertSetOut", 0);
      double dVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist",
                                                               Utils.getUnitDependentValue(m_joint, 75.0, 76.2));

      if (bMainBeam)
      {
        switch (nVertSetOut)
        {
          case 0: // At top flange
            dValue = dVertSetOutDist;
            break;
          case 1: // At top of angle
            dValue = dVertSetOutDist - BoltPattern.evT;
            break;
          case 2: // Centered on beam
            // Centering uses group 1 only. Example: H 400, spacing 75, 3 rows and edge 50 give 200
            // - 75 - 50 = 75.
            dValue = m_ProfilesData[0].H / 2.0 - BoltPattern.sv * (nVertNoBolts - 1) / 2.0 - BoltPattern.evT;
            break;
        }

        // On the main beam, the level difference between the two beam tops (using the cut back) is
        // added, so the offset is referred to the main beam.
        dValue += Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)m_joint.InputObjects[0],
                                                                 (IBeam)m_joint.InputObjects[1], m_dfCutBack);
      }
      else
      {
        switch (nVertSetOut)
        {
          case 0: // At top flange
            // On the secondary beam, the top cope depth is subtracted, because the rows are
            // measured from the coped top edge.
            dValue = dVertSetOutDist - m_dfTopCopeDepth;
            break;
          case 1: // At top of angle
            dValue = dVertSetOutDist - BoltPattern.evT - m_dfTopCopeDepth;
            break;
          case 2: // Centered on beam
            dValue = m_ProfilesData[1].H / 2.0 - BoltPattern.sv * (nVertNoBolts - 1) / 2.0 - BoltPattern.evT -
                     m_dfTopCopeDepth;
            break;
        }
      }

      return dValue;
    }

    private void checkSecondaryBeamProfile(JointDesignReport Report)
    {
      // Checks the secondary beam profile alone; the result is not used by the callers.
      ProfileStrengthCheck ProfileCheck = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report,
                                                                   m_ProfilesData[1]);
      ProfileCheck.Check();
    }
    
    private void computeCopeData()
    {
      // Measures the copes on the modeled secondary beam. A line across the beam height is
      // intersected with its unnotched body (held in mainModel) and with its shortened body.
      // Depths are differences between those hits; lengths come from lines along the cut
      // direction. Exceptions are left to the caller.
      IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
      IBeam SecBeam = (IBeam)m_joint.InputObjects[1];
      IAstModeler mainModel = SecBeam.getAstModeler(eBodyContext.eUnNotched);
      IAstModeler secModel = SecBeam.getAstModeler(eBodyContext.eShortening);

      ICS3d pCSCut, pCSEnd;
      eBeamEnd eEnd;

      DSCGEOMCOMLib.plane pplaneMainNet = new DSCGEOMCOMLib.planeClass();
      DSCGEOMCOMLib.plane pplaneSecSides = new DSCGEOMCOMLib.planeClass();
      DSCGEOMCOMLib.plane pSecNet = new DSCGEOMCOMLib.planeClass();

      IVector3d normalSecCope, lineDirection, cutFeatureDirection;
      IVector3d fromSec = SecBeam.PhysicalCSStart.XAxis;
      cutFeatureDirection = SecBeam.PhysicalCSStart.XAxis;
      normalSecCope = SecBeam.PhysicalCSStart.XAxis;
      pCSEnd = SecBeam.PhysicalCSStart;

      // Get refine cutout system plane
      SecBeam.getCutOuterCS(true, MainBeam, -1, out pCSCut, out eEnd, true);
      // Uses the normal and coordinate system of the shortening feature at the connected end, when
      // one exists. Without one, the beam start X axis and start coordinate system stay in place.
      for (int k = 0; k < SecBeam.getFeatures().Count; ++k)
      {
        if (SecBeam.getFeatures()[k].Type == eAstType.eBeamShortening &&
            ((IBeamShortening)SecBeam.getFeatures()[k]).BeamEnd == eEnd)
        {
          normalSecCope = ((IBeamShortening)SecBeam.getFeatures()[k]).Normal;
          pCSEnd = ((IBeamShortening)SecBeam.getFeatures()[k]).cs;
        }
      }
      // At the start end, the directions are reversed so that they point along the beam from the
      // connected end.
      if (eEnd == eBeamEnd.eEndStart)
      {
        cutFeatureDirection.Multiply(-1);
        fromSec.Multiply(-1);
      }

      IPoint3d planeOrigin = pCSEnd.Origin;
      // Moves the plane origin 0.001 units against fromSec before the plane is built, so the
      // section plane does not lie exactly on the shortening face.
      fromSec.Multiply(-0.001);
      planeOrigin.Add(fromSec);

      pplaneMainNet.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)planeOrigin, (DSCGEOMCOMLib.Vector3d)normalSecCope);
      pplaneSecSides.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)SecBeam.PhysicalCSMid.Origin,
                                              (DSCGEOMCOMLib.Vector3d)SecBeam.PhysicalCSMid.XAxis);
      pSecNet.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)SecBeam.PhysicalCSMid.Origin,
                                       (DSCGEOMCOMLib.Vector3d)SecBeam.PhysicalCSMid.ZAxis);

      IPoint3d pCenterPoint = SecBeam.PhysicalCSMid.Origin;
      // For W, C and U shapes the web reference axis is the center point; other shapes use the
      // section middle origin.
      if (m_ProfilesData[1].SectionShape == "W" || m_ProfilesData[1].SectionShape == "C" || m_ProfilesData[1].SectionShape == "U")
      {
        IVector3d pYDir;
        SecBeam.getRefAxisWCS(eProfRefAxis.eWeb, out pCenterPoint, out pYDir);
      }

      pCenterPoint.Project((IPlane)pplaneMainNet, cutFeatureDirection);

      DSCGEOMCOMLib.Line3d lineProj = new DSCGEOMCOMLib.Line3dClass();
      DSCGEOMCOMLib.Line3d lineNormalToSecLength = new DSCGEOMCOMLib.Line3dClass();

      // Calculate initial point of top cope
      lineDirection = SecBeam.PhysicalCSMid.ZAxis;
      lineDirection.Project((IPlane)pplaneMainNet);
      lineProj.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pCenterPoint, (DSCGEOMCOMLib.Vector3d)lineDirection);
      lineNormalToSecLength.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)SecBeam.PhysicalCSMid.Origin,
                                                     (DSCGEOMCOMLib.Vector3d)lineDirection);
      // The unnotched hits give the full section and the shortened hits the section left after
      // copes, both along the beam's Z direction projected into the cut plane.
      IPoint3dArray pNetPoints = mainModel.intersectWithLine((ILine3d)lineNormalToSecLength);
      IPoint3dArray pFlangesPoints = secModel.intersectWithLine((ILine3d)lineProj);

      // Project points to calculate length from plane
      for (int i = 0; i < pNetPoints.Count; i++)
        pNetPoints[i].Project((IPlane)pplaneMainNet, cutFeatureDirection);

      // Without hits on both bodies, the heights and depths keep their previous values.
      if (pFlangesPoints.Count > 0 && pNetPoints.Count > 0)
      {
        // The remaining height is taken from the first and last hits in intersection order, before
        // sorting.
        m_dfSecBeamMinHeight = pFlangesPoints[0].DistanceTo(pFlangesPoints[pFlangesPoints.Count - 1]);
        Utils.SortPoints(ref pFlangesPoints, lineDirection);
        Utils.SortPoints(ref pNetPoints, lineDirection);

        // The top depth is the gap between the first full-section point and the first coped point,
        // projected onto the side plane. The bottom depth uses the last points.
        lineDirection = pNetPoints[0].Subtract(pFlangesPoints[0]);
        lineDirection.Project((IPlane)pplaneSecSides);
        m_dfTopCopeDepth = lineDirection.Length;

        lineDirection = pNetPoints[pNetPoints.Count - 1].Subtract(pFlangesPoints[pFlangesPoints.Count - 1]);
        lineDirection.Project((IPlane)pplaneSecSides);
        m_dfBottomCopeDepth = lineDirection.Length;
      }

      // Each cope length runs from an extreme full-section point along the cut direction to the
      // nearest hit on the shortened body, projected onto the secondary net plane.
      if (pNetPoints.Count > 0)
      {
        lineProj.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pNetPoints[0], (DSCGEOMCOMLib.Vector3d)cutFeatureDirection);
        IPoint3dArray projPtsFlange = secModel.intersectWithLine((ILine3d)lineProj);
        if (projPtsFlange.Count > 0)
        {
          Utils.SortPoints(ref projPtsFlange, cutFeatureDirection);
          lineDirection = projPtsFlange[0].Subtract(pNetPoints[0]);
          lineDirection.Project((IPlane)pSecNet);
          m_dfTopCopeLength = lineDirection.Length;
        }

        lineProj.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pNetPoints[pNetPoints.Count - 1],
                                          (DSCGEOMCOMLib.Vector3d)cutFeatureDirection);
        projPtsFlange = secModel.intersectWithLine((ILine3d)lineProj);
        if (projPtsFlange.Count > 0)
        {
          Utils.SortPoints(ref projPtsFlange, cutFeatureDirection);
          lineDirection = projPtsFlange[0].Subtract(pNetPoints[pNetPoints.Count - 1]);
          lineDirection.Project((IPlane)pSecNet);
          m_dfBottomCopeLength = lineDirection.Length;
        }
      }

      // When the cope top direction is flagged as opposite to the beam Z axis, the top and bottom
      // values are swapped.
      if ((int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam", 1) == 0)
      {
        double dTemporaryLength = m_dfBottomCopeLength;
        m_dfBottomCopeLength = m_dfTopCopeLength;
        m_dfTopCopeLength = dTemporaryLength;

        dTemporaryLength = m_dfBottomCopeDepth;
        m_dfBottomCopeDepth = m_dfTopCopeDepth;
        m_dfTopCopeDepth = dTemporaryLength;
      }
    }

    // No modification, only computing values.
    private void setDefaultValues(Boolean bUsedForChecking, out bool bShowLoadCaseName)
    {

      // Get Default JointDesignSettings values
      AstorJointsCalculation.Instance.getConfigurationData(
        (int)eJointType.eJointTypeClipAngleSkewed, out string electrodeStrength, out int nDefaultNAStandard,
        out m_nDefaultUniformLoad, out int nEffortsUsedForUFLType, out int nDisplayOpt, out m_nBoltCheckMethod);

      // Get Joint Design Settings values
      nDefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard",
        nDefaultNAStandard);

      // Each setting is read from the joint's module data, with the configuration value passed as
      // the default. The calls run in order because later fields depend on them.
      m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad",
        m_nDefaultUniformLoad);

      nEffortsUsedForUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType",
        nEffortsUsedForUFLType);

      electrodeStrength = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode",
        electrodeStrength);

      int nJointThreadType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
      m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);

      int iTemp = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
      int iTempShort = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
      m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

      // Thread type 0 lets the bolt check determine the condition; anything else assumes threads
      // in the shear plane.
      m_BoltThreadCondition = nJointThreadType == 0 ? eBoltThreadCondition.eFigureOutBoltThreadCondition : eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;

      m_ConclusionReportFormat = iTempShort == (int)eTextReportFormat.eNormalFormat
                                   ? eTextReportFormat.eNormalFormat
                                   : eTextReportFormat.eShortFormat;

      // Setting 0 means LRFD and any other value ASD. The same rule is used for the detailed
      // format: 0 gives RTF, any other value HTML.
      m_NAStandard = nDefaultNAStandard == 0 ? NAStandard.LRFD : NAStandard.ASD;
      m_DetailedReportFormat = iTemp == 0 ? eDetailedReportFormat.eDetailedRTFReport : eDetailedReportFormat.eDetailedHTMLReport;
      // Metric is the starting value; getDesignSystem may replace it through the ref argument.
      m_DesignSystem = DesignSystem.ELMetric;

      Utils.getDesignSystem(m_joint, ref m_DesignSystem);

      m_dfFEXX = Utils.getFEXXValue(electrodeStrength);

      int nAutomaticValues = 1;
      // "AutomaticValues" defaults to 1, meaning one case built from uniform-load reactions
      // instead of the joint's loading cases.
      nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues",
        nAutomaticValues);
      Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard,
                                     out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out _, out _, out _); //Ra;Rt;Rl
      // The automatic case has one shear and zero axial force. V is the vertical reaction when the
      // default load is vertical, otherwise the plastic or elastic reaction chosen by "UFLType".
      // The case name stays null.
      if (1 == nAutomaticValues)
      {
        bShowLoadCaseName = false;
        m_dfV = new double[1];
        m_dfP = new double[1];
        m_dfP_proj = new double[1];
        m_dfV_proj = new double[1];
        m_sCaseName = new string[1];

        if (m_nDefaultUniformLoad == (int)eERU.eVertLoad)
          m_dfV[0] = m_dfVR;
        else
        {
          if (nEffortsUsedForUFLType == (int)eUFL_Type.ePlastic)
            m_dfV[0] = m_dfTRPlastic;
          else
            m_dfV[0] = m_dfTRElastic;
        }
        m_dfP[0] = 0;
      }
      else
      {
        // Loading cases come from the joint. The projection arrays are resized to the case count.
        // A single case named SimpleMax hides case names.
        bShowLoadCaseName = true;
        Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                                out _, out m_dfP, out m_dfV,
                                out m_sCaseName, 1);
        m_dfP_proj = new double[m_sCaseName.Length];
        m_dfV_proj = new double[m_sCaseName.Length];

        if ((m_sCaseName.Length == 1) && m_sCaseName[0].StartsWith("SimpleMax"))
          bShowLoadCaseName = false;
      }

      // Projects each case's P and V at the main beam. Bolt and angle checks on the main beam, and
      // the axial gate, use these projected values.
      for (int iCount = 0; iCount < m_sCaseName.Length; iCount++)
      {
        Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null,
                                          m_dfP[iCount], m_dfV[iCount], 0, 0, out m_dfP_proj[iCount],
                                          out m_dfV_proj[iCount], out _, out _, out _, out _);
      }

      // The main profile is sampled at the beam intersection point. The secondary profile is
      // sampled where a line along the cut Z axis last meets the main beam's unnotched body, or at
      // the cut origin if there is no hit.
      Utils.getIntersectionPoint(m_joint.InputObjects, out IPoint3d pLocalPrecisionOrigin, null);
      m_ProfilesData = new ProfileData[2];

      for (int iCount = 0; iCount < 2; iCount++)
      {
        if (iCount == 0)
          m_ProfilesData[iCount] = new ProfileData((IBeam)m_joint.InputObjects[iCount], pLocalPrecisionOrigin);
        else
        {
          ((IBeam)m_joint.InputObjects[iCount]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out ICS3d pCCut,
                                                              out eBeamEnd eEnd, true);

          ILine3d pLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
          pLine.CreateFromVectorAndPoint(pCCut.Origin, pCCut.ZAxis);
          IPoint3dArray pInters =
            (m_joint.InputObjects[0] as IBeam).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(pLine);
          Utils.SortPoints(ref pInters, pCCut.ZAxis);
          IPoint3d pntSec = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
          pntSec.setFrom(pCCut.Origin);
          if (pInters.Count != 0)
            pntSec.setFrom(pInters[pInters.Count - 1]);

          m_ProfilesData[iCount] = new ProfileData((IBeam)m_joint.InputObjects[iCount], pntSec);
        }
      }

      // Leg lengths and thickness are read after the profiles, and before the bolt diameter,
      // stagger and cut back below.
      getAngleData();

      // Presizing keeps the default material. Checking takes the first created object whose role
      // is FoldedCleat#1 or FoldedCleat#2.
      m_AngleMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(200, "Material"));

      // The Angle material is determined from the members, if they exist.
      if (bUsedForChecking)
      {
        for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
        {
          string sysRoleName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
          if ((sysRoleName == "FoldedCleat#1") || (sysRoleName == "FoldedCleat#2"))
          {
            m_AngleMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
            break;
          }
        }
      }

      // Hole tolerance and bolt diameter are set here, so the bolt patterns built later size their
      // holes from them.
      m_dfHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
      m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));

      m_nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltsStagger", 0);
      // The cut back is read last; the cope, bolt and weld computations that follow use it.
      m_dfCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
    }

    // No modification, only computing values.
    private void computeCopeData4Presize()
    {
      // Get main web height.
      double dfMainWebHeight = m_ProfilesData[0].H;
      // Computes the copes from parameters: base sizes, length settings relative to the main beam
      // flange or web, depth settings relative to the flanges, cope type resets, clamping to zero,
      // and flush skew stretching. The remaining web height is derived at the end.
      double dfMainWebThickness = m_ProfilesData[0].tw;
      double dfMainFlangeThickness = m_ProfilesData[0].tf;
      double dfMainWidth = m_ProfilesData[0].W;
      double dfSecndWebHeight = m_ProfilesData[1].H;
      double dfSecndFlangeThickness = m_ProfilesData[1].tf;
      double dfCopeRadius = m_ProfilesData[1].R;
      double dfSecWidth = m_ProfilesData[1].W;

      // Checking if the "shortening" of the connected beam (Pre-size stage) is requested.
      // Save the "external" values
      m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
      // When a parameter is not set, the base values default to length 5 and depth 10.
      m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
      m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
      m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);
      int nTopLengthCase = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", (int)eLength.eClipExtended);
      int nTopDepthCase = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", (int)eDepth.eAtTopFlange);
      int nBottomLengthCase =
        (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", (int)eLength.eClipExtended);
      int nBottomDepthCase = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", (int)eDepth.eAtTopFlange);

      bool bRotatedMainBeam = false;
      double middleOffset = 0;
      Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bRotatedMainBeam, true);
      bool bRotatedSecBeam = false;
      Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[1], (IBeam)m_joint.InputObjects[0], out bRotatedSecBeam, true);

      switch (nTopLengthCase)
      {
        case (int)eLength.eClipExtended:
          // eClipExtended adds the main flange outstand minus the cut back. Example: 5 + (200 -
          // 10) / 2 - 10 = 90. eClipToWeb subtracts half the web plus the cut back: 5 - 15 = -10,
          // clamped to 0 below. ePieceCut keeps the base value.
          m_dfTopCopeLength += (dfMainWidth - dfMainWebThickness) / 2.0 - m_dfCutBack;
          break;
        case (int)eLength.eClipToWeb:
          m_dfTopCopeLength -= dfMainWebThickness / 2.0 + m_dfCutBack;
          break;
      }

      switch (nBottomLengthCase)
      {
        case (int)eLength.eClipExtended:
          m_dfBottomCopeLength += (dfMainWidth - dfMainWebThickness) / 2.0 - m_dfCutBack;
          break;
        case (int)eLength.eClipToWeb:
          m_dfBottomCopeLength -= dfMainWebThickness / 2.0 + m_dfCutBack;
          break;
      }

      getAngleDirections((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out IVector3d dirTop, out _, out _);
      // The vertical middle offset between the beams along the angle's top direction moves the top
      // depth down and the bottom depth up.
      middleOffset = Utils.getVerticalMiddleOffset((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], dirTop);


      // The condition holds only when both beams are rotated, so only then do the depth settings
      // change the depths. Example eAtTopFlange: depth 10 with equal heights, flange 12 and offset
      // 0 gives 22.
      if (bRotatedMainBeam && (!bRotatedMainBeam || bRotatedSecBeam))
      {
        switch (nTopDepthCase)
        {
          case (int)eDepth.eTangentToTopFlanges:
            m_dfTopCopeDepth += -(dfMainWebHeight - dfSecndWebHeight) / 2.0 - middleOffset;
            break;
          case (int)eDepth.eAtTopFlange:
            m_dfTopCopeDepth += -(dfMainWebHeight - dfSecndWebHeight) / 2.0 + dfMainFlangeThickness - middleOffset;
            break;
          case (int)eDepth.eAtInsideTopCurve:
            // eAtInsideTopCurve replaces the depth with the secondary flange thickness plus the
            // root radius, ignoring the base value.
            m_dfTopCopeDepth = dfSecndFlangeThickness + dfCopeRadius;
            break;
        }
      }
      if (bRotatedMainBeam && (!bRotatedMainBeam || bRotatedSecBeam))
      {
        switch (nBottomDepthCase)
        {
          case (int)eDepth.eTangentToTopFlanges:
            m_dfBottomCopeDepth += -(dfMainWebHeight - dfSecndWebHeight) / 2.0 + middleOffset;
            break;
          case (int)eDepth.eAtTopFlange:
            m_dfBottomCopeDepth += -(dfMainWebHeight - dfSecndWebHeight) / 2.0 + dfMainFlangeThickness + middleOffset;
            break;
          case (int)eDepth.eAtInsideTopCurve:
            m_dfBottomCopeDepth = dfSecndFlangeThickness + dfCopeRadius;
            break;
        }
      }

      int nTopCopeType = (int)Utils.getJointParameter(m_joint, "TopCope", (int)eCopeType.eNoCope);
      int nBottomCopetType = (int)Utils.getJointParameter(m_joint, "BottomCope", (int)eCopeType.eNoCope);

      // If TopCope is eNoCope, it doesn't matter what the user enters, TopCopeLength and
      // TopCopeDepth will be set to 0
      if ((!bRotatedMainBeam || (bRotatedMainBeam && !bRotatedSecBeam)))
      {
        if (nTopCopeType == (int)eCopeType.eNoCope)
        {
          m_dfTopCopeLength = 0.0;
          m_dfTopCopeDepth = 0.0;
        }
        // If BottomCope is eNoCope, it doesn't matter what the user enters, BottomCopeLength and
        // BottomCopeDepth will be set to 0
        if (nBottomCopetType == (int)eCopeType.eNoCope)
        {
          m_dfBottomCopeLength = 0.0;
          m_dfBottomCopeDepth = 0.0;
        }
      }
      // Radiused and tangent cope types always zero their dimensions, whatever the beam
      // orientation.
      if ((nTopCopeType != (int)eCopeType.eNoCope) && (nTopCopeType != (int)eCopeType.eStraight))
      {
        m_dfTopCopeLength = 0.0;
        m_dfTopCopeDepth = 0.0;
      }
      if ((nBottomCopetType != (int)eCopeType.eNoCope) && (nBottomCopetType != (int)eCopeType.eStraight))
      {
        m_dfBottomCopeLength = 0.0;
        m_dfBottomCopeDepth = 0.0;
      }

      // Negative results from the adjustments above are clamped to zero.
      if (m_dfTopCopeLength < 0.0)
        m_dfTopCopeLength = 0.0;
      if (m_dfTopCopeDepth < 0.0)
        m_dfTopCopeDepth = 0.0;
      if (m_dfBottomCopeLength < 0.0)
        m_dfBottomCopeLength = 0.0;
      if (m_dfBottomCopeDepth < 0.0)
        m_dfBottomCopeDepth = 0.0;

      // Flush copes stretch the length along the skew: L / sin α + (W / 2) / tan α. Example: at
      // 90° the length stays L. At 60°, L = 50 and W = 200 give 57.7 + 57.7 = 115.5. Only copes
      // with positive length and depth are changed.
      if ((int)Utils.getJointParameter(m_joint, "CopeAlignment", (int)eCopeAlignmentType.eIn) ==
          (int)eCopeAlignmentType.eFlush)
      {
        double dAngleLeft = 0.0;
        double dAngleRight = 0.0;
        double dAngleAlpha = getAngles(out dAngleLeft, out dAngleRight);
        if ((m_dfTopCopeLength > 1e-6) && (m_dfTopCopeDepth > 1e-6))
          m_dfTopCopeLength = (m_dfTopCopeLength * (1.0 / Math.Sin(dAngleAlpha))) + (dfSecWidth / 2.0) * (1.0 / Math.Tan(dAngleAlpha));
        if ((m_dfBottomCopeLength > 1e-6) && (m_dfBottomCopeDepth > 1e-6))
          m_dfBottomCopeLength = (m_dfBottomCopeLength * (1.0 / Math.Sin(dAngleAlpha))) + (dfSecWidth / 2.0) * (1.0 / Math.Tan(dAngleAlpha));
      }

      // The remaining web height is the secondary height minus both cope depths.
      m_dfSecBeamMinHeight = dfSecndWebHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;
    }

    // No modification, only computing values.
    private void getAngleDirections(IBeam mainBeam, IBeam secBeam, out IVector3d vAngleTopDir, out IVector3d vAngleNorm,
                                    out IVector3d vAngleSideDir)
    {
      // Builds the angle's local frame: X is the top direction, Z the normal (opposite to the cut
      // plane Z), and Y their cross product. The outputs are copies taken after the optional
      // rotation.
      vAngleTopDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
      vAngleNorm = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
      vAngleSideDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

      DSCGEOMCOMLib.Vector3d vGlobalZDir = new DSCGEOMCOMLib.Vector3dClass();
      vGlobalZDir.Create(0, 0, 1);
      ICS3d pCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
      ICS3d pCSCut;
      IVector3d vNorm = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
      IVector3d vSideDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
      IVector3d vAngleDir;

      IPoint3d mainPtStart = mainBeam.StartPoint;
      IPoint3d mainPtEnd = mainBeam.EndPoint;

      // For a sloped main beam, the top direction runs from its low end to its high end.
      if (!Utils.Equals(mainPtStart.z, mainPtEnd.z))
      {
        IPoint3d mainHighPt;
        IPoint3d mainLowPt;

        Utils.getHighestPt(mainPtStart, mainPtEnd, (IVector3d)vGlobalZDir, out mainHighPt);
        vGlobalZDir.Multiply(-1.0);
        Utils.getHighestPt(mainPtStart, mainPtEnd, (IVector3d)vGlobalZDir, out mainLowPt);
        vGlobalZDir.Multiply(-1.0);

        vAngleDir = (mainHighPt).Subtract(mainLowPt);
        secBeam.getCutOuterCS(true, mainBeam, -1, out pCSCut, out _, true);
        vNorm = pCSCut.ZAxis;
        vNorm.Multiply(-1.0);
      }
      else
      {
        // For a level main beam, the top direction is global Z crossed with the normal, then
        // reversed. If the normal is parallel to global Z, the reversed main-beam axis is used
        // instead.
        vAngleDir = (mainPtEnd).Subtract(mainPtStart);

        Utils.isMainBeamRotated(mainBeam, secBeam, out bool mainbeamRotated, true);
        vNorm = mainbeamRotated ? mainBeam.PhysicalCSStart.YAxis : mainBeam.PhysicalCSStart.ZAxis;
        secBeam.getCutOuterCS(true, mainBeam, -1, out pCSCut, out eBeamEnd _, true);
        vNorm = pCSCut.ZAxis;
        vNorm.Multiply(-1.0);

        if (!((IVector3d)vGlobalZDir).IsParallelWith(vNorm))
          vAngleDir = ((IVector3d)vGlobalZDir).CrossProduct(vNorm);
        vAngleDir.Multiply(-1.0);
      }

      vSideDir = (vNorm).CrossProduct(vAngleDir);

      pCS.Origin = pCSCut.Origin;
      pCS.XAxis = vAngleDir;
      pCS.YAxis = vSideDir;
      pCS.ZAxis = vNorm;

      // When the secondary beam is rotated relative to the main beam, the frame turns -90° about
      // its normal before the axes are copied out.
      bool bMainBeamRot = false;
      Utils.isMainBeamRotated(secBeam, mainBeam, out bMainBeamRot, true);
      if (bMainBeamRot)
        pCS.RotateCSAroundZ(-(Math.PI / 2.0));

      vAngleTopDir.setFrom(pCS.XAxis);
      vAngleNorm.setFrom(pCS.ZAxis);
      vAngleSideDir.setFrom(pCS.YAxis);
    }

    // Setting default values from database:
    // The following parameters are part of the situation in the database: "BoltsStandard", "BoltsMaterial",
    // "BoltsSet", "BoltsDiameter", "NoAngles", "WeldedAt", "BoltsStagger", "CutBack".
    private void setSituationPresizeValues()
    {
      // Ensure that the situation values are applied
      Utils.useSituationParameter(m_joint, "BoltsStandard");
      Utils.useSituationParameter(m_joint, "BoltsMaterial");
      Utils.useSituationParameter(m_joint, "BoltsSet");
      Utils.useSituationParameter(m_joint, "BoltsDiameter");
      Utils.useSituationParameter(m_joint, "NoAngles");
      Utils.useSituationParameter(m_joint, "WeldedAt");
      Utils.useSituationParameter(m_joint, "BoltsStagger");
      Utils.useSituationParameter(m_joint, "CutBack");
    }

    /// <summary>
    /// Looks up recommended bolt diameter, row count and set-out distance from the secondary
    /// nominal depth and writes them into the joint. If the lookup fails, those parameters are left
    /// alone. The patterns are then rebuilt from the updated parameters.
    /// </summary>
    private void SetPresizeValues(out RectangularBoltPattern BoltPatternOnMain,
                                  out RectangularBoltPattern BoltPatternOnSec)
    {
      // Set the recommended values
      double dfBoltDiameter = 0.0;
      double dfSecondaryBeamD;
      double dfSecondaryBeamHeight = m_ProfilesData[1].H;
      double dfTheoricalDist;
      int nNbRow = 0;

      dfSecondaryBeamD = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[1], m_DesignSystem);

      if (AstorJointsCalculation.Instance.getGeneralPresizeValues(dfSecondaryBeamD,
                                                           out dfBoltDiameter, out nNbRow,
                                                           out dfTheoricalDist))
      {
        m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
        m_dfBoltDiameter = dfBoltDiameter; // no need to round as it will be used as the Hole size and it needs more tolerance
        int nVertNoBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
        // Group 1 receives the recommended rows minus the existing group-2 rows. For example, 4
        // recommended rows with 1 in group 2 give 3.
        m_joint.SetJointParam(nNbRow - nVertNoBoltsGr2, "VertNoBoltsGr1");

        m_joint.SetJointParam((int)eClipAnglePresizeDistType.eClipAngleDistFromTheTopOfAngle, "VertSetOut");
        m_joint.SetJointParam(dfTheoricalDist, "VertSetOutDist");
      }

      // Applies the situation's standard, material, set, diameter, angle count, weld type, stagger
      // and cut back, so the values read below come from the situation.
      setSituationPresizeValues();

      // Do not modify values which are already set and active
      m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);

      // Compute the cope data - determine the clip angle length
      computeCopeData4Presize();
      // Recomputes the remaining web height from the freshly computed cope depths.
      m_dfSecBeamMinHeight = dfSecondaryBeamHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;

      // Get bolt pattern on main.
      getBoltPatternOnMainBeam(out BoltPatternOnMain);

      // Get bolt pattern on secondary.
      getBoltPatternOnSecBeam(out BoltPatternOnSec);
    }

    private eJointStatus presizeBolts(JointDesignReport Report, ref RectangularBoltPattern BoltPattern,
                                      Boolean bBoltsOnMain, int nTorsorsIndex)
    {
      // Not checked yet...
      eJointStatus eState = eJointStatus.eJointStatus_CHECK;

      double[] dfTensileStrengthOfConnectedMembers = new double[2];
      double[] dfMemberThickness = new double[2];
      string sChapterName = "JCheck_BoltCheckingOnMain"; // Main
      if (!bBoltsOnMain)
        sChapterName = "JCheck_BoltCheckingOnSecondary"; // Secondary

      // Saved so the row count can be written back if presizing fails.
      int nVertNoBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);

      double prevDiameter = m_dfBoltDiameter;

      string sKeyBoltStandard = "BoltsStandard";
      string sKeyBoltSet = "BoltsSet";
      string sKeyBoltMaterial = "BoltsMaterial";
      string sBoltStandard = (string)Utils.getJointParameter(m_joint, sKeyBoltStandard,
                                                             ASDefaultsProvider.Instance.GetDefaultString(401,
                                                               "Norm"));
      string sBoltSet = (string)Utils.getJointParameter(m_joint, sKeyBoltSet,
                                                        ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
      string sBoltMaterial = (string)Utils.getJointParameter(m_joint, sKeyBoltMaterial,
                                                             ASDefaultsProvider.Instance.GetDefaultString(401,
                                                               "Material"));

      dfMemberThickness[0] = m_dfAngleThickness;
      dfMemberThickness[1] = m_ProfilesData[1].tw;
      dfTensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
      if (bBoltsOnMain)
      {
        bool bRotatedMainBeam = false;
        Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bRotatedMainBeam, true);
        // On the main beam, the thickness follows the main beam orientation as in
        // checkBoltsOnMain: web when rotated, otherwise flange.
        dfMemberThickness[1] = bRotatedMainBeam ? m_ProfilesData[0].tw : m_ProfilesData[0].tf;
        dfTensileStrengthOfConnectedMembers[1] = m_ProfilesData[0].Material.Fu;
      }
      else
        dfTensileStrengthOfConnectedMembers[1] = m_ProfilesData[1].Material.Fu;
      double angleSecondBeam = 0.0;
      if (!bBoltsOnMain)
      {
        if ((int)Utils.getJointParameter(m_joint, "AlignToSlope", 0) == 0)
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false,
                                                  m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out angleSecondBeam);
        else
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true,
                                                  m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out angleSecondBeam);
      }

      bool bContinue = true;
      JointDesignReport bolts_CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      bolts_CurrentReport.Name = Prompts.Instance["CurrentReport"];
      bolts_CurrentReport.AddLoadCase("");
      // Both operands are bool, so & gives the same result as &&. The loop ends on OK, or when no
      // larger diameter exists.
      while ((eState != eJointStatus.eJointStatus_OK) & bContinue)
      {
        // Get bolt pattern.
        if (bBoltsOnMain)
          getBoltPatternOnMainBeam(out BoltPattern);
        else
          getBoltPatternOnSecBeam(out BoltPattern);

        bolts_CurrentReport.AddChapter(Prompts.Instance[sChapterName]);
        // Capacities are reset so the scratch report reflects only the current trial.
        bolts_CurrentReport.ConnectionCapacity.resetValues();
        BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                            bolts_CurrentReport, m_NAStandard, m_DesignSystem,
                                                            BoltPattern,
                                                            dfTensileStrengthOfConnectedMembers,
                                                            dfMemberThickness, bBoltsOnMain /*on Main*/, angleSecondBeam);
        BoltCheck.UsedForChecking = false;
        BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
        BoltCheck.BoltVerticalTopOffset[0] = 0.0;
        if (!bBoltsOnMain)
          BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);
        else
          BoltCheck.BoltVerticalTopOffset[1] = 0.0;
        BoltCheck.BoltHorizontalLeftOffset[0] = 0.0;

        if (bBoltsOnMain)
          BoltCheck.BoltHorizontalLeftOffset[1] = 0.0;
        else
        {
          BoltCheck.BoltHorizontalLeftOffset[1] = -m_dfCutBack;
          BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
        }
        BoltCheck.ThreadCondition = m_BoltThreadCondition;
        BoltCheck.BoltStandard = sBoltStandard;
        BoltCheck.BoltMaterial = sBoltMaterial;
        // The main and secondary branches repeat the logic of checkBoltsOnMain and
        // checkBoltsOnSec, including the downgrade-only status handling.
        if (bBoltsOnMain)
        {
          if ((m_dfP_proj[nTorsorsIndex] < 0) || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            BoltCheck.OnlyShearForceExists = true;
          BoltCheck.VerfiyConditions = false;
          eState = BoltCheck.VerifyConditions() == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
          BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);
          if (eState == eJointStatus.eJointStatus_OK)
            eState = BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
          else
            BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0);

          if ((m_dfP_proj[nTorsorsIndex] > 0) && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
          {
            if (eState == eJointStatus.eJointStatus_OK)
              eState = BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex])
                       == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
              BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
          }
        }
        else
        {
          if ((m_dfP_proj[nTorsorsIndex] < 0) || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            BoltCheck.OnlyShearForceExists = true;
          eState = BoltCheck.Check
          (
            Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]),
            m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == JointDesignUtils.CheckState.OK
              ? eJointStatus.eJointStatus_OK
              : eJointStatus.eJointStatus_CHECK;
        }

        // Asks for the next bolt size in the same standard, set and material. It is written to the
        // joint and to m_dfBoltDiameter, and bContinue becomes false when no further size exists.
        if (eState != eJointStatus.eJointStatus_OK)
        {
          // Increase the bolt diameter and start again...
          double dfBoltsDiameterStd = m_dfBoltDiameter;
          BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet,
                                                                                     sBoltMaterial, dfBoltsDiameterStd,
                                                                                     out bContinue);
          m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
          m_dfBoltDiameter = BoltPattern.BoltDiameter;
        }
      }

      // Still failing: the diameter and group-1 rows are restored, and the pattern is checked once
      // more so the report shows the original layout.
      if (eState != eJointStatus.eJointStatus_OK)
      {
        // Reset the bolt diameter and the distance
        m_joint.SetJointParam(prevDiameter, "BoltsDiameter");

        m_dfBoltDiameter = prevDiameter;
        m_joint.SetJointParam(nVertNoBoltsGr1, "VertNoBoltsGr1");
        BoltPattern.BoltDiameter = prevDiameter;

        // Get again bolt pattern.
        if (bBoltsOnMain)
          getBoltPatternOnMainBeam(out BoltPattern);
        else
          getBoltPatternOnSecBeam(out BoltPattern);
        bolts_CurrentReport.AddChapter(Prompts.Instance[sChapterName]);
        bolts_CurrentReport.ConnectionCapacity.resetValues();
        BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                            bolts_CurrentReport, m_NAStandard, m_DesignSystem,
                                                            BoltPattern,
                                                            dfTensileStrengthOfConnectedMembers,
                                                            dfMemberThickness, bBoltsOnMain /*on Main*/, angleSecondBeam);
        BoltCheck.UsedForChecking = false;
        BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
        BoltCheck.BoltVerticalTopOffset[0] = 0.0;
        if (!bBoltsOnMain)
          BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);
        else
          BoltCheck.BoltVerticalTopOffset[1] = 0.0;
        BoltCheck.BoltHorizontalLeftOffset[0] = 0.0;

        if (bBoltsOnMain)
          BoltCheck.BoltHorizontalLeftOffset[1] = 0.0;
        else
        {
          BoltCheck.BoltHorizontalLeftOffset[1] = -m_dfCutBack;
          BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
        }
        BoltCheck.ThreadCondition = m_BoltThreadCondition;
        BoltCheck.BoltStandard = sBoltStandard;
        BoltCheck.BoltMaterial = sBoltMaterial;
        if (bBoltsOnMain)
        {
          if ((m_dfP_proj[nTorsorsIndex] < 0) || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            BoltCheck.OnlyShearForceExists = true;
          BoltCheck.VerfiyConditions = false;
          eState = BoltCheck.VerifyConditions() == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
          BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);
          if (eState == eJointStatus.eJointStatus_OK)
            eState = BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
          else
            BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0);

          if ((m_dfP_proj[nTorsorsIndex] > 0) && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
          {
            if (eState == eJointStatus.eJointStatus_OK)
              eState =
                BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex])
                == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
              BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
          }
        }
        else
        {
          if ((m_dfP_proj[nTorsorsIndex] < 0) || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            BoltCheck.OnlyShearForceExists = true;
          eState = BoltCheck.Check
                   (
                     Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]),
                     m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex],
                     m_dfV[nTorsorsIndex]) == JointDesignUtils.CheckState.OK
                     ? eJointStatus.eJointStatus_OK
                     : eJointStatus.eJointStatus_CHECK;
        }
      }
      else
      {
        // OK the detected diameter is OK!
        m_dfBoltDiameter = BoltPattern.BoltDiameter;
        m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter"); // only if the selected value for both is OK 
      }

      // mades as if bolt check was done direcly in the regular report
      Report.ConnectionCapacity.setNecessaryValuesFrom(bolts_CurrentReport.ConnectionCapacity);
      Report.AddChapter(Prompts.Instance[sChapterName]);
      Report.Chapter[Report.Chapter.Length - 1] = bolts_CurrentReport.Chapter[bolts_CurrentReport.Chapter.Length - 1];

      return eState;
    }

    private eJointStatus presizeWeld(JointDesignReport Report, Boolean bWeldOnMain, int nTorsorsIndex)
    {
      // Set welding values here
      eJointStatus eState = eJointStatus.eJointStatus_UNKNOWN;

      // weld thickness, legSize ->
      double dWeldThickness = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
      double dWeldLength;

      // Same weld lengths as checkWeldOnMain and checkWeldOnSec.
      if (bWeldOnMain)
        dWeldLength = m_dfAngleLength + 2.0 * m_dfLegLengthOnMain;
      else
        dWeldLength = m_dfAngleLength + 2.0 * (m_dfLegLengthOnSec - m_dfCutBack);
      int nElectrodeStrength = 1; // Useless parameter in LRFD metric.

      double[] memberThickness = new double[2];
      double[] tensileStrengthOfConnectedMembers = new double[2];

      memberThickness[0] = m_dfAngleThickness;
      // Member 1 thickness is the main-beam web for both weld sides; the tensile strength below
      // differs by side.
      memberThickness[1] = m_ProfilesData[0].tw;

      int nAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);
      nAngles = nAngles == 0 ? 2 : 1;
      bool bOnlySecdClip = false;

      string sKeyWeldSize;
      string sChapterName;
      if (bWeldOnMain)
      {
        tensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
        tensileStrengthOfConnectedMembers[1] = m_ProfilesData[0].Material.Fu;
        sKeyWeldSize = "WeldSizeMain";
        sChapterName = "JCheck_WeldCheckingOnMain"; // Main
        dWeldThickness = (double)Utils.getJointParameter(m_joint, sKeyWeldSize, dWeldThickness);
      }
      else
      {
        tensileStrengthOfConnectedMembers[0] = m_AngleMaterial.Fu;
        tensileStrengthOfConnectedMembers[1] = m_ProfilesData[1].Material.Fu;
        sKeyWeldSize = "WeldSizeSec";
        sChapterName = "JCheck_WeldCheckingOnSecondary"; // Secondary
        dWeldThickness = (double)Utils.getJointParameter(m_joint, sKeyWeldSize, dWeldThickness);
        if (nAngles == 2)
          bOnlySecdClip = true;
      }
      // Weld tolerance verification start
      double minThickness = dWeldThickness;
      double minLength = 0.0;
      if (m_NAStandard == NAStandard.LRFD)
      {
        // verification based on LRFD p 7-8 ->
        double dPhiR = 0.75; // LRFD
        // The LRFD lower bound is R / (0.6 × FEXX × cos 45° × L × 0.75). Example: R = 100, FEXX =
        // 0.48 and L = 300 give 100 / 45.8 = 2.18.
        minLength = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])
                    / ((double)nElectrodeStrength * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dWeldLength * dPhiR);
      }
      else
      {
        // verification based on ASD p 7-6-30 (6-30), (6-31), (6-32) -> //from 5.0 to 1.5  //arbitrary
        double safetyFactor = 2.0;
        // The ASD bound divides by 2 instead of multiplying by 0.75. With the same numbers this
        // gives 100 / 30.5 = 3.27.
        minLength = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])
                    / ((double)nElectrodeStrength * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dWeldLength / safetyFactor);
      }
      if (dWeldThickness < minLength)
        dWeldThickness = minLength;
      // Weld tolerance verification end
      JointDesignReport Weld_CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      Weld_CurrentReport.Name = Prompts.Instance["CurrentReport"];
      Weld_CurrentReport.AddLoadCase("");
      // At most ten tries. Each builds a fresh check in the scratch report with the current size
      // and stops at the first OK.
      for (int iiCount = 0; (eState != eJointStatus.eJointStatus_OK) && (iiCount < 10); iiCount++)
      {
        Weld_CurrentReport.AddChapter(Prompts.Instance[sChapterName]);
        Weld_CurrentReport.ConnectionCapacity.resetValues();
        WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                            Weld_CurrentReport, m_NAStandard, m_DesignSystem,
                                                            dWeldLength, dWeldThickness, m_dfFEXX, nElectrodeStrength,
                                                            memberThickness, tensileStrengthOfConnectedMembers, bOnlySecdClip);
        WeldCheck.NumberOfIdenticalConnObjs = nAngles;

        eState = WeldCheck.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) ==
                 JointDesignUtils.CheckState.OK
                   ? eJointStatus.eJointStatus_OK
                   : eJointStatus.eJointStatus_CHECK;
        if (eState != eJointStatus.eJointStatus_OK)
        {
          // Increase the weld SIZE and start again...
          if (m_DesignSystem == DesignSystem.ELMetric)
            ++dWeldThickness;
          else
            dWeldThickness += 1.5875;
        }
      }

      // After ten failures the starting size is rechecked for the report and stored back in the
      // joint.
      if (eState != eJointStatus.eJointStatus_OK)
      {
        // Still not OK: restore the initial weld thickness
        Weld_CurrentReport.AddChapter(Prompts.Instance[sChapterName]);
        Weld_CurrentReport.ConnectionCapacity.resetValues();
        WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngleSkewed, new UnitsManager(m_joint.Units),
                                                            Weld_CurrentReport, m_NAStandard, m_DesignSystem,
                                                            dWeldLength, minThickness, m_dfFEXX, nElectrodeStrength,
                                                            memberThickness, tensileStrengthOfConnectedMembers, bOnlySecdClip);
        WeldCheck.NumberOfIdenticalConnObjs = nAngles;
        eState = WeldCheck.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] +
                                           m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == JointDesignUtils.CheckState.OK
                   ? eJointStatus.eJointStatus_OK
                   : eJointStatus.eJointStatus_CHECK;

        if (bWeldOnMain) // Main
          m_joint.SetJointParam(minThickness, "WeldSizeMain");
        else // Secondary
          m_joint.SetJointParam(minThickness, "WeldSizeSec");
      }
      else if (bWeldOnMain)
        m_joint.SetJointParam(dWeldThickness, "WeldSizeMain");  // Main
      else
        m_joint.SetJointParam(dWeldThickness, "WeldSizeSec");  // Secondary

      // mades as if weld check was done direcly in the regular report
      Report.ConnectionCapacity.setNecessaryValuesFrom(Weld_CurrentReport.ConnectionCapacity);
      Report.AddChapter(Prompts.Instance[sChapterName]);
      Report.Chapter[Report.Chapter.Length - 1] = Weld_CurrentReport.Chapter[Weld_CurrentReport.Chapter.Length - 1];

      // Only the first load case records a weld entry; it holds the size reached by the loop.
      if (nTorsorsIndex == 0)
      {
        if (!bWeldOnMain)
          m_WeldsThickness.Add(new WeldInfo()
          {
            Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"],
            Thickness = dWeldThickness
          });
        else
          m_WeldsThickness.Add(new WeldInfo()
          {
            Name = Prompts.Instance["JCheck_WeldCheckingOnMain"],
            Thickness = dWeldThickness
          });
      }

      return eState;
    }

    /// <summary>
    /// Reads one catalog gauge preset and writes its weld type, back marks, bolt counts, spacings,
    /// angle thickness and leg lengths into the joint. verifySituation4Presize reads them back.
    /// </summary>
    private void setGaugeValues(int nGaugeType, Boolean bColumnBeamSitation)
    {
      string sThickMethod, sGaugMethod;
      int nClipType, nWeld, nBeamPlaced, nColumnGaugeLN, nSecondaryGaugeLN;
      double dMainBeamBackMark, dSecondaryBeamBackMark, dHorizontalSpacing, dVertSpacing;
      AstorJointsCalculation.Instance.GetGaugeValues4ClipAngles(nGaugeType,
                                       out sThickMethod, out sGaugMethod, out nClipType, out nWeld,
                                       out nBeamPlaced, out dMainBeamBackMark, out dSecondaryBeamBackMark, out nColumnGaugeLN,
                                       out nSecondaryGaugeLN, out dHorizontalSpacing,
                                       out dVertSpacing);

      m_joint.SetJointParam(nWeld, "WeldedAt");
      bool bRotatedMainBeam = false;
      Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bRotatedMainBeam, true);

      // For a column main beam that is not rotated, a positive gauge-line distance from the
      // section replaces the back mark. The column gauge count is capped at the available lines,
      // or 1 if there are none.
      if (nBeamPlaced == 1 && bColumnBeamSitation && !bRotatedMainBeam)
      {
        Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out double dSpaceBetLines, false);
        if (dSpaceBetLines > 0 && !Utils.Equals(dSpaceBetLines, 0.0))
          dMainBeamBackMark = dSpaceBetLines;
        int nNoOfGaugeLines = Utils.getNumberOfGaugeLines((IBeam)m_joint.InputObjects[0]);

        if (nColumnGaugeLN > nNoOfGaugeLines)
          nColumnGaugeLN = nNoOfGaugeLines > 0 ? nNoOfGaugeLines : 1;
      }

      // Two angles store the full back mark with set-out 1, which the bolt pattern later halves
      // after removing the web. One angle stores half of it with set-out 0. Example: 140 gives 70
      // directly for one angle.
      if (((int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1) == 2)
      {
        m_joint.SetJointParam(dMainBeamBackMark, "MainHorizBackMark");
        m_joint.SetJointParam(1, "HorizSetOutMain");
      }
      else
      {
        dMainBeamBackMark = dMainBeamBackMark * 0.5;
        m_joint.SetJointParam(dMainBeamBackMark, "MainHorizBackMark");
        m_joint.SetJointParam(0, "HorizSetOutMain");
      }
      m_joint.SetJointParam(dSecondaryBeamBackMark, "SecHorizBackMark");
      m_joint.SetJointParam(0, "HorizSetOutSec");

      m_joint.SetJointParam(nColumnGaugeLN, "NoBoltsMainHoriz");
      m_joint.SetJointParam(nSecondaryGaugeLN, "NoBoltsSecHoriz");
      m_joint.SetJointParam(dHorizontalSpacing, "MainHorizSpacing");
      // The preset's vertical spacing value is stored as the secondary horizontal spacing.
      m_joint.SetJointParam(dVertSpacing, "SecHorizSpacing");

      DSCPROFILESACCESSCOMLib.ProfType pProfType = new DSCPROFILESACCESSCOMLib.ProfType();
      pProfType.createProfType(sThickMethod, sGaugMethod);

      // The angle thickness is the flange thickness of the catalog angle profile given by the
      // preset's two method strings.
      m_dfAngleThickness = pProfType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
      m_joint.SetJointParam(m_dfAngleThickness, "AngleThickness");
      
      // Clip type 1 puts the profile height on the main leg and the width on the secondary leg;
      // other types swap them.
      if (1 == nClipType)
      {
        m_joint.SetJointParam(pProfType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kProfHeight),
                              "MainLegLength");
        m_joint.SetJointParam(pProfType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kWidth),
                              "SecLegLength");
      }
      else
      {
        m_joint.SetJointParam(pProfType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kWidth),
                              "MainLegLength");
        m_joint.SetJointParam(pProfType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kProfHeight),
                              "SecLegLength");
      }
    }

    private Boolean verifySituation4Presize(Boolean bMainBeamIsColumn)
    {
      // Tests whether the current preset fits: the end distance on the main leg against 1.75 ×
      // diameter rounded up, and, for a column, twice the leg plus the secondary web against the
      // available column dimension.
      Boolean bSituationIsOk = true;

      // Get angle length from design module.
      getAngleData();

      // Dimensional constraints!
      getAngles(out double dAngleLeft, out double dAngleRight);

      m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
      double dSecHoriFlangeThickness = m_ProfilesData[1].tw;
      double dGripLengthMinVert;

      // For the diameter on the secondary beam flange..........................
      double dfHorizontalBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark",
                                                                    Utils.getUnitDependentValue(m_joint, 100.0, 101.6));
      if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1))
      {
        // The same set-out reduction as in getBoltPatternOnMainBeam, without the clearance term.
        dfHorizontalBackMark = (dfHorizontalBackMark - dSecHoriFlangeThickness * (1 / Math.Sin(dAngleLeft))) * 0.5;
      }

      // The column count on the main leg comes from "NoBoltsMainHoriz", despite the variable name.
      int nVertNoBoltsGr1 = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1); // Number of bolts
      double dfHorizontalSpacing = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing",
                                                                   Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
      double dfEndHorizDist = m_dfLegLengthOnMain - dfHorizontalBackMark -
                              (dfHorizontalSpacing * (nVertNoBoltsGr1 - 1));

      // Get vertical local minimum distance between the bolt holes. inter distance + step for plates + 1/4" steps for slotted holes
      if (m_DesignSystem == DesignSystem.ELMetric)
        dGripLengthMinVert = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 5.0);
      else
        dGripLengthMinVert = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 3.175);

      // If difference is minor then no need for new gauge
      if ((dGripLengthMinVert > dfEndHorizDist) && !Utils.Equals(dfEndHorizDist, dGripLengthMinVert))
        bSituationIsOk = false;

      // For the length on the main beam web......................................
      if (bMainBeamIsColumn)
      {
        double mainBeamDim;
        bool bMainBeamRotated = false;
        Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);

        // Web
        if (bMainBeamRotated)
          mainBeamDim = m_ProfilesData[0].H - 2.0 * m_ProfilesData[0].tf; // Web
        else
          mainBeamDim = m_ProfilesData[0].W;            // Flanges

        // If difference is minor then no need for new gauge
        if ((mainBeamDim < 2.0 * m_dfLegLengthOnMain + dSecHoriFlangeThickness) &&
            !Utils.Equals(mainBeamDim, 2.0 * m_dfLegLengthOnMain + dSecHoriFlangeThickness))
          bSituationIsOk = false;
      }

      return bSituationIsOk;
    }
    #endregion
  }

  /// <summary>
  /// Values of the "NoAngles" parameter compared throughout; e2Clip (0) is the only two-angle case.
  /// </summary>
  public enum eClipAngleType
  {
    e2Clip = 0,
    e1LeftClipAngle = 1,
    e1RightClipAngle = 2
  }

  /// <summary>
  /// Values of "WeldedAt"; most comparisons use the raw numbers 0 to 3. eBoth alone decides whether
  /// "AngleLength" is taken as stored.
  /// </summary>
  public enum eClipAngleConnectionType
  {
    eNoWeld = 0,
    eWeldOnMain = 1,
    eWeldOnSecondary = 2,
    eBoth = 3
  }

  /// <summary>
  /// PresizeJoint writes eClipAngleDistFromTheTopOfAngle (1) to "VertSetOut", which
  /// getBoltRowsStartDistOffsetToBeam reads as "at top of angle".
  /// </summary>
  public enum eClipAnglePresizeDistType
  {
    eClipAngleDistFromTheTopOfBeam = 0,
    eClipAngleDistFromTheTopOfAngle = 1,
    eClipAngleAngularDist = 2
  }

  /// <summary>
  /// Gauge preset indices; the presize loop stops after eAngle13A, so eAngle22 is used only when it
  /// is the starting index.
  /// </summary>
  public enum eClipAngleGaugeIndex
  {
    eAngle12 = 0, eAngle13 = 1, eAngle13A = 2, eAngle22 = 3
  }

  /// <summary>
  /// Cope types above eStraight have their dimensions zeroed in both cope computations and in the
  /// coped-web check.
  /// </summary>
  public enum eCopeType // Used in computeCopeData4Presize method.
  {
    eNoCope = 0, eStraight = 1, eRadiused = 2, eTangentToTheSecondaryInside = 3, eTangentToTheSecondaryOutside = 4
  }

  public enum eLength // Used in computeCopeData4Presize method.
  {
    ePieceCut = 0, eClipExtended = 1, eClipToWeb = 2
  }

  /// <summary>
  /// Depth settings; value 2 is not defined, and eAtInsideTopCurve is 3.
  /// </summary>
  public enum eDepth // Used in computeCopeData4Presize method.
  {
    eTangentToTopFlanges = 0, eAtTopFlange = 1, eAtInsideTopCurve = 3
  }

  /// <summary>
  /// Only eFlush triggers the skew stretching of cope lengths.
  /// </summary>
  public enum eCopeAlignmentType
  {
    eIn = 0, eFlush = 1
  }
}
