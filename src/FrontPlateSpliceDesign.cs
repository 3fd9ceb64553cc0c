/*
 * Checks and presizes a bolted splice between two beams, where each beam carries its own end
 * plate, and plugs into the host's joint design framework through three module interfaces. Every
 * check or presize entry first calls setDefaultValues, which loads settings, per-load-case forces,
 * the plate coordinate system, profile data and materials into fields. It then calls
 * computeJointSituation, which picks the beam-to-beam path or the column-flange path by comparing
 * the bolt layout with the beam height. Each path loops over load cases and both sides, runs bolt,
 * plate and weld checks into a JointDesignReport, and writes a text summary plus an RTF or HTML
 * detailed report. The presize variants raise bolt diameter, plate thickness and weld sizes step
 * by step, store them as joint parameters, and repeat the whole pass while a plate thickness
 * change is flagged.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NAJointDesign
{
	/// <summary>
	/// Exposed to COM with a fixed GUID so the host can create it. The three interfaces supply the
	/// entry points the host calls for checking, presizing, dialog pages and report file names.
	/// </summary>
	[ComVisible(true)]
	[Guid("A7AF11EB-1DFC-46C1-89B3-81D55D62BC4D")]
    //------------------------------------------------------------------------
	public class FrontPlateSpliceDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
	{
		#region Private Class Fields Definition

		/// <summary>
		/// Host joint; InputObjects[0] and [1] are cast to the two beams throughout. It must be set
		/// through Joint before the check, presize, page and report-name methods run, because only
		/// InitializeDesignModuleData tests it for null.
		/// </summary>
		private StressModuleJoint m_joint;
        /// <summary>
        /// Rebuilt from the joint's units by every GenerateReportDescription call and exposed as
        /// GenericString, so it stays null until the first report of a run has been started.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Dialog pages created by the Get...Pages methods. FreeUserPages disposes the settings and
        /// torsors pages; FreeUserTorsorsPage disposes the simple torsors page.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;

		/// <summary>
		/// The standard, design system, thread condition and report formats given here by the
		/// constructor are replaced from module data and host configuration every time
		/// setDefaultValues runs.
		/// </summary>
		private NAStandard m_NAStandard;
        private DesignSystem m_DesignSystem;
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// Filled by getConfigurationData in setDefaultValues, which then sets it to 0 regardless
        /// of the configured value.
        /// </summary>
        private int m_nBoltCheckMethod;
        /// <summary>
        /// Backs the RecalculateSimpleMaxTorsor property.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
		
        /// <summary>
        /// Current bolt diameter, read by getBoltPattern. The bolt presize routines raise it and
        /// keep the "BoltsDiameter" joint parameter equal to it, or restore both when no diameter
        /// passes.
        /// </summary>
        private double m_dfBoltDiameter;
        /// <summary>
        /// Added to the bolt diameter to give the hole length in both directions for each ply in
        /// getBoltPattern.
        /// </summary>
        private double m_dfHoleTolerance;
        /// <summary>
        /// Beam capacities from Utils.getBeamUniformLoadEffort. After setDefaultValues these fields
        /// hold the results of the call with beam 1 as the first argument. The results with beam 0
        /// first survive only in locals, which are used to pick the smaller value.
        /// </summary>
        private double m_dfMPlastic;
        private double m_dfMElastic;
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;

        /// <summary>
        /// Parallel per-load-case arrays: case names plus raw shear V, axial P and moment M. The
        /// check and presize loops take their case count from m_sCaseName.Length.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfV;
        private double[] m_dfP;
        private double[] m_dfM;
        /// <summary>
        /// Shear and axial force projected into the plate coordinate system by
        /// getCombinedForcesDataForFrontPlSplice. A projected axial value above zero, and outside
        /// the Utils.Equals tolerance, switches on the tension-related checks.
        /// </summary>
        private double[] m_dfV_proj;
        private double[] m_dfP_proj;

        /// <summary>
        /// Electrode strength from Utils.getFEXXValue applied to the WeldElectrode setting. It
        /// feeds the weld checks and the first weld-size estimate in both weld presize routines.
        /// </summary>
        private double m_dfFEXX;

        /// <summary>
        /// Plate material on side 0 and side 1. Both start as the default plate material. When
        /// setDefaultValues runs for checking, they take the material of the created objects whose
        /// role is "Endplate#1" or "Endplate#2".
        /// </summary>
        private Material m_PlateMaterial0;
        private Material m_PlateMaterial1;

        /// <summary>
        /// Selects the uniform-load basis. A value of 0 uses the ultimate reserve shear; any other
        /// value uses the plastic or elastic torsor chosen by UFLType.
        /// </summary>
        private int m_nDefaultUniformLoad;

        /// <summary>
        /// Plate thickness is read from "PlateThickness" and grown by the plate presize routines.
        /// Height and width are set by computePlateHeight4Presize and computePlateWidth4Presize.
        /// </summary>
        private double m_dfPlateThickness;
        private double m_dfPlateHeight;
        private double m_dfPlateWidth;
        /// <summary>
        /// Assigned only when computeJointSituation finds the column-flange situation, and
        /// otherwise keeps its previous value. It is passed to the moment end-plate bolt check as
        /// the bolt-to-flange distance.
        /// </summary>
        private double m_dfBoltFlangeDist;

        /// <summary>
        /// Set by a plate presize routine when it settles on a thickness different from the one it
        /// started with. The presize driver then repeats the whole pass, so the bolts and earlier
        /// sides are checked again with the new thickness.
        /// </summary>
        private bool m_bRedoAllChecking;
        /// <summary>
        /// Chooses the column-flange path over the beam-to-beam path. In getWeldLengths4Presize it
        /// also forces the flange weld length to that of one flange.
        /// </summary>
        private bool m_bColumnFlange_BeamSituation;

        /// <summary>
        /// Bending lengths of the side 0 and side 1 plates. They are recomputed from the bolt
        /// pattern and the moment sign before each column-flange plate check.
        /// </summary>
        private double m_dfPlateBendingLength0;
        private double m_dfPlateBendingLength1;
        
        /// <summary>
        /// Weld sizes listed at the end of the report. GenerateReportDescription empties the list,
        /// and weld routines append one flange entry and one web entry only for load case 0, so
        /// each report gets one pair per weld routine call per side.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        
        /// <summary>
        /// Profile data for InputObjects[0] and [1], built relative to the plate coordinate system
        /// origin. It is null until setDefaultValues runs, and the geometry helpers index it
        /// directly.
        /// </summary>
        private ProfileData[] m_ProfilesData;
		#endregion


		#region Constructor/Destructor

        /// <summary>
        /// Single-element force and name arrays give the fields a valid length before
        /// setDefaultValues replaces them with real load-case data. The other values hold until
        /// setDefaultValues and the presize code overwrite them.
        /// </summary>
        public FrontPlateSpliceDesign()
		{
			m_DesignSystem = DesignSystem.ELMetric;
			m_NAStandard = NAStandard.LRFD;
			m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
			m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
			// Overwritten from the "DisplayOptions" module data each time setDefaultValues runs.
			m_DisplayOptions = (eDisplayOptions)4;

            m_nRecalculateSimpleMaxTorsor = 0;

            m_dfHoleTolerance = 0;
            m_dfPlateHeight = 0;
            m_dfPlateWidth = 0;

            m_nBoltCheckMethod = 0;
            
            m_sCaseName = new string[1];
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfM = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];

            m_bRedoAllChecking = false;
            m_bColumnFlange_BeamSituation = false;

            m_dfPlateBendingLength0 = 0;
            m_dfPlateBendingLength1 = 0;
            m_dfBoltFlangeDist = 0;
            m_dfMPlastic = 0;
            m_dfMElastic = 0;
            m_dfTRPlastic = 0;
            m_dfTRElastic = 0;
            m_dfVR = 0;

            m_WeldsThickness = new List<WeldInfo>();
		}

		/// <summary>
		/// Holds no cleanup; dialog pages are released only through FreeUserPages and
		/// FreeUserTorsorsPage.
		/// </summary>
		~FrontPlateSpliceDesign()
		{
		}
		#endregion


		#region Properties

		/// <summary>
		/// Set by the host before any design call. Every joint parameter, module data value and
		/// input object is reached through this joint.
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
		/// The setter ignores its value. The standard actually used is m_NAStandard, read from the
		/// "DefaultNAStandard" module data.
		/// </summary>
		public string Standard
		{
            get { return "Standard"; }
			set { }
        }
		#endregion



		#region INodeStressAppModule Implementation

		/// <summary>
		/// Reports the engine as present unconditionally. Import and export below return UNKNOWN,
		/// which matches their false flags in GetProcessingModes.
		/// </summary>
		public bool DesignEngineAvailable()
		{
			return true;
		}

		public eJointStatus ExportJoint()
		{
			return eJointStatus.eJointStatus_UNKNOWN;
		}

		/// <summary>
		/// Does nothing when no joint has been assigned yet; the data setup itself lives in Utils.
		/// </summary>
		public void InitializeDesignModuleData()
		{
			if (m_joint == null)
				return;
			Utils.InitializeNAJointDesignData(m_joint, this);
		}
        
		/// <summary>
		/// Disposes each page that exists and clears its field, so calling this twice is harmless.
		/// The simple torsors page is left to FreeUserTorsorsPage.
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
        /// Supplies the same feature name on every call and reports success.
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
		/// The empty name matches the unsupported export mode.
		/// </summary>
		public string GetExportName()
		{
			return "";
		}

		/// <summary>
		/// The empty name matches the unsupported import mode.
		/// </summary>
		public string GetImportName()
		{
			return "";
		}

		/// <summary>
		/// With bQuickReportFilename set, the summary .txt path is returned. Otherwise
		/// "ReportFormat" is read from module data, initialised from the host default when absent;
		/// only the RTF value gives .rtf, and any other value gives .html. The chosen format is
		/// also stored in m_DetailedReportFormat until setDefaultValues reads the setting again.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
				return m_joint.GetModuleOutputFileName(this) + ".txt";

			object value = Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", (int)ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			if ((int)value == (int)eDetailedReportFormat.eDetailedRTFReport)
			{
				m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
				return m_joint.GetModuleOutputFileName(this) + ".rtf";
			} 
		
			m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
			return m_joint.GetModuleOutputFileName(this) + ".html";
		}

		/// <summary>
		/// Checking and presizing are offered; import and export are not.
		/// </summary>
		public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
		{
			bCheckAvailable = true;
			bPresizeAvailable = true;
			bImportAvailable = false;
			bExportAvailable = false;

            // An "AutomaticValues" of 0 means forces come from load cases, so the load-case option
            // is offered; any other value hides it. If reading or casting the value throws, the
            // option is offered this once and 1 is stored, so the next call reports the option
            // unavailable unless the value changes meanwhile.
            try
            {
                object a = Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues");
                if ((int)a == 0) 
                    bUseLoadCasesAvailable = true;
                else 
                    bUseLoadCasesAvailable = false;
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
            bool bShowLoadCaseName = false;
            // Forces, profiles and bolt data must be loaded before computeJointSituation reads
            // them. The resulting situation decides which torsors dialog variant is shown.
            setDefaultValues(true, out bShowLoadCaseName);
            computeJointSituation();
            if (!m_bColumnFlange_BeamSituation)
                m_pTorsorsPage = new TorsorsDlg(false);
            else
                m_pTorsorsPage = new TorsorsDlg(true);
			m_pTorsorsPage.setJoint(this);

            // The dialog's window handle is handed to the host as a 32-bit integer inside a rule
            // page.
            RulePage pRet = m_joint.CreateRulePage();
            pRet.title = 88136;
            pRet.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(pRet);
        }
        
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
            // The settings page needs no design data, so unlike the torsors pages it skips
            // setDefaultValues.
            pPropSheetData.SheetPrompt = 88140;//"Settings";
            m_pSettingsPage = new NAStandardDlg(true);
            m_pSettingsPage.setJoint(this);
                
            RulePage pRet = m_joint.CreateRulePage();
            pRet.title = 88140;
            pRet.hWnd = m_pSettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(pRet);
        }
        
        /// <summary>
        /// Uses the same loading order as GetUserPages, but fills the page supplied by the host
        /// with the simple torsors dialog.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            bool bShowLoadCaseName = false;
            setDefaultValues(true, out bShowLoadCaseName);
            computeJointSituation();
            if (!m_bColumnFlange_BeamSituation)
                m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            else
                m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
		{
			return eJointStatus.eJointStatus_UNKNOWN;
		}

		public eJointStatus CheckJoint()
		{
            eJointStatus nRetVal = eJointStatus.eJointStatus_UNKNOWN;
            // A splice needs exactly two input objects; any other count returns UNKNOWN without
            // writing a report.
            if (Joint.InputObjects.Count != 2)
                return eJointStatus.eJointStatus_UNKNOWN;
            
            bool bShowLoadCaseName = false;
            // Order matters: setDefaultValues fills the fields that computeJointSituation and
            // every check routine read.
            setDefaultValues(true, out bShowLoadCaseName);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
                nRetVal = checkJoint4Beam_BeamSituation();
            else
                nRetVal = checkJoint4ColumnFlange_BeamSituation();
            return nRetVal;
		}

		public eJointStatus PresizeJoint()
		{
            eJointStatus nRetVal = eJointStatus.eJointStatus_UNKNOWN;
            // Same two-object guard as CheckJoint.
            if (Joint.InputObjects.Count != 2)
                return eJointStatus.eJointStatus_UNKNOWN;

            bool bShowLoadCaseName = true;
            setDefaultValues(true, out bShowLoadCaseName);

            // With no load case at all, the input-force reporting routine is still called with the
            // empty case list before presizing gives up with UNKNOWN.
            if (m_sCaseName.Length == 0) // not even derived cases exist!
            {
                UtilsBase.checkInputForces(GenerateReportDescription(), m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }
            // Starts from the gauge type the host picks. Each try writes that table entry's plate
            // thickness, gauge and bolt spacing to the joint and tests the edge distances. The
            // next type is tried only while the layout fails and the index is still at most 1: a
            // start at 0 allows a second try with 1, while a start at 1 or above allows one try.
            int gaugeTypeIndex = AstorJointsCalculation.Instance.GetGaugeType4EndPlateJoints(1, false);
            bool bBoltDistAcceptable = true;

            do
            { 
                setGaugeValues(gaugeTypeIndex);
                bBoltDistAcceptable = verifySituation4Presize();
                gaugeTypeIndex++;

            } while (!bBoltDistAcceptable && gaugeTypeIndex <= 1);

            RectangularBoltPattern BoltPattern;
	        // SetPresizeValues writes the table bolt diameter and row data and builds the pattern.
	        // computeJointSituation runs again because those parameters can move the joint into or
	        // out of the column-flange situation.
	        SetPresizeValues(out BoltPattern);
            computeJointSituation();

            if (!m_bColumnFlange_BeamSituation)
                nRetVal = presizeJoint4Beam_BeamSituation(BoltPattern, bShowLoadCaseName);
            else
                nRetVal = presizeJoint4ColumnFlange_BeamSituation(BoltPattern, bShowLoadCaseName);
            return nRetVal;
		}

        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // Shows the connection parameters in a modal dialog and forwards bReadOnly to it.
            FrontPlateSpliceParametersDlg dlg = new FrontPlateSpliceParametersDlg();
            dlg.setJoint(this, bReadOnly);
            dlg.ShowDialog();
        }

		#endregion


		#region INodeStressAppModuleExtension Implementation

		public int RecalculateSimpleMaxTorsor
		{
			get { return m_nRecalculateSimpleMaxTorsor; }
			set { m_nRecalculateSimpleMaxTorsor = value; }
		}

		#endregion


		#region Other Class Methods

        public void GetUsedParameters(ref Array pUsedParams)
        {
            // Names of the joint parameters this module reads or writes. The host's array is
            // replaced by this new string array.
            string[] arrParams = { "BoltDistFrom",
					               "BoltsDiameter",
					               "CenterGr1",
					               "DistToPrevBolt",
					               "GaugeDist",
					               "HorizIntermDist",
					               "NoBoltsPerSide",
					               "NoLinesGr1",
					               "NoLinesGr2",
					               "NoLinesGr3",
					               "Orientation",
					               "PlateHeight",
					               "PlateThickness",
					               "PlateType",
					               "PlateWidth",
					               "ProjBottom",
					               "ProjLeft",
					               "ProjRight",
					               "ProjTop",
					               "VertIntermDistGr1",
					               "VertIntermDistGr2",
					               "VertIntermDistGr3",
					               "VertStartDistGr1",
					               "VertStartDistGr2",
					               "VertStartDistGr3",
					               "WeldThickAtFlange",
                                   "WeldThickAtWeb"
                                 };
            pUsedParams = arrParams;
        }

        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        private JointDesignReport GenerateReportDescription()
        {
            // Starts a fresh report for one pass. It also replaces the unit formatter and clears
            // the weld list, so each check or presize pass collects weld sizes from scratch.
            // GenericString is only usable after this call.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["FrontPlateSplice_ReportTitle"];
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            m_WeldsThickness.Clear();
            
            if (m_NAStandard == NAStandard.LRFD)
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            else
                Report.SubTitle = Prompts.Instance["Standard_ASD"];

            Report.AddDescription(Prompts.Instance["FrontPlateSplice_ReportTitle"] + " " + Prompts.Instance["Description"]);
            return Report;
        }

        // BEAM MEMBERS IN 2 DIFFERENT SITUATIONS
        #region BeamMemebers in two situations

        private eJointStatus checkJoint4Beam_BeamSituation()
        {
            // Status starts at OK, and any sub-check that returns CHECK lowers it; nothing in this
            // method sets it back. Unlike the column-flange path, each side also gets a profile
            // strength chapter and, under tension, an axial load check.
            eJointStatus Status = eJointStatus.eJointStatus_OK;

            // input data
            JointDesignReport Report = GenerateReportDescription();
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
            // Stops with UNKNOWN when Utils rejects the input forces; no bolt, plate or weld check
            // runs in that case.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.eJointStatus_UNKNOWN;            

            UtilsBase.addJointDescription(Report, this, GenericString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAFrontPlateSplice_NSAModule");
            RectangularBoltPattern BoltPattern;
	        // The bolt pattern is built once and shared by every load case and both sides, since
	        // checking changes no joint parameter.
	        getBoltPattern(out BoltPattern, false);

            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                for (int nSide = 0; nSide < 2; nSide++)
                {
                    if (nSide == (int)eTorsorsReference.LEFT_NODE)
                        Report.AddChapter(Prompts.Instance["LEFT_SideCheck_Title"]);
                    else
                        Report.AddChapter(Prompts.Instance["RIGHT_SideCheck_Title"]);
                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                    checkSecondaryBeamProfile(Report, nSide, false);
                    if (checkBolts4Beam_BeamSituation(Report, BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                    if (checkPlate4Beam_BeamSituation(Report, BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                    if (checkWeld4Beam_BeamSituation(Report, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                    // Axial load is checked only for tension, meaning a projected value above zero
                    // and outside the Utils.Equals tolerance. Compression or zero skips this
                    // check.
                    if (m_dfP_proj[i] > 0 && !Utils.Equals(m_dfP_proj[i], 0))
                        if (checkAxialLoad(Report, BoltPattern, true, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                }
            }
            // Capacity, the weld list and the conclusion are added after all cases. The text
            // report is then written to the module output name with .txt, and the detailed report
            // with .rtf or .html, matching GetLastReportFilename.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, Status);
            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            return Status;
        }

        private eJointStatus checkBolts4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            // The bolt check sees one ply, the plate, together with the plate Fu of the side being
            // checked.
            double[] dfTotalThickness = new double[1];
            double[] dfFu = new double[1];
            dfTotalThickness[0] = m_dfPlateThickness;

            if (nSide == 0)
                dfFu[0] = m_PlateMaterial0.Fu; 
            else
                dfFu[0] = m_PlateMaterial1.Fu; 

            // Bolt checking
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck Check5 = new BoltStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfTotalThickness, false, 0);
            Check5.BoltVerticalTopOffset[0] = 0;
            Check5.ThreadCondition = m_BoltThreadCondition;
            Check5.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            Check5.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            Check5.NumberOfIdenticalConnObjs = 1;

            // With no tension, OnlyShearForceExists is set; the basic check receives only the
            // projected shear.
            if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
                Check5.OnlyShearForceExists = true;
            Check5.SecBeamWidth = m_ProfilesData[nSide].W;
            Status = Check5.Check(m_dfV_proj[nTorsorsIndex], 0, 0, 0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // Under tension the combined-force check always runs, so its chapter reaches the
            // report. Its result counts only when shear alone passed; a failed shear check keeps
            // CHECK either way.
            if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0))
            {
                if (Status == eJointStatus.eJointStatus_OK)
                    Status = Check5.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                else
                    Check5.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
            }
            return Status;
        }

        private eJointStatus checkPlate4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            // Each side uses the face thickness of its own beam (the side index is passed as the
            // main index), the profile depth as the supported height, and the projected shear as
            // the load. Only the plate material differs between the two branches.
            if (nSide == 0)
            {
                double dWebOrFlange = getMainBeamFaceThickness(0, 1);
                double dPlateHeight = m_ProfilesData[nSide].H;
                Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                EndPlateStrengthCheck Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial0, dPlateHeight, 0);
                Status = Check3.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                double dWebOrFlange = getMainBeamFaceThickness(1, 0);
                double dPlateHeight = m_ProfilesData[nSide].H;
                Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                EndPlateStrengthCheck Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial1, dPlateHeight, 0);
                Status = Check3.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            return Status;
        }

        private eJointStatus checkWeld4Beam_BeamSituation(JointDesignReport Report, int nSide, int nTorsorsIndex)
        {
            // Both weld sizes come from joint parameters, falling back to the default weld
            // thickness.
            double dfWeldAtWeb = (double)Utils.getJointParameter(m_joint, "WeldThickAtWeb", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            double dfWeldAtFlange = (double)Utils.getJointParameter(m_joint, "WeldThickAtFlange", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            int nObjects = 1;
            // The through-thickness pair is the plate and the side beam's web, with their ultimate
            // strengths in the same order.
            double[] dfTotalThickness = new double[2];
            double[] dfFu = new double[2];
            dfTotalThickness[0] = m_dfPlateThickness;
            dfTotalThickness[1] = m_ProfilesData[nSide].tw;
            if (nSide == 0)
            {
                dfFu[0] = m_PlateMaterial0.Fu;
                dfFu[1] = m_ProfilesData[0].Material.Fu;
            }
            else
            {
                dfFu[0] = m_PlateMaterial1.Fu;
                dfFu[1] = m_ProfilesData[1].Material.Fu;
            }
            double dWebLength, dFlangeLength;
            // The web weld length is the main length; the flange weld is passed as the additional
            // length and size.
            getWeldLengths4Presize(out dFlangeLength, out dWebLength, nSide);

            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            WeldStrengthCheck Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dWebLength, dfWeldAtWeb, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
            Check4.WeldLengthAdditional = dFlangeLength;
            Check4.WeldThicknessAdditional = dfWeldAtFlange;
            Check4.doCheckMaxWeldSize = false;
            Check4.StrengthCheck1Obj = true;
            double dShearForce = 0;
            // The weld load is the resultant of the raw axial and shear forces, not the projected
            // ones: P = 30 and V = 40 give 50.
            dShearForce = Math.Pow((m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]), 0.5);
            eJointStatus Status = Check4.Check(dShearForce) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // Only the first load case records sizes, so the report lists one flange entry and one
            // web entry per side.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnFlange"],
                    Thickness = dfWeldAtFlange
                });

                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnWeb"],
                    Thickness = dfWeldAtWeb
                });
            }

            return Status;
        }

        private void checkSecondaryBeamProfile(JointDesignReport Report, int nSide, bool bShowBeamSide)
        {
            new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[nSide])
            {
                // BeamSide is 1 or 2 when the side is to be shown, and NO_NODE otherwise; both
                // callers in this class pass false.
                BeamSide = bShowBeamSide ? nSide + 1 : (int)eTorsorsReference.NO_NODE
            }.Check();
        }

        private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bPryingCheck, int nSide, int nTorsorsIndex)
        {
            // Bolt standard and material come from joint parameters. The side's plate material,
            // the common plate thickness and the side beam's web thickness describe the connected
            // parts, and the load is the projected axial force.
            string strBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string strBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            AxialLoadCheck Check;
            double RealAxialLoad;
            double weborFlange = m_ProfilesData[nSide].tw;

            if (nSide == 0)
                Check = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, null, m_dfPlateThickness, m_PlateMaterial0, strBoltStandard, strBoltMaterial, weborFlange);
            else
                Check = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, null, m_dfPlateThickness, m_PlateMaterial1, strBoltStandard, strBoltMaterial, weborFlange);

            RealAxialLoad = m_dfP_proj[nTorsorsIndex];
            Check.PryingCheck = bPryingCheck;
            Check.ObjectStrengthOnAxialLoad = false;
            Check.ObjectIsPlate = true;

            if (Check.Check(RealAxialLoad) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }

        private eJointStatus presizeJoint4Beam_BeamSituation(RectangularBoltPattern BoltPattern, bool bShowLoadCaseName)
        {
            eJointStatus Status = eJointStatus.eJointStatus_OK;
            // The flag starts true to enter the loop. Each pass rebuilds the whole report and
            // regenerates the output files, so the files reflect the last pass. The loop ends only
            // after a pass in which no plate presize changed the thickness.
            m_bRedoAllChecking = true;

            while (m_bRedoAllChecking)
            {
                // Cleared at the start of the pass; presizePlate4Beam_BeamSituation sets it again
                // whenever it changes the thickness.
                m_bRedoAllChecking = false;
                Status = eJointStatus.eJointStatus_OK;

                // input data
                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, GenericString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAFrontPlateSplice_NSAModule");
                // Forces are not validated here as in the check routine, because PresizeJoint
                // already returned when no load case exists.
                for (int i = 0; i < m_sCaseName.Length; i++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                    for (int nSide = 0; nSide < 2; nSide++)
                    {
                        if (nSide == (int)eTorsorsReference.LEFT_NODE)
                            Report.AddChapter(Prompts.Instance["LEFT_SideCheck_Title"]);
                        else
                            Report.AddChapter(Prompts.Instance["RIGHT_SideCheck_Title"]);
                        Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                        checkSecondaryBeamProfile(Report, nSide, false);
                        // The pattern is passed by reference, so the one rebuilt by the bolt
                        // presize is what the plate and axial checks of this side use.
                        if (presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                        if (presizePlate4Beam_BeamSituation(Report, BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                        if (presizeWeld4Beam_BeamSituation(Report, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                        if (m_dfP_proj[i] > 0 && !Utils.Equals(m_dfP_proj[i], 0))
                            if (checkAxialLoad(Report, BoltPattern, true, nSide, i) == eJointStatus.eJointStatus_CHECK)
                                Status = eJointStatus.eJointStatus_CHECK;
                    }
                }
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
                UtilsBase.addConclusion(Report, Status);
                Report.SetSupportMathMl(true);
                Report.SetDisplayFormula(m_DisplayOptions);
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                    Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                else
                    Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                    Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
                else
                    Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }
            return Status;
        }

        private eJointStatus presizeBolts4Beam_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            // Status starts at CHECK so the diameter search runs at least once. The starting
            // diameter and the Gr1 line count are saved so they can be restored if no diameter
            // works.
            eJointStatus Status = eJointStatus.eJointStatus_CHECK;
            double[] dfTotalThickness = new double[1];
            double[] dfFu = new double[1];
            int nOldNoLinesGr1 = (int)Utils.getJointParameter(m_joint, "NoLinesGr1", (int)2);
            double dOldBoltsDiameter = m_dfBoltDiameter;
            string strBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string strBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string strBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            dfTotalThickness[0] = m_dfPlateThickness;

            if (nSide == 0)
                dfFu[0] = m_PlateMaterial0.Fu;
            else
                dfFu[0] = m_PlateMaterial1.Fu;

            double dFx = m_dfV_proj[nTorsorsIndex];
            double dFz = m_dfP_proj[nTorsorsIndex];
            bool bIsBoltDiameterAcceptable = true;

            // Attempts go into a scratch report. Only its last chapter is copied into the main
            // report at the end, so failed diameters leave no trace there.
            JointDesignReport TempReportForBolts = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReportForBolts.Name = Prompts.Instance["CurrentReport"];
            TempReportForBolts.AddLoadCase("");
            // Each pass rebuilds the pattern from m_dfBoltDiameter and reruns the same shear and
            // combined-force checks as checkBolts4Beam_BeamSituation. The loop stops on success,
            // or when the host reports that no larger diameter is acceptable.
            while (!(Status == eJointStatus.eJointStatus_OK) && bIsBoltDiameterAcceptable)
            {
                getBoltPattern(out BoltPattern, false);
                // Bolt checking
                
                TempReportForBolts.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReportForBolts.ConnectionCapacity.resetValues();
                BoltStrengthCheck Check5 = new BoltStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForBolts, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfTotalThickness, false, 0);
                Check5.UsedForChecking = false;
                Check5.BoltVerticalTopOffset[0] = 0;
                Check5.ThreadCondition = m_BoltThreadCondition;
                Check5.BoltStandard = strBoltsStandard;
                
                Check5.BoltMaterial = strBoltsMaterial;
                Check5.NumberOfIdenticalConnObjs = 1;

                if (dFz < 0 || Utils.Equals(dFz, 0))
                    Check5.OnlyShearForceExists = true;
                Check5.SecBeamWidth = m_ProfilesData[nSide].W;
                Status = Check5.Check(dFx, 0, 0, 0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (dFz > 0 && !Utils.Equals(dFz, 0))
                {
                    if (Status == eJointStatus.eJointStatus_OK)
                        Status = Check5.BoltStrengthVerificationAtCombinedForces(dFz, dFx) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    else
                        Check5.BoltStrengthVerificationAtCombinedForces(dFz, dFx);
                }

                if (Status != eJointStatus.eJointStatus_OK)
                { // there is no bolt solution for this diameter -> try the next larger one
                    double dDiameter = m_dfBoltDiameter;
                    // On failure, the next available diameter goes into both the joint parameter
                    // and m_dfBoltDiameter. For example, if 16 fails and the library offers 20,
                    // the next pass rebuilds the pattern with 20.
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(strBoltsStandard, strBoltsSet, strBoltsMaterial, dDiameter, out bIsBoltDiameterAcceptable);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            if (Status != eJointStatus.eJointStatus_OK)//there is no bolt solution for this configuration -> restore the previous values and recheck
            {
                // No diameter passed. The starting diameter and Gr1 line count are written back
                // and one more check runs, so the report shows the result for the original layout.
                m_joint.SetJointParam(dOldBoltsDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dOldBoltsDiameter;
                m_joint.SetJointParam(nOldNoLinesGr1, "NoLinesGr1");
                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                getBoltPattern(out BoltPattern, false);

                // Bolt checking
                TempReportForBolts.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReportForBolts.ConnectionCapacity.resetValues();
                BoltStrengthCheck Check5 = new BoltStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForBolts, m_NAStandard, m_DesignSystem, BoltPattern, dfFu, dfTotalThickness, false, 0);
                Check5.UsedForChecking = false;
                Check5.BoltVerticalTopOffset[0] = 0;
                Check5.ThreadCondition = m_BoltThreadCondition;
                Check5.BoltStandard = strBoltsStandard;
                Check5.BoltMaterial = strBoltsMaterial;
                Check5.NumberOfIdenticalConnObjs = 1;

                if (dFz < 0 || Utils.Equals(dFz, 0))
                    Check5.OnlyShearForceExists = true;
                Check5.SecBeamWidth = m_ProfilesData[nSide].W;
                Status = Check5.Check(dFx, 0, 0, 0) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (dFz > 0 && !Utils.Equals(dFz, 0))
                {
                    if (Status == eJointStatus.eJointStatus_OK)
                        Status = Check5.BoltStrengthVerificationAtCombinedForces(dFz, dFx) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                    else
                        Check5.BoltStrengthVerificationAtCombinedForces(dFz, dFx);
                }
            }
            else // there is a solution for the bolt diameter
            {
                // Success: the working diameter becomes the joint's bolt diameter.
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }

            // Capacity values gathered in the scratch report are carried into the main report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReportForBolts.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            // A bolt chapter is added to the main report and at once replaced by the scratch
            // report's last chapter, which holds the final attempt.
            Report.Chapter[Report.Chapter.Length - 1] = TempReportForBolts.Chapter[TempReportForBolts.Chapter.Length - 1];
            return Status;
        }

        private eJointStatus presizePlate4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            double dOldPlateThickness = m_dfPlateThickness;
            double dWebOrFlange;
            double dFy = m_dfV_proj[nTorsorsIndex];

            // As in the check routine, side 0 uses beam 0's face thickness and side 1 uses beam
            // 1's.
            if (nSide == 0)
                dWebOrFlange = getMainBeamFaceThickness(0, 1);
            else
                dWebOrFlange = getMainBeamFaceThickness(1, 0);
            double dPlateHeight = m_ProfilesData[nSide].H;

            JointDesignReport TempReportForPlate = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReportForPlate.Name = Prompts.Instance["CurrentReport"];
            TempReportForPlate.AddLoadCase("");
            // Up to ten attempts. Each failure adds 1 to m_dfPlateThickness in metric design, or
            // 1.5875 otherwise. Starting at 10 in metric and passing on the fourth attempt leaves
            // a thickness of 13.
            for (int nCount = 0; Status != eJointStatus.eJointStatus_OK && nCount < 10; nCount++)
            {
                TempReportForPlate.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReportForPlate.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck Check3;
                if (nSide == 0)
                {
                    Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForPlate, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial0, dPlateHeight, 0);
                }
                else
                {
                    Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForPlate, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial1, dPlateHeight, 0);
                }
                Status = Check3.Check(dFy) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (Status != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        m_dfPlateThickness += 1;
                    else
                        m_dfPlateThickness += 1.5875;   //1/16"
                }
            }

            // After ten failures, the starting thickness is restored in both the joint and the
            // field, then checked once more so the report has a chapter.
            if (Status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dOldPlateThickness, "PlateThickness");
                m_dfPlateThickness = dOldPlateThickness;
                TempReportForPlate.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReportForPlate.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck Check3;
                if (nSide == 0)
                {
                    Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForPlate, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial0, dPlateHeight, 0);
                }
                else
                {
                    Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForPlate, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial1, dPlateHeight, 0);
                }
                Status = Check3.Check(dFy) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // Success stores the thickness. A change sets the redo flag, because the bolt
                // presize earlier in this pass, and any earlier sides and cases, used the old
                // thickness.
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dOldPlateThickness))
                    m_bRedoAllChecking = true;
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReportForPlate.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReportForPlate.Chapter[TempReportForPlate.Chapter.Length - 1];
            return Status;
            }

        private eJointStatus presizeWeld4Beam_BeamSituation(JointDesignReport Report, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            double dShearForce;
            double dfWeldAtWeb = (double)Utils.getJointParameter(m_joint, "WeldThickAtWeb", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            double dfWeldAtFlange = (double)Utils.getJointParameter(m_joint, "WeldThickAtFlange", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            // The sizes read from joint parameters are kept so they can be restored if the search
            // fails.
            double dOldWeldAtWeb = dfWeldAtWeb;
            double dOldWeldAtFlange = dfWeldAtFlange;
            double dWebLength, dFlangeLength;
            getWeldLengths4Presize(out dFlangeLength, out dWebLength, nSide);
            // Resultant of the raw axial and shear forces, as in the weld check.
            dShearForce = Math.Pow((m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]), 0.5);

            double dfVertForce = m_dfV[nTorsorsIndex];
            int nObjects = 1;
            double[] dfTotalThickness = new double[2];
            double[] dfFu = new double[2];
            dfTotalThickness[0] = m_dfPlateThickness;
            dfTotalThickness[1] = m_ProfilesData[nSide].tw;
            if (nSide == 0)
            {
                dfFu[0] = m_PlateMaterial0.Fu;
                dfFu[1] = m_ProfilesData[0].Material.Fu;
            }
            else
            {
                dfFu[0] = m_PlateMaterial1.Fu;
                dfFu[1] = m_ProfilesData[1].Material.Fu;
            }
            double dLeg = 0;
            // First size estimate from the raw shear on the web weld alone. LRFD: V /
            // (0.75·0.6·FEXX·cos45°·Lweb). ASD: V / (0.6·FEXX·cos45°·Lweb/2). With V = 100000,
            // FEXX = 482 and Lweb = 400 in consistent units, LRFD gives about 1.63 and ASD about
            // 2.44. Both weld sizes are raised to the estimate when they are smaller.
            if (m_NAStandard == NAStandard.LRFD)
                dLeg = dfVertForce / (0.75 * nObjects * 0.6 * m_dfFEXX * (System.Math.Cos((Math.PI * 45) / 180)) * dWebLength);
            else
                dLeg = dfVertForce / (nObjects * 0.6 * m_dfFEXX * (System.Math.Cos((Math.PI * 45) / 180)) * dWebLength / 2);
            if (dfWeldAtWeb < dLeg)
                dfWeldAtWeb = dLeg;
            if (dfWeldAtFlange < dLeg)
                dfWeldAtFlange = dLeg;

            int nCount = 0;
            JointDesignReport TempReportForWelds = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReportForWelds.Name = Prompts.Instance["CurrentReport"];
            TempReportForWelds.AddLoadCase("");
            // Up to ten attempts. When a flange length exists, failures grow the web weld on even
            // counts and the flange weld on odd counts, giving the order web, flange, web and so
            // on. Without a flange length, every step grows the web weld. Each step is 1 in metric
            // or 1.5875 otherwise.
            while (Status != eJointStatus.eJointStatus_OK && nCount < 10)
            {
                TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                TempReportForWelds.ConnectionCapacity.resetValues();
                WeldStrengthCheck Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForWelds, m_NAStandard, m_DesignSystem, dWebLength, dfWeldAtWeb, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
                Check4.WeldLengthAdditional = dFlangeLength;
                Check4.WeldThicknessAdditional = dfWeldAtFlange;
                Check4.doCheckMaxWeldSize = false;
                Check4.StrengthCheck1Obj = true;
                Status = Check4.Check(dShearForce) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (Status != eJointStatus.eJointStatus_OK)
                {
                    if (nCount % 2 == 1 && dFlangeLength > 0 && !Utils.Equals(dFlangeLength, 0))
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            dfWeldAtFlange += 1;
                        else
                            dfWeldAtFlange += 1.5875;
                    }
                    else
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            dfWeldAtWeb += 1;
                        else
                            dfWeldAtWeb += 1.5875;
                    }
                }
                nCount++;
            }

            // Failure restores both stored sizes in the joint and in the locals, then reruns the
            // check at those sizes for the report.
            if (Status != eJointStatus.eJointStatus_OK)//no solution found -> restore the previous weld thicknesses and recheck
            {
                m_joint.SetJointParam(dOldWeldAtWeb, "WeldThickAtWeb");
                m_joint.SetJointParam(dOldWeldAtFlange, "WeldThickAtFlange");
                dfWeldAtWeb = dOldWeldAtWeb;
                dfWeldAtFlange = dOldWeldAtFlange;
                TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                TempReportForWelds.ConnectionCapacity.resetValues();
                WeldStrengthCheck Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForWelds, m_NAStandard, m_DesignSystem, dWebLength, dOldWeldAtWeb, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
                Check4.WeldLengthAdditional = dFlangeLength;
                Check4.WeldThicknessAdditional = dOldWeldAtFlange;
                Check4.doCheckMaxWeldSize = false;
                Check4.StrengthCheck1Obj = true;
                Status = Check4.Check(dShearForce) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // Success writes both grown sizes to the joint.
                m_joint.SetJointParam(dfWeldAtWeb, "WeldThickAtWeb");
                m_joint.SetJointParam(dfWeldAtFlange, "WeldThickAtFlange");
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReportForWelds.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReportForWelds.Chapter[TempReportForWelds.Chapter.Length - 1];
            // The recorded sizes are the final local values, so the weld list shows the presized
            // sizes.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnFlange"],
                    Thickness = dfWeldAtFlange
                });

                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnWeb"],
                    Thickness = dfWeldAtWeb
                });
            }
            return Status;
        }
        #endregion


        // COLUMN SITUATION
        #region Column flange situation

        private eJointStatus checkJoint4ColumnFlange_BeamSituation()
        {
            // Same structure as the beam-to-beam check, except there is no profile chapter and no
            // axial check, plate bending lengths are computed per load case, and the web and
            // flange welds are checked separately.
            eJointStatus Status = eJointStatus.eJointStatus_OK;

            // input data
            JointDesignReport Report = GenerateReportDescription();
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.eJointStatus_UNKNOWN;
            UtilsBase.addJointDescription(Report, this, GenericString);
            
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAFrontPlateSplice_NSAModule");
            RectangularBoltPattern BoltPattern;
	        // One pattern serves all cases, since checking changes no parameter.
	        getBoltPattern(out BoltPattern, false);
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                // Bending lengths depend on the moment sign of the case, so both are refreshed
                // before the side loop.
                m_dfPlateBendingLength0 = getPlateBendingLength(BoltPattern, 0, i);
                m_dfPlateBendingLength1 = getPlateBendingLength(BoltPattern, 1, i);

                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                for (int nSide = 0; nSide < 2; nSide++)
                {
                    if (nSide == (int)eTorsorsReference.LEFT_NODE)
                        Report.AddChapter(Prompts.Instance["LEFT_SideCheck_Title"]);
                    else
                        Report.AddChapter(Prompts.Instance["RIGHT_SideCheck_Title"]);

                    if (checkBolts4ColumnFlange_BeamSituation(Report, BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                    if (checkPlate4ColumnFlange_BeamSituation(Report, BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                    if (checkWeld4ColumnFlange_BeamSituation(Report, true, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                    if (checkWeld4ColumnFlange_BeamSituation(Report, false, nSide, i) == eJointStatus.eJointStatus_CHECK)
                        Status = eJointStatus.eJointStatus_CHECK;
                }
            }
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, Status);
            Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);
            if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            return Status;
        }

        private eJointStatus checkBolts4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            // Bolt checking
            double[] dfTotalThickness = new double[2];
            // Both plies are given the plate thickness. The lever arm and the counts of moment and
            // shear bolts come from computeBoltData4ColumnFlange_BeamSituation.
            dfTotalThickness[0] = m_dfPlateThickness;
            dfTotalThickness[1] = m_dfPlateThickness;
            double dfDistBtwWeightCenters;
            int nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts;
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
                                                        out dfDistBtwWeightCenters,
                                                        out nNumberOfMomentCapableBolts,
                                                        out nNumberOfShearCapableBolts);
            
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck_MomentEndPlate Check5 = new BoltStrengthCheck_MomentEndPlate(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfTotalThickness, dfDistBtwWeightCenters,
                                                                                            nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, m_dfBoltFlangeDist, false);

            Check5.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            Check5.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            Check5.SecBeamWidth = m_ProfilesData[nSide].W;
            // The moment end-plate check receives the raw moment together with the projected axial
            // and shear forces.
            if (Check5.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
        }

        private eJointStatus checkPlate4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            
            // The face thickness passed here belongs to the other beam: side 0 uses beam 1 as
            // main, and side 1 uses beam 0.
            double dWebOrFlange = getMainBeamFaceThickness(nSide == 0 ? 1 : 0, nSide);
            double dPlateHeight = m_ProfilesData[nSide].H;

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            EndPlateStrengthCheck Check3;
            // The plate load is the flange force from
            // computePlateForcesColumnFlange_BeamSituation, not the shear.
            double dFy = computePlateForcesColumnFlange_BeamSituation(nSide, nTorsorsIndex);
            if (nSide == 0)
            {
                Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial0, dPlateHeight, 0);
                Check3.ColumnSituation = true;
                Check3.PlateBendingLength = m_dfPlateBendingLength0;
                
                Status = Check3.Check(dFy) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial1, dPlateHeight, 0);
                Check3.ColumnSituation = true;
                Check3.PlateBendingLength = m_dfPlateBendingLength1;
                
                Status = Check3.Check(dFy) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            return Status;
        }

        private eJointStatus checkWeld4ColumnFlange_BeamSituation(JointDesignReport Report, bool bCheckWeldOnWeb, int nSide, int nTorsorsIndex)
        {
            double dfWeldAtWeb = (double)Utils.getJointParameter(m_joint, "WeldThickAtWeb", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")); ;
            double dfWeldAtFlange = (double)Utils.getJointParameter(m_joint, "WeldThickAtFlange", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness")); ;

            int nObjects = 1;
            double[] dfTotalThickness = new double[2];
            double[] dfFu = new double[2];
            dfTotalThickness[0] = m_dfPlateThickness;

            // The second ply is the beam web for the web weld and the beam flange for the flange
            // weld.
            if (bCheckWeldOnWeb)
                dfTotalThickness[1] = m_ProfilesData[nSide].tw;
            else
                dfTotalThickness[1] = m_ProfilesData[nSide].tf;

            if (nSide == 0)
            {
                dfFu[0] = m_PlateMaterial0.Fu;
                dfFu[1] = m_ProfilesData[0].Material.Fu;
            }
            else
            {
                dfFu[0] = m_PlateMaterial1.Fu;
                dfFu[1] = m_ProfilesData[1].Material.Fu;
            }

            if (bCheckWeldOnWeb)
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
            double dWebLength, dFlangeLength;
            getWeldLengths4Presize(out dFlangeLength, out dWebLength, nSide);
            WeldStrengthCheck Check4;
            // The web weld uses the web length and size, and the flange weld uses the flange
            // length and size; neither passes the other as an additional weld.
            if (bCheckWeldOnWeb)
                Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dWebLength, dfWeldAtWeb, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
            else
                Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dFlangeLength, dfWeldAtFlange, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);

            // Both welds carry the same flange force, derived from moment and axial load.
            double dShearForce = computePlateForcesColumnFlange_BeamSituation(nSide, nTorsorsIndex);
            Check4.doCheckMaxWeldSize = false;
            Check4.StrengthCheck1Obj = true;
            Check4.ColumnFlangeSituation = true;
            // Each of the two calls per side records a flange entry and a web entry at case 0, so
            // this path lists four entries per side.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnFlange"],
                    Thickness = dfWeldAtFlange
                });

                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_Web"],
                    Thickness = dfWeldAtWeb
                });
            }
            if (Check4.Check(dShearForce) == CheckState.OK)
                return eJointStatus.eJointStatus_OK;
            else
                return eJointStatus.eJointStatus_CHECK;
            }

        private eJointStatus presizeJoint4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern, bool bShowLoadCaseName)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            m_bRedoAllChecking = false;
            // Runs at least one pass and repeats while a plate presize reports a thickness change.
            do
            {
                m_bRedoAllChecking = false;
                Status = eJointStatus.eJointStatus_OK;

                // input data
                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, GenericString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAFrontPlateSplice_NSAModule");
                // The pattern is rebuilt from joint parameters at the start of each pass, so it
                // picks up any diameter stored by the previous pass.
                getBoltPattern(out BoltPattern, false);
                for (int i = 0; i < m_sCaseName.Length; i++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                    for (int nSide = 0; nSide < 2; nSide++)
                    {
                        if (nSide == (int)eTorsorsReference.LEFT_NODE)
                            Report.AddChapter(Prompts.Instance["LEFT_SideCheck_Title"]);
                        else
                            Report.AddChapter(Prompts.Instance["RIGHT_SideCheck_Title"]);

                        if (presizeBolts4ColumnFlange_BeamSituation(Report, ref BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;

                        // Bending lengths are computed from the pattern returned by this side's
                        // bolt presize.
                        m_dfPlateBendingLength0 = getPlateBendingLength(BoltPattern, 0, i);
                        m_dfPlateBendingLength1 = getPlateBendingLength(BoltPattern, 1, i);
                        if (presizePlate4ColumnFlange_BeamSituation(Report, BoltPattern, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                        if (presizeWeld4ColumnFlange_BeamSituation(Report, true, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                        if (presizeWeld4ColumnFlange_BeamSituation(Report, false, nSide, i) == eJointStatus.eJointStatus_CHECK)
                            Status = eJointStatus.eJointStatus_CHECK;
                    }
                }
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
                UtilsBase.addConclusion(Report, Status);
                Report.SetSupportMathMl(true);
                Report.SetDisplayFormula(m_DisplayOptions);
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                    Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                else
                    Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                    Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
                else
                    Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            } while (m_bRedoAllChecking);
            return Status;
        }

        private eJointStatus presizeBolts4ColumnFlange_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_CHECK;

            // The saved values restore the joint when no diameter passes.
            int nOldNoLinesGr1 = (int)Utils.getJointParameter(m_joint, "NoLinesGr1", (int)2);
            double dOldBoltsDiameter = m_dfBoltDiameter;

            string strBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string strBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string strBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            bool bIsBoltDiameterAcceptable = true;
            double[] dfTotalThickness = new double[2];
            dfTotalThickness[0] = m_dfPlateThickness;
            dfTotalThickness[1] = m_dfPlateThickness;
            // SecBeamWidth is set to the side beam's flange width.
            double dFlangeWidth = m_ProfilesData[nSide].W;
            double dfDistBtwWeightCenters;
            int nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts;
            // Lever arm and bolt counts are computed once from the incoming pattern. Row spacing
            // in getBoltPattern does not depend on bolt diameter, so they stay valid while
            // diameters are tried.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
                                                        out dfDistBtwWeightCenters,
                                                        out nNumberOfMomentCapableBolts,
                                                        out nNumberOfShearCapableBolts);

            // Bolt checking
            JointDesignReport TempReportForBolts = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReportForBolts.Name = Prompts.Instance["CurrentReport"];
            TempReportForBolts.AddLoadCase("");
            // Same diameter search as the beam-to-beam bolt presize, but with the moment end-plate
            // check.
            while (Status != eJointStatus.eJointStatus_OK && bIsBoltDiameterAcceptable)
            {
                getBoltPattern(out BoltPattern, false);
                TempReportForBolts.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReportForBolts.ConnectionCapacity.resetValues();
                BoltStrengthCheck_MomentEndPlate Check5 = new BoltStrengthCheck_MomentEndPlate(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForBolts, m_NAStandard, m_DesignSystem, BoltPattern, dfTotalThickness, dfDistBtwWeightCenters,
                                                                                                nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, m_dfBoltFlangeDist, false);

                Check5.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
                Check5.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
                Check5.SecBeamWidth = dFlangeWidth;
                Status = Check5.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (Status != eJointStatus.eJointStatus_OK)
                {// there is no bolt solution for this diameter -> try the next larger one
                    double dDiameter = m_dfBoltDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(strBoltsStandard, strBoltsSet, strBoltsMaterial, dDiameter, out bIsBoltDiameterAcceptable);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            // When no diameter passes, the joint is restored and rechecked as in the beam-to-beam
            // bolt presize.
            if (Status != eJointStatus.eJointStatus_OK)
            {//there is no bolt solution for this configuration -> restore the previous values and recheck
                m_joint.SetJointParam(dOldBoltsDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dOldBoltsDiameter;
                m_joint.SetJointParam(nOldNoLinesGr1, "NoLinesGr1");
                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                getBoltPattern(out BoltPattern, false);
                
                // Bolt checking
                TempReportForBolts.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReportForBolts.ConnectionCapacity.resetValues();
                BoltStrengthCheck_MomentEndPlate Check5 = new BoltStrengthCheck_MomentEndPlate(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForBolts, m_NAStandard, m_DesignSystem, BoltPattern, dfTotalThickness, dfDistBtwWeightCenters,
                                                                                                nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, m_dfBoltFlangeDist, false);

                Check5.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
                Check5.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
                Check5.SecBeamWidth = dFlangeWidth;
                Status = Check5.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else // there is a solution for the bolt diameter
            {
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReportForBolts.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            // Only the final attempt, the last scratch chapter, reaches the main report.
            Report.Chapter[Report.Chapter.Length - 1] = TempReportForBolts.Chapter[TempReportForBolts.Chapter.Length - 1];
            return Status;
        }

        private eJointStatus presizePlate4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            double dOldPlateThickness = m_dfPlateThickness;

            double dWebOrFlange;
            
            // The load is the flange force, fixed for the whole search because it does not depend
            // on plate thickness.
            double dFy = computePlateForcesColumnFlange_BeamSituation(nSide, nTorsorsIndex);
            Material PlateMaterial;

            // Side 0 uses beam 1's face thickness and side 1 uses beam 0's, matching the
            // column-flange check.
            if (nSide == 0)
            {
                PlateMaterial = m_PlateMaterial0;
                dWebOrFlange = getMainBeamFaceThickness(1, 0);
            }
            else
            {
                PlateMaterial = m_PlateMaterial1;
                dWebOrFlange = getMainBeamFaceThickness(0, 1);
            }
            double dPlateHeight = m_ProfilesData[nSide].H;

            JointDesignReport TempReportForPlate = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReportForPlate.Name = Prompts.Instance["CurrentReport"];
            TempReportForPlate.AddLoadCase("");
            // Same ten-step thickness growth; each new check also gets the column situation flag
            // and the side's bending length.
            for (int nCount = 0; Status != eJointStatus.eJointStatus_OK && nCount < 10; nCount++)
            {
                TempReportForPlate.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReportForPlate.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForPlate, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, PlateMaterial, dPlateHeight, 0);
                Check3.ColumnSituation = true;
                if (nSide == 0)
                    Check3.PlateBendingLength = m_dfPlateBendingLength0;
                else
                    Check3.PlateBendingLength = m_dfPlateBendingLength1;
                
                Status = Check3.Check(dFy) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (Status != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        m_dfPlateThickness += 1;
                    else
                        m_dfPlateThickness += 1.5875;   //1/16"
                }
            }

            if (Status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dOldPlateThickness, "PlateThickness");
                m_dfPlateThickness = dOldPlateThickness;
                TempReportForPlate.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReportForPlate.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck Check3 = new EndPlateStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForPlate, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, dWebOrFlange, m_dfPlateHeight, m_dfPlateWidth, PlateMaterial, dPlateHeight, 0);
                Check3.ColumnSituation = true;
                if (nSide == 0)
                    Check3.PlateBendingLength = m_dfPlateBendingLength0;
                else
                    Check3.PlateBendingLength = m_dfPlateBendingLength1;
                Status = Check3.Check(dFy) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // A changed thickness sets the redo flag, so the driver reruns bolts and welds
                // with the new thickness.
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dOldPlateThickness))
                    m_bRedoAllChecking = true;
            }
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReportForPlate.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReportForPlate.Chapter[TempReportForPlate.Chapter.Length - 1];
            return Status;
        }

        private eJointStatus presizeWeld4ColumnFlange_BeamSituation(JointDesignReport Report, bool bCheckWeldOnWeb, int nSide, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.eJointStatus_UNKNOWN;
            double dShearForce;
            double dfWeldAtWeb = (double)Utils.getJointParameter(m_joint, "WeldThickAtWeb", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            double dfWeldAtFlange = (double)Utils.getJointParameter(m_joint, "WeldThickAtFlange", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            double dOldWeldAtWeb = dfWeldAtWeb;
            double dOldWeldAtFlange = dfWeldAtFlange;
            // The flange force from moment and axial load is the weld load.
            dShearForce = computePlateForcesColumnFlange_BeamSituation(nSide, nTorsorsIndex);
            double dWebLength, dFlangeLength;
            getWeldLengths4Presize(out dFlangeLength, out dWebLength, nSide);

            int nObjects = 1;
            double[] dfTotalThickness = new double[2];
            double[] dfFu = new double[2];
            dfTotalThickness[0] = m_dfPlateThickness;
            if (bCheckWeldOnWeb)
                dfTotalThickness[1] = m_ProfilesData[nSide].tw;
            else
                dfTotalThickness[1] = m_ProfilesData[nSide].tf;
            if (nSide == 0)
            {
                dfFu[0] = m_PlateMaterial0.Fu;
                dfFu[1] = m_ProfilesData[0].Material.Fu;
            }
            else
            {
                dfFu[0] = m_PlateMaterial1.Fu;
                dfFu[1] = m_ProfilesData[1].Material.Fu;
            }
            double dWeld;
            // First estimate as in the beam-to-beam weld presize, but from the projected shear. It
            // raises both local sizes, although only the weld under check is searched and stored.
            if (m_NAStandard == NAStandard.LRFD)
                dWeld = m_dfV_proj[nTorsorsIndex] / (0.75 * nObjects * 0.6 * m_dfFEXX * (System.Math.Cos((Math.PI * 45) / 180)) * dWebLength);
            else
                dWeld = m_dfV_proj[nTorsorsIndex] / (nObjects * 0.6 * m_dfFEXX * (System.Math.Cos((Math.PI * 45) / 180)) * dWebLength / 2);
            if (dfWeldAtWeb < dWeld)
                dfWeldAtWeb = dWeld;
            if (dfWeldAtFlange < dWeld)
                dfWeldAtFlange = dWeld;

            int nCount = 0;
            JointDesignReport TempReportForWelds = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReportForWelds.Name = Prompts.Instance["CurrentReport"];
            TempReportForWelds.AddLoadCase("");
            // Each failure grows only the weld under check (web or flange), by 1 in metric or
            // 1.5875 otherwise, for at most ten attempts.
            while (Status != eJointStatus.eJointStatus_OK && nCount < 10)
            {
                TempReportForWelds.ConnectionCapacity.resetValues();
                WeldStrengthCheck Check4;
                if (bCheckWeldOnWeb)
                {
                    TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                    Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForWelds, m_NAStandard, m_DesignSystem, dWebLength, dfWeldAtWeb, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
                }
                else
                {
                    TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                    Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForWelds, m_NAStandard, m_DesignSystem, dFlangeLength, dfWeldAtFlange, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
                }
                Check4.doCheckMaxWeldSize = false;
                Check4.StrengthCheck1Obj = true;
                Check4.ColumnFlangeSituation = true;
                Status = Check4.Check(dShearForce) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (Status != eJointStatus.eJointStatus_OK)
                {
                    if (!bCheckWeldOnWeb)
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            dfWeldAtFlange += 1;
                        else
                            dfWeldAtFlange += 1.5875;
                    }
                    else
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            dfWeldAtWeb += 1;
                        else
                            dfWeldAtWeb += 1.5875;
                    }
                }
                nCount++;
            }

            // Failure restores only the parameter of the weld under check, resets both locals and
            // rechecks. Of the chapters added, the last is the web or flange chapter that is
            // copied below.
            if (Status != eJointStatus.eJointStatus_OK)//no solution found -> restore the previous weld thickness and recheck
            {
                if (bCheckWeldOnWeb)
                    m_joint.SetJointParam(dOldWeldAtWeb, "WeldThickAtWeb");
                else
                    m_joint.SetJointParam(dOldWeldAtFlange, "WeldThickAtFlange");
                dfWeldAtWeb = dOldWeldAtWeb;
                dfWeldAtFlange = dOldWeldAtFlange;
                TempReportForWelds.ConnectionCapacity.resetValues();
                TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                WeldStrengthCheck Check4;
                if (bCheckWeldOnWeb)
                {
                    TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                    Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForWelds, m_NAStandard, m_DesignSystem, dWebLength, dOldWeldAtWeb, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
                }
                else
                {
                    TempReportForWelds.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                    Check4 = new WeldStrengthCheck(NAJoints.FrontPlateSplice, new UnitsManager(m_joint.Units), TempReportForWelds, m_NAStandard, m_DesignSystem, dFlangeLength, dOldWeldAtFlange, m_dfFEXX, nObjects, dfTotalThickness, dfFu, true);
                }
                Check4.doCheckMaxWeldSize = false;
                Check4.StrengthCheck1Obj = true;
                Check4.ColumnFlangeSituation = true;
                Status = Check4.Check(dShearForce) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // Success writes only the weld under check.
                if (bCheckWeldOnWeb)
                    m_joint.SetJointParam(dfWeldAtWeb, "WeldThickAtWeb");
                else
                    m_joint.SetJointParam(dfWeldAtFlange, "WeldThickAtFlange");
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReportForWelds.ConnectionCapacity);
            if (bCheckWeldOnWeb)
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReportForWelds.Chapter[TempReportForWelds.Chapter.Length - 1];
            // Records both local sizes at case 0; the unchecked weld's value includes any raise
            // from the first estimate.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnFlange"],
                    Thickness = dfWeldAtFlange
                });

                m_WeldsThickness.Add(new WeldInfo
                {
                    Name = Prompts.Instance["JCheck_WeldVer_OnWeb"],
                    Thickness = dfWeldAtWeb
                });
            }

            return Status;
        }

        private double computePlateForcesColumnFlange_BeamSituation(int nSide, int nTorsorsIndex)
        {
            double dPlateHeight = m_ProfilesData[nSide].H;
            double dFlangeThk = m_ProfilesData[nSide].tf;
            double dBeamHeight = computeBeamHeightAccordingToPlateDir(nSide);
            double dCurrentForce = dFlangeThk * (dBeamHeight / dPlateHeight);
            double dMomentAtCF = 0;

            if (m_ProfilesData[nSide].SectionShape != "T" && m_ProfilesData[nSide].SectionShape != "W")
                dMomentAtCF = dBeamHeight - 2 * ((double)dCurrentForce / 2);
            else
                dMomentAtCF = dBeamHeight - dCurrentForce / 2;
            return m_dfM[nTorsorsIndex] * 1000 / dMomentAtCF + m_dfP_proj[nTorsorsIndex] / 2;
        }
        #endregion


        // OTHER COMMON METHODS

        #region Situation related methods

        private void computeJointSituation()
        {
            // Starts from beam-to-beam and switches to column-flange only when the bolt rows do
            // not fit within the beam height.
            m_bColumnFlange_BeamSituation = false;

            RectangularBoltPattern BoltPattern;
            getBoltPattern(out BoltPattern, false);
            double BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dPlateHeight = m_ProfilesData[0].H;
            // Minimum edge distance is three default bolt diameters rounded up to a step chosen by
            // the unit system; the default interior gauge spans the depth minus both edge
            // distances.
            double dfMinDist2EdgeRow0 = Utils.roundValueUp(3 * BoltDiameter, Utils.getUnitDependentValue(m_joint, 5, 6.35));

            double dInternGaugeLength = dPlateHeight - 2 * dfMinDist2EdgeRow0;
            int nDistToPrevBolt = (int)Utils.getJointParameter(m_joint, "DistToPrevBolt", (int)1);
            int nCenterGr1 = (int)Utils.getJointParameter(m_joint, "CenterGr1", (int)0);
            int nNoLinesGr1 = (int)Utils.getJointParameter(m_joint, "NoLinesGr1", (int)2);
            int nNoLinesGr2 = (int)Utils.getJointParameter(m_joint, "NoLinesGr2", (int)0);
            int nNoLinesGr3 = (int)Utils.getJointParameter(m_joint, "NoLinesGr3", (int)0);
            double dfVertStartDist0 = (double)Utils.getJointParameter(m_joint, "VertStartDistGr1", (double)dfMinDist2EdgeRow0);
            double dfVertStartDist1 = (double)Utils.getJointParameter(m_joint, "VertStartDistGr2", (double)dfMinDist2EdgeRow0);
            double dfVertStartDist2 = (double)Utils.getJointParameter(m_joint, "VertStartDistGr3", (double)(dfMinDist2EdgeRow0));
            double dfVertIntermDist0 = (double)Utils.getJointParameter(m_joint, "VertIntermDistGr1", (double)dInternGaugeLength);
            double dBeamHeight = computeBeamHeightAccordingToPlateDir(0);

            // For a centred first group, the start distance is recomputed to centre the group on
            // the beam height: h = 300 with 3 lines at 80 gives (300 − 160)/2 = 70.
            if (nCenterGr1 == (int)eBoltPattern.BOLT_PATTERN_CENTERED && nNoLinesGr1 != 0)
                dfVertStartDist0 = (dBeamHeight - (nNoLinesGr1 - 1) * dfVertIntermDist0) / 2;

            double dfMinDistToFlangeCF = 0.0;
            // With BEAM_MAIN distribution, the flange distance is the start distance of the first
            // non-empty group, or Gr3's when both others are empty. Otherwise it starts at
            // double.MaxValue, takes the first non-empty group's start, and stays at MaxValue when
            // no group has lines.
            if (nDistToPrevBolt == (int)eBoltsDistribution.BEAM_MAIN)
            {
                if (nNoLinesGr1 != 0)
                    dfMinDistToFlangeCF = dfVertStartDist0;
                else if (nNoLinesGr2 != 0)
                    dfMinDistToFlangeCF = dfVertStartDist1;
                else
                    dfMinDistToFlangeCF = dfVertStartDist2;
            }
            else
            {
                dfMinDistToFlangeCF = double.MaxValue;
                if (nNoLinesGr1 != 0)
                    dfMinDistToFlangeCF = Math.Min(dfVertStartDist0, dfMinDistToFlangeCF);
                else if (nNoLinesGr2 != 0)
                    dfMinDistToFlangeCF = Math.Min(dfVertStartDist1, dfMinDistToFlangeCF);
                else if (nNoLinesGr3 != 0)
                    dfMinDistToFlangeCF = Math.Min(dfVertStartDist2, dfMinDistToFlangeCF);
            }
            // Sums the spacings between bolt rows, skipping the first entry (edge to first row)
            // and the last entry (last row to plate edge).
            double dIntermDistances = 0;
            for (int nBoltLine = 1; nBoltLine < BoltPattern.IntermedDistRows.Length - 1; nBoltLine++)
                dIntermDistances += BoltPattern.IntermedDistRows[nBoltLine];
            // The column-flange situation applies when the rows span more than the beam height,
            // when start distance plus span exceeds it, or when the start distance is negative.
            // m_dfBoltFlangeDist is then the smaller of |start| and |(h − span)/2|: h = 300, span
            // = 320 and start = 40 give min(40, 10) = 10.
            if (dIntermDistances > dBeamHeight || dIntermDistances + dfMinDistToFlangeCF > dBeamHeight || dfMinDistToFlangeCF < 0)
            {
                m_dfBoltFlangeDist = Math.Min(Math.Abs(dfMinDistToFlangeCF), Math.Abs((dBeamHeight - dIntermDistances) / 2));
                m_bColumnFlange_BeamSituation = true;
            }
        }
        #endregion


        #region GetInputDimensions methods

        /// <summary>
        /// Builds the rectangular bolt pattern from joint parameters. IntermedDistRows holds the
        /// plate edge to the first row, the spacings between rows, and finally the remainder to the
        /// opposite plate edge. IntermedDistCols holds the left edge distance, column spacings, the
        /// central gauge and the right edge distance.
        /// </summary>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
	    {
            double dfBoltDiameter = m_dfBoltDiameter;
            double BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dFlangeDepth = m_ProfilesData[0].H;
            double dFlangeWidth = m_ProfilesData[0].W;
            double dfMinDist2EdgeRow0 = Utils.roundValueUp(3 * BoltDiameter, Utils.getUnitDependentValue(m_joint, 5, 6.35));
            double dInternGaugeLength = dFlangeDepth - 2 * dfMinDist2EdgeRow0;
            // The default interior gauge has a floor of 40.
            if (dInternGaugeLength < 40)
                dInternGaugeLength = 40;
            int nNoLinesGr1 = (int)Utils.getJointParameter(m_joint, "NoLinesGr1", (int)2);
            int nNoLinesGr2 = (int)Utils.getJointParameter(m_joint, "NoLinesGr2", (int)0);
            int nNoLinesGr3 = (int)Utils.getJointParameter(m_joint, "NoLinesGr3", (int)0);
            double dfVertStartDist0 = (double)Utils.getJointParameter(m_joint, "VertStartDistGr1", (double)dfMinDist2EdgeRow0);
            double dfVertStartDist1 = (double)Utils.getJointParameter(m_joint, "VertStartDistGr2", (double)dfMinDist2EdgeRow0);
            double dfVertStartDist2 = (double)Utils.getJointParameter(m_joint, "VertStartDistGr3", (double)(dfMinDist2EdgeRow0));
            double dfVertIntermDist0 = (double)Utils.getJointParameter(m_joint, "VertIntermDistGr1", (double)dInternGaugeLength);
            double dfVertIntermDist1 = (double)Utils.getJointParameter(m_joint, "VertIntermDistGr2", (double)dInternGaugeLength);
            double dfVertIntermDist2 = (double)Utils.getJointParameter(m_joint, "VertIntermDistGr3", (double)dInternGaugeLength);
            // The stored count is per side of the web, so the column count is twice that value.
            int nNoBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", (int)1) * 2;
            int nDistToPrevBolt = (int)Utils.getJointParameter(m_joint, "DistToPrevBolt", (int)1);
            int nCenterGr1 = (int)Utils.getJointParameter(m_joint, "CenterGr1", (int)0);
            int nBoltDistFrom = (int)Utils.getJointParameter(m_joint, "BoltDistFrom", (int)0);
            double dfGaugeDist = (double)Utils.getJointParameter(m_joint, "GaugeDist", (double)120);
            double dfHorizIntermDist = (double)Utils.getJointParameter(m_joint, "HorizIntermDist", (double)50);
            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);
            double dfProjTop = (double)Utils.getJointParameter(m_joint, "ProjTop", (double)15);
            double dfProjBottom = (double)Utils.getJointParameter(m_joint, "ProjBottom", (double)15);
            double dfProjLeft = (double)Utils.getJointParameter(m_joint, "ProjLeft", (double)15);
            double dfProjRight = (double)Utils.getJointParameter(m_joint, "ProjRight", (double)15);

            // The row count is the total of the three groups' line counts.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nNoLinesGr1 + nNoLinesGr2 + nNoLinesGr3 /*number of lines*/, nNoBoltsPerSide/*number of columns*/, dfBoltDiameter, (int)eTorsorsReference.RIGHT_NODE, true, false);
            // IntermedDistRows[0] = distance from edge to beam to first bolt
            int nBoltRows = 0;
            double[] dfIntermedDistRows = new double[20];
            double dfTotalGaugeLength;
            // Sequential layout, used with BEAM_MAIN distribution or when no group has lines: each
            // group's first distance is measured from the previous bolt.
            if (nDistToPrevBolt == (int)eBoltsDistribution.BEAM_MAIN || nNoLinesGr1 == 0 && nNoLinesGr2 == 0 && nNoLinesGr3 == 0)
            {
                double dfRemainingDistance = (nNoLinesGr1 - 1) * dfVertIntermDist0;
                // An upper-placed first group puts its first row at the start distance plus the
                // top or bottom projection, depending on which edge distances are measured from.
                if (nCenterGr1 == (int)eBoltPattern.BOLT_PATTERN_UPPER && nNoLinesGr1 > 0)
                {
                    if ((int)nBoltDistFrom == (int)eBoltsReference.FROM_TOP)
                        dfIntermedDistRows[nBoltRows++] = dfVertStartDist0 + dfProjTop;
                    else
                        dfIntermedDistRows[nBoltRows++] = dfVertStartDist0 + dfProjBottom;
                }
                else if (nNoLinesGr1 > 0)
                {
                    // A centred first group is centred between the projections. Plate height 400,
                    // projections 15 and 15, and 3 lines at 80 give (400 − 30 − 160)/2 + 15 = 120,
                    // so the rows become 120, 80, 80 and a remainder of 400 − 280 = 120.
                    if (nBoltDistFrom == (int)eBoltsReference.FROM_TOP)
                        dfIntermedDistRows[nBoltRows++] = (m_dfPlateHeight - dfProjTop - dfProjBottom - dfRemainingDistance) / 2 + dfProjTop;
                    else
                        dfIntermedDistRows[nBoltRows++] = (m_dfPlateHeight - dfProjTop - dfProjBottom - dfRemainingDistance) / 2 + dfProjBottom;
                }
                for (int i = 0; i < nNoLinesGr1 - 1; i++)
                    dfIntermedDistRows[nBoltRows++] = dfVertIntermDist0;

                // The start distances of groups 2 and 3 are taken as the spacing from the last
                // bolt of the previous group.
                if (nNoLinesGr2 > 0) // there are bolts in the second row group
                {
                    dfIntermedDistRows[nBoltRows++] = dfVertStartDist1;

                    for (int i = 0; i < nNoLinesGr2 - 1; i++)
                        dfIntermedDistRows[nBoltRows++] = dfVertIntermDist1;
                }

                if (nNoLinesGr3 > 0) // there are bolts in the third row group
                {
                    dfIntermedDistRows[nBoltRows++] = dfVertStartDist2;
                    for (int i = 0; i < nNoLinesGr3 - 1; i++)
                        dfIntermedDistRows[nBoltRows++] = dfVertIntermDist2;
                }
                dfRemainingDistance = 0;
                for (int i = 0; i < nBoltRows; i++)
                    dfRemainingDistance += dfIntermedDistRows[i];
                // The closing entry makes the row distances add up to the plate height.
                dfIntermedDistRows[nBoltRows++] = m_dfPlateHeight - dfRemainingDistance;
            }
            else
            {
                // Absolute layout: every row position is measured from the top edge, unused slots
                // hold MaxValue so sorting pushes them to the end, and differences between sorted
                // positions become spacings. Gr1 upper at 50 with ProjTop 15 gives 65; Gr2 from 30
                // with two lines at 70 gives 45 and 115. Sorted 45, 65, 115 become 45, 20, 50 plus
                // the remainder.
                double[] dfTempIntermedDistRows = new double[30];
                for (int i = 0; i < 30; i++)
                    dfTempIntermedDistRows[i] = double.MaxValue;
                double dfSum = 0;
                double dfSum1 = (nNoLinesGr1 - 1) * dfVertIntermDist0;
                if (nCenterGr1 == (int)eBoltPattern.BOLT_PATTERN_UPPER && nNoLinesGr1 > 0)
                {
                    if ((int)nBoltDistFrom == (int)eBoltsReference.FROM_TOP)
                        dfTempIntermedDistRows[nBoltRows++] = dfVertStartDist0 + dfProjTop;
                    else
                        dfTempIntermedDistRows[nBoltRows++] = dfVertStartDist0 + dfProjBottom;
                    dfSum = dfTempIntermedDistRows[0];
                }
                else if (nNoLinesGr1 > 0)
                {
                    if (nBoltDistFrom == (int)eBoltsReference.FROM_TOP)
                        dfTempIntermedDistRows[nBoltRows++] = (m_dfPlateHeight - dfProjTop - dfProjBottom - dfSum1) / 2 + dfProjTop;
                    else
                        dfTempIntermedDistRows[nBoltRows++] = (m_dfPlateHeight - dfProjTop - dfProjBottom - dfSum1) / 2 + dfProjBottom;
                    dfSum = dfTempIntermedDistRows[0];
                }
                for (int i = 0; i < nNoLinesGr1 - 1; i++)
                {
                    dfTempIntermedDistRows[nBoltRows++] = dfVertIntermDist0 + dfSum;
                    dfSum = dfVertIntermDist0 + dfSum;
                }
                if (nNoLinesGr2 > 0) // there are bolts in the second row group
                {
                    // Groups 2 and 3 are measured from the top edge plus ProjTop whatever
                    // BoltDistFrom says.
                    dfTempIntermedDistRows[nBoltRows++] = dfVertStartDist1 + dfProjTop;
                    dfSum = dfVertStartDist1 + dfProjTop;
                    for (int i = 0; i < nNoLinesGr2 - 1; i++)
                    {
                        dfTempIntermedDistRows[nBoltRows++] = dfVertIntermDist1 + dfSum;
                        dfSum = dfVertIntermDist1 + dfSum;
                    }
                }

                if (nNoLinesGr3 > 0) // there are bolts in the third row group
                {
                    dfTempIntermedDistRows[nBoltRows++] = dfVertStartDist2 + dfProjTop;
                    dfSum = dfVertStartDist2 + dfProjTop;
                    for (int i = 0; i < nNoLinesGr3 - 1; i++)
                    {
                        dfTempIntermedDistRows[nBoltRows++] = dfVertIntermDist2 + dfSum;
                        dfSum = dfVertIntermDist2 + dfSum;
                    }
                }
                Array.Sort(dfTempIntermedDistRows);
                dfIntermedDistRows[0] = dfTempIntermedDistRows[0];
                for (int i = 1; i < nBoltRows; i++)
                    dfIntermedDistRows[i] = dfTempIntermedDistRows[i] - dfTempIntermedDistRows[i - 1];
                dfIntermedDistRows[nBoltRows] = m_dfPlateHeight - dfTempIntermedDistRows[nBoltRows - 1];
                nBoltRows++;
            }
            for (int i = 0; i < nBoltRows; i++)
                BoltPattern.IntermedDistRows[i] = dfIntermedDistRows[i];
            // Bottom-referenced layouts reverse the whole row array, so the edge and remainder
            // entries swap ends.
            if (nBoltDistFrom == (int)eBoltsReference.FROM_BOTTOM)
                Array.Reverse(BoltPattern.IntermedDistRows, 0, BoltPattern.IntermedDistRows.Length);
            // Outer column span is the gauge plus two sets of horizontal spacings. With 2 columns
            // per side (4 in all), gauge 120 and spacing 50 give 120 + 2·1·50 = 220.
            dfTotalGaugeLength = dfGaugeDist + 2 * (nNoBoltsPerSide / 2 - 1) * dfHorizIntermDist;
            double dfDistL = 0;
            double dfDistR = 0;
            // Non-DIRECTED plates centre the span on the plate width, which
            // computePlateWidth4Presize refreshes first: width 300 with span 220 leaves 40 on each
            // side. DIRECTED plates measure from the first beam's flange width plus each side's
            // projection.
            if (nPlateType != (int)eEndPlateType.DIRECTED)
            { // the plate is not of "Column Flange" type
                computePlateWidth4Presize();
                dfDistL = (m_dfPlateWidth - dfTotalGaugeLength) / 2;
                dfDistR = dfDistL;
            }
            else
            {
                dfDistL = (dFlangeWidth - dfTotalGaugeLength) / 2 + dfProjLeft;
                dfDistR = (dFlangeWidth - dfTotalGaugeLength) / 2 + dfProjRight;
            }
            BoltPattern.ehL = dfDistL;
            BoltPattern.ehR = dfDistR;

            int j = 0;
            // Four columns give left edge, 50, 120, 50, right edge.
            BoltPattern.IntermedDistCols[j++] = dfDistL;
            for (int i = 1; i < nNoBoltsPerSide / 2; i++)
                BoltPattern.IntermedDistCols[j++] = dfHorizIntermDist;
            BoltPattern.IntermedDistCols[j++] = dfGaugeDist;
            for (int i = 1; i < nNoBoltsPerSide / 2; i++)
                BoltPattern.IntermedDistCols[j++] = dfHorizIntermDist;
            BoltPattern.IntermedDistCols[j++] = dfDistR;

            // Holes in both plies are the bolt diameter plus the hole tolerance, with no offset.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = dfBoltDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
	    }

        /// <summary>
        /// Splits the bolt rows around their centroid into an upper moment group and a lower shear
        /// group. It returns the distance between the two groups' centroids, with each row count
        /// multiplied by the number of columns.
        /// </summary>
        private void computeBoltData4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern,
                                                                out double dfDistBtwWeightCenters,
                                                                out int nNumberOfMomentCapableBolts,
                                                                out int nNumberOfShearCapableBolts)
        {
            dfDistBtwWeightCenters = 0;
            nNumberOfMomentCapableBolts = 0;
            nNumberOfShearCapableBolts = 0;
            double[] dfDists = new double[20];
            // dfDists receives only the spacings, leaving out the edge and remainder entries.
            // nBoltLines is the row count, one less than the array length.
            int nBoltLines = BoltPattern.IntermedDistRows.Length - 1;
            double dfTotalPlateHeight = 0;
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                dfDists[i - 1] = BoltPattern.IntermedDistRows[i];
                dfTotalPlateHeight += BoltPattern.IntermedDistRows[i];
            }

            // The sum of each row's position below the first row, divided by the row count, gives
            // the centroid measured from the first row. Four rows at 80 sit at 0, 80, 160 and 240,
            // so the centroid is 120.
            double dfMediumDist = 0;
            double dfSum = 0;
            for (int i = 0; i < nBoltLines - 1; i++)
            {
                dfMediumDist += dfDists[i] + dfSum;
                dfSum += dfDists[i];
            }
            dfMediumDist = (dfMediumDist / nBoltLines);

            double dfBoltsAtTopSideW = 0;
            dfSum = 0;
            double dfSum2 = 0;
            bool bBoltsUnderMediumDist = false;
            // The first row at or past the centroid ends the upper group: the rows before it are
            // moment rows, and dfSum2 holds the sum of their positions. In the example, rows at 0
            // and 80 give 2 moment rows with centroid 40.
            for (int i = 0; i < nBoltLines - 1; i++)
            {
                dfSum2 = dfBoltsAtTopSideW;
                dfBoltsAtTopSideW += (dfDists[i] + dfSum);
                dfSum += dfDists[i];
                if (dfSum > dfMediumDist || Utils.Equals(dfSum, dfMediumDist))
                {
                    dfBoltsAtTopSideW = dfSum2;
                    nNumberOfMomentCapableBolts = i + 1;
                    // A row lying exactly on the centroid belongs to neither group. Three rows at
                    // 80 have their centroid 80 on row two, giving one moment row, one shear row
                    // and a lever arm of 160.
                    if (Utils.Equals(dfSum, dfMediumDist))
                    {
                        bBoltsUnderMediumDist = true;
                        break;
                    }
                    break;
                }
            }
            dfBoltsAtTopSideW = (dfBoltsAtTopSideW / nNumberOfMomentCapableBolts);

            double dfBoltsAtDownSideW = 0;
            dfSum = 0;
            nNumberOfShearCapableBolts = nBoltLines - nNumberOfMomentCapableBolts;
            if (bBoltsUnderMediumDist)
                nNumberOfShearCapableBolts = nNumberOfShearCapableBolts - 1;
            // Lower-group positions are summed from the last row upward, so their mean is measured
            // from the last row: 40 for the four-row example.
            for (int i = nBoltLines - 2; i >= nNumberOfShearCapableBolts + (bBoltsUnderMediumDist ? 1 : 0); i--)
            {
                dfBoltsAtDownSideW += dfDists[i] + dfSum;
                dfSum += dfDists[i];
            }
            dfBoltsAtDownSideW = (dfBoltsAtDownSideW / nNumberOfShearCapableBolts);

            // Lever arm is the row span minus both group offsets: 240 − 40 − 40 = 160. With 2
            // columns, 2 rows become 4 bolts in each group.
            dfDistBtwWeightCenters = (dfTotalPlateHeight - dfBoltsAtTopSideW - dfBoltsAtDownSideW);
            int nObjects = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", (int)1) * 2;
            nNumberOfMomentCapableBolts = nNumberOfMomentCapableBolts * nObjects;
            nNumberOfShearCapableBolts = nNumberOfShearCapableBolts * nObjects;
        }

        private double getPlateBendingLength(RectangularBoltPattern BoltPattern, int nSide, int nTorsorsIndex)
        {
            // For side 1 only, and only when the beams differ in height, half the height
            // difference is subtracted from both projections.
            double dfRetVal = 0;
            double dfBeamLeftHeight = computeBeamHeightAccordingToPlateDir(0);
            double dfBeamRightHeight = computeBeamHeightAccordingToPlateDir(1);
            double dfHeightDiff = 0;
            bool bTopFlangeThicker = true;
            if (nSide != 0 && !Utils.Equals(dfBeamLeftHeight, dfBeamRightHeight))
                dfHeightDiff = (dfBeamLeftHeight - dfBeamRightHeight) / 2;
            
            // A negative moment skips the top search.
            if (m_dfM[nTorsorsIndex] < 0)
                bTopFlangeThicker = false;
            // Walks down from the top edge, subtracting each row distance from the top projection;
            // the first distance longer than what remains is taken. Rows 65, 80, 80, 175 with
            // ProjTop 15 give 65.
            if (bTopFlangeThicker)
            {
                double dfFirstBoltDist = BoltPattern.IntermedDistRows[0];
                double dfRemainingPlateDistance = (double)Utils.getJointParameter(m_joint, "ProjTop", (double)15) - dfHeightDiff;
                int i = 1;
                for (; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                {
                    if (dfFirstBoltDist > dfRemainingPlateDistance)
                    {
                        dfRetVal = dfFirstBoltDist;
                        break;
                    }
                    dfRemainingPlateDistance -= dfFirstBoltDist;
                    dfFirstBoltDist = BoltPattern.IntermedDistRows[i];
                }
            }
            // The bottom search runs in every case, working up from the last entry in the same way
            // against ProjBottom; when it finds a row, its distance is the value returned. With
            // the rows above it returns 175.
            double dfLastBoltDist = BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
            double dfRestOfPlateDistance = (double)Utils.getJointParameter(m_joint, "ProjBottom", (double)15) - dfHeightDiff;
            for (int i = BoltPattern.IntermedDistRows.Length - 2; i > 1; i--)
            {
                if (dfLastBoltDist > dfRestOfPlateDistance)
                {
                    dfRetVal = dfLastBoltDist;
                    break;
                }
                dfRestOfPlateDistance -= dfLastBoltDist;
                dfLastBoltDist = BoltPattern.IntermedDistRows[i];
            }
            return dfRetVal;
        }

        /// <summary>
        /// Weld lengths for one side's beam. For I, U, T and C shapes they follow from the profile
        /// and the plate projections. Other shapes take the section perimeter at the plate plane as
        /// the web length and leave the flange length at 0.
        /// </summary>
        private void getWeldLengths4Presize(out double dWeldLengthOnFlange, out double dWeldLengthOnWeb, int nSide)
        {
            dWeldLengthOnFlange = 0;
            dWeldLengthOnWeb = 0;
            IBeam beam = (IBeam)m_joint.InputObjects[nSide];
            double dfWebThickness = m_ProfilesData[nSide].tw;
            double dfFlangeThickness = m_ProfilesData[nSide].tf;
            double dBeamHeight = computeBeamHeightAccordingToPlateDir(nSide);
            double dFlangeWidth = m_ProfilesData[nSide].W;
            double ProjTop = (double)Utils.getJointParameter(m_joint, "ProjTop", (double)15);
            double ProjBottom = (double)Utils.getJointParameter(m_joint, "ProjBottom", (double)15);
            double ProjLeft = (double)Utils.getJointParameter(m_joint, "ProjLeft", (double)15);
            double ProjRight = (double)Utils.getJointParameter(m_joint, "ProjRight", (double)15);
            bool isTNormal = true;
            // T orientation: the unnotched body is intersected with a line along the beam's Z
            // axis. If the nearest hit along global Z and the nearest hit along the beam's Z axis
            // coincide, the T counts as inverted. If the body query throws, an angle above 90°
            // between the beam's Z axis and global Z has the same effect.
            if (m_ProfilesData[nSide].SectionShape == "T")
            {
                IVector3d vz = beam.PhysicalCSMid.ZAxis;
                IPoint3d pz = beam.PhysicalCSMid.Origin;
                DSCGEOMCOMLib.Vector3d vGlob = new DSCGEOMCOMLib.Vector3dClass();
                DSCGEOMCOMLib.Line3d line1 = new DSCGEOMCOMLib.Line3dClass();
                vGlob.Create(0, 0, 1);
                try
                {
                    IAstModeler abody = beam.getAstModeler(eBodyContext.eUnNotched);
                    line1.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)pz, (DSCGEOMCOMLib.Vector3d)vz);
                    IPoint3dArray allIntersectionPoints = abody.intersectWithLine((ILine3d)line1);
                    Utils.SortPoints(ref allIntersectionPoints, (IVector3d)vGlob);/*all Z-positive points are first -> first one is the nearest one*/
                    if (allIntersectionPoints.Count > 0)
                    {
                        IPoint3d firstMin = allIntersectionPoints[0];
                        Utils.SortPoints(ref allIntersectionPoints, vz);
                        IPoint3d firstMax = allIntersectionPoints[0];
                        if ((double)firstMin.DistanceTo(firstMax) < 0.000001)
                            isTNormal = false;
                    }
                }
                catch (Exception)
                {
                    /*try test the rotation*/
                    if (vz.GetAngle((IVector3d)vGlob) > Math.PI / 2)
                        isTNormal = false;  /*inverted!*/
                }
            }
            if (m_ProfilesData[nSide].SectionShape == "I"
                || m_ProfilesData[nSide].SectionShape == "U"
                || m_ProfilesData[nSide].SectionShape == "T"
                || m_ProfilesData[nSide].SectionShape == "C")
            {
                // The top plate edge is at or above the top flange, or cuts into it by less than a
                // flange thickness.
                if (ProjTop > -0.000001 || Math.Abs(ProjTop) < dfFlangeThickness)
                {
                    if (ProjBottom > -0.000001 || (m_ProfilesData[nSide].SectionShape != "T" && !isTNormal && Math.Abs(ProjTop) < dfFlangeThickness))
                    {
                        if (m_ProfilesData[nSide].SectionShape != "T")// NOT a T profile!
                            dWeldLengthOnWeb = dWeldLengthOnWeb + (dBeamHeight - 2 * dfFlangeThickness);
                        else
                            dWeldLengthOnWeb = dWeldLengthOnWeb + (dBeamHeight - dfFlangeThickness);
                        if (m_ProfilesData[nSide].SectionShape != "T" || (m_ProfilesData[nSide].SectionShape == "T" && isTNormal))
                            dWeldLengthOnFlange = dWeldLengthOnFlange + (2 * dFlangeWidth - dfWebThickness + 2 * dfFlangeThickness);
                        if (m_ProfilesData[nSide].SectionShape != "T" || (m_ProfilesData[nSide].SectionShape == "T" && !isTNormal))
                            dWeldLengthOnFlange = dWeldLengthOnFlange + (2 * dFlangeWidth - dfWebThickness + 2 * dfFlangeThickness);
                    }
                    else
                    {
                        // When the bottom edge lies above the bottom flange, the web weld runs
                        // from below the top flange down to the plate's bottom edge, and only the
                        // top flange is welded.
                        if (m_ProfilesData[nSide].SectionShape != "T" || (m_ProfilesData[nSide].SectionShape == "T" && isTNormal))
                        {// NOT a T profile or normal T profile
                            dWeldLengthOnWeb = dWeldLengthOnWeb + (m_dfPlateHeight - Math.Abs(ProjTop) - dfFlangeThickness);                        
                        }
                        else
                        {// T profile and inverted (if "inverted T" the web is facing upwards)
                            dWeldLengthOnWeb = dWeldLengthOnWeb + (m_dfPlateHeight - Math.Abs(ProjTop));
                        }
                        if (m_ProfilesData[nSide].SectionShape != "T" || (m_ProfilesData[nSide].SectionShape == "T" && isTNormal))
                            dWeldLengthOnFlange = dWeldLengthOnFlange + (2 * dFlangeWidth - dfWebThickness + 2 * dfFlangeThickness);
                    }
                }
                else
                {
                    // The top edge lies below the top flange, so the web weld starts where the
                    // plate begins.
                    double dLengthOnWebFromUpperFlange = 0;
                    if (m_ProfilesData[nSide].SectionShape != "T" || (m_ProfilesData[nSide].SectionShape == "T" && !isTNormal))
                        dLengthOnWebFromUpperFlange = dLengthOnWebFromUpperFlange + (dBeamHeight - ProjTop - dfFlangeThickness);
                    else
                        dLengthOnWebFromUpperFlange = dLengthOnWebFromUpperFlange + (dBeamHeight - ProjTop);
                    // A plate shorter than that web length, with no projection on either side, is
                    // welded along its full height.
                    if (m_dfPlateHeight <= dLengthOnWebFromUpperFlange && ProjTop < 0.00001 && ProjBottom < 0.00001)
                        dWeldLengthOnWeb = m_dfPlateHeight;
                    else
                    {
                        dWeldLengthOnWeb = dWeldLengthOnWeb + dLengthOnWebFromUpperFlange;
                        if (m_ProfilesData[nSide].SectionShape != "T" || (m_ProfilesData[nSide].SectionShape == "T" && !isTNormal))
                        {
                            if (ProjBottom > -0.000001 || Math.Abs(ProjBottom) < dfFlangeThickness)
                                dWeldLengthOnFlange = dWeldLengthOnFlange + (2 * dFlangeWidth - dfWebThickness + 2 * dfFlangeThickness);
                        }
                    }
                }

                // In the column-flange situation the flange length is that of one flange, whatever
                // the branches above produced.
                if (m_bColumnFlange_BeamSituation)
                    dWeldLengthOnFlange = 2 * dFlangeWidth - dfWebThickness + 2 * dfFlangeThickness;
                // Two fillet lines, one on each face of the web, so 280 becomes 560.
                dWeldLengthOnWeb = dWeldLengthOnWeb * 2; // 2 weld lines
            }
            else // the shape is not to be considered as an I, U, T or C profile
            {
                ICS3d csMainPlate;
                computeCSBoltsAndPlates(out csMainPlate);
                IPlane plane1 = (IPlane)new DSCGEOMCOMLib.planeClass();
                plane1.CreateFromPointAndNormal(csMainPlate.Origin, csMainPlate.ZAxis);
                // The perimeter of the first outer polygon of the beam section at the plate plane
                // is used.
                IAugPolygonsArray gauProfilePerimeter = beam.getOuterAugPolygonsAtPlane((eBodyContext)3, plane1, plane1.PointOnPlane, 0.000001);
                if (gauProfilePerimeter.Count > 0)
                    dWeldLengthOnWeb = (double)gauProfilePerimeter[0].Perimeter;
            }
        }

        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string strDefaultElectrode;
            int DefaultNAStandard, nDefaultUniformLoadType, nConnectionLengthBasedOn;
            // Host configuration provides the first defaults. Each setting is then read from the
            // joint's module data, stored there first if missing, and integer settings map 0 to
            // the first option and any other value to the second.
            AstorJointsCalculation.Instance.getConfigurationData(1, out strDefaultElectrode, out DefaultNAStandard, out m_nDefaultUniformLoad, out nDefaultUniformLoadType, out nConnectionLengthBasedOn, out m_nBoltCheckMethod);
            DefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", (int)DefaultNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", (int)m_nDefaultUniformLoad);
            nDefaultUniformLoadType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", (int)nDefaultUniformLoadType);
            strDefaultElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", (object)strDefaultElectrode);
            int nBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)0);
            m_nBoltCheckMethod = 0;
            int nDetailedReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)eDetailedReportFormat.eDetailedRTFReport, "JointDesignReportFormat"));
            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)eTextReportFormat.eNormalFormat, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            
            if (nBoltThreadCondition == 0)
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            else
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
            if (nConclusionReportFormat == 0)
                m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            else
                m_ConclusionReportFormat = eTextReportFormat.eShortFormat;
            
            if (DefaultNAStandard == 0)
                m_NAStandard = NAStandard.LRFD;
            else
                m_NAStandard = NAStandard.ASD;
            if (nDetailedReportFormat == 0)
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            else
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
            // Metric by default; Utils.getDesignSystem may replace it from the joint.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            
            m_dfFEXX = Utils.getFEXXValue(strDefaultElectrode);
            double dfBeamYTorsorLeft = 0, dfBeamYTorsorRight = 0, dfBeamYTorsorProj = 0;
            Utils.computeTheEfforts(m_joint, ((IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this)), m_joint.UseDetailedTorsors, ref dfBeamYTorsorLeft, ref dfBeamYTorsorRight, ref dfBeamYTorsorProj, 1);
            // The default force mode is uniform load (1) unless the joint uses detailed torsors
            // (0); a stored "AutomaticValues" takes precedence.
            int nDefaultUniformLoadLeft = 1;
            if (m_joint.UseDetailedTorsors)
                nDefaultUniformLoadLeft = 0;
            nDefaultUniformLoadLeft = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", (int)nDefaultUniformLoadLeft);
            
            double dfSectionModulus;
            // Capacities are computed for both beam orders; the results with beam 0 first are
            // saved in the dfOld locals.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dfSectionModulus);
            double dfOldVR = m_dfVR;
            double dfOldTRPlastic = m_dfTRPlastic;
            double dfOldTRElastic = m_dfTRElastic;
            double dfOldMPlastic = m_dfMPlastic;
            double dfOldMElastic = m_dfMElastic;

            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[1], (IBeam)m_joint.InputObjects[0], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dfSectionModulus);

            bool bReachedMax = false;

            // Uniform load gives one unnamed case with zero axial force. The design shear is the
            // smaller capacity of the two orders, and bReachedMax records that the beam-0-first
            // value was the smaller one, in which case the moment also comes from that order. For
            // example, 200 against 250 gives V = 200 and the beam-0-first moment.
            if (1 == nDefaultUniformLoadLeft) // uniform load selected
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfM = new double[1];
                m_sCaseName = new string[1];
                if (m_nDefaultUniformLoad == 0)
                {  // ultimate reserve
                    m_dfV[0] = Math.Min(m_dfVR, dfOldVR);
                    bReachedMax = dfOldVR < m_dfVR;
                }
                else
                {
                    if (nDefaultUniformLoadType == 0)
                    {// plastic
                        m_dfV[0] = Math.Min(m_dfTRPlastic, dfOldTRPlastic);
                        bReachedMax = dfOldTRPlastic < m_dfTRPlastic;
                    }
                    else
                    {// elastic
                        m_dfV[0] = Math.Min(m_dfTRElastic, dfOldTRElastic);
                        bReachedMax = dfOldTRElastic < m_dfTRElastic;
                    }
                }
                // Moment basis: 0 selects plastic, any other value elastic.
                if (nConnectionLengthBasedOn == 0)
                {// plastic
                    if (bReachedMax)
                        m_dfM[0] = dfOldMPlastic;
                    else
                        m_dfM[0] = m_dfMPlastic;
                }
                else
                {
                    if (bReachedMax)
                        m_dfM[0] = dfOldMElastic;
                    else
                        m_dfM[0] = m_dfMElastic;
                }
            }
            else// input by load cases
            {
                // With load cases, names are shown unless the only case starts with "SimpleMax".
                // The projected arrays are resized to the case count.
                bShowLoadCaseName = true;
                Utils.computeTheEfforts(m_joint, ((IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this)), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 1);
                if (m_sCaseName.Length == 1 && (m_sCaseName[0].StartsWith("SimpleMax")))
                    bShowLoadCaseName = false;
                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];
            }

            ICS3d csMainPlate;
            // The plate coordinate system is needed to project forces, so it is computed first;
            // each case's V and P become projected shear and axial force.
            computeCSBoltsAndPlates(out csMainPlate);
            for (int i = 0; i < m_sCaseName.Length; i++)
                Utils.getCombinedForcesDataForFrontPlSplice((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], csMainPlate, true, m_dfV[i], m_dfP[i], out m_dfV_proj[i], out m_dfP_proj[i]);

            // Profile data is built against the origin of that same plate system.
            m_ProfilesData = new ProfileData[2];
            m_ProfilesData[0] = new ProfileData((IBeam)m_joint.InputObjects[0], csMainPlate.Origin);
            m_ProfilesData[1] = new ProfileData((IBeam)m_joint.InputObjects[1], csMainPlate.Origin);

            m_PlateMaterial0 = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            m_PlateMaterial1 = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            // When checking, the materials of the created end plates replace the default; the scan
            // stops once both roles have been found.
            if (bUsedForChecking)
            {
                int NoMaterials = 0;
                for (int i = 0; i < (int)m_joint.CreatedObjects.Count/*0 -> endplates*/; i++)
                {
                    string strRole = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                    if (strRole == "Endplate#1")
                    {
                        m_PlateMaterial0 = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        NoMaterials++;
                    }
                    else if (strRole == "Endplate#2")
                    {
                        m_PlateMaterial1 = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        NoMaterials++;
                    }
                    if (NoMaterials == 2)
                        break;
                }
            }
            // Plate height and width need m_ProfilesData, so they are computed after it.
            computePlateHeight4Presize();
            computePlateWidth4Presize();

            m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Plate thickness and bolt diameter are reread from the joint, replacing any values
            // held from a previous run.
            m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
        }

        private void setSituationPresizeValues()
        {
            // Called after the table presize values are written and before SetPresizeValues
            // rereads the diameter.
            Utils.useSituationParameter(m_joint, "BoltsStandard");
            Utils.useSituationParameter(m_joint, "BoltsMaterial");
            Utils.useSituationParameter(m_joint, "BoltsSet");
            Utils.useSituationParameter(m_joint, "BoltsDiameter");
        }

        private void SetPresizeValues(out RectangularBoltPattern BoltPattern)
        {
            double BoltDiameter = 0;
            double nominalDepth, dfVertStartDist;
            // Presize starting values come from the host's table. The nominal depth of the
            // shallower beam selects the entry: beam 1 when it is strictly shallower, otherwise
            // beam 0.
            double dfPrimaryBeamHeight = m_ProfilesData[0].H;
            double dfSecondaryBeamHeight = m_ProfilesData[1].H;
            int nNoLines = 0;
            if (dfSecondaryBeamHeight < dfPrimaryBeamHeight)
                nominalDepth = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[1], m_DesignSystem);
            else
                nominalDepth = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[0], m_DesignSystem);
            // When an entry exists, the diameter and first-group start distance are stored, and
            // the group is set to upper placement measured from the top. Gr1 gets the table line
            // count minus the lines in Gr2 and Gr3, so a table count of 4 with Gr2 = 1 gives 3. If
            // Gr2 and Gr3 already hold that many lines or more, Gr1 is left as it is.
            if (AstorJointsCalculation.Instance.getGeneralPresizeValues(nominalDepth, out BoltDiameter, out nNoLines, out dfVertStartDist))
            {
                m_joint.SetJointParam(BoltDiameter, "BoltsDiameter");
                m_joint.SetJointParam(dfVertStartDist, "VertStartDistGr1");
                m_joint.SetJointParam((int)eBoltPattern.BOLT_PATTERN_UPPER, "CenterGr1");
                m_joint.SetJointParam((int)eBoltsReference.FROM_TOP, "BoltDistFrom");
                m_dfBoltDiameter = BoltDiameter;
                int nNoLinesGr2 = (int)Utils.getJointParameter(m_joint, "NoLinesGr2", (int)0);
                int nNoLinesGr3 = (int)Utils.getJointParameter(m_joint, "NoLinesGr3", (int)0);
                if (nNoLines > nNoLinesGr2 + nNoLinesGr3)
                    m_joint.SetJointParam(nNoLines - nNoLinesGr2 - nNoLinesGr3, "NoLinesGr1");
            }

            setSituationPresizeValues();

            // Reread after setSituationPresizeValues, with the table diameter as the fallback.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);

            // The pattern and plate height are rebuilt from the new parameters.
            getBoltPattern(out BoltPattern, false);
            computePlateHeight4Presize();
        }

        private void computePlateHeight4Presize()
        {
            // AUTO plates take "PlateHeight", defaulting to the first beam's depth plus 30. Other
            // types use the first beam's height along the plate direction plus both projections:
            // 300 + 15 + 15 = 330.
            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);
            double dfBeamLeftHeight = m_ProfilesData[0].H;
            double dfPlateHeightInput = (double)Utils.getJointParameter(m_joint, "PlateHeight", (dfBeamLeftHeight + 30));
            double ProjTop = (double)Utils.getJointParameter(m_joint, "ProjTop", (double)15);
            double ProjBottom = (double)Utils.getJointParameter(m_joint, "ProjBottom", (double)15);

            if (nPlateType == (int)eEndPlateType.AUTO)
                m_dfPlateHeight = dfPlateHeightInput;
            else
            {
                dfBeamLeftHeight = computeBeamHeightAccordingToPlateDir(0);
                m_dfPlateHeight = dfBeamLeftHeight + ProjTop + ProjBottom;
            }
        }

        private void computeCSBoltsAndPlates(out ICS3d csMainPlate1)
        {
            // Builds the plate coordinate system at the cut of beam 0 against beam 1 and returns
            // it in csMainPlate1. Its Z axis is the plate normal. That normal is beam 0's cut Z
            // axis when orientation is Y_DIRECTION or either getBeamsPositions flag is set.
            // Failing that, it is beam 0's axis when either beam is vertical, and otherwise beam
            // 0's axis flattened onto the XY plane.
            IBeam beam1 = (IBeam)m_joint.InputObjects[0];
            IBeam beam2 = (IBeam)m_joint.InputObjects[1];
            IPoint3d dLeftStart = beam1.PhysicalCSStart.Origin;
            IPoint3d dLeftEnd = beam1.PhysicalCSEnd.Origin;
            IPoint3d dRightStart = beam2.PhysicalCSStart.Origin;
            IPoint3d dRightEnd = beam2.PhysicalCSEnd.Origin;
            IVector3d vertGlobal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d primaryDirection = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptOri = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            vertGlobal.Create(0, 0, 1);
            primaryDirection.Create(0, 0, 1);
            ptOri.Create(0, 0, 0);
            IPlane plGlobal = (IPlane)new DSCGEOMCOMLib.planeClass();
            plGlobal.CreateFromPointAndNormal(ptOri, vertGlobal);
            ICS3d csProfileLeft, csProfileRight, csIntersect;
            eBeamEnd nBeamEndLeft, nBeamEndRight, nBeamEnd;
            // Both calls ask for eEndStart. The end actually found is returned in
            // nBeamEndLeft and nBeamEndRight, and it decides which way the directions below point.
            beam1.getCutMiterCS((int)eBeamEnd.eEndStart /*hardcoded value*/, beam2, out csProfileLeft, out csIntersect, out nBeamEndLeft, out nBeamEnd);
            beam2.getCutMiterCS((int)eBeamEnd.eEndStart /*hardcoded value*/, beam1, out csProfileRight, out csIntersect, out nBeamEndRight, out nBeamEnd);
            ptOri = csProfileLeft.Origin;
            IVector3d ori2ndBeamCScut = csProfileLeft.ZAxis;
            IPoint3d dIntersectLeftStart = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d dIntersectLeftEnd = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            dIntersectLeftStart.setFrom(dLeftStart);
            dIntersectLeftEnd.setFrom(dLeftEnd);
            dIntersectLeftStart.orthoProject(plGlobal);
            dIntersectLeftEnd.orthoProject(plGlobal);
            IVector3d dLeft, dRight;
            // The end found for beam 0 fixes the sign of all three direction vectors.
            if (nBeamEndLeft == eBeamEnd.eBeamEndEnd)
            {
                primaryDirection = dIntersectLeftStart.Subtract(dIntersectLeftEnd);
                dLeft = dLeftStart.Subtract(dLeftEnd);
                dRight = dRightStart.Subtract(dRightEnd);
            }
            else
            {
                primaryDirection = dIntersectLeftEnd.Subtract(dIntersectLeftStart);
                dLeft = dLeftEnd.Subtract(dLeftStart);
                dRight = dRightEnd.Subtract(dRightStart);
            }
            bool bLeftFlangeInYDirection, bLeftBeamInYDirection;
            getBeamsPositions(out bLeftFlangeInYDirection, out bLeftBeamInYDirection);
            // Vertical test in both senses: global Z is flipped, tested again and flipped back.
            bool isLeftAxisNormal = dLeft.IsCodirectionalWith(vertGlobal);
            if (!isLeftAxisNormal)
            {
                vertGlobal.Multiply(-1);
                isLeftAxisNormal = dLeft.IsCodirectionalWith(vertGlobal);
                vertGlobal.Multiply(-1);
            }
            bool isRightAxisNormal = dRight.IsCodirectionalWith(vertGlobal);
            if (!isRightAxisNormal)
            {
                vertGlobal.Multiply(-1);
                isRightAxisNormal = dRight.IsCodirectionalWith(vertGlobal);
                vertGlobal.Multiply(-1);
            }

            //get the real orientation: 0 - auto; 1 - YDirection; 2 - XDirection
            int nPlateOrientation = (int)Utils.getJointParameter(m_joint, "Orientation", (int)1);
            IVector3d vXDirPlate = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vYDirPlate = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vZDirPlate = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            if ((int)eOrientation.Y_DIRECTION == nPlateOrientation || bLeftFlangeInYDirection || bLeftBeamInYDirection)
                vZDirPlate.setFrom(ori2ndBeamCScut);
            else if (isLeftAxisNormal || isRightAxisNormal)
                vZDirPlate.setFrom(dLeft);
            else
                vZDirPlate.setFrom(primaryDirection);
            IPlane planeAlongNormalLeft = (IPlane)new DSCGEOMCOMLib.planeClass();
            planeAlongNormalLeft.CreateFromPointAndNormal(ptOri, vZDirPlate);
            
            // The in-plane direction comes from beam 1's axis. When the beams' X axes are
            // parallel, beam 0's mid Z axis is used instead, negated when it points up and beam 0
            // is not vertical.
            if (nBeamEndRight == eBeamEnd.eBeamEndEnd)
                primaryDirection = dRightEnd.Subtract(dRightStart);
            else
                primaryDirection = dRightStart.Subtract(dRightEnd);

            if (bLeftFlangeInYDirection)
            {
                primaryDirection = beam1.PhysicalCSMid.ZAxis;
                if (!isLeftAxisNormal && primaryDirection.IsCodirectionalWith(vertGlobal))
                    primaryDirection.Multiply(-1);
            }
            vXDirPlate = vZDirPlate.CrossProduct(primaryDirection);
            // A zero cross product means the normal and the direction are collinear, so beam 0's
            // mid Z axis replaces the direction.
            if (Utils.Equals(vXDirPlate.Length, 0)) // it is collinear
            {
                primaryDirection = beam1.PhysicalCSMid.ZAxis;
                if (!isLeftAxisNormal && primaryDirection.IsCodirectionalWith(vertGlobal))
                    primaryDirection.Multiply(-1);
                vXDirPlate = vZDirPlate.CrossProduct(primaryDirection);
            }
            // Builds the set X = normal, Y = normal × direction, Z = normal × Y.
            vYDirPlate = vZDirPlate.CrossProduct(vXDirPlate);
            ICS3d csLeft = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            csLeft.Origin = ptOri;
            csLeft.XAxis = vZDirPlate;
            csLeft.YAxis = vXDirPlate;
            csLeft.ZAxis = vYDirPlate;

            ICS3d csLeft1 = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            ICS3d csRight1 = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            csLeft1.setFrom(csLeft);
            csRight1.setFrom(csLeft);

            // CorrectionAngle in degrees turns the system about Y, in opposite senses for the two
            // plates.
            double Ang = (double)Utils.getJointParameter(m_joint, "CorrectionAngle", (double)0);
            if (!Utils.Equals(Ang, 0))
            {
                csLeft1.RotateCSAroundY(Ang * Math.PI / 180);
                csRight1.RotateCSAroundY(-Ang * Math.PI / 180);
            }
            IVector3d vX = csLeft1.XAxis;
            IVector3d vY = csLeft1.YAxis;
            IVector3d vZ = csLeft1.ZAxis;
            // The axes are reordered so the plate's Z axis is the rotated normal; the origin is
            // the cut origin of beam 0.
            csMainPlate1 = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            csMainPlate1.XAxis = vZ;
            csMainPlate1.YAxis = vY;
            csMainPlate1.ZAxis = vX;
            csMainPlate1.Origin = ptOri;

            IVector3d vX1 = csRight1.XAxis;
            IVector3d vY1 = csRight1.YAxis;
            IVector3d vZ1 = csRight1.ZAxis;
            ICS3d csMainPlate2 = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            csMainPlate2.XAxis = vZ1;
            csMainPlate2.YAxis = vY1;
            csMainPlate2.ZAxis = vX1;
            ICS3d csBoltPattern = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            IVector3d vX2 = csLeft.XAxis;
            IVector3d vY2 = csLeft.YAxis;
            IVector3d vZ2 = csLeft.ZAxis;
            vY2.Multiply(-1);
            csBoltPattern.XAxis = vY2;
            csBoltPattern.YAxis = vZ2;
            csBoltPattern.ZAxis = vX2;
        }

        private void computeCS(out IVector3d ZAxisToProject, int index)
        {
            // Gives the direction normal to which a beam's height is measured. This is beam 0's
            // cut Z axis when orientation is Y_DIRECTION or a getBeamsPositions flag is set.
            // Otherwise it is the indexed beam's axis flattened onto the XY plane, falling back to
            // the cut Z axis when the flattened axis vanishes because the beam is vertical.
            IBeam beam1 = (IBeam)m_joint.InputObjects[0];
            IBeam beam2 = (IBeam)m_joint.InputObjects[1];
            IBeam beamX = (IBeam)m_joint.InputObjects[index];
            IPoint3d dLeftStart = beamX.PhysicalCSStart.Origin;
            IPoint3d dLeftEnd = beamX.PhysicalCSEnd.Origin;
            IVector3d vertGlobal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptOri = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            vertGlobal.Create(0, 0, 1);
            ptOri.Create(0, 0, 0);
            IPlane plGlobal = (IPlane)new DSCGEOMCOMLib.planeClass();
            plGlobal.CreateFromPointAndNormal(ptOri, vertGlobal);
            ICS3d csProfileLeft, csProfileRight, csIntersect;
            eBeamEnd nBeamEndLeft, nBeamEndRight, nBeamEnd;
            beam1.getCutMiterCS((int)eBeamEnd.eEndStart /*hardcoded value*/, beam2, out csProfileLeft, out csIntersect, out nBeamEndLeft, out nBeamEnd);
            beam2.getCutMiterCS((int)eBeamEnd.eEndStart /*hardcoded value*/, beam1, out csProfileRight, out csIntersect, out nBeamEndRight, out nBeamEnd);
            int nPlateOrientation = (int)Utils.getJointParameter(m_joint, "Orientation", (int)0);
            bool bLeftFlangeInYDirection, bLeftBeamInYDirection;
            getBeamsPositions(out bLeftFlangeInYDirection, out bLeftBeamInYDirection);
            if ((int)eOrientation.Y_DIRECTION == nPlateOrientation || bLeftFlangeInYDirection || bLeftBeamInYDirection)
                ZAxisToProject = csProfileLeft.ZAxis;
            else
            {
                IPoint3d dIntersectLeftStart = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                IPoint3d dIntersectLeftEnd = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                dIntersectLeftStart.setFrom(dLeftStart);
                dIntersectLeftEnd.setFrom(dLeftEnd);
                dIntersectLeftStart.orthoProject(plGlobal);
                dIntersectLeftEnd.orthoProject(plGlobal);
                if (!dIntersectLeftStart.IsEqualTo(dIntersectLeftEnd, 0.0001))
                    ZAxisToProject = dIntersectLeftStart.Subtract(dIntersectLeftEnd);
                else
                    ZAxisToProject = csProfileLeft.ZAxis;
            }
        }

        private void getBeamsPositions(out bool colinearBeams, out bool isInOXYPlane)
        {
            IBeam beam1 = (IBeam)m_joint.InputObjects[0];
            IBeam beam2 = (IBeam)m_joint.InputObjects[1];
            IVector3d beam1PhysCSMidXAxis = beam1.PhysicalCSMid.XAxis;
            IVector3d beam2PhysCSMidXAxis = beam2.PhysicalCSMid.XAxis;
            colinearBeams = false;

            // colinearBeams is true when the beams' mid X axes are parallel.
            colinearBeams = beam1PhysCSMidXAxis.IsParallelWith(beam2PhysCSMidXAxis);
            IPoint3d p1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d p2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d p3 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            p1.Create(0, 0, 0);
            p2.Create(1, 0, 0);
            p3.Create(0, 1, 0);
            IPlane pl = (IPlane)new DSCGEOMCOMLib.planeClass();
            pl.CreateFromPoints(p1, p2, p3);

            IVector3d vectorProfile = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vectorProfile.z = 1;
            IPoint3d pLeftStart = beam1.PhysicalCSStart.Origin;
            IPoint3d pLeftStartProj = beam1.PhysicalCSStart.Origin;
            IPoint3d pLeftEnd = beam1.PhysicalCSEnd.Origin;
            IPoint3d pLeftEndProj = beam1.PhysicalCSEnd.Origin;
            IPoint3d pRightStart = beam2.PhysicalCSStart.Origin;
            IPoint3d pRightEnd = beam2.PhysicalCSEnd.Origin;
            IPoint3d pRightStartProj = beam2.PhysicalCSStart.Origin;
            IPoint3d pRightEndProj = beam2.PhysicalCSEnd.Origin;
            pLeftStart.Project(pl, vectorProfile);
            pLeftEnd.Project(pl, vectorProfile);
            pRightStart.Project(pl, vectorProfile);
            pRightEnd.Project(pl, vectorProfile);

            // isInOXYPlane compares, for each endpoint, the length between the point projected
            // along Z onto the XY plane and the point fetched again from the beam. It is true only
            // when all four lengths are exactly equal, with no tolerance.
            double dVectLeftLength = pLeftStart.Subtract(pLeftStartProj).Length;
            double dVectLeftProjLength = pLeftEnd.Subtract(pLeftEndProj).Length;
            double dVectRightLength = pRightStart.Subtract(pRightStartProj).Length;
            double dVectRightProjLength = pRightEnd.Subtract(pRightEndProj).Length;
            isInOXYPlane = false;
            if (dVectLeftLength == dVectLeftProjLength && dVectLeftProjLength == dVectRightLength && dVectRightLength == dVectRightProjLength)
                isInOXYPlane = true;
        }

        private void computePlateWidth4Presize()
        {
            // AUTO, X and Y types use "PlateWidth", defaulting to the first beam's flange width
            // plus 30. Any other type takes the flange width plus both side projections: 150 + 15
            // + 15 = 180.
            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);
            double dfBeamLeftWidth = m_ProfilesData[0].W;
            
            double dfPlateWidth = (double)Utils.getJointParameter(m_joint, "PlateWidth", (dfBeamLeftWidth + 30));
            double dfProjL = (double)Utils.getJointParameter(m_joint, "ProjLeft", (double)15);
            double dfProjR = (double)Utils.getJointParameter(m_joint, "ProjRight", (double)15);
            switch (nPlateType)
            {
                case (int)eEndPlateType.AUTO: // "Auto"
                case (int)eEndPlateType.X_DIRECTION: // X direction
                case (int)eEndPlateType.Y_DIRECTION: // Y direction
                    m_dfPlateWidth = dfPlateWidth;
                    break;

                default: // "Column Flange"
                    m_dfPlateWidth = dfBeamLeftWidth + dfProjL + dfProjR;
                    break;
            }
        }

        private double computeBeamHeightAccordingToPlateDir(int nIndex)
        {
            // Beam height measured along the plate direction. The beam's Z axis is projected onto
            // the plane normal to computeCS's direction, and the body is cut by a line along it;
            // with two or more hits, the distance between the first and last hit is the height.
            IBeam beam = (IBeam)m_joint.InputObjects[nIndex];
            double dHeight = m_ProfilesData[nIndex].H;
            IPoint3d ptOriWeb = beam.PhysicalCSMid.Origin;
            IVector3d vHeight;
            computeCS(out vHeight, nIndex);
            IPlane plane = (IPlane)new DSCGEOMCOMLib.planeClass();
            plane.CreateFromPointAndNormal(ptOriWeb, vHeight);

            IVector3d web = beam.PhysicalCSMid.ZAxis;
            web.Project(plane);
            try
            {
                IAstModeler bodyWeb = beam.getAstModeler(eBodyContext.eUnNotched);
                DSCGEOMCOMLib.Line3d line3d = new DSCGEOMCOMLib.Line3dClass();
                line3d.CreateFromVectorAndPoint((DSCGEOMCOMLib.Point3d)ptOriWeb, (DSCGEOMCOMLib.Vector3d)web);
                IPoint3dArray allIntersections = bodyWeb.intersectWithLine((ILine3d)line3d);
                if (allIntersections.Count > 1)
                    dHeight = (double)allIntersections[0].DistanceTo(allIntersections[allIntersections.Count - 1]);
            }
            catch (Exception)
            {
                //Incase the line between connected beam and end-plate does not intersect those beams
                IPlane dPlane2 = (IPlane)new DSCGEOMCOMLib.planeClass();
                dPlane2.CreateFromPointAndNormal(ptOriWeb, web);
                IVector3d directionFlangeTop2 = beam.PhysicalCSMid.XAxis;
                directionFlangeTop2.Project(dPlane2); //project vector(normal) along Z-Direction of End-plate on the main plane
                double dAngle = Math.Cos(directionFlangeTop2.GetAngle(beam.PhysicalCSMid.XAxis));
                if (dAngle > 0.000001)
                    dHeight *= 1 / dAngle;
            }
            return dHeight;
        }

        private double getBoltRowsStartDistOffset2Beam(int nSide)
        {
            // Offset of the first bolt row from the plate edge. Side 1 of unequal beams gets an
            // extra beam offset. With physical offsets present, it is 0 if either offset points
            // down and the full depth difference otherwise. Without them, it is half the
            // difference when the cut lies on beam 0's axis, 0 when beam 0 is lower, and the full
            // difference otherwise.
            double dOffset2Beam = 0;
            double dfOffset = 0;
            double dfPrimaryBeamHeight = computeBeamHeightAccordingToPlateDir(0);
            double dfSecondaryBeamHeight = computeBeamHeightAccordingToPlateDir(1);
            if (nSide == 1 && !Utils.Equals(dfSecondaryBeamHeight, dfPrimaryBeamHeight))
            {
                IVector3d physicalOffsetPrimary = ((IBeam)m_joint.InputObjects[0]).GetCurrentSys2Phys3dOffset();
                IVector3d physicalOffsetSecondary = ((IBeam)m_joint.InputObjects[1]).GetCurrentSys2Phys3dOffset();
                if (!Utils.Equals(physicalOffsetPrimary.Length, 0) || !Utils.Equals(physicalOffsetSecondary.Length, 0))
                {
                    if (physicalOffsetPrimary.z < 0 || physicalOffsetSecondary.z < 0)
                        dOffset2Beam = 0;
                    else
                        dOffset2Beam = dfPrimaryBeamHeight - dfSecondaryBeamHeight;
                }
                else
                {
                    ICS3d csMainPlate, csIntersect;
                    eBeamEnd nBeamEndLeft, nBeamEndRight;
                    IBeam beam1 = (IBeam)m_joint.InputObjects[0];
                    IBeam beam2 = (IBeam)m_joint.InputObjects[1];
                    beam2.getCutMiterCS((int)eBeamEnd.eEndStart /*hardcoded value*/, beam1, out csMainPlate, out csIntersect, out nBeamEndLeft, out nBeamEndRight);
                    IPoint3d ptOri3 = csMainPlate.Origin;
                    IVector3d vX3 = beam1.getSysCSMid().XAxis;
                    IPoint3d ptOri4 = beam1.getSysCSMid().Origin;
                    if (ptOri3.Subtract(ptOri4).IsParallelTo(vX3, 0.001))
                        dOffset2Beam = (dfPrimaryBeamHeight - dfSecondaryBeamHeight) / 2;
                    else if (beam1.PhysicalCSMid.Origin.Subtract(beam2.PhysicalCSMid.Origin).z < 0)
                        dOffset2Beam = 0;
                    else
                        dOffset2Beam = dfPrimaryBeamHeight - dfSecondaryBeamHeight;
                }
            }

            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);
                double dfTopFlangeHeight = m_ProfilesData[0].H;
                double dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", (dfTopFlangeHeight + 30));
                double dProjTop = (double)Utils.getJointParameter(m_joint, "ProjTop", (double)15);
            // AUTO plates add half the extra plate height, for example (330 − 300)/2 = 15; other
            // types add ProjTop.
            if( nPlateType == (int)eEndPlateType.AUTO)
                dfOffset = (dfPlateHeight - dfTopFlangeHeight) / 2 + dOffset2Beam;
            else
                dfOffset = dProjTop + dOffset2Beam;
            return dfOffset;
        }

        private double getMainBeamFaceThickness(int nMainIndex, int nSecIndex)
        {
            bool bRotated;
            // Web thickness when Utils reports the main beam rotated relative to the secondary,
            // flange thickness otherwise.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nMainIndex], (IBeam)m_joint.InputObjects[nSecIndex], out bRotated, true);
            if (bRotated)
                return m_ProfilesData[nMainIndex].tw;
            
            return m_ProfilesData[nMainIndex].tf;

        }

        private void setGaugeValues(int nGaugeType)
        {
            int nNoBoltsPerSide;
            int nNoLinesPerRow;
            double dPlateThickness;
            double dMinGaugeDist;
            double dHorizIntermediateDistance;
                // Writes the gauge table entry into the joint; its per-side line count becomes
                // NoBoltsPerSide.
                AstorJointsCalculation.Instance.GetGaugeValues4EndPlateJoints(nGaugeType,
                                                            out dPlateThickness,
                                                            out nNoBoltsPerSide,
                                                            out dMinGaugeDist,
                                                            out nNoLinesPerRow,
                                                            out dHorizIntermediateDistance);

            m_joint.SetJointParam(dPlateThickness, "PlateThickness");
            m_joint.SetJointParam(dMinGaugeDist, "GaugeDist");
            m_joint.SetJointParam(nNoLinesPerRow, "NoBoltsPerSide");
            m_joint.SetJointParam(dHorizIntermediateDistance, "HorizIntermDist");
        }

        private bool verifySituation4Presize()
        {
            // Tests whether the bolt columns fit the plate width. Span = gauge + 2·(n −
            // 1)·spacing, edge distances follow getBoltPattern, and the minimum edge distance is
            // 1.75 diameters rounded up to 5 in metric or 3.175 otherwise. It fails only when even
            // the larger edge distance is short beyond tolerance. With n = 2, gauge 120 and
            // spacing 50 the span is 220; a 180 plate leaves −20 against the 35 that d = 20 needs,
            // so it fails.
            bool bRetVal = true;
            ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            double dFlangeWidth = m_ProfilesData[0].W;
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            int nNoLinesPerRow = (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", (int)1);
            double dMinGaugeDist = (double)Utils.getJointParameter(m_joint, "GaugeDist", (double)120);
            double dHorizIntermediateDistance = (double)Utils.getJointParameter(m_joint, "HorizIntermDist", (double)50);
            double dDistBetweenBolts = 2 * (nNoLinesPerRow - 1) * dHorizIntermediateDistance + dMinGaugeDist;
            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", (int)0);
            double dfPlateWidth = (double)Utils.getJointParameter(m_joint, "PlateWidth", (dFlangeWidth + 30));

            double dfDistL = 0;
            double dfDistR = 0;

            switch (nPlateType)
            {
                case (int)eEndPlateType.AUTO: // "Auto"
                case (int)eEndPlateType.X_DIRECTION: // X direction
                case (int)eEndPlateType.Y_DIRECTION: // Y direction
                    dfDistL = (dfPlateWidth - dDistBetweenBolts) / 2;
                    dfDistR = (dfPlateWidth - dDistBetweenBolts) / 2;
                    break;

                default: // "Column Flange"
                    dfDistL = (dFlangeWidth - dDistBetweenBolts) / 2 + (double)Utils.getJointParameter(m_joint, "ProjLeft", (double)15);
                    dfDistR = (dFlangeWidth - dDistBetweenBolts) / 2 + (double)Utils.getJointParameter(m_joint, "ProjRight", (double)15);
                    break;
            }
            double dfMin2EdgeDist;
            if (m_DesignSystem == DesignSystem.ELMetric)
                dfMin2EdgeDist = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 5);
            else
                dfMin2EdgeDist = Utils.roundValueUp(1.75 * m_dfBoltDiameter, 3.175);
            if (dfMin2EdgeDist > Math.Max(dfDistL, dfDistR) && !Utils.Equals(Math.Max(dfDistL, dfDistR), dfMin2EdgeDist))
                bRetVal = false;

            return bRetVal;
        }
        #endregion
        #endregion
    }
}
