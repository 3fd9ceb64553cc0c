/*
 * Implements a COM-visible shear plate joint design module for a StressModuleJoint. It reads the
 * joint's two input beams and parameters and derives per-load-case forces, the bolt pattern, the
 * cope geometry and the plate height at the main face. It then runs bolt, plate, beam, coped web,
 * weld and axial checks, and writes a conclusion text report plus an RTF or HTML detailed report.
 * CheckJoint verifies the current parameters. PresizeJoint first seeds sizes, then grows bolt
 * diameter, plate thickness and weld sizes, writes them back to the joint, and repeats the whole
 * pass while the plate thickness keeps changing. Both paths need setDefaultValues to fill the
 * shared fields before any check runs.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using NAJointDesign;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace NAJointDesign
{
    /// <summary>
    /// Host-facing module object exposed to COM under a fixed GUID. It implements the module,
    /// auto-connection and extension automation interfaces. Nearly every member dereferences
    /// m_joint or the beams it holds, so the host must assign Joint before calling checks,
    /// presizing, report naming or page creation.
    /// </summary>
    [System.Runtime.InteropServices.Guid("D850939D-939E-46E0-907A-73F6D55A77D5")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ShearPlateDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppAutoConnection, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        /// <summary>
        /// Created anew by GenerateReportDescription for each report and read through
        /// GenericString. It stays null until the first report of a CheckJoint or PresizeJoint call
        /// has been started, so nothing may format with GenericString before that.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// The host joint. It supplies the input beams (index 0 main, index 1 secondary), the
        /// created objects, joint parameters, module-specific data, units and output file names.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// The three dialog fields below are created by the GetUser*Page methods. Their window
        /// handles are handed to the host, and the dialogs are disposed by FreeUserPages or
        /// FreeUserTorsorsPage.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        /// <summary>
        /// LRFD or ASD, chosen in setDefaultValues from the stored "DefaultNAStandard" value (0
        /// gives LRFD, any other value gives ASD). It selects the report subtitle and the
        /// resistance or safety factor in the weld presize formulas.
        /// </summary>
        private NAStandard m_NAStandard;
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Set by setDefaultValues: a stored "BoltThreadCondition" of 0 gives the figure-out mode,
        /// and any other value assumes the threaded part lies in the shear plane. Copied into every
        /// BoltStrengthCheck.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        /// <summary>
        /// Chooses between the RTF and HTML detailed report. GetLastReportFilename also rewrites it
        /// so the returned extension and later report generation agree.
        /// </summary>
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Bolt check method read from configuration and then from module data. It is passed
        /// unchanged as UseElasticMethod to each bolt check.
        /// </summary>
        private int m_nBoltCheckMethod;
        /// <summary>
        /// Uniform-load reactions of the secondary beam from getBeamUniformLoadEffort, as plastic,
        /// elastic and a third "R" value. Automatic mode uses one of them as the single shear
        /// force.
        /// </summary>
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;
        /// <summary>
        /// One entry per load case. m_dfV, m_dfP, m_dfP_proj and m_dfV_proj are indexed in step
        /// with it, and every check method receives that index as nTorsorsIndex.
        /// </summary>
        private string[] m_sCaseName;
        /// <summary>
        /// Shear per load case. The bolt and weld checks combine it with the axial value m_dfP as
        /// sqrt(V² + P²).
        /// </summary>
        private double[] m_dfV;
        private double[] m_dfP;
        /// <summary>
        /// Projected axial and shear per case, filled by getCombinedForcesDataAtMain in
        /// setDefaultValues. The projected shear drives the plate, beam and coped-web checks; the
        /// projected axial drives the axial check and whether it runs at all.
        /// </summary>
        private double[] m_dfP_proj;
        private double[] m_dfV_proj;
        /// <summary>
        /// The four cope dimensions are measured from geometry by computeCopeData when checking, or
        /// derived from cope parameters by computeCopeData4Presize when presizing.
        /// checkCopedBeamWebStrength zeroes a pair when its cope setting is above 1, and that
        /// change persists for later load cases.
        /// </summary>
        private double m_dfTopCopeLength;
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeLength;
        private double m_dfBottomCopeDepth;
        /// <summary>
        /// Clear web height of the secondary beam between copes, passed to BeamStrengthCheck. It
        /// defaults to 200 until computeCopeData or SetPresizeValues replaces it.
        /// </summary>
        private double m_dfSecBeamMinHeight;
        /// <summary>
        /// Weld length used for the weld to the main beam. It is measured from the created lug
        /// plate when checking, or built from the bolt row distances and plate type when presizing.
        /// </summary>
        private double m_dfPlateHeightAtMainFace;
        /// <summary>
        /// Electrode strength used by all weld checks and weld presize formulas. setDefaultValues
        /// replaces the constructor value through Utils.getFEXXValue with the configured electrode.
        /// </summary>
        private double m_dfFEXX;
        private Material m_PlateMaterial;
        /// <summary>
        /// Only stored and returned through the RecalculateSimpleMaxTorsor property; no calculation
        /// here reads it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
        private int m_nDefaultUniformLoad;
        /// <summary>
        /// Default fastener hole tolerance. It is added to the bolt diameter for standard hole and
        /// slot widths, and twice to the default edge distances.
        /// </summary>
        private double m_dfHoleTolerance;
        /// <summary>
        /// Plate thickness used by the bolt, plate, beam, weld and axial checks. presizePlate
        /// raises it step by step and writes the result to "PlateThickness".
        /// </summary>
        private double m_dfPlateThickness;
        private double m_dfBoltDiameter;
        /// <summary>
        /// Set by presizePlate when the passing plate thickness differs from the starting one.
        /// PresizeJoint repeats the whole report pass while it is true, so later checks see the new
        /// thickness.
        /// </summary>
        private bool m_bRedoAllChecking;

        /// <summary>
        /// Weld sizes listed in the report. It is cleared by GenerateReportDescription and appended
        /// only for load case 0, so each report holds at most one entry per weld check.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Two entries built by setDefaultValues: index 0 for the main beam at the beams'
        /// intersection point, index 1 for the secondary beam at a point on the main beam. Most
        /// checks read tw, H, Fu and flange data from here.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        /// <summary>
        /// Sets placeholder values that setDefaultValues overwrites before any check. The
        /// one-element arrays keep the force arrays non-null before the first call.
        /// </summary>
        public ShearPlateDesign()
        {
            m_dfTopCopeLength   = 0.0;
            m_dfTopCopeDepth    = 0.0;
            m_dfBottomCopeLength = 0.0;
            m_dfBottomCopeDepth  = 0.0;
            m_dfSecBeamMinHeight = 200.0;
            m_dfPlateHeightAtMainFace = 150.0;
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_nBoltCheckMethod = 0;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];
            m_sCaseName = new string[1];
            m_nDefaultUniformLoad = 0;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_dfHoleTolerance = 0.0;
            m_dfPlateThickness = 10.0;
            m_dfBoltDiameter = 16.0;
            m_WeldsThickness = new List<WeldInfo>();
        }

        ~ShearPlateDesign()
        {
        }

        /// <summary>
        /// Must be assigned by the host first; the only null guard is in
        /// InitializeDesignModuleData.
        /// </summary>
        public AstSTEELAUTOMATIONLib.StressModuleJoint Joint
        {
            get
            {
                return m_joint;
            }
            set
            {
                m_joint = value;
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
        /// Always reports the same standard name; the setter discards assigned values.
        /// </summary>
        public string Standard
        {
            get
            {
                return "Standard";
            }
            set { }
        }

        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is not supported; GetProcessingModes also reports export as unavailable.
        /// </summary>
        public AstSTEELAUTOMATIONLib.eJointStatus ExportJoint()
        {
            return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Skips initialisation when no joint is attached yet, then lets the shared utility prepare
        /// this module's data on the joint.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            JointDesignUtils.Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the rule and settings dialogs and clears the fields so a second call does
        /// nothing. The simple torsors dialog is released separately by FreeUserTorsorsPage.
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

        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Always succeeds and returns the same feature identifier.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_NA";
            return true;
        }

        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// Empty names go with import and export being reported as unavailable.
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
        /// Gives the file that CheckJoint or PresizeJoint writes. The quick report is always the
        /// .txt file. Otherwise the stored "ReportFormat" decides: 0 gives .rtf, anything else
        /// gives .html.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt"; 
            }

            // Reads the stored "ReportFormat", seeded from the application-wide default when
            // absent. Example: a stored 1 sets the HTML format and returns the output name with
            // ".html".
            int nReportFormat = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)JointDesignUtils.ASDefaultsData.ALL_APPLICATIONS, "JointDesignReportFormat"));

            if (nReportFormat == 0)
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
        /// Checking and presizing are always offered and import and export never are. Load cases
        /// are offered only when "AutomaticValues" is 0.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;

            // If reading "AutomaticValues" throws, load cases are reported as available and the
            // value 1 is stored, so later reads succeed and report automatic mode.
            try
            {
                if ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0)
                {
                    bUseLoadCasesAvailable = true;
                }
                else
                {
                    bUseLoadCasesAvailable = false;
                }
            }
            catch (Exception e)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// Builds the rule page around a new TorsorsDlg and hands its window handle to the host.
        /// The dialog object has to stay alive until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);
            AstSTEELAUTOMATIONLib.RulePage page = m_joint.CreateRulePage();

            page.title = 88136;
            page.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(page);

        }

        /// <summary>
        /// Same pattern as GetUserPages, for the settings page. The sheet prompt and page title use
        /// the same resource number.
        /// </summary>
        public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);
            AstSTEELAUTOMATIONLib.RulePage pSettingsPage = m_joint.CreateRulePage();

            pSettingsPage.title = 88140;
            pSettingsPage.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(pSettingsPage);

        }

        /// <summary>
        /// Fills the host-provided page with the handle of a new SimpleTorsorsDlg, released later
        /// by FreeUserTorsorsPage.
        /// </summary>
        public void GetUserTorsorsPage(AstSTEELAUTOMATIONLib.RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        public AstSTEELAUTOMATIONLib.eJointStatus ImportJoint()
        {
            return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Starts a fresh report with title and standard subtitle. It also recreates
        /// m_UnitFormattableString and clears m_WeldsThickness, so it must run before GenericString
        /// is used, and each presize pass starts without weld entries from the previous pass.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));

            Report.Name = Prompts.Instance["ShearPlate_ReportTitle"];
            m_UnitFormattableString = new UnitFormattableString( new UnitsManager(m_joint.Units));
            m_WeldsThickness.Clear();

            if (m_NAStandard == NAStandard.LRFD)
            {
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            }
            else
            {
                Report.SubTitle = Prompts.Instance["Standard_ASD"];
            }

            Report.AddDescription(Prompts.Instance["ShearPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return Report;
        }

        /// <summary>
        /// Verifies the joint as currently parameterised. Forces and profiles come from
        /// setDefaultValues, geometry from getBoltPattern and computeCopeData, then each load case
        /// runs the applicable checks. The result is UNKNOWN for bad input, CHECK if any check
        /// fails in any case, otherwise OK.
        /// </summary>
        public AstSTEELAUTOMATIONLib.eJointStatus CheckJoint()
        {
            AstSTEELAUTOMATIONLib.eJointStatus JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;

            // Exactly two input objects are required: the code treats index 0 as the main beam and
            // index 1 as the secondary beam.
            if (m_joint.InputObjects.Count != 2)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            }

            JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

            bool bShowTorsorNames;
            // Must come first. It fills the force arrays, profile data, plate material and
            // thickness, bolt diameter and report settings that everything below reads; true
            // selects the created lug plate's material.
            setDefaultValues(true, out bShowTorsorNames);

            // Allocated with one slot per case and left at zero before it is passed to
            // addLoadingCases.
            double[] dfAngle = new double[m_sCaseName.Length];

            JointDesignReport Report = GenerateReportDescription();

            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, dfAngle, m_dfP, m_dfV, m_sCaseName);

            // If the input forces are rejected, the method returns UNKNOWN before running any
            // check or generating any report itself.
            if (UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName) == false)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            }

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAShearPlate_NSAModule");

            RectangularBoltPattern BoltPattern;
            // Builds the pattern from current parameters without adding rows, so CheckJoint never
            // changes "Gr1NoLines".
            getBoltPattern(out BoltPattern, false);

            // Overwrites the cope fields, the secondary minimum height and the plate height at the
            // main face from the modelled geometry. The beam, coped-web and weld checks and the
            // bolt offset all read these.
            computeCopeData();

            // Bolt counts and weld type are read once, with defaults of 2, 2, 0 and 0, and reused
            // for every load case.
            int nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoLines = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            int nWeldTypeToSecBeam = (int)Utils.getJointParameter(m_joint, "WeldTypeToSecBeam", 0);


            // For each case, a failing check sets the overall status to CHECK and nothing resets
            // it, so one failing case makes the whole joint CHECK.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                checkSecondaryBeamProfile(Report);

                // Bolts are checked only when there are columns and at least one row in either
                // group; a purely welded plate skips this.
                if (nHorizNoBolts != 0 && nGr1NoLines + nGr2NoLines != 0)
                {
                    if (checkBolts(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                    {
                        JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                    }
                }

                if (checkPlate(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                {
                    JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                }

                if (checkBeam(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                {
                    JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                }

                if (checkCopedBeamWebStrength(Report, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                {
                    JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                }

                if (checkWeldOnMain(Report, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                {
                    JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                }

                // The weld to the secondary beam exists only when "WeldTypeToSecBeam" is non-zero.
                if (nWeldTypeToSecBeam != 0)
                {
                    if (checkWeldOnSecondary(Report, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                    {
                        JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                    }
                }

                // The axial check runs only for a strictly positive projected axial force that
                // also differs from zero under Utils.Equals, and only when bolts exist.
                // Compression or zero axial skips it.
                if (m_dfP_proj[i] > 0 && !Utils.Equals(m_dfP_proj[i], 0.0))
                {
                    if (nHorizNoBolts != 0 && nGr1NoLines + nGr2NoLines != 0)
                    {
                        if (checkAxialLoad(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                        {
                            JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                        }
                    }
                }
            }

            // Capacity figures and the weld size table are added after all cases, so they cover
            // every case's checks.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            UtilsBase.addConclusion(Report, JointStatus);

            Report.SetDisplayFormula(m_DisplayOptions);
            // Always writes the .txt conclusion, in normal or short format, and one detailed
            // report whose extension matches GetLastReportFilename.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }

            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }

            return JointStatus;
        }

        /// <summary>
        /// Sizes the connection rather than only verifying it. SetPresizeValues seeds parameters
        /// once, then a full pass presizes bolts, plate and welds and checks beam, coped web and
        /// axial load. The pass repeats while presizePlate reports a changed thickness. Sizes found
        /// are written back to joint parameters.
        /// </summary>
        public AstSTEELAUTOMATIONLib.eJointStatus PresizeJoint()
        {
            AstSTEELAUTOMATIONLib.eJointStatus JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;

            if (m_joint.InputObjects.Count != 2)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            }

            JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

            bool bShowTorsorNames;

            // false selects the default plate material instead of the created lug plate's.
            setDefaultValues(false, out bShowTorsorNames);


            // With no load cases only the input-force validation runs, so its messages are
            // produced, and UNKNOWN is returned.
            if (m_sCaseName.Length == 0)
            {
                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            }

            double[] dfAngle = new double[m_sCaseName.Length];

            RectangularBoltPattern BoltPattern;

            // Writes seeded sizes to the joint and produces the initial bolt pattern. It runs only
            // once, and later passes reuse the pattern left by presizeBolts.
            SetPresizeValues(out BoltPattern);

            m_bRedoAllChecking = false;

            int nWeldTypeToSecBeam = (int)Utils.getJointParameter(m_joint, "WeldTypeToSecBeam", 0);

            // Each pass rebuilds the report from scratch and resets the status. A pass after a
            // plate thickness change starts presizePlate at the new thickness, which normally
            // passes at once and stops the repetition.
            do
            {
                m_bRedoAllChecking = false;
                JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, GenericString, dfAngle, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAShearPlate_NSAModule");

                // Re-read on every pass so values written to the joint by the previous pass are
                // used.
                int nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
                int nGr1NoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
                int nGr2NoLines = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);

                for (int i = 0; i < m_sCaseName.Length; i++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                    checkSecondaryBeamProfile(Report);

                    if (nHorizNoBolts != 0 && nGr1NoLines + nGr2NoLines != 0)
                    {
                        // The pattern is passed by reference so the version with the chosen bolt
                        // diameter is used by the plate, beam and axial checks that follow.
                        if (presizeBolts(Report, ref BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                        {
                            JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                        }
                    }

                    if (presizePlate(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                    {
                        JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                    }

                    // Beam and coped-web strength are only checked, not sized, because their
                    // inputs are not changed here.
                    if (checkBeam(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                    {
                        JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                    }

                    if (checkCopedBeamWebStrength(Report, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                    {
                        JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                    }

                    if (presizeWeldOnMain(Report, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                    {
                        JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                    }

                    if (nWeldTypeToSecBeam != 0)
                    {
                        if (presizeWeldOnSecondary(Report, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                        {
                            JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                        }
                    }

                    if (m_dfP_proj[i] > 0 && !Utils.Equals(m_dfP_proj[i], 0.0))
                    {
                        if (nHorizNoBolts != 0 && nGr1NoLines + nGr2NoLines != 0)
                        {
                            if (checkAxialLoad(Report, BoltPattern, i) == AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK)
                            {
                                JointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
                            }
                        }
                    }
                }

                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                UtilsBase.addConclusion(Report, JointStatus);

                Report.SetDisplayFormula(m_DisplayOptions);
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                {
                    Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                }
                else
                {
                    Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                }

                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                {
                    Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
                }
                else
                {
                    Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
                }

            }
            while (m_bRedoAllChecking);

            return JointStatus;
        }

        /// <summary>
        /// Opens the situation parameters dialog modally, read-only when requested; it returns
        /// after the dialog closes.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            ShearPlateParametersDlg pShowAutoConnectionSituationParametersPage = new ShearPlateParametersDlg();
            pShowAutoConnectionSituationParametersPage.setJoint(this, bReadOnly);
            pShowAutoConnectionSituationParametersPage.ShowDialog();
        }

        /// <summary>
        /// Returns the formatter created by the latest GenerateReportDescription call.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Checks the bolt group for one load case. Thickness and Fu arrays hold the plate at index
        /// 0 and the secondary web at index 1. Position offsets relate the pattern to the secondary
        /// beam, and the resultant force is passed. Any state other than OK maps to CHECK.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double[] TensileStrength = new double[2];
            double[] MaterialThickness = new double[2];

            MaterialThickness[0] = m_dfPlateThickness;
            MaterialThickness[1] = m_ProfilesData[1].tw;

            TensileStrength[0] = m_PlateMaterial.Fu;
            TensileStrength[1] = m_ProfilesData[1].Material.Fu;
            // A "ChangeSide" value above 1 counts two identical connected objects, otherwise one.
            // Example: 2 gives 2, while 0 or 1 gives 1.
            int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;

            double dfAngle = 0.0;
            // "BoltsAlignment" 0 passes false and any other value passes true when computing the
            // combined force angle at the secondary beam.
            if ((int)Utils.getJointParameter(m_joint, "BoltsAlignment", 0) == 0)
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }
            else
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck BoltStrengthCheckObject = new BoltStrengthCheck(
               NAJoints.ShearPlate,
               new UnitsManager(m_joint.Units),
               Report,
               m_NAStandard,
               m_DesignSystem,
               BoltPattern,
               TensileStrength,
               MaterialThickness,
               false,
               dfAngle);

            // Index 1 places the bolts on the secondary web: the vertical offset from the top of
            // the coped web and a negative horizontal offset equal to the gap to the main face.
            BoltStrengthCheckObject.BoltVerticalTopOffset[0] = 0.0;
            BoltStrengthCheckObject.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
            BoltStrengthCheckObject.BoltHorizontalLeftOffset[0] = 0.0;
            BoltStrengthCheckObject.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();

            BoltStrengthCheckObject.ThreadCondition = m_BoltThreadCondition;
            BoltStrengthCheckObject.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Norm"));
            BoltStrengthCheckObject.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Material"));
            BoltStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
            BoltStrengthCheckObject.UseElasticMethod = m_nBoltCheckMethod;
            // Axial load that is negative or effectively zero is treated as pure shear.
            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
            {
                BoltStrengthCheckObject.OnlyShearForceExists = true;
            }

            // The first argument is the resultant of shear and axial. Example: V = 30, P = 40
            // gives sqrt(900 + 1600) = 50; the projected values and raw shear follow.
            if (BoltStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]), m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex])
              != CheckState.OK)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            } 
        }

        /// <summary>
        /// Checks the plate against the projected shear. The plate length is the sum of all
        /// vertical row distances of the pattern or, with no bolts, the "WeldLengthIfNoBolts" value
        /// (default 100).
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfSecBeamMaterialThickness = m_ProfilesData[1].tw;
            double dfLength = 0.0;
            int nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoLines = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            if (nHorizNoBolts == 0 || nGr1NoLines + nGr2NoLines == 0)
            {
                dfLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            }
            else
            {
                // Example: distances 50, 75, 75, 50 give a plate length of 250.
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dfLength += BoltPattern.IntermedDistRows[i];
                }
            }

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);

            PlateStrengthCheck PlateStrengthCheckObject = new PlateStrengthCheck(new UnitsManager(m_joint.Units), Report,
              m_NAStandard,
              BoltPattern,
              m_DesignSystem,
              m_dfPlateThickness, dfSecBeamMaterialThickness, dfLength, m_PlateMaterial);
            int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
            PlateStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;

            if (PlateStrengthCheckObject.Check(m_dfV_proj[nTorsorsIndex])
              != CheckState.OK)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            } 
        }

        /// <summary>
        /// Checks the secondary beam web at the bolts against the projected shear, using the clear
        /// height between copes and the same offsets as the bolt check.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfPlateThickness = m_dfPlateThickness;
            double dfSecBeamMaterialThickness = m_ProfilesData[1].tw;

            Report.AddChapter(Prompts.Instance["JCheck_BeamChecking"]);
            BeamStrengthCheck BeamStrengthCheckObject = new BeamStrengthCheck(
               NAJoints.ShearPlate,
               new UnitsManager(m_joint.Units),
               Report,
               m_NAStandard,
               BoltPattern,
               m_DesignSystem,
               dfSecBeamMaterialThickness,
               dfPlateThickness,
               m_dfSecBeamMinHeight,
               m_ProfilesData[1].Material,
               true);

            BeamStrengthCheckObject.BoltVerticalTopOffset = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
            BeamStrengthCheckObject.BoltHorizontalLeftOffset = -getDistBtwSecBeamAndMainFace();

            if (BeamStrengthCheckObject.Check(m_dfV_proj[nTorsorsIndex])
              != CheckState.OK)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            } 
        }

        /// <summary>
        /// Checks the coped secondary web for one load case. It skips with OK when neither cope is
        /// active, otherwise passes the cope sizes and the net elastic section modulus at a point
        /// on the main beam.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nTorsorsIndex)
        {
            String sCurvedMaterial = m_ProfilesData[1].Material.MaterialName;
            double dfSNet;

            double dfPlateThickness = getDistBtwSecBeamAndMainFace();
            double dfSecBeamHeight = m_ProfilesData[1].H;
            double dfSecBeamWebThickness = m_ProfilesData[1].tw;

            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);

            // A cope setting above 1 clears that cope's dimensions on the fields themselves, so
            // the cleared values stay for later load cases and later checks.
            if (nTopCope > 1)
            {
                m_dfTopCopeDepth = 0;
                m_dfTopCopeLength = 0;
            }

            if (nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0;
                m_dfBottomCopeLength = 0;
            }

            // Returns OK without a report chapter unless at least one cope has a setting of 0 or 1
            // and both a positive, non-zero depth and length. Example: top depth 30 and length 0
            // with no bottom cope skips the check.
            if (!(nTopCope <= 1 && m_dfTopCopeDepth >= 0 && !Utils.Equals(m_dfTopCopeDepth, 0.0) && m_dfTopCopeLength >= 0 && !Utils.Equals(m_dfTopCopeLength, 0.0)) &&
                !(nBottomCope <= 1 && m_dfBottomCopeDepth >= 0 && !Utils.Equals(m_dfBottomCopeDepth, 0.0) && m_dfBottomCopeLength >= 0 && !Utils.Equals(m_dfBottomCopeLength, 0.0)))
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            }

            Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);

            CopedBeamWebStrengthCheck CopedBeamWebStrengthCheckObject = new CopedBeamWebStrengthCheck(
              new UnitsManager(m_joint.Units),
              Report,
              m_NAStandard,
              sCurvedMaterial,
              dfPlateThickness,
              m_dfTopCopeLength,
              m_dfBottomCopeLength,
              m_dfTopCopeDepth,
              m_dfBottomCopeDepth,
              dfSecBeamHeight,
              dfSecBeamWebThickness);

            // The reference point is where a line from the secondary cut system, along its Z axis,
            // leaves the main beam's unnotched body. The intersections are sorted along that axis
            // and the last is taken, or the cut origin if there are none.
            ICS3d pCutOuterCS;
            eBeamEnd eMainBeamEnd;
            ((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out pCutOuterCS, out eMainBeamEnd, true);
            ILine3d pLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            pLine.CreateFromVectorAndPoint(pCutOuterCS.Origin, pCutOuterCS.ZAxis);

            IPoint3dArray pPointArr = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(pLine);
            Utils.SortPoints(ref pPointArr, pCutOuterCS.ZAxis);
            IPoint3d pPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            pPoint.setFrom(pCutOuterCS.Origin);
            if (pPointArr.Count != 0)
            {
                pPoint.setFrom(pPointArr[pPointArr.Count - 1]);
            }
            dfSNet = ElasticModulus.GetElasticModulus((IBeam)m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, pPoint);

            CopedBeamWebStrengthCheckObject.Snet = dfSNet;

            if (CopedBeamWebStrengthCheckObject.Check(m_dfV_proj[nTorsorsIndex])
              != CheckState.OK)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            } 
        }

        /// <summary>
        /// Checks the plate-to-main-beam weld for one case with the resultant force. The weld size
        /// comes from "WeldThickMainWeb" or the default weld thickness, and the length is
        /// m_dfPlateHeightAtMainFace. Materials are the plate and the main beam web.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnMain(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfSize = (double)Utils.getJointParameter(m_joint, "WeldThickMainWeb", ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.WELD, "Thickness"));
            double dfLength = m_dfPlateHeightAtMainFace;

            int nNoOfWeldingSides = 1;
            int nIsCombiWelding = -1;
            double[] MaterialTensileStrength = new double[2];
            double[] MaterialThickness = new double[2];
            MaterialThickness[0] = m_dfPlateThickness;
            MaterialThickness[1] = m_ProfilesData[0].tw;
            MaterialTensileStrength[0] = m_PlateMaterial.Fu;
            MaterialTensileStrength[1] = m_ProfilesData[0].Material.Fu;

            // Finds the first created weld with role "Weld#11" or "Weld#21" and asks it for its
            // combi-welding value. Without such a weld the value stays -1.
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                string sRoleName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                if (sRoleName == "Weld#11" || sRoleName == "Weld#21")
                {
                    nIsCombiWelding = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }

            // Any value other than -1 counts as welding on two sides, which is passed as the
            // number of sides to the weld check.
            if (nIsCombiWelding != -1)
            {
                nNoOfWeldingSides = 2;
            }

            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);

            WeldStrengthCheck WeldStrengthCheckObject = new WeldStrengthCheck(
               NAJoints.ShearPlate,
               new UnitsManager(m_joint.Units),
               Report,
               m_NAStandard,
               m_DesignSystem,
               dfLength,
               dfSize,
               m_dfFEXX,
               nNoOfWeldingSides,
               MaterialThickness,
               MaterialTensileStrength,
               false);

            int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
            WeldStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
            // The maximum weld size limit is not checked for this weld.
            WeldStrengthCheckObject.doCheckMaxWeldSize = false;

            AstSTEELAUTOMATIONLib.eJointStatus eWeldChkResult = (WeldStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != CheckState.OK)
                ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

            // The size is recorded only on the first case, so the weld table lists this weld once
            // however many cases there are.
            if (nTorsorsIndex == 0)
            {
                WeldInfo info = new WeldInfo();
                info.Name = Prompts.Instance["JCheck_WeldCheckingOnMain"];
                info.Thickness = dfSize;
                m_WeldsThickness.Add(info);
            }

            return eWeldChkResult;
        }

        /// <summary>
        /// Same as checkWeldOnMain for the weld to the secondary web. The length comes from
        /// "WeldLengthIfNoBolts", the combi roles are "Weld#16", "Weld#26", "Weld#17" and
        /// "Weld#28", and the materials are the secondary web.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnSecondary(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfSize = (double)Utils.getJointParameter(m_joint, "WeldThickAtSecBeam", ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.WELD, "Thickness"));
            double dfLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", (double)100.0);
            int nNoOfWeldingSides = 1;
            int nIsCombiWelding = -1;
            double[] MaterialTensileStrength = new double[2];
            double[] MaterialThickness = new double[2];
            MaterialThickness[0] = m_dfPlateThickness;
            MaterialThickness[1] = m_ProfilesData[1].tw;
            MaterialTensileStrength[0] = m_PlateMaterial.Fu;
            MaterialTensileStrength[1] = m_ProfilesData[1].Material.Fu;

            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                string sRoleName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                if (sRoleName == "Weld#16" || sRoleName == "Weld#26" || sRoleName == "Weld#17" || sRoleName == "Weld#28")
                {
                    nIsCombiWelding = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }

            if (nIsCombiWelding != -1)
            {
                nNoOfWeldingSides = 2;
            }

            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);

            // The flag passed to the weld check is true exactly when two identical connected
            // objects are counted.
            bool bIsSecondaryBeamUp = false;
            int nNoOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
            if (nNoOfIdenticalConnObjs == 2)
            {
                bIsSecondaryBeamUp = true;
            }

            WeldStrengthCheck WeldStrengthCheckObject = new WeldStrengthCheck(
               NAJoints.ShearPlate,
               new UnitsManager(m_joint.Units),
               Report,
               m_NAStandard,
               m_DesignSystem,
               dfLength,
               dfSize,
               m_dfFEXX,
               nNoOfWeldingSides,
               MaterialThickness,
               MaterialTensileStrength,
               bIsSecondaryBeamUp);

            WeldStrengthCheckObject.NumberOfIdenticalConnObjs = nNoOfIdenticalConnObjs;

            AstSTEELAUTOMATIONLib.eJointStatus eWeldChkResult = (WeldStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != CheckState.OK)
                ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

            if (nTorsorsIndex == 0)
            {
                WeldInfo info = new WeldInfo();
                info.Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"];
                info.Thickness = dfSize;
                m_WeldsThickness.Add(info);
            }

            return eWeldChkResult;
        }

        /// <summary>
        /// Adds the secondary profile strength chapter; it is run once per load case and its result
        /// does not change the joint status.
        /// </summary>
        private void checkSecondaryBeamProfile(JointDesignReport Report)
        {
            ProfileStrengthCheck ProfileStrengthCheckObject = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[1]);

            ProfileStrengthCheckObject.Check();
        }

        /// <summary>
        /// Builds the bolt pattern from joint parameters and the current m_dfBoltDiameter. Vertical
        /// distances go into IntermedDistRows, horizontal ones into IntermedDistCols, and hole
        /// sizes for two parts into Hole. With bIncreaseNumberOfRows one more group-1 row is added
        /// and written back to "Gr1NoLines".
        /// </summary>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
        {
            double dfBoltDiameter = (double)m_dfBoltDiameter;
            // The default edge distance is 1.5 times the diameter plus twice the tolerance.
            // Example: a 16 diameter with tolerance 2 gives 1.5 × 20 = 30.
            double dfEhL = (double)Utils.getJointParameter(m_joint, "HorizEdgeDistStart", (double)(1.5 * (dfBoltDiameter + 2 * m_dfHoleTolerance)));
            int nHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 0);
            // Horizontal layout 1 measures the start edge distance from the main face, so the
            // secondary gap is added.
            if (1 == nHorizLayout)
            {
                double dfOffset = getDistBtwSecBeamAndMainFace();
                dfEhL += dfOffset;
            }

            int nNoBoltsHoriz = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            double dfEvT = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", (double)50.0);
            double dfEvT_11 = (double)Utils.getJointParameter(m_joint, "Gr2VertStartDist", (double)50.0);
            // The default horizontal spacing is 4.5 diameters. Example: 16 gives 72.
            double dfSh = (double)Utils.getJointParameter(m_joint, "HorizIntermedDist", (double)(4.5 * dfBoltDiameter));
            int nNoBoltsVert = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            if (bIncreaseNumberOfRows)
            {
                nNoBoltsVert++;
                m_joint.SetJointParam(nNoBoltsVert, "Gr1NoLines");
            }
            double dfSv = (double)Utils.getJointParameter(m_joint, "Gr1VertIntermedDist", (double)(100));
            int nNoBolts_11 = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            double dfSv_11 = (double)Utils.getJointParameter(m_joint, "Gr2VertIntermedDist", (double)(100));
            double dfEvNU = (double)Utils.getJointParameter(m_joint, "VertEndDist", (double)(50.0));
            double dfEuL = (double)Utils.getJointParameter(m_joint, "HorizEdgeDistEnd", (double)(1.5 * (dfBoltDiameter + 2 * m_dfHoleTolerance)));
            int nSlottedPart = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0);
            int nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
            double dfSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            double dfSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

            // Without columns or rows, an empty pattern is returned before any distance or hole is
            // set.
            if (nNoBoltsHoriz != 0 && nNoBoltsVert + nNoBolts_11 != 0)
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, nNoBoltsVert + nNoBolts_11, nNoBoltsHoriz, dfBoltDiameter, 2);
            }
            else
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, dfBoltDiameter, 2);
                return;
            }

            // Example with 3 group-1 rows and 2 group-2 rows: entries 1 and 2 get Sv, entry 3 gets
            // the group-2 start distance, entry 4 gets Sv_11, and entry 5 gets the end distance.
            BoltPattern.evT = dfEvT;
            for (int i = 1; i < nNoBoltsVert; i++)
            {
                BoltPattern.IntermedDistRows[i] = dfSv;
            }
            if (nNoBolts_11 > 0)
            {
                BoltPattern.IntermedDistRows[nNoBoltsVert] = dfEvT_11;
                for (int i = 1; i < nNoBolts_11; i++)
                {
                    BoltPattern.IntermedDistRows[nNoBoltsVert + i] = dfSv_11;
                }
            }
            BoltPattern.IntermedDistRows[nNoBoltsVert + nNoBolts_11] = dfEvNU;

            // Columns follow the same scheme: spacing at entries 1 to n-1 and the end edge
            // distance at entry n.
            BoltPattern.ehL = dfEhL;
            for (int i = 1; i < nNoBoltsHoriz; i++)
            {
                BoltPattern.IntermedDistCols[i] = dfSh;
            }
            BoltPattern.IntermedDistCols[nNoBoltsHoriz] = dfEuL;

            // SlottedPart selects part 0 for values 2 and 3 and part 1 for values 1 and 3. A slot
            // direction of 0 lengthens the hole horizontally; other directions lengthen it
            // vertically. Other holes are diameter plus tolerance in both directions.
            for (int i = 0; i < 2; i++)
            {
                if ((i == 0 && (nSlottedPart == 2 || nSlottedPart == 3)) || (i == 1 && (nSlottedPart == 1 || nSlottedPart == 3)))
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
        /// Distance of the first bolt row below the top of the secondary beam's clear web, by
        /// "VertLayout". Unknown layouts give 0.
        /// </summary>
        private double getBoltRowsStartDistOffsetToSecBeam(RectangularBoltPattern BoltPattern)
        {
            double dfOffset = 0.0;

            int nNoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nVertLayout = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);
            double dfSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 30.0, 25.4));

            // Example for layout 2: H = 400, sv = 75, 3 lines, evT = 50, top cope 25 gives 200 -
            // 75 - 50 - 25 = 50. Layout 0 gives set-out minus cope, and layout 1 also subtracts
            // evT.
            switch (nVertLayout)
            {
                case 0:
                    {
                        dfOffset = dfSetOutDist - m_dfTopCopeDepth;
                    }
                    break;

                case 1:
                    {
                        dfOffset = dfSetOutDist - BoltPattern.evT - m_dfTopCopeDepth;
                    }
                    break;

                case 2:
                    {
                        dfOffset = m_ProfilesData[1].H / 2 - BoltPattern.sv * (nNoLines - 1) / 2 - BoltPattern.evT - m_dfTopCopeDepth;
                    }
                    break;
            };

            return dfOffset;
        }

        /// <summary>
        /// Measures the created "LugPlate#1" to set the weld length at the main face. The plate
        /// body is cut with its lower plane, and the length of the edge whose midpoint has the
        /// smallest distance to the main face plane is kept. Without that plate the field keeps its
        /// previous value.
        /// </summary>
        private void computePlateHeightAtMainFace4Check(IPlane plMainFace)
        {
            IPlane plUp;
            IPlane plLow;
            double dfDistance = 0.0;
            double dfMaxDist = 0.0;
            int nIndex = 0;

            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "LugPlate#1")
                {
                    IPlate pPlate = (IPlate)m_joint.CreatedObjects[i];

                    pPlate.getUpperAndLowerPlane(out plUp, out plLow);

                    // Each segment is an edge of the plate outline on its lower face. Its midpoint
                    // is origin plus half the length along the direction.
                    ILineSeg3dArray pArray = pPlate.AstModeler.intersectWithPlane(plLow);

                    for (int j = 0; j < pArray.Count; j++)
                    {
                        IVector3d pVect = pArray[j].Direction;
                        pVect.Multiply(0.5 * pArray[j].Length);
                        IPoint3d pMidPnt = pArray[j].Origin;
                        pMidPnt.Add(pVect);

                        if (j == 0)
                        {
                            dfMaxDist = plMainFace.get_DistanceTo(pMidPnt);
                            nIndex = j;
                        }
                        else
                        {
                            dfDistance = plMainFace.get_DistanceTo(pMidPnt);

                            // Despite the variable names, the comparison keeps the segment with
                            // the smallest distance.
                            if (dfMaxDist > dfDistance)
                            {
                                dfMaxDist = dfDistance;
                                nIndex = j;
                            }
                        }

                    }
                    m_dfPlateHeightAtMainFace = pArray[nIndex].EndPoint.DistanceTo(pArray[nIndex].StartPoint);
                    return;
                }
            }
        }

        /// <summary>
        /// Measures the secondary beam's copes from its solids. A reference plane sits just inside
        /// the cut end, the unnotched and shortened bodies are cut along the web and the results
        /// are compared. It also sets the minimum clear height and finally the plate height at the
        /// main face.
        /// </summary>
        private void computeCopeData()
        {
            IBeam beamObj1 = (IBeam)m_joint.InputObjects[0];
            IBeam beamObj2 = (IBeam)m_joint.InputObjects[1];
            ICS3d pCSMain;
            eBeamEnd eEndMain;
            DSCGEOMCOMLib.plane plMain = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane plUpLow = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane plFront = new DSCGEOMCOMLib.planeClass();
            IVector3d pTopDirV;
            IVector3d pDirV;
            IVector3d pXAxis = beamObj2.PhysicalCSStart.XAxis;
            pTopDirV = beamObj2.PhysicalCSStart.XAxis;
            pDirV = beamObj2.PhysicalCSStart.XAxis;
            ICS3d pCSNormalLocation = beamObj2.PhysicalCSStart;

            beamObj2.getCutOuterCS(false, beamObj1, -1, out pCSMain, out eEndMain, true);

            //Get the Cs of the shortening
            int index;
            // If a shortening feature exists on the end that meets the main beam, its normal and
            // position define the reference plane instead of the start system.
            for (index = 0; index < beamObj2.getFeatures().Count; index++)
            {
                if (((IAstFeature)beamObj2.getFeatures()[index]).Type == IAstFeatureType.eBeamShortening)
                {
                    if (((IBeamShortening)beamObj2.getFeatures()[index]).BeamEnd == eEndMain)
                    {
                        pDirV = ((IBeamShortening)beamObj2.getFeatures()[index]).Normal;
                        pCSNormalLocation = ((IBeamShortening)beamObj2.getFeatures()[index]).cs;
                    }
                }
            }

            // At the start end the X axis points away from the beam body, so the direction vectors
            // are reversed.
            if (eEndMain == eBeamEnd.eEndStart)
            {
                pTopDirV.Multiply(-1);
                pXAxis.Multiply(-1);
            }

            //Compute the Plane with normal at Secondary
            IPoint3d pPoint = pCSNormalLocation.Origin;
            // Moves the plane origin 0.001 along the adjusted X direction so the cutting lines lie
            // just inside the cut end.
            pXAxis.Multiply(-0.001);
            pPoint.Add(pXAxis);
            plMain.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)pPoint, (DSCGEOMCOMLib.Vector3d)pDirV);

            // plUpLow has the beam axis as normal and removes the axial part of depth vectors;
            // plFront has the mid Z axis as normal and is used to project cope lengths.
            plUpLow.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)beamObj2.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)beamObj2.PhysicalCSMid.XAxis);

            plFront.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)beamObj2.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)beamObj2.PhysicalCSMid.ZAxis);

            string sSectionName;
            IPoint3d pIntersectSec = beamObj2.PhysicalCSMid.Origin;
            beamObj2.getProfType().getSectionShape(out sSectionName);
            // For "W", "C" and "U" sections the line runs through the web reference axis point;
            // other shapes use the mid system origin.
            if (sSectionName == "W" || sSectionName == "C" || sSectionName == "U")
            {
                IVector3d pTessLocDir;
                beamObj2.getRefAxisWCS(eProfRefAxis.eWeb, out pIntersectSec, out pTessLocDir);
            }

            pIntersectSec.Project((IPlane)plMain, pTopDirV);

            DSCGEOMCOMLib.Line3d pSecLine = new DSCGEOMCOMLib.Line3dClass();
            DSCGEOMCOMLib.Line3d pIntrLine = new DSCGEOMCOMLib.Line3dClass();

            IVector3d pLowDirV = beamObj2.PhysicalCSMid.ZAxis;
            pLowDirV.Project((IPlane)plMain);
            pSecLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pIntersectSec, (DSCGEOMCOMLib.Vector3d)pLowDirV);
            pIntrLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)beamObj2.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)pLowDirV);

            IAstModeler pModeler1 = beamObj2.getAstModeler(eBodyContext.eUnNotched);
            IAstModeler pModeler2 = beamObj2.getAstModeler(eBodyContext.eShortening);

            // Intersection points for the full and the shortened body; the full-body points are
            // projected onto the reference plane along the top direction.
            IPoint3dArray pIntersMainArr = pModeler1.intersectWithLine((ILine3d)pIntrLine);
            IPoint3dArray pIntersSecArr = pModeler2.intersectWithLine((ILine3d)pSecLine);

            for (int i = 0; i < pIntersMainArr.Count; i++)
            {
                pIntersMainArr[i].Project((IPlane)plMain, pTopDirV);
            }



            // Depths and minimum height need hits on both bodies; without them the fields keep
            // their earlier values.
            if (pIntersSecArr.Count > 0 && pIntersMainArr.Count > 0)
            {
                // Distance between the first and last shortened-body hits in the order returned by
                // the intersection.
                m_dfSecBeamMinHeight = pIntersSecArr[0].DistanceTo(pIntersSecArr[pIntersSecArr.Count - 1]);
                Utils.SortPoints(ref pIntersSecArr, pLowDirV);
                Utils.SortPoints(ref pIntersMainArr, pLowDirV);

                // After sorting along the cut direction, first to first gives the top cope depth
                // and last to last the bottom depth, each with its axial part removed. Example:
                // the full body top 30 above the shortened top gives 30.
                pLowDirV = pIntersMainArr[0].Subtract(pIntersSecArr[0]);
                pLowDirV.Project((IPlane)plUpLow);
                m_dfTopCopeDepth = pLowDirV.Length;

                pLowDirV = pIntersMainArr[pIntersMainArr.Count - 1].Subtract(pIntersSecArr[pIntersSecArr.Count - 1]);
                pLowDirV.Project((IPlane)plUpLow);
                m_dfBottomCopeDepth = pLowDirV.Length;
            }
            // A line from each full-body extreme along the top direction is cut with the shortened
            // body. The nearest hit, projected on plFront, gives that cope's length; with no hit
            // the length is unchanged.
            if (pIntersMainArr.Count > 0)
            {
                pSecLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pIntersMainArr[0], (DSCGEOMCOMLib.Vector3d)pTopDirV);

                IPoint3dArray pIntersSec1Arr = pModeler2.intersectWithLine((ILine3d)pSecLine);

                if (pIntersSec1Arr.Count > 0)
                {
                    Utils.SortPoints(ref pIntersSec1Arr, pTopDirV);
                    pLowDirV = pIntersSec1Arr[0].Subtract(pIntersMainArr[0]);
                    pLowDirV.Project((IPlane)plFront);
                    m_dfTopCopeLength = pLowDirV.Length;
                }

                pSecLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pIntersMainArr[pIntersMainArr.Count - 1], (DSCGEOMCOMLib.Vector3d)pTopDirV);

                IPoint3dArray pIntersSec2Arr = pModeler2.intersectWithLine((ILine3d)pSecLine);

                if (pIntersSec2Arr.Count > 0)
                {
                    Utils.SortPoints(ref pIntersSec2Arr, pTopDirV);
                    pLowDirV = pIntersSec2Arr[0].Subtract(pIntersMainArr[pIntersMainArr.Count - 1]);
                    pLowDirV.Project((IPlane)plFront);
                    m_dfBottomCopeLength = pLowDirV.Length;
                }
            }
            // When the parameter is 0, top and bottom cope values are swapped so "top" follows the
            // joint's convention rather than the beam Z axis.
            int nTopDir4CopeIsSameAsZAxisBeam = (int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam", 1);
            if (nTopDir4CopeIsSameAsZAxisBeam == 0)
            {
                double dfLengthTmp = m_dfBottomCopeLength;
                m_dfBottomCopeLength = m_dfTopCopeLength;
                m_dfTopCopeLength = dfLengthTmp;
                dfLengthTmp = m_dfBottomCopeDepth;
                m_dfBottomCopeDepth = m_dfTopCopeDepth;
                m_dfTopCopeDepth = dfLengthTmp;
            }

            // The plate height is measured against the plane of the main beam face, built from the
            // cut system origin and its Z axis.
            plMain.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)pCSMain.Origin, (DSCGEOMCOMLib.Vector3d)pCSMain.ZAxis);
            computePlateHeightAtMainFace4Check((IPlane)plMain);
        }

        /// <summary>
        /// Seeds presize values and writes them into the joint. Depth-based presets replace plate
        /// thickness, bolt diameter, vertical layout and group-1 rows. The copes come from
        /// parameters, and the bolt pattern and plate height at the main face follow from them.
        /// </summary>
        private void SetPresizeValues(out RectangularBoltPattern BoltPattern)
        {
            double dfBoltDiameter = 0.0;
            double dfMaterialThickness = 0.0;
            double dfSetOutDist = 0.0;
            int nGr1NoLines = 0;

            double dfHeight = (double)m_ProfilesData[1].H;


            double dfSectionDepth = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[1], m_DesignSystem);

            // Without a preset for this nominal depth the current parameters are kept.
            if (AstorJointsCalculation.Instance.getShearPlateGeneralPresizeValues(dfSectionDepth, ref dfBoltDiameter, ref dfMaterialThickness, ref nGr1NoLines, ref dfSetOutDist))
            {
                m_joint.SetJointParam(dfMaterialThickness, "PlateThickness");
                m_dfPlateThickness = dfMaterialThickness;

                m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameter;

                double dfGr1VerStartDist = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

                m_joint.SetJointParam(0, "VertLayout");
                // The vertical layout is forced to 0, and the set-out is stored net of the group-1
                // start distance. Example: set-out 75, start 50 gives 25.
                m_joint.SetJointParam(dfSetOutDist - dfGr1VerStartDist, "VertSetOutDist");

                int nNoBolts2 = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);

                // The preset row count is the total, so group-2 rows are subtracted. Example: 4
                // total with 1 group-2 row gives 3.
                m_joint.SetJointParam(nGr1NoLines - nNoBolts2, "Gr1NoLines");

            }

            // Situation parameters are applied before the bolt diameter is read back, so the
            // diameter used includes what they put into "BoltsDiameter".
            setSituationPresizeValues();
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);
            computeCopeData4Presize();
            // Example: H = 400, top cope depth 30 and no bottom cope give a clear height of 370.
            m_dfSecBeamMinHeight = dfHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;
            getBoltPattern(out BoltPattern, false);
            // The starting plate height is the sum of all row distances, which
            // computePlateHeightAtMainFace4Presize then adjusts by plate type.
            m_dfPlateHeightAtMainFace = BoltPattern.IntermedDistRows[0];
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                m_dfPlateHeightAtMainFace += BoltPattern.IntermedDistRows[i];
            }
            computePlateHeightAtMainFace4Presize();
        }

        /// <summary>
        /// Finds a bolt diameter that passes for one case. It checks in a scratch report, steps to
        /// the next available diameter on failure, and stops on success or when no further diameter
        /// is reported. On failure it restores the original diameter and row count and checks once
        /// more. Only the final chapter is copied into the main report.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus presizeBolts(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus nCheckResult = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            double[] dfMaterialTensileStrength = new double[2];
            double[] dfMaterialThickness = new double[2];

            int nNumBoltsVert = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            double dfBoltDiameter = m_dfBoltDiameter;
            int nAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment", 0);
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Norm"));
            string sBoltSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Garnitur"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Material"));

            dfMaterialThickness[0] = m_dfPlateThickness;
            dfMaterialThickness[1] = m_ProfilesData[1].tw;

            dfMaterialTensileStrength[0] = m_PlateMaterial.Fu;
            dfMaterialTensileStrength[1] = m_ProfilesData[1].Material.Fu;

            int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
            bool bUsedForChecking = true;

            double dfAngle = 0.0;
            if (nAlignment == 0)
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }
            else
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }

            // The check uses the resultant of shear and axial. Example: 30 and 40 give 50.
            double dfV = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
            double dfP = m_dfP[nTorsorsIndex];

            // Trial checks write to this report, so failed attempts do not appear in the main
            // report.
            JointDesignReport CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            CurrentReport.Name = Prompts.Instance["CurrentReport"];
            CurrentReport.AddLoadCase("");
            while ((nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK) && bUsedForChecking)
            {
                // The pattern is rebuilt from m_dfBoltDiameter each time, so the diameter set at
                // the end of a failed try is the one tried next.
                getBoltPattern(out BoltPattern, false);

                CurrentReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                CurrentReport.ConnectionCapacity.resetValues();
                BoltStrengthCheck BoltStrengthCheckObject = new BoltStrengthCheck(
                   NAJoints.ShearPlate,
                   new UnitsManager(m_joint.Units),
                   CurrentReport,
                   m_NAStandard,
                   m_DesignSystem,
                   BoltPattern,
                   dfMaterialTensileStrength,
                   dfMaterialThickness,
                   false,
                   dfAngle);

                BoltStrengthCheckObject.UsedForChecking = false;
                BoltStrengthCheckObject.BoltVerticalTopOffset[0] = 0.0;
                BoltStrengthCheckObject.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
                BoltStrengthCheckObject.BoltHorizontalLeftOffset[0] = 0.0;
                BoltStrengthCheckObject.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();

                BoltStrengthCheckObject.ThreadCondition = m_BoltThreadCondition;
                BoltStrengthCheckObject.BoltStandard = sBoltStandard;
                BoltStrengthCheckObject.BoltMaterial = sBoltMaterial;
                BoltStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
                BoltStrengthCheckObject.UseElasticMethod = m_nBoltCheckMethod;
                if (dfP < 0 || Utils.Equals(dfP, 0.0))
                {
                    BoltStrengthCheckObject.OnlyShearForceExists = true;
                }

                nCheckResult = (BoltStrengthCheckObject.Check(dfV, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex])
                    == CheckState.OK)
                          ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;

                // The next diameter is written to the joint and the field. The out flag ends the
                // loop when no further diameter is offered.
                if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
                {
                    double dfBoltDiameterOld = m_dfBoltDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dfBoltDiameterOld, out bUsedForChecking);

                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            // On final failure the starting diameter and group-1 row count are written back and
            // checked again, so the reported chapter reflects the restored design.
            if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameter;
                m_joint.SetJointParam(nNumBoltsVert, "Gr1NoLines");
                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                getBoltPattern(out BoltPattern, false);

                CurrentReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                CurrentReport.ConnectionCapacity.resetValues();
                BoltStrengthCheck BoltStrengthCheckObject = new BoltStrengthCheck(
                   NAJoints.ShearPlate,
                   new UnitsManager(m_joint.Units),
                   CurrentReport,
                   m_NAStandard,
                   m_DesignSystem,
                   BoltPattern,
                   dfMaterialTensileStrength,
                   dfMaterialThickness,
                   false,
                   dfAngle);

                BoltStrengthCheckObject.UsedForChecking = false;
                BoltStrengthCheckObject.BoltVerticalTopOffset[0] = 0.0;
                BoltStrengthCheckObject.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
                BoltStrengthCheckObject.BoltHorizontalLeftOffset[0] = 0.0;
                BoltStrengthCheckObject.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();

                BoltStrengthCheckObject.ThreadCondition = m_BoltThreadCondition;
                BoltStrengthCheckObject.BoltStandard = sBoltStandard;
                BoltStrengthCheckObject.BoltMaterial = sBoltMaterial;
                BoltStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
                BoltStrengthCheckObject.UseElasticMethod = m_nBoltCheckMethod;
                if (dfP < 0 || Utils.Equals(dfP, 0.0))
                {
                    BoltStrengthCheckObject.OnlyShearForceExists = true;
                }

                nCheckResult = (BoltStrengthCheckObject.Check(dfV, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex])
                    == CheckState.OK)
                          ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // On success the passing diameter is kept in the field and stored on the joint.
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }

            // Copies the capacity values and replaces the newly added chapter with the last one
            // from the scratch report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(CurrentReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = CurrentReport.Chapter[CurrentReport.Chapter.Length - 1];

            return nCheckResult;
        }

        /// <summary>
        /// Raises the plate thickness until the plate check passes, with at most 10 attempts. The
        /// step is 1 for metric and 1.5875 otherwise. On failure the starting thickness is restored
        /// and checked again; on success a changed thickness requests a full repeat of the presize
        /// pass.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus presizePlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus nCheckResult = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            double dfPlateThickness = m_dfPlateThickness;
            double dfSecBeamMaterialThickness = m_ProfilesData[1].tw;
            double dfLength = 0.0;
            int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;

            int nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoLines = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            if (nHorizNoBolts == 0 || nGr1NoLines + nGr2NoLines == 0)
            {
                dfLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            }
            else
            {
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dfLength += BoltPattern.IntermedDistRows[i];
                }
            }

            JointDesignReport CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            CurrentReport.Name = Prompts.Instance["CurrentReport"];
            CurrentReport.AddLoadCase("");
            int nNumberOfTry = 0;
            // Example, metric: start 10, fail at 10, 11 and 12, pass at 13; the loop stops after
            // the fourth try with 13.
            while (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK && nNumberOfTry < 10)
            {
                CurrentReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                CurrentReport.ConnectionCapacity.resetValues();

                PlateStrengthCheck PlateStrengthCheckObject = new PlateStrengthCheck(new UnitsManager(m_joint.Units), CurrentReport,
                  m_NAStandard,
                  BoltPattern,
                  m_DesignSystem,
                  m_dfPlateThickness, dfSecBeamMaterialThickness, dfLength, m_PlateMaterial);
                PlateStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;

                nCheckResult = (PlateStrengthCheckObject.Check(m_dfV_proj[nTorsorsIndex])
                    == CheckState.OK)
                          ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;

                if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        m_dfPlateThickness++;
                    }
                    else
                    {
                        m_dfPlateThickness += 1.5875;
                    }
                }
                nNumberOfTry++;
            }

            // After 10 failed tries the starting thickness is written back and rechecked so the
            // report shows the restored design.
            if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
                m_dfPlateThickness = dfPlateThickness;

                CurrentReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                CurrentReport.ConnectionCapacity.resetValues();

                PlateStrengthCheck PlateStrengthCheckObject = new PlateStrengthCheck(new UnitsManager(m_joint.Units), CurrentReport,
                       m_NAStandard,
                       BoltPattern,
                       m_DesignSystem,
                       m_dfPlateThickness, dfSecBeamMaterialThickness, dfLength, m_PlateMaterial);
                PlateStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
                nCheckResult = (PlateStrengthCheckObject.Check(m_dfV_proj[nTorsorsIndex])
                    == CheckState.OK)
                          ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // The passing thickness is stored. If it differs from the start,
                // m_bRedoAllChecking makes PresizeJoint redo every check with it.
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dfPlateThickness))
                {
                    m_bRedoAllChecking = true;
                }
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(CurrentReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = CurrentReport.Chapter[CurrentReport.Chapter.Length - 1];

            return nCheckResult;

        }

        /// <summary>
        /// Sizes the weld to the main beam for one case. The start is the larger of the parameter
        /// size and a direct size estimate. The size grows by 1 (metric) or 1.5875 for at most 10
        /// tries; on success it is written to "WeldThickMainWeb", otherwise the original is
        /// restored and rechecked.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus presizeWeldOnMain(JointDesignReport Report, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus nCheckResult = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            double dfSize = (double)Utils.getJointParameter(m_joint, "WeldThickMainWeb", ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.WELD, "Thickness"));
            double dfSizeTemp = dfSize;
            double dfLength = m_dfPlateHeightAtMainFace;

            int nNoOfWeldingSides = 1;
            double[] MaterialTensileStrength = new double[2];
            double[] MaterialThickness = new double[2];
            MaterialThickness[0] = m_dfPlateThickness;
            MaterialThickness[1] = m_ProfilesData[0].tw;
            MaterialTensileStrength[0] = m_PlateMaterial.Fu;
            MaterialTensileStrength[1] = m_ProfilesData[0].Material.Fu;

            // The estimate is the resultant divided by the capacity per unit size. LRFD uses
            // 0.75·sides·0.6·FEXX·cos45°·L and ASD uses sides·0.6·FEXX·cos45°·L/2. Example, LRFD:
            // 100000, FEXX 413.685, L 150 gives about 5.06; ASD gives about 7.60.
            double dfSizeUsedForCombiWelding = 0.0;
            if (m_NAStandard == NAStandard.LRFD)
            {
                const double Fi = 0.75;
                dfSizeUsedForCombiWelding = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (Fi * nNoOfWeldingSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI/4) * dfLength);
            }
            else
            {
                const double Omega = 2.0;
                dfSizeUsedForCombiWelding = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (nNoOfWeldingSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dfLength / Omega);
            }

            // The estimate only raises the size, never lowers it below the parameter value.
            if (dfSize < dfSizeUsedForCombiWelding)
            {
                dfSize = dfSizeUsedForCombiWelding;
            }

            int nIndex = 0;

            JointDesignReport CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            CurrentReport.Name = Prompts.Instance["CurrentReport"];
            CurrentReport.AddLoadCase("");

            while (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK && nIndex < 10)
            {
                CurrentReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
                CurrentReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldStrengthCheckObject = new WeldStrengthCheck(
                   NAJoints.ShearPlate,
                   new UnitsManager(m_joint.Units),
                   CurrentReport,
                   m_NAStandard,
                   m_DesignSystem,
                   dfLength,
                   dfSize,
                   m_dfFEXX,
                   nNoOfWeldingSides,
                   MaterialThickness,
                   MaterialTensileStrength,
                   false);

                int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
                WeldStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
                WeldStrengthCheckObject.doCheckMaxWeldSize = false;

                nCheckResult = (WeldStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != CheckState.OK)
                    ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

                if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        dfSize++;
                    }
                    else
                    {
                        dfSize += 1.5875;
                    }
                }
                nIndex++;
            }

            // After 10 failed tries the parameter is reset to the starting size and that size is
            // checked again and reported.
            if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfSizeTemp, "WeldThickMainWeb");
                dfSize = dfSizeTemp;

                CurrentReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
                CurrentReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldStrengthCheckObject = new WeldStrengthCheck(
                   NAJoints.ShearPlate,
                   new UnitsManager(m_joint.Units),
                   CurrentReport,
                   m_NAStandard,
                   m_DesignSystem,
                   dfLength,
                   dfSizeTemp,
                   m_dfFEXX,
                   nNoOfWeldingSides,
                   MaterialThickness,
                   MaterialTensileStrength,
                   false);

                int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
                WeldStrengthCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;
                WeldStrengthCheckObject.doCheckMaxWeldSize = false;

                nCheckResult = (WeldStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != CheckState.OK)
                    ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            }
            else
            {
                m_joint.SetJointParam(dfSize, "WeldThickMainWeb");
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(CurrentReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
            Report.Chapter[Report.Chapter.Length - 1] = CurrentReport.Chapter[CurrentReport.Chapter.Length - 1];

            // The size recorded for the table is the final size, or the restored one after
            // failure, and only for case 0.
            if (nTorsorsIndex == 0)
            {
                WeldInfo info = new WeldInfo();
                info.Name = Prompts.Instance["JCheck_WeldCheckingOnMain"];
                info.Thickness = dfSize;
                m_WeldsThickness.Add(info);
            }

            return nCheckResult;
        }

        /// <summary>
        /// Same procedure as presizeWeldOnMain for the weld to the secondary web, with length from
        /// "WeldLengthIfNoBolts", secondary web materials, the beam-up flag and result stored in
        /// "WeldThickAtSecBeam".
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus presizeWeldOnSecondary(JointDesignReport Report, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus nCheckResult = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_UNKNOWN;
            double dfSize = (double)Utils.getJointParameter(m_joint, "WeldThickAtSecBeam", ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.WELD, "Thickness"));
            double dfSizeTemp = dfSize;
            double dfLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", (double)100.0);
            int nNoOfWeldingSides = 1;
            double[] MaterialTensileStrength = new double[2];
            double[] MaterialThickness = new double[2];
            MaterialThickness[0] = m_dfPlateThickness;
            MaterialThickness[1] = m_ProfilesData[1].tw;
            MaterialTensileStrength[0] = m_PlateMaterial.Fu;
            MaterialTensileStrength[1] = m_ProfilesData[1].Material.Fu;
            double dfSizeUsedForCombiWelding = 0.0;

            if (m_NAStandard == NAStandard.LRFD)
            {
                const double Fi = 0.75;
                dfSizeUsedForCombiWelding = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (Fi * nNoOfWeldingSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI/4) * dfLength);
            }
            else
            {
                const double Omega = 2.0;
                dfSizeUsedForCombiWelding = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (nNoOfWeldingSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dfLength / Omega);
            }

            if (dfSize < dfSizeUsedForCombiWelding)
            {
                dfSize = dfSizeUsedForCombiWelding;
            }

            int nIndex = 0;

            // The flag is true when "ChangeSide" counts two identical connected objects.
            bool bIsSecondaryBeamUp = false;
            int nNoOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
            if (nNoOfIdenticalConnObjs == 2)
            {
                bIsSecondaryBeamUp = true;
            }

            JointDesignReport CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            CurrentReport.Name = Prompts.Instance["CurrentReport"];
            CurrentReport.AddLoadCase("");
            while (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK && nIndex < 10)
            {
                CurrentReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
                CurrentReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldStrengthCheckObject = new WeldStrengthCheck(
                   NAJoints.ShearPlate,
                   new UnitsManager(m_joint.Units),
                   CurrentReport,
                   m_NAStandard,
                   m_DesignSystem,
                   dfLength,
                   dfSize,
                   m_dfFEXX,
                   nNoOfWeldingSides,
                   MaterialThickness,
                   MaterialTensileStrength,
                   bIsSecondaryBeamUp);

                WeldStrengthCheckObject.NumberOfIdenticalConnObjs = nNoOfIdenticalConnObjs;

                nCheckResult = (WeldStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != CheckState.OK)
                    ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;

                if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        dfSize++;
                    }
                    else
                    {
                        dfSize += 1.5875;
                    }
                }
                nIndex++;
            }

            if (nCheckResult != AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfSizeTemp, "WeldThickAtSecBeam");
                dfSize = dfSizeTemp;

                CurrentReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
                CurrentReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldStrengthCheckObject = new WeldStrengthCheck(
                   NAJoints.ShearPlate,
                   new UnitsManager(m_joint.Units),
                   CurrentReport,
                   m_NAStandard,
                   m_DesignSystem,
                   dfLength,
                   dfSizeTemp,
                   m_dfFEXX,
                   nNoOfWeldingSides,
                   MaterialThickness,
                   MaterialTensileStrength,
                   bIsSecondaryBeamUp);

                WeldStrengthCheckObject.NumberOfIdenticalConnObjs = nNoOfIdenticalConnObjs;

                nCheckResult = (WeldStrengthCheckObject.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) != CheckState.OK)
                    ? AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            }
            else
            {
                m_joint.SetJointParam(dfSize, "WeldThickAtSecBeam");
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(CurrentReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
            Report.Chapter[Report.Chapter.Length - 1] = CurrentReport.Chapter[CurrentReport.Chapter.Length - 1];

            if (nTorsorsIndex == 0)
            {
                WeldInfo info = new WeldInfo();
                info.Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"];
                info.Thickness = dfSize;
                m_WeldsThickness.Add(info);
            }
            return nCheckResult;
        }

        public int RecalculateSimpleMaxTorsor
        {
            set { m_nRecalculateSimpleMaxTorsor = value; }
            get { return m_nRecalculateSimpleMaxTorsor; }
        }

        /// <summary>
        /// Loads all per-run settings and data. Configuration values are read first, then module
        /// data on the joint under each key with those values as defaults. It maps codes to enums,
        /// fills the force arrays automatically or from load cases, projects forces, builds profile
        /// data and sets plate material, hole tolerance, plate thickness and bolt diameter.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sWeldElectrode;
            int nNAStandard;

            int nUFLType;
            int nBoltThreadCondition;
            int nMomentType;

            // Node configuration supplies electrode, standard, uniform-load choice, uniform-load
            // type, moment type and bolt check method, each overridable by the module data read
            // below.
            AstorJointsCalculation.Instance.getConfigurationData( (int)ASDefaultsData.NODE/*NODE*/, out sWeldElectrode, out nNAStandard, out m_nDefaultUniformLoad, out nUFLType, out nMomentType, out m_nBoltCheckMethod);

            nNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFLType);
            sWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            nBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.eFigureOutBoltThreadCondition);
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
            int nDetailedReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)ASDefaultsData.ALL_APPLICATIONS, "JointDesignReportFormat"));
            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)ASDefaultsData.ALL_APPLICATIONS, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt((int)ASDefaultsData.ALL_APPLICATIONS, "JointDesignDisplayOptions"));

            // Each stored code maps 0 to the first option and any other value to the second.
            if (nBoltThreadCondition == 0)
            {
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            }
            else
            {
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
            }

            if (nConclusionReportFormat == 0)
            {
                m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            }
            else
            {
                m_ConclusionReportFormat = eTextReportFormat.eShortFormat;
            }

            if (nNAStandard == 0)
            {
                m_NAStandard = NAStandard.LRFD;
            }
            else
            {
                m_NAStandard = NAStandard.ASD;
            }

            if (nDetailedReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            }
            else
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
            }

            // Starts from metric, and the joint can change it. This decides the presize increments
            // (1 versus 1.5875).
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrode);

            // Detailed torsors on the joint default to manual mode (0), otherwise automatic (1); a
            // value already stored on the joint takes precedence.
            int nAutomaticValues = 1;
            if (m_joint.UseDetailedTorsors)
            {
                nAutomaticValues = 0;
            }

            nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nAutomaticValues);

            double e;
            double f;
            double g;
            // Computed in both modes, but only automatic mode uses these results.
            Utils.getBeamUniformLoadEffort((IBeam)this.Joint.InputObjects[0], (IBeam)this.Joint.InputObjects[1], m_NAStandard,
                out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out e, out f, out g);

            // Automatic mode makes one case with zero axial. Shear is the "R" value when the
            // default uniform load is 0, otherwise plastic for type 0 or elastic for other types.
            if (nAutomaticValues == 1) // Automatic Values
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];

                if (m_nDefaultUniformLoad == 0) // R
                {
                    m_dfV[0] = m_dfVR;
                }
                else if (nUFLType == 0) // Plastic
                {
                    m_dfV[0] = m_dfTRPlastic;
                }
                else  // Elastic
                {
                    m_dfV[0] = m_dfTRElastic;
                }

                m_dfP[0] = 0.0;
            }
            else // Manual
            {
                // Manual mode takes axial, shear and case names from the joint's load cases and
                // sizes the projection arrays to match.
                bShowLoadCaseName = true;

                double[] dfMoment;

                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out dfMoment, out m_dfP, out m_dfV, out m_sCaseName, 1);

                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];

                // A single case whose name starts with "SimpleMax" is shown without its name.
                if ((m_sCaseName.Length == 1) && (m_sCaseName[0].StartsWith("SimpleMax")))
                {
                    bShowLoadCaseName = false;
                }
            }

            // Projects each case's axial and shear at the main beam; only the projected values are
            // kept.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                double dfV;
                double dfRAngle;
                double dfMcbTotal;
                double dfMcbSurface;

                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfP[i], m_dfV[i], 0.0, 0.0,
                    out m_dfP_proj[i], out m_dfV_proj[i], out dfMcbTotal, out dfMcbSurface, out dfV, out dfRAngle);
            }

            IPoint3d pIntersectionPoint;
            Utils.getIntersectionPoint(m_joint.InputObjects, out pIntersectionPoint, null);

            // Index 0 is built at the beams' intersection point. Index 1 uses the point where a
            // line along the secondary cut Z axis leaves the main beam body, or the cut origin
            // when there is no hit.
            m_ProfilesData = new ProfileData[2];
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], pIntersectionPoint);
                }
                else
                {
                    ICS3d pCSMain;
                    eBeamEnd eEnd;
                    ((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out pCSMain, out eEnd, true);

                    ILine3d pLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    pLine.CreateFromVectorAndPoint(pCSMain.Origin, pCSMain.ZAxis);

                    IPoint3dArray pPointArr = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(pLine);
                    Utils.SortPoints(ref pPointArr, pCSMain.ZAxis);
                    IPoint3d pPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    pPoint.setFrom(pCSMain.Origin);
                    if (pPointArr.Count != 0)
                    {
                        pPoint.setFrom(pPointArr[pPointArr.Count - 1]);
                    }
                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], pPoint);
                }
            }

            // Checking takes the material of the created "LugPlate#1", or "ASTMA36" without it;
            // presizing uses the default plate material.
            if (bUsedForChecking)
            {
                string sPlateMaterial = "ASTMA36";
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "LugPlate#1")
                    {
                        sPlateMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        break;
                    }
                }
                m_PlateMaterial = new Material(sPlateMaterial);
            }
            else
            {
                m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.PLATE, "Material"));
            }
            m_dfHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.FASTENER, "HoleTolerance");

            // The default plate thickness applies only when the joint has no "PlateThickness"; the
            // bolt diameter follows the same rule with "BoltsDiameter".
            m_dfPlateThickness = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.PLATE, "Thickness");
            m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", m_dfPlateThickness);

            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble((int)ASDefaultsData.FASTENER, "Diameter"));
        }

        /// <summary>
        /// Builds presize cope dimensions from cope parameters instead of solids. Length settings 1
        /// and 2 reference the main flange edge or web, and depth settings adjust depths only when
        /// both connection flags are true. Disabled or unknown copes are zeroed and negative
        /// results clamped to 0.
        /// </summary>
        private void computeCopeData4Presize()
        {
            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);

            IBeam beamObj1 = (IBeam)m_joint.InputObjects[0];
            IBeam beamObj2 = (IBeam)m_joint.InputObjects[1];

            double dfMainHeight = m_ProfilesData[0].H;
            double dfMainWidth = m_ProfilesData[0].W;
            double dfMainWebThickness = m_ProfilesData[0].tw;
            double dfMainFlangeThickness = m_ProfilesData[0].tf;
            double dfSecBeamDistToMainProfile = getDistBtwSecBeamAndMainFace();
            double dfSecondaryBeamH = m_ProfilesData[1].H;
            double dfSecondaryBeamFlangeThickness = m_ProfilesData[1].tf;
            double dfSecondaryBeamR = m_ProfilesData[1].R;

            // Parameter defaults are 5 for lengths and 10 for depths before any setting adjusts
            // them.
            m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", (double)5);
            m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", (double)10);
            m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", (double)5);
            m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", (double)10);

            int nTopCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
            int nTopCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
            int nBottomCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
            int nBottomCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

            bool bIsTopFlangeConnection;
            // The two flags come from testing the beams in both orders and decide which depth and
            // zeroing rules below apply.
            Utils.isMainBeamRotated(beamObj1, beamObj2, out bIsTopFlangeConnection, true);
            bool bIsBottomFlangeConnection;
            Utils.isMainBeamRotated(beamObj2, beamObj1, out bIsBottomFlangeConnection, true);


            // Example, setting 1: main width 200, web 10, gap 12, start 5 gives 5 + 95 - 12 = 88.
            // Setting 2 subtracts half the web and the gap instead.
            switch (nTopCopeSetting4Length)
            {
                case 1:
                    m_dfTopCopeLength += (dfMainWidth - dfMainWebThickness) / 2 - dfSecBeamDistToMainProfile;
                    break;
                case 2:
                    m_dfTopCopeLength -= dfMainWebThickness / 2 + dfSecBeamDistToMainProfile;
                    break;
            }

            switch (nBottomCopeSetting4Length)
            {
                case 1:
                    m_dfBottomCopeLength += (dfMainWidth - dfMainWebThickness) / 2 - dfSecBeamDistToMainProfile;
                    break;
                case 2:
                    m_dfBottomCopeLength -= dfMainWebThickness / 2 + dfSecBeamDistToMainProfile;
                    break;
            }


            double dfOffset = 0.0;

            // Example, setting 1: main H 400, secondary H 300, flange 15, start 10 gives 10 - 50 +
            // 15 = -25, later clamped to 0. Setting 3 uses flange thickness plus root radius.
            if (bIsTopFlangeConnection)
            {
                if (!bIsTopFlangeConnection || bIsBottomFlangeConnection)
                {
                    switch (nTopCopeSetting4Depth)
                    {
                        case 0:
                            m_dfTopCopeDepth += -(dfMainHeight - dfSecondaryBeamH) / 2 - dfOffset;
                            break;
                        case 1:
                            m_dfTopCopeDepth += -(dfMainHeight - dfSecondaryBeamH) / 2 + dfMainFlangeThickness - dfOffset;
                            break;
                        case 3:
                            m_dfTopCopeDepth = dfSecondaryBeamFlangeThickness + dfSecondaryBeamR;
                            break;
                        default:
                            break;
                    }
                }
            }

            if (bIsTopFlangeConnection)
            {
                if (!bIsTopFlangeConnection || bIsBottomFlangeConnection)
                {
                    switch (nBottomCopeSetting4Depth)
                    {
                        case 0:
                            m_dfBottomCopeDepth += -(dfMainHeight - dfSecondaryBeamH) / 2 - dfOffset;
                            break;
                        case 1:
                            m_dfBottomCopeDepth += -(dfMainHeight - dfSecondaryBeamH) / 2 + dfMainFlangeThickness - dfOffset;
                            break;
                        case 3:
                            m_dfBottomCopeDepth = dfSecondaryBeamFlangeThickness + dfSecondaryBeamR;
                            break;
                        default:
                            break;
                    }
                }
            }

            // Cope flags of 0 zero their cope unless both connection flags are true.
            if (!bIsTopFlangeConnection || (bIsTopFlangeConnection && !bIsBottomFlangeConnection))
            {
                if (nTopCope == 0)
                {
                    m_dfTopCopeLength = 0;
                    m_dfTopCopeDepth = 0;
                }

                if (nBottomCope == 0)
                {
                    m_dfBottomCopeLength = 0;
                    m_dfBottomCopeDepth = 0;
                }
            }

            // Any cope flag other than 0 or 1 always zeroes that cope.
            if (nTopCope != 0 && nTopCope != 1)
            {
                m_dfTopCopeLength = 0;
                m_dfTopCopeDepth = 0;
            }

            if (nBottomCope != 0 && nBottomCope != 1)
            {
                m_dfBottomCopeLength = 0;
                m_dfBottomCopeDepth = 0;
            }

            // Negative values from the adjustments are clamped to 0.
            if (m_dfTopCopeLength < 0)
            {
                m_dfTopCopeLength = 0;
            }

            if (m_dfTopCopeDepth < 0)
            {
                m_dfTopCopeDepth = 0;
            }

            if (m_dfBottomCopeLength < 0)
            {
                m_dfBottomCopeLength = 0;
            }

            if (m_dfBottomCopeDepth < 0)
            {
                m_dfBottomCopeDepth = 0;
            }
        }

        /// <summary>
        /// Adjusts the summed row height into the presize weld length at the main face by plate
        /// type and vertical layout, using flange thickness and corner size. Type 0 and unknown
        /// types keep the sum; types 3 and 4 span the clear main web.
        /// </summary>
        private void computePlateHeightAtMainFace4Presize()
        {
            double dfMainHeight = m_ProfilesData[0].H;
            double dfMainFlangeThickness = m_ProfilesData[0].tf;
            double dfCornerSize = (double)Utils.getJointParameter(m_joint, "CornerSize", Utils.getUnitDependentValue(m_joint, 20.0, 25.4));

            double dfSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 30.0, 25.4));
            double dfGr1VerStartDist = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", 0);
            int nVertLayout = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);

            switch (nPlateType)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        switch (nVertLayout)
                        {
                            case 0:
                                {
                                    // Example: sum 250, set-out 30, flange 15, corner 20 gives 250
                                    // + 30 - 35 = 245.
                                    m_dfPlateHeightAtMainFace += dfSetOutDist - (dfMainFlangeThickness + dfCornerSize);

                                    break;
                                }
                            case 1:
                                {
                                    m_dfPlateHeightAtMainFace -= dfGr1VerStartDist;
                                    m_dfPlateHeightAtMainFace += dfSetOutDist - (dfMainFlangeThickness + dfCornerSize);
                                    break;
                                }
                            case 2:
                                {
                                    // Layout 2 takes half the summed height plus half the main
                                    // depth less flange and corner.
                                    m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2 + dfMainHeight / 2 - (dfMainFlangeThickness + dfCornerSize);
                                    break;
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        switch (nVertLayout)
                        {
                            case 0:
                                {
                                    m_dfPlateHeightAtMainFace = -dfSetOutDist + dfMainHeight - (dfMainFlangeThickness + dfCornerSize);
                                    break;
                                }
                            case 1:
                                {
                                    m_dfPlateHeightAtMainFace = dfGr1VerStartDist - dfSetOutDist + dfMainHeight - (dfMainFlangeThickness + dfCornerSize);
                                    break;
                                }
                            case 2:
                                {
                                    m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2 + dfMainHeight / 2 - (dfMainFlangeThickness + dfCornerSize);
                                    break;
                                }
                        }
                        break;
                    }
                case 3:
                    {
                        // Example: H 400, flange 15, corner 20 gives 400 - 70 = 330.
                        m_dfPlateHeightAtMainFace = dfMainHeight - 2 * (dfMainFlangeThickness + dfCornerSize);
                        break;
                    }
                case 4:
                    {
                        m_dfPlateHeightAtMainFace = dfMainHeight - 2 * (dfMainFlangeThickness + dfCornerSize);
                        break;
                    }
                default:
                    {
                        break;
                    }

            }
        }

        /// <summary>
        /// Applies the situation values for bolts, side, plate type, stiffener and cut-back. It
        /// runs inside SetPresizeValues before the bolt diameter is read back.
        /// </summary>
        private void setSituationPresizeValues()
        {
            Utils.useSituationParameter(m_joint, "BoltsStandard");
            Utils.useSituationParameter(m_joint, "BoltsMaterial");
            Utils.useSituationParameter(m_joint, "BoltsSet");
            Utils.useSituationParameter(m_joint, "BoltsDiameter");
            Utils.useSituationParameter(m_joint, "ChangeSide");
            Utils.useSituationParameter(m_joint, "PlateType");
            Utils.useSituationParameter(m_joint, "CreateStiffener");
            Utils.useSituationParameter(m_joint, "CutBack");
        }

        /// <summary>
        /// Checks the plate under projected axial tension for one case. The same pattern is passed
        /// twice, prying is off and the object is treated as a plate. Any state other than OK maps
        /// to CHECK.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfSecBeamMaterialThickness = m_ProfilesData[1].tw;

            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Norm"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)ASDefaultsData.FASTENER, "Material"));

            AxialLoadCheck AxialLoadCheckObject = new AxialLoadCheck(
               new UnitsManager(m_joint.Units),
               Report,
               m_NAStandard,
               BoltPattern,
               BoltPattern,
               m_dfPlateThickness,
               m_PlateMaterial,
               sBoltStandard,
               sBoltMaterial,
               dfSecBeamMaterialThickness);


            AxialLoadCheckObject.PryingCheck = false;
            AxialLoadCheckObject.ObjectStrengthOnAxialLoad = true;
            AxialLoadCheckObject.ObjectIsPlate = true;
            int nIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1 ? 2 : 1;
            AxialLoadCheckObject.NumberOfIdenticalConnObjs = nIdenticalConnObjs;

            if (AxialLoadCheckObject.Check(m_dfP_proj[nTorsorsIndex])
              != CheckState.OK)
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                return AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_OK;
            } 
        }

        /// <summary>
        /// Distance between the secondary beam end and the main face. It starts from "CutBack" and
        /// is adjusted by "CutBackLayout": 1 keeps it, 2 adds half the flange outstand on
        /// top-flange connections, and other values subtract half the web or half the main depth.
        /// </summary>
        private double getDistBtwSecBeamAndMainFace()
        {
            double dfOffset = 0.0;
            dfOffset = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10.0, 12.7));

            IBeam beamObj1 = (IBeam)m_joint.InputObjects[0];
            IBeam beamObj2 = (IBeam)m_joint.InputObjects[1];

            double dfMainHeight = m_ProfilesData[0].H;
            double dfMainWidth = m_ProfilesData[0].W;
            double dfMainWebThickness = m_ProfilesData[0].tw;

            bool bIsTopFlangeConnection;
            Utils.isMainBeamRotated(beamObj1, beamObj2, out bIsTopFlangeConnection, true);
            // Example: cut-back 10, layout 2, top-flange connection, width 200, web 10 gives 10 +
            // 95 = 105.
            if (1 != (int)Utils.getJointParameter(m_joint, "CutBackLayout", 1))
            {
                if (2 == (int)Utils.getJointParameter(m_joint, "CutBackLayout", 1))
                {
                    if (bIsTopFlangeConnection)
                    {
                        dfOffset += (dfMainWidth - dfMainWebThickness) / 2;
                    }
                }
                else
                {
                    if (bIsTopFlangeConnection)
                    {
                        dfOffset -= dfMainWebThickness / 2;
                    }
                    else
                    {
                        dfOffset -= dfMainHeight / 2;
                    }
                }
            }

            return dfOffset;
        }

        /// <summary>
        /// Returns the fixed list of joint parameter names this module reports as used.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] usedParams = {    "HorizNoBolts",
                                       "Gr1NoLines",
                                       "Gr2NoLines",
                                       "WeldTypeToSecBeam",
                                       "ChangeSide",
                                       "WeldLengthIfNoBolts",
                                       "TopCope",
                                       "BottomCope",
                                       "WeldThickMainWeb",
                                       "WeldThickAtSecBeam",
                                       "HorizEdgeDistStart",
                                       "HorizLayout",
                                       "Gr1VertStartDist",
                                       "Gr2VertStartDist",
                                       "HorizIntermedDist",
                                       "Gr1VertIntermedDist",
                                       "Gr2VertIntermedDist",
                                       "VertEndDist",
                                       "HorizEdgeDistEnd",
                                       "SlottedPart",
                                       "SlotDirection",
                                       "SlotOffset",
                                       "SlotLength",
                                       "VertLayout",
                                       "VertSetOutDist",
                                       "PlateThickness",
                                       "TopCopeLength",
                                       "TopCopeDepth",
                                       "BottomCopeLength",
                                       "BottomCopeDepth",
                                       "TopCopeSetting4Length",
                                       "TopCopeSetting4Depth",
                                       "BottomCopeSetting4Length",
                                       "BottomCopeSetting4Depth",
                                       "CornerSize",
                                       "PlateType",
                                       "CutBack",
                                       "CutBackLayout" };
            pUsedParams = usedParams;
        }
    }
}
