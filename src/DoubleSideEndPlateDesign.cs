/*
 * Checks and presizes a joint where one main beam (input object 0) carries two secondary beams
 * (input objects 1 and 2), each fastened through its own end plate, and writes conclusion and
 * detailed reports. setDefaultValues must run first, because it loads settings, forces, profile
 * data and plate sizes into the fields that every check reads. CheckJoint then runs, for each pair
 * of load cases, one bolt check shared by both plates and, for each side, profile, plate, coped
 * web, weld and tension checks. PresizeJoint picks gauge values, grows bolt diameter, plate
 * thickness and weld sizes, writes them back as joint parameters, and repeats while a plate
 * thickness changed.
 */
#region Imports

using AstDocReport;

using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;

using AstSTEELAUTOMATIONLib;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

#pragma warning disable CA1416

namespace NAJointDesign
{
    /// <summary>
    /// Exposed to COM under a fixed GUID, so COM clients create the module by that identifier and
    /// changing the GUID changes its identity. The host drives it through the two implemented
    /// interfaces. Almost all state lives in the private fields below, and setDefaultValues refills
    /// them at the start of each check or presize pass.
    /// </summary>
    [ComVisible(true)]
    [Guid("8B499B91-C491-495A-9564-4DBED15CF48E")]
    public class DoubleSideEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        // the joint that is calculated
        private StressModuleJoint m_joint;
        /// <summary>
        /// Formatter bound to the joint's units. GenerateReportDescription replaces it on every
        /// call and GenericString returns it. It stays null until the first report is built, so
        /// every formatted string must come after that call.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        // the user page for the configuration 
        private NAStandardDlg m_pSettingsPage;
        // the user page for the torsors
        private TorsorsDlg m_pTorsorsPage1;
        /// <summary>
        /// Torsors page for the second secondary beam. GetUserPages creates it with side index 2,
        /// and FreeUserPages disposes it and sets it back to null.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage2;
        /// <summary>
        /// Single torsors page created by GetUserTorsorsPage. Only FreeUserTorsorsPage releases it;
        /// FreeUserPages leaves it alone.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        // the design standard
        private NAStandard m_NAStandard;
        // the design system_SI, Imperial
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Chosen in setDefaultValues from the BoltThreadCondition module value. 0 lets the bolt
        /// check determine the thread condition; any other value assumes the thread lies in the
        /// shear plane.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        /// <summary>
        /// Detailed report type, RTF or HTML. It is set in setDefaultValues and also in
        /// GetLastReportFilename, and CheckJoint and PresizeJoint read it to choose which detailed
        /// file to write.
        /// </summary>
        private eDetailedReportFormat m_DetailedReportFormat;
        /// <summary>
        /// Normal or short text conclusion. A ConclusionReportFormat value of 0 gives normal; any
        /// other value gives short.
        /// </summary>
        private eTextReportFormat m_ConclusionReportFormat;
        /// <summary>
        /// Controls how formulas are shown in the report. It is read from the DisplayOptions module
        /// data and passed to SetDisplayFormula just before the files are generated.
        /// </summary>
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Filled by getConfigurationData and then forced back to 0 in setDefaultValues, so the
        /// configured value does not outlive that method.
        /// </summary>
        private int m_nBoltCheckMethod;
        /// <summary>
        /// Backing value of RecalculateSimpleMaxTorsor; this class only stores and returns it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
        // max moment - for uniform load - plastic
        private double m_dfMPlastic;
        // max moment - for uniform load - elastic
        private double m_dfMElastic;
        /// <summary>
        /// Uniform load results from getBeamUniformLoadEffort. setDefaultValues computes them for
        /// side 1 and then again for side 2, so after it returns these fields hold the side 2
        /// values.
        /// </summary>
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        /// <summary>
        /// Shear from the uniform load computation. In single-case mode it becomes the design shear
        /// when the default uniform load setting is 0.
        /// </summary>
        private double m_dfVR;
        /// <summary>
        /// Load case names for side 1. The array length sets how many cases side 1 has, and only
        /// the first min(side 1, side 2) entries are paired and checked.
        /// </summary>
        private string[] m_sCaseName1;
        // the name of the loading case
        private string[] m_sCaseName2;
        /// <summary>
        /// Shear of each case for side 1, as read from the load cases or the uniform load; index n
        /// matches m_sCaseName1[n]. The weld checks use it directly, while the plate, coped web and
        /// tension checks use the projected value.
        /// </summary>
        private double[] m_dfV1;
        /// <summary>
        /// Axial force of each case for side 1. It stays 0 in single-case mode because only the
        /// shear is filled there.
        /// </summary>
        private double[] m_dfP1;
        /// <summary>
        /// Same as m_dfV1 and m_dfP1, for the second secondary beam.
        /// </summary>
        private double[] m_dfV2;
        private double[] m_dfP2;
        /// <summary>
        /// Side 1 shear after getCombinedForcesDataAtMain projects the forces of both sides. It is
        /// computed only for indices below the smaller case count.
        /// </summary>
        private double[] m_dfV1_proj;
        /// <summary>
        /// Side 1 axial force after projection. A positive value that Utils.Equals does not treat
        /// as zero triggers the side 1 tension check in CheckJoint.
        /// </summary>
        private double[] m_dfP1_proj;
        /// <summary>
        /// Projected shear and axial force for side 2, filled by the same call as the side 1
        /// values.
        /// </summary>
        private double[] m_dfV2_proj;
        private double[] m_dfP2_proj;
        /// <summary>
        /// Shear combined over both sides at the main beam, one entry per paired load case. It is
        /// the force passed to the shared bolt check.
        /// </summary>
        private double[] m_dfV_combined;
        /// <summary>
        /// Axial force combined at the main beam. Zero or negative marks the bolt group as shear
        /// only; a positive value adds the combined-force verification.
        /// </summary>
        private double[] m_dfP_combined;
        /// <summary>
        /// Weld electrode strength from Utils.getFEXXValue for the configured electrode. It feeds
        /// the weld strength check and the minimum weld size formula in
        /// presizeWeld4Beam_BeamSituation.
        /// </summary>
        private double m_dfFEXX;
        /// <summary>
        /// Plate materials. Both start from the default plate material; during checking they are
        /// replaced by the materials of created parts whose role names are Endplate and Endplate#1.
        /// </summary>
        private Material m_PlateMaterial1;
        private Material m_PlateMaterial2;
        // the height and width of the closing plate - on the connection side with the secondary beam (in mm)
        private double m_dfPlateHeight1;
        /// <summary>
        /// Plate widths for each side, recomputed by computePlateWidth4Presize from layout
        /// parameters. The plate 2 width can follow plate 1, a stored value or the second beam's
        /// width.
        /// </summary>
        private double m_dfPlateWidth1;
        /// <summary>
        /// Plate heights for each side, recomputed by computePlateHeight4Presize from the bolt
        /// layout or a stored height.
        /// </summary>
        private double m_dfPlateHeight2;
        private double m_dfPlateWidth2;
        /// <summary>
        /// Added to the bolt diameter for every hole dimension in getBoltPattern. It is read from
        /// the bolt defaults in setDefaultValues.
        /// </summary>
        private double m_dfHoleTolerance;
        // plate thickness (in mm)
        private double m_dfPlateThickness1;
        /// <summary>
        /// Thickness of the side 2 plate. presizePlate4Beam_BeamSituation raises it step by step
        /// and writes it to PlateThick2.
        /// </summary>
        private double m_dfPlateThickness2;
        // bolt diameter (in mm)
        private double m_dfBoltDiameter;
        // set to True if all previously calculated values on checkings cross sections or on welds should be discarded and all checkings should be redone
        private bool m_bRedoAllChecking;
        // the weld lengths that are necessary in the presizing process 
        private double m_dfWeldLengthOnFlange1;
        /// <summary>
        /// Weld lengths for each side from getWeldLengths4Presize. For open shapes the web value is
        /// doubled; the flange value stays 0 when no flange weld applies.
        /// </summary>
        private double m_dfWeldLengthOnWeb1;
        private double m_dfWeldLengthOnFlange2;
        private double m_dfWeldLengthOnWeb2;
        /// <summary>
        /// Cope depths and lengths for each side. computeCopeData sets them from the beam geometry,
        /// or computeCopeData4Presize sets them from parameters. checkCopedBeamWebStrength clears a
        /// cope whose option value is above 1, and getWeldLengths4Presize reads them.
        /// </summary>
        private double m_dfTopCopeDepth1;
        private double m_dfTopCopeLength1;
        private double m_dfBottomCopeDepth1;
        private double m_dfBottomCopeLength1;
        private double m_dfTopCopeDepth2;
        private double m_dfTopCopeLength2;
        private double m_dfBottomCopeDepth2;
        private double m_dfBottomCopeLength2;
        /// <summary>
        /// Plate clearance parameters as stored by computeCopeData. The checks that need a
        /// clearance read the parameter again and add the plate thickness to it.
        /// </summary>
        private double m_dfPlateClearance1;
        // the minimum beam heights for two set of the cope. These setting are used in the presizing process  
        private double dSecBeamMinHeight1;
        private double m_dfPlateClearance2;
        /// <summary>
        /// Minimum height for side 2. computeCopeData stores the span of the shortened body, and
        /// SetPresizeValues replaces it with H minus both cope depths.
        /// </summary>
        private double dSecBeamMinHeight2;
        // the default uniform load - strength or stiffness?
        private int m_nDefaultUniformLoad;
        /// <summary>
        /// Weld sizes listed in the report. setDefaultValues clears the list, and each side adds
        /// two entries, flange then web, on the first load case only.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        // 0 - main beam, 1 - right secondary beam, 2 - left secondary beam
        private ProfileData[] m_ProfilesData;


        // ------------------------------------------------------------------------------------
        public DoubleSideEndPlateDesign()
        {
            // Starting values only. setDefaultValues overwrites the standard, design system,
            // formats and most geometry from the joint before any check uses them.
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;

            m_nRecalculateSimpleMaxTorsor = 0;


            m_dfMPlastic = 0.0;
            m_dfMElastic = 0.0;


            m_dfTRPlastic = 50.0;
            m_dfTRElastic = 50.0;

            m_nBoltCheckMethod = 0;
            // One-element arrays, so the load arrays are not null before setDefaultValues sizes
            // them from the load cases.
            m_sCaseName1 = new string[1];
            m_sCaseName2 = new string[1];

            m_dfV1 = new double[1];
            m_dfP1 = new double[1];

            m_dfV2 = new double[1];
            m_dfP2 = new double[1];

            m_dfV1_proj = new double[1];
            m_dfP1_proj = new double[1];

            m_dfV2_proj = new double[1];
            m_dfP2_proj = new double[1];


            m_dfV_combined = new double[1];
            m_dfP_combined = new double[1];


            m_nDefaultUniformLoad = 0;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_dfPlateThickness1 = 0.0;
            m_dfPlateThickness2 = 0.0;


            m_dfHoleTolerance = 0.0;

            // Initial bolt diameter and plate sizes in mm. setDefaultValues replaces them with the
            // joint's bolt diameter and recomputed plate sizes.
            m_dfBoltDiameter = 16.0;

            m_dfPlateWidth1 = 200.0;
            m_dfPlateWidth2 = 200.0;

            m_dfPlateHeight1 = 300.0;
            m_dfPlateHeight2 = 300.0;

            m_bRedoAllChecking = false;
            m_dfWeldLengthOnFlange1 = 0.0;
            m_dfWeldLengthOnWeb1 = 0.0;

            m_dfWeldLengthOnFlange2 = 0.0;
            m_dfWeldLengthOnWeb2 = 0.0;


            m_dfTopCopeDepth1 = 0.0;
            m_dfTopCopeLength1 = 0.0;

            m_dfBottomCopeDepth1 = 0.0;
            m_dfBottomCopeLength1 = 0.0;


            m_dfTopCopeDepth2 = 0.0;
            m_dfTopCopeLength2 = 0.0;

            m_dfBottomCopeDepth2 = 0.0;
            m_dfBottomCopeLength2 = 0.0;

            // Created once and reused. setDefaultValues clears it at each run, so entries do not
            // pile up across runs.
            m_WeldsThickness = new List<WeldInfo>();
        }

        // ------------------------------------------------------------------------------------
        ~DoubleSideEndPlateDesign()
        {
        }

        /// <summary>
        /// Gets or sets the joint type
        /// </summary>
        public StressModuleJoint Joint
        {
            // The host sets this before any other call. Most members dereference it without a null
            // test; InitializeDesignModuleData is the exception.
            get => m_joint;

            set => m_joint = value;
        }

        /// <summary>
        /// Fixed module name returned to the host.
        /// </summary>
        public string ModuleName => "NA Design";

        /// <summary>
        /// N/A for NIS
        /// </summary>
        public string Standard
        {
            // The getter returns a constant and the setter discards its value, so no standard is
            // stored through this property. The design standard comes from module data in
            // setDefaultValues.
            get => "Standard";

            set
            {
            }
        }

        /// <summary>
        /// Return true if the design engine is available (false if the trial period is over)
        /// </summary>
        public bool DesignEngineAvailable() => true;

