using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NAJointDesign
{
    /// <summary>
    /// ComVisible and the fixed Guid expose the class to COM under a stable class id. One instance
    /// keeps the settings, forces and geometry of the current run in its fields, so each CheckJoint
    /// or PresizeJoint call rebuilds them through setDefaultValues before any check reads them.
    /// </summary>
    [Guid("E3DC062B-CFE8-4BDD-BA9E-598E67F95CC8"), ComVisible(true)]
    public class BasePlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Built from the joint's units inside GenerateReportDescription and handed out as
        /// GenericString. It is null until that method has run, so report steps that format text
        /// through GenericString must come after it, as both run modes arrange.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// The host joint this module works on, set through the Joint property. Only
        /// InitializeDesignModuleData tests it for null; every other member that reads it
        /// dereferences it directly.
        /// </summary>
        private StressModuleJoint m_joint;       
        /// <summary>
        /// The three dialogs are created when the host asks for pages and stay here until
        /// FreeUserPages or FreeUserTorsorsPage disposes them and clears the field; each gets a
        /// back-reference to this module through setJoint.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        /// <summary>
        /// LRFD or ASD, set in setDefaultValues from the stored DefaultNAStandard: 0 gives LRFD and
        /// any other value gives ASD. It picks the report subtitle, is passed to every strength
        /// checker, and selects the factors in the weld and bearing-area presize formulas.
        /// </summary>
        private NAStandard m_NAStandard;
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// A stored BoltThreadCondition of 0 gives eFigureOutBoltThreadCondition, and any other
        /// value gives eThreadedPartAssumedToLieInTheShearPlane. Only the two bolt steps read it.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        /// <summary>
        /// RTF or HTML. It is chosen from ReportFormat in setDefaultValues and also rewritten by
        /// GetLastReportFilename. It decides the extension of the detailed report and is passed to
        /// the picture and input-force steps.
        /// </summary>
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Weld electrode strength used by every weld checker and by the weld presize formulas. The
        /// constructor value holds only until setDefaultValues replaces it with Utils.getFEXXValue
        /// of the stored WeldElectrode name.
        /// </summary>
        private double m_dfFEXX;
        private int m_nBoltCheckMethod;
        /// <summary>
        /// Loop flag of PresizeJoint: the whole presize pass repeats while it is true. It is set
        /// false before the loop and again at the top of each pass.
        /// </summary>
        private bool m_bRedoAllChecking;
        /// <summary>
        /// Supplies the plate's Fu as dfFu[0] and the material passed to the plate bending check.
        /// setDefaultValues sets it from the default plate material; in check mode it then replaces
        /// it with the material of the first created object whose role is Baseplate.
        /// </summary>
        private Material m_BasePlateMaterial;
        private int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// Stored DefaultUniformLoad. In automatic mode, 0 takes the shear from m_dfVR; any other
        /// value takes it from m_dfTRPlastic or m_dfTRElastic, as chosen by UFLType.
        /// </summary>
        private int m_nDefaultUniformLoad;
        /// <summary>
        /// Filled by Utils.getBeamUniformLoadEffort in setDefaultValues on every run; only the
        /// single automatic load case reads them.
        /// </summary>
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfMPlastic;
        private double m_dfMElastic;
        private double m_dfVR;
        /// <summary>
        /// Per-load-case inputs, index-aligned: entry i of m_dfM, m_dfP and m_dfV belongs to case
        /// m_sCaseName[i], and every check receives that index. The constructor leaves m_dfM null;
        /// both branches of setDefaultValues assign all of these arrays before any check runs.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfP;
        private double[] m_dfV;
        private double[] m_dfM;
        /// <summary>
        /// Axial and shear force of each case, projected with
        /// Utils.getCombinedForcesDataForFrontPlSplice through m_JointCS. Only the bolt steps use
        /// these projected values; the bearing, plate and weld steps use the raw m_dfP and m_dfV.
        /// </summary>
        private double[] m_dfP_proj;
        private double[] m_dfV_proj;
        /// <summary>
        /// Concrete class name passed to the bearing checkers and to getDesignBearingStrength.
        /// setDefaultValues takes it from the concrete object when one is present, then resolves it
        /// again from the stored ConcreteClass id.
        /// </summary>
        private string m_sConcreteClass;
        /// <summary>
        /// Support area given to the bearing checkers and to the presize area formulas. It is
        /// parsed from the stored SupportArea text and falls back to 100 when parsing throws.
        /// </summary>
        private double m_dSupportArea;
        /// <summary>
        /// Holds only the value left by the latest bearing check, so it is overwritten for every
        /// load case.
        /// </summary>
        private double m_dNominalBearingStrength;
        /// <summary>
        /// Weld sizes listed in the report. Each weld method appends one entry when it runs for
        /// load case 0, and NAUtils.addWeldsThickness prints the list.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// The constructor gives an empty coordinate system. computeCS replaces it with one whose
        /// origin lies on the base plane and whose Z axis is the plate normal; its origin places
        /// m_BeamData, and its axes drive the force projections.
        /// </summary>
        private ICS3d m_JointCS;
        /// <summary>
        /// Profile of the input beam taken at m_JointCS.Origin, set in setDefaultValues after
        /// computeCS. readFillerData reads H for its default spacings, so it must not run before
        /// setDefaultValues.
        /// </summary>
        private ProfileData m_BeamData;

        /// <summary>
        /// Starting values that stay in use until setDefaultValues overwrites nearly all of them
        /// from the joint and host settings. Each case array gets one element, except m_dfM, which
        /// stays null.
        /// </summary>
        public BasePlateDesign()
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
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_dfFEXX = 413.685;
            m_dfMPlastic = 0.0;
            m_dfMElastic = 0.0;
            m_dfTRPlastic = 50.0;
            m_dfTRElastic = 50.0;
            m_dfVR = 50.0;
            m_sConcreteClass = "C30/37";
            m_WeldsThickness = new List<WeldInfo>();
            m_JointCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
        }

        ~BasePlateDesign()
        {
        }

        /// <summary>
        /// Set by the host before the other calls. The calculation, page and file-name methods all
        /// reach the joint through this property or through m_joint.
        /// </summary>
        public StressModuleJoint Joint
        {
            get
            {
                return this.m_joint;
            }
            set
            {
                this.m_joint = value;
            }
        }

        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

        /// <summary>
        /// The getter returns the same text every time, and the setter ignores the value it is
        /// given.
        /// </summary>
        public string Standard
        {
            get
            {
                return "Standard"; 
            }
            set
            {
            }
        }

        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Import and export both return eJointStatus_UNKNOWN, matching GetProcessingModes, which
        /// reports both as unavailable.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Without an attached joint this returns at once; otherwise it hands the joint and this
        /// module to Utils.InitializeNAJointDesignData.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (this.m_joint == null)
            {
                return;
            }
            Utils.InitializeNAJointDesignData(this.m_joint, this);
        }

        /// <summary>
        /// Disposes the settings and load dialogs built by GetUserSettingsPages and GetUserPages
        /// and clears both fields, so a second call finds null and does nothing. The simple load
        /// page has its own release method.
        /// </summary>
        public void FreeUserPages()
        {
            if (m_pSettingsPage != null)
            {
                m_pSettingsPage.Dispose();
                m_pSettingsPage = null;
            }

            if (m_pTorsorsPage != null)
            {
                m_pTorsorsPage.Dispose();
                m_pTorsorsPage = null;
            }
        }

        /// <summary>
        /// Counterpart of GetUserTorsorsPage, with the same null guard as FreeUserPages.
        /// </summary>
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
        {
        }

        public string GetExportName()
        {
            return "";
        }

        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// The quick name is the module output file name plus .txt. Otherwise the stored
        /// ReportFormat decides: 0 gives .rtf and any other value gives .html, and
        /// m_DetailedReportFormat is set to match as a side effect. Example: output name J with
        /// ReportFormat 1 returns J.html.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            int nOutputFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            if (nOutputFormat == 0)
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
        /// Check and presize are offered; import and export are not. Load cases are offered only
        /// when the stored AutomaticValues is 0. If reading it throws, load cases are reported as
        /// available and AutomaticValues is written as 1 on the joint.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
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
        /// Builds the load dialog, links it to this module, and hands its window handle to the host
        /// inside a rule page with a fixed title id. The dialog stays in m_pTorsorsPage until
        /// FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            this.m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);
            RulePage item = m_joint.CreateRulePage();
            item.title = 88136;
            item.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(item);
        }

        /// <summary>
        /// Same pattern as GetUserPages for the standard settings dialog, whose title id is also
        /// set as the sheet prompt; FreeUserPages releases it.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_pSettingsPage = new NAStandardDlg(true);
            m_pSettingsPage.setJoint(this);
            RulePage item = m_joint.CreateRulePage();
            item.title = 88140;
            item.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(item);
        }

        /// <summary>
        /// Fills the host's page with the handle of a new simple load dialog; FreeUserTorsorsPage
        /// disposes it.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle ;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Starts an empty report in the joint's units, titled and subtitled by the current
        /// standard, and rebuilds m_UnitFormattableString as a side effect. It must follow
        /// setDefaultValues for the subtitle to reflect the stored standard.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport report = new JointDesignReport(new UnitsManager(m_joint.Units));
            report.Name = Prompts.Instance["BasePlate_ReportTitle"].ToString();
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            if (m_NAStandard == NAStandard.LRFD)
                report.SubTitle = Prompts.Instance["Standard_LRFD"].ToString();
            else
                report.SubTitle = Prompts.Instance["Standard_ASD"].ToString();

            report.AddDescription(Prompts.Instance["BasePlate_ReportTitle"].ToString() + " " + Prompts.Instance["Description"].ToString());
            return report;
        }

        /// <summary>
        /// Verifies the existing joint. It validates the input count, loads settings and forces,
        /// builds the anchor pattern once, runs the six checks for each load case, then adds
        /// capacity, weld sizes and the conclusion and writes both report files. It returns the
        /// merged status, or eJointStatus_UNKNOWN before any file is written when the inputs or
        /// forces are rejected.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus jstatus = eJointStatus.eJointStatus_UNKNOWN;
            int nBaseLayout = 0;
            // SecondaryConcreteObject 0 needs exactly one input object, the beam, and 1 needs two,
            // the beam plus the concrete element. Example: value 1 with only the beam selected
            // returns eJointStatus_UNKNOWN at once.
            nBaseLayout = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);

            if ((nBaseLayout == 0 && m_joint.InputObjects.Count != 1) || (nBaseLayout == 1 && m_joint.InputObjects.Count != 2))
            {
                return jstatus;
            }

            bool bShowLoadCaseName;
            // true makes setDefaultValues search the created objects for the Baseplate and use its
            // material. The call also fills every per-case array, m_BeamData and m_JointCS used
            // below.
            setDefaultValues(true, out bShowLoadCaseName);

            JointDesignReport Report = GenerateReportDescription();
            List<string> objInfos = new List<string>();
            // The first entry is a host text looked up by id; the second, added when a concrete
            // object is an input, is that element's name. Both go with the joint to
            // addConnectedElements.
            objInfos.Add(AstCrtlDb.Instance.readUPS_PRP(130001));

            if (nBaseLayout == 1)
            {
                objInfos.Add(UtilsBase.getConcreteElemNameForTable(m_joint.InputObjects[1]));
            }

            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, objInfos);
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
            // When checkInputForces rejects the forces, the run stops here: the report built so
            // far is dropped and no file is written.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.eJointStatus_UNKNOWN;

            UtilsBase.addJointDescription(Report, this, GenericString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NABasePlate_NSAModule");

            JointFillerData fillerData = new JointFillerData();
            // readFillerData relies on m_BeamData from setDefaultValues. fillerData is a struct
            // passed by value to every check, so no check can change it for later checks or cases,
            // and the pattern is built once for all cases.
            readFillerData(ref fillerData);
            RectangularBoltPattern BoltPatternOnBeam;
            getBoltPattern(fillerData, out BoltPatternOnBeam);
            // The status starts as eJointStatus_OK and each step is merged with |=, so a flag raised
            // by any step stays in the joint status.
            jstatus = eJointStatus.eJointStatus_OK;
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                // Each case opens its own section in the report, headed by its name formatted
                // through the LoadingCaseName prompt.
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"].ToString(), m_sCaseName[i]));
                jstatus |= checkBoltsOnBeam(Report, fillerData, BoltPatternOnBeam, i);
                jstatus |= checkColumnBases(Report, BoltPatternOnBeam, fillerData, i);
                jstatus |= checkBasePlate(Report, fillerData, BoltPatternOnBeam,true,i);
                jstatus |= checkWebWeldOnBeam(Report, fillerData, i);
                jstatus |= checkFlangeTopWeldOnBeam(Report, fillerData, i);
                jstatus |= checkFlangeBottomWeldOnBeam(Report, fillerData, i);
            }

            // After the loop the report receives the connection capacity, the weld sizes gathered
            // in m_WeldsThickness, and a conclusion built from the merged status.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, jstatus);
            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);

            // The conclusion goes to the .txt file in normal or short form. The detailed report
            // goes to .rtf or .html, the same names GetLastReportFilename returns.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            return jstatus;
        }

        /// <summary>
        /// Sizes the joint. After the same input checks as CheckJoint, it resizes anchor diameter,
        /// plate size, plate thickness and weld sizes case by case, stores each result on the
        /// joint, and writes the reports of the final pass.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus jstatus = eJointStatus.eJointStatus_UNKNOWN;
            int nBaseLayout = 0;
            nBaseLayout = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);

            if ((nBaseLayout == 0 && m_joint.InputObjects.Count != 1) || (nBaseLayout == 1 && m_joint.InputObjects.Count != 2))
            {
                return jstatus;
            }

            bool bShowLoadCaseName;
            // false keeps the default plate material instead of searching the created objects.
            setDefaultValues(false, out bShowLoadCaseName);

            // An empty case list stops the presize before any sizing; checkInputForces only fills
            // a report that is then discarded.
            if (m_sCaseName.Length == 0)
            {
                UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            JointFillerData fillerData = new JointFillerData();
            // The call puts the dialog's anchor overrides in force on the joint before
            // readFillerData reads it; fillerData is not touched.
            setSituationPresizeValues(ref fillerData);
            readFillerData(ref fillerData);
            RectangularBoltPattern BoltPatternOnBeam;
            getBoltPattern(fillerData, out BoltPatternOnBeam);
            // fillerData and BoltPatternOnBeam are built once before the loop, so a repeated pass
            // starts from the sizes the previous pass left in them. The report, its description
            // and jstatus are rebuilt at the start of every pass.
            m_bRedoAllChecking = false;

            do
            {
                m_bRedoAllChecking = false;
                jstatus = eJointStatus.eJointStatus_OK;
                JointDesignReport Report = GenerateReportDescription();
                List<string> objInfos = new List<string>();
                objInfos.Add(AstCrtlDb.Instance.readUPS_PRP(130001));

                if (nBaseLayout == 1)
                {
                    objInfos.Add(UtilsBase.getConcreteElemNameForTable(m_joint.InputObjects[1]));
                }

                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, objInfos);
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, GenericString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NABasePlate_NSAModule");

                for (int i = 0; i < m_sCaseName.Length; i++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"].ToString(), m_sCaseName[i]));
                    // BoltPatternOnBeam and fillerData come back by ref with this case's diameter, and
                    // the later steps and cases start from it. fillerData comes back by ref from
                    // presizeColumnBases with the grown plate, so checkBasePlate sizes the thickness
                    // for that plate.
                    jstatus |= presizeBoltsOnBeam(ref fillerData, ref BoltPatternOnBeam, Report, i);
                    jstatus |= presizeColumnBases(Report, BoltPatternOnBeam, ref fillerData, i);
                    // In presize mode checkBasePlate writes the thickness it finds to
                    // BaseThickness, but it updates only its own copy of fillerData. The weld
                    // steps below therefore pass the thickness read before the loop as tens[0].
                    jstatus |= checkBasePlate(Report, fillerData, BoltPatternOnBeam,false, i);
                    // Each weld presize starts from the size in this loop's fillerData, and the
                    // weld steps never update that copy. Every load case thus starts from the
                    // sizes read before the loop, and the joint parameters end with the sizes set
                    // by the last case.
                    jstatus |= presizeWebWeldOnBeam(Report, fillerData, i);
                    jstatus |= presizeFlangeTopWeldOnBeam(Report, fillerData, i);
                    jstatus |= presizeFlangeBottomWeldOnBeam(Report, fillerData, i);
                }

                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
                UtilsBase.addConclusion(Report, jstatus);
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
            }
            while (m_bRedoAllChecking) ;

            return jstatus;
        }

        /// <summary>
        /// Shows the situation dialog modally for this module, passing bReadOnly through to it.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            BasePlateParametersDlg parameters = new BasePlateParametersDlg();
            parameters.setJoint(this, bReadOnly);
            parameters.ShowDialog();
        }

        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        public int RecalculateSimpleMaxTorsor
        {
            get
            {
                return this.m_nRecalculateSimpleMaxTorsor;
            }
            set
            {
                this.m_nRecalculateSimpleMaxTorsor = value;
            }
        }

        /// <summary>
        /// JointFillerData is a struct, so every method that takes it by value gets its own copy.
        /// Only presizeBoltsOnBeam and presizeColumnBases take it by ref: their anchors and plate
        /// carry forward to the later steps and load cases; other presized values carry forward
        /// only through the joint parameter written with Joint.SetJointParam.
        /// </summary>
        struct JointFillerData
        {
            /// <summary>
            ///     Definition of anchoring workshop
            /// </summary>
            public int nBaseLayout;
            /// <summary>
            ///     Value of the base plate thickness
            /// </summary>
            public double dBaseThickness;
            /// <summary>
            ///     Value of the base plate length
            /// </summary>
            public double dBaseLength;
            /// <summary>
            ///     Value of the base plate width
            /// </summary>
            public double dBaseWidth;
            /// <summary>
            ///     The value of the offset of the anchor in a parallel direction of the web.
            /// </summary>
            public double dOffsetParallelWeb;
            /// <summary>
            ///     The value of the offset of the anchor in a parallel direction of the Flange.
            /// </summary>
            public double dOffsetParallelFlange;
            /// <summary>
            ///     The value of the plate overhang above the base plate in parallel direction of the web when Base layout = 0.
            /// </summary>
            public double dBaseProj1;
            /// <summary>
            ///     The value of the plate overhang below the base plate in parallel direction of the web when Base layout = 0.
            /// </summary>
            public double dBaseProj2;
            /// <summary>
            ///     The value of the plate overhang at left of the base plate when Base layout = 0 or the position of anchors over the base plate width when Base layout = 2.
            /// </summary>
            public double dBaseProj3;
            /// <summary>
            ///     The value of the plate overhang at right of the base plate when Base layout = 0 or the position of anchors vretical edge distance when Base layout = 2.
            /// </summary>
            public double dBaseProj4;

            /// <summary>
            ///     The value of the anchor diameter
            /// </summary>
            public double dAnchorDiameter;
            /// <summary>
            ///     Anchor standard designation
            /// </summary>
            public string sBoltStandard;
            /// <summary>
            ///     Anchor grade designation
            /// </summary>
            public string sBoltMaterial;
            /// <summary>
            ///     Anchor assembly designation
            /// </summary>
            public string sBoltSet;
            /// <summary>
            ///     Hole tolerance definition  0 - default from part library
            ///                                1 - custom value
            /// </summary>
            public int nHoleToleranceDefinition;
            /// <summary>
            ///     The value of tolerance of bolt hole
            /// </summary>
            public double dfToleranceValue;

            /// <summary>
            ///     The number of bolts in a column
            /// </summary>
            public int nColumnNumber;
            /// <summary>
            ///     The distance between two bolts in a column
            /// </summary>
            public double dColumnInterDist;
            /// <summary>
            ///     The value of the offset between bolts alignment and gauges alignment
            /// </summary>
            public double dColumnOffset;
            /// <summary>
            ///      Definition of gauges alignment  0 - none
            ///                                      1 - left alignment
            ///                                      2 - right alignment
            ///                                      3 - centered alignment
            /// </summary>
            public int nColumnGroup2;
            /// <summary>
            ///     The number of bolts in the second column
            /// </summary>
            public int nColumn2Number;
            /// <summary>
            ///     The distance of the edge bolts to the gauge
            /// </summary>
            public double dColumn2Dist;
            /// <summary>
            ///     The distance of the bolt to the gauge
            /// </summary>
            public double dColumn2InterDist;

            /// <summary>
            ///     The number of bolts in a row
            /// </summary>
            public int nRowNumber;
            /// <summary>
            ///     The distance between two bolts in a row
            /// </summary>
            public double dRowInterDist;
            /// <summary>
            ///     The value of the offset between bolts alignment and gauges alignment
            /// </summary>
            public double dRowOffset;
            /// <summary>
            ///      Definition of gauges alignment  0 - none
            ///                                      1 - left alignment
            ///                                      2 - right alignment
            ///                                      3 - centered alignment
            /// </summary>
            public int nRowGroup2;
            /// <summary>
            ///     The number of bolts in the second row
            /// </summary>
            public int nRow2Number;
            /// <summary>
            ///     The distance of the edge bolts to the gauge
            /// </summary>
            public double dRow2Dist;
            /// <summary>
            ///     The distance of the bolt to the gauge
            /// </summary>
            public double dRow2InterDist;
            /// <summary>
            ///     The value of the thickness at column weld
            /// </summary>
            public double dWeldWebValue;

            /// <summary>
            ///     Definition of welding at column flange 0 - none
            ///                                            1 - Welded at both sides
            /// </summary>
            public int nAllAround;
            /// <summary>
            ///     The value of the thickness at top column flange weld
            /// </summary>
            public double dWeldFlangeTopValue;
            /// <summary>
            ///     The value of the thickness at bottom column flange weld
            /// </summary>
            public double dWeldFlangeBottomValue;
        }

        private void setSituationPresizeValues(ref JointFillerData fillerData)
        {
            Utils.useSituationParameter(m_joint, "AnchorType");
            Utils.useSituationParameter(m_joint, "AnchorGrade");
            Utils.useSituationParameter(m_joint, "AnchorAssembly");
            Utils.useSituationParameter(m_joint, "AnchorDiameter");
        }

        /// <summary>
        /// Copies the joint parameters into fillerData, reading each through
        /// Utils.getJointParameter with a fallback argument. The default column and row spacings
        /// derive from m_BeamData.H, so setDefaultValues must already have run.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.nBaseLayout = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);
            fillerData.dBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness", 10.0);
            // The probe only picks the fallback for the UseRealAnchor read further down: 0 when
            // GetJointParam succeeds and 1 when it throws.
            int bUseRealAnchor = 0;
            try
            {
                bool bTest = false;
                m_joint.GetJointParam("UseRealAnchor", ref bTest);

            }
            catch (Exception)
            {
                bUseRealAnchor = 1;
            }
            fillerData.dBaseLength = (double)Utils.getJointParameter(m_joint, "BaseLength", 100.0);
            fillerData.dBaseWidth = (double)Utils.getJointParameter(m_joint, "BaseWidth", 100.0);
            fillerData.dOffsetParallelWeb = (double)Utils.getJointParameter(m_joint, "OffsetParallelWeb", 0.0);
            fillerData.dOffsetParallelFlange = (double)Utils.getJointParameter(m_joint, "OffsetParallelFlange", 0.0);
            fillerData.dBaseProj1 = (double)Utils.getJointParameter(m_joint, "BaseProj1", 0.0);
            fillerData.dBaseProj2 = (double)Utils.getJointParameter(m_joint, "BaseProj2", 0.0);
            fillerData.dBaseProj3 = (double)Utils.getJointParameter(m_joint, "BaseProj3", 0.0);
            fillerData.dBaseProj4 = (double)Utils.getJointParameter(m_joint, "BaseProj4", 0.0);
            int bUseRealAnchorValue = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", bUseRealAnchor);
            // UseRealAnchor 1 takes all four anchor fallbacks from one anchor record, chosen by
            // the AnchorDefaultKey setting. Any other value takes each fallback separately from
            // the general defaults.
            if (1 == bUseRealAnchorValue)
            {
                int recId = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
                string standardValue;
                string setValue;
                string materialValue;
                double diameterValue;
                double toleranceValue;
                ASDefaultsProvider.Instance.GetAnchorDefaults(recId, out standardValue, out setValue, out materialValue, out diameterValue, out toleranceValue);
                fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", diameterValue);
                fillerData.sBoltStandard = (string)Utils.getJointParameter(m_joint, "AnchorType", standardValue);
                fillerData.sBoltMaterial = (string)Utils.getJointParameter(m_joint, "AnchorGrade", materialValue);
                fillerData.sBoltSet = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", setValue);
            }
            else
            {
                fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(402, "Diameter"));
                fillerData.sBoltStandard = (string)Utils.getJointParameter(m_joint, "AnchorType", ASDefaultsProvider.Instance.GetDefaultString(402, "Standard"));
                fillerData.sBoltMaterial = (string)Utils.getJointParameter(m_joint, "AnchorGrade", ASDefaultsProvider.Instance.GetDefaultString(402, "Material"));
                fillerData.sBoltSet = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", ASDefaultsProvider.Instance.GetDefaultString(402, "Set"));

            }

            // HoleToleranceDefinition 1 makes getBoltPattern size the holes with ToleranceValue; 0
            // keeps the host's hole tolerance.
            fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(m_joint, "HoleToleranceDefinition", 0);
            fillerData.dfToleranceValue = (double)Utils.getJointParameter(m_joint, "ToleranceValue", ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance"));
            fillerData.nColumnNumber = (int)Utils.getJointParameter(m_joint, "ColumnNumber", 2);
            // Without a stored value, the column spacing falls back to the beam height passed
            // through Utils.roundValueDown with step 50. The row spacing below falls back to half
            // the height passed through Utils.roundValueUp with step 20.
            double bDefaultColumnInterDist = Utils.roundValueDown(m_BeamData.H, 50);
            fillerData.dColumnInterDist = (double)Utils.getJointParameter(m_joint, "ColumnInterDist", bDefaultColumnInterDist);
            fillerData.dColumnOffset = (double)Utils.getJointParameter(m_joint, "ColumnOffset", 0.0);
            fillerData.nColumnGroup2 = (int)Utils.getJointParameter(m_joint, "ColumnGroup2", 0);
            fillerData.nColumn2Number = (int)Utils.getJointParameter(m_joint, "Column2Number", 0);
            fillerData.dColumn2Dist = (double)Utils.getJointParameter(m_joint, "Column2Dist", 75.0);
            fillerData.dColumn2InterDist = (double)Utils.getJointParameter(m_joint, "Column2InterDist", 75.0);
            fillerData.nRowNumber = (int)Utils.getJointParameter(m_joint, "RowNumber", 2);
            double bDefaultRowInterDist = Utils.roundValueUp(m_BeamData.H / 2, 20);
            fillerData.dRowInterDist = (double)Utils.getJointParameter(m_joint, "RowInterDist", bDefaultRowInterDist);
            fillerData.dRowOffset = (double)Utils.getJointParameter(m_joint, "RowOffset", 0.0);
            fillerData.nRowGroup2 = (int)Utils.getJointParameter(m_joint, "RowGroup2", 0);
            fillerData.nRow2Number = (int)Utils.getJointParameter(m_joint, "Row2Number", 0);
            fillerData.dRow2Dist = (double)Utils.getJointParameter(m_joint, "Row2Dist", 100.0);
            fillerData.dRow2InterDist = (double)Utils.getJointParameter(m_joint, "Row2InterDist", 75.0);
            fillerData.dWeldWebValue = (double)Utils.getJointParameter(m_joint, "WeldWebValue", 4.0);
            fillerData.nAllAround = (int)Utils.getJointParameter(m_joint, "AllAround", 0);
            fillerData.dWeldFlangeTopValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeTopValue", 4.0);
            fillerData.dWeldFlangeBottomValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeBottomValue", 4.0);
        }

        /// <summary>
        /// Loads everything a run needs, in dependency order: host configuration values, overridden
        /// by this module's settings stored on the joint; enum mappings; concrete class and support
        /// area; design system and electrode strength; the load cases; then computeCS, the beam
        /// profile at the new origin, the projected forces and the plate material.
        /// bShowLoadCaseName comes back false for the single automatic case or a single SimpleMax
        /// case, and true otherwise.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sWeldElectrode;
            int nDefaultNAStandard;
            int nDefaultUFL;
            int nRescaleSimple;
            // The configuration call writes the uniform-load choice and the bolt check method
            // straight into their fields. Each value is then passed as the fallback for the
            // matching stored setting below.
            AstorJointsCalculation.Instance.getConfigurationData(1, out sWeldElectrode, out nDefaultNAStandard, out m_nDefaultUniformLoad, out nDefaultUFL, out nRescaleSimple, out m_nBoltCheckMethod);

            nDefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nDefaultUFL = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nDefaultUFL);
            sWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            int nBoltThread = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            nRescaleSimple = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nRescaleSimple);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nConclusionFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Each stored flag maps 0 to the first choice and any other value to the second. For
            // example, DefaultNAStandard 2 still selects ASD.
            if (0 == nBoltThread)
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            else
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;

            if (nConclusionFormat == 0)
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


            // The SecondaryConcreteObject layout, read here separately from readFillerData's
            // BaseLayout, decides whether the last input object is a concrete element whose
            // material names the class.
            int nBaseLayout = 0;
            nBaseLayout = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);

            // When the material name matches a class (id above -1), its id is stored as
            // ConcreteClass, so the read below returns it. An unrecognised name leaves the stored
            // or default id in force.
            if (nBaseLayout != 0)
            {
                m_sConcreteClass = ((IEqualPartObject)(m_joint.InputObjects[m_joint.InputObjects.Count - 1])).Material.ToString();
                int concreteClassID = Utils.getConcreteClass(m_sConcreteClass);
                if (concreteClassID > -1)
                {
                    Joint.SetJointNSAModuleSpecificData(this, concreteClassID, "ConcreteClass");
                }
            }

            // The class string is rebuilt from the id in every case, replacing the material name
            // read above.
            int nConcreteClass = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", Utils.getDefaultConcreteClass());
            m_sConcreteClass = Utils.getConcreteClass((int)nConcreteClass);

            try
            {
                // SupportArea is kept as text with fallback "0" and parsed with double.Parse,
                // which follows the current culture's number format. Example: "250000" gives
                // 250000, while text it cannot parse gives 100.
                String sSupportArea = (Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "SupportArea", "0")).ToString();
                m_dSupportArea = double.Parse(sSupportArea);
            }
            catch (Exception)
            {
                m_dSupportArea = 100;
            }

            // The design system is reset to metric before Utils.getDesignSystem, which receives it
            // by ref and may change it. The weld presize steps read it to pick their step size.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrode);
            // AutomaticValues defaults to 1, or to 0 when the joint uses detailed torsors; a
            // stored value overrides both. 1 builds one case from the beam's uniform-load values,
            // and 0 reads the joint's load cases.
            int nAutomaticValues = 1;

            if (m_joint.UseDetailedTorsors == true)
                nAutomaticValues = 0;

            nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nAutomaticValues);
            double dR = 0.0;
            // The same beam is passed as both arguments. The call fills m_dfTRPlastic,
            // m_dfTRElastic, m_dfVR, m_dfMPlastic, m_dfMElastic and dR on every run, though only
            // the automatic case below uses them.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], 
                                           (IBeam)m_joint.InputObjects[0], 
                                           this.m_NAStandard, 
                                           out m_dfTRPlastic, 
                                           out m_dfTRElastic,
                                           out m_dfVR,
                                           out m_dfMPlastic, 
                                           out m_dfMElastic,
                                           out dR);

            // Automatic mode builds a single case whose name stays null. Shear is m_dfVR when
            // DefaultUniformLoad is 0, otherwise m_dfTRPlastic for UFLType 0 or m_dfTRElastic for
            // any other UFLType. Moment is plastic for MomentType 0 and elastic otherwise, and
            // axial force is dR. Example: DefaultUniformLoad 1, UFLType 1 and MomentType 0 give V
            // = m_dfTRElastic and M = m_dfMPlastic.
            if (1 == nAutomaticValues)
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfM = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];
                if (m_nDefaultUniformLoad == 0)
                {
                    m_dfV[0] = m_dfVR;
                }
                else
                {
                    if (nDefaultUFL == 0)
                        m_dfV[0] = m_dfTRPlastic;
                    else
                        m_dfV[0] = m_dfTRElastic;
                }
                if (nRescaleSimple == 0)
                    m_dfM[0] = m_dfMPlastic;
                else
                    m_dfM[0] = m_dfMElastic;

                m_dfP[0] = dR;
            }
            else
            {
                // Detailed mode takes the moments, axial and shear forces and names of the joint's
                // module load cases from Utils.computeTheEfforts, then sizes the projected arrays
                // to the case count. A single case whose name starts with SimpleMax hides the
                // name, as the automatic case does.
                bShowLoadCaseName = true;
                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 0);
                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];

                if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax") == true)
                    bShowLoadCaseName = false;
            }

            // computeCS must come first: the profile is taken at its origin, and the projection
            // loop uses its axes.
            computeCS();
            m_BeamData = new ProfileData((IBeam)m_joint.InputObjects[0], m_JointCS.Origin);

            // Each case's shear and axial force is projected through the joint system into
            // m_dfV_proj and m_dfP_proj. An empty case list leaves both arrays empty.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Utils.getCombinedForcesDataForFrontPlSplice((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[0], m_JointCS, false, m_dfV[i], m_dfP[i], out m_dfV_proj[i], out m_dfP_proj[i]);
            }

            // The default plate material applies in presize, and in check mode when no created
            // object has the Baseplate role; otherwise the first such object's material wins.
            m_BasePlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));

            if (bUsedForChecking == true)
            {
                String defaultMaterialDescription = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");

                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Baseplate")
                    {
                        m_BasePlateMaterial = new Material(((IEqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the layout counts and distances in fillerData into a pattern of the anchor
        /// diameter. IntermedDistCols and IntermedDistRows run edge, gaps, edge: entry 0 is the
        /// left or upper edge distance, the inner entries are the gaps between neighbouring columns
        /// or rows, and the entry after the last gap is the opposite edge. A zero total in either
        /// direction returns a 0 by 0 pattern with no distances set.
        /// </summary>
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPatternOnBeam)
        {
            double dDistEdge = fillerData.dBaseLength;
            double dFlangeWidth = fillerData.dBaseWidth;
            double dBeamH = m_BeamData.H;
            double dBeamB = m_BeamData.W;
            int tot_col = fillerData.nColumnNumber;

            // Second-gauge columns add to the column count once for alignment 1 or 2 and twice for
            // alignment 3. Example: 2 main columns and 1 second-gauge column with alignment 3 give
            // 4 columns.
            if (1 == fillerData.nColumnGroup2 || 2 == fillerData.nColumnGroup2)
            {
                tot_col += fillerData.nColumn2Number;
            }
            if (3 == fillerData.nColumnGroup2)
            {
                tot_col += 2 * fillerData.nColumn2Number;
            }

            int tot_row = fillerData.nRowNumber;
            if (1 == fillerData.nRowGroup2 || 2 == fillerData.nRowGroup2)
            {
                tot_row += fillerData.nRow2Number;
            }

            if (3 == fillerData.nRowGroup2)
            {
                tot_row += 2 * fillerData.nRow2Number;
            }

            if (tot_col != 0 && tot_row != 0)
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem, tot_row, tot_col, fillerData.dAnchorDiameter, 1);
            else
            {
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dAnchorDiameter, 1);
                return;
            }

            double dHorSpacing_Left = 0;
            double dHorSpacing_Right = 0;

            int i;
            int j = 1;

            // Alignments 2 and 3 put a second-gauge set at the start of the array. Its n−1 gaps
            // are Column2InterDist, followed by the gap Column2Dist to the main columns, and j
            // moves past them. Example: 2 second-gauge columns put Column2InterDist in entry 1 and
            // Column2Dist in entry 2, so j becomes 3.
            if ((2 == fillerData.nColumnGroup2) || (3 == fillerData.nColumnGroup2))
            {
                if (fillerData.nColumn2Number != 0)
                {
                    for (i = 1; i < fillerData.nColumn2Number; i++)
                    {
                        BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dColumn2InterDist;
                    }
                    BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dColumn2Dist;
                    j = i + 1;
                }
            }

            // The main column gaps follow from j, and the loop leaves i one past the last one.
            // Example: j 3 and 2 main columns write entry 3 only and leave i at 4.
            for (i = j; i < fillerData.nColumnNumber + j - 1; i++)
            {
                BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dColumnInterDist;
            }
            j = i;

            // Alignments 1 and 3 put a second-gauge set after the main columns: the gap
            // Column2Dist at j, then its n−1 gaps, leaving i one past them. In every branch i ends
            // on the slot that receives the far edge distance below.
            if ((1 == fillerData.nColumnGroup2) || (3 == fillerData.nColumnGroup2))
            {
                if (fillerData.nColumn2Number != 0)
                {
                    BoltPatternOnBeam.IntermedDistCols[j] = fillerData.dColumn2Dist;
                    for (i = j + 1; i < fillerData.nColumn2Number + j; i++)
                    {
                        BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dColumn2InterDist;
                    }
                }
            }

            // dTotalSpacing sums every current column entry, second-gauge gaps included.
            double dTotalSpacing = 0.0;
            for (int k = 0; k < BoltPatternOnBeam.IntermedDistCols.Length; k++)
                dTotalSpacing += BoltPatternOnBeam.IntermedDistCols[k];

            // Compute total distance on gauge 2
            double dTotalGauge2Spacing = 0.0;
            // For the one-sided alignments 1 and 2, the second-gauge span is added to
            // dTotalSpacing and also kept apart in dTotalGauge2Spacing, which the one-sided edge
            // formula below subtracts. Example: 2 second-gauge columns with Column2InterDist 75
            // and Column2Dist 75 give a span of 150.
            if ((1 == fillerData.nColumnGroup2) || (2 == fillerData.nColumnGroup2))
            {
                if (fillerData.nColumn2Number != 0)
                {
                    for (int k = 0; k < fillerData.nColumn2Number - 1; k++)
                        dTotalGauge2Spacing += fillerData.dColumn2InterDist;
                    dTotalGauge2Spacing += fillerData.dColumn2Dist;
                    dTotalSpacing += dTotalGauge2Spacing;
                }
            }

            double dSpacingToCenter_Left = 0;
            double dSpacingToCenter_Right = 0;

            // Distance from the reference line to each side of the anchor area: layout 1 uses half
            // the plate width on both sides, layout 0 uses half the beam width plus projections 3
            // and 4, and layout 2 uses projections 3 and 4 alone. Layout 3 skips this and takes
            // the edge distances straight from the projections.
            if (1 == fillerData.nBaseLayout)
            {
                dSpacingToCenter_Left = dFlangeWidth / 2;
                dSpacingToCenter_Right = dFlangeWidth / 2;
            }
            else
                if (fillerData.nBaseLayout == 0)
            {
                dSpacingToCenter_Left = dBeamB / 2 + fillerData.dBaseProj3;
                dSpacingToCenter_Right = dBeamB / 2 + fillerData.dBaseProj4;
            }
            else
                if (2 == fillerData.nBaseLayout)
            {
                dSpacingToCenter_Left = fillerData.dBaseProj3;
                dSpacingToCenter_Right = fillerData.dBaseProj4;
            }

            // Without a one-sided alignment, each edge is its centre distance minus half the
            // spacing total. Example: layout 1, plate width 400 and a spacing total of 200 give
            // 100 at each edge; a ColumnOffset of 20 then makes them 80 and 120, and their sum
            // stays 200.
            if (3 != fillerData.nBaseLayout)
            {
                if (fillerData.nColumnGroup2 != 1)
                    dHorSpacing_Left = dSpacingToCenter_Left - dTotalSpacing / 2;
                if (fillerData.nColumnGroup2 != 2)
                    dHorSpacing_Right = dSpacingToCenter_Right - dTotalSpacing / 2;
                // With alignment 1 the first edge, and with alignment 2 the last edge, is what
                // remains of the plate width after the other edge and the spacing total without
                // the second-gauge span.
                if (fillerData.nColumnGroup2 == 1)
                    dHorSpacing_Left = dFlangeWidth - (dTotalSpacing - dTotalGauge2Spacing + dHorSpacing_Right);
                if (fillerData.nColumnGroup2 == 2)
                    dHorSpacing_Right = dFlangeWidth - (dTotalSpacing - dTotalGauge2Spacing + dHorSpacing_Left);

                dHorSpacing_Left -= fillerData.dColumnOffset;
                dHorSpacing_Right += fillerData.dColumnOffset;

                // Layouts 1 and 2 also shift the whole group by OffsetParallelFlange, again
                // keeping the sum of both edges.
                if ((fillerData.nBaseLayout == 1) || (fillerData.nBaseLayout == 2))
                {
                    dHorSpacing_Left += fillerData.dOffsetParallelFlange;
                    dHorSpacing_Right -= fillerData.dOffsetParallelFlange;
                }

                BoltPatternOnBeam.IntermedDistCols[0] = dHorSpacing_Left;
                BoltPatternOnBeam.IntermedDistCols[i] = dHorSpacing_Right;
            }
            else
            {
                // Layout 3 takes both column edge distances straight from projections 3 and 4.
                BoltPatternOnBeam.IntermedDistCols[0] = fillerData.dBaseProj3;
                BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dBaseProj4;
            }

            double dVertSpacing_Left = 0;
            double dVertSpacing_Right = 0;
            int l = 1;

            // Rows repeat the column scheme with the alignment roles swapped: 1 and 3 put a second
            // set at the start of the array, and 2 and 3 put one after the main rows.
            if ((1 == fillerData.nRowGroup2) || (3 == fillerData.nRowGroup2))
            {
                if (fillerData.nRow2Number != 0)
                {
                    for (j = 1; j < fillerData.nRow2Number; j++)
                        BoltPatternOnBeam.IntermedDistRows[j] = fillerData.dRow2InterDist;
                    BoltPatternOnBeam.IntermedDistRows[j] = fillerData.dRow2Dist;
                    l = j + 1;
                }
            }
            for (j = l; j < fillerData.nRowNumber + l - 1; j++)
                BoltPatternOnBeam.IntermedDistRows[j] = fillerData.dRowInterDist;

            // l and then j end one past the last gap, the slot for the lower edge distance.
            l = j;
            if ((2 == fillerData.nRowGroup2) || (3 == fillerData.nRowGroup2))
            {
                if (fillerData.nRow2Number != 0)
                {
                    BoltPatternOnBeam.IntermedDistRows[l] = fillerData.dRow2Dist;
                    for (j = l + 1; j < fillerData.nRow2Number + l; j++)
                        BoltPatternOnBeam.IntermedDistRows[j] = fillerData.dRow2InterDist;
                }
            }

            double dTotalRow_Spacing = 0.0;
            for (int k = 0; k < BoltPatternOnBeam.IntermedDistRows.Length; k++)
                dTotalRow_Spacing += BoltPatternOnBeam.IntermedDistRows[k];

            // Compute total distance on row 2
            double dTotalRow2Spacing = 0.0;
            // As for columns, one-sided row alignments keep the second-set span apart for the
            // remainder formula below.
            if ((1 == fillerData.nRowGroup2) || (2 == fillerData.nRowGroup2))
            {
                if (fillerData.nRow2Number != 0)
                {
                    for (int k = 0; k < fillerData.nRow2Number - 1; k++)
                        dTotalRow2Spacing += fillerData.dRow2InterDist;
                    dTotalRow2Spacing += fillerData.dRow2Dist;
                    dTotalRow_Spacing += dTotalRow2Spacing;
                }
            }

            double dSpacingToCenter_Up = 0;
            double dSpacingToCenter_Down = 0;

            // Row references mirror the column ones: layout 1 halves the plate length, layout 0
            // adds projections 1 and 2 to half the beam height, and layout 2 uses projections 1
            // and 2 alone.
            if (1 == fillerData.nBaseLayout)
            {
                dSpacingToCenter_Up = dDistEdge / 2;
                dSpacingToCenter_Down = dDistEdge / 2;
            }
            else
                if (fillerData.nBaseLayout == 0)
            {
                dSpacingToCenter_Up = dBeamH / 2 + fillerData.dBaseProj1;
                dSpacingToCenter_Down = dBeamH / 2 + fillerData.dBaseProj2;
            }
            else
                if (2 == fillerData.nBaseLayout)
            {
                dSpacingToCenter_Up = fillerData.dBaseProj1;
                dSpacingToCenter_Down = fillerData.dBaseProj2;
            }

            if (3 == fillerData.nBaseLayout)
            {
                BoltPatternOnBeam.IntermedDistRows[0] = fillerData.dBaseProj1;
                BoltPatternOnBeam.IntermedDistRows[j] = fillerData.dBaseProj2;
            }
            else
            {
                // Alignment 2 makes the upper edge, and alignment 1 the lower edge, the remainder
                // of the plate length. Otherwise each edge is its centre distance minus half the
                // row total. Both are then shifted by RowOffset and, for layouts 1 and 2, by
                // OffsetParallelWeb.
                if (fillerData.nRowGroup2 != 2)
                    dVertSpacing_Left = dSpacingToCenter_Up - dTotalRow_Spacing / 2;
                if (fillerData.nRowGroup2 != 1)
                    dVertSpacing_Right = dSpacingToCenter_Down - dTotalRow_Spacing / 2;
                if (fillerData.nRowGroup2 == 2)
                    dVertSpacing_Left = dDistEdge - (dTotalRow_Spacing - dTotalRow2Spacing + dVertSpacing_Right);
                if (fillerData.nRowGroup2 == 1)
                    dVertSpacing_Right = dDistEdge - (dTotalRow_Spacing - dTotalRow2Spacing + dVertSpacing_Left);

                dVertSpacing_Left -= fillerData.dRowOffset;
                dVertSpacing_Right += fillerData.dRowOffset;

                if ((fillerData.nBaseLayout == 1) || (fillerData.nBaseLayout == 2))
                {
                    dVertSpacing_Left += fillerData.dOffsetParallelWeb;
                    dVertSpacing_Right -= fillerData.dOffsetParallelWeb;
                }

                BoltPatternOnBeam.IntermedDistRows[0] = dVertSpacing_Left;
                BoltPatternOnBeam.IntermedDistRows[j] = dVertSpacing_Right;
            }

            // The hole is the anchor diameter plus the tolerance in both directions, with no
            // offset; the host hole tolerance applies unless HoleToleranceDefinition is 1.
            // Example: diameter 20 and tolerance 2 give 22 by 22 holes.
            double dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            if (1 == fillerData.nHoleToleranceDefinition)
                dHoleTolerance = fillerData.dfToleranceValue;

            BoltPatternOnBeam.Hole.HorizLength[0] = fillerData.dAnchorDiameter + dHoleTolerance;
            BoltPatternOnBeam.Hole.VertLength[0] = fillerData.dAnchorDiameter + dHoleTolerance;
            BoltPatternOnBeam.Hole.HorizOffset[0] = 0.0;
            BoltPatternOnBeam.Hole.VertOffset[0] = 0.0;

            // When areBolts finds no populated pairing of a column set and a row set, the counts
            // are zeroed, though the distances above stay filled.
            if (!areBolts(fillerData))
            {
                BoltPatternOnBeam.nv = 0;
                BoltPatternOnBeam.nh = 0;
            }
        }

        /// <summary>
        /// Finds an anchor diameter that passes for one load case. It checks the current pattern in
        /// a scratch report and, on failure, asks AstorBase.getNextAvailableBoltDiameter for the
        /// next diameter of the same standard, set and grade, until a check passes or bIsValid
        /// comes back false. A failed search restores the starting diameter. It then reruns the
        /// check once for the settled diameter, copies that run's chapter and capacity into Report,
        /// and leaves the diameter in fillerData, in the joint's AnchorDiameter and in the rebuilt
        /// pattern.
        /// </summary>
        private eJointStatus presizeBoltsOnBeam(ref JointFillerData fillerData, ref RectangularBoltPattern BoltPattern, JointDesignReport Report, int nTorsorsIndex)
        {
            // Starting at eJointStatus_CHECK makes the search loop run at least once.
            eJointStatus jstatus = eJointStatus.eJointStatus_CHECK;
            double dDistEdge = m_BeamData.H;

            // Index 0 of tens and dfFu describes the base plate and index 1 the beam flange; every
            // bolt checker here gets them in that order.
            double[] tens = new double[2];
            tens[1] = m_BeamData.tf;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;

            double dDiameter = fillerData.dAnchorDiameter;
            bool bIsValid = true;

            string sStandard = fillerData.sBoltStandard;
            string sCategory = fillerData.sBoltSet;
            string sGrade = fillerData.sBoltMaterial;
            
            // Trial runs go to this scratch report, so only the last run's chapter reaches Report.
            JointDesignReport report = new JointDesignReport(new UnitsManager(Joint.Units));
            report.Name = Prompts.Instance["CurrentReport"].ToString();
            report.AddLoadCase("");

            // Steps to the next library diameter until the bolts pass or no larger diameter exists
            // (bIsValid false). Each load case starts from the diameter the cases before it left in
            // fillerData.
            while (!(jstatus == eJointStatus.eJointStatus_OK) && bIsValid)
            {
                // The pattern is rebuilt from fillerData on every try, so a new diameter also
                // resizes the holes.
                getBoltPattern(fillerData, out BoltPattern);
                report.AddChapter(Prompts.Instance["JCheck_BoltChecking"].ToString());
                // Capacity values are reset before each try, so only the current run's values
                // remain for the final copy.
                report.ConnectionCapacity.resetValues();
                BoltStrengthCheck BoltStrengh = new BoltStrengthCheck(NAJoints.BasePlate,
                                                                      new UnitsManager(Joint.Units),
                                                                      report, 
                                                                      m_NAStandard, 
                                                                      m_DesignSystem, 
                                                                      BoltPattern, 
                                                                      dfFu, 
                                                                      tens,
                                                                      true, 
                                                                      0.0);

                BoltStrengh.ThreadCondition = m_BoltThreadCondition;
                BoltStrengh.BoltStandard = sStandard;
                BoltStrengh.BoltMaterial = sGrade;
                BoltStrengh.NumberOfIdenticalConnObjs = 1;
                BoltStrengh.UsedForChecking = false;
                BoltStrengh.BoltVerticalTopOffset[0] = 0.0;
                BoltStrengh.BoltVerticalTopOffset[1] = 0.0;
                BoltStrengh.BoltHorizontalLeftOffset[0] = 0.0;
                BoltStrengh.BoltHorizontalLeftOffset[1] = 0.0;

                // Section shapes D and O use as plate area a circle whose diameter is the profile
                // height; other shapes use plate length times width. Example: height 200 gives
                // about 31416.
                if (m_BeamData.SectionShape == "D" || m_BeamData.SectionShape == "O")
                    BoltStrengh.PlateArea = Math.PI * (Math.Pow(dDistEdge, 2)) / 4;
                else
                    BoltStrengh.PlateArea = fillerData.dBaseLength * fillerData.dBaseWidth;

                double dLeftOffset;
                double dRightOffset;
                getEdgeBoltColumnDistances(fillerData, BoltPattern, out dLeftOffset, out dRightOffset);                
                BoltStrengh.DistFlangeBolt = getNearestDistToFlange(fillerData, BoltPattern);
                int nNoOfCapableRows = 0;

                // A positive moment counts bolts and takes the moment arm on the first, upper side
                // of the pattern; a zero or negative moment uses the opposite side.
                if (m_dfM[nTorsorsIndex] > 0)
                    BoltStrengh.NumberOfBolts = this.getNoOfCapableBolts(fillerData, BoltPattern, true, out nNoOfCapableRows);
                else
                    BoltStrengh.NumberOfBolts = this.getNoOfCapableBolts(fillerData, BoltPattern, false, out nNoOfCapableRows);

                if (m_dfM[nTorsorsIndex] > 0)
                    BoltStrengh.MomentArm = this.getMomentArm(fillerData, BoltPattern, true);
                else
                    BoltStrengh.MomentArm = this.getMomentArm(fillerData, BoltPattern, false);

                // A zero or negative axial force, with zero judged by Utils.Equals, marks the case
                // as shear only.
                if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                    BoltStrengh.OnlyShearForceExists = true;

                // The combined-force check decides the status only after VerifyConditions passes.
                // Otherwise it still runs, so its output lands in the scratch report.
                jstatus = BoltStrengh.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (jstatus == eJointStatus.eJointStatus_OK)
                    jstatus = BoltStrengh.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                else
                    BoltStrengh.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);

                // if the bolt is not capable, increment its size
                if (jstatus != eJointStatus.eJointStatus_OK)
                {
                    // The joint parameter follows every trial diameter; the branch after the loop
                    // settles its final value.
                    double dInitialDiam = fillerData.dAnchorDiameter;
                    BoltPattern.BoltDiameter = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorBase.Instance.getNextAvailableBoltDiameter(sStandard, sCategory, sGrade, dInitialDiam, out bIsValid);
                    Joint.SetJointParam(BoltPattern.BoltDiameter, "AnchorDiameter");
                    fillerData.dAnchorDiameter = BoltPattern.BoltDiameter;

                }
            }

            // On failure the diameter read on entry goes back into fillerData and the joint; on
            // success the passing diameter is stored.
            if (jstatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dDiameter, "AnchorDiameter");
                fillerData.dAnchorDiameter = dDiameter;
            }
            else
            {
                fillerData.dAnchorDiameter = BoltPattern.BoltDiameter;
                Joint.SetJointParam(fillerData.dAnchorDiameter, "AnchorDiameter");
            }

            // The final run repeats the trial setup for the settled diameter, so the copied
            // chapter shows that diameter. The status stays OK only if both checks pass; after a
            // failed search both checks run just for the report.
            getBoltPattern(fillerData, out BoltPattern);

            report.AddChapter(Prompts.Instance["JCheck_BoltChecking"].ToString());
            report.ConnectionCapacity.resetValues();
            BoltStrengthCheck BoltStrenghRes = new BoltStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, tens, true, 0.0);
            BoltStrenghRes.ThreadCondition = m_BoltThreadCondition;
            BoltStrenghRes.BoltStandard = fillerData.sBoltStandard;
            BoltStrenghRes.BoltMaterial = fillerData.sBoltMaterial;
            BoltStrenghRes.NumberOfIdenticalConnObjs = 1;
            BoltStrenghRes.UsedForChecking = false;
            BoltStrenghRes.BoltVerticalTopOffset[0] = 0.0;
            BoltStrenghRes.BoltVerticalTopOffset[1] = 0.0;
            BoltStrenghRes.BoltHorizontalLeftOffset[0] = 0.0;
            BoltStrenghRes.BoltHorizontalLeftOffset[1] = 0.0;

            if (m_BeamData.SectionShape == "D" || m_BeamData.SectionShape == "O")
                BoltStrenghRes.PlateArea = Math.PI * (Math.Pow(dDistEdge, 2)) / 4.0;
            else
                BoltStrenghRes.PlateArea = fillerData.dBaseLength * fillerData.dBaseWidth;

            double dLeftOffsetRes;
            double dRightOffsetRes;
            getEdgeBoltColumnDistances(fillerData, BoltPattern, out dLeftOffsetRes, out dRightOffsetRes);                
            BoltStrenghRes.DistFlangeBolt = getNearestDistToFlange(fillerData, BoltPattern);
            int nNoOfCapableRows1 = 0;

            if (m_dfM[nTorsorsIndex] > 0)
                BoltStrenghRes.NumberOfBolts = this.getNoOfCapableBolts(fillerData, BoltPattern, true, out nNoOfCapableRows1);
            else
                BoltStrenghRes.NumberOfBolts = this.getNoOfCapableBolts(fillerData, BoltPattern, false, out nNoOfCapableRows1);

            if (m_dfM[nTorsorsIndex] > 0)
                BoltStrenghRes.MomentArm = this.getMomentArm(fillerData, BoltPattern, true);
            else
                BoltStrenghRes.MomentArm = this.getMomentArm(fillerData, BoltPattern, false);

            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                BoltStrenghRes.OnlyShearForceExists = true;

            if (jstatus == eJointStatus.eJointStatus_OK)
                jstatus = BoltStrenghRes.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                BoltStrenghRes.VerifyConditions();

            if (jstatus == eJointStatus.eJointStatus_OK)
                jstatus = BoltStrenghRes.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                BoltStrenghRes.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);

            // A new chapter is added to Report and then replaced by the scratch report's last
            // chapter, so Report gets only the final run, together with its capacity values.
            Report.ConnectionCapacity.setNecessaryValuesFrom(report.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"].ToString());
            Report.Chapter[Report.Chapter.Length - 1] = report.Chapter[report.Chapter.Length - 1];
            
            return jstatus;
        }

        /// <summary>
        /// Checks the anchors of one load case directly in Report. The bolt count and moment arm
        /// come from the side picked by the moment's sign, and only the combined-force check
        /// decides the status; VerifyConditions runs for its report output.
        /// </summary>
        private eJointStatus checkBoltsOnBeam(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double[] tens = new double[2];
            tens[1] = m_BeamData.tf;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;
           
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"].ToString());
           
            BoltStrengthCheck BoltStrengh = new BoltStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, tens, true, 0.0);
            BoltStrengh.NumberOfIdenticalConnObjs = 1;
            BoltStrengh.BoltVerticalTopOffset[0] = 0.0;
            BoltStrengh.BoltVerticalTopOffset[1] = 0.0;
            BoltStrengh.BoltHorizontalLeftOffset[0] = 0.0;
            BoltStrengh.BoltHorizontalLeftOffset[1] = 0.0;
            BoltStrengh.ThreadCondition = m_BoltThreadCondition;
            BoltStrengh.BoltStandard = fillerData.sBoltStandard;
            BoltStrengh.BoltMaterial = fillerData.sBoltMaterial;

            double dLeftOffsetRes;
            double dRightOffsetRes;

            getEdgeBoltColumnDistances(fillerData, BoltPattern, out dLeftOffsetRes, out dRightOffsetRes);
            BoltStrengh.DistFlangeBolt = getNearestDistToFlange(fillerData, BoltPattern);
            int nNoOfCapableRows1 = 0;

            if (m_dfM[nTorsorsIndex] > 0)
                BoltStrengh.NumberOfBolts = this.getNoOfCapableBolts(fillerData, BoltPattern, true, out nNoOfCapableRows1);
            else
                BoltStrengh.NumberOfBolts = this.getNoOfCapableBolts(fillerData, BoltPattern, false, out nNoOfCapableRows1);

            if (m_dfM[nTorsorsIndex] > 0)
                BoltStrengh.MomentArm = this.getMomentArm(fillerData, BoltPattern, true);
            else
                BoltStrengh.MomentArm = this.getMomentArm(fillerData, BoltPattern, false);

            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                BoltStrengh.OnlyShearForceExists = true;

            BoltStrengh.VerifyConditions();

            if (BoltStrengh.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Presizes the web weld for one load case. The stored size is first raised to the minimum
        /// the formula below gives, then grown in fixed steps for up to ten checks in a scratch
        /// report. A passing size is stored as WeldWebValue; after ten failures the starting size
        /// is stored back and one more check fills the chapter.
        /// </summary>
        private eJointStatus presizeWebWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Starting at eJointStatus_CHECK makes the first weld check run.
            eJointStatus jstatus = eJointStatus.eJointStatus_CHECK;
            double dWeldSize = fillerData.dWeldWebValue;
            double dInitialWeld = dWeldSize;

            // Example: height 300 and flange 10 give 290 for shapes T and W and 280 for the
            // others.
            double dThickness = m_BeamData.H - (m_BeamData.SectionShape == "T" || m_BeamData.SectionShape == "W" ? 1 : 2) * m_BeamData.tf; // weld length, as checkWebWeldOnBeam takes it
            int numSides = 1;

            double[] tens = new double[2];
            tens[1] = m_BeamData.tw;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;
            double dSigma_min = 0;
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dFactor = 0.75;
                // The starting weld size is the resultant divided by 0.75 · 0.6 · FEXX · cos 45° ·
                // dThickness (the weld length) for LRFD; for ASD the 0.75 is dropped and the result
                // is doubled. Example: resultant 5000, FEXX 413.685, dThickness 10 give about 3.80 under LRFD
                // and 5.70 under ASD. A smaller stored size is raised to this value, and a larger
                // one is kept.
                dSigma_min = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (dFactor * numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dThickness);
            }
            else
            {
                double dSecurity = 2;
                dSigma_min = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dThickness / dSecurity);
            }

            if (dWeldSize < dSigma_min)
            {
                dWeldSize = dSigma_min;
            }
            
            int i = 0;
            JointDesignReport report = new JointDesignReport(new UnitsManager(Joint.Units));
            report.Name = Prompts.Instance["CurrentReport"].ToString();
            report.AddLoadCase("");
            // Each failed try adds 1 in the metric system or 1.5875 otherwise, and ten tries cap
            // the search. Example: a metric start of 3.8 that fails twice is checked at 3.8, 4.8
            // and 5.8.
            while ((jstatus != eJointStatus.eJointStatus_OK) && (i < 10))
            {
                report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"].ToString());
                report.ConnectionCapacity.resetValues();
                WeldStrengthCheck weld = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu,false);
                weld.NumberOfIdenticalConnObjs = 1;
                weld.doCheckMaxWeldSize = false;
                jstatus = weld.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (jstatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dWeldSize += 1.0;
                    else
                        dWeldSize += 1.5875; // 1/16 inch
                }
                i++;
            }

            if (jstatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dInitialWeld, "WeldWebValue");
                fillerData.dWeldWebValue = dInitialWeld;

                report = new JointDesignReport(new UnitsManager(Joint.Units));
                report.Name = Prompts.Instance["CurrentReport"].ToString();
                report.AddLoadCase("");
                report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"].ToString());
                report.ConnectionCapacity.resetValues();
                WeldStrengthCheck weldRes = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu, false);
                weldRes.NumberOfIdenticalConnObjs = 1;
                weldRes.doCheckMaxWeldSize = false;
                jstatus = weldRes.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Joint.SetJointParam(dWeldSize, "WeldWebValue");
                fillerData.dWeldWebValue = dWeldSize;
            }

            // Only load case 0 records the weld size in m_WeldsThickness.
            if (nTorsorsIndex == 0)
            {
                WeldInfo webWeldInfo = new WeldInfo();
                webWeldInfo.Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"].ToString();
                webWeldInfo.Thickness = dWeldSize;
                m_WeldsThickness.Add(webWeldInfo);
            }
            
            // The chapter copy works as in presizeBoltsOnBeam: a fresh chapter in Report is
            // replaced by the scratch report's last one.
            Report.ConnectionCapacity.setNecessaryValuesFrom(report.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"].ToString());
            Report.Chapter[Report.Chapter.Length - 1] = report.Chapter[report.Chapter.Length - 1];

            return jstatus;
        }

        /// <summary>
        /// Checks the stored web weld for one load case directly in Report. It uses the same length
        /// rule as presizeWebWeldOnBeam and takes as load the resultant of axial and shear force.
        /// Example: V 3000 and P 4000 give a resultant of 5000.
        /// </summary>
        private eJointStatus checkWebWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"].ToString());
            double dWeldSize = fillerData.dWeldWebValue; ;

            double dWebH = 0.0;
            if ((string)m_BeamData.SectionShape == "T" || (string)m_BeamData.SectionShape == "W")
                dWebH = (double)m_BeamData.H - m_BeamData.tf;
            else
                dWebH = (double)m_BeamData.H - (2 * m_BeamData.tf);
            // numSides 1 checks a single-sided weld. tens[1] is the web thickness here, where the
            // bolt steps use the flange.
            int numSides = 1;
            double[] tens = new double[2];
            tens[1] = m_BeamData.tw;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;
            WeldStrengthCheck weld = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dWebH, dWeldSize, m_dfFEXX, numSides, tens, dfFu, false);
            weld.NumberOfIdenticalConnObjs = 1;
            weld.doCheckMaxWeldSize = false;
            eJointStatus jstatus = weld.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            if (nTorsorsIndex == 0)
            {
                WeldInfo webWeldInfo = new WeldInfo();
                webWeldInfo.Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"].ToString();
                webWeldInfo.Thickness = dWeldSize;
                m_WeldsThickness.Add(webWeldInfo);
            }

            return jstatus;
        }
        
        /// <summary>
        /// Presizes the top flange weld the way presizeWebWeldOnBeam sizes the web weld, but over
        /// the flange weld length and with the flange thickness as tens[1]; it stores the result as
        /// WeldFlangeTopValue. nAllAround values other than 0 and 1 are presized here even though
        /// the check step skips them.
        /// </summary>
        private eJointStatus presizeFlangeTopWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // With nAllAround set to 1 the flange welds are not presized. eJointStatus_UNKNOWN is
            // returned, and the caller still merges it with |= into the joint status.
            eJointStatus jstatus = eJointStatus.eJointStatus_UNKNOWN;
            if (1 == fillerData.nAllAround)
            {
                return jstatus;
            }

            double dWeldSize = fillerData.dWeldFlangeTopValue;
            double dInitialWeld = dWeldSize;

            // Example: width 150, web 7 and flange 10 give 2·150 − 7 + 2·10 = 313.
            double dThickness = (2 * m_BeamData.W) - m_BeamData.tw + (2 * m_BeamData.tf); // weld length, as checkFlangeTopWeldOnBeam takes it
            int numSides = 1;
            double[] tens = new double[2];
            tens[1] = m_BeamData.tf;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;

            double dSigma_min = 0;
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dFactor = 0.75;
                dSigma_min = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (dFactor * numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dThickness);
            }
            else
            {
                double dSecurity = 2;
                dSigma_min = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dThickness / dSecurity);
            }

            if (dWeldSize < dSigma_min)
            {
                dWeldSize = dSigma_min;
            }

            int i = 0;
            JointDesignReport report = new JointDesignReport(new UnitsManager(Joint.Units));
            report.Name = Prompts.Instance["CurrentReport"].ToString();
            report.AddLoadCase("");

            while ((jstatus != eJointStatus.eJointStatus_OK) && (i < 10))
            {
                report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"].ToString());
                report.ConnectionCapacity.resetValues();
                
                WeldStrengthCheck weld = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu, false);
                weld.NumberOfIdenticalConnObjs = 1;
                weld.doCheckMaxWeldSize = false;
                jstatus = weld.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (jstatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dWeldSize += 1.0;
                    else
                        dWeldSize += 1.5875; // 1/16 inch
                }
                i++;
            }

            if (jstatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dInitialWeld, "WeldFlangeTopValue");
                fillerData.dWeldFlangeTopValue = dInitialWeld;

                report = new JointDesignReport(new UnitsManager(Joint.Units));
                report.Name = Prompts.Instance["CurrentReport"].ToString();
                report.AddLoadCase("");
                report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"].ToString());
                report.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldRes = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu, false);
                weldRes.NumberOfIdenticalConnObjs = 1;
                weldRes.doCheckMaxWeldSize = false;
                jstatus = weldRes.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Joint.SetJointParam(dWeldSize, "WeldFlangeTopValue");
                fillerData.dWeldFlangeTopValue = dWeldSize;
            }

            if (nTorsorsIndex == 0)
            {
                WeldInfo flangeWeldInfo = new WeldInfo();
                flangeWeldInfo.Name = Prompts.Instance["JCheck_WeldCheckingOnTopFlange"].ToString();
                flangeWeldInfo.Thickness = dWeldSize;
                m_WeldsThickness.Add(flangeWeldInfo);
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(report.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"].ToString());
            Report.Chapter[Report.Chapter.Length - 1] = report.Chapter[report.Chapter.Length - 1];

            return jstatus;
        }

        private eJointStatus checkFlangeTopWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Only nAllAround 0 checks this weld; any other value returns eJointStatus_UNKNOWN
            // without adding a chapter.
            eJointStatus jstatus = eJointStatus.eJointStatus_UNKNOWN;
            if (fillerData.nAllAround == 0)
            {
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"].ToString());
                double dWeldSize = fillerData.dWeldFlangeTopValue;

                // Same flange weld length as presizeFlangeTopWeldOnBeam, so check and presize
                // judge the same weld.
                double dThickness = (2 * m_BeamData.W) - m_BeamData.tw + (2 * m_BeamData.tf);
                int numSides = 1;
                double[] tens = new double[2];
                tens[1] = m_BeamData.tf;
                tens[0] = fillerData.dBaseThickness;
                double[] dfFu = new double[2];
                dfFu[1] = m_BeamData.Material.Fu;
                dfFu[0] = m_BasePlateMaterial.Fu;
                WeldStrengthCheck weld = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu, false);
                weld.NumberOfIdenticalConnObjs = 1;
                weld.doCheckMaxWeldSize = false;
                jstatus = weld.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (nTorsorsIndex == 0)
                {
                    WeldInfo flangeWeldInfo = new WeldInfo();
                    flangeWeldInfo.Name = Prompts.Instance["JCheck_WeldCheckingOnTopFlange"].ToString();
                    flangeWeldInfo.Thickness = dWeldSize;
                    m_WeldsThickness.Add(flangeWeldInfo);
                }
            }

            return jstatus;
        }

        /// <summary>
        /// Mirror of presizeFlangeTopWeldOnBeam for the bottom flange weld, stored as
        /// WeldFlangeBottomValue.
        /// </summary>
        private eJointStatus presizeFlangeBottomWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus jstatus = eJointStatus.eJointStatus_UNKNOWN;
            if (1 == fillerData.nAllAround)
            {
                return jstatus;
            }

            double dWeldSize = fillerData.dWeldFlangeBottomValue;
            double dInitialWeld = dWeldSize;

            // Same length as the top flange weld, so the same example gives 313.
            double dThickness = (2 * m_BeamData.W) - m_BeamData.tw + (2 * m_BeamData.tf); // weld length, as checkFlangeBottomWeldOnBeam takes it
            int numSides = 1;
            double[] tens = new double[2];
            tens[1] = m_BeamData.tf;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;

            double dSigma_min = 0;

            if (m_NAStandard == NAStandard.LRFD)
            {
                double dFactor = 0.75;
                dSigma_min = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (dFactor * numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dThickness);
            }
            else
            {
                double dSecurity = 2;
                dSigma_min = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (numSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dThickness / dSecurity);
            }

            if (dWeldSize < dSigma_min)
            {
                dWeldSize = dSigma_min;
            }

            int i = 0;
            JointDesignReport report = new JointDesignReport(new UnitsManager(Joint.Units));
            report.Name = Prompts.Instance["CurrentReport"].ToString();
            report.AddLoadCase("");

            while ((jstatus != eJointStatus.eJointStatus_OK) && (i < 10))
            {
                report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"].ToString());
                report.ConnectionCapacity.resetValues();

                WeldStrengthCheck weld = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu,false);
                weld.NumberOfIdenticalConnObjs = 1;
                weld.doCheckMaxWeldSize = false;
                jstatus = weld.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (jstatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dWeldSize += 1.0;
                    else
                        dWeldSize += 1.5875; // 1/16 inch
                }
                i++;
            }

            if (jstatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dInitialWeld, "WeldFlangeBottomValue");
                fillerData.dWeldFlangeBottomValue = dInitialWeld;

                report = new JointDesignReport(new UnitsManager(Joint.Units));
                report.Name = Prompts.Instance["CurrentReport"].ToString();
                report.AddLoadCase("");
                report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"].ToString());
                report.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldRes = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu,false);
                weldRes.NumberOfIdenticalConnObjs = 1;
                weldRes.doCheckMaxWeldSize = false;
                jstatus = weldRes.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Joint.SetJointParam(dWeldSize, "WeldFlangeBottomValue");
                fillerData.dWeldFlangeBottomValue = dWeldSize;
            }

            if (nTorsorsIndex == 0)
            {
                WeldInfo flangeWeldInfo = new WeldInfo();
                flangeWeldInfo.Name = Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"].ToString();
                flangeWeldInfo.Thickness = dWeldSize;
                m_WeldsThickness.Add(flangeWeldInfo);
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(report.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"].ToString());
            Report.Chapter[Report.Chapter.Length - 1] = report.Chapter[report.Chapter.Length - 1];

            return jstatus;
        }

        /// <summary>
        /// Mirror of checkFlangeTopWeldOnBeam for the bottom flange weld; only nAllAround 0 runs
        /// it.
        /// </summary>
        private eJointStatus checkFlangeBottomWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus jstatus = eJointStatus.eJointStatus_UNKNOWN;
            if (fillerData.nAllAround == 0)
            {
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"].ToString());
                double dWeldSize = fillerData.dWeldFlangeBottomValue;

                double dThickness = (2 * m_BeamData.W) - m_BeamData.tw + (2 * m_BeamData.tf);
                int numSides = 1;
                double[] tens = new double[2];
                tens[1] = m_BeamData.tf;
                tens[0] = fillerData.dBaseThickness;
                double[] dfFu = new double[2];
                dfFu[1] = m_BeamData.Material.Fu;
                dfFu[0] = m_BasePlateMaterial.Fu;
                WeldStrengthCheck weld = new WeldStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dThickness, dWeldSize, m_dfFEXX, numSides, tens, dfFu, false);
                weld.NumberOfIdenticalConnObjs = 1;
                weld.doCheckMaxWeldSize = false;
                jstatus = weld.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (nTorsorsIndex == 0)
                {
                    WeldInfo flangeWeldInfo = new WeldInfo();
                    flangeWeldInfo.Name = Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"].ToString();
                    flangeWeldInfo.Thickness = dWeldSize;
                    m_WeldsThickness.Add(flangeWeldInfo);
                }
            }

            return jstatus;
        }

        /// <summary>
        /// Checks concrete bearing under the plate for the case's axial force, directly in Report.
        /// It uses the concrete class, the support area and the plate area.
        /// </summary>
        private eJointStatus checkColumnBases(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            double[] tens = new double[2];
            tens[1] = m_BeamData.tf;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;
            double dDistEdge = m_BeamData.H;
            Report.AddChapter(Prompts.Instance["ColumnVerification"].ToString());

            BoltStrengthCheck BoltStrengh = new BoltStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, tens, true, 0.0);

            // Same plate-area rule as the bolt steps: a circle of the profile height for shapes D
            // and O, and length times width otherwise.
            if (m_BeamData.SectionShape == "D" || m_BeamData.SectionShape == "O")
                BoltStrengh.PlateArea = Math.PI * (Math.Pow(dDistEdge, 2)) / 4.0;
            else
                BoltStrengh.PlateArea = fillerData.dBaseLength * fillerData.dBaseWidth;

            BoltStrengh.ConcreteClass = m_sConcreteClass;
            BoltStrengh.SupportArea = m_dSupportArea;

            eJointStatus jstatus = BoltStrengh.ColumnBasesAndBearingOnConcrete(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // checkBasePlate reads this field, so this method must run first for the same load
            // case; in presize, presizeColumnBases sets it for the plate it arrives at.
            m_dNominalBearingStrength = BoltStrengh.NominalBearingStrength;
            return jstatus;
        }
       
        /// <summary>
        /// Checks bearing in a scratch report, and a pass copies its chapter into Report. On
        /// failure it derives a new plate area from the axial force and the support area, splits
        /// that area into length and width using the old length-to-width ratio, and stores both in
        /// fillerData and the joint. It then checks again directly in Report and keeps that check's
        /// nominal bearing strength.
        /// </summary>
        private eJointStatus presizeColumnBases(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus jstatus = eJointStatus.eJointStatus_OK;
            double dRed = fillerData.dBaseLength * fillerData.dBaseWidth;
            double dRed2 = fillerData.dBaseLength / fillerData.dBaseWidth;
            double[] tens = new double[2];
            tens[1] = m_BeamData.tf;
            tens[0] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[0] = m_BasePlateMaterial.Fu;
            double dDistEdge = m_BeamData.H;

            double ds;
            // The concrete class's design bearing strength is scaled by 0.001 before use in the
            // area formulas below.
            double dFcd = ASDefaultsProvider.Instance.getDesignBearingStrength(m_sConcreteClass, out ds) * 0.001;

            JointDesignReport report = new JointDesignReport(new UnitsManager(Joint.Units));
            report.Name = Prompts.Instance["CurrentReport"].ToString();
            report.AddLoadCase("");
            report.AddChapter(Prompts.Instance["ColumnVerification"].ToString());
            report.ConnectionCapacity.resetValues();
            BoltStrengthCheck BoltStrengh = new BoltStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, tens, true, 0.0);
            BoltStrengh.ConcreteClass = m_sConcreteClass;
            BoltStrengh.SupportArea = m_dSupportArea;

            if (m_BeamData.SectionShape == "D" || m_BeamData.SectionShape == "O")
                BoltStrengh.PlateArea = Math.PI * (Math.Pow(dDistEdge, 2)) / 4.0;
            else
                BoltStrengh.PlateArea = fillerData.dBaseLength * fillerData.dBaseWidth;

            jstatus = BoltStrengh.ColumnBasesAndBearingOnConcrete(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            m_dNominalBearingStrength = BoltStrengh.NominalBearingStrength;

            if (eJointStatus.eJointStatus_OK == jstatus)
            {
                Report.ConnectionCapacity.setNecessaryValuesFrom(report.ConnectionCapacity);
                Report.AddChapter(Prompts.Instance["ColumnVerification"].ToString());
                Report.Chapter[Report.Chapter.Length - 1] = report.Chapter[report.Chapter.Length - 1];
            }
            else
            {
                Report.AddChapter(Prompts.Instance["ColumnVerification"].ToString());
                BoltStrengthCheck BoltStrenghRes = new BoltStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, tens, true, 0.0);
                BoltStrenghRes.ConcreteClass = m_sConcreteClass;
                BoltStrenghRes.SupportArea = m_dSupportArea;
                double dNewArea = 0.0;

                // Under LRFD, A1 is P over 0.51·fcd, and A2 is P² over (0.51·fcd·√SupportArea)².
                // A1 is taken only when it equals the support area, otherwise A2 when it is below
                // the support area, otherwise the current area. Example: P 1000, 0.51·fcd of 10
                // and support area 400 give A1 100 and A2 = 1000000 / 200² = 25, so the new area
                // is 25.
                if (m_NAStandard == NAStandard.LRFD)
                {
                    double dNewArea1 = m_dfP[nTorsorsIndex] / (0.51 * dFcd);
                    double dNewArea2 = Math.Pow(m_dfP[nTorsorsIndex], 2) / (Math.Pow(0.51 * dFcd * Math.Sqrt(m_dSupportArea), 2));

                    if (Utils.Equals(dNewArea1, m_dSupportArea))
                        dNewArea = dNewArea1;
                    else if (dNewArea2 < m_dSupportArea)
                        dNewArea = dNewArea2;
                    else
                        dNewArea = dRed;
                }
                else
                {
                    // ASD makes the same choice with 0.35·fcd / 2.5 in place of 0.51·fcd.
                    double dNewArea1 = m_dfP[nTorsorsIndex] / (0.35 * dFcd / 2.5);
                    double dNewArea2 = Math.Pow(m_dfP[nTorsorsIndex], 2) / (Math.Pow(0.35 * dFcd * Math.Sqrt(m_dSupportArea) / 2.5, 2));

                    if (Utils.Equals(dNewArea1, m_dSupportArea))
                        dNewArea = dNewArea1;
                    else if (dNewArea2 < m_dSupportArea)
                        dNewArea = dNewArea2;
                    else
                        dNewArea = dRed;
                }

                BoltStrenghRes.PlateArea = dNewArea;
                // Length is √(area / ratio) and width is area / length, where ratio is the old
                // length over width. Example: area 25 with ratio 1 gives 5 by 5.
                double dNewLength = Math.Sqrt(dNewArea / dRed2);
                double dNewWidth = dNewArea / dNewLength;

                fillerData.dBaseLength = dNewLength;
                // The new size goes to the joint parameters and, through the ref fillerData,
                // to the later steps of the presize.
                Joint.SetJointParam(fillerData.dBaseLength, "BaseLength");
                fillerData.dBaseWidth = dNewWidth;
                Joint.SetJointParam(fillerData.dBaseWidth, "BaseWidth");

                // The recheck writes straight into Report, after the chapter added above.
                jstatus = BoltStrenghRes.ColumnBasesAndBearingOnConcrete(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                m_dNominalBearingStrength = BoltStrenghRes.NominalBearingStrength;
            }

            return jstatus;
        }

        /// <summary>
        /// True when the two values differ by strictly less than Epsilon. Example: 1.0 and 1.0005
        /// with Epsilon 0.001 give true, while a difference equal to Epsilon gives false.
        /// </summary>
        public bool Equals(double dVal1, double dVal2, double Epsilon)
        {
            return Math.Abs(dVal1 - dVal2) < Epsilon;
        }

        /// <summary>
        /// Checks the plate in bending for one case's axial force and moment. It takes the nominal
        /// bearing strength from the field and the anchor rod distance from the side picked by the
        /// moment's sign. With bCheck false, the checker's resulting PlateThickness is stored as
        /// BaseThickness; the caller's fillerData keeps its old thickness because only this copy is
        /// updated.
        /// </summary>
        private eJointStatus checkBasePlate(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bCheck, int nTorsorIndex)
        {
            Report.AddChapter(Prompts.Instance["JCheck_BasePlateVerification"].ToString());

            double dDistEdge = m_BeamData.H;
            EndPlateStrengthCheck BasePlate = new EndPlateStrengthCheck(NAJoints.BasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, fillerData.dBaseThickness, 1,
                                                                        fillerData.dBaseLength, fillerData.dBaseWidth, m_BasePlateMaterial, m_BeamData.H, m_BeamData.W);
            BasePlate.BeamFlange = m_BeamData.tf;
            double dProfileH = m_BeamData.H;

            if (m_BeamData.SectionShape == "D" || m_BeamData.SectionShape == "O")
                BasePlate.PlateArea = Math.PI * (Math.Pow(dProfileH, 2)) / 4.0;
            else
                BasePlate.PlateArea = fillerData.dBaseLength * fillerData.dBaseWidth;

            if (m_dfM[nTorsorIndex] > 0)
                BasePlate.AnchorRod = this.getAnchorRod(fillerData, BoltPattern, true);
            else
                BasePlate.AnchorRod = this.getAnchorRod(fillerData, BoltPattern, false);

            BasePlate.NominalBearingStrength = this.m_dNominalBearingStrength;
            BasePlate.UsedForChecking = bCheck;
            eJointStatus jstatus = BasePlate.Check_BasePlateResistanceAtBending(m_dfP[nTorsorIndex], m_dfM[nTorsorIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            if (!bCheck)
            {
                fillerData.dBaseThickness = BasePlate.PlateThickness;
                Joint.SetJointParam(fillerData.dBaseThickness, "BaseThickness");
            }

            return jstatus;
        }

        /// <summary>
        /// Returns the distances from the profile's two outer faces to the first and last anchor
        /// row, measured over the profile height rather than the plate. The inner row gaps are
        /// summed, and the rest of the height is split between the two sides and shifted by
        /// RowOffset. Example: height 300, gaps totalling 200 and RowOffset 10 give 40 and 60. A
        /// negative value means the rows reach past that face, which the anchor-rod and
        /// flange-distance helpers test for.
        /// </summary>
        private void getEdgeBoltColumnDistances(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0.0;
            dRightOffset = 0.0;

            double dTotalColumn_Up = 0.0;

            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                dTotalColumn_Up += BoltPattern.IntermedDistRows[i];

            double dTotalColumn_Down;

            double beamHeight = m_BeamData.H;

            // For one-sided alignments the span of the second row set is added to form
            // dTotalColumn_Down. Alignment 1 centres that larger total to get the first distance
            // and gives the second the rest of the height; alignment 2 does the reverse.
            if ((fillerData.nRowGroup2 == 1) || (fillerData.nRowGroup2 == 2))
            {
                dTotalColumn_Down = dTotalColumn_Up + fillerData.dRow2Dist;
                for (int i = 1; i < fillerData.nRow2Number; i++)
                    dTotalColumn_Down += fillerData.dRow2InterDist;

                if (1 == fillerData.nRowGroup2)
                {
                    dLeftOffset = (beamHeight - dTotalColumn_Down) / 2 - fillerData.dRowOffset;
                    dRightOffset = beamHeight - dLeftOffset - dTotalColumn_Up;
                }
                if (2 == fillerData.nRowGroup2)
                {
                    dRightOffset = (beamHeight - dTotalColumn_Down) / 2 + fillerData.dRowOffset;
                    dLeftOffset = beamHeight - dRightOffset - dTotalColumn_Up;
                }
            }
            else
            {
                dLeftOffset = (beamHeight - dTotalColumn_Up) / 2 - fillerData.dRowOffset;
                dRightOffset = (beamHeight - dTotalColumn_Up) / 2 + fillerData.dRowOffset;
            }
        }

        /// <summary>
        /// Returns, for the chosen side, the distance from mid-height to the middle of the rows
        /// lying outside the profile face. It returns double.MaxValue when that side's edge
        /// distance is positive, meaning no row lies outside. The method walks the gaps until their
        /// sum reaches the outside distance, then takes |offset| − start + start/2 + height/2.
        /// Example: height 300, first edge −50 and first gap 100 stop the walk at once with start
        /// 0, giving 50 + 150 = 200.
        /// </summary>
        private double getAnchorRod(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bSide)
        {
            double anchorRodLength = 0;
            double dLeftOffset;
            double dRightOffset;
            double beamHeight = m_BeamData.H;

            getEdgeBoltColumnDistances(fillerData, BoltPattern, out dLeftOffset, out dRightOffset);

            if (bSide == true)
            {
                if (dLeftOffset > 0)
                    return double.MaxValue;

                double currentDist = 0.0;
                int row = 0;
                int i = 1;

                for (; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                {
                    currentDist += BoltPattern.IntermedDistRows[i];

                    if (currentDist < Math.Abs(dLeftOffset))
                    {
                        row++;
                        continue;
                    }

                    break;
                }

                double startVerticalCoord = currentDist - BoltPattern.IntermedDistRows[i];


                anchorRodLength = Math.Abs(dLeftOffset) - startVerticalCoord + startVerticalCoord / 2 + beamHeight / 2;
            }
            else
            {
                // The second side mirrors the first, walking the gaps from the far end.
                if (dRightOffset > 0)
                    return double.MaxValue;

                double currentDist = 0.0;
                int row = 0;
                int i = BoltPattern.IntermedDistRows.Length - 2;

                for (; i > 0; i--)
                {
                    currentDist += BoltPattern.IntermedDistRows[i];

                    if (currentDist < Math.Abs(dRightOffset))
                    {
                        row++;
                        continue;
                    }

                    break;
                }

                double startVerticalCoord = currentDist - BoltPattern.IntermedDistRows[i];

                anchorRodLength = Math.Abs(dRightOffset) - startVerticalCoord + startVerticalCoord / 2 + beamHeight / 2;
            }

            return anchorRodLength;
        }

        /// <summary>
        /// Counts the bolts in the rows on one side of the profile's mid-height. Starting from the
        /// first edge distance, rows count while the running position stays below half the height,
        /// and the row count is multiplied by the column count. For bLeft false the complement is
        /// returned, and a first edge at or beyond half the height returns 0 for either side.
        /// Example: height 300, first edge 40, gaps 100 and 100, two columns: positions 40 and 140
        /// count but 240 does not, giving 4 bolts on the first side and 2 on the other.
        /// </summary>
        private int getNoOfCapableBolts(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bLeft, out int nNoOfCapableRowsBolts)
        {
            nNoOfCapableRowsBolts = 0;
            double dLeftOffset;
            double dRightOffset;
            double beamHeight = m_BeamData.H;
            getEdgeBoltColumnDistances(fillerData, BoltPattern, out dLeftOffset, out dRightOffset);

            double currentDist = dLeftOffset;

            int noBoltRows = 0;
            if (currentDist < beamHeight / 2)
            {
                noBoltRows = 1;
            }
            else
            {
                return 0;
            }

            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                currentDist += BoltPattern.IntermedDistRows[i];
                if (currentDist < beamHeight / 2)
                {
                    noBoltRows = noBoltRows + 1;
                    continue;
                }

                break;
            }

            int noCapableBolts = noBoltRows * (BoltPattern.IntermedDistCols.Length - 1);

            if (bLeft != true)
            {
                noCapableBolts = ((BoltPattern.IntermedDistRows.Length - 1) * (BoltPattern.IntermedDistCols.Length - 1)) - noCapableBolts;
                noBoltRows = BoltPattern.IntermedDistRows.Length - 1 - noBoltRows;
            }

            nNoOfCapableRowsBolts = noBoltRows;

            return noCapableBolts;
        }

        /// <summary>
        /// Returns the distance from the profile's mid-height to the middle of the counted rows on
        /// the chosen side. Example from getNoOfCapableBolts: first-side rows at 40 and 140 give
        /// 150 − 140 + 100/2 = 60, and the other side's single row, 60 from the far face, gives 150
        /// − 60 = 90.
        /// </summary>
        private double getMomentArm(JointFillerData fillerData, RectangularBoltPattern boltPattern, bool bOnLeft)
        {
            int nNoOfCapableRows = 0;
            int noCapableBolts = this.getNoOfCapableBolts(fillerData, boltPattern, bOnLeft, out nNoOfCapableRows);
            double dLeftOffsetRes;
            double dRightOffsetRes;
            double beamHeight = m_BeamData.H;
            getEdgeBoltColumnDistances(fillerData, boltPattern, out dLeftOffsetRes, out dRightOffsetRes);
            double currentDist = 0.0;
            double startVertCoord = 0.0;

            if (bOnLeft == true)
            {
                currentDist = dLeftOffsetRes;

                for (int i = 1; i < nNoOfCapableRows; i++)
                    currentDist += boltPattern.IntermedDistRows[i];

                startVertCoord = beamHeight / 2 - currentDist;

                currentDist -= dLeftOffsetRes;
            }
            else
            {
                currentDist = dRightOffsetRes;

                // The far-side loop walks nNoOfCapableRows − 1 gaps back from the last inner gap.
                for (int i = boltPattern.IntermedDistRows.Length - 2; i >= boltPattern.IntermedDistRows.Length - nNoOfCapableRows; i--)
                    currentDist += boltPattern.IntermedDistRows[i];

                startVertCoord = beamHeight / 2 - currentDist;
                currentDist -= dRightOffsetRes;
            }

            return startVertCoord + currentDist / 2;
        }

        /// <summary>
        /// Returns the smaller, over the two sides where rows reach past the profile face, of the
        /// distances between that face and the last row still outside it. The gaps are summed until
        /// they pass the outside distance, and the sum before that gap is subtracted.
        /// double.MaxValue means no side reaches past. Example: first edge −50 and first gap 100
        /// give 50 on that side.
        /// </summary>
        private double getNearestDistToFlange(JointFillerData fillerData, RectangularBoltPattern BoltPattern)
        {
            double dLeftOffset;
            double dRightOffset;
            getEdgeBoltColumnDistances(fillerData, BoltPattern, out dLeftOffset, out dRightOffset);

            double value1 = double.MaxValue;

            if (dLeftOffset < 0)
            {
                double currentDist = 0.0;

                for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    currentDist += BoltPattern.IntermedDistRows[i];

                    if (currentDist > Math.Abs(dLeftOffset))
                    {
                        value1 = Math.Abs(dLeftOffset) - (currentDist - BoltPattern.IntermedDistRows[i]);
                        break;
                    }
                }
            }

            double value2 = double.MaxValue;

            if (dRightOffset < 0)
            {
                double currentDist = 0.0;

                for (int i = BoltPattern.IntermedDistRows.Length - 2; i > 0; i--)
                {
                    currentDist += BoltPattern.IntermedDistRows[i];
                    if (currentDist > Math.Abs(dRightOffset))
                    {
                        value2 = Math.Abs(dRightOffset) - (currentDist - BoltPattern.IntermedDistRows[i]);
                        break;
                    }
                }
            }

            return Math.Min(value1, value2);
        }

        /// <summary>
        /// True when at least one column set and one row set are both non-empty. Second sets count
        /// only when their alignment (1, 2 or 3) selects them and their count is nonzero. Example:
        /// no main columns, 2 main rows and one second-gauge column with alignment 3 still return
        /// true.
        /// </summary>
        private bool areBolts(JointFillerData fillerData)
        {
            bool Bolts = false;

            bool Col1Row1 = false;
            bool Col2Group1Row1 = false;
            bool Col2Group2Row1 = false;
            bool Col1Row2Group1 = false;
            bool Col1Row2Group2 = false;
            bool Col2Group1Row2Group1 = false;
            bool Col2Group2Row2Group1 = false;
            bool Col2Group1Row2Group2 = false;
            bool Col2Group2Row2Group2 = false;

            bool Col2Group1 = false;
            bool Col2Group2 = false;
            bool Row2Group1 = false;
            bool Row2Group2 = false;

            if (1 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
            {
                if (fillerData.nColumn2Number != 0)
                    Col2Group1 = true;
            }
            if (2 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
            {
                if (fillerData.nColumn2Number != 0)
                    Col2Group2 = true;
            }
            if (1 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
            {
                if (fillerData.nRow2Number != 0)
                    Row2Group1 = true;
            }
            if (2 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
            {
                if (fillerData.nRow2Number != 0)
                    Row2Group2 = true;
            }
            if (fillerData.nColumnNumber != 0 && fillerData.nRowNumber != 0)
                Col1Row1 = true;
            if (Col2Group1 && fillerData.nRowNumber != 0)
                Col2Group1Row1 = true;
            if (Col2Group2 && fillerData.nRowNumber != 0)
                Col2Group2Row1 = true;
            if (fillerData.nColumnNumber != 0 && Row2Group1)
                Col1Row2Group1 = true;
            if (fillerData.nColumnNumber != 0 && Row2Group2)
                Col1Row2Group2 = true;
            if (Col2Group1 && Row2Group1)
                Col2Group1Row2Group1 = true;
            if (Col2Group2 && Row2Group1)
                Col2Group2Row2Group1 = true;
            if (Col2Group1 && Row2Group2)
                Col2Group1Row2Group2 = true;
            if (Col2Group2 && Row2Group2)
                Col2Group2Row2Group2 = true;

            if (Col1Row1 || Col2Group1Row1 || Col2Group2Row1 || Col1Row2Group1 || Col1Row2Group2 || Col2Group1Row2Group1 || Col2Group2Row2Group1 || Col2Group1Row2Group2 || Col2Group2Row2Group2)
            {
                Bolts = true;
            }

            return Bolts;
        }

        /// <summary>
        /// Builds m_JointCS. The origin lies on the base plane and Z is the plate normal. Y is the
        /// beam's Z axis plus the beam normal, and X comes from their cross product, carried onto
        /// the plate by projecting two points along the beam and turned by Rotation when the layout
        /// allows.
        /// </summary>
        private void computeCS()
        {
            IVector3d baseNormal;
            IVector3d beamNormal;
            IPlane basePlane;

            computeBasePlaneAndNormals(out beamNormal, out baseNormal, out basePlane);

            double fRot = (double)Utils.getJointParameter(m_joint, "Rotation", 0.0);
            int nBaseLayout = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);

            IBeam beam = (IBeam)m_joint.InputObjects[0];
            ICS3d beamSystemCS = beam.getCSAtPoint(basePlane.PointOnPlane);

            // The beam normal is added to the unit Z axis before the cross product; only X is
            // normalized afterwards.
            IVector3d zBaseAxis = beamSystemCS.ZAxis;
            zBaseAxis.Normalize();
            zBaseAxis.Add(beamNormal);
            IVector3d xaxis = zBaseAxis.CrossProduct(beamNormal);
            xaxis.Normalize();

            // Two points 100 apart along X are projected along the beam onto the base plane, and
            // their difference gives X as it lies in the plate.
            IPoint3d refOrigin = beamSystemCS.Origin;
            IPoint3d other = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            other.setFrom(refOrigin);

            IVector3d vectoraux = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vectoraux.setFrom(xaxis);
            vectoraux.Multiply(100.0);
            other.Add(vectoraux);

            IPoint3d pointOnPl = basePlane.PointOnPlane;

            Utils.projectAlongBeam(beam, basePlane, pointOnPl, ref refOrigin);
            Utils.projectAlongBeam(beam, basePlane, pointOnPl, ref other);

            vectoraux = other.Subtract(refOrigin);
            vectoraux.Normalize();

            // Rotation, in degrees, turns X about the plate normal only when BaseLayout is nonzero
            // and the angle is not zero by Utils.Equals. Example: 90 becomes π/2 radians.
            if (nBaseLayout != 0)
            {
                if (!Utils.Equals(fRot, 0.0))
                {
                    double angle = fRot * Math.PI / 180;
                    vectoraux.RotateBy(baseNormal, angle);
                    vectoraux.Normalize();
                }
            }

            m_JointCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            m_JointCS.Origin = basePlane.PointOnPlane;
            m_JointCS.XAxis = vectoraux;
            m_JointCS.YAxis = zBaseAxis;
            m_JointCS.ZAxis = baseNormal;
        }

        /// <summary>
        /// Finds the base plane at the lower end of the beam and its normal. It picks the end with
        /// the smaller Z and takes the beam's system X axis there as the beam normal, flipped when
        /// that end is eBeamEndEnd. It then chooses the plate normal by Direction, orients it with
        /// the beam, and shifts the plane as ColumnShortening requires.
        /// </summary>
        private void computeBasePlaneAndNormals(out IVector3d beamNormal, out IVector3d baseNormal, out IPlane basePlane)
        {
            IBeam joint_input_beam = (IBeam)m_joint.InputObjects[0];

            double Z1 = joint_input_beam.PhysicalCSStart.Origin.z;
            double Z2 = joint_input_beam.PhysicalCSEnd.Origin.z;

            IPoint3d closestPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            // Example: start at z 3000 and end at z 0 picks the end, because only Z1 > Z2 switches
            // to it; equal heights keep the start.
            if (Z1 > Z2)
                closestPoint.setFrom(joint_input_beam.PhysicalCSEnd.Origin);
            else
                closestPoint.setFrom(joint_input_beam.PhysicalCSStart.Origin);

            double nx = (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
            double ny = (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
            double nz = (double)Utils.getJointParameter(m_joint, "NormZ", 0.0);

            eBeamEnd BeamEnd = joint_input_beam.get_EndAt(closestPoint);

            double dBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness", 10.0);
            int nShorten = (int)Utils.getJointParameter(m_joint, "ColumnShortening", 0);

            double dExtent = (double)Utils.getJointParameter(m_joint, "ExtensionValue", 0.0);
            int nDirection = (int)Utils.getJointParameter(m_joint, "Direction", 0);

            ICS3d beamcs = joint_input_beam.getSysCSAt(BeamEnd);

            IPoint3d origin = beamcs.Origin;

            beamNormal = beamcs.XAxis;
            beamNormal.Normalize();

            // compute normals to be used according to the beam end
            if (BeamEnd == eBeamEnd.eBeamEndEnd)
                beamNormal.Multiply(-1);

            IVector3d normal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            baseNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            // Direction 0 uses the beam normal, 1 the normalized NormX, NormY, NormZ vector, and 2
            // the beam normal projected onto the plane whose normal is that vector.
            if (nDirection == 0)
                baseNormal.setFrom(beamNormal);

            // custom
            if (nDirection == 1)
            {
                normal.Create(nx, ny, nz);
                normal.Normalize();
                baseNormal.setFrom(normal);
            }

            // project along beam axis
            if (nDirection == 2)
            {
                normal.Create(nx, ny, nz);
                normal.Normalize();
                baseNormal.setFrom(beamNormal);
                IPlane projectOn = (IPlane)new DSCGEOMCOMLib.planeClass();
                projectOn.CreateFromPointAndNormal(origin, normal);
                baseNormal.Project(projectOn);
                baseNormal.Normalize();
            }

            // A plane through the beam end with the chosen normal locates the beam's cross-section
            // system there; its Y and Z axes are used next.
            IPlane full_joint_plane = (IPlane)new DSCGEOMCOMLib.planeClass();
            full_joint_plane.CreateFromPointAndNormal(origin, baseNormal);

            ICS3d beamCS;
            Utils.getBeamCSAtPlane(joint_input_beam, full_joint_plane, out beamCS);

            IPoint3d inputOrig = beamCS.Origin;
            IVector3d yBCS = beamCS.YAxis;
            IVector3d zBCS = beamCS.ZAxis;

            IPlane projectPlane1 = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane projectPlane2 = (IPlane)new DSCGEOMCOMLib.planeClass();

            projectPlane1.CreateFromPointAndNormal(inputOrig, yBCS);
            projectPlane2.CreateFromPointAndNormal(inputOrig, zBCS);

            IVector3d inputNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            inputNormal.setFrom(baseNormal);

            // Projecting onto the planes normal to the section's Y and Z axes leaves only the part
            // of the normal along the beam. If that part does not point with beamNormal,
            // baseNormal is reversed.
            inputNormal.Project(projectPlane1);
            inputNormal.Project(projectPlane2);
            inputNormal.Normalize();
            bool inputOrietation = inputNormal.IsCodirectionalWith(beamNormal);

            if (!inputOrietation)
                baseNormal.Multiply(-1);

            basePlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            basePlane.CreateFromPointAndNormal(origin, baseNormal);

            // ColumnShortening 1 moves the plane by the absolute plate thickness, and 2 moves it
            // by ExtensionValue; either move is skipped when its amount is zero by Utils.Equals.
            if (nShorten == 1 && !Utils.Equals(dBaseThickness, 0.0))
                basePlane.Translate(Math.Abs(dBaseThickness));

            if (nShorten == 2 && !Utils.Equals(dExtent, 0.0))
                basePlane.Translate(dExtent);
        }
    }
}
