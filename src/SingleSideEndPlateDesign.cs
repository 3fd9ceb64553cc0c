/*
 * Checks and presizes a one-sided bolted end plate that joins a secondary member (input object 1)
 * to a main member (input object 0), and is exposed through COM to the host's joint-design
 * interfaces. CheckJoint and PresizeJoint both start with setDefaultValues, which loads the
 * standard, report options, per-load-case forces and both members' profile data into fields.
 * Before branching they call computeJointSituation, which chooses between a beam-to-beam path and
 * a column-flange path. Checking runs bolt, plate, coped-web, weld, axial or column checks for
 * each load case against the current joint parameters. Presizing also steps up bolt diameter,
 * plate thickness and weld sizes, writes them back as joint parameters, and repeats every check
 * when the plate thickness changed. Each pass builds one report and writes a conclusion text file
 * plus an RTF or HTML detailed file.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NAJointDesign
{
    /// <summary>
    /// The fixed GUID and ComVisible attribute let COM clients reach this class under a stable
    /// class id. The two interfaces are the contract the host uses to ask for pages, checks and
    /// presizing.
    /// </summary>
    [Guid("5201C057-819C-4523-824E-18C1F40B0DB4")]
    [ComVisible(true)]
    public class SingleSideEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Unit-aware formatter used for report text. GenerateReportDescription creates a new one,
        /// and GenericString returns it, so it is null until the first report has been started.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        #region Private members
        /// <summary>
        /// Host joint. Throughout the class InputObjects[0] is taken as the main member and
        /// InputObjects[1] as the secondary member. All design parameters are read from it and
        /// written back to it by name.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// The dialogs are handed to the host only as window handles. They are kept in fields so
        /// that FreeUserPages and FreeUserTorsorsPage can dispose them once the host is done with
        /// them.
        /// </summary>
        NAStandardDlg m_pSettingsPage;
        TorsorsDlg m_pTorsorsPage;
        SimpleTorsorsDlg m_SimpleTorsorsPage;
        /// <summary>
        /// setDefaultValues refreshes these fields on every run. The LRFD or ASD choice picks the
        /// weld-size formula used during presize and the report subtitle.
        /// </summary>
        NAStandard m_NAStandard;
        DesignSystem m_DesignSystem;
        /// <summary>
        /// Thread condition and report options are decoded in setDefaultValues from integer module
        /// data. In each case the value 0 selects the first enum member assigned there.
        /// </summary>
        eBoltThreadCondition m_BoltThreadCondition;
        eDetailedReportFormat m_DetailedReportFormat;
        eTextReportFormat m_ConclusionReportFormat;
        eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// setDefaultValues fills this from configuration and then sets it to 0, so it is 0 after
        /// every run.
        /// </summary>
        int m_nBoltCheckMethod;

        /// <summary>
        /// Resistances of the secondary member under uniform load, returned by
        /// getBeamUniformLoadEffort. When forces are automatic, one of them becomes the single load
        /// case's shear or moment.
        /// </summary>
        double m_dfMPlastic;
        double m_dfMElastic;
        double m_dfTRPlastic;
        double m_dfTRElastic;
        double m_dfVR;

        /// <summary>
        /// Per-load-case arrays that share a single index, called nTorsorsIndex or countLC, holding
        /// the case name, shear V, axial force P and moment M. Every load-case loop runs to
        /// m_sCaseName.Length, so the value arrays must be at least that long.
        /// </summary>
        string[] m_sCaseName;
        double[] m_dfV;
        double[] m_dfP;
        double[] m_dfM;
        double[] m_dfP_proj;        // force projected on bracket plane
        double[] m_dfV_proj;        // force projected on bracket plane
        /// <summary>
        /// Weld metal strength taken from the electrode name. Both minimum weld thickness formulas
        /// divide by it.
        /// </summary>
        double m_dfFEXX;
        /// <summary>
        /// Plate material. The default material is used unless a check run finds a created object
        /// whose role is "Endplate".
        /// </summary>
        Material m_PlateMaterial;
        /// <summary>
        /// Nothing in the shown code reads it; it is only stored and returned through the
        /// RecalculateSimpleMaxTorsor property.
        /// </summary>
        int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// With automatic forces, 0 takes the single case's shear from m_dfVR. Any other value
        /// takes it from the plastic or elastic uniform-load resistance, chosen by the UFL type.
        /// </summary>
        int m_nDefaultUniformLoad;
        /// <summary>
        /// Added to the bolt diameter to get each hole size in getBoltPattern.
        /// </summary>
        double m_dfHoleTolerance;
        #region Joint parameters
        /// <summary>
        /// Plate thickness in use. The presize plate methods grow it one step at a time, and the
        /// bolt, weld and column checks read it as a layer thickness.
        /// </summary>
        private double m_dfPlateThickness;
        private double m_dfBoltDiameter;
        /// <summary>
        /// Cope sizes at the connected end. computeCopeData measures them from the model, and
        /// computeCopeData4Presize derives them from parameters. Weld lengths and the coped web
        /// check read them, and checkCopedBeamWebStrength can reset them to zero.
        /// </summary>
        private double m_dfTopCopeLength;
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeLength;
        private double m_dfBottomCopeDepth;
        private double m_dfSecBeamMinHeight;
        private double m_dfPlateClearance;
        /// <summary>
        /// In a check run, plate height and width come from the grayed joint parameters. In presize
        /// they are computed, and getWeldLengths4Presize always recomputes the height.
        /// </summary>
        private double m_dfPlateHeight;
        private double m_dfPlateWidth;
        /// <summary>
        /// Filled by getWeldLengths4Presize and consumed by the weld checks. The web value has
        /// already been doubled when it is stored.
        /// </summary>
        private double m_dfWeldLengthOnFlange;
        private double m_dfWeldLengthOnWeb;
        #endregion
        /// <summary>
        /// The presize plate methods set this when they change the plate thickness. The two presize
        /// joint methods repeat their whole pass while it is true.
        /// </summary>
        bool m_bRedoAllChecking;
        /// <summary>
        /// Chooses the column-flange path over the beam-to-beam path. Only computeJointSituation
        /// assigns it.
        /// </summary>
        private bool m_bColumnFlange_BeamSituation;
        /// <summary>
        /// Written by computeBoltData4ColumnFlange_BeamSituation. A positive value switches
        /// computeJointSituation to the column-flange path, and the value is also passed to the
        /// moment end-plate bolt check.
        /// </summary>
        private double m_dfBoltFlangeDist;
        /// <summary>
        /// Distance the plate bends over on the moment side. It is chosen by the sign of the moment
        /// and used by the column-flange plate checks.
        /// </summary>
        private double m_dfPlateBendingLength;
        private double m_dfDefaultWeldThickness;
        /// <summary>
        /// Weld sizes listed in the report. GenerateReportDescription clears the list, the weld
        /// methods add entries only for load case 0, and NAUtils.addWeldsThickness prints it.
        /// </summary>
        List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Index 0 describes the main member and index 1 the secondary member. setDefaultValues
        /// builds the array, so every method that indexes it depends on that method having run
        /// first.
        /// </summary>
        private ProfileData[] m_ProfilesData;
        #endregion

        #region General NSAStressAppModule methods
        /// <summary>
        /// Seeds every field so the object is in a defined state before setDefaultValues runs. Most
        /// of these values are replaced from module data and model geometry at the start of each
        /// check or presize.
        /// </summary>
        public SingleSideEndPlateDesign()
        {
            m_dfTopCopeLength = 0.0;
            m_dfTopCopeDepth = 0.0;
            m_dfBottomCopeLength = 0.0;
            m_dfBottomCopeDepth = 0.0;
            m_dfSecBeamMinHeight = 200.0;
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_nBoltCheckMethod = 0;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_dfMPlastic = m_dfMElastic = 0;
            // The placeholder 50 for the resistances and 0 for the moments last only until
            // getBeamUniformLoadEffort overwrites them.
            m_dfTRPlastic = m_dfTRElastic = m_dfVR = 50;
            m_dfMPlastic = m_dfMElastic = 0.0;
            // Each array starts with one slot so that code indexing load case 0 is valid before
            // forces are loaded.
            m_dfV = new double[1]; m_dfP = new double[1]; m_dfM = new double[1];
            m_dfP_proj = new double[1]; m_dfV_proj = new double[1];
            m_sCaseName = new string[1];
            m_nDefaultUniformLoad = 0;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_dfHoleTolerance = 0.0;
            m_dfPlateThickness = 10.0;
            m_dfBoltDiameter = 16.0;
            m_dfPlateWidth = 200.0;
            m_bRedoAllChecking = false;
            m_dfWeldLengthOnFlange = 0.0;
            m_dfWeldLengthOnWeb = 0.0;
            m_bColumnFlange_BeamSituation = false;
            m_dfBoltFlangeDist = 0.0;
            m_dfPlateBendingLength = 0.0;
            m_dfDefaultWeldThickness = 0.0;
            m_WeldsThickness = new List<WeldInfo>();
        }

        ~SingleSideEndPlateDesign()
        {
        }

        // INodeStressAppModule Interface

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

        /// <summary>
        /// Fixed display name reported to the host.
        /// </summary>
        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

        /// <summary>
        /// The setter discards its value, and the getter always returns the same text.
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
        /// Export is not supported. The unknown status matches bExportAvailable being false in
        /// GetProcessingModes.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Does nothing when no joint is attached. Otherwise the shared initializer receives both
        /// the joint and this module, because module data is stored per module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            Utils.InitializeNAJointDesignData(m_joint, this);

        }

        /// <summary>
        /// Disposes the settings and forces dialogs created by GetUserSettingsPages and
        /// GetUserPages, then clears the fields so that a second call does nothing.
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
        /// Disposes the simple forces page created by GetUserTorsorsPage, following the same
        /// dispose-and-clear pattern.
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
        /// Always reports success with the same feature key.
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
        /// The empty names match import and export being reported as unavailable.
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
        /// Builds the report path from the joint's per-module output name, using the same
        /// extensions the report generators write. The quick report is always the .txt file.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            // Reads ReportFormat, initialising it from the configured default when missing. The
            // value is 0 for RTF and anything else for HTML. As a side effect the method also
            // updates m_DetailedReportFormat so later report writing agrees with the name returned
            // here.
            int format = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (format == 0)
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
        /// Check and presize are always offered and import/export never are. Only load-case use
        /// depends on stored data.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;
            try
            {
                // An AutomaticValues value of 0 means forces come from load cases, which is also
                // the branch setDefaultValues takes for any value other than 1.
                bUseLoadCasesAvailable = (int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0;
            }
            catch (Exception)
            {
                // If the value cannot be read, it is stored as 1 (automatic forces), while this
                // call still reports load cases as usable.
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// The forces dialog has two variants, picked by the joint situation. The situation depends
        /// on profile data and bolt levels, so setDefaultValues and computeJointSituation must run
        /// before the dialog is built.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            bool dummyForced;
            setDefaultValues(true, out dummyForced);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
            {
                m_pTorsorsPage = new TorsorsDlg(false);
            }
            else
            {
                m_pTorsorsPage = new TorsorsDlg(true);
            }
            m_pTorsorsPage.setJoint(this);
            // The host receives the dialog as a window handle on a rule page created by the joint.
            RulePage newPage = m_joint.CreateRulePage();
            newPage.title = 88136;
            newPage.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(newPage);
        }

        /// <summary>
        /// Unlike the forces pages, the settings page has only one variant, so it needs no
        /// situation data and does not load defaults first.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_pSettingsPage = new NAStandardDlg(true);
            m_pSettingsPage.setJoint(this);
            RulePage newPage = m_joint.CreateRulePage();
            newPage.title = 88140;
            newPage.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(newPage);
        }

        /// <summary>
        /// Same order of setup as GetUserPages. The host supplies the page object, and only its
        /// window handle is filled in here.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            bool dummyForced;
            setDefaultValues(true, out dummyForced);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
            {
                m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            }
            else
            {
                m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            }
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        /// <summary>
        /// Import is not supported, matching bImportAvailable being false.
        /// </summary>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Needs exactly two input objects; with any other count it returns unknown without writing
        /// report files. Passing true to setDefaultValues takes plate material, height and width
        /// from what is already modelled, rather than computing them.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            if (m_joint.InputObjects.Count != 2)
                return status;

            bool dummyForced;
            setDefaultValues(true, out dummyForced);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
            {
                status = checkJoint4Beam_BeamSituation();
            }
            else
            {
                status = checkJoint4ColumnFlange_BeamSituation();
            }

            return status;
        }

        /// <summary>
        /// Presizing also needs exactly two input objects. It then selects gauge values, writes
        /// presized layout parameters to the joint, and runs the presize path for the current
        /// situation.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            if (m_joint.InputObjects.Count != 2)
                return status;

            bool bShowLoadCaseName;
            // false makes setDefaultValues compute the plate width instead of reading modelled
            // values. The out flag reports whether load-case names are worth showing.
            setDefaultValues(false, out bShowLoadCaseName);

            // With no load cases, the forces check is still run so the report shows the
            // missing-forces result, and presizing stops with unknown status.
            if (m_sCaseName.Length == 0)
            {
                UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }
            bool bPerpendicularGeom = false;
            Vector3dClass vZ = new Vector3dClass();
            vZ.Create(0, 0, 1);
            // True when the main member's X axis is parallel to world Z within tolerance 0.1, that
            // is, the main member stands vertical. setGaugeValues and verifySituation4Presize
            // treat this flag as the column case.
            bPerpendicularGeom = vZ.IsParallelTo(m_joint.InputObjects[0].PhysicalCSMid.XAxis, 0.1);

            // Gauge set number from configuration. The loop below may move on to the next set.
            int nGaugeType = AstorJointsCalculation.Instance.GetGaugeType4EndPlateJoints(1, bPerpendicularGeom);
            bool bGaugeIsAdequate = true;

            // Each pass writes a gauge set to the joint and tests edge distances and column width.
            // Starting from set 0, a failing pass moves to set 1 and the loop stops once the
            // number reaches 2. Starting from set 1 or higher, it runs exactly once, and whatever
            // was written last stays.
            do
            {
                setGaugeValues(nGaugeType, bPerpendicularGeom);
                bGaugeIsAdequate = verifySituation4Presize(bPerpendicularGeom);
                nGaugeType++;
            } while (bGaugeIsAdequate == false && nGaugeType <= 1);

            RectangularBoltPattern BoltPattern;
            // Writes the presized bolt diameter, bolt count, layout, copes, bolt pattern and plate
            // height. The situation is recomputed only afterwards, because it reads bolt levels
            // that this step can change.
            SetPresizeValues(out BoltPattern);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
                status = presizeJoint4Beam_BeamSituation(BoltPattern, bShowLoadCaseName);
            else
                status = presizeJoint4ColumnFlange_BeamSituation(BoltPattern, bShowLoadCaseName);

            return status;
        }

        /// <summary>
        /// Shows the joint parameter dialog modally. The read-only flag is passed through to the
        /// dialog.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            SingleSideEndPlateParametersDlg settingsDlg = new SingleSideEndPlateParametersDlg();
            settingsDlg.setJoint(this, bReadOnly);
            settingsDlg.ShowDialog();
        }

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

        #region Support Methods
        /// <summary>
        /// Returns the formatter GenerateReportDescription creates, so it must not be used before a
        /// report has been started.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Builds the bolt pattern from joint parameters: the row count is the sum of the three
        /// groups, and the column count is twice the bolts per side. It fills the vertical gaps
        /// from plate top to bottom, the horizontal gaps across the plate, and the hole sizes for
        /// the two layers. The pattern uses m_dfBoltDiameter, so the presize loops rebuild it after
        /// every diameter change.
        /// </summary>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
        {
            double dfBoltDiameter = m_dfBoltDiameter;
            // The default edge and intermediate distances scale the configured standard diameter,
            // not the current bolt diameter, and are rounded up through Utils.roundValueUp with
            // step 5.
            double dStandardDiam = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dfEdgeDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dStandardDiam, 5.0);
            double dfIntermedDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dStandardDiam, 5.0);


            // When bolts sit on gauge lines, the centre spacing comes from the main member's gauge
            // lines and the CenterDistance value is ignored.
            int layoutMode = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLines", 1);
            double dfVertSpacing = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            if (layoutMode == 1)
            {
                // If the bolts are layout on gauge lines the distance between columns is the distance between gauge lines
                Utils.GetGaugeLinesDist(m_joint.InputObjects[0], out dfVertSpacing, false);
            }
            // Bolts are mirrored about the centre spacing, so one bolt per side gives 2 columns
            // and two per side give 4.
            int nNoCols = 2 * (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);
            double dfHrIntermedDist = (double)Utils.getJointParameter(m_joint, "IntermedDist", dfIntermedDist);
            double dfHrStartDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", dfEdgeDist);
            double dfHrStartDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", dfEdgeDist);

            int nHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 2);
            double dfPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 100.0);
            // For a centred horizontal layout both edge distances are derived from the plate
            // width. For example, width 200 with a secondary width of 150 gives 25 on each side.
            if (nHorizLayout == 0)
            {
                dfHrStartDist1 = (dfPlateWidth - m_ProfilesData[1].W) / 2.0;
                dfHrStartDist2 = (dfPlateWidth - m_ProfilesData[1].W) / 2.0;
            }

            int nLayoutMode = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);
            double dfStartDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30.0);

            int nPlateHeightMode = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);

            int nNoBoltGr1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
            int nNoBoltGr2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
            int nNoBoltGr3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);
            double dfEdgeStartDist = (double)Utils.getJointParameter(m_joint, "EdgeDistance", dfEdgeDist);
            double dfDist2_1 = (double)Utils.getJointParameter(m_joint, "Dist2FirstGr", 30.0);
            double dfDist2_2 = (double)Utils.getJointParameter(m_joint, "Dist2SecGr", 30.0);
            double dfVertSpacing2_1 = (double)Utils.getJointParameter(m_joint, "SpacingGr1", 2 * dfIntermedDist);
            double dfVertSpacing2_2 = (double)Utils.getJointParameter(m_joint, "SpacingGr2", dfIntermedDist);
            double dfVertSpacing2_3 = (double)Utils.getJointParameter(m_joint, "SpacingGr3", dfIntermedDist);
            double dfEdgeEndDist = (double)Utils.getJointParameter(m_joint, "EndDistance", dfEdgeDist);

            // Vertical gaps in order from the plate top. When at least one row exists, nIndex ends
            // at rows + 1: one leading gap, one gap between each pair of rows, and the end
            // distance.
            double[] dfVerticalStep = new double[50];
            int nIndex = 0;

            double dfConnectedMemberOffset = (double)Utils.getJointParameter(m_joint, "OffsetFromCenter", 0.0);

            // Total rows are the sum of all three groups. A group with zero bolts adds no rows,
            // and no gaps either, except where noted below.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nNoBoltGr1 + nNoBoltGr2 + nNoBoltGr3, nNoCols, dfBoltDiameter, 2, true, false);

            // A custom vertical layout takes LayoutDist as the first gap. Other layouts start from
            // the first group that has bolts: the edge distance for group 1, otherwise the gap
            // distance in front of group 2, otherwise the one in front of group 3.
            if (nLayoutMode == 1)
            {
                // Custom bolts layout – the distance between bolts rows is taken into account...
                dfVerticalStep[nIndex++] = dfStartDist;
            }
            else
            {
                // Top aligned or centered bolts layout – the distance between bolts rows is calculated according to specified parameters.
                // If the bolts are aligned on gage 1 then the start distance is the hole edge distance at the beginning of row 1.
                // Otherwise, the start distance is the distance between the end plate top and beginning of row 2 or 3.
                if (nNoBoltGr1 != 0)
                {
                    dfVerticalStep[nIndex++] = dfEdgeStartDist;
                }
                else if (nNoBoltGr2 != 0)
                {
                    dfVerticalStep[nIndex++] = dfDist2_1;
                }
                else
                {
                    dfVerticalStep[nIndex++] = dfDist2_2;
                }
            }

            // Spacing inside each group: a group with n rows adds n − 1 gaps. The gap in front of
            // group 2 is added only when group 1 also has rows, because otherwise it already
            // served as the leading gap.
            for (int nCounterBoltRows = 1; nCounterBoltRows < nNoBoltGr1; nCounterBoltRows++)
            {
                dfVerticalStep[nIndex++] = dfVertSpacing2_1;
            }
            if (nNoBoltGr2 != 0 && nNoBoltGr1 != 0)
            {
                dfVerticalStep[nIndex++] = dfDist2_1;
            }
            for (int nCounterBoltRows = 1; nCounterBoltRows < nNoBoltGr2; nCounterBoltRows++)
            {
                dfVerticalStep[nIndex++] = dfVertSpacing2_2;
            }
            // The gap in front of group 3 is added only when an earlier group has rows, for the
            // same reason.
            if (nNoBoltGr3 != 0)
            {
                if (nNoBoltGr1 != 0 || nNoBoltGr2 != 0)
                {
                    dfVerticalStep[nIndex++] = dfDist2_2;
                }
            }
            for (int nCounterBoltRows = 1; nCounterBoltRows < nNoBoltGr3; nCounterBoltRows++)
            {
                dfVerticalStep[nIndex++] = dfVertSpacing2_3;
            }
            dfVerticalStep[nIndex++] = dfEdgeEndDist;

            // When the pattern provides only one row-gap slot, all steps are added into it, so it
            // holds the full height from plate top to bottom.
            if (BoltPattern.IntermedDistRows.Length == 1)
            {
                for (int nCounterStep = 0; nCounterStep < nIndex; nCounterStep++)
                {
                    BoltPattern.IntermedDistRows[0] += dfVerticalStep[nCounterStep];
                }
            }
            else
            {
                // For PlateHeightBy 0 or 2 the gaps are stored top-down. Any other mode stores
                // them reversed, so gaps [40, 75, 30] become [30, 75, 40].
                if (nPlateHeightMode == 0 || nPlateHeightMode == 2) // PlateHeightMode Top or Middle
                {
                    for (int nCounterStep = 0; nCounterStep < nIndex; nCounterStep++)
                    {
                        BoltPattern.IntermedDistRows[nCounterStep] = dfVerticalStep[nCounterStep];
                    }
                }
                else
                {
                    for (int nCounterStep = nIndex - 1; nCounterStep >= 0; nCounterStep--)
                    {
                        BoltPattern.IntermedDistRows[nIndex - 1 - nCounterStep] = dfVerticalStep[nCounterStep];
                    }
                }
            }

            // Horizontal gaps between columns start at slot 1. For 2 bolts per side the slots are
            // 1: IntermedDist, 2: centre spacing, 3: IntermedDist, and nCount then points at slot
            // 4.
            int nCount = 1;
            for (int nCounterCols = 1; nCounterCols < nNoCols / 2; nCounterCols++)
            {
                BoltPattern.IntermedDistCols[nCount++] = dfHrIntermedDist;
            }

            BoltPattern.IntermedDistCols[nCount++] = dfVertSpacing;

            for (int nCounterCols = 1; nCounterCols < nNoCols / 2; nCounterCols++)
            {
                BoltPattern.IntermedDistCols[nCount++] = dfHrIntermedDist;
            }

            // Sum of the inner column gaps only (slot 1 up to nCount − 1). The outer edge slots
            // are filled from it next.
            double dfTempSum = 0.0;
            for (int nCounterCols = 1; nCounterCols < nCount; nCounterCols++)
            {
                dfTempSum = dfTempSum + BoltPattern.IntermedDistCols[nCounterCols];
            }
            // HorizLayout 2 uses the two edge distances as given, with the second at the last slot
            // and the first at slot 0.
            if (nHorizLayout == 2) // Right (the layout is moved to the right)
            {
                BoltPattern.IntermedDistCols[nCount++] = dfHrStartDist2;
                BoltPattern.IntermedDistCols[0] = dfHrStartDist1;
            }
            else if (nHorizLayout == 0) //Center
            {
                // A centred layout splits the plate width left over after the inner gaps evenly,
                // then shifts by the offset. Width 300 with inner sum 140 gives 80 per side, so an
                // offset of 10 makes 70 and 90.
                BoltPattern.IntermedDistCols[nCount++] = (dfPlateWidth - dfTempSum) / 2.0 - dfConnectedMemberOffset;
                BoltPattern.IntermedDistCols[0] = (dfPlateWidth - dfTempSum) / 2.0 + dfConnectedMemberOffset;
            }
            else //Top aligned
            {
                // Layout 1 measures from the secondary member width plus both edge distances
                // instead of the plate width, and splits and offsets the rest the same way.
                BoltPattern.IntermedDistCols[nCount++] = (m_ProfilesData[1].W + dfHrStartDist1 + dfHrStartDist2 - dfTempSum) / 2.0 - dfConnectedMemberOffset;
                BoltPattern.IntermedDistCols[0] = (m_ProfilesData[1].W + dfHrStartDist1 + dfHrStartDist2 - dfTempSum) / 2.0 + dfConnectedMemberOffset;
            }
            // Slot settings apply per hole layer. SlottedPart 1 slots layer 0, 2 slots layer 1, 3
            // slots both, and any other value leaves round holes.
            int nSlottedPart = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0);
            int nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
            double dfSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            double dfSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2.0 * dStandardDiam);
            for (nCount = 0; nCount < 2; nCount++)
            {
                if ((nCount == 0 && (nSlottedPart == 1 || nSlottedPart == 3)) || (nCount == 1 && (nSlottedPart == 2 || nSlottedPart == 3)))
                {
                    // SlotDirection 0 makes the slot horizontal, so only the horizontal size and
                    // offset change. Any other value makes it vertical.
                    if (nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[nCount] = dfSlotLength;
                        BoltPattern.Hole.VertLength[nCount] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.HorizOffset[nCount] = dfSlotOffset;
                        BoltPattern.Hole.VertOffset[nCount] = 0.0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[nCount] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.VertLength[nCount] = dfSlotLength;
                        BoltPattern.Hole.HorizOffset[nCount] = 0.0;
                        BoltPattern.Hole.VertOffset[nCount] = dfSlotOffset;
                    }
                }
                else
                {
                    // A round hole is bolt diameter plus hole tolerance in both directions, with
                    // no offset.
                    BoltPattern.Hole.HorizLength[nCount] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.VertLength[nCount] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.HorizOffset[nCount] = 0.0;
                    BoltPattern.Hole.VertOffset[nCount] = 0.0;
                }
            }
        }
        /// <summary>
        /// Computes the weld lengths on the secondary member's web and flanges from the plate
        /// height, the plate's signed offset from the member top, the copes and the section shape.
        /// I, U, T and C shapes use a flange-and-web breakdown. Any other shape welds all round its
        /// outer contour.
        /// </summary>
        private void getWeldLengths4Presize()
        {
            // Both lengths are reset because several branches below add to them instead of
            // assigning.
            m_dfWeldLengthOnFlange = 0.0;
            m_dfWeldLengthOnWeb = 0.0;
            double dDistGauge = 0.0;
            // Signed distance written by the helper; its sign and size choose among the branches
            // below.
            Utils.getDistPlFromUpperFl_SSEndPLate(Joint, m_joint.InputObjects[0], m_joint.InputObjects[1], ref dDistGauge);

            {
                // Plate height is recomputed from parameters every time. In a check run this
                // replaces the value setDefaultValues read from PlateHeightGrayed.
                computePlateHeight4Presize();
            }

            IBeam iBeam = m_joint.InputObjects[1];
            double webThickness = m_ProfilesData[1].tw;
            double flangeThickness = m_ProfilesData[1].tf;
            double height = m_ProfilesData[1].H;
            double width = m_ProfilesData[1].W;
            bool bIperpendicular = true;
            // Only T sections need to know which way the stem points. The result decides whether
            // the top or the bottom edge gets the flange term and the thickness deduction.
            if (m_ProfilesData[1].SectionShape == "T")
            {
                Vector3d vZ = new Vector3dClass();
                vZ.Create(0, 0, 1);
                IVector3d vBeam = iBeam.PhysicalCSMid.ZAxis;
                try
                {
                    IAstModeler biiModeler = iBeam.getAstModeler(eBodyContext.eUnNotched);
                    IPoint3d pBeamStart = iBeam.PhysicalCSMid.Origin;
                    Line3d projectionLine = new Line3dClass();
                    projectionLine.CreateFromVectorAndPoint(pBeamStart, vBeam);
                    // Intersects a line along the member's Z axis with its unnotched body. If the
                    // first point sorted along world Z is the same as the first sorted along the
                    // member axis, the member is marked not perpendicular.
                    IPoint3dArray iInters = biiModeler.intersectWithLine(projectionLine);
                    Utils.SortPoints(ref iInters, vZ);
                    if (iInters.Count != 0)
                    {
                        IPoint3d minPt = iInters[0];
                        Utils.SortPoints(ref iInters, vBeam);
                        IPoint3d maxPt = iInters[0];
                        if (minPt.DistanceTo(maxPt) < 1E-6)
                            bIperpendicular = false;
                    }
                }
                catch (Exception)
                {
                    // the point is not in model so the iBeam is perpendicular ( no need for intersection)
                    // if its not perpendicular the explode will fail
                    // iBeam.PhysicalCSMid.ZAxis is not exactly the same with iBeam.PhysicalCSMid.X, so don't try an equal angle
                    if (vBeam.GetAngle(vZ) > Math.PI / 2)
                        bIperpendicular = false;
                }
            }

            // This is the flange-and-web breakdown used for I, U, T and C shapes.
            if (m_ProfilesData[1].SectionShape == "I" || m_ProfilesData[1].SectionShape == "U" || m_ProfilesData[1].SectionShape == "T" || m_ProfilesData[1].SectionShape == "C")
            {
                // A negative offset, or a positive one smaller than the flange thickness, counts
                // as the normal position near the member top. Zero and larger offsets go to the
                // last branch.
                if (dDistGauge < 0.0 || (dDistGauge > 0.0 && dDistGauge < flangeThickness)) //normal situation
                {
                    if (m_dfPlateHeight > (height - flangeThickness + Math.Abs(dDistGauge)))
                    {
                        if (m_ProfilesData[1].SectionShape != "T")
                            m_dfWeldLengthOnWeb += (height - 2 * flangeThickness); // the web of the sec beam can contain the entire plate height            
                        else
                            m_dfWeldLengthOnWeb += (height - flangeThickness); // the web of the sec beam can contain the entire plate height                      

                        // A top cope takes its depth minus the flange thickness off the web
                        // length. Without a top cope, one flange perimeter term 2W − tw + 2tf is
                        // added; for W 150, tw 6 and tf 10 that is 314.
                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0)
                        {
                            if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == true))
                                m_dfWeldLengthOnWeb -= (m_dfTopCopeDepth - flangeThickness);
                            else
                                m_dfWeldLengthOnWeb -= m_dfTopCopeDepth;
                        }
                        // no cope on top
                        else if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == true))
                            m_dfWeldLengthOnFlange += (2 * width - webThickness + 2 * flangeThickness);

                        // The bottom edge follows the same rule, except that a T section applies
                        // the flange deduction and flange term on the opposite orientation.
                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == false))
                                m_dfWeldLengthOnWeb -= (m_dfBottomCopeDepth - flangeThickness);
                            else
                                m_dfWeldLengthOnWeb -= (m_dfBottomCopeDepth);
                        }
                        // no cope on bottom
                        else if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == false))
                            m_dfWeldLengthOnFlange += (2 * width - webThickness + 2 * flangeThickness);
                    }
                    else
                    {
                        // A plate shorter than the web welds only over its own height, less the
                        // offset and, except for a T laid the other way, the flange thickness.
                        if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == true))
                            m_dfWeldLengthOnWeb = (m_dfPlateHeight - Math.Abs(dDistGauge) - flangeThickness);
                        else
                            m_dfWeldLengthOnWeb = (m_dfPlateHeight - Math.Abs(dDistGauge));

                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0)
                        {
                            if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == true))
                                m_dfWeldLengthOnWeb -= (m_dfTopCopeDepth - flangeThickness);
                            else
                                m_dfWeldLengthOnWeb -= (m_dfTopCopeDepth);
                        }
                        // no cope on top
                        else if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == true))
                            m_dfWeldLengthOnFlange += (2 * width - webThickness + 2 * flangeThickness);

                        // A bottom cope caps the web length at the height left between the two
                        // copes.
                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            double dWeldLengthOnWeb2 = height - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                            if (m_dfWeldLengthOnWeb > dWeldLengthOnWeb2)
                                m_dfWeldLengthOnWeb = dWeldLengthOnWeb2;
                        }
                    }
                }
                else  // the plate is positioned above the bolts or there are no bolts
                {
                    // Reached when the plate sits at or below the flange (zero or larger offset).
                    // The web space below the plate is compared with the plate height.
                    double dTempSum = 0.0;
                    if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == false))
                        dTempSum += (height - dDistGauge - flangeThickness);
                    else
                        dTempSum += (height - dDistGauge);

                    // The plate fits below the offset, so its whole height is welded, less any
                    // part of the top cope that extends below the offset.
                    if (m_dfPlateHeight <= dTempSum)
                    {
                        m_dfWeldLengthOnWeb = m_dfPlateHeight;

                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0 && m_dfTopCopeDepth > dDistGauge)
                        {
                            m_dfWeldLengthOnWeb -= (m_dfTopCopeDepth - dDistGauge);
                        }

                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            double dWeldLengthOnWeb2 = height - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                            if (m_dfWeldLengthOnWeb > dWeldLengthOnWeb2)
                                m_dfWeldLengthOnWeb = dWeldLengthOnWeb2;
                        }
                    }
                    else
                    {
                        // A plate taller than the space available welds only that space.
                        m_dfWeldLengthOnWeb += dTempSum;

                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0 && m_dfTopCopeDepth > dDistGauge)
                        {
                            m_dfWeldLengthOnWeb -= (m_dfTopCopeDepth - dDistGauge);
                        }

                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            double dWeldLengthOnWeb2 = height - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                            if (m_dfWeldLengthOnWeb > dWeldLengthOnWeb2)
                                m_dfWeldLengthOnWeb = dWeldLengthOnWeb2;
                        }
                        else
                        {
                            if (m_ProfilesData[1].SectionShape != "T" || (m_ProfilesData[1].SectionShape == "T" && bIperpendicular == false))
                                // no cope on bottom
                                m_dfWeldLengthOnFlange += (2 * width - webThickness + 2 * flangeThickness);
                        }
                    }
                }
                // The web length is doubled before it is stored. For example, 280 becomes 560.
                m_dfWeldLengthOnWeb = m_dfWeldLengthOnWeb * 2.0;

                // In the column-flange situation the flange weld is always exactly one perimeter
                // term, whatever was added above.
                if (m_bColumnFlange_BeamSituation == true)
                {
                    m_dfWeldLengthOnFlange = 0.0;
                    m_dfWeldLengthOnFlange = (2 * width - webThickness + 2 * flangeThickness);
                }

            }
            else
            {
                // Other shapes weld along the full outer profile contour, placed at the member
                // start. The perimeter goes into the web length, and the flange length stays 0.
                IAugPolygon3d augBox = iBeam.getProfType().getOuterAugPolygon(false, 0.0001, false, false);
                IMatrix3d m1 = iBeam.getMatSysAsXY2Sys();
                IMatrix3d m2 = iBeam.get_PhysicalCSAt(eBeamEnd.eEndStart).Matrix3d;
                augBox.TransformBy(m1);
                augBox.TransformBy(m2);
                m_dfWeldLengthOnWeb = augBox.Perimeter;
            }
        }
        /// <summary>
        /// Measures the cope length and depth actually modelled at the connected end of the
        /// secondary beam. It does this by intersecting lines with the unnotched body and the
        /// shortened body. checkJoint4Beam_BeamSituation falls back to computeCopeData4Presize when
        /// this throws.
        /// </summary>
        private void computeCopeData()
        {
            IBeam mainBeam = m_joint.InputObjects[0];
            IBeam secBeam = m_joint.InputObjects[1];
            IAstModeler secSolidModeler = secBeam.getAstModeler(eBodyContext.eUnNotched);
            IAstModeler secOpenModeler = secBeam.getAstModeler(eBodyContext.eShortening);

            ICS3d CS;
            IVector3d vBtwAlignment;
            IVector3d vDist;
            IVector3d vMaxX = secBeam.PhysicalCSStart.XAxis;
            IVector3d vMinX = secBeam.PhysicalCSStart.XAxis;
            IVector3d vCutNormal = secBeam.PhysicalCSStart.XAxis;
            ICS3d csShortening = secBeam.PhysicalCSStart;
            eBeamEnd eEnd_shortening;

            DSCGEOMCOMLib.plane copeShorteningPlane = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane lengthPlane = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane depthPlane = new DSCGEOMCOMLib.planeClass();

            // Finds which end of the secondary member is cut against the main member. That end
            // decides which shortening feature defines the cut plane.
            secBeam.getCutOuterCS(true, mainBeam, -1, out CS, out eEnd_shortening, true);

            // If several shortening features sit on that end, the last one wins. If none does, the
            // start CS and its X axis are kept.
            for (int counter = 0; counter < secBeam.getFeatures().Count; counter++)
            {
                if (secBeam.getFeatures()[counter].Type == eAstObjectType.eBeamShortening
                    && ((IBeamShortening)secBeam.getFeatures()[counter]).BeamEnd == eEnd_shortening)
                {
                    vCutNormal = ((IBeamShortening)secBeam.getFeatures()[counter]).Normal;
                    csShortening = ((IBeamShortening)secBeam.getFeatures()[counter]).cs;
                }
            }
            // At the start side the beam axis points into the beam, so both helper vectors are
            // reversed there: at either end they point out of the cut end.
            if (eEnd_shortening != eBeamEnd.eBeamEndEnd)
            {
                vMaxX.Multiply(-1.0);
                vMinX.Multiply(-1.0);
            }

            IPoint3d originForCopeCS = csShortening.Origin;
            // The cut-plane origin is shifted 0.001 into the beam (against the sign-corrected
            // axis) before the plane is built.
            vMinX.Multiply(-0.001);
            originForCopeCS.Add(vMinX);

            ((DSCGEOMCOMLib.plane)copeShorteningPlane).CreateFromPointAndNormal(originForCopeCS, vCutNormal);
            ((DSCGEOMCOMLib.plane)lengthPlane).CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.XAxis);
            ((DSCGEOMCOMLib.plane)depthPlane).CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis);

            // For W, C and U shapes the reference point is taken on the web reference axis, not at
            // the section centre.
            IPoint3d pBeamStart = secBeam.PhysicalCSMid.Origin;
            if (m_ProfilesData[1].SectionShape == "W" || m_ProfilesData[1].SectionShape == "C" || m_ProfilesData[1].SectionShape == "U")
            {
                IVector3d VAxis;
                secBeam.getRefAxisWCS(eProfRefAxis.eWeb, out pBeamStart, out VAxis);
            }

            // Moves the reference point along the member axis onto the cut plane. The depth line
            // through it then lies in that plane.
            pBeamStart.Project(copeShorteningPlane, vMaxX);            

            Line3d lDepth = new Line3dClass();
            Line3d lMiddle = new Line3dClass();

            // The depth direction is the member's Z axis flattened into the cut plane. Both probe
            // lines run along it.
            vBtwAlignment = secBeam.PhysicalCSMid.ZAxis;
            vBtwAlignment.Project(copeShorteningPlane);

            lDepth.CreateFromVectorAndPoint(pBeamStart, vBtwAlignment);
            lMiddle.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, vBtwAlignment);

            // The unnotched body gives the full section outline, and the shortened body gives what
            // remains after copes. Their differences become the cope sizes.
            IPoint3dArray iBeamSecPt = secSolidModeler.intersectWithLine(lMiddle);
            IPoint3dArray iBeamProjectedPt = secOpenModeler.intersectWithLine(lDepth);

            for (int counter = 0; counter < iBeamSecPt.Count; counter++)
            {
                iBeamSecPt[counter].Project(copeShorteningPlane, vMaxX);
            }

            // Depths are measured only when both probes hit something. Otherwise the cope depths
            // keep their previous values.
            if (iBeamProjectedPt.Count > 0 && iBeamSecPt.Count > 0)
            {
                // The distance is taken between the first and last points as returned, before
                // sorting. For a straight probe line this is still the full remaining height.
                m_dfSecBeamMinHeight = iBeamProjectedPt[0].DistanceTo(iBeamProjectedPt[iBeamProjectedPt.Count - 1]);

                Utils.SortPoints(ref iBeamProjectedPt, vBtwAlignment);
                Utils.SortPoints(ref iBeamSecPt, vBtwAlignment);

                // The along-member component is removed, so only the vertical gap remains. For
                // example, a full section top at 0 and a remaining top at 40 give a top cope depth
                // of 40.
                vDist = iBeamSecPt[0].Subtract(iBeamProjectedPt[0]);
                vDist.Project(lengthPlane);
                m_dfTopCopeDepth = vDist.Length;
                vDist = iBeamSecPt[iBeamSecPt.Count - 1].Subtract(iBeamProjectedPt[iBeamProjectedPt.Count - 1]);
                vDist.Project(lengthPlane);
                m_dfBottomCopeDepth = vDist.Length;
            }
            if (iBeamSecPt.Count > 0)
            {
                // For the length, a line runs from the outermost solid point along the beam axis
                // to the shortened body. That gap, with its Z component removed, is the cope length.
                lDepth.CreateFromVectorAndPoint(iBeamSecPt[0], vMaxX);
                IPoint3dArray iBeamPt = secOpenModeler.intersectWithLine(lDepth);

                // Each length needs a hit on the shortened body along the member axis. Otherwise
                // the previous length is kept.
                if (iBeamPt.Count > 0)
                {
                    Utils.SortPoints(ref iBeamPt, vMaxX);
                    vDist = iBeamPt[0].Subtract(iBeamSecPt[0]);
                    vDist.Project(depthPlane);
                    m_dfTopCopeLength = vDist.Length;
                }

                lDepth.CreateFromVectorAndPoint(iBeamSecPt[iBeamSecPt.Count - 1], vMaxX);
                iBeamPt = secOpenModeler.intersectWithLine(lDepth);

                if (iBeamPt.Count > 0)
                {
                    Utils.SortPoints(ref iBeamPt, vMaxX);
                    vDist = iBeamPt[0].Subtract(iBeamSecPt[iBeamSecPt.Count - 1]);
                    vDist.Project(depthPlane);
                    m_dfBottomCopeLength = vDist.Length;
                }
            }
            // When the parameter says the top direction does not match the member's Z axis, the
            // top and bottom values are swapped so that "top" refers to the joint's top.
            if ((int)Utils.getJointParameter(m_joint, "TopDir4CopeIsSameAsZAxisBeam", 1) == 0)
            {
                double dfTemp = m_dfBottomCopeLength;
                m_dfBottomCopeLength = m_dfTopCopeLength;
                m_dfTopCopeLength = dfTemp;
                dfTemp = m_dfBottomCopeDepth;
                m_dfBottomCopeDepth = m_dfTopCopeDepth;
                m_dfTopCopeDepth = dfTemp;
            }
            m_dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);
        }
        /// <summary>
        /// Loads everything a check or presize needs, in order: standard and report settings,
        /// per-case forces and their projections, profile data for both members, then plate, weld
        /// and bolt sizes. bUsedForChecking decides whether plate data comes from the model or is
        /// computed. Every other method depends on the fields set here.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // NA Settings 
            string sWeldElectrode;
            int nNAStandard;
            int nUFLType;
            int nConditionBolts;
            int nMomentType;
            // Configuration supplies the starting values. The joint's own module data below takes
            // priority when present.
            AstorJointsCalculation.Instance.getConfigurationData(1, out sWeldElectrode, out nNAStandard, out m_nDefaultUniformLoad, out nUFLType, out nMomentType, out m_nBoltCheckMethod);
            // Each GetOrInit call returns the joint's stored value and passes the configuration
            // value as its initial value. That keeps the settings fixed per joint.
            nNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFLType);
            sWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            nConditionBolts = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0 /* out of threads */);
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            // The bolt check method just read from configuration is replaced with 0.
            m_nBoltCheckMethod = 0;
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nConclusionFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)(int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            if (nConditionBolts == 0)
            {
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            }
            else
            {
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
            }
            if (nConclusionFormat == 0)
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
            // The metric system is the default. Utils.getDesignSystem can replace it based on the
            // joint.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrode);

            // Joint Parameters
            int nEffortsType = 1;
            // Detailed torsors start the effort type at 0 (load cases), otherwise at 1
            // (automatic). A stored AutomaticValues entry overrides either.
            if (m_joint.UseDetailedTorsors)
                nEffortsType = 0;

            nEffortsType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nEffortsType);

            double dfTemp;
            // Always computed, because the automatic branch uses these values and the report lists
            // them.
            Utils.getBeamUniformLoadEffort(m_joint.InputObjects[0], m_joint.InputObjects[1], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dfTemp);

            // Automatic forces make a single case with no name and no axial force. Shear comes
            // from m_dfVR when the default uniform load is 0, otherwise from the plastic
            // resistance for UFL type 0 or the elastic one for other types. Moment is plastic for
            // moment type 0, elastic otherwise.
            if (nEffortsType == 1)
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfM = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];
                if (m_nDefaultUniformLoad == 0)
                    m_dfV[0] = m_dfVR;
                else
                {
                    if (nUFLType == 0)
                        m_dfV[0] = m_dfTRPlastic;
                    else
                        m_dfV[0] = m_dfTRElastic;
                }
                if (nMomentType == 0)
                    m_dfM[0] = m_dfMPlastic;
                else
                    m_dfM[0] = m_dfMElastic;
                m_dfP[0] = 0.0;
            }
            else
            {
                // The case arrays are sized by computeTheEfforts. The projected arrays are then
                // sized to match. A single case whose name starts with "SimpleMax" is treated as
                // unnamed.
                bShowLoadCaseName = true;
                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 1);
                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];
                if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                    bShowLoadCaseName = false;
            }
            // Projects each case's P and V at the main member. The projected values drive the
            // bolt, plate and axial checks, while the weld checks use the raw P and V.
            for (int countLC = 0; countLC < m_sCaseName.Length; countLC++)
            {
                Utils.getCombinedForcesDataAtMain(m_joint.InputObjects[0], m_joint.InputObjects[1], null, m_dfP[countLC], m_dfV[countLC], 0.0, 0.0, out m_dfP_proj[countLC], out m_dfV_proj[countLC], out dfTemp, out dfTemp, out dfTemp, out dfTemp);
            }

            // Create the measuring and projection line
            IPoint3d pInter;
            Utils.getIntersectionPoint(m_joint.InputObjects, out pInter, null);

            // get profiles data
            m_ProfilesData = new ProfileData[2];

            // Main member data is taken at the members' intersection point. Secondary member data
            // is taken near the face it meets.
            for (int nCounter = 0; nCounter < 2; nCounter++)
            {
                if (nCounter == 0)
                {
                    m_ProfilesData[nCounter] = new ProfileData(m_joint.InputObjects[nCounter], pInter);
                }
                else
                {
                    ICS3d CS;
                    eBeamEnd end;
                    // The secondary point starts at the cut CS origin. It moves to the last
                    // main-body hit along the cut CS Z axis, if there is one, and then back by the
                    // plate thickness along that axis.
                    m_joint.InputObjects[nCounter].getCutOuterCS(true, m_joint.InputObjects[0], -1, out CS, out end, true);
                    Line3d pLine = new Line3dClass();
                    pLine.CreateFromVectorAndPoint(CS.Origin, CS.ZAxis);
                    IPoint3dArray arrPt = m_joint.InputObjects[0].getAstModeler(eBodyContext.eUnNotched).intersectWithLine(pLine);
                    Utils.SortPoints(ref arrPt, CS.ZAxis);

                    IPoint3d ptNew = new Point3dClass();
                    ptNew.setFrom(CS.Origin);
                    if (arrPt.Count != 0)
                    {
                        ptNew.setFrom(arrPt[arrPt.Count - 1]);
                    }
                    double plateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
                    Utils.movePoint(ptNew, CS.ZAxis, -plateThickness, out ptNew);
                    m_ProfilesData[nCounter] = new ProfileData(m_joint.InputObjects[nCounter], ptNew);
                }
            }

            // Plate data
            m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            // A check run takes the plate material from the first created object whose role name
            // is "Endplate", keeping the default if none is found. It also takes the height and
            // width from the grayed parameters.
            if (bUsedForChecking)
            {
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Endplate")
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        break;
                    }
                }
                m_dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeightGrayed", 200.0);
                m_dfPlateWidth = (double)Utils.getJointParameter(m_joint, "PlateWidthGrayed", 200.0);
            }
            else
            {
                // Presize computes only the width here. The height is computed later, in
                // SetPresizeValues and getWeldLengths4Presize.
                computePlateWidth4Presize();
            }

            // Fillet Weld data
            m_dfDefaultWeldThickness = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");

            m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Bolt
            m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            // These are read last. The secondary ProfileData above already used the PlateThickness
            // parameter directly for its offset.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
        }
        /// <summary>
        /// Bolt check for the beam-to-beam path. The two bearing layers are the plate and the main
        /// member face. It checks shear, then shear with tension when the projected axial force is
        /// positive. Each check writes its own report section.
        /// </summary>
        private eJointStatus checkBolts4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // A pattern with no rows or no columns has nothing to check and passes.
            if (BoltPattern.nh == 0 || BoltPattern.nv == 0)
            {
                return eJointStatus.eJointStatus_OK;
            }

            eJointStatus status;
            double[] dfBearingFu = new double[2];
            double[] dfLayersThickness = new double[2];

            dfLayersThickness[0] = m_dfPlateThickness;
            dfLayersThickness[1] = getMainBeamFaceThickness();
            dfBearingFu[0] = m_PlateMaterial.Fu;
            dfBearingFu[1] = m_ProfilesData[0].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck BoltStrengthCheck = new BoltStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfBearingFu, dfLayersThickness, true, 0.0);
            // The distance from plate to main member top is measured up front. It is applied to
            // layer 1 only after VerifyConditions, which runs with both offsets at zero.
            double dfDistance = getDistBtwPlateAndMainBeamTop();
            BoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
            BoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
            BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            BoltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            BoltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            BoltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
            BoltStrengthCheck.VerfiyConditions = false;
            status = (BoltStrengthCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            BoltStrengthCheck.BoltVerticalTopOffset[1] = dfDistance;
            // A projected axial force that is zero or compressive leaves the bolts in shear only.
            if (m_dfP_proj[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                BoltStrengthCheck.OnlyShearForceExists = true;
            // After a failure the later checks still run, so their chapters appear in the report,
            // but their results cannot change the status back to OK.
            if (status == eJointStatus.eJointStatus_OK)
            {
                status = (BoltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
                BoltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0);
            // The combined check runs only for tension, that is, a positive projected axial force.
            if (m_dfP_proj[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            {
                if (status == eJointStatus.eJointStatus_OK)
                {
                    status = (BoltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                    BoltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
            }
            return status;
        }
        /// <summary>
        /// Plate check for the beam-to-beam path. It uses the projected shear and passes the main
        /// member face thickness as the supporting layer.
        /// </summary>
        private eJointStatus checkPlate4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfTopFlangeThickness = getMainBeamFaceThickness();
            double dfSecBeamHeight = m_ProfilesData[1].H;

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            EndPlateStrengthCheck EndPlateStrengthCheck;
            EndPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dfTopFlangeThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamHeight, 0.0);

            if (EndPlateStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }
        /// <summary>
        /// Coped web check. It is skipped, passing and with no report chapter, when neither end has
        /// a usable cope. The net section modulus is computed at the same near-face point
        /// setDefaultValues uses for the secondary profile.
        /// </summary>
        private eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nTorsorsIndex)
        {
            string dfMaterial = m_ProfilesData[1].Material.MaterialName;
            // The clearance passed on includes the plate thickness, so it runs from the main
            // member face to the secondary member end.
            double dfClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);
            dfClearance += m_dfPlateThickness;
            double dfHeight = m_ProfilesData[1].H;
            double dfThickness = m_ProfilesData[1].tw;
            // A cope flag above 1 zeroes that cope's fields. Because they are member fields, the
            // zeros remain for later methods.
            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope1", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope1", 0);
            if (nTopCope > 1)
            {
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            if (nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }
            // Returns early only when both top and bottom copes are missing or not positive. One
            // real cope is enough to run the check.
            if (nTopCope > 1 || m_dfTopCopeDepth < 0.0 || Utils.Equals(m_dfTopCopeDepth, 0.0) || m_dfTopCopeLength < 0.0 || Utils.Equals(m_dfTopCopeLength, 0.0))
            {
                if (nBottomCope > 1 || m_dfBottomCopeDepth < 0.0 || Utils.Equals(m_dfBottomCopeDepth, 0.0) || m_dfBottomCopeLength < 0.0 || Utils.Equals(m_dfBottomCopeLength, 0.0))
                {
                    return eJointStatus.eJointStatus_OK;
                }
            }

            Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);
            CopedBeamWebStrengthCheck CopedBeamWebStrengthCheck = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, dfMaterial, dfClearance, m_dfTopCopeLength, m_dfBottomCopeLength, m_dfTopCopeDepth, m_dfBottomCopeDepth, dfHeight, dfThickness);
            ICS3d CS;
            eBeamEnd end;
            // Same point as the secondary ProfileData: the last main-body hit along the cut CS Z
            // axis, moved back by the plate thickness.
            m_joint.InputObjects[1].getCutOuterCS(true, m_joint.InputObjects[0], -1, out CS, out end, true);
            Line3d pLine = new Line3dClass();
            pLine.CreateFromVectorAndPoint(CS.Origin, CS.ZAxis);
            IPoint3dArray arrPt = m_joint.InputObjects[0].getAstModeler(eBodyContext.eUnNotched).intersectWithLine(pLine);
            Utils.SortPoints(ref arrPt, CS.ZAxis);

            IPoint3d ptNew = new Point3dClass();
            ptNew.setFrom(CS.Origin);
            if (arrPt.Count != 0)
            {
                ptNew.setFrom(arrPt[arrPt.Count - 1]);
            }
            double plateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            Utils.movePoint(ptNew, CS.ZAxis, -plateThickness, out ptNew);
            CopedBeamWebStrengthCheck.Snet = ElasticModulus.GetElasticModulus(m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, ptNew);

            if (CopedBeamWebStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }
        /// <summary>
        /// Weld check for the beam-to-beam path. The web weld is the main length with thickness
        /// Sec1Web, and the flange weld is the additional length with thickness Sec1FlTop, checked
        /// together against the resultant force.
        /// </summary>
        private eJointStatus checkWeld4Beam_BeamSituation(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfLayerWeldThickness = (double)Utils.getJointParameter(m_joint, "Sec1Web", m_dfDefaultWeldThickness);
            double dfLayerWeldThickness2 = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", m_dfDefaultWeldThickness);
            int nNoWeldLayers = 1;
            double[] dfMaterialFu = new double[2];
            double[] dfLayerThicknesses = new double[2];
            dfLayerThicknesses[0] = m_dfPlateThickness;
            dfLayerThicknesses[1] = m_ProfilesData[1].tw;
            dfMaterialFu[0] = m_PlateMaterial.Fu;
            dfMaterialFu[1] = m_ProfilesData[1].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            WeldStrengthCheck WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb, dfLayerWeldThickness, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
            WeldStrengthCheck.WeldLengthAdditional = m_dfWeldLengthOnFlange;
            WeldStrengthCheck.WeldThicknessAdditional = dfLayerWeldThickness2;
            WeldStrengthCheck.doCheckMaxWeldSize = false;
            WeldStrengthCheck.StrengthCheck1Obj = true;

            // The resultant of the raw P and V. For example, P 30 and V 40 give 50.
            double Freq = Math.Pow((m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) + (m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]), 0.5);
            eJointStatus status = (WeldStrengthCheck.Check(Freq) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // Sizes are listed once, from the first load case. GenerateReportDescription clears
            // the list for each report.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnFlange"], Thickness = dfLayerWeldThickness2 });
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnWeb"], Thickness = dfLayerWeldThickness });
            }
            return status;
        }
        /// <summary>
        /// The profile check writes its chapter, but its result is never returned, so it does not
        /// affect the joint status.
        /// </summary>
        private void checkSecondaryBeamProfile(JointDesignReport Report)
        {
            ProfileStrengthCheck SecBeamProfile = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[1]);
            SecBeamProfile.Check();
        }
        /// <summary>
        /// Axial check of the plate with prying enabled by the caller. It uses the projected axial
        /// force and the secondary web thickness as the member thickness.
        /// </summary>
        private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bPryingCheck, int nTorsorsIndex)
        {
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            double dfMemberThickness = m_ProfilesData[1].tw;
            AxialLoadCheck axialLoadCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, null, m_dfPlateThickness, m_PlateMaterial, sBoltStandard, sBoltMaterial, dfMemberThickness);
            axialLoadCheck.PryingCheck = bPryingCheck;
            axialLoadCheck.ObjectStrengthOnAxialLoad = false;
            axialLoadCheck.ObjectIsPlate = true;

            if (axialLoadCheck.Check(m_dfP_proj[nTorsorsIndex]) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }
        /// <summary>
        /// A rotated main member presents its web to the plate, so the web thickness is used;
        /// otherwise the flange thickness.
        /// </summary>
        private double getMainBeamFaceThickness()
        {
            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bMainBeamIsRotated, true);
            if (bMainBeamIsRotated == true)
                return m_ProfilesData[0].tw;
            else
                return m_ProfilesData[0].tf;
        }
        /// <summary>
        /// Writes presize starting values to the joint: table values for the bolt diameter, bolt
        /// count and layout, then situation parameters, copes, the bolt pattern and plate height.
        /// Later steps read parameters that earlier steps write, so the order matters.
        /// </summary>
        private void SetPresizeValues(out RectangularBoltPattern BoltPattern)
        {
            double dfPresizedValue = 0.0;
            double dfPresizedDouble;
            double dfBoltMinEdgeDist;
            int nDefaultNumberOfBolts = 0;
            double dfProfileValue1 = m_ProfilesData[1].H;
            double dfProfileValue2;

            dfProfileValue2 = Utils.getMappedNominalDepth(m_joint.InputObjects[1], m_DesignSystem);

            // The table is looked up by the secondary member's mapped nominal depth. If nothing is
            // found, the current diameter, count and layout are left unchanged.
            if (AstorJointsCalculation.Instance.getGeneralPresizeValues(dfProfileValue2, out dfPresizedValue, out nDefaultNumberOfBolts, out dfPresizedDouble))
            {
                m_joint.SetJointParam(dfPresizedValue, "BoltsDiameter");
                m_dfBoltDiameter = dfPresizedValue;

                int nNoBoltsGr2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
                int nNoBoltsGr3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);
                // Group 1 receives whatever the table count leaves after groups 2 and 3. For
                // example, a table count of 4 with 1 bolt in group 2 sets group 1 to 3. If groups
                // 2 and 3 already cover the count, group 1 is not changed.
                if (nDefaultNumberOfBolts > nNoBoltsGr2 + nNoBoltsGr3)
                    m_joint.SetJointParam(nDefaultNumberOfBolts - nNoBoltsGr2 - nNoBoltsGr3, "NoBoltsGr1");

                dfBoltMinEdgeDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"), 5.0);
                double dfEdgeStartDist = (double)Utils.getJointParameter(m_joint, "EdgeDistance", dfBoltMinEdgeDist);
                m_joint.SetJointParam(0, "VertLayout");
                m_joint.SetJointParam(0, "PlateHeightBy");
                // Switches to top-aligned layout with the plate height from bolts. LayoutDist
                // becomes the edge distance minus the table value, so edge 35 and table value 50
                // give −15.
                m_joint.SetJointParam(-dfPresizedDouble + dfEdgeStartDist, "LayoutDist");
            }
            setSituationPresizeValues();
            // The diameter is read back after the situation parameters are applied, because that
            // step may change BoltsDiameter.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);

            // Set copes
            computeCopeData4Presize();
            // Repeats the value computeCopeData4Presize has just stored: section height less both
            // cope depths.
            m_dfSecBeamMinHeight = dfProfileValue1 - m_dfTopCopeDepth - m_dfBottomCopeDepth;

            // bolt pattern
            getBoltPattern(out BoltPattern, false);

            // Plate height is computed after the layout parameters above have been written.
            computePlateHeight4Presize();
        }
        /// <summary>
        /// Presizes bolts for the beam-to-beam path by trying the next available diameter until the
        /// checks pass or no larger size exists. If nothing passes, the starting diameter and group
        /// 1 count are restored and checked once more so the report shows that result. Only the
        /// last chapter of a scratch report is copied into Report.
        /// </summary>
        private eJointStatus presizeBolts4Beam_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            if (BoltPattern.nh == 0 || BoltPattern.nv == 0)
            {
                return eJointStatus.eJointStatus_OK;
            }
            eJointStatus status = eJointStatus.eJointStatus_CHECK;
            double[] dfBearingFu = new double[2];
            double[] dfLayersThickness = new double[2];
            // Starting values kept for restoring after a failed search.
            int nNoRows = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
            double dfNominalBoltDiameter = m_dfBoltDiameter;
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            dfLayersThickness[0] = m_dfPlateThickness; dfLayersThickness[1] = getMainBeamFaceThickness();
            dfBearingFu[0] = m_PlateMaterial.Fu;
            dfBearingFu[1] = m_ProfilesData[0].Material.Fu;

            bool bResult = true;

            // Every attempt writes into this scratch report. Only its last chapter and its
            // capacity values reach Report.
            JointDesignReport saveReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            saveReport.Name = Prompts.Instance["CurrentReport"];
            saveReport.AddLoadCase(string.Empty);

            // Runs until the checks pass or the diameter lookup reports no further size, for
            // example 16, then 20, then 24, stopping at the first that passes.
            while (status != eJointStatus.eJointStatus_OK && bResult == true)
            {
                // The pattern is rebuilt each time because getBoltPattern reads m_dfBoltDiameter,
                // which the failure branch below updates.
                getBoltPattern(out BoltPattern, false);
                saveReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                saveReport.ConnectionCapacity.resetValues();

                BoltStrengthCheck BoltStrengthCheck = new BoltStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, BoltPattern, dfBearingFu, dfLayersThickness, false, 0.0);
                BoltStrengthCheck.UsedForChecking = false;
                double dfDistance = getDistBtwPlateAndMainBeamTop();
                BoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                BoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
                BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                BoltStrengthCheck.BoltStandard = sBoltStandard;
                BoltStrengthCheck.BoltMaterial = sBoltMaterial;
                BoltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                BoltStrengthCheck.VerfiyConditions = false;
                status = (BoltStrengthCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                BoltStrengthCheck.BoltVerticalTopOffset[1] = dfDistance;
                if (m_dfP_proj[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                    BoltStrengthCheck.OnlyShearForceExists = true;
                if (status == eJointStatus.eJointStatus_OK)
                {
                    status = (BoltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                    BoltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0);
                if (m_dfP_proj[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    if (status == eJointStatus.eJointStatus_OK)
                    {
                        status = (BoltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    }
                    else
                        BoltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                }
                if (status != eJointStatus.eJointStatus_OK)
                {
                    double previousBoltDiameter = m_dfBoltDiameter;
                    // The next diameter is written to both the joint and the field, so the next
                    // attempt and any later method use it.
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, previousBoltDiameter, out bResult);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }
            // Even a failed search ends with the starting diameter on the joint. The check is
            // repeated only so the copied chapter describes that diameter.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfNominalBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfNominalBoltDiameter;
                m_joint.SetJointParam(nNoRows, "NoBoltsGr1");

                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                getBoltPattern(out BoltPattern, false);

                saveReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                saveReport.ConnectionCapacity.resetValues();

                BoltStrengthCheck BoltStrengthCheck = new BoltStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, BoltPattern, dfBearingFu, dfLayersThickness, false, 0.0);
                BoltStrengthCheck.UsedForChecking = false;
                double dfDistance = getDistBtwPlateAndMainBeamTop();
                BoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                BoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
                BoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                BoltStrengthCheck.BoltStandard = sBoltStandard;
                BoltStrengthCheck.BoltMaterial = sBoltMaterial;
                BoltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                BoltStrengthCheck.VerfiyConditions = false;
                status = (BoltStrengthCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                BoltStrengthCheck.BoltVerticalTopOffset[1] = dfDistance;
                if (m_dfP_proj[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                    BoltStrengthCheck.OnlyShearForceExists = true;
                if (status == eJointStatus.eJointStatus_OK)
                {
                    status = (BoltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                    BoltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0);
                if (m_dfP_proj[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    if (status == eJointStatus.eJointStatus_OK)
                    {
                        status = (BoltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    }
                    else
                        BoltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                }
            }
            else
            {
                // On success, the passing diameter is written back explicitly.
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }
            // Report receives a new chapter whose content is replaced by the scratch report's last
            // chapter, so earlier attempts are left out.
            Report.ConnectionCapacity.setNecessaryValuesFrom(saveReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = saveReport.Chapter[saveReport.Chapter.Length - 1];
            return status;
        }
        /// <summary>
        /// Column-flange version of the bolt diameter search. It uses the moment end-plate check
        /// with moment, projected axial force and projected shear, plus the spacing limits and
        /// moment and shear bolt counts from computeBoltData4ColumnFlange_BeamSituation.
        /// </summary>
        private eJointStatus presizeBolts4ColumnFlange_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            if (BoltPattern.nh == 0 || BoltPattern.nv == 0)
            {
                return eJointStatus.eJointStatus_OK;
            }
            eJointStatus status = eJointStatus.eJointStatus_CHECK;
            int nNoRows = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
            double dfNominalBoltDiameter = m_dfBoltDiameter;
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string sBoltSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            bool bResult1 = true;
            double[] dfLayersThickness = new double[2];

            dfLayersThickness[0] = m_dfPlateThickness; dfLayersThickness[1] = getMainBeamFaceThickness();

            bool bIsSecBeamRotated;
            // The result is passed negated to the moment end-plate check.
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bIsSecBeamRotated, true);

            double dfDistBtwWeightCenters;
            int nNumberOfMomentCapableBolts;
            int nNumberOfShearCapableBolts;
            double dfMaxSpacing;
            double dfMinSpacing;
            // Computed once before the search. Only the diameter changes inside the loop, so row
            // levels and bolt counts stay valid.
            computeBoltData4ColumnFlange_BeamSituation(out dfDistBtwWeightCenters, out nNumberOfMomentCapableBolts, out nNumberOfShearCapableBolts, out dfMinSpacing, out dfMaxSpacing, nTorsorsIndex);

            JointDesignReport saveReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            saveReport.Name = Prompts.Instance["CurrentReport"];
            saveReport.AddLoadCase(string.Empty);

            while (status != eJointStatus.eJointStatus_OK && bResult1 == true)
            {
                getBoltPattern(out BoltPattern, false);
                BoltPattern.MinSpacing = dfMinSpacing;
                BoltPattern.MaxSpacing = dfMaxSpacing;
                double dfLeftOffset = 0.0;
                double dfRightOffset = 0.0;

                // Free width of the main member outside the bolt group on each side, less that
                // side's pattern edge value. For example, main width 300, pattern width 140 and
                // ehL 40 give 40.
                dfLeftOffset = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehL;
                dfRightOffset = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehR;

                saveReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                BoltStrengthCheck_MomentEndPlate BoltStrengthCheck = new BoltStrengthCheck_MomentEndPlate(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, BoltPattern, dfLayersThickness, dfDistBtwWeightCenters, nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, m_dfBoltFlangeDist, !bIsSecBeamRotated);
                BoltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
                BoltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
                BoltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                BoltStrengthCheck.BoltHorizontalRightOffset[1] = dfRightOffset;
                BoltStrengthCheck.BoltHorizontalLeftOffset[1] = dfLeftOffset;
                status = (BoltStrengthCheck.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    double previousBoltDiameter = m_dfBoltDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, previousBoltDiameter, out bResult1);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfNominalBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfNominalBoltDiameter;
                m_joint.SetJointParam(nNoRows, "NoBoltsGr1");

                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                getBoltPattern(out BoltPattern, false);
                BoltPattern.MinSpacing = dfMinSpacing;
                BoltPattern.MaxSpacing = dfMaxSpacing;
                double dfLeftOffset = 0.0;
                double dfRightOffset = 0.0;
                dfLeftOffset = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehL;
                dfRightOffset = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehR;

                saveReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                BoltStrengthCheck_MomentEndPlate BoltStrengthCheck = new BoltStrengthCheck_MomentEndPlate(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, BoltPattern, dfLayersThickness, dfDistBtwWeightCenters, nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, m_dfBoltFlangeDist, !bIsSecBeamRotated);
                BoltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
                BoltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
                BoltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                BoltStrengthCheck.BoltHorizontalRightOffset[1] = dfRightOffset;
                BoltStrengthCheck.BoltHorizontalLeftOffset[1] = dfLeftOffset;
                status = (BoltStrengthCheck.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(saveReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = saveReport.Chapter[saveReport.Chapter.Length - 1];
            return status;
        }
        /// <summary>
        /// Presizes plate thickness for the beam-to-beam path. It tries up to 10 thicknesses,
        /// growing by 1 in metric and by 1.5875 otherwise. A changed result sets m_bRedoAllChecking
        /// so the whole pass repeats with the new plate.
        /// </summary>
        private eJointStatus presizePlate4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            // Starting thickness, restored if all 10 steps fail.
            double dfPlateThickness = m_dfPlateThickness;
            double dfTopFlangeThickness = getMainBeamFaceThickness();
            double dfSecBeamHeight = m_ProfilesData[1].H;

            JointDesignReport saveReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            saveReport.Name = Prompts.Instance["CurrentReport"];
            saveReport.AddLoadCase(string.Empty);

            // For example, starting at 10 in metric and failing at 10, 11 and 12 but passing at 13
            // ends with 13. After 10 failures the loop stops.
            for (int nNoSteps = 0; status != eJointStatus.eJointStatus_OK && nNoSteps < 10; nNoSteps++)
            {
                saveReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck EndPlateStrengthCheck;
                EndPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dfTopFlangeThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamHeight, 0.0);
                status = (EndPlateStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (status != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        ++m_dfPlateThickness;
                    }
                    else
                    {
                        m_dfPlateThickness += 1.5875;
                    }
                }
            }
            // The starting thickness is restored and checked once more so the copied chapter
            // matches it.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
                m_dfPlateThickness = dfPlateThickness;

                saveReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck EndPlateStrengthCheck;
                EndPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dfTopFlangeThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamHeight, 0.0);
                status = (EndPlateStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // A changed thickness affects bolt bearing, welds and other checks already
                // reported in this pass, so the joint-level loop runs again. The next pass starts
                // from the new field value, passes at once and does not set the flag again.
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dfPlateThickness))
                    m_bRedoAllChecking = true;
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(saveReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = saveReport.Chapter[saveReport.Chapter.Length - 1];
            return status;

        }
        /// <summary>
        /// Column-flange version of the plate thickness search. The force is the flange force from
        /// the moment plus half the projected axial force, checked over m_dfPlateBendingLength.
        /// </summary>
        private eJointStatus presizePlate4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            double dfPlateThickness = m_dfPlateThickness;
            double dfTopFlangeThickness = getMainBeamFaceThickness();
            // |M|·1000 divided by the distance between flange centres (H − tf), plus P/2. For
            // example, M 50, H 310, tf 10 and P 20 give 50000/300 + 10 ≈ 176.7.
            double dfMaxV = Math.Abs(m_dfM[nTorsorsIndex]) * 1000 / (m_ProfilesData[1].H - m_ProfilesData[1].tf) + m_dfP_proj[nTorsorsIndex] / 2;
            double dfSecBeamHeight = m_ProfilesData[1].H;
            JointDesignReport saveReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            saveReport.Name = Prompts.Instance["CurrentReport"];
            saveReport.AddLoadCase(string.Empty);

            for (int nNoSteps = 0; status != eJointStatus.eJointStatus_OK && nNoSteps < 10; nNoSteps++)
            {
                saveReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck EndPlateStrengthCheck;
                EndPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dfTopFlangeThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamHeight, 0.0);
                EndPlateStrengthCheck.ColumnSituation = true;
                EndPlateStrengthCheck.PlateBendingLength = m_dfPlateBendingLength;
                status = (EndPlateStrengthCheck.Check(dfMaxV) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (status != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        ++m_dfPlateThickness;
                    }
                    else
                    {
                        m_dfPlateThickness += 1.5875;
                    }
                }
            }
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
                m_dfPlateThickness = dfPlateThickness;

                saveReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck EndPlateStrengthCheck;
                EndPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dfTopFlangeThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamHeight, 0.0);
                EndPlateStrengthCheck.ColumnSituation = true;
                EndPlateStrengthCheck.PlateBendingLength = m_dfPlateBendingLength;
                status = (EndPlateStrengthCheck.Check(dfMaxV) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dfPlateThickness))
                    m_bRedoAllChecking = true;
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(saveReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = saveReport.Chapter[saveReport.Chapter.Length - 1];
            return status;

        }
        /// <summary>
        /// Presizes the web and flange weld sizes for the beam-to-beam path. It recomputes the weld
        /// lengths, raises both sizes to a computed minimum, then grows them in steps for up to 10
        /// tries. A failed search restores the stored sizes.
        /// </summary>
        private eJointStatus presizeWeld4Beam_BeamSituation(JointDesignReport Report, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            double dfFreq = Math.Pow((m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) + (m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]), 0.5);
            double dfLayerWeldThickness = (double)Utils.getJointParameter(m_joint, "Sec1Web", m_dfDefaultWeldThickness);
            double dfLayerWeldThickness2 = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", m_dfDefaultWeldThickness);
            // Stored sizes, put back if the search fails.
            double dfSavedLayerWeldThickness = dfLayerWeldThickness;
            double dfSavedLayerWeldThickness2 = dfLayerWeldThickness2;

            // We must obtain and modify the weld lengths so the minimum weld thickness could be compute...
            getWeldLengths4Presize();

            int nNoWeldLayers = 1;
            double[] dfLayerThicknesses = new double[2];
            double[] dfMaterialFu = new double[2];
            dfLayerThicknesses[0] = m_dfPlateThickness; dfLayerThicknesses[1] = m_ProfilesData[1].tw;
            dfMaterialFu[0] = m_PlateMaterial.Fu; dfMaterialFu[1] = m_ProfilesData[1].Material.Fu;

            double dfMinimumWeldThickness = 0.0;
            // Minimum size at which capacity equals the resultant. With LRFD the divisor is
            // 0.75·0.6·FEXX·cos 45°·web length. With ASD it is 0.6·FEXX·cos 45°·web length / 2,
            // which makes the ASD minimum 1.5 times the LRFD one for the same force.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dfPhiw = 0.75;
                dfMinimumWeldThickness = dfFreq / (dfPhiw * nNoWeldLayers * 0.6 * m_dfFEXX * Math.Cos((Math.PI / 180.0) * 45) * m_dfWeldLengthOnWeb);
            }
            else
            {
                double dfOr = 2.0;
                dfMinimumWeldThickness = dfFreq / (nNoWeldLayers * 0.6 * m_dfFEXX * Math.Cos((Math.PI / 180.0) * 45) * m_dfWeldLengthOnWeb / dfOr);
            }
            // Both sizes are raised to the minimum, although the minimum uses only the web length.
            if (dfLayerWeldThickness < dfMinimumWeldThickness)
                dfLayerWeldThickness = dfMinimumWeldThickness;
            if (dfLayerWeldThickness2 < dfMinimumWeldThickness)
                dfLayerWeldThickness2 = dfMinimumWeldThickness;

            int nCounter = 0;
            JointDesignReport saveReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            saveReport.Name = Prompts.Instance["CurrentReport"];
            saveReport.AddLoadCase(string.Empty);

            // Failed tries alternate. An even try grows the web size. An odd try grows the flange
            // size, but only when there is a flange weld; otherwise the web grows again. Each step
            // is 1 in metric, 1.5875 otherwise.
            while (status != eJointStatus.eJointStatus_OK && nCounter < 10)
            {
                saveReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb, dfLayerWeldThickness, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
                WeldStrengthCheck.WeldLengthAdditional = m_dfWeldLengthOnFlange;
                WeldStrengthCheck.WeldThicknessAdditional = dfLayerWeldThickness2;
                WeldStrengthCheck.doCheckMaxWeldSize = false;
                WeldStrengthCheck.StrengthCheck1Obj = true;

                status = (WeldStrengthCheck.Check(dfFreq) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    // We must check the weld thickness on flange only if there is a weld on flange... 
                    if (nCounter % 2 == 1 && m_dfWeldLengthOnFlange > 0.0 && !Utils.Equals(m_dfWeldLengthOnFlange, 0.0))
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            ++dfLayerWeldThickness2;
                        }
                        else
                        {
                            dfLayerWeldThickness2 += 1.5875;
                        }
                    }
                    else
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            ++dfLayerWeldThickness;
                        }
                        else
                        {
                            dfLayerWeldThickness += 1.5875;
                        }
                    }
                }
                ++nCounter;
            }
            // The stored sizes go back to the joint and are checked once more for the report.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfSavedLayerWeldThickness, "Sec1Web");
                m_joint.SetJointParam(dfSavedLayerWeldThickness2, "Sec1FlTop");
                dfLayerWeldThickness = dfSavedLayerWeldThickness;
                dfLayerWeldThickness2 = dfSavedLayerWeldThickness2;

                saveReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                saveReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb, dfSavedLayerWeldThickness, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
                WeldStrengthCheck.WeldLengthAdditional = m_dfWeldLengthOnFlange;
                WeldStrengthCheck.WeldThicknessAdditional = dfSavedLayerWeldThickness2;
                WeldStrengthCheck.doCheckMaxWeldSize = false;
                WeldStrengthCheck.StrengthCheck1Obj = true;
                status = (WeldStrengthCheck.Check(dfFreq) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                m_joint.SetJointParam(dfLayerWeldThickness, "Sec1Web");
                m_joint.SetJointParam(dfLayerWeldThickness2, "Sec1FlTop");
            }
            // As in the bolt search, only the scratch report's last chapter is copied into Report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(saveReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = saveReport.Chapter[saveReport.Chapter.Length - 1];
            // The recorded sizes are the ones left on the joint, and only the first load case
            // records them.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnFlange"], Thickness = dfLayerWeldThickness2 });
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnWeb"], Thickness = dfLayerWeldThickness });
            }
            return status;

        }
        /// <summary>
        /// Column-flange weld search for a single weld: web when bCheckWeldOnWeb is true, otherwise
        /// flange. It checks that weld alone against the flange force and grows only its size, for
        /// up to 10 tries.
        /// </summary>
        private eJointStatus presizeWeld4ColumnFlange_BeamSituation(JointDesignReport Report, bool bCheckWeldOnWeb, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            // Same flange force as the plate and column checks: |M|·1000/(H − tf) + P/2.
            double dfMaxV = Math.Abs(m_dfM[nTorsorsIndex]) * 1000 / (m_ProfilesData[1].H - m_ProfilesData[1].tf) + m_dfP_proj[nTorsorsIndex] / 2;
            double dfLayerWeldThickness = (double)Utils.getJointParameter(m_joint, "Sec1Web", m_dfDefaultWeldThickness);
            double dfLayerWeldThickness2 = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", m_dfDefaultWeldThickness);
            double dfSavedLayerWeldThickness = dfLayerWeldThickness;
            double dfSavedLayerWeldThickness2 = dfLayerWeldThickness2;

            // We must obtain and modify the weld lengths so the minimum weld thickness could be compute...
            getWeldLengths4Presize();

            int nNoWeldLayers = 1;
            double[] dfLayerThicknesses = new double[2];
            double[] dfMaterialFu = new double[2];
            dfLayerThicknesses[0] = m_dfPlateThickness;
            // The second layer is the secondary member's web or flange, whichever the weld is on.
            if (bCheckWeldOnWeb)
            {
                dfLayerThicknesses[1] = m_ProfilesData[1].tw;
            }
            else
            {
                dfLayerThicknesses[1] = m_ProfilesData[1].tf;
            }
            dfMaterialFu[0] = m_PlateMaterial.Fu; dfMaterialFu[1] = m_ProfilesData[1].Material.Fu;

            double dfMinimumWeldThickness = 0.0;
            // The minimum uses the web length for both the web and the flange weld.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dfPhiw = 0.75;
                dfMinimumWeldThickness = dfMaxV / (dfPhiw * nNoWeldLayers * 0.6 * m_dfFEXX * Math.Cos((Math.PI / 180.0) * 45) * m_dfWeldLengthOnWeb);
            }
            else
            {
                double dfOr = 2.0;
                dfMinimumWeldThickness = dfMaxV / (nNoWeldLayers * 0.6 * m_dfFEXX * Math.Cos((Math.PI / 180.0) * 45) * m_dfWeldLengthOnWeb / dfOr);
            }
            if (dfLayerWeldThickness < dfMinimumWeldThickness)
                dfLayerWeldThickness = dfMinimumWeldThickness;
            if (dfLayerWeldThickness2 < dfMinimumWeldThickness)
                dfLayerWeldThickness2 = dfMinimumWeldThickness;

            int nCounter = 0;
            JointDesignReport saveReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            saveReport.Name = Prompts.Instance["CurrentReport"];
            saveReport.AddLoadCase(string.Empty);

            while (status != eJointStatus.eJointStatus_OK && nCounter < 10)
            {
                saveReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldStrengthCheck;
                // Each try checks only the selected weld, using its own length and size.
                if (bCheckWeldOnWeb)
                {
                    saveReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                    WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb, dfLayerWeldThickness, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
                }
                else
                {
                    saveReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                    WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnFlange, dfLayerWeldThickness2, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
                }
                WeldStrengthCheck.doCheckMaxWeldSize = false;
                WeldStrengthCheck.StrengthCheck1Obj = true;
                WeldStrengthCheck.ColumnFlangeSituation = true;
                status = (WeldStrengthCheck.Check(dfMaxV) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    // We must check the weld thickness on web or flange -  depending on the checked weld
                    if (!bCheckWeldOnWeb) // we are checking on Flange
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            ++dfLayerWeldThickness2;
                        }
                        else
                        {
                            dfLayerWeldThickness2 += 1.5875;
                        }
                    }
                    else // check on web
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            ++dfLayerWeldThickness;
                        }
                        else
                        {
                            dfLayerWeldThickness += 1.5875;
                        }
                    }
                }
                ++nCounter;
            }
            // Only the selected weld's stored size is restored.
            if (status != eJointStatus.eJointStatus_OK)
            {
                if (bCheckWeldOnWeb)
                {
                    m_joint.SetJointParam(dfSavedLayerWeldThickness, "Sec1Web");
                    dfLayerWeldThickness = dfSavedLayerWeldThickness;
                }
                else
                {
                    m_joint.SetJointParam(dfSavedLayerWeldThickness2, "Sec1FlTop");
                    dfLayerWeldThickness2 = dfSavedLayerWeldThickness2;
                }

                saveReport.ConnectionCapacity.resetValues();
                // After a failure the scratch report gets a general weld chapter and then the
                // specific one. Only the last, specific one is copied.
                saveReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                WeldStrengthCheck WeldStrengthCheck;

                if (bCheckWeldOnWeb)
                {
                    saveReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                    WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb, dfSavedLayerWeldThickness, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
                }
                else
                {
                    saveReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                    WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), saveReport, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnFlange, dfSavedLayerWeldThickness2, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
                }
                WeldStrengthCheck.doCheckMaxWeldSize = false;
                WeldStrengthCheck.StrengthCheck1Obj = true;
                WeldStrengthCheck.ColumnFlangeSituation = true;

                status = (WeldStrengthCheck.Check(dfMaxV) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                if (bCheckWeldOnWeb)
                {
                    m_joint.SetJointParam(dfLayerWeldThickness, "Sec1Web");
                }
                else
                {
                    m_joint.SetJointParam(dfLayerWeldThickness2, "Sec1FlTop");
                }
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(saveReport.ConnectionCapacity);
            if (bCheckWeldOnWeb)
            {
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
            }
            Report.Chapter[Report.Chapter.Length - 1] = saveReport.Chapter[saveReport.Chapter.Length - 1];
            // For load case 0 only the weld just sized is recorded. The web call and the flange
            // call each add one entry.
            if (nTorsorsIndex == 0)
            {
                if (!bCheckWeldOnWeb)//we are checking weld on flange
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnFlange"], Thickness = dfLayerWeldThickness2 });
                }
                else //we are checking weld on web
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnWeb"], Thickness = dfLayerWeldThickness });
                }
            }
            return status;

        }
        /// <summary>
        /// Passes each of these five parameter names to Utils.useSituationParameter before presize
        /// reads them back.
        /// </summary>
        private void setSituationPresizeValues()
        {
            Utils.useSituationParameter(m_joint, "BoltsStandard");
            Utils.useSituationParameter(m_joint, "BoltsMaterial");
            Utils.useSituationParameter(m_joint, "BoltsSet");
            Utils.useSituationParameter(m_joint, "BoltsDiameter");
            Utils.useSituationParameter(m_joint, "PlateClearance");
        }
        /// <summary>
        /// Derives cope sizes from parameters rather than from geometry. Lengths are adjusted by
        /// the horizontal settings, and depths by the vertical settings, but only when both members
        /// report as rotated. Flags, negative values and the minimum section height are then
        /// applied. It is also the fallback when computeCopeData throws.
        /// </summary>
        private void computeCopeData4Presize()
        {
            m_dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);

            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope1", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope1", 0);

            IBeam mainBeam = m_joint.InputObjects[0];
            IBeam secBeam = m_joint.InputObjects[1];
            double dfMainH = m_ProfilesData[0].H;
            double dfMainW = m_ProfilesData[0].W;
            double dfMainWebThickness = m_ProfilesData[0].tw;
            double dfMainFlangeThickness = m_ProfilesData[0].tf;
            double dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);
            dfPlateClearance += m_dfPlateThickness;
            double dHheight = m_ProfilesData[1].H;
            double dfSecFlangeThickness = m_ProfilesData[1].tf;
            double dfSecBeamRadius = m_ProfilesData[1].R;

            // Parameter values are starting points that the settings below adjust.
            m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength1", 5.0);
            m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth1", 10.0);
            m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength1", 5.0);
            m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth1", 10.0);
            int nTopCopeSettingHorizontal = (int)Utils.getJointParameter(m_joint, "TopCopeSettingHoriz1", 1);
            int nTopCopeSettingVertical = (int)Utils.getJointParameter(m_joint, "TopCopeSettingVert1", 1);
            int nBottomCopeSettingHorizontal = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingHoriz1", 1);
            int nBottomCopeSettingVertical = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingVert1", 1);

            // Update TopLength
            if (nTopCopeSettingHorizontal == 1)
            {
                // Setting 1 adds the main flange overhang and subtracts clearance plus plate. For
                // example, length 5, main W 150, tw 6 and clearance 2 + plate 10 give 5 + 72 − 12
                // = 65. Setting 2 subtracts half the main web plus clearance and plate: 5 − 15 =
                // −10, later clamped to 0.
                m_dfTopCopeLength += (dfMainW - dfMainWebThickness) / 2 - dfPlateClearance;
            }
            else if (nTopCopeSettingHorizontal == 2)
            {
                m_dfTopCopeLength -= dfMainWebThickness / 2 + dfPlateClearance;
            }

            // Update Bottom Length
            if (nBottomCopeSettingHorizontal == 1)
            {
                m_dfBottomCopeLength += (dfMainW - dfMainWebThickness) / 2 - dfPlateClearance;
            }
            else if (nBottomCopeSettingHorizontal == 2)
            {
                m_dfBottomCopeLength -= dfMainWebThickness / 2 + dfPlateClearance;
            }

            IVector3d vPlTopDir, vPlNorm, vPlSideDir;
            // Only the vertical offset between the members is used from these directions.
            getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);
            double offset = Utils.getVerticalMiddleOffset(mainBeam, secBeam, vPlTopDir);

            bool bSecBeamIsRotated;
            Utils.isMainBeamRotated(mainBeam, secBeam, out bSecBeamIsRotated, true);

            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bMainBeamIsRotated, true);
            // Vertical settings apply only when both rotation tests are true. Case 0 uses the
            // height difference and offset, case 1 also adds the main flange thickness, and case 3
            // sets the depth to the secondary flange thickness plus root radius. Other settings
            // keep the parameter depth.
            if (bSecBeamIsRotated == true && bMainBeamIsRotated == true)
            {
                switch (nTopCopeSettingVertical)
                {
                    case 0:
                        {
                            m_dfTopCopeDepth += -(dfMainH - dHheight) / 2 - offset;
                            break;
                        }
                    case 1:
                        {
                            m_dfTopCopeDepth += -(dfMainH - dHheight) / 2 + dfMainFlangeThickness - offset;
                            break;
                        }                        
                    case 3:
                        {
                            m_dfTopCopeDepth = dfSecFlangeThickness + dfSecBeamRadius;
                            break;
                        }
                }
            }
            if (bSecBeamIsRotated == true && bMainBeamIsRotated == true)
            {
                switch (nBottomCopeSettingVertical)
                {
                    case 0:
                        {
                            m_dfBottomCopeDepth += -(dfMainH - dHheight) / 2 + offset;
                            break;
                        }
                    case 1:
                        {
                            m_dfBottomCopeDepth += -(dfMainH - dHheight) / 2 + dfMainFlangeThickness + offset;
                            break;
                        }                        
                    case 3:
                        {
                            m_dfBottomCopeDepth = dfSecFlangeThickness + dfSecBeamRadius;
                            break;
                        }
                }
            }

            // A cope flag of 0 removes that cope, except when both members report as rotated.
            if (bSecBeamIsRotated == false || (bSecBeamIsRotated == true && bMainBeamIsRotated == false))
            {
                if (nTopCope == 0)
                {
                    m_dfTopCopeLength = 0.0;
                    m_dfTopCopeDepth = 0.0;
                }
                if (nBottomCope == 0)
                {
                    m_dfBottomCopeLength = 0.0;
                    m_dfBottomCopeDepth = 0.0;
                }
            }

            // Any flag other than 0 or 1 removes the cope in every case.
            if (nTopCope != 0 && nTopCope != 1)
            {
                m_dfTopCopeLength = 0.0;
                m_dfTopCopeDepth = 0.0;
            }

            if (nBottomCope != 0 && nBottomCope != 1)
            {
                m_dfBottomCopeLength = 0.0;
                m_dfBottomCopeDepth = 0.0;
            }
            // Adjustments can go negative, as in the −10 example, so each value is clamped to
            // zero.
            if (m_dfTopCopeLength < 0.0)
                m_dfTopCopeLength = 0.0;
            if (m_dfTopCopeDepth < 0.0)
                m_dfTopCopeDepth = 0.0;
            if (m_dfBottomCopeLength < 0.0)
                m_dfBottomCopeLength = 0.0;
            if (m_dfBottomCopeDepth < 0.0)
                m_dfBottomCopeDepth = 0.0;

            m_dfSecBeamMinHeight = dHheight - m_dfTopCopeDepth - m_dfBottomCopeDepth;
        }
        /// <summary>
        /// Plate height from parameters. PlateHeightBy 2 or 3 takes the PlateHeight parameter
        /// directly. Other modes add up the bolt layout. Only vertical layouts 0 to 3 are handled;
        /// any other value gives a height of 0.
        /// </summary>
        private void computePlateHeight4Presize()
        {
            m_dfPlateHeight = 0.0;

            if ((int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0) == 2 || (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0) == 3)
            {
                m_dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100.0);
            }
            else
            {
                double dStandardDiam = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
                double dfBoltDistMinRows = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dStandardDiam, 5.0);
                double dfBoltEdgesMinDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dStandardDiam, 5.0);
                int ModuleLayout = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);
                int nLayoutMode = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);
                double dfStartDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30.0);
                double dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100.0);

                int nNoBoltGr1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
                int nNoBoltGr2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
                int nNoBoltGr3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);
                double dfEdgeStartDist = (double)Utils.getJointParameter(m_joint, "EdgeDistance", dfBoltEdgesMinDist);
                double dfDist2_1 = (double)Utils.getJointParameter(m_joint, "Dist2FirstGr", 30.0);
                double dfDist2_2 = (double)Utils.getJointParameter(m_joint, "Dist2SecGr", 30.0);
                double dfVertSpacing2_1 = (double)Utils.getJointParameter(m_joint, "SpacingGr1", 2 * dfBoltDistMinRows);
                double dfVertSpacing2_2 = (double)Utils.getJointParameter(m_joint, "SpacingGr2", dfBoltDistMinRows);
                double dfVertSpacing2_3 = (double)Utils.getJointParameter(m_joint, "SpacingGr3", dfBoltDistMinRows);
                double dfEdgeEndDist = (double)Utils.getJointParameter(m_joint, "EndDistance", dfBoltEdgesMinDist);

                // Layouts 0, 2 and 3 sum the edge distance, each group's leading gap and inner
                // spacings, and the end distance. For example, group 1 with 3 rows, edge 35,
                // spacing 70 and end 35 gives 35 + 140 + 35 = 210.
                switch (nLayoutMode)
                {
                    case 0:
                    case 2:
                    case 3:
                        {
                            if (nNoBoltGr1 != 0)
                            {
                                m_dfPlateHeight += dfEdgeStartDist + (nNoBoltGr1 - 1) * dfVertSpacing2_1;
                            }

                            if (nNoBoltGr2 != 0)
                            {
                                m_dfPlateHeight += dfDist2_1 + (nNoBoltGr2 - 1) * dfVertSpacing2_2;
                            }
                            if (nNoBoltGr3 != 0)
                            {
                                m_dfPlateHeight += dfDist2_2 + (nNoBoltGr3 - 1) * dfVertSpacing2_3;
                            }
                            m_dfPlateHeight += dfEdgeEndDist;
                            break;
                        }
                    // The custom layout starts from LayoutDist instead of the edge distance.
                    case 1:
                        {
                            m_dfPlateHeight += dfStartDist;

                            if (nNoBoltGr1 != 0)
                            {
                                m_dfPlateHeight += (nNoBoltGr1 - 1) * dfVertSpacing2_1;
                            }

                            // If group 1 is empty, group 2 adds only its inner spacings, without
                            // the leading gap.
                            if (nNoBoltGr2 != 0 && nNoBoltGr1 != 0)
                            {
                                m_dfPlateHeight += dfDist2_1 + (nNoBoltGr2 - 1) * dfVertSpacing2_2;
                            }
                            else if (nNoBoltGr2 != 0 && nNoBoltGr1 == 0)
                            {
                                m_dfPlateHeight += (nNoBoltGr2 - 1) * dfVertSpacing2_2;
                            }
                            if (nNoBoltGr3 != 0)
                            {
                                if (nNoBoltGr1 != 0 || nNoBoltGr2 != 0)
                                {
                                    m_dfPlateHeight += dfDist2_2 + (nNoBoltGr3 - 1) * dfVertSpacing2_3;
                                }
                                else if (nNoBoltGr2 == 0 && nNoBoltGr1 == 0)
                                {
                                    m_dfPlateHeight += (nNoBoltGr3 - 1) * dfVertSpacing2_3;
                                }
                            }

                            m_dfPlateHeight += dfEdgeEndDist;
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Chooses the design path. The bolt-level walk sets m_dfBoltFlangeDist, and a positive
        /// value with an unrotated main member means the column-flange path.
        /// </summary>
        private void computeJointSituation()
        {
            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bMainBeamIsRotated, true);

            bool bSecBeamIsRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[1], m_joint.InputObjects[0], out bSecBeamIsRotated, true);

            double dfDistBtwWeightCenters;
            int nNumberOfMomentCapableBolts;
            int nNumberOfShearCapableBolts;
            double dfMaxSpacing;
            double dfMinSpacing;
            // Uses load case 0, so the sign of the first case's moment decides the flange
            // distance.
            computeBoltData4ColumnFlange_BeamSituation(out dfDistBtwWeightCenters, out nNumberOfMomentCapableBolts, out nNumberOfShearCapableBolts, out dfMinSpacing, out dfMaxSpacing, 0);
            // When the main member reports as rotated, the flag is not assigned and keeps its
            // previous value, which is false in a new object.
            if (!bMainBeamIsRotated)
            {
                if (m_dfBoltFlangeDist > 0.0 && !Utils.Equals(m_dfBoltFlangeDist, 0.0))
                {
                    m_bColumnFlange_BeamSituation = true;
                    return;
                }
                m_bColumnFlange_BeamSituation = false;
            }
        }
        #endregion

        #region Beam-Beam Situation

        /// <summary>
        /// Starts a new report. It also creates the formatter behind GenericString and clears the
        /// weld size list, so it must run before any check that records welds or formats text.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["SingleSideEndPlate_ReportTitle"];
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            m_WeldsThickness.Clear();
            if (m_NAStandard == NAStandard.LRFD)
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            else
                Report.SubTitle = Prompts.Instance["Standard_ASD"];

            Report.AddDescription(Prompts.Instance["SingleSideEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return Report;
        }

        /// <summary>
        /// Beam-to-beam check. It writes the report header, validates forces, builds the pattern,
        /// copes and weld lengths once, then runs each check for every load case and writes the
        /// report files.
        /// </summary>
        private eJointStatus checkJoint4Beam_BeamSituation()
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            JointDesignReport Report = GenerateReportDescription();

            UtilsBase.addConnectedElements(Report, m_joint, GenericString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
            // When the forces are not acceptable the method returns unknown, without the detailed
            // checks or the final files.
            if (UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName) == false)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NASingleSideEndPlate_NSAModule");

            RectangularBoltPattern BoltPattern;
            // The pattern comes first. Copes and weld lengths follow because the weld lengths
            // depend on the cope fields.
            getBoltPattern(out BoltPattern, false);
            // Copes are measured from the modelled geometry when possible. If the modeller throws,
            // they are derived from parameters instead.
            try
            {
                computeCopeData();
            }
            catch (Exception)
            {
                computeCopeData4Presize();
            }
            getWeldLengths4Presize();

            for (int countLC = 0; countLC < m_sCaseName.Length; countLC++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[countLC]));
                Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                checkSecondaryBeamProfile(Report);

                // The status starts from the first case's bolt result. Every later check can only
                // change it to CHECK, never back to OK.
                if (countLC == 0)
                    status = checkBolts4Beam_BeamSituation(Report, BoltPattern, countLC);
                else
                    if (checkBolts4Beam_BeamSituation(Report, BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                if (checkPlate4Beam_BeamSituation(Report, BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                if (checkCopedBeamWebStrength(Report, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                if (checkWeld4Beam_BeamSituation(Report, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;
                // The axial check runs only for tension, with prying on.
                if (m_dfP_proj[countLC] > 0.0 && !Utils.Equals(m_dfP_proj[countLC], 0.0))
                    if (checkAxialLoad(Report, BoltPattern, true, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;
            }

            // Set joint connection capacity parameters...
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

            // Capacity values and weld sizes go into the report before the conclusion is written.
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            UtilsBase.addConclusion(Report, status);
            Report.SetDisplayFormula(m_DisplayOptions);
            // The conclusion text file is always written, in normal or short form. The detailed
            // file is RTF or HTML according to the report format.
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
            return status;
        }
        #endregion

        #region Column Flange - Beam Situation

        /// <summary>
        /// Column-flange check, with the same structure as the beam-to-beam check. Per case it
        /// checks the moment end-plate bolts, the plate, the web weld, the flange weld and the
        /// column. Copes are not computed on this path.
        /// </summary>
        private eJointStatus checkJoint4ColumnFlange_BeamSituation()
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            JointDesignReport Report = GenerateReportDescription();

            UtilsBase.addConnectedElements(Report, m_joint, GenericString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
            if (UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName) == false)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NASingleSideEndPlate_NSAModule");

            RectangularBoltPattern BoltPattern;
            getBoltPattern(out BoltPattern, false);
            getWeldLengths4Presize();

            for (int countLC = 0; countLC < m_sCaseName.Length; countLC++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[countLC]));

                // The absolute value is stored back into the shared array. Later methods and any
                // later pass see the absolute value.
                m_dfP_proj[countLC] = Math.Abs(m_dfP_proj[countLC]);

                if (countLC == 0)
                    status = checkBolts4ColumnFlange_BeamSituation(Report, BoltPattern, countLC);
                else
                    if (checkBolts4ColumnFlange_BeamSituation(Report, BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                if (checkPlate4ColumnFlange_BeamSituation(Report, BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                // The web weld and the flange weld are checked separately, each against the flange
                // force.
                if (checkWeld4ColumnFlange_BeamSituation(Report, true, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                if (checkWeld4ColumnFlange_BeamSituation(Report, false, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;

                if (checkColumn(Report, countLC) == eJointStatus.eJointStatus_CHECK)
                    status = eJointStatus.eJointStatus_CHECK;
            }

            // Set joint connection capacity parameters...
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            UtilsBase.addConclusion(Report, status);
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

            return status;
        }

        /// <summary>
        /// Beam-to-beam presize. Each pass rebuilds the whole report. Bolts, plate and welds are
        /// presized and the coped web is checked. The pass repeats while a plate size change sets
        /// m_bRedoAllChecking.
        /// </summary>
        private eJointStatus presizeJoint4Beam_BeamSituation(RectangularBoltPattern BoltPattern, bool bShowLoadCaseName)
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            m_bRedoAllChecking = false;

            // A typical run takes two passes: the first changes the plate and sets the flag, and
            // the second finds no change.
            do
            {
                m_bRedoAllChecking = false;
                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, m_joint, GenericString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);

                UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NASingleSideEndPlate_NSAModule");

                for (int countLC = 0; countLC < m_sCaseName.Length; countLC++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[countLC]));
                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                    checkSecondaryBeamProfile(Report);

                    // The pattern is passed by reference because the bolt search rebuilds it. The
                    // plate method then uses the passing diameter.
                    if (countLC == 0)
                        status = presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, countLC);
                    else
                        if (presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    if (presizePlate4Beam_BeamSituation(Report, BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    // The coped web has no presize step; it is only checked against the current
                    // copes.
                    if (checkCopedBeamWebStrength(Report, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    if (presizeWeld4Beam_BeamSituation(Report, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;
                }

                // Set joint connection capacity parameters...
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                UtilsBase.addConclusion(Report, status);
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
            } while (m_bRedoAllChecking == true);

            return status;
        }

        /// <summary>
        /// Column-flange presize with the same repeat-on-change loop. The pattern and weld lengths
        /// are rebuilt for every case, because earlier cases may have changed diameter or plate
        /// height parameters.
        /// </summary>
        private eJointStatus presizeJoint4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern, bool bShowLoadCaseName)
        {
            eJointStatus status = eJointStatus.eJointStatus_UNKNOWN;
            m_bRedoAllChecking = false;
            do
            {
                m_bRedoAllChecking = false;
                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, m_joint, GenericString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);

                UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NASingleSideEndPlate_NSAModule");

                for (int countLC = 0; countLC < m_sCaseName.Length; countLC++)
                {
                    // The projected axial force is made non-negative in place, as in the
                    // column-flange check.
                    m_dfP_proj[countLC] = Math.Abs(m_dfP_proj[countLC]);
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[countLC]));
                    getBoltPattern(out BoltPattern, false);
                    getWeldLengths4Presize();

                    if (countLC == 0)
                        status = presizeBolts4ColumnFlange_BeamSituation(Report, ref BoltPattern, countLC);
                    else
                        if (presizeBolts4ColumnFlange_BeamSituation(Report, ref BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    if (presizePlate4ColumnFlange_BeamSituation(Report, BoltPattern, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    if (presizeWeld4ColumnFlange_BeamSituation(Report, true, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    if (presizeWeld4ColumnFlange_BeamSituation(Report, false, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                    if (checkColumn(Report, countLC) == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                }

                // Set joint connection capacity parameters...
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                UtilsBase.addConclusion(Report, status);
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
            } while (m_bRedoAllChecking == true);

            return status;
        }

        /// <summary>
        /// Moment end-plate bolt check for the column-flange path. Bolt levels and counts are
        /// recomputed for this case, because the moment sign decides which rows count as moment
        /// bolts.
        /// </summary>
        private eJointStatus checkBolts4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            if (BoltPattern.nh == 0 || BoltPattern.nv == 0)
            {
                return eJointStatus.eJointStatus_OK;
            }

            double[] dfLayersThickness = new double[2];
            dfLayersThickness[0] = m_dfPlateThickness;
            dfLayersThickness[1] = getMainBeamFaceThickness();

            bool bIsSecBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bIsSecBeamRotated, true);

            double dfDistBtwWeightCenters;
            int nNumberOfMomentCapableBolts;
            int nNumberOfShearCapableBolts;
            double dfMaxSpacing;
            double dfMinSpacing;
            computeBoltData4ColumnFlange_BeamSituation(out dfDistBtwWeightCenters, out nNumberOfMomentCapableBolts, out nNumberOfShearCapableBolts, out dfMinSpacing, out dfMaxSpacing, nTorsorsIndex);
            // The spacing limits from the row walk are stored on the pattern for the check.
            BoltPattern.MinSpacing = dfMinSpacing;
            BoltPattern.MaxSpacing = dfMaxSpacing;

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck_MomentEndPlate BoltStrengthCheck = new BoltStrengthCheck_MomentEndPlate(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfLayersThickness, dfDistBtwWeightCenters, nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, m_dfBoltFlangeDist, !bIsSecBeamRotated);

            double dfLeftOffset = 0.0;
            double dfRightOffset = 0.0;
            dfLeftOffset = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehL;
            dfRightOffset = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehR;

            BoltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            BoltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            BoltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
            BoltStrengthCheck.BoltHorizontalRightOffset[1] = dfRightOffset;
            BoltStrengthCheck.BoltHorizontalLeftOffset[1] = dfLeftOffset;

            if (BoltStrengthCheck.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }
        /// <summary>
        /// Plate check in the column-flange situation, using the flange force over
        /// m_dfPlateBendingLength.
        /// </summary>
        private eJointStatus checkPlate4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfTopFlangeThickness = getMainBeamFaceThickness();
            double dfMaxV = Math.Abs(m_dfM[nTorsorsIndex]) * 1000 / (m_ProfilesData[1].H - m_ProfilesData[1].tf) + m_dfP_proj[nTorsorsIndex] / 2;
            double dfSecBeamHeight = m_ProfilesData[1].H;

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            EndPlateStrengthCheck EndPlateStrengthCheck;
            EndPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dfTopFlangeThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamHeight, 0.0);
            EndPlateStrengthCheck.ColumnSituation = true;
            EndPlateStrengthCheck.PlateBendingLength = m_dfPlateBendingLength;
            if (EndPlateStrengthCheck.Check(dfMaxV) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }
        /// <summary>
        /// Column check against the flange force. The Sec1FlTop weld size is passed as the weld
        /// thickness. The distance from the secondary member to the column end comes from
        /// computeDistBtwSecBeamAndColTop.
        /// </summary>
        private eJointStatus checkColumn(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfMaxV = Math.Abs(m_dfM[nTorsorsIndex]) * 1000 / (m_ProfilesData[1].H - m_ProfilesData[1].tf) + m_dfP_proj[nTorsorsIndex] / 2;

            // general data for primary beam 
            double dfPrimaryBeamArea = m_ProfilesData[0].SectionalArea;

            // Beam Data
            double dfTopFlangeThickness = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", m_dfDefaultWeldThickness);
            // Joint data 
            double dfWeldThickNess = dfTopFlangeThickness;
            double dfDistBtwSecBeamAndColTop = computeDistBtwSecBeamAndColTop(m_joint.InputObjects[0], m_joint.InputObjects[1]);
            Report.AddChapter(Prompts.Instance["JCheck_ColumnChecking"]);
            ColumnStrengthCheck Column = new ColumnStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, dfPrimaryBeamArea, m_ProfilesData[0].Material, m_ProfilesData[0], m_ProfilesData[1], m_dfPlateThickness, dfWeldThickNess, dfDistBtwSecBeamAndColTop);
            if (Column.Check(dfMaxV) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }
        /// <summary>
        /// Builds planes at both ends of the main member, normal to its ends' X axes, and measures
        /// the secondary member's start and end origins against them. The result is the smallest of
        /// the four distances.
        /// </summary>
        private double computeDistBtwSecBeamAndColTop(IBeam mainBeam, IBeam secBeam)
        {
            DSCGEOMCOMLib.plane planeStart = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane planeEnd = new DSCGEOMCOMLib.planeClass();
            ((DSCGEOMCOMLib.plane)planeStart).CreateFromPointAndNormal(mainBeam.PhysicalCSStart.Origin, mainBeam.PhysicalCSStart.XAxis);
            ((DSCGEOMCOMLib.plane)planeEnd).CreateFromPointAndNormal(mainBeam.PhysicalCSEnd.Origin, mainBeam.PhysicalCSEnd.XAxis);
            double dfMinS = ((DSCGEOMCOMLib.plane)planeStart).get_DistanceTo(secBeam.PhysicalCSStart.Origin);
            double dfMinE = ((DSCGEOMCOMLib.plane)planeStart).get_DistanceTo(secBeam.PhysicalCSEnd.Origin);
            double dfMaxS = ((DSCGEOMCOMLib.plane)planeEnd).get_DistanceTo(secBeam.PhysicalCSStart.Origin);
            double dfMaxE = ((DSCGEOMCOMLib.plane)planeEnd).get_DistanceTo(secBeam.PhysicalCSEnd.Origin);
            return Math.Min(Math.Min(dfMinS, dfMinE), Math.Min(dfMaxS, dfMaxE));
        }

        /// <summary>
        /// Checks one flange-force weld, on the web or on the flange, using the current parameter
        /// sizes, and records that size for load case 0.
        /// </summary>
        private eJointStatus checkWeld4ColumnFlange_BeamSituation(JointDesignReport Report, bool bCheckWeldOnWeb, int nTorsorsIndex)
        {
            double dfMaxV = Math.Abs(m_dfM[nTorsorsIndex]) * 1000 / (m_ProfilesData[1].H - m_ProfilesData[1].tf) + m_dfP_proj[nTorsorsIndex] / 2;

            double dfLayerWeldThickness = (double)Utils.getJointParameter(m_joint, "Sec1Web", m_dfDefaultWeldThickness);
            double dfLayerWeldThickness2 = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", m_dfDefaultWeldThickness);
            int nNoWeldLayers = 1;
            double[] dfLayerThicknesses = new double[2];
            double[] dfMaterialFu = new double[2];
            dfLayerThicknesses[0] = m_dfPlateThickness;
            if (bCheckWeldOnWeb)
            {
                dfLayerThicknesses[1] = m_ProfilesData[1].tw;
            }
            else
            {
                dfLayerThicknesses[1] = m_ProfilesData[1].tf;
            }
            dfMaterialFu[0] = m_PlateMaterial.Fu; dfMaterialFu[1] = m_ProfilesData[1].Material.Fu;

            if (bCheckWeldOnWeb)
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);

            WeldStrengthCheck WeldStrengthCheck;
            if (bCheckWeldOnWeb)
            {
                WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnWeb, dfLayerWeldThickness, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
            }
            else
            {
                WeldStrengthCheck = new WeldStrengthCheck(NAJoints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, m_dfWeldLengthOnFlange, dfLayerWeldThickness2, m_dfFEXX, nNoWeldLayers, dfLayerThicknesses, dfMaterialFu, true);
            }
            WeldStrengthCheck.doCheckMaxWeldSize = false;
            WeldStrengthCheck.StrengthCheck1Obj = true;
            WeldStrengthCheck.ColumnFlangeSituation = true;

            eJointStatus status = (WeldStrengthCheck.Check(dfMaxV) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            if (nTorsorsIndex == 0)
            {
                if (!bCheckWeldOnWeb)//we are checking weld on flange
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnFlange"], Thickness = dfLayerWeldThickness2 });
                }
                else //we are checking weld on web
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVer_OnWeb"], Thickness = dfLayerWeldThickness });
                }
            }
            return status;
        }
        /// <summary>
        /// Walks the bolt row levels to find the bolt-to-flange distance, the plate bending length,
        /// the split of rows into moment and shear rows around their average level, the distance
        /// between the centres of the two sets, and the spacing limits. Levels are compared with 0
        /// and with the secondary section height H.
        /// </summary>
        private void computeBoltData4ColumnFlange_BeamSituation(out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts, out double dfMinSpacing, out double dfMaxSpacing, int nTorsorsIndex)
        {
            dfDistBtwWeightCenters = 0.0;
            nNumberOfMomentCapableBolts = 0;
            nNumberOfShearCapableBolts = 0;

            double dStandardDiam = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dfBoltMinEdgeDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dStandardDiam, 5.0);
            double dfBoltDistMinRows = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dStandardDiam, 5.0);

            int nLayoutMode = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);
            double dfStartDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30.0);

            int nPlateHeightMode = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);
            double dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100.0);

            int nNoBoltGr1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
            int nNoBoltGr2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
            int nNoBoltGr3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);
            double dfEdgeStartDist = (double)Utils.getJointParameter(m_joint, "EdgeDistance", dfBoltMinEdgeDist);
            double dfDist2_1 = (double)Utils.getJointParameter(m_joint, "Dist2FirstGr", 30.0);
            double dfDist2_2 = (double)Utils.getJointParameter(m_joint, "Dist2SecGr", 30.0);
            double dfVertSpacing2_1 = (double)Utils.getJointParameter(m_joint, "SpacingGr1", 2 * dfBoltDistMinRows);
            double dfVertSpacing2_2 = (double)Utils.getJointParameter(m_joint, "SpacingGr2", dfBoltDistMinRows);
            double dfVertSpacing2_3 = (double)Utils.getJointParameter(m_joint, "SpacingGr3", dfBoltDistMinRows);

            int nNoBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);
            double dfHrIntermedDist = (double)Utils.getJointParameter(m_joint, "IntermedDist", dfBoltDistMinRows);
            double dfSecBeamHeight = m_ProfilesData[1].H;
            double dfFirstVert = 0.0;
            double dfLength1 = 0.0;
            double dfLength2 = 0.0;

            // Level of the first row. Layout 0 gives −LayoutDist + EdgeDistance, so −30 and 35
            // give 65. Layout 3 gives LayoutDist, and other layouts give 0.
            switch (nLayoutMode)
            {
                case 0:
                    {
                        dfFirstVert = -dfStartDist + dfEdgeStartDist;
                        break;
                    }
                case 3:
                    {
                        dfFirstVert = dfStartDist;
                        break;
                    }
                default:
                    break;
            }

            double dfLengthUpFlange = 0.0;
            double dfLengthDownFlange = 0.0;
            bool bTopSign = false;
            bool bDownSign = false;
            double dfCounter = dfFirstVert;

            // A level at or above 0 sets dfLength2 to its negation. The up-flange length becomes
            // either the first positive level or the gap across 0 between the last non-positive
            // row and the first positive one.
            if (dfFirstVert < 0.0 || Utils.Equals(dfFirstVert, 0.0))
            {
                dfLength2 = -dfFirstVert;
                dfLengthUpFlange = -dfFirstVert;
            }
            else
            {
                dfLengthUpFlange = dfFirstVert + dfLengthUpFlange;
                bTopSign = true;
            }
            // The first level at or beyond H sets dfLength1 to level − H. The down-flange length
            // becomes the gap across H, or H minus the last level if no row reaches H.
            if ((dfFirstVert > dfSecBeamHeight) || (Utils.Equals(dfFirstVert, dfSecBeamHeight)))
            {
                if (Utils.Equals(dfLength1, 0.0))
                {
                    dfLength1 = dfFirstVert - dfSecBeamHeight;
                }
            }
            if ((dfFirstVert > dfSecBeamHeight) || (Utils.Equals(dfFirstVert, dfSecBeamHeight)))
            {
                if (!bDownSign)
                {
                    dfLengthDownFlange = dfFirstVert - dfSecBeamHeight + dfLengthDownFlange;
                    bDownSign = true;
                }
            }
            else
            {
                dfLengthDownFlange = dfSecBeamHeight - dfFirstVert;
            }


            // The first row is evaluated again with count 0, without moving. From the second row
            // on, each row moves by the group 1 spacing.
            for (int count = 0; count < nNoBoltGr1; count++)
            {
                if (count > 0)
                    dfCounter = dfCounter + dfVertSpacing2_1;
                if (dfCounter < 0.0 || Utils.Equals(dfCounter, 0.0))
                {
                    dfLength2 = -dfCounter;
                    dfLengthUpFlange = -dfCounter;
                }
                else
                {
                    if (!bTopSign)
                    {
                        dfLengthUpFlange = dfCounter + dfLengthUpFlange;
                        bTopSign = true;
                    }
                }
                if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
                {
                    if (Utils.Equals(dfLength1, 0.0))
                    {
                        dfLength1 = dfCounter - dfSecBeamHeight;
                    }
                }
                if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
                {
                    if (!bDownSign)
                    {
                        dfLengthDownFlange = dfCounter - dfSecBeamHeight + dfLengthDownFlange;
                        bDownSign = true;
                    }
                }
                else
                {
                    dfLengthDownFlange = dfSecBeamHeight - dfCounter;
                }
            }
            // The gap in front of group 2 is added and evaluated as a level even when group 2 is
            // empty. The same applies to the gap in front of group 3.
            dfCounter = dfCounter + dfDist2_1;
            if (dfCounter < 0.0 || Utils.Equals(dfCounter, 0.0))
            {
                dfLength2 = -dfCounter;
                dfLengthUpFlange = -dfCounter;
            }
            else
            {
                if (!bTopSign)
                {
                    dfLengthUpFlange = dfCounter + dfLengthUpFlange;
                    bTopSign = true;
                }
            }
            if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
            {
                if (Utils.Equals(dfLength1, 0.0))
                {
                    dfLength1 = dfCounter - dfSecBeamHeight;
                }
            }
            if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
            {
                if (!bDownSign)
                {
                    dfLengthDownFlange = dfCounter - dfSecBeamHeight + dfLengthDownFlange;
                    bDownSign = true;
                }
            }
            else
            {
                dfLengthDownFlange = dfSecBeamHeight - dfCounter;
            }
            for (int count = 0; count < nNoBoltGr2; count++)
            {
                if (count > 0)
                    dfCounter = dfCounter + dfVertSpacing2_2;
                if (dfCounter < 0.0 || Utils.Equals(dfCounter, 0.0))
                {
                    dfLength2 = -dfCounter;
                    dfLengthUpFlange = -dfCounter;
                }
                else
                {
                    if (!bTopSign)
                    {
                        dfLengthUpFlange = dfCounter + dfLengthUpFlange;
                        bTopSign = true;
                    }
                }
                if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
                {
                    if (Utils.Equals(dfLength1, 0.0))
                    {
                        dfLength1 = dfCounter - dfSecBeamHeight;
                    }
                }
                if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
                {
                    if (!bDownSign)
                    {
                        dfLengthDownFlange = dfCounter - dfSecBeamHeight + dfLengthDownFlange;
                        bDownSign = true;
                    }
                }
                else
                {
                    dfLengthDownFlange = dfSecBeamHeight - dfCounter;
                }
            }
            dfCounter = dfCounter + dfDist2_2;
            if (dfCounter < 0.0 || Utils.Equals(dfCounter, 0.0))
            {
                dfLength2 = -dfCounter;
                dfLengthUpFlange = -dfCounter;
            }
            else
            {
                if (!bTopSign)
                {
                    dfLengthUpFlange = dfCounter + dfLengthUpFlange;
                    bTopSign = true;
                }
            }
            if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
            {
                if (Utils.Equals(dfLength1, 0.0))
                {
                    dfLength1 = dfCounter - dfSecBeamHeight;
                }
            }
            if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
            {
                if (!bDownSign)
                {
                    dfLengthDownFlange = dfCounter - dfSecBeamHeight + dfLengthDownFlange;
                    bDownSign = true;
                }
            }
            else
            {
                dfLengthDownFlange = dfSecBeamHeight - dfCounter;
            }
            for (int count = 0; count < nNoBoltGr3; count++)
            {
                if (count > 0)
                    dfCounter = dfCounter + dfVertSpacing2_3;
                if (dfCounter < 0.0 || Utils.Equals(dfCounter, 0.0))
                {
                    dfLength2 = -dfCounter;
                    dfLengthUpFlange = -dfCounter;
                }
                else
                {
                    if (!bTopSign)
                    {
                        dfLengthUpFlange = dfCounter + dfLengthUpFlange;
                        bTopSign = true;
                    }
                }
                if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
                {
                    if (Utils.Equals(dfLength1, 0.0))
                    {
                        dfLength1 = dfCounter - dfSecBeamHeight;
                    }
                }
                if ((dfCounter > dfSecBeamHeight) || (Utils.Equals(dfCounter, dfSecBeamHeight)))
                {
                    if (!bDownSign)
                    {
                        dfLengthDownFlange = dfCounter - dfSecBeamHeight + dfLengthDownFlange;
                        bDownSign = true;
                    }
                }
                else
                {
                    dfLengthDownFlange = dfSecBeamHeight - dfCounter;
                }
            }

            // If either distance is about zero, the other one is used. Otherwise the smaller is
            // used, so 40 and 25 give 25, and 0 and 35 give 35.
            if ((Math.Abs(dfLength1) < 1E-6) || (Math.Abs(dfLength2) < 1E-6))
            {
                m_dfBoltFlangeDist = dfLength2 + dfLength1;
            }
            else
            {
                m_dfBoltFlangeDist = Math.Min(dfLength1, dfLength2);
            }

            // The moment sign comes from this case, or is taken as 0 if the index is out of range.
            // Zero or positive moment uses the up-flange length, a negative one the down-flange
            // length.
            double dfTManual = 0.0;
            if (m_dfM.Length > nTorsorsIndex)
                dfTManual = m_dfM[nTorsorsIndex];

            if (dfTManual > 0.0 || Utils.Equals(dfTManual, 0.0))
            {
                m_dfPlateBendingLength = dfLengthUpFlange;
            }
            else
            {
                m_dfPlateBendingLength = dfLengthDownFlange;
            }

            double dfFlangeBotCounter = 0.0;
            int nFlangeBotCounter = 0;
            int nShearCounter = 0;

            double dfFlangeTopCounter = 0.0;

            double dfNeutralAxisHeight = 0.0;

            dfCounter = 0.0;

            // Average row level measured from the first row, with the leading gaps in front of
            // groups 2 and 3 counted only when those groups have rows. For example, 4 rows at 75
            // give levels 0, 75, 150 and 225 and an average of 112.5.
            for (int count = 0; count < nNoBoltGr1; count++)
            {
                dfCounter = count * dfVertSpacing2_1;
                dfNeutralAxisHeight += dfCounter;
            }
            if (nNoBoltGr2 > 0)
            {
                dfCounter += dfDist2_1;
                dfNeutralAxisHeight += dfCounter;
                for (int count = 1; count < nNoBoltGr2; count++)
                {
                    dfCounter += dfVertSpacing2_2;
                    dfNeutralAxisHeight += dfCounter;
                }
            }
            if (nNoBoltGr3 > 0)
            {
                dfCounter += dfDist2_2;
                dfNeutralAxisHeight += dfCounter;
                for (int count = 1; count < nNoBoltGr3; count++)
                {
                    dfCounter += dfVertSpacing2_3;
                    dfNeutralAxisHeight += dfCounter;
                }
            }
            dfNeutralAxisHeight = dfNeutralAxisHeight / (nNoBoltGr1 + nNoBoltGr2 + nNoBoltGr3);

            dfFlangeBotCounter = 0.0;
            nFlangeBotCounter = 0;
            nShearCounter = 0;

            dfFlangeTopCounter = 0.0;

            dfCounter = 0.0;
            // Rows strictly below the average go into one set and the others into the second set.
            // In the example, 0 and 75 (sum 75) fall below and 150 and 225 (sum 375) do not.
            for (int count = 0; count < nNoBoltGr1; count++)
            {
                dfCounter = count * dfVertSpacing2_1;
                if (dfCounter < dfNeutralAxisHeight && !Utils.Equals(dfCounter, dfNeutralAxisHeight))
                {
                    nFlangeBotCounter++;
                    dfFlangeBotCounter += dfCounter;
                }
                else
                {
                    nShearCounter++;
                    if (nShearCounter == 1)
                    {
                        dfFlangeTopCounter = dfCounter;
                    }
                    else
                    {
                        dfFlangeTopCounter += dfCounter;
                    }
                }
            }
            if (nNoBoltGr2 > 0)
            {
                dfCounter += dfDist2_1;
                if (dfCounter < dfNeutralAxisHeight && !Utils.Equals(dfCounter, dfNeutralAxisHeight))
                {
                    nFlangeBotCounter++;
                    dfFlangeBotCounter += dfCounter;
                }
                else
                {
                    nShearCounter++;
                    if (nShearCounter == 1)
                    {
                        dfFlangeTopCounter = dfCounter;
                    }
                    else
                    {
                        dfFlangeTopCounter += dfCounter;
                    }
                }
                for (int count = 1; count < nNoBoltGr2; count++)
                {
                    dfCounter += dfVertSpacing2_2;
                    if (dfCounter < dfNeutralAxisHeight && !Utils.Equals(dfCounter, dfNeutralAxisHeight))
                    {
                        nFlangeBotCounter++;
                        dfFlangeBotCounter += dfCounter;
                    }
                    else
                    {
                        nShearCounter++;
                        if (nShearCounter == 1)
                        {
                            dfFlangeTopCounter = dfCounter;
                        }
                        else
                        {
                            dfFlangeTopCounter += dfCounter;
                        }
                    }
                }
            }
            if (nNoBoltGr3 > 0)
            {
                dfCounter += dfDist2_2;
                if (dfCounter < dfNeutralAxisHeight && !Utils.Equals(dfCounter, dfNeutralAxisHeight))
                {
                    nFlangeBotCounter++;
                    dfFlangeBotCounter += dfCounter;
                }
                else
                {
                    nShearCounter++;
                    if (nShearCounter == 1)
                    {
                        dfFlangeTopCounter = dfCounter;
                    }
                    else
                    {
                        dfFlangeTopCounter += dfCounter;
                    }
                }
                for (int count = 1; count < nNoBoltGr3; count++)
                {
                    dfCounter += dfVertSpacing2_3;
                    if (dfCounter < dfNeutralAxisHeight && !Utils.Equals(dfCounter, dfNeutralAxisHeight))
                    {
                        nFlangeBotCounter++;
                        dfFlangeBotCounter += dfCounter;
                    }
                    else
                    {
                        nShearCounter++;
                        if (nShearCounter == 1)
                        {
                            dfFlangeTopCounter = dfCounter;
                        }
                        else
                        {
                            dfFlangeTopCounter += dfCounter;
                        }
                    }
                }
            }

            // Bolts per row are 2 × bolts per side. With zero or positive moment, the rows below
            // the average are the moment bolts; a negative moment swaps the sets. In the example
            // with 1 bolt per side, there are 4 moment bolts and 4 shear bolts.
            if (dfTManual > 0.0 || Utils.Equals(dfTManual, 0.0))
            {
                nNumberOfMomentCapableBolts = 2 * nNoBoltsPerSide * nFlangeBotCounter;
                nNumberOfShearCapableBolts = 2 * nNoBoltsPerSide * nShearCounter;
            }
            else
            {
                nNumberOfMomentCapableBolts = 2 * nNoBoltsPerSide * nShearCounter;
                nNumberOfShearCapableBolts = 2 * nNoBoltsPerSide * nFlangeBotCounter;
            }
            // PlateHeightBy 2 or 3 reverses the rows, so the two counts are swapped.
            if (nPlateHeightMode == 2 || nPlateHeightMode == 3)
            {
                int nTempBolts = nNumberOfMomentCapableBolts;
                nNumberOfMomentCapableBolts = nNumberOfShearCapableBolts;
                nNumberOfShearCapableBolts = nTempBolts;
            }
            // The distance between set centres is the difference of the two averages. In the
            // example, 375/2 − 75/2 = 150.
            dfFlangeBotCounter = dfFlangeBotCounter / nFlangeBotCounter;
            dfFlangeTopCounter = dfFlangeTopCounter / nShearCounter;
            dfDistBtwWeightCenters = dfFlangeTopCounter - dfFlangeBotCounter;

            //min/max spacing
            computeMinMaxSpacing(dfEdgeStartDist, dfDist2_1, dfDist2_2, dfVertSpacing2_1, dfVertSpacing2_2, dfVertSpacing2_3,
                nNoBoltGr1, nNoBoltGr2, nNoBoltGr3, dfSecBeamHeight, dfFirstVert, nNoBoltsPerSide, dfHrIntermedDist, out dfMinSpacing, out dfMaxSpacing);
        }
        /// <summary>
        /// Smallest and largest spacing between neighbouring rows in the same zone: above 0,
        /// between 0 and H, or beyond H. A step that crosses a zone boundary is not counted. The
        /// horizontal spacing is included when there is more than one bolt per side.
        /// </summary>
        private void computeMinMaxSpacing(double dStartDistGr1, double dStartDistGr2, double dStartDistGr3, double dIntermDistGr1, double dIntermDistGr2, double dIntermDistGr3,
                                            int nNoBoltsGr1, int nNoBoltsGr2, int nNoBoltsGr3, double dSecBeamHeight, double dInitialBoltLvl, int nNoColsPerSide, double dHrIntermedDist,
                                            out double dfMinSpacing, out double dfMaxSpacing)
        {
            dfMinSpacing = 0;
            dfMaxSpacing = 0;

            bool init = false;
            double currLvl = dInitialBoltLvl;
            // Zone −1 before the first row makes sure the first row never counts a step.
            int zone = -1;
            double step = 0.0;

            // gr1
            for (int nCounterBoltRows = 0; nCounterBoltRows < nNoBoltsGr1; nCounterBoltRows++)
            {
                // Group 1's first row sits at the starting level. For groups 2 and 3 the first row
                // moves by the group's leading gap, and that gap counts as the step.
                if (nCounterBoltRows > 0)
                {
                    currLvl += dIntermDistGr1;
                    step = dIntermDistGr1;
                }
                // A row counts its step only when the previous row was in the same zone. For
                // example, with levels −40, 35 and 110, only the 75 step from 35 to 110 counts. A
                // level exactly equal to H fits no zone and leaves the previous zone in place.
                if (currLvl < 0.0)
                {
                    if (zone == 0)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 0;
                }
                else if (currLvl < dSecBeamHeight)
                {
                    if (zone == 1)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 1;
                }
                else if (currLvl > dSecBeamHeight)
                {
                    if (zone == 2)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 2;
                }
            }
            // gr2
            for (int nCounterBoltRows = 0; nCounterBoltRows < nNoBoltsGr2; nCounterBoltRows++)
            {
                if (nCounterBoltRows > 0)
                {
                    currLvl += dIntermDistGr2;
                    step = dIntermDistGr2;
                }
                else
                {
                    currLvl += dStartDistGr2;
                    step = dStartDistGr2;
                }
                if (currLvl < 0.0)
                {
                    if (zone == 0)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 0;
                }
                else if (currLvl < dSecBeamHeight)
                {
                    if (zone == 1)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 1;
                }
                else if (currLvl > dSecBeamHeight)
                {
                    if (zone == 2)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 2;
                }
            }
            // gr3
            for (int nCounterBoltRows = 0; nCounterBoltRows < nNoBoltsGr3; nCounterBoltRows++)
            {
                if (nCounterBoltRows > 0)
                {
                    currLvl += dIntermDistGr3;
                    step = dIntermDistGr3;
                }
                else
                {
                    currLvl += dStartDistGr3;
                    step = dStartDistGr3;
                }
                if (currLvl < 0.0)
                {
                    if (zone == 0)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 0;
                }
                else if (currLvl < dSecBeamHeight)
                {
                    if (zone == 1)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 1;
                }
                else if (currLvl > dSecBeamHeight)
                {
                    if (zone == 2)
                    {
                        if (!init)
                        {
                            dfMinSpacing = step;
                            dfMaxSpacing = step;
                            init = true;
                        }
                        else
                        {
                            dfMinSpacing = Math.Min(dfMinSpacing, step);
                            dfMaxSpacing = Math.Max(dfMaxSpacing, step);
                        }
                    }
                    zone = 2;
                }
            }

            // With several bolts per side the horizontal intermediate distance also limits
            // spacing. It is the only value when no vertical step was counted.
            if (nNoColsPerSide > 1)
            {
                if (!init)
                {
                    dfMinSpacing = dHrIntermedDist;
                    dfMaxSpacing = dHrIntermedDist;
                    init = true;
                }
                else
                {
                    dfMinSpacing = Math.Min(dfMinSpacing, dHrIntermedDist);
                    dfMaxSpacing = Math.Max(dfMaxSpacing, dHrIntermedDist);
                }
            }
        }
        #endregion

        #region Common Methods Beam-Beam and Column Flange - Beam
        /// <summary>
        /// Plate width for presize. Layout 0 takes the Width parameter, and layout 1 adds both edge
        /// distances to the secondary width. Other layouts add the edges, the centre spacing and
        /// the inner gaps: 35 + 35 + 140 + 2·(2 − 1)·75 = 360 for 2 bolts per side.
        /// </summary>
        private void computePlateWidth4Presize()
        {
            m_dfPlateWidth = 0.0;

            double dStandardDiam = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dfBoltMinEdgeDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dStandardDiam, 5.0);
            double dfBoltDistMinRows = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dStandardDiam, 5.0);
            int nHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 2);
            double dfPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 100.0);

            int nGaugeMode = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLines", 1);
            double dfVertSpacing = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            // On gauge lines, the centre spacing comes from the main member as in getBoltPattern.
            if (nGaugeMode == 1)
            {
                // If the bolts are layout on gauge lines the distance between columns is the distance between gauge lines
                Utils.GetGaugeLinesDist(m_joint.InputObjects[0], out dfVertSpacing, false);
            }

            int nNoBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);
            dfBoltDistMinRows = (double)Utils.getJointParameter(m_joint, "IntermedDist", dfBoltDistMinRows);
            double dfHrStartDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", dfBoltMinEdgeDist);
            double dfHrStartDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", dfBoltMinEdgeDist);

            switch (nHorizLayout)
            {
                case 0:
                    {
                        m_dfPlateWidth = dfPlateWidth;
                        break;
                    }
                case 1:
                    {
                        m_dfPlateWidth = dfHrStartDist1 + dfHrStartDist2 + m_ProfilesData[1].W;
                        break;
                    }
                default:
                    {
                        m_dfPlateWidth = dfHrStartDist1 + dfHrStartDist2 + dfVertSpacing + 2 * (nNoBoltsPerSide - 1) * dfBoltDistMinRows;
                        break;
                    }
            }
        }
        /// <summary>
        /// Fetches one gauge set from configuration and writes its five values to the joint
        /// parameters PlateThickness, CenterDistance, NoBoltsPerSide, BoltsOnGaugeLines and
        /// IntermedDist.
        /// </summary>
        private void setGaugeValues(int nGaugeType, bool bColumnBeamSitation)
        {
            int nGaugeMode;
            double dfHorizDist;
            double dfVertDistColumns;
            int nNoBoltsPerSide;
            double dfVertDistRows;


            bool bIsSecBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bIsSecBeamRotated, true);

            AstorJointsCalculation.Instance.GetGaugeValues4EndPlateJoints(nGaugeType,
                out dfHorizDist,
                out nGaugeMode,
                out dfVertDistColumns,
                out nNoBoltsPerSide,
                out dfVertDistRows);

            // On a vertical main member whose secondary is not rotated, gauge-line mode takes the
            // centre spacing from the main member when it is positive. Bolts per side are limited
            // to the main member's gauge line count, or to 1 when it has none.
            if (nGaugeMode == 1 && bColumnBeamSitation == true && !bIsSecBeamRotated)
            {
                double dfGaugeDist;
                Utils.GetGaugeLinesDist(m_joint.InputObjects[0], out dfGaugeDist, false);
                if (dfGaugeDist > 0.0 && !Utils.Equals(dfGaugeDist, 0.0))
                {
                    dfVertDistColumns = dfGaugeDist;
                }

                int nGaugeNoBolts = Utils.getNumberOfGaugeLines(m_joint.InputObjects[0]);
                if (nNoBoltsPerSide > nGaugeNoBolts)
                // this is inacurrate for a mixed section (with more bolts)
                {
                    if (nGaugeNoBolts > 0)
                        nNoBoltsPerSide = nGaugeNoBolts;
                    else
                        nNoBoltsPerSide = 1;
                }
            }

            m_joint.SetJointParam(dfHorizDist, "PlateThickness");
            m_joint.SetJointParam(dfVertDistColumns, "CenterDistance");
            m_joint.SetJointParam(nNoBoltsPerSide, "NoBoltsPerSide");
            m_joint.SetJointParam(nGaugeMode, "BoltsOnGaugeLines");
            m_joint.SetJointParam(dfVertDistRows, "IntermedDist");
        }
        /// <summary>
        /// Tests the current gauge set. The larger of the two edge distances must reach 1.75 × bolt
        /// diameter, rounded with step 5 in metric or 3.175 otherwise. On a vertical main member
        /// the plate must also fit the available width. Either failure returns false.
        /// </summary>
        private bool verifySituation4Presize(bool bMainBeamIsColumn)
        {
            bool bGaugeIsOK = true;
            bool bIsSecBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bIsSecBeamRotated, true);

            // Bolt diameter is read back here, because presize compares against the joint's
            // current diameter.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));

            double dfPlateWidth;
            double dfMinEdgeDist;
            double dStandardDiam = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dfBoltMinEdgeDist = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * dStandardDiam, 5.0);
            double dfBoltDistMinRows = Utils.roundValueUp(ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * dStandardDiam, 5.0);

            double dfVertSpacing = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            int nNoBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);

            dfBoltDistMinRows = (double)Utils.getJointParameter(m_joint, "IntermedDist", dfBoltDistMinRows);
            double dfHrStartDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", dfBoltMinEdgeDist);
            double dfHrStartDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", dfBoltMinEdgeDist);
            int nHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 2);
            // A centred layout derives both edges from the plate width, as in getBoltPattern.
            // Other layouts compute the width from the edges, spacing and inner gaps.
            if (nHorizLayout == 0)
            {
                dfPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 100.0);
                dfHrStartDist1 = (dfPlateWidth - m_ProfilesData[1].W) / 2.0;
                dfHrStartDist2 = (dfPlateWidth - m_ProfilesData[1].W) / 2.0;
            }
            else
            {
                dfPlateWidth = dfHrStartDist1 + dfHrStartDist2 + dfVertSpacing + 2 * (nNoBoltsPerSide - 1) * dfBoltDistMinRows;
            }
            dfMinEdgeDist = Math.Max(dfHrStartDist1, dfHrStartDist2);

            double dfMinBoltEdgeDistance;
            if (m_DesignSystem == DesignSystem.ELMetric)
                dfMinBoltEdgeDistance = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 5);
            else
                dfMinBoltEdgeDistance = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 3.175);
            // A small tolerance through Utils.Equals keeps an edge distance that equals the
            // required value from failing.
            if (dfMinBoltEdgeDistance > dfMinEdgeDist && !Utils.Equals(dfMinEdgeDist, dfMinBoltEdgeDistance))
            {
                bGaugeIsOK = false;
            }

            if (bMainBeamIsColumn)
            {
                double dfColumnWidth;

                // When the secondary member is rotated, the available width is the main member
                // height less both flanges; otherwise it is the main member width.
                if (bIsSecBeamRotated)
                {
                    dfColumnWidth = m_ProfilesData[0].H - 2 * m_ProfilesData[0].tf;
                }
                else
                {
                    dfColumnWidth = m_ProfilesData[0].W;
                }

                if (dfColumnWidth < dfPlateWidth && !Utils.Equals(dfColumnWidth, dfPlateWidth))
                {
                    bGaugeIsOK = false;
                }

            }

            return bGaugeIsOK;
        }
        /// <summary>
        /// Plate axes at the joint: top direction, outward normal and side direction. The normal is
        /// the negated Z axis of the secondary member's cut CS. The system is turned −90° about the
        /// normal when the reverse rotation test reports true.
        /// </summary>
        private void getPlateDirections(IBeam mainBeam, IBeam secBeam, out IVector3d vPlTopDir, out IVector3d vPlNorm, out IVector3d vPlSideDir)
        {
            vPlTopDir = new Vector3dClass();
            vPlNorm = new Vector3dClass();
            vPlSideDir = new Vector3dClass();

            Vector3d vEarthZ = new Vector3dClass();
            vEarthZ.Create(0, 0, 1);

            ICS3d BeamCS = new CS3dClass();
            IVector3d vTopDir;
            IVector3d vOutNorm = new Vector3dClass();
            IVector3d vSideDir = new Vector3dClass();

            IPoint3d mainBeamStart = mainBeam.StartPoint;
            IPoint3d mainBeamEnd = mainBeam.EndPoint;

            ICS3d CS;
            eBeamEnd eEnd;

            // For a sloped main member (ends at different heights), the top direction runs from
            // the lower end to the higher end.
            if (!Utils.Equals(mainBeamStart.z, mainBeamEnd.z))
            {
                IPoint3d pHigh, pLow;
                Utils.getHighestPt(mainBeamStart, mainBeamEnd, vEarthZ, out pHigh);
                vEarthZ.Multiply(-1);
                Utils.getHighestPt(mainBeamStart, mainBeamEnd, vEarthZ, out pLow);
                vEarthZ.Multiply(-1);
                vTopDir = pHigh.Subtract(pLow);
                secBeam.getCutOuterCS(true, mainBeam, -1, out CS, out eEnd, true);
                vOutNorm = CS.ZAxis;
                vOutNorm.Multiply(-1);

            }
            else
            {
                // For a level main member the top direction starts along the member. When world Z
                // is not parallel to the normal, it is replaced by Z × normal, and then it is
                // reversed.
                vTopDir = mainBeamEnd.Subtract(mainBeamStart);
                bool bSecBeamIsRotated;
                Utils.isMainBeamRotated(mainBeam, secBeam, out bSecBeamIsRotated, true);
                if (bSecBeamIsRotated == true)
                {
                    vOutNorm = mainBeam.PhysicalCSStart.YAxis;
                }
                else
                {
                    vOutNorm = mainBeam.PhysicalCSStart.ZAxis;
                }
                secBeam.getCutOuterCS(true, mainBeam, -1, out CS, out eEnd, true);
                vOutNorm = CS.ZAxis;
                vOutNorm.Multiply(-1);
                if (!vEarthZ.IsParallelWith(vOutNorm))
                {
                    vTopDir = vEarthZ.CrossProduct(vOutNorm);
                }
                vTopDir.Multiply(-1);
            }
            // The side direction completes the system as normal × top.
            vSideDir = vOutNorm.CrossProduct(vTopDir);
            BeamCS.Origin = CS.Origin;
            BeamCS.XAxis = vTopDir;
            BeamCS.YAxis = vSideDir;
            BeamCS.ZAxis = vOutNorm;

            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bMainBeamIsRotated, true);
            if (bMainBeamIsRotated == true)
                BeamCS.RotateCSAroundZ(-1 * Math.PI / 2);
            vPlTopDir.setFrom(BeamCS.XAxis);
            vPlNorm.setFrom(BeamCS.ZAxis);
            vPlSideDir.setFrom(BeamCS.YAxis);
        }
        /// <summary>
        /// Signed distance along the plate top direction between a reference point on the main
        /// member and the plate's extreme point on the secondary member, plus the gauge offset from
        /// the helper. When the top direction runs along the main member axis, it returns 0 without
        /// adding the offset.
        /// </summary>
        private double getDistBtwPlateAndMainBeamTop()
        {
            double dfDistance = 0.0;
            IBeam mainBeam = m_joint.InputObjects[0];
            IBeam secBeam = m_joint.InputObjects[1];

            IVector3d vSecTopDir, vSecNorm, vSecSideDir;
            getPlateDirections(mainBeam, secBeam, out vSecTopDir, out vSecNorm, out vSecSideDir);

            if (vSecTopDir.IsParallelWith(mainBeam.PhysicalCSMid.XAxis))
            {
                return dfDistance;
            }
            double dfDistGauge = 0.0;
            Utils.getDistPlFromUpperFl_SSEndPLate(Joint, m_joint.InputObjects[0], m_joint.InputObjects[1], ref dfDistGauge);
            //get the points associated to Plate
            Line3d pPlateLine = new Line3dClass();
            IPoint3dArray iOutInters = new Point3dArrayClass();
            try
            {
                // The main member's reference comes from intersecting its unnotched body along the
                // top direction through its mid origin, using the first point after sorting.
                IAstModeler PlateModeler = mainBeam.getAstModeler(eBodyContext.eUnNotched);
                pPlateLine.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vSecTopDir);
                iOutInters = PlateModeler.intersectWithLine(pPlateLine);
            }
            catch (Exception)
            {
                // If the unnotched body cannot be intersected, the two reference points are taken
                // at ±H/2 from the main member's mid origin along the top direction.
                double dfHeight = m_ProfilesData[0].H;
                IPoint3d p1 = mainBeam.PhysicalCSMid.Origin;
                IPoint3d p2 = mainBeam.PhysicalCSMid.Origin;
                IVector3d vec = vSecTopDir;
                vec.Normalize();
                vec.Multiply(dfHeight / 2);
                p1.Add(vec);
                iOutInters.Add(p1);
                vec.Normalize();
                vec.Multiply(-dfHeight / 2);
                p2.Add(vec);
                iOutInters.Add(p2);
            }
            double result = 0.0;
            if (iOutInters.Count > 0)
            {
                Utils.SortPoints(ref iOutInters, vSecTopDir);
                IPoint3d pPlMaxRef = iOutInters[0];
                //get the start and end point for the beam
                ICS3d secCS;
                eBeamEnd eEnd;
                IPoint3d pPlateMin = new Point3dClass();
                secBeam.getCutOuterCS(true, mainBeam, -1, out secCS, out eEnd, true);
                double dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
                double dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);
                // The plate search starts at the secondary member's origin at the end that meets
                // the main member.
                if (eEnd == eBeamEnd.eEndStart)
                    pPlateMin = secBeam.PhysicalCSStart.Origin;
                else
                    pPlateMin = secBeam.PhysicalCSEnd.Origin;
                // It hits the main member along the secondary axis, takes the first point sorted
                // along the normal, and moves out by plate thickness plus clearance. It then
                // intersects the secondary body along the top direction from there.
                try
                {
                    IAstModeler secMod = mainBeam.getAstModeler(eBodyContext.eUnNotched);
                    pPlateLine = new Line3dClass();
                    pPlateLine.CreateFromVectorAndPoint(pPlateMin, secBeam.PhysicalCSMid.XAxis);
                    iOutInters = secMod.intersectWithLine(pPlateLine);
                    Utils.SortPoints(ref iOutInters, vSecNorm);
                    pPlateMin = iOutInters[0];
                    IVector3d distToMove = new Vector3dClass();
                    distToMove.setFrom(vSecNorm);
                    distToMove.Normalize();
                    distToMove.Multiply(dfPlateThickness + dfPlateClearance);
                    pPlateMin.Add(distToMove);
                    //SELECT THE MINIMUM POINT from the solution
                    IAstModeler plateModelMax = secBeam.getAstModeler(eBodyContext.eUnNotched);
                    pPlateLine.CreateFromVectorAndPoint(pPlateMin, vSecTopDir);
                    iOutInters = plateModelMax.intersectWithLine(pPlateLine);
                }
                catch (Exception)//take the solution
                {
                    // If the intersections fail, the plate face is rebuilt. It starts at the cut
                    // CS origin, or at the nearer web face for a rotated secondary member, and
                    // moves out by thickness plus clearance. The secondary member's ±H/2 points
                    // are projected onto that face.
                    iOutInters.Clear();

                    bool bSecBeamIsRotated;
                    Utils.isMainBeamRotated(mainBeam, secBeam, out bSecBeamIsRotated, true);

                    if (bSecBeamIsRotated == false)
                    {
                        pPlateMin = secCS.Origin;
                    }
                    else
                    {
                        double dfMainResW = m_ProfilesData[0].tw;
                        IPoint3d pWeb1 = mainBeam.PhysicalCSMid.Origin;
                        IPoint3d pWeb2 = mainBeam.PhysicalCSMid.Origin;
                        IVector3d vWeb = mainBeam.PhysicalCSMid.YAxis;
                        vWeb.Normalize();
                        vWeb.Multiply(dfMainResW / 2);
                        pWeb1.Add(vWeb);
                        iOutInters.Add(pWeb1);
                        vWeb.Normalize();
                        vWeb.Multiply(-dfMainResW / 2);
                        pWeb2.Add(vWeb);
                        iOutInters.Add(pWeb2);
                        Utils.SortPoints(ref iOutInters, vSecNorm);
                        pPlateMin = iOutInters[0];
                    }
                    IVector3d distToMove = new Vector3dClass();
                    distToMove.setFrom(vSecNorm);
                    distToMove.Normalize();
                    distToMove.Multiply(dfPlateThickness + dfPlateClearance);
                    pPlateMin.Add(distToMove);
                    plane PlateAug = new planeClass();
                    PlateAug.CreateFromPointAndNormal(pPlateMin, vSecNorm);
                    double profileWidth = m_ProfilesData[1].H;
                    IPoint3d p1 = secBeam.PhysicalCSMid.Origin;
                    IPoint3d p2 = secBeam.PhysicalCSMid.Origin;
                    IVector3d vec = secBeam.PhysicalCSMid.ZAxis;
                    vec.Normalize();
                    vec.Multiply(profileWidth / 2);
                    p1.Add(vec);
                    p1.Project(PlateAug, secBeam.PhysicalCSMid.XAxis);
                    vec.Normalize();
                    vec.Multiply(-profileWidth / 2);
                    p2.Add(vec);
                    p2.Project(PlateAug, secBeam.PhysicalCSMid.XAxis);
                    iOutInters.Clear();
                    iOutInters.Add(p1);
                    iOutInters.Add(p2);
                }

                // The first plate point after sorting along the top direction is projected onto
                // planes through the reference point that are normal to the side direction and to
                // the plate normal. Only the separation along the top direction remains.
                if ((int)iOutInters.Count > 0)
                {
                    Utils.SortPoints(ref iOutInters, vSecTopDir);
                    IPoint3d pPlMinPr = iOutInters[0];
                    plane plProjPlate = new planeClass();
                    plProjPlate.CreateFromPointAndNormal(pPlMaxRef, vSecSideDir);
                    pPlMinPr.Project(plProjPlate, vSecSideDir);
                    plProjPlate.CreateFromPointAndNormal(pPlMaxRef, vSecNorm);
                    pPlMinPr.Project(plProjPlate, vSecNorm);
                    result = pPlMaxRef.DistanceTo(pPlMinPr);
                    IPoint3d highMaxPt;
                    Utils.getHighestPt(pPlMaxRef, pPlMinPr, vSecTopDir, out highMaxPt);
                    // The distance is negative when the plate point is the higher of the two along
                    // the top direction.
                    if (Utils.Equals(highMaxPt.x, pPlMinPr.x) && Utils.Equals(highMaxPt.y, pPlMinPr.y) && Utils.Equals(highMaxPt.z, pPlMinPr.z))
                        result *= -1;
                }
            }

            // The helper's gauge offset is added in every case that reaches this line.
            dfDistance = result + dfDistGauge;
            return dfDistance;
        }
        #endregion


    }
}
