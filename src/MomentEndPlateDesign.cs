/*
 * Implements a COM-visible joint design module that the host steel application drives through the
 * INodeStressApp interfaces, for end-plate joints between exactly two input members. The host
 * assigns Joint, requests dialog pages, and then calls CheckJoint or PresizeJoint. Both calls run
 * setDefaultValues and then computeJointSituation. The resulting m_bColumnFlange_BeamSituation
 * flag selects either the beam-to-beam routines or the column-flange routines. PresizeJoint first
 * writes gauge-table bolt layouts into the joint, trying the next gauge type while
 * verifySituation4Presize rejects the plate. The beam-to-beam check builds one report, runs
 * profile, bolt, plate, weld and axial checks for each load case, and writes a text report and a
 * detailed report file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DSCRootsCOMLib;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using AstDocReport;
using DSCGEOMCOMLib;

namespace NAJointDesign
{
    [ComVisible(true), Guid("B28D9557-DBE4-4C21-969A-AAC10470D038")]
    public partial class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Holds the unit-aware formatter exposed through GenericString. It stays null until
        /// GenerateReportDescription replaces it, which happens once per report, so anything
        /// formatting through GenericString must run after that call.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString = null;

        /// <summary>
        /// Active joint, assigned through the Joint property. Most members dereference it without a
        /// null check; only InitializeDesignModuleData guards against null.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// additional design module parameters like Materials and such shoul be added here
        /// named M_<something>
        /// by default the engine is created at design time using the data in framework.config
        /// 
        ///  bool per instance : Use Applet Config file
        ///  string : ApplicTypeName
        ///  string : ApplicClassName
        /// </summary>
        private NAStandardDlg m_pSettingsPage;
        /// <summary>
        /// Dialogs created in GetUserPages and GetUserTorsorsPage and kept alive so that their
        /// window handles stay valid for the host. FreeUserPages disposes the torsors page and
        /// FreeUserTorsorsPage disposes the simple one.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;

        /// <summary>
        /// Standard and unit settings that drive report subtitles, the rounding step for the
        /// minimum edge distance, and which report files are written.
        /// </summary>
        private NAStandard m_NAStandard;
        private DesignSystem m_DesignSystem;
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eDisplayOptions m_DisplayOptions;
        private int m_nBoltCheckMethod;

        /// <summary>
        /// Resistance values shared by the design routines. The constructor starts the M values at
        /// 0 and the TR and VR values at 50.0.
        /// </summary>
        private double m_dfMPlastic, m_dfMElastic;
        private double m_dfTRPlastic, m_dfTRElastic, m_dfVR;

        /// <summary>
        /// Load-case data kept as parallel arrays indexed by load case.
        /// checkJoint4Beam_BeamSituation reads m_dfP_proj[i] with the same index i as m_sCaseName,
        /// so each array must be at least as long as m_sCaseName.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfV;
        private double[] m_dfP;
        private double[] m_dfM;

        private double[] m_dfP_proj;
        private double[] m_dfV_proj;

        private double m_dfFEXX;
        /// <summary>
        /// Plate, stiffener and web-doubler materials used by the design checks, kept alongside the
        /// weld strength m_dfFEXX.
        /// </summary>
        private Material m_PlateMaterial;
        private Material m_TraStiffMaterial;
        private Material m_WebDblMaterial;

        private int m_nRecalculateSimpleMaxTorsor;
        private int m_nDefaultUniformLoad;
        private double m_dfHoleTolerance;
        private bool m_bRedoAllChecking;
        private double m_dfDefaultWeldThickness;

        /// <summary>
        /// Plate and secondary-beam dimensions. The constructor zeroes them; m_dfPlateWidth is the
        /// value that the column-fit test in verifySituation4Presize compares against.
        /// </summary>
        private double m_dfPlateHeight;
        private double m_dfPlateWidth;
        private double m_dfPlateThickness;

        private double m_dTopDistBtwSecBeamAndPlate;
        private double m_dSecBeamHeight;
        private double m_dSecBeamFlangeThick;
        private double m_dfBoltFlangeDist;

        /// <summary>
        /// Chooses between the beam-to-beam paths (false) and the column-flange paths (true) in
        /// CheckJoint and PresizeJoint. It is computed by computeJointSituation.
        /// </summary>
        private bool m_bColumnFlange_BeamSituation;

        /// <summary>
        /// Weld records collected during a check and written to the report by
        /// NAUtils.addWeldsThickness. GenerateReportDescription clears the list, so each report
        /// starts from an empty list.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Per-member profile data. verifySituation4Presize reads entry 0 for the column flange and
        /// entry 1 for the beam width, so the array needs at least two entries before presizing.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        /// <summary>
        /// Sets the module defaults: metric design system, LRFD, RTF detailed reports,
        /// normal-format conclusion reports and bolt check method 0. The per-case arrays start with
        /// one slot each, and the weld list starts empty.
        /// </summary>
        public MomentEndPlateDesign()
        {
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_nBoltCheckMethod = 0;
            m_nRecalculateSimpleMaxTorsor = 0;

            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_nBoltCheckMethod = 0;
            m_nRecalculateSimpleMaxTorsor = 0;

            m_dfMPlastic = 0;
            m_dfMElastic = 0;
            m_dfTRPlastic = 50.0;
            m_dfTRElastic = 50.0;
            m_dfVR = 50.0;
            m_dfMPlastic = 0;
            m_dfMElastic = 0;
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfM = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];
            m_sCaseName = new string[1];
            m_dfPlateHeight = 0.0;
            m_dfPlateWidth = 0.0;
            m_dfPlateThickness = 0.0;
            m_dSecBeamHeight = 0.0;
            m_dTopDistBtwSecBeamAndPlate = 0.0;
            m_dfBoltFlangeDist = 0.0;
            m_bColumnFlange_BeamSituation = false;
            m_WeldsThickness = new List<WeldInfo>();
        }
        ~MomentEndPlateDesign()
        {
        }

        /// <summary>
        /// active joint
        /// </summary>
        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }

        /// <summary>
        /// calc name
        /// </summary>
        public String ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

        /// <summary>
        /// standard name
        /// </summary>
        public String Standard
        {
            get
            {
                return "Standard";
            }
            // Assigned values are discarded, so Standard always reads back the fixed string
            // returned by the getter.
            set
            {
            }
        }

        /// <summary>
        /// does this module have design engine
        /// </summary>
        public Boolean DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// This is called when the joint is exported, it should be used to retrieve the parameters set
        /// by the user interface and modify the joint object accordingly. It must return a valid joint status
        /// </summary>
        public eJointStatus ExportJoint()
        {
            // Returns OK without touching the joint; the design parameters are read later, during
            // checking.
            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// This is called as soon as a user interface is being opened. In order to provide relevant pages the
        /// joint object must be analyzed to decide, which kind of user interface is appropriate best. In addition
        /// any present data will be saved in order to reinitialize the module if necessary
        /// </summary>
        public void InitializeDesignModuleData()
        {
            // Without an active joint there is nothing to initialize, so the call does nothing.
            if (m_joint == null)
            {
                return;
            }
            Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// This is called before the design module's user interface is being closed. It should clean up any
        /// objects. Destroying all objects here frees memory space consumed by COM objects registered for picking.
        /// </summary>
        public void FreeUserPages()
        {
            // Each page is disposed and its field nulled, so repeated calls are harmless. The
            // simple torsors page is not released here; FreeUserTorsorsPage handles it.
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
        /// This is called to retrieve the specific name the joint number feature at joint object
        /// used to filter joint import/export function
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            // The fixed feature name the host uses to filter joint import and export for this
            // module.
            FeatureName = "JOINT_DESIGN_NA";
            return true;
        }

        /// <summary>
        /// invalid feature error processing method - can be used to release specific locks
        /// </summary>
        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// This is called to retrieve the export name within the steel database. The name is used to identify joint import data (Param).
        /// </summary>
        public string GetExportName()
        {
            return "";
        }

        /// <summary>
        /// This is called to retrieve the import name within the steel database. The name is used to identify joint export data (Result).
        /// </summary>
        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// This is called to retrieve the last report filename produced by CheckJoint or PresizeJoint
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // The quick report is always the .txt file and leaves the detailed format setting
            // unchanged.
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }

            int intCurrReportFormat;
            // Reads the module-specific ReportFormat value, seeding it from the
            // JointDesignReportFormat default when needed. Besides returning the file name, this
            // updates m_DetailedReportFormat. A value of 0 gives .rtf and any other value gives
            // .html, so later checks write the same kind of file.
            intCurrReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (intCurrReportFormat == 0)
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
        /// This is called to retrieve information about the processing check mode
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable,
                                       out bool bPresizeAvailable,
                                       out bool bImportAvailable,
                                       out bool bExportAvailable,
                                       out bool bUseLoadCasesAvailable)
        {
            // Check and presize are offered; import and export are not.
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;

            try
            {
                // Load cases are offered only when the stored AutomaticValues value is 0. If
                // reading or casting that value throws, the catch block offers load cases and
                // stores 1 under AutomaticValues.
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// This is called to retrieve the current user interface only if the interface is being activated by the
        /// calc class
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            bool bEAversion;

            // Load defaults and compute the joint situation first, because the dialog constructor
            // receives m_bColumnFlange_BeamSituation.
            setDefaultValues(false, out bEAversion);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
            {
                m_pTorsorsPage = new TorsorsDlg(m_bColumnFlange_BeamSituation);
            }
            else
            {
                m_pTorsorsPage = new TorsorsDlg(m_bColumnFlange_BeamSituation);
            }
            // Gives the dialog a reference back to this module so that it can read and write the
            // module's state.
            m_pTorsorsPage.setJoint(this);

            RulePage pPage;
            pPage = m_joint.CreateRulePage();
            pPage.title = 88136;
            // The host embeds the page by window handle. Reading Handle forces WinForms to create
            // the dialog's window, and the dialog stays in m_pTorsorsPage so the handle stays
            // valid until FreeUserPages.
            pPage.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(pPage);
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            RulePage pPage;
            // The same prompt id is used for the sheet prompt and for the page title.
            pPropSheetData.SheetPrompt = 88140;
            m_pSettingsPage = new NAStandardDlg(true);
            m_pSettingsPage.setJoint(this);

            pPage = m_joint.CreateRulePage();
            pPage.title = 88140;
            pPage.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(pPage);
        }

        public void GetUserTorsorsPage(RulePage pageRet)
        {
            bool bEAversion;

            // Same preparation as GetUserPages. Here the host passes in an existing RulePage and
            // only its hWnd is filled.
            setDefaultValues(false, out bEAversion);
            computeJointSituation();
            if (!m_bColumnFlange_BeamSituation)
            {
                m_SimpleTorsorsPage = new SimpleTorsorsDlg(m_bColumnFlange_BeamSituation);
            }
            else
            {
                m_SimpleTorsorsPage = new SimpleTorsorsDlg(m_bColumnFlange_BeamSituation);
            }
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        /// <summary>
        /// This is called to export objects form within the steel database and return a joint object
        /// which could be used by the joint designengine directly. If the module doesn't support export
        /// but uses the CheckJoint method it should return eJointStatus_OK without any additional action.
        /// </summary>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// This should be called to check a specific joint if export was executed before.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus nJointStatus = eJointStatus.eJointStatus_OK;

            // Only two-member joints are handled. Any other count returns eJointStatus_OK without
            // checking or writing a report.
            if ((int)Joint.InputObjects.Count != 2)
            {
                return nJointStatus;
            }

            bool bEAversion;

            // Unlike GetUserPages, GetUserTorsorsPage and PresizeJoint, the check passes true to
            // setDefaultValues. computeJointSituation must run afterwards, because the branch
            // below depends on the flag it sets.
            setDefaultValues(true, out bEAversion);
            computeJointSituation();
            if (!m_bColumnFlange_BeamSituation)
            {
                nJointStatus = checkJoint4Beam_BeamSituation();
            }
            else
            {
                nJointStatus = checkJoint4ColumnFlange_BeamSituation();
            }

            return nJointStatus;
        }
        /// <summary>
        /// This should be called to check a specific joint if export was executed before.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            eJointStatus nJointStatus = eJointStatus.eJointStatus_OK;

            // Same two-member rule as CheckJoint: any other member count returns OK without
            // presizing.
            if (Joint.InputObjects.Count != 2)
            {
                return nJointStatus;
            }

            bool bEAversion;
            setDefaultValues(false, out bEAversion);

            // The constructor sizes these arrays to one, so an empty array means setDefaultValues
            // found no load case. The input-force check is reported and presizing stops with
            // eJointStatus_OK.
            if (m_sCaseName.Length == 0)
            {
                Utils.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_OK;
            }

            bool bVertical = false;
            // The main member (input 0) counts as vertical when its mid-point X axis is parallel
            // to the global Z axis within a tolerance of 0.1. The vertical flag selects the
            // starting gauge type and enables the column-width test in verifySituation4Presize.
            DSCGEOMCOMLib.Vector3d v = new DSCGEOMCOMLib.Vector3dClass();
            v.Create(0.0, 0.0, 1);
            bVertical = v.IsParallelTo((DSCGEOMCOMLib.Vector3d)Joint.InputObjects[0].PhysicalCSMid.XAxis, 0.1);

            int nGaugeType = AstorJointsCalculation.Instance.GetGaugeType4EndPlateJoints(1, bVertical);

            bool bVerifySituation = true;
            // Writes a gauge layout and tests it, moving to the next gauge type while the test
            // fails and the type is still at most 1. Starting at type 0, a failure at 0 retries
            // with type 1. If the start type is above 1, the loop runs once. The last layout
            // written stays in the joint even if it failed.
            do
            {
                setGaugeValues(nGaugeType, bVertical);
                bVerifySituation = verifySituation4Presize(bVertical);
                nGaugeType++;
            }
            while (!bVerifySituation && nGaugeType <= 1);

            // The situation is recomputed after the gauge values have been written, so the presize
            // routine sees the updated joint.
            computeJointSituation();
            if (!m_bColumnFlange_BeamSituation)
            {
                nJointStatus = presizeJoint4Beam_BeamSituation();
            }
            else
            {
                nJointStatus = presizeJoint4ColumnFlange_BeamSituation();
            }

            return nJointStatus;
        }

        public void ShowAutoConnectionSituationPages(Boolean bReadOnly)
        {
            // Opens the parameters dialog modally. bReadOnly is forwarded so that the dialog can
            // block edits.
            MomentEndPlateParametersDlg dlg = new MomentEndPlateParametersDlg();
            dlg.setJoint(this, bReadOnly);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Stored flag, 0 after construction, that the host or dialogs can set. It is kept here
        /// between calls.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            set
            {
                m_nRecalculateSimpleMaxTorsor = value;
            }
            get
            {
                return m_nRecalculateSimpleMaxTorsor;
            }
        }

        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            // The fixed set of joint parameter names this module reads or writes. The caller's
            // array reference is replaced with this new array.
            string[] sUsedParameters = { Parameters.AllAround4EndPlate,
                Parameters.BoltDiameter,
                Parameters.BoltsDefinedByMainBeam,
                Parameters.BoltsOnGaugeLine,
                Parameters.BottomIntermedDist,
                Parameters.BottomLines,
                Parameters.BottomStartDistance,
                Parameters.CenterDistance,
                Parameters.CornerFinishSize,
                Parameters.EndPlateAtFlangeBottom,
                Parameters.EndPlateAtFlangeTop,
                Parameters.EndPlateAtWeb,
                Parameters.FromLastBoltBottom,
                Parameters.FromLastBoltTop,
                Parameters.Gr1IntermedDist,
                Parameters.Gr1Lines,
                Parameters.Gr1StartDistance,
                Parameters.Gr2IntermedDist,
                Parameters.Gr2Lines,
                Parameters.Gr2StartDistance,
                Parameters.HeightProj1,
                Parameters.HeightProj2,
                Parameters.IntermediateDistance,
                Parameters.LayoutDistance,
                Parameters.LengthSloped,
                Parameters.MainBoltLayout,
                Parameters.NumberOfBoltsPerSide,
                Parameters.OffsetFromCenter,
                Parameters.OutsideBolts,
                Parameters.PlateClearance,
                Parameters.PlateHeight,
                Parameters.PlateHeightLayout,
                Parameters.PlateThickness,
                Parameters.PlateWidthLayout,
                Parameters.SlopedStiffenerWeld,
                Parameters.SlotDirection,
                Parameters.SlotLength,
                Parameters.SlotOffset,
                Parameters.SlottedPart,
                Parameters.StiffenerAtFlange,
                Parameters.StiffenerAtFlangeType,
                Parameters.StiffenerAtWeb,
                Parameters.StiffenerAtWebType,
                Parameters.StiffenerBottom,
                Parameters.StiffenerSloped,
                Parameters.StiffenerTop,
                Parameters.ThicknessBottom,
                Parameters.ThicknessSloped,
                Parameters.ThicknessTop,
                Parameters.TopIntermedDist,
                Parameters.TopLines,
                Parameters.TopStartDistance,
                Parameters.TotalStartDistance,
                Parameters.ValueBottom,
                Parameters.ValueSloped,
                Parameters.ValueTop,
                Parameters.WDHeight,
                Parameters.WDHeightOffset1,
                Parameters.WDHeightOffset2,
                Parameters.WDHeightValue,
                Parameters.WDLength,
                Parameters.WDLengthOffset1,
                Parameters.WDLengthOffset2,
                Parameters.WDLengthValue,
                Parameters.WDThickness1,
                Parameters.WDThickness2,
                Parameters.WebDoubler,
                Parameters.WebDoublerWeld,
                Parameters.Width,
                Parameters.WidthProj1,
                Parameters.WidthProj2  
                };
            pUsedParams = sUsedParameters;
        }

        private void setGaugeValues(int nGaugeType, bool bColumnBeamSitation)
        {
            int nBoltsOnGaugeLine;
            int nNumberOfBoltsPerSide;
            double dfPlateThickness;
            double dfCenterDistance;
            double dfIntermediateDistance;

            bool bWebSituation;
            // bWebSituation reports whether the main beam (input 0) is rotated relative to input
            // 1. Only the non-rotated case takes the gauge-line adjustments below.
            Utils.isMainBeamRotated(Joint.InputObjects[0], Joint.InputObjects[1], out bWebSituation, true);

            // Pulls plate thickness, bolts per gauge line, center distance, bolts per side and
            // intermediate distance from the gauge table for nGaugeType.
            AstorJointsCalculation.Instance.GetGaugeValues4EndPlateJoints(nGaugeType,
                                                     out dfPlateThickness,
                                                     out  nBoltsOnGaugeLine,
                                                     out  dfCenterDistance,
                                                     out  nNumberOfBoltsPerSide,
                                                     out  dfIntermediateDistance
                                                     );

            // With one bolt per gauge line, a vertical main member and no rotation, the bolts
            // follow the main member's own gauge lines. The center distance is taken from the main
            // member whenever that distance is positive. Bolts per side are capped by the member's
            // gauge-line count: for example, 3 from the table with 2 gauge lines gives 2, and with
            // 0 gauge lines gives 1.
            if ((nBoltsOnGaugeLine == 1) && bColumnBeamSitation && !bWebSituation)
            {
                double dfDistGaugeLines;
                Utils.GetGaugeLinesDist(Joint.InputObjects[0], out dfDistGaugeLines);

                if ((dfDistGaugeLines > 0) && !Utils.Equals(dfDistGaugeLines, 0.0))
                {
                    dfCenterDistance = dfDistGaugeLines;
                }

                int nNumberGaugeLines = Utils.getNumberOfGaugeLines(Joint.InputObjects[0]);
                if (nNumberOfBoltsPerSide > nNumberGaugeLines)
                {
                    if (nNumberGaugeLines > 0)
                    {
                        nNumberOfBoltsPerSide = nNumberGaugeLines;
                    }
                    else
                    {
                        nNumberOfBoltsPerSide = 1;
                    }
                }
            }

            // Writes all five values into the joint, where verifySituation4Presize and the presize
            // routines read them back.
            Joint.SetJointParam(dfPlateThickness, Parameters.PlateThickness);
            Joint.SetJointParam(dfCenterDistance, Parameters.CenterDistance);
            Joint.SetJointParam(nNumberOfBoltsPerSide, Parameters.NumberOfBoltsPerSide);
            Joint.SetJointParam(nBoltsOnGaugeLine, Parameters.BoltsOnGaugeLine);
            Joint.SetJointParam(dfIntermediateDistance, Parameters.IntermediateDistance);
        }

        private bool verifySituation4Presize(bool bMainBeamIsColumn)
        {
            // Refreshes the plate dimensions before testing. The column test at the end compares
            // against m_dfPlateWidth rather than the local dfPlateWidth read from the Width
            // parameter.
            getPlateDimensions4Presize();
            bool bVerifySituation = true;

            //First check main beam 

            bool bColumnFlange;
            // Same rotation test as in setGaugeValues, with the main beam (input 0) tested against
            // input 1.
            Utils.isMainBeamRotated(Joint.InputObjects[0], Joint.InputObjects[1], out bColumnFlange, true);

            // Each read passes a fallback as the third argument, for example a bolt diameter of
            // 16.0, a center distance of 75.0 and projections of 50.0.
            double dfBoltDiameter = (double)Utils.getJointParameter(m_joint, Parameters.BoltDiameter, 16.0);
            int nPlateWidthLayout = (int)Utils.getJointParameter(m_joint, Parameters.PlateWidthLayout, 2);
            int nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, Parameters.BoltsOnGaugeLine, 1);

            int nBoltsDefinedByMainBeam = (int)Utils.getJointParameter(m_joint, Parameters.BoltsDefinedByMainBeam, 0);

            int nNumberOfBoltsPerSide = (int)Utils.getJointParameter(m_joint, Parameters.NumberOfBoltsPerSide, 1);
            double dfCenterDist = (double)Utils.getJointParameter(m_joint, Parameters.CenterDistance, 75.0);
            double dfPlateWidth = (double)Utils.getJointParameter(m_joint, Parameters.Width, 10.0);
            double dfIntermediateDist = (double)Utils.getJointParameter(m_joint, Parameters.IntermediateDistance, 75.0);
            double dfPlateWidthProj1 = (double)Utils.getJointParameter(m_joint, Parameters.WidthProj1, 50.0);
            double dfPlateWidthProj2 = (double)Utils.getJointParameter(m_joint, Parameters.WidthProj2, 50.0);

            double dfOffset = (double)Utils.getJointParameter(m_joint, Parameters.OffsetFromCenter, 0.0);

            double dfDist1 = 0;
            double dfDist2 = 0;

            bool bWebSituation;
            bool bSndbeamColumn = true;
            // The reversed call tests whether input 1 is rotated relative to input 0. When neither
            // member is rotated and there is one bolt per gauge line, the center distance comes
            // from the main member's gauge lines. bSndbeamColumn is then cleared, which stops
            // layouts 1 and 2 from adding the beam width.
            Utils.isMainBeamRotated(Joint.InputObjects[1], Joint.InputObjects[0], out bWebSituation, true);
            if (!bColumnFlange && !bWebSituation && nBoltsOnGaugeLine == 1)
            {
                Utils.GetGaugeLinesDist(Joint.InputObjects[0], out dfCenterDist);
                bSndbeamColumn = false;
            }

            // Layout 0 centers the bolt group on the plate width and shifts it by dfOffset. For
            // example, a width of 200, center distance 75, one bolt per side and offset 0 give
            // (200 - 75) / 2 = 62.5 on both sides.
            if (nPlateWidthLayout == 0)
            {
                dfDist1 = (dfPlateWidth - (dfCenterDist + (nNumberOfBoltsPerSide - 1) * dfIntermediateDist)) / 2.0 - dfOffset;
                dfDist2 = (dfPlateWidth - (dfCenterDist + (nNumberOfBoltsPerSide - 1) * dfIntermediateDist)) / 2.0 + dfOffset;
            }
            else if (nPlateWidthLayout == 1)
            {
                // Layout 1 measures each edge from the beam width plus that side's projection. For
                // example, with W = 150, projection 50, center distance 75, one bolt and offset 0,
                // the edge is 75 + 50 - 37.5 = 87.5. If the center distance is widened by W, it
                // becomes 225 and the edge drops to 12.5.
                double dfBeamWidth = m_ProfilesData[1].W;

                if ((nBoltsDefinedByMainBeam == 1) & bSndbeamColumn)
                {
                    dfCenterDist += dfBeamWidth;
                }
                dfDist1 = dfBeamWidth / 2.0 + dfPlateWidthProj1 - dfCenterDist / 2.0 - (nNumberOfBoltsPerSide - 1) * dfIntermediateDist + dfOffset;
                dfDist2 = dfBeamWidth / 2.0 + dfPlateWidthProj2 - dfCenterDist / 2.0 - (nNumberOfBoltsPerSide - 1) * dfIntermediateDist - dfOffset;
            }
            else
            {
                // Layout 2 takes each edge distance straight from its projection, adjusted by the
                // offset.
                double dfBeamWidth = m_ProfilesData[1].W;

                if ((nBoltsDefinedByMainBeam == 1) && bSndbeamColumn)
                {
                    dfCenterDist += dfBeamWidth;
                }
                dfDist1 = dfPlateWidthProj1 + dfOffset;
                dfDist2 = dfPlateWidthProj2 - dfOffset;
            }

            // Only the larger of the two edge distances is compared with the minimum, so one short
            // side alone does not fail the layout.
            double dfMaxDist = Math.Max(dfDist2, dfDist1);

            double dfMinPlateWidth;
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                // The minimum edge distance is 1.75 times the bolt diameter (28 for a 16 bolt)
                // before rounding up. The rounding step is 5 under the metric design system and
                // 3.175 otherwise.
                dfMinPlateWidth = Utils.roundValueUp(1.75 * dfBoltDiameter, 5);
            }
            else
            {
                dfMinPlateWidth = Utils.roundValueUp(1.75 * dfBoltDiameter, 3.175);
            }

            // The layout fails only when the minimum exceeds the larger edge distance by more than
            // the Utils.Equals tolerance.
            if (dfMinPlateWidth > dfMaxDist && !Utils.Equals(dfMaxDist, dfMinPlateWidth))
            {
                bVerifySituation = false;
            }

            //Check the column, if it's a column
            if (bMainBeamIsColumn)
            {
                double dfWBColFlangeWidth;
                if (bColumnFlange)
                {
                    dfWBColFlangeWidth = m_ProfilesData[0].H - 2 * m_ProfilesData[0].tf;
                }
                else
                {
                    dfWBColFlangeWidth = m_ProfilesData[0].W;
                }


                if (dfWBColFlangeWidth < m_dfPlateWidth && !Utils.Equals(dfWBColFlangeWidth, m_dfPlateWidth))
                {
                    bVerifySituation = false;
                }
            }

            return bVerifySituation;

        }

        /// <summary>
        /// Returns the formatter created by the latest GenerateReportDescription call, or null if
        /// no report has been built yet.
        /// </summary>
        JointDesignUtils.UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        private JointDesignReport GenerateReportDescription()
        {
            // Each call starts a new report and a new unit formatter, both using the joint's
            // current units, and empties the weld list. Callers must therefore take the report
            // before adding anything that formats through GenericString.
            JointDesignReport JointDesignReportBase = new JointDesignReport(new UnitsManager(m_joint.Units));
            JointDesignReportBase.Name = Prompts.Instance["MomentEndPlate_ReportTitle"];

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            m_WeldsThickness.Clear();

            // Any standard other than LRFD is reported with the ASD subtitle.
            if (m_NAStandard == NAStandard.LRFD)
            {
                JointDesignReportBase.SubTitle = Prompts.Instance["Standard_LRFD"];
            }
            else
            {
                JointDesignReportBase.SubTitle = Prompts.Instance["Standard_ASD"];                
            }

            JointDesignReportBase.AddDescription(Prompts.Instance["MomentEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return JointDesignReportBase;
        }

        private eJointStatus checkJoint4Beam_BeamSituation()
        {
            eJointStatus nJointStatus = eJointStatus.eJointStatus_OK;

            JointDesignReport JointReportDesc;
            JointReportDesc = GenerateReportDescription();

            // Lists the connected elements, limited to the two element types whose names are read
            // from the database by id.
            Utils.addConnectedElements(JointReportDesc, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), //"FLTPLATE"
                                                                                     AstCrtlDb.Instance.readUPS_PRP(96842) }); //fitting profiles
            Utils.addForcesAtEdges();

            // Adds the loading cases from the parallel arrays, which share the case index with
            // m_sCaseName.
            Utils.addLoadingCases(JointReportDesc, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);

            // When the input forces are rejected, the method returns eJointStatus_UNKNOWN before any
            // check runs or any report file is written here.
            if (!Utils.checkInputForces(JointReportDesc, m_joint, this, m_DetailedReportFormat, m_sCaseName))
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            // The joint description, detail pictures and bolt pattern are prepared once and reused
            // for every load case.
            Utils.addJointDescription(JointReportDesc, this, m_UnitFormattableString);
            Utils.addJointDetailPictures(JointReportDesc, m_joint, this, m_DetailedReportFormat, "NAMomentEndPlate_NSAModule");

            RectangularBoltPattern oBoltGroup;
            getBoltPattern(out oBoltGroup);

            // Each load case gets its own section in the report, starting with the profile
            // strength chapter and the secondary beam profile check.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                JointReportDesc.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                JointReportDesc.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);

                checkSecondaryBeamProfile(JointReportDesc);

                //this is added to avoid double check when there is one load case, which is normal
                if (i == 0)
                {
                    nJointStatus = checkBolts4Beam_BeamSituation(JointReportDesc, oBoltGroup, i);
                }
                else
                {
                    // The first case's bolt result replaces the initial OK outright. Later
                    // results, and the plate, weld and axial results, can only raise the status to
                    // CHECK, never lower it. For example, if the plate fails in case 0 and
                    // everything passes in case 1, the method still returns CHECK.
                    if (checkBolts4Beam_BeamSituation(JointReportDesc, oBoltGroup, i) == eJointStatus.eJointStatus_CHECK)
                    {
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                    }
                }

                if (checkPlate4Beam_BeamSituation(JointReportDesc, oBoltGroup, i) == eJointStatus.eJointStatus_CHECK)
                {
                    nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                if (checkWeld4Beam_BeamSituation(JointReportDesc, i) == eJointStatus.eJointStatus_CHECK)
                {
                    nJointStatus = eJointStatus.eJointStatus_CHECK;
                }

                // The axial check runs only for a projected axial force that is positive and not
                // equal to zero within the Utils.Equals tolerance. Zero or negative values skip
                // it.
                if ((m_dfP_proj[i] > 0) && !(Utils.Equals(m_dfP_proj[i], 0)))
                {
                    if (checkAxialLoad(JointReportDesc, oBoltGroup, true, i) == eJointStatus.eJointStatus_CHECK)
                    {
                        nJointStatus = eJointStatus.eJointStatus_CHECK;
                    }
                }
            }

            // Stores the connection capacity in the joint parameters before the capacity and weld
            // thickness summaries and the conclusion are added.
            Utils.SetParametersConnectionCapacity(m_joint, this, JointReportDesc);

            NAUtils.setConnectionCappacity(JointReportDesc, GenericString);
            NAUtils.addWeldsThickness(JointReportDesc, m_UnitFormattableString, m_WeldsThickness);

            Utils.addConclusion(JointReportDesc, nJointStatus);

            // Enables MathML and sets the formula display option before any report file is
            // written.
            JointReportDesc.SetSupportMathMl(true);
            JointReportDesc.SetDisplayFormula(m_DisplayOptions);

            // Always writes a .txt file, either the conclusion report or the short report
            // depending on m_ConclusionReportFormat. It also writes a detailed .rtf or .html file,
            // matching the name that GetLastReportFilename returns for the same format.
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
            {
                JointReportDesc.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                JointReportDesc.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
            {
                JointReportDesc.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                JointReportDesc.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }
            return nJointStatus;
        }
    }
}
