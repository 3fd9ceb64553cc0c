/*
 * Designs and presizes a through-plate joint: one plate is welded to a main member (input object
 * 0) and bolted to two secondary beams (input objects 1 and 2, called sides 1 and 2). The host
 * calls CheckJoint to verify the current layout, or PresizeJoint to enlarge bolt diameter, plate
 * thickness and weld size until the strength checks pass. Both first call setDefaultValues, which
 * loads design settings, per-side forces and profile data into fields. For each pair of load
 * cases, one side's forces are copied into the shared m_dfV, m_dfP, m_dfV_proj and m_dfP_proj
 * fields, and then the bolt, plate, beam, coped-web, weld and axial checks run; they read those
 * fields and write chapters into a JointDesignReport. Bolt layouts come from joint parameters
 * through getBoltPattern, and cope sizes come either from the beam bodies (computeCopeData) or
 * from cope parameters (computeCopeData4Presize). The worst result becomes the joint status, and
 * the report is written as a text file plus an RTF or HTML file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Linq;

using AstSTEELAUTOMATIONLib;
using AstObjects = AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using AstorBase = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorBase;
using AstorJointsCalculation = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation;
using AstCrtDb = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb;
using eDisplayOptions = AstDocReport.eDisplayOptions;
using plane = DSCGEOMCOMLib.plane;
using planeClass = DSCGEOMCOMLib.planeClass;
using Line3d = DSCGEOMCOMLib.Line3d;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;

namespace NAJointDesign
{
  /// <summary>
  /// COM-visible module that the host drives through the two node-stress interfaces. Most methods
  /// use m_joint without a null test, so the host must set Joint before calling any design, report
  /// or page method.
  /// </summary>
  [ComVisible(true)]
  [Guid("E86596ED-992B-4AFE-91E8-5BA53379DEF6")]
  public class ThroughPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
  {
    /// <summary>
    /// Joint being designed: InputObjects[0] is the main member, and [1] and [2] are the secondary
    /// beams of sides 1 and 2. Parameters are read from it and written back to it, so presizing
    /// changes the joint itself.
    /// </summary>
    private StressModuleJoint m_joint;
    /// <summary>
    /// Created by GenerateReportDescription from the joint's units and exposed through
    /// GenericString. It stays null until the first report is started, so any formatting through
    /// GenericString must come after that call.
    /// </summary>
    private UnitFormattableString m_UnitFormattableString;
    /// <summary>
    /// Dialogs handed to the host by the GetUser page methods. The fields keep them until
    /// FreeUserPages or FreeUserTorsorsPage disposes them.
    /// </summary>
    private NAStandardDlg m_pSettingsPage;
    private TorsorsDlg m_pTorsorsPage1;
    private TorsorsDlg m_pTorsorsPage2;
    private SimpleTorsorsDlg m_SimpleTorsorsPage;

    ~ThroughPlateDesign()
    {
    }

    public AstObjects.StressModuleJoint Joint
    {
      get { return m_joint; }
      set{ m_joint = value;}
    }

    public string ModuleName
    {
      get{ return "NA Design"; }
    }

    /// <summary>
    /// The setter ignores its value, so this always reads the same text. The design standard
    /// actually used (LRFD or ASD) comes from the stored DefaultNAStandard value read in
    /// setDefaultValues.
    /// </summary>
    public string Standard
    {
      get{ return "Standard"; }
      set{}
    }

    public bool DesignEngineAvailable()
    {
      return true;
    }

    /// <summary>
    /// GetProcessingModes reports export and import as unavailable, and both entry points return an
    /// unknown status.
    /// </summary>
    public eJointStatus ExportJoint()
    {
      return eJointStatus.eJointStatus_UNKNOWN;
    }

    /// <summary>
    /// Does nothing when no joint is attached; otherwise the shared utility sets up this module's
    /// data on the joint.
    /// </summary>
    public void InitializeDesignModuleData()
    {
      if (m_joint == null)
        return;

      Utils.InitializeNAJointDesignData(m_joint, this);
    }

    /// <summary>
    /// Disposes the settings page and both side load pages, then nulls the fields, so a second call
    /// finds nothing to free. The simple load page has its own release method below.
    /// </summary>
    public void FreeUserPages()
    {
      if (m_pSettingsPage != null)
      {
        m_pSettingsPage.Dispose();
        m_pSettingsPage = null;
      }
      if (m_pTorsorsPage1 != null)
      {
        m_pTorsorsPage1.Dispose();
        m_pTorsorsPage1 = null;
      }
      if (m_pTorsorsPage2 != null)
      {
        m_pTorsorsPage2.Dispose();
        m_pTorsorsPage2 = null;
      }
    }

    public void FreeUserTorsorsPage()
    {
      if (m_SimpleTorsorsPage != null)
      {
        m_SimpleTorsorsPage.Dispose();
        m_SimpleTorsorsPage = null;
      }
    }

    public bool GetFeatureName(ref string FeatureName)
    {
      FeatureName = "JOINT_DESIGN_NA";
      return true;
    }

    public void InvalidFeature(int reserved)
    {}

    public string GetExportName()
    {
      return "";
    }

    public string GetImportName()
    {
      return "";
    }

    /// <summary>
    /// The quick report is always the .txt file. Otherwise the stored ReportFormat value, created
    /// from the JointDesignReportFormat default if it is absent, picks .rtf for 0 and .html for any
    /// other value. Besides returning the name, this updates m_DetailedReportFormat;
    /// setDefaultValues reads the same stored value again at the start of every check or presize.
    /// </summary>
    public string GetLastReportFilename(bool bQuickReportFilename)
    {
      if (bQuickReportFilename == true)
        return m_joint.GetModuleOutputFileName(this) + ".txt";

      object oReportFormat;
      oReportFormat = Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
      if ((int)oReportFormat == 0)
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

    //
    //Called to get the kind of check or presize jobs that are available for this module.
    //Returns TRUE (in the address of the variables) if they are available. FALSE otherwise.
    //
    public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
                                   out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
    {
      // Check and presize are always offered; import and export never are.
      bCheckAvailable = true;
      bPresizeAvailable = true;
      bImportAvailable = false;
      bExportAvailable = false;
      try
      {
        // Load cases can be used only when the stored AutomaticValues flag is 0. setDefaultValues
        // reads the same flag to choose between automatic forces and load-case forces for side 1.
        bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
      }
      catch (Exception)
      {
        // If reading the flag throws, the flag is stored as 1 and the load-case option is reported
        // as available for this call.
        bUseLoadCasesAvailable = true;
        Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
      }
    }

    /// <summary>
    /// Creates one TorsorsDlg per side, bound to side 1 and then side 2, and adds them to the
    /// host's array in that order. Each page is passed to the host by its window handle, and the
    /// dialogs stay in fields until FreeUserPages disposes them.
    /// </summary>
    public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
    {
      m_pTorsorsPage1 = new TorsorsDlg(false);
      m_pTorsorsPage1.setJoint(this, 1);
      RulePage newPage1 = m_joint.CreateRulePage();
      newPage1.title = 88160;
      newPage1.hWnd = (int)m_pTorsorsPage1.Handle;
      pagesRet.Add(newPage1);

      m_pTorsorsPage2 = new TorsorsDlg(false);
      m_pTorsorsPage2.setJoint(this, 2);
      RulePage newPage2 = m_joint.CreateRulePage();
      newPage2.title = 88161;
      newPage2.hWnd = (int)m_pTorsorsPage2.Handle;
      pagesRet.Add(newPage2);
    }

    //
    //Called to get the custom setting pages for this module.
    //
    public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
    {
      pPropSheetData.SheetPrompt = 88140;

      //Add there the presentation of the settings for your module.
      m_pSettingsPage = new NAStandardDlg(false);
      // The settings dialog gets this module, and its window handle becomes the page shown in the
      // settings sheet; FreeUserPages disposes it later.
      m_pSettingsPage.setJoint(this);
      RulePage newPage = m_joint.CreateRulePage();
      newPage.title = 88140;
      newPage.hWnd = (int)m_pSettingsPage.Handle;
      pagesSettingsRet.Add(newPage);
    }

    /// <summary>
    /// Fills only the window handle of the RulePage supplied by the host. The dialog is kept in a
    /// field until FreeUserTorsorsPage disposes it.
    /// </summary>
    public void GetUserTorsorsPage(RulePage pageRet)
    {
      m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
      m_SimpleTorsorsPage.setJoint(this);
      pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
    }

    public eJointStatus ImportJoint()
    {
      return eJointStatus.eJointStatus_UNKNOWN;
    }

    /// <summary>
    /// Starts a fresh report for one check or presize pass, with title, standard subtitle and
    /// description. It also recreates m_UnitFormattableString and empties m_WeldsThickness, so the
    /// weld sizes listed in the conclusion belong to this pass only. m_NAStandard must already be
    /// set by setDefaultValues.
    /// </summary>
    private JointDesignReport GenerateReportDescription()
    {
      JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
      Report.Name = Prompts.Instance["ThroughPlate_ReportTitle"];
      m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
      m_WeldsThickness.Clear();
      if (m_NAStandard == NAStandard.LRFD)
        Report.SubTitle = Prompts.Instance["Standard_LRFD"]; 
      else
        Report.SubTitle = Prompts.Instance["Standard_ASD"];
      Report.AddDescription(Prompts.Instance["ThroughPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
      return Report;
    }

    //
    //Check the parameters of this object. Indicate if their values are appropriate.
    //
    public eJointStatus CheckJoint()
    {
      eJointStatus ReturnValue = eJointStatus.eJointStatus_UNKNOWN;

      // The status stays UNKNOWN unless the joint has exactly three input objects, because the
      // main member and both secondary beams are addressed by fixed indexes 0, 1 and 2 everywhere
      // below.
      if ((int)Joint.InputObjects.Count != 3)
        return ReturnValue;

      double[] dfOtherSideV;
      double[] dfOtherSideP;
      bool bShowLoadCaseName;
      // Loads settings, per-side force arrays, profile data, plate material, plate thickness and
      // bolt diameter into fields. Every later step reads those fields instead of the joint.
      setDefaultValues(true, out bShowLoadCaseName);
      // Zero-filled arrays, each sized to its side's case count, passed to addLoadingCases
      // together with that side's own P and V arrays.
      dfOtherSideV = new double[m_sCaseName1.Length];
      dfOtherSideP = new double[m_sCaseName2.Length];

      JointDesignReport Report = GenerateReportDescription();
      // One label per input object in input order; the last two share a base string and differ by
      // the suffixes 1 and 2.
      UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtDb.Instance.readUPS_PRP(130001),
                                                                                                  AstCrtDb.Instance.readUPS_PRP(96842) + " 1",
                                                                                                  AstCrtDb.Instance.readUPS_PRP(96842) + " 2"});
      UtilsBase.addForcesAtEdges();
      UtilsBase.addLoadingCases(Report, GenericString, dfOtherSideV, m_dfP1, m_dfV1, m_sCaseName1);
      // Each side's forces are validated right after they are listed. If a side is rejected, the
      // method returns UNKNOWN before any strength check runs.
      if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName1))
        return eJointStatus.eJointStatus_UNKNOWN;

      UtilsBase.addLoadingCases(Report, GenericString, dfOtherSideP, m_dfP2, m_dfV2, m_sCaseName2);
      if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName2))
        return eJointStatus.eJointStatus_UNKNOWN;

      UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
      UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAThroughPlate_NSAModule");

      try
      {
        // Cope sizes are measured from the modelled beam bodies. If that work throws for either
        // side, both sides are recomputed from the cope parameters, so the two sides end up sized
        // by the same method.
        computeCopeData(ref m_dfTopCopeLength1, ref m_dfBottomCopeLength1, ref m_dfTopCopeDepth1, ref m_dfBottomCopeDepth1, 1);
        computeCopeData(ref m_dfTopCopeLength2, ref m_dfBottomCopeLength2, ref m_dfTopCopeDepth2, ref m_dfBottomCopeDepth2, 2);
      }
      catch (Exception)
      {
        computeCopeData4Presize(1);
        computeCopeData4Presize(2);
      }
      RectangularBoltPattern BoltPattern1, BoltPattern2;
      // The patterns are built once from the joint parameters and reused for every load case,
      // because checking does not change the layout.
      getBoltPattern(out BoltPattern1, false, 1);
      getBoltPattern(out BoltPattern2, false, 2);

      // Load cases are paired by index: side 1 case n goes with side 2 case n, and cases beyond
      // the shorter list are not checked. With automatic values each side has exactly one case, so
      // the loop runs once.
      for (int nIndex = 0; nIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nIndex++)
      {
        Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[nIndex] + " + " + m_sCaseName2[nIndex]));

        //Check the beam on the right side
        Report.AddChapter(Prompts.Instance["RIGHT_BeamCheck_Title"]);
        // The check methods read the current forces from these shared fields, not from parameters.
        // They must therefore be set for a side before that side's checks run.
        m_dfV = m_dfV1[nIndex];
        m_dfP = m_dfP1[nIndex];
        m_dfV_proj = m_dfV1_proj[nIndex];
        m_dfP_proj = m_dfP1_proj[nIndex];

        Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
        checkSecondaryBeamProfile(Report, 1, false);
        // The first case's bolt check sets the starting status. Later checks, and the later cases,
        // can only lower it to eJointStatus_CHECK.
        eJointStatus boltStatus = checkBolts(Report, BoltPattern1, 1);
        if (nIndex == 0 || boltStatus == eJointStatus.eJointStatus_CHECK)
          ReturnValue = boltStatus;
        if (checkPlate(Report, BoltPattern1, 1) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkBeam(Report, BoltPattern1, 1) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkCopedBeamWebStrength(Report, 1) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkWeld(Report, BoltPattern1, 1, nIndex) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        // The axial check runs only when the projected axial force is positive and not zero within
        // Utils.Equals; negative and near-zero values skip it.
        if (m_dfP_proj > 0 && Utils.Equals(m_dfP_proj, 0.0) == false)
          if (checkAxialLoad(Report, BoltPattern1) == eJointStatus.eJointStatus_CHECK)
            ReturnValue = eJointStatus.eJointStatus_CHECK;

        //Check the beam on the left side
        Report.AddChapter(Prompts.Instance["LEFT_BeamCheck_Title"]);
        // Side 2 takes its forces from the second set of arrays at the same index.
        m_dfV = m_dfV2[nIndex];
        m_dfP = m_dfP2[nIndex];
        m_dfV_proj = m_dfV2_proj[nIndex];
        m_dfP_proj = m_dfP2_proj[nIndex];

        Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
        checkSecondaryBeamProfile(Report, 2, false);
        if (checkBolts(Report, BoltPattern2, 2) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkPlate(Report, BoltPattern2, 2) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkBeam(Report, BoltPattern2, 2) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkCopedBeamWebStrength(Report, 2) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (checkWeld(Report, BoltPattern2, 2, nIndex) == eJointStatus.eJointStatus_CHECK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        if (m_dfP_proj > 0 && Utils.Equals(m_dfP_proj, 0.0) == false)
          if (checkAxialLoad(Report, BoltPattern2) == eJointStatus.eJointStatus_CHECK)
            ReturnValue = eJointStatus.eJointStatus_CHECK;
      }

      // After all cases, the capacity summary, the weld sizes collected by checkWeld and the
      // conclusion are appended. Then the text report (conclusion or short form, by setting) and
      // the detailed report (RTF or HTML, by setting) are written under the module output file
      // name.
      UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
      NAUtils.setConnectionCappacity(Report, GenericString);
      NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
      UtilsBase.addConclusion(Report, ReturnValue);
      Report.SetDisplayFormula(m_DisplayOptions);
      if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
        Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
      else
        Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

      if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
        Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
      else
        Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
      return ReturnValue;
    }

    public eJointStatus PresizeJoint()
    {
      eJointStatus ReturnValue;
      ReturnValue = eJointStatus.eJointStatus_UNKNOWN;
      // Same three-input precondition as CheckJoint.
      if ((int)Joint.InputObjects.Count != 3)
        return ReturnValue;

      double[] dfOtherSideV;
      double[] dfOtherSideP;

      bool bShowLoadCaseName;
      setDefaultValues(true, out bShowLoadCaseName);
      dfOtherSideV = new double[m_sCaseName1.Length];
      dfOtherSideP = new double[m_sCaseName2.Length];

      // Presizing needs at least one load case on each side. Otherwise checkInputForces is called
      // on a fresh report with an empty case list, and the method returns UNKNOWN.
      if ((m_sCaseName1.Length == 0) || (m_sCaseName2.Length == 0))
      {
        JointDesignReport Report = GenerateReportDescription();
        UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, new string[0]);
        return eJointStatus.eJointStatus_UNKNOWN;
      }

      RectangularBoltPattern BoltPattern1;
      RectangularBoltPattern BoltPattern2;
      // Seeds plate thickness, bolt diameter, row count, set-out and cope sizes from table presize
      // values for each secondary beam's depth, and writes them into the joint parameters. Side 2
      // runs last, so for parameters both sides write (PlateThickness, BoltsDiameter), side 2's
      // values are where the loop starts.
      SetPresizeValues(out BoltPattern1, 1);
      SetPresizeValues(out BoltPattern2, 2);

      // The whole report is rebuilt while presizePlate reports a thickness change, because
      // m_dfPlateThickness also feeds the bolt and weld checks already made for earlier sides and
      // cases. A pass in which no plate thickness changes ends the loop. Each pass writes the same
      // file names, so only the last pass's files remain.
      m_bRedoAllChecking = true;
      while (m_bRedoAllChecking == true)
      {
        JointDesignReport Report = GenerateReportDescription();
        UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtDb.Instance.readUPS_PRP(130001),
                                                                                                    AstCrtDb.Instance.readUPS_PRP(96842) + " 1",
                                                                                                    AstCrtDb.Instance.readUPS_PRP(96842) + " 2"});
        UtilsBase.addForcesAtEdges();
        UtilsBase.addLoadingCases(Report, GenericString, dfOtherSideV, m_dfP1, m_dfV1, m_sCaseName1);
        UtilsBase.addLoadingCases(Report, GenericString, dfOtherSideP, m_dfP2, m_dfV2, m_sCaseName2);
        UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
        UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAThroughPlate_NSAModule");
        m_bRedoAllChecking = false;
        // Each pass starts at OK, and any presize or check that returns CHECK lowers it; in
        // CheckJoint the starting value comes from the first bolt check instead.
        ReturnValue = eJointStatus.eJointStatus_OK;

        for (int nIndex = 0; nIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nIndex++)
        {
          Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[nIndex] + " + " + m_sCaseName2[nIndex]));

          // Side 1 and then side 2 for each load case. The pattern is rebuilt from current
          // parameters each time, so it uses the diameter left by the previous presizeBolts call.
          for (int nSide = 1; nSide < 3; nSide++)
          {
            RectangularBoltPattern BoltPattern;
            if (nSide == 1)
            {
              Report.AddChapter(Prompts.Instance["RIGHT_BeamCheck_Title"]);
              getBoltPattern(out BoltPattern, false, nSide);
              m_dfV = m_dfV1[nIndex];
              m_dfP = m_dfP1[nIndex];
              m_dfV_proj = m_dfV1_proj[nIndex];
              m_dfP_proj = m_dfP1_proj[nIndex];
            }
            else
            {
              Report.AddChapter(Prompts.Instance["LEFT_BeamCheck_Title"]);
              getBoltPattern(out BoltPattern, false, nSide);
              m_dfV = m_dfV2[nIndex];
              m_dfP = m_dfP2[nIndex];
              m_dfV_proj = m_dfV2_proj[nIndex];
              m_dfP_proj = m_dfP2_proj[nIndex];
            }

            Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
            checkSecondaryBeamProfile(Report, nSide, false);
            // presizeBolts may replace BoltPattern, which is passed by ref, with one using a
            // larger diameter; the remaining checks for this side use the replacement.
            if (presizeBolts(Report, ref BoltPattern, nSide) == eJointStatus.eJointStatus_CHECK)
              ReturnValue = eJointStatus.eJointStatus_CHECK;
            // Recomputes both plate heights at the main face from the current row parameters
            // before presizeWeld uses them as the weld length.
            computePlateHeightAtMainFace4Presize();
            if (presizePlate(Report, BoltPattern, nSide) == eJointStatus.eJointStatus_CHECK)
              ReturnValue = eJointStatus.eJointStatus_CHECK;
            if (checkBeam(Report, BoltPattern, nSide) == eJointStatus.eJointStatus_CHECK)
              ReturnValue = eJointStatus.eJointStatus_CHECK;
            if (checkCopedBeamWebStrength(Report, nSide) == eJointStatus.eJointStatus_CHECK)
              ReturnValue = eJointStatus.eJointStatus_CHECK;
            if (presizeWeld(Report, nSide, nIndex) == eJointStatus.eJointStatus_CHECK)
              ReturnValue = eJointStatus.eJointStatus_CHECK;
            if (m_dfP_proj > 0 && Utils.Equals(m_dfP_proj, 0.0) == false)
              if (checkAxialLoad(Report, BoltPattern) == eJointStatus.eJointStatus_CHECK)
                ReturnValue = eJointStatus.eJointStatus_CHECK;
          }
        }
        UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
        NAUtils.setConnectionCappacity(Report, GenericString);
        NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
        UtilsBase.addConclusion(Report, ReturnValue);
        Report.SetDisplayFormula(m_DisplayOptions);
        if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
          Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
        else
          Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

        if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
          Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
        else
          Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
      }
      return ReturnValue;
    }
    #region AutoConnection methods

    /// <summary>
    /// Shows the parameters dialog modally and passes bReadOnly through to it.
    /// </summary>
    public void ShowAutoConnectionSituationPages(bool bReadOnly)
    {
      ThroughPlateParametersDlg Dlg = new ThroughPlateParametersDlg();
      Dlg.setJoint(this, bReadOnly);
      Dlg.ShowDialog();
    }
    #endregion
    #region Properties
    public int RecalculateSimpleMaxTorsor
    {
      get { return m_nRecalculateSimpleMaxTorsor; }
      set { m_nRecalculateSimpleMaxTorsor = value; }
    }

    private int m_nRecalculateSimpleMaxTorsor = 0;

    private UnitFormattableString GenericString
    {
      get { return m_UnitFormattableString; }
    }
    #endregion
    #region Checking methods
    /// <summary>
    /// Checks one side's bolts, with the plate as member 0 and that secondary beam's web as member
    /// 1, against the current shared forces. The force angle comes from the main member and this
    /// side's beam; the alignment flag is true for any BoltsAlignment value other than 0.
    /// </summary>
    private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide)
    {
      double[] adfConnMembMaterial = new double[2];
      double[] adfConnMembThickness = new double[2];
      adfConnMembThickness[0] = m_dfPlateThickness;
      adfConnMembThickness[1] = m_ProfilesData[nSide].tw;

      adfConnMembMaterial[0] = m_PlateMaterial.Fu;
      double dfAlpha = 0;
      if (nSide == 1)
      {
        adfConnMembMaterial[1] = m_ProfilesData[1].Material.Fu;
        if ((int)Utils.getJointParameter(m_joint, "BoltsAlignment1", 0/*scev vertical*/) == 0)
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1],
                                                  false, m_dfP, m_dfV, out dfAlpha);
        else
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1],
                                                  true, m_dfP, m_dfV, out dfAlpha);
      }
      else
      {
        adfConnMembMaterial[1] = m_ProfilesData[2].Material.Fu;
        // When SameForOtherSide1 is 1 (its default), side 2 uses side 1's alignment, as
        // getBoltPattern does for the rest of its layout.
        int eBoltAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment2", 0/*scev vertical*/);
        if ((int)Utils.getJointParameter(m_joint, "SameForOtherSide1", 1) == 1)
          eBoltAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment1", 0/*scev vertical*/);

        if (eBoltAlignment == 0)
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2],
                                                  false, m_dfP, m_dfV, out dfAlpha);
        else
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2],
                                                  true, m_dfP, m_dfV, out dfAlpha);
      }
      // A ChangeSide value above 1 counts two identical connection objects; 0 and 1 count one. The
      // same rule is applied in every check and presize step.
      int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;
      eJointStatus ReturnValue;
      Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

      BoltStrengthCheck objBoltStrengthCheck = new BoltStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), Report,
                                                                     m_NAStandard, m_DesignSystem, BoltPattern, adfConnMembMaterial,
                                                                     adfConnMembThickness, false, dfAlpha); 
      objBoltStrengthCheck.BoltVerticalTopOffset[0] = 0;
      // Only member 1 gets a vertical offset, taken from the set-out and the top cope. Its
      // horizontal offset is the negated cut-back of its side (default 10).
      objBoltStrengthCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern, nSide);
      objBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0;
      objBoltStrengthCheck.UseElasticMethod = m_nBoltCheckMethod;
      if (nSide == 1)
        objBoltStrengthCheck.BoltHorizontalLeftOffset[1] = -(double)Utils.getJointParameter(m_joint, "CutBack1", 10.0);
      else
        objBoltStrengthCheck.BoltHorizontalLeftOffset[1] = -(double)Utils.getJointParameter(m_joint, "CutBack2", 10.0);

      objBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
      objBoltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
      objBoltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
      objBoltStrengthCheck.NumberOfIdenticalConnObjs = nChange;

      // A zero or negative axial force is treated as pure shear.
      if ((m_dfP < 0) || (Utils.Equals(m_dfP, 0.0)))
        objBoltStrengthCheck.OnlyShearForceExists = true;
      // The check receives the resultant of V and P first, then the projected forces and the raw
      // shear; for V = 30 and P = 40 the resultant is 50.
      if (objBoltStrengthCheck.Check(Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP), m_dfP_proj, m_dfV_proj, m_dfV) != CheckState.OK)
        ReturnValue = eJointStatus.eJointStatus_CHECK;
      else
        ReturnValue = eJointStatus.eJointStatus_OK;

      return ReturnValue;
    }
    /// <summary>
    /// Checks the plate against the projected shear. The sum over every entry of the row-distance
    /// array is passed with the plate and web thicknesses. For three Gr1 rows 50 apart, no Gr2 rows
    /// and a vertical end distance of 35, the entries set by getBoltPattern add 50 + 50 + 35 = 135
    /// to whatever index 0 holds.
    /// </summary>
    private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide)
    {
      double dfProfileThickness = m_ProfilesData[nSide].tw;
      double SumIntermedDistRows = 0.0;
      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
        SumIntermedDistRows += BoltPattern.IntermedDistRows[i];

      int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;

      Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
      PlateStrengthCheck objPlateStrengthCheck = new PlateStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern,
                                                                        m_DesignSystem, m_dfPlateThickness, dfProfileThickness,
                                                                        SumIntermedDistRows, m_PlateMaterial);
      objPlateStrengthCheck.NumberOfIdenticalConnObjs = nChange;
      if (objPlateStrengthCheck.Check(m_dfV_proj) != CheckState.OK)
        return eJointStatus.eJointStatus_CHECK;

      return eJointStatus.eJointStatus_OK;
    }
    /// <summary>
    /// Checks this side's secondary beam at the bolts against the projected shear. It uses the web
    /// height left after copes (m_dfSecBeam1MinHeight or m_dfSecBeam2MinHeight) and the same
    /// vertical and cut-back offsets as the bolt check.
    /// </summary>
    private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide)
    {
      double dfJointBeamThickness = m_dfPlateThickness;
      double dfSecBeamThickness = m_ProfilesData[nSide].tw;

      Report.AddChapter(Prompts.Instance["JCheck_BeamChecking"]);
      BeamStrengthCheck objMainBeamStrengthCheck;
      if (nSide == 1)
      {
        objMainBeamStrengthCheck = new BeamStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                                         BoltPattern, m_DesignSystem, dfSecBeamThickness, dfJointBeamThickness,
                                                         m_dfSecBeam1MinHeight, m_ProfilesData[1].Material, true);
        objMainBeamStrengthCheck.BoltHorizontalLeftOffset = -(double)Utils.getJointParameter(m_joint, "CutBack1", 10.0);
      }
      else
      {
        objMainBeamStrengthCheck = new BeamStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                                         BoltPattern, m_DesignSystem, dfSecBeamThickness, dfJointBeamThickness,
                                                         m_dfSecBeam2MinHeight, m_ProfilesData[2].Material, true);
        objMainBeamStrengthCheck.BoltHorizontalLeftOffset = -(double)Utils.getJointParameter(m_joint, "CutBack2", 10.0);
      }
      objMainBeamStrengthCheck.BoltVerticalTopOffset = getBoltRowsStartDistOffsetToSecBeam(BoltPattern, nSide);
      if (objMainBeamStrengthCheck.Check(m_dfV_proj) != CheckState.OK)
        return eJointStatus.eJointStatus_CHECK;

      return eJointStatus.eJointStatus_OK;
    }

    /// <summary>
    /// Checks the coped web of one secondary beam. A top or bottom cope mode above 1 first clears
    /// that cope's stored size.
    /// </summary>
    private eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nSide)
    {
      string sMaterial;
      double CutBack;
      int nTS_Top;
      int nTS_Bottom;
      if (nSide == 1)
      {
        sMaterial = m_ProfilesData[1].Material.MaterialName;
        CutBack = (double)Utils.getJointParameter(m_joint, "CutBack1", 10.0);
        nTS_Top = (int)Utils.getJointParameter(m_joint, "TopCopeTS1", 0);
        nTS_Bottom = (int)Utils.getJointParameter(m_joint, "TopCopeBS1", 0);
      }
      else
      {
        sMaterial = m_ProfilesData[2].Material.MaterialName;
        CutBack = (double)Utils.getJointParameter(m_joint, "CutBack2", 10.0);
        nTS_Top = (int)Utils.getJointParameter(m_joint, "TopCopeTS2", (int)0);
        nTS_Bottom = (int)Utils.getJointParameter(m_joint, "TopCopeBS2", (int)0);
      }
      double d1 = m_ProfilesData[nSide].H;
      double tw = m_ProfilesData[nSide].tw;

      if (nTS_Bottom > 1)
      {
        if (nSide == 1)
        {
          m_dfBottomCopeDepth1 = 0;
          m_dfBottomCopeLength1 = 0;
        }
        else
        {
          m_dfBottomCopeDepth2 = 0;
          m_dfBottomCopeLength2 = 0;
        }
      }
      if (nTS_Top > 1)
      {
        if (nSide == 1)
        {
          m_dfTopCopeDepth1 = 0;
          m_dfTopCopeLength1 = 0;
        }
        else
        {
          m_dfTopCopeDepth2 = 0;
          m_dfTopCopeLength2 = 0;
        }
      }

      // When neither a top cope nor a bottom cope remains (mode above 1, or depth or length zero
      // or negative), the method returns OK without adding a chapter.
      if (nSide == 1)
      {
        if (nTS_Top > 1 || (m_dfTopCopeDepth1 < 0) ||
            Utils.Equals(m_dfTopCopeDepth1, 0.0) || (m_dfTopCopeLength1 < 0) ||
            Utils.Equals(m_dfTopCopeLength1, 0.0))
        {
          if (nTS_Bottom > 1 || (m_dfBottomCopeDepth1 < 0) ||
              Utils.Equals(m_dfBottomCopeDepth1, 0.0) || (m_dfBottomCopeLength1 < 0) ||
              Utils.Equals(m_dfBottomCopeLength1, 0.0))
            return eJointStatus.eJointStatus_OK;
        }
      }
      if (nSide == 2)
      {
        if (nTS_Top > 1 || (m_dfTopCopeDepth2 < 0) ||
            Utils.Equals(m_dfTopCopeDepth2, 0.0) || (m_dfTopCopeLength2 < 0) ||
            Utils.Equals(m_dfTopCopeLength2, 0.0))
        {
          if (nTS_Bottom > 1 || (m_dfBottomCopeDepth2 < 0) ||
              Utils.Equals(m_dfBottomCopeDepth2, 0.0) || (m_dfBottomCopeLength2 < 0) ||
              Utils.Equals(m_dfBottomCopeLength2, 0.0))
            return eJointStatus.eJointStatus_OK;
        }
      }
      // The cope end point is where a line through this beam's cut-end origin, along its Z axis,
      // last meets the main member's unnotched body after the hits are sorted along that axis.
      // With no hits, the cut-end origin is used. setDefaultValues finds the same point for this
      // beam's profile data.
      ICS3d cs;
      eBeamEnd e1;
      ((IBeam)m_joint.InputObjects[nSide]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out cs, out e1, true);
      ILine3d line = (ILine3d)new Line3dClass();
      line.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
      IPoint3dArray BodyPoints = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
      Utils.SortPoints(ref BodyPoints, cs.ZAxis);
      IPoint3d cope_end = (IPoint3d)new Point3dClass();
      cope_end.setFrom(cs.Origin);
      if ((int)BodyPoints.Count != 0)
        cope_end.setFrom(BodyPoints[(int)BodyPoints.Count - 1]);

      CopedBeamWebStrengthCheck objCopedBeamWebStrengthCheck;
      Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);
      if (nSide == 1)
      {
        objCopedBeamWebStrengthCheck = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, sMaterial, CutBack,
                                                                     m_dfTopCopeLength1, m_dfBottomCopeLength1, m_dfTopCopeDepth1, m_dfBottomCopeDepth1, d1, tw);
        // Snet comes from the beam body, this side's cope depths and that end point.
        objCopedBeamWebStrengthCheck.Snet = ElasticModulus.GetElasticModulus((IBeam)m_joint.InputObjects[1], m_dfTopCopeDepth1, m_dfBottomCopeDepth1, cope_end);
      }
      else
      {
        objCopedBeamWebStrengthCheck = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, sMaterial, CutBack,
                                                                     m_dfTopCopeLength2, m_dfBottomCopeLength2, m_dfTopCopeDepth2, m_dfBottomCopeDepth2, d1, tw);
        objCopedBeamWebStrengthCheck.Snet = ElasticModulus.GetElasticModulus((IBeam)m_joint.InputObjects[2], m_dfTopCopeDepth2, m_dfBottomCopeDepth2, cope_end);
      }
      if (objCopedBeamWebStrengthCheck.Check(m_dfV_proj) != CheckState.OK)
        return eJointStatus.eJointStatus_CHECK;

      return eJointStatus.eJointStatus_OK;
    }

    /// <summary>
    /// Checks the weld at the main member against the resultant force. Weld length is this side's
    /// plate height at the main face, weld size is the ThicknessAtMain parameter, and the member
    /// arrays pair the plate with the main member's profile.
    /// </summary>
    private eJointStatus checkWeld(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorIndex)
    {
      double arm = (double)Utils.getJointParameter(m_joint, "ThicknessAtMain", (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
      double dfRequired_Weld_Length;
      if (nSide == 1)
        dfRequired_Weld_Length = m_dfPlateHeightAtMainFace1;
      else
        dfRequired_Weld_Length = m_dfPlateHeightAtMainFace2;

      int nNrAxes = 1;
      int nCombiWelding = -1;
      double[] adfConnMembThickness = new double[2];
      double[] adfConnMembMaterial = new double[2];
      adfConnMembThickness[0] = m_dfPlateThickness;
      adfConnMembThickness[1] = m_ProfilesData[0].tw;
      adfConnMembMaterial[0] = m_PlateMaterial.Fu;
      adfConnMembMaterial[1] = m_ProfilesData[0].Material.Fu;
      // Looks for the first created weld whose role is Weld#11 or Weld#21. If one is found and its
      // IsCombiWelding result is not -1, two weld lines are used instead of one.
      for (int i = 0; i < (int)m_joint.CreatedObjects.Count; i++)
      {
        if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#11" ||
            m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#21")
        {
          nCombiWelding = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
          break;
        }
      }
      if (nCombiWelding != -1)
        nNrAxes = 2;

      Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
      WeldStrengthCheck objWeldStrengthCheck = new WeldStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard,
                                                                     m_DesignSystem, dfRequired_Weld_Length, arm, m_dfFEXX, nNrAxes,                                                                     
                                                                     adfConnMembThickness, adfConnMembMaterial, true);
      int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;
      objWeldStrengthCheck.NumberOfIdenticalConnObjs = nChange;

      objWeldStrengthCheck.doCheckMaxWeldSize = false;
      eJointStatus ReturnValue;
      if (objWeldStrengthCheck.Check(Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP)) != CheckState.OK)
        ReturnValue = eJointStatus.eJointStatus_CHECK;
      else
        ReturnValue = eJointStatus.eJointStatus_OK;

      // The weld size is recorded only for the first load case, so the conclusion gets one entry
      // per side instead of one per case.
      if (nTorsorIndex == 0)
        m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldChecking"], Thickness = arm });

      return ReturnValue;
    }
    /// <summary>
    /// Checks plate and bolts against the projected axial force, with prying off and the plate as
    /// the loaded object. Callers invoke it only when that force is positive.
    /// </summary>
    private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern)
    {
      double dfProfileThickness = m_ProfilesData[1].tw;
      string BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
      string BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

      AxialLoadCheck objAxialLoadCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern,
                                                            BoltPattern, m_dfPlateThickness, m_PlateMaterial,
                                                            BoltStandard, BoltMaterial, dfProfileThickness);
      objAxialLoadCheck.PryingCheck = false;
      objAxialLoadCheck.ObjectStrengthOnAxialLoad = true;
      objAxialLoadCheck.ObjectIsPlate = true;
      int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;
      objAxialLoadCheck.NumberOfIdenticalConnObjs = nChange;

      if (objAxialLoadCheck.Check(m_dfP_proj) != CheckState.OK)
        return eJointStatus.eJointStatus_CHECK;
      return eJointStatus.eJointStatus_OK;
    }
    #endregion

    #region Presize methods
    /// <summary>
    /// Finds the smallest available bolt diameter that passes the bolt check, starting from
    /// m_dfBoltDiameter. After each failure it asks for the next diameter for the chosen standard,
    /// set and material, stores it in BoltsDiameter and m_dfBoltDiameter, and rebuilds the pattern.
    /// The loop stops on a pass or when no further diameter is offered. Trial checks go into a
    /// scratch report, so only the last bolt chapter reaches Report.
    /// </summary>
    private eJointStatus presizeBolts(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nSide)
    {
      eJointStatus ReturnValue = eJointStatus.eJointStatus_CHECK;
      double[] adfConnMembMaterial = new double[2];
      double[] adfConnMembThickness = new double[2];
      // Row count read before sizing; it is written back only when no diameter passes.
      int nLinii;
      double dfAlpha = 0;
      double dfSavedBoltDiameter = m_dfBoltDiameter;
      string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
      string sBoltSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
      string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
      adfConnMembThickness[0] = m_dfPlateThickness;
      adfConnMembThickness[1] = m_ProfilesData[nSide].tw;
      adfConnMembMaterial[0] = m_PlateMaterial.Fu;
      if (nSide == 1)
      {
        nLinii = (int)Utils.getJointParameter(m_joint, "Gr1Lines1", 2);
        adfConnMembMaterial[1] = m_ProfilesData[1].Material.Fu;
        if ((int)Utils.getJointParameter(m_joint, "BoltsAlignment1", 0/*scev vertical*/) == 0)
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1],
                                                  false, m_dfP, m_dfV, out dfAlpha);
        else
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1],
                                                  true, m_dfP, m_dfV, out dfAlpha);
      }
      else
      {
        nLinii = (int)Utils.getJointParameter(m_joint, "Gr1Lines2", 2);
        adfConnMembMaterial[1] = m_ProfilesData[2].Material.Fu;
        int eBoltAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment2", 0/*scev vertical*/);
        if ((int)Utils.getJointParameter(m_joint, "SameForOtherSide1", 1) == 1)
          eBoltAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment1", 0/*scev vertical*/);
        if (eBoltAlignment == 0)
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2],
                                                  false, m_dfP, m_dfV, out dfAlpha);
        else
          Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2],
                                                  true, m_dfP, m_dfV, out dfAlpha);
      }
      int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;
      bool bDoRepeat = true;

      JointDesignReport objReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      objReport.Name = Prompts.Instance["CurrentReport"];
      objReport.AddLoadCase("");
      // ReturnValue starts as CHECK, so at least one trial runs.
      while ((ReturnValue != eJointStatus.eJointStatus_OK) && (bDoRepeat == true))
      {
        getBoltPattern(out BoltPattern, false, nSide);
        objReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
        objReport.ConnectionCapacity.resetValues();
        BoltStrengthCheck objBoltStrengthCheck = new BoltStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), objReport,
                                                                       m_NAStandard, m_DesignSystem, BoltPattern, adfConnMembMaterial,
                                                                       adfConnMembThickness, false, dfAlpha);
        objBoltStrengthCheck.UsedForChecking = false;
        objBoltStrengthCheck.BoltVerticalTopOffset[0] = 0;
        objBoltStrengthCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern, nSide);
        objBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0;
        if (nSide == 1)
          objBoltStrengthCheck.BoltHorizontalLeftOffset[1] = -(double)Utils.getJointParameter(m_joint, "CutBack1", (double)10.0);
        else
          objBoltStrengthCheck.BoltHorizontalLeftOffset[1] = -(double)Utils.getJointParameter(m_joint, "CutBack2", (double)10.0);

        objBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
        objBoltStrengthCheck.BoltStandard = sBoltStandard;
        objBoltStrengthCheck.BoltMaterial = sBoltMaterial;
        objBoltStrengthCheck.NumberOfIdenticalConnObjs = nChange;
        objBoltStrengthCheck.UseElasticMethod = m_nBoltCheckMethod;
        if ((m_dfP < 0) || (Utils.Equals(m_dfP, 0.0)))
          objBoltStrengthCheck.OnlyShearForceExists = true;
        if (objBoltStrengthCheck.Check(Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP), m_dfP_proj, m_dfV_proj, m_dfV) != CheckState.OK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        else
          ReturnValue = eJointStatus.eJointStatus_OK;

        if (ReturnValue != eJointStatus.eJointStatus_OK)
        {
          double dfNew = m_dfBoltDiameter;
          BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dfNew, out bDoRepeat);
          m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
          m_dfBoltDiameter = BoltPattern.BoltDiameter;
        }
      }

      // No diameter passed: the starting diameter and row count are restored in the joint and in
      // the field, the pattern is rebuilt, and one more check records the failing result in the
      // scratch report.
      if (ReturnValue != eJointStatus.eJointStatus_OK)
      {
        m_joint.SetJointParam(dfSavedBoltDiameter, "BoltsDiameter");
        m_dfBoltDiameter = dfSavedBoltDiameter;
        if (nSide == 1)
          m_joint.SetJointParam(nLinii, "Gr1Lines1");
        else
          m_joint.SetJointParam(nLinii, "Gr1Lines2");
        BoltPattern.BoltDiameter = m_dfBoltDiameter;
        getBoltPattern(out BoltPattern, false, nSide);
        objReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
        objReport.ConnectionCapacity.resetValues();
        BoltStrengthCheck objBoltStrengthCheck = new BoltStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), objReport,
                                                                       m_NAStandard, m_DesignSystem, BoltPattern, adfConnMembMaterial,
                                                                       adfConnMembThickness, false, dfAlpha);
        objBoltStrengthCheck.UsedForChecking = false;
        objBoltStrengthCheck.BoltVerticalTopOffset[0] = 0;
        objBoltStrengthCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern, nSide);
        objBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0;
        if (nSide == 1)
          objBoltStrengthCheck.BoltHorizontalLeftOffset[1] = -(double)Utils.getJointParameter(m_joint, "CutBack1", (double)10.0);
        else
          objBoltStrengthCheck.BoltHorizontalLeftOffset[1] = -(double)Utils.getJointParameter(m_joint, "CutBack2", (double)10.0);

        objBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
        objBoltStrengthCheck.BoltStandard = sBoltStandard;
        objBoltStrengthCheck.BoltMaterial = sBoltMaterial;
        objBoltStrengthCheck.NumberOfIdenticalConnObjs = nChange;
        objBoltStrengthCheck.UseElasticMethod = m_nBoltCheckMethod;
        if ((m_dfP < 0) || (Utils.Equals(m_dfP, 0.0)))
          objBoltStrengthCheck.OnlyShearForceExists = true;
        if (objBoltStrengthCheck.Check(Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP), m_dfP_proj, m_dfV_proj, m_dfV) != CheckState.OK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        else
          ReturnValue = eJointStatus.eJointStatus_OK;
      }
      else
      {
        // On success, the passing diameter is kept in both the field and the joint parameter.
        m_dfBoltDiameter = BoltPattern.BoltDiameter;
        m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
      }
      // Only the capacity values and the final scratch chapter are carried over: a chapter is
      // added to Report and then replaced by the scratch report's last chapter, so earlier trial
      // sizes do not appear.
      Report.ConnectionCapacity.setNecessaryValuesFrom(objReport.ConnectionCapacity);
      Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
      Report.Chapter[Report.Chapter.Length - 1] = objReport.Chapter[objReport.Chapter.Length - 1];
      return ReturnValue;
    }
    /// <summary>
    /// Increases plate thickness from the current m_dfPlateThickness until the plate check passes,
    /// trying at most ten sizes in steps of 1 for metric design or 1/16 in (1.5875) otherwise; a
    /// metric start of 10 tries 10 through 19. A passing size is written to PlateThickness and, if
    /// it differs from the start, sets m_bRedoAllChecking. If no size passes, the starting
    /// thickness is restored and checked once more for the report.
    /// </summary>
    private eJointStatus presizePlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide)
    {
      eJointStatus ReturnValue = eJointStatus.eJointStatus_UNKNOWN;
      double dfPlateThickness = m_dfPlateThickness;
      double dfProfileThickness = m_ProfilesData[nSide].tw;
      double SumIntermedDistRows = 0.0;
      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
        SumIntermedDistRows += BoltPattern.IntermedDistRows[i];

      JointDesignReport objReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      objReport.Name = Prompts.Instance["CurrentReport"];
      objReport.AddLoadCase("");

      //joint plate thickness presizing
      int i1 = 0;
      for (; (ReturnValue != eJointStatus.eJointStatus_OK) && (i1 < 10); i1++)
      {
        objReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
        objReport.ConnectionCapacity.resetValues();
        PlateStrengthCheck objPlateStrengthCheck = new PlateStrengthCheck(new UnitsManager(m_joint.Units), objReport, m_NAStandard,
                                                                          BoltPattern, m_DesignSystem, m_dfPlateThickness,
                                                                          dfProfileThickness, SumIntermedDistRows, m_PlateMaterial);
        if (objPlateStrengthCheck.Check(m_dfV_proj) != CheckState.OK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        else
          ReturnValue = eJointStatus.eJointStatus_OK;

        if (ReturnValue != eJointStatus.eJointStatus_OK)
        {
          if (m_DesignSystem == DesignSystem.ELMetric)
            m_dfPlateThickness += 1.0;
          else
            m_dfPlateThickness += 1.0 / 16.0 * 25.4;
        }
      }
      // Every size failed; m_dfPlateThickness has grown by ten steps by now, so it is reset before
      // the final check.
      if (ReturnValue != eJointStatus.eJointStatus_OK)
      {
        m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
        m_dfPlateThickness = dfPlateThickness;
        objReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
        objReport.ConnectionCapacity.resetValues();
        PlateStrengthCheck objPlateStrengthCheck = new PlateStrengthCheck(new UnitsManager(m_joint.Units), objReport, m_NAStandard,
                                                                          BoltPattern, m_DesignSystem, m_dfPlateThickness,
                                                                          dfProfileThickness, SumIntermedDistRows, m_PlateMaterial);
        if (objPlateStrengthCheck.Check(m_dfV_proj) != CheckState.OK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        else
          ReturnValue = eJointStatus.eJointStatus_OK;
      }
      else
      {
        m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
        if (Utils.Equals(m_dfPlateThickness, dfPlateThickness) == false)
          m_bRedoAllChecking = true;
      }
      Report.ConnectionCapacity.setNecessaryValuesFrom(objReport.ConnectionCapacity);
      Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
      Report.Chapter[Report.Chapter.Length - 1] = objReport.Chapter[objReport.Chapter.Length - 1];
      return ReturnValue;
    }

    /// <summary>
    /// Sizes the weld at the main face for the resultant force. The first size tried is the larger
    /// of ThicknessAtMain and a direct estimate. The estimate divides the resultant by 0.75 × 0.6 ×
    /// FEXX × cos 45° × length for LRFD. For ASD it divides by 0.6 × FEXX × cos 45° × length / 2.
    /// </summary>
    private eJointStatus presizeWeld(JointDesignReport Report, int nSide, int nTorsorIndex)
    {
      eJointStatus ReturnValue = eJointStatus.eJointStatus_UNKNOWN;
      double arm = (double)Utils.getJointParameter(m_joint, "ThicknessAtMain", (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
      double saved_thickness = arm;
      double dfRequired_Weld_Length;
      if (nSide == 1)
      {
        dfRequired_Weld_Length = m_dfPlateHeightAtMainFace1;
      }
      else
      {
        dfRequired_Weld_Length = m_dfPlateHeightAtMainFace2;
      }
      // A single weld line is used throughout presizing.
      int nNrAxes = 1;
      double[] adfConnMembThickness = new double[2];
      double[] adfConnMembMaterial = new double[2];
      adfConnMembThickness[0] = m_dfPlateThickness;
      adfConnMembThickness[1] = m_ProfilesData[nSide].tw;
      adfConnMembMaterial[0] = m_PlateMaterial.Fu;
      adfConnMembMaterial[1] = m_ProfilesData[0].Material.Fu;

      double dfForce = 0;
      // Example with a resultant of 1000, FEXX 0.5 and a length of 200: LRFD divides by 0.75 × 0.6
      // × 0.5 × 0.7071 × 200 ≈ 31.8, giving about 31.4; ASD divides by 42.4 / 2 ≈ 21.2, giving
      // about 47.1.
      if (m_NAStandard == NAStandard.LRFD)
      {
        double dfPhi = 0.75;
        dfForce = Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP) /
                  (dfPhi * nNrAxes * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) *
                   dfRequired_Weld_Length);
      }
      else
      {
        double dfOmega = 2.0;
        dfForce = Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP) /
                  (nNrAxes * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) *
                   dfRequired_Weld_Length / dfOmega);
      }
      if (arm < dfForce)
        arm = dfForce;

      int i1 = 0;
      JointDesignReport objReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      objReport.Name = Prompts.Instance["CurrentReport"];
      objReport.AddLoadCase("");
      // Up to ten sizes are tried, growing by 1 (metric) or by 1.5875 (1/16 × 25.4) after each
      // failure.
      for (; (ReturnValue != eJointStatus.eJointStatus_OK) && (i1 < 10); i1++)
      {
        objReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
        objReport.ConnectionCapacity.resetValues();
        WeldStrengthCheck objWeldStrengthCheck = new WeldStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), objReport,
                                                                       m_NAStandard, m_DesignSystem, dfRequired_Weld_Length, arm, m_dfFEXX, nNrAxes,
                                                                       adfConnMembThickness, adfConnMembMaterial, true);
        int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;
        objWeldStrengthCheck.NumberOfIdenticalConnObjs = nChange;

        objWeldStrengthCheck.doCheckMaxWeldSize = false;
        if (objWeldStrengthCheck.Check(Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP)) != CheckState.OK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        else
          ReturnValue = eJointStatus.eJointStatus_OK;

        if (ReturnValue != eJointStatus.eJointStatus_OK)
        {
          if (m_DesignSystem == DesignSystem.ELMetric)
            arm += 1.0;
          else
            arm += 1.0 / 16.0 * 25.4;
        }
      }
      // When no size passes, the stored size is restored, re-checked and listed below.
      if (ReturnValue != eJointStatus.eJointStatus_OK)
      {
        m_joint.SetJointParam(saved_thickness, "ThicknessAtMain");
        arm = saved_thickness;
        objReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
        objReport.ConnectionCapacity.resetValues();
        WeldStrengthCheck objWeldStrengthCheck = new WeldStrengthCheck(NAJoints.ThroughPlate, new UnitsManager(m_joint.Units), objReport,
                                                                       m_NAStandard, m_DesignSystem, dfRequired_Weld_Length, saved_thickness, m_dfFEXX,
                                                                       nNrAxes, adfConnMembThickness, adfConnMembMaterial, true);
        int nChange = (int)Utils.getJointParameter(m_joint, "ChangeSide", (int)0) > 1 ? 2 : 1;
        objWeldStrengthCheck.NumberOfIdenticalConnObjs = nChange;

        objWeldStrengthCheck.doCheckMaxWeldSize = false;
        if (objWeldStrengthCheck.Check(Math.Sqrt(m_dfV * m_dfV + m_dfP * m_dfP)) != CheckState.OK)
          ReturnValue = eJointStatus.eJointStatus_CHECK;
        else
          ReturnValue = eJointStatus.eJointStatus_OK;
      }
      else
      {
        // A passing size is stored in ThicknessAtMain, so checkWeld and later presize passes start
        // from it.
        m_joint.SetJointParam(arm, "ThicknessAtMain");
      }
      Report.ConnectionCapacity.setNecessaryValuesFrom(objReport.ConnectionCapacity);
      Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
      Report.Chapter[Report.Chapter.Length - 1] = objReport.Chapter[objReport.Chapter.Length - 1];
      // As in checkWeld, the final size is listed only for the first load case.
      if (nTorsorIndex == 0)
        m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldChecking"], Thickness = arm });
      return ReturnValue;
    }
    /// <summary>
    /// Adds the profile strength chapter for one input's profile data. BeamSide is the side number
    /// only when bShowBeamSide is true, otherwise 0.
    /// </summary>
    private void checkSecondaryBeamProfile(JointDesignReport Report, int nSide, bool bShowBeamSide)
    {
      ProfileStrengthCheck objSecBeamProfileStrength = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[nSide]);
      objSecBeamProfileStrength.BeamSide = bShowBeamSide ? nSide : 0;
      objSecBeamProfileStrength.Check();
    }
    /// <summary>
    /// Measures cope depths, cope lengths and the remaining web height of one secondary beam from
    /// its modelled bodies at the end that meets the main member. Results go out through the ref
    /// parameters and the side's min-height field. If a beam-shortening feature sits on that end,
    /// its normal and coordinate system define the cut; otherwise the beam's start system is used.
    /// Outputs keep their incoming values when the intersections they need find no points.
    /// </summary>
    private void computeCopeData(ref double dTopCopeLength, ref double dBottomCopeLength, ref double dTopCopeDepth, ref double dBottomCopeDepth, int nSide)
    {
      IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
      IBeam SecBeam = (IBeam)m_joint.InputObjects[nSide];
      ICS3d SecBeamBottomCS;
      eBeamEnd SecBeamBottomEnd;
      IVector3d x_min = SecBeam.PhysicalCSStart.XAxis;
      IVector3d x_max = SecBeam.PhysicalCSStart.XAxis;
      IVector3d x_sec_beam = SecBeam.PhysicalCSStart.XAxis;
      ICS3d cutaxis = SecBeam.PhysicalCSStart;

      SecBeam.getCutOuterCS(true, MainBeam, -1, out SecBeamBottomCS, out SecBeamBottomEnd, true);
      for (int i1 = 0; i1 < (int)SecBeam.getFeatures().Count; i1++)
      {
        if ((SecBeam.getFeatures()[i1].Type == eFeatureType.eBeamShortening) &&
            (((IBeamShortening)SecBeam.getFeatures()[i1]).BeamEnd == SecBeamBottomEnd))
        {
          x_sec_beam = ((IBeamShortening)SecBeam.getFeatures()[i1]).Normal;
          cutaxis = ((IBeamShortening)SecBeam.getFeatures()[i1]).cs;
        }
      }
      if (SecBeamBottomEnd != eBeamEnd.eBeamEndEnd)
      {
        x_max.Multiply(-1);
        x_min.Multiply(-1);
      }

      // The axis vectors are flipped at the beam's start, so at either end they point out of the
      // cut end, and the section point is moved 0.001 into the beam. This keeps the plane off the
      // exact cut face, where the intersections could be degenerate.
      IPoint3d cutpnt = cutaxis.Origin;
      x_min.Multiply(-0.001);
      cutpnt.Add(x_min);
      // pln1 is the cut plane through the shifted point, pln2 is normal to the beam's mid X axis,
      // and pln3 is normal to its mid Z axis. Depths are measured in pln2 and lengths in pln3.
      plane pln1 = new planeClass();
      pln1.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)cutpnt, (DSCGEOMCOMLib.Vector3d)x_sec_beam);

      plane pln2 = new planeClass();
      pln2.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)SecBeam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)SecBeam.PhysicalCSMid.XAxis);
      plane pln3 = new planeClass();
      pln3.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)SecBeam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)SecBeam.PhysicalCSMid.ZAxis);

      IPoint3d point = SecBeam.PhysicalCSMid.Origin;
      // For W, C and U shapes the section line runs through the web reference axis instead of the
      // mid origin; the point is then projected onto the cut plane along the X direction.
      if ((m_ProfilesData[1].SectionShape == "W") ||
          (m_ProfilesData[1].SectionShape == "C") ||
          (m_ProfilesData[1].SectionShape == "U"))
      {
        SecBeam.getRefAxisWCS(eProfRefAxis.eWeb, out point, out _);
      }
      point.Project((IPlane)pln1, x_max);
      Line3d line1 = new Line3dClass();
      Line3d line2 = new Line3dClass();

      // Both lines run along the beam's Z direction flattened into the cut plane: line1 at the web
      // point, line2 through the mid origin. line2 meets the unnotched body (full section) and
      // line1 the shortened body (section left at the cut); the full-section hits are then
      // projected onto the cut plane so both sets lie in it.
      IVector3d dVector = SecBeam.PhysicalCSMid.ZAxis;
      dVector.Project((IPlane)pln1);
      line1.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)point, (DSCGEOMCOMLib.Vector3d)dVector);
      line2.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)SecBeam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)dVector);

      IAstModeler m_Model2 = SecBeam.getAstModeler(eBodyContext.eUnNotched);
      IAstModeler m_Model = SecBeam.getAstModeler(eBodyContext.eShortening);

      IPoint3dArray points1 = m_Model2.intersectWithLine((ILine3d)line2);
      IPoint3dArray points2 = m_Model.intersectWithLine((ILine3d)line1);

      for (int i = 0; i < (int)points1.Count; i++)
        points1[i].Project((IPlane)pln1, x_max);

      // The minimum height is the span between the first and last hits on the shortened body. Depths
      // are the gap between the extreme cut and uncut hits, measured in the plane normal to the
      // beam axis. Depth and height are set only when both lines hit.
      if (((int)points2.Count > 0) && ((int)points1.Count > 0))
      {
        if (nSide == 1)
          m_dfSecBeam1MinHeight = points2[0].DistanceTo(points2[(int)points2.Count - 1]);
        else
          m_dfSecBeam2MinHeight = points2[0].DistanceTo(points2[(int)points2.Count - 1]);

        Utils.SortPoints(ref points2, dVector);
        Utils.SortPoints(ref points1, dVector);
        dVector = points1[0].Subtract(points2[0]);
        dVector.Project((IPlane)pln2);
        dTopCopeDepth = dVector.Length;
        dVector = points1[(int)points1.Count - 1].Subtract(points2[(int)points2.Count - 1]);
        dVector.Project((IPlane)pln2);
        dBottomCopeDepth = dVector.Length;
      }

      if ((int)points1.Count > 0)
      {
        // Cope lengths: from the first and last full-section points, a line along the X direction
        // is intersected with the shortened body. The first hit after sorting along that direction
        // gives the length, measured in pln3.
        line1.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)points1[0], (DSCGEOMCOMLib.Vector3d)x_max);
        IPoint3dArray copeplnend = m_Model.intersectWithLine((ILine3d)line1);
        if ((int)copeplnend.Count > 0)
        {
          Utils.SortPoints(ref copeplnend, x_max);
          dVector = copeplnend[0].Subtract(points1[0]);
          dVector.Project((IPlane)pln3);
          dTopCopeLength = dVector.Length;
        }
        line1.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)points1[(int)points1.Count - 1], (DSCGEOMCOMLib.Vector3d)x_max);
        IPoint3dArray copeend = m_Model.intersectWithLine((ILine3d)line1);
        if ((int)copeend.Count > 0)
        {
          Utils.SortPoints(ref copeend, x_max);
          dVector = copeend[0].Subtract(points1[(int)points1.Count - 1]);
          dVector.Project((IPlane)pln3);
          dBottomCopeLength = dVector.Length;
        }
      }
      // Refreshes both plate heights at the main face from the row parameters; it does not use the
      // geometry measured here.
      computePlateHeightAtMainFace4Presize();
    }

    /// <summary>
    /// Builds a side's bolt pattern from joint parameters, using the diameter in m_dfBoltDiameter,
    /// so presizeBolts must update that field first. Column settings follow side 1 when nSide is 1
    /// or SameForOtherSide1 is 1; row settings follow side 1 when nSide is 1 or SameOtherSide1 is
    /// 1. Slot and cut-back settings are always the side's own.
    /// </summary>
    private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows, int nSide)
    {
      double dfBoltDiameter = m_dfBoltDiameter;
      int nSame_Other_Side = (int)Utils.getJointParameter(m_joint, "SameOtherSide1", 1);
      int nSameForOtherSide = (int)Utils.getJointParameter(m_joint, "SameForOtherSide1", 1);

      int nGr2StartDist, nLayout, nBoltsAlignment, nBoltStagger, nSlottedParts, nSlotDirection;
      double dfGr2IntDist, dfSlotOffset, dfSlotLength;
      int nRows, nColumns;
      double dfGr1Start, dfGr1IntDist, dfGr2Start, dfIntDistColumns;
      double dfPlateLength, dfEdgeDistanceEnd, dfEdgeDistance;
      if ((nSide == 1) || (nSameForOtherSide == 1))
      {
        nLayout = (int)Utils.getJointParameter(m_joint, "Layout1", 0);
        dfPlateLength = (double)Utils.getJointParameter(m_joint, "PlateLength1", (double)0);
        nBoltsAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment1", 0/*scev vertical*/);
        nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltStagger1", 0);
        dfEdgeDistance = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
        nColumns = (int)Utils.getJointParameter(m_joint, "NumberOfBolts1", (int)2);
        dfIntDistColumns = (double)Utils.getJointParameter(m_joint, "IntermediateDistance1", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx"));
        dfEdgeDistanceEnd = (double)Utils.getJointParameter(m_joint, "EdgeDistanceEnd1", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
      }
      else
      {
        nLayout = (int)Utils.getJointParameter(m_joint, "Layout2", 0);
        dfPlateLength = (double)Utils.getJointParameter(m_joint, "PlateLength2", (double)0);
        nBoltsAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment2", 0/*scev vertical*/);
        nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltStagger2", 0);
        dfEdgeDistance = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
        nColumns = (int)Utils.getJointParameter(m_joint, "NumberOfBolts2", (int)2);
        dfIntDistColumns = (double)Utils.getJointParameter(m_joint, "IntermediateDistance2", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx"));
        dfEdgeDistanceEnd = (double)Utils.getJointParameter(m_joint, "EdgeDistanceEnd2", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
      }
      int nDistType;
      double dfPlateHeight, dfHeight, dfHoleVertOffset;
      if ((nSide == 1) || (nSame_Other_Side == 1))
      {
        nDistType = (int)Utils.getJointParameter(m_joint, "SetOut1", 0);
        dfHeight = (double)Utils.getJointParameter(m_joint, "SetOutDistance1", 75.0);
        dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight1", (double)0);
        nRows = (int)Utils.getJointParameter(m_joint, "Gr1Lines1", (int)2);
        dfGr1Start = (double)Utils.getJointParameter(m_joint, "Gr1Start1", 50.0);
        dfGr1IntDist = (double)Utils.getJointParameter(m_joint, "Gr1IntDist1", 50.0);
        nGr2StartDist = (int)Utils.getJointParameter(m_joint, "Gr2Lines1", (int)2);
        dfGr2Start = (double)Utils.getJointParameter(m_joint, "Gr2Start1", 50.0);
        dfGr2IntDist = (double)Utils.getJointParameter(m_joint, "Gr2IntDist1", 50.0);
        dfHoleVertOffset = (double)Utils.getJointParameter(m_joint, "VertEndDist1", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
      }
      else
      {
        nDistType = (int)Utils.getJointParameter(m_joint, "SetOut2", 0);
        dfHeight = (double)Utils.getJointParameter(m_joint, "SetOutDistance2", 75.0);
        dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight2", (double)0);
        nRows = (int)Utils.getJointParameter(m_joint, "Gr1Lines2", (int)2);
        dfGr1Start = (double)Utils.getJointParameter(m_joint, "Gr1Start2", 50.0);
        dfGr1IntDist = (double)Utils.getJointParameter(m_joint, "Gr1IntDist2", 50.0);
        nGr2StartDist = (int)Utils.getJointParameter(m_joint, "Gr2Lines2", (int)2);
        dfGr2Start = (double)Utils.getJointParameter(m_joint, "Gr2Start2", 50.0);
        dfGr2IntDist = (double)Utils.getJointParameter(m_joint, "Gr2IntDist2", 50.0);
        dfHoleVertOffset = (double)Utils.getJointParameter(m_joint, "VertEndDist2", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
      }

      if (nSide == 1)
      {
        // With layout 1 the side's cut-back is added to the edge distance; for example, 35 + 10
        // gives ehL 45.
        if (nLayout == 1)
        {
          double dfCutBack = (double)Utils.getJointParameter(m_joint, "CutBack1", 10.0);
          dfEdgeDistance += dfCutBack;
        }
        nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts1", 0);
        nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection1", 0);
        dfSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset1", 0.0);
        dfSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength1", (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * 2.0);
        // Optional extra row, written back to the joint. For side 1 it is copied to side 2 when
        // SameOtherSide1 is 1; every call in this class passes false.
        if (bIncreaseNumberOfRows)
        {
          nRows++;
          m_joint.SetJointParam(nRows, "Gr1Lines1");
          if (nSame_Other_Side == 1)
            m_joint.SetJointParam(nRows, "Gr1Lines2");
        }
      }
      else
      {
        if (nLayout == 1)
        {
          double dfCutBack = (double)Utils.getJointParameter(m_joint, "CutBack2", 10.0);
          dfEdgeDistance += dfCutBack;
        }
        nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts2", 0);
        nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection2", 0);
        dfSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset2", 0.0);
        dfSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength2", (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * 2.0);
        if (bIncreaseNumberOfRows)
        {
          nRows++;
          m_joint.SetJointParam(nRows, "Gr1Lines2");
        }
      }

      // The pattern holds both row groups together. In the row-distance array, indexes 1 to nRows
      // − 1 hold the Gr1 spacing, nRows holds the Gr2 start, the next entries hold the Gr2
      // spacing, and the last holds the vertical end distance. For 3 Gr1 rows and 2 Gr2 rows: 1
      // and 2 hold Gr1IntDist, 3 holds Gr2Start, 4 holds Gr2IntDist and 5 holds VertEndDist. evT
      // holds the Gr1 start.
      BoltPattern = new RectangularBoltPattern(m_DesignSystem, nRows + nGr2StartDist, nColumns,
                                               dfBoltDiameter, 2);
      BoltPattern.evT = dfGr1Start;
      for (int i = 1; i < nRows; i++)
        BoltPattern.IntermedDistRows[i] = dfGr1IntDist;
      if (nGr2StartDist > 0)
      {
        BoltPattern.IntermedDistRows[nRows] = dfGr2Start;
        for (int i = 1; i < nGr2StartDist; i++)
          BoltPattern.IntermedDistRows[nRows + i] = dfGr2IntDist;
      }
      BoltPattern.IntermedDistRows[nRows + nGr2StartDist] = dfHoleVertOffset;
      BoltPattern.ehL = dfEdgeDistance;
      // Columns use the same scheme: spacing at indexes 1 to nColumns − 1, the end edge distance
      // at nColumns, and the leading edge distance in ehL.
      for (int i = 1; i < nColumns; i++)
        BoltPattern.IntermedDistCols[i] = dfIntDistColumns;
      BoltPattern.IntermedDistCols[nColumns] = dfEdgeDistanceEnd;

      // Hole sizes for the two connected members, indexes 0 and 1. SlottedParts 2 slots index 0, 1
      // slots index 1, 3 slots both, and any other value gives round holes of diameter plus
      // tolerance. SlotDirection 0 makes a slot horizontal with a horizontal offset; any other
      // value makes it vertical.
      for (int i = 0; i < 2; i++)
      {
        if ( ((i == 0) && ((nSlottedParts == 2) || (nSlottedParts == 3))) ||
             ((i == 1) && ((nSlottedParts == 1) || (nSlottedParts == 3))) )
        {
          if (nSlotDirection == 0)
          {
            BoltPattern.Hole.HorizLength[i] = dfSlotLength;
            BoltPattern.Hole.VertLength[i] = dfBoltDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = dfSlotOffset;
            BoltPattern.Hole.VertOffset[i] = 0.0;
          }
          else
          {
            BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = dfSlotLength;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = dfSlotOffset;
          }
        }
        else
        {
          BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + m_dfHoleTolerance;
          BoltPattern.Hole.VertLength[i] = dfBoltDiameter + m_dfHoleTolerance;
          BoltPattern.Hole.HorizOffset[i] = 0.0;
          BoltPattern.Hole.VertOffset[i] = 0.0;
        }
      }
    }

    /// <summary>
    /// Offset of the bolt rows from the secondary beam, less that side's top cope depth; it is used
    /// as the vertical top offset in the bolt and beam checks, so cope depths must be computed
    /// first. Set-out type 0 uses the set-out distance, type 1 also subtracts evT, and type 2
    /// centres the Gr1 rows on the section height. Any other type returns 0.
    /// </summary>
    private double getBoltRowsStartDistOffsetToSecBeam(RectangularBoltPattern BoltPattern, int nSide)
    {
      double dfOffset = 0;
      int nPlateRows, nDistType;
      double dfHeight, dfTopCope;
      if (nSide == 1)
      {
        nPlateRows = (int)Utils.getJointParameter(m_joint, "Gr1Lines1", 2);
        nDistType = (int)Utils.getJointParameter(m_joint, "SetOut1", 0);
        dfHeight = (double)Utils.getJointParameter(m_joint, "SetOutDistance1", 75.0);
        dfTopCope = m_dfTopCopeDepth1;
      }
      else
      {
        nPlateRows = (int)Utils.getJointParameter(m_joint, "Gr1Lines2", 2);
        nDistType = (int)Utils.getJointParameter(m_joint, "SetOut2", 0);
        dfHeight = (double)Utils.getJointParameter(m_joint, "SetOutDistance2", 75.0);
        dfTopCope = m_dfTopCopeDepth2;
      }
      switch (nDistType)
      {
        case 0:
          dfOffset = dfHeight - dfTopCope;
          break;
        case 1:
          dfOffset = dfHeight - BoltPattern.evT - dfTopCope;
          break;
        // Example for type 2: H 400, sv 75, 3 rows, evT 50 and no cope give 200 − 75 − 50 = 75.
        case 2:
          dfOffset = m_ProfilesData[nSide].H / 2.0 - BoltPattern.sv * (nPlateRows - 1) / 2.0 - BoltPattern.evT - dfTopCope;
          break;
      }
      return dfOffset;
    }

    /// <summary>
    /// Seeds one side for presizing from table values looked up by the secondary beam's mapped
    /// nominal depth. When the lookup succeeds, plate thickness and bolt diameter are stored. The
    /// Gr1 row count becomes the table line count minus the Gr2 rows, but only when the table count
    /// is larger. Set-out type 0 is chosen, with distance = table start line − Gr1Start, e.g. 125 −
    /// 50 = 75.
    /// </summary>
    private void SetPresizeValues(out RectangularBoltPattern BoltPattern, int nSide)
    {
      double dfBoltDiamond = 0;
      double dfPlateThickness = 0;
      int nNrLines = 0;
      double dfStartLine = 0;

      double d1 = m_ProfilesData[nSide].H;
      double dfNominalDepth = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[nSide], m_DesignSystem);
      if (AstorJointsCalculation.Instance.getShearPlateGeneralPresizeValues(dfNominalDepth, ref dfBoltDiamond, ref dfPlateThickness, 
                                                                            ref nNrLines, ref dfStartLine) == true)
      {
        m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
        m_dfPlateThickness = dfPlateThickness;
        m_joint.SetJointParam(dfBoltDiamond, "BoltsDiameter");
        m_dfBoltDiameter = dfBoltDiamond;

        if (nSide == 1)
        {
          int nNrLines1 = (int)Utils.getJointParameter(m_joint, "Gr2Lines1", 0);
          if (nNrLines > nNrLines1)
            m_joint.SetJointParam(nNrLines - nNrLines1, "Gr1Lines1");

          double dfStartLine1 = (double)Utils.getJointParameter(m_joint, "Gr1Start1", 50.0);
          m_joint.SetJointParam(0, "SetOut1");
          m_joint.SetJointParam(dfStartLine - dfStartLine1, "SetOutDistance1");
        }
        else
        {
          int nNrLines1 = (int)Utils.getJointParameter(m_joint, "Gr2Lines2", 0);
          if (nNrLines > nNrLines1)
            m_joint.SetJointParam(nNrLines - nNrLines1, "Gr1Lines2");

          double dfStartLine1 = (double)Utils.getJointParameter(m_joint, "Gr1Start2", 50.0);
          m_joint.SetJointParam(0, "SetOut2");
          m_joint.SetJointParam(dfStartLine - dfStartLine1, "SetOutDistance2");
        }
      }
      // Applies the situation parameters, then rereads BoltsDiameter so the field matches the
      // joint parameter.
      setSituationPresizeValues();
      m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);
      computeCopeData4Presize(nSide);

      // Remaining web height is the section height minus both cope depths, e.g. 400 − 30 − 0 =
      // 370.
      if (nSide == 1)
        m_dfSecBeam1MinHeight = d1 - m_dfTopCopeDepth1 - m_dfBottomCopeDepth1;
      else
        m_dfSecBeam2MinHeight = d1 - m_dfTopCopeDepth2 - m_dfBottomCopeDepth2;

      getBoltPattern(out BoltPattern, false, nSide);

      if (nSide == 1)
      {
        m_dfPlateHeightAtMainFace1 = BoltPattern.IntermedDistRows[0];
        for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
          m_dfPlateHeightAtMainFace1 += BoltPattern.IntermedDistRows[i];
      }
      else
      {
        m_dfPlateHeightAtMainFace2 = BoltPattern.IntermedDistRows[0];
        for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
          m_dfPlateHeightAtMainFace2 += BoltPattern.IntermedDistRows[i];
      }

      // Sets both plate heights from the row layouts of the two sides.
      computePlateHeightAtMainFace4Presize();
    }

    /// <summary>
    /// Both faces get the same height: the larger top offset of the two sides plus the larger
    /// bottom offset. For example, tops 120 and 100 with bottoms 150 and 180 give 120 + 180 = 300.
    /// For PlateType 1, a negative left or right projection makes that face use its own side's
    /// plate height instead.
    /// </summary>
    private void computePlateHeightAtMainFace4Presize()
    {
      double top_offset1, bottom_offset1;
      double dfTopHeight1;
      computeDistFromPlateToBeamMiddle4Presize(out top_offset1, out bottom_offset1, out dfTopHeight1, 1);
      double top_offset2, bottom_offset2;
      double dfTopHeight2;
      computeDistFromPlateToBeamMiddle4Presize(out top_offset2, out bottom_offset2, out dfTopHeight2, 2);

      m_dfPlateHeightAtMainFace1 = Math.Max(top_offset1, top_offset2) + Math.Max(bottom_offset1, bottom_offset2);
      m_dfPlateHeightAtMainFace2 = m_dfPlateHeightAtMainFace1;

      int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);
      double dfProjLeft = (double)Utils.getJointParameter(m_joint, "LeftProjection", (double)0);
      double dfProjRight = (double)Utils.getJointParameter(m_joint, "RightProjection", (double)0);
      if (nPlateType == 1)
      {
        if (dfProjLeft < 0)
          m_dfPlateHeightAtMainFace1 = dfTopHeight1;

        if (dfProjRight < 0)
          m_dfPlateHeightAtMainFace2 = dfTopHeight2;
      }
    }

    /// <summary>
    /// A side's plate height is the Gr1 span plus the Gr2 span plus the vertical end distance,
    /// where each span is start + (rows − 1) × spacing and is skipped when its row count is 0. The
    /// top offset depends on the set-out type, and the bottom offset is the rest of the height. Row
    /// settings follow side 1 when nSide is 1 or SameOtherSide1 is 1.
    /// </summary>
    private void computeDistFromPlateToBeamMiddle4Presize(out double dTopOffset, out double dBottomOffset,
                                                          out double dPlateHeight, int nSide)
    {
      dTopOffset = 0;
      dBottomOffset = 0;

      double d1 = m_ProfilesData[nSide].H;
      double tf1 = m_ProfilesData[nSide].tf;
      dPlateHeight = 0;
      int nRows, nRows1;
      double dfStart, dfIntDist, dfStart1, dfIntDist1, dfVerticalEndDist;
      int nDistType;
      double dfHeight;

      int nSame_Other_Side = (int)Utils.getJointParameter(m_joint, "SameOtherSide1", 1);
      if ((nSide == 1) || (nSame_Other_Side == 1))
      {
        nDistType = (int)Utils.getJointParameter(m_joint, "SetOut1", 0);
        dfHeight = (double)Utils.getJointParameter(m_joint, "SetOutDistance1", 75.0);
        nRows = (int)Utils.getJointParameter(m_joint, "Gr1Lines1", 2);
        dfStart = (double)Utils.getJointParameter(m_joint, "Gr1Start1", 50.0);
        dfIntDist = (double)Utils.getJointParameter(m_joint, "Gr1IntDist1", 50.0);
        nRows1 = (int)Utils.getJointParameter(m_joint, "Gr2Lines1", 2);
        dfStart1 = (double)Utils.getJointParameter(m_joint, "Gr2Start1", 50.0);
        dfIntDist1 = (double)Utils.getJointParameter(m_joint, "Gr2IntDist1", 50.0);
        dfVerticalEndDist = (double)Utils.getJointParameter(m_joint, "VertEndDist1", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
      }
      else
      {
        nDistType = (int)Utils.getJointParameter(m_joint, "SetOut2", 0);
        dfHeight = (double)Utils.getJointParameter(m_joint, "SetOutDistance2", 75.0);
        nRows = (int)Utils.getJointParameter(m_joint, "Gr1Lines2", 2);
        dfStart = (double)Utils.getJointParameter(m_joint, "Gr1Start2", 50.0);
        dfIntDist = (double)Utils.getJointParameter(m_joint, "Gr1IntDist2", 50.0);
        nRows1 = (int)Utils.getJointParameter(m_joint, "Gr2Lines2", 2);
        dfStart1 = (double)Utils.getJointParameter(m_joint, "Gr2Start2", 50.0);
        dfIntDist1 = (double)Utils.getJointParameter(m_joint, "Gr2IntDist2", 50.0);
        dfVerticalEndDist = (double)Utils.getJointParameter(m_joint, "VertEndDist2", (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx"));
      }
      int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);

      double dfTopProjection = (double)Utils.getJointParameter(m_joint, "TopProjection", (double)0);
      double dfBottomProjection = (double)Utils.getJointParameter(m_joint, "BottomProjection", (double)0);
      if (nRows != 0)
        dPlateHeight += (dfStart + (nRows - 1) * dfIntDist);
      if (nRows1 != 0)
        dPlateHeight += (dfStart1 + (nRows1 - 1) * dfIntDist1);
      dPlateHeight += dfVerticalEndDist;

      // Example for type 0: d1 400 with a set-out of 75 gives a top offset of 125. Three Gr1 rows
      // from 50 at spacing 75, no Gr2 rows and an end distance of 35 give a height of 235, so the
      // bottom offset is 110.
      switch (nDistType)
      {
        case 0:
          dTopOffset = d1 / 2.0 - dfHeight;
          break;
        case 1:
          if (nRows != 0)
            dTopOffset = d1 / 2.0 + dfStart - dfHeight;
          else
            dTopOffset = d1 / 2.0 + dfStart1 - dfHeight;
          break;
        // Type 2 uses start + floor(rows / 2) × spacing / 2, e.g. 50 + 1 × 75 / 2 = 87.5 for 3
        // rows.
        case 2:
          if (nRows != 0)
            dTopOffset = dfStart + System.Math.Floor(nRows / 2.0) * dfIntDist / 2.0;
          else
            dTopOffset = dfStart1 + System.Math.Floor(nRows1 / 2.0) * dfIntDist1 / 2.0;
          break;
      }
      dBottomOffset = dPlateHeight - dTopOffset;
      // PlateType 1 adds the top and bottom projections to the two offsets.
      if (nPlateType == 1)
      {
        dTopOffset += dfTopProjection;
        dBottomOffset += dfBottomProjection;
      }
    }

    /// <summary>
    /// True when the main member's mid X axis is parallel to global Z, pointing up or down.
    /// </summary>
    private bool isMainBeamColumn()
    {
      IVector3d cs = ((IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis;
      DSCGEOMCOMLib.Vector3d dVector = new Vector3dClass();
      dVector.Create(0, 0, 1);
      double angle_z = dVector.GetAngle((DSCGEOMCOMLib.Vector3d)cs);
      double delta = 0.00001;
      // An angle within 1e-5 radians of global Z, either way, counts as vertical.
      if ((angle_z < delta) || ((Math.PI - angle_z) < delta))
      {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Derives one side's cope sizes from cope parameters and the main and secondary profiles,
    /// without geometry, and writes the side's cope fields. Stored lengths and depths (defaults 5
    /// and 10) are adjusted by the gap settings and clamped at 0. They are then swapped top for
    /// bottom when the side's TopDir4CopeIsSameAsZAxisBeam flag is 0, and finally cleared for copes
    /// that are switched off.
    /// </summary>
    private void computeCopeData4Presize(int nSide)
    {
      double d1 = m_ProfilesData[0].H;
      double b1 = m_ProfilesData[0].W;
      double tw1 = m_ProfilesData[0].tw;
      double tf1 = m_ProfilesData[0].tf;
      double CutBack;
      if (nSide == 1)
        CutBack = (double)Utils.getJointParameter(m_joint, "CutBack1", (double)10.0);
      else
        CutBack = (double)Utils.getJointParameter(m_joint, "CutBack2", (double)10.0);

        double d2 = m_ProfilesData[nSide].H;
      double tf2 = m_ProfilesData[nSide].tf;
      double R2 = m_ProfilesData[nSide].R;

      bool b1_rotated;
      Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[nSide], out b1_rotated, true);

      bool b2_rotated;
      Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nSide], (IBeam)m_joint.InputObjects[0], out b2_rotated, true);
      int nAutocope;
      int nForbidAutocope;
      // A vertical main member turns off both automatic-cope flags; otherwise both start at 1 and
      // Utils.checkIfAutocopeIsEnabled can change them.
      if (isMainBeamColumn())
      {
        nAutocope = 0;
        nForbidAutocope = 0;
      }
      else
      {
         nAutocope = 1;
         nForbidAutocope = 1;
         Utils.checkIfAutocopeIsEnabled(ref nAutocope, ref nForbidAutocope, 1, (IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[nSide]);
      }

      int nTS_Top;
      int nTS_Bottom;
      if (nSide == 1)
      {
        m_dfTopCopeLength1 = (double)Utils.getJointParameter(m_joint, "CopeLengthTS1", (double)5);
        m_dfTopCopeDepth1 = (double)Utils.getJointParameter(m_joint, "CopeDepthTS1", (double)10);
        m_dfBottomCopeLength1 = (double)Utils.getJointParameter(m_joint, "CopeLengthBS1", (double)5);
        m_dfBottomCopeDepth1 = (double)Utils.getJointParameter(m_joint, "CopeDepthBS1", (double)10);
        nTS_Top = (int)Utils.getJointParameter(m_joint, "TopCopeTS1", 0);
        nTS_Bottom = (int)Utils.getJointParameter(m_joint, "TopCopeBS1", 0);

        int nCS_h = (int)Utils.getJointParameter(m_joint, "CopeSettGapForFlangeTS1", 1);
        int nCS_v = (int)Utils.getJointParameter(m_joint, "CopeSettVerticalGapFlangeTS1", 1);
        int nCS_bh = (int)Utils.getJointParameter(m_joint, "CopeSettGapForFlangeBS1", 1);
        int nCS_bv = (int)Utils.getJointParameter(m_joint, "CopeSettVerticalGapFlangeBS1", 1);

        // Horizontal gap setting 1 adds half of (main flange width − web) and subtracts the
        // cut-back: 5 + (200 − 10) / 2 − 10 = 90. Setting 2 subtracts half the main web and the
        // cut-back; other values keep the stored length.
        switch (nCS_h)
        {
          case 1:
            m_dfTopCopeLength1 = m_dfTopCopeLength1 + (b1 - tw1) / 2.0 - CutBack;
            break;
          case 2:
            m_dfTopCopeLength1 = m_dfTopCopeLength1 - tw1 / 2.0 - CutBack;
            break;
        }

        switch (nCS_bh)
        {
          case 1:
            m_dfBottomCopeLength1 = m_dfBottomCopeLength1 + (b1 - tw1) / 2.0 - CutBack;
            break;
          case 2:
            m_dfBottomCopeLength1 = m_dfBottomCopeLength1 - tw1 / 2.0 - CutBack;
            break;
        }

        double R = 0;
        // Vertical setting 0 subtracts half the depth difference of the two profiles, and setting
        // 1 also adds the main flange thickness. Setting 3 replaces the length with tf2 + R2.
        // Example for setting 1: 10 − (400 − 300) / 2 + 15 = −25, which is clamped to 0 below.
        switch (nCS_v)
        {
          case 0:
            m_dfTopCopeDepth1 = m_dfTopCopeDepth1 + (-(d1 - d2) / 2.0) - R;
            break;
          case 1:
            m_dfTopCopeDepth1 = m_dfTopCopeDepth1 + (-(d1 - d2) / 2.0 + tf1) - R;
            break;
          case 3:
            m_dfTopCopeLength1 = tf2 + R2;
            break;
        }

        switch (nCS_bv)
        {
          case 0:
            m_dfBottomCopeDepth1 = m_dfBottomCopeDepth1 + (-(d1 - d2) / 2.0) - R;
            break;
          case 1:
            m_dfBottomCopeDepth1 = m_dfBottomCopeDepth1 + (-(d1 - d2) / 2.0 + tf1) - R;
            break;
          case 3:
            m_dfBottomCopeLength1 = tf2 + R2;
            break;
        }
        if (m_dfTopCopeLength1 < 0)
          m_dfTopCopeLength1 = 0;
        if (m_dfTopCopeDepth1 < 0)
          m_dfTopCopeDepth1 = 0;
        if (m_dfBottomCopeLength1 < 0)
          m_dfBottomCopeLength1 = 0;
        if (m_dfBottomCopeDepth1 < 0)
          m_dfBottomCopeDepth1 = 0;
      }
      else
      {
        m_dfTopCopeLength2 = (double)Utils.getJointParameter(m_joint, "CopeLengthTS2", (double)5);
        m_dfTopCopeDepth2 = (double)Utils.getJointParameter(m_joint, "CopeDepthTS2", (double)10);
        m_dfBottomCopeLength2 = (double)Utils.getJointParameter(m_joint, "CopeLengthBS2", (double)5);
        m_dfBottomCopeDepth2 = (double)Utils.getJointParameter(m_joint, "CopeDepthBS2", (double)10);
        nTS_Top = (int)Utils.getJointParameter(m_joint, "TopCopeTS2", 0);
        nTS_Bottom = (int)Utils.getJointParameter(m_joint, "TopCopeBS2", 0);

        int nCS_h = (int)Utils.getJointParameter(m_joint, "CopeSettGapForFlangeTS2", 1);
        int nCS_v = (int)Utils.getJointParameter(m_joint, "CopeSettVerticalGapFlangeTS2", 1);
        int nCS_bh = (int)Utils.getJointParameter(m_joint, "CopeSettGapForFlangeBS2", 1);
        int nCS_bv = (int)Utils.getJointParameter(m_joint, "CopeSettVerticalGapFlangeBS2", 1);

        // Side 2 repeats the side 1 rules with its own parameters.
        switch (nCS_h)
        {
          case 1:
            m_dfTopCopeLength2 = m_dfTopCopeLength2 + (b1 - tw1) / 2.0 - CutBack;
            break;
          case 2:
            m_dfTopCopeLength2 = m_dfTopCopeLength2 - tw1 / 2.0 - CutBack;
            break;
        }

        switch (nCS_bh)
        {
          case 1:
            m_dfBottomCopeLength2 = m_dfBottomCopeLength2 + (b1 - tw1) / 2.0 - CutBack;
            break;
          case 2:
            m_dfBottomCopeLength2 = m_dfBottomCopeLength2 - tw1 / 2.0 - CutBack;
            break;
        }

        double R = 0;
        switch (nCS_v)
        {
          case 0:
            m_dfTopCopeDepth2 = m_dfTopCopeDepth2 + (-(d1 - d2) / 2.0) - R;
            break;
          case 1:
            m_dfTopCopeDepth2 = m_dfTopCopeDepth2 + (-(d1 - d2) / 2.0 + tf1) - R;
            break;
          case 3:
            m_dfTopCopeLength2 = tf2 + R2;
            break;
        }

        switch (nCS_bv)
        {
          case 0:
            m_dfBottomCopeDepth2 = m_dfBottomCopeDepth2 + (-(d1 - d2) / 2.0) - R;
            break;
          case 1:
            m_dfBottomCopeDepth2 = m_dfBottomCopeDepth2 + (-(d1 - d2) / 2.0 + tf1) - R;
            break;
          case 3:
            m_dfBottomCopeLength2 = tf2 + R2;
            break;
        }
        if (m_dfTopCopeLength2 < 0)
          m_dfTopCopeLength2 = 0;
        if (m_dfTopCopeDepth2 < 0)
          m_dfTopCopeDepth2 = 0;
        if (m_dfBottomCopeLength2 < 0)
          m_dfBottomCopeLength2 = 0;
        if (m_dfBottomCopeDepth2 < 0)
          m_dfBottomCopeDepth2 = 0;
      }

      // A flag value of 0 swaps the top and bottom lengths and depths for that side.
      if ((int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam1", 1) == 0 && nSide == 1)
      {
        double dfTemp = m_dfBottomCopeLength1;
        m_dfBottomCopeLength1 = m_dfTopCopeLength1;
        m_dfTopCopeLength1 = dfTemp;

        dfTemp = m_dfBottomCopeDepth1;
        m_dfBottomCopeDepth1 = m_dfTopCopeDepth1;
        m_dfTopCopeDepth1 = dfTemp;
      }

      if ((int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam2", 1) == 0 && nSide == 2)
      {
        double dfTemp = m_dfBottomCopeLength2;
        m_dfBottomCopeLength2 = m_dfTopCopeLength2;
        m_dfTopCopeLength2 = dfTemp;

        dfTemp = m_dfBottomCopeDepth2;
        m_dfBottomCopeDepth2 = m_dfTopCopeDepth2;
        m_dfTopCopeDepth2 = dfTemp;
      }
      // The top cope is removed when its mode is above 1, or when its mode is 0 and nAutocope is
      // 0; the bottom cope uses nForbidAutocope the same way. Mode 1 keeps the computed size.
      if ((nTS_Top > 1) || ((nTS_Top == 0) && (nAutocope == 0)))
      {
        if (nSide == 1)
        {
          m_dfTopCopeLength1 = 0;
          m_dfTopCopeDepth1 = 0;
        }
        else
        {
          m_dfTopCopeLength2 = 0;
          m_dfTopCopeDepth2 = 0;
        }
      }
      if ((nTS_Bottom > 1) || ((nTS_Bottom == 0) && (nForbidAutocope == 0)))
      {
        if (nSide == 1)
        {
          m_dfBottomCopeLength1 = 0;
          m_dfBottomCopeDepth1 = 0;
        }
        else
        {
          m_dfBottomCopeLength2 = 0;
          m_dfBottomCopeDepth2 = 0;
        }
      }
    }

    #endregion

    #region Value checking methods
    /// <summary>
    /// Loads everything a check or presize pass needs into fields. This covers the configuration
    /// from AstorJointsCalculation, overridden by values stored with the module on the joint
    /// (GetOrInit stores the configuration value when none exists). It also covers both sides'
    /// forces, profile data for all three inputs, plate material, hole tolerance, plate thickness
    /// and bolt diameter. It must run before any check, because the checks read only fields.
    /// </summary>
    private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
    {
      string dfFEXX;
      int nUFL, nStandard_Calculation;
      int nUseAISCStandard, nBoltsDiameter;
      AstorJointsCalculation.Instance.getConfigurationData(1, out dfFEXX, out nUseAISCStandard, out m_nDefaultUniformLoad, out nUFL, out nStandard_Calculation, out m_nBoltCheckMethod);
      nUseAISCStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nUseAISCStandard);
      m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
      nUFL = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFL);
      dfFEXX = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", dfFEXX);
      nBoltsDiameter = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
      m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
      int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                                         ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
      int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                                                                   ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
      m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                                                                                    ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

      // A stored value of 0 lets the bolt check work out the thread condition; any other value
      // assumes the thread lies in the shear plane.
      if (nBoltsDiameter == 0)
        m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
      else
        m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;

      if (nConclusionReportFormat == 0)
        m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
      else
        m_ConclusionReportFormat = eTextReportFormat.eShortFormat;

      // 0 selects LRFD and any other value ASD; the report subtitle and the weld estimate in
      // presizeWeld follow this choice.
      if (nUseAISCStandard == 0)
        m_NAStandard = NAStandard.LRFD;
      else
        m_NAStandard = NAStandard.ASD;
      if (nReportFormat == 0)
        m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
      else
        m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;

      // Starts as metric and lets the joint's setting override it; a non-metric system changes the
      // presize step sizes.
      m_DesignSystem = DesignSystem.ELMetric;
      Utils.getDesignSystem(m_joint, ref m_DesignSystem);

      m_dfFEXX = Utils.getFEXXValue(dfFEXX);

      // Side 1 uses automatic forces unless the joint has detailed loads, and the stored
      // AutomaticValues flag overrides that default once it exists. Side 2 does the same with
      // AutomaticValues2.
      int bUseAutomaticValues = 1;
      if (m_joint.UseDetailedTorsors == true)
        bUseAutomaticValues = 0;

      bUseAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", bUseAutomaticValues);

      double dfDummy;
      double[] adfDummy;
      Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard,
                                     out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR,
                                     out dfDummy, out dfDummy, out dfDummy);
      // Automatic mode gives one unnamed case whose shear is the beam's uniform-load effort:
      // m_dfVR when DefaultUniformLoad is 0, otherwise the plastic value for UFL type 0 and the
      // elastic one for other types. The axial force stays 0 from the new array.
      if (bUseAutomaticValues == 1)
      {
        bShowLoadCaseName = false;
        m_sCaseName1 = new String[1];
        m_dfV1 = new double[1];
        m_dfP1 = new double[1];
        m_dfV1_proj = new double[1];
        m_dfP1_proj = new double[1];
        if (m_nDefaultUniformLoad == 0)
          m_dfV1[0] = m_dfVR;
        else
        {
          if (nUFL == 0)
            m_dfV1[0] = m_dfTRPlastic;
          else
            m_dfV1[0] = m_dfTRElastic;
        }
      }
      else
      {
        // Load-case mode takes P, V and case names for side 1 from the joint's load cases. A
        // single case whose name starts with SimpleMax hides case names. The returned flag
        // reflects side 2, which is handled last.
        bShowLoadCaseName = true;
        Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                                m_joint.UseDetailedTorsors,
                                out adfDummy, out m_dfP1, out m_dfV1, out m_sCaseName1, 1);
        m_dfP1_proj = new double[m_sCaseName1.Length];
        m_dfV1_proj = new double[m_sCaseName1.Length];
        if ((m_sCaseName1.Length == 1) && (m_sCaseName1[0].StartsWith("SimpleMax")))
          bShowLoadCaseName = false;
      }
      bUseAutomaticValues = 1;
      if (m_joint.UseDetailedTorsors == true)
        bUseAutomaticValues = 0;

      bUseAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues2", bUseAutomaticValues);

      Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2], m_NAStandard,
                                     out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR,
                                     out dfDummy, out dfDummy, out dfDummy);
      if (bUseAutomaticValues == 1)
      {
        bShowLoadCaseName = false;
        m_sCaseName2 = new String[1];
        m_dfV2 = new double[1];
        m_dfP2 = new double[1];
        m_dfV2_proj = new double[1];
        m_dfP2_proj = new double[1];
        if (m_nDefaultUniformLoad == 0)
          m_dfV2[0] = m_dfVR;
        else
        {
          if (nUFL == 0)
            m_dfV2[0] = m_dfTRPlastic;
          else
            m_dfV2[0] = m_dfTRElastic;
        }
      }
      else
      {
        bShowLoadCaseName = true;
        Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                                m_joint.UseDetailedTorsors,
                                out adfDummy, out m_dfP2, out m_dfV2, out m_sCaseName2, 2);
        m_dfP2_proj = new double[m_sCaseName2.Length];
        m_dfV2_proj = new double[m_sCaseName2.Length];
        if ((m_sCaseName2.Length == 1) && (m_sCaseName2[0].StartsWith("SimpleMax")))
          bShowLoadCaseName = false;
      }

      // Forces projected at the main member are computed for paired cases only, up to the shorter
      // list, matching the loops in CheckJoint and PresizeJoint.
      for (int nIndex = 0; nIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nIndex++)
        Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], (IBeam)m_joint.InputObjects[2],
                                          m_dfP1[nIndex], m_dfV1[nIndex], m_dfP2[nIndex], m_dfV2[nIndex],
                                          out m_dfP1_proj[nIndex], out m_dfV1_proj[nIndex], out m_dfP2_proj[nIndex], out m_dfV2_proj[nIndex],
                                          out dfDummy, out dfDummy);

      // The current-side forces start at zero; CheckJoint and PresizeJoint set them per side and
      // case.
      m_dfP = 0;
      m_dfV = 0;
      m_dfP_proj = 0;
      m_dfV_proj = 0;

      IPoint3d FacePnt;
      Utils.getIntersectionPoint(m_joint.InputObjects, out FacePnt, null);
      // Profile data for the main member is taken at the intersection point of the inputs. For
      // each secondary beam it is taken at the cope end point on the main member's body, found as
      // in checkCopedBeamWebStrength.
      m_ProfilesData = new ProfileData[3];
      for (int i = 0; i < 3; i++)
      {
        if (i == 0)
          m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], FacePnt);
        else
        {
          ICS3d cs;
          eBeamEnd e1;
          ((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out cs, out e1, true);
          ILine3d line = (ILine3d)new Line3dClass();
          line.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
          IPoint3dArray BodyPoints = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
          Utils.SortPoints(ref BodyPoints, cs.ZAxis);
          IPoint3d cope_end = (IPoint3d)new Point3dClass();
          cope_end.setFrom(cs.Origin);
          if ((int)BodyPoints.Count != 0)
            cope_end.setFrom(BodyPoints[(int)BodyPoints.Count - 1]);
          m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], cope_end);
        }
      }

      // Plate material comes from the plate defaults; when checking, the material of the created
      // LugPlate#1 is used instead, and presizing keeps the default.
      m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
      if (bUsedForChecking == true)
      {
        for (int i = 0; i < (int)m_joint.CreatedObjects.Count; i++)
        {
          if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "LugPlate#1")
          {
            m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
            break;
          }
        }
      }

      m_dfHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
      m_dfPlateThickness = (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness");
      // Plate thickness and bolt diameter come from joint parameters, with the defaults as
      // fallback; presizing then changes both the fields and the parameters.
      m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", m_dfPlateThickness);

      m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
    }

    /// <summary>
    /// Runs Utils.useSituationParameter for the bolt standard, material, set and diameter,
    /// ChangeSide, PlateType and both cut-backs before presizing reads them.
    /// </summary>
    private void setSituationPresizeValues()
    {
      Utils.useSituationParameter(m_joint, "BoltsStandard");
      Utils.useSituationParameter(m_joint, "BoltsMaterial");
      Utils.useSituationParameter(m_joint, "BoltsSet");
      Utils.useSituationParameter(m_joint, "BoltsDiameter");
      Utils.useSituationParameter(m_joint, "ChangeSide");
      Utils.useSituationParameter(m_joint, "PlateType");
      Utils.useSituationParameter(m_joint, "CutBack1");
      Utils.useSituationParameter(m_joint, "CutBack2");
    }

    #region vars
    /// <summary>
    /// Web height left after copes for each side. It is 200 until computeCopeData or
    /// SetPresizeValues sets it, and checkBeam reads it.
    /// </summary>
    private double m_dfSecBeam1MinHeight = 200;
    private double m_dfSecBeam2MinHeight = 200;

    private NAStandard m_NAStandard;
    private DesignSystem m_DesignSystem;
    private eBoltThreadCondition m_BoltThreadCondition;
    /// <summary>
    /// Report settings; setDefaultValues sets all three, and GetLastReportFilename also updates the
    /// detailed format.
    /// </summary>
    private eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
    private eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
    private eDisplayOptions m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
    private int m_nBoltCheckMethod = 0;

    private double m_dfTRPlastic;
    private double m_dfTRElastic;
    private double m_dfVR;
    /// <summary>
    /// Forces for the side and load case being checked, set before each side's checks; the _proj
    /// values are the same forces projected at the main member.
    /// </summary>
    private double m_dfV;
    private double m_dfP = 0;
    private double m_dfV_proj = 0;
    private double m_dfP_proj = 0;
    /// <summary>
    /// Per-side case names and forces, aligned by index; setDefaultValues replaces these arrays on
    /// every run.
    /// </summary>
    private string[] m_sCaseName1 = new string[1];
    private string[] m_sCaseName2 = new string[1];
    private double[] m_dfV1 = new double[1];
    private double[] m_dfP1 = new double[1];
    private double[] m_dfV2 = new double[1];
    private double[] m_dfP2 = new double[1];
    private double[] m_dfV1_proj = new double[1];
    private double[] m_dfP1_proj = new double[1];
    private double[] m_dfV2_proj = new double[1];
    private double[] m_dfP2_proj = new double[1];
    private double m_dfFEXX;
    private Material m_PlateMaterial;

    private int m_nDefaultUniformLoad;
    /// <summary>
    /// Hole tolerance is added to the bolt diameter for hole sizes. The bolt diameter is read by
    /// getBoltPattern and changed by presizeBolts and SetPresizeValues.
    /// </summary>
    private double m_dfHoleTolerance;
    private double m_dfPlateThickness;
    private double m_dfBoltDiameter;

    /// <summary>
    /// Weld lengths at the main face for sides 1 and 2, set by
    /// computePlateHeightAtMainFace4Presize.
    /// </summary>
    private double m_dfPlateHeightAtMainFace1;
    private double m_dfPlateHeightAtMainFace2;

    /// <summary>
    /// Cope sizes per side, from computeCopeData or computeCopeData4Presize; the top depths also
    /// feed getBoltRowsStartDistOffsetToSecBeam.
    /// </summary>
    private double m_dfTopCopeLength1 = 0;
    private double m_dfTopCopeDepth1 = 0;
    private double m_dfBottomCopeLength1 = 0;
    private double m_dfBottomCopeDepth1 = 0;
    private double m_dfTopCopeLength2 = 0;
    private double m_dfTopCopeDepth2 = 0;
    private double m_dfBottomCopeLength2 = 0;
    private double m_dfBottomCopeDepth2 = 0;
    /// <summary>
    /// Set by presizePlate when it changes the plate thickness; PresizeJoint repeats its pass while
    /// this is true.
    /// </summary>
    private bool m_bRedoAllChecking = false;
    /// <summary>
    /// Weld sizes listed in the conclusion; GenerateReportDescription clears the list.
    /// </summary>
    private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();
    /// <summary>
    /// Profiles indexed like the joint inputs: 0 is the main member, 1 and 2 the secondary beams.
    /// </summary>
    private ProfileData[] m_ProfilesData;
    #endregion
    #endregion
  }
}
