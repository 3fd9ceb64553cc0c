/*
 * Designs and checks a single gusset plate joint between a main member (input object 0) and a
 * secondary member (input object 1), for a joint host that drives it through COM interfaces.
 * setDefaultValues loads the configuration, load cases, profile data and plate material.
 * readFillerData copies the joint parameters into a JointFillerData value. computeGussetEdgeForce
 * uses the outline from CalculateGussetPoly to split each axial force into shear, normal force and
 * moment at the gusset edge. CheckJoint then runs bolt, weld, brace, gusset and end plate checks
 * for each load case and writes a text report plus an RTF or HTML report. PresizeJoint runs the
 * same sequence with presize variants that raise bolt diameters and weld sizes and write them back
 * to the joint, so the setup calls must come before any check.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AstDocReport;
using System.Runtime.CompilerServices;
using CS3dClass = DSCGEOMCOMLib.CS3dClass;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using Point3dArrayClass = DSCGEOMCOMLib.Point3dArrayClass;
using AugPolygon3dClass = DSCGEOMCOMLib.AugPolygon3dClass;

[assembly: InternalsVisibleTo("TestNADesign")]

namespace NAJointDesign
{
    /// <summary>
    /// Exposed to COM under a fixed Guid, which COM clients use to find and create the class, so
    /// the Guid has to stay stable. The three implemented interfaces form the module contract: the
    /// host assigns Joint, asks for pages and processing modes, then calls CheckJoint or
    /// PresizeJoint.
    /// </summary>
    [ComVisible(true)]
    [Guid("5BA2CEDD-A1EC-461A-8A49-14B381B31B00")]
    public class SingleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Snapshot of every joint parameter the checks read, filled by readFillerData. Because it
        /// is a struct, passing it by value gives check methods their own copy. Presize methods
        /// take it by ref and store the sizes they settle on, so later checks for the same load
        /// case, and the following cases, start from those sizes.
        /// </summary>
        private struct JointFillerData
        {
            /// <summary>
            /// Gusset plate data: dPlateThickness is the first core or base thickness in the brace
            /// bolt and weld checks, and dDistBtwBeams sets how far the gusset origin sits from the
            /// main member face in CalculateGussetPoly and in the buckling geometry.
            /// </summary>
            public double dPlateThickness;
            public double dDistBtwBeams;
            public double dGap;

            /// <summary>
            /// nChamfer selects the outline case in CalculateGussetPoly (0 to 4; any other value
            /// gives an empty outline). Value 3 also changes how computeGussetBucklingLengths
            /// projects the origin and whether Projection3 extends the junction point.
            /// </summary>
            public int nChamfer;
            public int nGussetPlLayout;
            public double dProj2PointHeight;
            /// <summary>
            /// nGussetPlCentered equal to 2 doubles NumberOfIdenticalConnObjs in the brace bolt and
            /// weld checks and in the direct column weld. Any non-zero value makes stiffener widths
            /// be measured from the middle of the secondary member instead of its side.
            /// </summary>
            public int nGussetPlCentered;

            /// <summary>
            /// Bolt group that joins the gusset and the secondary member. getBoltPattern builds a
            /// pattern with zero counts when nGDNoLines or nGDNoColumns is 0, and the checks take
            /// that as the welded layout.
            /// </summary>
            public double dGDDiameter;
            public string sGDBoltsStandard;
            public string sGDBoltsMaterial;
            public string sGDBoltsSet;
            public int nGDNoLines;
            public int nGDNoColumns;
            /// <summary>
            /// dDistBoltDiag and dDistBoltGusset are the first and last row distances and
            /// dIntermedDistLines fills the ones between. Their total is also the gusset length
            /// along the secondary member in CalculateGussetPoly.
            /// </summary>
            public double dDistBoltDiag;
            public double dIntermedDistLines;
            public double dDistBoltGusset;
            public double dEdgeDist;
            public double dIntermedDistCols;

            /// <summary>
            /// Outline offsets for CalculateGussetPoly: dProjection1 and dProjection2 extend the
            /// outer top and bottom corners along the height axis, dProjection3 moves the lower
            /// face point, and dLowerWidth sets the bottom edge in chamfer case 4.
            /// </summary>
            public double dProjection1;
            public double dProjection2;
            public double dProjection3;
            public double dProjection4;
            public double dUpperWidth;
            public double dHeight;
            public double dLowerWidth;

            /// <summary>
            /// nBGConnectionType 1 adds the direct weld of the gusset on the main member when there
            /// is no end plate; 1 or 3 adds the gusset to end plate weld when there is one. A
            /// non-zero nWeldLocationDiagonalGusset enables the brace weld check when there are no
            /// bolts.
            /// </summary>
            public int nBGConnectionType;
            public int nWeldLocationDiagonalGusset;
            public double dBeamGussetWeldTh;
            public double dDiagGussetWeldTh;
            public double dWeldLength;
            public int nStiffener;
            public double dStiffThickness;

            /// <summary>
            /// End plate on the main member: nCreateEndPlatePg9 0 means none, 2 a bolted plate, any
            /// other value a welded plate. nHeightLayoutPg9 picks the plate height: 0 gusset
            /// length, 1 dHeightPg9, 2 gusset length plus both offsets, and in the bolted pattern
            /// any other value builds it from edge distances and spacing.
            /// </summary>
            public int nCreateEndPlatePg9;
            public double dThicknessPg9;
            public int nWidthLayoutPg9;
            public double dWidthPg9;
            public double dWidthOffset1Pg9;
            public double dWidthOffset2Pg9;
            public int nHeightLayoutPg9;
            public double dHeightPg9;
            public double dHeightOffset1Pg9;
            public double dHeightOffset2Pg9;

            /// <summary>
            /// Bolts of the end plate on the main member, used by
            /// getBoltPatternOnColumn_PlateConnection. The pattern has two columns and
            /// nNumberOfBolts rows; dBoltsDiameter is the size presizeBoltsOnColumn steps up.
            /// </summary>
            public int nBoltLayout;
            public int nBoltsOnGaugeLine;
            public double dGauge;
            public double dEdgeDistance1;
            public double dEdgeDistance2;
            public double dOffset1;
            public int nNumberOfBolts;
            public double dIntermediateDistance;
            public double dEdgeDistance3;
            public double dEdgeDistance4;
            public double dOffset2;
            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            /// <summary>
            /// nSlottedParts chooses which pattern part gets slotted holes: 1 the second part, 2
            /// the first, 3 both. nSlotDirection 0 lengthens holes horizontally, other values
            /// vertically, and dSlotOffset shifts the hole in the same direction.
            /// </summary>
            public int nSlottedParts;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
        }

        /// <summary>
        /// Replaced by GenerateReportDescription for every report and read through GenericString.
        /// It is null until the first report is started, so nothing may format report strings
        /// before that call.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        private StressModuleJoint m_joint;
        /// <summary>
        /// Property page dialogs created by GetUserPages, GetUserSettingsPages and
        /// GetUserTorsorsPage, and disposed by the FreeUser methods.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private NAStandard m_NAStandard;
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Weld electrode strength used by every weld formula in this class; the constructor value
        /// is replaced in setDefaultValues from the stored WeldElectrode setting.
        /// </summary>
        private double m_dfFEXX;
        private eBoltThreadCondition m_BoltThreadCondition;
        /// <summary>
        /// Bolt check method from the configuration or the stored BoltCheckMethod value, handed to
        /// the bolt checks as UseElasticMethod.
        /// </summary>
        private int m_nBoltCheckMethod;
        /// <summary>
        /// Loop flag of PresizeJoint: the whole report is rebuilt while it is true, and each pass
        /// clears it first.
        /// </summary>
        private bool m_bRedoAllChecking;
        private Material m_PlateMaterial;
        private int m_nRecalculateSimpleMaxTorsor;
        private int m_nDefaultUniformLoad;
        /// <summary>
        /// Distance between the first and last vertex of the gusset outline, set by
        /// computeGussetEdgeForce. Weld lengths and end plate heights fall back on it, so it is 0
        /// until edge forces have been computed.
        /// </summary>
        private double m_dGussetLengthAtColumn;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private AstDocReport.eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Filled by Utils.getBeamUniformLoadEffort in setDefaultValues, together with the uniform
        /// load effort used in automatic mode.
        /// </summary>
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;
        /// <summary>
        /// Per load case arrays that share one index. m_sCaseName.Length is the case count; m_dfP
        /// and m_dfV hold the member forces, and the c and b arrays hold edge forces and moments
        /// that computeGussetEdgeForce derives from m_dfP.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfV;
        private double[] m_dfP;
        private double[] m_dVc;
        private double[] m_dHc;
        private double[] m_dVb;
        private double[] m_dHb;
        private double[] m_dMc;
        private double[] m_dMb;
        /// <summary>
        /// Weld sizes listed in the report. Cleared in GenerateReportDescription and appended only
        /// for load case 0, so each weld appears once.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Index 0 describes the main member at the members' intersection point and index 1 the
        /// secondary member at the cut origin. Built in setDefaultValues and read by almost every
        /// check.
        /// </summary>
        private ProfileData[] m_ProfilesData;
        /// <summary>
        /// Cut outer coordinate system of the secondary member against the main member, replaced in
        /// setDefaultValues; its origin places the profile data of index 1.
        /// </summary>
        private ICS3d m_JointCS;

        /// <summary>
        /// Sets defaults so the object can be used before setDefaultValues runs: one-element force
        /// arrays, LRFD, the metric design system and RTF detailed reports. setDefaultValues
        /// replaces most of these before any check.
        /// </summary>
        public SingleGussetDesign()
        {
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = AstDocReport.eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_nBoltCheckMethod = 0;
            m_dGussetLengthAtColumn = 0.0;
            m_bRedoAllChecking = true;
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_sCaseName = new string[1];
            m_dVc = new double[1];
            m_dHc = new double[1];
            m_dVb = new double[1];
            m_dHb = new double[1];
            m_dMc = new double[1];
            m_dMb = new double[1];
            m_WeldsThickness = new List<WeldInfo>();
            m_JointCS = (ICS3d)new CS3dClass();
        }

        ~SingleGussetDesign()
        {
        }

        /// <summary>
        /// Joint being designed, assigned by the host. Only InitializeDesignModuleData tests it for
        /// null; the other members dereference it directly.
        /// </summary>
        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }

        public string ModuleName
        {
            get { return "NA Design"; }
        }

        /// <summary>
        /// The setter discards the value, so Standard stays constant; the standard actually used
        /// comes from setDefaultValues.
        /// </summary>
        public string Standard
        {
            get { return "Standard"; }
            set { }
        }

        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Import and export are not offered: GetProcessingModes reports both as unavailable and
        /// these methods return the unknown status.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        public void InitializeDesignModuleData(){
            // Without a joint there is nothing to initialize; otherwise the shared helper writes
            // this module's initial data onto the joint.
            if(m_joint == null)
                return;
            Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the page dialogs and clears the fields, so a repeated call finds nulls and does
        /// nothing.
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
            if (m_SimpleTorsorsPage!= null)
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
        /// Quick reports are always .txt. For detailed reports it reads ReportFormat, storing the
        /// default first if none is stored, and also sets m_DetailedReportFormat so the next report
        /// uses the format whose name is returned: 0 gives .rtf, any other value .html.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if(bQuickReportFilename)
                return Joint.GetModuleOutputFileName(this)+".txt";

            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(
                m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            if(nReportFormat==0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
                return Joint.GetModuleOutputFileName(this) + ".rtf";
            }

            m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
            return Joint.GetModuleOutputFileName(this) + ".html";
        }

        /// <summary>
        /// Checking and presizing are always offered, import and export never. Load cases are
        /// offered when the stored AutomaticValues is 0; if reading it throws, load cases are
        /// offered and AutomaticValues is stored as 1.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;

            try
            {
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// Creates the torsors dialog, binds it to this module and gives its window handle to the
        /// host as a rule page; the dialog stays in m_pTorsorsPage until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false, false);
            m_pTorsorsPage.setJoint(this);

            RulePage FirstPage = Joint.CreateRulePage();
            FirstPage.title = 88136;
            FirstPage.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(FirstPage);
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;//The sheet prompt displayed on the advance steel property sheet

            // Same pattern as GetUserPages, with the settings dialog kept in m_pSettingsPage and
            // the same prompt id used as page title and sheet prompt.
            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);

            RulePage FirstPage = Joint.CreateRulePage();
            FirstPage.title = 88140;
            FirstPage.hWnd = m_pSettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(FirstPage);
        }

        /// <summary>
        /// Fills the host page with the handle of a new simple torsors dialog, which
        /// FreeUserTorsorsPage later disposes.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false,false);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Starts a report titled from the prompts, with a subtitle chosen by m_NAStandard. It also
        /// resets shared state, a fresh m_UnitFormattableString and an empty weld list, so it has
        /// to run before any check that formats strings or records weld sizes.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport Report = new JointDesignReport(new UnitsManager(Joint.Units));
            Report.Name = Prompts.Instance["SingleGusset_ReportTitle"];

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(Joint.Units));
            m_WeldsThickness.Clear();
            if (m_NAStandard == NAStandard.LRFD)
            {
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            }
            else
            {
                Report.SubTitle = Prompts.Instance["Standard_ASD"];
            }
            
            Report.AddDescription(Prompts.Instance["SingleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return Report;
        }

        /// <summary>
        /// Check pass: loads settings and forces, writes input data and pictures to the report,
        /// computes edge forces once, then runs the checks that fit the configured layout for each
        /// load case. Statuses are merged with |=, so a CHECK from any check in any case stays in
        /// the returned value and in the conclusion.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            bool bShowLoadCaseName;
            // Passing true makes setDefaultValues take the plate material from the created gusset
            // object instead of the default material.
            setDefaultValues(true, out bShowLoadCaseName);

            // Zero moments, one per case, for the loading case table.
            double[] Me = new double[m_sCaseName.Length];

            // INITIALIZE REPORT
            // Create the report definition
            JointDesignReport Report = GenerateReportDescription();
            UtilsBase.addConnectedElements(Report, Joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            UtilsBase.addForcesAtEdges();

            UtilsBase.addLoadingCases(Report, GenericString, Me, m_dfP, m_dfV, m_sCaseName);

            // When the input forces do not pass this check, the method stops with an unknown
            // status and runs no detailed checks.
            if(!UtilsBase.checkInputForces(Report, Joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.eJointStatus_UNKNOWN;
                
            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, Joint, this, m_DetailedReportFormat, "NASingleGusset_NSAModule");

            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);

            RectangularBoltPattern BoltPattern;
            // false keeps the stored number of bolt rows.
            getBoltPattern(ref fillerData, out BoltPattern, false);
            
            eJointStatus JointStatus;
            JointStatus = eJointStatus.eJointStatus_OK;

            // Has to run before the loop: it fills the edge force arrays and
            // m_dGussetLengthAtColumn, which the column weld, end plate and gusset weld checks
            // read.
            computeGussetEdgeForce(fillerData, BoltPattern, out m_dVc, out m_dHc, out m_dVb, out m_dHb, out m_dMc, out m_dMb);
          
            //Check for each loading situation
            for (int i = 0; i < m_sCaseName.Length; i++) 
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                // A pattern with non-zero nv and nh is the bolted case; getBoltPattern passes
                // zeros to the pattern when GDNoLines or GDNoColumns is 0. Without bolts, brace,
                // gusset and brace weld checks run only when a weld location is set.
                if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
                {
                    JointStatus |= checkBolts(fillerData, Report, BoltPattern, i);
                    JointStatus |= checkBraceAndGusset(fillerData, Report, BoltPattern, i);
                }
                else
                {
                    if (fillerData.nWeldLocationDiagonalGusset != 0)
                    {
                        JointStatus |= checkBraceAndGusset(fillerData, Report, BoltPattern, i);
                        JointStatus |= checkWeldAtBrace(fillerData, Report, BoltPattern, i);
                    }
                }

                // Without an end plate only the direct weld of the gusset on the main member is
                // checked, and only for connection type 1.
                if (fillerData.nCreateEndPlatePg9 == 0)
                {
                    if (fillerData.nBGConnectionType == 1)
                    {
                        Report.AddChapter(Prompts.Instance["JCheck_WeldOnColumnGusset"]);
                        JointStatus |= checkWeldOnColumn(fillerData, Report, i);
                    }
                }
                else
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);

                    // Starts as a pattern without bolts, so the welded end plate path and the
                    // gusset weld check still have a pattern object.
                    RectangularBoltPattern BoltsOnColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 2);
                    if (fillerData.nCreateEndPlatePg9 == 2)
                    {
                        double dLeftOffset, dRightOffset;
                        // Builds the two-column end plate pattern; the offsets it returns feed the
                        // moment end plate check.
                        getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltsOnColumn, false, out dLeftOffset, out dRightOffset);

                        JointStatus |= checkBoltsOnColumn(fillerData, Report, BoltsOnColumn, dLeftOffset, dRightOffset, 0.0, i);
                        JointStatus |= checkPlateOnColumn(fillerData, Report, BoltsOnColumn, false, i);

                        // Tension only: the axial force must be positive and not equal to zero,
                        // and the normal edge force must be non-zero.
                        if (m_dfP[i] > 0 && !Utils.Equals(m_dfP[i], 0.0) && !Utils.Equals(m_dHc[i], 0.0)) // if tension exists
                            JointStatus |= checkAxialLoadOnEndPlate(fillerData, Report, BoltsOnColumn, true, i);
                    }
                    else
                    {
                        // Welded end plate: its weld on the main member and its shear are checked
                        // with a pattern that has no bolts.
                        JointStatus |= checkWeldOnColumn(fillerData, Report, i);
                        JointStatus |= checkPlateOnColumn(fillerData, Report, 
                            new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 2),true, i);
                    }

                    // Connection types 1 and 3 also weld the gusset to the end plate; the plate is
                    // then checked again, as welded unless the end plate is bolted.
                    if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
                    {
                        Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss2"]);
                        JointStatus |= checkWeldOnGusset(fillerData, Report, BoltsOnColumn, i);
                        JointStatus |= checkPlateOnColumn(fillerData, Report, BoltsOnColumn,
                            fillerData.nCreateEndPlatePg9 != 2, i);
                    }
                }
            }

            // set the connection cappacity
            UtilsBase.SetParametersConnectionCapacity(Joint, this, Report);
            // Connection capacity, the weld size table and the conclusion come after all cases, so
            // they cover every check that ran.
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            // add the conclusion
            UtilsBase.addConclusion(Report, JointStatus);

            // Generate the report file
            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);
            // File names match GetLastReportFilename: the conclusion or short report goes to .txt,
            // the detailed report to .rtf or .html according to m_DetailedReportFormat.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                Report.GenerateConclusionReport(Joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(Joint.GetModuleOutputFileName(this) + ".txt");
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                Report.GenerateDetailedRTFReport(Joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(Joint.GetModuleOutputFileName(this) + ".html");

            return JointStatus;
        }

        /// <summary>
        /// Presize pass. It needs at least two input objects. It runs the check sequence with
        /// presize variants that raise bolt diameters and weld sizes and store them on the joint,
        /// and rebuilds the full report while m_bRedoAllChecking is set.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_UNKNOWN;
            if ((int)Joint.InputObjects.Count < 2)
                return eJointStatus.eJointStatus_UNKNOWN;

            bool bShowLoadCaseName;
            // false keeps the default plate material instead of reading it from a created gusset
            // object.
            setDefaultValues(false, out bShowLoadCaseName);

            // With no load cases the input force report is still written, so the user sees why
            // presizing stopped.
            if (m_sCaseName.Length == 0)
            {
                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.checkInputForces(Report, Joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            double[] Me = new double[m_sCaseName.Length];

            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);
            // Switches some bolt and distance parameters to situation values and rereads them, so
            // presizing starts from those.
            setSituationPresizeValues(ref fillerData);

            RectangularBoltPattern BoltPattern;
            getBoltPattern(ref fillerData, out BoltPattern, false);

            // Edge forces and the gusset length are computed once; the loop below changes sizes
            // but reuses these values.
            computeGussetEdgeForce(fillerData, BoltPattern, out m_dVc, out m_dHc, out m_dVb, out m_dHb, out m_dMc, out m_dMb);
            m_bRedoAllChecking = false;
            do
            {
                m_bRedoAllChecking = false;
                JointStatus = eJointStatus.eJointStatus_OK;

                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.addConnectedElements(Report, Joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
                UtilsBase.addForcesAtEdges();

                UtilsBase.addLoadingCases(Report, GenericString, Me, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, Joint, this, m_DetailedReportFormat, "NASingleGusset_NSAModule");

                // fillerData and the patterns go by ref to the presize methods, so a size accepted
                // for one load case is the starting size for the next, and checks placed after a
                // presize call use the updated pattern.
                for (int i = 0; i < m_sCaseName.Length; i++) //Check for each loading situation
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                    if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
                    {
                        // presizeBolts returns the rebuilt pattern, so checkBraceAndGusset sees
                        // the diameter that was kept.
                        JointStatus |= presizeBolts(ref fillerData, Report, ref BoltPattern, i);
                        JointStatus |= checkBraceAndGusset(fillerData, Report, BoltPattern, i);
                    }
                    else
                    {
                        if (fillerData.nWeldLocationDiagonalGusset != 0)
                        {
                            JointStatus |= checkBraceAndGusset(fillerData, Report, BoltPattern, i);
                            JointStatus |= presizeWeldAtBrace(ref fillerData, Report, BoltPattern, i);
                        }
                    }

                    if (fillerData.nCreateEndPlatePg9 == 0)
                    {
                        if (fillerData.nBGConnectionType == 1)
                        {
                            JointStatus |= presizeWeldOnColumn(ref fillerData, Report, false, i);
                        }
                    }
                    else
                    {
                        RectangularBoltPattern BoltsOnColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 2);
                        if (fillerData.nCreateEndPlatePg9 == 2)
                        {
                            double dLeftOffset, dRightOffset;
                            getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltsOnColumn, false, out dLeftOffset, out dRightOffset);

                            // Offsets go by ref and are refreshed by each rebuild of the column
                            // pattern inside the presize method.
                            JointStatus |= presizeBoltsOnColumn(ref fillerData, Report, ref BoltsOnColumn, ref dLeftOffset, ref dRightOffset, i);
                            JointStatus |= checkPlateOnColumn(fillerData, Report, BoltsOnColumn, false, i);

                            if (m_dfP[i] > 0 && !Utils.Equals(m_dfP[i], 0.0) && !Utils.Equals(m_dHc[i], 0.0)) // if tension exists
                                JointStatus |= checkAxialLoadOnEndPlate(fillerData, Report, BoltsOnColumn, true, i);
                        }
                        else
                        {
                            JointStatus |= presizeWeldOnColumn(ref fillerData, Report, true, i);
                            JointStatus |= checkPlateOnColumn(fillerData, Report, 
                                new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 2),true, i);
                        }

                        if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
                        {
                            JointStatus |= presizeWeldOnGusset(ref fillerData, Report, ref BoltsOnColumn, i);
                            JointStatus |= checkPlateOnColumn( fillerData, Report, BoltsOnColumn, 
                                fillerData.nCreateEndPlatePg9 != 2, i);
                        }
                    }
                }

                UtilsBase.SetParametersConnectionCapacity(Joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                // add the conclusion
                UtilsBase.addConclusion(Report, JointStatus);

                Report.SetSupportMathMl(true);
                Report.SetDisplayFormula(m_DisplayOptions);
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                    Report.GenerateConclusionReport(Joint.GetModuleOutputFileName(this) + ".txt");
                else
                    Report.GenerateShortReport(Joint.GetModuleOutputFileName(this) + ".txt");
                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                    Report.GenerateDetailedRTFReport(Joint.GetModuleOutputFileName(this) + ".rtf");
                else
                    Report.GenerateDetailedReport(Joint.GetModuleOutputFileName(this) + ".html");
            } while (m_bRedoAllChecking);

            return JointStatus;
        }

        /// <summary>
        /// Modal dialog for the situation parameters; bReadOnly is passed on to it.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            SingleGussetParametersDlg SituationParametersDlg = new SingleGussetParametersDlg();
            SituationParametersDlg.setJoint(this, bReadOnly);
            SituationParametersDlg.ShowDialog();
        }

        /// <summary>
        /// Names of the joint parameters this module uses, returned to the host as an array. The
        /// end plate bolt count is listed as NumberOfBolts_New, the name readFillerData reads.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] UsedParams = 
            {
                "PlateThickness",
                "DistBtwBeams",
                "Chamfer",
                "GussetPlCentered",
                "GDDiameter",
                "GDNoLines",
                "GDNoColumns",
                "DistBoltDiag",
                "IntermedDistLines",
                "DistBoltGusset",
                "EdgeDist",
                "IntermedDistCols",
                "Projection1",
                "Projection3",
                "DiagGussetWeldLocation",
                "BeamGussetWeldTh",
                "DiagGussetWeldTh",
                "WeldLength",
                "Thickness",
                "Stiffener",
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
                "NumberOfBolts_New",
                "IntermediateDistance",
                "EdgeDistance3",
                "EdgeDistance4",
                "Offset2",
                "BoltsDiameter",
                "SlottedParts",
                "SlotDirection",
                "SlotOffset",
                "SlotLength",
                "BGConnectionType"
            };
            pUsedParams = UsedParams;
        }

        /// <summary>
        /// Null until GenerateReportDescription has run at least once.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }
        
        public int RecalculateSimpleMaxTorsor
        {
            set { m_nRecalculateSimpleMaxTorsor = value; }
            get { return m_nRecalculateSimpleMaxTorsor; }
        }
        #region check methods
        /// <summary>
        /// Checks the weld between the gusset and the end plate with the elastic bracing method
        /// against Hc, Vc and Mc of one case, welded on both sides. Base thicknesses are the gusset
        /// plate and the end plate, both with the plate material Fu. The three partial results are
        /// OR-ed as integers into the returned status.
        /// </summary>
        private eJointStatus checkWeldOnGusset(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dWeldThickness = 0;
            double dWeldLenght = 0, dPlateThickness = 0;
            double dWeldSize = 0;
            int nNumberOfWeldedSide = 1;
            dWeldThickness = fillerData.dThicknessPg9;
            dWeldLenght = m_dGussetLengthAtColumn;
            dWeldSize = fillerData.dBeamGussetWeldTh;

            // Bolted end plate: the weld length is the sum of all row distances of the column
            // pattern, edge distances included, so rows 60, 80, 80, 80 give 300. An empty row
            // array keeps the gusset length set above.
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    dWeldLenght = 0;
                    for (int nIndex = 0; nIndex < BoltPattern.IntermedDistRows.Length; nIndex++)
                    {
                        dWeldLenght += BoltPattern.IntermedDistRows[nIndex];
                    }
                }
                nNumberOfWeldedSide = 2;
            }
            else
            {
                // Welded end plate: the length follows the height layout; layouts other than 0 and
                // 1 add both height offsets to the gusset length.
                if (fillerData.nHeightLayoutPg9 == 0)
                {
                    dWeldLenght = m_dGussetLengthAtColumn;
                }
                else if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dWeldLenght = fillerData.dHeightPg9;
                }
                else
                {
                    dWeldLenght = m_dGussetLengthAtColumn +
                        fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }

                nNumberOfWeldedSide = 2;
            }

            double[] ThicknessBase = new double[2];
            double[] FuBase = new double[2];
            ThicknessBase[0] = fillerData.dPlateThickness;
            ThicknessBase[1] = dWeldThickness;
            FuBase[0] = m_PlateMaterial.Fu;
            FuBase[1] = m_PlateMaterial.Fu;
            WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dWeldLenght, dWeldSize,
                                m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);

            m_WeldStrengthCheck.NumberOfIdenticalConnObjs = 1;

            CheckState CheckMinWeldSize = m_WeldStrengthCheck.CheckMinWeldSize();
            CheckState CheckMaxWeldSize = m_WeldStrengthCheck.CheckMaxWeldSize();
            CheckState CheckStrength = m_WeldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dHc[nTorsorsIndex],
                m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]);

            int nResultCheck = ((CheckMinWeldSize == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK))
                | ((CheckMaxWeldSize == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK))
                | ((CheckStrength == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK));
            
            // Only load case 0 records the size, so the weld table lists this weld once.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_ColumnGuss2"], 
                    Thickness = dWeldSize });

            return (eJointStatus)nResultCheck;
        }

        /// <summary>
        /// Presizes the gusset to end plate weld. It estimates a required size from elastic
        /// stresses, starts from the larger of that and the stored size, then tries up to ten sizes
        /// on a scratch report. A passing size is written to BeamGussetWeldTh; otherwise the entry
        /// size is restored and checked again so the report shows it.
        /// </summary>
        private eJointStatus presizeWeldOnGusset(ref JointFillerData fillerData, JointDesignReport Report,
            ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_OK;
            double dWeldThickness = 0;
            double dWeldLenght = 0;
            double dWeldSize = 0, dDefaultWeldSize=0;
            int nNumberOfWeldedSide = 1;
            dWeldThickness = fillerData.dThicknessPg9;
            dWeldSize = fillerData.dBeamGussetWeldTh;

            // Weld length and number of welded sides follow the same rules as checkWeldOnGusset.
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    dWeldLenght = 0;
                    for (int nIndex = 0; nIndex < BoltPattern.IntermedDistRows.Length; nIndex++)
                    {
                        dWeldLenght += BoltPattern.IntermedDistRows[nIndex];
                    }
                }
                nNumberOfWeldedSide = 2;
            }
            else
            {
                if (fillerData.nHeightLayoutPg9 == 0)
                {
                    dWeldLenght = m_dGussetLengthAtColumn;
                } 
                else if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dWeldLenght = fillerData.dHeightPg9;
                }
                else
                {
                    dWeldLenght = m_dGussetLengthAtColumn +
                        fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }

                nNumberOfWeldedSide = 2;
            }

            // dWeldSize keeps the entry size for the fallback; dDefaultWeldSize is the size being
            // tried.
            dDefaultWeldSize = dWeldSize;
            double[] ThicknessBase = new double[2];
            double[] FuBase = new double[2];
            ThicknessBase[0] = fillerData.dPlateThickness;
            ThicknessBase[1] = dWeldThickness;
            FuBase[0] = m_PlateMaterial.Fu;
            FuBase[1] = m_PlateMaterial.Fu;
            int NumberOfIdenticalConnObjs = 1;
            // Elastic stresses for size a over length L with two sides: tau = Hc/(2·L·a), tauV =
            // Vc/(2·L·a), and bending from inertia a·L³/12 taken at L/2. The factor 1000 undoes
            // the division by 1000 in computeGussetEdgeForce. For example Hc = 24000, L = 200 and
            // a = 6 give tau = 10.
            double dInertia = dWeldSize * Math.Pow(dWeldLenght, 3.0) / 12.0;
            double tau = m_dHc[nTorsorsIndex] / (NumberOfIdenticalConnObjs * 
                nNumberOfWeldedSide * dWeldLenght * dWeldSize);
            double tauV = m_dVc[nTorsorsIndex] / (NumberOfIdenticalConnObjs * 
                nNumberOfWeldedSide * dWeldLenght * dWeldSize);
            double tauM = 1000.0 * m_dMc[nTorsorsIndex] / (NumberOfIdenticalConnObjs * 
                nNumberOfWeldedSide * dInertia) * 0.5 * dWeldLenght;
            // Normal and bending stresses add, and the shear stress combines with their sum as a
            // vector sum.
            double tauTot = Math.Pow(Math.Pow(tau + tauM, 2.0) + Math.Pow(tauV, 2.0), 0.5);
            double dWeldRequiredDSize = 0.0;
            // LRFD divides by 0.75 times the resistance 2·0.6·FEXX·cos45°·L; ASD divides by the
            // same resistance halved. A larger estimate replaces the stored size; a smaller one
            // never lowers it.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dElectrodeResistanceReduction = 0.75;
                dWeldRequiredDSize = tauTot / (dElectrodeResistanceReduction * nNumberOfWeldedSide * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dWeldLenght);
            }
            else
            {
                double dLoadSafetyFactor = 2.0;
                dWeldRequiredDSize = tauTot / (nNumberOfWeldedSide * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dWeldLenght / dLoadSafetyFactor);
            }
            if (dDefaultWeldSize < dWeldRequiredDSize)
                dDefaultWeldSize = dWeldRequiredDSize;

            int nSizeProcessCount = 0;
            // Scratch report: each attempt adds a chapter and resets the capacity, so only the
            // last attempt's chapter and capacity get copied into the real report.
            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");
            string sChapterTitle = Prompts.Instance["JCheck_ColumnGuss2"];
            do
            {
                TempReport.AddChapter(sChapterTitle);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem, dWeldLenght, dDefaultWeldSize,
                                m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);

                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = NumberOfIdenticalConnObjs;

                CheckState CheckMinWeldSize = m_WeldStrengthCheck.CheckMinWeldSize();
                CheckState CheckMaxWeldSize = m_WeldStrengthCheck.CheckMaxWeldSize();
                CheckState CheckStrength = m_WeldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(
                    m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]);

                JointStatus = (CheckMinWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckMaxWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckStrength == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                // The step is 1 when m_DesignSystem is ELMetric and 1.5875 otherwise. At most ten sizes
                // are checked; starting from 6 with a step of 1, that is 6 through 15.
                if (JointStatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dDefaultWeldSize += 1;
                    else
                        dDefaultWeldSize += 1.5875;
                }
                nSizeProcessCount++;
            } while (JointStatus != eJointStatus.eJointStatus_OK && nSizeProcessCount < 10);
            // No size within the ten attempts passed: the entry size goes back on the joint and is
            // checked once more, so the copied chapter and the status describe it.
            if (JointStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dWeldSize, "BeamGussetWeldTh");
                fillerData.dBeamGussetWeldTh = dWeldSize;
                dDefaultWeldSize = dWeldSize;
                TempReport.AddChapter(sChapterTitle);
                TempReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset,
                    new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem,
                    dWeldLenght, dDefaultWeldSize, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);

                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = 1;

                CheckState CheckMinWeldSize = m_WeldStrengthCheck.CheckMinWeldSize();
                CheckState CheckMaxWeldSize = m_WeldStrengthCheck.CheckMaxWeldSize();
                CheckState CheckStrength = m_WeldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(
                    m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]);

                JointStatus = (CheckMinWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckMaxWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckStrength == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Joint.SetJointParam(dDefaultWeldSize, "BeamGussetWeldTh");
                fillerData.dBeamGussetWeldTh = dDefaultWeldSize;
            }

            // Copies the capacity values, then puts the last scratch chapter in place of the
            // chapter just added to the real report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(sChapterTitle);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            // Records the size that ends up on the joint, entry or presized, for load case 0 only.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_ColumnGuss2"],
                    Thickness = dDefaultWeldSize });

            return JointStatus;
        }

        /// <summary>
        /// Checks the bolted end plate under the tension Hc, with prying when bPryingCheck is set.
        /// The object is treated as a plate, and no chapter title is written because the caller has
        /// already added one.
        /// </summary>
        private eJointStatus checkAxialLoadOnEndPlate(JointFillerData fillerData, JointDesignReport Report,
            RectangularBoltPattern BoltPattern, bool bPryingCheck, int nTorsorsIndex)
        {
            string sBoltStandard = fillerData.sBoltsStandard;
            double dBasePlateThickness = fillerData.dThicknessPg9;
            AxialLoadCheck m_AxialLoadCheck = new AxialLoadCheck(new UnitsManager( Joint.Units), Report, m_NAStandard, BoltPattern,
                null, dBasePlateThickness, m_PlateMaterial,
                sBoltStandard, fillerData.sBoltsMaterial, fillerData.dPlateThickness);

            m_AxialLoadCheck.PryingCheck = bPryingCheck;
            m_AxialLoadCheck.ObjectStrengthOnAxialLoad = false;
            m_AxialLoadCheck.ObjectIsPlate = true;
            m_AxialLoadCheck.ShowChapterTitle = false;

            CheckState AxialLoadCheckResult = m_AxialLoadCheck.Check(m_dHc[nTorsorsIndex]);

            if (AxialLoadCheckResult == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            return eJointStatus.eJointStatus_CHECK;
        }

        /// <summary>
        /// Checks the end plate in shear against Vc. The length is the summed row distances for a
        /// bolted plate or the layout height for a welded one, and the main member depth is passed
        /// as the profile dimension. bWeldedAtMain true clears the rotated flag given to the check.
        /// </summary>
        private eJointStatus checkPlateOnColumn(JointFillerData fillerData,
            JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bWeldedAtMain, int nTorsorsIndex)
        {
            double dWeldThickness = 0;
            double dWeldLenght = 0;
            dWeldThickness = fillerData.dThicknessPg9;
            // Unlike the weld checks the length starts at 0 here, so a bolted plate without rows
            // is checked with length 0.
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    for (int nIndex = 0; nIndex < BoltPattern.IntermedDistRows.Length; nIndex++)
                    {
                        dWeldLenght += BoltPattern.IntermedDistRows[nIndex];
                    }
                }
            }
            else
            {
                if (fillerData.nHeightLayoutPg9 == 0)
                {
                    dWeldLenght = m_dGussetLengthAtColumn;
                }
                else if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dWeldLenght = fillerData.dHeightPg9;
                }
                else
                {
                    dWeldLenght = m_dGussetLengthAtColumn +
                        fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }
            }

            double dfFu = 0.0;
            double dfFy = 0.0;
            dfFu = m_PlateMaterial.Fu;
            dfFy = m_PlateMaterial.Fy;
            double dProfileDimension = m_ProfilesData[0].H;
            bool bPlateRotated = true;
            if (bWeldedAtMain)
                bPlateRotated = false;

            Report.AddSection(Prompts.Instance["JCheck_ShearStrengthOfThePlate"]);
            AngleStrengthCheck m_AngleStrengthCheck = new AngleStrengthCheck(new UnitsManager(Joint.Units), Report, m_NAStandard, BoltPattern,
                dWeldThickness,
                dProfileDimension, bPlateRotated, dWeldLenght, dfFu, dfFy, true);

            m_AngleStrengthCheck.NumberOfIdenticalConnObjs = 1;
            m_AngleStrengthCheck.UseSubSections = true;
            CheckState ShearCheckResult = m_AngleStrengthCheck.Check(m_dVc[nTorsorsIndex]);

            if (ShearCheckResult == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            return eJointStatus.eJointStatus_CHECK;
        }

        /// <summary>
        /// Checks the end plate bolts on the main member three ways: general bolt conditions, the
        /// moment end plate check on Mc, Hc and Vc, and bearing under Vc and Hc. Core thickness 0
        /// is the end plate and 1 the main member flange, or its web when rotated; each part uses
        /// its own Fu.
        /// </summary>
        private eJointStatus checkBoltsOnColumn(JointFillerData fillerData,
            JointDesignReport Report, RectangularBoltPattern BoltPattern,
            double dLeftOffset, double dRightOffset, double dAngleThickness, int nTorsorsIndex)
        {
            double[] dCoreThickness = new double[2];
            double[] dFu = new double[2];
            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_ProfilesData[0].Material.Fu;
            dCoreThickness[0] = fillerData.dThicknessPg9;

            bool bPlateRotated;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated);
            bool bPlateRotated_;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated_);
            if (bPlateRotated == false)
                dCoreThickness[1] = m_ProfilesData[0].tf;
            else
                dCoreThickness[1] = m_ProfilesData[0].tw;

            double dBetweenBarsDist;
            int nBarsMomentCount;
            int nBarsShearCount;
            // Splits the bolt rows into a moment group and a shear group and returns the distance
            // between their centroids, as traced in computeBoltData4ColumnFlange_BeamSituation.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dBetweenBarsDist, out nBarsMomentCount, out nBarsShearCount);

            #region Checks
            BoltStrengthCheck_MomentEndPlate m_BeamStrengthCheck
                = new BoltStrengthCheck_MomentEndPlate(NAJoints.SingleGusset, new UnitsManager(Joint.Units), Report,
                    m_NAStandard, m_DesignSystem,
                BoltPattern, dCoreThickness, 
                dBetweenBarsDist, nBarsMomentCount, nBarsShearCount, 
                0, !bPlateRotated_);

            BoltStrengthCheck m_BoltStrengthCheck
                = new BoltStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem,
                                        BoltPattern, dFu, dCoreThickness, true, 0);


            m_BeamStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
            m_BeamStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
            // Width of the secondary member and the plate overhang offsets, which the moment end
            // plate check uses alongside the bolts.
            m_BeamStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
            m_BeamStrengthCheck.BoltHorizontalRightOffset[1] = dRightOffset;
            m_BeamStrengthCheck.BoltHorizontalLeftOffset[1] = dLeftOffset;

            // Bolts checked on the additional object get no vertical or horizontal hole offsets on
            // either part.
            m_BoltStrengthCheck.BoltCheckingOnAdditionalObject = true;
            m_BoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
            m_BoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
            m_BoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
            m_BoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
            m_BoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;

            m_BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            m_BoltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
            m_BoltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;

            CheckState BoltStrengthCheckResult = m_BoltStrengthCheck.VerifyConditions();
            CheckState BeamStrengthCheckResult = m_BeamStrengthCheck.Check(m_dMc[nTorsorsIndex], m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex]);
            CheckState BoltsLimmitState = m_BoltStrengthCheck.BoltBearingVerification(m_dVc[nTorsorsIndex], 0.0,
                                    m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]);
            #endregion
            // Any check that is not OK sets the CHECK flag in the combined status.
            int eResultState = ((BoltStrengthCheckResult == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK))
                | ((BeamStrengthCheckResult == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK))
                | ((BoltsLimmitState == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK));

            return (eJointStatus)eResultState;
        }

        /// <summary>
        /// Presizes the end plate bolts: rebuilds the column pattern and reruns the bolt checks,
        /// taking the next available diameter for the standard, set and material after each
        /// failure, until the checks pass or no larger diameter is available. A passing diameter is
        /// stored as BoltsDiameter; otherwise the entry diameter is restored and checked again for
        /// the report.
        /// </summary>
        private eJointStatus presizeBoltsOnColumn(ref JointFillerData fillerData,
            JointDesignReport Report, ref RectangularBoltPattern BoltPattern,
            ref double dLeftOffset, ref double dRightOffset, int nTorsorsIndex)
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_UNKNOWN;
            eJointStatus TempJointStatus = eJointStatus.eJointStatus_UNKNOWN;
            
            string sStandard = fillerData.sBoltsStandard;
            string sSet = fillerData.sBoltsSet;
            string sMaterial = fillerData.sBoltsMaterial;
            double dDiameter = fillerData.dBoltsDiameter;

            double[] dCoreThickness = new double[2];
            double[] dFu = new double[2];
            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_ProfilesData[0].Material.Fu;

            bool bPlateRotated;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated);
            bool bPlateRotated_;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated_);
            if (bPlateRotated == false)
                dCoreThickness[1] = m_ProfilesData[0].tf;
            else
                dCoreThickness[1] = m_ProfilesData[0].tw;

            bool bBoltSizeChangable = true;

            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            // JointStatus starts as eJointStatus_UNKNOWN, so the loop body always runs at least once.
            while (!(JointStatus == eJointStatus.eJointStatus_OK) && bBoltSizeChangable)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
                TempReport.ConnectionCapacity.resetValues();

                // Rebuilt on every pass from fillerData, which carries the diameter tried last, so
                // row and column distances follow the current bolt size.
                getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);

                dCoreThickness[0] = fillerData.dThicknessPg9;
                #region Check
                double dBetweenBarsDist;
                int nBarsMomentCount;
                int nBarsShearCount;
                computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dBetweenBarsDist, out nBarsMomentCount, out nBarsShearCount);
                BoltStrengthCheck_MomentEndPlate m_BeamStrengthCheck
                = new BoltStrengthCheck_MomentEndPlate(NAJoints.SingleGusset, new UnitsManager(Joint.Units), TempReport,
                    m_NAStandard, m_DesignSystem, BoltPattern, dCoreThickness, dBetweenBarsDist, 
                    nBarsMomentCount, nBarsShearCount, 0, !bPlateRotated_);

                BoltStrengthCheck m_BoltStrengthCheck
                    = new BoltStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem,
                                            BoltPattern, dFu, dCoreThickness, true, 0);


                m_BeamStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
                m_BeamStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
                m_BeamStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                m_BeamStrengthCheck.BoltHorizontalRightOffset[1] = dRightOffset;
                m_BeamStrengthCheck.BoltHorizontalLeftOffset[1] = dLeftOffset;

                m_BoltStrengthCheck.BoltCheckingOnAdditionalObject = true;
                m_BoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
                m_BoltStrengthCheck.UsedForChecking = false;
                m_BoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                m_BoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
                m_BoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
                m_BoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;

                m_BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                m_BoltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
                m_BoltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;

                CheckState BoltStrengthCheckResult = m_BoltStrengthCheck.VerifyConditions();
                CheckState BeamStrengthCheckResult = m_BeamStrengthCheck.Check(m_dMc[nTorsorsIndex], m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex]);
                CheckState BoltsLimmitState = m_BoltStrengthCheck.BoltBearingVerification(m_dVc[nTorsorsIndex], 0.0,
                                        m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]);

                JointStatus = BoltStrengthCheckResult == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                TempJointStatus = JointStatus;
                JointStatus = (BeamStrengthCheckResult == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (BoltsLimmitState == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                TempJointStatus |= JointStatus;
                #endregion
                // The loop ends once getNextAvailableBoltDiameter reports through
                // bBoltSizeChangable that the diameter cannot change any more.
                if (JointStatus != eJointStatus.eJointStatus_OK)
                {
                    double nDiameter = fillerData.dBoltsDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(
                        sStandard, sSet, sMaterial, nDiameter, out bBoltSizeChangable);

                    Joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
                }
            }
            // Fallback: the entry diameter goes back on the joint and the pattern is rebuilt with
            // it, so the copied chapter reports the original bolts.
            if (JointStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dDiameter, "BoltsDiameter");
                fillerData.dBoltsDiameter = dDiameter;

                TempReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
                TempReport.ConnectionCapacity.resetValues();

                getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);

                dCoreThickness[0] = fillerData.dThicknessPg9;

                #region Check
                double dBetweenBarsDist;
                int nBarsMomentCount;
                int nBarsShearCount;
                computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dBetweenBarsDist, out nBarsMomentCount, out nBarsShearCount);
                BoltStrengthCheck_MomentEndPlate m_BeamStrengthCheck
                = new BoltStrengthCheck_MomentEndPlate(NAJoints.SingleGusset, new UnitsManager(Joint.Units), TempReport,
                    m_NAStandard, m_DesignSystem, BoltPattern, dCoreThickness, dBetweenBarsDist, 
                    nBarsMomentCount, nBarsShearCount, 0, !bPlateRotated_);

                BoltStrengthCheck m_BoltStrengthCheck
                    = new BoltStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem,
                                            BoltPattern, dFu, dCoreThickness, true, 0);


                m_BeamStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
                m_BeamStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
                m_BeamStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                m_BeamStrengthCheck.BoltHorizontalRightOffset[1] = dRightOffset;
                m_BeamStrengthCheck.BoltHorizontalLeftOffset[1] = dLeftOffset;

                m_BoltStrengthCheck.BoltCheckingOnAdditionalObject = true;
                m_BoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
                m_BoltStrengthCheck.UsedForChecking = false;
                m_BoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                m_BoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
                m_BoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
                m_BoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;

                m_BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                m_BoltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
                m_BoltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;

                CheckState BoltStrengthCheckResult = m_BoltStrengthCheck.VerifyConditions();
                CheckState BeamStrengthCheckResult = m_BeamStrengthCheck.Check(m_dMc[nTorsorsIndex], m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex]);
                CheckState BoltsLimmitState = m_BoltStrengthCheck.BoltBearingVerification(m_dVc[nTorsorsIndex], 0.0,
                                        m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]);

                JointStatus = BoltStrengthCheckResult == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                TempJointStatus = JointStatus;
                JointStatus |= (BeamStrengthCheckResult == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (BoltsLimmitState == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                TempJointStatus |= JointStatus;

                #endregion
            }
            else
            {
                fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
                Joint.SetJointParam(fillerData.dBoltsDiameter, "BoltsDiameter");
            }

            // Only the last scratch chapter reaches the real report, together with its capacity
            // values.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];
            return TempJointStatus;
        }

        /// <summary>
        /// Checks the weld of the gusset, or of the welded end plate when nCreateEndPlatePg9 is 1,
        /// on the main member under Hc, Vc and Mc, welded on both sides. Base thicknesses are the
        /// welded plate and the main member flange, or its web when rotated, each with its own Fu.
        /// </summary>
        private eJointStatus checkWeldOnColumn(JointFillerData fillerData, JointDesignReport Report, int nTorsorsIndex)
        {
            double dWeldThickness = fillerData.dPlateThickness;
            double dWeldLenght = m_dGussetLengthAtColumn;
            double dWeldSize = fillerData.dBeamGussetWeldTh;
            

            // For the welded end plate its thickness and height layout replace the gusset values;
            // layouts other than 1 and 2 keep the gusset length.
            if (fillerData.nCreateEndPlatePg9 == 1)
            {
                dWeldThickness = fillerData.dThicknessPg9;

                if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dWeldLenght = fillerData.dHeightPg9;
                }
                else if (fillerData.nHeightLayoutPg9 == 2)
                {
                    dWeldLenght = m_dGussetLengthAtColumn +
                        fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }
            }

            bool bPlateRotated = false;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated);
            // dftorsorIndex holds the main member flange thickness tf, or its web thickness tw
            // when the members are rotated.
            double dftorsorIndex;
            if (bPlateRotated == false)
                dftorsorIndex = m_ProfilesData[0].tf;
            else
                dftorsorIndex = m_ProfilesData[0].tw;

            int nNumberOfWeldedSide = 2;
            double[] ThicknessBase = new double[2];
            double[] FuBase = new double[2];
            ThicknessBase[0] = dWeldThickness;
            ThicknessBase[1] = dftorsorIndex;
            FuBase[0] = m_PlateMaterial.Fu;
            FuBase[1] = m_ProfilesData[0].Material.Fu;

            WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset,
                new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem,
                                    dWeldLenght, dWeldSize, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);

            // Two identical connections are counted only for a gusset welded directly to the main
            // member with nGussetPlCentered 2.
            if (fillerData.nCreateEndPlatePg9 == 0)
                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
            else
                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = 1;

            CheckState CheckMinWeldSize = m_WeldStrengthCheck.CheckMinWeldSize();
            CheckState CheckMaxWeldSize = m_WeldStrengthCheck.CheckMaxWeldSize();
            CheckState CheckStrength = m_WeldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]);

            int nResultCheck = ((CheckMinWeldSize == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK))
                | ((CheckMaxWeldSize == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK))
                | ((CheckStrength == CheckState.OK) ?
                ((int)eJointStatus.eJointStatus_OK) : ((int)eJointStatus.eJointStatus_CHECK));

            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], 
                    Thickness = dWeldSize });

            return (eJointStatus)nResultCheck;
        }

        /// <summary>
        /// Presize version of checkWeldOnColumn, built like presizeWeldOnGusset: an elastic
        /// estimate, up to ten stepped sizes on a scratch report, then the result stored in
        /// BeamGussetWeldTh or the entry size restored. bMemberConnection only switches the chapter
        /// title to the end plate one.
        /// </summary>
        private eJointStatus presizeWeldOnColumn(ref JointFillerData fillerData, JointDesignReport Report, bool bMemberConnection, int nTorsorsIndex)
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_OK;
            double dWeldThickness = fillerData.dPlateThickness;
            double dWeldLenght = m_dGussetLengthAtColumn;
            double dWeldSize = fillerData.dBeamGussetWeldTh;
            double dDefaultWeldSize = fillerData.dBeamGussetWeldTh;

            if (fillerData.nCreateEndPlatePg9 == 1)
            {
                dWeldThickness = fillerData.dThicknessPg9;

                if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dWeldLenght = fillerData.dHeightPg9;
                }
                else if (fillerData.nHeightLayoutPg9 == 2)
                {
                    dWeldLenght = m_dGussetLengthAtColumn +
                        fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }
            }

            bool bPlateRotated = false;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated);
            double dftorsorIndex=0.0;
            if (bPlateRotated == false)
                dftorsorIndex = m_ProfilesData[0].tf;
            else
                dftorsorIndex = m_ProfilesData[0].tw;

            int nNumberOfWeldedSide = 2;
            // Same rule as in checkWeldOnColumn, folded into one expression so the stress estimate
            // and the checks use the same count.
            int NumberOfIdenticalConnObjs = (fillerData.nCreateEndPlatePg9 == 0 && fillerData.nGussetPlCentered == 2) ? 2 : 1;
            double[] ThicknessBase = new double[2];
            double[] FuBase = new double[2];
            ThicknessBase[0] = dWeldThickness;
            ThicknessBase[1] = dftorsorIndex;
            FuBase[0] = m_PlateMaterial.Fu;
            FuBase[1] = m_ProfilesData[0].Material.Fu;

            // Same elastic estimate as in presizeWeldOnGusset. Here the number of identical
            // objects enters the stresses, so the centred value 2 without an end plate halves
            // each stress.
            double dInertia = dWeldSize * Math.Pow(dWeldLenght, 3.0) / 12.0;
            double tau = m_dHc[nTorsorsIndex] / (NumberOfIdenticalConnObjs * nNumberOfWeldedSide * dWeldLenght * dWeldSize);
            double tauV = m_dVc[nTorsorsIndex] / (NumberOfIdenticalConnObjs * nNumberOfWeldedSide * dWeldLenght * dWeldSize);
            double tauM = 1000.0 * m_dMc[nTorsorsIndex] / (NumberOfIdenticalConnObjs * nNumberOfWeldedSide * dInertia) * 0.5 * dWeldLenght;
            double tauTot = Math.Pow(Math.Pow((tau + tauM), 2.0) + Math.Pow(tauV, 2.0), 0.5);

            double dWeldRequiredDSize = 0.0;
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dElectrodeResistanceReduction = 0.75;
                dWeldRequiredDSize = tauTot / (dElectrodeResistanceReduction * nNumberOfWeldedSide * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dWeldLenght);
            }
            else
            {
                double dLoadSafetyFactor = 2.0;
                dWeldRequiredDSize = tauTot / (nNumberOfWeldedSide * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dWeldLenght / dLoadSafetyFactor);
            }
            // The estimate can only raise the starting size.
            if (dDefaultWeldSize < dWeldRequiredDSize)
                dDefaultWeldSize = dWeldRequiredDSize;

            int nSizeProcessCount = 0;
            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            string sChapterTitle = Prompts.Instance["JCheck_WeldOnColumnGusset"];
            if (bMemberConnection)
                sChapterTitle = Prompts.Instance["JCheck_ColumnEp2"];

            do
            {
                TempReport.AddChapter(sChapterTitle);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset,
                    new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem,
                                        dWeldLenght, dDefaultWeldSize, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);
                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = NumberOfIdenticalConnObjs;
                CheckState CheckMinWeldSize = m_WeldStrengthCheck.CheckMinWeldSize();
                CheckState CheckMaxWeldSize = m_WeldStrengthCheck.CheckMaxWeldSize();
                CheckState CheckStrength = m_WeldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]);

                JointStatus = (CheckMinWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckMaxWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckStrength == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                // Step of 1 for ELMetric, 1.5875 otherwise.
                if (JointStatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dDefaultWeldSize += 1;
                    else
                        dDefaultWeldSize += 1.5875;
                }

                nSizeProcessCount++;
            }
            while (JointStatus != eJointStatus.eJointStatus_OK && nSizeProcessCount < 10);

            // No passing size: the entry size goes back on the joint and is rechecked so the
            // report chapter describes it.
            if (JointStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dWeldSize, "BeamGussetWeldTh");
                fillerData.dBeamGussetWeldTh = dWeldSize;
                dDefaultWeldSize = dWeldSize;

                TempReport.AddChapter(sChapterTitle);
                TempReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset,
                    new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem,
                                        dWeldLenght, dDefaultWeldSize, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);
                
                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = NumberOfIdenticalConnObjs;
                CheckState CheckMinWeldSize = m_WeldStrengthCheck.CheckMinWeldSize();
                CheckState CheckMaxWeldSize = m_WeldStrengthCheck.CheckMaxWeldSize();
                CheckState CheckStrength = m_WeldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(
                    m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]);

                JointStatus = (CheckMinWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckMaxWeldSize == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                JointStatus |= (CheckStrength == CheckState.OK) ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Joint.SetJointParam(dDefaultWeldSize, "BeamGussetWeldTh");
                fillerData.dBeamGussetWeldTh = dDefaultWeldSize;
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(sChapterTitle);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            // Records the size left on the joint for load case 0 only.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"],
                    Thickness = dDefaultWeldSize });

            return JointStatus;
        }

        /// <summary>
        /// Checks the brace in tension when bolted, and the gusset on its Whitmore section in every
        /// case. The number of identical braces is the input object count minus one. The gusset
        /// check also gets buckling lengths, stiffener widths and the section inertia derived from
        /// the joint geometry.
        /// </summary>
        private eJointStatus checkBraceAndGusset(JointFillerData fillerData,
            JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_OK;
            int nNumberOfIdenticalsBraces = (int)Joint.InputObjects.Count - 1;
            GussetStrengthCheck m_GussetStrengthCheck;
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrength"]);
                #region Check BraceStrengthCheck
                BraceStrengthCheck m_BraceStrengthCheck = new BraceStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem,
                                                        BoltPattern, m_ProfilesData[1], m_ProfilesData[1].Material);

                m_BraceStrengthCheck.SectionalArea = m_ProfilesData[1].SectionalArea;
                m_BraceStrengthCheck.NumberOfIdenticalConnObjs = nNumberOfIdenticalsBraces;

                // The brace check takes the absolute force, so a compression force is checked as a
                // tension of the same size.
                JointStatus = m_BraceStrengthCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                #endregion
            }

            Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrength"]);
            #region Check Whitmore
            m_GussetStrengthCheck = new GussetStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem,
                                                            BoltPattern, m_ProfilesData[1], m_PlateMaterial, fillerData.dPlateThickness);
            m_GussetStrengthCheck.SectionalArea = m_ProfilesData[1].SectionalArea;
            m_GussetStrengthCheck.NumberOfIdenticalConnObjs = nNumberOfIdenticalsBraces;
            m_GussetStrengthCheck.WeldLength = fillerData.dWeldLength;
            double dWhitmoreLength = 0.0;

            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                // Bolted: (nh − 1)·sh·2·tan30° + (nv − 1)·sv; nh = 3, sh = 75, nv = 2, sv = 80
                // give 173.2 + 80 = 253.2. Welded: 2·WeldLength·tan30° plus the secondary member
                // depth H; WeldLength 100 and H 200 give 115.5 + 200 = 315.5.
                dWhitmoreLength = (BoltPattern.nh - 1) * BoltPattern.sh * 2.0 * Math.Tan(30.0 * Math.PI / 180.0) + (BoltPattern.nv - 1) * BoltPattern.sv;
            }
            else
            {
                dWhitmoreLength = 2.0 * fillerData.dWeldLength * Math.Tan(30.0 * Math.PI / 180.0) + m_ProfilesData[1].H;
            }

            double dL1, dL2, dL3, dStiff1Width, dStiff2Width, dLWhitmore;
            // Gives L1, L2, L3, stiffener widths and a starting Whitmore distance; they stay 0
            // when the geometry yields no intersection.
            computeGussetBucklingLengths(fillerData, dWhitmoreLength, out dL1, out dL2, out dL3, out dStiff1Width, out dStiff2Width, out dLWhitmore);
            // Shifts the Whitmore distance to the bolt group: adds the first column distance and
            // half of the remaining column spread, then removes half the stiffener thickness.
            // Column distances 35 and 60, nh = 3 and a 10 stiffener add 35 + 60 − 5 = 90.
            dLWhitmore += ((BoltPattern.nh > 0) ? BoltPattern.IntermedDistCols[0] : 0.0) + ((BoltPattern.nh > 1) ? (BoltPattern.nh - 1) * BoltPattern.IntermedDistCols[1] / 2.0 : 0.0) - fillerData.dStiffThickness / 2.0;
            m_GussetStrengthCheck.Iy_Whitmore = Utils.getInertialMoment4Bracing(dWhitmoreLength, dLWhitmore, dStiff1Width, dStiff2Width, fillerData.dPlateThickness, fillerData.dStiffThickness);
            m_GussetStrengthCheck.Stiff1Width = dStiff1Width;
            m_GussetStrengthCheck.Stiff2Width = dStiff2Width;
            m_GussetStrengthCheck.StiffThickness = fillerData.dStiffThickness;
            m_GussetStrengthCheck.L1 = dL1;
            m_GussetStrengthCheck.L2 = dL2;
            m_GussetStrengthCheck.L3 = dL3;

            // Unlike the brace check, the gusset check receives the signed force.
            JointStatus |= m_GussetStrengthCheck.Check(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            #endregion
            return JointStatus;
        }

        /// <summary>
        /// Checks the brace bolts on the gusset against |P| and V. The second core thickness is the
        /// width of a flat bar (section shape F) or the web of other sections; each part uses its
        /// own Fu.
        /// </summary>
        private eJointStatus checkBolts(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double[] dCoreThickness = new double[2];
            double[] dFu = new double[2];
            dCoreThickness[0] = fillerData.dPlateThickness;

            if (m_ProfilesData[1].SectionShape == "F")
                dCoreThickness[1] = m_ProfilesData[1].W;
            else
                dCoreThickness[1] = m_ProfilesData[1].tw;

            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_ProfilesData[1].Material.Fu;
            int nNumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            #region Check
            BoltStrengthCheck m_BoltStrengthCheck = new BoltStrengthCheck(NAJoints.SingleGusset,
                new UnitsManager(Joint.Units), Report,
                m_NAStandard, m_DesignSystem, BoltPattern, dFu, dCoreThickness, false, 0);
            m_BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            m_BoltStrengthCheck.BoltStandard = fillerData.sGDBoltsStandard;
            m_BoltStrengthCheck.BoltMaterial = fillerData.sGDBoltsMaterial;
            m_BoltStrengthCheck.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;
            m_BoltStrengthCheck.UseElasticMethod = m_nBoltCheckMethod;

            // A compressive or zero force marks the bolts as loaded in shear only.
            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                m_BoltStrengthCheck.OnlyShearForceExists = true;
            // The absolute force is passed twice and V twice, matching the two pairs of force
            // arguments of the check.
            if (m_BoltStrengthCheck.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP[nTorsorsIndex]), m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;
            else
                return eJointStatus.eJointStatus_OK;
            #endregion
        }

        /// <summary>
        /// Presizes the brace bolts: starting from CHECK, it rebuilds the pattern and checks it,
        /// stepping GDDiameter to the next available size after each failure until it passes or no
        /// larger size exists. A passing diameter stays on the joint, otherwise the entry diameter
        /// is restored. A final check with UsedForChecking set produces the chapter copied into the
        /// report and the returned status.
        /// </summary>
        private eJointStatus presizeBolts(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus JointStatus = eJointStatus.eJointStatus_CHECK;
            double[] dCoreThickness = new double[2];
            double[] dFu = new double[2];
            dCoreThickness[0] = fillerData.dPlateThickness;

            if (m_ProfilesData[1].SectionShape == "F")
                dCoreThickness[1] = m_ProfilesData[1].W;
            else
                dCoreThickness[1] = m_ProfilesData[1].tw;

            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_ProfilesData[1].Material.Fu;
            
            double dDiameter = fillerData.dGDDiameter;
            bool bBoltSizeChangable = true;
            string sStandard = fillerData.sGDBoltsStandard;
            string sSet = fillerData.sGDBoltsSet;
            string sMaterial = fillerData.sGDBoltsMaterial;

            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            while (!(JointStatus == eJointStatus.eJointStatus_OK) &&  bBoltSizeChangable)
            {
                // getBoltPattern reads fillerData.dGDDiameter, so each pass uses the diameter set
                // at the end of the previous one.
                getBoltPattern(ref fillerData, out BoltPattern, false);
                TempReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                #region Check
                BoltStrengthCheck m_BoltStrengthCheck = new BoltStrengthCheck(NAJoints.SingleGusset,
                    new UnitsManager(Joint.Units), TempReport,
                    m_NAStandard, m_DesignSystem, BoltPattern, dFu, dCoreThickness, false, 0);
                m_BoltStrengthCheck.UsedForChecking = false;
                m_BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                m_BoltStrengthCheck.BoltStandard = sStandard;
                m_BoltStrengthCheck.BoltMaterial = sMaterial;
                m_BoltStrengthCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
                m_BoltStrengthCheck.UseElasticMethod = m_nBoltCheckMethod;

                if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                    m_BoltStrengthCheck.OnlyShearForceExists = true;

                JointStatus = (m_BoltStrengthCheck.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP[nTorsorsIndex]), m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                #endregion
                if (JointStatus != eJointStatus.eJointStatus_OK)
                {
                    double dBoltsDiameter = fillerData.dGDDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(
                        sStandard, sSet, sMaterial, dBoltsDiameter, out bBoltSizeChangable);

                    Joint.SetJointParam(BoltPattern.BoltDiameter, "GDDiameter");
                    fillerData.dGDDiameter = BoltPattern.BoltDiameter;
                }
            }

            if (JointStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dDiameter, "GDDiameter");
                fillerData.dGDDiameter = dDiameter;
            }
            else
            {
                fillerData.dGDDiameter = BoltPattern.BoltDiameter;
                Joint.SetJointParam(fillerData.dGDDiameter, "GDDiameter");
            }

            // Rebuilt with the diameter left on the joint, so the final chapter and the pattern
            // returned by ref both match it.
            getBoltPattern(ref fillerData, out BoltPattern, false);
            TempReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            TempReport.ConnectionCapacity.resetValues();

            BoltStrengthCheck m_BoltStrengthCheck2 = new BoltStrengthCheck(NAJoints.SingleGusset,
                new UnitsManager(Joint.Units), TempReport,
                m_NAStandard, m_DesignSystem, BoltPattern, dFu, dCoreThickness, false, 0);
            m_BoltStrengthCheck2.UsedForChecking = true;
            m_BoltStrengthCheck2.ThreadCondition = m_BoltThreadCondition;
            m_BoltStrengthCheck2.BoltStandard = sStandard;
            m_BoltStrengthCheck2.BoltMaterial = sMaterial;
            m_BoltStrengthCheck2.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
            m_BoltStrengthCheck2.UseElasticMethod = m_nBoltCheckMethod;

            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
                m_BoltStrengthCheck2.OnlyShearForceExists = true;

            JointStatus = (m_BoltStrengthCheck2.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP[nTorsorsIndex]), m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) 
                            == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];
            return JointStatus;
        }

        /// <summary>
        /// Checks the weld of the brace to the gusset under |P|. The length is the summed row
        /// distances when bolted, otherwise WeldLength. Two welded sides are counted when the first
        /// created Weld object reports a combined value other than −1.
        /// </summary>
        private eJointStatus checkWeldAtBrace(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            bool bPlateRotated = false;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[1], (IBeam)Joint.InputObjects[0], out bPlateRotated);
            double dWeldThickness = fillerData.dDiagGussetWeldTh;
            double dWeldLenght = fillerData.dWeldLength;

            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                dWeldLenght = 0;
                for (int nIndex = 0; nIndex < BoltPattern.IntermedDistRows.Length; nIndex++)
                    dWeldLenght += BoltPattern.IntermedDistRows[nIndex];
            }

            //Weld Location
            int nNumberOfWeldedSide = 1;
            int combiWelding = -1;
            // Only the first created object whose role name is Weld is read.
            for (int i = 0; i < ((int)Joint.CreatedObjects.Count); i++)
            {
                if (Joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld")
                {
                    combiWelding=((Weld)Joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }
            if (combiWelding != -1)
                nNumberOfWeldedSide = 2;

            double[] ThicknessBase = new double[2];
            double[] FuBase = new double[2];
            ThicknessBase[0] = fillerData.dPlateThickness;
            double dAngleThickness = 0.0;
            if (m_ProfilesData[1].SectionShape == "F")
                dAngleThickness = m_ProfilesData[1].W;
            else
                dAngleThickness = m_ProfilesData[1].tw;
            // Rotated: the secondary member web, or flat bar width; not rotated: its flange
            // thickness tf.
            ThicknessBase[1] = (bPlateRotated) ? dAngleThickness : m_ProfilesData[1].tf;
            FuBase[0] = m_PlateMaterial.Fu;
            FuBase[1] = m_ProfilesData[1].Material.Fu;
            
            Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
            #region Check
            WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units),
                Report,m_NAStandard, m_DesignSystem, dWeldLenght,
                            dWeldThickness, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);
            // The gusset count doubles with nGussetPlCentered 2; the additional count equals the
            // number of braces and uses the same weld size and length.
            m_WeldStrengthCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
            m_WeldStrengthCheck.NumberOfIdenticalConnObjsAdditional = (int)Joint.InputObjects.Count - 1;
            m_WeldStrengthCheck.WeldThicknessAdditional = dWeldThickness;
            m_WeldStrengthCheck.WeldLengthAdditional = dWeldLenght;

            CheckState CheckStrength = m_WeldStrengthCheck.Check(Math.Abs(m_dfP[nTorsorsIndex]));
            #endregion
            if(nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_GussetBraceWeld"], 
                    Thickness = dWeldThickness});
            return (CheckStrength == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        }

        /// <summary>
        /// Presizes the brace-to-gusset weld from a direct estimate, then tries at most ten sizes
        /// in steps of 1 (ELMetric) or 1.5875. On failure the joint keeps the entry size.
        /// </summary>
        private eJointStatus presizeWeldAtBrace(ref JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Starting from eJointStatus_UNKNOWN makes the while loop run at least once.
            eJointStatus JointStatus = eJointStatus.eJointStatus_UNKNOWN;
            bool bPlateRotated = false;
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[1], (IBeam)Joint.InputObjects[0], out bPlateRotated);

            // dRequiredWeldThickness keeps the entry size for the fallback; dDefaultWeldThickness
            // is the size being tried.
            double dDefaultWeldThickness = fillerData.dDiagGussetWeldTh;
            double dRequiredWeldThickness = dDefaultWeldThickness;
            double dWeldLenght = fillerData.dWeldLength;

            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                dWeldLenght = 0;
                for (int nIndex = 0; nIndex < BoltPattern.IntermedDistRows.Length; nIndex++)
                    dWeldLenght += BoltPattern.IntermedDistRows[nIndex];
            }

            // One welded side is used in the estimate and in every check below.
            int nNumberOfWeldedSide = 1;
            double[] ThicknessBase = new double[2];
            double[] FuBase = new double[2];
            ThicknessBase[0] = fillerData.dPlateThickness;
            double dAngleThickness = 0.0;
            if (m_ProfilesData[1].SectionShape == "F")
                dAngleThickness = m_ProfilesData[1].W;
            else
                dAngleThickness = m_ProfilesData[1].tw;

            ThicknessBase[1] = (bPlateRotated) ? dAngleThickness : m_ProfilesData[1].tf;     
            FuBase[0] = m_PlateMaterial.Fu;
            FuBase[1] = m_ProfilesData[1].Material.Fu;

            // Direct size estimate from the signed P over length L: LRFD
            // P/(0.75·0.6·FEXX·cos45°·L), ASD the same resistance halved. P = 100000, FEXX = 400
            // and L = 200 give about 3.9 with LRFD, so an entry size of 6 stays. A negative P
            // gives a negative estimate and keeps the entry size.
            double dWeldRequiredDSize = 0.0;
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dElectrodeResistanceReduction = 0.75;
                dWeldRequiredDSize = m_dfP[nTorsorsIndex] / (dElectrodeResistanceReduction * nNumberOfWeldedSide * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dWeldLenght);
            }
            else
            {
                double dLoadSafetyFactor = 2.0;
                dWeldRequiredDSize = m_dfP[nTorsorsIndex] / (nNumberOfWeldedSide * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dWeldLenght / dLoadSafetyFactor);
            }

            if (dDefaultWeldThickness < dWeldRequiredDSize)
                dDefaultWeldThickness = dWeldRequiredDSize;

            int nSizeProcessCount = 0;
            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            while (JointStatus != eJointStatus.eJointStatus_OK && nSizeProcessCount < 10)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset, new UnitsManager(Joint.Units),
                    TempReport, m_NAStandard, m_DesignSystem, dWeldLenght,
                                dDefaultWeldThickness, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);
                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
                m_WeldStrengthCheck.NumberOfIdenticalConnObjsAdditional = (int)Joint.InputObjects.Count - 1;
                m_WeldStrengthCheck.WeldThicknessAdditional = dDefaultWeldThickness;
                m_WeldStrengthCheck.WeldLengthAdditional = dWeldLenght;

                JointStatus = (m_WeldStrengthCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK) ?
                        eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (JointStatus != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dDefaultWeldThickness += 1;
                    else
                        dDefaultWeldThickness += 1.5875;
                }
                nSizeProcessCount++;
            }

            // No passing size: the entry size goes back on the joint, and a fresh scratch report
            // holds a single chapter checked with it.
            if (JointStatus != eJointStatus.eJointStatus_OK)
            {
                Joint.SetJointParam(dRequiredWeldThickness, "DiagGussetWeldTh");
                fillerData.dDiagGussetWeldTh = dRequiredWeldThickness;
                dDefaultWeldThickness = dRequiredWeldThickness;
                TempReport = new JointDesignReport(new UnitsManager(Joint.Units));
                TempReport.Name = Prompts.Instance["CurrentReport"];
                TempReport.AddLoadCase("");
                TempReport.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck m_WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleGusset,
                    new UnitsManager(Joint.Units), TempReport, m_NAStandard, m_DesignSystem,
                    dWeldLenght, fillerData.dDiagGussetWeldTh, m_dfFEXX, nNumberOfWeldedSide, ThicknessBase, FuBase, false);
                m_WeldStrengthCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
                m_WeldStrengthCheck.NumberOfIdenticalConnObjsAdditional = (int)Joint.InputObjects.Count-1;
                m_WeldStrengthCheck.WeldThicknessAdditional = fillerData.dDiagGussetWeldTh;
                m_WeldStrengthCheck.WeldLengthAdditional = dWeldLenght;

                JointStatus = (m_WeldStrengthCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK) ?
                        eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Joint.SetJointParam(dDefaultWeldThickness, "DiagGussetWeldTh");
                fillerData.dDiagGussetWeldTh = dDefaultWeldThickness;
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
            Report.Chapter[Report.Chapter.Length-1] = TempReport.Chapter[TempReport.Chapter.Length-1];

            // Records the size left on the joint for load case 0 only.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_GussetBraceWeld"], 
                    Thickness = dDefaultWeldThickness });
            return JointStatus;
        }
        #endregion

        /// <summary>
        /// Builds the brace bolt pattern from fillerData. Row distances run from DistBoltDiag
        /// through nGDNoLines − 1 spacings to DistBoltGusset, so IntermedDistRows has nGDNoLines +
        /// 1 entries. Holes on both parts are round, diameter plus the default hole tolerance.
        /// bIncreaseNumberOfRows adds a row and stores it on the joint; the callers here pass
        /// false.
        /// </summary>
        private void getBoltPattern(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
        {
            IBeam referenceBeam = (IBeam)Joint.InputObjects[0];
            IBeam secondaryBeam = (IBeam)Joint.InputObjects[1];

            if (bIncreaseNumberOfRows)
            {
                fillerData.nGDNoLines++;
                Joint.SetJointParam(fillerData.nGDNoLines, "GDNoLines");
            }

            // Without lines or columns the pattern has zero counts and the method returns before
            // any distances or holes are set.
            if (fillerData.nGDNoLines != 0 && fillerData.nGDNoColumns != 0)
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGDNoLines, fillerData.nGDNoColumns, fillerData.dGDDiameter, 2);
            }
            else
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter, 2);
                return;
            }

            BoltPattern.IntermedDistRows[0] = fillerData.dDistBoltDiag;
            for (int nIndex = 1; nIndex < fillerData.nGDNoLines; nIndex++)
                BoltPattern.IntermedDistRows[nIndex] = fillerData.dIntermedDistLines;
            BoltPattern.IntermedDistRows[fillerData.nGDNoLines] = fillerData.dDistBoltGusset;

            bool bPlateRotated;
            // The rotation decides whether the secondary member width W or depth H bounds the
            // columns.
            Utils.isMainBeamRotated(secondaryBeam, referenceBeam, out bPlateRotated);

            double dProfile = 0;
            if (bPlateRotated)
                dProfile = m_ProfilesData[1].W;
            else
                dProfile = m_ProfilesData[1].H;

            BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDist;
            for (int nIndex = 1; nIndex < fillerData.nGDNoColumns; nIndex++)
                BoltPattern.IntermedDistCols[nIndex] = fillerData.dIntermedDistCols;
            // Closing distance so the columns add up to the member dimension: dimension 100,
            // EdgeDist 30 and two columns spaced 40 give 100 − 30 − 40 = 30.
            BoltPattern.IntermedDistCols[fillerData.nGDNoColumns] = dProfile - fillerData.dEdgeDist - (fillerData.nGDNoColumns - 1) * fillerData.dIntermedDistCols;

            double dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Indexes 0 and 1 are the two connected parts; both get the same round hole without
            // offsets.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }

        /// <summary>
        /// Builds the two-column end plate bolt pattern on the main member. The plate height comes
        /// from the height layout and rows are centred on it with an Offset2 shift; columns come
        /// from the width layout around the gauge; hole shapes follow the slot settings.
        /// </summary>
        private void getBoltPatternOnColumn_PlateConnection(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, 
            bool bIncreaseNumberOfRows, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0;
            dRightOffset = 0;
            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBolts++;
                Joint.SetJointParam(fillerData.nNumberOfBolts, "NumberOfBolts");
            }

            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameter, 2);
            double dHeight = 0;
            // Layouts 0 to 2 take the height from the gusset or plate values; any other layout
            // builds it from both edge distances and the spacing, so 40 + 40 + 2·80 = 240 for
            // three bolts.
            if (fillerData.nHeightLayoutPg9 == 0)
            {
                dHeight = m_dGussetLengthAtColumn;
            }
            else if (fillerData.nHeightLayoutPg9 == 1)
            {
                dHeight = fillerData.dHeightPg9;
            }
            else if (fillerData.nHeightLayoutPg9 == 2)
            {
                dHeight = m_dGussetLengthAtColumn +
                    fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            }
            else
            {
                dHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 +
                    (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
            }

            double dLayoutHeight = 0.0;
            // Centred rows start at half of the height the bolts leave free, minus Offset2. Height
            // 300, three bolts at 80 and Offset2 10 give (300 − 160)/2 − 10 = 60, then 80 and 80,
            // and a closing 300 − 220 = 80.
            if (fillerData.nHeightLayoutPg9 != 3)
            {
                double dBolt2BoundaryDist = (dHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2.0;
                dLayoutHeight += (dBolt2BoundaryDist - fillerData.dOffset2);
                BoltPattern.IntermedDistRows[0] = dBolt2BoundaryDist - fillerData.dOffset2;
            }
            else
            {
                dLayoutHeight += fillerData.dEdgeDistance3;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
            }

            for (int nCount = 1; nCount < fillerData.nNumberOfBolts; nCount++)
            {
                dLayoutHeight += fillerData.dIntermediateDistance;
                BoltPattern.IntermedDistRows[nCount] = fillerData.dIntermediateDistance;
            }

            // The last entry closes the height, so all row entries add up to dHeight.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dHeight - dLayoutHeight;

            bool bPlateRotated = false;
            // Rotation of the main against the secondary member picks the secondary member's W
            // when not rotated and its H otherwise.
            Utils.isMainBeamRotated((IBeam)Joint.InputObjects[0], (IBeam)Joint.InputObjects[1], out bPlateRotated);
            double dBeamDimension = 0.0;
            if (!bPlateRotated)
                dBeamDimension = m_ProfilesData[1].W;
            else
                dBeamDimension = m_ProfilesData[1].H;

            double dWidth = 0.0;
            double dBeam2Gauge = 0.0;

            // The gauge comes from the main member's gauge lines when BoltsOnGaugeLine is 1,
            // otherwise from the stored Gauge.
            if (fillerData.nBoltsOnGaugeLine == 1)
                Utils.GetGaugeLinesDist((IBeam)Joint.InputObjects[0], out dBeam2Gauge, false);
            else
                dBeam2Gauge = fillerData.dGauge;

            // Width layouts: 0 member dimension, 1 WidthPg9, 2 member dimension less both offsets,
            // any other value gauge plus both edge distances. Columns are edge, gauge, edge, and
            // Offset1 moves the gauge sideways: width 200, gauge 100, Offset1 5 give 55, 100, 45.
            if (fillerData.nWidthLayoutPg9 == 0)
            {
                dWidth = dBeamDimension;    
                BoltPattern.IntermedDistCols[0] = (dWidth - dBeam2Gauge)/2.0 + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dBeam2Gauge;
                BoltPattern.IntermedDistCols[2] = (dWidth - dBeam2Gauge) / 2.0 - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 1)
            {
                dWidth = fillerData.dWidthPg9;
                dLeftOffset = (dWidth - dBeamDimension) / 2.0;
                dRightOffset = dLeftOffset;
                BoltPattern.IntermedDistCols[0] = (dWidth - dBeam2Gauge) / 2.0 + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dBeam2Gauge;
                BoltPattern.IntermedDistCols[2] = (dWidth - dBeam2Gauge) / 2.0 - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 2)
            {
                dWidth = dBeamDimension - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
                dLeftOffset = -fillerData.dWidthOffset1Pg9;
                dRightOffset = -fillerData.dWidthOffset2Pg9;
                if (fillerData.nBoltLayout == 1)
                {
                    BoltPattern.IntermedDistCols[0] = (dWidth - dBeam2Gauge)/2.0 + fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dBeam2Gauge;
                    BoltPattern.IntermedDistCols[2] = (dWidth - dBeam2Gauge) / 2.0 - fillerData.dOffset1;
                }
                else
                {
                    // With a BoltLayout other than 1 the gauge stays centred on the member instead
                    // of on the narrower plate.
                    BoltPattern.IntermedDistCols[0] = (dBeamDimension - dBeam2Gauge) / 2.0 - fillerData.dWidthOffset1Pg9 + fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dBeam2Gauge;
                    BoltPattern.IntermedDistCols[2] = (dBeamDimension - dBeam2Gauge) / 2.0 - fillerData.dWidthOffset2Pg9 - fillerData.dOffset1;
                }
            }
            else
            {
                dWidth = dBeam2Gauge + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = fillerData.dEdgeDistance1 - (dBeamDimension - dBeam2Gauge) / 2.0;
                dRightOffset = fillerData.dEdgeDistance2 - (dBeamDimension - dBeam2Gauge) / 2.0;
                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
                BoltPattern.IntermedDistCols[1] = dBeam2Gauge;
                BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;
            }

            double dTol = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                // Part 0 is slotted for SlottedParts 2 or 3, part 1 for 1 or 3; parts without
                // slots get round holes of diameter plus tolerance.
                if ((i == 0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
                    (i == 1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)))
                {
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dTol;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dTol;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dTol;
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dTol;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }

            dLeftOffset = 0;
            dRightOffset = 0;
        }

        /// <summary>
        /// Reads each parameter from the joint, with a fallback from the defaults provider or a
        /// constant when the value is not stored. Order matters: IntermedDistCols falls back on
        /// twice the GDDiameter read earlier.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.dDistBtwBeams = (double)Utils.getJointParameter(m_joint, "DistBtwBeams", 20.0);
            fillerData.dGap = (double)Utils.getJointParameter(m_joint, "Gap", 0.0);
            fillerData.nChamfer = (int)Utils.getJointParameter(m_joint, "Chamfer", 2);
            fillerData.nGussetPlLayout = (int)Utils.getJointParameter(m_joint, "GussetPlLayout", 0);
            fillerData.dProj2PointHeight = (double)Utils.getJointParameter(m_joint, "Proj2PointHeight", 0.0);
            fillerData.nGussetPlCentered = (int)Utils.getJointParameter(m_joint, "GussetPlCentered", 0);

            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter",
                    (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.sGDBoltsStandard = (string)Utils.getJointParameter(m_joint, "GDBoltsStandard",
                    ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sGDBoltsMaterial = (string)Utils.getJointParameter(m_joint, "GDBoltsMaterial",
                    ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sGDBoltsSet = (string)Utils.getJointParameter(m_joint, "GDBoltsSet",
                    ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nGDNoLines = (int)Utils.getJointParameter(m_joint, "GDNoLines", 2);
            fillerData.nGDNoColumns = (int)Utils.getJointParameter(m_joint, "GDNoColumns", 1);

            // Default multipliers and pattern diameter for the distance fallbacks below, each
            // product rounded with Utils.roundValueUp and step 5.
            double dIntermedDistHoles = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
            double dBoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter");
            double dEdgeDistHoles = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");

            fillerData.dDistBoltDiag = (double)Utils.getJointParameter(m_joint, "DistBoltDiag", Utils.roundValueUp(dEdgeDistHoles * dBoltDiameter, 5.0));
            fillerData.dIntermedDistLines = (double)Utils.getJointParameter(m_joint, "IntermedDistLines", Utils.roundValueUp(dBoltDiameter * dIntermedDistHoles, 5.0));
            fillerData.dDistBoltGusset = (double)Utils.getJointParameter(m_joint, "DistBoltGusset", Utils.roundValueUp(dEdgeDistHoles * dBoltDiameter, 5.0));
            // The fallback argument is evaluated before the call, so
            // computeDistToGaugeLines4Angles runs its geometry even when EdgeDist is already
            // stored.
            fillerData.dEdgeDist = (double)Utils.getJointParameter(m_joint, "EdgeDist", computeDistToGaugeLines4Angles());
            fillerData.dIntermedDistCols = (double)Utils.getJointParameter(m_joint, "IntermedDistCols", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5.0));

            fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
            fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
            fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 20.0);
            fillerData.dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);
            fillerData.dUpperWidth=(double)Utils.getJointParameter(m_joint,"UpperWidth",0.0);
            fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", 0.0);
            fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", 0.0);

            double dWeldDefaultSize = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.nBGConnectionType = (int)Utils.getJointParameter(m_joint, "BGConnectionType", 1);
            fillerData.nWeldLocationDiagonalGusset = (int)Utils.getJointParameter(m_joint, "DiagGussetWeldLocation", 0);
            fillerData.dBeamGussetWeldTh = (double)Utils.getJointParameter(m_joint, "BeamGussetWeldTh", dWeldDefaultSize);
            fillerData.dDiagGussetWeldTh = (double)Utils.getJointParameter(m_joint, "DiagGussetWeldTh", dWeldDefaultSize);
            fillerData.dWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLength", 100.0);
            // The stiffener thickness is stored under the plain parameter name Thickness.
            fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "Thickness", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
            
            fillerData.nCreateEndPlatePg9 = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
            fillerData.dThicknessPg9 = (double)Utils.getJointParameter(m_joint, "ThicknessPg9",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nWidthLayoutPg9 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
            fillerData.dWidthPg9 = (double)Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
            fillerData.dWidthOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
            fillerData.dWidthOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
            fillerData.nHeightLayoutPg9 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
            fillerData.dHeightPg9 = (double)Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
            fillerData.dHeightOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
            fillerData.dHeightOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);

            fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", 0);
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
            fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", 0.0);
            fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", 0.0);
            // The end plate bolt count is read from NumberOfBolts_New.
            fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts_New", 2);
            fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx"));
            fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter",
                (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard",
                ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial",
                ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet",
                ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", 0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            // The default slot length is twice the default bolt diameter.
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2.0 * ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
        }
        /// <summary>
        /// Splits each axial force P into edge forces using the outline from CalculateGussetPoly.
        /// The angle between the main member axis and the secondary reference axis is folded into 0
        /// to 90°. V = P·cos, H = P·sin and M = H·Z0/1000, with Z0 the distance from the column
        /// edge midpoint to the gusset origin; column and beam values are equal.
        /// </summary>
        private void computeGussetEdgeForce(JointFillerData fillerData, RectangularBoltPattern BoltPattern,
            out double[] Vc, out double[] Hc, out double[] Vb, out double[] Hb, out double[] Mc, out double[] Mb)
        {
            // Compute Screwed Plate Edge Shear/Tension forces
            // Vc  : shear force on the upper screwed plate edge (in column)
            // Hc  : tension/compression force on the upper screwed plate edge (in column)
            // Vb  : shear force on the lower screwed plate edge (in beam)
            // Hb  : tension/compression force on the lower screwed plate edge (in beam)
            Vc = new double[m_sCaseName.Length];
            Vb = new double[m_sCaseName.Length];
            Hc = new double[m_sCaseName.Length];
            Hb = new double[m_sCaseName.Length];
            Mc = new double[m_sCaseName.Length];
            Mb = new double[m_sCaseName.Length];

            IPoint3d ptIntersect;
            IVector3d torsionAxis;
            IVector3d secondaryBeamXOffsetted;

            IAugPolygon3d plyGussetProfile = CalculateGussetPoly(fillerData,
                out ptIntersect, out torsionAxis, out secondaryBeamXOffsetted);

            IPoint3d ptMidFaceEnd = (IPoint3d)new Point3dClass();
            // In the chamfer cases that project their first and last vertices onto the main member
            // face, the midpoint of those two is the middle of the column edge.
            Utils.getMiddlePoint(plyGussetProfile.Vertices[0],
                plyGussetProfile.Vertices[(int)plyGussetProfile.Vertices.Count - 1], out ptMidFaceEnd);
            double Z0 = ptMidFaceEnd.DistanceTo(ptIntersect);
            double DepAngl = ((IBeam)Joint.InputObjects[0]).PhysicalCSMid.XAxis.GetAngle(torsionAxis);

            // An obtuse angle is replaced by its supplement, so 120° is used as 60°.
            if (DepAngl > Math.PI / 2)
                DepAngl = Math.PI - DepAngl;

            // Stored for the weld and end plate checks that fall back on the gusset length.
            m_dGussetLengthAtColumn = plyGussetProfile.Vertices[0].DistanceTo(plyGussetProfile.Vertices[(int)plyGussetProfile.Vertices.Count - 1]);

            for (int count = 0; count < m_sCaseName.Length; count++)
            {
                // P = 100 at 60° gives V = 50 and H = 86.6; with Z0 = 150 the moment is
                // 86.6·150/1000 = 12.99.
                Vc[count] = m_dfP[count] * Math.Cos(DepAngl);
                Vb[count] = m_dfP[count] * Math.Cos(DepAngl);
                Hc[count] = m_dfP[count] * Math.Sin(DepAngl);
                Hb[count] = m_dfP[count] * Math.Sin(DepAngl);

                Mc[count] = Hc[count] * Z0 / 1000.0;
                Mb[count] = Hb[count] * Z0 / 1000.0;
            }
        }

        /// <summary>
        /// Derives buckling lengths L1, L2, L3 of the gusset, the distance dLWhitmore from the
        /// Whitmore section end to the secondary member, and stiffener widths. Body intersections
        /// use the unnotched modeler; when that throws, the profile cross section polygon is used.
        /// Outputs stay 0 when a needed intersection yields no points, and stiffener widths stay 0
        /// without stiffeners.
        /// </summary>
        private void computeGussetBucklingLengths(JointFillerData fillerData, double dWhitmoreLength,
            out double dL1, out double dL2, out double dL3, out double dStiff1Width, out double dStiff2Width, out double dLWhitmore)
        {
            dStiff1Width = 0;
            dStiff2Width = 0;
            dLWhitmore = 0;

            dL1 = 0;
            dL2 = 0;
            dL3 = 0;
            IBeam beam0 = (IBeam)(Joint.InputObjects[0]);
            IBeam beam1 = (IBeam)(Joint.InputObjects[1]);


            IPoint3d ptOrig = beam1.PhysicalCSMid.Origin;
            IVector3d referenceAxis = beam1.PhysicalCSMid.XAxis;

            ICS3d csOuter;
            eBeamEnd end;
            // Cut system of the secondary member against the main member: its Z axis is the normal
            // used to offset the gusset plane, its origin the lower gusset point.
            beam1.getCutOuterCS(true, beam0, -1, out csOuter, out end);

            IVector3d secBeamWebNormalInWCS = csOuter.ZAxis;
            IPoint3d gusPlateLowerpoint = csOuter.Origin;

            // The reference axis is reversed when the cut is at the start end of the secondary
            // member.
            if (end == eBeamEnd.eEndStart)
                referenceAxis.Multiply(-1.0);

            IPlane pLeft = (IPlane)new planeClass();
            bool bPlateRotated;
            Utils.isMainBeamRotated(beam1, beam0, out bPlateRotated);
            IVector3d plNormalInWCS;
            IVector3d beam2FlangeWebNormalInWCS;
            // Plate normal and in-plane flange or web normal swap with the rotation of the
            // secondary member.
            if (!bPlateRotated)
            {
                plNormalInWCS = beam1.PhysicalCSMid.ZAxis;
                beam2FlangeWebNormalInWCS = beam1.PhysicalCSMid.YAxis;
            }
            else
            {
                plNormalInWCS = beam1.PhysicalCSMid.YAxis;
                beam2FlangeWebNormalInWCS = beam1.PhysicalCSMid.ZAxis;
            }
            IPoint3d ptIntersect = csOuter.Origin;

            IPlane pGussetSecondaryBeamLeft = (IPlane)new planeClass();
            IPoint3d ptWebBeam2Junction = (IPoint3d)new Point3dClass();

            // Shifts the intersection point by DistBtwBeams against the cut normal, then turns the
            // normal back into a unit vector in its first direction for the plane built next.
            secBeamWebNormalInWCS.Normalize();
            secBeamWebNormalInWCS.Multiply(-fillerData.dDistBtwBeams);

            ptIntersect.Add(secBeamWebNormalInWCS);
            secBeamWebNormalInWCS.Multiply(-1.0);
            secBeamWebNormalInWCS.Normalize();
            pGussetSecondaryBeamLeft.CreateFromPointAndNormal(beam0.PhysicalCSMid.Origin, referenceAxis);

            IPoint3d pBottomGoodPts, pBottomBadPts, pTopGoodPts, pTopBadPts;
            IVector3d vec;

            // Four reference axis points of the secondary member, first dropped onto a plane
            // through the main member origin normal to the reference axis.
            beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out pBottomGoodPts, out vec);
            beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out pBottomBadPts, out vec);
            beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out pTopGoodPts, out vec);
            beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out pTopBadPts, out vec);

            pBottomGoodPts.orthoProject(pGussetSecondaryBeamLeft);
            pBottomBadPts.orthoProject(pGussetSecondaryBeamLeft);
            pTopGoodPts.orthoProject(pGussetSecondaryBeamLeft);
            pTopBadPts.orthoProject(pGussetSecondaryBeamLeft);

            // Each point is then moved along the reference axis onto the gusset edge plane, and
            // the one that travels farthest becomes the new intersection point.
            pGussetSecondaryBeamLeft.CreateFromPointAndNormal(ptIntersect, secBeamWebNormalInWCS);

            IPoint3d pt;
            IPoint3d pt2;
            IPoint3d pt3;
            IPoint3d pt4;
            pt = (IPoint3d)new Point3dClass(); pt2 = (IPoint3d)new Point3dClass();
            pt3 = (IPoint3d)new Point3dClass(); pt4 = (IPoint3d)new Point3dClass();
            pt.setFrom(pBottomGoodPts);     pt.Project(pGussetSecondaryBeamLeft, referenceAxis);
            pt2.setFrom(pBottomBadPts);     pt2.Project(pGussetSecondaryBeamLeft, referenceAxis);
            pt3.setFrom(pTopGoodPts);       pt3.Project(pGussetSecondaryBeamLeft, referenceAxis);
            pt4.setFrom(pTopBadPts);        pt4.Project(pGussetSecondaryBeamLeft, referenceAxis);

            double dMax = double.MinValue, dTmpDist;
            dTmpDist = pBottomGoodPts.DistanceTo(pt);
            if (dMax < dTmpDist) { dMax = dTmpDist; ptIntersect = pt; };
            dTmpDist = pBottomBadPts.DistanceTo(pt2);
            if (dMax < dTmpDist) { dMax = dTmpDist; ptIntersect = pt2; };
            dTmpDist = pTopGoodPts.DistanceTo(pt3);
            if (dMax < dTmpDist) { dMax = dTmpDist; ptIntersect = pt3; };
            dTmpDist = pTopBadPts.DistanceTo(pt4);
            if (dMax < dTmpDist) { dMax = dTmpDist; ptIntersect = pt4; };

            // A line through that point along the plate normal is cut with the secondary member
            // body; the farther of the first and last hits becomes the junction point.
            pLeft.CreateFromPointAndNormal(ptIntersect, referenceAxis);
            ILine3d lnTmp = (ILine3d)new Line3dClass();
            lnTmp.CreateFromVectorAndPoint(ptIntersect, plNormalInWCS);

            IPoint3dArray pts;
            try
            {
                pts = beam1.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(lnTmp);
                if ((int)pts.Count > 0)
                {
                    double dDistStart = pts[0].DistanceTo(ptIntersect), dDistEnd = pts[(int)pts.Count - 1].DistanceTo(ptIntersect);
                    if (dDistStart > dDistEnd)
                        ptWebBeam2Junction.setFrom(pts[0]);
                    else
                        ptWebBeam2Junction.setFrom(pts[(int)pts.Count - 1]);
                }
                else
                    return;
            }
            catch (Exception)
            {
                // compute with the profile cross section instead of the modeler body
                IAugPolygon3d polyBeamSect = beam1.getProfType().getOuterAugPolygon(true, 1e-4, false, false);
                // The section polygon is placed at the cut end and flattened onto a plane through
                // the intersection point before being cut by the same line.
                polyBeamSect.TransformBy(beam1.getMatSysAsXY2Sys());
                if (end == eBeamEnd.eEndStart)
                    polyBeamSect.TransformBy(beam1.PhysicalCSStart.Matrix3d);
                else
                    polyBeamSect.TransformBy(beam1.PhysicalCSEnd.Matrix3d);

                IPlane plBeamSect = (IPlane)new planeClass();
                plBeamSect.CreateFromPointAndNormal(ptIntersect, beam1.PhysicalCSMid.XAxis);
                polyBeamSect.orthoProject(plBeamSect);
                pts = polyBeamSect.IntersectWithCurve((ICurve3d)lnTmp);
                if ((int)pts.Count > 0)
                {
                    double dDistStart = pts[0].DistanceTo(ptIntersect), dDistEnd = pts[(int)pts.Count - 1].DistanceTo(ptIntersect);
                    if (dDistStart > dDistEnd)
                        ptWebBeam2Junction.setFrom(pts[0]);
                    else
                        ptWebBeam2Junction.setFrom(pts[(int)pts.Count - 1]);
                }
                else
                    return;

                // In the fallback the junction is reset to the intersection point plus the member
                // dimension along the found direction: W when the secondary web normal is parallel
                // to a main member axis, otherwise H.
                IVector3d vecJunctionDir = ptWebBeam2Junction.Subtract(ptIntersect);
                IVector3d beam1WebNormalInWCS = beam1.PhysicalCSMid.YAxis;
                IVector3d beam0YAxis = beam0.PhysicalCSMid.YAxis;
                IVector3d beam0ZAxis = beam0.PhysicalCSMid.ZAxis;
                bool bParallelToBeam0Y = beam1WebNormalInWCS.IsParallelWith(beam0YAxis);
                bool bParallelToBeam0Z = beam1WebNormalInWCS.IsParallelWith(beam0ZAxis);
                double dSecBeamDimension;
                if (bParallelToBeam0Y || bParallelToBeam0Z)
                    dSecBeamDimension = m_ProfilesData[1].W;
                else
                    dSecBeamDimension = m_ProfilesData[1].H;

                ptWebBeam2Junction.setFrom(ptIntersect);
                vecJunctionDir.Normalize();
                vecJunctionDir.Multiply(dSecBeamDimension);
                ptWebBeam2Junction.Add(vecJunctionDir);
            }

            secBeamWebNormalInWCS = csOuter.ZAxis;
            gusPlateLowerpoint = csOuter.Origin;
            ptOrig.orthoProject(pLeft);
            IPlane pt1ProjectPlane, pt2ProjectPlane;
            pt1ProjectPlane = (IPlane)new planeClass();
            pt2ProjectPlane = (IPlane)new planeClass();

            // pt1ProjectPlane is the gusset edge plane through the lower point; pt2ProjectPlane
            // passes through the junction, normal to the direction from intersection to junction.
            pt1ProjectPlane.CreateFromPointAndNormal(gusPlateLowerpoint, secBeamWebNormalInWCS);
            IVector3d vecRefAxis = ptWebBeam2Junction.Subtract(ptIntersect);
            // Unless chamfer is 3 or Projection3 is about 0, the junction is pushed by Projection3
            // along that direction projected into the edge plane.
            if (fillerData.nChamfer != 3 && Math.Abs(fillerData.dProjection3) > 1e-6)
            {
                vecRefAxis.Project(pt1ProjectPlane);
                vecRefAxis.Normalize();
                vecRefAxis.Multiply(fillerData.dProjection3);

                ptWebBeam2Junction.Add(vecRefAxis);
                vecRefAxis.Multiply(fillerData.dProjection3);
                vecRefAxis.Normalize();
            }
            pt2ProjectPlane.CreateFromPointAndNormal(ptWebBeam2Junction, vecRefAxis);

            // L1: the origin is projected onto the edge plane (along the member axis for chamfer
            // 3), then onto the junction plane and two planes through the origin; the distance
            // that remains to the origin is L1.
            IPoint3d ptTmp = (IPoint3d)new Point3dClass();
            ptTmp.setFrom(ptOrig);
            if (fillerData.nChamfer != 3)
                ptTmp.orthoProject(pt1ProjectPlane);
            else
                ptTmp.Project(pt1ProjectPlane, beam1.PhysicalCSMid.XAxis);
            ptTmp.orthoProject(pt2ProjectPlane);

            pLeft.CreateFromPointAndNormal(ptOrig, plNormalInWCS);
            ptTmp.orthoProject(pLeft);

            pLeft.CreateFromPointAndNormal(ptOrig, plNormalInWCS.CrossProduct(referenceAxis));
            ptTmp.orthoProject(pLeft);

            dL1 = ptTmp.DistanceTo(ptOrig);


            // Ends of the Whitmore section: the origin moved by half the Whitmore length each way
            // along the plate normal, so length 250 puts them 125 either side.
            IPoint3d ptHalefSectStart = (IPoint3d)new Point3dClass(); 
            IPoint3d ptHalefSectEnd = (IPoint3d)new Point3dClass();
            ptHalefSectStart.setFrom(ptOrig);
            ptHalefSectEnd.setFrom(ptOrig);

            plNormalInWCS.Normalize();
            plNormalInWCS.Multiply(dWhitmoreLength / 2.0);
            ptHalefSectStart.Add(plNormalInWCS);

            plNormalInWCS.Normalize();
            plNormalInWCS.Multiply(-dWhitmoreLength / 2.0);
            ptHalefSectEnd.Add(plNormalInWCS);
            plNormalInWCS.Multiply(-1.0);
            plNormalInWCS.Normalize();

            IPoint3d ptTmp1 = (IPoint3d)new Point3dClass();
            IPoint3d ptTmp2 = (IPoint3d)new Point3dClass();
            ptTmp1.setFrom(ptHalefSectStart);
            ptTmp2.setFrom(ptHalefSectEnd);
            // L2 is the shorter travel along the reference axis from either end to the junction
            // plane; L3 the shorter travel to the edge plane.
            ptTmp1.Project(pt2ProjectPlane, referenceAxis);
            ptTmp2.Project(pt2ProjectPlane, referenceAxis);
            dL2 = Math.Min(ptHalefSectStart.DistanceTo(ptTmp1), ptHalefSectEnd.DistanceTo(ptTmp2));

            ptTmp1.setFrom(ptHalefSectStart);
            ptTmp2.setFrom(ptHalefSectEnd);
            ptTmp1.Project(pt1ProjectPlane, referenceAxis);
            ptTmp2.Project(pt1ProjectPlane, referenceAxis);
            dL3 = Math.Min(ptHalefSectStart.DistanceTo(ptTmp1), ptHalefSectEnd.DistanceTo(ptTmp2));

            IPoint3d ptClosestPoint = (IPoint3d)new Point3dClass();
            // The end nearer the edge plane is used for dLWhitmore, measured to the first body hit
            // along the direction from the origin to that end.
            if (ptHalefSectStart.DistanceTo(ptTmp1) < ptHalefSectEnd.DistanceTo(ptTmp2))
                ptClosestPoint.setFrom(ptHalefSectStart);
            else
                ptClosestPoint.setFrom(ptHalefSectEnd);
            ILine3d lnWhitmoreLength = (ILine3d)new Line3dClass();
            IVector3d vecWhitmoreHalfLength = ptClosestPoint.Subtract(ptOrig);

            try
            {
                lnWhitmoreLength.CreateFromVectorAndPoint(ptClosestPoint, vecWhitmoreHalfLength);

                IPoint3dArray ptIntersectionWhitmore = beam1.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(lnWhitmoreLength);
                if ((int)ptIntersectionWhitmore.Count > 0)
                {
                    Utils.SortPoints(ref ptIntersectionWhitmore, vecWhitmoreHalfLength);
                    dLWhitmore = ptClosestPoint.DistanceTo(ptIntersectionWhitmore[0]);
                }
            }
            catch (Exception)
            {
                // Without the body, the nearer of the intersection and junction points along that
                // direction is used instead.
                IPoint3dArray ptIntersectionsWb = (IPoint3dArray)new Point3dArrayClass();
                ptIntersectionsWb.Add(ptIntersect);
                ptIntersectionsWb.Add(ptWebBeam2Junction);
                Utils.SortPoints(ref ptIntersectionsWb, vecWhitmoreHalfLength);
                dLWhitmore = ptClosestPoint.DistanceTo(ptIntersectionsWb[0]);
            }


            // No stiffener: the widths stay 0.
            if (fillerData.nStiffener == 0)
                return;

            beam1.getCutOuterCS(true, beam0, -1, out csOuter, out end);
            IVector3d correctNormalInWCS = csOuter.ZAxis;

            correctNormalInWCS.Multiply(-1.0);
            correctNormalInWCS.Normalize();
            IPoint3d ptStart, ptEnd;
            if (end == eBeamEnd.eBeamEndEnd)
            {
                ptStart = beam1.EndPoint; ptEnd = beam1.StartPoint;
            }
            else
            {
                ptEnd = beam1.EndPoint; ptStart = beam1.StartPoint;
            }

            IVector3d gaugeLinesDirInWCS, epNormalInWCS, profWidthDirInWCS;
            gaugeLinesDirInWCS = ptEnd.Subtract(ptStart);
            gaugeLinesDirInWCS.Normalize();

            // A cut normal parallel to the member direction gives no plate normal, so the widths
            // stay 0.
            if (!correctNormalInWCS.IsParallelWith(gaugeLinesDirInWCS))
                epNormalInWCS = correctNormalInWCS.CrossProduct(gaugeLinesDirInWCS);
            else
                return;

            epNormalInWCS.Normalize();

            profWidthDirInWCS = epNormalInWCS.CrossProduct(gaugeLinesDirInWCS);
            profWidthDirInWCS.Normalize();
            profWidthDirInWCS.Multiply(-1.0);

            beam1.getCutOuterCS(true, beam0, -1, out csOuter, out end);
            IVector3d XVector = csOuter.ZAxis;
            IVector3d pVector = XVector.CrossProduct(gaugeLinesDirInWCS);

            lnTmp = (ILine3d)new Line3dClass();
            lnTmp.CreateFromVectorAndPoint(ptOrig, beam2FlangeWebNormalInWCS);
            IPoint3d pt1R, pt1L;
            try
            {
                // The line through the origin along the flange or web normal is cut with the
                // secondary member; after sorting along the width direction the first and last
                // hits are its two sides.
                pts = beam1.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(lnTmp);
                if ((int)pts.Count > 0)
                {
                    Utils.SortPoints(ref pts, profWidthDirInWCS);
                    pt1R = pts[0];
                    pt1L = pts[(int)pts.Count - 1];

                    IPoint3d ptInterSecStiff1 = (IPoint3d)new Point3dClass();
                    // For a centred gusset the reference point moves to the middle between those
                    // two sides.
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        IVector3d vecRef = pt1R.Subtract(pt1L);
                        double dDist = pt1R.DistanceTo(pt1L) / 2.0;
                        vecRef.Normalize();
                        vecRef.Multiply(-dDist);
                        pt1R.Add(vecRef);
                    }
                    pLeft.CreateFromPointAndNormal(beam0.PhysicalCSMid.Origin, secBeamWebNormalInWCS);
                    pt1R.Project(pLeft, referenceAxis);
                    ptInterSecStiff1.setFrom(pt1R);

                    // The same kind of line from the reference point is cut with the main member;
                    // the distances from the reference point to its two sides are the raw
                    // stiffener widths.
                    IAstModeler column1Modeler = beam0.getAstModeler(eBodyContext.eUnNotched);
                    lnTmp.CreateFromVectorAndPoint(pt1R, beam2FlangeWebNormalInWCS);
                    pts = column1Modeler.intersectWithLine(lnTmp);
                    if ((int)pts.Count > 0)
                    {
                        Utils.SortPoints(ref pts, profWidthDirInWCS);
                        pt1R = pts[0];
                        pt1L = pts[(int)pts.Count - 1];

                        dStiff1Width = pt1R.DistanceTo(ptInterSecStiff1);
                        dStiff2Width = pt1L.DistanceTo(ptInterSecStiff1);

                        // Centred gusset: half the plate thickness comes off each side; nStiffener
                        // 1 keeps only the first, 2 only the second. Off-centre: 1 keeps the first
                        // less the full plate thickness, 2 keeps the second, other values keep
                        // both with the first reduced.
                        if (fillerData.nGussetPlCentered != 0)
                        {
                            dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2.0;
                            dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2.0;

                            if (fillerData.nStiffener == 1)
                                dStiff2Width = 0;
                            else if (fillerData.nStiffener == 2)
                                dStiff1Width = 0;
                        }
                        else
                        {
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                            }
                            else if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                            else
                            {
                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                            }
                        }
                    }

                }

            }
            catch (Exception)
            {
                // compute with the profile cross section instead of the modeler body
                IAugPolygon3d polyCrossSect = beam1.getProfType().getOuterAugPolygon(true, 1e-4, false, false);
                // Places the section polygon at the cut end and flattens it onto a plane through
                // the origin normal to the reference axis before cutting it with the line.
                polyCrossSect.TransformBy(beam1.getMatSysAsXY2Sys());
                if (end == eBeamEnd.eEndStart)
                    polyCrossSect.TransformBy(beam1.PhysicalCSStart.Matrix3d);
                else
                    polyCrossSect.TransformBy(beam1.PhysicalCSEnd.Matrix3d);

                IPlane plTemp = (IPlane)new planeClass();
                plTemp.CreateFromPointAndNormal(ptOrig, referenceAxis);
                lnTmp.CreateFromVectorAndPoint(ptOrig, beam2FlangeWebNormalInWCS);
                polyCrossSect.orthoProject(plTemp);
                pts = polyCrossSect.IntersectWithCurve((ICurve3d)lnTmp);
                if ((int)pts.Count > 0)
                {
                    Utils.SortPoints(ref pts, pVector);
                    pt1R = pts[0];
                    pt1L = pts[(int)pts.Count - 1];

                    IPoint3d ptInterSecStiff1 = (IPoint3d)new Point3dClass();
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        IVector3d vecRef = pt1R.Subtract(pt1L);
                        double dDist = pt1R.DistanceTo(pt1L) / 2.0;
                        vecRef.Normalize();
                        vecRef.Multiply(-dDist);
                        pt1R.Add(vecRef);
                    }
                    pLeft.CreateFromPointAndNormal(beam0.PhysicalCSMid.Origin, secBeamWebNormalInWCS);
                    pt1R.Project(pLeft, referenceAxis);
                    ptInterSecStiff1.setFrom(pt1R);

                    // The main member sides are approximated by its middle point moved half its
                    // width or depth each way along the flange or web normal; W is used when the
                    // main member Y axis is parallel to the secondary web or flange normal,
                    // otherwise H.
                    IPoint3d zeroPoint = beam0.PhysicalCSMid.Origin;
                    IVector3d beamWebNormalInWCS = beam1.PhysicalCSMid.YAxis;
                    IVector3d beamFlangeNormalInWCS = beam1.PhysicalCSMid.ZAxis;
                    IVector3d XVectorInWCS = beam0.PhysicalCSMid.YAxis;

                    bool bIsXVectorParallelToBeamWeb, bIsYVectorParallelToBeamFlange;
                    bIsXVectorParallelToBeamWeb = XVectorInWCS.IsParallelWith(beamWebNormalInWCS);
                    bIsYVectorParallelToBeamFlange = XVectorInWCS.IsParallelWith(beamFlangeNormalInWCS);

                    double dBeamHeightOrWeb = 0;

                    if (bIsXVectorParallelToBeamWeb || bIsYVectorParallelToBeamFlange)
                        dBeamHeightOrWeb = m_ProfilesData[0].W;
                    else
                        dBeamHeightOrWeb = m_ProfilesData[0].H;

                    IPlane planeTemp = (IPlane)new planeClass();
                    planeTemp.CreateFromPointAndNormal(pt1R, beam0.PhysicalCSMid.XAxis);
                    zeroPoint.orthoProject(planeTemp);

                    IPoint3d pointTemp = (IPoint3d)new Point3dClass();
                    IPoint3d ExtremPt = (IPoint3d)new Point3dClass();
                    pointTemp.setFrom(zeroPoint);
                    ExtremPt.setFrom(zeroPoint);

                    beam2FlangeWebNormalInWCS.Normalize();
                    beam2FlangeWebNormalInWCS.Multiply(dBeamHeightOrWeb / 2.0);
                    pointTemp.Add(beam2FlangeWebNormalInWCS);
                    beam2FlangeWebNormalInWCS.Multiply(-1.0);
                    ExtremPt.Add(beam2FlangeWebNormalInWCS);

                    IPoint3dArray ptOrigins = (IPoint3dArray)new Point3dArrayClass();
                    ptOrigins.Add(ExtremPt);
                    ptOrigins.Add(pointTemp);

                    beam2FlangeWebNormalInWCS.Multiply(-1.0);
                    Utils.SortPoints(ref ptOrigins, pVector);

                    pt1R = ptOrigins[0];
                    pt1L = ptOrigins[1];

                    dStiff1Width = pt1R.DistanceTo(ptInterSecStiff1);
                    dStiff2Width = pt1L.DistanceTo(ptInterSecStiff1);

                    // Same width rules as in the modeler branch above.
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2.0;
                        dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2.0;

                        if (fillerData.nStiffener == 1)
                            dStiff2Width = 0;
                        else if (fillerData.nStiffener == 2)
                            dStiff1Width = 0;
                    }
                    else
                    {
                        if (fillerData.nStiffener == 1)
                        {
                            dStiff2Width = 0;
                            dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                        }
                        else if (fillerData.nStiffener == 2)
                        {
                            dStiff1Width = 0;
                        }
                        else
                        {
                            dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Default EdgeDist for the brace bolts, from the secondary member's profile gauge lines.
        /// It decides which profile axis lies in the gusset plane, finds the farthest gauge point
        /// along the direction from the middle reference axis, and returns its distance from that
        /// axis; when that direction is not parallel to the expected axis it returns half the
        /// distance between two reference axes.
        /// </summary>
        private double computeDistToGaugeLines4Angles()
        {
            double dEdgeDist = 0.0;
            IBeam GussetBeam = (IBeam)Joint.InputObjects[0];
            IBeam CheckedBeam = (IBeam)Joint.InputObjects[1];

            IVector3d GussetOrigBeamXAx = GussetBeam.PhysicalCSStart.XAxis;
            IVector3d CheckedOrigBeamXAx = CheckedBeam.PhysicalCSStart.XAxis;
            IVector3d CheckedStartBeamXAx = CheckedBeam.PhysicalCSStart.XAxis;
            IVector3d CheckedOrigBeamYAx = CheckedBeam.PhysicalCSStart.YAxis;
            IVector3d CheckedOrigBeamZAx = CheckedBeam.PhysicalCSStart.ZAxis;

            ICS3d csOuterChecked;
            eBeamEnd end;
            // Cut system of the secondary member against the main member; the X axis is reversed
            // when the cut is at the end end.
            CheckedBeam.getCutOuterCS(false, GussetBeam, -1, out csOuterChecked, out end);
            if (end == eBeamEnd.eBeamEndEnd)
            {
                CheckedOrigBeamXAx.Multiply(-1.0);
            }
            IPoint3d ptCheckedBeam = csOuterChecked.Origin;
            IVector3d vectPrp;
            // vectPrp is normal to both member axes; CheckedOrigBeamXAx is then replaced by the
            // direction normal to the main axis inside that plane.
            vectPrp = GussetOrigBeamXAx.CrossProduct(CheckedOrigBeamXAx);
            CheckedOrigBeamXAx = GussetOrigBeamXAx.CrossProduct(vectPrp);

            IPlane pXX = (IPlane)new planeClass();
            IPlane pYY = (IPlane)new planeClass();
            pXX.CreateFromPointAndNormal(ptCheckedBeam, CheckedOrigBeamXAx);
            CheckedOrigBeamYAx.Project(pXX);
            // Whether the secondary Y axis, projected onto that plane, is parallel to vectPrp
            // decides which reference axes bound the gauge search below.
            bool bYAxIsParalel = CheckedOrigBeamYAx.IsParallelWith(vectPrp);
            CheckedOrigBeamYAx = CheckedBeam.PhysicalCSStart.YAxis;
            IPoint3dArray asDraftLines = CheckedBeam.getProfType().getDraftLines();

            IPoint3dArray ptArr = (IPoint3dArray)new Point3dArrayClass();
            // Each draft line point is transformed by the profile-to-system matrix and by the
            // member's mid coordinate system.
            for (int i = 0; i < (int)asDraftLines.Count; i++)
            {
                IPoint3d pTemp = asDraftLines[i];

                IMatrix3d mat = CheckedBeam.getMatSysAsXY2Sys();
                pTemp.TransformBy(mat);
                mat = CheckedBeam.PhysicalCSMid.Matrix3d;
                pTemp.TransformBy(mat);
            }
            IVector3d gaugeDir = (IVector3d)new Vector3dClass();
            IPlane plSplit = (IPlane)new planeClass();
            pYY = (IPlane)new planeClass();
            IPoint3d pt, ptTemp;
            CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisMid, out pt, out gaugeDir);

            // Y parallel: the split plane is normal to Z through the left top axis and the
            // direction points to the right top axis. Otherwise the split plane is normal to Y and
            // the direction points to the left bottom axis.
            if (bYAxIsParalel)
            {
                CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisLeftTop, out ptTemp, out gaugeDir);
                plSplit.CreateFromPointAndNormal(ptTemp, CheckedOrigBeamZAx);
                CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisRightTop, out ptTemp, out gaugeDir);
                pYY.CreateFromPointAndNormal(pt, CheckedOrigBeamYAx);
            }
            else
            {
                CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisLeftTop, out ptTemp, out gaugeDir);
                plSplit.CreateFromPointAndNormal(ptTemp, CheckedOrigBeamYAx);
                CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisLeftBottom, out ptTemp, out gaugeDir);
                pYY.CreateFromPointAndNormal(pt, CheckedOrigBeamZAx);
            }
            gaugeDir = ptTemp.Subtract(pt);
            // Gauge points beyond the split plane, if any, give the highest point along the gauge
            // direction; it is moved back onto the section at the middle axis and gaugeDir then
            // runs from it to that axis.
            if ((int)asDraftLines.Count > 0)
            {
                splitGaugePoints(asDraftLines, pt, plSplit, out ptArr);
                if ((int)ptArr.Count > 0)
                {
                getHighestPt(ptArr, gaugeDir, out ptTemp);
                pXX.CreateFromPointAndNormal(pt, CheckedStartBeamXAx);
                ptTemp.Project(pXX, CheckedStartBeamXAx);
                gaugeDir = pt.Subtract(ptTemp);
                }
            }
            
            gaugeDir.Project(pYY);
            bool bRetVal;
            if (!bYAxIsParalel)
                bRetVal = gaugeDir.IsParallelWith(CheckedOrigBeamYAx);
            else
                bRetVal = gaugeDir.IsParallelWith(CheckedOrigBeamZAx);

            // A parallel gaugeDir gives the edge distance as its length; otherwise half the
            // distance between the middle axis and the bounding axis, so 100 gives 50.
            if (bRetVal)
            {
                dEdgeDist = gaugeDir.Length;
            }
            else
            {
                if (bYAxIsParalel)
                    CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisRightTop, out ptTemp, out gaugeDir);
                else
                    CheckedBeam.getRefAxisWCS(eProfRefAxis.RefAxisLeftBottom, out ptTemp, out gaugeDir);
                gaugeDir = ptTemp.Subtract(pt);
                dEdgeDist = gaugeDir.Length;
                dEdgeDist = dEdgeDist * 0.5;
            }
            return dEdgeDist;
        }

        // returns the gauge points that are not on the same side of the plane as the given corner point
        private void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, out IPoint3dArray ptsGaugeSplitted)
        {
            // Keeps only the gauge points that pointsOnSameSideOfPlane places on the opposite side
            // from the corner point.
            ptsGaugeSplitted = (IPoint3dArray)new Point3dArrayClass();
            int lg = (int)ptsGauge.Count;
            for (int i = 0; i < lg; i++)
            {
                IPoint3d ptGauge = ptsGauge[i];
                bool bSameSideOfplane;

                pointsOnSameSideOfPlane(plSplit, ptKLowLeft, ptGauge, out bSameSideOfplane);
                if (!bSameSideOfplane)
                    ptsGaugeSplitted.Add(ptGauge);

            }
        }

        /// <summary>
        /// Drops both points onto the plane and compares the two offset vectors; codirectional
        /// within 1e-3 counts as the same side.
        /// </summary>
        private void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
        {
            IVector3d vecPt1, vecPt2;

            IPoint3d PtA = (IPoint3d)new Point3dClass();
            IPoint3d PtB = (IPoint3d)new Point3dClass();

            PtA.setFrom(pt1);
            PtB.setFrom(pt2);
            PtA.orthoProject(plane);
            PtB.orthoProject(plane);

            vecPt1 = pt1.Subtract(PtA);
            vecPt2 = pt2.Subtract(PtB);

            if (vecPt1.IsCodirectionalWithTol(vecPt2, 1e-3))
            {
                bPointsOnSameSide = true;
                return;
            }
            bPointsOnSameSide = false;
        }

        /// <summary>
        /// Copies the points so sorting leaves the caller's array as it was, sorts along the vector
        /// and returns the first. The array must not be empty; the caller checks its count first.
        /// </summary>
        private void getHighestPt(IPoint3dArray points, IVector3d vector, out IPoint3d ptHighest)
        {
            ptHighest = (IPoint3d)new Point3dClass();

            IPoint3dArray ptTmp = (IPoint3dArray)new Point3dArrayClass();
            for (int i = 0; i<(int)points.Count; i++)
            {
                IPoint3d pt = points[i];
                IPoint3d ptRev = (IPoint3d)new Point3dClass();
                ptRev.setFrom(pt);
                ptTmp.Add(ptRev);
            }

            Utils.SortPoints(ref ptTmp, vector);

            ptHighest = ptTmp[0];
        }

        /// <summary>
        /// Splits the column bolt rows into a moment group and a shear group and returns the
        /// distance between their centroids. Four bolts at 80: positions 0, 80, 160, 240 average
        /// 120; bolts at 0 and 80 form the moment group with centroid 40, those at 160 and 240 the
        /// shear group 40 from the last, so the distance is 240 − 40 − 40 = 160. Counts come back
        /// doubled for two columns: 4 and 4.
        /// </summary>
        private void computeBoltData4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern, out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts)
        {
            dfDistBtwWeightCenters = 0.0;
            nNumberOfMomentCapableBolts = 0;
            nNumberOfShearCapableBolts = 0;

            // Holds at most 20 spacings, which fits patterns of up to 21 rows.
            double[] pI2 = new double[20];

            int nNumberOfRows = BoltPattern.IntermedDistRows.Length - 1; // because include also the reference distance = edge distance

            // the total distance between the first and the last bolt
            double dfTotalDistBetweenBolt = 0.0;
            // Entries 1 to Length − 2 are spacings between bolts; the first and last entries are
            // edge distances and are left out of the total.
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                pI2[i - 1] = BoltPattern.IntermedDistRows[i];
                dfTotalDistBetweenBolt = dfTotalDistBetweenBolt + BoltPattern.IntermedDistRows[i];
            }

            double dOrigin = 0.0;
            double dTemp = 0.0;
            // Sums bolt positions measured from the first bolt; divided by the row count this is
            // their mean position.
            for (int i = 0; i < nNumberOfRows - 1; i++)
            {
                dOrigin = dOrigin + pI2[i] + dTemp;
                dTemp = dTemp + pI2[i];
            }
            dOrigin = dOrigin / nNumberOfRows;

            // determine the tension area or part
            double dDistTemp = 0.0;
            double dPreviousDistTemp = 0.0;
            bool bFirstThirdPointHasToShared = false;
            dTemp = 0.0;
            // Finds the first bolt at or past the mean; the bolts before it form the moment group
            // and dDistTemp ends as the sum of their positions.
            for (int i = 0; i <= nNumberOfRows - 2; i++)
            {
                dPreviousDistTemp = dDistTemp;
                dDistTemp = dDistTemp + pI2[i] + dTemp;
                dTemp = dTemp + pI2[i];
                if (dTemp > dOrigin || Utils.Equals(dTemp, dOrigin))
                {
                    dDistTemp = dPreviousDistTemp;
                    nNumberOfMomentCapableBolts = (i + 1); // the first bolt is one!!!
                    // When the crossing bolt lies exactly on the boundary it is shared, and the
                    // shear group loses one bolt.
                    if (Utils.Equals(dTemp, dDistTemp))
                    {
                        bFirstThirdPointHasToShared = true;
                        break;
                    }
                    break;
                }
            }

            dDistTemp = dDistTemp / nNumberOfMomentCapableBolts;
            double dDistTemp2 = 0.0;
            dTemp = 0.0;
            nNumberOfShearCapableBolts = nNumberOfRows - nNumberOfMomentCapableBolts;
            if (bFirstThirdPointHasToShared == true)
                nNumberOfShearCapableBolts--;

            // Sums the distances of the shear group bolts from the last bolt, giving their
            // centroid after the division.
            for (int i = nNumberOfRows - 2; i >= nNumberOfShearCapableBolts; i--)
            {
                dDistTemp2 = dDistTemp2 + pI2[i] + dTemp;
                dTemp = dTemp + pI2[i];
            }
            dDistTemp2 = dDistTemp2 / nNumberOfShearCapableBolts;
            dfDistBtwWeightCenters = dfTotalDistBetweenBolt - dDistTemp - dDistTemp2;

            // The pattern has two columns, so each row count is doubled to give the number of
            // bolts.
            nNumberOfMomentCapableBolts = nNumberOfMomentCapableBolts * 2; // the total number of bolt is ...
            nNumberOfShearCapableBolts = nNumberOfShearCapableBolts * 2;   // ... two time what we compute here.
        }

        /// <summary>
        /// Switches the brace bolt and distance parameters to situation values and reads the
        /// diameter and distance into fillerData again.
        /// </summary>
        private void setSituationPresizeValues(ref JointFillerData fillerData)
        {
            Utils.useSituationParameter(m_joint, "GDBoltsStandard");
            Utils.useSituationParameter(m_joint, "GDBoltsMaterial");
            Utils.useSituationParameter(m_joint, "GDBoltsSet");
            Utils.useSituationParameter(m_joint, "GDDiameter");
            Utils.useSituationParameter(m_joint, "DistBtwBeams");


            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter",
                    (double)(ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")));
            fillerData.dDistBtwBeams = (double)Utils.getJointParameter(m_joint, "DistBtwBeams", 20.0);
        }

        /// <summary>
        /// Loads the design settings: configuration defaults, each overridden by the value stored
        /// on the joint (stored first when missing), then mapped to enumerations. It also sets the
        /// design system and FEXX, fills the per-case force arrays, builds profile data for both
        /// members and picks the plate material.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sFEXX;
            int nNAStandard;
            int nUFLType;
            int nMomentType;
            int nBoltThreadCondition;
            AstorJointsCalculation.Instance.getConfigurationData(1, out sFEXX,
                out nNAStandard, out m_nDefaultUniformLoad, out nUFLType, out nMomentType, out m_nBoltCheckMethod);
            nNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", 
                nNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad",
                m_nDefaultUniformLoad);
            nUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType",
                nUFLType);
            sFEXX = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sFEXX);
            nBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(
                m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(
                m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // In each of these choices 0 maps to the first enumeration value and any other value
            // to the second.
            if (nBoltThreadCondition == 0)
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            else
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;

            if (nConclusionReportFormat == 0)
                m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            else
                m_ConclusionReportFormat = eTextReportFormat.eShortFormat;

            if (nNAStandard == 0)
                m_NAStandard = NAStandard.LRFD;
            else
                m_NAStandard = NAStandard.ASD;

            if (nReportFormat == 0)
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            else
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;

            // Metric is set before Utils.getDesignSystem, which receives the value by ref and may
            // change it.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(Joint, ref m_DesignSystem);

            m_dfFEXX = Utils.getFEXXValue(sFEXX);
            bool bUseDesignedTorsors;
            int nCaseNumber = 1;
            // AutomaticValues defaults to 0 with detailed torsors and 1 otherwise; a stored value
            // takes precedence.
            bUseDesignedTorsors = Joint.UseDetailedTorsors;
            if (true == bUseDesignedTorsors)
                nCaseNumber = 0;
            nCaseNumber =
                (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nCaseNumber);

            double dParameterA, dParameterB, dUniformLoadEffort;
            IBeam pReferenceBeam = (IBeam)Joint.InputObjects[0];
            IBeam pSecondaryBeam = (IBeam)Joint.InputObjects[1];
            Utils.getBeamUniformLoadEffort(pReferenceBeam, pSecondaryBeam, m_NAStandard,
                out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out dParameterA, out dParameterB, out dUniformLoadEffort);

            // Automatic mode: one case whose axial force is the uniform load effort of the two
            // members, with V = 0.
            if (1 == nCaseNumber)
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_sCaseName = new string[1];

                m_dfV[0] = 0.0;
                m_dfP[0] = dUniformLoadEffort;
            }
            else
            {
                bShowLoadCaseName = true;

                double[] pTmp = null;

                // Otherwise the forces come from the joint's loading cases; a single case whose
                // name starts with SimpleMax is shown without its name.
                Utils.computeTheEfforts(Joint, Joint.GetJointNSAModuleLoadingCases(this), Joint.UseDetailedTorsors,
                    out pTmp, out m_dfP, out m_dfV, out m_sCaseName, 1);

                if (m_sCaseName.Length == 1)
                {
                    if (m_sCaseName[0].StartsWith("SimpleMax"))
                    {
                        bShowLoadCaseName = false;
                    }
                }
            }

            IBeam beamL = (IBeam)Joint.InputObjects[0];
            IBeam beamR = (IBeam)Joint.InputObjects[1];

            eBeamEnd end;
            // Cut system of the secondary member; its origin places the secondary member's profile
            // data, while the main member uses the members' intersection point.
            beamR.getCutOuterCS(true, beamL, -1, out m_JointCS, out end);

            IPoint3d jointPoint;
            Utils.getIntersectionPoint((IAstObjectsArr)Joint.InputObjects, out jointPoint);

            m_ProfilesData = new ProfileData[2];
            m_ProfilesData[0] = new ProfileData(beamL, jointPoint);
            m_ProfilesData[1] = new ProfileData(beamR, m_JointCS.Origin);
            
            // Default plate material; in a check pass it is replaced by the material of the first
            // created object whose role name starts with Gusset.
            m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            if (bUsedForChecking == true)
            {
                for (int i = 0; i < (int)Joint.CreatedObjects.Count; i++)
                    if (Joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Gusset"))
                    {
                        m_PlateMaterial = new Material(((EqualPartObject)(Joint.CreatedObjects[i])).Material.ToString());
                        break;
                    }
            }

        }

        /// <summary>
        /// Builds the gusset outline. The origin lies on the secondary member axis, offset from the
        /// main member face by a distance that depends on the angle between the members. Top and
        /// bottom points sit half the secondary depth, or width when rotated, either side, the top
        /// nearer the face. Each chamfer case then projects corners onto the face and extends them
        /// by the gusset length and projections.
        /// </summary>
        IAugPolygon3d CalculateGussetPoly(JointFillerData fillerData, out IPoint3d ptOrigin, 
            out IVector3d referenceAxis, out IVector3d gussetHeightAxis)
        {
            IBeam beamL = (IBeam)Joint.InputObjects[0];
            IBeam beamR = (IBeam)Joint.InputObjects[1];

            // get midle of the flange - assuming faces are parallel planes
            IPlane plFaceLeft;
            Utils.getBeamFacePlane(beamL, beamR, out plFaceLeft);
            
            // get secondary beam axis
            Utils.getAxisDirWithRefPoint(plFaceLeft.PointOnPlane,
                beamR, out referenceAxis);

            bool bPlateRotated;
            Utils.isMainBeamRotated(beamR, beamL, out bPlateRotated);
            gussetHeightAxis = (IVector3d)new Vector3dClass();

            if (!bPlateRotated)
            {
                gussetHeightAxis.setFrom(beamR.PhysicalCSMid.ZAxis);
            }
            else
            {
                gussetHeightAxis.setFrom(beamR.PhysicalCSMid.YAxis);
            }

            ICS3d mainBeamCS;
            mainBeamCS = beamL.getCSAtPoint(plFaceLeft.PointOnPlane);

            // find angle between beams
            double dDepartureAngle = beamL.PhysicalCSMid.XAxis.GetAngle(referenceAxis);
            if (dDepartureAngle > Math.PI)
                dDepartureAngle = referenceAxis.GetAngle(beamL.PhysicalCSMid.XAxis);

            // if fDepartureAngle = 90 then lg = fDist6
            // else if < 90 then lg = fDist6 / sin(fDepartureAngle) + secBeamDim/2 / tan(fDepartureAngle)
            // else if > 90 then lg = fDist6 / sin(pi-fDepartureAngle) + beamDim/2 / tan(pi-fDepartureAngle)
            double dfDist = 0;
            double dSecondaryBeamSize = 0;
            if (!bPlateRotated)
            {
                dSecondaryBeamSize = m_ProfilesData[1].H;
            }
            else
            {
                dSecondaryBeamSize = m_ProfilesData[1].W;
            }

            // Offset of the origin from the face: DistBtwBeams at 90°, otherwise DistBtwBeams/sin
            // θ plus half the secondary size over tan θ, with θ taken below 90°. DistBtwBeams 20,
            // θ = 60° and size 200 give 23.1 + 57.7 = 80.8.
            if (dDepartureAngle == Math.PI / 2)
            {
                dfDist = fillerData.dDistBtwBeams;
            }
            else
            {
                if (dDepartureAngle < Math.PI / 2)
                {
                    dfDist = (fillerData.dDistBtwBeams / Math.Sin(dDepartureAngle)) +
                            (dSecondaryBeamSize / (2.0 * Math.Tan(dDepartureAngle)));
                }
                else if (dDepartureAngle > Math.PI / 2)
                {
                    dfDist = (fillerData.dDistBtwBeams / Math.Sin(
                        Math.PI - dDepartureAngle)) +
                            ((dSecondaryBeamSize / (2.0 * Math.Tan(Math.PI - dDepartureAngle))));
                }
            }

            // get intersection point between newly build plane and
            // reference beam axis

            Utils.movePoint(plFaceLeft.PointOnPlane, referenceAxis, dfDist, out ptOrigin);

            // the secondary beam is drawn from origin (dfDist) to origin/2
            // then from origin to -origin/2
            IPoint3d TopPt, BottomPt;

            Utils.movePoint(ptOrigin, gussetHeightAxis, dSecondaryBeamSize / 2.0, out TopPt);
            Utils.movePoint(ptOrigin, gussetHeightAxis, -dSecondaryBeamSize / 2.0, out BottomPt);

            // get the closest point



            IPlane plAux2, plAux3;
            IVector3d vecReference;

            IPlane plAux;

            IVector3d planeVector;
            IPoint3d ptTmp1, ptTmp2;

            double dPlateWeldLength;

            // The point nearer the face becomes TopPt and sets the height direction; the points
            // are swapped when the bottom one is nearer.
            if (plFaceLeft.get_DistanceTo(TopPt) < plFaceLeft.get_DistanceTo(BottomPt))
                gussetHeightAxis = TopPt.Subtract(ptOrigin);
            else
            {
                gussetHeightAxis = BottomPt.Subtract(ptOrigin);
                ptTmp1 = (IPoint3d)new Point3dClass();
                ptTmp1.setFrom(TopPt);
                TopPt.setFrom(BottomPt);
                BottomPt.setFrom(ptTmp1);
            }

            // now the origin of the profile has 
            // orig, secondary beam height direction, reference beam direction
            // re-define profile points
            IPlane plOrigin = (IPlane)new planeClass();

            plOrigin.CreateFromPointAndNormal(ptOrigin, referenceAxis);
            // Direction in the face plane across the gusset height; the face normal projected onto
            // the plane normal to it becomes the direction used to drop points onto the face.
            IVector3d avPlateCenter2Corner = gussetHeightAxis.CrossProduct(plFaceLeft.Normal);

            plAux3 = (IPlane)new planeClass();
            plAux3.CreateFromPointAndNormal(beamL.PhysicalCSMid.Origin, avPlateCenter2Corner);


            IVector3d avPlateCenter2CornerProj = (IVector3d)new Vector3dClass();
            avPlateCenter2CornerProj.setFrom(plFaceLeft.Normal);

            avPlateCenter2CornerProj.Project(plAux3);

            // Direction along which Projection3 moves the lower face point.
            vecReference = referenceAxis.CrossProduct(gussetHeightAxis).CrossProduct(plFaceLeft.Normal);

            dPlateWeldLength = 0.0;
            // Gusset length along the secondary member: the bolt rows, so 35 + 2·70 + 35 = 210 for
            // three lines, or WeldLength when there are no lines.
            if (fillerData.nGDNoLines != 0)
            {
                dPlateWeldLength = dPlateWeldLength + fillerData.dDistBoltDiag +
                    (fillerData.nGDNoLines - 1) * fillerData.dIntermedDistLines + fillerData.dDistBoltGusset;
            }
            else
            {
                dPlateWeldLength = dPlateWeldLength + fillerData.dWeldLength;
            }


            IAugPolygon3d outerPoly = (IAugPolygon3d)new AugPolygon3dClass();

            switch (fillerData.nChamfer)
            {
                // Four corners: top on the face, the point where the three planes meet, a point
                // displaced along the face, and the projected lower point. When the planes do not
                // yield a point the outline stays empty.
                case 0:
                    {
                        IPoint3d pt1 = (IPoint3d)new Point3dClass();
                        pt1.setFrom(BottomPt);
                        Utils.movePoint(pt1, vecReference, -fillerData.dProjection3, out pt1);
                        pt1.Project(plFaceLeft, avPlateCenter2CornerProj);

                        // The origin plane moves by the gusset length, so the outer corners sit at
                        // the end of the bolts or weld.
                        plOrigin.Translate(dPlateWeldLength);

                        TopPt.Project(plOrigin, referenceAxis);
                        BottomPt.Project(plOrigin, referenceAxis);

                        Utils.movePoint(TopPt, gussetHeightAxis, fillerData.dProjection1, out TopPt);
                        Utils.movePoint(BottomPt, gussetHeightAxis, -fillerData.dProjection2, out BottomPt);
                        TopPt.Project(plFaceLeft, avPlateCenter2CornerProj);

                        plAux2 = (IPlane)new planeClass();
                        plAux2.CreateFromPointAndNormal(TopPt, vecReference);


                        IPoint3d pt2 = (IPoint3d)new Point3dClass();
                        pt2.setFrom(BottomPt);
                        pt2.Project(plAux2, referenceAxis);

                        plAux = (IPlane)new planeClass();
                        plAux.CreateFromPointAndNormal(BottomPt, avPlateCenter2CornerProj);

                        // compute the bottom of the secondary profile = intersection between of the 3 planes plAux2, plAux and plPrimary
                        IPlane plPrimary = (IPlane)new planeClass();
                        plPrimary.CreateFromPointAndNormal(plFaceLeft.PointOnPlane, avPlateCenter2Corner);

                        BottomPt.setFrom(TopPt);
                        if (plAux2.intersectWithPlanes(plPrimary, plAux, out BottomPt) == 0)
                        {
                            IPoint3d asPointAux;
                            Utils.movePoint(pt1, avPlateCenter2CornerProj, BottomPt.DistanceTo(TopPt), out asPointAux);

                            // With an end plate the face plane moves by its thickness, so the
                            // face-side vertices lie on the plate instead of on the member.
                            if (fillerData.nCreateEndPlatePg9 != 0)
                            {
                                plFaceLeft.Translate(fillerData.dThicknessPg9);
                                TopPt.Project(plFaceLeft, avPlateCenter2CornerProj);
                                pt1.Project(plFaceLeft, avPlateCenter2CornerProj);
                            }

                            outerPoly.AppendVertex(TopPt);
                            outerPoly.AppendVertex(BottomPt);
                            outerPoly.AppendVertex(asPointAux);
                            outerPoly.AppendVertex(pt1);
                        }
                    }
                    break;
                // Five corners: face top, outer top, outer bottom, chamfer corner and face bottom.
                // Chamfer 2 moves the bottom corner along the reference axis onto the chamfer
                // plane, chamfer 1 projects it orthogonally.
                case 1:
                case 2:
                    {
                        IPoint3d pt1 = (IPoint3d)new Point3dClass();
                        pt1.setFrom(BottomPt);
                        Utils.movePoint(pt1, vecReference, -fillerData.dProjection3, out pt1);
                        pt1.Project(plFaceLeft, avPlateCenter2CornerProj);

                        plOrigin.Translate(dPlateWeldLength);

                        TopPt.Project(plOrigin, referenceAxis);
                        BottomPt.Project(plOrigin, referenceAxis);

                        Utils.movePoint(TopPt, gussetHeightAxis, fillerData.dProjection1, out TopPt);
                        Utils.movePoint(BottomPt, gussetHeightAxis, -fillerData.dProjection2, out BottomPt);

                        IPoint3d pt2 = (IPoint3d)new Point3dClass();
                        pt2.setFrom(TopPt);
                        pt2.Project(plFaceLeft, avPlateCenter2CornerProj);

                        plAux3 = (IPlane)new planeClass();
                        plAux3.CreateFromPointAndNormal(pt1, vecReference);

                        IPoint3d pt3 = (IPoint3d)new Point3dClass();
                        pt3.setFrom(BottomPt);

                        if (fillerData.nChamfer == 2) // type 2
                            pt3.Project(plAux3, referenceAxis);
                        else                        // type 1
                            pt3.orthoProject(plAux3);

                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            plFaceLeft.Translate(fillerData.dThicknessPg9);

                            pt2.Project(plFaceLeft, avPlateCenter2CornerProj);
                            pt1.Project(plFaceLeft, avPlateCenter2CornerProj);
                        }

                        outerPoly.AppendVertex(pt2);
                        outerPoly.AppendVertex(TopPt);
                        outerPoly.AppendVertex(BottomPt);
                        outerPoly.AppendVertex(pt3);
                        outerPoly.AppendVertex(pt1);
                    }
                    break;
                // Four corners: outer top and bottom and their projections onto the face along the
                // main member axis.
                case 3:
                    {
                        plOrigin.Translate(dPlateWeldLength);

                        TopPt.Project(plOrigin, referenceAxis);
                        BottomPt.Project(plOrigin, referenceAxis);

                        Utils.movePoint(TopPt, gussetHeightAxis, fillerData.dProjection1, out TopPt);
                        Utils.movePoint(BottomPt, gussetHeightAxis, -fillerData.dProjection2, out BottomPt);

                        IPoint3d projTopPt = (IPoint3d)new Point3dClass();
                        IPoint3d projBottom = (IPoint3d)new Point3dClass();
                        projTopPt.setFrom(TopPt);
                        projBottom.setFrom(BottomPt);

                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            plFaceLeft.Translate(fillerData.dThicknessPg9);
                        }

                        projTopPt.Project(plFaceLeft, beamL.PhysicalCSMid.XAxis);
                        projBottom.Project(plFaceLeft, beamL.PhysicalCSMid.XAxis);

                        outerPoly.AppendVertex(TopPt);
                        outerPoly.AppendVertex(projTopPt);
                        outerPoly.AppendVertex(projBottom);
                        outerPoly.AppendVertex(BottomPt);
                    }
                    break;
                // Like cases 1 and 2, but the chamfer corner lies LowerWidth from the face bottom
                // point along the face.
                case 4:
                    {
                        IPoint3d pt1 = (IPoint3d)new Point3dClass();
                        pt1.setFrom(BottomPt);
                        Utils.movePoint(pt1, vecReference, -fillerData.dProjection3, out pt1);
                        pt1.Project(plFaceLeft, avPlateCenter2CornerProj);

                        plOrigin.Translate(dPlateWeldLength);

                        TopPt.Project(plOrigin, referenceAxis);
                        BottomPt.Project(plOrigin, referenceAxis);

                        Utils.movePoint(TopPt, gussetHeightAxis, fillerData.dProjection1, out TopPt);
                        Utils.movePoint(BottomPt, gussetHeightAxis, -fillerData.dProjection2, out BottomPt);

                        IPoint3d pt2 = (IPoint3d)new Point3dClass();
                        pt2.setFrom(TopPt);
                        pt2.Project(plFaceLeft, avPlateCenter2CornerProj);

                        plAux3 = (IPlane)new planeClass();
                        plAux3.CreateFromPointAndNormal(pt1, vecReference);

                        IPoint3d pt3 = (IPoint3d)new Point3dClass();
                        pt3.setFrom(BottomPt);
                        Utils.movePoint(pt1, avPlateCenter2CornerProj, fillerData.dLowerWidth, out pt3);

                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            plFaceLeft.Translate(fillerData.dThicknessPg9);

                            pt2.Project(plFaceLeft, avPlateCenter2CornerProj);
                            pt1.Project(plFaceLeft, avPlateCenter2CornerProj);
                        }

                        outerPoly.AppendVertex(pt2);
                        outerPoly.AppendVertex(TopPt);
                        outerPoly.AppendVertex(BottomPt);
                        outerPoly.AppendVertex(pt3);
                        outerPoly.AppendVertex(pt1);
                    }
                    break;

                // Any other chamfer value leaves the outline empty.
                default:
                    break;
            }

            return outerPoly;
        }

    }

}
