using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using AstDocReport;
using System.Runtime.InteropServices;
namespace NAJointDesign
{
    [ComVisible(true)]
    [Guid("1AB7CC13-BF93-4D9F-8D51-D00DAA21229A")]
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        #region Private classes and enums
#if false
        /// <summary>
        /// Input for one joint check, filled by readFillerData. It is a struct, so a check that
        /// takes it by value gets its own copy of the scalar fields, but the arrays inside are
        /// shared with the caller.
        /// </summary>
        internal struct JointFillerData
        {
            // Input forces
            public double dfP;
            public double dfV;
            public double dfVd;
            public double dfVe;
            public double dfH;

            public String sDiagonalName;
            public String sCaseName;

            public double dfAngleAroundUCSAxisBase;
            public double dfAngleAroundUCSAxisTop;

            public double df_flangeThk1;
            public double df_flangeThk2;

            public int nCaseIndex;

            public int nAppendix2Condition;
            public int nDiagonalType;
            public int nDimBoltSpacing;
            /// <summary>
            /// CheckJoint reads these codes as follows: 0 is a weld straight to the member, 2 a
            /// bolted plate, 3 and 4 bolted on the member side, 3 and 5 bolted on the gusset side,
            /// and anything above 2 an angle or end plate.
            /// </summary>
            public int nConnectionAtMember1;
            public int nConnectionAtMember2;

            //convenience variables
            public double[] dfVc;
            public double[] dfHc;
            public double[] dfVb;
            public double[] dfHb;
            public double[] dfMc;
            public double[] dfMb;

            //geometric data
            public double dfPlateOnFlangeWidth;
            public double dfPlateOnWebWidth;
            public double dfPlateOnWebLength;
            public double dfPlateOnFlangeLength;
            public double dfGussetPlateThk;

            public double dfPlateOnWebVerticalPosition;
            public double dfPlateOnFlangeHorizontalPosition;

            public double dfVerticalWeldFilletSizeOnColumn;
            public double dfHorizontalWeldFilletSizeOnColumn;

            public double dfPlateInternal;

            public int nPlateOnColumnFlangeNbRows;
            public int nPlateOnColumnFlangeNbCols;
            public double dfPlateOnColumnFlangeDistBetweenCols;
            public double dfPlateOnColumnFlangeDistBetweenRows;
            public double dfPlateOnColumnFlangeWidth;
            public double dfPlateOnColumnFlangeLength;

            public double dfBucklingLoad;
            public double dfBucklingLength;
            public double dfBeamDepth;
            public double dfBeamFlangeWidth;

            public double dfPlateEDist2;

            public double dfEdgeDist;
            public double dfLdh;
            public double dfLdv;
            public int nIsHorizontallyStiffened;

            public double dfBoltDiameter, dfBoltTensileStrenght, dfBoltShearStrenght;

            public double dfMaxWeldWidth;

            public double dfPlateOnWebBaseWidth;
            public double dfPlateOnWebTopWidth;
            //----------------------------------
            // Weld informations
            //----------------------------------
            public double[] dfFilletWeldLimitState;

            public int nWeldLocationDiagonalGusset;

            public double df_weldFilletSize;

            public string strColumnProfType;
            public string strBeamProfType;

            public bool bColumnIsFillet;
            public bool bBeamIsFillet;
            public bool bIsColumnPlateClipAngle, bIsColumnStiffened;
            public bool bIsBasePlateClipAngle, bIsBasePlateStiffened;
        };
#endif

        #endregion
        #region members
        private UnitFormattableString m_UnitFormattableString;

        private NAStandardDlg m_pSettingsPage;            // For quick access to the settings page
        private TorsorsDlg m_pTorsorsPage;                // For quick access to the torsors page
        private SimpleTorsorsDlg m_SimpleTorsorsPage;         // For simplified torsors

        private NAStandard m_NAStandard;
        private DesignSystem m_DesignSystem;
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eDisplayOptions m_DisplayOptions;
        private int m_nBoltCheckMethod;
        private bool m_bRedoAllChecking;

        /// <summary>
        /// TR for plastic and elastic
        /// </summary>
        private double m_dfTRPlastic, m_dfTRElastic;
        private double m_dfVR;
        private string[] m_sCaseName;
        /// <summary>
        /// One entry per load case, in the same order as m_sCaseName.
        /// </summary>
        private double[] m_dfV, m_dfP, m_dVc, m_dHc, m_dVb, m_dHb, m_dMc, m_dMb;
        #region materiaux
        private Material m_ColumnMaterial;
        private Material m_DiagonalMaterial;
        private Material m_BasePlateMaterial;
        private Material m_PlateMaterial;
        private Material m_AngleMaterial;
        #endregion

