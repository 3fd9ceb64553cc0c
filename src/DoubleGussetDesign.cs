/*
 * Implements the design-module interfaces for a joint with a gusset shared by two braces, checking
 * or presizing it per load case and writing text and detailed reports. The host sets Joint first.
 * It then asks for pages, parameter names and processing modes, and calls CheckJoint or
 * PresizeJoint. Both design methods follow the same path: load inputs through setDefaultValues,
 * build a report, compute gusset edge forces, then run brace-side and column-side checks for each
 * paired load case. Every check's status is OR-combined into one result, and the report files are
 * written under the joint's module output file name. The UI pages are created on request and kept
 * in fields until the matching Free method disposes them.
 */
using AstSTEELAUTOMATIONLib;
using System.Runtime.InteropServices;
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;

namespace NAJointDesign
{
    [ComVisible(true), Guid("B5FBFFB3-9CFE-4F8A-B1AC-0CCDA8C700AA")]
    public partial class DoubleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Rebuilt from the joint's units by every GenerateReportDescription call and read through
        /// GenericString, so it is null until a report has been started.
        /// </summary>
        private JointDesignUtils.UnitFormattableString m_UnitFormattableString;
        private StressModuleJoint m_joint;

        // Pages
        private NAStandardDlg m_pSettingsPage;
        /// <summary>
        /// One torsor page per brace, index 1 and 2, created by GetUserPages and disposed by
        /// FreeUserPages.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage1;
        private TorsorsDlg m_pTorsorsPage2;
        /// <summary>
        /// Freed only by FreeUserTorsorsPage, not by FreeUserPages.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;


        // Setup variables
        private JointDesignUtils.NAStandard m_NAStandard;

        private JointDesignUtils.DesignSystem m_DesignSystem;
        private JointDesignUtils.eBoltThreadCondition m_BoltThreadCondition;
        private JointDesignUtils.eDetailedReportFormat m_DetailedReportFormat;
        private JointDesignUtils.eTextReportFormat m_ConclusionReportFormat;
        private AstDocReport.eDisplayOptions m_DisplayOptions;
        private double m_dfFEXX;

        private int m_nBoltCheckMethod;
        /// <summary>
        /// Cleared at the start of every PresizeJoint pass; the do-while there repeats the whole
        /// pass while this is true when the pass ends.
        /// </summary>
        private bool m_bRedoAllChecking;
        private double m_dGussetLengthAtColumn;

        private JointDesignUtils.Material m_PlateMaterial;
        /// <summary>
        /// Backing field of RecalculateSimpleMaxTorsor; it is only stored and returned here.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
        private int m_nDefaultUniformLoad;
        // Input
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;
        /// <summary>
        /// Load case names for brace 1 and brace 2; case i of one array is paired with case i of
        /// the other, and only the shorter length is checked.
        /// </summary>
        private string[] m_sCaseName1;
        private string[] m_sCaseName2;
        /// <summary>
        /// Per-brace force arrays indexed by load case; m_dfV1, m_dfV2, m_dfH1, m_dfH2, m_dfV,
        /// m_dfH and m_dfM are replaced wholesale by computeGussetEdgeForce through its out
        /// parameters.
        /// </summary>
        private double[] m_dfP1;
        private double[] m_dfP2;
        private double[] m_dfV1;
        private double[] m_dfV2;
        private double[] m_dfV;
        private double[] m_dfH1;
        private double[] m_dfH2;
        private double[] m_dfH;
        private double[] m_dfM;

        private double dEccentricity1;
        private double dEccentricity2;
        private double emin;
        private double m_dGussetWidth;
        private double Lb;
        private double Lf;
        private double dDistanceBoltsFromCenter;
        /// <summary>
        /// Weld sizes collected during a run and written into the report by
        /// NAUtils.addWeldsThickness before the conclusion.
        /// </summary>
        private System.Collections.Generic.List<WeldInfo> m_WeldsThickness;
        private JointDesignUtils.ProfileData[] m_ProfilesData;

