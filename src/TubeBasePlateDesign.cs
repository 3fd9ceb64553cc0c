/*
 * Checks and presizes a base plate joint for a tube column under North American LRFD or ASD rules,
 * and writes the results as report files. CheckJoint and PresizeJoint follow the same path. They
 * test the input object count, then call setDefaultValues to load settings and per-load-case
 * forces into the m_dfM, m_dfP and m_dfV arrays and their plate projections. They read the plate
 * and bolt geometry into a JointFillerData struct through readFillerData, then run the bolt,
 * column base, plate bending and weld checks for each load case. checkColumnBases stores the
 * concrete bearing strength that the following checkBasePlate reads, so that order must hold.
 * Presizing writes anchor diameter, plate thickness and weld size back to joint parameters, and
 * each run ends by writing a conclusion .txt file and a detailed .rtf or .html file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using Microsoft.VisualBasic.CompilerServices;
using Utils = JointDesignUtils.Utils;

namespace NAJointDesign;

[ComVisible(true)]
[Guid("E8446D54-08CD-4C46-8343-DD41DE7F7F4B")]
public class TubeBasePlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
{
    /// <summary>
    /// Replaced each time GenerateReportDescription runs; GenericString returns this field, so it
    /// may only be read after a report description has been generated in the current run.
    /// </summary>
    private UnitFormattableString m_UnitFormattableString;
    private StressModuleJoint m_joint;
    private NAStandardDlg m_pSettingsPage;
    private TorsorsDlg m_pTorsorsPage;
    private SimpleTorsorsDlg m_SimpleTorsorsPage;
    private NAStandard m_NAStandard;
    private DesignSystem m_DesignSystem;
    /// <summary>
    /// Set in setDefaultValues from the BoltThreadCondition setting and passed to every
    /// BoltStrengthCheck.
    /// </summary>
    private eBoltThreadCondition m_BoltThreadCondition;
    private eDetailedReportFormat m_DetailedReportFormat;
    private eTextReportFormat m_ConclusionReportFormat;
    private AstDocReport.eDisplayOptions m_DisplayOptions;
    /// <summary>
    /// The constructor value is only a starting point; setDefaultValues replaces it with
    /// getFEXXValue for the configured weld electrode, and both weld methods use it.
    /// </summary>
    private double m_dfFEXX;
    private int m_nBoltCheckMethod;
    /// <summary>
    /// Loop condition of PresizeJoint, which repeats the whole report build while it is true; it is
    /// cleared at the start of every pass.
    /// </summary>
    private bool m_bRedoAllChecking;
    /// <summary>
    /// Both materials supply Fu values at index 1 (column) and index 0 (plate) in the strength
    /// arrays handed to the bolt, column base and weld checks.
    /// </summary>
    private JointDesignUtils.Material m_ColumnMaterial;
    private JointDesignUtils.Material m_BasePlateMaterial;
    private int m_nRecalculateSimpleMaxTorsor;
    private int m_nDefaultUniformLoad;
    /// <summary>
    /// Capacities filled by getBeamUniformLoadEffort in setDefaultValues; in automatic mode they
    /// become the single load case's shear and moment.
    /// </summary>
    private double m_dfTRPlastic;
    private double m_dfTRElastic;
    private double m_dfMPlastic;
    private double m_dfMElastic;
    private double m_dfVR;
    /// <summary>
    /// m_sCaseName, m_dfP, m_dfV, m_dfM and the two projection arrays are parallel, one entry per
    /// load case, and every check indexes them with the same nTorsorIndex.
    /// </summary>
    private string[] m_sCaseName;
    private double[] m_dfP;
    private double[] m_dfV;
    private double[] m_dfM;
    /// <summary>
    /// Axial force and shear of each load case projected into the plate coordinate system by
    /// setDefaultValues; only the bolt checks use these, while the other checks use the raw m_dfP
    /// and m_dfV.
    /// </summary>
    private double[] m_dfP_proj;
    private double[] m_dfV_proj;
    /// <summary>
    /// Name of the concrete class used for bearing, set from the joint's ConcreteClass setting in
    /// setDefaultValues.
    /// </summary>
    private string m_sConcreteClass;
    /// <summary>
    /// Parsed from the joint's SupportArea setting, or 100 when that text does not parse as a
    /// number.
    /// </summary>
    private double m_dSupportArea;
    /// <summary>
    /// Written by checkColumnBases and read by the checkBasePlate call that follows it for the same
    /// load case.
    /// </summary>
    private double m_dNominalBearingStrength;
    /// <summary>
    /// Gets one entry per weld method call on load case 0; addWeldsThickness lists them in the
    /// report.
    /// </summary>
    private List<WeldInfo> m_WeldsThickness;

    /// <summary>
    /// Arrays start with length one and m_dfM stays null until setDefaultValues assigns it; no
    /// check may run before that call.
    /// </summary>
    public TubeBasePlateDesign()
    {
        m_dfV = new double[1];
        m_dfP = new double[1];
        m_sCaseName = new string[1];
        m_dfP_proj = new double[1];
        m_dfV_proj = new double[1];
        m_DesignSystem = DesignSystem.ELMetric;
        m_NAStandard = NAStandard.LRFD;
        m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
        m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
        m_DisplayOptions = AstDocReport.eDisplayOptions.eFormulaResultAndVerificationFormula;
        m_dfFEXX = 413.685;
        m_dfMPlastic = 0.0;
        m_dfMElastic = 0.0;
        m_dfTRPlastic = 50.0;
        m_dfTRElastic = 50.0;
        m_dfVR = 50.0;
        m_sConcreteClass = "C30/37";
        m_WeldsThickness = new List<WeldInfo>();
    }

    ~TubeBasePlateDesign()
    {
    }

    /// <summary>
    /// Set by the caller before use. Most methods dereference m_joint without a null test; only
    /// InitializeDesignModuleData returns early when it is null.
    /// </summary>
    public StressModuleJoint Joint
    {
        get => m_joint;
        set => m_joint = value;
    }

    public string ModuleName => "NA Design";

    /// <summary>
    /// The getter always returns the same text and assigned values are discarded.
    /// </summary>
    public string Standard
    {
        get => "Standard";
        set
        {
        }
    }

    public bool DesignEngineAvailable() => true;

    /// <summary>
    /// Export and import are not provided: both return eJointStatus_UNKNOWN, and GetProcessingModes
    /// reports them as unavailable.
    /// </summary>
    public eJointStatus ExportJoint() => eJointStatus.eJointStatus_UNKNOWN;

    public void InitializeDesignModuleData()
    {
        if (m_joint == null)
            return;
        Utils.InitializeNAJointDesignData(m_joint, this);
    }

    /// <summary>
    /// Disposes and clears the settings and torsors dialogs created by GetUserSettingsPages and
    /// GetUserPages; either may be null, and each is handled on its own.
    /// </summary>
    public void FreeUserPages()
    {
        if (m_pSettingsPage != null)
        {
            m_pSettingsPage.Dispose();
            m_pSettingsPage = null;
        }

        if (m_pTorsorsPage == null)
            return;
        m_pTorsorsPage.Dispose();
        m_pTorsorsPage = null;
    }

    public void FreeUserTorsorsPage()
    {
        if (m_SimpleTorsorsPage == null)
            return;
        m_SimpleTorsorsPage.Dispose();
        m_SimpleTorsorsPage = null;
    }

    public bool GetFeatureName(ref string FeatureName)
    {
        FeatureName = "JOINT_DESIGN_NA";
        return true;
    }

    public void InvalidFeature(int reserved)
    {
    }

    public string GetExportName() => "";

    public string GetImportName() => "";

    /// <summary>
    /// The quick report is always the .txt file. Otherwise the ReportFormat setting picks the
    /// extension: 0 gives .rtf, any other value .html. As a side effect m_DetailedReportFormat is
    /// set to match, so a later run writes the same format.
    /// </summary>
    public string GetLastReportFilename(bool bQuickReportFilename)
    {
        if (bQuickReportFilename)
            return m_joint.GetModuleOutputFileName(this) + ".txt";
        if (Conversions.ToInteger(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"))) != 0)
        {
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
            return m_joint.GetModuleOutputFileName(this) + ".html";
        }

        m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
        return m_joint.GetModuleOutputFileName(this) + ".rtf";
    }

    /// <summary>
    /// Check and presize are always offered, import and export never. Load cases are offered when
    /// AutomaticValues is 0. If reading that value throws, load cases are reported as available and
    /// AutomaticValues is stored as 1.
    /// </summary>
    public void GetProcessingModes(
        out bool bCheckAvailable,
        out bool bPresizeAvailable,
        out bool bImportAvailable,
        out bool bExportAvailable,
        out bool bUseLoadCasesAvailable)
    {
        bCheckAvailable = true;
        bPresizeAvailable = true;
        bImportAvailable = false;
        bExportAvailable = false;
        try
        {
            bUseLoadCasesAvailable = Conversions.ToInteger(Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues")) == 0;
        }
        catch (Exception)
        {
            bUseLoadCasesAvailable = true;
            Joint.SetJointNSAModuleSpecificData(this, (object)1, "AutomaticValues");
        }
    }

    /// <summary>
    /// Builds the torsors dialog bound to this module and hands its window handle to a new rule
    /// page; the dialog stays in m_pTorsorsPage until FreeUserPages disposes it.
    /// </summary>
    public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
    {
        m_pTorsorsPage = new TorsorsDlg(true);
        m_pTorsorsPage.setJoint(this);
        RulePage rulePage = m_joint.CreateRulePage();
        rulePage.title = 88136;
        rulePage.hWnd = m_pTorsorsPage.Handle.ToInt32();
        pagesRet.Add(rulePage);
    }

    /// <summary>
    /// Same pattern as GetUserPages for the settings dialog, which also sets the property sheet
    /// prompt to the same numeric id used as the page title.
    /// </summary>
    public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
    {
        pPropSheetData.SheetPrompt = 88140;
        m_pSettingsPage = new NAStandardDlg(true);
        m_pSettingsPage.setJoint(this);
        RulePage rulePage = m_joint.CreateRulePage();
        rulePage.title = 88140;
        rulePage.hWnd = m_pSettingsPage.Handle.ToInt32();
        pagesSettingsRet.Add(rulePage);
    }

    /// <summary>
    /// Unlike the other pages, no rule page is created; the dialog's handle is written into the
    /// page supplied by the caller, and FreeUserTorsorsPage disposes it.
    /// </summary>
    public void GetUserTorsorsPage(RulePage pageRet)
    {
        m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
        m_SimpleTorsorsPage.setJoint(this);
        pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
    }

    public eJointStatus ImportJoint() => eJointStatus.eJointStatus_UNKNOWN;

    /// <summary>
    /// Creates a fresh report in the joint's units and re-creates m_UnitFormattableString with the
    /// same units, which is why every run calls this before anything uses GenericString.
    /// </summary>
    private JointDesignReport GenerateReportDescription()
    {
        JointDesignReport jointDesignReport1 = new JointDesignReport(new UnitsManager(m_joint.Units));
        jointDesignReport1.Name = Prompts.Instance["TubeBasePlate_ReportTitle"];
        m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
        if (m_NAStandard == NAStandard.LRFD)
            jointDesignReport1.SubTitle = Prompts.Instance["Standard_LRFD"];
        else
            jointDesignReport1.SubTitle = Prompts.Instance["Standard_ASD"];
        jointDesignReport1.AddDescription(Prompts.Instance["TubeBasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
        return jointDesignReport1;
    }

    /// <summary>
    /// Returns eJointStatus_UNKNOWN and writes no files when the input count is wrong or
    /// checkInputForces rejects the forces. Otherwise every load case is checked, the combined
    /// status is returned, and the conclusion and detailed report files are written.
    /// </summary>
    public eJointStatus CheckJoint()
    {
        eJointStatus eJointStatus = eJointStatus.eJointStatus_UNKNOWN;
        int nSecondaryConcreteObject = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0));
        // The joint must have exactly one input object (the column), or two when a secondary
        // concrete object is attached. Any other count returns eJointStatus_UNKNOWN and writes no
        // report.
        if (nSecondaryConcreteObject == 0 && m_joint.InputObjects.Count != 1 || nSecondaryConcreteObject == 1 && m_joint.InputObjects.Count != 2)
            return eJointStatus;
        // Must come first: it fills the force arrays, materials, concrete data and report settings
        // that everything below reads; true makes it take the base plate material from the created
        // base plate object.
        setDefaultValues(true, out bool _);
        JointDesignReport jointDesignReport = GenerateReportDescription();
        List<string> stringList = new List<string>();
        // Labels for the connected elements table: the column entry always, plus the concrete
        // element's name when a secondary concrete object is attached.
        stringList.Add(AstCrtlDb.Instance.readUPS_PRP(130001));
        if (nSecondaryConcreteObject == 1)
            stringList.Add(JointDesignUtils.UtilsBase.getConcreteElemNameForTable(m_joint.InputObjects[1]));
        JointDesignUtils.UtilsBase.addConnectedElements(jointDesignReport, m_joint, m_UnitFormattableString, stringList);
        JointDesignUtils.UtilsBase.addForcesAtEdges();
        // GenericString is valid here because GenerateReportDescription has just replaced
        // m_UnitFormattableString.
        JointDesignUtils.UtilsBase.addLoadingCases(jointDesignReport, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
        // Rejected forces end the run before any report file is generated.
        if (!JointDesignUtils.UtilsBase.checkInputForces(jointDesignReport, m_joint, this, m_DetailedReportFormat, m_sCaseName))
            return eJointStatus.eJointStatus_UNKNOWN;
        JointDesignUtils.UtilsBase.addJointDescription(jointDesignReport, this, m_UnitFormattableString);
        JointDesignUtils.UtilsBase.addJointDetailPictures(jointDesignReport, m_joint, this, m_DetailedReportFormat, "NATubeBasePlate_NSAModule");
        TubeBasePlateDesign.JointFillerData fillerData = new TubeBasePlateDesign.JointFillerData();
        readFillerData(ref fillerData);
        eJointStatus = eJointStatus.eJointStatus_OK;
        bool bCheck = true;
        // Each load case gets its own report section, and each check's status is combined into the
        // running status with bitwise OR.
        for (int nTorsorIndex = 0; nTorsorIndex < m_sCaseName.Length; ++nTorsorIndex)
        {
            jointDesignReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorIndex]));
            // Plate shape 0 is the rectangular plate with an upper and a side bolt group; any
            // other value uses the single round pattern.
            if (fillerData.nPlateShape == 0)
            {
                RectangularBoltPattern BoltPattern1;
                getBoltPatternUpper(fillerData, out BoltPattern1);
                RectangularBoltPattern BoltPattern2;
                getBoltPatternSide(fillerData, out BoltPattern2);
                // The side group is checked before the upper one. The column base check uses the
                // side pattern and must stay ahead of checkBasePlate, which reads the bearing
                // strength it stores.
                eJointStatus |= checkBoltsOnBeam(jointDesignReport, fillerData, BoltPattern2, false, nTorsorIndex);
                eJointStatus |= checkBoltsOnBeam(jointDesignReport, fillerData, BoltPattern1, true, nTorsorIndex);
                eJointStatus |= checkColumnBases(jointDesignReport, BoltPattern2, fillerData, nTorsorIndex);
                // bCheck is true here, so checkBasePlate only verifies the plate and leaves the
                // PlateThick1 parameter alone.
                eJointStatus |= checkBasePlate(jointDesignReport, fillerData, BoltPattern2, false, bCheck, nTorsorIndex);
                eJointStatus |= checkBasePlate(jointDesignReport, fillerData, BoltPattern1, true, bCheck, nTorsorIndex);
                eJointStatus |= checkWeldOnBeam(jointDesignReport, fillerData, nTorsorIndex);
            }
            else
            {
                RectangularBoltPattern BoltPattern;
                getBoltPatternRound(fillerData, out BoltPattern);
                eJointStatus |= checkBoltsOnBeam(jointDesignReport, fillerData, BoltPattern, true, nTorsorIndex);
                eJointStatus |= checkColumnBases(jointDesignReport, BoltPattern, fillerData, nTorsorIndex);
                eJointStatus |= checkBasePlate(jointDesignReport, fillerData, BoltPattern, true, bCheck, nTorsorIndex);
                eJointStatus |= checkWeldOnBeam(jointDesignReport, fillerData, nTorsorIndex);
            }
        }
        // After all load cases: connection capacity, weld thickness list and conclusion go into
        // the report, followed by the two report files.
        JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(m_joint, this, jointDesignReport);
        NAUtils.setConnectionCappacity(jointDesignReport, GenericString);
        NAUtils.addWeldsThickness(jointDesignReport, m_UnitFormattableString, m_WeldsThickness);
        JointDesignUtils.UtilsBase.addConclusion(jointDesignReport, eJointStatus);
        jointDesignReport.SetSupportMathMl(true);
        jointDesignReport.SetDisplayFormula(m_DisplayOptions);
        // The ConclusionReportFormat setting chooses between the full conclusion text and the
        // short text; both are written to the same .txt name.
        if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
            jointDesignReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
        else
            jointDesignReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
        if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
            jointDesignReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
        else
            jointDesignReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
        return eJointStatus;
    }

    /// <summary>
    /// Same entry test and flow as CheckJoint, but the bolt and weld steps enlarge their sizes
    /// until they pass and checkBasePlate writes the thickness it obtains, all saved to joint
    /// parameters.
    /// </summary>
    public eJointStatus PresizeJoint()
    {
        eJointStatus eJointStatus = eJointStatus.eJointStatus_UNKNOWN;
        int nSecondaryConcreteObject = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0));
        if (nSecondaryConcreteObject == 0 && m_joint.InputObjects.Count != 1 || nSecondaryConcreteObject == 1 && m_joint.InputObjects.Count != 2)
            return eJointStatus;
        // false makes setDefaultValues take the base plate material from the defaults instead of a
        // created object.
        setDefaultValues(false, out bool _);
        // With no load cases, checkInputForces is still called on a throw-away report for its own
        // handling, and the run ends with eJointStatus_UNKNOWN and no report files.
        if (m_sCaseName.Length == 0)
        {
            JointDesignUtils.UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, m_sCaseName);
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        TubeBasePlateDesign.JointFillerData fillerData = new TubeBasePlateDesign.JointFillerData();
        // Called before readFillerData so the anchor parameters are marked as situation parameters
        // before they are read.
        setSituationPresizeValues(ref fillerData);
        readFillerData(ref fillerData);
        // All three patterns are built once from the starting diameter; presizeBoltsOnBeam
        // rebuilds the one it receives by reference whenever it changes the diameter.
        RectangularBoltPattern BoltPattern1;
        getBoltPatternUpper(fillerData, out BoltPattern1);
        RectangularBoltPattern BoltPattern2;
        getBoltPatternSide(fillerData, out BoltPattern2);
        RectangularBoltPattern BoltPattern3;
        getBoltPatternRound(fillerData, out BoltPattern3);
        m_bRedoAllChecking = false;
        bool bCheck = false;
        do
        {
            m_bRedoAllChecking = false;
            eJointStatus = eJointStatus.eJointStatus_OK;
            JointDesignReport jointDesignReport = GenerateReportDescription();
            List<string> stringList = new List<string>();
            stringList.Add(AstCrtlDb.Instance.readUPS_PRP(130001));
            if (nSecondaryConcreteObject == 1)
                stringList.Add(JointDesignUtils.UtilsBase.getConcreteElemNameForTable(m_joint.InputObjects[1]));
            JointDesignUtils.UtilsBase.addConnectedElements(jointDesignReport, m_joint, m_UnitFormattableString, stringList);
            JointDesignUtils.UtilsBase.addForcesAtEdges();
            JointDesignUtils.UtilsBase.addLoadingCases(jointDesignReport, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
            JointDesignUtils.UtilsBase.addJointDescription(jointDesignReport, this, m_UnitFormattableString);
            JointDesignUtils.UtilsBase.addJointDetailPictures(jointDesignReport, m_joint, this, m_DetailedReportFormat, "NATubeBasePlate_NSAModule");
            // Load cases run in order. Because fillerData is passed by reference to
            // presizeBoltsOnBeam, a diameter raised for one group or one case is the starting size
            // for the next group and the next case.
            for (int nTorsorIndex = 0; nTorsorIndex < m_sCaseName.Length; ++nTorsorIndex)
            {
                jointDesignReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorIndex]));
                if (fillerData.nPlateShape == 0)
                {
                    // In the rectangular case the side group is presized first, so the upper group
                    // starts from whatever diameter the side group needed.
                    eJointStatus |= presizeBoltsOnBeam(ref fillerData, ref BoltPattern2, jointDesignReport, false, nTorsorIndex);
                    eJointStatus |= presizeBoltsOnBeam(ref fillerData, ref BoltPattern1, jointDesignReport, true, nTorsorIndex);
                    eJointStatus |= checkColumnBases(jointDesignReport, BoltPattern2, fillerData, nTorsorIndex);
                    // bCheck is false, so each checkBasePlate call writes the plate thickness it
                    // obtains to the PlateThick1 parameter.
                    eJointStatus |= checkBasePlate(jointDesignReport, fillerData, BoltPattern2, false, bCheck, nTorsorIndex);
                    eJointStatus |= checkBasePlate(jointDesignReport, fillerData, BoltPattern1, true, bCheck, nTorsorIndex);
                    eJointStatus |= presizeWeldOnBeam(jointDesignReport, fillerData, nTorsorIndex);
                }
                else
                {
                    eJointStatus |= presizeBoltsOnBeam(ref fillerData, ref BoltPattern3, jointDesignReport, true, nTorsorIndex);
                    eJointStatus |= checkColumnBases(jointDesignReport, BoltPattern3, fillerData, nTorsorIndex);
                    eJointStatus |= checkBasePlate(jointDesignReport, fillerData, BoltPattern3, true, bCheck, nTorsorIndex);
                    eJointStatus |= presizeWeldOnBeam(jointDesignReport, fillerData, nTorsorIndex);
                }
            }
            JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(m_joint, this, jointDesignReport);
            NAUtils.setConnectionCappacity(jointDesignReport, GenericString);
            NAUtils.addWeldsThickness(jointDesignReport, m_UnitFormattableString, m_WeldsThickness);
            JointDesignUtils.UtilsBase.addConclusion(jointDesignReport, eJointStatus);
            jointDesignReport.SetSupportMathMl(true);
            jointDesignReport.SetDisplayFormula(m_DisplayOptions);
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                jointDesignReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                jointDesignReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                jointDesignReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                jointDesignReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
        }
        while (m_bRedoAllChecking);
        return eJointStatus;
    }

    public void ShowAutoConnectionSituationPages(bool bReadOnly)
    {
        TubeBasePlateParametersDlg parametersDlg = new TubeBasePlateParametersDlg();
        parametersDlg.setJoint(this, bReadOnly);
        parametersDlg.ShowDialog();
    }

    private UnitFormattableString GenericString => m_UnitFormattableString;

    public int RecalculateSimpleMaxTorsor
    {
        get => m_nRecalculateSimpleMaxTorsor;
        set => m_nRecalculateSimpleMaxTorsor = value;
    }

    /// <summary>
    /// Calls useSituationParameter for the four anchor keys that readFillerData reads next and
    /// presizeBoltsOnBeam rewrites; fillerData itself is not touched.
    /// </summary>
    private void setSituationPresizeValues(ref TubeBasePlateDesign.JointFillerData fillerData)
    {
        JointDesignUtils.Utils.useSituationParameter(m_joint, "AnchorType");
        JointDesignUtils.Utils.useSituationParameter(m_joint, "AnchorGrade");
        JointDesignUtils.Utils.useSituationParameter(m_joint, "AnchorAssembly");
        JointDesignUtils.Utils.useSituationParameter(m_joint, "AnchorDiameter");
    }

    /// <summary>
    /// Fills fillerData from joint parameters. Missing values fall back to defaults derived from
    /// the column profile. For example, with tube width 100 and height 200, PlateLength defaults to
    /// 300, PlateWidth to 600, VerticalDistance to 100 and BoltsHorDistance to 200.
    /// </summary>
    private void readFillerData(ref TubeBasePlateDesign.JointFillerData fillerData)
    {
        double dTubeHeight = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kProfHeight);
        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        fillerData.nPlateShape = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "PlateShape", 0));
        fillerData.dThicknessPlate1 = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "PlateThick1", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")));
        int nUseRealAnchor = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "UseRealAnchor", 0));
        // With UseRealAnchor set to 1, the anchor fallbacks come from the anchor defaults set
        // named by AnchorDefaultKey; any other value takes them from the defaults group 402.
        if (1 == nUseRealAnchor)
        {
            int DefaultsID = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
            ASDefaultsProvider.Instance.GetAnchorDefaults(DefaultsID, out string strType, out string strAssembly, out string strGrade, out double dfDiameter, out double _);
            fillerData.dfAnchorDiameter = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorDiameter", dfDiameter));
            fillerData.strAnchorType = Conversions.ToString(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorType", strType));
            fillerData.strAnchorGrade = Conversions.ToString(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorGrade", strGrade));
            fillerData.strAnchorAssembly = Conversions.ToString(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorAssembly", strAssembly));
        }
        else
        {
            fillerData.dfAnchorDiameter = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(402, "Diameter")));
            fillerData.strAnchorType = Conversions.ToString(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorType", ASDefaultsProvider.Instance.GetDefaultString(402, "Standard")));
            fillerData.strAnchorGrade = Conversions.ToString(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorGrade", ASDefaultsProvider.Instance.GetDefaultString(402, "Material")));
            fillerData.strAnchorAssembly = Conversions.ToString(JointDesignUtils.Utils.getJointParameter(m_joint, "AnchorAssembly", ASDefaultsProvider.Instance.GetDefaultString(402, "Set")));
        }

        // PlateLength defaults from the tube width and PlateWidth from the tube height, each
        // multiplied by three.
        fillerData.dPlateLength = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "PlateLength", (3.0 * dTubeWidth)));
        fillerData.dPlateWidth = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "PlateWidth", (3.0 * dTubeHeight)));
        fillerData.nUpperVertLayout = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltLayoutVert", 1));
        fillerData.dUpperVertDistance = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "VerticalDistance", (dTubeHeight / 2.0)));
        fillerData.dUpperVertEdgeDistance = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "VerticalEdge", (dTubeHeight / 2.0)));
        fillerData.nUpperNumberOfBoltsSide1 = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsHoriz", 2));
        fillerData.dUpperHorizDistance = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsHorDistance", dTubeHeight));
        fillerData.dUpperHorizEdgeDistance1 = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "Edge1Hor", dTubeWidth));
        fillerData.dUpperHorizEdgeDistance2 = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "Edge2Hor", dTubeWidth));
        fillerData.nSideHorizLayout = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "SideHorizLayout", 1));
        fillerData.dSideHorizDistance = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "SideHorizDistance", (dTubeWidth / 2.0)));
        fillerData.dSideHorizEdgeDistance = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "SideHorizEdge", (dTubeWidth / 2.0)));
        fillerData.nSideNumberOfBoltsSide1 = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltNoAlongS1", 2));
        fillerData.dSideDistance = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltDistAlongS1", dTubeHeight));
        fillerData.dSideEdgeDistance1 = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltEdgeDist1", (dTubeHeight / 2.0)));
        fillerData.dSideEdgeDistance2 = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "BoltEdgeDist2", (dTubeHeight / 2.0)));
        fillerData.dWeldEndplateTubeValue = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "WeldThick1", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));
    }

    /// <summary>
    /// Loads the run's settings and forces into the fields. Configuration data gives the starting
    /// values, each setting is then read from the joint's module data with that value as fallback,
    /// and finally the forces, their plate projections and both materials are set.
    /// </summary>
    private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
    {
        // Supplies the configuration fallbacks and, through its out arguments, starting values for
        // m_nDefaultUniformLoad and m_nBoltCheckMethod, which are then read from the joint's
        // module data below.
        AstorJointsCalculation.Instance.getConfigurationData(1, out string sWeldElectrode, out int nConfigNAStandard, out m_nDefaultUniformLoad, out int nConfigUFLType, out int nConfigMomentType, out m_nBoltCheckMethod);
        int nDefaultNAStandard = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nConfigNAStandard));
        m_nDefaultUniformLoad = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad));
        int nUFLType = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nConfigUFLType));
        sWeldElectrode = Conversions.ToString(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode));
        int nBoltThreadCondition = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0));
        int nMomentType = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nConfigMomentType));
        m_nBoltCheckMethod = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod));
        int nReportFormat = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat")));
        int nConclusionReportFormat = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat")));
        m_DisplayOptions = (AstDocReport.eDisplayOptions)Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions")));
        // Each integer setting maps to a two-way choice: 0 selects the first option and any other
        // value the second, for example ReportFormat 2 gives the HTML report.
        if (nBoltThreadCondition == 0)
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
        else
            m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
        if (nConclusionReportFormat == 0)
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
        else
            m_ConclusionReportFormat = eTextReportFormat.eShortFormat;
        if (nDefaultNAStandard == 0)
            m_NAStandard = NAStandard.LRFD;
        else
            m_NAStandard = NAStandard.ASD;
        if (nReportFormat == 0)
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
        else
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
        // With a secondary concrete object, its material (the last input object) is converted to a
        // class index and stored as ConcreteClass when recognized; -1 leaves the stored class
        // unchanged.
        if (Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0)) != 0)
        {
            m_sConcreteClass = ((IEqualPartObject)m_joint.InputObjects[m_joint.InputObjects.Count - 1]).Material.ToString();
            int concreteClass = JointDesignUtils.Utils.getConcreteClass(m_sConcreteClass);
            if (concreteClass > -1)
                m_joint.SetJointNSAModuleSpecificData(this, concreteClass, "ConcreteClass");
        }

        // The class is read back from the joint and turned into a name, so the class used by
        // checkColumnBases is the stored one, including when the material just read was not
        // recognized.
        int nConcreteClass = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", JointDesignUtils.Utils.getDefaultConcreteClass()));
        m_sConcreteClass = JointDesignUtils.Utils.getConcreteClass(nConcreteClass);
        try
        {
            // SupportArea is kept as text; the default "0" parses to 0, and text that does not
            // parse gives 100.
            string strData = Conversions.ToString(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "SupportArea", "0"));
            m_dSupportArea = double.Parse(strData);
        }
        catch (Exception)
        {
            m_dSupportArea = 100.0;
        }

        // Reset to metric before getDesignSystem so a joint that does not set the system gets
        // ELMetric.
        m_DesignSystem = DesignSystem.ELMetric;
        JointDesignUtils.Utils.getDesignSystem(m_joint, ref m_DesignSystem);
        m_dfFEXX = JointDesignUtils.Utils.getFEXXValue(sWeldElectrode);
        // AutomaticValues defaults to 1 (automatic forces) unless the joint uses detailed torsors,
        // in which case it defaults to 0 (load cases).
        int nDefaultAutomaticValues = 1;
        if (m_joint.UseDetailedTorsors)
            nDefaultAutomaticValues = 0;
        int nAutomaticValues = Conversions.ToInteger(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nDefaultAutomaticValues));
        // Capacities of the column profile itself, which is passed as both members; the axial
        // force output is used only in automatic mode.
        JointDesignUtils.Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[0], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out double dfAxialForce);
        // Automatic mode makes one load case from capacities. For example, DefaultUniformLoad 1,
        // UFLType 0 and MomentType 1 give shear m_dfTRPlastic, moment m_dfMElastic and the
        // computed axial force; the single case name stays null.
        if (1 == nAutomaticValues)
        {
            bShowLoadCaseName = false;
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfM = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];
            m_sCaseName = new string[1];
            // DefaultUniformLoad 0 takes the shear from m_dfVR; otherwise UFLType selects the
            // plastic (0) or elastic value.
            if (m_nDefaultUniformLoad == 0)
                m_dfV[0] = m_dfVR;
            else if (nUFLType == 0)
                m_dfV[0] = m_dfTRPlastic;
            else
                m_dfV[0] = m_dfTRElastic;
            if (nMomentType == 0)
                m_dfM[0] = m_dfMPlastic;
            else
                m_dfM[0] = m_dfMElastic;
            m_dfP[0] = dfAxialForce;
        }
        else
        {
            bShowLoadCaseName = true;
            // Load-case mode takes moments, axial forces, shears and names from the joint's
            // loading cases; the projection arrays are then sized to the returned case count.
            JointDesignUtils.Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 0);
            m_dfP_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];
            // A single case whose name starts with "SimpleMax" hides the case name; both callers
            // discard bShowLoadCaseName.
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;
        }

        // The plate coordinate system is built once and used to project each case's shear and
        // axial force; moments are kept as given.
        computeVectors(out ICS3d csPlate);
        for (int i = 0; i < m_sCaseName.Length; ++i)
            JointDesignUtils.Utils.getCombinedForcesDataForFrontPlSplice((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[0], csPlate, false, m_dfV[i], m_dfP[i], out m_dfV_proj[i], out m_dfP_proj[i]);
        m_ColumnMaterial = new JointDesignUtils.Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
        // When checking, the material of the first created object whose role name is "Baseplate"
        // is used; with no created objects or no match, the defaults material stays. Example:
        // three created objects with the base plate at index 1 stop the scan at index 1.
        if (bUsedForChecking)
        {
            string sBasePlateMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
            int i = 0;
            // The guard skips the scan when CreatedObjects is empty; inside, the scan stops at a
            // match or after the last index.
            if (m_joint.CreatedObjects.Count - 1 >= 0)
            {
                do
                {
                    if (((IRole)m_joint.CreatedObjects[i].RoleObject).Name.ToString() == "Baseplate")
                    {
                        sBasePlateMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        break;
                    }
                    if (i == m_joint.CreatedObjects.Count - 1)
                        break;
                    ++i;
                }
                while (true);
            }
            m_BasePlateMaterial = new JointDesignUtils.Material(sBasePlateMaterial);
        }
        else
            m_BasePlateMaterial = new JointDesignUtils.Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
    }

    /// <summary>The pattern of the group that CheckJoint checks: upper or side on a rectangular plate, else the round one.</summary>
    private void getBoltPattern(TubeBasePlateDesign.JointFillerData fillerData, bool bUpper, out RectangularBoltPattern boltPattern)
    {
        if (fillerData.nPlateShape != 0)
            getBoltPatternRound(fillerData, out boltPattern);
        else if (bUpper)
            getBoltPatternUpper(fillerData, out boltPattern);
        else
            getBoltPatternSide(fillerData, out boltPattern);
    }

    /// <summary>
    /// Side group on a rectangular plate: two rows of bolts, one on each side of the tube, with
    /// nSideNumberOfBoltsSide1 bolts per row. A count of 0 or less gives an empty 0-by-0 pattern
    /// and sets no distances.
    /// </summary>
    private void getBoltPatternSide(
        TubeBasePlateDesign.JointFillerData fillerData,
        out RectangularBoltPattern boltPattern)
    {
        int DistRowsNumber = 2;
        int nNumberOfBolts = fillerData.nSideNumberOfBoltsSide1;
        if (nNumberOfBolts > 0)
            boltPattern = new RectangularBoltPattern(m_DesignSystem, DistRowsNumber, nNumberOfBolts, fillerData.dfAnchorDiameter, 1);
        else
        {
            boltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dfAnchorDiameter, 1);
            return;
        }

        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        boltPattern.IntermedDistRows[0] = fillerData.dSideHorizEdgeDistance;
        // Layout 0 takes SideHorizDistance as the gap between the two rows. Any other layout
        // measures it from each tube face, so the gap is twice the distance plus the tube width;
        // for example distance 50 and width 100 give 200.
        if (fillerData.nSideHorizLayout == 0)
            boltPattern.IntermedDistRows[1] = fillerData.dSideHorizDistance;
        else
            boltPattern.IntermedDistRows[1] = 2.0 * fillerData.dSideHorizDistance + dTubeWidth;
        boltPattern.IntermedDistRows[2] = fillerData.dSideHorizEdgeDistance;
        // Column gaps run edge, then one spacing between each pair of bolts, then the far edge;
        // for example 3 bolts give edge1, spacing, spacing, edge2.
        if (nNumberOfBolts > 1)
        {
            boltPattern.IntermedDistCols[0] = fillerData.dSideEdgeDistance1;
            for (int i = 1; i <= nNumberOfBolts - 1; ++i)
                boltPattern.IntermedDistCols[i] = fillerData.dSideDistance;
            boltPattern.IntermedDistCols[nNumberOfBolts] = fillerData.dSideEdgeDistance2;
        }
        else
        {
            // A single bolt per row is centered: both gaps are half the plate width.
            boltPattern.IntermedDistCols[0] = fillerData.dPlateWidth / 2.0;
            boltPattern.IntermedDistCols[1] = boltPattern.IntermedDistCols[0];
        }
    }

    /// <summary>
    /// Upper group, the mirror of the side group: nUpperNumberOfBoltsSide1 rows in two columns,
    /// with the row gaps from the horizontal distances and the column gap from the vertical layout.
    /// A count of 0 or less gives an empty pattern.
    /// </summary>
    private void getBoltPatternUpper(
        TubeBasePlateDesign.JointFillerData fillerData,
        out RectangularBoltPattern boltPattern)
    {
        int nNumberOfBolts = fillerData.nUpperNumberOfBoltsSide1;
        int DistColsNumber = 2;
        if (nNumberOfBolts > 0)
            boltPattern = new RectangularBoltPattern(m_DesignSystem, nNumberOfBolts, DistColsNumber, fillerData.dfAnchorDiameter, 1);
        else
        {
            boltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dfAnchorDiameter, 1);
            return;
        }

        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        if (nNumberOfBolts > 1)
        {
            boltPattern.IntermedDistRows[0] = fillerData.dUpperHorizEdgeDistance1;
            for (int i = 1; i <= nNumberOfBolts - 1; ++i)
                boltPattern.IntermedDistRows[i] = fillerData.dUpperHorizDistance;
            boltPattern.IntermedDistRows[nNumberOfBolts] = fillerData.dUpperHorizEdgeDistance2;
        }
        else
        {
            // A single row is centered along the plate length.
            boltPattern.IntermedDistRows[0] = fillerData.dPlateLength / 2.0;
            boltPattern.IntermedDistRows[1] = boltPattern.IntermedDistRows[0];
        }

        boltPattern.IntermedDistCols[0] = fillerData.dUpperVertEdgeDistance;
        // Layout 0 uses the vertical distance as the gap; any other layout adds the tube width to
        // twice the distance, as in the side group.
        if (fillerData.nUpperVertLayout == 0)
            boltPattern.IntermedDistCols[1] = fillerData.dUpperVertDistance;
        else
            boltPattern.IntermedDistCols[1] = 2.0 * fillerData.dUpperVertDistance + dTubeWidth;
        boltPattern.IntermedDistCols[2] = fillerData.dUpperVertEdgeDistance;
    }

    /// <summary>
    /// Round plate: the bolts sit on a circle and are stored as a square pattern of n+1 rows and
    /// n+1 columns, where n is nUpperNumberOfBoltsSide1. A count of 0 or less gives an empty
    /// pattern.
    /// </summary>
    private void getBoltPatternRound(
        TubeBasePlateDesign.JointFillerData fillerData,
        out RectangularBoltPattern boltPattern)
    {
        int nNumberOfBolts = fillerData.nUpperNumberOfBoltsSide1;
        int DistColsNumber = fillerData.nUpperNumberOfBoltsSide1;
        if (nNumberOfBolts > 0)
            boltPattern = new RectangularBoltPattern(m_DesignSystem, (nNumberOfBolts + 1), (DistColsNumber + 1), fillerData.dfAnchorDiameter, 1);
        else
        {
            boltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dfAnchorDiameter, 1);
            return;
        }

        ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        // The bolt circle lies the vertical edge distance inside the plate's outer radius, and
        // dChord is the straight distance between neighbouring bolts. Example: plate width 400,
        // edge 50 and 4 bolts give radius 150 and chord 2·150·sin 45° ≈ 212.13, so the row gaps
        // read 50, 212.13 four times, then 50.
        double dRadius = fillerData.dPlateWidth / 2.0 - fillerData.dUpperVertEdgeDistance;
        double dChord = 2.0 * dRadius * Math.Sin(Math.PI / nNumberOfBolts);
        boltPattern.IntermedDistRows[0] = fillerData.dUpperVertEdgeDistance;
        for (int i = 1; i <= fillerData.nUpperNumberOfBoltsSide1; ++i)
            boltPattern.IntermedDistRows[i] = dChord;
        boltPattern.IntermedDistRows[fillerData.nUpperNumberOfBoltsSide1 + 1] = fillerData.dUpperVertEdgeDistance;
        boltPattern.IntermedDistCols[0] = fillerData.dUpperVertEdgeDistance;
        for (int i = 1; i <= fillerData.nUpperNumberOfBoltsSide1; ++i)
            boltPattern.IntermedDistCols[i] = dChord;
        boltPattern.IntermedDistCols[fillerData.nUpperNumberOfBoltsSide1 + 1] = fillerData.dUpperVertEdgeDistance;
    }

    /// <summary>
    /// Checks plate bending for one group and one load case with the case's raw axial force and
    /// moment. When bCheck is false, the thickness the check ends with is written to the
    /// PlateThick1 joint parameter; the change to fillerData stays local, since the struct is
    /// passed by value.
    /// </summary>
    private eJointStatus checkBasePlate(
        JointDesignReport Report,
        TubeBasePlateDesign.JointFillerData fillerData,
        RectangularBoltPattern BoltPattern,
        bool bUpper,
        bool bCheck,
        int nTorsorIndex)
    {
        eJointStatus eJointStatus = eJointStatus.eJointStatus_OK;
        // An IntermedDistCols array with a single entry means the group has no bolts; the check is
        // skipped and reports nothing.
        if (BoltPattern.IntermedDistCols.Length == 1)
            return eJointStatus;
        if (fillerData.nPlateShape == 0)
        {
            if (bUpper)
                Report.AddChapter(Prompts.Instance["JCheck_BasePlateVerificationUpper"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_BasePlateVerificationSide"]);
        }
        else
            Report.AddChapter(Prompts.Instance["JCheck_BasePlateVerification"]);
        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        EndPlateStrengthCheck strengthCheck = new EndPlateStrengthCheck(NAJoints.TubeBasePlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, fillerData.dThicknessPlate1, 1.0, fillerData.dPlateLength, fillerData.dPlateWidth, m_BasePlateMaterial, dTubeWidth, 0.0);
        strengthCheck.BeamFlange = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kFlange);
        ((IBeam)m_joint.InputObjects[0]).getProfType().getSectionClass(out string _, out string _, out string _);
        // The anchor rod lever is the same moment arm the bolt check uses for this group.
        strengthCheck.AnchorRod = getMomentArm(fillerData, bUpper);
        // Shape 1 takes the area of a circle with the tube width as diameter (width 200 gives
        // about 31416); any other shape uses plate length times width.
        if (1 == fillerData.nPlateShape)
            strengthCheck.PlateArea = 3.1415926535897931 * dTubeWidth * dTubeWidth / 4.0;
        else
            strengthCheck.PlateArea = fillerData.dPlateLength * fillerData.dPlateWidth;
        if (fillerData.nPlateShape == 0)
        {
            strengthCheck.PlateIsRound = false;
            if (bUpper)
                strengthCheck.SideBolts = false;
            else
                strengthCheck.SideBolts = true;
        }
        else
        {
            strengthCheck.PlateIsRound = true;
            strengthCheck.SideBolts = false;
        }

        strengthCheck.UsedForChecking = bCheck;
        // Bearing strength from the checkColumnBases call that runs just before this one for the
        // same load case.
        strengthCheck.NominalBearingStrength = m_dNominalBearingStrength;
        eJointStatus = strengthCheck.Check_BasePlateResistanceAtBending(m_dfP[nTorsorIndex], m_dfM[nTorsorIndex]) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        if (!bCheck)
        {
            fillerData.dThicknessPlate1 = strengthCheck.PlateThickness;
            m_joint.SetJointParam(fillerData.dThicknessPlate1, "PlateThick1");
        }

        return eJointStatus;
    }

    /// <summary>
    /// Bolt check for one group and one load case. The plate and the column flange are the two
    /// connected parts, with thicknesses and Fu values at index 0 and 1.
    /// </summary>
    private eJointStatus checkBoltsOnBeam(
        JointDesignReport Report,
        TubeBasePlateDesign.JointFillerData fillerData,
        RectangularBoltPattern BoltPattern,
        bool bUpper,
        int nTorsorsIndex)
    {
        eJointStatus eJointStatus = eJointStatus.eJointStatus_OK;
        // As in checkBasePlate, a single column distance means an empty group, which passes
        // without a report chapter.
        if (BoltPattern.IntermedDistCols.Length == 1)
            return eJointStatus;
        double[] dfPLFU = new double[2];
        double[] dfPLT = new double[2];
        dfPLT[0] = fillerData.dThicknessPlate1;
        dfPLT[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kFlange);
        dfPLFU[0] = m_BasePlateMaterial.Fu;
        dfPLFU[1] = m_ColumnMaterial.Fu;
        if (fillerData.nPlateShape == 0)
        {
            if (bUpper)
                Report.AddChapter(Prompts.Instance["JCheck_UpperBoltChecking"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_SideBoltChecking"]);
        }
        else
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
        BoltStrengthCheck boltStrengthCheck = new BoltStrengthCheck(NAJoints.TubeBasePlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfPLFU, dfPLT, true, 0.0);
        boltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
        boltStrengthCheck.BoltStandard = fillerData.strAnchorType;
        boltStrengthCheck.BoltMaterial = fillerData.strAnchorGrade;
        boltStrengthCheck.NumberOfIdenticalConnObjs = 1;
        boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
        boltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
        boltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
        boltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;
        // Edge distance, bolt count and lever arm come from the same helpers that
        // presizeBoltsOnBeam uses, so a check and a presize see the same geometry.
        boltStrengthCheck.DistFlangeBolt = getNearestDistance(fillerData, bUpper);
        boltStrengthCheck.NumberOfBolts = getNumberOfBolts(fillerData, bUpper);
        boltStrengthCheck.MomentArm = getMomentArm(fillerData, bUpper);
        // Zero or negative axial force marks the group as loaded in shear only.
        if (m_dfP[nTorsorsIndex] < 0.0 || JointDesignUtils.Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
            boltStrengthCheck.OnlyShearForceExists = true;
        // Both verifications run and both write to the report, but the status returned is that of
        // the combined-forces check, which uses the case moment and the projected axial force and
        // shear.
        eJointStatus = boltStrengthCheck.VerifyConditions() != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus = boltStrengthCheck.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        return eJointStatus;
    }

    /// <summary>
    /// Rectangular groups have two lines of bolts, so the per-line count is doubled (3 upper bolts
    /// give 6); a round pattern uses the count as given.
    /// </summary>
    private int getNumberOfBolts(
        TubeBasePlateDesign.JointFillerData fillerData,
        bool bUpper)
    {
        if (fillerData.nPlateShape == 0)
        {
            if (bUpper)
                return fillerData.nUpperNumberOfBoltsSide1 * 2;
            return fillerData.nSideNumberOfBoltsSide1 * 2;
        }
        return fillerData.nUpperNumberOfBoltsSide1;
    }

    /// <summary>
    /// Checks bearing of the plate on concrete for the case's axial force with the same plate area
    /// rule as checkBasePlate. It always adds a chapter, even for an empty pattern, and stores the
    /// nominal bearing strength for the following checkBasePlate call.
    /// </summary>
    private eJointStatus checkColumnBases(
        JointDesignReport Report,
        RectangularBoltPattern BoltPattern,
        TubeBasePlateDesign.JointFillerData fillerData,
        int nTorsorsIndex)
    {
        double[] dfPPFU = new double[2];
        double[] dfPLT = new double[2];
        dfPLT[0] = fillerData.dThicknessPlate1;
        dfPLT[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kFlange);
        dfPPFU[0] = m_BasePlateMaterial.Fu;
        dfPPFU[1] = m_ColumnMaterial.Fu;
        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        Report.AddChapter(Prompts.Instance["ColumnVerification"]);
        BoltStrengthCheck boltStrengthCheck = new BoltStrengthCheck(NAJoints.TubeBasePlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfPPFU, dfPLT, true, 0.0);
        if (1 == fillerData.nPlateShape)
            boltStrengthCheck.PlateArea = 3.1415926535897931 * dTubeWidth * dTubeWidth / 4.0;
        else
            boltStrengthCheck.PlateArea = fillerData.dPlateLength * fillerData.dPlateWidth;
        boltStrengthCheck.ConcreteClass = m_sConcreteClass;
        boltStrengthCheck.SupportArea = m_dSupportArea;
        eJointStatus x = boltStrengthCheck.ColumnBasesAndBearingOnConcrete(m_dfP[nTorsorsIndex]) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        m_dNominalBearingStrength = boltStrengthCheck.NominalBearingStrength;
        return x;
    }

    /// <summary>
    /// Lever arm from the tube center. Rectangular plates add half the tube width to the nearest
    /// bolt distance. Round plates add it only for vertical layout 1; otherwise the vertical
    /// distance is used unchanged.
    /// </summary>
    private double getMomentArm(
        TubeBasePlateDesign.JointFillerData fillerData,
        bool bUpper)
    {
        double dMomentArm = 0.0;
        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        if (fillerData.nPlateShape == 0)
            return getNearestDistance(fillerData, bUpper) + dTubeWidth / 2.0;
        if (1 == fillerData.nUpperVertLayout)
            dMomentArm = fillerData.dUpperVertDistance + dTubeWidth / 2.0;
        else
            dMomentArm = fillerData.dUpperVertDistance;
        return dMomentArm;
    }

    /// <summary>
    /// Distance from the tube to the nearest bolt line. With layout 1 the stored distance is used
    /// directly; otherwise it is taken as measured across the tube, so half of it minus half the
    /// tube width remains, for example 300 and 100 give 100.
    /// </summary>
    private double getNearestDistance(TubeBasePlateDesign.JointFillerData fillerData, bool bUpper)
    {
        double dTubeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        if (fillerData.nPlateShape == 0)
        {
            if (bUpper)
            {
                if (1 == fillerData.nUpperVertLayout)
                    return fillerData.dUpperVertDistance;
                return fillerData.dUpperVertDistance / 2.0 - dTubeWidth / 2.0;
            }
            if (1 == fillerData.nSideHorizLayout)
                return fillerData.dSideHorizDistance;
            return fillerData.dSideHorizDistance / 2.0 - dTubeWidth / 2.0;
        }
        // Round plates follow the same rule but return double.MaxValue when the result is
        // negative, for example distance 80 with width 100 gives −10 and therefore MaxValue.
        double dNearestDistance;
        if (1 == fillerData.nUpperVertLayout)
            dNearestDistance = fillerData.dUpperVertDistance;
        else
            dNearestDistance = (fillerData.dUpperVertDistance - ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth)) / 2.0;
        return dNearestDistance < 0.0 ? 1.7976931348623157E+308 : dNearestDistance;
    }

    /// <summary>
    /// Checks the weld between plate and column for one load case against the resultant of shear
    /// and axial force; the moment is not part of this force. The thickness is recorded for the
    /// report on load case 0 only.
    /// </summary>
    private eJointStatus checkWeldOnBeam(
        JointDesignReport Report,
        TubeBasePlateDesign.JointFillerData fillerData,
        int nTorsorsIndex)
    {
        double dWeldThickness = fillerData.dWeldEndplateTubeValue;
        // Weld length is the circumference of a circle with the tube width as diameter, for
        // example width 100 gives about 314.16.
        double dWeldLength = Math.PI * ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        int numSides = 1;
        double[] dPPT = new double[2];
        dPPT[0] = fillerData.dThicknessPlate1;
        dPPT[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWeb);
        double[] dPPFU = new double[2];
        dPPFU[0] = m_BasePlateMaterial.Fu;
        dPPFU[1] = m_ColumnMaterial.Fu;
        Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
        WeldStrengthCheck weldStrengthCheck = new WeldStrengthCheck(NAJoints.TubeBasePlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dWeldLength, dWeldThickness, m_dfFEXX, numSides, dPPT, dPPFU, false);
        weldStrengthCheck.NumberOfIdenticalConnObjs = 1;
        weldStrengthCheck.doCheckMaxWeldSize = false;
        eJointStatus eJointStatus = weldStrengthCheck.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        if (nTorsorsIndex == 0)
        {
            m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnMain"], Thickness = dWeldThickness });
        }

        return eJointStatus;
    }

    /// <summary>
    /// Finds a weld size that passes for one load case, saves it as WeldThick1 and copies the last
    /// check chapter into the main report. If no size passes within ten tries, the starting size is
    /// kept and checked again for the report.
    /// </summary>
    private eJointStatus presizeWeldOnBeam(
        JointDesignReport Report,
        TubeBasePlateDesign.JointFillerData fillerData,
        int nTorsorsIndex)
    {
        eJointStatus eJointStatus1 = eJointStatus.eJointStatus_UNKNOWN;
        double dWeldThickness1 = fillerData.dWeldEndplateTubeValue;
        double dWeldThickness2 = dWeldThickness1;
        double dWeldLength = Math.PI * ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWidth);
        int numSides = 1;
        double[] dPPT = new double[2];
        dPPT[0] = fillerData.dThicknessPlate1;
        dPPT[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kWeb);
        double[] dPPFU = new double[2];
        dPPFU[0] = m_BasePlateMaterial.Fu;
        dPPFU[1] = m_ColumnMaterial.Fu;
        // Closed-form starting size: resultant force over 0.6·FEXX·cos 45°·length, with the LRFD
        // factor 0.75 in the denominator or the ASD divisor 2. Example: force 100000, FEXX 413.685
        // and length 314.16 under LRFD give about 2.42.
        double dRequiredWeldThickness = 0.0;
        if (m_NAStandard == NAStandard.LRFD)
        {
            double dFactor = 0.75;
            dRequiredWeldThickness = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (dFactor * numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dWeldLength);
        }
        else
        {
            double dSecurity = 2.0;
            dRequiredWeldThickness = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dWeldLength / dSecurity);
        }

        // The size only grows: a stored thickness above the computed one is kept as the start.
        if (dWeldThickness1 < dRequiredWeldThickness)
            dWeldThickness1 = dRequiredWeldThickness;
        JointDesignReport Report1 = new JointDesignReport(new UnitsManager(m_joint.Units));
        Report1.Name = Prompts.Instance["CurrentReport"];
        Report1.AddLoadCase("");
        // eJointStatus1 starts as UNKNOWN so the loop runs at least once. Each try adds a chapter
        // to the scratch Report1 and resets its capacity values, so only the last try's values
        // survive.
        for (int i = 0; eJointStatus1 != eJointStatus.eJointStatus_OK && i < 10; ++i)
        {
            Report1.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
            Report1.ConnectionCapacity.resetValues();
            WeldStrengthCheck weldStrengthCheck = new WeldStrengthCheck(NAJoints.TubeBasePlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, m_DesignSystem, dWeldLength, dWeldThickness1, m_dfFEXX, numSides, dPPT, dPPFU, false);
            weldStrengthCheck.NumberOfIdenticalConnObjs = 1;
            weldStrengthCheck.doCheckMaxWeldSize = false;
            eJointStatus1 = weldStrengthCheck.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
            if (eJointStatus1 != eJointStatus.eJointStatus_OK)
            {
                // Each failure adds 1 to the size in the metric system or 1.5875 otherwise.
                if (m_DesignSystem == DesignSystem.ELMetric)
                    ++dWeldThickness1;
                else
                    dWeldThickness1 += 1.5875;
            }
        }

        // After ten failures the starting size is restored in the joint and rechecked on a fresh
        // scratch report, so the returned status and copied chapter describe the size actually
        // saved.
        if (eJointStatus1 != eJointStatus.eJointStatus_OK)
        {
            m_joint.SetJointParam(dWeldThickness2, "WeldThick1");
            fillerData.dWeldEndplateTubeValue = dWeldThickness2;
            dWeldThickness1 = dWeldThickness2;
            Report1 = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report1.Name = Prompts.Instance["CurrentReport"];
            Report1.AddLoadCase("");
            Report1.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
            Report1.ConnectionCapacity.resetValues();
            WeldStrengthCheck weldStrengthCheck2 = new WeldStrengthCheck(NAJoints.TubeBasePlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, m_DesignSystem, dWeldLength, dWeldThickness1, m_dfFEXX, numSides, dPPT, dPPFU, false);
            weldStrengthCheck2.NumberOfIdenticalConnObjs = 1;
            weldStrengthCheck2.doCheckMaxWeldSize = false;
            eJointStatus1 = weldStrengthCheck2.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        }
        else
        {
            m_joint.SetJointParam(dWeldThickness1, "WeldThick1");
            fillerData.dWeldEndplateTubeValue = dWeldThickness1;
        }

        // The main report gets the scratch report's capacity values and, in place of an empty new
        // chapter, the scratch report's last chapter.
        Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
        Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
        Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];
        if (nTorsorsIndex == 0)
        {
            m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnMain"], Thickness = dWeldThickness1 });
        }

        return eJointStatus1;
    }

    /// <summary>
    /// Presizes the anchor diameter for one bolt group and one load case. The diameter kept is
    /// saved to fillerData and the AnchorDiameter parameter, and BoltPattern is returned rebuilt
    /// for that diameter. Only the final check's chapter reaches the main report.
    /// </summary>
    private eJointStatus presizeBoltsOnBeam(
        ref TubeBasePlateDesign.JointFillerData fillerData,
        ref RectangularBoltPattern BoltPattern,
        JointDesignReport Report,
        bool bUpper,
        int nTorsorsIndex)
    {
        // Starting from CHECK makes the loop below run at least once.
        eJointStatus eJointStatus = eJointStatus.eJointStatus_CHECK;
        double[] dfPLT = new double[2];
        dfPLT[0] = fillerData.dThicknessPlate1;
        dfPLT[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kFlange);
        double[] dfPLFU = new double[2];
        dfPLFU[0] = m_BasePlateMaterial.Fu;
        dfPLFU[1] = m_ColumnMaterial.Fu;
        double dfBoltDiameter = fillerData.dfAnchorDiameter;
        bool bIsValid = true;
        string strBoltStandard = fillerData.strAnchorType;
        // strBoltGrade holds the anchor assembly and strBoltMaterial the anchor grade; both go to
        // getNextAvailableBoltDiameter after the standard in that order, and only the grade is
        // given to the bolt check.
        string strBoltGrade = fillerData.strAnchorAssembly;
        string strBoltMaterial = fillerData.strAnchorGrade;
        JointDesignReport Report1 = new JointDesignReport(new UnitsManager(m_joint.Units));
        Report1.Name = Prompts.Instance["CurrentReport"];
        Report1.AddLoadCase("");
        // Loop until the bolts pass or getNextAvailableBoltDiameter clears bIsValid because no larger
        // diameter exists. Each step saves the new diameter to the joint and to fillerData, and
        // the pattern is rebuilt from fillerData at the top of the loop.
        while (!(eJointStatus == eJointStatus.eJointStatus_OK) & bIsValid)
        {
            getBoltPattern(fillerData, bUpper, out BoltPattern);
            if (fillerData.nPlateShape == 0)
            {
                if (bUpper)
                    Report1.AddChapter(Prompts.Instance["JCheck_UpperBoltChecking"]);
                else
                    Report1.AddChapter(Prompts.Instance["JCheck_SideBoltChecking"]);
            }
            else
                Report1.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report1.ConnectionCapacity.resetValues();
            BoltStrengthCheck boltStrengthCheck1 = new BoltStrengthCheck(NAJoints.TubeBasePlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, m_DesignSystem, BoltPattern, dfPLFU, dfPLT, true, 0.0);
            boltStrengthCheck1.ThreadCondition = m_BoltThreadCondition;
            boltStrengthCheck1.BoltStandard = strBoltStandard;
            boltStrengthCheck1.BoltMaterial = strBoltMaterial;
            boltStrengthCheck1.NumberOfIdenticalConnObjs = 1;
            boltStrengthCheck1.UsedForChecking = false;
            boltStrengthCheck1.BoltVerticalTopOffset[0] = 0.0;
            boltStrengthCheck1.BoltVerticalTopOffset[1] = 0.0;
            boltStrengthCheck1.BoltHorizontalLeftOffset[0] = 0.0;
            boltStrengthCheck1.BoltHorizontalLeftOffset[1] = 0.0;
            boltStrengthCheck1.DistFlangeBolt = getNearestDistance(fillerData, bUpper);
            boltStrengthCheck1.NumberOfBolts = getNumberOfBolts(fillerData, bUpper);
            boltStrengthCheck1.MomentArm = getMomentArm(fillerData, bUpper);
            if (m_dfP[nTorsorsIndex] < 0.0 || JointDesignUtils.Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                boltStrengthCheck1.OnlyShearForceExists = true;
            eJointStatus = boltStrengthCheck1.VerifyConditions() != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
            // When VerifyConditions fails, the combined-forces check still runs for the scratch
            // report, but the status stays CHECK.
            if (eJointStatus == eJointStatus.eJointStatus_OK)
                eJointStatus = boltStrengthCheck1.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
            else
                boltStrengthCheck1.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
            // The next size is looked up from fillerData.dfAnchorDiameter, which the previous step
            // updated, so the diameter climbs one available size per failed pass.
            if (eJointStatus != eJointStatus.eJointStatus_OK)
            {
                double diameter = fillerData.dfAnchorDiameter;
                BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(strBoltStandard, strBoltGrade, strBoltMaterial, diameter, out bIsValid);
                m_joint.SetJointParam(BoltPattern.BoltDiameter, "AnchorDiameter");
                fillerData.dfAnchorDiameter = BoltPattern.BoltDiameter;
            }
        }

        // If the loop ended because no larger size exists, the starting diameter is restored in
        // both the joint and fillerData, so a failed presize leaves the anchors as they were.
        if (eJointStatus != eJointStatus.eJointStatus_OK)
        {
            m_joint.SetJointParam(dfBoltDiameter, "AnchorDiameter");
            fillerData.dfAnchorDiameter = dfBoltDiameter;
        }
        else
        {
            fillerData.dfAnchorDiameter = BoltPattern.BoltDiameter;
            m_joint.SetJointParam(fillerData.dfAnchorDiameter, "AnchorDiameter");
        }

        // The check is run once more on a rebuilt pattern with the kept diameter, so the copied
        // chapter and the returned status match the saved size rather than the last size tried.
        getBoltPattern(fillerData, bUpper, out BoltPattern);
        if (fillerData.nPlateShape == 0)
        {
            if (bUpper)
                Report1.AddChapter(Prompts.Instance["JCheck_UpperBoltChecking"]);
            else
                Report1.AddChapter(Prompts.Instance["JCheck_SideBoltChecking"]);
        }
        else
            Report1.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
        Report1.ConnectionCapacity.resetValues();
        BoltStrengthCheck boltStrengthCheck2 = new BoltStrengthCheck(NAJoints.TubeBasePlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, m_DesignSystem, BoltPattern, dfPLFU, dfPLT, true, 0.0);
        boltStrengthCheck2.ThreadCondition = m_BoltThreadCondition;
        boltStrengthCheck2.BoltStandard = strBoltStandard;
        boltStrengthCheck2.BoltMaterial = strBoltMaterial;
        boltStrengthCheck2.NumberOfIdenticalConnObjs = 1;
        boltStrengthCheck2.UsedForChecking = false;
        boltStrengthCheck2.BoltVerticalTopOffset[0] = 0.0;
        boltStrengthCheck2.BoltVerticalTopOffset[1] = 0.0;
        boltStrengthCheck2.BoltHorizontalLeftOffset[0] = 0.0;
        boltStrengthCheck2.BoltHorizontalLeftOffset[1] = 0.0;
        boltStrengthCheck2.DistFlangeBolt = getNearestDistance(fillerData, bUpper);
        boltStrengthCheck2.NumberOfBolts = getNumberOfBolts(fillerData, bUpper);
        boltStrengthCheck2.MomentArm = getMomentArm(fillerData, bUpper);
        if (m_dfP[nTorsorsIndex] < 0.0 || JointDesignUtils.Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
            boltStrengthCheck2.OnlyShearForceExists = true;
        eJointStatus = boltStrengthCheck2.VerifyConditions() != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus = boltStrengthCheck2.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) != JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        // Only the last scratch chapter and its capacity values are moved into the main report.
        Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
        if (fillerData.nPlateShape == 0)
        {
            if (bUpper)
                Report.AddChapter(Prompts.Instance["JCheck_UpperBoltChecking"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_SideBoltChecking"]);
        }
        else
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
        Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];
        return eJointStatus;
    }

    /// <summary>
    /// Builds the plate coordinate system. X lies in the base plane, across the column; Y is the
    /// column's physical Z axis; Z is the base normal. The return value is always eJointStatus_OK.
    /// </summary>
    private eJointStatus computeVectors(out ICS3d csPlate)
    {
        eJointStatus eJointStatus = eJointStatus.eJointStatus_OK;
        computeBasePlaneAndNormals(out IVector3d _, out IVector3d m_spBaseNormal, out IPlane m_spBasePlane);
        double dOrigX = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "OrigX", 0.0));
        double dOrigY = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "OrigY", 0.0));
        double dOrigZ = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "OrigZ", 0.0));
        IPoint3d point3dImpl = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
        point3dImpl.Create(dOrigX, dOrigY, dOrigZ);
        IBeam inputObject = (IBeam)m_joint.InputObjects[0];
        // The column end nearest the joint origin decides which physical coordinate system is
        // used.
        eBeamEnd Pos = inputObject.get_EndAt(point3dImpl);
        ICS3d physicalCSat = inputObject.get_PhysicalCSAt(Pos);
        IVector3d zAxis = physicalCSat.ZAxis;
        zAxis.Normalize();
        // Crossing the column's Z axis with the base normal gives a direction lying in the base
        // plane.
        IVector3d Vector2 = zAxis.CrossProduct(m_spBaseNormal);
        Vector2.Normalize();
        IPoint3d origin1 = physicalCSat.Origin;
        IPoint3d point3dImpl2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
        point3dImpl2.setFrom(origin1);
        IVector3d vector3dImpl2 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
        vector3dImpl2.setFrom(Vector2);
        // A second point 100 units along that direction; both points are then projected along the
        // beam onto the base plane, so their difference gives the plate X axis even when the plane
        // is tilted to the column.
        vector3dImpl2.Multiply(100.0);
        point3dImpl2.Add(vector3dImpl2);
        IPoint3d pointOnPlane = m_spBasePlane.PointOnPlane;
        JointDesignUtils.Utils.projectAlongBeam(inputObject, m_spBasePlane, pointOnPlane, ref origin1);
        JointDesignUtils.Utils.projectAlongBeam(inputObject, m_spBasePlane, pointOnPlane, ref point3dImpl2);
        IVector3d vector3dImpl3 = point3dImpl2.Subtract(origin1);
        vector3dImpl3.Normalize();
        m_spBaseNormal.CrossProduct(vector3dImpl3).Normalize();
        csPlate = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
        csPlate.XAxis = vector3dImpl3;
        csPlate.YAxis = zAxis;
        csPlate.ZAxis = m_spBaseNormal;
        return eJointStatus;
    }

    /// <summary>
    /// Builds the base plane at the connected column end. Its normal comes from the Direction
    /// setting: 0 is the beam axis, 1 the user normal NormX/NormY/NormZ, and 2 the beam axis
    /// projected onto the plane with the user normal. The plane is then shifted by the Shortening
    /// setting.
    /// </summary>
    private eJointStatus computeBasePlaneAndNormals(
        out IVector3d m_spBeamNormal,
        out IVector3d m_spBaseNormal,
        out IPlane m_spBasePlane)
    {
        eJointStatus eJointStatus = eJointStatus.eJointStatus_OK;
        double dOrigX = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "OrigX", 0.0));
        double dOrigY = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "OrigY", 0.0));
        double dOrigZ = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "OrigZ", 0.0));
        double dNormX = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "NormX", 0.0));
        double dNormY = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "NormY", 0.0));
        double dNormZ = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "NormZ", 0.0));
        IPoint3d point3dImpl = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
        point3dImpl.Create(dOrigX, dOrigY, dOrigZ);
        IBeam inputObject = (IBeam)m_joint.InputObjects[0];
        eBeamEnd Pos = inputObject.get_EndAt(point3dImpl);
        double dBaseThickness = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "PlateThick1", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")));
        int nShorten = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "Shortening", 1));
        double dShortenValue = Conversions.ToDouble(JointDesignUtils.Utils.getJointParameter(m_joint, "ShortenValue", 0.0));
        int nDirection = Conversions.ToInteger(JointDesignUtils.Utils.getJointParameter(m_joint, "Direction", 0));
        ICS3d sysCsat = inputObject.getSysCSAt(Pos);
        IPoint3d origin = sysCsat.Origin;
        // The beam X axis is reversed at the end so the normal has the same sense with respect to
        // the connected end at either end of the beam.
        m_spBeamNormal = sysCsat.XAxis;
        m_spBeamNormal.Normalize();
        if (Pos == eBeamEnd.eBeamEndEnd)
            m_spBeamNormal.Multiply(-1.0);
        m_spBaseNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
        if (nDirection == 0)
            m_spBaseNormal.setFrom(m_spBeamNormal);
        if (1 == nDirection)
        {
            IVector3d vector3dImpl = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vector3dImpl.x = dNormX;
            vector3dImpl.y = dNormY;
            vector3dImpl.z = dNormZ;
            vector3dImpl.Normalize();
            vector3dImpl.GetAngle(m_spBeamNormal);
            m_spBaseNormal.setFrom(vector3dImpl);
        }

        if (2 == nDirection)
        {
            IVector3d vector3dImpl = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vector3dImpl.x = dNormX;
            vector3dImpl.y = dNormY;
            vector3dImpl.z = dNormZ;
            vector3dImpl.Normalize();
            m_spBaseNormal.setFrom(m_spBeamNormal);
            IPlane planeImpl = (IPlane)new DSCGEOMCOMLib.planeClass();
            planeImpl.CreateFromPointAndNormal(origin, vector3dImpl);
            m_spBaseNormal.Project(planeImpl);
            m_spBaseNormal.Normalize();
        }

        // The member coordinate system is taken where the column meets a plane through its end
        // with the chosen normal; its origin becomes the base plane point.
        IPlane planeImpl1 = (IPlane)new DSCGEOMCOMLib.planeClass();
        planeImpl1.CreateFromPointAndNormal(origin, m_spBaseNormal);
        JointDesignUtils.Utils.getBeamCSAtPlane(inputObject, planeImpl1, out ICS3d csMainMember);
        origin = csMainMember.Origin;
        IVector3d yAxis = csMainMember.YAxis;
        IVector3d zAxis = csMainMember.ZAxis;
        IPlane planeImpl2 = (IPlane)new DSCGEOMCOMLib.planeClass();
        IPlane planeImpl3 = (IPlane)new DSCGEOMCOMLib.planeClass();
        planeImpl2.CreateFromPointAndNormal(origin, yAxis);
        planeImpl3.CreateFromPointAndNormal(origin, zAxis);
        // Projecting onto the planes normal to the member's Y and Z axes leaves only the component
        // along the member's X axis. If that does not point the same way as the beam normal, the
        // base normal is reversed, so a user normal given either way yields the same result.
        IVector3d vector3dImpl1 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
        vector3dImpl1.setFrom(m_spBaseNormal);
        vector3dImpl1.Project(planeImpl2);
        vector3dImpl1.Project(planeImpl3);
        vector3dImpl1.Normalize();
        if (!vector3dImpl1.IsCodirectionalWith(m_spBeamNormal))
            m_spBaseNormal.Multiply(-1.0);
        m_spBasePlane = (IPlane)new DSCGEOMCOMLib.planeClass();
        m_spBasePlane.CreateFromPointAndNormal(origin, m_spBaseNormal);
        // Shortening 1 moves the plane by the absolute plate thickness and 2 by ShortenValue; a
        // zero amount or any other mode leaves the plane at the member origin.
        if (1 == nShorten && !JointDesignUtils.Utils.Equals(dBaseThickness, 0.0))
            m_spBasePlane.Translate(Math.Abs(dBaseThickness));
        if (2 == nShorten && !JointDesignUtils.Utils.Equals(dShortenValue, 0.0))
            m_spBasePlane.Translate(dShortenValue);
        return eJointStatus;
    }

    /// <summary>
    /// Geometry and anchor data for one run, filled by readFillerData. As a struct it is copied
    /// when passed by value, so only methods taking it by reference, such as presizeBoltsOnBeam,
    /// change the caller's copy.
    /// </summary>
    private struct JointFillerData
    {
        /// <summary>
        /// 0 selects the rectangular plate with upper and side groups; the methods treat any other
        /// value as the round plate.
        /// </summary>
        public int nPlateShape;
        public double dThicknessPlate1;
        public double dfAnchorDiameter;
        public string strAnchorType;
        public string strAnchorGrade;
        public string strAnchorAssembly;
        public double dPlateLength;
        public double dPlateWidth;
        /// <summary>
        /// Layout flag shared by the upper group and the round plate; see getNearestDistance and
        /// getMomentArm for how 1 and other values change the meaning of dUpperVertDistance.
        /// </summary>
        public int nUpperVertLayout;
        public double dUpperVertDistance;
        public double dUpperVertEdgeDistance;
        /// <summary>
        /// Bolts per line of the upper group, and the bolt count on the circle for a round plate.
        /// </summary>
        public int nUpperNumberOfBoltsSide1;
        public double dUpperHorizDistance;
        public double dUpperHorizEdgeDistance1;
        public double dUpperHorizEdgeDistance2;
        public int nSideHorizLayout;
        public double dSideHorizDistance;
        public double dSideHorizEdgeDistance;
        public int nSideNumberOfBoltsSide1;
        public double dSideDistance;
        public double dSideEdgeDistance1;
        public double dSideEdgeDistance2;
        /// <summary>
        /// Weld size between plate and tube, read from WeldThick1 and replaced by
        /// presizeWeldOnBeam.
        /// </summary>
        public double dWeldEndplateTubeValue;
    }
}
