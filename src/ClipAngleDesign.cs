/*
 * Designs and checks a clip-angle joint between a main member and a secondary beam for the host
 * application, which creates it over COM. CheckJoint and PresizeJoint both begin with
 * setDefaultValues, which loads settings, per-case shear and axial forces, both profiles, the
 * angle section and its material into fields that every later step reads. CheckJoint then runs,
 * for each load case, the bolt, angle, beam, coped-web, weld and axial checks against the current
 * joint parameters. PresizeJoint first writes a gauge set into the joint, then grows bolt
 * diameters and weld sizes until their checks pass. Both write a text conclusion and an RTF or
 * HTML detailed report.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using DSCROOTSCOMLib;
using JointDesignUtils;
using ASTCONTROLSLib;
using DSCPROFILESACCESSCOMLib;
using eProfCommonData = DSCPROFILESACCESSCOMLib.eProfCommonData;
using DSCGEOMCOMLib;
using DotNetRoots;
using AstDocReport;

namespace NAJointDesign
{
    /// <summary>
    /// The COM attributes let the host create this module by its fixed GUID. Changing the GUID
    /// breaks any registration that refers to the old one.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("9B3D0371-0733-48C4-A7AC-311B0D9788AD")]
    public class ClipAngleDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Feature Type value that computeCopeData matches, together with the connected beam end,
        /// to pick the shortening feature whose normal and coordinate system define the end plane
        /// of the secondary beam.
        /// </summary>
        private const int BeamShorteningFeatureType = 206;
        /// <summary>
        /// Beam end value tested in computeCopeData. At any other end both direction vectors are
        /// reversed.
        /// </summary>
        private const AstSTEELAUTOMATIONLib.eBeamEnd SecondBeamEnd = (AstSTEELAUTOMATIONLib.eBeamEnd)2;
        /// <summary>
        /// Body context used where the full, un-notched body is needed: the secondary beam's
        /// mid-section depth, and the point where the secondary axis meets the main member.
        /// </summary>
        private const AstSTEELAUTOMATIONLib.eBodyContext UnnotchedBodyContext = (AstSTEELAUTOMATIONLib.eBodyContext)3;
        /// <summary>
        /// Body context of the detailed secondary body. Its intersections give the depth left at
        /// the coped end and the cope lengths.
        /// </summary>
        private const AstSTEELAUTOMATIONLib.eBodyContext DetailedBodyContext = (AstSTEELAUTOMATIONLib.eBodyContext)6;
        /// <summary>
        /// Reference axis requested from getRefAxisWCS, only for W, C and U secondary sections in
        /// computeCopeData.
        /// </summary>
        private const AstSTEELAUTOMATIONLib.eProfRefAxis CopeReferenceAxis = (AstSTEELAUTOMATIONLib.eProfRefAxis)6;

        /// <summary>
        /// Created anew by GenerateReportDescription from the joint units. GenericString returns
        /// this field, so it is null until a check or presize has built a report.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Host joint. All design paths read InputObjects[0] as the main member and InputObjects[1]
        /// as the secondary beam, and only InitializeDesignModuleData tests it for null.
        /// </summary>
        private StressModuleJoint m_joint;

        /// <summary>
        /// Page dialogs created by GetUserSettingsPages and GetUserPages and disposed by
        /// FreeUserPages.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;
        private TorsorsDlg m_pTorsorsPage;
        /// <summary>
        /// Created by GetUserTorsorsPage and disposed separately, by FreeUserTorsorsPage.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;

        private NAStandard m_NAStandard;

        private DesignSystem m_DesignSystem;

        /// <summary>
        /// Set in setDefaultValues from the stored BoltThreadCondition value: 0 picks
        /// eFigureOutBoltThreadCondition, any other value assumes threads lie in the shear plane.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;

        private eDetailedReportFormat m_DetailedReportFormat;

        private eTextReportFormat m_ConclusionReportFormat;

        private eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// Read from configuration, then from stored module data. It is passed to UseElasticMethod
        /// only for bolts on the secondary side.
        /// </summary>
        private int m_nBoltCheckMethod;

        /// <summary>
        /// Uniform-load values from getBeamUniformLoadEffort. In automatic mode one of m_dfVR,
        /// m_dfTRPlastic and m_dfTRElastic becomes the single shear case.
        /// </summary>
        private double m_dfTRPlastic;

        private double m_dfTRElastic;

        private double m_dfVR;

        /// <summary>
        /// Load case names. m_dfV, m_dfP, m_dfP_proj and m_dfV_proj are indexed in parallel with
        /// this array, one entry per case, and every check loop runs over its length.
        /// </summary>
        private string[] m_sCaseName;

        /// <summary>
        /// Raw shear per case. The secondary-side bolt check and both weld checks build their
        /// resultant from this and m_dfP.
        /// </summary>
        private double[] m_dfV;

        private double[] m_dfP;

        /// <summary>
        /// Axial and shear per case, projected at the main member by getCombinedForcesDataAtMain.
        /// The main bolt, angle, beam, cope and axial checks use these projected values.
        /// </summary>
        private double[] m_dfP_proj;

        private double[] m_dfV_proj;

        /// <summary>
        /// Weld electrode strength. setDefaultValues replaces it with Utils.getFEXXValue of the
        /// configured or stored electrode, and presizeWeld uses it to derive its minimum weld size.
        /// </summary>
        private double m_dfFEXX;

        /// <summary>
        /// Backing field for RecalculateSimpleMaxTorsor.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;

        /// <summary>
        /// 0 makes automatic mode use m_dfVR as the shear. A nonzero value selects a uniform-load
        /// shear, plastic or elastic by UFLType.
        /// </summary>
        private int m_nDefaultUniformLoad;

        /// <summary>
        /// Leg thickness taken by getAngleData from the profile's flange value. It is passed to
        /// every bolt, angle, weld and axial check.
        /// </summary>
        private double m_dfAngleThickness;

        /// <summary>
        /// Angle length. computeAngleLength recomputes it from the bolt layout, except when both
        /// sides are welded and a positive AngleLength is set.
        /// </summary>
        private double m_dfAngleLength;

        /// <summary>
        /// Leg lengths on each beam from getAngleData. LongLegSide decides which profile dimension
        /// goes to which beam.
        /// </summary>
        private double m_dfLegLengthOnMain;

        private double m_dfLegLengthOnSec;

        /// <summary>
        /// Cope dimensions on the secondary beam, filled by computeCopeData or
        /// computeCopeData4Presize. A zero or negative depth or length means that cope is absent
        /// for checkCopedBeamWebStrength.
        /// </summary>
        private double m_dfTopCopeLength;

        private double m_dfTopCopeDepth;

        private double m_dfBottomCopeLength;

        private double m_dfBottomCopeDepth;

        /// <summary>
        /// Web height left at the connection. computeCopeData measures it, the presize path sets it
        /// to height minus both cope depths, and checkBeam reads it. It is 200 until one of them
        /// runs.
        /// </summary>
        private double m_dfSecBeamMinHeight;

        /// <summary>
        /// Angle material. It is the default from ASDefaultsProvider, or, when checking, the
        /// material of the first created Angle_Cleat#1 or Angle_Cleat#2 object.
        /// </summary>
        private Material m_AngleMaterial;

        #region SituationParameters

        /// <summary>
        /// Added to the bolt diameter to give the size of round holes and the short side of slots.
        /// </summary>
        private double m_dfHoleTolerance;

        private double m_dfBoltDiameter;

        /// <summary>
        /// Stagger code, as the code uses it: 1 or 2 adds half a spacing per bolt group to the
        /// computed angle length, 3 drops one group-1 row on the main side, and 4 drops one on the
        /// secondary side.
        /// </summary>
        private int m_nBoltStagger;

        /// <summary>
        /// Cut back of the secondary beam. It shortens the secondary weld and the presize cope
        /// lengths, and it is the negative horizontal bolt offset on the secondary side.
        /// </summary>
        private double m_dfCutBack;

        /// <summary>
        /// Weld sizes listed in the conclusion. The weld check and presizeWeld add entries only for
        /// load case 0, so each run lists one entry per weld.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;

        #endregion

        /// <summary>
        /// Index 0 holds the main member's profile data, index 1 the secondary beam's. Every
        /// setDefaultValues call rebuilds both.
        /// </summary>
        private ProfileData[] m_ProfilesData;
        #region Constructors

        /// <summary>
        /// Sets metric LRFD defaults and one-element force arrays, so the fields are usable before
        /// setDefaultValues. That method overwrites most of them on each check or presize.
        /// </summary>
        public ClipAngleDesign()
        {
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;

            m_dfFEXX = 413.685;
            m_dfTRPlastic = 50;
            m_dfTRElastic = 50;
            m_dfVR = 50;
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];
            m_sCaseName = new string[1];
            m_nRecalculateSimpleMaxTorsor = 0;
            m_nDefaultUniformLoad = 0;
            m_dfTopCopeLength = 0;
            m_dfTopCopeDepth = 0;
            m_dfBottomCopeLength = 0;
            m_dfBottomCopeDepth = 0;
            #region SituationParameters

            m_dfSecBeamMinHeight = 200;
            m_dfAngleLength = 200;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_dfHoleTolerance = 0.0;
            m_dfBoltDiameter = 16;
            m_nBoltStagger = 0;
            m_dfCutBack = 10;
            m_nBoltCheckMethod = 0;
            #endregion
            m_WeldsThickness = new List<WeldInfo>();
        }

        ~ClipAngleDesign()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set by the host before any design call. Check, presize and report filename code use it
        /// without a null test.
        /// </summary>
        public StressModuleJoint Joint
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

        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        #endregion        
        #region INodeStressAppModule Memebers
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// GetProcessingModes reports import and export as unavailable. This method and ImportJoint
        /// only return UNKNOWN.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Disposes the dialogs made by GetUserPages and GetUserSettingsPages and clears the
        /// fields, so a second call does nothing.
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
        /// The feature name is fixed and the call always succeeds.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_NA";
            return true;
        }

        public void InvalidFeature(int reserved) { }

        /// <summary>
        /// Does nothing until Joint is set. Otherwise it hands the joint and this module to Utils
        /// to initialise the module's stored data.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            Utils.InitializeNAJointDesignData(m_joint, this);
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
        /// The quick report is the .txt conclusion that CheckJoint writes. Otherwise the stored
        /// ReportFormat, created from the JointDesignReportFormat default if absent, picks .rtf for
        /// 0 and .html for any other value. As a side effect, m_DetailedReportFormat is updated to
        /// match.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt";
            }
            else
            {
                #region Set Report Format
                int iReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                if (iReportFormat == 0)
                {
                    m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
                    return m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".rtf";
                }
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
                return m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".html";

                #endregion
            }
        }

		/// <summary>
		/// Check and presize are always offered, import and export never. Load cases are offered
		/// only when the stored AutomaticValues is 0.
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
                var AutomaticValues = (int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues");
                if (AutomaticValues == 0)
                {
                    bUseLoadCasesAvailable = true;
                }
                else
                {
                    bUseLoadCasesAvailable = false;
                }
            }
            catch (Exception ex)
            {
                // When AutomaticValues cannot be read, load cases are offered and the value 1 is
                // stored, so later calls find it.
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues"); // is not available. This can be the case when module is left from previous calculation
            }
        }

        /// <summary>
        /// Builds the load dialog and gives its window handle to the host as a new rule page. Each
        /// call replaces the dialog held in m_pTorsorsPage, which FreeUserPages disposes.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);

            RulePage page = m_joint.CreateRulePage();
            page.title = 88136;
            page.hWnd = (int)(m_pTorsorsPage.Handle);
            pagesRet.Add(page);
        }

        /// <summary>
        /// Same pattern for the settings page: a new NAStandardDlg is bound to this module, and its
        /// handle goes to the host. The sheet prompt and the page title share one prompt id.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);

            RulePage page = m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = (int)(m_pSettingsPage.Handle);
            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// Fills the host's page with the handle of a new simple load dialog. FreeUserTorsorsPage
        /// disposes it.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = (int)(m_SimpleTorsorsPage.Handle);
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Starts a report with the title, a subtitle for the current standard and a description,
        /// and rebuilds m_UnitFormattableString from the joint units. Every report path must call
        /// this before it uses GenericString. A standard other than LRFD or ASD leaves SubTitle
        /// unset.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["ClipAngle_ReportTitle"];

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            #region Set subtitle
            switch (m_NAStandard)
            {
                case NAStandard.LRFD: Report.SubTitle = Prompts.Instance["Standard_LRFD"]; break;
                case NAStandard.ASD: Report.SubTitle = Prompts.Instance["Standard_ASD"]; break;
            }
            #endregion
            Report.AddDescription(Prompts.Instance["ClipAngle_ReportTitle"] + " " + Prompts.Instance["Description"]);
            return (Report);
        }

        /// <summary>
        /// Checks the current joint parameters for every load case. The status stays UNKNOWN unless
        /// there are exactly two input objects, and becomes UNKNOWN again if checkInputForces
        /// rejects the forces. Otherwise it starts at OK, and any sub-check that returns CHECK
        /// fixes CHECK for the rest of the run. The report files are written only on the full path.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus nJointStatus = eJointStatus.eJointStatus_UNKNOWN;

            #region Connected elements verification
            
            if (m_joint.InputObjects.Count != 2)
                return nJointStatus;
            nJointStatus = eJointStatus.eJointStatus_OK;

            bool bShowLoadCaseName;
            // Must run first. It fills the forces, case names, profile data, angle data and
            // material that every later step reads.
            setDefaultValues(true, out bShowLoadCaseName);
            // Axial values for the report's load case table. The array is allocated per case and
            // left at zero.
            double[] dfAxV = new double[m_sCaseName.Length];

            #endregion

            #region Get report title
            JointDesignReport Report = GenerateReportDescription();

            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, 
                new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001)
                                , AstCrtlDb.Instance.readUPS_PRP(96842)});
            UtilsBase.addForcesAtEdges();

            UtilsBase.addLoadingCases(Report, m_UnitFormattableString, dfAxV, m_dfP, m_dfV, m_sCaseName);
            if (UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName) == false)
                return eJointStatus.eJointStatus_UNKNOWN;
            #endregion

            #region Calculation of the plate dimmensions
            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAClipAngle_NSAModule");

            // Cope geometry is measured from the model first. If that throws, it is derived from
            // the cope parameters as in presize.
            try
            {
                computeCopeData();
            }
            catch
            {
                computeCopeData4Presize();
            }
            // Sets m_dfAngleLength, which the angle checks and both weld checks read later in the
            // loop.
            computeAngleLength();
            #endregion

            // The branches below give WeldedAt these meanings: 0 bolts both sides; 1 welds the
            // main side and bolts the secondary side; 2 bolts the main side and welds the
            // secondary side; 3 welds both sides.
            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);

            #region Checking
            // Built once and shared by all load cases. A welded side gets a pattern whose nv and
            // nh are 0.
            RectangularBoltPattern BoltPatternOnMain, BoltPatternOnSec;
            getBoltPatternOnMainBeam(out BoltPatternOnMain);
            getBoltPatternOnSecBeam(out BoltPatternOnSec);
            // Each case gets its own load case heading and chapters in the report. Check order
            // sets the chapter order.
            for (int I = 0; I < m_sCaseName.Length; I++)
            {
                Report.AddLoadCase(m_UnitFormattableString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[I]));
                Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                checkSecondaryBeamProfile(Report);
                
                // Check bolts on main beam
                if (nWeldedAt == 0 || nWeldedAt == 2)
                {
                    if (checkBoltsOnMain(Report, BoltPatternOnMain, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                // Check bolts on secondary beam
                if (nWeldedAt == 0 || nWeldedAt == 1)			
                {
                    if (checkBoltsOnSec(Report, BoltPatternOnSec, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                // Angle strength check on main beam
                if (checkAngleOnMain(Report, BoltPatternOnMain, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                // Angle strength check on secondary beam
                if (checkAngleOnSec(Report, BoltPatternOnSec, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;				

                // Beam strength check
                if (checkBeam(Report, BoltPatternOnSec, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                if (checkCopedBeamWebStrength(Report, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                // Weld strength check on main beam
                if (nWeldedAt == 1 || nWeldedAt == 3)			
                {
                    if (checkWeldOnMain(Report, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }
                                    
                // Weld strength check on secondary beam
                if (nWeldedAt == 2 || nWeldedAt == 3)
                {	
                    if (checkWeldOnSec(Report, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                // Check axial load 
                bool bPryingChck = true;
                // Welding on the main side turns off the prying check. Welding on the secondary
                // side turns off the angle-strength part of the axial check.
                bool bAngleStrengthOnAxialLoad = true;
                if (nWeldedAt == 1 || nWeldedAt == 3)
                    bPryingChck = false;

                if (nWeldedAt == 2 || nWeldedAt == 3)
                    bAngleStrengthOnAxialLoad = false;

                // The axial check runs only when the projected axial force is positive and not
                // equal to zero within Utils.Equals.
                if ( m_dfP_proj[I] > 0 && !Utils.Equals(m_dfP_proj[I], 0)
                    && checkAxialLoad(Report, BoltPatternOnMain, BoltPatternOnSec, bPryingChck, bAngleStrengthOnAxialLoad, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;                                            
            }
            #endregion

            // Capacity values go into the joint parameters and the report before the conclusion is
            // added. The welds recorded during the loop are listed here.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, nJointStatus);

            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);
            // The conclusion goes to .txt in normal or short format. The detailed file is RTF or
            // HTML, under the same names GetLastReportFilename returns.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".html");

            return nJointStatus;
        }

        /// <summary>
        /// Requires two input objects. With no load cases, checkInputForces only writes its report
        /// and UNKNOWN is returned. Otherwise gauge sets are tried until verifySituation4Presize
        /// accepts one, and doJointPresize then sizes bolts and welds and writes the reports.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus nJointStatus = eJointStatus.eJointStatus_UNKNOWN;
            if (m_joint.InputObjects.Count != 2)
                return nJointStatus;
            bool bShowLoadCaseName;
            setDefaultValues(false, out bShowLoadCaseName);

            if (m_sCaseName.Length == 0)
            {
                UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }
            bool bColumnBeamSitation = false;
            Vector3dClass vAux = new Vector3dClass();
            vAux.Create(0, 0, 1);
            // The joint counts as column-to-beam when the main member's mid X axis is parallel to
            // global Z, within a 0.1 tolerance.
            bColumnBeamSitation = vAux.IsParallelTo((DSCGEOMCOMLib.Vector3d)((IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis, 0.1);
            int nGaugeType = AstorJointsCalculation.Instance.GetGaugeType4ClipAngles(1, bColumnBeamSitation);
            bool bVerifySituation = true;
            // Each pass writes a gauge set into the joint parameters and validates it. The loop
            // stops on the first valid set or once the incremented type exceeds 2, so a start of 1
            // tries types 1 and 2 only. If none passes, the last set written stays and presize
            // goes on with it.
            do
            {
                setGaugeValues(nGaugeType, bColumnBeamSitation);
                bVerifySituation = verifySituation4Presize(bColumnBeamSitation);
                nGaugeType++;
            }
            while (!bVerifySituation && nGaugeType <= 2);

            return doJointPresize();
        }
        #endregion

        #region INodeStressAppAutoConnection Memebers
        /// <summary>
        /// Shows the situation dialog modally for this module. bReadOnly is passed through to it.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            ClipAngleParametersDlg parametersDlg = new ClipAngleParametersDlg();
            parametersDlg.setJoint(this, bReadOnly);
            parametersDlg.ShowDialog();
        }
        #endregion

        #region INodeStressAppModuleExtension Memebers
        public int RecalculateSimpleMaxTorsor
        {
            get
            {
                return m_nRecalculateSimpleMaxTorsor;
            }
            set
            {
                m_nRecalculateSimpleMaxTorsor = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns the joint parameter names this module reports to the host as used.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] sParams = new string[]
            {
                "AlignToSlope",
                "AngleLength",
                "AngleSize",
                "BoltsDiameter",
                "BoltsStagger",
                "BottomCope",
                "BottomCopeDepth",
                "BottomCopeLength",
                "BottomCopeSetting4Depth",
                "BottomCopeSetting4Length",
                "CutBack",
                "HorizSetOutMain",
                "HorizSetOutSec",
                "LongLegSide",
                "MainHorizBackMark",
                "MainHorizSpacing",
                "MainSlotDirection",
                "MainSlotLength",
                "MainSlotOffset",
                "MainSlottedParts",
                "NoAngles",
                "NoBoltsMainHoriz",
                "NoBoltsSecHoriz",
                "SecClearance",
                "SecHorizBackMark",
                "SecHorizSpacing",
                "SecSlotDirection",
                "SecSlotLength",
                "SecSlotOffset",
                "SecSlottedParts",
                "TopCope",
                "TopCopeDepth",
                "TopCopeLength",
                "TopCopeSetting4Depth",
                "TopCopeSetting4Length",
                "VertDistToFirstGr",
                "VertEdgeDist",
                "VertEndDist",
                "VertNoBoltsGr1",
                "VertNoBoltsGr2",
                "VertSetOut",
                "VertSetOutDist",
                "VertSpacingGr1",
                "VertSpacingGr2",
                "WeldedAt",
                "WeldSizeMain",
                "WeldSizeSec"
            };
            pUsedParams = sParams;
        }

        #region Checks

        /// <summary>
        /// Checks the bolts through the angle and the main member under projected shear. When the
        /// projected axial force is positive, it also runs the combined-force check. The main-side
        /// plate thickness is tw if the main member counts as rotated, and tf otherwise. Any
        /// failing stage returns CHECK.
        /// </summary>
        private eJointStatus checkBoltsOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus nStatus;
            double[] dfFu = new double[2];
            double[] dfThickness = new double[2];
            dfThickness[0] = m_dfAngleThickness;

            bool bMainBeamRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);
            if (bMainBeamRotated)
                dfThickness[1] = m_ProfilesData[0].tw;
            else
                dfThickness[1] = m_ProfilesData[0].tf;

            dfFu[0] = m_AngleMaterial.Fu;
            dfFu[1] = m_ProfilesData[0].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnMain"]);
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfThickness, true, 0);
            // NoAngles 0 means a pair of angles and any other value a single angle. The same rule
            // recurs in every check and presize step.
            BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
            BoltCheck.BoltVerticalTopOffset[0] = 0;
            BoltCheck.BoltVerticalTopOffset[1] = 0;
            BoltCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltCheck.BoltHorizontalLeftOffset[1] = 0;
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            BoltCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // Conditions are verified while the vertical top offset is still 0. The real offset
            // from getBoltRowsStartDistOffsetToBeam is set only after, for the strength checks. If
            // the conditions fail, Check and the combined check still run, but their results
            // cannot clear CHECK.
            BoltCheck.VerfiyConditions = false;

            nStatus = BoltCheck.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, true);

            // A zero or negative projected axial force marks the check as shear only.
            if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
                BoltCheck.OnlyShearForceExists = true;

            if (nStatus == eJointStatus.eJointStatus_OK)
                nStatus = BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0);

            if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
            {
                if (nStatus == eJointStatus.eJointStatus_OK)
                    nStatus = BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                else
                    BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
            }

            return nStatus;
        }

        /// <summary>
        /// Checks the bolts through the angle and the secondary web. The forces angle is computed
        /// from raw P and V, aligned to the slope when AlignToSlope is nonzero. Check receives the
        /// resultant of raw V and P (V = 3, P = 4 gives 5) plus the projected values. Unlike the
        /// main side, no separate condition check runs.
        /// </summary>
        private eJointStatus checkBoltsOnSec(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double[] dfFu = new double[2];
            double[] dfThickness = new double[2];
            dfThickness[0] = m_dfAngleThickness;
            dfThickness[1] = m_ProfilesData[1].tw;
            dfFu[0] = m_AngleMaterial.Fu;
            dfFu[1] = m_ProfilesData[1].Material.Fu;

            double dfForcesAngle = 0;
            if ((int)Utils.getJointParameter(m_joint, "AlignToSlope", 0) == 0)
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfForcesAngle);
            else
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfForcesAngle);

            Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnSecondary"]);
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfThickness, false, dfForcesAngle);
            BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
            BoltCheck.BoltVerticalTopOffset[0] = 0;
            // The vertical offset accounts for the top cope. The horizontal offset is the negative
            // cut back, as in checkBeam and presizeBolts.
            BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, false);
            BoltCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltCheck.BoltHorizontalLeftOffset[1] = -m_dfCutBack;
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            BoltCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            BoltCheck.UseElasticMethod = m_nBoltCheckMethod;

            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0))
                BoltCheck.OnlyShearForceExists = true;

            double dfResultant = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
            if (BoltCheck.Check(dfResultant, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Angle strength on the main-side leg under projected shear, with the main member's H as
        /// beam height. It counts as bolted unless WeldedAt is 1 or 3.
        /// </summary>
        private eJointStatus checkAngleOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfFu = 0;
            double dfFy = 0;
            dfFu = m_AngleMaterial.Fu;
            dfFy = m_AngleMaterial.Fy;
            double dfBeamHeight = m_ProfilesData[0].H;

            bool bBolted = true;
            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            if (nWeldedAt == 1 || nWeldedAt == 3)
                bBolted = false;

            Report.AddChapter(Prompts.Instance["JCheck_AngleCheckingOnMainBeam"]);
            AngleStrengthCheck AngleCheck = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_dfAngleThickness, dfBeamHeight, bBolted, m_dfAngleLength, dfFu, dfFy, true);
            AngleCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;

            if (AngleCheck.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Angle strength on the secondary-side leg under projected shear, with the secondary H. It
        /// counts as welded when WeldedAt is 2 or 3.
        /// </summary>
        private eJointStatus checkAngleOnSec(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfFu = 0;
            double dfFy = 0;
            dfFu = m_AngleMaterial.Fu;
            dfFy = m_AngleMaterial.Fy;
            double dfBeamHeight = m_ProfilesData[1].H;

            bool bBolted = true;
            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            if (nWeldedAt == 2 || nWeldedAt == 3)
                bBolted = false;

            Report.AddChapter(Prompts.Instance["JCheck_AngleCheckingOnSecBeam"]);
            AngleStrengthCheck AngleCheck = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_dfAngleThickness, dfBeamHeight, bBolted, m_dfAngleLength, dfFu, dfFy, false);
            AngleCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;

            if (AngleCheck.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Adds the secondary profile's own check to the report. Its result does not enter the
        /// joint status.
        /// </summary>
        private void checkSecondaryBeamProfile(JointDesignReport Report)
        {
            ProfileStrengthCheck ProfileCheck = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[1]);
            ProfileCheck.Check();
        }

        /// <summary>
        /// Checks the secondary beam at its connection under projected shear. It uses
        /// m_dfSecBeamMinHeight, so cope data must be set before this runs. Its offsets match those
        /// of the secondary bolt check.
        /// </summary>
        private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfWebThickness = m_ProfilesData[1].tw;

            bool bBolted = true;
            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            if (nWeldedAt == 2 || nWeldedAt == 3)
                bBolted = false;

            Report.AddChapter(Prompts.Instance["JCheck_BeamChecking"]);
            BeamStrengthCheck BeamCheck = new BeamStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, dfWebThickness, m_dfAngleThickness, m_dfSecBeamMinHeight, m_ProfilesData[1].Material, bBolted);
            BeamCheck.BoltVerticalTopOffset = getBoltRowsStartDistOffsetToBeam(BoltPattern, false);
            BeamCheck.BoltHorizontalLeftOffset = -m_dfCutBack;

            if (BeamCheck.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Returns OK without a chapter unless some cope has both positive depth and positive
        /// length. For example, top depth 30 with length 0 and no bottom cope gives OK. A cope flag
        /// above 1 first zeroes that cope, and the zeroed fields stay zero for later cases.
        /// </summary>
        private eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfSecHeight = m_ProfilesData[1].H;
            double dfSecWebThickness = m_ProfilesData[1].tw;
            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);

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

            if (nTopCope > 1 || m_dfTopCopeDepth < 0 || Utils.Equals(m_dfTopCopeDepth, 0) || m_dfTopCopeLength < 0 || Utils.Equals(m_dfTopCopeLength, 0))
            {
                if (nBottomCope > 1 || m_dfBottomCopeDepth < 0 || Utils.Equals(m_dfBottomCopeDepth, 0) || m_dfBottomCopeLength < 0 || Utils.Equals(m_dfBottomCopeLength, 0))
                    return eJointStatus.eJointStatus_OK;
            }

            Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);
            CopedBeamWebStrengthCheck CopeCheck = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, m_ProfilesData[1].Material.MaterialName, m_dfCutBack, m_dfTopCopeLength, m_dfBottomCopeLength, m_dfTopCopeDepth, m_dfBottomCopeDepth, dfSecHeight, dfSecWebThickness);

            // Connection point: the secondary cut axis meets the main member's un-notched body.
            // After sorting along the cut Z axis the last hit is used, or the cut origin if there
            // is no hit. setDefaultValues builds the same point for the secondary ProfileData.
            AstSTEELAUTOMATIONLib.ICS3d csCut;
            AstSTEELAUTOMATIONLib.eBeamEnd beamEnd;
            ((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out csCut, out beamEnd, true);
            AstSTEELAUTOMATIONLib.ILine3d lineSecAxis = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
            lineSecAxis.CreateFromVectorAndPoint(csCut.Origin, csCut.ZAxis);
            AstSTEELAUTOMATIONLib.IPoint3dArray ptsOnMain = ((IBeam)m_joint.InputObjects[0]).getAstModeler(UnnotchedBodyContext).intersectWithLine(lineSecAxis);
            Utils.SortPoints(ref ptsOnMain, csCut.ZAxis);
            AstSTEELAUTOMATIONLib.IPoint3d ptConnection = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptConnection.setFrom(csCut.Origin);
            if ((int)ptsOnMain.Count != 0)
                ptConnection.setFrom(ptsOnMain[(int)ptsOnMain.Count - 1]);

            // Snet is computed from the secondary beam, both cope depths and that connection
            // point, and is then used by CopeCheck.Check.
            CopeCheck.Snet = ElasticModulus.GetElasticModulus((IBeam)m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, ptConnection);

            if (CopeCheck.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Weld length is the angle length plus two main-side legs, for example 250 + 2 × 100 =
        /// 450. The load is the resultant of raw V and P. Without WeldSizeMain, the size comes from
        /// the ASDefaultsProvider thickness default.
        /// </summary>
        private eJointStatus checkWeldOnMain(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSizeMain", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            double dfWeldLength = m_dfAngleLength + 2 * m_dfLegLengthOnMain;
            int nWeldsNo = 1;
            double[] dfThickness = new double[2];
            double[] dfFu = new double[2];
            dfThickness[0] = m_dfAngleThickness;
            dfThickness[1] = m_ProfilesData[0].tw;
            dfFu[0] = m_AngleMaterial.Fu;
            dfFu[1] = m_ProfilesData[0].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
            WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldSize, m_dfFEXX, nWeldsNo, dfThickness, dfFu, false);
            WeldCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;

            double dfResultant = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
            eJointStatus nStatus = WeldCheck.Check(dfResultant) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Recorded only for case 0, so the conclusion lists this weld once rather than once
            // per case.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnMain"], Thickness = dfWeldSize });

            return nStatus;
        }

        /// <summary>
        /// Weld length is the angle length plus two secondary legs less the cut back, for example
        /// 250 + 2 × (90 − 10) = 410. With a pair of angles, the both-sides flag is set.
        /// </summary>
        private eJointStatus checkWeldOnSec(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSizeSec", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            double dfWeldLength = m_dfAngleLength + 2 * (m_dfLegLengthOnSec - m_dfCutBack);
            int nWeldsNo = 1;
            double[] dfThickness = new double[2];
            double[] dfFu = new double[2];
            dfThickness[0] = m_dfAngleThickness;
            dfThickness[1] = m_ProfilesData[1].tw;
            dfFu[0] = m_AngleMaterial.Fu;
            dfFu[1] = m_ProfilesData[1].Material.Fu;

            int nAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
            bool bBothSides = false;
            if (nAngles == 2)
                bBothSides = true;

            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
            WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldSize, m_dfFEXX, nWeldsNo, dfThickness, dfFu, bBothSides);
            WeldCheck.NumberOfIdenticalConnObjs = nAngles;

            double dfResultant = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
            eJointStatus nStatus = WeldCheck.Check(dfResultant) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"], Thickness = dfWeldSize });

            return nStatus;
        }

        /// <summary>
        /// Checks the projected axial force on both bolt patterns. PryingCheck and
        /// ObjectStrengthOnAxialLoad come from the caller's WeldedAt switches. Bolt standard and
        /// material fall back to ASDefaultsProvider.
        /// </summary>
        private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPatternOnMain, RectangularBoltPattern BoltPatternOnSec, bool bPryingChck, bool bAngleStrengthOnAxialLoad, int nTorsorsIndex)
        {
            double dfSecWebThickness = m_ProfilesData[1].tw;
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            AxialLoadCheck AxialCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPatternOnMain, BoltPatternOnSec, m_dfAngleThickness, m_AngleMaterial, sBoltStandard, sBoltMaterial, dfSecWebThickness);
            AxialCheck.PryingCheck = bPryingChck;
            AxialCheck.ObjectStrengthOnAxialLoad = bAngleStrengthOnAxialLoad;
            AxialCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;

            if (AxialCheck.Check(m_dfP_proj[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;

            return eJointStatus.eJointStatus_OK;
        }

        #endregion

        #region Input data

        /// <summary>
        /// Loads settings and forces into fields, for checking (bUsedForChecking true) or for
        /// presize. Each GetOrInit call returns the value stored with the joint, or stores and
        /// returns the given default. bShowLoadCaseName is false in automatic mode and for a single
        /// case named SimpleMax.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sWeldElectrode;
            int nDefaultNAStandard, nUFLType, nBoltThreadCondition, nMomentType;
            // Configuration values come first, and each is then replaced by the value stored with
            // the joint. Thread condition falls back to 0, as the configuration holds none.
            AstorJointsCalculation.Instance.getConfigurationData(1, out sWeldElectrode, out nDefaultNAStandard, out m_nDefaultUniformLoad, out nUFLType, out nMomentType, out m_nBoltCheckMethod);

            nDefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFLType);
            sWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            nBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Each stored integer maps 0 to the first option and any other value to the second.
            // Thread condition, conclusion format, standard (0 LRFD, else ASD) and report format
            // (0 RTF, else HTML) all follow this rule.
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

            // Metric is assumed first, then getDesignSystem may change it from the joint. FEXX
            // then follows the electrode name.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrode);

            // AutomaticValues defaults to 0 when the joint uses detailed torsors and to 1
            // otherwise, but a stored value wins.
            int nAutomaticValues = 1;
            if (m_joint.UseDetailedTorsors)
                nAutomaticValues = 0;
            nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nAutomaticValues);

            double dfAux1, dfAux2, dfAux3;
            // Runs after m_NAStandard is set, because the standard is passed in. Only the first
            // three results are kept.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out dfAux1, out dfAux2, out dfAux3);

            double dfAux4, dfAux5, dfAux6, dfAux7;
            AstSTEELAUTOMATIONLib.IPoint3d ptIntersection;
            // Automatic mode builds one synthetic case with zero axial force. The shear is m_dfVR
            // when m_nDefaultUniformLoad is 0, m_dfTRPlastic when UFLType is 0, and m_dfTRElastic
            // otherwise.
            if (1 == nAutomaticValues)
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];

                if (m_nDefaultUniformLoad == 0)
                    m_dfV[0] = m_dfVR;
                else if (nUFLType == 0)
                    m_dfV[0] = m_dfTRPlastic;
                else
                    m_dfV[0] = m_dfTRElastic;

                m_dfP[0] = 0;
            }
            else
            {
                bShowLoadCaseName = true;
                double[] dfAxialForces;
                // Detailed mode: computeTheEfforts replaces P, V and the names with one entry per
                // loading case, and the projection arrays are sized to match.
                Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out dfAxialForces, out m_dfP, out m_dfV, out m_sCaseName, 1);
                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];
                if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                    bShowLoadCaseName = false;
            }

            // Projects each case's P and V at the main member. The other outputs are discarded.
            for (int nCase = 0; nCase < m_sCaseName.Length; nCase++)
            {
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfP[nCase], m_dfV[nCase], 0, 0, out m_dfP_proj[nCase], out m_dfV_proj[nCase], out dfAux6, out dfAux7, out dfAux4, out dfAux5);
            }

            Utils.getIntersectionPoint(m_joint.InputObjects, out ptIntersection, null);
            // The main member's profile data is taken at the intersection point of the inputs, the
            // secondary beam's at the connection point on the main body.
            m_ProfilesData = new ProfileData[2];
            for (int nBeam = 0; nBeam < 2; nBeam++)
            {
                if (nBeam == 0)
                {
                    m_ProfilesData[nBeam] = new ProfileData((IBeam)m_joint.InputObjects[nBeam], ptIntersection);
                }
                else
                {
                    AstSTEELAUTOMATIONLib.ICS3d csCut;
                    AstSTEELAUTOMATIONLib.eBeamEnd beamEnd;
                    ((IBeam)m_joint.InputObjects[nBeam]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out csCut, out beamEnd, true);
                    AstSTEELAUTOMATIONLib.ILine3d lineSecAxis = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    lineSecAxis.CreateFromVectorAndPoint(csCut.Origin, csCut.ZAxis);
                    AstSTEELAUTOMATIONLib.IPoint3dArray ptsOnMain = ((IBeam)m_joint.InputObjects[0]).getAstModeler(UnnotchedBodyContext).intersectWithLine(lineSecAxis);
                    Utils.SortPoints(ref ptsOnMain, csCut.ZAxis);
                    AstSTEELAUTOMATIONLib.IPoint3d ptConnection = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    ptConnection.setFrom(csCut.Origin);
                    if ((int)ptsOnMain.Count != 0)
                        ptConnection.setFrom(ptsOnMain[(int)ptsOnMain.Count - 1]);

                    m_ProfilesData[nBeam] = new ProfileData((IBeam)m_joint.InputObjects[nBeam], ptConnection);
                }
            }

            // Angle thickness and leg lengths must be known before the bolt patterns and weld
            // lengths are built.
            getAngleData();

            m_AngleMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(200, "Material"));
            // When checking, the first created object with a cleat role name supplies the real
            // angle material. Presize keeps the default.
            if (bUsedForChecking)
            {
                for (int nObject = 0; nObject < (int)m_joint.CreatedObjects.Count; nObject++)
                {
                    string sRoleName = ((IRole)m_joint.CreatedObjects[nObject].RoleObject).Name.ToString();
                    if (sRoleName == "Angle_Cleat#1" || sRoleName == "Angle_Cleat#2")
                    {
                        m_AngleMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[nObject]).Material.ToString());
                        break;
                    }
                }
            }

            // Read last and from the joint each time. m_dfCutBack is set only here, so later cope
            // and pattern methods see the value from this call.
            m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            m_nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltsStagger", 0);
            m_dfCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10, 12.7));
        }

        /// <summary>
        /// Builds the main-side pattern from the joint parameters and m_dfBoltDiameter, which
        /// presizeBolts changes between rebuilds. It has nBoltsGr1 + nBoltsGr2 rows and
        /// NoBoltsMainHoriz columns.
        /// </summary>
        private void getBoltPatternOnMainBeam(out RectangularBoltPattern BoltPattern)
        {
            double dfBoltDiameter = m_dfBoltDiameter;
            double dfBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));
            int nHorizSetOut = (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1);
            // Clearance is never negative. Set-out 2 replaces it with computeDistCleat2Sec.
            double dfClearance = Math.Max((double)Utils.getJointParameter(m_joint, "SecClearance", 0.0), 0);
            if (2 == nHorizSetOut)
                dfClearance = Math.Max(computeDistCleat2Sec(), 0);
            // Any set-out other than 0 treats the back mark as spanning the secondary web. For
            // example, 140 with tw 10 becomes (140 − 10) × 0.5 = 65 per angle. setGaugeValues
            // writes set-out 1 for a pair of angles and 0 for one.
            if (nHorizSetOut != 0)
                dfBackMark = (dfBackMark - m_ProfilesData[1].tw) * 0.5;

            int nBoltsHoriz = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
            double dfVertEdgeDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            double dfDistToFirstGr = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
            double dfHorizSpacing = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            int nBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
            // Stagger 3 removes one row from group 1 on this side only.
            if (m_nBoltStagger == 3)
                nBoltsGr1--;
            double dfSpacingGr1 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
            int nBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
            double dfSpacingGr2 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
            double dfVertEndDist = (double)Utils.getJointParameter(m_joint, "VertEndDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            // Horizontal distance left after the back mark and the bolt columns. For example, leg
            // 100, clearance 0, back mark 65 and one column give 35.
            double dfHorizEndDist = m_dfLegLengthOnMain + dfClearance - dfBackMark - dfHorizSpacing * (nBoltsHoriz - 1);

            int nSlottedParts = (int)Utils.getJointParameter(m_joint, "MainSlottedParts", 0);
            int nSlotDirection = (int)Utils.getJointParameter(m_joint, "MainSlotDirection", 0);
            double dfSlotOffset = (double)Utils.getJointParameter(m_joint, "MainSlotOffset", 0.0);
            double dfSlotLength = (double)Utils.getJointParameter(m_joint, "MainSlotLength", Utils.getUnitDependentValue(m_joint, 50, 50.8));

            // Row distances fill slots 1 to nGr1 − 1 with spacing 1, slot nGr1 with the gap to
            // group 2, then spacing 2, and the last slot with the end distance. For example, 3 + 2
            // rows give s1, s1, gap, s2, end. With no group 2, slot nGr1 holds the end distance.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nBoltsGr1 + nBoltsGr2, nBoltsHoriz, dfBoltDiameter, 2);
            BoltPattern.evT = dfVertEdgeDist;
            for (int nRow = 1; nRow < nBoltsGr1; nRow++)
                BoltPattern.IntermedDistRows[nRow] = dfSpacingGr1;
            if (nBoltsGr2 > 0)
            {
                BoltPattern.IntermedDistRows[nBoltsGr1] = dfDistToFirstGr;
                for (int nRow = 1; nRow < nBoltsGr2; nRow++)
                    BoltPattern.IntermedDistRows[nBoltsGr1 + nRow] = dfSpacingGr2;
            }
            BoltPattern.IntermedDistRows[nBoltsGr1 + nBoltsGr2] = dfVertEndDist;

            BoltPattern.ehL = dfBackMark;
            for (int nCol = 1; nCol < nBoltsHoriz; nCol++)
                BoltPattern.IntermedDistCols[nCol] = dfHorizSpacing;
            BoltPattern.IntermedDistCols[nBoltsHoriz] = dfHorizEndDist;

            // Part 0 is slotted when SlottedParts is 2 or 3, part 1 when it is 1 or 3. Direction 0
            // slots horizontally, any other value vertically. Unslotted parts get round holes of
            // diameter plus tolerance.
            for (int nPart = 0; nPart < 2; nPart++)
            {
                if (nPart == 0 && (nSlottedParts == 2 || nSlottedParts == 3) || nPart == 1 && (nSlottedParts == 1 || nSlottedParts == 3))
                {
                    if (nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[nPart] = dfSlotLength;
                        BoltPattern.Hole.VertLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.HorizOffset[nPart] = dfSlotOffset;
                        BoltPattern.Hole.VertOffset[nPart] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.VertLength[nPart] = dfSlotLength;
                        BoltPattern.Hole.HorizOffset[nPart] = 0;
                        BoltPattern.Hole.VertOffset[nPart] = dfSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.VertLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.HorizOffset[nPart] = 0;
                    BoltPattern.Hole.VertOffset[nPart] = 0;
                }
            }

            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            // A weld on the main side leaves the pattern with nv and nh set to 0.
            if (nWeldedAt == 1 || nWeldedAt == 3)
            {
                BoltPattern.nv = 0;
                BoltPattern.nh = 0;
            }
        }

        /// <summary>
        /// Builds the secondary-side pattern the same way as the main one, but uses the secondary
        /// parameters and stagger 4.
        /// </summary>
        private void getBoltPatternOnSecBeam(out RectangularBoltPattern BoltPattern)
        {
            double dfBoltDiameter = m_dfBoltDiameter;
            double dfBackMark = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65, 63.5));
            // HorizSetOutSec 1 measures the back mark from the beam's cut end, so a cut back of 10
            // turns 65 into 75.
            if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", 0))
                dfBackMark += m_dfCutBack;

            int nBoltsHoriz = (int)Utils.getJointParameter(m_joint, "NoBoltsSecHoriz", 1);
            double dfVertEdgeDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            double dfDistToFirstGr = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            double dfHorizSpacing = (double)Utils.getJointParameter(m_joint, "SecHorizSpacing", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
            int nBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
            if (m_nBoltStagger == 4)
                nBoltsGr1--;
            double dfSpacingGr1 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
            int nBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
            double dfSpacingGr2 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
            double dfVertEndDist = (double)Utils.getJointParameter(m_joint, "VertEndDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            // No clearance term on this side. For example, leg 90, back mark 65 and one column
            // give 25.
            double dfHorizEndDist = m_dfLegLengthOnSec - dfBackMark - dfHorizSpacing * (nBoltsHoriz - 1);

            int nSlottedParts = (int)Utils.getJointParameter(m_joint, "SecSlottedParts", 0);
            int nSlotDirection = (int)Utils.getJointParameter(m_joint, "SecSlotDirection", 0);
            double dfSlotOffset = (double)Utils.getJointParameter(m_joint, "SecSlotOffset", 0.0);
            double dfSlotLength = (double)Utils.getJointParameter(m_joint, "SecSlotLength", Utils.getUnitDependentValue(m_joint, 50, 50.8));

            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nBoltsGr1 + nBoltsGr2, nBoltsHoriz, dfBoltDiameter, 2);
            BoltPattern.evT = dfVertEdgeDist;
            for (int nRow = 1; nRow < nBoltsGr1; nRow++)
                BoltPattern.IntermedDistRows[nRow] = dfSpacingGr1;
            if (nBoltsGr2 > 0)
            {
                BoltPattern.IntermedDistRows[nBoltsGr1] = dfDistToFirstGr;
                for (int nRow = 1; nRow < nBoltsGr2; nRow++)
                    BoltPattern.IntermedDistRows[nBoltsGr1 + nRow] = dfSpacingGr2;
            }
            BoltPattern.IntermedDistRows[nBoltsGr1 + nBoltsGr2] = dfVertEndDist;

            BoltPattern.ehL = dfBackMark;
            for (int nCol = 1; nCol < nBoltsHoriz; nCol++)
                BoltPattern.IntermedDistCols[nCol] = dfHorizSpacing;
            BoltPattern.IntermedDistCols[nBoltsHoriz] = dfHorizEndDist;

            for (int nPart = 0; nPart < 2; nPart++)
            {
                if (nPart == 0 && (nSlottedParts == 2 || nSlottedParts == 3) || nPart == 1 && (nSlottedParts == 1 || nSlottedParts == 3))
                {
                    if (nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[nPart] = dfSlotLength;
                        BoltPattern.Hole.VertLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.HorizOffset[nPart] = dfSlotOffset;
                        BoltPattern.Hole.VertOffset[nPart] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.VertLength[nPart] = dfSlotLength;
                        BoltPattern.Hole.HorizOffset[nPart] = 0;
                        BoltPattern.Hole.VertOffset[nPart] = dfSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.VertLength[nPart] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.HorizOffset[nPart] = 0;
                    BoltPattern.Hole.VertOffset[nPart] = 0;
                }
            }

            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            // A weld on the secondary side leaves the pattern with nv and nh set to 0.
            if (nWeldedAt == 2 || nWeldedAt == 3)
            {
                BoltPattern.nv = 0;
                BoltPattern.nh = 0;
            }
        }

        /// <summary>
        /// The angle type and size come from the split HyperSectionW default, unless the joint's
        /// AngleType or AngleSize override them. Both profile lookups happen on each call.
        /// </summary>
        private void getAngleData()
        {
            string sAngleType, sAngleSize;
            Utils.splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(0, "HyperSectionW"), out sAngleType, out sAngleSize);
            sAngleType = (string)Utils.getJointParameter(m_joint, "AngleType", sAngleType);
            sAngleSize = (string)Utils.getJointParameter(m_joint, "AngleSize", sAngleSize);

            // Angle geometry comes from a profile-type COM object. Its flange value is used as the
            // leg thickness.
            ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
            profType.createProfType(sAngleType, sAngleSize);
            m_dfAngleThickness = profType.getGeometricalData(eProfCommonData.kFlange);

            // LongLegSide 1 puts the profile height on the main side and the width on the
            // secondary side. Any other value swaps them.
            if ((int)Utils.getJointParameter(m_joint, "LongLegSide", 0) == 1)
            {
                m_dfLegLengthOnMain = profType.getGeometricalData(eProfCommonData.kProfHeight);
                m_dfLegLengthOnSec = profType.getGeometricalData(eProfCommonData.kWidth);
                return;
            }
            m_dfLegLengthOnSec = profType.getGeometricalData(eProfCommonData.kProfHeight);
            m_dfLegLengthOnMain = profType.getGeometricalData(eProfCommonData.kWidth);
        }

        /// <summary>
        /// Measures the copes from the model's secondary body. It compares the un-notched depth at
        /// mid span with the detailed depth at the connected end, and it needs m_ProfilesData[1]
        /// filled. CheckJoint falls back to computeCopeData4Presize if this throws.
        /// </summary>
        private void computeCopeData()
        {
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            IAstModeler secDetailedModeler;
            IAstModeler secModeler = secBeam.getAstModeler(UnnotchedBodyContext);
            secDetailedModeler = secBeam.getAstModeler(DetailedBodyContext);

            AstSTEELAUTOMATIONLib.ICS3d csCut, csEnd;
            AstSTEELAUTOMATIONLib.eBeamEnd beamEnd;
            DSCGEOMCOMLib.plane endPlane = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane midXPlane = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane midZPlane = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IVector3d vEndNormal, vDir, vBeamDir;
            AstSTEELAUTOMATIONLib.IVector3d vOffset = secBeam.PhysicalCSStart.XAxis;
            vBeamDir = secBeam.PhysicalCSStart.XAxis;
            vEndNormal = secBeam.PhysicalCSStart.XAxis;
            csEnd = secBeam.PhysicalCSStart;
            secBeam.getCutOuterCS(true, mainBeam, -1, out csCut, out beamEnd, true);

            // If several shortening features match the connected end, the last one wins. Without
            // any, the beam's start CS and X axis are used.
            for (int nFeature = 0; nFeature < (int)secBeam.getFeatures().Count; nFeature++)
            {
                if ((int)secBeam.getFeatures()[nFeature].Type == BeamShorteningFeatureType
                    && ((IBeamShortening)secBeam.getFeatures()[nFeature]).BeamEnd == beamEnd)
                {
                    vEndNormal = ((IBeamShortening)secBeam.getFeatures()[nFeature]).Normal;
                    csEnd = ((IBeamShortening)secBeam.getFeatures()[nFeature]).cs;
                }
            }

            // At the first end the beam X axis points into the beam. Both direction vectors are
            // reversed there, so at either end they point out of the connected end.
            if (beamEnd != SecondBeamEnd)
            {
                vBeamDir.Multiply(-1);
                vOffset.Multiply(-1);
            }

            AstSTEELAUTOMATIONLib.IPoint3d ptEnd = csEnd.Origin;
            // vOffset now points opposite to vBeamDir, at 0.001 of its length. The end plane
            // therefore lies that far back from the end origin, along the beam.
            vOffset.Multiply(-0.001);
            ptEnd.Add(vOffset);
            endPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)ptEnd, (DSCGEOMCOMLib.Vector3d)vEndNormal);
            midXPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)secBeam.PhysicalCSMid.XAxis);
            midZPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)secBeam.PhysicalCSMid.ZAxis);

            AstSTEELAUTOMATIONLib.IPoint3d ptRef = secBeam.PhysicalCSMid.Origin;
            DSCGEOMCOMLib.Line3d lineAtEnd, lineAtMid;
            AstSTEELAUTOMATIONLib.IPoint3dArray ptsAtMid, ptsAtEnd;

            // W, C and U sections use their reference axis point. Other shapes use the mid CS
            // origin.
            if (m_ProfilesData[1].SectionShape == "W" || m_ProfilesData[1].SectionShape == "C" || m_ProfilesData[1].SectionShape == "U")
            {
                AstSTEELAUTOMATIONLib.IVector3d vRefAxis;
                secBeam.getRefAxisWCS(CopeReferenceAxis, out ptRef, out vRefAxis);
            }

            // ptRef is projected onto the end plane along the beam direction. vDir is the mid Z
            // axis projected into that plane, so the end line and the parallel mid line both run
            // across the depth.
            ptRef.Project((AstSTEELAUTOMATIONLib.IPlane)endPlane, vBeamDir);
            lineAtEnd = new DSCGEOMCOMLib.Line3dClass();
            lineAtMid = new DSCGEOMCOMLib.Line3dClass();
            vDir = secBeam.PhysicalCSMid.ZAxis;
            vDir.Project((AstSTEELAUTOMATIONLib.IPlane)endPlane);
            lineAtEnd.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)ptRef, (DSCGEOMCOMLib.Vector3d)vDir);
            lineAtMid.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)vDir);
            // The mid line meets the un-notched body, giving the full depth. The end line meets
            // the detailed body, giving the depth left by the copes. The mid hits are then
            // projected onto the end plane, so both sets lie in one plane.
            ptsAtMid = secModeler.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)lineAtMid);
            ptsAtEnd = secDetailedModeler.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)lineAtEnd);

            for (int nPt = 0; nPt < (int)ptsAtMid.Count; nPt++)
                ptsAtMid[nPt].Project((AstSTEELAUTOMATIONLib.IPlane)endPlane, vBeamDir);

            // Needs hits on both lines, or the depths keep their previous values. After sorting
            // along vDir, the first points give the top difference and the last points the bottom
            // one, each measured in midXPlane. For example, a full depth from 0 to 400 and an end
            // from 30 to 380 give 30 and 20.
            if ((int)ptsAtEnd.Count > 0 && (int)ptsAtMid.Count > 0)
            {
                m_dfSecBeamMinHeight = ptsAtEnd[0].DistanceTo(ptsAtEnd[(int)ptsAtEnd.Count - 1]);
                Utils.SortPoints(ref ptsAtEnd, vDir);
                Utils.SortPoints(ref ptsAtMid, vDir);

                vDir = ptsAtMid[0].Subtract(ptsAtEnd[0]);
                vDir.Project((AstSTEELAUTOMATIONLib.IPlane)midXPlane);
                m_dfTopCopeDepth = vDir.Length;

                vDir = ptsAtMid[(int)ptsAtMid.Count - 1].Subtract(ptsAtEnd[(int)ptsAtEnd.Count - 1]);
                vDir.Project((AstSTEELAUTOMATIONLib.IPlane)midXPlane);
                m_dfBottomCopeDepth = vDir.Length;
            }

            // From the extreme full-depth points, lines along the beam direction meet the detailed
            // body. The first hit along vBeamDir, measured in midZPlane, gives each cope length.
            // No hit leaves the earlier value.
            if ((int)ptsAtMid.Count > 0)
            {
                lineAtEnd.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)ptsAtMid[0], (DSCGEOMCOMLib.Vector3d)vBeamDir);
                AstSTEELAUTOMATIONLib.IPoint3dArray ptsTop = secDetailedModeler.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)lineAtEnd);
                if ((int)ptsTop.Count > 0)
                {
                    Utils.SortPoints(ref ptsTop, vBeamDir);
                    vDir = ptsTop[0].Subtract(ptsAtMid[0]);
                    vDir.Project((AstSTEELAUTOMATIONLib.IPlane)midZPlane);
                    m_dfTopCopeLength = vDir.Length;
                }

                lineAtEnd.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)ptsAtMid[(int)ptsAtMid.Count - 1], (DSCGEOMCOMLib.Vector3d)vBeamDir);
                AstSTEELAUTOMATIONLib.IPoint3dArray ptsBottom = secDetailedModeler.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)lineAtEnd);
                if ((int)ptsBottom.Count > 0)
                {
                    Utils.SortPoints(ref ptsBottom, vBeamDir);
                    vDir = ptsBottom[0].Subtract(ptsAtMid[(int)ptsAtMid.Count - 1]);
                    vDir.Project((AstSTEELAUTOMATIONLib.IPlane)midZPlane);
                    m_dfBottomCopeLength = vDir.Length;
                }
            }

            // When the cope top direction is set as opposite to the beam Z axis, the measured top
            // and bottom values swap.
            if ((int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam", 1) == 0)
            {
                double dfAux = m_dfBottomCopeLength;
                m_dfBottomCopeLength = m_dfTopCopeLength;
                m_dfTopCopeLength = dfAux;
                dfAux = m_dfBottomCopeDepth;
                m_dfBottomCopeDepth = m_dfTopCopeDepth;
                m_dfTopCopeDepth = dfAux;
            }
        }

        /// <summary>
        /// Offset from the secondary beam's top to the first bolt row, for the bolt and beam
        /// checks. For set-out 2 with H 400, sv 75, three group-1 rows and evT 50, it is 200 − 75 −
        /// 50 = 75. The secondary side then subtracts the top cope depth.
        /// </summary>
        private double getBoltRowsStartDistOffsetToBeam(RectangularBoltPattern BoltPattern, bool bMainBeam)
        {
            double dfOffset = 0;
            int nBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
            int nVertSetOut = (int)Utils.getJointParameter(m_joint, "VertSetOut", 0);
            double dfVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));

            if (bMainBeam)
            {
                switch (nVertSetOut)
                {
                    case 0:
                        dfOffset = dfVertSetOutDist;
                        break;
                    case 1:
                        dfOffset = dfVertSetOutDist - BoltPattern.evT;
                        break;
                    case 2:
                        dfOffset = m_ProfilesData[1].H / 2 - BoltPattern.sv * (nBoltsGr1 - 1) / 2 - BoltPattern.evT;
                        break;
                }
                // The main side adds the offset between the tops of the secondary and main
                // members, since its rows are measured on the main member.
                dfOffset += Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_dfCutBack);
            }
            else
            {
                switch (nVertSetOut)
                {
                    case 0:
                        dfOffset = dfVertSetOutDist - m_dfTopCopeDepth;
                        break;
                    case 1:
                        dfOffset = dfVertSetOutDist - BoltPattern.evT - m_dfTopCopeDepth;
                        break;
                    case 2:
                        dfOffset = m_ProfilesData[1].H / 2 - BoltPattern.sv * (nBoltsGr1 - 1) / 2 - BoltPattern.evT - m_dfTopCopeDepth;
                        break;
                }
            }
            return dfOffset;
        }

        /// <summary>
        /// Derives cope sizes from parameters instead of the model, clamps them to zero or more,
        /// and sets m_dfSecBeamMinHeight. PresizeJoint uses it, and CheckJoint uses it when
        /// measuring fails. It reads m_dfCutBack and m_ProfilesData, so setDefaultValues must run
        /// first.
        /// </summary>
        private void computeCopeData4Presize()
        {
            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];

            double dfMainHeight = m_ProfilesData[0].H;
            double dfMainWidth = m_ProfilesData[0].W;
            double dfMainWebThickness = m_ProfilesData[0].tw;
            double dfMainFlangeThickness = m_ProfilesData[0].tf;
            double dfSecHeight = m_ProfilesData[1].H;
            double dfSecFlangeThickness = m_ProfilesData[1].tf;
            double dfSecRadius = m_ProfilesData[1].R;

            m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
            m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
            m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
            m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);
            int nTopCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
            int nTopCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
            int nBottomCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
            int nBottomCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

            bool bMainBeamRotated;
            Utils.isMainBeamRotated(mainBeam, secBeam, out bMainBeamRotated, true);
            bool bSecBeamRotated;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bSecBeamRotated, true);

            // Setting 1 adds half of the main W − tw less the cut back; setting 2 subtracts half
            // the tw plus the cut back. With W 200, tw 10, cut back 10 and a base of 5, setting 1
            // gives 90, and setting 2 gives −10, which is later clamped to 0.
            switch (nTopCopeSetting4Length)
            {
                case 1:
                    m_dfTopCopeLength += (dfMainWidth - dfMainWebThickness) / 2 - m_dfCutBack;
                    break;
                case 2:
                    m_dfTopCopeLength -= dfMainWebThickness / 2 + m_dfCutBack;
                    break;
            }

            switch (nBottomCopeSetting4Length)
            {
                case 1:
                    m_dfBottomCopeLength += (dfMainWidth - dfMainWebThickness) / 2 - m_dfCutBack;
                    break;
                case 2:
                    m_dfBottomCopeLength -= dfMainWebThickness / 2 + m_dfCutBack;
                    break;
            }

            AstSTEELAUTOMATIONLib.IVector3d vAngleTopDir, vAngleNorm, vAngleSideDir;
            getAngleDirections(mainBeam, secBeam, out vAngleTopDir, out vAngleNorm, out vAngleSideDir);
            double dfVertMiddleOffset = Utils.getVerticalMiddleOffset(mainBeam, secBeam, vAngleTopDir);

            // Depth settings apply only when both members count as rotated. Settings 0 and 1 add
            // half the height difference and the vertical middle offset, setting 1 also adds the
            // main tf, and setting 3 replaces the depth with the secondary tf plus R.
            if (bMainBeamRotated && bSecBeamRotated)
            {
                switch (nTopCopeSetting4Depth)
                {
                    case 0:
                        m_dfTopCopeDepth += -(dfMainHeight - dfSecHeight) / 2 - dfVertMiddleOffset;
                        break;
                    case 1:
                        m_dfTopCopeDepth += -(dfMainHeight - dfSecHeight) / 2 + dfMainFlangeThickness - dfVertMiddleOffset;
                        break;
                    case 3:
                        m_dfTopCopeDepth = dfSecFlangeThickness + dfSecRadius;
                        break;
                }
            }

            if (bMainBeamRotated && bSecBeamRotated)
            {
                switch (nBottomCopeSetting4Depth)
                {
                    case 0:
                        m_dfBottomCopeDepth += -(dfMainHeight - dfSecHeight) / 2 + dfVertMiddleOffset;
                        break;
                    case 1:
                        m_dfBottomCopeDepth += -(dfMainHeight - dfSecHeight) / 2 + dfMainFlangeThickness + dfVertMiddleOffset;
                        break;
                    case 3:
                        m_dfBottomCopeDepth = dfSecFlangeThickness + dfSecRadius;
                        break;
                }
            }

            // When either member is not rotated, a cope flag of 0 removes that cope. When both are
            // rotated, flag 0 keeps the derived values.
            if (!bMainBeamRotated || !bSecBeamRotated)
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

            // Any cope flag other than 0 or 1 removes that cope in every case.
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

            // Negative results from the adjustments above become 0, so m_dfSecBeamMinHeight never
            // exceeds the secondary height.
            if (m_dfTopCopeLength < 0)
                m_dfTopCopeLength = 0;
            if (m_dfTopCopeDepth < 0)
                m_dfTopCopeDepth = 0;
            if (m_dfBottomCopeLength < 0)
                m_dfBottomCopeLength = 0;
            if (m_dfBottomCopeDepth < 0)
                m_dfBottomCopeDepth = 0;

            m_dfSecBeamMinHeight = dfSecHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;
        }

        /// <summary>
        /// Builds the angle's coordinate axes at the secondary cut. computeCopeData4Presize uses
        /// only the top direction, for the vertical middle offset. Z is always the reversed cut Z
        /// axis, and Y is Z × X.
        /// </summary>
        private void getAngleDirections(IBeam mainBeam, IBeam secBeam, out AstSTEELAUTOMATIONLib.IVector3d vAngleTopDir, out AstSTEELAUTOMATIONLib.IVector3d vAngleNorm, out AstSTEELAUTOMATIONLib.IVector3d vAngleSideDir)
        {
            vAngleTopDir = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vAngleNorm = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vAngleSideDir = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            DSCGEOMCOMLib.Vector3d vUp = new DSCGEOMCOMLib.Vector3dClass();
            vUp.Create(0, 0, 1);
            AstSTEELAUTOMATIONLib.ICS3d csAngle = (AstSTEELAUTOMATIONLib.ICS3d)new DSCGEOMCOMLib.CS3dClass();
            AstSTEELAUTOMATIONLib.IVector3d vXDir;
            AstSTEELAUTOMATIONLib.IVector3d vZDir;
            AstSTEELAUTOMATIONLib.IPoint3d ptStart = mainBeam.StartPoint;
            AstSTEELAUTOMATIONLib.IPoint3d ptEnd = mainBeam.EndPoint;
            AstSTEELAUTOMATIONLib.ICS3d csCut;
            AstSTEELAUTOMATIONLib.eBeamEnd beamEnd;

            // For a sloped main member, X runs from its lowest to its highest end. vUp is flipped
            // to find the lowest point and then restored.
            if (!Utils.Equals((double)ptStart.z, (double)ptEnd.z))
            {
                AstSTEELAUTOMATIONLib.IPoint3d ptHighest;
                Utils.getHighestPt(ptStart, ptEnd, (AstSTEELAUTOMATIONLib.IVector3d)vUp, out ptHighest);
                vUp.Multiply(-1);
                AstSTEELAUTOMATIONLib.IPoint3d ptLowest;
                Utils.getHighestPt(ptStart, ptEnd, (AstSTEELAUTOMATIONLib.IVector3d)vUp, out ptLowest);
                vUp.Multiply(-1);
                vXDir = ptHighest.Subtract(ptLowest);

                secBeam.getCutOuterCS(true, mainBeam, -1, out csCut, out beamEnd, true);
                vZDir = csCut.ZAxis;
                vZDir.Multiply(-1);
            }
            else
            {
                // For a level main member, X starts along the member, is replaced by up × Z when Z
                // is not vertical, and is then reversed.
                vXDir = ptEnd.Subtract(ptStart);

                secBeam.getCutOuterCS(true, mainBeam, -1, out csCut, out beamEnd, true);
                vZDir = csCut.ZAxis;
                vZDir.Multiply(-1);
                if (!((AstSTEELAUTOMATIONLib.IVector3d)vUp).IsParallelWith(vZDir))
                    vXDir = ((AstSTEELAUTOMATIONLib.IVector3d)vUp).CrossProduct(vZDir);
                vXDir.Multiply(-1);
            }

            AstSTEELAUTOMATIONLib.IVector3d vYDir = vZDir.CrossProduct(vXDir);
            csAngle.Origin = csCut.Origin;
            csAngle.XAxis = vXDir;
            csAngle.YAxis = vYDir;
            csAngle.ZAxis = vZDir;

            bool bSecBeamRotated = false;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bSecBeamRotated, true);
            // A rotated secondary beam turns the axes a quarter turn about Z, so the top direction
            // follows the beam.
            if (bSecBeamRotated)
                csAngle.RotateCSAroundZ(-Math.PI / 2);

            vAngleTopDir.setFrom(csAngle.XAxis);
            vAngleNorm.setFrom(csAngle.ZAxis);
            vAngleSideDir.setFrom(csAngle.YAxis);
        }

        /// <summary>
        /// The AngleLength parameter is kept only when it is positive and WeldedAt is 3. Otherwise
        /// the length is derived from the vertical bolt layout.
        /// </summary>
        private void computeAngleLength()
        {
            m_dfAngleLength = (double)Utils.getJointParameter(m_joint, "AngleLength", 0.0);
            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            if (m_dfAngleLength < 1e-06 || nWeldedAt != 3)
            {
                double dfVertEdgeDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
                double dfDistToFirstGr = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
                int nBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
                double dfSpacingGr1 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
                int nBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
                double dfSpacingGr2 = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2", Utils.getUnitDependentValue(m_joint, 75, 3 * 25.4));
                double dfVertEndDist = (double)Utils.getJointParameter(m_joint, "VertEndDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));

                // For example, end 50, three group-1 rows at 75 and edge 50 give 50 + 150 + 50 =
                // 250. A group 2 adds its spacings plus the gap to it.
                m_dfAngleLength = dfVertEndDist;
                if (nBoltsGr1 > 0)
                    m_dfAngleLength += (nBoltsGr1 - 1) * dfSpacingGr1 + dfVertEdgeDist;
                if (nBoltsGr2 > 0)
                    m_dfAngleLength += (nBoltsGr2 - 1) * dfSpacingGr2 + dfDistToFirstGr;

                // Stagger 1 or 2 adds half a spacing per group present, so the example above
                // becomes 287.5.
                if (m_nBoltStagger == 1 || m_nBoltStagger == 2)
                {
                    if (nBoltsGr1 > 0)
                        m_dfAngleLength += dfSpacingGr1 / 2;
                    if (nBoltsGr2 > 0)
                        m_dfAngleLength += dfSpacingGr2 / 2;
                }
            }
        }

        /// <summary>
        /// Clearance between the cleat and the secondary web, used by set-out 2 of the main
        /// pattern. It returns 0 when the profile has no DSTV values.
        /// </summary>
        private double computeDistCleat2Sec()
        {
            ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
            string sAngleType, sAngleSize;
            Utils.splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(0, "HyperSectionW"), out sAngleType, out sAngleSize);
            sAngleType = (string)Utils.getJointParameter(m_joint, "AngleType", sAngleType);
            sAngleSize = (string)Utils.getJointParameter(m_joint, "AngleSize", sAngleSize);
            profType.createProfType(sAngleType, sAngleSize);

            double dfLegHeight = profType.getGeometricalData(eProfCommonData.kProfHeight);
            double dfLegWidth = profType.getGeometricalData(eProfCommonData.kWidth);
            IProfTypeDSTVValues dstvValues = profType.getDSTVValues();
            if (dstvValues == null)
                return 0;

            double dfGauge;
            // The W3 gauge is used only when LongLegSide is 0 and the legs differ by more than 10;
            // otherwise W1.
            if ((int)Utils.getJointParameter(m_joint, "LongLegSide", 0) == 0 && Math.Abs(dfLegHeight - dfLegWidth) > 10)
                dfGauge = dstvValues.W3;
            else
                dfGauge = dstvValues.W1;

            double dfMainWebThickness = m_ProfilesData[0].tw;
            double dfBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));
            // For example, a back mark of 140, gauge 35 and tw 10 give (140 − 70 − 10) / 2 = 30.
            // The caller clamps negative results to 0.
            return (dfBackMark - 2 * dfGauge - dfMainWebThickness) / 2;
        }

        #endregion

        #region Presize

        /// <summary>
        /// Writes general presize values for the mapped nominal depth of the secondary beam into
        /// the joint, then rebuilds cope data and both bolt patterns from the updated parameters.
        /// If no general values are found, the current parameters are kept.
        /// </summary>
        private void SetPresizeValues(out RectangularBoltPattern BoltPatternOnMain, out RectangularBoltPattern BoltPatternOnSec)
        {
            double dfBoltDiameter = 0;
            double dfNominalDepth;
            double dfSecHeight = m_ProfilesData[1].H;
            double dfVertSetOutDist;
            int nBoltRows = 0;

            dfNominalDepth = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[1], m_DesignSystem);
            if (AstorJointsCalculation.Instance.getGeneralPresizeValues(dfNominalDepth, out dfBoltDiameter, out nBoltRows, out dfVertSetOutDist))
            {
                m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameter;
                int nBoltsGr2 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
                // Group 1 takes the rows group 2 does not. For example, 4 rows with 1 in group 2
                // leave 3.
                m_joint.SetJointParam(nBoltRows - nBoltsGr2, "VertNoBoltsGr1");
                m_joint.SetJointParam(1, "VertSetOut");
                m_joint.SetJointParam(dfVertSetOutDist, "VertSetOutDist");
            }

            setSituationPresizeValues();
            // Rereads the diameter after setSituationPresizeValues, which may have replaced the
            // joint's parameters.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);
            computeCopeData4Presize();
            m_dfSecBeamMinHeight = dfSecHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;
            getBoltPatternOnMainBeam(out BoltPatternOnMain);
            getBoltPatternOnSecBeam(out BoltPatternOnSec);
        }

        /// <summary>
        /// Grows the bolt diameter until the bolt check passes or no larger diameter exists. The
        /// joint's BoltsDiameter and m_dfBoltDiameter follow each step. If nothing passes, the
        /// original diameter is restored and checked again. Work goes into a scratch report, and
        /// only its last chapter and the capacity values reach Report.
        /// </summary>
        private eJointStatus presizeBolts(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, bool bBoltsOnMain, int nTorsorsIndex)
        {
            eJointStatus nStatus = eJointStatus.eJointStatus_CHECK;
            double[] dfFu = new double[2];
            double[] dfThickness = new double[2];
            string sChapterKey = "JCheck_BoltCheckingOnMain";
            if (!bBoltsOnMain)
                sChapterKey = "JCheck_BoltCheckingOnSecondary";

            int nInitialBoltsGr1 = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
            double dfInitialBoltDiameter = m_dfBoltDiameter;
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            int nAlignToSlope = (int)Utils.getJointParameter(m_joint, "AlignToSlope", 0);

            dfThickness[0] = m_dfAngleThickness;
            dfThickness[1] = m_ProfilesData[1].tw;
            dfFu[0] = m_AngleMaterial.Fu;
            if (bBoltsOnMain)
            {
                bool bMainBeamRotated;
                Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);
                if (bMainBeamRotated)
                    dfThickness[1] = m_ProfilesData[0].tw;
                else
                    dfThickness[1] = m_ProfilesData[0].tf;
                dfFu[1] = m_ProfilesData[0].Material.Fu;
            }
            else
                dfFu[1] = m_ProfilesData[1].Material.Fu;

            bool bNextDiameterAvailable = true;
            double dfForcesAngle = 0;
            if (!bBoltsOnMain)
            {
                if (nAlignToSlope == 0)
                    Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfForcesAngle);
                else
                    Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfForcesAngle);
            }

            // Scratch report. Every attempt adds a chapter here, so the copy below takes only the
            // final one.
            JointDesignReport CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            CurrentReport.Name = Prompts.Instance["CurrentReport"];
            CurrentReport.AddLoadCase("");

            // Each pass rebuilds the pattern from m_dfBoltDiameter, so a diameter change takes
            // effect in the next pass.
            while (nStatus != eJointStatus.eJointStatus_OK && bNextDiameterAvailable)
            {
                if (bBoltsOnMain)
                    getBoltPatternOnMainBeam(out BoltPattern);
                else
                    getBoltPatternOnSecBeam(out BoltPattern);

                CurrentReport.AddChapter(Prompts.Instance[sChapterKey]);
                CurrentReport.ConnectionCapacity.resetValues();

                BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), CurrentReport, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfThickness, bBoltsOnMain, dfForcesAngle);
                BoltCheck.UsedForChecking = false;
                BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
                BoltCheck.BoltVerticalTopOffset[0] = 0;
                if (!bBoltsOnMain)
                    BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);
                else
                    BoltCheck.BoltVerticalTopOffset[1] = 0;
                BoltCheck.BoltHorizontalLeftOffset[0] = 0;
                if (bBoltsOnMain)
                {
                    BoltCheck.BoltHorizontalLeftOffset[1] = 0;
                }
                else
                {
                    BoltCheck.BoltHorizontalLeftOffset[1] = -m_dfCutBack;
                    BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
                }
                BoltCheck.ThreadCondition = m_BoltThreadCondition;
                BoltCheck.BoltStandard = sBoltStandard;

                if (!bBoltsOnMain)
                {
                    if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0))
                        BoltCheck.OnlyShearForceExists = true;
                }
                else if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
                {
                    BoltCheck.OnlyShearForceExists = true;
                }

                if (bBoltsOnMain)
                {
                    BoltCheck.VerfiyConditions = false;
                    nStatus = BoltCheck.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);

                    if (nStatus == eJointStatus.eJointStatus_OK)
                        nStatus = BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    else
                        BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0);

                    if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
                    {
                        if (nStatus == eJointStatus.eJointStatus_OK)
                            nStatus = BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                        else
                            BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                    }
                }
                else
                {
                    double dfResultant = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
                    nStatus = BoltCheck.Check(dfResultant, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }

                // On failure, the next diameter after the current one is stored in the pattern,
                // the joint and the field. bNextDiameterAvailable ends the loop when the list is
                // exhausted.
                if (nStatus != eJointStatus.eJointStatus_OK)
                {
                    double dfCurrentDiameter = m_dfBoltDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dfCurrentDiameter, out bNextDiameterAvailable);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            // No diameter passed, so the initial diameter and group-1 row count are written back,
            // and the original pattern is checked once more for the report.
            if (nStatus != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfInitialBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfInitialBoltDiameter;
                m_joint.SetJointParam(nInitialBoltsGr1, "VertNoBoltsGr1");
                BoltPattern.BoltDiameter = dfInitialBoltDiameter;

                if (bBoltsOnMain)
                    getBoltPatternOnMainBeam(out BoltPattern);
                else
                    getBoltPatternOnSecBeam(out BoltPattern);

                CurrentReport.AddChapter(Prompts.Instance[sChapterKey]);
                CurrentReport.ConnectionCapacity.resetValues();

                BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), CurrentReport, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfThickness, bBoltsOnMain, dfForcesAngle);
                BoltCheck.UsedForChecking = false;
                BoltCheck.NumberOfIdenticalConnObjs = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
                BoltCheck.BoltVerticalTopOffset[0] = 0;
                if (!bBoltsOnMain)
                    BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);
                else
                    BoltCheck.BoltVerticalTopOffset[1] = 0;
                BoltCheck.BoltHorizontalLeftOffset[0] = 0;
                if (bBoltsOnMain)
                {
                    BoltCheck.BoltHorizontalLeftOffset[1] = 0;
                }
                else
                {
                    BoltCheck.BoltHorizontalLeftOffset[1] = -m_dfCutBack;
                    BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
                }
                BoltCheck.ThreadCondition = m_BoltThreadCondition;
                BoltCheck.BoltStandard = sBoltStandard;

                if (!bBoltsOnMain)
                {
                    if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0))
                        BoltCheck.OnlyShearForceExists = true;
                }
                else if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
                {
                    BoltCheck.OnlyShearForceExists = true;
                }

                if (bBoltsOnMain)
                {
                    BoltCheck.VerfiyConditions = false;
                    nStatus = BoltCheck.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    BoltCheck.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToBeam(BoltPattern, bBoltsOnMain);

                    if (nStatus == eJointStatus.eJointStatus_OK)
                        nStatus = BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    else
                        BoltCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0);

                    if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
                    {
                        if (nStatus == eJointStatus.eJointStatus_OK)
                            nStatus = BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                        else
                            BoltCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                    }
                }
                else
                {
                    double dfResultant = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
                    nStatus = BoltCheck.Check(dfResultant, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
            }
            else
            {
                // A pass keeps the passing diameter in the field and the joint.
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }

            // Only the last scratch chapter replaces the chapter just added to Report, and the
            // capacity values are taken from the scratch report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(CurrentReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance[sChapterKey]);
            Report.Chapter[Report.Chapter.Length - 1] = CurrentReport.Chapter[CurrentReport.Chapter.Length - 1];
            return nStatus;
        }

        /// <summary>
        /// Sizes one weld: it starts from a minimum size derived from the resultant force, then
        /// tries up to ten sizes. If none passes, the initial size is checked and written back. The
        /// chosen size is stored in WeldSizeMain or WeldSizeSec.
        /// </summary>
        private eJointStatus presizeWeld(JointDesignReport Report, bool bWeldOnMain, int nTorsorsIndex)
        {
            eJointStatus nStatus = eJointStatus.eJointStatus_UNKNOWN;
            double dfWeldSize = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            double dfWeldLength;
            if (bWeldOnMain)
                dfWeldLength = m_dfAngleLength + 2 * m_dfLegLengthOnMain;
            else
                dfWeldLength = m_dfAngleLength + 2 * (m_dfLegLengthOnSec - m_dfCutBack);

            int nWeldsNo = 1;
            double[] dfThickness = new double[2];
            double[] dfFu = new double[2];
            bool bBothSides = false;
            int nAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1;
            string sChapterKey;

            if (bWeldOnMain)
            {
                dfThickness[0] = m_dfAngleThickness;
                dfThickness[1] = m_ProfilesData[0].tw;
                dfFu[0] = m_AngleMaterial.Fu;
                dfFu[1] = m_ProfilesData[0].Material.Fu;
                sChapterKey = "JCheck_WeldCheckingOnMain";
                dfWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSizeMain", dfWeldSize);
            }
            else
            {
                dfThickness[0] = m_dfAngleThickness;
                dfThickness[1] = m_ProfilesData[1].tw;
                dfFu[0] = m_AngleMaterial.Fu;
                dfFu[1] = m_ProfilesData[1].Material.Fu;
                sChapterKey = "JCheck_WeldCheckingOnSecondary";
                dfWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSizeSec", dfWeldSize);
                if (nAngles == 2)
                    bBothSides = true;
            }

            double dfInitialWeldSize = dfWeldSize;
            double dfMinWeldSize = 0;
            // Minimum size = resultant / (0.75 × n × 0.6 × FEXX × cos 45° × length) for LRFD, or
            // the same with ×1/2 in place of 0.75 for ASD. With FEXX 413.685, length 300 and
            // resultant 100000, this gives about 2.53 for LRFD and 3.80 for ASD.
            double dfResultant = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dfPhi = 0.75;
                dfMinWeldSize = dfResultant / (dfPhi * nWeldsNo * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dfWeldLength);
            }
            else
            {
                double dfOmega = 2;
                dfMinWeldSize = dfResultant / (nWeldsNo * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dfWeldLength / dfOmega);
            }

            if (dfWeldSize < dfMinWeldSize)
                dfWeldSize = dfMinWeldSize;

            JointDesignReport CurrentReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            CurrentReport.Name = Prompts.Instance["CurrentReport"];
            CurrentReport.AddLoadCase("");

            // Up to ten checks, each failure adding 1 to the size in metric and 1.5875 otherwise.
            for (int nIteration = 0; nStatus != eJointStatus.eJointStatus_OK && nIteration < 10; nIteration++)
            {
                CurrentReport.AddChapter(Prompts.Instance[sChapterKey]);
                CurrentReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), CurrentReport, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldSize, m_dfFEXX, nWeldsNo, dfThickness, dfFu, bBothSides);
                WeldCheck.NumberOfIdenticalConnObjs = nAngles;
                nStatus = WeldCheck.Check(dfResultant) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (nStatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dfWeldSize++;
                    else
                        dfWeldSize += 1.5875;
                }
            }

            // After ten failures the initial size is checked for the report and written back to
            // the joint.
            if (nStatus != eJointStatus.eJointStatus_OK)
            {
                CurrentReport.AddChapter(Prompts.Instance[sChapterKey]);
                CurrentReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.ClipAngle, new UnitsManager(m_joint.Units), CurrentReport, m_NAStandard, m_DesignSystem, dfWeldLength, dfInitialWeldSize, m_dfFEXX, nWeldsNo, dfThickness, dfFu, bBothSides);
                WeldCheck.NumberOfIdenticalConnObjs = nAngles;
                nStatus = WeldCheck.Check(dfResultant) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (bWeldOnMain)
                    m_joint.SetJointParam(dfInitialWeldSize, "WeldSizeMain");
                else
                    m_joint.SetJointParam(dfInitialWeldSize, "WeldSizeSec");
            }
            else if (bWeldOnMain)
            {
                m_joint.SetJointParam(dfWeldSize, "WeldSizeMain");
            }
            else
            {
                m_joint.SetJointParam(dfWeldSize, "WeldSizeSec");
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(CurrentReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance[sChapterKey]);
            Report.Chapter[Report.Chapter.Length - 1] = CurrentReport.Chapter[CurrentReport.Chapter.Length - 1];

            // For case 0, the size recorded for the conclusion is dfWeldSize, whether or not the
            // loop passed.
            if (nTorsorsIndex == 0)
            {
                if (!bWeldOnMain)
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"], Thickness = dfWeldSize });
                else
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnMain"], Thickness = dfWeldSize });
            }

            return nStatus;
        }

        /// <summary>
        /// Asks Utils to take the situation values of these joint parameters before the bolts are
        /// sized.
        /// </summary>
        private void setSituationPresizeValues()
        {
            Utils.useSituationParameter(m_joint, "BoltsStandard");
            Utils.useSituationParameter(m_joint, "BoltsMaterial");
            Utils.useSituationParameter(m_joint, "BoltsSet");
            Utils.useSituationParameter(m_joint, "BoltsDiameter");
            Utils.useSituationParameter(m_joint, "NoAngles");
            Utils.useSituationParameter(m_joint, "LongLegSide");
            Utils.useSituationParameter(m_joint, "WeldedAt");
            Utils.useSituationParameter(m_joint, "BoltsStagger");
            Utils.useSituationParameter(m_joint, "CutBack");
        }

        /// <summary>
        /// Writes the gauge table entry for nGaugeType into the joint: angle section, long leg
        /// side, WeldedAt, back marks, bolt columns and spacings. getAngleData and the pattern
        /// builders read these values back later.
        /// </summary>
        private void setGaugeValues(int nGaugeType, bool bColumnBeamSitation)
        {
            string sAngleType, sAngleSize;
            int nLongLegSide, nWeldedAt, nUseColumnGauge, nBoltsMainHoriz, nBoltsSecHoriz;
            double dfMainBackMark, dfSecBackMark, dfMainHorizSpacing, dfSecHorizSpacing;
            AstorJointsCalculation.Instance.GetGaugeValues4ClipAngles(nGaugeType, out sAngleType, out sAngleSize, out nLongLegSide, out nWeldedAt, out nUseColumnGauge, out dfMainBackMark, out dfSecBackMark, out nBoltsMainHoriz, out nBoltsSecHoriz, out dfMainHorizSpacing, out dfSecHorizSpacing);

            m_joint.SetJointParam(sAngleType, "AngleType");
            m_joint.SetJointParam(sAngleSize, "AngleSize");
            m_joint.SetJointParam(nLongLegSide, "LongLegSide");
            m_joint.SetJointParam(nWeldedAt, "WeldedAt");

            bool bMainBeamRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);
            // For a column main member that is not rotated, a table entry marked for column gauges
            // takes the member's gauge line distance when positive, and caps the main columns at
            // the member's gauge line count, with a minimum of 1.
            if (nUseColumnGauge == 1 && bColumnBeamSitation && !bMainBeamRotated)
            {
                double dfGaugeLinesDist;
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dfGaugeLinesDist, false);
                if (dfGaugeLinesDist > 0 && !Utils.Equals(dfGaugeLinesDist, 0))
                    dfMainBackMark = dfGaugeLinesDist;

                int nGaugeLines = Utils.getNumberOfGaugeLines((IBeam)m_joint.InputObjects[0]);
                if (nBoltsMainHoriz > nGaugeLines)
                {
                    if (nGaugeLines > 0)
                        nBoltsMainHoriz = nGaugeLines;
                    else
                        nBoltsMainHoriz = 1;
                }
            }

            // A pair of angles keeps the full back mark with set-out 1, so the pattern halves it
            // around the web. A single angle stores half with set-out 0: 140 becomes 70.
            if (((int)Utils.getJointParameter(m_joint, "NoAngles", 0) == 0 ? 2 : 1) == 2)
            {
                m_joint.SetJointParam(dfMainBackMark, "MainHorizBackMark");
                m_joint.SetJointParam(1, "HorizSetOutMain");
            }
            else
            {
                dfMainBackMark *= 0.5;
                m_joint.SetJointParam(dfMainBackMark, "MainHorizBackMark");
                m_joint.SetJointParam(0, "HorizSetOutMain");
            }

            m_joint.SetJointParam(dfSecBackMark, "SecHorizBackMark");
            m_joint.SetJointParam(0, "HorizSetOutSec");
            m_joint.SetJointParam(nBoltsMainHoriz, "NoBoltsMainHoriz");
            m_joint.SetJointParam(nBoltsSecHoriz, "NoBoltsSecHoriz");
            m_joint.SetJointParam(dfMainHorizSpacing, "MainHorizSpacing");
            m_joint.SetJointParam(dfSecHorizSpacing, "SecHorizSpacing");
        }

        /// <summary>
        /// Runs the presize for every load case. Bolts and welds are sized, the angles, beam and
        /// cope are checked with the resulting patterns, and the reports are written as in
        /// CheckJoint. Any CHECK sticks.
        /// </summary>
        private eJointStatus doJointPresize()
        {
            eJointStatus nJointStatus = eJointStatus.eJointStatus_OK;
            RectangularBoltPattern BoltPatternOnMain, BoltPatternOnSec;
            // Presize values and the angle length must be set before the report is built and the
            // cases are run.
            SetPresizeValues(out BoltPatternOnMain, out BoltPatternOnSec);
            computeAngleLength();
            double[] dfAxV = new double[m_sCaseName.Length];

            JointDesignReport Report = GenerateReportDescription();
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString,
                new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001)
                                , AstCrtlDb.Instance.readUPS_PRP(96842)});
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, dfAxV, m_dfP, m_dfV, m_sCaseName);
            UtilsBase.addJointDescription(Report, this, GenericString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAClipAngle_NSAModule");

            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            for (int I = 0; I < m_sCaseName.Length; I++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[I]));
                Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                checkSecondaryBeamProfile(Report);

                // Presize bolts on main beam
                if (nWeldedAt == 0 || nWeldedAt == 2)
                {
                    // The pattern is passed by reference, so the angle, beam and axial checks
                    // below use the pattern built at the final diameter.
                    if (presizeBolts(Report, ref BoltPatternOnMain, true, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                // Presize bolts on secondary beam
                if (nWeldedAt == 0 || nWeldedAt == 1)
                {
                    if (presizeBolts(Report, ref BoltPatternOnSec, false, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                if (checkAngleOnMain(Report, BoltPatternOnMain, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                if (checkAngleOnSec(Report, BoltPatternOnSec, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                if (checkBeam(Report, BoltPatternOnSec, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                if (checkCopedBeamWebStrength(Report, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;

                // Presize weld on main beam
                if (nWeldedAt == 1 || nWeldedAt == 3)
                {
                    if (presizeWeld(Report, true, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                // Presize weld on secondary beam
                if (nWeldedAt == 2 || nWeldedAt == 3)
                {
                    if (presizeWeld(Report, false, I) == eJointStatus.eJointStatus_CHECK)
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                bool bPryingChck = true;
                bool bAngleStrengthOnAxialLoad = true;
                if (nWeldedAt == 1 || nWeldedAt == 3)
                    bPryingChck = false;

                if (nWeldedAt == 2 || nWeldedAt == 3)
                    bAngleStrengthOnAxialLoad = false;

                if (m_dfP_proj[I] > 0 && !Utils.Equals(m_dfP_proj[I], 0)
                    && checkAxialLoad(Report, BoltPatternOnMain, BoltPatternOnSec, bPryingChck, bAngleStrengthOnAxialLoad, I) == eJointStatus.eJointStatus_CHECK)
                    nJointStatus = eJointStatus.eJointStatus_CHECK;
            }

            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, nJointStatus);

            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".html");

            return nJointStatus;
        }

        /// <summary>
        /// Accepts a gauge set when the horizontal edge distance on the main side reaches 1.75 ×
        /// diameter, rounded up to 5 in metric and to 3.175 otherwise: a diameter of 22 needs 40.
        /// For a column, the space must also fit both legs and the secondary web. It also reloads
        /// the angle data and bolt diameter fields.
        /// </summary>
        private bool verifySituation4Presize(bool bMainBeamIsColumn)
        {
            bool bValid = true;
            getAngleData();
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));

            double dfSecWebThickness = m_ProfilesData[1].tw;
            double dfBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));
            if ((int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1) != 0)
                dfBackMark = (dfBackMark - dfSecWebThickness) * 0.5;

            int nBoltsHoriz = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
            double dfHorizSpacing = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            double dfHorizEdgeDist = m_dfLegLengthOnMain - dfBackMark - dfHorizSpacing * (nBoltsHoriz - 1);

            double dfMinEdgeDist;
            if (m_DesignSystem == DesignSystem.ELMetric)
                dfMinEdgeDist = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 5);
            else
                dfMinEdgeDist = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 3.175);

            if (dfMinEdgeDist > dfHorizEdgeDist && !Utils.Equals(dfHorizEdgeDist, dfMinEdgeDist))
                bValid = false;

            // The available width is H − 2 × tf of the main member when it counts as rotated, and
            // its W otherwise. For example, a W of 200 fails with legs of 100 and a web of 10,
            // since 210 is needed.
            if (bMainBeamIsColumn)
            {
                double dfAvailableWidth;
                bool bMainBeamRotated;
                Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);
                if (bMainBeamRotated)
                    dfAvailableWidth = m_ProfilesData[0].H - 2 * m_ProfilesData[0].tf;
                else
                    dfAvailableWidth = m_ProfilesData[0].W;

                if (dfAvailableWidth < 2 * m_dfLegLengthOnMain + dfSecWebThickness && !Utils.Equals(dfAvailableWidth, 2 * m_dfLegLengthOnMain + dfSecWebThickness))
                    bValid = false;
            }

            return bValid;
        }

        #endregion
    }
}