        /// <summary>
        /// Both case-name arrays start with one element, so array lengths derived from them are 1
        /// until the arrays are replaced. The design system starts metric and the detailed report
        /// starts as RTF.
        /// </summary>
        public DoubleGussetDesign()
        {
            m_sCaseName1 = new string[1];
            m_sCaseName2 = new string[1];
            m_DesignSystem = JointDesignUtils.DesignSystem.ELMetric;
            m_BoltThreadCondition = JointDesignUtils.eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = JointDesignUtils.eTextReportFormat.eNormalFormat;
            m_DisplayOptions = AstDocReport.eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_dGussetLengthAtColumn = 0;
            dEccentricity1 = 0;
            dEccentricity2 = 0;
            Lb = 0;
            Lf = 0;
            dDistanceBoltsFromCenter = 0;
            m_WeldsThickness = new System.Collections.Generic.List<WeldInfo>();
        }

        /// <summary>
        /// Has an empty body and releases nothing; the pages are disposed only through
        /// FreeUserPages and FreeUserTorsorsPage.
        /// </summary>
        ~DoubleGussetDesign()
        {
        }

        public StressModuleJoint Joint
        {
            set
            {
                m_joint = value;
            }
            get
            {
                return m_joint;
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
        /// The setter ignores the value it is given, so the getter always returns the same
        /// constant.
        /// </summary>
        public string Standard
        {
            set
            {

            }
            get
            {
                return "Standard";
            }
        }
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export and import both report an unknown status, matching GetProcessingModes, which
        /// reports both modes as unavailable.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Does nothing when no joint has been assigned; otherwise it hands the joint and this
        /// module to the shared NA initialisation routine.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            JointDesignUtils.Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// Each page is disposed and its field set to null, so calling this twice, or before the
        /// pages exist, is harmless. The simple torsor page is left to FreeUserTorsorsPage.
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
        /// Disposes the page made by GetUserTorsorsPage and clears the field, so a repeat call does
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
        /// For the quick report it returns the .txt name directly. Otherwise it picks .rtf or .html
        /// from the stored report-format setting and also updates m_DetailedReportFormat to match.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            // Reads the joint's "ReportFormat" value for this module, passing the
            // JointDesignReportFormat value from the defaults provider as the default.
            int nFormat = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            // Format 0 gives, for example, "<output name>.rtf". Any other value, such as 1,
            // selects HTML. CheckJoint and PresizeJoint read the stored m_DetailedReportFormat
            // when they choose the detailed file's extension.
            if (nFormat == 0)
            {
                m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.eDetailedRTFReport;

                return m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            else
            {
                m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.eDetailedHTMLReport;

                return m_joint.GetModuleOutputFileName(this) + ".html";
            }
        }

        /// <summary>
        /// Check and presize are always offered, and import and export never are; only the
        /// load-case flag depends on joint data.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;
            try
            {
                // Load cases are offered when the stored "AutomaticValues" is 0; any other stored
                // value disables them.
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                // If reading the value throws, load cases are reported as available and 1 is
                // written under the key, so later calls read that stored 1.
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// Builds two torsor pages, one for each brace (index 1 and 2), and wraps each window
        /// handle in a rule page for the host.
        /// </summary>
        public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage1 = new TorsorsDlg(false, false);
            m_pTorsorsPage1.setJoint(this, 1);
            RulePage page1 = m_joint.CreateRulePage();
            page1.title = 88160;
            // The window handle is passed to the host narrowed to an int.
            page1.hWnd = (int)m_pTorsorsPage1.Handle;
            pagesRet.Add(page1);

            m_pTorsorsPage2 = new TorsorsDlg(false, false);
            m_pTorsorsPage2.setJoint(this, 2);
            RulePage page2 = m_joint.CreateRulePage();
            page2.title = 88161;
            page2.hWnd = (int)m_pTorsorsPage2.Handle;
            pagesRet.Add(page2);
        }

        /// <summary>
        /// Sets the sheet prompt and adds a single settings page bound to this module.
        /// </summary>
        public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// The host supplies the rule page; only its window handle is filled in here, with no title
        /// set.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false, false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Creates a report using the joint's units and titled by standard, LRFD or otherwise ASD.
        /// As a side effect it rebuilds m_UnitFormattableString, which later report calls in the
        /// same run read through GenericString.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport retReport = new JointDesignReport(new JointDesignUtils.UnitsManager(m_joint.Units));
            retReport.Name = Prompts.Instance["DoubleGusset_ReportTitle"];
            m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(new JointDesignUtils.UnitsManager(m_joint.Units));
            if (m_NAStandard == JointDesignUtils.NAStandard.LRFD)
                retReport.SubTitle = Prompts.Instance["Standard_LRFD"];
            else
                retReport.SubTitle = Prompts.Instance["Standard_ASD"];
            retReport.AddDescription(Prompts.Instance["DoubleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);
            return retReport;
        }

        /// <summary>
        /// Runs the checks only, without changing the design. The order is: inputs, report header,
        /// load tables and input validation, description, filler data, bolt patterns, edge forces,
        /// then the per-case checks and report output.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus bRetStatus = eJointStatus.eJointStatus_UNKNOWN;
            bool bUseLoadCases;

            // Loads the settings and load-case inputs into the fields before anything below sizes
            // arrays from m_sCaseName1 and m_sCaseName2.
            setDefaultValues(true, out bUseLoadCases);

            // Scratch arrays, one slot per load case, filled by addLoadingCases.
            double[] dMaxV13 = new double[m_sCaseName1.Length];
            double[] dMaxV24 = new double[m_sCaseName2.Length];

            // Must run before addConnectedElements, which uses m_UnitFormattableString rebuilt by
            // this call.
            JointDesignReport Report = GenerateReportDescription();

            JointDesignUtils.UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, 
                new System.Collections.Generic.List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), (AstCrtlDb.Instance.readUPS_PRP(96842) + " 1"), (AstCrtlDb.Instance.readUPS_PRP(96842) + " 2") });

