/*
 * Checks or presizes a bolted end-plate joint between two beams for each load case, and writes a
 * text conclusion plus an RTF or HTML detailed report. CheckJoint and PresizeJoint first call
 * setDefaultValues, which loads the standard, the forces, the profile data, the materials and the
 * report formats into fields that every later helper reads, so it must run before any geometry or
 * check method. For each load case the bolt pattern is rebuilt from joint parameters. Profile,
 * bolt, plate and weld checks then run, plus an axial-load check when the projected axial force is
 * positive, and any CHECK result downgrades the overall status. Presizing raises bolt diameter,
 * plate thickness and weld size step by step, writes accepted values back to joint parameters, and
 * rebuilds the whole report whenever the plate thickness changed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using System.Linq;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using AstSTEELAUTOMATIONLib;
using ASTCONTROLSLib;

using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using AstorJC = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation;
using AstDocReport;

namespace NAJointDesign
{
    /// <summary>
    /// Exposed to COM under this fixed GUID so the host can create the module by class identifier;
    /// changing the GUID changes the identity the host looks for.
    /// </summary>
    [Guid("B52F56F1-A92D-4DA1-B596-E1C33A610D97")]
    [ComVisible(true)]
    public class GableWallEPDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Formats quantities with units in report text. It is recreated on every
        /// GenerateReportDescription call and read through GenericString, so it is null until the
        /// first report has been started.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Set by the host through the Joint property. Nearly every method dereferences it, and
        /// InitializeDesignModuleData is the only member here that checks it for null.
        /// </summary>
        private StressModuleJoint m_joint; // Memorize the joint for the object.

        #region User pages
        private NAStandardDlg m_pSettingsPage; // User settings page
        private TorsorsDlg m_pTorsorsPage; // User torsors page
        /// <summary>
        /// Created by GetUserTorsorsPage and disposed by FreeUserTorsorsPage; FreeUserPages leaves
        /// this one alone.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        #endregion

        /// <summary>
        /// Replaced in setDefaultValues: stored DefaultNAStandard 0 selects LRFD, any other value
        /// ASD. It chooses the report subtitle and the weld minimum formula in presizeWeld, and is
        /// passed to every strength check.
        /// </summary>
        private NAStandard m_NAStandard = NAStandard.LRFD;
        /// <summary>
        /// Reset to ELMetric in setDefaultValues and then updated by Utils.getDesignSystem. It
        /// decides whether presize increments are 1.0 or 1.5875.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.ELMetric;
        /// <summary>
        /// Derived from the BoltThreadCondition module data in setDefaultValues (0 gives
        /// eFigureOutBoltThreadCondition, other values eThreadedPartAssumedToLieInTheShearPlane)
        /// and passed to every BoltStrengthCheck.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;

        /// <summary>
        /// Report formats and formula display. All three are reread in setDefaultValues;
        /// GetLastReportFilename also updates the detailed format.
        /// </summary>
        eDetailedReportFormat m_DetailedReportFormat;
        eTextReportFormat m_ConclusionReportFormat;
        eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// Filled by the configuration call in setDefaultValues and then forced back to 0 there.
        /// </summary>
        private int m_nBoltCheckMethod = 0;

        /// <summary>
        /// Uniform-load efforts, all written as out parameters of Utils.getBeamUniformLoadEffort in
        /// setDefaultValues. The constructor values only last until that call; these feed the
        /// single automatic load case.
        /// </summary>
        private double m_dfMPlastic;
        private double m_dfMElastic;
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;
        /// <summary>
        /// Parallel per-load-case arrays indexed by nTorsorsIndex: case name, shear V, axial P and
        /// moment M. The length of m_sCaseName is the number of load cases every loop iterates
        /// over.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfV;
        private double[] m_dfP;
        private double[] m_dfM;
        /// <summary>
        /// Forces after Utils.getCombinedForcesForGableWallEP, sized to the case count. The bolt,
        /// plate and axial checks read these, while both weld methods use the unprojected m_dfP and
        /// m_dfV.
        /// </summary>
        private double[] m_dfP_proj;
        private double[] m_dfV_proj;

        /// <summary>
        /// Starting value only. setDefaultValues replaces it with Utils.getFEXXValue of the weld
        /// electrode, and it feeds the weld checks and the minimum weld size in presizeWeld.
        /// </summary>
        private double m_dfFEXX = 413.685;

        /// <summary>
        /// When checking, taken from the created object whose role is Endplate, otherwise ASTMA36.
        /// When presizing, taken from the default material. Its Fu enters the bolt, plate and weld
        /// checks.
        /// </summary>
        private Material m_PlateMaterial;

        /// <summary>
        /// Backing value for RecalculateSimpleMaxTorsor; this class only stores and returns it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor = 0;

        /// <summary>
        /// 0 makes the automatic load case use m_dfVR as shear; any other value uses m_dfTRPlastic
        /// or m_dfTRElastic according to the UFLType data.
        /// </summary>
        private int m_nDefaultUniformLoad;

        /// <summary>
        /// Added to the bolt diameter for every round hole side and for the narrow side of slots in
        /// getBoltPattern. For example, 16 plus 2 gives 18.
        /// </summary>
        private double m_dfHoleTolerance;

        /// <summary>
        /// Set by presizePlate when it changes the plate thickness; PresizeJoint repeats the whole
        /// pass while it is true.
        /// </summary>
        private bool m_bRedoAllChecking;

        /// <summary>
        /// Default from the defaults provider, used when the weld thickness joint parameters are
        /// absent.
        /// </summary>
        private double m_dfDefaultWeldThickness;

        /// <summary>
        /// Working plate thickness. It is read from PlateThickness in setDefaultValues, raised by
        /// presizePlate, and shared by the bolt, weld and axial checks of the same pass.
        /// </summary>
        private double m_dfPlateThickness;
        /// <summary>
        /// Sums of the row and column distances computed by getBoltPattern, so they are only valid
        /// after that call. checkPlate and the rotated branch of getWeldLength read them.
        /// </summary>
        private double m_dPlateLength;
        private double m_dPlateWidth;

        /// <summary>
        /// Section extents of object 1 at its cut plane, written only by
        /// getMainBeamProfileDataAtShorteningPlane, which runs when PlateLayout is neither 0 nor 1.
        /// getPlateXOffsetToBeam and getWeldLength read m_dBeamX for that layout.
        /// </summary>
        private double m_dBeamX;
        private double m_dBeamY;

        /// <summary>
        /// Weld lengths written by getWeldLength through the check and presize weld methods. The
        /// web length is the main weld length and the flange length the additional one.
        /// </summary>
        private double m_dfWeldLengthOnFlange;
        private double m_dfWeldLengthOnWeb;

        /// <summary>
        /// Working bolt diameter. presizeBolts moves it through available diameters and keeps it in
        /// step with the BoltDiameter joint parameter.
        /// </summary>
        private double m_dfBoltDiameter;

        /// <summary>
        /// Weld names and sizes printed in the report summary. Cleared by GenerateReportDescription
        /// and filled only while load case 0 is processed, so each weld appears once.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;

        /// <summary>
        /// Index 0 is built from input object 0 at the members' intersection point, and index 1
        /// from input object 1 at a point one plate thickness back from its cut face. It is null
        /// until setDefaultValues runs, and the geometry and check helpers index it directly.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        public GableWallEPDesign()
        {
            // These values cover only the time before setDefaultValues. Standard, design system,
            // formats, efforts, force arrays, FEXX, bolt diameter and plate thickness are all
            // overwritten there when a check or presize starts.
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;

            m_nBoltCheckMethod = 0;
            m_nRecalculateSimpleMaxTorsor = 0;

            m_dfMPlastic = 0.0;
            m_dfMElastic = 0.0;
            m_dfTRPlastic = 50.0;
            m_dfTRElastic = 50.0;
            m_dfVR = 50.0;

            m_dfMPlastic = 0;
            m_dfMElastic = 0;

            // One-element arrays keep m_sCaseName.Length and the index 0 valid before the first
            // setDefaultValues call.
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfM = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];
            m_sCaseName = new string[1];

            m_dPlateLength = 0;
            m_dPlateWidth = 0;

            m_dBeamX = 0;
            m_dBeamY = 0;

            m_dfWeldLengthOnFlange = 0;
            m_dfWeldLengthOnWeb = 0;

            // 8 matches the fallback setDefaultValues uses for a missing PlateThickness parameter;
            // 16 matches the BoltDiameter fallback in getBoltPattern.
            m_dfPlateThickness = 8;
            m_dfBoltDiameter = 16;

            m_WeldsThickness = new List<WeldInfo>();
        }

        ~GableWallEPDesign()
        { }

        #region INodeStressAppModule overridden properties and methods
        public StressModuleJoint Joint
        {
            // get and set store the StressModuleJoint 

            get { return m_joint; }
            // The host assigns the joint here before calling the other members; nothing is
            // validated on assignment.
            set { m_joint = value; }
        }

        /// <summary> Returns the name of this design module </summary>
        public string ModuleName
        {
            // Fixed module name reported to the host.
            get { return "NA Design"; }
        }

        // get and set to connection standard.
        public string Standard
        {
            // The getter always returns the fixed text Standard and the setter discards its value.
            // The design standard actually comes from the DefaultNAStandard module data in
            // setDefaultValues.
            get
            {
                return "Standard";
            }
            set
            {
            }
        }

        /// <summary> Available if the design engine has a solution for the specified stress module joint. </summary>
        public bool DesignEngineAvailable()
        {
            // Reports availability unconditionally. The requirement of exactly two input objects
            // is enforced later by CheckJoint and PresizeJoint, which return UNKNOWN otherwise.
            return true;
        }

        /// <summary> Called once the design engine has optimized the joint. </summary>
        public eJointStatus ExportJoint()
        {
            // Export is reported as unavailable by GetProcessingModes, and this returns UNKNOWN.
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary> Initialize all the module data. </summary>
        public void InitializeDesignModuleData()
        {
            // Without a joint there is no stored data to initialize, so the call is ignored.
            if (m_joint == null)
            {
                return;
            }

            // InitializeDesignModuleData will check if custom data are present; if not,
            // it will initialize all necessary data (user defined parameters and custom stresses).
            Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary> Cleans up the memory used for the user pages. </summary>
        public void FreeUserPages()
        {
            // Disposes the pages created by GetUserSettingsPages and GetUserPages and nulls the
            // fields, so a repeated call does nothing. The simple torsors page is released only by
            // FreeUserTorsorsPage.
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

        /// <summary> Cleans up the memory used for the torsors page.</summary>
        public void FreeUserTorsorsPage()
        {
            // Releases the dialog from GetUserTorsorsPage; the null check makes a second call
            // harmless.
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary> Gets the featureName.  </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            // Return the Feature Name of the design module
            FeatureName = "JOINT_DESIGN_NA";
            // The name is passed back through the ref parameter and the call always reports
            // success.
            return true;
        }

        /// <summary> Called when the internal joint data becomes invalid. </summary>
        public void InvalidFeature(int reserved)
        {
        }

        /// <summary> Returns the name to export to. </summary>
        public string GetExportName()
        {
            return "";
        }

        /// <summary> Returns the name to import from. </summary>
        public string GetImportName()
        {
            return "";
        }

        /// <summary> Gets the last generated report file name. </summary>
        /// <remarks> If bQuickReportFilename is true, the name of the text report is returned. </remarks>
        public String GetLastReportFilename(bool bQuickReportFilename)
        {
            // The quick report is always the .txt file. Otherwise the extension follows the
            // ReportFormat module data: 0 gives .rtf and any other value .html.
            // m_DetailedReportFormat is updated to match, the same choice setDefaultValues makes.
            if (bQuickReportFilename)
            {
                return (m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".txt";
            }

            // The JointDesignReportFormat default is passed so the lookup yields a value even when
            // the joint has none stored yet.
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
                return (m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".rtf";
            }
            else
	        {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
		        return (m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".html";
	        }
        }

        /// <summary> Returns available processing modes: whether checking is available, whether presize is available, whether import modes are available and whether creating of reports is available. </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            // Check and presize are offered; import and export are not.
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;

            try
            {
                // AutomaticValues 0 means load cases from the model are used, so setDefaultValues
                // then calls Utils.computeTheEfforts. Any other value selects the single
                // uniform-load case.
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                // the key is not found
                bUseLoadCasesAvailable = true; // by default, we assign this value
                // A missing key throws. The value 1 is stored so later reads succeed, while the
                // flag returned by this call is true.
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary> Returns the pages that the design engine wants to show in the joint window.  </summary>
        /// <param name="pagesRet"> The current set of edit pages for this module.  </param>
        /// <param name="pPropSheetData"> Properties of the joint window. </param>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // A new dialog is created on every call. Its window handle is what the host embeds, so
            // the dialog must stay alive until FreeUserPages disposes it.
            m_pTorsorsPage = new TorsorsDlg(false); // Add torsor page

            m_pTorsorsPage.setJoint(this);

            RulePage pageTr = m_joint.CreateRulePage();
            pageTr.title = 88136;
            pageTr.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(pageTr);
        }

        /// <summary> Returns the pages that the design engine wants to show in the joint window under the settings tab. </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140; // The name of the main "Settings" tab

            // setJoint gives the dialog access to this module before its handle is handed to the
            // host page.
            m_pSettingsPage = new NAStandardDlg(true); // Add Settings page
            m_pSettingsPage.setJoint(this);

            RulePage settingsPage = m_joint.CreateRulePage();
            settingsPage.title = 88140;
            settingsPage.hWnd = m_pSettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(settingsPage);
        }

        /// <summary> Returns the torsors page of the design module.</summary>
        /// <param name="pageRet"> The page that receives the torsors dialog.</param>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // Same pattern as GetUserPages, but the handle goes into the page supplied by the
            // caller and the dialog is freed by FreeUserTorsorsPage.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false); // Add torsor page

            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        /// <summary> Imports the joint. </summary>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        private JointDesignReport GenerateReportDescription()
        {
            // Builds a fresh report with title, standard subtitle and description. It also
            // recreates m_UnitFormattableString and clears m_WeldsThickness, so it must run before
            // GenericString is used and before any weld method records sizes.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(Joint.Units));

            Report.Name = Prompts.Instance["GableWallEP_ReportTitle"];

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(Joint.Units)); // To print quantities with units
            m_WeldsThickness.Clear();

            //Title
            if (m_NAStandard == NAStandard.LRFD)
            {
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            }
            else
            {
                Report.SubTitle = Prompts.Instance["Standard_ASD"];
            }

            Report.AddDescription(Prompts.Instance["GableWallEP_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return Report;
        }

        /// <summary> Interface implementation. </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus eEndStatus = eJointStatus.eJointStatus_UNKNOWN;
            // Input objects 0 and 1 are both read as beams throughout, so any count other than two
            // returns UNKNOWN before anything is computed or written.
            if ((int)Joint.InputObjects.Count != 2)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            // Start from OK; the loop below can only lower the status to CHECK, apart from the
            // first bolt result, which replaces it.
            eEndStatus = eJointStatus.eJointStatus_OK;

            bool bShowLoadCaseName;
            // true makes the plate material come from the created end plate. This call fills the
            // forces, profile data and formats that everything below depends on.
            setDefaultValues(true, out bShowLoadCaseName);

            // Create a calculation report 
            JointDesignReport Report = GenerateReportDescription();

            // Needs GenericString, which GenerateReportDescription has just created; calling it
            // earlier would pass a null formatter.
            UtilsBase.addConnectedElements(Report, Joint, GenericString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });

            UtilsBase.addForcesAtEdges();

            UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);

            // When the input forces are rejected the method returns UNKNOWN without running any
            // check and without reaching the report generation at the end of this method.
            if (!UtilsBase.checkInputForces(Report, Joint, this, m_DetailedReportFormat, m_sCaseName))
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            UtilsBase.addJointDescription(Report, this, GenericString);
            UtilsBase.addJointDetailPictures(Report, Joint, this, m_DetailedReportFormat, "NAGableWallEP_NSAModule");

            RectangularBoltPattern BoltPattern;
            // The pattern is rebuilt for each case because checkBolts may reverse its rows in
            // place; reusing it would flip the rows again on the next case.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                // The pattern is built from joint parameters for each load case.
                getBoltPattern(out BoltPattern, false);
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                checkSecondaryBeamProfile(Report);

                // Case 0 sets the status from its bolt result; later cases and the other checks
                // can only downgrade it. For example, if case 0 passes every check and case 1
                // fails only the weld, the result is CHECK.
                if (i == 0)
                {
                    eEndStatus = checkBolts(Report, BoltPattern, i);
                }
                else
                {
                    if (checkBolts(Report, BoltPattern, i) == eJointStatus.eJointStatus_CHECK)
                    {
                        eEndStatus = eJointStatus.eJointStatus_CHECK;
                    }
                }
                if (checkPlate(Report, BoltPattern, i) == eJointStatus.eJointStatus_CHECK)
                {
                    eEndStatus = eJointStatus.eJointStatus_CHECK;
                }
                if (checkWeld(Report, i) == eJointStatus.eJointStatus_CHECK)
                {
                    eEndStatus = eJointStatus.eJointStatus_CHECK;
                }

                // The axial check runs only for tension: a projected axial force greater than zero
                // and not equal to 0.0 by Utils.Equals. Compression or zero skips it.
                if (m_dfP_proj[i] > 0 && !Utils.Equals(m_dfP_proj[i], 0.0))
                {
                    if (checkAxialLoad(Report, BoltPattern, true, i) == eJointStatus.eJointStatus_CHECK)
                    {
                        eEndStatus = eJointStatus.eJointStatus_CHECK;
                    }
                }
            }


            // After all cases, the capacities gathered by the checks, the weld sizes recorded for
            // case 0 and the overall conclusion are appended.
            UtilsBase.SetParametersConnectionCapacity(Joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, eEndStatus);

            Report.SetDisplayFormula(m_DisplayOptions);

            // The .txt file holds either the full conclusion or the short report, depending on
            // ConclusionReportFormat. The detailed report is written as .rtf or .html under the
            // names GetLastReportFilename returns.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
            {
                Report.GenerateConclusionReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".txt");
            }
            else
            {
                Report.GenerateShortReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".txt");
            }

            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
            {
                Report.GenerateDetailedRTFReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".rtf");
            }
            else if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedHTMLReport)
            {
                Report.GenerateDetailedReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".html");
            }

            return (eEndStatus);
        }

        /// <summary> Interface implementation. </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus eEndStatus = eJointStatus.eJointStatus_UNKNOWN;

            // Same two-object requirement as CheckJoint.
            if ((int)Joint.InputObjects.Count != 2)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            eEndStatus = eJointStatus.eJointStatus_OK;

            bool bShowLoadCaseName;
            // false makes the plate material come from the defaults rather than from a created end
            // plate.
            setDefaultValues(false, out bShowLoadCaseName);

            // Check that the input is correct
            if (m_sCaseName.Length == 0)
            {
                // With no load cases, checkInputForces is still run on a fresh report so the
                // problem is reported, and presizing stops with UNKNOWN.
                UtilsBase.checkInputForces(GenerateReportDescription(), Joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            // set default values from setting dialog
            RectangularBoltPattern BoltPattern;
            // Applies presize bolt defaults and situation parameters to the joint, then builds the
            // starting pattern.
            SetPresizeValues(out BoltPattern);
            m_bRedoAllChecking = false;
            // Each pass rebuilds the report from scratch. presizePlate sets m_bRedoAllChecking
            // when it changes the thickness, and since setDefaultValues is not called again the
            // new thickness is kept. The next pass therefore rechecks bolts and welds against it,
            // and passes stop once one leaves the thickness unchanged.
            do
            {
                m_bRedoAllChecking = false;
                // Create a calculation report 
                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, Joint, GenericString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });

                UtilsBase.addForcesAtEdges();

                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, GenericString);

                UtilsBase.addJointDetailPictures(Report, Joint, this, m_DetailedReportFormat, "NAGableWallEP_NSAModule");

                for (int i = 0; i < m_sCaseName.Length; i++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                    checkSecondaryBeamProfile(Report);

                    if (i == 0)
                    {
                        // presizeBolts replaces BoltPattern through ref, so the plate and axial
                        // checks of this case use the pattern with the accepted diameter.
                        eEndStatus = presizeBolts(Report, ref BoltPattern, i);
                    }
                    else
                    {
                        if (presizeBolts(Report, ref BoltPattern, i) == eJointStatus.eJointStatus_CHECK)
                        {
                            eEndStatus = eJointStatus.eJointStatus_CHECK;
                        }
                    }
                    // presizePlate may raise m_dfPlateThickness, and the weld and axial checks
                    // that follow in this case already see the raised value.
                    if (presizePlate(Report, BoltPattern, i) == eJointStatus.eJointStatus_CHECK)
                    {
                        eEndStatus = eJointStatus.eJointStatus_CHECK;
                    }
                    if (presizeWeld(Report, i) == eJointStatus.eJointStatus_CHECK)
                    {
                        eEndStatus = eJointStatus.eJointStatus_CHECK;
                    }

                    // Same tension-only rule as in CheckJoint; axial load is checked but not
                    // presized.
                    if (m_dfP_proj[i] > 0.0 && !Utils.Equals(m_dfP_proj[i], 0.0))
                    {
                        if (checkAxialLoad(Report,BoltPattern, true, i) == eJointStatus.eJointStatus_CHECK)
                        {
                            eEndStatus = eJointStatus.eJointStatus_CHECK;
                        }
                    }
                }

                // Summary and output mirror CheckJoint; the files are overwritten on every pass,
                // so the last pass's report remains.
                UtilsBase.SetParametersConnectionCapacity(Joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
                UtilsBase.addConclusion(Report, eEndStatus);

                Report.SetDisplayFormula(m_DisplayOptions);

                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                {
                    Report.GenerateConclusionReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".txt");
                }
                else
                {
                    Report.GenerateShortReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".txt");
                }

                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                {
                    Report.GenerateDetailedRTFReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".rtf");
                }
                else if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedHTMLReport)
                {
                    Report.GenerateDetailedReport((m_joint as IStressModuleJoint).GetModuleOutputFileName(this as INodeStressAppModule) + ".html");
                }
            } while (m_bRedoAllChecking);

            return eEndStatus;
        }

        /// <summary> Shows the situation parameters dialog of the joint. </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // Modal dialog; bReadOnly is passed on so the dialog can prevent edits.
            GableWallEPParametersDlg Param = new GableWallEPParametersDlg();
            Param.setJoint(this, bReadOnly);
            Param.ShowDialog();
        }
        #endregion

        #region INodeStressAppAutoConnection overridden properties
        public int RecalculateSimpleMaxTorsor
        {
            // Only stored and returned here; other code reads or sets it through the
            // automatic-connection interface.
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }
        #endregion

        #region Utilities
        /// <summary> Returns the stored generic string object. </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                // Null until GenerateReportDescription has run at least once.
                return m_UnitFormattableString;
            }
        }

        /// <summary> Get the rectilinear bolt pattern without using stored data because a bolt can be added on fly. </summary>
        /// <param name="BoltPattern"> Return parameter.</param>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
        {
            // Reads layout, spacings and projections straight from joint parameters on every call,
            // so presize values written with SetJointParam, such as a new BoltDiameter, take
            // effect on the next call. It also recomputes m_dPlateLength and m_dPlateWidth and
            // sets the hole sizes from the slot parameters.
            m_dPlateLength = 0;
            m_dPlateWidth = 0;

            // PlateLayout 0 uses the four projections as edge distances, 1 centres the bolts in
            // PlateLength by PlateWidth, and any other value centres them on the connected section
            // plus projections.
            int nPlateLayout = (int)Utils.getJointParameter(m_joint, "PlateLayout", 2);
            double dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
            double dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
            double dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 0.0);
            double dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);

            double dPlateLength = (double)Utils.getJointParameter(m_joint, "PlateLength", 10.0);
            double dPlateWidth = (double)Utils.getJointParameter(m_joint, "PlateWidth", 10.0);

            int nOnGaugeLine = (int)Utils.getJointParameter(m_joint, "OnGaugeLine", 1);

            int nNumberOfBoltsInX = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInX", 2);
            int nNumberOfBoltsInY = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInY", 2);
            double dIntermediateDistanceX = (double)Utils.getJointParameter(m_joint, "IntermediateDistanceX", 75.0);
            // 35.0 is kept unless OnGaugeLine is 1, in which case the gauge distance of object 0
            // replaces it. The result is only the fallback for a missing IntermediateDistanceY.
            double dInnerGaugeLine = 35.0;
            if (nOnGaugeLine == 1)
            {
                Utils.GetGaugeLinesDist((m_joint.InputObjects[0] as IBeam), out dInnerGaugeLine, false);
            }
            double dIntermediateDistanceY = (double)Utils.getJointParameter(m_joint, "IntermediateDistanceY", dInnerGaugeLine);
            double dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);

            double dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0);
            int slottedParent = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0);
            int slotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
            double slotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            // The slot length falls back to twice the bolt diameter, for example 32 for a 16 bolt.
            double slotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2 * dBoltDiameter);

            // The code writes indexes 0 through the bolt count in each distance array: first edge
            // distance, the gaps between bolts, last edge distance. X bolts map to rows and Y
            // bolts to columns.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nNumberOfBoltsInX, nNumberOfBoltsInY,
            dBoltDiameter, 2, false, false);

            if (nPlateLayout == 0)
            {
                // Layout 0 example: Projection4 40, Projection3 40, two Y bolts at 100 give
                // columns 40, 100, 40 and a plate width of 180.
                BoltPattern.IntermedDistCols[0] = dProjection4;

                for (int i = 1; i < nNumberOfBoltsInY; i++)
                {
                    BoltPattern.IntermedDistCols[i] = dIntermediateDistanceY;
                }

                BoltPattern.IntermedDistCols[nNumberOfBoltsInY] = dProjection3;

                // Offset shifts the bolt group without changing the plate length: it is subtracted
                // from the first row distance and added to the last. With Projection2 40,
                // Projection1 40, Offset 5 and three X bolts at 75 the rows are 35, 75, 75, 45.
                BoltPattern.IntermedDistRows[0] = dProjection2 - dOffset;

                for (int i = 1; i < nNumberOfBoltsInX; i++)
                {
                    BoltPattern.IntermedDistRows[i] = dIntermediateDistanceX;
                }

                BoltPattern.IntermedDistRows[nNumberOfBoltsInX] = dProjection1 + dOffset;
            }
            else if (nPlateLayout == 1)
            {
                // the first and last distances take half of the residual plate width / length
                double dFirstLastDistanceY = (dPlateWidth - (nNumberOfBoltsInY - 1) * dIntermediateDistanceY) / 2.0;
                // Example: PlateLength 300 with three X bolts at 75 leaves (300 - 150) / 2 = 75 at
                // each end. An Offset of 10 then gives rows 65, 75, 75, 85, still summing to 300.
                double dFirstLastDistanceX = (dPlateLength - (nNumberOfBoltsInX - 1) * dIntermediateDistanceX) / 2.0;

                BoltPattern.IntermedDistCols[0] = dFirstLastDistanceY;

                for (int i = 1; i < nNumberOfBoltsInY; i++)
                {
                    BoltPattern.IntermedDistCols[i] = dIntermediateDistanceY;
                }

                BoltPattern.IntermedDistCols[nNumberOfBoltsInY] = dFirstLastDistanceY;

                BoltPattern.IntermedDistRows[0] = dFirstLastDistanceX - dOffset;

                for (int i = 1; i < nNumberOfBoltsInX; i++)
                {
                    BoltPattern.IntermedDistRows[i] = dIntermediateDistanceX;
                }

                BoltPattern.IntermedDistRows[nNumberOfBoltsInX] = dFirstLastDistanceX + dOffset;
            }
            else
            {
                // Fills m_dBeamX and m_dBeamY for object 1 at its cut plane. This depends on
                // m_ProfilesData, so setDefaultValues must have run.
                getMainBeamProfileDataAtShorteningPlane(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam);
                double dWidth = 0;

                bool bIsMainBeamRotated;
                Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bIsMainBeamRotated, true);

                // The width across the columns is object 0's H when the main beam is rotated and
                // its W otherwise.
                if (bIsMainBeamRotated)
                {
                    dWidth = m_ProfilesData[0].H;
                }
                else
                {
                    dWidth = m_ProfilesData[0].W;
                }
                
                // Example: width 150, two Y bolts at 90 and Projection1 10 give (150 - 90) / 2 +
                // 10 = 40, so columns 40, 90, 40. Projection2 is added to the X edge distances in
                // the same way.
                double dFirstLastDistanceY = (dWidth - (nNumberOfBoltsInY - 1) * dIntermediateDistanceY) / 2.0 + dProjection1 ;
                double dFirstLastDistanceX = (m_dBeamX - (nNumberOfBoltsInX - 1) * dIntermediateDistanceX) / 2.0 + dProjection2 ;

                BoltPattern.IntermedDistCols[0] = dFirstLastDistanceY;

                for (int i = 1; i < nNumberOfBoltsInY; i++)
                {
                    BoltPattern.IntermedDistCols[i] = dIntermediateDistanceY;
                }

                BoltPattern.IntermedDistCols[nNumberOfBoltsInY] = dFirstLastDistanceY;

                BoltPattern.IntermedDistRows[0] = dFirstLastDistanceX - dOffset;

                for (int i = 1; i < nNumberOfBoltsInX; i++)
                {
                    BoltPattern.IntermedDistRows[i] = dIntermediateDistanceX;
                }

                BoltPattern.IntermedDistRows[nNumberOfBoltsInX] = dFirstLastDistanceX + dOffset;
            }

            // Both edge distances are included, so rows 35, 75, 75, 45 give m_dPlateLength 230.
            // The fields were zeroed at the top because they are accumulated here.
            for (int i = 0; i <= nNumberOfBoltsInX; i++)
            {
                m_dPlateLength += BoltPattern.IntermedDistRows[i];
            }

            for (int i = 0; i <= nNumberOfBoltsInY; i++)
            {
                m_dPlateWidth += BoltPattern.IntermedDistCols[i];
            }

            // Set the hole dimensions for each connected object, depending on the slotted part and slot direction
            for (int i = 0; i < 2; i++)
            {
                // Index 0 is the first connected object and index 1 the second. SlottedPart 1
                // slots object 0, 2 slots object 1, 3 slots both, and any other value gives round
                // holes for both.
                if (i == 0)
                {
                    if (slottedParent == 1 || slottedParent == 3)
                    {
                        // SlotDirection 0 makes the slot long horizontally and offsets it
                        // horizontally; any other value makes it long and offset vertically. With
                        // diameter 16, tolerance 2 and slot length 32, a horizontal slot is 32 by
                        // 18.
                        if (slotDirection == 0)
                        {
                            // slot direction is horizontal - along the length of the plate
                            BoltPattern.Hole.HorizLength[i] = slotLength;
                            BoltPattern.Hole.VertLength[i] = dBoltDiameter + m_dfHoleTolerance;
                            BoltPattern.Hole.HorizOffset[i] = slotOffset;
                            BoltPattern.Hole.VertOffset[i] = 0;
                        }
                        else
                        {
                            BoltPattern.Hole.HorizLength[i] = dBoltDiameter + m_dfHoleTolerance;
                            BoltPattern.Hole.VertLength[i] = slotLength;
                            BoltPattern.Hole.HorizOffset[i] = 0;
                            BoltPattern.Hole.VertOffset[i] = slotOffset;
                        }
                        // Skips the round-hole assignment below for a slotted object.
                        continue;
                    }
                }
                else
                {
                    if (slottedParent == 2 || slottedParent == 3)
                    {
                        if (slotDirection == 0)
                        {
                            // slot direction is horizontal - along the length of the plate
                            BoltPattern.Hole.HorizLength[i] = slotLength;
                            BoltPattern.Hole.VertLength[i] = dBoltDiameter + m_dfHoleTolerance;
                            BoltPattern.Hole.HorizOffset[i] = slotOffset;
                            BoltPattern.Hole.VertOffset[i] = 0;
                        }
                        else
                        {
                            BoltPattern.Hole.HorizLength[i] = dBoltDiameter + m_dfHoleTolerance;
                            BoltPattern.Hole.VertLength[i] = slotLength;
                            BoltPattern.Hole.HorizOffset[i] = 0;
                            BoltPattern.Hole.VertOffset[i] = slotOffset;
                        }
                        continue;
                    }
                }

                // Round hole: diameter plus tolerance in both directions, for example 18 by 18,
                // with no offset.
                BoltPattern.Hole.HorizLength[i] = dBoltDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = dBoltDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }

        /// <summary> Gets the beam size in the X and Y directions by taking into consideration a plane placed at the beam's end. </summary>
        /// <param name="beam"> The beam.  </param>
        /// <param name="rafter"> The rafter.  </param>
        private void getMainBeamProfileDataAtShorteningPlane(IBeam beam, IBeam rafter)
        {
            // Zeroed first; they stay zero if either line below yields fewer than two points,
            // because the method returns early.
            m_dBeamX = 0;
            m_dBeamY = 0;

            ICS3d pCS;
            eBeamEnd eEnd;

            // The cut plane is built from this CS origin and Z axis; the measured points are later
            // projected onto it.
            beam.getCutOuterCS(false, rafter, -1, out pCS, out eEnd, true);

            DSCGEOMCOMLib.plane pPlane = new DSCGEOMCOMLib.plane();

            pPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)pCS.Origin, (DSCGEOMCOMLib.Vector3d)pCS.ZAxis);

            IPoint3d pY1, pY2, pX1, pX2;

            IPoint3dArray pIntersectionPoints = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArray();
            DSCGEOMCOMLib.Line3d beamLine = new DSCGEOMCOMLib.Line3d();
            // Y extent: the unnotched body is cut with a line along the mid Y axis. If that throws,
            // two points at plus and minus half of profile 1's W are used.
            try
            {
                IAstModeler checkingModel = beam.getAstModeler(eBodyContext.eUnNotched);
                beamLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)beam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)beam.PhysicalCSMid.YAxis);
                pIntersectionPoints = checkingModel.intersectWithLine((ILine3d)beamLine);
            }
            catch (Exception)
            {
                IVector3d transVector = beam.PhysicalCSMid.YAxis;
                double dist = m_ProfilesData[1].W;
                IPoint3d origin1 = beam.PhysicalCSMid.Origin;
                IPoint3d origin2 = beam.PhysicalCSMid.Origin;
                transVector.Normalize();
                transVector.Multiply(dist / 2);
                origin1.Add(transVector);
                transVector.Normalize();
                transVector.Multiply(-dist / 2);
                origin2.Add(transVector);
                pIntersectionPoints.Add(origin1);
                pIntersectionPoints.Add(origin2);
            }
            // The first and last returned points are taken as the two ends of the section along
            // the line.
            if ((int)pIntersectionPoints.Count > 1)
            {
                pY1 = pIntersectionPoints[0];
                pY2 = pIntersectionPoints[(int)pIntersectionPoints.Count - 1];
            }
            else
            {
                return;
            }

            try
            {
                IAstModeler checkingModel = beam.getAstModeler(eBodyContext.eUnNotched);
                beamLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)beam.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)beam.PhysicalCSMid.ZAxis);
                pIntersectionPoints = checkingModel.intersectWithLine((ILine3d)beamLine);
            }
            catch (Exception)
            {
                // Same fallback as for the Y direction but along Z with profile 1's H. The array
                // is cleared first so the two synthetic points are the only ones.
                pIntersectionPoints.Clear();
                IVector3d transVector = beam.PhysicalCSMid.ZAxis;
                double dist = m_ProfilesData[1].H;
                IPoint3d origin1 = beam.PhysicalCSMid.Origin;
                IPoint3d origin2 = beam.PhysicalCSMid.Origin;
                transVector.Normalize();
                transVector.Multiply(dist / 2);
                origin1.Add(transVector);
                transVector.Normalize();
                transVector.Multiply(-dist / 2);
                origin2.Add(transVector);
                pIntersectionPoints.Add(origin1);
                pIntersectionPoints.Add(origin2);
            }
            if ((int)pIntersectionPoints.Count > 1)
            {
                pX1 = pIntersectionPoints[0];
                pX2 = pIntersectionPoints[(int)pIntersectionPoints.Count - 1];
            }
            else
            {
                return;
            }


            // Points are moved along the beam axis onto the cut plane, so a skewed end cut
            // measures the section as it lies on the cut face rather than square to the beam.
            pY1.Project((IPlane)pPlane, beam.PhysicalCSMid.XAxis);
            pY2.Project((IPlane)pPlane, beam.PhysicalCSMid.XAxis);
            pX1.Project((IPlane)pPlane, beam.PhysicalCSMid.XAxis);
            pX2.Project((IPlane)pPlane, beam.PhysicalCSMid.XAxis);

            double dYLength = 0;
            double dXLength = 0;

            dYLength = pY1.DistanceTo(pY2);
            dXLength = pX1.DistanceTo(pX2);

            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, out bIsMainBeamRotated, true);

            // When rotated, the Y extent becomes m_dBeamX and the Z extent m_dBeamY; otherwise the
            // reverse.
            if (bIsMainBeamRotated)
            {
                m_dBeamX = dYLength;
                m_dBeamY = dXLength;
            }
            else
            {
                m_dBeamX = dXLength;
                m_dBeamY = dYLength;
            }
        }

        /// <summary> Returns the X / vertical offset from the plate to the beam. </summary>
        /// <param name="beam"> The beam.  </param>
        /// <param name="rafter"> The rafter.  </param>
        /// <param name="dOffsetX"> The OffsetX. Return parameter.  </param>
        /// <param name="bBoltBearing4BeamNeeded"> If the normal end distance check for the beam is necessary. Return parameter. </param>
        private void getPlateXOffsetToBeam(IBeam beam, IBeam rafter, bool bUsedForPresize, out double dOffsetX, out bool bBoltBearing4BeamNeeded, out bool bInvertRowsInBoltPattern)
        {
            // All outputs default to zero or false, which is what callers get when the rafter has
            // no intersection points or the plate ends coincide with the rafter ends.
            bBoltBearing4BeamNeeded = false;
            bInvertRowsInBoltPattern = false;
            dOffsetX = 0;

            DSCGEOMCOMLib.Vector3d vDirection = new DSCGEOMCOMLib.Vector3d();

            DSCGEOMCOMLib.CS3d pCS;
            // The direction along which plate and rafter extents are compared comes from the
            // top-of-secondary CS: its Y axis when the rafter's notched cut normal is parallel to
            // it, else its negated Z axis.
            Utils.getCoordSystemForTopOfSecondary(rafter, beam, out pCS);

            ICS3d pCSRafterNotched;
            eBeamEnd eEnd;

            rafter.getCutOuterCS(true, beam, -1, out pCSRafterNotched, out eEnd, true);

            if (pCSRafterNotched.ZAxis.IsParallelWith((IVector3d)pCS.YAxis))
            {
                vDirection.setFrom(pCS.YAxis);
            }
            else
            {
                vDirection.setFrom(pCS.ZAxis);
                vDirection.Multiply(-1);
            }

            // The variable now holds the beam's notched cut CS, whose plane receives all
            // projections below.
            beam.getCutOuterCS(true, rafter, -1, out pCSRafterNotched, out eEnd, true);

            DSCGEOMCOMLib.plane pPlane = new DSCGEOMCOMLib.plane();
            pPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)pCSRafterNotched.Origin, (DSCGEOMCOMLib.Vector3d)pCSRafterNotched.ZAxis);

            ILine3d beamLine = (ILine3d)new DSCGEOMCOMLib.Line3d();
            IPoint3dArray pIntersectionPoints = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArray();
            // The rafter extent is taken where its unnotched body meets its own axis line. If
            // that throws, its start and end origins are used instead.
            try
            {
                IAstModeler checkingModel = rafter.getAstModeler(eBodyContext.eUnNotched);
                beamLine.CreateFromVectorAndPoint(rafter.PhysicalCSMid.Origin, rafter.PhysicalCSMid.XAxis);
                pIntersectionPoints = checkingModel.intersectWithLine(beamLine);
            }
            catch (Exception)
            {
                pIntersectionPoints.Add(rafter.PhysicalCSStart.Origin);
                pIntersectionPoints.Add(rafter.PhysicalCSEnd.Origin);
            }
            // After sorting along vDirection, index 0 is the lowest rafter point and the last
            // index the highest. An empty array returns with the defaults.
            Utils.SortPoints(ref pIntersectionPoints, (IVector3d)vDirection);
            if ((int)pIntersectionPoints.Count < 1)
            {
                return;
            }
            IPoint3d pPoint1 = pIntersectionPoints[0];
            IPoint3d pPoint2 = pIntersectionPoints[(int)pIntersectionPoints.Count - 1];

            IVector3d vProjection = beam.PhysicalCSMid.XAxis;

            pPoint1.Project((IPlane)pPlane, vProjection);
            pPoint2.Project((IPlane)pPlane, vProjection);

            int nPlateLayout = (int)Utils.getJointParameter(m_joint, "PlateLayout", 2);

            double dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
            double dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);

            double dPlateLength = (double)Utils.getJointParameter(m_joint, "PlateLength", 10.0);

            int nNumberOfBoltsInX = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInX", 2);

            double dIntermediateDistanceX = (double)Utils.getJointParameter(m_joint, "IntermediateDistanceX", 75.0);

            double dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);

            // Span between the outer X bolts, for example (3 - 1) × 75 = 150.
            double dTotalLengthX = (nNumberOfBoltsInX - 1) * dIntermediateDistanceX;

            IPoint3d pPoint3 = beam.PhysicalCSMid.Origin;
            IPoint3d pPoint4 = beam.PhysicalCSMid.Origin;
            double dOffsetXBeam = 0.0;
            double dOffsetXRafter = 0.0;

            // Plate half-extents on each side of the beam origin. Layout 0 example with span 150,
            // Projection2 40, Projection1 40 and Offset 5: beam side 75 + 40 - 5 = 110, rafter
            // side 75 + 40 + 5 = 120. Layout 1 uses half the plate length; other layouts use half
            // of m_dBeamX plus Projection2, which relies on getBoltPattern having run.
            if (nPlateLayout == 0)
            {
                dOffsetXBeam = dTotalLengthX / 2.0 + dProjection2 - dOffset;
                dOffsetXRafter = dTotalLengthX / 2.0 + dProjection1 + dOffset;
            }
            else if (nPlateLayout == 1)
            {
                dOffsetXBeam = dPlateLength / 2.0;
                dOffsetXRafter = dPlateLength / 2.0;
            }
            else
            {
                dOffsetXBeam = m_dBeamX / 2.0 + dProjection2;
                dOffsetXRafter = m_dBeamX / 2.0 + dProjection2;
            }

            DSCGEOMCOMLib.Vector3d vOffsetVector = new DSCGEOMCOMLib.Vector3d();

            // pPoint3 is moved forward by the beam-side extent along the direction projected into
            // the cut plane; pPoint4 is moved backward by the rafter-side extent. Both are then
            // projected onto the cut plane along the beam axis.
            vOffsetVector.setFrom(vDirection);
            vOffsetVector.Project(pPlane);
            vOffsetVector.Normalize();
            vOffsetVector.Multiply(dOffsetXBeam);

            pPoint3.Add((IVector3d)vOffsetVector);

            vOffsetVector.setFrom(vDirection);
            vOffsetVector.Normalize();
            vOffsetVector.Multiply(-dOffsetXRafter);

            pPoint4.Add((IVector3d)vOffsetVector);

            pPoint3.Project((IPlane)pPlane, vProjection);
            pPoint4.Project((IPlane)pPlane, vProjection);

            DSCGEOMCOMLib.Vector3d vAxisDir = new DSCGEOMCOMLib.Vector3d();

            // this direction will be either the beam.CSMid.YAxis or beam.CSMid.ZAxis

            bool bMainBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, out bMainBeamRotated, true);
            // The checking plane's normal is the beam's Z axis when rotated and its Y axis
            // otherwise. Projecting onto it puts all four points on one line for comparison.
            if (bMainBeamRotated)
            {
                vAxisDir.setFrom((DSCGEOMCOMLib.Vector3d)beam.PhysicalCSMid.ZAxis);
            }
            else
            {
                vAxisDir.setFrom((DSCGEOMCOMLib.Vector3d)beam.PhysicalCSMid.YAxis);
            }

            DSCGEOMCOMLib.plane CheckingPlane = new DSCGEOMCOMLib.plane();
            CheckingPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)beam.PhysicalCSMid.Origin, vAxisDir);

            // VerticalSawCut 1 changes both the presize extent of the rafter and the row-inversion
            // rule below.
            int nVerticalSawCut = (int)Utils.getJointParameter(m_joint, "VerticalSawCut", 0);

            IPoint3dArray newIntersectionPoints;

            double dVerticalOffset1 = 0.0;
            double dVerticalOffset2 = 0.0;

            // Only in presize with a vertical saw cut: pPoint2 is replaced by the farthest point
            // of the beam body along its base direction, projected onto the cut plane.
            if (bUsedForPresize == true && nVerticalSawCut == 1)
            {
                IVector3d vBaseDir = (IVector3d)new DSCGEOMCOMLib.Vector3d();

                if (bMainBeamRotated)
                {
                    vBaseDir.setFrom(beam.PhysicalCSMid.YAxis);
                }
                else
                {
                    vBaseDir.setFrom(beam.PhysicalCSMid.ZAxis);
                }
                try
                {
                    IAstModeler checkingModel = beam.getAstModeler((eBodyContext.eUnNotched | eBodyContext.eUnNotched));
                    beamLine.CreateFromVectorAndPoint(beam.PhysicalCSMid.Origin, vBaseDir);
                    pIntersectionPoints = checkingModel.intersectWithLine(beamLine);
                }
                catch (Exception)
                {
                    pIntersectionPoints.Clear();
                    double dist = 0;
                    if (bMainBeamRotated)
                    {
                        dist = m_ProfilesData[1].W;
                    }
                    else
                    {
                        dist = m_ProfilesData[1].H;
                    }
                    IVector3d transVector = vBaseDir;
                    IPoint3d origin1 = beam.PhysicalCSMid.Origin;
                    IPoint3d origin2 = beam.PhysicalCSMid.Origin;
                    transVector.Normalize();
                    transVector.Multiply(dist / 2);
                    origin1.Add(transVector);
                    transVector.Normalize();
                    transVector.Multiply(-dist / 2);
                    origin2.Add(transVector);
                    pIntersectionPoints.Add(origin1);
                    pIntersectionPoints.Add(origin2);
                }
                if ((int)pIntersectionPoints.Count > 1)
                {
                    Utils.SortPoints(ref pIntersectionPoints, (IVector3d)vDirection);
                    pPoint2.setFrom(pIntersectionPoints[(int)pIntersectionPoints.Count - 1]);
                    pPoint2.orthoProject((IPlane)pPlane);
                }
            }

            // Orthogonal projections remove any offset along the checking plane normal before
            // distances are measured.
            pPoint1.orthoProject((IPlane)CheckingPlane);
            pPoint2.orthoProject((IPlane)CheckingPlane);
            pPoint3.orthoProject((IPlane)CheckingPlane);
            pPoint4.orthoProject((IPlane)CheckingPlane);

            // The rafter ends are sorted first so pPoint1 is the lower and pPoint2 the upper end.
            // Adding the plate edge points and sorting again gives the overall lowest and highest
            // points.
            newIntersectionPoints = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArray();
            newIntersectionPoints.Add(pPoint1);
            newIntersectionPoints.Add(pPoint2);
            Utils.SortPoints(ref newIntersectionPoints, (IVector3d)vDirection);
            pPoint1.setFrom(newIntersectionPoints[0]);
            pPoint2.setFrom(newIntersectionPoints[1]);

            newIntersectionPoints.Add(pPoint3);
            newIntersectionPoints.Add(pPoint4);
            Utils.SortPoints(ref newIntersectionPoints, (IVector3d)vDirection);
            // Each offset is how far the outermost point lies beyond the rafter end on that side;
            // a plate edge inside the rafter extent gives 0 there.
            dVerticalOffset1 = pPoint1.DistanceTo(newIntersectionPoints[0]);
            dVerticalOffset2 = pPoint2.DistanceTo(newIntersectionPoints[(int)newIntersectionPoints.Count - 1]);

            // Both within 0.001 means the outermost points are the rafter ends, so no beam
            // edge-distance bearing is needed and the offset stays zero.
            if (Math.Abs(dVerticalOffset1) <= 0.001 && Math.Abs(dVerticalOffset2) <= 0.001)
            {
                return;
            }

            // When the lower side matches, the offset is taken on the upper side from pPoint2 to
            // pPoint4; otherwise it is measured from pPoint1 to pPoint3.
            if (Math.Abs(dVerticalOffset1) < 0.001)
            {
                dOffsetX = pPoint2.DistanceTo(pPoint4);
            }
            else
            {
                dOffsetX = pPoint1.DistanceTo(pPoint3);
            }
            // With a saw cut, rows are inverted when vDirection does not point the same way as the
            // rafter's unnotched cut normal within 0.01. Otherwise they are inverted when the
            // lower side matched, so edge distances stay on the right side.
            if (nVerticalSawCut == 1)
            {
                rafter.getCutOuterCS(false, beam, -1, out pCSRafterNotched, out eEnd, true);
                bInvertRowsInBoltPattern = !vDirection.IsCodirectionalWithTol((DSCGEOMCOMLib.Vector3d)pCSRafterNotched.ZAxis, 0.01);
            }
            else if (Math.Abs(dVerticalOffset1) < 0.001)
            {
                //invert rows - to leave edge distances on the right side
                bInvertRowsInBoltPattern = true;
            }


            // Reached only when some offset exists, so the callers then keep the beam bearing
            // check.
            bBoltBearing4BeamNeeded = true;
        }

        /// <summary> Computes the weld length considering the flange and the web separately. </summary>
        /// <param name="dLw_flange"> On flange weld length value.</param>
        /// <param name="dLw_web"> On web weld length value.</param>
        private void getWeldLength(IBeam beam, IBeam rafter, bool bUsedForPresize, out double dLw_flange, out double dLw_web)
        {
            // Both lengths start at 0; some branches return with only the web length set, leaving
            // the flange length at 0.
            dLw_flange = 0;
            dLw_web = 0;

            ICS3d cs;
            eBeamEnd end;

            // Plane of object 1's unnotched cut face; non-I perimeters are projected onto it.
            beam.getCutOuterCS(false, rafter, -1, out cs, out end, true);

            DSCGEOMCOMLib.plane RafterNotchPlane = new DSCGEOMCOMLib.plane();
            RafterNotchPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)cs.Origin, (DSCGEOMCOMLib.Vector3d)cs.ZAxis);

            int nPlateLayout = (int)Utils.getJointParameter(m_joint, "PlateLayout", 2);

            double dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);

            double dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
            double dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
            double dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 0.0);
            double dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);

            double dPlateLength = (double)Utils.getJointParameter(m_joint, "PlateLength", 10.0);

            int nNumberOfBoltsInX = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInX", 2);
            int nNumberOfBoltsInY = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInY", 2);
            double dIntermediateDistanceX = (double)Utils.getJointParameter(m_joint, "IntermediateDistanceX", 75.0);
            int nOnGaugeLine = (int)Utils.getJointParameter(m_joint, "OnGaugeLine", 1);
            double dInnerGaugeLine = 35.0;
            if (nOnGaugeLine == 1)
            {
                Utils.GetGaugeLinesDist((m_joint.InputObjects[0] as IBeam), out dInnerGaugeLine, false);
            }
            double dIntermediateDistanceY = (double)Utils.getJointParameter(m_joint, "IntermediateDistanceY", dInnerGaugeLine);

            // geometric dimensions from the profile data 

            double dWebHeight = 0;
            double dFlangeWidth = 0;
            double dFlangeThickness = 0;
            double dWebThickness = 0;

            // All dimensions come from profile 1, the member whose end is welded to the plate.
            dFlangeWidth = m_ProfilesData[1].W;
            dWebHeight = m_ProfilesData[1].H;
            dFlangeThickness = m_ProfilesData[1].tf;
            dWebThickness = m_ProfilesData[1].tw;

            // The ratio is the cosine of the deviation from a right angle. Perpendicular axes give
            // 1; axes at 60 degrees give cos 30° ≈ 0.866, which stretches a 300 web height to
            // about 346.4. Parallel axes would give 0, so values below 1e-6 fall back to 1.
            double dAngleRatio = Math.Abs(Math.Cos(Math.Abs((double)((DSCGEOMCOMLib.Vector3d)rafter.PhysicalCSMid.XAxis).GetAngle((DSCGEOMCOMLib.Vector3d)beam.PhysicalCSMid.XAxis) - Math.PI / 2.0)));
            if (dAngleRatio < 1e-6)
            {
                dAngleRatio = 1.0;
            }

            bool bMainBeamRotated;
            Utils.isMainBeamRotated(beam, rafter, out bMainBeamRotated, true);

            // Not rotated: plate extents run across the flange width, using the X bolt spacing.
            // The rotated branch below mirrors this with the Y spacing and the web height.
            if (!bMainBeamRotated)
            {
                double dTotalLengthX = (nNumberOfBoltsInX - 1) * dIntermediateDistanceX;

                double dOffsetXBeam = 0;
                double dOffsetXRafter = 0;

                // Same half-extent rules as getPlateXOffsetToBeam; for example 110 and 120 for
                // layout 0 with span 150, projections 40 and Offset 5.
                if (nPlateLayout == 0)
                {
                    dOffsetXBeam = dTotalLengthX / 2.0 + dProjection2 - dOffset;
                    dOffsetXRafter = dTotalLengthX / 2.0 + dProjection1 + dOffset;
                }
                else if (nPlateLayout == 1)
                {
                    dOffsetXBeam = dPlateLength / 2.0;
                    dOffsetXRafter = dOffsetXBeam;
                }
                else
                {
                    dOffsetXBeam = m_dBeamX / 2.0 + dProjection2;
                    dOffsetXRafter = dOffsetXBeam;
                }

                // The section is cut obliquely, so the depth and flange thickness measured along
                // the cut face grow by 1 / ratio.
                dWebHeight = dWebHeight / dAngleRatio;
                dFlangeThickness = dFlangeThickness / dAngleRatio;

                // Both plate halves reach at least half the flange width, within 0.0001, so the
                // plate covers the whole section and welds run all round it.
                if (dOffsetXBeam > dFlangeWidth / 2.0 || Math.Abs(dOffsetXBeam - dFlangeWidth / 2.0) < 0.0001)
                {
                    if (dOffsetXRafter > dFlangeWidth / 2.0 || Math.Abs(dOffsetXRafter - dFlangeWidth / 2.0) < 0.0001)
                    {
                        // Non-I sections use the perimeter of object 1's outer polygon at the cut,
                        // projected onto the cut plane, as the web weld, with no flange weld. No
                        // polygon leaves both lengths at 0.
                        if (m_ProfilesData[1].SectionShape != "I")
                        {
                            IPlane RafterNotchPlaneAfterShort = (IPlane)new DSCGEOMCOMLib.plane();
                            RafterNotchPlaneAfterShort.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);

                            IAugPolygonsArray pResFeatureLogVect = (m_joint.InputObjects[1] as IBeam).getOuterAugPolygonsAtPlane((eBodyContext)0, RafterNotchPlaneAfterShort,
                                RafterNotchPlaneAfterShort.PointOnPlane, 0.000001);

                            IAugPolygon3d augPoly = (IAugPolygon3d)new DSCGEOMCOMLib.AugPolygon3dClass();

                            if ((int)pResFeatureLogVect.Count != 0)
                            {
                                augPoly.setFrom(pResFeatureLogVect[0]);

                                augPoly.orthoProject((IPlane)RafterNotchPlane);

                                dLw_web = augPoly.Perimeter;
                            }

                            return;
                        }
                        // I-section all round. With h 300, tf 10, b 150 and tw 7: web 2 × (300 -
                        // 20) = 560, flange 2 × (300 - 7 + 20) = 626.
                        dLw_web = 2 * (dWebHeight - 2 * dFlangeThickness);
                        dLw_flange = 2 * (2 * dFlangeWidth - dWebThickness + 2 * dFlangeThickness);

                        return;
                    }
                }

                // Both halves inside half the flange width: only web welds over the plate extent
                // on both faces, for example 2 × (110 + 120) = 460.
                if (dOffsetXBeam < dFlangeWidth / 2.0 && dOffsetXRafter < dFlangeWidth / 2.0)
                {
                    dLw_web = 2 * (dOffsetXBeam + dOffsetXRafter);

                    return;
                }
                // Mixed case: one flange is welded, 2b - tw + 2tf, for example 300 - 7 + 20 = 313.
                if (m_ProfilesData[1].SectionShape == "I")
                {
                    dLw_flange = 2 * dFlangeWidth - dWebThickness + 2 * dFlangeThickness;
                }

                if (m_ProfilesData[1].SectionShape != "I")
                {
                    dFlangeThickness = 0;
                }
                // Each side adds its plate extent, capped at half the depth less the flange
                // thickness (0 for non-I). Example with h 300, tf 10, beam side 160 and rafter
                // side 50: 140 + 50 = 190, doubled to 380 for both web faces.
                if (dOffsetXBeam > dWebHeight / 2.0)
                {
                    dLw_web += dWebHeight / 2.0 - dFlangeThickness;
                }
                else
                {
                    dLw_web += dOffsetXBeam;
                }
                if (dOffsetXRafter > dWebHeight / 2.0)
                {
                    dLw_web += dWebHeight / 2.0 - dFlangeThickness;
                }
                else
                {
                    dLw_web += dOffsetXRafter;
                }

                dLw_web *= 2.0;
            }
            else
            {
                // Rotated case: the section is turned, so the Y bolt spacing and Projection3 and
                // Projection4 set the extents, compared against the web height.
                double dTotalLengthY = (nNumberOfBoltsInY - 1) * dIntermediateDistanceY;

                double dOffsetXBeam = 0;
                double dOffsetXRafter = 0;

                if (nPlateLayout == 0)
                {
                    dOffsetXBeam = dTotalLengthY / 2.0 + dProjection3;
                    dOffsetXRafter = dTotalLengthY / 2.0 + dProjection4;
                }
                else
                {
                    // Uses m_dPlateWidth from getBoltPattern, so a pattern must have been built
                    // first.
                    dOffsetXBeam = m_dPlateWidth / 2.0;
                    dOffsetXRafter = dOffsetXBeam;
                }

                // In this orientation the flange width and web thickness lie along the cut face
                // and are the ones stretched by 1 / ratio.
                dFlangeWidth = dFlangeWidth / dAngleRatio;
                dWebThickness = dWebThickness / dAngleRatio;


                if (dOffsetXBeam > dWebHeight / 2.0 || Math.Abs(dOffsetXBeam - dWebHeight / 2.0) < 0.0001)
                {
                    if (dOffsetXRafter > dWebHeight / 2.0 || Math.Abs(dOffsetXRafter - dWebHeight / 2.0) < 0.0001)
                    {
                        if (m_ProfilesData[1].SectionShape != "I")
                        {
                            IPlane RafterNotchPlaneAfterShort = (IPlane)new DSCGEOMCOMLib.plane();
                            RafterNotchPlaneAfterShort.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);

                            IAugPolygonsArray pResFeatureLogVect = (m_joint.InputObjects[1] as IBeam).getOuterAugPolygonsAtPlane((eBodyContext)0, RafterNotchPlaneAfterShort,
                                RafterNotchPlaneAfterShort.PointOnPlane, 0.000001);

                            IAugPolygon3d augPoly = (IAugPolygon3d)new DSCGEOMCOMLib.AugPolygon3dClass();

                            if ((int)pResFeatureLogVect.Count != 0)
                            {
                                augPoly.setFrom(pResFeatureLogVect[0]);

                                augPoly.orthoProject((IPlane)RafterNotchPlane);

                                dLw_web = augPoly.Perimeter;
                            }

                            return;
                        }
                        dLw_web = 2 * (dWebHeight - 2 * dFlangeThickness);
                        dLw_flange = 2 * (2 * dFlangeWidth - dWebThickness + 2 * dFlangeThickness);

                        return;
                    }
                }

                if (dOffsetXBeam < dWebHeight / 2.0 && dOffsetXRafter < dWebHeight / 2.0)
                {
                    dLw_web = 2 * (dOffsetXBeam + dOffsetXRafter);

                    return;
                }
                if (m_ProfilesData[1].SectionShape == "I")
                {
                    dLw_flange = 2 * dFlangeWidth - dWebThickness + 2 * dFlangeThickness;
                }

                if (m_ProfilesData[1].SectionShape != "I")
                {
                    dFlangeThickness = 0;
                }
                
                if (dOffsetXBeam > dWebHeight / 2.0)
                {
                    dLw_web += dWebHeight / 2.0 - dFlangeThickness;
                }
                else
                {
                    dLw_web += dOffsetXBeam;
                }
                if (dOffsetXRafter > dWebHeight / 2.0)
                {
                    dLw_web += dWebHeight / 2.0 - dFlangeThickness;
                }
                else
                {
                    dLw_web += dOffsetXRafter;
                }

                dLw_web *= 2.0;
            }
        }

        /// <summary> Performs bolt checking step; if tension is considered, the combined forces are checked as well. </summary>
        /// <param name="Report"> The calculation engine.  </param>
        /// <param name="BoltPattern"> Default bolt pattern generated by getRectangularBoltPattern.  </param>
        /// <param name="nTorsorsIndex"> The index of the load case.  </param>
        private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus eStatus;

            double[] dfPlatesThickness = new double[2];
            double[] dfPlatesFu = new double[2];

            // Index 0 is the plate and index 1 the member face from getMainBeamFaceThickness. Fu
            // for index 1 comes from profile 0's material.
            dfPlatesThickness[0] = m_dfPlateThickness;
            dfPlatesThickness[1] = getMainBeamFaceThickness();
            dfPlatesFu[0] = m_PlateMaterial.Fu;
            dfPlatesFu[1] = m_ProfilesData[0].Material.Fu;

            double dOffsetX;
            bool bBoltBearing4BeamNeeded, bInvertRowsInBoltPattern;
            // Object 1 is passed as the beam and object 0 as the rafter; false skips the saw-cut
            // presize adjustment.
            getPlateXOffsetToBeam(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, false, out dOffsetX, out bBoltBearing4BeamNeeded, out bInvertRowsInBoltPattern);

            // this is only valid because variable gage/penetration lines are not supported, either input default values
            // or automatic values are used
            if (bInvertRowsInBoltPattern)
            {
                // The rows are reversed in place, which is why CheckJoint rebuilds the pattern
                // before every load case.
                Array.Reverse(BoltPattern.IntermedDistRows, 0, BoltPattern.IntermedDistRows.Length);
            }

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

            BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(NAJoints.GableWallEndPlate, new UnitsManager(Joint.Units), Report,
            m_NAStandard, m_DesignSystem, BoltPattern, dfPlatesFu, dfPlatesThickness, true, 0.0);

            // Vertical offsets are zero while the preconditions are verified; the real offset of
            // object 1 is applied afterwards for the strength checks.
            BoltsCheck.BoltVerticalTopOffset[0] = 0;
            BoltsCheck.BoltVerticalTopOffset[1] = 0;
            BoltsCheck.ThreadCondition = m_BoltThreadCondition;

            BoltsCheck.BoltStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltType", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            BoltsCheck.BoltMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            BoltsCheck.SecBeamWidth = m_ProfilesData[1].W;
            BoltsCheck.VerfiyConditions = false;

            // A failed precondition sets CHECK, but the strength checks below still run so their
            // chapters appear in the report.
            eStatus = (BoltsCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            BoltsCheck.BoltVerticalTopOffset[1] = -dOffsetX;
            BoltsCheck.SkipBoltEdgeDistanceBearing4Beam = false;

            // No offset beyond the rafter means the beam edge-distance bearing check is skipped.
            if (!bBoltBearing4BeamNeeded)
            {
                BoltsCheck.SkipBoltEdgeDistanceBearing4Beam = true;
            }

            // Zero or compressive projected axial force makes the bolts carry shear only.
            if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            {
                BoltsCheck.OnlyShearForceExists = true;
            }

            // Only the first failure decides the status; later checks still run for the report but
            // cannot raise it back to OK.
            if (eStatus == eJointStatus.eJointStatus_OK)
            {
                eStatus = (BoltsCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                BoltsCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0);
            }

            // Tension present: bolts are also verified for combined tension and shear using both
            // projected forces.
            if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            {
                if (eStatus == eJointStatus.eJointStatus_OK)
                {
                    eStatus = (BoltsCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    BoltsCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                }
            }

            return eStatus;
        }

        /// <summary> Presizes the bolts.  </summary>
        /// <param name="Report"> The calculation engine.  </param>
        /// <param name="BoltPattern"> Default bolt pattern generated by getRectangularBoltPattern.  </param>
        /// <param name="nTorsorsIndex"> The index of the load case.</param>
        private eJointStatus presizeBolts(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Starts at CHECK so the loop runs at least once. The starting diameter and X bolt
            // count are remembered so they can be restored if no diameter passes.
            eJointStatus eStatus = eJointStatus.eJointStatus_CHECK;

            double[] dfPlatesThickness = new double[2];
            double[] dfPlatesFu = new double[2];

            int nInitialNumberOfBoltsInX = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInX", 2);
            double dInitialBoltDiameter = m_dfBoltDiameter;
            string sBoltType = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltType", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltAssembly = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltAssembly", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string sBoltGrade = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            dfPlatesThickness[0] = m_dfPlateThickness;
            dfPlatesThickness[1] = getMainBeamFaceThickness();

            dfPlatesFu[0] = m_PlateMaterial.Fu;
            dfPlatesFu[1] = m_ProfilesData[0].Material.Fu;

            bool bStop = true;

            // Attempts are written to a scratch report; only its last chapter and capacities are
            // copied into Report at the end.
            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            // Repeats while the check fails and bStop stays true; bStop is set by
            // getNextAvailableBoltDiameter on each failed attempt.
            while ((eStatus != eJointStatus.eJointStatus_OK) & bStop)
            {
                // The pattern is rebuilt from joint parameters, so the BoltDiameter written at the
                // end of a failed attempt is what this attempt uses.
                getBoltPattern(out BoltPattern, false);

                TempReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                // Capacities are reset per attempt so the values copied at the end belong to the
                // final attempt only.
                TempReport.ConnectionCapacity.resetValues();
                double dOffsetX;
                bool bBoltBearing4BeamNeeded, bInvertRowsInBoltPattern;
                getPlateXOffsetToBeam(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, true, out dOffsetX, out bBoltBearing4BeamNeeded, out bInvertRowsInBoltPattern);

                // this is only valid because variable gage/penetration lines are not supported, either input default values
                // or automatic values are used
                if (bInvertRowsInBoltPattern)
                {
                    Array.Reverse(BoltPattern.IntermedDistRows, 0, BoltPattern.IntermedDistRows.Length);
                }

                // perform the minimum edge dist bearing check in presize
                BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(NAJoints.GableWallEndPlate, new UnitsManager(Joint.Units), TempReport,
                m_NAStandard, m_DesignSystem, BoltPattern, dfPlatesFu, dfPlatesThickness, false, 0.0);

                BoltsCheck.UsedForChecking = false;
                BoltsCheck.BoltVerticalTopOffset[0] = 0;
                BoltsCheck.BoltVerticalTopOffset[1] = 0;

                BoltsCheck.ThreadCondition = m_BoltThreadCondition;

                BoltsCheck.BoltStandard = sBoltType;
                BoltsCheck.BoltMaterial = sBoltGrade;
                BoltsCheck.SecBeamWidth = m_ProfilesData[1].W;
                BoltsCheck.VerfiyConditions = false;

                eStatus = (BoltsCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                BoltsCheck.BoltVerticalTopOffset[1] = -dOffsetX;

                if (!bBoltBearing4BeamNeeded)
                {
                    // In presize, skipping beam bearing is done by checking a single connected
                    // object instead of setting SkipBoltEdgeDistanceBearing4Beam.
                    BoltsCheck.NumberOfConnObjs = 1;
                }

                if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    BoltsCheck.OnlyShearForceExists = true;
                }

                if (eStatus == eJointStatus.eJointStatus_OK)
                {
                    eStatus = (BoltsCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    BoltsCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0);
                }

                if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    if (eStatus == eJointStatus.eJointStatus_OK)
                    {
                        eStatus = (BoltsCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    }
                    else
                    {
                        BoltsCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                    }
                }

                if (eStatus != eJointStatus.eJointStatus_OK)
                {
                    // The next diameter after the current one is written to the joint and to
                    // m_dfBoltDiameter, so the following attempt checks it.
                    double dLastBoltDiameter = m_dfBoltDiameter;
                    // we have to change the bolt diameter in this case
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltType, sBoltAssembly, sBoltGrade, dLastBoltDiameter, out bStop);

                    Joint.SetJointParam(BoltPattern.BoltDiameter, "BoltDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            // the presize failed: restore the initial values and check them again
            if (eStatus != eJointStatus.eJointStatus_OK)
            {
                // No diameter passed: the starting diameter and bolt count are written back and
                // checked once more, so the report shows the result for the unchanged input.
                Joint.SetJointParam(dInitialBoltDiameter, "BoltDiameter");
                m_dfBoltDiameter = dInitialBoltDiameter;
                Joint.SetJointParam(nInitialNumberOfBoltsInX, "NumberOfBoltsInX");
                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                           
                getBoltPattern(out BoltPattern, false);

                TempReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                double dOffsetX;
                bool bBoltBearing4BeamNeeded, bInvertRowsInBoltPattern;
                getPlateXOffsetToBeam(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, true, out dOffsetX, out bBoltBearing4BeamNeeded, out bInvertRowsInBoltPattern);

                // this is only valid because variable gage/penetration lines are not supported, either input default values
                // or automatic values are used
                if (bInvertRowsInBoltPattern)
                {
                    Array.Reverse(BoltPattern.IntermedDistRows, 0, BoltPattern.IntermedDistRows.Length);
                }

                // perform the minimum edge dist bearing check in presize
                BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(NAJoints.GableWallEndPlate, new UnitsManager(Joint.Units), TempReport,
                m_NAStandard, m_DesignSystem, BoltPattern, dfPlatesFu, dfPlatesThickness, false, 0.0);

                BoltsCheck.UsedForChecking = false;
                BoltsCheck.BoltVerticalTopOffset[0] = 0;
                BoltsCheck.BoltVerticalTopOffset[1] = 0;

                BoltsCheck.ThreadCondition = m_BoltThreadCondition;

                BoltsCheck.BoltStandard = sBoltType;
                BoltsCheck.BoltMaterial = sBoltGrade;
                BoltsCheck.SecBeamWidth = m_ProfilesData[1].W;
                BoltsCheck.VerfiyConditions = false;

                eStatus = (BoltsCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                BoltsCheck.BoltVerticalTopOffset[1] = -dOffsetX;

                if (!bBoltBearing4BeamNeeded)
                {
                    BoltsCheck.NumberOfConnObjs = 1;
                }

                if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    BoltsCheck.OnlyShearForceExists = true;
                }

                if (eStatus == eJointStatus.eJointStatus_OK)
                {
                    eStatus = (BoltsCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    BoltsCheck.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0);
                }

                if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    if (eStatus == eJointStatus.eJointStatus_OK)
                    {
                        eStatus = (BoltsCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    }
                    else
                    {
                        BoltsCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                    }
                }
            }
            else
            {
                // Success: the accepted diameter is saved on the joint for later checks and for
                // the situation.
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                Joint.SetJointParam(m_dfBoltDiameter, "BoltDiameter"); // save new bolt diameter
            }

            // Report gets an empty bolt chapter that is then replaced by the last scratch chapter,
            // so failed attempts do not appear.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            return eStatus;
        }

        /// <summary> Checks the plate for bearing, yielding and rupture. </summary>
        /// <param name="Report"> The calculation engine.  </param>
        /// <param name="BoltPattern"> Default bolt pattern generated by getRectangularBoltPattern.  </param>
        private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus eStatus;

            // Thickness of profile 1's web or flange, depending on orientation, as returned by
            // getMainBeamFaceThickness.
            double dfBeamWebThickness = getMainBeamFaceThickness();

            double dfBeamWidth;
            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bIsMainBeamRotated, true);

            // Width passed to the plate check: profile 1's H when rotated, its W otherwise.
            if (bIsMainBeamRotated)
            {
                dfBeamWidth = m_ProfilesData[1].H;
            }
            else
            {
                dfBeamWidth = m_ProfilesData[1].W;
            }

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);

            // Plate length and width are the sums from the last getBoltPattern call, so the
            // pattern and these fields must come from the same call.
            EndPlateStrengthCheck PlateCheck = new EndPlateStrengthCheck(NAJoints.GableWallEndPlate, new UnitsManager(Joint.Units), Report, m_NAStandard,
                BoltPattern, m_DesignSystem, m_dfPlateThickness, dfBeamWebThickness, m_dPlateLength, m_dPlateWidth, m_PlateMaterial, dfBeamWidth, 0.0);

            // The plate is checked against the projected shear only.
            if (PlateCheck.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
            {
                eStatus = eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                eStatus = eJointStatus.eJointStatus_OK;
            }

            return eStatus;
        }

        /// <summary> Presizes the plate for bearing, yielding and rupture. </summary>
        /// <param name="Report"> The calculation engine.  </param>
        /// <param name="BoltPattern"> Default bolt pattern generated by getRectangularBoltPattern.  </param>
        private eJointStatus presizePlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // The starting thickness is kept so it can be restored and compared afterwards.
            eJointStatus eStatus = eJointStatus.eJointStatus_UNKNOWN;

            double dPrevPlateThickness = m_dfPlateThickness;

            double dfBeamWebThickness = getMainBeamFaceThickness();

            double dfBeamWidth;
            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bIsMainBeamRotated, true);

            if (bIsMainBeamRotated)
            {
                dfBeamWidth = m_ProfilesData[1].H;
            }
            else
            {
                dfBeamWidth = m_ProfilesData[1].W;
            }

            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            // Up to 10 attempts, adding 1.0 (metric) or 1.5875 after each failure. For example, 8
            // failing three times and then passing ends at 11 in metric.
            for (int i = 0; eStatus != eJointStatus.eJointStatus_OK && i < 10; i++)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck PlateCheck = new EndPlateStrengthCheck(NAJoints.GableWallEndPlate, new UnitsManager(Joint.Units), TempReport, m_NAStandard,
                BoltPattern, m_DesignSystem, m_dfPlateThickness, dfBeamWebThickness, m_dPlateLength, m_dPlateWidth, m_PlateMaterial, dfBeamWidth, 0.0);

                eStatus = (PlateCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (eStatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        m_dfPlateThickness += 1.0;
                    }
                    else
                    {
                        m_dfPlateThickness += 1.5875;
                    }
                }
            }


            // No attempt passed: the starting thickness is written back and checked once more so
            // the report reflects it.
            if (eStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dPrevPlateThickness, "PlateThickness");
                m_dfPlateThickness = dPrevPlateThickness;

                TempReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck PlateCheck = new EndPlateStrengthCheck(NAJoints.GableWallEndPlate, new UnitsManager(Joint.Units), TempReport, m_NAStandard,
                BoltPattern, m_DesignSystem, m_dfPlateThickness, dfBeamWebThickness, m_dPlateLength, m_dPlateWidth, m_PlateMaterial, dfBeamWidth, 0.0);

                eStatus = (PlateCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // The accepted thickness is saved. A change triggers a full repeat in PresizeJoint
                // because the bolt checks of this pass used the old thickness.
                Joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dPrevPlateThickness))
                {
                    m_bRedoAllChecking = true;
                }
            }

            // Only the last scratch chapter replaces the new plate chapter in Report, as in
            // presizeBolts.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            return eStatus;

        }

        /// <summary> Checks the weld with shear and normal stress. </summary>
        /// <param name="Report"> The calculation engine.  </param>
        private eJointStatus checkWeld(JointDesignReport Report, int nTorsorsIndex)
        {
            // The top flange thickness parameter stands for the flange welds; both fall back to
            // m_dfDefaultWeldThickness.
            double dWeldThicknessEndPlateWeb = (double)Utils.getJointParameter(m_joint, "WeldThicknessEndPlateWeb", m_dfDefaultWeldThickness);
            double dWeldThicknessEndPlateFlange = (double)Utils.getJointParameter(m_joint, "WeldThicknessEndPlateFlangeTop", m_dfDefaultWeldThickness);

            int numWelds = 1;

            double[] platesThicknesses = new double[2];
            double[] platesFus = new double[2];

            // Fills the weld length fields from the current geometry and plate extents.
            getWeldLength(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, false, out m_dfWeldLengthOnFlange, out m_dfWeldLengthOnWeb);
            platesThicknesses[0] = m_dfPlateThickness;
            // The base metals are the plate and profile 1's web.
            platesThicknesses[1] = m_ProfilesData[1].tw;

            platesFus[0] = m_PlateMaterial.Fu;
            platesFus[1] = m_ProfilesData[1].Material.Fu;

            
            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);

            // The web weld is the main weld and the flange weld is added below as the additional
            // length and size; one weld is counted.
            WeldStrengthCheck WeldCheck = new WeldStrengthCheck(
                NAJoints.GableWallEndPlate,
                new UnitsManager(Joint.Units),
                Report,
                m_NAStandard,
                m_DesignSystem,
                m_dfWeldLengthOnWeb,
                dWeldThicknessEndPlateWeb,
                m_dfFEXX,
                numWelds,
                platesThicknesses,
                platesFus,
                true);

            WeldCheck.WeldLengthAdditional = m_dfWeldLengthOnFlange;
            WeldCheck.WeldThicknessAdditional = dWeldThicknessEndPlateFlange;
            WeldCheck.doCheckMaxWeldSize = false;
            WeldCheck.StrengthCheck1Obj = true;

            // Resultant of the unprojected axial and shear forces, for example P 30 and V 40 give
            // 50.
            double dfTmpResultant = Math.Pow((m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]), 0.5);
            eJointStatus eStatus = (WeldCheck.Check(dfTmpResultant) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Sizes are recorded once, for load case 0, for the summary list cleared by
            // GenerateReportDescription.
            if (nTorsorsIndex == 0)
            {
                WeldInfo weldInfo = new WeldInfo();
                weldInfo.Name = Prompts.Instance["JCheck_WeldVer_OnFlange"];
                weldInfo.Thickness = dWeldThicknessEndPlateFlange;
                m_WeldsThickness.Add(weldInfo);

                weldInfo = new WeldInfo();
                weldInfo.Name = Prompts.Instance["JCheck_WeldVer_OnWeb"];
                weldInfo.Thickness = dWeldThicknessEndPlateWeb;
                m_WeldsThickness.Add(weldInfo);
            }
            return eStatus;
        }

        /// <summary> Presize welds.  </summary>
        /// <param name="Report"> The calculation report.  </param>
        private eJointStatus presizeWeld(JointDesignReport Report, int nTorsorsIndex)
        {
            eJointStatus eStatus = eJointStatus.eJointStatus_UNKNOWN;

            // Same unprojected resultant as checkWeld.
            double dfTmpResultant = Math.Pow(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex], 0.5);

            double dWeldThicknessEndPlateWeb = (double)Utils.getJointParameter(m_joint, "WeldThicknessEndPlateWeb", m_dfDefaultWeldThickness);
            double dWeldThicknessEndPlateFlange = (double)Utils.getJointParameter(m_joint, "WeldThicknessEndPlateFlangeTop", m_dfDefaultWeldThickness);

            // Starting sizes kept for restoring if presizing fails.
            double dWeldThicknessEndPlateWebInit = dWeldThicknessEndPlateWeb;
            double dWeldThicknessEndPlateFlangeInit = dWeldThicknessEndPlateFlange;

            getWeldLength(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, true, out m_dfWeldLengthOnFlange, out m_dfWeldLengthOnWeb);

            int numWelds = 1;

            double[] platesThicknesses = new double[2];
            double[] platesFus = new double[2];

            platesThicknesses[0] = m_dfPlateThickness;
            platesThicknesses[1] = m_ProfilesData[1].tw;

            platesFus[0] = m_PlateMaterial.Fu;
            platesFus[1] = m_ProfilesData[1].Material.Fu;


            //Compute minimum weld thickness
            double minimum;
            // Minimum size from the resultant over the web weld length. LRFD example: resultant
            // 100000, FEXX 400, length 200 gives 100000 / (0.75 × 0.6 × 400 × 0.7071 × 200) ≈
            // 3.93. ASD with Omega 2 gives 100000 / (0.6 × 400 × 0.7071 × 200 / 2) ≈ 5.89.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dNw = 0.75;
                minimum = dfTmpResultant / (dNw * numWelds * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * m_dfWeldLengthOnWeb);
            }
            else
            {
                double dOmega_Lw = 2.00;
                minimum = dfTmpResultant / (numWelds * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * m_dfWeldLengthOnWeb / dOmega_Lw);
            }

            // Both sizes are raised to at least the minimum before the loop, so the loop starts
            // from a size the web weld alone could carry.
            if (dWeldThicknessEndPlateWeb < minimum)
            {
                dWeldThicknessEndPlateWeb = minimum;
            }

            if (dWeldThicknessEndPlateFlange < minimum)
            {
                dWeldThicknessEndPlateFlange = minimum;
            }

            int i = 0;
            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");
            // Up to 10 attempts; i is kept outside the loop so its parity drives the alternation
            // below.
            for (; eStatus != eJointStatus.eJointStatus_OK && i < 10; i++)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldCheck = new WeldStrengthCheck(
                    NAJoints.GableWallEndPlate,
                    new UnitsManager(Joint.Units),
                    TempReport,
                    m_NAStandard,
                    m_DesignSystem,
                    m_dfWeldLengthOnWeb,
                    dWeldThicknessEndPlateWeb,
                    m_dfFEXX,
                    numWelds,
                    platesThicknesses,
                    platesFus,
                    true);

                WeldCheck.WeldLengthAdditional = m_dfWeldLengthOnFlange;
                WeldCheck.WeldThicknessAdditional = dWeldThicknessEndPlateFlange;
                WeldCheck.doCheckMaxWeldSize = false;
                WeldCheck.StrengthCheck1Obj = true;

                eStatus = (WeldCheck.Check(dfTmpResultant) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (eStatus != eJointStatus.eJointStatus_OK)
                {
                    // Failed attempts alternate when a flange weld exists: even i raises the web
                    // weld, odd i the flange weld, by 1.0 in metric and 1.5875 otherwise. Without
                    // a flange weld only the web grows.
                    if (i % 2 == 1 && m_dfWeldLengthOnFlange > 0 && !Utils.Equals(m_dfWeldLengthOnFlange, 0.0))
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            dWeldThicknessEndPlateFlange += 1.0;
                        }
                        else
                        {
                            dWeldThicknessEndPlateFlange += 1.5875;
                        }
                    }
                    else
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            dWeldThicknessEndPlateWeb += 1.0;
                        }
                        else
                        {
                            dWeldThicknessEndPlateWeb += 1.5875;
                        }
                    }
                }
            }

            // No attempt passed: the starting sizes are written back, bottom flange included, and
            // checked once more for the report.
            if (eStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dWeldThicknessEndPlateWebInit, "WeldThicknessEndPlateWeb");
                Joint.SetJointParam(dWeldThicknessEndPlateFlangeInit, "WeldThicknessEndPlateFlangeTop");
                Joint.SetJointParam(dWeldThicknessEndPlateFlangeInit, "WeldThicknessEndPlateFlangeBottom");
                dWeldThicknessEndPlateWeb = dWeldThicknessEndPlateWebInit;
                dWeldThicknessEndPlateFlange = dWeldThicknessEndPlateFlangeInit;

                TempReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldCheck = new WeldStrengthCheck(
                    NAJoints.GableWallEndPlate,
                    new UnitsManager(Joint.Units),
                    TempReport,
                    m_NAStandard,
                    m_DesignSystem,
                    m_dfWeldLengthOnWeb,
                    dWeldThicknessEndPlateWebInit,
                    m_dfFEXX,
                    numWelds,
                    platesThicknesses,
                    platesFus,
                    true);

                WeldCheck.WeldLengthAdditional = m_dfWeldLengthOnFlange;
                WeldCheck.WeldThicknessAdditional = dWeldThicknessEndPlateFlangeInit;
                WeldCheck.doCheckMaxWeldSize = false;
                WeldCheck.StrengthCheck1Obj = true;

                eStatus = (WeldCheck.Check(dfTmpResultant) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // The same flange size is written to both the top and bottom flange parameters.
                Joint.SetJointParam(dWeldThicknessEndPlateWeb, "WeldThicknessEndPlateWeb");
                Joint.SetJointParam(dWeldThicknessEndPlateFlange, "WeldThicknessEndPlateFlangeTop");
                Joint.SetJointParam(dWeldThicknessEndPlateFlange, "WeldThicknessEndPlateFlangeBottom");
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            // Records the final sizes, or the restored starting sizes after a failure, for load
            // case 0 only.
            if (nTorsorsIndex == 0)
            {
                WeldInfo weldInfo = new WeldInfo();
                weldInfo.Name = Prompts.Instance["JCheck_WeldVer_OnFlange"];
                weldInfo.Thickness = dWeldThicknessEndPlateFlange;
                m_WeldsThickness.Add(weldInfo);

                weldInfo = new WeldInfo();
                weldInfo.Name = Prompts.Instance["JCheck_WeldVer_OnWeb"];
                weldInfo.Thickness = dWeldThicknessEndPlateWeb;
                m_WeldsThickness.Add(weldInfo);
            }

            return eStatus;
        }

        /// <summary> Checks the axial force. </summary>
        /// <param name="Report"> The calculation engine.  </param>
        private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bPryingCheck, int nTorsorsIndex)
        {
            // Bolt norm and grade from joint parameters, with the defaults used elsewhere for
            // missing values.
            string sBoltStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltType", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            double dfAttachedBeamThickness = m_ProfilesData[1].tw;

            // The plate, profile 1's web thickness and the pattern as passed are used; in
            // CheckJoint that pattern may already have its rows reversed by checkBolts.
            AxialLoadCheck AxialCheck = new AxialLoadCheck(new UnitsManager(Joint.Units), Report, m_NAStandard, BoltPattern, null, m_dfPlateThickness, m_PlateMaterial, sBoltStandard, sBoltMaterial, dfAttachedBeamThickness);
            AxialCheck.PryingCheck = bPryingCheck;
            AxialCheck.ObjectStrengthOnAxialLoad = false;
            AxialCheck.ObjectIsPlate = true;

            // Checked against the projected axial force; callers only get here when it is
            // positive.
            if (AxialCheck.Check(m_dfP_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary> Check the profile strength that is connected to the base attachment. </summary>
        /// <param name="Report"> Calculation report.</param>
        private void checkSecondaryBeamProfile(JointDesignReport Report)
        {
            // Strength of profile 1 is added to the report, but its result does not change the
            // joint status.
            ProfileStrengthCheck ObjectStrengthChecking = new ProfileStrengthCheck(new UnitsManager(Joint.Units), Report, m_ProfilesData[1]);
            ObjectStrengthChecking.Check();
        }

        private double getMainBeamFaceThickness()
        {
            // Returns profile 1's web thickness when rotated and its flange thickness otherwise;
            // checkBolts, presizeBolts and the plate methods use it as the member face thickness.
            bool bMainBeamXDir;
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bMainBeamXDir, true);
            if (bMainBeamXDir)
            {
                return m_ProfilesData[1].tw;
            }
            else
            {
                return m_ProfilesData[1].tf;
            }
        }

        /// <summary> Sets the default values and performs preliminary checks when one analyses the joint . </summary>
        /// <param name="bUsedForChecking"> True when the values are used for checking, false for presizing.  </param>
        /// <param name="bShowLoadCaseName"> Whether the load case names are shown. Return parameter. </param>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sWeldElectrode;

            int nStandard;

            int nMomentType;
            int nLCET;

            int nUFLType; // unfactored or factored

            // Configuration values serve as defaults; the per-joint module data read below takes
            // precedence.
            AstorJC.Instance.getConfigurationData(1, out sWeldElectrode, out nStandard, out m_nDefaultUniformLoad, out nUFLType, out nMomentType, out m_nBoltCheckMethod);

            // Each value is read from the joint's module data, with the configuration value passed
            // as the default.
            nStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFLType);
            sWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            nLCET = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);

            m_nBoltCheckMethod = 0;

            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // 0 lets the bolt check figure out the thread condition; any other value assumes
            // threads in the shear plane.
            if (nLCET == 0)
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

            // 0 gives LRFD, any other stored value ASD.
            if (nStandard == 0)
            {
                m_NAStandard = NAStandard.LRFD;
            }
            else
            {
                m_NAStandard = NAStandard.ASD;
            }

            if (nReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            }
            else
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
            }

            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Weld electrode strength follows the electrode name chosen above.
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrode);

            // Defaults to 1 (automatic uniform load) unless the joint uses detailed torsors; a
            // stored AutomaticValues entry overrides either.
            int nUseSpecificEfforts = 1;
            if (m_joint.UseDetailedTorsors)
            {
                nUseSpecificEfforts = 0;
            }
            nUseSpecificEfforts = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nUseSpecificEfforts);

            double dVmiddle;
            // Uniform-load efforts are computed for both branches, although only the automatic
            // branch reads them.
            Utils.getBeamUniformLoadEffort(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dVmiddle);

            // Automatic mode: one load case with shear and moment from the uniform-load results
            // and no axial force.
            if (nUseSpecificEfforts == 1)
            {
                bShowLoadCaseName = false;

                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfM = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];

                // DefaultUniformLoad 0 uses m_dfVR. Otherwise UFLType 0 selects m_dfTRPlastic and
                // other values m_dfTRElastic.
                if (m_nDefaultUniformLoad == 0)
                {
                    m_dfV[0] = m_dfVR;
                }
                else
                {
                    if (nUFLType == 0)
                    {
                        m_dfV[0] = m_dfTRPlastic;
                    }
                    else
                    {
                        m_dfV[0] = m_dfTRElastic;
                    }
                }

                // MomentType 0 selects the plastic moment, other values the elastic one.
                if (nMomentType == 0)
                {
                    m_dfM[0] = m_dfMPlastic;
                }
                else
                {
                    m_dfM[0] = m_dfMElastic;
                }

                m_dfP[0] = 0.0;
            }
            else
            {
                // Load-case mode: the forces and case names come from the joint's loading cases.
                bShowLoadCaseName = true;

                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV,
                    out m_sCaseName, (int)CasesType.Simple);

                // Projected arrays are sized to the case count so the loop below can fill one
                // entry per case.
                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];

                // A single case whose name starts with SimpleMax is treated like the automatic
                // case and its name is hidden.
                if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                {
                    bShowLoadCaseName = false;
                }
            }

            // Each case's V and P are projected for this geometry, with object 1 passed first.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Utils.getCombinedForcesForGableWallEP(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, m_dfV[i], m_dfP[i], out m_dfV_proj[i], out m_dfP_proj[i]);
            }

            IPoint3d pPoint;
            Utils.getIntersectionPoint(m_joint.InputObjects, out pPoint, null);

            // take the dimensions from the cs at the end

            ICS3d cs;
            eBeamEnd end;

            (m_joint.InputObjects[1] as IBeam).getCutOuterCS(true, m_joint.InputObjects[0] as IBeam, -1, out cs, out end, true);

            // The profile of object 1 is taken one plate thickness back from its cut face along
            // the cut normal, for example 8 behind it with the default thickness.
            double plateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", 8.0);
            IPoint3d endPoint;
            Utils.movePoint(cs.Origin, cs.ZAxis, -plateThickness, out endPoint);

            // Replaced on every call, so the geometry and check helpers always see the current
            // members.
            m_ProfilesData = new ProfileData[2];
            m_ProfilesData[0] = new ProfileData(m_joint.InputObjects[0] as IBeam, pPoint);
            m_ProfilesData[1] = new ProfileData(m_joint.InputObjects[1] as IBeam, endPoint);

            if (bUsedForChecking)
            {
                string platesMaterial = "ASTMA36";

                for (int i = 0; i < (int)m_joint.CreatedObjects.Count; ++i)
                {
                    // The first created object whose role is Endplate supplies the material;
                    // without one, ASTMA36 is used.
                    if ((m_joint.CreatedObjects[i].RoleObject as IRole).Name.ToString() == "Endplate")
                    {
                        platesMaterial = (m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
                        break;
                    }

                }

                m_PlateMaterial = new Material(platesMaterial);
            }
            else
            {
                // Presizing uses the default plate material.
                m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            }

            // Defaults for weld size and hole tolerance, read fresh on each call.
            m_dfDefaultWeldThickness = (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            m_dfHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            // Working bolt diameter and plate thickness are reset from the joint parameters,
            // discarding values left by a previous presize run in memory.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", 8.0);
        }

        /// <summary> Set the presize values for the begin of presizing. </summary>
        /// <param name="BoltPattern"> Default bolt pattern generated by getRectangularBoltPattern.</param>
        private void SetPresizeValues(out RectangularBoltPattern BoltPattern)
        {
            // Default diameter and maximum bolt count are looked up by the mapped nominal depth of
            // object 1.
            double dDefaultDiameter = 0;

            double dProfileHeight = Utils.getMappedNominalDepth(m_joint.InputObjects[1] as IBeam, m_DesignSystem);

            int nMaximumNumberOfBolts = 0;
            double dMinEdgeDist;

            // Only when the lookup succeeds: the default diameter is written to the joint and to
            // m_dfBoltDiameter.
            if (AstorJC.Instance.getGeneralPresizeValues(dProfileHeight, out dDefaultDiameter, out nMaximumNumberOfBolts, out dMinEdgeDist))
            {
                Joint.SetJointParam(dDefaultDiameter, "BoltDiameter");
                m_dfBoltDiameter = dDefaultDiameter;

                int nNumberOfBoltsInX = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsInX", 2);
                // When the maximum exceeds the current X bolt count, the current NumberOfBoltsInX
                // value is stored on the joint.
                if (nMaximumNumberOfBolts > nNumberOfBoltsInX)
                {
                    Joint.SetJointParam(nNumberOfBoltsInX, "NumberOfBoltsInX");
                }
            }

            // Situation parameters for bolt type, grade, assembly and diameter are applied after
            // the default diameter, so a situation diameter can replace it.
            setSituationPresizeValues();

            // Rereads the diameter so the field matches the joint after the situation parameters,
            // then builds the starting pattern from the updated parameters.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", m_dfBoltDiameter);
            getBoltPattern(out BoltPattern, false);
        }

        /// <summary> SetPresizeValues helper method </summary>
        private void setSituationPresizeValues()
        {
            // Applies the situation values of these four bolt parameters to the joint;
            // presizeBolts and getBoltPattern read them afterwards.
            Utils.useSituationParameter(m_joint, "BoltType");
            Utils.useSituationParameter(m_joint, "BoltGrade");
            Utils.useSituationParameter(m_joint, "BoltAssembly");
            Utils.useSituationParameter(m_joint, "BoltDiameter");
        }

        #endregion
    }
}
