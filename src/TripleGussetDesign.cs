/*
 * Runs the design check and the presizing of a joint in which three braces meet a gusset plate,
 * and serves as the COM module that the host calls for pages, file names and processing modes.
 * CheckJoint and PresizeJoint follow the same path. setDefaultValues loads the case names and
 * forces, GenerateReportDescription starts a report, readFillerData and getBoltPattern read the
 * geometry for braces 1 to 3, and computeGussetEdgeForce runs once. Each combined load case then
 * ORs the check results into one status, and the method writes a text report plus an RTF or HTML
 * detailed report. m_joint must be set before almost any member is called. PresizeJoint repeats
 * its whole pass while m_bRedoAllChecking is set again during that pass.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;


namespace NAJointDesign
{
    [ComVisible(true), Guid("40667796-82EA-49D6-BB15-6E1BAFE2B148")]
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// GenerateReportDescription rebuilds this from the joint's units on every call, so it is
        /// valid only after that call; addConnectedElements, addJointDescription and
        /// addWeldsThickness read it afterwards.
        /// </summary>
        private JointDesignUtils.UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Host joint. Only InitializeDesignModuleData checks it for null; the other members that
        /// use it dereference it directly.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// GetUserSettingsPages creates this settings dialog and FreeUserPages disposes it.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;

        /// <summary>
        /// The three brace torsor dialogs get brace index 1, 2 and 3 in setJoint, in that order.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage1;
        private TorsorsDlg m_pTorsorsPage2;
        private TorsorsDlg m_pTorsorsPage3;
        /// <summary>
        /// FreeUserTorsorsPage releases this page on its own; FreeUserPages does not touch it.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;

        /// <summary>
        /// GenerateReportDescription uses this to choose the subtitle: LRFD gives the LRFD prompt,
        /// and any other value gives the ASD prompt.
        /// </summary>
        private NAStandard m_NAStandard;
        /// <summary>
        /// The bolt pattern constructors in CheckJoint and PresizeJoint receive this value; the
        /// constructor sets it to ELMetric.
        /// </summary>
        private DesignSystem m_DesignSystem;

        private eBoltThreadCondition m_BoltThreadCondition;
        /// <summary>
        /// Chooses RTF or HTML for the detailed report. GetLastReportFilename also overwrites it
        /// from the stored ReportFormat value.
        /// </summary>
        private eDetailedReportFormat m_DetailedReportFormat;
        /// <summary>
        /// eNormalFormat writes the conclusion report; any other value writes the short report.
        /// Both use the .txt file.
        /// </summary>
        private eTextReportFormat m_ConclusionReportFormat;
        private eDisplayOptions m_DisplayOptions;

        private double m_dfFEXX;
        private int m_nBoltCheckMethod;
        private bool m_bRedoAllChecking;
        private Material m_PlateMaterial;

        private int m_nRecalculateSimpleMaxTorsor;
        private int m_nDefaultUniformLoad;
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;


        /// <summary>
        /// Case names for each brace. Both design passes loop only up to the shortest of the three
        /// arrays. With lengths 3, 2 and 4, for example, two combined cases are checked and the
        /// rest are not.
        /// </summary>
        string[] m_sCaseName1, m_sCaseName2, m_sCaseName3;
        /// <summary>
        /// Per-case axial (P) and V forces for braces 1 to 3, indexed like the matching case-name
        /// array and passed to addLoadingCases.
        /// </summary>
        private double[] m_dfP1, m_dfP2, m_dfP3;
        private double[] m_dfV1, m_dfV2, m_dfV3, m_dfV;
        private double[] m_dfH1, m_dfH2, m_dfH3, m_dfH;
        private double[] m_dfM;
        private double m_dGussetLengthAtColumn;
        private double dEccentricity1, dEccentricity2, dEccentricity3, emin;
        private double m_dGussetWidth, Lb, Lf, dDistanceBoltsFromCenter;
        /// <summary>
        /// Weld records that NAUtils.addWeldsThickness adds to the report at the end of each pass.
        /// The constructor creates the list.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;


        private ProfileData[] m_ProfilesData;

        /// <summary>
        /// Gives each case-name array one element and sets the default system, report formats and
        /// display options before setDefaultValues runs.
        /// </summary>
        public TripleGussetDesign()
        {
            m_sCaseName1 = new string[1];
            m_sCaseName2 = new string[1];
            m_sCaseName3 = new string[1];

            m_DesignSystem = DesignSystem.ELMetric;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_dGussetLengthAtColumn = 0;
            dEccentricity1 = 0; dEccentricity2 = 0; dEccentricity3 = 0;
            emin = 0;
            m_dGussetWidth = 0; Lb = 0; Lf = 0; dDistanceBoltsFromCenter = 0;
            m_WeldsThickness = new List<WeldInfo>();
        }
        /// <summary>
        /// The finalizer is empty. The dialogs are released only through FreeUserPages and
        /// FreeUserTorsorsPage.
        /// </summary>
        ~TripleGussetDesign()
        {
        }

        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }

        /// <summary>
        /// Fixed name that the host sees for this module.
        /// </summary>
        public string ModuleName => "NA Design";

        /// <summary>
        /// The getter always returns the same literal, and the setter discards what it is given.
        /// </summary>
        public string Standard
        {
            get { return ("Standard"); }
            set { }
        }

        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is off, as GetProcessingModes reports, so this returns UNKNOWN without doing any
        /// work.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Does nothing when no joint is attached; otherwise Utils.InitializeNAJointDesignData
        /// receives the joint and this module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the settings page and the three torsor pages and sets each field to null, so a
        /// second call finds nothing to do. The simple torsor page is left for FreeUserTorsorsPage.
        /// </summary>
        public void FreeUserPages()
        {
            if (null != m_pSettingsPage)
            {
                m_pSettingsPage.Dispose();
                m_pSettingsPage = null;
            }

            if (null != m_pTorsorsPage1)
            {
                m_pTorsorsPage1.Dispose();
                m_pTorsorsPage1 = null;
            }

            if (null != m_pTorsorsPage2)
            {
                m_pTorsorsPage2.Dispose();
                m_pTorsorsPage2 = null;
            }

            if (null != m_pTorsorsPage3)
            {
                m_pTorsorsPage3.Dispose();
                m_pTorsorsPage3 = null;
            }
        }

        public void FreeUserTorsorsPage()
        {
            if (null != m_SimpleTorsorsPage)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Writes a fixed feature name into the ref argument and always reports success.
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
        /// Import and export are off, so both name queries return an empty string.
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
        /// A quick report is always the .txt file. For the detailed report, the stored ReportFormat
        /// value decides the extension.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            // Reads the module-specific ReportFormat. If it is absent, it is initialised with the
            // JointDesignReportFormat default, and RTF is the fallback when that default is
            // missing too.
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)eDetailedReportFormat.eDetailedRTFReport, "JointDesignReportFormat"));

            // Only the RTF value gives .rtf; any other stored integer is treated as HTML. The
            // field is updated as well, so later report generation follows the same choice.
            if (nReportFormat == (int)eDetailedReportFormat.eDetailedRTFReport)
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
        /// Check and presize are always available; import and export never are.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
                                       out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;
            try
            {
                // Load cases are offered only when AutomaticValues is stored as 0. If the read or
                // the cast throws, this call reports true and stores 1. Later calls then read 1
                // and report false.
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// Builds the three brace torsor dialogs in the order 1, 2, 3, wraps each window handle in
        /// a rule page titled with prompts 88160 to 88162, and adds the pages in that order. The
        /// dialogs stay referenced by the fields until FreeUserPages disposes them.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage1 = new TorsorsDlg(false, false);
            m_pTorsorsPage1.setJoint(this, 1);
            RulePage rulePage1 = m_joint.CreateRulePage();
            rulePage1.title = 88160;
            rulePage1.hWnd = (int)m_pTorsorsPage1.Handle;
            pagesRet.Add(rulePage1);

            m_pTorsorsPage2 = new TorsorsDlg(false, false);
            m_pTorsorsPage2.setJoint(this, 2);
            RulePage rulePage2 = m_joint.CreateRulePage();
            rulePage2.title = 88161;
            rulePage2.hWnd = (int)m_pTorsorsPage2.Handle;
            pagesRet.Add(rulePage2);                  

            m_pTorsorsPage3 = new TorsorsDlg(false, false);
            m_pTorsorsPage3.setJoint(this, 3);
            RulePage rulePage3 = m_joint.CreateRulePage();
            rulePage3.title = 88162;
            rulePage3.hWnd = (int)m_pTorsorsPage3.Handle;
            pagesRet.Add(rulePage3);
        }

        /// <summary>
        /// The sheet prompt and the single settings page title share prompt 88140.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);
            RulePage rulePage = m_joint.CreateRulePage();
            rulePage.title = 88140;
            rulePage.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(rulePage);
        }

        /// <summary>
        /// Only the window handle is set on the host's page; this method gives it no title.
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
        /// Creates a report that uses the joint's units and rebuilds m_UnitFormattableString as a
        /// side effect. Callers must run this before any step that reads that field.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport jointDesignReport = new(new UnitsManager(m_joint.Units));
            jointDesignReport.Name = Prompts.Instance["TripleGusset_ReportTitle"];
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            if (m_NAStandard == NAStandard.LRFD)
                jointDesignReport.SubTitle = Prompts.Instance["Standard_LRFD"];
            else
                jointDesignReport.SubTitle = Prompts.Instance["Standard_ASD"];
            jointDesignReport.AddDescription(Prompts.Instance["TripleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return jointDesignReport;
        }
        /// <summary>
        /// Returns UNKNOWN when input validation fails. Otherwise it returns OK ORed with every
        /// flag raised by the brace, column and gusset checks across all combined load cases.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus jointStatus = eJointStatus.eJointStatus_UNKNOWN;

            // Loads the settings, case names and forces that every later step reads. The true
            // argument is what distinguishes this call from the one in PresizeJoint.
            setDefaultValues(true, out _);

            // Zero-filled arrays, sized to each brace's case count, passed to addLoadingCases
            // alongside P and V.
            double[] dfH = new double[m_sCaseName1.Length];
            double[] dfH11 = new double[m_sCaseName2.Length];
            double[] dfH12 = new double[m_sCaseName3.Length];

            JointDesignReport jointDesignReport = GenerateReportDescription();

            // Names for the four connected elements: one from prompt 130001, followed by prompt
            // 96842 with the suffixes 1, 2 and 3.
            var elementsNames = new List<string>
            {
                AstCrtlDb.Instance.readUPS_PRP(130001),
                AstCrtlDb.Instance.readUPS_PRP(96842) + " 1",
                AstCrtlDb.Instance.readUPS_PRP(96842) + " 2",
                AstCrtlDb.Instance.readUPS_PRP(96842) + " 3"
            };

            UtilsBase.addConnectedElements(jointDesignReport, m_joint, m_UnitFormattableString, elementsNames);
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(jointDesignReport, GenericString, dfH, m_dfP1, m_dfV1, m_sCaseName1);
            // If a brace's forces fail the input check, the method returns eJointStatus_UNKNOWN at once. No
            // design check runs and no report file is generated here. Brace 1 is validated before
            // the cases of braces 2 and 3 are added to the report.
            if (!UtilsBase.checkInputForces(jointDesignReport, m_joint, this, m_DetailedReportFormat, m_sCaseName1))
                return eJointStatus.eJointStatus_UNKNOWN;
            UtilsBase.addLoadingCases(jointDesignReport, GenericString, dfH11, m_dfP2, m_dfV2, m_sCaseName2);
            if (!UtilsBase.checkInputForces(jointDesignReport, m_joint, this, m_DetailedReportFormat, m_sCaseName2))
                return eJointStatus.eJointStatus_UNKNOWN;
            UtilsBase.addLoadingCases(jointDesignReport, GenericString, dfH12, m_dfP3, m_dfV3, m_sCaseName3);
            if (!UtilsBase.checkInputForces(jointDesignReport, m_joint, this, m_DetailedReportFormat, m_sCaseName3))
                return eJointStatus.eJointStatus_UNKNOWN;

            // The joint description and the detail pictures are added only after all three force
            // sets pass validation.
            UtilsBase.addJointDescription(jointDesignReport, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(jointDesignReport, m_joint, this, m_DetailedReportFormat, "NATripleGusset_NSAModule");

            // The filler data is read once and shared by all three getBoltPattern calls and by
            // every later check. Brace indexes 1, 2 and 3 select each pattern.
            JointFillerData jointFillerData = new();
            readFillerData(ref jointFillerData);
            getBoltPattern(jointFillerData, out RectangularBoltPattern boltPattern, 1);
            getBoltPattern(jointFillerData, out RectangularBoltPattern boltPattern2, 2);
            getBoltPattern(jointFillerData, out RectangularBoltPattern boltPattern3, 3);

            // From here on, statuses are combined with bitwise OR, so a flag raised by any check
            // in any load case stays in the final result. eJointStatus_OK is the base value once the
            // patterns have been read.
            jointStatus = eJointStatus.eJointStatus_OK;

            // Computed once before the load-case loop, from all three bolt patterns. Every
            // combined case reuses its results in jointFillerData.
            computeGussetEdgeForce(ref jointFillerData, boltPattern, boltPattern2, boltPattern3);
            // Case i joins the i-th case of each brace. The report names it as the three case
            // names joined by " + ".
            for (int i = 0; i < Math.Min(m_sCaseName1.Length, Math.Min(m_sCaseName2.Length, m_sCaseName3.Length)); i++)
            {
                jointDesignReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[i] + " + "+ m_sCaseName2[i] + " + " + m_sCaseName3[i]));

                // A bolt pattern with nonzero nv and nh goes through the bolt checks. If either
                // count is 0 (nv = 3, nh = 0, for example), the brace is checked as welded: brace
                // and gusset first, then the brace weld.
                if (boltPattern.nv != 0 && boltPattern.nh != 0)
                {
                    jointStatus |= checkBolts(jointFillerData, jointDesignReport, boltPattern, i, 1);
                    jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern, i, 1);
                }
                else
                {
                    jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern, i, 1);
                    jointStatus |= checkWeldAtBrace(jointFillerData, jointDesignReport, boltPattern, i, 1);
                }

                if (boltPattern2.nv != 0 && boltPattern2.nh != 0)
                {
                    jointStatus |= checkBolts(jointFillerData, jointDesignReport, boltPattern2, i, 2);
                    jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern2, i, 2);
                }
                else
                {
                    jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern2, i, 2);
                    jointStatus |= checkWeldAtBrace(jointFillerData, jointDesignReport, boltPattern2, i, 2);
                }

                if (boltPattern3.nv != 0 && boltPattern3.nh != 0)
                {
                    jointStatus |= checkBolts(jointFillerData, jointDesignReport, boltPattern3, i, 3);
                    jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern3, i, 3);
                }
                else
                {
                    jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern3, i, 3);
                    jointStatus |= checkWeldAtBrace(jointFillerData, jointDesignReport, boltPattern3, i, 3);
                }

                // Without an end plate, only a WeldPlate connection gets a column weld check in
                // this branch. Other connection types add nothing here.
                if (jointFillerData.nCreateEndPlatePg9 == (int)eBoltsOnGaugeLin.bglNo)
                {
                    if ((int)eBGConnectionType.WeldPlate == jointFillerData.nBGConnectionType)
                    {
                        jointDesignReport.AddChapter(Prompts.Instance["JCheck_WeldOnColumnGusset"]);
                        jointStatus |= checkWeldOnColumn(jointFillerData, jointDesignReport, i);
                    }
                }
                    else
                    {
                        jointDesignReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
                        // Starts as an empty two-column pattern. The weld branch below never fills
                        // it, so the gusset checks still receive a valid pattern.
                        RectangularBoltPattern epBoltPattern2 = new(m_DesignSystem, 0, 0, 0, 2);

                        // A trimmed column uses bolts through the plate: the bolt pattern and its
                        // two distances are derived, then the bolts and the plate (flag false) are
                        // checked. Any other end-plate value checks a column weld and the plate
                        // with flag true.
                        if ((int)eBoltsOnGaugeLin.bglTrimColumn == jointFillerData.nCreateEndPlatePg9)
                        {
                            getBoltPatternOnColumn_PlateConnection(ref jointFillerData, out epBoltPattern2, false, out double dfDistance1, out double dfDistance2);

                            jointStatus |= checkBoltsOnColumn(jointFillerData, jointDesignReport, epBoltPattern2, dfDistance1, dfDistance2, 0, i);
                            jointStatus |= checkPlateOnColumn(jointFillerData, jointDesignReport, epBoltPattern2, false, i);
                        }
                        else
                        {
                            jointStatus |= checkWeldOnColumn(jointFillerData, jointDesignReport, i);
                            jointStatus |= checkPlateOnColumn(jointFillerData, jointDesignReport, new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2), true, i);
                        }

                        // Welded plate connections also get the gusset weld and plate checks. The
                        // plate flag is false only when the column is trimmed.
                        if ((int)eBGConnectionType.WeldPlate == jointFillerData.nBGConnectionType ||
                            (int)eBGConnectionType.WeldBoltsPlate == jointFillerData.nBGConnectionType)
                        {
                            jointDesignReport.AddChapter(Prompts.Instance["JCheck_ColumnGuss2"]);
                            jointStatus |= checkWeldOnGusset(jointFillerData, jointDesignReport, epBoltPattern2, i);
                            jointStatus |= checkPlateOnColumn(jointFillerData, jointDesignReport, epBoltPattern2, ((int)eBoltsOnGaugeLin.bglTrimColumn != jointFillerData.nCreateEndPlatePg9), i);
                        }
                    }

                RectangularBoltPattern colBoltPattern;
                // A column bolt pattern is built and checked only for bolted or welded-and-bolted plate
                // connections. Other connection types skip this step.
                if ((int)eBGConnectionType.BoltsPlate == jointFillerData.nBGConnectionType ||
                    (int)eBGConnectionType.WeldBoltsPlate == jointFillerData.nBGConnectionType)
                {
                    getBoltPatternOnColumn(jointFillerData, out colBoltPattern);
                    jointStatus |= checkBoltsExtendedOnColumn(jointFillerData, jointDesignReport, colBoltPattern, i);
                }
            }

            // Capacity parameters, connection capacity and weld thicknesses are added after all
            // cases. The conclusion then uses the combined status.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, jointDesignReport);

            NAUtils.setConnectionCappacity(jointDesignReport, GenericString);
            NAUtils.addWeldsThickness(jointDesignReport, m_UnitFormattableString, m_WeldsThickness);

            UtilsBase.addConclusion(jointDesignReport, jointStatus);
            jointDesignReport.SetSupportMathMl(true);
            jointDesignReport.SetDisplayFormula(m_DisplayOptions);
            // Both output files share the base name from GetModuleOutputFileName, and the text
            // report always goes to .txt.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                jointDesignReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                jointDesignReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            // m_DetailedReportFormat picks the extension: RTF writes .rtf, and any other value
            // writes .html.
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                jointDesignReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                jointDesignReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return jointStatus;
        }

        /// <summary>
        /// Sizes the connection for every combined load case and writes the same reports as
        /// CheckJoint. It returns the status of the final pass.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus jointStatus = eJointStatus.eJointStatus_UNKNOWN;

            // The report lists four connected elements. With fewer than four input objects, the
            // method returns eJointStatus_UNKNOWN without sizing and without writing a report.
            if ((int)m_joint.InputObjects.Count < 4)
                return eJointStatus.eJointStatus_UNKNOWN;

            // The false argument loads the data for presizing rather than checking.
            setDefaultValues(false, out _);

            //No load
            if (m_sCaseName1.Length == 0 || m_sCaseName2.Length == 0 || m_sCaseName3.Length == 0)
            {
                // An empty report still passes through checkInputForces with no case names, so the
                // no-load case is reported before the method returns UNKNOWN.
                UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, []);

                return eJointStatus.eJointStatus_UNKNOWN;
            }

            double[] dfH41 = new double[m_sCaseName1.Length];
            double[] dfH411 = new double[m_sCaseName2.Length];
            double[] dfH412 = new double[m_sCaseName3.Length];
            JointFillerData jointFillerData = new();
            readFillerData(ref jointFillerData);
            // The presize situation values are applied to the filler data before the bolt patterns
            // are derived from it.
            setSituationPresizeValues(ref jointFillerData);
            getBoltPattern(jointFillerData, out RectangularBoltPattern boltPattern, 1);
            getBoltPattern(jointFillerData, out RectangularBoltPattern boltPattern2, 2);
            getBoltPattern(jointFillerData, out RectangularBoltPattern boltPattern3, 3);

            // Computed once, outside the redo loop, from the patterns as first read. Later passes
            // do not recompute it.
            computeGussetEdgeForce(ref jointFillerData, boltPattern, boltPattern2, boltPattern3);
            m_bRedoAllChecking = false;
            // Each pass clears the flag, resets the status to OK and builds a fresh report.
            // jointFillerData and the three patterns are declared outside the loop, so each pass
            // starts from the values the previous pass left through the ref arguments.
            do
            {
                m_bRedoAllChecking = false;
                jointStatus = eJointStatus.eJointStatus_OK;
                JointDesignReport jointDesignReport = GenerateReportDescription();

                var elementsNames = new List<string>
                {
                    AstCrtlDb.Instance.readUPS_PRP(130001),
                    AstCrtlDb.Instance.readUPS_PRP(96842) + " 1",
                    AstCrtlDb.Instance.readUPS_PRP(96842) + " 2",
                    AstCrtlDb.Instance.readUPS_PRP(96842) + " 3"
                };
                UtilsBase.addConnectedElements(jointDesignReport, m_joint, m_UnitFormattableString, elementsNames);
                UtilsBase.addForcesAtEdges();
                // Unlike CheckJoint, this path lists the cases for each brace without validating
                // the forces per brace.
                UtilsBase.addLoadingCases(jointDesignReport, GenericString, dfH41, m_dfP1, m_dfV1, m_sCaseName1);
                UtilsBase.addLoadingCases(jointDesignReport, GenericString, dfH411, m_dfP2, m_dfV2, m_sCaseName2);
                UtilsBase.addLoadingCases(jointDesignReport, GenericString, dfH412, m_dfP3, m_dfV3, m_sCaseName3);

                UtilsBase.addJointDescription(jointDesignReport, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(jointDesignReport, m_joint, this, m_DetailedReportFormat, "NATripleGusset_NSAModule");

                for (int i = 0; i < Math.Min(m_sCaseName1.Length, Math.Min(m_sCaseName2.Length, m_sCaseName3.Length)); i++)
                {
                    jointDesignReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[i] + " + " + m_sCaseName2[i] + " + " + m_sCaseName3[i]));
                    if (boltPattern.nv != 0 && boltPattern.nh != 0)
                    {
                        // presizeBolts can change boltPattern through ref. The checkBraceAndGusset
                        // call that follows then sees the updated pattern.
                        jointStatus |= presizeBolts(ref jointFillerData, jointDesignReport, ref boltPattern, i, 1);
                        jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern, i, 1);
                    }
                    else
                    {
                        jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern, i, 1);
                        jointStatus |= presizeWeldAtBrace(ref jointFillerData, jointDesignReport, boltPattern, i, 1);
                    }

                    if (boltPattern2.nv != 0 && boltPattern2.nh != 0)
                    {
                        jointStatus |= presizeBolts(ref jointFillerData, jointDesignReport, ref boltPattern2, i, 2);
                        jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern2, i, 2);
                    }
                    else
                    {
                        jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern2, i, 2);
                        jointStatus |= presizeWeldAtBrace(ref jointFillerData, jointDesignReport, boltPattern2, i, 2);
                    }

                    if (boltPattern3.nv != 0 && boltPattern3.nh != 0)
                    {
                        jointStatus |= presizeBolts(ref jointFillerData, jointDesignReport, ref boltPattern3, i, 3);
                        jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern3, i, 3);
                    }
                    else
                    {
                        jointStatus |= checkBraceAndGusset(jointFillerData, jointDesignReport, boltPattern3, i, 3);
                        jointStatus |= presizeWeldAtBrace(ref jointFillerData, jointDesignReport, boltPattern3, i, 3);
                    }

                    if (jointFillerData.nCreateEndPlatePg9 == (int)eBoltsOnGaugeLin.bglNo)
                    {
                        if ((int)eBGConnectionType.WeldPlate == jointFillerData.nBGConnectionType)
                        {
                            // false is passed here; the end-plate weld branch below passes true.
                            jointStatus |= presizeWeldOnColumn(ref jointFillerData, jointDesignReport, false, i);
                        }
                    }
                    else
                    {
                        RectangularBoltPattern epBoltPattern2 = new(m_DesignSystem, 0, 0, 0, 2);

                        if ((int)eBoltsOnGaugeLin.bglTrimColumn == jointFillerData.nCreateEndPlatePg9)
                        {
                            getBoltPatternOnColumn_PlateConnection(ref jointFillerData, out epBoltPattern2, false, out double dfDistance1, out double dfDistance2);

                            // The column bolt pattern and both distances can be changed by
                            // reference before checkPlateOnColumn uses the pattern.
                            jointStatus |= presizeBoltsOnColumn(ref jointFillerData, jointDesignReport, ref epBoltPattern2, ref dfDistance1, ref dfDistance2, i);
                            jointStatus |= checkPlateOnColumn(jointFillerData, jointDesignReport, epBoltPattern2, false, i);
                        }
                        else
                        {
                            jointStatus |= presizeWeldOnColumn(ref jointFillerData, jointDesignReport, true, i);
                            jointStatus |= checkPlateOnColumn(jointFillerData, jointDesignReport, new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2), true, i);
                        }

                        if ((int)eBGConnectionType.WeldPlate == jointFillerData.nBGConnectionType ||
                            (int)eBGConnectionType.WeldBoltsPlate == jointFillerData.nBGConnectionType)
                        {
                            // The gusset weld presize can update epBoltPattern2 through ref, and
                            // the plate check on the next line uses that result.
                            jointStatus |= presizeWeldOnGusset(ref jointFillerData, jointDesignReport, ref epBoltPattern2, i);
                            jointStatus |= checkPlateOnColumn(jointFillerData, jointDesignReport, epBoltPattern2, ((int)eBoltsOnGaugeLin.bglTrimColumn != jointFillerData.nCreateEndPlatePg9), i);
                        }
                    }

                    if ((int)eBGConnectionType.BoltsPlate == jointFillerData.nBGConnectionType ||
                        (int)eBGConnectionType.WeldBoltsPlate == jointFillerData.nBGConnectionType)
                    {
                        // Only bolted or welded-and-bolted plate connections presize the extended
                        // column bolts, using a pattern rebuilt from the current filler data for
                        // each case.
                        getBoltPatternOnColumn(jointFillerData, out RectangularBoltPattern colBoltPattern);
                        jointStatus |= presizeBoltsExtendedOnColumn(jointFillerData, jointDesignReport, colBoltPattern, i);
                    }
                }

                UtilsBase.SetParametersConnectionCapacity(m_joint, this, jointDesignReport);

                NAUtils.setConnectionCappacity(jointDesignReport, GenericString);
                NAUtils.addWeldsThickness(jointDesignReport, m_UnitFormattableString, m_WeldsThickness);

                UtilsBase.addConclusion(jointDesignReport, jointStatus);
                jointDesignReport.SetSupportMathMl(true);
                jointDesignReport.SetDisplayFormula(m_DisplayOptions);
                // Every pass overwrites the same files, so the files on disk come from the final
                // pass.
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                    jointDesignReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                else
                    jointDesignReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                    jointDesignReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
                else
                    jointDesignReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            } while (m_bRedoAllChecking);

            // Holds only the status of the last pass, since each pass resets it to OK.
            return jointStatus;
        }

        /// <summary>
        /// Replaces the caller's array with a fixed list of parameter names.
        /// </summary>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] usedParams = [
                "PlateThickness",
                "Dist2Diag1",
                "Dist2Diag2",
                "Dist2Diag3",
                "Shape",
                "GussetPlCentered",
                "GDDiameter",
                "GDNoLinesDiag1",
                "GDNoColumnsDiag1",
                "GDNoLinesDiag2",
                "GDNoColumnsDiag2",
                "GDNoLinesDiag3",
                "GDNoColumnsDiag3",
                "DistBoltDiag1",
                "IntermedDistLines1",
                "DistBoltGusset1",
                "EdgeDist1",
                "IntermedDistCols1",
                "DistBoltDiag2",
                "IntermedDistLines2",
                "DistBoltGusse2",
                "EdgeDist2",
                "IntermedDistCols2",
                "DistBoltDiag3",
                "IntermedDistLines3",
                "DistBoltGusse3",
                "EdgeDist3",
                "IntermedDistCols3",
                "Projection1",
                "Projection2",
                "Projection3",
                "Projection4",
                "ParallelGussetPlate",
                "Projection5",
                "Projection6",
                "BeamGussetWeldTh",
                "Diag2GussetWeldTh",
                "Diag1GussetWeldTh",
                "Diag1GussetWeldLocation",
                "Diag1WeldLength",
                "Diag3GussetWeldTh",
                "Diag3GussetWeldLocation",
                "Diag3WeldLength",
                "BGConnectionType",
                "BGDiameter",
                "BoltsInGroup1Along",
                "Dist4Gr1",
                "BoltsInGroup2Along",
                "Dist4Gr2",
                "BoltsPositionAlong",
                "DistBtwGroups",
                "DistGussetBoltAlong",
                "CreateBoltsInside",
                "Trusquinage",
                "NoBoltsAcross",
                "DistBtwBoltsAcross",
                "CreateEndPlatePg9",
                "ThicknessPg9",
                "WidthLayoutPg9",
                "WidthPg9",
                "WidthOffset1Pg9",
                "WidthOffset2Pg9",
                "HeightLayoutPg9",
                "HeightPg9",
                "HeightOffset1Pg9",
                "HeightOffset2Pg9",
                "BoltLayout",
                "BoltsOnGaugeLine",
                "Gauge",
                "EdgeDistance1",
                "EdgeDistance2",
                "Offset1",
                "NumberOfBolts",
                "IntermediateDistance",
                "EdgeDistance3",
                "EdgeDistance4",
                "Offset2",
                "BoltsDiameter",
                "SlottedParts",
                "SlotDirection",
                "SlotOffset",
                "SlotLength",
                "Thickness",
                "Stiffener"
                ];

            pUsedParams = usedParams;
        }
    }
}