        /// <summary>
        /// N/A for NIS
        /// </summary>
        public eJointStatus ExportJoint()
        {
            // GetProcessingModes reports export as unavailable, and this method returns an unknown
            // status without doing anything.
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        public void InitializeDesignModuleData()
        {
            // Nothing can be initialised until the host has assigned a joint.
            if (m_joint == null)
            {
                return;
            }

            // Delegates setup of the joint's module data to Utils, passing the joint and this
            // module.
            Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the settings page and both torsors pages and clears their references. Calling
        /// it twice is therefore harmless, and GetUserPages can create the pages again.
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

        /// <summary>
        /// Disposes the simple torsors page and clears the reference, so a repeated call does
        /// nothing.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Reports a fixed feature name and always succeeds.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_NA";
            return true;
        }

        /// <summary>
        /// reserved
        /// </summary>
        /// <param name="reserved"></param>
        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// N/A
        /// </summary>
        public string GetExportName() => "";

        /// <summary>
        /// N/A
        /// </summary>
        public string GetImportName() => "";

        /// <summary>
        /// Returns the report name and path, without extension.
        /// If quick report name is false, then return the report name for the user
        /// if quick report name is true, then return the expected report name without user change
        /// </summary>
        /// <param name="bQuickReportFilename"></param>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // A quick name is always the text conclusion file. Otherwise the detailed report name
            // depends on the ReportFormat module value.
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            else
            {
                // Reads ReportFormat through GetOrInitJointNSAModuleSpecificData, with
                // JointDesignReportFormat as the default. 0 means RTF and any other value HTML;
                // for example, 1 gives the .html name. The field is updated too, so later report
                // generation matches the returned extension.
                int nFormat = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                                    ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat")));
                if (nFormat == 0)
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
        }

        /// <summary>
        /// Asks for available processing modes
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            // Check and presize are offered; import and export are not.
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;

            try
            {
                // Load cases are usable only when AutomaticValues is 0. If reading that value
                // throws, the method reports load cases as available and stores 1 as the module
                // value.
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // Side 1 torsors page. setJoint receives side index 1, so the page works on the first
            // secondary beam.
            m_pTorsorsPage1 = new TorsorsDlg(false);
            m_pTorsorsPage1.setJoint(this, 1);

            // The joint creates the rule page. The page receives a numeric title resource and the
            // dialog's window handle cast to int.
            RulePage pageTorsors1 = m_joint.CreateRulePage();
            pageTorsors1.title = 88160;
            pageTorsors1.hWnd = (int)(m_pTorsorsPage1.Handle);
            pagesRet.Add(pageTorsors1);


            // Side 2 torsors page, built the same way with side index 2.
            m_pTorsorsPage2 = new TorsorsDlg(false);
            m_pTorsorsPage2.setJoint(this, 2);

            RulePage pageTorsors2 = m_joint.CreateRulePage();
            pageTorsors2.title = 88161;
            pageTorsors2.hWnd = (int)(m_pTorsorsPage2.Handle);
            pagesRet.Add(pageTorsors2);
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140; // "NA-Design Parameters";

            // Settings dialog, given this module through setJoint before its handle is passed to
            // the rule page.
            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);

            RulePage pageSettings = m_joint.CreateRulePage();

            pageSettings.title = 88140;
            pageSettings.hWnd = (int)(m_pSettingsPage.Handle);
            pagesSettingsRet.Add(pageSettings);
        }

        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // The host supplies the page; this method only fills in the window handle of a new
            // simple torsors dialog.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);

            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = (int)(m_SimpleTorsorsPage.Handle);
        }

        /// <summary>
        /// N/A for NIS
        /// </summary>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        // ------------------------------------------------------------------------------------
        private JointDesignReport GenerateReportDescription()
        {
            // Each call builds a fresh report and a fresh unit formatter from the joint's units.
            // Callers rely on the formatter being refreshed here before they use GenericString.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["DoubleSideEndPlate_ReportTitle"];

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            // The subtitle follows the standard chosen in setDefaultValues: LRFD, otherwise ASD.
            if (m_NAStandard == NAStandard.LRFD)
            {
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            }
            else
            {
                Report.SubTitle = Prompts.Instance["Standard_ASD"];
            }

            Report.AddDescription(Prompts.Instance["DoubleSideEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return Report;
        }

        // ------------------------------------------------------------------------------------
        public eJointStatus CheckJoint()
        {
            // Runs the full check and writes the conclusion and detailed reports. It returns
            // eJointStatus_UNKNOWN without writing files when the joint does not have exactly three
            // input objects or the input forces are rejected.
            eJointStatus nNISCheckOutcome = eJointStatus.eJointStatus_UNKNOWN;

            if (m_joint.InputObjects.Count != 3)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            // From here the outcome can only move from OK to CHECK. No later check restores OK
            // once a sub-check has failed.
            nNISCheckOutcome = eJointStatus.eJointStatus_OK;


            RectangularBoltPattern BoltPattern;
            RectangularBoltPattern BoltPattern2;
            bool bShowLoadCaseName;

            // Passing true makes setDefaultValues take the plate materials from the created end
            // plates. The same call fills the forces, case names, profiles and plate sizes that
            // everything below reads.
            setDefaultValues(true, out bShowLoadCaseName);

            // Zero-filled moments, one per case, passed to addLoadingCases for each side.
            double[] dfP1_Moment = new double[m_sCaseName1.Length];
            double[] dfP2_Moment = new double[m_sCaseName2.Length];

            JointDesignReport Report = GenerateReportDescription();

            // The label list follows input object order: the main beam first, then the two
            // secondary beams, which share one text with suffixes 1 and 2.
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>(new string[]{AstCrtlDb.Instance.readUPS_PRP(130001),
                                             AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2"}));

            UtilsBase.addForcesAtEdges();

            // Side 1 cases are written and validated before side 2. A rejected set stops the run
            // before any report file is written.
            UtilsBase.addLoadingCases(Report, GenericString, dfP1_Moment, m_dfP1, m_dfV1, m_sCaseName1);

            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName1))
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            UtilsBase.addLoadingCases(Report, GenericString, dfP2_Moment, m_dfP2, m_dfV2, m_sCaseName2);

            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName2))
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            UtilsBase.addJointDescription(Report, this, GenericString);

            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NADoubleSideEndPlate_NSAModule");

            // The side 1 pattern has no plate offsets. The side 2 pattern is shifted by
            // computePlate2OffsetAccordingToPlate1.
            getBoltPattern(out BoltPattern, false, 1);

            getBoltPattern(out BoltPattern2, false, 2);

            // Cases are paired by index, and only the shorter list's length is used. With 3 cases
            // on side 1 and 2 on side 2, pairs 0 and 1 are checked and the third side 1 case is
            // skipped. Each pair is named "side 1 name + side 2 name".
            for (int n = 0; n < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); n++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[n] + " + " + m_sCaseName2[n]));

                ///checking of the bolts
                if (checkBolts4Beam_BeamSituation(Report, BoltPattern, n) == eJointStatus.eJointStatus_CHECK)
                {
                    nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                }

                // IdxSec 1 is reported as the right side and 2 as the left side. It also indexes
                // m_ProfilesData and InputObjects.
                for (int IdxSec = 1; IdxSec < 3; IdxSec++)
                {
                    if (2 == IdxSec)
                    {
                        Report.AddChapter(Prompts.Instance["LEFT_SideCheck_Title"]);
                    }
                    else
                    {
                        Report.AddChapter(Prompts.Instance["RIGHT_SideCheck_Title"]);
                    }

                    /// secondary beam checking

                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);

                    // check the profile
                    checkSecondaryBeamProfile(Report, IdxSec, false);

                    // Cope data comes from the modelled geometry. If that throws, the
                    // parameter-based estimate from computeCopeData4Presize is used instead, so
                    // the checks still get cope values.
                    try
                    {
                        computeCopeData(IdxSec);
                    }
                    catch (Exception)
                    {
                        computeCopeData4Presize(IdxSec);
                    }

                    // compute weld lengths
                    getWeldLengths4Presize(IdxSec);

                    ///plate checking
                    if (IdxSec == 1)
                    {
                        // Each side's plate is checked with its own bolt pattern and projected
                        // shear.
                        if (checkPlate4Beam_BeamSituation(Report, BoltPattern, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                        {
                            nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                        }

                    }
                    else
                    {
                        if (checkPlate4Beam_BeamSituation(Report, BoltPattern2, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                        {
                            nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                        }

                    }

                    ///checking cross-sections 
                    if (checkCopedBeamWebStrength(Report, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                    {
                        nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                    }

                    ///weld checking
                    if (checkWeld4Beam_BeamSituation(Report, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                    {
                        nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                    }

                    ///axial load checking
                    if (IdxSec == 1)
                    {
                        // The tension check runs only for a positive projected axial force that
                        // Utils.Equals does not treat as zero. Compression or zero skips it, and
                        // when it runs the prying check is switched on.
                        if (m_dfP1_proj[n] > 0.0 && !Utils.Equals(m_dfP1_proj[n], 0.0))
                        {
                            if (checkAxialLoad(Report, BoltPattern, true, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                            {
                                nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                            }
                        }
                    }
                    else
                    {
                        if (m_dfP2_proj[n] > 0.0 && !Utils.Equals(m_dfP2_proj[n], 0.0))
                        {
                            if (checkAxialLoad(Report, BoltPattern2, true, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                            {
                                nNISCheckOutcome = eJointStatus.eJointStatus_CHECK;
                            }
                        }
                    }
                }
            }

            // Capacity parameters are put on the joint and into the report after all cases have
            // run.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);

            // The weld list holds entries from the first case only, two per side.
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            // create and format the conclusion chapter
            UtilsBase.addConclusion(Report, nNISCheckOutcome);

            Report.SetDisplayFormula(m_DisplayOptions);

            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
            {
                // The text conclusion goes to the module output name with .txt; the normal and
                // short formats share that file name.
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }


            // Only one detailed file is written per run, .rtf or .html, according to the format
            // field.
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }

            return nNISCheckOutcome;
        }

        public eJointStatus PresizeJoint()
        {
            // Starts as unknown. The first case's bolt presize sets it directly, and later
            // sub-checks can only lower it to CHECK.
            eJointStatus nNISPresizeOutcome = eJointStatus.eJointStatus_UNKNOWN;

            if (m_joint.InputObjects.Count != 3)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            bool bShowLoadCaseName = false;

            // With false, setDefaultValues leaves both plate materials at the default plate
            // material instead of reading created parts.
            setDefaultValues(false, out bShowLoadCaseName);

            // Without cases on either side there is nothing to presize. checkInputForces is called
            // with an empty list only to put its message into a report that is then discarded.
            if (m_sCaseName1.Length == 0 || m_sCaseName2.Length == 0)
            {
                // generate message

                UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, new string[0]);

                return eJointStatus.eJointStatus_UNKNOWN;
            }


            bool bMainBeamIsColumn = false;

            DSCGEOMCOMLib.Vector3d vZAxis = new DSCGEOMCOMLib.Vector3dClass();

            vZAxis.Create(0, 0, 1);
            // The main beam counts as a column when its X axis is parallel to world Z within the
            // 0.1 tolerance passed to IsParallelTo.
            bMainBeamIsColumn = vZAxis.IsParallelTo((DSCGEOMCOMLib.Vector3d)((Beam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis, 0.1);

            // Starting gauge type from the presize tables for end plate joints, chosen by whether
            // the main beam is a column.
            int nGaugeType = AstorJointsCalculation.Instance.GetGaugeType4EndPlateJoints(1, bMainBeamIsColumn);
            bool bSituationOK = true;

            // Each try writes plate thickness and bolt spacing parameters, then
            // verifySituation4Presize tests whether both plates fit. Starting at 0, a failing type
            // 0 leads to a try with type 1, and the loop stops after that even if type 1 fails.
            // Starting at 1, there is exactly one try. The last values written remain on the
            // joint.
            do
            {
                setGaugeValues(nGaugeType, bMainBeamIsColumn);

                bSituationOK = verifySituation4Presize(bMainBeamIsColumn);

                nGaugeType++;
            }
            while (bSituationOK == false && nGaugeType <= 1);


            // presizePlate4Beam_BeamSituation sets m_bRedoAllChecking when it changes a plate
            // thickness. The whole pass, report included, then repeats, so every check uses the
            // new thickness read back from the joint parameters.
            m_bRedoAllChecking = true;

            while (m_bRedoAllChecking == true)
            {
                m_bRedoAllChecking = false;

                // Rereads everything, including the PlateThick1 and PlateThick2 parameters written
                // by the previous pass.
                setDefaultValues(false, out bShowLoadCaseName);

                double[] dfP1_Moment = new double[m_sCaseName1.Length];
                double[] dfP2_Moment = new double[m_sCaseName2.Length];

                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>(new string[]{AstCrtlDb.Instance.readUPS_PRP(130001),
                                                 AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2"}));

                UtilsBase.addForcesAtEdges();

                UtilsBase.addLoadingCases(Report, GenericString, dfP1_Moment, m_dfP1, m_dfV1, m_sCaseName1);
                UtilsBase.addLoadingCases(Report, GenericString, dfP2_Moment, m_dfP2, m_dfV2, m_sCaseName2);

                UtilsBase.addJointDescription(Report, this, GenericString);

                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NADoubleSideEndPlate_NSAModule");

                // For each side, SetPresizeValues writes the bolt diameter, group 1 row count and
                // layout parameters, then refreshes cope data and plate sizes.
                SetPresizeValues(out RectangularBoltPattern BoltPattern, 1);
                SetPresizeValues(out RectangularBoltPattern BoltPattern2, 2);

                for (int n = 0; n < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); n++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[n] + " + " + m_sCaseName2[n]));

                    ///checking of the bolts
                    if (n == 0)
                    {
                        nNISPresizeOutcome = presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, n);
                    }
                    else
                    {
                        if (presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, n) == eJointStatus.eJointStatus_CHECK)
                        {
                            nNISPresizeOutcome = eJointStatus.eJointStatus_CHECK;
                        }
                    }

                    for (int IdxSec = 1; IdxSec < 3; IdxSec++)
                    {
                        if (2 == IdxSec)
                        {
                            Report.AddChapter(Prompts.Instance["LEFT_SideCheck_Title"]);
                        }
                        else
                        {
                            Report.AddChapter(Prompts.Instance["RIGHT_SideCheck_Title"]);
                        }

                        // Reapplies the presize values for this side, so the plate check uses a
                        // pattern, cope data and plate sizes built for this side. When a table
                        // entry is found, this also rewrites BoltsDiameter from the presize table.
                        SetPresizeValues(out RectangularBoltPattern BoltPattern3, IdxSec);

                        /// secondary beam checking

                        Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);

                        // check the profile
                        checkSecondaryBeamProfile(Report, IdxSec, false);

                        ///plate checking

                        if (presizePlate4Beam_BeamSituation(Report, BoltPattern3, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                        {
                            // In the presize pass the coped web is only checked, not resized, and
                            // no tension check runs.
                            nNISPresizeOutcome = eJointStatus.eJointStatus_CHECK;
                        }

                        ///checking of cross-sections 

                        if (checkCopedBeamWebStrength(Report, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                        {
                            nNISPresizeOutcome = eJointStatus.eJointStatus_CHECK;
                        }

                        ///weld checking

                        if (presizeWeld4Beam_BeamSituation(Report, IdxSec, n) == eJointStatus.eJointStatus_CHECK)
                        {
                            nNISPresizeOutcome = eJointStatus.eJointStatus_CHECK;
                        }
                    }
                }

                // Reports are written on every pass of the redo loop. The files left behind come
                // from the last pass, in which no thickness changed.
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);

                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                // create and format the conclusion chapter
                UtilsBase.addConclusion(Report, nNISPresizeOutcome);

                // generate the html with the report outcome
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

            return nNISPresizeOutcome;
        }

        /// <summary>
        /// Opens the parameters dialog modally. bReadOnly is passed to setJoint together with this
        /// module.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            DoubleSideEndPlateParametersDlg Dlg = new DoubleSideEndPlateParametersDlg();

            Dlg.setJoint(this, bReadOnly);

            Dlg.ShowDialog();
        }

        public int RecalculateSimpleMaxTorsor
        {
            get => m_nRecalculateSimpleMaxTorsor;

            set => m_nRecalculateSimpleMaxTorsor = value;
        }

        // ------------------------------------------------------------------------------------
        private UnitFormattableString GenericString => m_UnitFormattableString;

        /// <summary>
        /// Checks the bolt group shared by both end plates for one paired load case and adds a bolt
        /// chapter to Report. Conditions are verified first; if they fail, the strength tables are
        /// still built, but their results do not change the CHECK outcome.
        /// </summary>
        private eJointStatus checkBolts4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, 
            int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome;

            // material properties - web, flange, closing plate ultimate stresses 
            double[] dfMaterials_Fu = new double[3];

            // the thicknesses of the parts to be connected 
            double[] dfPlatesThicknesses = new double[3];

            // Thicknesses and Fu share the index order plate 1, main beam face, plate 2. The main
            // face is the web or the flange, depending on rotation.
            dfPlatesThicknesses[0] = m_dfPlateThickness1;
            dfPlatesThicknesses[1] = getMainBeamFaceThickness(1);
            dfPlatesThicknesses[2] = m_dfPlateThickness2;

            dfMaterials_Fu[0] = m_PlateMaterial1.Fu;
            dfMaterials_Fu[1] = m_ProfilesData[0].Material.Fu;
            dfMaterials_Fu[2] = m_PlateMaterial2.Fu;


            // create the report (only this check)
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

            // The final constructor argument is false here and true in
            // presizeBolts4Beam_BeamSituation.
            BoltStrengthCheck BoltCheckObj = new BoltStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units),
                                                                   Report, m_NAStandard, m_DesignSystem, BoltPattern, 
                                                                   dfMaterials_Fu, dfPlatesThicknesses, false);

            // Two connected end plates share the bolt group.
            BoltCheckObj.NumberOfIdenticalConnObjs = 2;

            double dfPl2TopOff, dfPl2BottomOff, dfPl2LeftOff, dfPl2RightOff;

            // Only plate 2's top offset is used, as the vertical offset of connected part index 2.
            computePlate2OffsetAccordingToPlate1(out dfPl2TopOff, out dfPl2BottomOff, out dfPl2LeftOff, out dfPl2RightOff);

            BoltCheckObj.BoltVerticalTopOffset[0] = 0.0;

            BoltCheckObj.BoltVerticalTopOffset[1] = 0.0;

            BoltCheckObj.BoltVerticalTopOffset[2] = dfPl2TopOff;

            BoltCheckObj.ThreadCondition = m_BoltThreadCondition;
            BoltCheckObj.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            BoltCheckObj.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // The narrower of the two secondary beams is passed as the beam width.
            BoltCheckObj.SecBeamWidth = Math.Min(m_ProfilesData[1].W, m_ProfilesData[2].W);

            // An axial force at or below zero, including values Utils.Equals treats as zero,
            // leaves the bolts in shear only.
            if (m_dfP_combined[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP_combined[nTorsorsIndex], 0.0))
            {
                BoltCheckObj.OnlyShearForceExists = true;
            }

            BoltCheckObj.VerfiyConditions = false;


            nCheckOutcome = BoltCheckObj.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // The main beam part's offset is set only after VerifyConditions. The condition check
            // therefore sees 0, and the strength checks see the distance from
            // getBoltRowsStartDistOffsetToMainBeam.
            BoltCheckObj.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToMainBeam();

            if (nCheckOutcome == eJointStatus.eJointStatus_OK)
            {
                nCheckOutcome = BoltCheckObj.Check(m_dfV_combined[nTorsorsIndex], 0, 0) == CheckState.OK
                                ? eJointStatus.eJointStatus_OK
                                : eJointStatus.eJointStatus_CHECK;


            }
            else
            {
                // use the check function in order to create the entire table (but don't use the result)
                BoltCheckObj.Check(m_dfV_combined[nTorsorsIndex], 0, 0);
            }


            // if there is a big moment
            if (m_dfP_combined[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_combined[nTorsorsIndex], 0.0))
            {
                // A positive combined axial force adds a tension-and-shear verification. Its
                // result can confirm or lower an OK from the shear check, but not raise a CHECK.
                if (nCheckOutcome == eJointStatus.eJointStatus_OK)
                {
                    nCheckOutcome = BoltCheckObj.BoltStrengthVerificationAtCombinedForces(m_dfP_combined[nTorsorsIndex], m_dfV_combined[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK
                        : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    // use the checking function in order to create the entire table - the result will not be considered
                    BoltCheckObj.BoltStrengthVerificationAtCombinedForces(m_dfP_combined[nTorsorsIndex], m_dfV_combined[nTorsorsIndex]);
                }
            }

            return nCheckOutcome;
        }

        /// <summary>
        /// Checks one side's end plate against that side's projected shear and adds a plate chapter
        /// to Report. The outcome is OK or CHECK.
        /// </summary>
        private eJointStatus checkPlate4Beam_BeamSituation(JointDesignReport Report, 
            RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome = eJointStatus.eJointStatus_UNKNOWN;

            // Thickness of the main beam face this plate bears against: the web or the flange,
            // depending on rotation.
            double dfMainBeamFaceTh = getMainBeamFaceThickness(nSide);

            double dfPlateThickness, dfPlateHeight, dfPlateWidth;
            Material PlateMaterial;

            if (nSide == 1)
            {
                // plate data on the connection side with the secondary beam
                dfPlateThickness = m_dfPlateThickness1;
                dfPlateHeight = m_dfPlateHeight1;
                dfPlateWidth = m_dfPlateWidth1;

                PlateMaterial = m_PlateMaterial1;
            }
            else // nSide == 2
            {
                // plate data on the connection side with the left side secondary beam
                dfPlateThickness = m_dfPlateThickness2;
                dfPlateHeight = m_dfPlateHeight2;
                dfPlateWidth = m_dfPlateWidth2;

                PlateMaterial = m_PlateMaterial2;
            }


            // Height of the secondary beam on this side.
            double dfBeamHeight = m_ProfilesData[nSide].H;

            // create the report (only this check)
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);

            EndPlateStrengthCheck FlangePlateCheckObj = new EndPlateStrengthCheck(NAJoints.DoubleSideEndPlate, 
                new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, dfPlateThickness, 
                dfMainBeamFaceTh, dfPlateHeight, dfPlateWidth, PlateMaterial, dfBeamHeight, 0.0);

            if (nSide == 1)
            {
                nCheckOutcome = FlangePlateCheckObj.Check(m_dfV1_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                nCheckOutcome = FlangePlateCheckObj.Check(m_dfV2_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }

            return nCheckOutcome;
        }

        /// <summary>
        /// Checks the coped web of one side against its projected shear. It returns eJointStatus_OK
        /// without adding a chapter when neither cope has both a positive depth and a positive
        /// length.
        /// </summary>
        private eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nSide, int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckStatus = eJointStatus.eJointStatus_UNKNOWN;

            string strMaterial;
            double dfPlateClearance;
            int nBottomCope, nTopCope;

            if (nSide == 1)
            {
                // The clearance used by the check is the PlateClearance parameter plus the plate
                // thickness; for example, 5 + 12 gives 17.
                dfPlateClearance = (double)(Utils.getJointParameter(m_joint, "PlateClearance1", 0.0));
                dfPlateClearance += m_dfPlateThickness1;

                // Cope option values. Any value above 1 clears the stored cope of that edge before
                // the test below.
                nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope1", 0);
                nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope1", 0);

                strMaterial = m_ProfilesData[1].Material.MaterialName;
            }
            else
            {
                dfPlateClearance = (double)(Utils.getJointParameter(m_joint, "PlateClearance2", 0.0));
                dfPlateClearance += m_dfPlateThickness2;

                nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope2", 0);
                nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope2", 0);

                strMaterial = m_ProfilesData[2].Material.MaterialName;
            }

            double dfHSec = m_ProfilesData[nSide].H;

            double dfWebThickness = m_ProfilesData[nSide].tw;

            // The cleared values stay in the fields. Later readers, such as getWeldLengths4Presize
            // in the presize weld step, see no cope until cope data is computed again.
            if (nBottomCope > 1)
            {
                if (nSide == 1)
                {
                    m_dfBottomCopeDepth1 = 0.0;
                    m_dfBottomCopeLength1 = 0.0;
                }
                else
                {
                    m_dfBottomCopeDepth2 = 0.0;
                    m_dfBottomCopeLength2 = 0.0;
                }
            }

            if (nTopCope > 1)
            {
                if (nSide == 1)
                {
                    m_dfTopCopeDepth1 = 0.0;
                    m_dfTopCopeLength1 = 0.0;
                }
                else
                {
                    m_dfTopCopeDepth2 = 0.0;
                    m_dfTopCopeLength2 = 0.0;
                }
            }

            // A cope counts only if its option allows it and both its depth and length are
            // positive beyond Utils.Equals. With a top depth of 0 and a bottom cope 20 deep and 50
            // long, the bottom cope keeps the check running. With neither, the method returns OK
            // without adding a chapter.
            if (nSide == 1)
            {
                if (nTopCope > 1 || m_dfTopCopeDepth1 < 0.0 || Utils.Equals(m_dfTopCopeDepth1, 0.0) || m_dfTopCopeLength1 < 0.0
                    || Utils.Equals(m_dfTopCopeLength1, 0.0))
                {
                    if (nBottomCope > 1 || m_dfBottomCopeDepth1 < 0.0 || Utils.Equals(m_dfBottomCopeDepth1, 0.0) || m_dfBottomCopeLength1 < 0.0
                        || Utils.Equals(m_dfBottomCopeLength1, 0.0))
                    {
                        return eJointStatus.eJointStatus_OK;
                    }
                }
            }
            else
            {
                if (nTopCope > 1 || m_dfTopCopeDepth2 < 0.0 || Utils.Equals(m_dfTopCopeDepth2, 0.0) || m_dfTopCopeLength2 < 0.0
                    || Utils.Equals(m_dfTopCopeLength2, 0.0))
                {
                    if (nBottomCope > 1 || m_dfBottomCopeDepth2 < 0.0 || Utils.Equals(m_dfBottomCopeDepth2, 0.0) || m_dfBottomCopeLength2 < 0.0
                        || Utils.Equals(m_dfBottomCopeLength2, 0.0))
                    {
                        return eJointStatus.eJointStatus_OK;
                    }
                }
            }

            ICS3d ResultCS;
            eBeamEnd eEnd;

            ((Beam)m_joint.InputObjects[nSide]).getCutOuterCS(true, (Beam)(m_joint.InputObjects[0]), -1, out ResultCS, out eEnd);

            // A line through the cut origin along the cut's Z axis is intersected with the main
            // beam's unnotched body.
            ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();

            line.CreateFromVectorAndPoint(ResultCS.Origin, ResultCS.ZAxis);

            IPoint3dArray ponturiVerticalIntersect = ((Beam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);

            Utils.SortPoints(ref ponturiVerticalIntersect, ResultCS.ZAxis);

            IPoint3d cornerPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            cornerPoint.setFrom(ResultCS.Origin);

            // After sorting along that axis, the last hit becomes the corner point for the elastic
            // modulus below. Without any hit, the cut origin is kept.
            if (ponturiVerticalIntersect.Count != 0)
            {
                cornerPoint.setFrom(ponturiVerticalIntersect[ponturiVerticalIntersect.Count - 1]);
            }

            // create the report (only this check)
            Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);
            CopedBeamWebStrengthCheck CopedBeamObj;

            if (nSide == 1)
            {
                CopedBeamObj = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, strMaterial, 
                    dfPlateClearance, m_dfTopCopeLength1, m_dfBottomCopeLength1, m_dfTopCopeDepth1, m_dfBottomCopeDepth1, dfHSec, dfWebThickness);

                // Net elastic section modulus of the coped section, from the secondary beam, both
                // cope depths and the corner point. It is set before Check runs.
                CopedBeamObj.Snet = ElasticModulus.GetElasticModulus(((Beam)(m_joint.InputObjects[1])), m_dfTopCopeDepth1, m_dfBottomCopeDepth1, cornerPoint);

                nCheckStatus = CopedBeamObj.Check(m_dfV1_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                CopedBeamObj = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, strMaterial, 
                    dfPlateClearance, m_dfTopCopeLength2, m_dfBottomCopeLength2, m_dfTopCopeDepth2, 
                    m_dfBottomCopeDepth2, dfHSec, dfWebThickness);

                CopedBeamObj.Snet = ElasticModulus.GetElasticModulus(((Beam)(m_joint.InputObjects[2])), m_dfTopCopeDepth2, m_dfBottomCopeDepth2, cornerPoint);

                nCheckStatus = CopedBeamObj.Check(m_dfV2_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }

            return nCheckStatus;
        }

        /// <summary>
        /// Checks one side's plate-to-beam weld for one load case against the resultant of that
        /// side's unprojected axial and shear forces.
        /// </summary>
        private eJointStatus checkWeld4Beam_BeamSituation(JointDesignReport Report, int nSide, int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome;

            // the weld size
            double dfDlWSizeOnWeb_a, dfDlWSizeOnFlange_a;

            if (nSide == 1)
            {
                // Weld sizes come from the side's web and top-flange weld parameters, falling back
                // to the default weld thickness.
                dfDlWSizeOnWeb_a = (double)(Utils.getJointParameter(m_joint, "Sec1Web", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));

                dfDlWSizeOnFlange_a = (double)(Utils.getJointParameter(m_joint, "Sec1FlTop", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));
            }
            else
            {
                dfDlWSizeOnWeb_a = (double)(Utils.getJointParameter(m_joint, "Sec2Web", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));

                dfDlWSizeOnFlange_a = (double)(Utils.getJointParameter(m_joint, "Sec2FlTop", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));
            }

            // One weld line per plate. Index 0 of the arrays is the end plate and index 1 the
            // secondary beam web.
            int nPlatesNo = 1;

            double[] dfPlatesThickness = new double[2];
            double[] dfPlatesMaterialFu = new double[2];


            if (nSide == 1)
            {
                dfPlatesThickness[0] = m_dfPlateThickness1;
                dfPlatesMaterialFu[0] = m_PlateMaterial1.Fu;
                dfPlatesMaterialFu[1] = m_ProfilesData[1].Material.Fu;
            }
            else
            {
                dfPlatesThickness[0] = m_dfPlateThickness2;
                dfPlatesMaterialFu[0] = m_PlateMaterial2.Fu;
                dfPlatesMaterialFu[1] = m_ProfilesData[2].Material.Fu;
            }

            dfPlatesThickness[1] = m_ProfilesData[nSide].tw;

            // create the report (only this check)
            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);

            WeldStrengthCheck wsc;
            double dfSituationFct;

            if (nSide == 1)
            {
                wsc = new WeldStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), Report, 
                    m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb1, dfDlWSizeOnWeb_a, m_dfFEXX, nPlatesNo, 
                    dfPlatesThickness, dfPlatesMaterialFu, true);

                // The flange weld length and size go in as the additional weld, alongside the web
                // weld passed to the constructor.
                wsc.WeldLengthAdditional = m_dfWeldLengthOnFlange1;

                // Resultant of the unprojected forces; for example, P = 30 and V = 40 give
                // sqrt(900 + 1600) = 50.
                dfSituationFct = Math.Pow(m_dfP1[nTorsorsIndex] * m_dfP1[nTorsorsIndex] + m_dfV1[nTorsorsIndex] * m_dfV1[nTorsorsIndex], 0.5);
            }
            else
            {
                wsc = new WeldStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), Report, 
                    m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb2, dfDlWSizeOnWeb_a, m_dfFEXX, nPlatesNo, 
                    dfPlatesThickness, dfPlatesMaterialFu, true);

                wsc.WeldLengthAdditional = m_dfWeldLengthOnFlange2;

                dfSituationFct = Math.Pow(m_dfP2[nTorsorsIndex] * m_dfP2[nTorsorsIndex] + m_dfV2[nTorsorsIndex] * m_dfV2[nTorsorsIndex], 0.5);
            }

            wsc.NumberOfIdenticalConnObjs = 1;

            wsc.WeldThicknessAdditional = dfDlWSizeOnFlange_a;

            // The maximum weld size is not checked here.
            wsc.doCheckMaxWeldSize = false;
            wsc.StrengthCheck1Obj = true;

            nCheckOutcome = wsc.Check(dfSituationFct) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Weld sizes are listed once per side, on the first case; later cases would only
            // repeat them.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnFlange"], Thickness = dfDlWSizeOnFlange_a });
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnWeb"], Thickness = dfDlWSizeOnWeb_a });
            }

            return nCheckOutcome;
        }

        /// <summary>
        /// Checks one side's end plate and bolts against the projected tension of one load case. It
        /// uses that side's plate thickness and material, with the secondary beam web thickness as
        /// the wall value.
        /// </summary>
        private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern, 
            bool bPryingCheck, int nSide, int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome;

            // Bolt standard and material come from the joint parameters, falling back to the bolt
            // defaults.
            string strBoltStandard = (string)(Utils.getJointParameter(m_joint, "BoltsStandard",
                ASDefaultsProvider.Instance.GetDefaultString(401, "Norm")));
            string strBoltMaterial = (string)(Utils.getJointParameter(m_joint, "BoltsMaterial",
                ASDefaultsProvider.Instance.GetDefaultString(401, "Material")));


            double dfTubeWall;

            dfTubeWall = m_ProfilesData[nSide].tw;

            AxialLoadCheck ALTensileCheck;
            if (nSide == 1)
            {
                ALTensileCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, null, 
                    m_dfPlateThickness1, m_PlateMaterial1, strBoltStandard, strBoltMaterial, dfTubeWall);
            }
            else
            {
                ALTensileCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, null, 
                    m_dfPlateThickness2, m_PlateMaterial2, strBoltStandard, strBoltMaterial, dfTubeWall);
            }

            // Prying follows the caller's flag, and CheckJoint passes true. The loaded object is
            // declared a plate, and its own axial strength is not checked.
            ALTensileCheck.PryingCheck = bPryingCheck;
            ALTensileCheck.ObjectStrengthOnAxialLoad = false;
            ALTensileCheck.ObjectIsPlate = true;

            if (nSide == 1)
            {
                nCheckOutcome = ALTensileCheck.Check(m_dfP1_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                nCheckOutcome = ALTensileCheck.Check(m_dfP2_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }


            return nCheckOutcome;
        }

        /// <summary>
        /// Grows the shared bolt diameter until the bolt check of one load case passes or no larger
        /// diameter is available, writing each try to the BoltsDiameter parameter. On failure it
        /// restores the starting diameter and row count and reruns the check once, so the report
        /// shows the original configuration. Only the last chapter of a scratch report is copied
        /// into Report.
        /// </summary>
        private eJointStatus presizeBolts4Beam_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, 
            int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome = eJointStatus.eJointStatus_CHECK;


            // material properties - web, flange, closing plate ultimate stresses 
            double[] dfMaterials_Fu = new double[3];

            // the thicknesses of the parts to be connected 
            double[] dfPlatesThicknesses = new double[3];

            // Group 1 row count, saved so a failed presize can write it back.
            int nRowNo = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);

            // Starting diameter, restored when no diameter passes.
            double dfBoltDiameterAux = m_dfBoltDiameter;
            string strBoltsStandard = (string)(Utils.getJointParameter(m_joint, "BoltsStandard", 
                ASDefaultsProvider.Instance.GetDefaultString(401, "Norm")));
            string strBoltSet = (string)(Utils.getJointParameter(m_joint, "BoltsSet", 
                ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur")));
            string strBoltMaterial = (string)(Utils.getJointParameter(m_joint, "BoltsMaterial", 
                ASDefaultsProvider.Instance.GetDefaultString(401, "Material")));


            dfPlatesThicknesses[0] = m_dfPlateThickness1;
            dfPlatesThicknesses[1] = getMainBeamFaceThickness(1);
            dfPlatesThicknesses[2] = m_dfPlateThickness2;

            dfMaterials_Fu[0] = m_PlateMaterial1.Fu;
            dfMaterials_Fu[1] = m_ProfilesData[0].Material.Fu;
            dfMaterials_Fu[2] = m_PlateMaterial2.Fu;

            // Updated by getNextAvailableBoltDiameter, which sets it to false once no larger
            // diameter exists. That ends the loop even if the check still fails.
            bool bAgain = true;

            // create the report (only this check)
            JointDesignReport ReportToBeErasedLater = new JointDesignReport(new UnitsManager(m_joint.Units));
            ReportToBeErasedLater.Name = Prompts.Instance["CurrentReport"];
            // Scratch report. Every attempt adds a chapter here, and only the final chapter and
            // capacity values reach Report.
            ReportToBeErasedLater.AddLoadCase("");

            while ((nCheckOutcome != eJointStatus.eJointStatus_OK) & bAgain)
            {
                // The pattern is rebuilt from m_dfBoltDiameter on every attempt, so a larger
                // diameter changes the hole sizes. The side 1 layout is used for the shared bolts.
                getBoltPattern(out BoltPattern, false, 1);

                ReportToBeErasedLater.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

                // Capacity values are reset for each attempt, so only the last attempt's values
                // get copied.
                ReportToBeErasedLater.ConnectionCapacity.resetValues();

                BoltStrengthCheck BoltCheckObj = new BoltStrengthCheck(NAJoints.DoubleSideEndPlate, 
                    new UnitsManager(m_joint.Units), ReportToBeErasedLater, m_NAStandard, m_DesignSystem, BoltPattern, 
                    dfMaterials_Fu, dfPlatesThicknesses, true);

                BoltCheckObj.UsedForChecking = false;

                double dfPl2TopOff, dfPl2BottomOff, dfPl2LeftOff, dfPl2RightOff;

                computePlate2OffsetAccordingToPlate1(out dfPl2TopOff, out dfPl2BottomOff, out dfPl2LeftOff, out dfPl2RightOff);

                BoltCheckObj.BoltVerticalTopOffset[0] = 0.0;

                BoltCheckObj.BoltVerticalTopOffset[1] = 0.0;

                BoltCheckObj.BoltVerticalTopOffset[2] = dfPl2TopOff;

                BoltCheckObj.ThreadCondition = m_BoltThreadCondition;
                BoltCheckObj.BoltStandard = strBoltsStandard;
                BoltCheckObj.BoltMaterial = strBoltMaterial;
                BoltCheckObj.NumberOfIdenticalConnObjs = 2;
                BoltCheckObj.SecBeamWidth = Math.Min(m_ProfilesData[1].W, m_ProfilesData[2].W);

                if (m_dfP_combined[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP_combined[nTorsorsIndex], 0.0))
                {
                    BoltCheckObj.OnlyShearForceExists = true;
                }

                BoltCheckObj.VerfiyConditions = false;


                nCheckOutcome = BoltCheckObj.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                BoltCheckObj.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToMainBeam();

                if (nCheckOutcome == eJointStatus.eJointStatus_OK)
                {
                    nCheckOutcome = BoltCheckObj.Check(m_dfV_combined[nTorsorsIndex], 0, 0) == CheckState.OK
                                    ? eJointStatus.eJointStatus_OK
                                    : eJointStatus.eJointStatus_CHECK;

                }
                else
                {
                    // use the check function in order to create the entire table (but don't use the result)
                    BoltCheckObj.Check(m_dfV_combined[nTorsorsIndex], 0, 0);
                }

                // if there is a big moment
                if (m_dfP_combined[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_combined[nTorsorsIndex], 0.0))
                {
                    if (nCheckOutcome == eJointStatus.eJointStatus_OK)
                    {
                        nCheckOutcome = BoltCheckObj.BoltStrengthVerificationAtCombinedForces(m_dfP_combined[nTorsorsIndex], m_dfV_combined[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK
                            : eJointStatus.eJointStatus_CHECK;
                    }
                    else
                    {
                        // use the checking function in order to create the entire table - the result will not be considered
                        BoltCheckObj.BoltStrengthVerificationAtCombinedForces(m_dfP_combined[nTorsorsIndex], m_dfV_combined[nTorsorsIndex]);
                    }
                }

                // A failing attempt moves to the next available diameter for the same standard,
                // set and material, for example from 16 to the next size listed. The new diameter
                // is stored both on the joint and in the field.
                if (nCheckOutcome != eJointStatus.eJointStatus_OK)
                {
                    /// increase the bolt diameter to the next diameter
                    double dfBoltsOldDiameter = m_dfBoltDiameter;

                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(strBoltsStandard, strBoltSet, strBoltMaterial, dfBoltsOldDiameter, out bAgain);

                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");

                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            // No diameter passed. The original diameter and group 1 rows are restored, and the
            // check runs once more for the report.
            if (nCheckOutcome != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfBoltDiameterAux, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameterAux;

                m_joint.SetJointParam(nRowNo, "NoBoltsGr1");

                BoltPattern.BoltDiameter = m_dfBoltDiameter;

                double dfPl2TopOff, dfPl2BottomOff, dfPl2LeftOff, dfPl2RightOff;

                computePlate2OffsetAccordingToPlate1(out dfPl2TopOff, out dfPl2BottomOff, out dfPl2LeftOff, out dfPl2RightOff);

                getBoltPattern(out BoltPattern, false, 1);

                // create the report (only this check)
                ReportToBeErasedLater.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

                ReportToBeErasedLater.ConnectionCapacity.resetValues();

                BoltStrengthCheck BoltCheckObj = new BoltStrengthCheck(NAJoints.DoubleSideEndPlate, 
                    new UnitsManager(m_joint.Units), ReportToBeErasedLater, m_NAStandard, m_DesignSystem, BoltPattern, dfMaterials_Fu, 
                    dfPlatesThicknesses, true);

                BoltCheckObj.UsedForChecking = false;

                BoltCheckObj.BoltVerticalTopOffset[0] = 0.0;

                BoltCheckObj.BoltVerticalTopOffset[1] = 0.0;

                BoltCheckObj.BoltVerticalTopOffset[2] = dfPl2TopOff;

                BoltCheckObj.ThreadCondition = m_BoltThreadCondition;
                BoltCheckObj.BoltStandard = strBoltsStandard;
                BoltCheckObj.BoltMaterial = strBoltMaterial;
                BoltCheckObj.NumberOfIdenticalConnObjs = 2;
                BoltCheckObj.SecBeamWidth = Math.Min(m_ProfilesData[1].W, m_ProfilesData[2].W);

                if (m_dfP_combined[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP_combined[nTorsorsIndex], 0.0))
                {
                    BoltCheckObj.OnlyShearForceExists = true;
                }

                BoltCheckObj.VerfiyConditions = false;

                nCheckOutcome = BoltCheckObj.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                BoltCheckObj.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToMainBeam();

                if (nCheckOutcome == eJointStatus.eJointStatus_OK)
                {
                    nCheckOutcome = BoltCheckObj.Check(m_dfV_combined[nTorsorsIndex], 0, 0) == CheckState.OK
                                    ? eJointStatus.eJointStatus_OK
                                    : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    // use the check function in order to create the entire table (but don't use the result)
                    BoltCheckObj.Check(m_dfV_combined[nTorsorsIndex], 0, 0);
                }


                // if there is a big moment
                if (m_dfP_combined[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_combined[nTorsorsIndex], 0.0))
                {
                    if (nCheckOutcome == eJointStatus.eJointStatus_OK)
                    {
                        nCheckOutcome = BoltCheckObj.BoltStrengthVerificationAtCombinedForces(m_dfP_combined[nTorsorsIndex], m_dfV_combined[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK
                            : eJointStatus.eJointStatus_CHECK;
                    }
                    else
                    {
                        // use the checking function in order to create the entire table - the result will not be considered
                        BoltCheckObj.BoltStrengthVerificationAtCombinedForces(m_dfP_combined[nTorsorsIndex], m_dfV_combined[nTorsorsIndex]);
                    }
                }
            }
            else
            {
                // The passing diameter is kept on the joint and in the field.
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }

            // Capacity values and the last chapter come from the scratch report, so the main
            // report shows only the final attempt.
            Report.ConnectionCapacity.setNecessaryValuesFrom(ReportToBeErasedLater.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            // The chapter just added to Report is replaced by the scratch report's last chapter.
            Report.Chapter[Report.Chapter.Length - 1] = ReportToBeErasedLater.Chapter[ReportToBeErasedLater.Chapter.Length - 1];

            return nCheckOutcome;
        }

        /// <summary>
        /// Thickens one side's end plate until the plate check passes for one load case, with up to
        /// ten tries. A passing thickness is written to PlateThick1 or PlateThick2; if it changed,
        /// m_bRedoAllChecking asks PresizeJoint for another full pass. A failure restores the
        /// starting thickness and reruns the check once for the report.
        /// </summary>
        private eJointStatus presizePlate4Beam_BeamSituation(JointDesignReport Report, 
            RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome = eJointStatus.eJointStatus_UNKNOWN;

            // Starting thickness, kept for comparison and for restoring.
            double dfPlateThickness;
            double dfMxPl;

            if (nSide == 1)
            {
                dfPlateThickness = m_dfPlateThickness1;
                // The plate is sized against the side's projected shear.
                dfMxPl = m_dfV1_proj[nTorsorsIndex];
            }
            else
            {
                dfPlateThickness = m_dfPlateThickness2;
                dfMxPl = m_dfV2_proj[nTorsorsIndex];
            }

            double dfMainBeamFaceTh = getMainBeamFaceThickness(nSide);
            double dfBeamHeight = m_ProfilesData[nSide].H;

            // create the report (only this check) as a back up in case the work is not over
            JointDesignReport ReportToBeErasedLater = new JointDesignReport(new UnitsManager(m_joint.Units));
            ReportToBeErasedLater.Name = Prompts.Instance["CurrentReport"];
            // Scratch report that collects one chapter per try; only the last one is copied into
            // Report.
            ReportToBeErasedLater.AddLoadCase("");


            // Each failed try adds 1 mm in metric, or 1/16 in (1.5875 mm) otherwise. Starting at
            // 10 and passing at 12: try 0 fails at 10, try 1 fails at 11, try 2 passes at 12, and
            // the loop stops.
            for (int n = 0; nCheckOutcome != eJointStatus.eJointStatus_OK && n < 10; n++)
            {
                ReportToBeErasedLater.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);

                ReportToBeErasedLater.ConnectionCapacity.resetValues();

                EndPlateStrengthCheck FlangePlateCheckObj;

                if (nSide == 1)
                {
                    FlangePlateCheckObj = new EndPlateStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater, m_NAStandard, 
                                                                BoltPattern, m_DesignSystem, m_dfPlateThickness1, dfMainBeamFaceTh, 
                                                                m_dfPlateHeight1, m_dfPlateWidth1, m_PlateMaterial1, dfBeamHeight, 0.0);

                    nCheckOutcome = FlangePlateCheckObj.Check(dfMxPl) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                    if (nCheckOutcome != eJointStatus.eJointStatus_OK)
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            m_dfPlateThickness1 += 1;
                        }
                        else
                        {
                            m_dfPlateThickness1 += 1.5875; // 1/16th of an inch
                        }
                    }
                }
                else // nSide == 2
                {
                    FlangePlateCheckObj = new EndPlateStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater, m_NAStandard, 
                                                                BoltPattern, m_DesignSystem, m_dfPlateThickness2, dfMainBeamFaceTh, 
                                                                m_dfPlateHeight2, m_dfPlateWidth2, m_PlateMaterial2, dfBeamHeight, 0.0);

                    nCheckOutcome = FlangePlateCheckObj.Check(dfMxPl) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                    if (nCheckOutcome != eJointStatus.eJointStatus_OK)
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            m_dfPlateThickness2 += 1;
                        }
                        else
                        {
                            m_dfPlateThickness2 += 1.5875; // 1/16th of an inch
                        }
                    }
                }
            }

            // All ten tries failed. The starting thickness goes back to the field and the joint,
            // then one check fills the report.
            if (nCheckOutcome != eJointStatus.eJointStatus_OK)
            {
                ReportToBeErasedLater.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);

                ReportToBeErasedLater.ConnectionCapacity.resetValues();

                EndPlateStrengthCheck FlangePlateCheckObj;

                if (nSide == 1)
                {
                    m_joint.SetJointParam(dfPlateThickness, "PlateThick1");
                    m_dfPlateThickness1 = dfPlateThickness;

                    FlangePlateCheckObj = new EndPlateStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater, m_NAStandard, 
                                                                BoltPattern, m_DesignSystem, m_dfPlateThickness1, 
                                                                dfMainBeamFaceTh, m_dfPlateHeight1, m_dfPlateWidth1, 
                                                                m_PlateMaterial1, dfBeamHeight, 0.0);
                }
                else
                {
                    m_joint.SetJointParam(dfPlateThickness, "PlateThick2");
                    m_dfPlateThickness2 = dfPlateThickness;

                    FlangePlateCheckObj = new EndPlateStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater, m_NAStandard, 
                                                                BoltPattern, m_DesignSystem, m_dfPlateThickness2, dfMainBeamFaceTh, 
                                                                m_dfPlateHeight2, m_dfPlateWidth2, m_PlateMaterial2, dfBeamHeight, 0.0);
                }

                nCheckOutcome = FlangePlateCheckObj.Check(dfMxPl) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                if (nSide == 1)
                {
                    m_joint.SetJointParam(m_dfPlateThickness1, "PlateThick1");

                    // In the example above, 12 differs from 10, so the redo flag is set and the
                    // next pass reads 12 from PlateThick1.
                    if (!Utils.Equals(m_dfPlateThickness1, dfPlateThickness))
                    {
                        m_bRedoAllChecking = true;
                    }
                }
                else
                {
                    m_joint.SetJointParam(m_dfPlateThickness2, "PlateThick2");

                    if (!Utils.Equals(m_dfPlateThickness2, dfPlateThickness))
                    {
                        m_bRedoAllChecking = true;
                    }
                }
            }

            // Only the final try's capacity values and chapter move into Report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(ReportToBeErasedLater.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = ReportToBeErasedLater.Chapter[ReportToBeErasedLater.Chapter.Length - 1];

            return nCheckOutcome;
        }

        /// <summary>
        /// Sizes the web and flange welds of one side for one load case: first a minimum size from
        /// the strength formula, then up to ten growth steps, and the result is written to the
        /// side's weld parameters. On failure, the starting sizes are restored and written back,
        /// and one check fills the report.
        /// </summary>
        private eJointStatus presizeWeld4Beam_BeamSituation(JointDesignReport Report, int nSide, int nTorsorsIndex)
        {
            // the status of the check
            eJointStatus nCheckOutcome = eJointStatus.eJointStatus_UNKNOWN;

            double dfSituationFct;

            // the checking results
            if (nSide == 1)
            {
                // Resultant of the unprojected forces, as in the weld check.
                dfSituationFct = Math.Pow(m_dfP1[nTorsorsIndex] * m_dfP1[nTorsorsIndex] + m_dfV1[nTorsorsIndex] * m_dfV1[nTorsorsIndex], 0.5);
            }
            else
            {
                dfSituationFct = Math.Pow(m_dfP2[nTorsorsIndex] * m_dfP2[nTorsorsIndex] + m_dfV2[nTorsorsIndex] * m_dfV2[nTorsorsIndex], 0.5);
            }

            double dfDlWSizeOnWeb_a, dfDlWSizeOnFlange_a;

            if (nSide == 1)
            {
                dfDlWSizeOnWeb_a = (double)(Utils.getJointParameter(m_joint, "Sec1Web", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));

                dfDlWSizeOnFlange_a = (double)(Utils.getJointParameter(m_joint, "Sec1FlTop", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));
            }
            else
            {
                dfDlWSizeOnWeb_a = (double)(Utils.getJointParameter(m_joint, "Sec2Web", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));

                dfDlWSizeOnFlange_a = (double)(Utils.getJointParameter(m_joint, "Sec2FlTop", 
                    ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")));
            }

            // the initial weld sizes, restored if the presizing fails
            double dfDlWSizeOnWeb_initial = dfDlWSizeOnWeb_a;
            double dfDlWSizeOnFlange_initial = dfDlWSizeOnFlange_a;

            // compute the lengths of the weld
            getWeldLengths4Presize(nSide);

            int nPlatesNo = 1;

            double[] dfPlatesThickness = new double[2];
            double[] dfPlatesMaterialFu = new double[2];

            if (nSide == 1)
            {
                dfPlatesThickness[0] = m_dfPlateThickness1;
                dfPlatesMaterialFu[0] = m_PlateMaterial1.Fu;
                dfPlatesMaterialFu[1] = m_ProfilesData[1].Material.Fu;
            }
            else
            {
                dfPlatesThickness[0] = m_dfPlateThickness2;
                dfPlatesMaterialFu[0] = m_PlateMaterial2.Fu;
                dfPlatesMaterialFu[1] = m_ProfilesData[2].Material.Fu;
            }

            dfPlatesThickness[1] = m_ProfilesData[nSide].tw;

            double dfDlW_min = 0.0;

            // Minimum size = resultant / (factor × 0.6 × FEXX × cos 45° × web weld length), where
            // cos 45° turns leg size into throat. With FEXX 480 and length 200, LRFD uses 0.75 ×
            // 0.6 × 480 × 0.7071 × 200 ≈ 30547, so a resultant of 61094 needs 2.0. ASD divides the
            // same product without φ by Ω = 2, about 20365, giving 3.0.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dfPhi = 0.75;

                if (nSide == 1)
                {
                    dfDlW_min = (dfSituationFct) / (dfPhi * nPlatesNo * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * m_dfWeldLengthOnWeb1);
                }
                else
                {
                    dfDlW_min = (dfSituationFct) / (dfPhi * nPlatesNo * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * m_dfWeldLengthOnWeb2);
                }
            }
            else // (m_NAStandard == NAStandard.ASD)
            {
                double dfOmega = 2.0;

                if (nSide == 1)
                {
                    dfDlW_min = (dfSituationFct) / (nPlatesNo * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * m_dfWeldLengthOnWeb1 / dfOmega);
                }
                else
                {
                    dfDlW_min = (dfSituationFct) / (nPlatesNo * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * m_dfWeldLengthOnWeb2 / dfOmega);
                }
            }


            // Both sizes are raised to at least this minimum; the flange weld uses the web weld's
            // minimum.
            if (dfDlWSizeOnWeb_a < dfDlW_min)
            {
                dfDlWSizeOnWeb_a = dfDlW_min;
            }

            if (dfDlWSizeOnFlange_a < dfDlW_min)
            {
                dfDlWSizeOnFlange_a = dfDlW_min;
            }

            // create the report (only this check)
            JointDesignReport ReportToBeErasedLater2 = new JointDesignReport(new UnitsManager(m_joint.Units));

            ReportToBeErasedLater2.Name = Prompts.Instance["CurrentReport"];
            // Scratch report for the weld tries; only its last chapter and capacity values reach
            // Report.
            ReportToBeErasedLater2.AddLoadCase("");

            // Up to ten tries, each growth step adding 1 mm in metric or 1/16 in otherwise. A
            // failing odd try grows the flange weld when the side has a flange weld length above
            // zero; every other failing try grows the web weld. So tries 0, 2 and 4 grow the web,
            // and tries 1 and 3 the flange.
            for (int iterations = 0; nCheckOutcome != eJointStatus.eJointStatus_OK && iterations < 10; iterations++)
            {
                ReportToBeErasedLater2.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);

                ReportToBeErasedLater2.ConnectionCapacity.resetValues();

                WeldStrengthCheck wsc;

                if (nSide == 1)
                {
                    wsc = new WeldStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater2, 
                                                m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb1, dfDlWSizeOnWeb_a, 
                                                m_dfFEXX, nPlatesNo, dfPlatesThickness, dfPlatesMaterialFu, true);

                    wsc.WeldLengthAdditional = m_dfWeldLengthOnFlange1;
                    wsc.WeldThicknessAdditional = dfDlWSizeOnFlange_a;

                    wsc.doCheckMaxWeldSize = false;
                    wsc.StrengthCheck1Obj = true;


                    nCheckOutcome = wsc.Check(dfSituationFct) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                    if (nCheckOutcome != eJointStatus.eJointStatus_OK)
                    {
                        if (iterations % 2 == 1 && m_dfWeldLengthOnFlange1 > 0.0 && !Utils.Equals(m_dfWeldLengthOnFlange1, 0.0))
                        {
                            if (m_DesignSystem == DesignSystem.ELMetric)
                            {
                                dfDlWSizeOnFlange_a += 1;
                            }
                            else
                            {
                                dfDlWSizeOnFlange_a += 1.5875; // 1/16th of an inch
                            }
                        }
                        else
                        {
                            if (m_DesignSystem == DesignSystem.ELMetric)
                            {
                                dfDlWSizeOnWeb_a += 1;
                            }
                            else
                            {
                                dfDlWSizeOnWeb_a += 1.5875; // 1/16th of an inch
                            }
                        }
                    }
                }
                else
                {
                    wsc = new WeldStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater2, 
                                                m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb2, dfDlWSizeOnWeb_a, 
                                                m_dfFEXX, nPlatesNo, dfPlatesThickness, dfPlatesMaterialFu, true);

                    wsc.WeldLengthAdditional = m_dfWeldLengthOnFlange2;
                    wsc.WeldThicknessAdditional = dfDlWSizeOnFlange_a;

                    wsc.doCheckMaxWeldSize = false;
                    wsc.StrengthCheck1Obj = true;


                    nCheckOutcome = wsc.Check(dfSituationFct) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                    if (nCheckOutcome != eJointStatus.eJointStatus_OK)
                    {
                        if (iterations % 2 == 1 && m_dfWeldLengthOnFlange2 > 0.0 && !Utils.Equals(m_dfWeldLengthOnFlange2, 0.0))
                        {
                            if (m_DesignSystem == DesignSystem.ELMetric)
                            {
                                dfDlWSizeOnFlange_a += 1;
                            }
                            else
                            {
                                dfDlWSizeOnFlange_a += 1.5875; // 1/16th of an inch
                            }
                        }
                        else
                        {
                            if (m_DesignSystem == DesignSystem.ELMetric)
                            {
                                dfDlWSizeOnWeb_a += 1;
                            }
                            else
                            {
                                dfDlWSizeOnWeb_a += 1.5875; // 1/16th of an inch
                            }
                        }
                    }
                }
            }

            // All tries failed. Both sizes return to their starting values and are written back,
            // and one check with them fills the report.
            if (nCheckOutcome != eJointStatus.eJointStatus_OK)
            {
                dfDlWSizeOnWeb_a = dfDlWSizeOnWeb_initial;
                dfDlWSizeOnFlange_a = dfDlWSizeOnFlange_initial;
                ReportToBeErasedLater2.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);

                ReportToBeErasedLater2.ConnectionCapacity.resetValues();

                WeldStrengthCheck wsc;

                if (nSide == 1)
                {
                    m_joint.SetJointParam(dfDlWSizeOnWeb_initial, "Sec1Web");
                    m_joint.SetJointParam(dfDlWSizeOnFlange_initial, "Sec1FlTop");

                    wsc = new WeldStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater2, 
                        m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb1, dfDlWSizeOnWeb_initial, m_dfFEXX, nPlatesNo, dfPlatesThickness, 
                        dfPlatesMaterialFu, true);

                    wsc.WeldLengthAdditional = m_dfWeldLengthOnFlange1;
                }
                else
                {
                    m_joint.SetJointParam(dfDlWSizeOnWeb_initial, "Sec2Web");
                    m_joint.SetJointParam(dfDlWSizeOnFlange_initial, "Sec2FlTop");

                    wsc = new WeldStrengthCheck(NAJoints.DoubleSideEndPlate, new UnitsManager(m_joint.Units), ReportToBeErasedLater2, 
                        m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb2, dfDlWSizeOnWeb_initial, m_dfFEXX, nPlatesNo, dfPlatesThickness, 
                        dfPlatesMaterialFu, true);

                    wsc.WeldLengthAdditional = m_dfWeldLengthOnFlange2;
                }

                wsc.WeldThicknessAdditional = dfDlWSizeOnFlange_a;

                wsc.doCheckMaxWeldSize = false;
                wsc.StrengthCheck1Obj = true;


                nCheckOutcome = wsc.Check(dfSituationFct) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // Passing sizes are written to the side's web and top-flange weld parameters.
                if (nSide == 1)
                {
                    m_joint.SetJointParam(dfDlWSizeOnWeb_a, "Sec1Web");
                    m_joint.SetJointParam(dfDlWSizeOnFlange_a, "Sec1FlTop");
                }
                else
                {
                    m_joint.SetJointParam(dfDlWSizeOnWeb_a, "Sec2Web");
                    m_joint.SetJointParam(dfDlWSizeOnFlange_a, "Sec2FlTop");
                }
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(ReportToBeErasedLater2.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = ReportToBeErasedLater2.Chapter[ReportToBeErasedLater2.Chapter.Length - 1];

            // Listed once per side, from the first load case, with the final sizes.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnFlange"], Thickness = dfDlWSizeOnFlange_a });
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnWeb"], Thickness = dfDlWSizeOnWeb_a });
            }

            return nCheckOutcome;
        }

        /// <summary>
        /// Runs the profile strength check of one secondary beam into Report. BeamSide is 0 unless
        /// the caller asks to show the side, and both callers pass false.
        /// </summary>
        private void checkSecondaryBeamProfile(JointDesignReport Report, int nSide, bool bShowBeamSide)
        {
            ProfileStrengthCheck secBeamCheck = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[nSide])
            {
                BeamSide = bShowBeamSide ? nSide : 0
            };
            secBeamCheck.Check();
        }

        /// <summary>
        /// Builds one side's rectangular bolt pattern from joint parameters: row distances down the
        /// plate, column distances across it, and hole sizes for each connected part. Side 2
        /// distances include plate 2's offsets from computePlate2OffsetAccordingToPlate1; side 1
        /// uses none.
        /// </summary>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows, int nSide)
        {
            // Holes use the current bolt diameter, while the default spacing values below use the
            // default diameter.
            double dfBoltDiameter = m_dfBoltDiameter;
            double dfDefaultBoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");


            double test = (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");
            double test2 = (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");

            // Default edge and intermediate distances are multiples of the default diameter,
            // passed through Utils.roundValueUp with 5.
            double dfEdgeDistance = Utils.roundValueUp(test * dfDefaultBoltDiameter, 5);
            double dfIntermedDist = test2;

            dfIntermedDist *= dfDefaultBoltDiameter;
            dfIntermedDist = Utils.roundValueUp(dfIntermedDist, 5);

            double dfCenterDist = (double)(Utils.getJointParameter(m_joint, "CenterDistance", 75.0));
            // Column count across both halves: twice NoBoltsPerSide, so 2 per side gives 4.
            int dfNoRows = 2 * (int)(Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1));
            double dfIntermedDistCol = (double)(Utils.getJointParameter(m_joint, "IntermedDist", dfIntermedDist));
            double dfEdgeDist_a = (double)(Utils.getJointParameter(m_joint, "EdgeDist1", dfEdgeDistance));
            double dfEdgeDist_b = (double)(Utils.getJointParameter(m_joint, "EdgeDist2", dfEdgeDistance));

            // Layout 2 starts the rows at LayoutDist. Other values start at the edge distance of
            // the first non-empty group.
            int nLayout = (int)(Utils.getJointParameter(m_joint, "Layout", 0)); // from top, from bottom
            double dfLayoutDist = (double)(Utils.getJointParameter(m_joint, "LayoutDist", -30.0));

            int nPlateHeightBy = (int)(Utils.getJointParameter(m_joint, "PlateHeightBy", 0));

            // Rows come in up to three groups, and the pattern's row count is their sum.
            int nGap1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
            int nGap2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
            int nGap3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);

            double dfEdgeDist = (double)(Utils.getJointParameter(m_joint, "EdgeDistance", dfEdgeDistance));
            double dfDistGap12 = (double)(Utils.getJointParameter(m_joint, "Dist2FirstGr", 30.0));
            double dfDistGap23 = (double)(Utils.getJointParameter(m_joint, "Dist2SecGr", 30.0));
            double dfSpacingGr1 = (double)(Utils.getJointParameter(m_joint, "SpacingGr1", 2.0 * dfIntermedDist));
            double dfSpacingGr2 = (double)(Utils.getJointParameter(m_joint, "SpacingGr2", dfIntermedDist));
            double dfSpacingGr3 = (double)(Utils.getJointParameter(m_joint, "SpacingGr3", dfIntermedDist));
            double dfEndDist = (double)(Utils.getJointParameter(m_joint, "EndDistance", dfEdgeDistance));

            double dfTopOffsetToProfileFlange = 0.0;
            double dfBottomOffsetToProfileFlange = 0.0;
            double dfLeftOffsetToProfile = 0.0;
            double dfRightOffsetToProfile = 0.0;

            // Only side 2 gets offsets. They widen or narrow the outer distances when plate 2
            // differs from plate 1.
            if (nSide == 2)
            {
                computePlate2OffsetAccordingToPlate1(out dfTopOffsetToProfileFlange, out dfBottomOffsetToProfileFlange,
                                                     out dfLeftOffsetToProfile, out dfRightOffsetToProfile);
            }



            BoltPattern = new RectangularBoltPattern(m_DesignSystem, (nGap1 + nGap2 + nGap3), dfNoRows, dfBoltDiameter, 3, true, false);

            int nBoltRowsIdx = 0;
            int nBoltColsIdx = 0;

            // Buffer of distances between consecutive rows, including both plate edges, so it
            // holds one entry more than the row count.
            double[] dfRowsDist = new double[50];

            // The first entry runs from the top edge to the first row and is chosen by the first
            // non-empty group.
            if (nLayout != 2)
            {
                if (nGap1 != 0)
                {
                    dfRowsDist[nBoltRowsIdx++] = dfEdgeDist + dfTopOffsetToProfileFlange;
                }
                else
                {
                    if (nGap2 != 0)
                    {
                        dfRowsDist[nBoltRowsIdx++] = dfDistGap12 + dfTopOffsetToProfileFlange;
                    }
                    else
                    {
                        dfRowsDist[nBoltRowsIdx++] = dfDistGap23 + dfTopOffsetToProfileFlange;
                    }
                }

            }
            else // special layout - some constructors->one row at definite distance from one edge of the shim
            {
                dfRowsDist[nBoltRowsIdx++] = dfLayoutDist + dfTopOffsetToProfileFlange;
            }

            
            // Example: groups 3, 0, 2 with edge 35, spacing 70, Dist2SecGr 30 and end 35 give 35,
            // 70, 70, 30, 70, 35, which is six distances for five rows.
            for (int i = 1; i < nGap1; i++)
            {
                dfRowsDist[nBoltRowsIdx++] = dfSpacingGr1;
            }

            // The gap between groups 1 and 2 is added only if both exist. When group 1 is empty,
            // that gap was already used as the first distance.
            if (nGap2 != 0 && nGap1 != 0)
            {
                dfRowsDist[nBoltRowsIdx++] = dfDistGap12;
            }

            for (int i = 1; i < nGap2; i++)
            {
                dfRowsDist[nBoltRowsIdx++] = dfSpacingGr2;
            }

            // The gap before group 3 is added only if an earlier group exists; otherwise
            // Dist2SecGr was already the first distance.
            if (nGap3 != 0)
            {
                if (nGap1 != 0 || nGap2 != 0)
                {
                    dfRowsDist[nBoltRowsIdx++] = dfDistGap23;
                }
            }

            for (int i = 1; i < nGap3; i++)
            {
                dfRowsDist[nBoltRowsIdx++] = dfSpacingGr3;
            }


            dfRowsDist[nBoltRowsIdx++] = dfEndDist + dfBottomOffsetToProfileFlange;


            // PlateHeightBy 0 or 2 keeps top-to-bottom order. Any other value stores the list
            // reversed, bottom edge first.
            if (nPlateHeightBy == 0 || nPlateHeightBy == 2)
            {
                for (int i = 0; i < nBoltRowsIdx; ++i)
                {
                    BoltPattern.IntermedDistRows[i] = dfRowsDist[i];
                }
            }
            else
            {
                for (int i = nBoltRowsIdx - 1; i >= 0; --i)
                {
                    BoltPattern.IntermedDistRows[nBoltRowsIdx - 1 - i] = dfRowsDist[i];
                }
            }

            // Columns: edge 1 plus the right offset, a spacing for each extra column in one half,
            // the centre distance, the same for the other half, then edge 2 plus the left offset.
            // With 2 per side, EdgeDist1 40, IntermedDist 70, CenterDistance 75 and EdgeDist2 40,
            // this gives 40, 70, 75, 70, 40.
            BoltPattern.IntermedDistCols[nBoltColsIdx++] = dfEdgeDist_a + dfRightOffsetToProfile;

            for (int i = 1; i < dfNoRows / 2; i++)
            {
                BoltPattern.IntermedDistCols[nBoltColsIdx++] = dfIntermedDistCol;
            }

            BoltPattern.IntermedDistCols[nBoltColsIdx++] = dfCenterDist;

            for (int i = 1; i < dfNoRows / 2; i++)
            {
                BoltPattern.IntermedDistCols[nBoltColsIdx++] = dfIntermedDistCol;
            }

            BoltPattern.IntermedDistCols[nBoltColsIdx++] = dfEdgeDist_b + dfLeftOffsetToProfile;

            // hole data 
            // 0 --> for the slotted hole and also for the net area attained from the fracture of the bolted element
            // 1 --> for the slotted hole and also for the net area attained from the fracture of the closing plate
            // 2 --> for the slotted hole and also for the net area attained from the fracture of the beam

            int nSlottedParts = (int)(Utils.getJointParameter(m_joint, "SlottedPart", 0));
            int nSlotDirection = (int)(Utils.getJointParameter(m_joint, "SlotDirection", 0)); // horizontal - 0
            double dfSlotOffset = (double)(Utils.getJointParameter(m_joint, "SlotOffset", 0.0));
            double dfSlotLength = (double)(Utils.getJointParameter(m_joint, "SlotLength", 2 * dfDefaultBoltDiameter));

            // Three parts get hole sizes, and SlottedPart selects which are slotted: part 0 for
            // values 1, 3 or 5, part 1 for 4 or 5, part 2 for 2, 3 or 5. With 3, parts 0 and 2 are
            // slotted and part 1 has round holes.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0 && (nSlottedParts == 1 || nSlottedParts == 3 || nSlottedParts == 5) ||
                    i == 1 && (nSlottedParts == 4 || nSlottedParts == 5) ||
                    i == 2 && (nSlottedParts == 2 || nSlottedParts == 3 || nSlottedParts == 5))
                {
                    if (nSlotDirection == 0)
                    {
                        // A slot spans SlotLength along its direction and diameter plus tolerance
                        // across it, shifted by SlotOffset along its direction.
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
                    // Round holes measure diameter plus tolerance both ways, with no offset.
                    BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.VertLength[i] = dfBoltDiameter + m_dfHoleTolerance;

                    BoltPattern.Hole.HorizOffset[i] = 0.0;
                    BoltPattern.Hole.VertOffset[i] = 0.0;
                }
            }
        }

        // ------------------------------------------------------------------------------------
        private void getWeldLengths4Presize(int nSide)
        {
            double dfLengthOnFlange = 0.0;
            double dfLengthOnWeb = 0.0;


            double dfTopCop_depth, dfTopCop_length, dfBottomCop_depth, dfBottomCop_length, dfPlateHeight;

            if (nSide == 1)
            {
                dfTopCop_depth = m_dfTopCopeDepth1;
                dfTopCop_length = m_dfTopCopeLength1;

                dfBottomCop_depth = m_dfBottomCopeDepth1;
                dfBottomCop_length = m_dfBottomCopeLength1;

                dfPlateHeight = m_dfPlateHeight1;
            }
            else
            {
                dfTopCop_depth = m_dfTopCopeDepth2;
                dfTopCop_length = m_dfTopCopeLength2;

                dfBottomCop_depth = m_dfBottomCopeDepth2;
                dfBottomCop_length = m_dfBottomCopeLength2;

                dfPlateHeight = m_dfPlateHeight2;
            }



            double dfSecFlNoOffsetDistance = 0.0;
            // Distance of the plate from the main beam's upper flange, supplied by Utils.
            Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, (Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[nSide]), ref dfSecFlNoOffsetDistance);

            // For plate 2, LayoutPl2 1 adds Proj1, 2 replaces the distance with Proj1, 4 sets it
            // to 0, and any other value keeps it.
            if (nSide == 2)
            {
                int nLayout = (int)Utils.getJointParameter(m_joint, "LayoutPl2", (int)0);
                double dfLayoutDistance = (double)Utils.getJointParameter(m_joint, "Proj1", (double)0.0);

                if (nLayout == 1)
                {
                    dfSecFlNoOffsetDistance += dfLayoutDistance;
                }
                else
                {
                    if (nLayout == 2)
                    {
                        dfSecFlNoOffsetDistance = dfLayoutDistance;
                    }
                    else
                    {
                        if (nLayout == 4) // special case
                        {
                            dfSecFlNoOffsetDistance = 0.0;
                        }
                    }
                }
            }

            Beam pPhysicalProfObjAux = (Beam)(m_joint.InputObjects[nSide]);
            double dfbeamWeb = m_ProfilesData[nSide].tw;
            double dfbeamFlange = m_ProfilesData[nSide].tf;
            double dfbeamHeight = m_ProfilesData[nSide].H;
            double dfbeamWidth = m_ProfilesData[nSide].W;

            // For T shapes this flag selects which formula applies at the top and at the bottom
            // end below.
            bool bBoltBodyNotIntersectedInOneEdge = true;

            // The beam body is cut along its own Z axis. If the first hit after sorting by world Z
            // is also the first after sorting by the beam's Z, within 1e-6, the flag becomes
            // false. If the intersection throws, the flag is false when the beam Z points the same
            // way as world Z.
            if (m_ProfilesData[nSide].SectionShape == "T")
            {
                IVector3d vZAxis = pPhysicalProfObjAux.PhysicalCSMid.ZAxis;
                IPoint3d pPointOnZAxis = pPhysicalProfObjAux.PhysicalCSMid.Origin;

                DSCGEOMCOMLib.Vector3d vWorldZAxis = new DSCGEOMCOMLib.Vector3dClass();
                DSCGEOMCOMLib.Line3d tmpLine = new DSCGEOMCOMLib.Line3dClass();

                vWorldZAxis.Create(0.0, 0.0, 1.0);
                tmpLine.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pPointOnZAxis, (DSCGEOMCOMLib.Vector3d)vZAxis);

                try
                {
                    IPoint3dArray pIntersectionPoints = pPhysicalProfObjAux.getAstModeler(eBodyContext.eUnNotched).intersectWithLine((ILine3d)tmpLine);
                    Utils.SortPoints(ref pIntersectionPoints, (IVector3d)vWorldZAxis);

                    if ((pIntersectionPoints.Count) != 0)
                    {
                        IPoint3d p1 = pIntersectionPoints[0];

                        Utils.SortPoints(ref pIntersectionPoints, vZAxis);

                        IPoint3d p2 = pIntersectionPoints[0];

                        if (p1.DistanceTo(p2) < 1.0E-6)
                        {
                            bBoltBodyNotIntersectedInOneEdge = false;
                        }
                    }
                }
                catch (Exception)
                {
                    if (vWorldZAxis.IsCodirectionalWith((DSCGEOMCOMLib.Vector3d)vZAxis))
                    {
                        bBoltBodyNotIntersectedInOneEdge = false;
                    }
                }
            }

            // Open shapes are computed case by case, with the web result doubled at the end. Other
            // shapes use the perimeter branch.
            if (m_ProfilesData[nSide].SectionShape == "I" || m_ProfilesData[nSide].SectionShape == "U" || m_ProfilesData[nSide].SectionShape == "T" || m_ProfilesData[nSide].SectionShape == "C")
            {
                // A negative distance, or a positive one smaller than the flange thickness, takes
                // this branch. Zero or a distance of at least the flange thickness takes the
                // other.
                if (dfSecFlNoOffsetDistance < 0.0 || (dfSecFlNoOffsetDistance > 0.0 && dfSecFlNoOffsetDistance < dfbeamFlange))
                {
                    // The secondary beams are attached to the main beam web
                    // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_HT.png
                    // table 2-5 page 2-42

                    if (dfPlateHeight > dfbeamHeight - dfbeamFlange + Math.Abs(dfSecFlNoOffsetDistance))
                    {
                        // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_HT_3.png
                        if (m_ProfilesData[nSide].SectionShape != "T")
                        {
                            // if it's T-shape, then the check is done in very different conditions
                            dfLengthOnWeb += (dfbeamHeight - 2 * dfbeamFlange);
                        }
                        else
                        {
                            // A plate taller than the beam depth minus one flange plus the offset
                            // welds the full clear web: H − 2tf, or H − tf for a T. For example, H
                            // 400 and tf 15 give 370.
                            dfLengthOnWeb += (dfbeamHeight - dfbeamFlange);
                        }

                        // A top cope shortens the web weld by its depth minus the flange, so with
                        // H 400, tf 15 and depth 40 the 370 becomes 345. Without a top cope, the
                        // top flange adds 2W − tw + 2tf to the flange weld; for example, W 180, tw
                        // 9 and tf 15 give 381.
                        if (dfTopCop_depth > 0.0 && dfTopCop_length > 0.0)
                        {
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == true))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnWeb -= (dfTopCop_depth - dfbeamFlange);
                            }
                            else
                            {
                                dfLengthOnWeb -= dfTopCop_depth;
                            }
                        }
                        else
                        {
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == true))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnFlange += (2.0 * dfbeamWidth - dfbeamWeb + (2.0 * dfbeamFlange));
                                // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_HT_1.png
                            }
                        }

                        // The bottom end follows the same rule, but for a T the flag test is the
                        // reverse of the top end's.
                        if (dfBottomCop_depth > 0.0 && dfBottomCop_length > 0.0)
                        {
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == false))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnWeb -= (dfBottomCop_depth - dfbeamFlange);
                            }
                            else
                            {
                                dfLengthOnWeb -= dfBottomCop_depth;
                            }
                        }
                        else
                        {
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == false))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnFlange += (2.0 * dfbeamWidth - dfbeamWeb + (2.0 * dfbeamFlange));
                                // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_HT_1.png
                            }
                        }
                    }
                    else
                    {
                        // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_HT_01.png
                        if (m_ProfilesData[nSide].SectionShape != "T" ||
                            (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == true))
                        {
                            // if it's T-shape, then the check is done in very different conditions
                            dfLengthOnWeb += (dfPlateHeight - Math.Abs(dfSecFlNoOffsetDistance) - dfbeamFlange);
                        }
                        else
                        {
                            dfLengthOnWeb += (dfPlateHeight - Math.Abs(dfSecFlNoOffsetDistance));
                        }


                        // The web weld above is plate height − |offset| − tf, with no tf for a T
                        // whose flag is false; for example, 300 − 10 − 15 = 275. Copes and the top
                        // flange then follow the taller-plate rules.
                        if (dfTopCop_depth > 0.0 && dfTopCop_length > 0.0)
                        {
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == true))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnWeb -= (dfTopCop_depth - dfbeamFlange);
                            }
                            else
                            {
                                dfLengthOnWeb -= dfTopCop_depth;
                            }
                        }
                        else
                        {
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == true))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnFlange += (2.0 * dfbeamWidth - dfbeamWeb + (2.0 * dfbeamFlange));
                                // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_HT_1.png
                            }
                        }

                        // With a bottom cope, the web weld is capped at H minus both cope depths;
                        // for example, 400 − 40 − 30 = 330.
                        if (dfBottomCop_depth > 0.0 && dfBottomCop_length > 0.0)
                        {
                            double dfLengthOnWeb_max = dfbeamHeight - dfTopCop_depth - dfBottomCop_depth;

                            if (dfLengthOnWeb > dfLengthOnWeb_max)
                            {
                                dfLengthOnWeb = dfLengthOnWeb_max;
                            }
                        }
                    }
                }
                else
                {
                    // The secondary beams are attached to the main beam web
                    // - not on flange, but isolated from the flange - i.e. some distance between
                    // the top flange of main beam and the secondary beam
                    // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_VT.png
                    // table 2-5 page 2-42

                    double dfLengthAval = 0.0;

                    // The weld can use at most the depth below the offset: H − offset − tf, or H −
                    // offset for a T whose flag is true.
                    if (m_ProfilesData[nSide].SectionShape != "T" ||
                        (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == false))
                    {
                        // if it's T-shape, then the check is done in very different conditions
                        dfLengthAval += (dfbeamHeight - dfSecFlNoOffsetDistance - dfbeamFlange);
                    }
                    else
                    {
                        dfLengthAval += (dfbeamHeight - dfSecFlNoOffsetDistance);
                    }

                    // A plate that fits welds its full height, less the part of a top cope that
                    // reaches below the offset. For example, plate 250, offset 20 and a top cope
                    // 50 deep give 250 − 30 = 220.
                    if (dfPlateHeight <= dfLengthAval)
                    {
                        // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_VT_1.png
                        // or
                        // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_VT_2.png
                        dfLengthOnWeb = dfPlateHeight;

                        if (dfTopCop_depth > 0.0 && dfTopCop_length > 0.0)
                        {
                            if (dfTopCop_depth > dfSecFlNoOffsetDistance)
                            {
                                dfLengthOnWeb -= (dfTopCop_depth - dfSecFlNoOffsetDistance);
                            }
                        }

                        if (dfBottomCop_depth > 0.0 && dfBottomCop_length > 0.0)
                        {
                            double dfLengthOnWeb_max = dfbeamHeight - dfTopCop_depth - dfBottomCop_depth;

                            if (dfLengthOnWeb > dfLengthOnWeb_max)
                            {
                                dfLengthOnWeb = dfLengthOnWeb_max;
                            }
                        }
                    }
                    else
                    {
                        // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_VT_3.png
                        // or
                        // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_VT_4.png

                        dfLengthOnWeb += dfLengthAval;

                        // A taller plate is limited to the available depth, then reduced the same
                        // way for a top cope.
                        if (dfTopCop_depth > 0.0 && dfTopCop_length > 0.0)
                        {
                            if (dfTopCop_depth > dfSecFlNoOffsetDistance)
                            {
                                dfLengthOnWeb -= (dfTopCop_depth - dfSecFlNoOffsetDistance);
                            }
                        }


                        if (dfBottomCop_depth > 0.0 && dfBottomCop_length > 0.0)
                        {
                            double dfLengthOnWeb_max = dfbeamHeight - dfTopCop_depth - dfBottomCop_depth;

                            if (dfLengthOnWeb > dfLengthOnWeb_max)
                            {
                                dfLengthOnWeb = dfLengthOnWeb_max;
                            }
                        }
                        else
                        {
                            // Without a bottom cope, the bottom flange adds to the flange weld in
                            // this case.
                            if (m_ProfilesData[nSide].SectionShape != "T" ||
                                (m_ProfilesData[nSide].SectionShape == "T" && bBoltBodyNotIntersectedInOneEdge == false))
                            {
                                // if it's T-shape, then the check is done in very different conditions
                                dfLengthOnFlange += (2.0 * dfbeamWidth - dfbeamWeb + (2.0 * dfbeamFlange));
                                // Joint_NA_AISC_PA_9_WTofW_AnyPosition_2BeamsSymmAbove_VT_11.png
                            }
                        }
                    }
                }

                // for the symmetrical situation
                dfLengthOnWeb *= 2.0;
            }
            else
            {
                // Other shapes: the profile's outer outline, placed at the beam start, gives its
                // perimeter as the web weld length, and there is no flange weld.
                IAugPolygon3d pAugPoly = pPhysicalProfObjAux.getProfType().getOuterAugPolygon(false, 0.0001 /* eps */, false, false);

                IMatrix3d pMat1 = pPhysicalProfObjAux.getMatSysAsXY2Sys();

                IMatrix3d pMat = pPhysicalProfObjAux.get_PhysicalCSAt(eBeamEnd.eEndStart).Matrix3d;

                pAugPoly.TransformBy(pMat1);
                pAugPoly.TransformBy(pMat);

                dfLengthOnWeb = pAugPoly.Perimeter;
            }

            // Results overwrite the side's fields; both the checks and the presize read them from
            // there.
            if (nSide == 1)
            {
                m_dfWeldLengthOnFlange1 = dfLengthOnFlange;
                m_dfWeldLengthOnWeb1 = dfLengthOnWeb;
            }
            else
            {
                m_dfWeldLengthOnFlange2 = dfLengthOnFlange;
                m_dfWeldLengthOnWeb2 = dfLengthOnWeb;
            }
        }

        // ------------------------------------------------------------------------------------
        private void computeCopeData(int nSide)
        {
            double dfTopCopeDepth = 0.0;
            double dfTopCopeLength = 0.0;

            double dfBottomCopeDepth = 0.0;
            double dfBottomCopeLength = 0.0;


            // Input object 0 is the main beam, and nSide picks the secondary beam.
            Beam mainBeam = (Beam)(m_joint.InputObjects[0]);
            Beam secBeam1 = (Beam)(m_joint.InputObjects[nSide]);

            ICS3d ResultCS;
            eBeamEnd eEnd;

            DSCGEOMCOMLib.plane ZXPlane = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane ZYPlane = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane XZPlane = new DSCGEOMCOMLib.planeClass();

            IVector3d vTopDirection;

            IVector3d vSecBeamXAxis;
            IVector3d vDirVectAux;

            double dSecBeamMinHeight = 0.0;

            // All three vectors start from the beam's start X axis. A shortening at the cut end
            // replaces the top direction with its normal.
            vDirVectAux = secBeam1.PhysicalCSStart.XAxis;
            vSecBeamXAxis = secBeam1.PhysicalCSStart.XAxis;
            vTopDirection = secBeam1.PhysicalCSStart.XAxis;

            ICS3d astWorkschemeCS = secBeam1.PhysicalCSStart;

            // Tells which end of the secondary beam is cut at the main beam.
            secBeam1.getCutOuterCS(true, mainBeam, -1, out ResultCS, out eEnd);

            // Features with type code 206 are treated as beam shortenings. One at the cut end
            // supplies the normal and the working coordinate system; if several match, the last
            // one wins.
            for (int i = 0; i < secBeam1.getFeatures().Count; i++)
            {
                var feature = secBeam1.getFeatures()[i];
                if ((int)feature.Type == 206 &&
                    ((IBeamShortening)feature).BeamEnd == eEnd)
                {
                    vTopDirection = ((IBeamShortening)feature).Normal;
                    astWorkschemeCS = ((IBeamShortening)feature).cs;
                }
            }

            // At end 1 the beam X axis points into the beam, so the working vectors are reversed
            // there: at either end they point out of the cut end.
            if (eEnd != eBeamEnd.eBeamEndEnd)
            {
                vSecBeamXAxis.Multiply(-1.0);
                vDirVectAux.Multiply(-1.0);
            }

            IPoint3d cutPoint = astWorkschemeCS.Origin;
            
            // small correction of the translation vector in order to avoid the bolt body being intersecting the shortened edge
            vDirVectAux.Multiply(-0.001);

            cutPoint.Add(vDirVectAux);

            // The cut plane goes through the shifted point with the top direction as its normal.
            // The other two planes, through the beam middle, are used to measure depths and
            // lengths in one direction only.
            ZXPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)cutPoint, (DSCGEOMCOMLib.Vector3d)vTopDirection);
            ZYPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)secBeam1.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)secBeam1.PhysicalCSMid.XAxis);
            XZPlane.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)secBeam1.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)secBeam1.PhysicalCSMid.ZAxis);


            IPoint3d XMidPoint = secBeam1.PhysicalCSMid.Origin;

            // For W, C and U profiles, the web reference axis point is used instead of the section
            // middle.
            if (m_ProfilesData[nSide].SectionShape == "W" || m_ProfilesData[nSide].SectionShape == "C" || m_ProfilesData[nSide].SectionShape == "U")
            {
                secBeam1.getRefAxisWCS(eProfRefAxis.eWeb, out XMidPoint, out var vRefAxis);
            }

            // The reference point is moved along the beam axis onto the cut plane.
            XMidPoint.Project((IPlane)ZXPlane, vSecBeamXAxis);

            DSCGEOMCOMLib.Line3d lineA = new DSCGEOMCOMLib.Line3dClass();
            DSCGEOMCOMLib.Line3d lineB = new DSCGEOMCOMLib.Line3dClass();


            // The beam's Z axis projected onto the cut plane is the direction of both cutting
            // lines.
            IVector3d mainDirection = secBeam1.PhysicalCSMid.ZAxis;

            mainDirection.Project((IPlane)ZXPlane);
            lineA.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)XMidPoint, (DSCGEOMCOMLib.Vector3d)mainDirection);

            lineB.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)secBeam1.PhysicalCSMid.Origin, (DSCGEOMCOMLib.Vector3d)mainDirection);

            IAstModeler pAstModeler;
            IAstModeler pCoarseAstModeler;

            pAstModeler = secBeam1.getAstModeler(eBodyContext.eUnNotched);
            pCoarseAstModeler = secBeam1.getAstModeler(eBodyContext.eShortening);



            // The unnotched body is cut along a line through the beam centre. The shortened body is cut
            // along a line through the reference point. Both lines run along the beam Z axis
            // projected onto the cut plane.
            IPoint3dArray pILinePointsA = pAstModeler.intersectWithLine((ILine3d)lineB);


            IPoint3dArray pILinePointsB = pCoarseAstModeler.intersectWithLine((ILine3d)lineA);

            // Unnotched hits are moved onto the cut plane, so both point sets lie in the same
            // plane.
            for (int i = 0; i < pILinePointsA.Count; ++i)
            {
                pILinePointsA[i].Project((IPlane)ZXPlane, vSecBeamXAxis);
            }

            // Both bodies must be hit; otherwise the depths and the minimum height stay 0.
            if (pILinePointsB.Count > 0 && pILinePointsA.Count > 0)
            {
                // Minimum height is the distance between the first and last shortened-body hits,
                // taken before sorting.
                dSecBeamMinHeight = pILinePointsB[0].DistanceTo(pILinePointsB[pILinePointsB.Count - 1]);

                Utils.SortPoints(ref pILinePointsB, mainDirection);
                Utils.SortPoints(ref pILinePointsA, mainDirection);

                // Top depth is the gap between the first unnotched hit and the first shortened
                // hit, with its component along the beam X axis removed; hits 40 apart along Z
                // give a depth of 40. The bottom depth uses the last hits.
                vDirVectAux = pILinePointsA[0].Subtract(pILinePointsB[0]);

                vDirVectAux.Project((IPlane)ZYPlane);

                dfTopCopeDepth = vDirVectAux.Length;

                vDirVectAux = pILinePointsA[pILinePointsA.Count - 1].Subtract(pILinePointsB[pILinePointsB.Count - 1]);

                vDirVectAux.Project((IPlane)ZYPlane);

                dfBottomCopeDepth = vDirVectAux.Length;
            }



            // Each cope length runs from the end hit on the unnotched body along the beam axis to
            // the first hit on the shortened body. It is measured in the plane normal to the beam Z
            // axis.
            if (pILinePointsA.Count > 0)
            {
                // A line from the first unnotched hit along the outward beam axis finds where the
                // shortened body begins. That distance, without its component along the beam Z
                // axis, is the top cope length.
                lineA.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pILinePointsA[0], (DSCGEOMCOMLib.Vector3d)vSecBeamXAxis);

                IPoint3dArray pILinePointsW = pCoarseAstModeler.intersectWithLine((ILine3d)lineA);

                if (pILinePointsW.Count > 0)
                {
                    Utils.SortPoints(ref pILinePointsW, vSecBeamXAxis);

                    vDirVectAux = pILinePointsW[0].Subtract(pILinePointsA[0]);

                    vDirVectAux.Project((IPlane)XZPlane);

                    dfTopCopeLength = vDirVectAux.Length;
                }

                // the lines of the lower cut
                lineA.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pILinePointsA[pILinePointsA.Count - 1], (DSCGEOMCOMLib.Vector3d)vSecBeamXAxis);

                IPoint3dArray pILinePointsW1 = pCoarseAstModeler.intersectWithLine((ILine3d)lineA);

                if (pILinePointsW1.Count > 0)
                {
                    Utils.SortPoints(ref pILinePointsW1, vSecBeamXAxis);

                    vDirVectAux = pILinePointsW1[0].Subtract(pILinePointsA[pILinePointsA.Count - 1]);

                    vDirVectAux.Project((IPlane)XZPlane);

                    dfBottomCopeLength = vDirVectAux.Length;
                }
            }


            // If TopDir4CopeIsSameAsZAxisBeam1 or TopDir4CopeIsSameAsZAxisBeam2 is 0 for this
            // side, the geometric top and bottom are swapped before storing.
            if ((int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam1", 1) == 0 && nSide == 1 ||
                (int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam2", 1) == 0 && nSide == 2)
            {
                double dfAux = dfBottomCopeLength;
                dfBottomCopeLength = dfTopCopeLength;
                dfTopCopeLength = dfAux;

                dfAux = dfBottomCopeDepth;
                dfBottomCopeDepth = dfTopCopeDepth;
                dfTopCopeDepth = dfAux;
            }

            if (nSide == 1)
            {
                m_dfTopCopeDepth1 = dfTopCopeDepth;
                m_dfTopCopeLength1 = dfTopCopeLength;

                m_dfBottomCopeDepth1 = dfBottomCopeDepth;
                m_dfBottomCopeLength1 = dfBottomCopeLength;

                dSecBeamMinHeight1 = dSecBeamMinHeight;

                // The clearance parameter is stored without the plate thickness.
                m_dfPlateClearance1 = (double)Utils.getJointParameter(m_joint, "PlateClearance1", 0.0);
            }
            else
            {
                m_dfTopCopeDepth2 = dfTopCopeDepth;
                m_dfTopCopeLength2 = dfTopCopeLength;

                m_dfBottomCopeDepth2 = dfBottomCopeDepth;
                m_dfBottomCopeLength2 = dfBottomCopeLength;

                dSecBeamMinHeight2 = dSecBeamMinHeight;

                m_dfPlateClearance2 = (double)Utils.getJointParameter(m_joint, "PlateClearance2", 0.0);
            }
        }

        // ------------------------------------------------------------------------------------
        private void computeCopeData4Presize(int nSide)
        {
            Beam AdvSteelPrimaryBeam = (Beam)(m_joint.InputObjects[0]);     // the main beam
            Beam AdvSteelSecondaryBeam = (Beam)(m_joint.InputObjects[nSide]);   // the secondary beam on this side


            // the profile type from the main beam must be I, U, W or MB(T) and the main beam must be a column profile
            double profileH = m_ProfilesData[0].H;
            double profileW = m_ProfilesData[0].W;
            double profileTw = m_ProfilesData[0].tw;
            double profileTf = m_ProfilesData[0].tf;
            double dfPlateClearance;

            // Clearance is the parameter plus the side's plate thickness.
            if (nSide == 1)
            {
                dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance1", 0.0);
                dfPlateClearance += m_dfPlateThickness1;
            }
            else
            {
                dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance2", 0.0);
                dfPlateClearance += m_dfPlateThickness2;
            }

            double secondaryH = m_ProfilesData[nSide].H;
            double secondaryTf = m_ProfilesData[nSide].tf;
            double secondaryR = m_ProfilesData[nSide].R;

            // copes
            double dfTopCopeLength;
            double dfTopCopeDepth;
            double dfBottomCopeLength;
            double dfBottomCopeDepth;

            int nTopCope;
            int nBottomCope;

            int nTopCopeSettingHoriz;
            int nTopCopeSettingVert;

            int nBottomCopeSettingHoriz;
            int nBottomCopeSettingVert;

            // Reads the side's cope options and default dimensions, 5 long and 10 deep.
            if (nSide == 1)
            {
                nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope1", 0);

                nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope1", 0);

                dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength1", 5.0);

                dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth1", 10.0);

                dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength1", 5.0);

                dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth1", 10.0);


                nTopCopeSettingHoriz = (int)Utils.getJointParameter(m_joint, "TopCopeSettingHoriz1", 1);
                nTopCopeSettingVert = (int)Utils.getJointParameter(m_joint, "TopCopeSettingVert1", 1);

                nBottomCopeSettingHoriz = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingHoriz1", 1);
                nBottomCopeSettingVert = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingVert1", 1);
            }
            else
            {
                nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope2", 0);

                nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope2", 0);

                dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength2", 5.0);

                dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth2", 10.0);

                dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength2", 5.0);

                dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth2", 10.0);


                nTopCopeSettingHoriz = (int)Utils.getJointParameter(m_joint, "TopCopeSettingHoriz2", 1);
                nTopCopeSettingVert = (int)Utils.getJointParameter(m_joint, "TopCopeSettingVert2", 1);

                nBottomCopeSettingHoriz = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingHoriz2", 1);
                nBottomCopeSettingVert = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingVert2", 1);
            }


            // Rotation is tested both ways round, because the vertical adjustments below need both
            // results.
            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated(AdvSteelPrimaryBeam, AdvSteelSecondaryBeam, out bIsMainBeamRotated, true);

            bool bIsSecondaryBeamRotated;
            Utils.isMainBeamRotated(AdvSteelSecondaryBeam, AdvSteelPrimaryBeam, out bIsSecondaryBeamRotated, true);

            /// top cope
            switch (nTopCopeSettingHoriz)
            {
                case 0: break;                                                      // centered horizontal
                // Horizontal setting 1 lengthens the cope by half the main flange outstand less
                // the clearance; setting 2 shortens it by half the main web plus the clearance.
                // With W 200, tw 10, clearance 12 and length 5, setting 1 gives 5 + 95 − 12 = 88,
                // and setting 2 gives 5 − 17 = −12, which is clamped to 0 later.
                case 1: dfTopCopeLength += (profileW - profileTw) / 2.0 - dfPlateClearance; break;  // to flange
                case 2: dfTopCopeLength -= profileTw / 2.0 + dfPlateClearance; break;  // to the web
            };

            /// bottom cope
            switch (nBottomCopeSettingHoriz)
            {
                case 0: break;                                                       // centered horizontal
                case 1: dfBottomCopeLength += (profileW - profileTw) / 2.0 - dfPlateClearance; break;  // to flange
                case 2: dfBottomCopeLength -= profileTw / 2.0 + dfPlateClearance; break;  // to the web
            };

            // Always 0 here, so it does not change the depths.
            double dfHuntAdd = 0.0;

            // The vertical settings apply only when both beams test as rotated. Setting 0 adds
            // minus half the depth difference, 1 also adds the main flange thickness, and 3 uses
            // the secondary flange thickness plus the root radius. With main H 500, secondary H
            // 300 and depth 10, setting 0 gives 10 − 100 = −90, which is clamped to 0.
            if (bIsMainBeamRotated)
            {
                if (!(bIsMainBeamRotated && !bIsSecondaryBeamRotated))
                {
                    switch (nTopCopeSettingVert)
                    {
                        case 0: dfTopCopeDepth += -(profileH - secondaryH) / 2.0 - dfHuntAdd; break;             // centered
                        case 1: dfTopCopeDepth += -(profileH - secondaryH) / 2.0 + profileTf - dfHuntAdd; break;         // to the flange
                        case 3: dfTopCopeDepth = secondaryTf + secondaryR; break;                   // flange cut
                    };
                }
            }

            if (bIsMainBeamRotated)
            {
                if (!(bIsMainBeamRotated && !bIsSecondaryBeamRotated))
                {
                    switch (nBottomCopeSettingVert)
                    {
                        case 0: dfBottomCopeDepth += -(profileH - secondaryH) / 2.0 - dfHuntAdd; break;             // centered
                        case 1: dfBottomCopeDepth += -(profileH - secondaryH) / 2.0 + profileTf - dfHuntAdd; break;         // to the flange
                        case 3: dfBottomCopeDepth = secondaryTf + secondaryR; break;                    // flange cut
                    };
                }
            }

            // Option 0 clears a cope only when the vertical settings were not applied.
            if (!bIsMainBeamRotated || (bIsMainBeamRotated && !bIsSecondaryBeamRotated))
            {
                if (nTopCope == 0)
                {
                    dfTopCopeLength = 0.0;
                    dfTopCopeDepth = 0.0;
                }

                if (nBottomCope == 0)
                {
                    dfBottomCopeLength = 0.0;
                    dfBottomCopeDepth = 0.0;
                }
            }

            // Any option other than 0 or 1 clears the cope.
            if (nTopCope != 0 && nTopCope != 1)
            {
                dfTopCopeLength = 0.0;
                dfTopCopeDepth = 0.0;
            }

            if (nBottomCope != 0 && nBottomCope != 1)
            {
                dfBottomCopeLength = 0.0;
                dfBottomCopeDepth = 0.0;
            }


            // Negative results from the adjustments become 0.
            if (dfTopCopeLength < 0.0)
            {
                dfTopCopeLength = 0.0;
            }

            if (dfTopCopeDepth < 0.0)
            {
                dfTopCopeDepth = 0.0;
            }

            if (dfBottomCopeLength < 0.0)
            {
                dfBottomCopeLength = 0.0;
            }

            if (dfBottomCopeDepth < 0.0)
            {
                dfBottomCopeDepth = 0.0;
            }

            if (nSide == 1)
            {
                m_dfTopCopeDepth1 = dfTopCopeDepth;
                m_dfBottomCopeDepth1 = dfBottomCopeDepth;

                m_dfTopCopeLength1 = dfTopCopeLength;
                m_dfBottomCopeLength1 = dfBottomCopeLength;
            }
            else
            {
                m_dfTopCopeDepth2 = dfTopCopeDepth;
                m_dfBottomCopeDepth2 = dfBottomCopeDepth;

                m_dfTopCopeLength2 = dfTopCopeLength;
                m_dfBottomCopeLength2 = dfBottomCopeLength;
            }
        }

        // ------------------------------------------------------------------------------------
        private double getBoltRowsStartDistOffsetToMainBeam()
        {
            // result
            double dfResult = 0.0;

            int nLayout = (int)Utils.getJointParameter(m_joint, "Layout", 0);


            // Layouts 1 and 4 measure against the second secondary beam; all other layouts use the
            // first.
            int nIdxSearch = 1;

            if (nLayout == 1 || nLayout == 4)
            {
                nIdxSearch = 2;
            }

            // temp aux vector
            DSCGEOMCOMLib.Vector3d ZAxisAux = new DSCGEOMCOMLib.Vector3dClass();
            ZAxisAux.Create(0, 0, 1);

            IVector3d vVXAxis;
            IVector3d vHXAxis;

            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated((Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[nIdxSearch]), out bIsMainBeamRotated, true);

            // The main beam's vertical and horizontal directions swap with its rotation.
            if (bIsMainBeamRotated)
            {
                vVXAxis = ((Beam)(m_joint.InputObjects[0])).PhysicalCSMid.ZAxis;
                vHXAxis = ((Beam)(m_joint.InputObjects[0])).PhysicalCSMid.YAxis;
            }
            else
            {
                vVXAxis = ((Beam)(m_joint.InputObjects[0])).PhysicalCSMid.YAxis;
                vHXAxis = ((Beam)(m_joint.InputObjects[0])).PhysicalCSMid.ZAxis;
            }

            double dfAngle_a = ((Beam)(m_joint.InputObjects[nIdxSearch])).PhysicalCSMid.XAxis.GetAngle((IVector3d)ZAxisAux);

            // The test is whether the angle to world Z is within 1e-4 of π. This early return also
            // skips the layout adjustments below.
            if (Math.PI - dfAngle_a < 1.0E-4)
            {
                return 0.0; // we don't have a beam positioned vertically
            }
            else
            {
                //  find base point inside the main beam 
                DSCGEOMCOMLib.Line3d line = new DSCGEOMCOMLib.Line3dClass();

                try
                {
                    IAstModeler modelerMainBeam = ((Beam)(m_joint.InputObjects[0])).getAstModeler(eBodyContext.eUnNotched);
                    IAstModeler modelerSecBeam = ((Beam)(m_joint.InputObjects[nIdxSearch])).getAstModeler(eBodyContext.eUnNotched);

                    IPoint3d p0 = ((Beam)(m_joint.InputObjects[nIdxSearch])).PhysicalCSMid.Origin;

                    line.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)p0, (DSCGEOMCOMLib.Vector3d)((Beam)(m_joint.InputObjects[nIdxSearch])).PhysicalCSMid.XAxis);

                    // Point where the secondary beam axis meets the main beam body, taken as the
                    // first hit.
                    IPoint3d pSecBeamAxisPt = modelerMainBeam.intersectWithLine((ILine3d)line)[0];

                    line.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)p0, (DSCGEOMCOMLib.Vector3d)vVXAxis);

                    IPoint3dArray pILinePointsW = modelerSecBeam.intersectWithLine((ILine3d)line);

                    Utils.SortPoints(ref pILinePointsW, (IVector3d)ZAxisAux);

                    if (pILinePointsW.Count > 0)
                    {
                        // First hit, after sorting along world Z, on the secondary beam along the
                        // main beam's vertical through its middle.
                        IPoint3d pMainBeamRef = pILinePointsW[0];

                        // secondary beam axis point on X = 0
                        line.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pSecBeamAxisPt, (DSCGEOMCOMLib.Vector3d)vVXAxis);

                        pILinePointsW = modelerMainBeam.intersectWithLine((ILine3d)line);

                        Utils.SortPoints(ref pILinePointsW, (IVector3d)ZAxisAux);

                        if (pILinePointsW.Count > 0)
                        {
                            // First hit, after sorting along world Z, on the main beam along the
                            // same vertical through the axis point.
                            IPoint3d pMainBeamFacePt = pILinePointsW[0];

                            DSCGEOMCOMLib.plane pPlane1 = new DSCGEOMCOMLib.planeClass();

                            // main beam midplane in X
                            pPlane1.CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)pMainBeamFacePt, (DSCGEOMCOMLib.Vector3d)vHXAxis);

                            // The secondary point is projected along the horizontal onto a plane
                            // through the main face point. The remaining distance is the vertical
                            // gap.
                            pMainBeamRef.Project((IPlane)pPlane1, vHXAxis);
                            dfResult = pMainBeamRef.DistanceTo(pMainBeamFacePt);
                        }
                    }
                }
                catch (Exception)
                {
                    // Fallback without the main beam intersection: heights come from section
                    // sizes, halved and placed about each beam's middle, and the gap is measured
                    // from the projection of the cut origin.
                    Beam mainBeamDetail, secBeamDetail;
                    ICS3d ResultCSDetailed;
                    eBeamEnd eEndResultCSDetailed;

                    mainBeamDetail = ((Beam)(m_joint.InputObjects[0]));
                    secBeamDetail = ((Beam)(m_joint.InputObjects[nIdxSearch]));

                    secBeamDetail.getCutOuterCS(true, mainBeamDetail, -1, out ResultCSDetailed,
                                                out eEndResultCSDetailed);

                    IPoint3d p0Shortened = ResultCSDetailed.Origin;

                    IPlane pPlaneLxShortened = (IPlane)new DSCGEOMCOMLib.planeClass();
                    pPlaneLxShortened.CreateFromPointAndNormal(p0Shortened, vHXAxis);

                    // main beam web middle point for Profile tables
                    IPoint3d referenceOriginSec = ((Beam)(m_joint.InputObjects[nIdxSearch])).PhysicalCSMid.Origin;
                    line.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)referenceOriginSec, (DSCGEOMCOMLib.Vector3d)((Beam)(m_joint.InputObjects[nIdxSearch])).PhysicalCSMid.XAxis);

                    IPoint3d pAIntersectLxShortened;
                    pPlaneLxShortened.intersectWithLine((ILine3d)line, out pAIntersectLxShortened);

                    bool bIsMainBeamRotated1;

                    Utils.isMainBeamRotated(secBeamDetail, mainBeamDetail, out bIsMainBeamRotated1, true);

                    double dfMainBeamHeight;
                    if (bIsMainBeamRotated1)
                    {
                        dfMainBeamHeight = m_ProfilesData[nIdxSearch].H;
                    }
                    else
                    {
                        dfMainBeamHeight = m_ProfilesData[nIdxSearch].W;
                    }

                    IPoint3d p0AAux = secBeamDetail.PhysicalCSMid.Origin;
                    IPoint3d p0BAux = secBeamDetail.PhysicalCSMid.Origin;

                    IVector3d vAux = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
                    vAux.setFrom(vVXAxis);
                    vAux.Normalize();
                    vAux.Multiply(dfMainBeamHeight / 2.0);
                    p0AAux.Add(vAux);

                    vAux.Multiply(-1.0);
                    p0BAux.Add(vAux);
                    vAux.Multiply(-1.0);

                    IPoint3dArray pILinePointsW = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

                    pILinePointsW.Add(p0AAux);
                    pILinePointsW.Add(p0BAux);

                    Utils.SortPoints(ref pILinePointsW, (IVector3d)ZAxisAux);


                    double dfSecBeamHeight;
                    if (bIsMainBeamRotated)
                    {
                        dfSecBeamHeight = m_ProfilesData[0].H;
                    }
                    else
                    {
                        dfSecBeamHeight = m_ProfilesData[0].W;
                    }

                    IPoint3d p0A = mainBeamDetail.PhysicalCSMid.Origin;
                    IPoint3d p0B = mainBeamDetail.PhysicalCSMid.Origin;

                    vAux.Normalize();
                    vAux.Multiply(dfSecBeamHeight / 2.0);
                    p0A.Add(vAux);

                    vAux.Multiply(-1.0);
                    p0B.Add(vAux);

                    IPoint3dArray pILinePointsW1 = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

                    pILinePointsW1.Add(p0A);
                    pILinePointsW1.Add(p0B);

                    Utils.SortPoints(ref pILinePointsW1, (IVector3d)ZAxisAux);

                    IPlane pPlaneLx = (IPlane)new DSCGEOMCOMLib.planeClass();
                    pPlaneLx.CreateFromPointAndNormal(pILinePointsW1[0], vVXAxis);

                    IPoint3d h1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    h1.setFrom(pAIntersectLxShortened);
                    h1.orthoProject(pPlaneLx);

                    IPlane pFPlaneU = (IPlane)new DSCGEOMCOMLib.planeClass();
                    pFPlaneU.CreateFromPointAndNormal(h1, vHXAxis);

                    pILinePointsW[0].Project(pFPlaneU, vHXAxis);
                    dfResult = pILinePointsW[0].DistanceTo(h1);
                }
            }


            int nPlateHeightBy = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", (int)0);


            double dfLayoutDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30.0);

            // Layouts 3 and 4 replace LayoutDist with EdgeDistance minus LayoutDist; for example,
            // 35 − (−30) = 65.
            if (nLayout == 3 || nLayout == 4)
            {
                dfLayoutDist = (double)Utils.getJointParameter(m_joint, "EdgeDistance",
                    Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"), 5)) - dfLayoutDist;
            }

            // For layouts other than 2, PlateHeightBy 0 or 2 subtracts LayoutDist, so 20 − (−30) =
            // 50. Other values add the beam height minus the plate height plus LayoutDist.
            if (nLayout != 2)
            {
                if (nPlateHeightBy == 0 || nPlateHeightBy == 2)
                {
                    return dfResult - dfLayoutDist;
                }
                else // nPlateHeightBy == 1 || nPlateHeightBy == 3
                {
                    double dfProfileHeight = m_ProfilesData[nIdxSearch].H;

                    double dfDiff = 0.0;

                    if (nIdxSearch == 1)
                    {
                        dfDiff = dfProfileHeight - (m_dfPlateHeight1 - dfLayoutDist);
                    }
                    else
                    {
                        dfDiff = dfProfileHeight - (m_dfPlateHeight2 - dfLayoutDist);
                    }

                    return dfResult + dfDiff;
                }
            }
            else
            {
                // Layout 2 halves the depth left over: (beam 1 H − (plate 1 height − EndDistance −
                // LayoutDist)) / 2, then subtracts LayoutDist or EndDistance depending on
                // PlateHeightBy. With H 400, plate 300, EndDistance 35 and LayoutDist 40: (400 −
                // 225) / 2 = 87.5, minus 40 gives 47.5, added to the measured gap.
                double dfSecFlNoOffsetDistanceAux = 0.0;

                double dfEdgeDistanceAux = (double)Utils.getJointParameter(m_joint, "EndDistance",
                    Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * (double)ASDefaultsProvider.Instance.GetDefaultDouble(401,
                        "Diameter"), 5));

                dfSecFlNoOffsetDistanceAux = m_dfPlateHeight1 - dfEdgeDistanceAux - dfLayoutDist;

                double dfAux = (m_ProfilesData[1].H - dfSecFlNoOffsetDistanceAux) / 2.0;

                if (nPlateHeightBy == 0 || nPlateHeightBy == 2)
                {
                    dfAux = dfAux - dfLayoutDist;
                }
                else
                {
                    dfAux = dfAux - dfEdgeDistanceAux;
                }

                return dfResult + dfAux;
            }
        }

        // ------------------------------------------------------------------------------------
        private void computePlateWidth4Presize()
        {
            m_dfPlateWidth1 = 0.0;
            m_dfPlateWidth2 = 0.0;

            double dfdefaultBoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            double dfEdgeDistance = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dfdefaultBoltDiameter, 5);
            double dfIntermedDist = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dfdefaultBoltDiameter, 5);

            int nLayout = (int)Utils.getJointParameter(m_joint, "PlateLayout", 2);

            double dfWidth = (double)Utils.getJointParameter(m_joint, "Width", 100.0);
            double dfCenterDist = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            int dfNoRows = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);

            dfIntermedDist = (double)(Utils.getJointParameter(m_joint, "IntermedDist", dfIntermedDist));
            double dfEdgeDist_a = (double)(Utils.getJointParameter(m_joint, "EdgeDist1", dfEdgeDistance));
            double dfEdgeDist_b = (double)(Utils.getJointParameter(m_joint, "EdgeDist2", dfEdgeDistance));

            // PlateLayout 0 uses Width; 1 adds both edge distances to beam 1's width; any other
            // value adds the edges, the centre distance and the intermediate spacings. With edges
            // 40 and 40, centre 75, 2 bolts per side and spacing 70, that gives 40 + 40 + 75 + 2 ×
            // 70 = 295.
            switch (nLayout)
            {
                case 0: m_dfPlateWidth1 = dfWidth; break;
                case 1: m_dfPlateWidth1 = dfEdgeDist_a + dfEdgeDist_b + m_ProfilesData[1].W; break;
                default: m_dfPlateWidth1 = dfEdgeDist_a + dfEdgeDist_b + dfCenterDist + ((dfNoRows - 1) * 2.0) * dfIntermedDist; break;
            }

            // LayoutPl2 0 copies plate 1; 3 or 4 read WidthPl2; 1 is plate 1 less Proj3 and Proj4;
            // any other value is beam 2's width less the same projections. For example, layout 1
            // gives 295 − 10 − 10 = 275.
            int nLayoutPlate2 = (int)Utils.getJointParameter(m_joint, "LayoutPl2", (int)0);

            if (nLayoutPlate2 == 0)
            {
                m_dfPlateWidth2 = m_dfPlateWidth1;
            }
            else
            {
                if (nLayoutPlate2 == 3 ||
                    nLayoutPlate2 == 4)
                {
                    m_dfPlateWidth2 = (double)Utils.getJointParameter(m_joint, "WidthPl2", 200.0);
                }
                else
                {
                    if (nLayoutPlate2 == 1)
                    {
                        m_dfPlateWidth2 = m_dfPlateWidth1;

                        double dfATEdistCAux = (double)Utils.getJointParameter(m_joint, "Proj3", (double)0.0);
                        double dfATEdistLAux = (double)Utils.getJointParameter(m_joint, "Proj4", (double)0.0);

                        m_dfPlateWidth2 -= dfATEdistCAux + dfATEdistLAux;
                    }
                    else
                    {
                        m_dfPlateWidth2 = (double)m_ProfilesData[2].W;

                        double dfATEdistCAux = (double)Utils.getJointParameter(m_joint, "Proj3", (double)0.0);
                        double dfATEdistLAux = (double)Utils.getJointParameter(m_joint, "Proj4", (double)0.0);

                        m_dfPlateWidth2 -= dfATEdistCAux + dfATEdistLAux;
                    }
                }
            }
        }

        // ------------------------------------------------------------------------------------
        private void computePlateHeight4Presize()
        {
            m_dfPlateHeight1 = 0.0;
            m_dfPlateHeight2 = 0.0;

            int nPlateHeightBy = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);

            if (nPlateHeightBy == 2 || nPlateHeightBy == 3)
            {
                m_dfPlateHeight1 = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100.0);
            }
            else
            {
                double dfdefaultBoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

                double dfIntermedDist = (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
                // Unlike the intermediate distance, this edge default is not passed through
                // roundValueUp.
                double dfEdgeDistance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

                dfIntermedDist *= dfdefaultBoltDiameter;
                dfIntermedDist = Utils.roundValueUp(dfIntermedDist, 5);

                nPlateHeightBy = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);

                int nLayout = (int)Utils.getJointParameter(m_joint, "Layout", 0); // 0 - from top, 1 - from bottom, 2 - Offset
                double dfLayoutDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30.0);

                double dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100.0);

                int nGroupNo1 = (int)(Utils.getJointParameter(m_joint, "NoBoltsGr1", 2));
                int nGroupNo2 = (int)(Utils.getJointParameter(m_joint, "NoBoltsGr2", 0));
                int nGroupNo3 = (int)(Utils.getJointParameter(m_joint, "NoBoltsGr3", 0));

                double dist2EndPl = (double)(Utils.getJointParameter(m_joint, "EdgeDistance", dfEdgeDistance));
                double dist2FirstGr = (double)Utils.getJointParameter(m_joint, "Dist2FirstGr", 30.0);
                double dist2SecGr = (double)Utils.getJointParameter(m_joint, "Dist2SecGr", 30.0);
                double spacingGr1 = (double)Utils.getJointParameter(m_joint, "SpacingGr1", 2.0 * dfIntermedDist);
                double spacingGr2 = (double)Utils.getJointParameter(m_joint, "SpacingGr2", dfIntermedDist);
                double spacingGr3 = (double)Utils.getJointParameter(m_joint, "SpacingGr3", dfIntermedDist);
                double end2EndPl = (double)Utils.getJointParameter(m_joint, "EndDistance", dfEdgeDistance);


                // Layouts 0, 1, 3 and 4 add, for each non-empty group, its lead distance and
                // spacings, then EndDistance. Groups 3, 0, 0 with edge 35, spacing 70 and end 35
                // give 35 + 2 × 70 + 35 = 210.
                if (nLayout == 0 || nLayout == 1 ||
                    nLayout == 3 || nLayout == 4)
                {
                    if (nGroupNo1 != 0)
                    {
                        m_dfPlateHeight1 += dist2EndPl + (nGroupNo1 - 1) * spacingGr1;
                    }

                    if (nGroupNo2 != 0)
                    {
                        m_dfPlateHeight1 += dist2FirstGr + (nGroupNo2 - 1) * spacingGr2;
                    }

                    if (nGroupNo3 != 0)
                    {
                        m_dfPlateHeight1 += dist2SecGr + (nGroupNo3 - 1) * spacingGr3;
                    }

                    m_dfPlateHeight1 += end2EndPl;
                }
                else
                {

                    // Layout 2 starts from LayoutDist, and gaps between groups are added only when
                    // an earlier group exists. Layouts outside 0 to 4 leave plate 1's height at 0.
                    if (nLayout == 2)
                    {
                        m_dfPlateHeight1 += dfLayoutDist;

                        if (nGroupNo1 != 0)
                        {
                            m_dfPlateHeight1 += ((nGroupNo1 - 1) * spacingGr1);
                        }

                        if (nGroupNo2 != 0)
                        {
                            if (nGroupNo1 != 0)
                            {
                                m_dfPlateHeight1 += dist2FirstGr + ((nGroupNo2 - 1) * spacingGr2);
                            }
                            else
                            {
                                m_dfPlateHeight1 += ((nGroupNo2 - 1) * spacingGr2);
                            }
                        }

                        if (nGroupNo3 != 0)
                        {
                            if (nGroupNo1 != 0 || nGroupNo2 != 0)
                            {
                                m_dfPlateHeight1 += dist2SecGr + ((nGroupNo3 - 1) * spacingGr3);
                            }
                            else
                            {
                                m_dfPlateHeight1 += ((nGroupNo3 - 1) * spacingGr3);
                            }
                        }

                        m_dfPlateHeight1 += end2EndPl;
                    }
                }

                // Plate 2's height is a copy of plate 1's, the stored HeightPl2, plate 1 less
                // Proj1 and Proj2, or beam 2's height less those projections.
                int nLayoutPlate2 = (int)Utils.getJointParameter(m_joint, "LayoutPl2", (int)0);

                if (nLayoutPlate2 == 0)
                {
                    m_dfPlateHeight2 = m_dfPlateHeight1;
                }
                else
                {
                    if (nLayoutPlate2 == 3 ||
                        nLayoutPlate2 == 4)
                    {
                        m_dfPlateHeight2 = (double)Utils.getJointParameter(m_joint, "HeightPl2", 300.0);
                    }
                    else if (nLayoutPlate2 == 1)
                    {
                        double proj1 = (double)Utils.getJointParameter(m_joint, "Proj1", 0.0);
                        double proj2 = (double)Utils.getJointParameter(m_joint, "Proj2", 0.0);

                        m_dfPlateHeight2 = m_dfPlateHeight1 - proj1 - proj2;
                    }
                    else
                    {
                        double proj1 = (double)Utils.getJointParameter(m_joint, "Proj1", 0.0);
                        double proj2 = (double)Utils.getJointParameter(m_joint, "Proj2", 0.0);

                        m_dfPlateHeight2 = (double)m_ProfilesData[2].H;
                        m_dfPlateHeight2 -= proj1 + proj2;
                    }
                }

                // Layouts 1 and 4 swap the two heights.
                if (nLayout == 1 || nLayout == 4)
                {
                    double dfAux = m_dfPlateHeight1;

                    m_dfPlateHeight1 = m_dfPlateHeight2;
                    m_dfPlateHeight2 = dfAux;
                }
            }
        }

        // ------------------------------------------------------------------------------------
        private void computePlate2OffsetAccordingToPlate1(out double dTopOff, out double dBottomOff, out double dLeftOff, out double dRightOff)
        {
            dTopOff = dBottomOff = dLeftOff = dRightOff = 0.0;

            int nLayout = (int)Utils.getJointParameter(m_joint, "LayoutPl2", (int)0);

            // Layout 0: plate 2 matches plate 1, so every offset is 0.
            if (nLayout == 0)
            {
                return;
            }

            double plateHeight2 = (double)Utils.getJointParameter(m_joint, "HeightPl2", (double)300.0);
            double plateWidth2 = (double)Utils.getJointParameter(m_joint, "WidthPl2", (double)200.0);
            double offsetPl2 = (double)Utils.getJointParameter(m_joint, "OffsetPl2", (double)0.0);
            double proj1 = (double)Utils.getJointParameter(m_joint, "Proj1", (double)0.0);
            double proj2 = (double)Utils.getJointParameter(m_joint, "Proj2", (double)0.0);
            double proj3 = (double)Utils.getJointParameter(m_joint, "Proj3", (double)0.0);
            double proj4 = (double)Utils.getJointParameter(m_joint, "Proj4", (double)0.0);

            // Layout 1 uses negated projections; for example, Proj1 10 gives a top offset of −10.
            if (nLayout == 1)
            {
                dTopOff = -proj1;
                dBottomOff = -proj2;
                dLeftOff = -proj3;
                dRightOff = -proj4;

                return;
            }
            else if (nLayout == 2)
            {
                double dTopOff_a = 0.0;
                Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, (Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[1]), ref dTopOff_a);

                double edgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", (double)(ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles")));
                double edgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", (double)(ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles")));

                // Layout 2: the top offset is the plate's distance below the main upper flange
                // less Proj1. The bottom takes the height difference minus the top, and the sides
                // split the width difference, shifted by the difference between the edge
                // distances.
                dTopOff = dTopOff_a - proj1;

                dBottomOff = m_dfPlateHeight2 - m_dfPlateHeight1 - dTopOff;
                dLeftOff = (m_dfPlateWidth2 - m_dfPlateWidth1) / 2.0 - (edgeDist2 - edgeDist1);
                dRightOff = (m_dfPlateWidth2 - m_dfPlateWidth1) / 2.0 + (edgeDist2 - edgeDist1);

                return;
            }
            else if (nLayout == 3)
            {
                // Layout 3: tops aligned, the bottom takes the height difference, and the sides
                // split the width difference shifted by OffsetPl2. Widths 300 and 295 with offset
                // 5 give left 7.5 and right −2.5.
                dTopOff = 0.0;
                dBottomOff = (m_dfPlateHeight2 - m_dfPlateHeight1);
                dLeftOff = (m_dfPlateWidth2 - m_dfPlateWidth1) / 2.0 + offsetPl2;
                dRightOff = (m_dfPlateWidth2 - m_dfPlateWidth1) / 2.0 - offsetPl2;
            }
            else
            {
                // Other layouts combine the layout 2 rules with OffsetPl2 on the sides.
                double edgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", (double)(ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles")));
                double edgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", (double)(ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles")));

                Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, (Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[1]), ref dTopOff);
                dBottomOff = m_dfPlateHeight2 - m_dfPlateHeight1 - dTopOff;
                dLeftOff = (m_dfPlateWidth2 - m_dfPlateWidth1) / 2.0 - (edgeDist2 - edgeDist1) + offsetPl2;
                dRightOff = (m_dfPlateWidth2 - m_dfPlateWidth1) / 2.0 + (edgeDist2 - edgeDist1) - offsetPl2;
            }
        }

        // ------------------------------------------------------------------------------------
        private double getMainBeamFaceThickness(int nSide)
        {
            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated((Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[nSide]), out bIsMainBeamRotated, true);


            if (bIsMainBeamRotated)
            {
                return m_ProfilesData[0].tw;
            }
            else
            {
                return m_ProfilesData[0].tf;
            }
        }

        // ------------------------------------------------------------------------------------
        private void setGaugeValues(int nGaugeType, bool bColumnBeamSitation)
        {
            double PlateThickness;
            int nColNo;
            double ColDist;
            int RowNo;
            double RowDist;

            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated((Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[1]), out bIsMainBeamRotated, true);

            AstorJointsCalculation.Instance.GetGaugeValues4EndPlateJoints(nGaugeType, out PlateThickness, out nColNo, out ColDist, out RowNo, out RowDist);

            // For a single-column gauge on a column that is not rotated, the column's gauge line
            // distance overrides the centre distance when it is positive, and the number of gauge
            // lines limits the row count.
            if (nColNo == 1 && bColumnBeamSitation && !bIsMainBeamRotated)
            {
                double dGaugeLineDist = 0.0;
                Utils.GetGaugeLinesDist((Beam)(m_joint.InputObjects[0]), out dGaugeLineDist, false);

                if (dGaugeLineDist > 0.0 && !Utils.Equals(dGaugeLineDist, 0.0))
                {
                    ColDist = dGaugeLineDist;
                }

                int nGaugeLinesCount = Utils.getNumberOfGaugeLines((Beam)(m_joint.InputObjects[0]));

                // For example, 3 rows with 2 gauge lines gives 2, and with no gauge lines it gives
                // 1.
                if (RowNo > nGaugeLinesCount)
                {
                    if (nGaugeLinesCount > 0)
                    {
                        RowNo = nGaugeLinesCount;
                    }
                    else
                    {
                        RowNo = 1;
                    }
                }
            }

            m_joint.SetJointParam(PlateThickness, "PlateThick1");
            m_joint.SetJointParam(PlateThickness, "PlateThick2");

            m_joint.SetJointParam(ColDist, "CenterDistance");
            m_joint.SetJointParam(RowNo, "NoBoltsPerSide");
            m_joint.SetJointParam(RowDist, "IntermedDist");
        }

        // ------------------------------------------------------------------------------------
        private bool verifySituation4Presize(bool bMainBeamIsColumn)
        {
            bool bWidthIsNotValid = true;

            computePlateWidth4Presize();

            // Bolt diameter from the joint; setGaugeValues does not write this parameter.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));

            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated((Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[1]), out bIsMainBeamRotated, true);

            double dfdefaultBoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");

            double dfEdgeDistance = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dfdefaultBoltDiameter, 5);
            double dfIntermedDist = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dfdefaultBoltDiameter, 5);

            int nLayout = (int)Utils.getJointParameter(m_joint, "PlateLayout", 2);
            double dfCenterDist = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            int dfNoRows = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);


            dfIntermedDist = (double)(Utils.getJointParameter(m_joint, "IntermedDist", dfIntermedDist));
            double dAux = (double)(Utils.getJointParameter(m_joint, "Proj3", (double)0.0));
            double dAux1 = (double)(Utils.getJointParameter(m_joint, "Proj4", (double)0.0));

            double dfEdgeDist_a = (double)(Utils.getJointParameter(m_joint, "EdgeDist1", dfEdgeDistance));
            double dfEdgeDist_b = (double)(Utils.getJointParameter(m_joint, "EdgeDist2", dfEdgeDistance));


            // Width taken by the bolt columns: 2 × (bolts per side − 1) × spacing + centre; for
            // example, 2 × 1 × 70 + 75 = 215.
            double dfConstrContrib = (2.0 * (dfNoRows - 1)) * dfIntermedDist + dfCenterDist;

            double dfEdgePart = 0.0;
            double dfTranslatePart = 0.0;

            double dfEdgePartPlate1A, dfEdgePartPlate1B;
            double dfEdgePartPlate2A, dfEdgePartPlate2B;

            // Equal edges split the rest evenly, (295 − 215) / 2 = 40 each. Otherwise the edge
            // difference raises one side and lowers the other.
            if (nLayout == 0 || Utils.Equals(dfEdgeDist_a, dfEdgeDist_b))
            {
                dfEdgePartPlate1A = (m_dfPlateWidth1 - dfConstrContrib) / 2.0;
                dfEdgePartPlate1B = dfEdgePartPlate1A;
            }
            else
            {
                dfEdgePart = dfEdgeDist_a - dfEdgeDist_b;

                dfEdgePartPlate1A = (m_dfPlateWidth1 - dfConstrContrib) / 2.0 + dfEdgePart;
                dfEdgePartPlate1B = (m_dfPlateWidth1 - dfConstrContrib) / 2.0 - dfEdgePart;
            }

            if ((int)Utils.getJointParameter(m_joint, "LayoutPl2", 0) == 0)
            {
                dfEdgePartPlate2A = dfEdgePartPlate1A;
                dfEdgePartPlate2B = dfEdgePartPlate1B;
            }
            else
            {
                // When plate 2 has its own layout, its edges shift by Proj3 − Proj4.
                dfTranslatePart = dAux - dAux1;

                dfEdgePartPlate2A = (m_dfPlateWidth2 - (dfConstrContrib)) / 2.0 + dfTranslatePart;
                dfEdgePartPlate2B = (m_dfPlateWidth2 - (dfConstrContrib)) / 2.0 - dfTranslatePart;
            }

            // The smallest of the four edge parts of the two plates is compared against the
            // required distance.
            double dfMinimEdgeDist = Math.Min(Math.Min(dfEdgePartPlate1A, dfEdgePartPlate1B), Math.Min(dfEdgePartPlate2A, dfEdgePartPlate2B));

            double dfAuxDist;
            // Required edge: 1.75 × diameter, passed through roundValueUp with 5 in metric or
            // 3.175 (1/8 in) otherwise. For a 20 mm bolt, 1.75 × 20 is 35.
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                dfAuxDist = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 5.0);
            }
            else
            {
                dfAuxDist = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 3.175);
            }

            // Fails only if the requirement exceeds the smallest edge part by more than
            // Utils.Equals allows.
            if (dfAuxDist > dfMinimEdgeDist && !Utils.Equals(dfMinimEdgeDist, dfAuxDist))
            {
                bWidthIsNotValid = false;
            }

            // Column face width is H − 2tf when rotated, otherwise the flange width W. A plate
            // wider than that fails.
            if (bMainBeamIsColumn == true)
            {
                double columnFlangeWidth;

                if (bIsMainBeamRotated)
                {
                    columnFlangeWidth = m_ProfilesData[0].H - 2.0 * m_ProfilesData[0].tf;
                }
                else
                {
                    columnFlangeWidth = m_ProfilesData[0].W;
                }

                double dfPl1 = m_dfPlateWidth1;
                double dfPl2 = m_dfPlateWidth2;

                if ((columnFlangeWidth < dfPl1 && !Utils.Equals(columnFlangeWidth, dfPl1)) ||
                    (columnFlangeWidth < dfPl2 && !Utils.Equals(columnFlangeWidth, dfPl2)))
                {
                    bWidthIsNotValid = false;
                }
            }

            return bWidthIsNotValid;
        }

        // ------------------------------------------------------------------------------------
        private void setSituationPresizeValues()
        {
            Utils.useSituationParameter(m_joint, "BoltsStandard");
            Utils.useSituationParameter(m_joint, "BoltsMaterial");
            Utils.useSituationParameter(m_joint, "BoltsSet");
            Utils.useSituationParameter(m_joint, "BoltsDiameter");

            Utils.useSituationParameter(m_joint, "PlateClearance1");
            Utils.useSituationParameter(m_joint, "PlateClearance2");
        }

        // --------------------------------------------------------
        private void SetPresizeValues(out RectangularBoltPattern BoltPattern, int nSide)
        {
            double dfBoltDiameter = 0.0;

            int nRowNo = 0;

            double beamH = m_ProfilesData[nSide].H;

            double dfCorrectBeamD;

            double profileD = Utils.getMappedNominalDepth((Beam)(m_joint.InputObjects[nSide]), m_DesignSystem);

            // When the presize table covers the nominal depth, its diameter, row count and
            // corrected depth are applied.
            if (AstorJointsCalculation.Instance.getGeneralPresizeValues(profileD, out dfBoltDiameter, out nRowNo,
                                                                              out dfCorrectBeamD) == true)
            {
                m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameter;

                int ng1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", (int)0);
                int ng2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", (int)0);

                // Group 1 takes the rows not held by groups 2 and 3; for example, 4 rows with
                // groups of 1 and 0 gives 3. If groups 2 and 3 already hold at least that many
                // rows, group 1 is left unchanged.
                if (nRowNo > ng1 + ng2)
                {
                    m_joint.SetJointParam(nRowNo - ng1 - ng2, "NoBoltsGr1");
                }


                double dAux = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") *
                    (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"), 5);
                double dAuxC = (double)Utils.getJointParameter(m_joint, "EdgeDistance", (double)dAux);

                // Layout and plate height are reset to option 0, and LayoutDist becomes
                // EdgeDistance minus the corrected depth.
                m_joint.SetJointParam(0, "Layout");
                m_joint.SetJointParam(0, "PlateHeightBy");

                m_joint.SetJointParam(-dfCorrectBeamD + dAuxC, "LayoutDist");

            }

            setSituationPresizeValues();


            // Read back after setSituationPresizeValues, so the field matches the joint parameter.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);


            // There is no fallback here: an exception from computeCopeData reaches PresizeJoint.
            computeCopeData(nSide);


            if (nSide == 1)
            {
                // The minimum height is replaced by the depth left between the copes; for example,
                // 400 − 40 − 0 = 360.
                dSecBeamMinHeight1 = beamH - m_dfTopCopeDepth1 - m_dfBottomCopeDepth1;
            }
            else
            {
                dSecBeamMinHeight2 = beamH - m_dfTopCopeDepth2 - m_dfBottomCopeDepth2;
            }


            // The pattern is built before the plate sizes are recomputed, so side 2 offsets use
            // the sizes already stored.
            getBoltPattern(out BoltPattern, false, nSide);
            computePlateHeight4Presize();
            computePlateWidth4Presize();
        }




        // ------------------------------------------------------------------------------------
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string strElectrode;
            int defaultStandard;
            int defaultUniformLoad;
            int UFLType;
            int nGroupMethod;

            // Configuration data supplies initial values that module data can override.
            AstorJointsCalculation.Instance.getConfigurationData(1, out strElectrode, out defaultStandard,
                                                              out defaultUniformLoad, out UFLType, out nGroupMethod, out m_nBoltCheckMethod);

            // Each setting is read through GetOrInitJointNSAModuleSpecificData, with the
            // configuration value as the fallback.
            defaultStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", defaultStandard);
            defaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", defaultUniformLoad);
            UFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", UFLType);
            strElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", strElectrode);

            m_nDefaultUniformLoad = defaultUniformLoad;

            // nGroupMethod is reused to hold the thread condition value.
            nGroupMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)0);
            m_nBoltCheckMethod = 0;

            int nDetailedReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                    (int)ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                                    (int)ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));

            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            if (nGroupMethod == 0)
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

            // Standard 0 is LRFD; any other value is ASD.
            if (defaultStandard == 0)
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

            // ELMetric is the fallback when the joint reports no design system.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // FEXX follows the electrode name.
            m_dfFEXX = Utils.getFEXXValue(strElectrode);

            // Side 1 uses single-case mode (1) unless the joint uses detailed torsors (0). A
            // stored AutomaticValues value overrides either.
            int nTorsorsValues = 1;

            if (m_joint.UseDetailedTorsors == true)
            {
                nTorsorsValues = 0;
            }

            nTorsorsValues = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nTorsorsValues));

            Beam mainBeam = ((Beam)(m_joint.InputObjects[0]));
            Beam secBeam1 = ((Beam)(m_joint.InputObjects[1]));

            // simple torsors

            // compute the uniform load, inertia moment, area, etc...
            double dfAmin;
            // Uniform load efforts for the main beam and secondary beam 1.
            Utils.getBeamUniformLoadEffort(mainBeam, secBeam1, m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR,
                                           out m_dfMPlastic, out m_dfMElastic, out dfAmin);

            // Single-case mode: one unnamed case whose shear is VR when DefaultUniformLoad is 0,
            // otherwise the plastic value (UFLType 0) or the elastic value. The axial force stays
            // 0.
            if (1 == nTorsorsValues)
            {
                bShowLoadCaseName = false;

                m_sCaseName1 = new string[1];

                m_dfV1 = new double[1];
                m_dfP1 = new double[1];

                m_dfV1_proj = new double[1];
                m_dfP1_proj = new double[1];

                if (m_nDefaultUniformLoad == 0)
                {
                    m_dfV1[0] = m_dfVR;
                }
                else
                {
                    if (UFLType == 0)
                    {
                        m_dfV1[0] = m_dfTRPlastic;
                    }
                    else
                    {
                        m_dfV1[0] = m_dfTRElastic;
                    }
                }

            }
            else
            {
                bShowLoadCaseName = true;

                double[] dfUselessInfo;

                // Load case mode: forces and names come from the joint's loading cases for side 1.
                // The projected arrays are sized to match and filled further down.
                Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out dfUselessInfo, out m_dfP1,
                                        out m_dfV1, out m_sCaseName1, 1);

                m_dfP1_proj = new double[m_sCaseName1.Length];
                m_dfV1_proj = new double[m_sCaseName1.Length];

                // A single case whose name starts with SimpleMax hides case names.
                if (m_sCaseName1.Length == 1 && m_sCaseName1[0].StartsWith("SimpleMax"))
                {
                    bShowLoadCaseName = false;
                }
            }

            ///for the plate 2

            nTorsorsValues = 1;

            if (m_joint.UseDetailedTorsors == true)
            {
                nTorsorsValues = 0;
            }

            // Side 2 has its own key, AutomaticValues2, so the two sides can use different modes.
            nTorsorsValues = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues2", nTorsorsValues));


            mainBeam = ((Beam)(m_joint.InputObjects[0]));
            // The call below recomputes the uniform load fields for beam 2, replacing the beam 1
            // values.
            secBeam1 = ((Beam)(m_joint.InputObjects[2]));

            // simple torsors

            // compute the uniform load, inertia moment, area, etc...
            Utils.getBeamUniformLoadEffort(mainBeam, secBeam1, m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR,
                                           out m_dfMPlastic, out m_dfMElastic, out dfAmin);

            if (1 == nTorsorsValues)
            {
                bShowLoadCaseName = false;

                m_sCaseName2 = new string[1];

                m_dfV2 = new double[1];
                m_dfP2 = new double[1];

                m_dfV2_proj = new double[1];
                m_dfP2_proj = new double[1];

                if (m_nDefaultUniformLoad == 0)
                {
                    m_dfV2[0] = m_dfVR;
                }
                else
                {
                    if (UFLType == 0)
                    {
                        m_dfV2[0] = m_dfTRPlastic;
                    }
                    else
                    {
                        m_dfV2[0] = m_dfTRElastic;
                    }
                }

            }
            else
            {
                bShowLoadCaseName = true;

                double[] dfUselessInfo;

                Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out dfUselessInfo, out m_dfP2,
                                        out m_dfV2, out m_sCaseName2, 2);

                m_dfP2_proj = new double[m_sCaseName2.Length];
                m_dfV2_proj = new double[m_sCaseName2.Length];

                if (m_sCaseName2.Length == 1 && m_sCaseName2[0].StartsWith("SimpleMax"))
                {
                    bShowLoadCaseName = false;
                }
            }

            // The combined arrays have one entry per pair, so 3 and 2 cases give 2.
            m_dfV_combined = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            m_dfP_combined = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];

            // Each pair's forces are projected and combined at the main beam.
            for (int n = 0; n < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); ++n)
            {
                Utils.getCombinedForcesDataAtMain((Beam)(m_joint.InputObjects[0]), (Beam)(m_joint.InputObjects[1]),
                                                  (Beam)(m_joint.InputObjects[2]), m_dfP1[n], m_dfV1[n],
                                                  m_dfP2[n], m_dfV2[n], out m_dfP1_proj[n], out m_dfV1_proj[n],
                                                  out m_dfP2_proj[n], out m_dfV2_proj[n], out m_dfP_combined[n], out m_dfV_combined[n]);
            }


            IPoint3d XMidPoint;
            // Intersection point of the input objects, used as the section reference of the main
            // beam.
            Utils.getIntersectionPoint(m_joint.InputObjects, out XMidPoint, null);


            m_ProfilesData = new ProfileData[3];

            // Main beam data uses the intersection point. Each secondary beam uses the last hit of
            // its cut axis on the main beam body, or its cut origin if there is no hit.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    m_ProfilesData[i] = new ProfileData((Beam)(m_joint.InputObjects[i]), XMidPoint);
                }
                else
                {
                    ICS3d tmpCS;
                    eBeamEnd end;

                    ((Beam)(m_joint.InputObjects[i])).getCutOuterCS(true, (Beam)(m_joint.InputObjects[0]), -1, out tmpCS, out end);
                    ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    line.CreateFromVectorAndPoint(tmpCS.Origin, tmpCS.ZAxis);
                    IPoint3dArray ponturi = ((Beam)(m_joint.InputObjects[0])).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
                    Utils.SortPoints(ref ponturi, tmpCS.ZAxis);

                    IPoint3d tmpP = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    tmpP.setFrom(tmpCS.Origin);
                    if (ponturi.Count != 0)
                    {
                        tmpP.setFrom(ponturi[ponturi.Count - 1]);
                    }

                    m_ProfilesData[i] = new ProfileData((Beam)(m_joint.InputObjects[i]), tmpP);
                }
            }


            // Both plates start with the default plate material.
            m_PlateMaterial1 = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            m_PlateMaterial2 = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));

            // When checking, materials are read from created parts with the roles Endplate and
            // Endplate#1, and the search stops once both are found.
            if (bUsedForChecking == true)
            {
                int nPartNo = 0;

                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string Aux_a = ((Role)(m_joint.CreatedObjects[i].RoleObject)).Name.ToString();

                    if (Aux_a == "Endplate")
                    {
                        m_PlateMaterial1 = new Material(((EqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        ++nPartNo;
                    }
                    else
                    {
                        if (Aux_a == "Endplate#1")
                        {
                            m_PlateMaterial2 = new Material(((EqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                            ++nPartNo;
                        }
                    }

                    if (2 == nPartNo)
                    {
                        break;
                    }
                }
            }

            // Plate sizes are computed after the profiles because some layouts use beam widths and
            // heights.
            computePlateHeight4Presize();
            computePlateWidth4Presize();

            m_dfHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Plate thicknesses come from PlateThick1 and PlateThick2, which the presize writes.
            m_dfPlateThickness1 = (double)Utils.getJointParameter(m_joint, "PlateThick1", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            m_dfPlateThickness2 = (double)Utils.getJointParameter(m_joint, "PlateThick2", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            // Clears the weld list for the new run.
            m_WeldsThickness.Clear();
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
        }
    }
};