        private int m_nRecalculateSimpleMaxTorsor;
        private int m_nDefaultUniformLoad;
        private double m_dGussetHeight;
        private double m_dGussetWidth;

        private double m_dfFEXX;

        private List<WeldInfo> m_WeldsThickness;
        #endregion

        #region constructor/destructor

        public BracingToPlateDesign()
        {
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = (eDisplayOptions)4;

            // Single-entry arrays, so the per-case arrays are never null before the defaults or
            // the edge forces replace them.
            m_sCaseName = new string[1];
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dVc = new double[1];
            m_dHc = new double[1];
            m_dVb = new double[1];
            m_dHb = new double[1];
            m_dMc = new double[1];
            m_dMb = new double[1];

            m_bRedoAllChecking = true;

            m_WeldsThickness = new List<WeldInfo>();
        }

        ~BracingToPlateDesign()
        {
        }
        #endregion

        #region Implementation of IStressModuleJoint

        // ------------------------------------------------
        // Joint (Read-Write)
        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }

        #endregion

        #region Implementation of IStressModuleJointDesign

        // ------------------------------------------------
        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

        // ------------------------------------------------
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

        // ------------------------------------------------
        public bool DesignEngineAvailable()
        {

            return true;
        }

        // ------------------------------------------------
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        // ------------------------------------------------
        public void InitializeDesignModuleData()
        {
            // Without a joint there is nothing to initialise, so the call does nothing.
            if (m_joint == null)
            {
                return;
            }

            Utils.InitializeNAJointDesignData(m_joint, this);

        }

        // ------------------------------------------------
        public void FreeUserPages()
        {
            // Only the settings and torsors pages are disposed here. The simple torsors page is
            // freed by FreeUserTorsorsPage. Setting the fields to null lets the Get methods create
            // the pages again.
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

        // ------------------------------------------------
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        // ------------------------------------------------
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_NA";
            return true;
        }

        // ------------------------------------------------
        public void InvalidFeature(int reserved)
        {
        }

        // ------------------------------------------------
        public string GetExportName()
        {
            return "";
        }

        // ------------------------------------------------
        public string GetImportName()
        {
            return "";
        }

        // ------------------------------------------------
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            //always use a QuickReport for the quick report and string
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }

            // Stored report format for the joint, set from the application default the first time.
            // Any value other than RTF gives HTML.
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)eDetailedReportFormat.eDetailedRTFReport, "JointDesignReportFormat"));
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

        // ------------------------------------------------
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
            out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;
            try
            {
                // Load cases are offered only when AutomaticValues is 0. If it cannot be read,
                // they are offered and the flag is written, so later reads find it.
                bUseLoadCasesAvailable = (int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0;
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        // ------------------------------------------------
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false, false);
            m_pTorsorsPage.setJoint(this);
            RulePage rulePage = m_joint.CreateRulePage();
            rulePage.title = 88136;
            // Reading Handle makes Windows Forms create the window, so the host gets a live handle
            // for the page.
            rulePage.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(rulePage);
        }

        // ------------------------------------------------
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

        #endregion

        // ------------------------------------------------
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false, false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        // ------------------------------------------------
        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        // ------------------------------------------------
        // CheckJoint
        // Generate the report
        private JointDesignReport GenerateReportDescription()
        {

            JointDesignReport jointReport = new(new UnitsManager(m_joint.Units))
            {
                Name = Prompts.Instance["JCheck_BracingToPlate"],
            };

            m_UnitFormattableString = new(new UnitsManager(m_joint.Units));

            // Every standard other than LRFD is reported as ASD.
            if (m_NAStandard == NAStandard.LRFD)
                jointReport.SubTitle = Prompts.Instance["Standard_LRFD"];
            else
                jointReport.SubTitle = Prompts.Instance["Standard_ASD"];

            jointReport.AddDescription($"{Prompts.Instance["JCheck_BracingToPlate"]} {Prompts.Instance["Description"]}");

            return jointReport;
        }

        // ------------------------------------------------
        // CheckJoint
        public eJointStatus CheckJoint()
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_UNKNOWN;

            // With fewer than three input objects the check stops here, before any report or
            // status work, and returns eJointStatus_UNKNOWN.
            if (m_joint.InputObjects.Count < 3)
                return eJointStatus.eJointStatus_UNKNOWN;
            // Statuses are merged with |= for every check below, so the result starts as eJointStatus_OK
            // and can only gain flags, never lose them.
            JointStatus = eJointStatus.eJointStatus_OK;
            // CaseData is sized from m_sCaseName after setDefaultValues runs, so it matches the
            // case count in use for this check.
            setDefaultValues(true, out bool _);
            double[] CaseData = new double[m_sCaseName.Length];

            // This also creates m_UnitFormattableString, which GenericString returns. It must run
            // before the first GenericString use just below.
            JointDesignReport jointReport = GenerateReportDescription();

            // The second connected element gets a different label when the second input object is
            // of class type 300.
            if (m_joint.InputObjects[1].IsKindOf((eClassType)300))
                UtilsBase.addConnectedElements(jointReport, m_joint, GenericString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(71307), AstCrtlDb.Instance.readUPS_PRP(96842) });
            else
                UtilsBase.addConnectedElements(jointReport, m_joint, GenericString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(71302), AstCrtlDb.Instance.readUPS_PRP(96842) });

            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(jointReport, GenericString, CaseData, m_dfP, m_dfV, m_sCaseName);
            // If the forces are rejected, no report files are written and the status is eJointStatus_UNKNOWN.
            if (!UtilsBase.checkInputForces(jointReport, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.eJointStatus_UNKNOWN;

            UtilsBase.addJointDescription(jointReport, this, GenericString);

            UtilsBase.addJointDetailPictures(jointReport, m_joint, this, m_DetailedReportFormat, "NABracingToPlate_NSAModule");

            JointFillerData data = new();

            readFillerData(ref data);

            RectangularBoltPattern nOutVert;
            // nOutVert must be filled before ComputeGussetEdgeForce, which uses it. It also
            // decides below whether the brace is treated as bolted.
            getBoltPattern(ref data, out nOutVert, false);
            // The edge force arrays are replaced here and then indexed by load case, so they need
            // at least one entry per name in m_sCaseName.
            ComputeGussetEdgeForce(data, nOutVert, out m_dVc, out m_dHc, out m_dVb, out m_dHb, out m_dMc, out m_dMb);

            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                jointReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                // The brace counts as bolted only when both nv and nh are nonzero. Otherwise it is
                // checked as welded when a weld location is set; if neither holds, no brace check
                // runs for this case.
                if (nOutVert.nv != 0 && nOutVert.nh != 0)
                {
                    JointStatus |= checkBolts(data, jointReport, nOutVert, i);
                    JointStatus |= checkBraceAndGusset(data, jointReport, nOutVert, i);
                }
                else if (data.nWeldLocationDiagonalGusset != 0)
                {
                    JointStatus |= checkBraceAndGusset(data, jointReport, nOutVert, i);
                    JointStatus |= checkWeldAtBrace(data, jointReport, nOutVert, i);
                }

                // A value of 0 means the gusset is welded straight to the column. Every other
                // value adds a column-side chapter and a gusset-side chapter.
                if (data.nConnectionAtMember1 == 0)
                {
                    jointReport.AddChapter(Prompts.Instance["JCheck_WeldOnColumnGusset"]);
                    JointStatus |= checkWeldOnColumn(data, jointReport, i);
                }
                else
                {
                    jointReport.AddChapter(Prompts.Instance["JCheck_ColumnEp"]);
                    // These default patterns with no bolts stand in when a branch below does not
                    // fill them, as in the welded branch and on the gusset side for 2 and 4.
                    var nBoltPatternOnColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2);
                    var nBoltPatternOnGussetAtColum = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2);
                    // A value of 2 means a bolted plate. The dist0 and dist1 from this plate
                    // pattern go to the bolt check in place of the angle's dist1.
                    if (data.nConnectionAtMember1 == 2)
                    {
                        getBoltPatternOnColumn_PlateConnection(ref data, out nBoltPatternOnColumn, false, out double dist0, out double dist1);
                        JointStatus |= checkBoltsOnColumn(data, jointReport, nBoltPatternOnColumn, dist0, dist1, 0, true, i);
                        JointStatus |= checkAngleOrPlateOnColumn(data, jointReport, nBoltPatternOnColumn, false, true, i);
                    }
                    else if (data.nConnectionAtMember1 == 3 || data.nConnectionAtMember1 == 4)
                    {
                        getBoltPatternOnColumn_AngleConnection(ref data, out nBoltPatternOnColumn, false, out _, out _, out double dist1);
                        JointStatus |= checkBoltsOnColumn(data, jointReport, nBoltPatternOnColumn, 0, 0, dist1, false, i);
                        JointStatus |= checkAngleOrPlateOnColumn(data, jointReport, nBoltPatternOnColumn, false, false, i);
                    }
                    else
                    {
                        JointStatus |= checkWeldOnColumn(data, jointReport, i);
                        // This gets its own default pattern, not nBoltPatternOnColumn. The last
                        // flag is true only for a value of 1.
                        JointStatus |= checkAngleOrPlateOnColumn(data, jointReport, new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2), true, data.nConnectionAtMember1 == 1, i);
                    }
                    // Only 3 and 5 are bolted on the gusset side. For 4 the gusset pattern stays
                    // the default one, even in the axial check below.
                    if (data.nConnectionAtMember1 == 3 || data.nConnectionAtMember1 == 5)
                        getBoltPatternOnGussetAtColum(ref data, out nBoltPatternOnGussetAtColum, false, out _, out _, out _);
                    if (data.nConnectionAtMember1 > 2) //angle or endplate
                    {
                        bool bSupportAtWeb = true;
                        bool bSupportAtFlange = true;
                        // 5 drops the web support and 4 drops the flange support. 3 keeps both.
                        if (data.nConnectionAtMember1 == 5)
                            bSupportAtWeb = false;
                        if (data.nConnectionAtMember1 == 4)
                            bSupportAtFlange = false;
                        // The axial check runs only for a positive P outside the Utils.Equals
                        // tolerance, and only when the horizontal force at the column is nonzero.
                        // A P that is positive but within the tolerance is skipped.
                        if (m_dfP[i] > 0 && !Utils.Equals(m_dfP[i], 0) && !Utils.Equals(m_dHc[i], 0))  // Axial force P acting, Pb=0 to design it onlyu for plate or angle at column
                        {
                            JointStatus |= checkAxialLoadOnAngle(data, jointReport, nBoltPatternOnColumn, nBoltPatternOnGussetAtColum, bSupportAtWeb, bSupportAtFlange, true, i);
                        }
                    }
                    else
                    {
                        // Among connection types up to 2, only the bolted plate (2) gets the end
                        // plate axial check.
                        if (data.nConnectionAtMember1 == 2 && m_dfP[i] > 0 && !Utils.Equals(m_dfP[i], 0) && !Utils.Equals(m_dHc[i], 0))  // Axial force P acting, Pb=0 to design it onlyu for plate or angle at column
                        {
                            JointStatus |= checkAxialLoadOnEndPlate(data, jointReport, nBoltPatternOnColumn, true, true, i);
                        }
                    }
                    jointReport.AddChapter(Prompts.Instance["JCheck_ColumnGuss"]);
                    if (data.nConnectionAtMember1 == 3 || data.nConnectionAtMember1 == 5)
                    {
                        JointStatus |= checkBoltsOnGusset(data, jointReport, nBoltPatternOnGussetAtColum, true, i);
                        JointStatus |= checkAngleOrPlateOnColumn(data, jointReport, nBoltPatternOnGussetAtColum, false, false, i);
                    }
                    else
                    {
                        // When the gusset side is not bolted, the weld on the gusset is checked
                        // with the column-side pattern.
                        JointStatus |= checkWeldOnGusset(data, jointReport, nBoltPatternOnColumn, true, i);
                        JointStatus |= checkAngleOrPlateOnColumn(data, jointReport, nBoltPatternOnColumn, data.nConnectionAtMember1 != 2, data.nConnectionAtMember1 < 3, i);
                    }
                }

                // The base plate side mirrors the column side above and uses the same connection
                // codes, with m_dHb in place of m_dHc.
                if (data.nConnectionAtMember2 == 0)
                {
                    jointReport.AddChapter(Prompts.Instance["JCheck_WeldOnBeamBasePlate"]);
                    JointStatus |= checkWeldOnBasePlate(data, jointReport, i);
                }
                else
                {
                    jointReport.AddChapter(Prompts.Instance["JCheck_BasePlConnection"]);
                    var nBoltPatternOnBasePlate = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2);
                    var nBoltPatternOnGussetAtBasePlate = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 2);
                    if (data.nConnectionAtMember2 == 2)
                    {
                        getBoltPatternOnBasePlate_PlateConnection(ref data, out nBoltPatternOnBasePlate, false, out double dist0, out double dist1);
                        JointStatus |= checkBoltsOnBasePlate(data, jointReport, nBoltPatternOnBasePlate, dist0, dist1, 0, true, i);
                        JointStatus |= checkAngleOrPlateOnBasePlate(data, jointReport, nBoltPatternOnBasePlate, false, true, i);
                    }
                    else if (data.nConnectionAtMember2 == 3 || data.nConnectionAtMember2 == 4)
                    {
                        getBoltPatternOnBasePlate_AngleConnection(ref data, out nBoltPatternOnBasePlate, false, out double dist0, out double dist1, out double dist2);
                        JointStatus |= checkBoltsOnBasePlate(data, jointReport, nBoltPatternOnBasePlate, dist0, dist1, dist2, false, i);
                        JointStatus |= checkAngleOrPlateOnBasePlate(data, jointReport, nBoltPatternOnBasePlate, false, false, i);
                    }
                    else
                    {
                        JointStatus |= checkWeldOnBasePlate(data, jointReport, i);
                        // Unlike the column side, this passes nBoltPatternOnBasePlate, which is
                        // still the default pattern in this branch.
                        JointStatus |= checkAngleOrPlateOnBasePlate(data, jointReport, nBoltPatternOnBasePlate, true, data.nConnectionAtMember2 < 3, i);
                    }

                    if (data.nConnectionAtMember2 == 3 || data.nConnectionAtMember2 == 5)
                        getBoltPatternOnGussetAtBasePlate(ref data, out nBoltPatternOnGussetAtBasePlate, false, out _, out _, out _);
                    if (data.nConnectionAtMember2 > 2) //angle or endplate
                    {
                        bool bSupportAtWeb = true;
                        bool bSupportAtFlange = true;
                        if (data.nConnectionAtMember2 == 5)
                            bSupportAtWeb = false;
                        if (data.nConnectionAtMember2 == 4)
                            bSupportAtFlange = false;

                        if (m_dfP[i] > 0 && !Utils.Equals(m_dfP[i], 0) && !Utils.Equals(m_dHb[i], 0))  // Axial force P acting, Pb=0 to design it onlyu for plate or angle at column
                        {
                            JointStatus |= checkAxialLoadOnAngle(data, jointReport, nBoltPatternOnBasePlate, nBoltPatternOnGussetAtBasePlate, bSupportAtWeb, bSupportAtFlange, false, i);
                        }
                    }
                    else
                    {
                        if (data.nConnectionAtMember2 == 2 && m_dfP[i] > 0 && !Utils.Equals(m_dfP[i], 0) && !Utils.Equals(m_dHb[i], 0))  // Axial force P acting, Pb=0 to design it onlyu for plate or angle at column
                        {
                            JointStatus |= checkAxialLoadOnEndPlate(data, jointReport, nBoltPatternOnBasePlate, true, false, i);
                        }
                    }
                    jointReport.AddChapter(Prompts.Instance["JCheck_BasePlateGuss"]);
                    if (data.nConnectionAtMember2 == 3 || data.nConnectionAtMember2 == 5)
                    {
                        JointStatus |= checkBoltsOnGusset(data, jointReport, nBoltPatternOnGussetAtBasePlate, false, i);
                        JointStatus |= checkAngleOrPlateOnBasePlate(data, jointReport, nBoltPatternOnGussetAtBasePlate, false, false, i);
                    }
                    else
                    {
                        JointStatus |= checkWeldOnGusset(data, jointReport, nBoltPatternOnBasePlate, false, i);
                        JointStatus |= checkAngleOrPlateOnBasePlate(data, jointReport, nBoltPatternOnBasePlate, data.nConnectionAtMember2 != 2, data.nConnectionAtMember2 < 3, i);
                    }
                }
            }
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, jointReport);
            NAUtils.setConnectionCappacity(jointReport, GenericString);

            NAUtils.addWeldsThickness(jointReport, m_UnitFormattableString, m_WeldsThickness);

            UtilsBase.addConclusion(jointReport, JointStatus);
            jointReport.SetDisplayFormula(m_DisplayOptions);

            // Both short report forms write to the same .txt name that GetLastReportFilename
            // returns for the quick report.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                jointReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                jointReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            // GetLastReportFilename can change m_DetailedReportFormat from stored joint data,
            // which keeps this extension in step with the name it returns.
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                jointReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                jointReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return JointStatus;
        }
    }
}