            JointDesignUtils.UtilsBase.addForcesAtEdges();

            // The load tables read m_dfV1 and m_dfV2 as loaded by setDefaultValues, because
            // computeGussetEdgeForce replaces them only later.
            JointDesignUtils.UtilsBase.addLoadingCases(Report, GenericString, dMaxV13, m_dfP1, m_dfV1, m_sCaseName1);
            // A failed input check returns unknown right away, before any report file is written.
            if (!JointDesignUtils.UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName1))
                return eJointStatus.eJointStatus_UNKNOWN;
            JointDesignUtils.UtilsBase.addLoadingCases(Report, GenericString, dMaxV24, m_dfP2, m_dfV2, m_sCaseName2);
            if (!JointDesignUtils.UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName2))
                return eJointStatus.eJointStatus_UNKNOWN;

            JointDesignUtils.UtilsBase.addJointDescription(Report, this, GenericString);
            JointDesignUtils.UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NADoubleGusset_NSAModule");

            JointFillerData data = new JointFillerData();
            // Reads the joint parameters into data, which every check below reads and which the
            // bolt patterns are built from.
            readFillerData(ref data); 

            JointDesignUtils.RectangularBoltPattern Pattern1, Pattern2;
            getBoltPattern(data, out Pattern1, 1);
            getBoltPattern(data, out Pattern2, 2);

            // Status starts at OK, and every check is ORed into it, so a flag raised by any check
            // stays set in the final result.
            bRetStatus = eJointStatus.eJointStatus_OK;

            // Derives the gusset edge forces from both brace patterns and overwrites the
            // force-array fields for use by the per-case checks.
            computeGussetEdgeForce(data, Pattern1, Pattern2, out m_dfV1, out m_dfV2, out m_dfH1, out m_dfH2, out m_dfV, out m_dfH, out m_dfM);

            // Pairs the cases by index; for example, with 3 cases on brace 1 and 2 on brace 2,
            // only the pairs 0+0 and 1+1 are checked, and the third case of brace 1 is skipped.
            for (int iCase = 0; iCase < System.Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); iCase++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], new object[] { m_sCaseName1[iCase] + " + " + m_sCaseName2[iCase] }));

                // A brace counts as bolted only when neither nv nor nh of its pattern is zero;
                // then its bolts and the brace-gusset connection are checked.
                if (Pattern1.nv != 0 && Pattern1.nh != 0)
                {
                    bRetStatus |= checkBolts(data, Report, Pattern1, iCase, 1);

                    bRetStatus |= checkBraceAndGusset(data, Report, Pattern1, iCase, 1);
                }
                else
                {
                    // Without bolts, the brace is treated as welded only when a weld location is
                    // set; if none is set, nothing is checked for that brace.
                    if (data.nDiagGussetWeldLocation1 != 0)
                    {
                        bRetStatus |= checkBraceAndGusset(data, Report, Pattern1, iCase, 1);

                        bRetStatus |= checkWeldAtBrace(data, Report, Pattern1, iCase, 1);
                    }
                }

                if (Pattern2.nv != 0 && Pattern2.nh != 0)
                {
                    bRetStatus |= checkBolts(data, Report, Pattern2, iCase, 2);

                    bRetStatus |= checkBraceAndGusset(data, Report, Pattern2, iCase, 2);
                }
                else
                {
                    if (data.nDiagGussetWeldLocation2 != 0)
                    {
                        bRetStatus |= checkBraceAndGusset(data, Report, Pattern2, iCase, 2);

                        bRetStatus |= checkWeldAtBrace(data, Report, Pattern2, iCase, 2);
                    }
                }

                // A value of 0 means no column end plate, so only a welded gusset connection gets
                // a weld check on the column. A value of 2 means a bolted end plate; any other
                // non-zero value means a welded end plate.
                if (data.nCreateEndPlatePg9 == 0)
                {
                    if (data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldPlate)
                    {
                        Report.AddChapter(Prompts.Instance["JCheck_WeldOnColumnGusset"]);

                        bRetStatus |= checkWeldOnColumn(data, Report, iCase);
                    }
                }
                else
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);

                    // An empty pattern, used as is by the welded end-plate path and by the gusset
                    // checks below unless the bolted path replaces it.
                    JointDesignUtils.RectangularBoltPattern BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2);

                    if (data.nCreateEndPlatePg9 == 2)
                    {
                        double dDistanceBoltsFromCenter1;
                        double dPPDMaxLoad;
                        // Fills BoltPattern, the maximum plate load and the bolt distance from
                        // centre, which are passed straight into the column bolt check.
                        getBoltPatternOnColumn_PlateConnection(ref data, out BoltPattern, false, out dPPDMaxLoad, out dDistanceBoltsFromCenter1);

                        bRetStatus |= checkBoltsOnColumn(data, Report, BoltPattern, dPPDMaxLoad, dDistanceBoltsFromCenter1, 0, iCase);

                        bRetStatus |= checkPlateOnColumn(data, Report, BoltPattern, false, iCase);
                    }
                    else
                    {
                        // For the welded end plate, the column weld is checked first and then the
                        // plate with an empty bolt pattern and the welded flag set.
                        bRetStatus |= checkWeldOnColumn(data, Report, iCase);

                        bRetStatus |= checkPlateOnColumn(data, Report, new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2), true, iCase);
                    }

                    // Welded gusset connections, whether welded only or welded and bolted, also
                    // check the weld on the gusset and check the plate again with the current
                    // pattern.
                    if (data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldPlate || data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldBoltsPlate)
                    {
                        Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss2"]);

                        bRetStatus |= checkWeldOnGusset(data, Report, BoltPattern, iCase);

                        // The flag is false only for the bolted end plate (value 2), matching the
                        // flag used in the end-plate checks above.
                        bRetStatus |= checkPlateOnColumn(data, Report, BoltPattern, (data.nCreateEndPlatePg9 == 2 ? false : true), iCase);
                    }
                }
                // Runs regardless of the end-plate setting; bolted or welded-and-bolted gusset
                // connections get their own column bolt pattern and extended bolt check.
                if (data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.BoltsPlate || data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldBoltsPlate)
                {
                    JointDesignUtils.RectangularBoltPattern BoltPatternOnColumn;
                    getBoltPatternOnColumn(data, out BoltPatternOnColumn);
                    bRetStatus |= checkBoltsExtendedOnColumn(data, Report, BoltPatternOnColumn, iCase);
                }
            }

            // Capacity parameters and weld sizes are added to the report after all cases, so they
            // cover the whole run, before the conclusion is built from the combined status.
            JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            JointDesignUtils.UtilsBase.addConclusion(Report, bRetStatus);

            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);
            // The .txt file holds either the conclusion report or the short report, chosen by
            // m_ConclusionReportFormat.
            if (m_ConclusionReportFormat == JointDesignUtils.eTextReportFormat.eNormalFormat)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            // The detailed file is .rtf or .html, the same extensions GetLastReportFilename
            // returns.
            if (m_DetailedReportFormat == JointDesignUtils.eDetailedReportFormat.eDetailedRTFReport)
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }

            return bRetStatus;
        }

        /// <summary>
        /// Sizes the connection by repeating full check passes, each writing a fresh report, while
        /// a redo is requested. It needs at least three input objects and a non-empty case list for
        /// each brace.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus bRetStatus = eJointStatus.eJointStatus_UNKNOWN;

            // With fewer than three input objects it returns unknown without loading data or
            // writing reports.
            if (m_joint.InputObjects.Count < 3)
                return bRetStatus;

            bool bUseLoadCases;

            // Loads inputs as in CheckJoint, but with false as the first argument.
            setDefaultValues(false, out bUseLoadCases);

            if (m_sCaseName1.Length == 0 || m_sCaseName2.Length == 0)
            {
                // An empty case list on either brace is reported through the input-force check,
                // using a fresh report and an empty name array, before returning unknown.
                JointDesignUtils.UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, new string[]{ });
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            double[] dMaxV13 = new double[m_sCaseName1.Length];
            double[] dMaxV24 = new double[m_sCaseName2.Length];

            JointFillerData data = new JointFillerData();
            readFillerData(ref data);

            // Applies the presize starting values to data before the bolt patterns and edge forces
            // are derived from it.
            setSituationPresizeValues(ref data);

            JointDesignUtils.RectangularBoltPattern Pattern1;
            getBoltPattern(data, out Pattern1, 1);
            JointDesignUtils.RectangularBoltPattern Pattern2;
            getBoltPattern(data, out Pattern2, 2);

            // Edge forces are computed once, before the loop, from the starting patterns.
            computeGussetEdgeForce(data, Pattern1, Pattern2, out m_dfV1, out m_dfV2, out m_dfH1, out m_dfH2, out m_dfV, out m_dfH, out m_dfM);

            m_bRedoAllChecking = false;

            // Data and the patterns are passed by ref to the presize calls, so changes made in one
            // pass carry into the next. The scratch arrays are reused across passes.
            do
            {
                // Clearing both the flag and the status at the top means each pass's result and
                // its redo decision depend only on that pass.
                m_bRedoAllChecking = false;
                bRetStatus = eJointStatus.eJointStatus_OK;

                // Each pass builds a new report, so the written files reflect only the last pass.
                JointDesignReport localJointDesignReport = GenerateReportDescription();

                JointDesignUtils.UtilsBase.addConnectedElements(localJointDesignReport, m_joint, m_UnitFormattableString, new System.Collections.Generic.List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), (AstCrtlDb.Instance.readUPS_PRP(96842) + " 1"), (AstCrtlDb.Instance.readUPS_PRP(96842) + " 2") });
                JointDesignUtils.UtilsBase.addForcesAtEdges();
                JointDesignUtils.UtilsBase.addLoadingCases(localJointDesignReport, GenericString, dMaxV13, m_dfP1, m_dfV1, m_sCaseName1);
                JointDesignUtils.UtilsBase.addLoadingCases(localJointDesignReport, GenericString, dMaxV24, m_dfP2, m_dfV2, m_sCaseName2);

                JointDesignUtils.UtilsBase.addJointDescription(localJointDesignReport, this, GenericString);
                JointDesignUtils.UtilsBase.addJointDetailPictures(localJointDesignReport, m_joint, this, m_DetailedReportFormat, "NADoubleGusset_NSAModule");

                for (int iCase = 0; iCase < System.Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); iCase++)
                {
                    localJointDesignReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], new object[] { m_sCaseName1[iCase] + " + " + m_sCaseName2[iCase] }));

                    if (Pattern1.nv != 0 && Pattern1.nh != 0)
                    {
                        bRetStatus |= presizeBolts(ref data, localJointDesignReport, ref Pattern1, iCase, 1);
                        bRetStatus |= checkBraceAndGusset(data, localJointDesignReport, Pattern1, iCase, 1);
                    }
                    else
                    {
                        // Unlike CheckJoint, the welded branch runs for any brace without bolts,
                        // whatever its weld location setting.
                        bRetStatus |= checkBraceAndGusset(data, localJointDesignReport, Pattern1, iCase, 1);
                        bRetStatus |= presizeWeldAtBrace(ref data, localJointDesignReport, Pattern1, iCase, 1);
                    }

                    if (Pattern2.nv != 0 && Pattern2.nh != 0)
                    {
                        bRetStatus |= presizeBolts(ref data, localJointDesignReport, ref Pattern2, iCase, 2);
                        bRetStatus |= checkBraceAndGusset(data, localJointDesignReport, Pattern2, iCase, 2);
                    }
                    else
                    {
                        bRetStatus |= checkBraceAndGusset(data, localJointDesignReport, Pattern2, iCase, 2);
                        bRetStatus |= presizeWeldAtBrace(ref data, localJointDesignReport, Pattern2, iCase, 2);
                    }

                    if (data.nCreateEndPlatePg9 == 0)
                    {
                        if (data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldPlate)
                        {
                            bRetStatus |= presizeWeldOnColumn(ref data, localJointDesignReport, false, iCase);
                        }
                    }
                    else
                    {
                        // As in CheckJoint, this empty pattern is replaced only on the bolted
                        // end-plate path, and the gusset weld presize can update it by ref.
                        JointDesignUtils.RectangularBoltPattern BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2);

                        if (data.nCreateEndPlatePg9 == 2)
                        {
                            double dDistanceBoltsFromCenter1, dPPDMaxLoad;
                            getBoltPatternOnColumn_PlateConnection(ref data, out BoltPattern, false, out dPPDMaxLoad, out dDistanceBoltsFromCenter1);
                            // The pattern, maximum load and bolt distance are passed by ref, so
                            // presizing can change them before the plate check on the next line
                            // reads the pattern.
                            bRetStatus |= presizeBoltsOnColumn(ref data, localJointDesignReport, ref BoltPattern, ref dPPDMaxLoad, ref dDistanceBoltsFromCenter1, iCase);
                            bRetStatus |= checkPlateOnColumn(data, localJointDesignReport, BoltPattern, false, iCase);
                        }
                        else
                        {
                            bRetStatus |= presizeWeldOnColumn(ref data, localJointDesignReport, true, iCase);
                            bRetStatus |= checkPlateOnColumn(data, localJointDesignReport, new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2), true, iCase);
                        }

                        if (data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldPlate || data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldBoltsPlate)
                        {
                            bRetStatus |= presizeWeldOnGusset(ref data, localJointDesignReport, ref BoltPattern, iCase);

                            bRetStatus |= checkPlateOnColumn(data, localJointDesignReport, BoltPattern, (data.nCreateEndPlatePg9 == 2 ? false : true), iCase);
                        }
                    }
                    // The column bolt pattern is rebuilt from data in each case, so it picks up
                    // any change the earlier presize calls made to data.
                    if (data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.BoltsPlate || data.nBGConnectionType == (int)JointDesignUtils.eBGConnectionType.WeldBoltsPlate)
                    {
                        JointDesignUtils.RectangularBoltPattern BoltPatternOnColumn;
                        getBoltPatternOnColumn(data, out BoltPatternOnColumn);
                        bRetStatus |= presizeBoltsExtendedOnColumn(data, localJointDesignReport, BoltPatternOnColumn, iCase);
                    }
                }
                JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(m_joint, this, localJointDesignReport);
                NAUtils.setConnectionCappacity(localJointDesignReport, GenericString);
                NAUtils.addWeldsThickness(localJointDesignReport, m_UnitFormattableString, m_WeldsThickness);
                JointDesignUtils.UtilsBase.addConclusion(localJointDesignReport, bRetStatus);
                localJointDesignReport.SetSupportMathMl(true);
                localJointDesignReport.SetDisplayFormula(m_DisplayOptions);
                if (m_ConclusionReportFormat == JointDesignUtils.eTextReportFormat.eNormalFormat)
                {
                    localJointDesignReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                }
                else
                {
                    localJointDesignReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                }
                if (m_DetailedReportFormat == JointDesignUtils.eDetailedReportFormat.eDetailedRTFReport)
                {
                    localJointDesignReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
                }
                else
                {
                    localJointDesignReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
                }

            } while (m_bRedoAllChecking == true);

            // Returns the status of the last pass only.
            return bRetStatus;
        }

        /// <summary>
        /// Shows the modal parameters dialog for this module; bReadOnly is passed to the dialog.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            DoubleGussetParametersDlg dlg = new DoubleGussetParametersDlg();
            dlg.setJoint(this, bReadOnly);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Hands the host the fixed list of joint parameter names this module reads; the string
        /// array is assigned directly as the output array.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] sUsedParameters = { "PlateThickness", "Dist2Diag1", "Dist2Diag2", "Shape", "GussetPlCentered", "GDDiameter", "GDNoLinesDiag1", "GDNoColumnsDiag1", "GDNoLinesDiag2", "GDNoColumnsDiag2", "DistBoltDiag1", "IntermedDistLines1", "DistBoltGusset1", "EdgeDist1", "IntermedDistCols1", "DistBoltDiag2", "IntermedDistLines2", "DistBoltGusset2", "EdgeDist2", "IntermedDistCols2", "Projection1", "Projection4", "Projection5", "Projection6", "BeamGussetWeldTh", "Diag1GussetWeldTh", "Diag1GussetWeldLocation", "Diag1WeldLength", "Diag2GussetWeldTh", "Diag2GussetWeldLocation", "Diag2WeldLength", "Thickness", "Stiffener", "CreateEndPlatePg9",
                "ThicknessPg9", "WidthLayoutPg9", "WidthPg9", "WidthOffset1Pg9", "WidthOffset2Pg9", "HeightLayoutPg9", "HeightPg9","HeightOffset1Pg9", "HeightOffset2Pg9", "BoltLayout", "BoltsOnGaugeLine", "Gauge", "EdgeDistance1", "EdgeDistance2", "Offset1", "NumberOfBolts", "IntermediateDistance", "EdgeDistance3", "EdgeDistance4", "Offset2", "BoltsDiameter", "SlottedParts", "SlotDirection", "SlotOffset", "SlotLength",
                "BGConnectionType", "BGDiameter", "BoltsInGroup1Along","Dist4Gr1", "BoltsInGroup2Along", "Dist4Gr2", "BoltsPositionAlong", "DistBtwGroups", "DistGussetBoltAlong", "CreateBoltsInside", "Trusquinage", "NoBoltsAcross", "DistBtwBoltsAcross" };

            pUsedParams = sUsedParameters;
        }

        /// <summary>
        /// Read-only access to m_UnitFormattableString, which is null until
        /// GenerateReportDescription has run.
        /// </summary>
        private JointDesignUtils.UnitFormattableString GenericString { get { return m_UnitFormattableString; } }
        /// <summary>
        /// Exposes m_nRecalculateSimpleMaxTorsor; the value is stored and returned without any
        /// checks here.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            set { m_nRecalculateSimpleMaxTorsor = value; }
            get { return m_nRecalculateSimpleMaxTorsor; }
        }
    }
}
