/*
 * Runs North American steel checks and presizing, under LRFD or ASD, for a simple bracing joint.
 * The joint links a main member to a brace through a gusset, sandwich plates, a butt strap and,
 * optionally, an end plate, and the results are written to a text report plus an RTF or HTML
 * report. CheckJoint and PresizeJoint follow the same path. setDefaultValues loads the settings,
 * profile data, materials and per-load-case forces into the m_ arrays. readFillerData and
 * readButStrapInfo copy the geometry into a JointFillerData value, and the bolt patterns are built
 * from it. computeCSAndPlanes then sets m_CSJoint and m_Planes, which computeGussetEdgeForces and
 * gussetBucklingLengths read afterwards. For each load case the bolt, brace, plate and weld checks
 * OR their results into one status; the presize variants retry on a scratch report with larger
 * bolts or welds and write the chosen size back to the joint.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AxASTCONTROLSLib;
using AstDocReport;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using JointDesignUtils.ADUtils;
using AstSTEELAUTOMATIONLib;

namespace NAJointDesign
{
	/// <summary>
	/// The HSS bracing simple module
	/// </summary>
	[ComVisible(true)]
	[Guid("1BE09E14-6153-4277-AD62-2B2A47D6A7C7")]
	public class HSSBracingSimpleDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
	{
		/// <summary>
		/// Stays null until GenerateReportDescription builds it, so formatting calls in CheckJoint
		/// and PresizeJoint must come after that call.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;

		// joint related
		private StressModuleJoint m_joint;
		/// <summary>
		/// Created by GetUserSettingsPages and disposed by FreeUserPages.
		/// </summary>
		private NAStandardDlg m_pSettingsPage;
		/// <summary>
		/// Created by GetUserPages and disposed by FreeUserPages along with the settings page.
		/// </summary>
		private TorsorsDlg m_pTorsorsPage;
		/// <summary>
		/// Created by GetUserTorsorsPage and released separately, by FreeUserTorsorsPage.
		/// </summary>
		private SimpleTorsorsDlg m_SimpleTorsorsPage;

		// input variables
		private NAStandard m_NAStandard = NAStandard.LRFD;
		/// <summary>
		/// Overwritten by Utils.getDesignSystem in setDefaultValues; presizeWeld reads it to choose
		/// a 1.0 or a 1/16 × 25.4 step for the weld size.
		/// </summary>
		private DesignSystem m_DesignSystem = DesignSystem.ELMetric;
		/// <summary>
		/// Replaced in setDefaultValues from the stored BoltThreadCondition flag: 0 keeps this
		/// value, any other value assumes threads in the shear plane.
		/// </summary>
		private eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
		/// <summary>
		/// Chooses between the RTF and HTML detailed report; set by setDefaultValues and also by
		/// GetLastReportFilename.
		/// </summary>
		private eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
		/// <summary>
		/// Chooses between the normal and short conclusion text report written at the end of a
		/// check or presize.
		/// </summary>
		private eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
		/// <summary>
		/// Passed to Report.SetDisplayFormula; setDefaultValues reads it from the joint's module
		/// data.
		/// </summary>
		private eDisplayOptions m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
		/// <summary>
		/// Passed as UseElasticMethod to every BoltStrengthCheck that checkBolts builds.
		/// </summary>
		private int m_nBoltCheckMethod = 0;
		/// <summary>
		/// Used until setDefaultValues replaces it through Utils.getFEXXValue from the weld
		/// electrode name; checkWeld and presizeWeld both take it as the weld metal strength.
		/// </summary>
		private double m_dfFEXX = 413.685;  // electrode stress

		/// <summary>
		/// The four plate materials start from the default plate material in setDefaultValues. When
		/// checking, each is replaced by the material of the first created object with the matching
		/// role.
		/// </summary>
		private Material m_SandwichMaterial;
		private Material m_GussetMaterial;
		private Material m_ButtStrapMaterial;
		private Material m_EndPlateMaterial;

		/// <summary>
		/// Only stored and returned through RecalculateSimpleMaxTorsor; no calculation in this
		/// class reads it.
		/// </summary>
		private int m_nRecalculateSimpleMaxTorsor;

		// default values for torsors & auto connection
		private int m_nDefaultUniformLoad;
		/// <summary>
		/// Capacities from Utils.getBeamUniformLoadEffort; in automatic mode they become the single
		/// load case's shear and moment.
		/// </summary>
		private double m_dfTRPlastic, m_dfTRElastic, m_dfMPlastic, m_dfMElastic, m_dfVR;

		// torsors
		private string[] m_sCaseName = new string[1];
		/// <summary>
		/// Per-load-case forces, all indexed by the load-case loop index. M, V and P come from
		/// setDefaultValues, and the _proj arrays from getCombinedForcesDataAtMain. The b and c
		/// arrays (vertical, horizontal and moment at the gusset edge) are filled by
		/// computeGussetEdgeForces.
		/// </summary>
		private double[] m_dfM = new double[1], m_dfV = new double[1], m_dfP = new double[1],
						 m_dfP_proj = new double[1], m_dfV_proj = new double[1], m_dVb = new double[1],
						 m_dHb = new double[1], m_dMb = new double[1], m_dVc = new double[1],
						 m_dHc = new double[1], m_dMc = new double[1];

		// joint related variables
		private ICS3d m_CSJoint;
		/// <summary>
		/// Index 0 is the main member face that the brace meets. Indexes 1 and 2 are parallel
		/// planes with the same normal, one through the top of the gusset and one a gusset height
		/// below it; computeCSAndPlanes sets all three.
		/// </summary>
		private IPlane[] m_Planes = new IPlane[3];

		// welds thickness & total length
		private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();

		// profiles data
		private ProfileData[] m_ProfilesData;

		/// <summary>
		/// Chooses which plate pairs with the sandwich plates in checkBolts and which pattern
		/// builder presizeBolts uses.
		/// </summary>
		public enum eCheckOn { kOnGusset = 1, kOnButtStrap };
		/// <summary>
		/// Chooses the weld length, plies and strengths in computeWeldInfo and the chapter title in
		/// presizeWeld.
		/// </summary>
		public enum eCheckWeld { kGussetColumn = 1, kGussetEndPlate, kEndPlateColumn };
		public enum ePlanePoz { kFace, kDown, kUp };
		/// <summary>
		/// kPresize resets the report's connection capacity before the bolt check and marks the
		/// check as not used for checking.
		/// </summary>
		public enum eVerificationType { kCheck = 1, kPresize };

		/// <summary>
		/// Snapshot of the joint parameters that readFillerData and readButStrapInfo fill. It is
		/// passed by value to the check methods and by ref to the presize methods, so a bolt
		/// diameter or weld size chosen in one presize call carries into later calls and later load
		/// cases.
		/// </summary>
		private struct JointFillerData
		{
			/// <summary>
			/// Read from the joint but not used by any calculation below.
			/// </summary>
			public int nShape,
					   nDistanceLayout,
					   nOrientation;

			/// <summary>
			/// dGussetHeight comes from the Height or HeightGrayed parameter, chosen by
			/// nDistanceLayout; dLowerWidth limits the gusset buckling length L2.
			/// </summary>
			public double dThickness,
						  dProjection1,
						  dProjection2,
						  dProjection3,
						  dUpperWidth,
						  dGussetHeight,
						  dLowerWidth,
						  dProjection;

			/// <summary>
			/// With layout 0, computeCSAndPlanes turns dBolt1CutBack into a distance along the
			/// brace axis; any other layout uses it as that distance directly.
			/// </summary>
			public int nBolt1CutBackLayout;
			/// <summary>
			/// dBolt1EdgeDistSandwich is the first row distance of the gusset pattern.
			/// </summary>
			public double dBolt1CutBack,
						  dBolt1EdgeDistSandwich;
			/// <summary>
			/// Number of bolt rows along the brace; a zero here skips both bolt checks on the
			/// gusset and on the butt strap.
			/// </summary>
			public int nBolt1NoBoltsAlong;
			/// <summary>
			/// Spacing between rows, the last edge distance of the gusset pattern, and the edge
			/// distance used on both sides across the rows.
			/// </summary>
			public double dBolt1IntermedDistAlong,
						  dBolt1EdgeDistGusset,
						  dBolt1EdgeDist;
			/// <summary>
			/// Number of bolt columns across the brace; zero also skips both gusset-side bolt
			/// checks.
			/// </summary>
			public int nBolt1NoBoltsOblong;
			public double dBolt1IntermedDistOblong;
			/// <summary>
			/// A nonzero nNoBoltsOnSandwichPlate skips the butt strap bolt check and changes how
			/// readButStrapInfo derives the slot length; two sandwich plates give three plies in
			/// the gusset pattern.
			/// </summary>
			public int nNoBoltsOnSandwichPlate, nNoOfSandwichPlates;
			/// <summary>
			/// Distances that set the row spacing of the butt strap bolt pattern and the butt strap
			/// slot length.
			/// </summary>
			public double dSandwichThickness,
						  dSandwichDistGussetBut,
						  dSandwichEdgeDistBut,
						  dSandwichIntermDist,
						  dSandwichEdgeDistSandwich,
						  dSandwichLength;

			/// <summary>
			/// nCreateButtStrap adds one ply to the butt strap pattern when it is 1. nButtStrapType
			/// 2 derives the strap width from the brace's inner size.
			/// </summary>
			public int nCreateButtStrap, nButtStrapType;
			/// <summary>
			/// dButtStrapGap and dButtStrapThick go to the brace tension check.
			/// </summary>
			public double dButtStrapThick,
						  dButtStrapGap;
			public int nButtStrapCutBackLayout;
			public double dButtStrapCutBackValue;
			/// <summary>
			/// Layout 0 means the total length is given and the slot length is derived from it in
			/// readButStrapInfo.
			/// </summary>
			public int nButtStrapLengthLayout;
			public double dButtStrapSlotLength,
						  dButtStrapTotalLength;
			/// <summary>
			/// Layout 0, for a strap type other than 2, derives the width from the bolt columns and
			/// the edge distance.
			/// </summary>
			public int nButtStrapWidthLayout;
			/// <summary>
			/// dButtStrapEdgeDistance and dButtStrapSlotLengthCalculated are only set by
			/// readButStrapInfo when a butt strap is created; otherwise they stay 0.
			/// </summary>
			public double dButtStrapWidth,
						  dButtStrapEdgeDistance,
						  dButtStrapSlotLengthCalculated;

			/// <summary>
			/// Gusset-side bolts: the defaults from the bolt defaults table, overridden by joint
			/// parameters; presizeBolts changes the diameter.
			/// </summary>
			public double dBoltsDiameter;
			public string sBoltsStandard,
						  sBoltsMaterial,
						  sBoltsSet;

			/// <summary>
			/// Only dWeldColumnGusset is read by computeWeldInfo, so all three weld checks use that
			/// size and presizeWeld writes back to it.
			/// </summary>
			public double dWeldColumnGusset,
						  dWeldBaseGusset,
						  dWeldButDiag;

			/// <summary>
			/// 1 adds the first stiffener, 2 the second and 3 both; a stiffener that is absent has
			/// width 0.
			/// </summary>
			public int nStiffener;
			public double dStiffenerThickness;
			public double dStiffener1Width,
						  dStiffener2Width;

			/// <summary>
			/// 0 is gusset only, 1 is gusset plus end plate and 2 is bolted end plate, which picks
			/// the weld and column checks in the load-case loops.
			/// </summary>
			public int nCreateEndPlate;
			public double dEndPlateThickness;

			/// <summary>
			/// 0 takes the profile width, 1 a typed width, 2 the profile width minus two offsets,
			/// and any other value the gauge plus two edge distances.
			/// </summary>
			public int nEndPlateWidthLayout;
			public double dEndPlateWidth,
						  dEndPlateWidthOffset1,
						  dEndPlateWidthOffset2;

			/// <summary>
			/// 0 matches the gusset height, 1 uses the typed height, 2 adds two offsets to the
			/// gusset height, and 3 sizes the plate from its bolt rows.
			/// </summary>
			public int nEndPlateHeightLayout;
			public double dEndPlateHeight,
						  dEndPlateHeightOffset1,
						  dEndPlateHeightOffset2;

			/// <summary>
			/// Only used with width layout 2: a value of 1 centres the gauge on the reduced plate,
			/// and any other value keeps it centred on the profile.
			/// </summary>
			public int nBoltLayout;
			/// <summary>
			/// 1 takes the gauge from the main member's gauge lines; any other value uses dGauge.
			/// </summary>
			public int nBoltsOnGaugeLine;
			public double dGauge,
						  dEdgeDistance1,
						  dEdgeDistance2,
						  dOffset1;
			/// <summary>
			/// Number of bolt rows on the end plate, each with two columns.
			/// </summary>
			public int nNumberOfBolts;
			public double dIntermediateDistance,
						  dEdgeDistance3,
						  dEdgeDistance4,
						  dOffset2;
			/// <summary>
			/// End plate bolts are read separately from the gusset bolts and presized by
			/// presizeBoltsOnColumn.
			/// </summary>
			public double dBoltsDiameterEndPlate;
			public string sBoltsStandardEndPlate,
						  sBoltsMaterialEndPlate,
						  sBoltsSetEndPlate;

			/// <summary>
			/// SlottedParts 1 slots ply index 1, 2 slots ply index 0, and 3 slots both.
			/// nSlotDirection 0 gives horizontal slots and any other value vertical ones.
			/// </summary>
			public int SlottedParts,
					   nSlotDirection;
			public double dSlotOffset,
						  dSlotLength;
		};

		/// <summary>
		/// The joint coordinate system object must exist here, because computeCSAndPlanes only
		/// assigns its origin and axes.
		/// </summary>
		public HSSBracingSimpleDesign()
		{
			m_CSJoint = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
		}

		~HSSBracingSimpleDesign()
		{
		}

		/// <summary>
		/// Custom access properties
		/// </summary>
		public StressModuleJoint Joint
		{
			// Most methods use m_joint without a null check, so the host must set it before check,
			// presize, report or page calls.
			get { return m_joint; }
			set { this.m_joint = value; }
		}
		public string ModuleName
		{
			// Constant name reported to the host.
			get { return "NA Design"; }
		}
		public string Standard
		{
			// The getter returns a constant and the setter ignores its value.
			get { return "Standard"; }
			set { }
		}
		private UnitFormattableString GenericString
		{
			// Null until GenerateReportDescription has run.
			get { return m_UnitFormattableString; }
		}
		public bool DesignEngineAvailable()
		{
			// Always reports the design engine as present.
			return true;
		}
		public eJointStatus ExportJoint()
		{
			// Returns the default status; GetProcessingModes reports export as unavailable.
			return default(eJointStatus);
		}
		public void InitializeDesignModuleData()
		{
			// Without a joint there is no data to initialise, so the call does nothing.
			if (m_joint == null)
				return;   
			Utils.InitializeNAJointDesignData(m_joint, this);
		}
		public void FreeUserPages()
		{
			// Each page is disposed and then nulled, so a repeated call or a page that was never
			// created is skipped.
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
			// Disposes the simple torsors page and nulls it, so a second call does nothing.
			if (m_SimpleTorsorsPage != null)
			{
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}
		public System.Boolean GetFeatureName(ref System.String FeatureName)
		{
			// Always returns the same feature name and true.
			FeatureName = "JOINT_DESIGN_NA";
			return true ;
		}

		public void InvalidFeature(int reserved)
		{

		}
		public System.String GetExportName()
		{
			// Import and export are reported unavailable, so both names are empty.
			return "";
		}
		public System.String GetImportName()
		{
			return "";
		}
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			// The quick report is the conclusion text file that CheckJoint and PresizeJoint write
			// next to the detailed report.
			if (bQuickReportFilename)
				return m_joint.GetModuleOutputFileName(this) + ".txt" ;

			// Reads the per-joint ReportFormat value, with the JointDesignReportFormat default as
			// fallback. It also stores the matching format in m_DetailedReportFormat, so the
			// returned extension matches what CheckJoint would write.
			int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			if (nReportFormat == 0)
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
		public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
		{
			// Check and presize are offered; import and export are not.
			bCheckAvailable = true;
			bPresizeAvailable = true;
			bImportAvailable = false;
			bExportAvailable = false;

			try
			{
				// AutomaticValues 0 means the user's load cases drive the checks, so load cases
				// are offered.
				bUseLoadCasesAvailable = (int)Joint.GetJointNSAModuleSpecificData (this, "AutomaticValues") == 0;
			}
			catch (Exception)
			{
				// If reading the flag throws, load cases are still offered and the flag is stored
				// as 1.
				bUseLoadCasesAvailable = true;
				Joint.SetJointNSAModuleSpecificData (this, 1, "AutomaticValues");
			}
		}
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			// A new torsors dialog is created on every call and handed to the host by its window
			// handle inside a rule page.
			m_pTorsorsPage = new TorsorsDlg(true, true);
			m_pTorsorsPage.setJoint(this);
			RulePage page = m_joint.CreateRulePage();
			page.title = 88136;
			page.hWnd = m_pTorsorsPage.Handle.ToInt32();
			pagesRet.Add(page);
		}
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
			// The sheet prompt and the page title use the same number.
			pPropSheetData.SheetPrompt = 88140;
			m_pSettingsPage = new NAStandardDlg(true);
			m_pSettingsPage.setJoint(this);
			RulePage page = m_joint.CreateRulePage();
			page.title = 88140;
			page.hWnd = m_pSettingsPage.Handle.ToInt32();
			pagesSettingsRet.Add(page);
		}
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			// The host receives only the window handle; FreeUserTorsorsPage disposes the dialog.
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true, true);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
		}
		public eJointStatus ImportJoint()
		{
			// Returns the default status; GetProcessingModes reports import as unavailable.
			return default(eJointStatus);
		}
		private JointDesignReport GenerateReportDescription()
		{
			// Must run after setDefaultValues, because the subtitle depends on m_NAStandard; it
			// also creates m_UnitFormattableString for later formatting.
			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["HSSBracingSimple_ReportTitle"];
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			if (m_NAStandard == NAStandard.LRFD)
				Report.SubTitle = Prompts.Instance["Standard_LRFD"];
			else
				Report.SubTitle = Prompts.Instance["Standard_ASD"];
			Report.AddDescription(Prompts.Instance["HSSBracingSimple_ReportTitle"] + " " + Prompts.Instance["Description"]);
			return Report;
		}
		public eJointStatus CheckJoint()
		{
			// Each check's result is ORed into this value, so a failing result from any check
			// stays in the final status.
			eJointStatus status = default(eJointStatus);

			// initialize the values
			bool bShowLoadCaseName;
			// Passing true makes setDefaultValues take plate materials from the joint's created
			// objects rather than from defaults.
			setDefaultValues(true, out bShowLoadCaseName);
			// initialize the report - part 1
			JointDesignReport Report = GenerateReportDescription();

			// Lists the joint's connected elements in the report under two labels read from the
			// control database.
			Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
			Utils.addForcesAtEdges();
			Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfP, m_dfV, m_sCaseName);
			// When the input forces are rejected, the method returns the default status without
			// writing any report file.
			if (!Utils.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
				return default(eJointStatus);

			Utils.addJointDescription(Report, this, m_UnitFormattableString);
			Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAHSSBracingSimple_NSAModule");
			// readButStrapInfo uses m_ProfilesData, so setDefaultValues must run first, and it
			// reads the bolt counts and distances that readFillerData has just set.
			JointFillerData fillerData = new JointFillerData();
			readFillerData(ref fillerData);
			readButStrapInfo(ref fillerData);
			RectangularBoltPattern BoltPatternOnGusset,
								   BoltPatternOnButtStrap;
			// Both patterns are built once and reused for every load case.
			getBoltPatternOnGusset(ref fillerData, out BoltPatternOnGusset);
			getBoltPatternOnButtStrap(ref fillerData, out BoltPatternOnButtStrap);

			// get connection objects data
			computeCSAndPlanes(fillerData, BoltPatternOnGusset);
			// computeCSAndPlanes has to run first, because this method reads m_CSJoint and
			// m_Planes; checkPlates later reads them through gussetBucklingLengths.
			computeGussetEdgeForces();     // bolt pattern on gusset doesn't change from one loading case to another
										   // so the forces at the edge of the gusset plate shouldn't change either

			// proceed with checking - first the gusset part
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				// One report section per load case; index i selects that case's forces from every
				// m_ array.
				Report.AddLoadCase(m_UnitFormattableString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
				// bolts on gusset
				if (fillerData.nBolt1NoBoltsOblong != 0 && fillerData.nBolt1NoBoltsAlong != 0)
				{
					// A pattern with zero rows or columns has no bolts to check.
					status |= checkBolts(fillerData, Report, BoltPatternOnGusset, eCheckOn.kOnGusset, eVerificationType.kCheck, i);
				}

				// bolts on butt strap plate
				if (fillerData.nBolt1NoBoltsOblong != 0 && fillerData.nBolt1NoBoltsAlong != 0 && fillerData.nNoBoltsOnSandwichPlate == 0)
				{
					// When the sandwich plates carry their own bolts, the butt strap bolt check is
					// skipped.
					status |= checkBolts(fillerData, Report, BoltPatternOnButtStrap, eCheckOn.kOnButtStrap, eVerificationType.kCheck, i);
				}

				// brace failure
				status |= checkBrace(fillerData, Report, i);

				// gusset, sandwich & butt strap yielding/buckling
				status |= checkPlates(fillerData, BoltPatternOnGusset, BoltPatternOnButtStrap, Report, i);

				// weld checking
				switch (fillerData.nCreateEndPlate)
				{
					case 0:  // only gusset
						Report.AddChapter(Prompts.Instance["JCheck_WeldOnColumnGusset"]);
						status |= checkWeld(fillerData, Report, eCheckWeld.kGussetColumn, i);
						break;
					case 1:  // gusset & end plate
						Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
						status |= checkWeld(fillerData, Report, eCheckWeld.kEndPlateColumn, i);

						Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss2"]);
						status |= checkWeld(fillerData, Report, eCheckWeld.kGussetEndPlate, i);
						break;
					case 2:  // end plate
						// The column side is bolted through the end plate, so its bolts and plate
						// are checked, then the gusset-to-end-plate weld.
						RectangularBoltPattern TempBoltPattern;
						double dTempLeftOffset, dTempRightOffset;
						TempBoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 2);
						// The out call replaces the pattern and sets the plate's left and right
						// overhangs beyond the profile, which the column bolt check needs.
						getBoltPatternOnEndPlate(ref fillerData, out TempBoltPattern, out dTempLeftOffset, out dTempRightOffset);

						Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
						status |= checkBoltsOnColumn(fillerData, Report, TempBoltPattern, dTempLeftOffset, dTempRightOffset, i);
						status |= checkPlateOnColumn(fillerData, Report, TempBoltPattern, false, i);

						Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss2"]);
						status |= checkWeld(fillerData, Report, eCheckWeld.kGussetEndPlate, i);
						break;
				}
			}

			// Collects the connection capacity, the weld sizes recorded on the first load case and
			// the overall conclusion before the files are written.
			Utils.SetParametersConnectionCapacity(m_joint, this, Report);
			NAUtils.setConnectionCappacity(Report, m_UnitFormattableString);
			NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			Utils.addConclusion(Report, status);
			Report.SetSupportMathMl(true);
			Report.SetDisplayFormula(m_DisplayOptions);

			// The text file and the detailed file share the base name that GetLastReportFilename
			// returns.
			if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			else
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			// The detailed report goes to the .rtf or .html file chosen by m_DetailedReportFormat.
			if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			else
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

			return status;
		}
		public eJointStatus PresizeJoint()
		{
			// Starts at OK, while CheckJoint starts at the default value; a joint with fewer than
			// two input objects returns the default status.
			eJointStatus status = eJointStatus.eJointStatus_OK;
			if ((int)m_joint.InputObjects.Count < 2)
				return default(eJointStatus);

			// initialize the values
			bool bShowLoadCaseName;
			// Passing false keeps the default plate materials, since the created parts may change.
			setDefaultValues(false, out bShowLoadCaseName);
			// initialize the report - part 1
			JointDesignReport Report = GenerateReportDescription();

			Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
			Utils.addForcesAtEdges();
			Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfP, m_dfV, m_sCaseName);
			if (!Utils.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
				return default(eJointStatus);

			Utils.addJointDescription(Report, this, m_UnitFormattableString);
			Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAHSSBracingSimple_NSAModule");
			JointFillerData fillerData = new JointFillerData();
			readFillerData(ref fillerData);
			readButStrapInfo(ref fillerData);
			// Re-reads the bolt diameter after marking the bolt parameters for the situation, so
			// presizing starts from that value.
			setSituationPresizeValues(ref fillerData);
			RectangularBoltPattern BoltPatternOnGusset,
								   BoltPatternOnButtStrap;
			getBoltPatternOnGusset(ref fillerData, out BoltPatternOnGusset);
			getBoltPatternOnButtStrap(ref fillerData, out BoltPatternOnButtStrap);

			// get connection objects data
			computeCSAndPlanes(fillerData, BoltPatternOnGusset);
			computeGussetEdgeForces();     // bolt pattern on gusset doesn't change from one loading case to another
										   // so the forces at the edge of the gusset plate shouldn't change either

			// proceed with presizing - first the gusset part
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				Report.AddLoadCase(m_UnitFormattableString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
				// bolts on gusset
				if (fillerData.nBolt1NoBoltsOblong != 0 && fillerData.nBolt1NoBoltsAlong != 0)
				{
					// Pattern and fillerData come back by ref, so the enlarged diameter also
					// reaches checkPlates, the butt strap presize and later load cases.
					status |= presizeBolts(ref fillerData, Report, ref BoltPatternOnGusset, eCheckOn.kOnGusset, i);
				}

				// bolts on butt strap plate
				if (fillerData.nBolt1NoBoltsOblong != 0 && fillerData.nBolt1NoBoltsAlong != 0 && fillerData.nNoBoltsOnSandwichPlate == 0)
				{
					// Starts from whatever diameter the gusset presize just chose, because both
					// patterns read fillerData.dBoltsDiameter.
					status |= presizeBolts(ref fillerData, Report, ref BoltPatternOnButtStrap, eCheckOn.kOnButtStrap, i);
				}

				// brace failure
				status |= checkBrace(fillerData, Report, i);
				
				// gusset, sandwich & butt strap yielding/buckling
				status |= checkPlates(fillerData, BoltPatternOnGusset, BoltPatternOnButtStrap, Report, i);

				// weld checking
				switch (fillerData.nCreateEndPlate)
				{
					// presizeWeld adds its own chapter, so no chapter is added here, unlike
					// CheckJoint.
					case 0:  // only gusset
						status |= presizeWeld(ref fillerData, Report, eCheckWeld.kGussetColumn, i);
						break;
					case 1:  // gusset & end plate
						status |= presizeWeld(ref fillerData, Report, eCheckWeld.kEndPlateColumn, i);
						status |= presizeWeld(ref fillerData, Report, eCheckWeld.kGussetEndPlate, i);
						break;
					case 2:  // end plate
						RectangularBoltPattern TempBoltPattern;
						double dTempLeftOffset, dTempRightOffset;
						TempBoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 2);
						getBoltPatternOnEndPlate(ref fillerData, out TempBoltPattern, out dTempLeftOffset, out dTempRightOffset);

						// Grows the end plate bolts first; the plate check that follows uses the
						// pattern this call returns.
						status |= presizeBoltsOnColumn(ref fillerData, Report, ref TempBoltPattern, i);
						status |= checkPlateOnColumn(fillerData, Report, TempBoltPattern, false, i);

						status |= presizeWeld(ref fillerData, Report, eCheckWeld.kGussetEndPlate, i);
						break;
				}
			}

			Utils.SetParametersConnectionCapacity(m_joint, this, Report);
			NAUtils.setConnectionCappacity(Report, m_UnitFormattableString);
			NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			Utils.addConclusion(Report, status);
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

			return status;
		}

		public void ShowAutoConnectionSituationPages(bool bReadOnly)
		{
			// Shown modally; the read-only flag is passed to the dialog.
			HSSBracingSimpleParametersDlg Parameters = new HSSBracingSimpleParametersDlg();
			Parameters.setJoint(this, bReadOnly);
			Parameters.ShowDialog();
		}

		// other public methods
		public int RecalculateSimpleMaxTorsor
		{
			get
			{
				// Plain accessor; no method in this class reads the value.
				return m_nRecalculateSimpleMaxTorsor;
			}
			set
			{
				m_nRecalculateSimpleMaxTorsor = value;
			}
		}

		// check / presize methods
		private eJointStatus checkBolts (JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, eCheckOn nCheckOn, eVerificationType verificationType, int nTorsorsIndex)
		{
			// build an array for connection objects' tensile strength: 0 for upper part; 1 for sandwich plate
			// build and array for connection objects' thickness
			double[] ConnObjsTensileStrength = new double[2],
						   ConnObjsThicks = new double[2];
			// Index 0 is the gusset or the butt strap, and index 1 is the sandwich plate; both
			// arrays follow that order.
			if (nCheckOn == eCheckOn.kOnGusset)
			{
				Report.AddChapter(Prompts.Instance["JCheck_BoltsOnGusset"]);
				// While presizing, the capacity values are reset so each trial starts clean.
				if (verificationType == eVerificationType.kPresize)
					Report.ConnectionCapacity.resetValues();
				ConnObjsThicks[0] = fillerData.dThickness;
				ConnObjsTensileStrength[0] = m_GussetMaterial.Fu;
			}
			else
			{
				Report.AddChapter(Prompts.Instance["JCheck_BoltsOnButtStrapPlate"]);
				if (verificationType == eVerificationType.kPresize)
					Report.ConnectionCapacity.resetValues();
				ConnObjsThicks[0] = fillerData.dButtStrapThick;
				ConnObjsTensileStrength[0] = m_ButtStrapMaterial.Fu;
			}
			// The sandwich plate is always the second ply, whichever side is checked.
			ConnObjsThicks[1] = fillerData.dSandwichThickness;
			ConnObjsTensileStrength[1] = m_SandwichMaterial.Fu;

			// The constructor receives the ply thicknesses and strengths built above plus the
			// chosen pattern.
			BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.HSSBracingSimple, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem,
				BoltPattern, ConnObjsTensileStrength, ConnObjsThicks, false, 0.0);
			// UsedForChecking follows the verification type; presizeBolts switches to kCheck only
			// for its final run.
			if (verificationType == eVerificationType.kCheck)
				BoltCheck.UsedForChecking = true;
			else
				BoltCheck.UsedForChecking = false;
			BoltCheck.BoltStandard = fillerData.sBoltsStandard;
			BoltCheck.ThreadCondition = m_BoltThreadCondition;
			BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
			BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
			// Two sandwich plates count as two identical plies; any other count counts as one.
			if (fillerData.nNoOfSandwichPlates == 2)
				BoltCheck.NumberOfIdenticalConnObjs = 2;
			else
				BoltCheck.NumberOfIdenticalConnObjs = 1;
			// Tells the bolt check which pair of plates is being joined.
			if (nCheckOn == eCheckOn.kOnGusset)
				BoltCheck.HSSJointCheck = NAUtils.kGussetPlate | NAUtils.kSandwichPlate;
			else
				BoltCheck.HSSJointCheck = NAUtils.kButtStrapPlate | NAUtils.kSandwichPlate;

			// Compression or zero axial force makes the check treat the bolts as in shear only.
			if (m_dfP[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
				BoltCheck.OnlyShearForceExists = true;

			// Axial and projected axial forces are passed as absolute values; the projected and
			// plain shears keep their signs.
			if (BoltCheck.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP_proj[nTorsorsIndex]), m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) != CheckState.OK)
				return eJointStatus.eJointStatus_CHECK;
			return eJointStatus.eJointStatus_OK;
		}
		private eJointStatus checkBrace (JointFillerData fillerData, JointDesignReport Report, int nTorsorsIndex)
		{
			// Input object 0 is the main member and input object 1 is the brace, here and in every
			// method below.
			IBeam MainBeam = (IBeam)m_joint.InputObjects[0],
				  SecondaryBeam = (IBeam)m_joint.InputObjects[1];

			Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrength"]);
			// The brace's own profile data and material give its tension strength.
			BraceStrengthCheck BraceTension = new BraceStrengthCheck(NAJoints.HSSBracingSimple, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem,
				null, m_ProfilesData[1], m_ProfilesData[1].Material);
			bool bIsRotated;
			// The brace is passed first here, so this asks about the brace's rotation relative to
			// the main member.
			Utils.isMainBeamRotated(SecondaryBeam, MainBeam, out bIsRotated, true);
			BraceTension.BraceIsRotated = bIsRotated;
			BraceTension.SectionalArea = m_ProfilesData[1].SectionalArea;
			BraceTension.Gap = fillerData.dButtStrapGap;
			BraceTension.ButtStrapPlateThick = fillerData.dButtStrapThick;
			// The connection length is the slot length that readButStrapInfo derived.
			BraceTension.LengthOfConnection = fillerData.dButtStrapSlotLengthCalculated;
			// Section shapes "D" and "O" are treated as round; every other shape as rectangular.
			if (m_ProfilesData[1].SectionShape == "D"
				|| m_ProfilesData[1].SectionShape == "O")
				BraceTension.BraceSectionType = NAUtils.SectionType.kRoundSections;
			else
				BraceTension.BraceSectionType = NAUtils.SectionType.kRectangularSection;
			// The tension check takes the absolute axial force, so compression is checked by its
			// size.
			if (BraceTension.Check(Math.Abs(m_dfP[nTorsorsIndex])) != CheckState.OK)
				return eJointStatus.eJointStatus_CHECK;
			return eJointStatus.eJointStatus_OK;
		}
		private eJointStatus checkPlates (JointFillerData fillerData, RectangularBoltPattern BoltPatternOnGusset, RectangularBoltPattern BoltPatternOnButtStrap, JointDesignReport Report, int nTorsorsIndex)
		{
			// Three plate checks run in turn and each can add CHECK to the status.
			eJointStatus status = eJointStatus.eJointStatus_OK;
			// butt strap plate
			HSSPlateStrengthCheck ButtStrapDesignStrength = new HSSPlateStrengthCheck(
				NAJoints.HSSBracingSimple,
				HSSPlateStrengthCheck.CheckOn.kButtStrapPlate, new UnitsManager(m_joint.Units), Report,
				m_NAStandard, m_DesignSystem, BoltPatternOnButtStrap, m_ButtStrapMaterial);
			// The butt strap width here is the one readButStrapInfo may have recomputed.
			ButtStrapDesignStrength.PlateThickness = fillerData.dButtStrapThick;
			ButtStrapDesignStrength.PlateWidth = fillerData.dButtStrapWidth;
			status |= ButtStrapDesignStrength.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			// sandwich
			HSSPlateStrengthCheck SandwichDesignStrength = new HSSPlateStrengthCheck(
				NAJoints.HSSBracingSimple,
				HSSPlateStrengthCheck.CheckOn.kSandwichPlate, new UnitsManager(m_joint.Units), Report,
				m_NAStandard, m_DesignSystem, BoltPatternOnGusset, m_SandwichMaterial);
			// The sandwich plate uses the gusset bolt pattern, so its width comes from that
			// pattern.
			SandwichDesignStrength.PlateThickness = fillerData.dSandwichThickness;
			SandwichDesignStrength.PlateWidth = BoltPatternOnGusset.TotalVerticalLength;      // the height of the sandwich plate is the same as the total height of the bolt pattern
			status |= SandwichDesignStrength.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			// gusset
			HSSPlateStrengthCheck GussetStrength = new HSSPlateStrengthCheck(
				NAJoints.HSSBracingSimple,
				HSSPlateStrengthCheck.CheckOn.kGussetPlate, new UnitsManager(m_joint.Units), Report,
				m_NAStandard, m_DesignSystem, BoltPatternOnGusset, m_GussetMaterial);
			// Stiffener widths are 0 for stiffeners that readFillerData found absent.
			GussetStrength.PlateThickness = fillerData.dThickness;
			GussetStrength.PlateWidth = BoltPatternOnGusset.TotalVerticalLength;      // the height of the gusset plate is the same as the total height of the bolt pattern
			GussetStrength.Stiffener1Width = fillerData.dStiffener1Width;
			GussetStrength.Stiffener2Width = fillerData.dStiffener2Width;
			GussetStrength.StiffenerThickness = fillerData.dStiffenerThickness;
			double dL1, dL2, dL3;
			// The three buckling lengths depend on m_CSJoint and m_Planes from computeCSAndPlanes.
			gussetBucklingLengths(fillerData, BoltPatternOnGusset, out dL1, out dL2, out dL3);
			GussetStrength.L1 = dL1;
			GussetStrength.L2 = dL2;
			GussetStrength.L3 = dL3;
			// Unlike the butt strap and sandwich checks, the gusset check receives the signed
			// axial force.
			status |= GussetStrength.Check(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			return status;
		}
		private eJointStatus checkWeld (JointFillerData fillerData, JointDesignReport Report, eCheckWeld nCheckWeld, int nTorsorsIndex)
		{
			eJointStatus status = eJointStatus.eJointStatus_OK;
			double dWeldLength, dWeldThickness;
			double[] ConnObjsThicks,
					 ConnObjTensileStrength;
			// Weld length, size and the two plies' thicknesses and strengths all depend on which
			// weld is checked.
			computeWeldInfo(fillerData, nCheckWeld, out dWeldLength, out dWeldThickness, out ConnObjsThicks, out ConnObjTensileStrength);

			// The constant 2 is the number of weld groups, the same count presizeWeld uses in its
			// sizing estimate.
			WeldStrengthCheck WeldStrength = new WeldStrengthCheck(NAJoints.HSSBracingSimple, new UnitsManager(m_joint.Units), Report,
				m_NAStandard, m_DesignSystem, dWeldLength, fillerData.dWeldColumnGusset,
				m_dfFEXX, 2, ConnObjsThicks, ConnObjTensileStrength, false);

			// Minimum and maximum size checks run before the strength check, and each can add
			// CHECK.
			status |= WeldStrength.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			status |= WeldStrength.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			// Uses the horizontal force, vertical force and moment at the gusset edge that
			// computeGussetEdgeForces derived for this case.
			status |= WeldStrength.CheckWeldStrength_ElasticMethod_Bracing(m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dMc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			// Weld sizes are recorded only for the first load case, giving one entry per weld call
			// in each run.
			if (nTorsorsIndex == 0)
			{
				switch (nCheckWeld)
				{
					case eCheckWeld.kEndPlateColumn:
						m_WeldsThickness.Add(new WeldInfo { Name = "", Thickness = dWeldThickness });
						break;
					case eCheckWeld.kGussetColumn:
						m_WeldsThickness.Add(new WeldInfo { Name = "", Thickness = dWeldThickness });
						break;
					case eCheckWeld.kGussetEndPlate:
						m_WeldsThickness.Add(new WeldInfo { Name = "", Thickness = dWeldThickness });
						break;
				}
			}

			return status;
		}
		private eJointStatus checkBoltsOnColumn(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
		{
			IBeam MainBeam = (IBeam)m_joint.InputObjects[0],
				  SecondaryBeam = (IBeam)m_joint.InputObjects[1];
			// Index 0 is the end plate and index 1 the column, in both arrays.
			double[] ConnObjsTensileStrength = new double[2],
						   ConnObjsThicks = new double[2];

			// column flange
			ConnObjsTensileStrength[0] = m_EndPlateMaterial.Fu;
			ConnObjsTensileStrength[1] = m_ProfilesData[0].Material.Fu;

			bool bMainBeamRotated;
			Utils.isMainBeamRotated(MainBeam, SecondaryBeam, out bMainBeamRotated, true);
			ConnObjsThicks[0] = fillerData.dEndPlateThickness;
			// The column ply is the flange when the main member is not rotated and the web
			// otherwise.
			if (bMainBeamRotated == false)
				ConnObjsThicks[1] = m_ProfilesData[0].tf;
			else
				ConnObjsThicks[1] = m_ProfilesData[0].tw;

			double dfDistBtwWeightCenters;
			int nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts;
			// Splits the bolt rows into a moment group and a shear group and measures the lever
			// arm between them.
			getBoltData4ColumnFlange(BoltPattern, out dfDistBtwWeightCenters, out nNumberOfMomentCapableBolts, out nNumberOfShearCapableBolts);

			// The last argument is true when the main member is not rotated.
			BoltStrengthCheck_MomentEndPlate BoltsOnMainBeam = new BoltStrengthCheck_MomentEndPlate(NAJoints.HSSBracingSimple, new UnitsManager(m_joint.Units), Report,
				m_NAStandard, m_DesignSystem, BoltPattern, ConnObjsThicks, dfDistBtwWeightCenters,
				nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, 0.0, bMainBeamRotated == false);
			BoltsOnMainBeam.BoltStandard = fillerData.sBoltsStandardEndPlate;
			BoltsOnMainBeam.BoltMaterial = fillerData.sBoltsMaterialEndPlate;
			BoltsOnMainBeam.SecBeamWidth = m_ProfilesData[1].W;
			// Only the second offset slot receives the end plate's overhangs beyond the profile.
			BoltsOnMainBeam.BoltHorizontalRightOffset[1] = dRightOffset;
			BoltsOnMainBeam.BoltHorizontalLeftOffset[1] = dLeftOffset;

			// A second bolt check is built from the same pattern for the bearing and geometry
			// checks.
			BoltStrengthCheck BoltsOnEndPlate = new BoltStrengthCheck(NAJoints.HSSBracingSimple, new UnitsManager(m_joint.Units), Report,
				m_NAStandard, m_DesignSystem, BoltPattern, ConnObjsTensileStrength, ConnObjsThicks,
				true, 0.0);
			BoltsOnEndPlate.HSSJointCheck = NAUtils.kEndPlate | NAUtils.kBeam;
			BoltsOnEndPlate.NumberOfIdenticalConnObjs = 1;
			BoltsOnEndPlate.BoltVerticalTopOffset[0] = 0.0;
			BoltsOnEndPlate.BoltVerticalTopOffset[1] = 0.0;
			BoltsOnEndPlate.BoltHorizontalLeftOffset[0] = 0.0;
			BoltsOnEndPlate.BoltHorizontalLeftOffset[1] = 0.0;
			BoltsOnEndPlate.ThreadCondition = m_BoltThreadCondition;
			BoltsOnEndPlate.BoltStandard = fillerData.sBoltsStandardEndPlate;
			BoltsOnEndPlate.BoltMaterial = fillerData.sBoltsMaterialEndPlate;

			eJointStatus status = eJointStatus.eJointStatus_OK;
			// Geometry conditions, the moment check and bolt bearing all run and are ORed; each
			// can add CHECK.
			status |= BoltsOnEndPlate.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			// The moment keeps its sign while the edge forces are passed as absolute values.
			status |= BoltsOnMainBeam.Check(m_dfM[nTorsorsIndex], Math.Abs(m_dHc[nTorsorsIndex]), Math.Abs(m_dVc[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			status |= BoltsOnEndPlate.BoltBearingVerification(Math.Abs(m_dVc[nTorsorsIndex]), 0.0, Math.Abs(m_dHc[nTorsorsIndex]), Math.Abs(m_dVc[nTorsorsIndex]), Math.Abs(m_dVc[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			return status;
		}
		private eJointStatus checkPlateOnColumn(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bWeldedAtMain, int nTorsorsIndex)
		{
			eJointStatus status = eJointStatus.eJointStatus_OK;

			IBeam MainBeam = (IBeam)m_joint.InputObjects[0];                        
			IBeam SecondaryBeam = (IBeam)m_joint.InputObjects[1];

			// find end plate's height
			double dHeight = 0.0;
			// A bolted end plate takes its height from the bolt pattern; otherwise the height
			// layout decides.
			if (fillerData.nCreateEndPlate == 2)
				dHeight = BoltPattern.TotalVerticalLength;
			else
			{
				switch (fillerData.nEndPlateHeightLayout)
				{
					case 0:  // identical with gusset
						dHeight = fillerData.dGussetHeight;
						break;
					case 1:  // specified height
						dHeight = fillerData.dEndPlateHeight;
						break;
					// Layouts 2 and above fall here; with gusset 250 and offsets 20 and 30 the
					// height is 300.
					default:  // gusset height + offsets
						dHeight = fillerData.dGussetHeight + fillerData.dEndPlateHeightOffset1 + fillerData.dEndPlateHeightOffset2;
						break;
				}
			}

			// find end plate's width
			double dWidth = 0.0;

			bool bMainBeamRotated;
			Utils.isMainBeamRotated(MainBeam, SecondaryBeam, out bMainBeamRotated, true);
			// The plate width is the profile H when the main member is not rotated and W when it
			// is.
			if (bMainBeamRotated == false)
				dWidth = m_ProfilesData[0].H;
			else
				dWidth = m_ProfilesData[0].W;

			Report.AddSection(Prompts.Instance["JCheck_ShearStrengthOfThePlate"]);
			// Both callers pass false for bWeldedAtMain, so the plate is treated as bolted at the
			// main member.
			AngleStrengthCheck Angle = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard,
				BoltPattern, fillerData.dEndPlateThickness, dWidth, !bWeldedAtMain,
				dHeight, m_EndPlateMaterial.Fu, m_GussetMaterial.Fy, true);
			Angle.NumberOfIdenticalConnObjs = 1;
			Angle.UseSubSections = true;           // we have to check the plate on sections both AS and NA
			// The plate shear check uses the absolute vertical edge force.
			status |= Angle.Check(Math.Abs(m_dVc[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			return status;
		}

		// presize methods
		private eJointStatus presizeBolts (ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern, eCheckOn nCheckOn, int nTorsorsIndex)
		{
            // Starting at CHECK makes the loop run at least once.
            eJointStatus status = eJointStatus.eJointStatus_CHECK;
			// The starting diameter is kept so it can be restored if no size passes.
			double dBoltDiameter = fillerData.dBoltsDiameter;
			// ultimately, this variable should be made public - so the user can control how the presize should act
			bool bDiameterIsAvailable = true;		// if user choses not to use the 'next available size', this value has to be False
			string sBoltsStandard = fillerData.sBoltsStandard,
				   sBoltsSet = fillerData.sBoltsSet,
				   sBoltsMaterial = fillerData.sBoltsMaterial;
			// Trials write into this scratch report, so only the final chapter reaches the main
			// report.
			JointDesignReport AuxiliaryReport = new JointDesignReport(new UnitsManager(m_joint.Units));
			AuxiliaryReport.Name = Prompts.Instance["CurrentReport"];
			AuxiliaryReport.AddLoadCase("");
			// Stops when a diameter passes or the catalog reports no larger size.
			while (status != eJointStatus.eJointStatus_OK && bDiameterIsAvailable)
			{
				// The pattern is rebuilt from fillerData on every pass, so the new diameter
				// reaches the hole sizes and the pattern.
				if (nCheckOn == eCheckOn.kOnGusset)
					getBoltPatternOnGusset(ref fillerData, out BoltPattern);
				else
					getBoltPatternOnButtStrap(ref fillerData, out BoltPattern);
				status = checkBolts(fillerData, AuxiliaryReport, BoltPattern, nCheckOn, eVerificationType.kPresize, nTorsorsIndex);

				if (status != eJointStatus.eJointStatus_OK)
				{
					// Takes the next diameter for the same standard, set and material and stores
					// it in both the pattern and fillerData.
					BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltsStandard, sBoltsSet, sBoltsMaterial, fillerData.dBoltsDiameter, out bDiameterIsAvailable);
					fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
				}
			}

			// On failure the starting diameter goes back to the joint parameter and to fillerData;
			// on success the new one is written, which changes the model.
			if (status != eJointStatus.eJointStatus_OK)
			{
				m_joint.SetJointParam(dBoltDiameter, "BoltsDiameter");
				fillerData.dBoltsDiameter = dBoltDiameter;
			}
			else
				m_joint.SetJointParam(fillerData.dBoltsDiameter, "BoltsDiameter");

			// Rebuilds the pattern for the final diameter before the last check.
			AuxiliaryReport.ConnectionCapacity.resetValues();
			if (nCheckOn == eCheckOn.kOnGusset)
				getBoltPatternOnGusset(ref fillerData, out BoltPattern);
			else
				getBoltPatternOnButtStrap(ref fillerData, out BoltPattern);
			// The last check runs as kCheck so the kept chapter has its final form. status keeps
			// eJointStatus_CHECK from the loop if nothing passed.
			status |= checkBolts(fillerData, AuxiliaryReport, BoltPattern, nCheckOn, eVerificationType.kCheck, nTorsorsIndex);

			// The main report gets a chapter with the same title, whose slot is then replaced by
			// the scratch report's last chapter.
			string nChapterName = AuxiliaryReport.Chapter[AuxiliaryReport.Chapter.Length - 1].Name;
			// Copies the capacity values from the final run into the main report.
			Report.ConnectionCapacity.setNecessaryValuesFrom(AuxiliaryReport.ConnectionCapacity);
			Report.AddChapter(Prompts.Instance[nChapterName]);
			Report.Chapter[Report.Chapter.Length - 1] = AuxiliaryReport.Chapter[AuxiliaryReport.Chapter.Length - 1];

			return status;
		}
		private eJointStatus presizeBoltsOnColumn(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{
			// Same scheme as presizeBolts, but for the end plate bolts and the BoltsDiameterPg
			// parameter.
			eJointStatus status = eJointStatus.eJointStatus_CHECK;
			double dBoltDiameter = fillerData.dBoltsDiameterEndPlate;
			// ultimately, this variable should be made public - so the user can control how the presize should act
			bool bDiameterIsAvailable = true;		// if user choses not to use the 'next available size', this value has to be False
			JointDesignReport AuxiliaryReport = new JointDesignReport(new UnitsManager(m_joint.Units));
			AuxiliaryReport.Name = Prompts.Instance["CurrentReport"];
			AuxiliaryReport.AddLoadCase("");
			double dLeftOffset, dRightOffset;
			// Each pass adds a fresh chapter and resets capacity, so every trial writes into its
			// own chapter.
			while (status != eJointStatus.eJointStatus_OK && bDiameterIsAvailable)
			{
				AuxiliaryReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
				AuxiliaryReport.ConnectionCapacity.resetValues();
				getBoltPatternOnEndPlate(ref fillerData, out BoltPattern, out dLeftOffset, out dRightOffset);
				status = checkBoltsOnColumn(fillerData, AuxiliaryReport, BoltPattern, dLeftOffset, dRightOffset, nTorsorsIndex);

				if (status != eJointStatus.eJointStatus_OK)
				{
					// Looks up the next end plate bolt diameter for that bolt standard, set and
					// material and stores it in both the pattern and fillerData.
					BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(fillerData.sBoltsStandardEndPlate, fillerData.sBoltsSetEndPlate, fillerData.sBoltsMaterialEndPlate, fillerData.dBoltsDiameterEndPlate, out bDiameterIsAvailable);
					fillerData.dBoltsDiameterEndPlate = BoltPattern.BoltDiameter;
				}
			}

			// Failure restores the starting end plate diameter in the joint and in fillerData.
			if (status != eJointStatus.eJointStatus_OK)
			{
				m_joint.SetJointParam(dBoltDiameter, "BoltsDiameterPg");
				fillerData.dBoltsDiameterEndPlate = dBoltDiameter;
			}
			else
				m_joint.SetJointParam(fillerData.dBoltsDiameterEndPlate, "BoltsDiameterPg");

			// A last run on a fresh chapter produces the chapter copied into the main report; its
			// result is ORed into the loop's status.
			AuxiliaryReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
			AuxiliaryReport.ConnectionCapacity.resetValues();
			getBoltPatternOnEndPlate(ref fillerData, out BoltPattern, out dLeftOffset, out dRightOffset);
			status |= checkBoltsOnColumn(fillerData, AuxiliaryReport, BoltPattern, dLeftOffset, dRightOffset, nTorsorsIndex);
			Report.ConnectionCapacity.setNecessaryValuesFrom(AuxiliaryReport.ConnectionCapacity);
			Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
			Report.Chapter[Report.Chapter.Length - 1] = AuxiliaryReport.Chapter[AuxiliaryReport.Chapter.Length - 1];

			return status;
		}
		private eJointStatus presizeWeld(ref JointFillerData fillerData, JointDesignReport Report, eCheckWeld nCheckWeld, int nTorsorsIndex)
		{
			eJointStatus status = default(eJointStatus);
			double dWeldLength, dWeldThickness;
			double[] ConnObjsThicks,
					 ConnObjTensileStrength;
			// The current weld size and geometry are the starting point for sizing.
			computeWeldInfo(fillerData, nCheckWeld, out dWeldLength, out dWeldThickness, out ConnObjsThicks, out ConnObjTensileStrength);

			// if weld is too thinn, calculate the minimum weld size
			int nWeldsGroups = 2,     // plase make sure this value is 1 if just one group of welds is considered (as in connection engineering, when we only have the vertical welds on the gusset)
					nNoOfIdenticalConnObjs = 1;
			// Stresses in the weld throat: sigma1 = H/(2Lt), tau1 = V/(2Lt) and tau2 =
			// M·1000/(2I)·L/2 with I = tL³/12, combined as tau = sqrt((sigma1+tau2)² + tau1²). For
			// example L=200, t=6, H=24000, V=18000 and M=0 give sigma1=10, tau1=7.5 and tau=12.5.
			// The factor 1000 matches the division by 1000 in computeGussetEdgeForces.
			double r1 = 0.0,
				   t = dWeldThickness,
				   I = (t * Math.Pow(dWeldLength, 3)) / 12.0,
				   sigma1 = m_dHc[nTorsorsIndex] / (nNoOfIdenticalConnObjs * nWeldsGroups * dWeldLength * dWeldThickness),
				   tau1 = m_dVc[nTorsorsIndex] / (nNoOfIdenticalConnObjs * nWeldsGroups * dWeldLength * dWeldThickness),
				   tau2 = m_dMc[nTorsorsIndex] * 1000 / (nNoOfIdenticalConnObjs * nWeldsGroups * I) * (1.0 / 2.0 * dWeldLength),
				   tau = Math.Pow((Math.Pow((sigma1 + tau2), 2) + Math.Pow(tau1, 2)), 0.5);    // for two welds

			// r1 is the size from tau divided by the weld capacity 0.6·FEXX·cos45°·L per group,
			// scaled by 0.75 under LRFD or divided by 2.0 under ASD.
			if (m_NAStandard == NAStandard.LRFD)
			{
				double Fi2 = 0.75;     // fi2 for typical welds
				r1 = tau / (Fi2 * nWeldsGroups * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength);
			}
			else
			{
				double Om2 = 2.0;      // Om2 for typical welds
				r1 = tau / (nWeldsGroups * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength / Om2);
			}
			// The starting size only grows, to r1, and is never reduced.
			if (dWeldThickness < r1)
			{
				dWeldThickness = r1;
			}
			// Counts trial sizes so the loop ends after ten tries.
			int nNumberOfTries = 0;

			JointDesignReport AuxiliaryReport = new JointDesignReport(new UnitsManager(m_joint.Units));
			AuxiliaryReport.Name = Prompts.Instance["CurrentReport"];
			AuxiliaryReport.AddLoadCase("");
			string sPrompt = "";
			// The chapter title depends on which weld is sized.
			switch (nCheckWeld)
			{
				case eCheckWeld.kGussetColumn:
					sPrompt = Prompts.Instance["JCheck_WeldOnColumnGusset"];
					break;
				case eCheckWeld.kEndPlateColumn:
					sPrompt = Prompts.Instance["JCheck_ColumnEp2"];
					break;
				case eCheckWeld.kGussetEndPlate:
					sPrompt = Prompts.Instance["JCheck_ColumnGuss2"];
					break;
			}
			// Ends when a size passes or after ten tries.
			while (status != eJointStatus.eJointStatus_OK && nNumberOfTries < 10)    // we are limiting the number of tries to avoid a possible infinite loop
			{
				AuxiliaryReport.AddChapter(sPrompt);
				AuxiliaryReport.ConnectionCapacity.resetValues();
				status = checkWeld(fillerData, AuxiliaryReport, nCheckWeld, nTorsorsIndex);
				// Each failed try adds 1.0 in metric or 1/16 × 25.4 = 1.5875 otherwise. The size
				// is stored in dWeldColumnGusset because computeWeldInfo reads the weld size from
				// there.
				if (status != eJointStatus.eJointStatus_OK)
				{
					// find the bigger throat for a weld we can have
					if (m_DesignSystem == DesignSystem.ELMetric)
						dWeldThickness += 1.0;
					else
						dWeldThickness += (1 / 16.0 * 25.4);

					// save the current thickness in the database
					fillerData.dWeldColumnGusset = dWeldThickness;
				}
				nNumberOfTries++;
			}

			// On failure the starting size t is restored in the joint and in fillerData; otherwise
			// the new size is written to WeldColumnGusset.
			if (status != eJointStatus.eJointStatus_OK)
			{
				// restore the value for the weld thickness
				m_joint.SetJointParam(t, "WeldColumnGusset");
				fillerData.dWeldColumnGusset = t;
			}
			else
				m_joint.SetJointParam(dWeldThickness, "WeldColumnGusset");

			// The last run replaces status with its own result and gives the chapter copied into
			// the main report.
			AuxiliaryReport.AddChapter(sPrompt);
			AuxiliaryReport.ConnectionCapacity.resetValues();
			status = checkWeld(fillerData, AuxiliaryReport, nCheckWeld, nTorsorsIndex);
			Report.ConnectionCapacity.setNecessaryValuesFrom(AuxiliaryReport.ConnectionCapacity);
			Report.AddChapter(sPrompt);
			Report.Chapter[Report.Chapter.Length - 1] = AuxiliaryReport.Chapter[AuxiliaryReport.Chapter.Length - 1];

			// Records the sized weld only for the first load case, as checkWeld does.
			if (nTorsorsIndex == 0)
			{
				switch (nCheckWeld)
				{
					case eCheckWeld.kEndPlateColumn:
						m_WeldsThickness.Add(new WeldInfo { Name = "", Thickness = dWeldThickness });
						break;
					case eCheckWeld.kGussetColumn:
						m_WeldsThickness.Add(new WeldInfo { Name = "", Thickness = dWeldThickness });
						break;
					case eCheckWeld.kGussetEndPlate:
						m_WeldsThickness.Add(new WeldInfo { Name = "", Thickness = dWeldThickness });
						break;
				}
			}

			return status;
		}

		// bolt patterns methods
		private void getBoltPatternOnGusset(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			// create the bolt pattern on the gusset plate
			BoltPattern = new RectangularBoltPattern(m_DesignSystem,
				fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong, fillerData.dBoltsDiameter,
				(fillerData.nNoOfSandwichPlates == 2) ? 3 : 2);

			// the distances on the gusset plate part
			BoltPattern.IntermedDistRows[0] = fillerData.dBolt1EdgeDistSandwich;
			// Rows hold nAlong+1 distances: the sandwich edge distance, nAlong-1 spacings and the
			// gusset edge distance. For example 3 rows give [edgeSandwich, d, d, edgeGusset].
			int i;
			for (i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
				BoltPattern.IntermedDistRows[i] = fillerData.dBolt1IntermedDistAlong;
			BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = fillerData.dBolt1EdgeDistGusset;

			// the distances on the butt strap part
			BoltPattern.IntermedDistCols[0] = fillerData.dBolt1EdgeDist;
			// Columns use the same edge distance on both sides around nOblong-1 spacings.
			for (i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
			BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = fillerData.dBolt1EdgeDist;

			// set the hole tolerance
			double dHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
			// Every ply gets a round hole of bolt diameter plus the default tolerance; the ply
			// count is 3 with two sandwich plates and 2 otherwise.
			for (i = 0; i < ((fillerData.nNoOfSandwichPlates == 2) ? 3 : 2); i++)
			{
				BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}
		private void getBoltPatternOnButtStrap(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			// Plies are the sandwich plates (2 or 1) plus one more when a butt strap is created;
			// two sandwich plates and a strap give 3.
			int nPlatesOnButtStrap = ((fillerData.nNoOfSandwichPlates == 2) ? 2 : 1) + ((fillerData.nCreateButtStrap == 1) ? 1 : 0);
			BoltPattern = new RectangularBoltPattern(m_DesignSystem,
				fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong, fillerData.dBoltsDiameter,
				nPlatesOnButtStrap);
			
			// the distances on the sandwich plate part
			BoltPattern.IntermedDistRows[0] = fillerData.dSandwichEdgeDistBut;
			// Rows start and end with the sandwich edge distances, with the sandwich spacing
			// between.
			for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
				BoltPattern.IntermedDistRows[i] = fillerData.dSandwichIntermDist;
			BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = fillerData.dSandwichEdgeDistSandwich;

			// the distances on the butt strap part
			BoltPattern.IntermedDistCols[0] = fillerData.dButtStrapEdgeDistance;
			// Columns share the gusset column spacing but use the butt strap edge distance on both
			// sides.
			for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
			BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = fillerData.dButtStrapEdgeDistance;

			// set the hole tolerance
			double dHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
			// Round holes of diameter plus tolerance in every ply.
			for (int i = 0; i < nPlatesOnButtStrap; i++)
			{
				BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}
		private void getBoltPatternOnEndPlate(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
		{
			// Overhangs stay 0 for width layout 0, where the plate matches the profile.
			dLeftOffset = 0.0;
			dRightOffset = 0.0;
			// Two bolt columns across, and nNumberOfBolts rows down.
			BoltPattern = new RectangularBoltPattern(m_DesignSystem,
				fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameterEndPlate,
				2);   // 2 - we only have one plate

			// the distances going from top to bottom
			// find the height of the end plate first
			double dHeight = 0.0;
			// Height layouts outside 0 to 3 leave the height at 0.
			switch (fillerData.nEndPlateHeightLayout)
			{
				case 0:  // identical with gusset
					dHeight = fillerData.dGussetHeight;
					break;
				case 1:  // specified height
					dHeight = fillerData.dEndPlateHeight;
					break;
				case 2:  // gusset height + offsets
					dHeight = fillerData.dGussetHeight + fillerData.dEndPlateHeightOffset1 + fillerData.dEndPlateHeightOffset2;
					break;
				case 3:  // manually size
					dHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
					break;
			}
			double dConstDr = 0.0;
			// Layout 3 starts the rows at dEdgeDistance3. Otherwise the bolts are centred in the
			// height and moved up by dOffset2.
			if (fillerData.nEndPlateHeightLayout == 3)
			{
				dConstDr += fillerData.dEdgeDistance3;
				BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
			}
			else
			{
				// For example height 300, 3 bolts, spacing 80 and offset 10 give an edge of
				// (300-160)/2 = 70, so the first distance is 60.
				double dEdgeDist = (dHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2.0;
				dConstDr += dEdgeDist - fillerData.dOffset2;
				BoltPattern.IntermedDistRows[0] = dEdgeDist - fillerData.dOffset2;
			}
			for (int i = 1; i < fillerData.nNumberOfBolts; i++)
			{
				dConstDr += fillerData.dIntermediateDistance;
				BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistance;
			}
			// The last distance closes the height; for that example it is 300-(60+80+80) = 80,
			// giving rows [60, 80, 80, 80].
			BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dHeight - dConstDr;

			// the distances going from left to right
			// find the width of the end plate first
			bool bMainBeamRotated;
			// Unlike checkPlateOnColumn, this takes W when the main member is not rotated and H
			// when it is.
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);
			double dWidthOfProfile = 0.0;
			if (bMainBeamRotated == false)
				dWidthOfProfile = m_ProfilesData[0].W;
			else
				dWidthOfProfile = m_ProfilesData[0].H;
			
			double dGauge = 0.0, 
				   dConstDc = 0.0;
			// Gauge from the main member's gauge lines when nBoltsOnGaugeLine is 1, otherwise the
			// typed gauge.
			if (fillerData.nBoltsOnGaugeLine == 1)
				Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dGauge, false);
			else
				dGauge = fillerData.dGauge;

			// find width
			double dWidth = 0.0;
			switch (fillerData.nEndPlateWidthLayout)
			{
				case 0:    // identical with profile width
					dWidth = dWidthOfProfile;
					// dOffset1 shifts the bolt pair sideways; width 200, gauge 100 and offset 10
					// give [60, 100, 40].
					BoltPattern.IntermedDistCols[0] = (dWidth - dGauge) / 2.0 + fillerData.dOffset1;
					BoltPattern.IntermedDistCols[1] = dGauge;
					BoltPattern.IntermedDistCols[2] = (dWidth - dGauge) / 2.0 - fillerData.dOffset1;
					break;
				case 1:    // specified plate width
					dWidth = fillerData.dEndPlateWidth;
					// The overhang is split evenly; a 240 plate on a 200 profile overhangs 20 on
					// each side.
					dLeftOffset = (dWidth - dWidthOfProfile) / 2.0;
					dRightOffset = dLeftOffset;
					BoltPattern.IntermedDistCols[0] = (dWidth - dGauge) / 2.0 + fillerData.dOffset1;
					BoltPattern.IntermedDistCols[1] = dGauge;
					BoltPattern.IntermedDistCols[2] = (dWidth - dGauge) / 2.0 - fillerData.dOffset1;
					break;
				case 2:    // profile width and offsets
					// The offsets trim the plate, so the overhangs are negative.
					dWidth = dWidthOfProfile - fillerData.dEndPlateWidthOffset1 - fillerData.dEndPlateWidthOffset2;
					dLeftOffset = -fillerData.dEndPlateWidthOffset1;
					dRightOffset = -fillerData.dEndPlateWidthOffset2;
					// Layout 1 centres the gauge on the trimmed plate; otherwise the gauge stays
					// centred on the profile and the edge distances absorb the trims.
					if (fillerData.nBoltLayout == 1)
					{
						BoltPattern.IntermedDistCols[0] = (dWidth - dGauge) / 2.0 + fillerData.dOffset1;
						BoltPattern.IntermedDistCols[1] = dGauge;
						BoltPattern.IntermedDistCols[2] = (dWidth - dGauge) / 2.0 - fillerData.dOffset1;
					}
					else
					{
						BoltPattern.IntermedDistCols[0] = (dWidthOfProfile - dGauge) / 2.0 - fillerData.dEndPlateWidthOffset1 + fillerData.dOffset1;
						BoltPattern.IntermedDistCols[1] = dGauge;
						BoltPattern.IntermedDistCols[2] = (dWidthOfProfile - dGauge) / 2.0 - fillerData.dEndPlateWidthOffset2 - fillerData.dOffset1;
					}
					break;
				default:   // specified edge distance 1 and 2
					// Width is built from the gauge and two edges; gauge 100, edges 40 and a 200
					// profile give width 180 and overhangs of -10 on each side.
					dWidth = dGauge + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
					dLeftOffset = fillerData.dEdgeDistance1 - (dWidthOfProfile - dGauge) / 2.0;
					dRightOffset = fillerData.dEdgeDistance2 - (dWidthOfProfile - dGauge) / 2.0;
					BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
					BoltPattern.IntermedDistCols[1] = dGauge;
					BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;
					break;
			}

			// set the hole tolerance
			double dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
			for (int i = 0; i < 2; i++)
			{
				// Ply 0 is slotted for SlottedParts 2 or 3, and ply 1 for 1 or 3.
				if ((i == 0 && (fillerData.SlottedParts == 2 || fillerData.SlottedParts == 3))
					||
					(i == 1 && (fillerData.SlottedParts == 1 || fillerData.SlottedParts == 3))
				   )
				{
					// Direction 0 lengthens the hole horizontally to the slot length; otherwise it
					// lengthens vertically, with the slot offset on the same axis.
					if (fillerData.nSlotDirection == 0)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameterEndPlate + dHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0.0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameterEndPlate + dHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0.0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
					}
				}
				else
				{
					// An unslotted ply gets a round hole of end plate bolt diameter plus
					// tolerance.
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameterEndPlate + dHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameterEndPlate + dHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0.0;
					BoltPattern.Hole.VertOffset[i] = 0.0;
				}
			}
		}
		private void getBoltData4ColumnFlange(RectangularBoltPattern BoltPattern, out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts)
		{
			// Splits the rows into an upper group that resists moment and a lower group for shear.
			// With 4 rows at spacing 80 (rows at 0, 80, 160, 240) the result is a lever arm of 160
			// and 4 bolts in each group.
			dfDistBtwWeightCenters = 0.0;
			nNumberOfMomentCapableBolts = 0;
			nNumberOfShearCapableBolts = 0;

			// number of distances between bolts
			int nNoOfIntermediateDistances = BoltPattern.IntermedDistRows.Length - 1;
			// Has one slot per row; the nRows-1 spacings fill the first slots and the last stays
			// 0. dfColumnLength becomes the first-to-last row distance, 240 in the example.
			double[] BoltsIntermedDistances = new double[nNoOfIntermediateDistances];
			// the length of the column is the sum of all distances
			double dfColumnLength = 0.0;

			// determine the weight center of the bolt pattern (only the bolts forces practically, with no regard to the weight of their distances)
			// copy the data falling between the 0th and and the nth distance in a new array
			// also compute the total height of the column
			for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
			{
				// Skips the two edge distances so only spacings between rows are kept.
				BoltsIntermedDistances[i - 1] = BoltPattern.IntermedDistRows[i];
				dfColumnLength += BoltPattern.IntermedDistRows[i];
			}

			double dfHeight = 0.0,         // will hold the distance from the first bolt to the weight center
				   dfHeightPlusLength = 0.0;    // will hold the distance from the top of the bolt pattern to the weight center
			// Sums the position of every row below the first; in the example 80+160+240 = 480.
			for (int i = 0; i < nNoOfIntermediateDistances - 1; i++)
			{
				dfHeight += BoltsIntermedDistances[i] + dfHeightPlusLength;
				dfHeightPlusLength += BoltsIntermedDistances[i];
			}
			// Dividing by the row count gives the centroid of the rows, 480/4 = 120.
			dfHeight /= nNoOfIntermediateDistances;
			double dfHeight1 = 0.0,			// the current height
				   dfHeight2 = 0.0;			// the previous height
			bool bDistanceBetweenWeightCentersAndFlangeWeighIsZero = false;
			dfHeightPlusLength = 0.0;
			// Walks down the rows until the cumulative position reaches the centroid, summing
			// positions as it goes.
			for (int i = 0; i < nNoOfIntermediateDistances - 1; i++)
			{
				dfHeight2 = dfHeight1;
				dfHeight1 += BoltsIntermedDistances[i] + dfHeightPlusLength;
				dfHeightPlusLength += BoltsIntermedDistances[i];
				// In the example this first triggers at i=1 (position 160 ≥ 120), which sets the
				// moment group to 2 rows with a position sum of 80.
				if (dfHeightPlusLength > dfHeight || Utils.Equals(dfHeightPlusLength, dfHeight))
				{
					dfHeight1 = dfHeight2;
					nNumberOfMomentCapableBolts = i + 1;			// i starts from 0
					if (!Utils.Equals(dfHeightPlusLength, dfHeight1))
						break;			// normal behaviour
					else
					{					// the first line of bolts is right on the weight center
						bDistanceBetweenWeightCentersAndFlangeWeighIsZero = true;
						break;
					}
				}
			}
			// Average position of the moment group, 80/2 = 40.
			dfHeight1 /= nNumberOfMomentCapableBolts;

			double dfHeight3 = 0.0;
			dfHeightPlusLength = 0.0;
			// The rest of the rows form the shear group, 4-2 = 2 in the example; one row moves out
			// when the flag above is set.
			nNumberOfShearCapableBolts = nNoOfIntermediateDistances - nNumberOfMomentCapableBolts;
			if (bDistanceBetweenWeightCentersAndFlangeWeighIsZero)
				--nNumberOfShearCapableBolts;			// move one bolt line from the previous set
			// Walks up from the last spacing, summing each row's distance from the last row; the
			// example adds 80.
			for (int i = nNoOfIntermediateDistances - 2; i >= nNumberOfShearCapableBolts; i--)
			{
				dfHeight3 += BoltsIntermedDistances[i] + dfHeightPlusLength;
				dfHeightPlusLength += BoltsIntermedDistances[i];
			}
			// Average distance of the shear rows from the last row is 80/2 = 40, so the lever arm
			// is 240-40-40 = 160.
			dfHeight3 /= nNumberOfShearCapableBolts;
			// the distance between weight centers and the flange's weight
			dfDistBtwWeightCenters = dfColumnLength - dfHeight1 - dfHeight3;
			// Counts are doubled because each row has two bolts.
			nNumberOfMomentCapableBolts *= 2;
			nNumberOfShearCapableBolts *= 2;
		}

		// other private methods
		private void computeWeldInfo (JointFillerData fillerData, eCheckWeld nCheckWeld, out double dWeldLength, out double dWeldThickness, out double[] ConnObjsThicks, out double[] ConnObjTensileStrength)
		{
			// Outputs start at zero, so a weld kind outside the switch returns zero length and
			// size.
			dWeldLength = dWeldThickness = 0.0;
			ConnObjsThicks = new double[2];
			ConnObjTensileStrength = new double[2];

			IBeam MainBeam = (IBeam)m_joint.InputObjects[0],
				  SecondaryBeam = (IBeam)m_joint.InputObjects[1];
			bool bMainBeamRotated;
			Utils.isMainBeamRotated(MainBeam, SecondaryBeam, out bMainBeamRotated, true);

			double dProfileWebThk;
			// The column ply thickness is the flange thickness when the main member is not rotated
			// and the web thickness when it is.
			if (bMainBeamRotated == false)
				dProfileWebThk = m_ProfilesData[0].tf;
			else
				dProfileWebThk = m_ProfilesData[0].tw;

			switch (nCheckWeld)
			{
				case eCheckWeld.kGussetColumn:
					// The gusset-to-column weld runs the full gusset height.
					dWeldLength = fillerData.dGussetHeight;
					ConnObjsThicks[0] = fillerData.dThickness;
					ConnObjsThicks[1] = dProfileWebThk;
					ConnObjTensileStrength[0] = m_GussetMaterial.Fu;
					ConnObjTensileStrength[1] = m_ProfilesData[0].Material.Fu;
					dWeldThickness = fillerData.dWeldColumnGusset;
					break;
				case eCheckWeld.kEndPlateColumn:
					// dEndPlateHeight here is the value readFillerData worked out from the height
					// layout.
					dWeldLength = fillerData.dEndPlateHeight;
					ConnObjsThicks[0] = fillerData.dEndPlateThickness;
					ConnObjsThicks[1] = dProfileWebThk;
					ConnObjTensileStrength[1] = m_EndPlateMaterial.Fu;
					ConnObjTensileStrength[0] = m_ProfilesData[0].Material.Fu;
					dWeldThickness = fillerData.dWeldColumnGusset;
					break;
				case eCheckWeld.kGussetEndPlate:
					// The gusset-to-end-plate weld runs the shorter of the two heights; a 300
					// plate on a 250 gusset gives 250.
					if (fillerData.dEndPlateHeight < fillerData.dGussetHeight)
						dWeldLength = fillerData.dEndPlateHeight;
					else
						dWeldLength = fillerData.dGussetHeight;
					ConnObjsThicks[0] = fillerData.dThickness;
					ConnObjsThicks[1] = fillerData.dEndPlateThickness;
					ConnObjTensileStrength[0] = m_GussetMaterial.Fu;
					ConnObjTensileStrength[1] = m_EndPlateMaterial.Fu;
					dWeldThickness = fillerData.dWeldColumnGusset;
					break;
				default:
					break;
			}
		}
		private void computeCSAndPlanes (JointFillerData fillerData, RectangularBoltPattern BoltPatternOnGusset)
		{
			// CS on gusset
			// get the faces on both profiles
			IBeam MainProfile = (IBeam)m_joint.InputObjects[0],
				  SecondaryProfile = (IBeam)m_joint.InputObjects[1];
			// Plane 0 is the main member face that the brace meets.
			Utils.getBeamFacePlane(MainProfile, SecondaryProfile, out m_Planes[0]);

			// create a vector on Z axis - is always this way since we have a HSS profile
			IVector3d TempVector;
			// Brace axis direction taken with the face point as reference; it becomes the X axis
			// of the joint CS.
			Utils.getAxisDirWithRefPoint(m_Planes[0].PointOnPlane, SecondaryProfile, out TempVector);

			// create a plane from faces' intersection and main beam axis
			IPlane MainBeamPoint = (IPlane)new DSCGEOMCOMLib.planeClass();
			// Cuts the main member at the face point, across its own axis, to get its outline
			// there.
			MainBeamPoint.CreateFromPointAndNormal(m_Planes[0].PointOnPlane, MainProfile.PhysicalCSMid.XAxis);
			IAugPolygonsArray MainBeamPointIntersection = MainProfile.getOuterAugPolygonsAtPlane(eBodyContext.eUnNotched,
				MainBeamPoint, MainBeamPoint.PointOnPlane, 0.000001);
			IAugPolygon3d PolygonIntersection = (IAugPolygon3d)new DSCGEOMCOMLib.AugPolygon3dClass();
			// If the cut finds no outline, the polygon stays empty and dTemp below stays 0.
			if ((int)MainBeamPointIntersection.Count > 0)
				PolygonIntersection.setFrom(MainBeamPointIntersection[0]);

			// find the distance from centroid to face
			IPlane CentroidPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
			// dTemp is the distance from the face point, along the face normal, to the nearest
			// crossing with the outline after sorting along that normal.
			CentroidPlane.CreateFromPointAndNormal(m_Planes[0].PointOnPlane, PolygonIntersection.Normal());
			PolygonIntersection.orthoProject(CentroidPlane);
			ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
			Line.CreateFromVectorAndPoint(m_Planes[0].PointOnPlane, m_Planes[0].Normal);
			IPoint3dArray Intersection;
			Intersection = PolygonIntersection.IntersectWithCurve((ICurve3d)Line);
			double dTemp = 0.0;
			if ((int)Intersection.Count > 0)
			{
				Utils.SortPoints(ref Intersection, m_Planes[0].Normal);
				dTemp = Intersection[0].DistanceTo(m_Planes[0].PointOnPlane);
			}

			// find the angle between the face and the plane TempVector
			double dfAngle = m_Planes[0].Normal.GetAngle(TempVector);
			// find the angle between plane and 90 degrees
			double dfCorrection = Math.PI / 2 - dfAngle;

			// move the point to specified cut back
			double dCutBack = 0.0;
			// The correction is 90° minus the angle between the face normal and the brace axis.
			// Layout 0 places the point so the nearer corner of the pattern sits (cut back +
			// dTemp) from the face. At 45°, a cut back of 25, dTemp 0 and a pattern 200 high give
			// 25/0.707 + 200/2 = 135.4.
			if (fillerData.nBolt1CutBackLayout == 0)
				dCutBack = (fillerData.dBolt1CutBack + dTemp) / Math.Sin(dfCorrection) + BoltPatternOnGusset.TotalVerticalLength / (2 * Math.Tan(dfCorrection));
			else
				dCutBack = fillerData.dBolt1CutBack;

			IVector3d TempVector2 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			bool bMainRotated;
			Utils.isMainBeamRotated(SecondaryProfile, MainProfile, out bMainRotated, false);
			// The gusset holds the brace's cross axis nearer the main member's axis, the plane
			// checkBrace and readButStrapInfo take too.
			if (!bMainRotated)
				TempVector2 = SecondaryProfile.PhysicalCSMid.ZAxis;
			else
				TempVector2 = SecondaryProfile.PhysicalCSMid.YAxis;
			IPoint3d TempPoint1, TempPoint2, NoBoltPoint;
			// The pattern's reference point lies on the brace axis at that distance from the face
			// point.
			Utils.movePoint(m_Planes[0].PointOnPlane, TempVector, dCutBack, out NoBoltPoint);
			// Two points half the pattern height on each side, used to pick the direction of the Y
			// axis.
			Utils.movePoint(NoBoltPoint, TempVector2, BoltPatternOnGusset.TotalVerticalLength / 2, out TempPoint1);
			Utils.movePoint(NoBoltPoint, TempVector2, -BoltPatternOnGusset.TotalVerticalLength / 2, out TempPoint2);

			// make sure the first point is closer to face than the second
			double dfDistance = 0.0, 
				   dfDistance2 = 0.0;
			dfDistance = m_Planes[0].get_DistanceTo(TempPoint1);
			dfDistance2 = m_Planes[0].get_DistanceTo(TempPoint2);

			// Y points from the end nearer the face to the farther one.
			if (dfDistance < dfDistance2)
				TempVector2 = TempPoint2.Subtract(TempPoint1);
			else
				TempVector2 = TempPoint1.Subtract(TempPoint2);

			// find Z direction
			IVector3d TZAxis = TempVector2.CrossProduct(TempVector);

			// find Y direction - two approaches should be equal
			IVector3d TYAxis = m_Planes[0].Normal.CrossProduct(TZAxis);

			// set the new CS
			m_CSJoint.Origin = NoBoltPoint;
			// X runs along the brace axis, Y across the pattern, Z = Y × X, and the origin is the
			// pattern reference point; gussetBucklingLengths reads all of these.
			m_CSJoint.XAxis = TempVector;
			m_CSJoint.YAxis = TempVector2;
			m_CSJoint.ZAxis = TZAxis;

			/*
			 * we set a second and a third plane
			 * the second one passes through top of the gusset plate and stiffener and is perpendicular ot the gusset plate
			 * ditto for the third one, but it passes through the bottom of the stiffener and of the plate
			 */
			IPoint3d PPT, PPD;
			// The top plane passes through the top of the pattern, moved by dProjection3 along the
			// in-plane normal and then projected onto the face plane.
			Utils.movePoint(NoBoltPoint, TempVector2, BoltPatternOnGusset.TotalVerticalLength / 2, out PPT);
			Utils.movePoint(PPT, TYAxis, fillerData.dProjection3, out PPT);
			PPT.orthoProject(m_Planes[0]);
			m_Planes[1] = (IPlane)new DSCGEOMCOMLib.planeClass();
			m_Planes[1].CreateFromPointAndNormal(PPT, TYAxis);

			// The bottom plane is parallel to the top one and one gusset height below it.
			Utils.movePoint(PPT, TYAxis, -fillerData.dGussetHeight, out PPD);
			m_Planes[2] = (IPlane)new DSCGEOMCOMLib.planeClass();
			m_Planes[2].CreateFromPointAndNormal(PPD, TYAxis);
		}
		private void gussetBucklingLengths(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnGusset, out double dL1, out double dL2, out double dL3)
		{
			// find the leftmost pattern of bolts
			double dTemp = (BoltPatternOnGusset.nh - 1) * BoltPatternOnGusset.sh * 2 * Math.Tan(Math.PI / 6) + (BoltPatternOnGusset.nv - 1) * BoltPatternOnGusset.sv;

			// dTemp is a width spread at 30 degrees from the bolt columns plus the row span. For
			// example nh=3, sh=75, nv=2, sv=100 give 2·75·2·0.577 + 100 = 273.2, so each side
			// point sits 136.6 from the axis.
			IPoint3d TempPoint1, TempPoint2, NoBoltPoint;
			// Moves from the CS origin by the pattern's left edge distance along X, then to both
			// ends of that width.
			Utils.movePoint(m_CSJoint.Origin, m_CSJoint.XAxis, BoltPatternOnGusset.ehL, out NoBoltPoint);
			Utils.movePoint(NoBoltPoint, m_CSJoint.YAxis, dTemp / 2, out TempPoint1);
			Utils.movePoint(NoBoltPoint, m_CSJoint.YAxis, -dTemp / 2, out TempPoint2);

			// L3 runs from the lower end along X to the face, and L2 from the upper end along X to
			// the top plane.
			dL3 = getSlopeDist(TempPoint2, m_Planes[0], m_CSJoint.XAxis);
			dL2 = getSlopeDist(TempPoint1, m_Planes[1], m_CSJoint.XAxis);

			// A lower width below L2 means the gusset edge slants. That edge runs from the far top
			// corner of the pattern to a point dLowerWidth from the top-plane point along the face
			// normal, and lies in a plane containing Z.
			if (fillerData.dLowerWidth < dL2)
			{
				IPoint3d TempPointWH, TempPointWLBH, PPointH;
				Utils.movePoint(NoBoltPoint, m_CSJoint.YAxis, BoltPatternOnGusset.TotalVerticalLength / 2, out PPointH);
				Utils.movePoint(PPointH, m_CSJoint.XAxis, BoltPatternOnGusset.TotalHorizontalLength, out TempPointWLBH);
				Utils.movePoint(m_Planes[1].PointOnPlane, m_Planes[0].Normal, fillerData.dLowerWidth, out TempPointWH);

				IVector3d vec = TempPointWLBH.Subtract(TempPointWH);
				IVector3d normal = m_CSJoint.ZAxis.CrossProduct(vec);
				IPlane buttStrapPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
				buttStrapPlane.CreateFromPointAndNormal(TempPointWLBH, normal);

				IPoint3d projPT1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
				projPT1.setFrom(TempPoint1);
				// TempPoint1 itself is projected at right angles onto that edge plane; projPT1, a
				// copy, is projected along X.
				TempPoint1.orthoProject(buttStrapPlane);
				projPT1.Project(buttStrapPlane, m_CSJoint.XAxis);

				// L2 is replaced only when the X projection lies in the edge's direction from the
				// perpendicular foot.
				if (Utils.vectHaveSameDirection(projPT1.Subtract(TempPoint1), vec))
					dL2 = projPT1.DistanceTo(TempPoint1);
			}
			// L1 is the distance from the top-plane point to the plane through the pattern
			// reference point normal to X.
			IPlane xyPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
			xyPlane.CreateFromPointAndNormal(NoBoltPoint, m_CSJoint.XAxis);
			dL1 = xyPlane.get_DistanceTo(m_Planes[1].PointOnPlane);
		}
		private void computeGussetEdgeForces()
		{
			// The angle between the main member axis and the joint X axis is folded to at most
			// 90°, so 120° becomes 60°.
			double dfAngleBtwMBZAAndMCCSX = ((IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis.GetAngle(m_CSJoint.XAxis);
			if (dfAngleBtwMBZAAndMCCSX > Math.PI / 2)
			{
				dfAngleBtwMBZAAndMCCSX = Math.PI - dfAngleBtwMBZAAndMCCSX;
			}

			IPoint3d TempPoint;
			// Lever arm from the midpoint between the top and bottom plane points to the face
			// point.
			Utils.getMiddlePoint(m_Planes[1].PointOnPlane, m_Planes[2].PointOnPlane, out TempPoint);
			double dDistance = TempPoint.DistanceTo(m_Planes[0].PointOnPlane);

			int nCaseNumber = m_sCaseName.Length;
			// With a single case the length-1 arrays from the declarations are reused; otherwise
			// they are sized to the case count.
			if (nCaseNumber > 1)
			{
				m_dVc = new double[nCaseNumber];
				m_dHc = new double[nCaseNumber];
				m_dMc = new double[nCaseNumber];
				m_dVb = new double[nCaseNumber];
				m_dHb = new double[nCaseNumber];
				m_dMb = new double[nCaseNumber];
			}
			for (int j = 0; j < nCaseNumber; j++)
			{
				// Axial force is split into V = P·cos and H = P·sin; P=100 at 60° gives V=50 and
				// H=86.6.
				m_dVb[j] = m_dfP[j] * Math.Cos(dfAngleBtwMBZAAndMCCSX);
				m_dHb[j] = m_dfP[j] * Math.Sin(dfAngleBtwMBZAAndMCCSX);
				// The moment divides by 1000; with H=86.6 and a lever arm of 150, Mc is 12.99.
				m_dMb[j] = m_dVb[j] * dDistance / 1000;

				m_dVc[j] = m_dfP[j] * Math.Cos(dfAngleBtwMBZAAndMCCSX);
				m_dHc[j] = m_dfP[j] * Math.Sin(dfAngleBtwMBZAAndMCCSX);
				m_dMc[j] = m_dHc[j] * dDistance / 1000;
			}
		}
		public double getSlopeDist(IPoint3d p, IPlane spPlane, IVector3d slopeVect)
		{
			// Works on a copy so the caller's point is not moved, and measures along slopeVect to
			// the plane rather than at right angles.
			IPoint3d p1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			p1.setFrom(p);
			p1.Project(spPlane, slopeVect);
			return p1.DistanceTo(p);
		}

		// data input methods
		private void readFillerData(ref JointFillerData fillerData)
		{
			// Each value comes from the joint parameter of that name, or from the given default
			// when the parameter is missing.
			fillerData.nShape = (int)Utils.getJointParameter(m_joint, "Shape", 0);
			fillerData.nDistanceLayout = (int)Utils.getJointParameter(m_joint, "DistanceLayout", 1);
			fillerData.nOrientation = (int)Utils.getJointParameter(m_joint, "Orientation", 0);
			fillerData.dThickness = (double)Utils.getJointParameter(m_joint, "Thickness", Utils.getDefaultPlateThickness());

			fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
			fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
			fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 0.0);
			// Defaults are picked between two values by the joint's units.
			fillerData.dUpperWidth = (double)Utils.getJointParameter(m_joint, "UpperWidth", Utils.getUnitDependentValue(m_joint, 175.0, 177.8));
			// The gusset height parameter depends on the distance layout just read.
			if (fillerData.nDistanceLayout == 0)
				fillerData.dGussetHeight = (double)Utils.getJointParameter(m_joint, "Height", Utils.getUnitDependentValue(m_joint, 225.0, 228.6));
			else
				fillerData.dGussetHeight = (double)Utils.getJointParameter(m_joint, "HeightGrayed", Utils.getUnitDependentValue(m_joint, 225.0, 228.6));
			fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", Utils.getUnitDependentValue(m_joint, 225.0, 228.6));
			fillerData.dProjection = (double)Utils.getJointParameter(m_joint, "Projection", 0.0);
			// Bolt defaults come from the defaults table and are then overridden by any joint
			// parameters.
			Utils.getBoltProperties(401, out fillerData.dBoltsDiameter, out fillerData.sBoltsStandard, out fillerData.sBoltsMaterial, out fillerData.sBoltsSet);
			fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", fillerData.dBoltsDiameter);
			fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", fillerData.sBoltsStandard);
			fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", fillerData.sBoltsMaterial);
			fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", fillerData.sBoltsSet);
			// The three weld sizes share the same default thickness.
			fillerData.dWeldColumnGusset = (double)Utils.getJointParameter(m_joint, "WeldColumnGusset", Utils.getDefaultDouble(800, "Thickness"));
			fillerData.dWeldBaseGusset = (double)Utils.getJointParameter(m_joint, "WeldBaseGusset", Utils.getDefaultDouble(800, "Thickness"));
			fillerData.dWeldButDiag = (double)Utils.getJointParameter(m_joint, "WeldButDiag", Utils.getDefaultDouble(800, "Thickness"));

			// read default values
			double dMinEdgeDistance = Utils.getDefaultDouble(0, "MinEdgeDistanceHoles");    // - * dBoltsDiameterEndPlate
			// Both minimum distances are factors of the bolt diameter; a factor of 1.5 and a
			// diameter of 20 give 30, the default for the edge distances below.
			double dMinIntermediateDistance = Utils.getDefaultDouble(0, "MinIntermedDistanceHoles");    // * dBoltsDiameterEndPlate;
			// make sure both values are decent
			dMinEdgeDistance *= fillerData.dBoltsDiameter;
			dMinIntermediateDistance *= fillerData.dBoltsDiameter;
			Utils.roundValueUp(dMinEdgeDistance, 5.0);
			Utils.roundValueUp(dMinIntermediateDistance, 5.0);

			// first individual situation
			fillerData.nBolt1CutBackLayout = (int)Utils.getJointParameter(m_joint, "Bolt1CutBackLayout", 0);
			// Cut back and gusset bolt distances default to the scaled minimum distances.
			fillerData.dBolt1CutBack = (double)Utils.getJointParameter(m_joint, "Bolt1CutBack", Utils.getUnitDependentValue(m_joint, 25d, 25.4));
			fillerData.dBolt1EdgeDistSandwich = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDistSandwich", dMinEdgeDistance);
			fillerData.nBolt1NoBoltsAlong = (int)Utils.getJointParameter(m_joint, "Bolt1NoBoltsAlong", 2);
			fillerData.dBolt1IntermedDistAlong = (double)Utils.getJointParameter(m_joint, "Bolt1IntermedDistAlong", dMinIntermediateDistance);
			fillerData.dBolt1EdgeDistGusset = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDistGusset", dMinEdgeDistance);
			fillerData.dBolt1EdgeDist = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDist", dMinEdgeDistance);
			fillerData.nBolt1NoBoltsOblong = (int)Utils.getJointParameter(m_joint, "Bolt1NoBoltsOblong", 2);
			fillerData.dBolt1IntermedDistOblong = (double)Utils.getJointParameter(m_joint, "Bolt1IntermedDistOblong", dMinIntermediateDistance);

			// sandwich plate
			fillerData.nNoBoltsOnSandwichPlate = (int)Utils.getJointParameter(m_joint, "NoBoltsOnSandwichPl", 0);
			// Two sandwich plates unless the joint says otherwise.
			fillerData.nNoOfSandwichPlates = (int)Utils.getJointParameter(m_joint, "Sw1NoPlates", 2);
			fillerData.dSandwichThickness = (double)Utils.getJointParameter(m_joint, "Sw1Thick", Utils.getDefaultPlateThickness());
			fillerData.dSandwichDistGussetBut = (double)Utils.getJointParameter(m_joint, "Sw1DistGussetBut", Utils.getUnitDependentValue(m_joint, 25.0, 25.4));
			fillerData.dSandwichEdgeDistBut = (double)Utils.getJointParameter(m_joint, "Sw1EdgeDistBut", dMinEdgeDistance);
			fillerData.dSandwichIntermDist = (double)Utils.getJointParameter(m_joint, "Sw1IntermDist", dMinIntermediateDistance);
			fillerData.dSandwichEdgeDistSandwich = (double)Utils.getJointParameter(m_joint, "Sw1EdgeDistSandwich", dMinEdgeDistance);
			fillerData.dSandwichLength = (double)Utils.getJointParameter(m_joint, "Sw1Length", 100.0);

			// butt strap plate
			fillerData.nCreateButtStrap = (int)Utils.getJointParameter(m_joint, "CreateButstrapPlate", 1);
			// Butt strap defaults: a strap is created, with type 0 and length layout 1.
			fillerData.nButtStrapType = (int)Utils.getJointParameter(m_joint, "Bs1Type", 0);
			fillerData.dButtStrapThick = (double)Utils.getJointParameter(m_joint, "Bs1Thick", Utils.getDefaultPlateThickness());
			fillerData.dButtStrapGap = (double)Utils.getJointParameter(m_joint, "Bs1Gap", 0.0);
			fillerData.nButtStrapCutBackLayout = (int)Utils.getJointParameter(m_joint, "Bs1CutBackLayout", 0);
			fillerData.dButtStrapCutBackValue = (double)Utils.getJointParameter(m_joint, "Bs1CutBackValue", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
			fillerData.nButtStrapLengthLayout = (int)Utils.getJointParameter(m_joint, "Bs1LengthLayout", 1);
			fillerData.dButtStrapSlotLength = (double)Utils.getJointParameter(m_joint, "Bs1SlotLength", Utils.getUnitDependentValue(m_joint, 100, 101.6));
			fillerData.dButtStrapTotalLength = (double)Utils.getJointParameter(m_joint, "Bs1TotalLength", 100.0);
			fillerData.nButtStrapWidthLayout = (int)Utils.getJointParameter(m_joint, "Bs1WidthLayout", 0);
			fillerData.dButtStrapWidth = (double)Utils.getJointParameter(m_joint, "Bs1Width", 100.0);

			// stiffeners
			fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
			// A stiffener width is read only when nStiffener includes that stiffener, and is 0
			// otherwise.
			fillerData.dStiffenerThickness = (double)Utils.getJointParameter(m_joint, "ThicknessStiff", Utils.getDefaultPlateThickness());
			if (fillerData.nStiffener == 1 || fillerData.nStiffener == 3)
				fillerData.dStiffener1Width = (double)Utils.getJointParameter(m_joint, "Stiffener1Width", 0.0);
			else
				fillerData.dStiffener1Width = 0.0;
			if (fillerData.nStiffener == 2 || fillerData.nStiffener == 3)
				fillerData.dStiffener2Width = (double)Utils.getJointParameter(m_joint, "Stiffener2Width", 0.0);
			else
				fillerData.dStiffener2Width = 0.0;

			// end plate
			fillerData.nCreateEndPlate = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
			// End plate defaults: no end plate, with every layout at 0.
			fillerData.dEndPlateThickness = (double)Utils.getJointParameter(m_joint, "ThicknessPg9", Utils.getDefaultPlateThickness());
			fillerData.nEndPlateWidthLayout = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
			fillerData.dEndPlateWidth = (double)Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
			fillerData.dEndPlateWidthOffset1 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
			fillerData.dEndPlateWidthOffset2 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
			fillerData.nEndPlateHeightLayout = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
			fillerData.dEndPlateHeight = (double)Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
			fillerData.dEndPlateHeightOffset1 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
			fillerData.dEndPlateHeightOffset2 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);
			fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", 0);
			fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
			fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", 0.0);
			// Edge distances default to the pattern width default and the bolt spacing to the
			// pattern spacing default.
			fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", Utils.getDefaultDouble(0, "Pattern_Wy"));
			fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", Utils.getDefaultDouble(0, "Pattern_Wy"));
			fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", 0.0);
			fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts", 2);
			fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", Utils.getDefaultDouble(0, "Pattern_Dx"));
			fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3", Utils.getDefaultDouble(0, "Pattern_Wy"));
			fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4", Utils.getDefaultDouble(0, "Pattern_Wy"));
			fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);
			// End plate bolts use the same bolt defaults as the gusset bolts before their own
			// joint parameters override them.
			Utils.getBoltProperties(401, out fillerData.dBoltsDiameterEndPlate, out fillerData.sBoltsStandardEndPlate, out fillerData.sBoltsMaterialEndPlate, out fillerData.sBoltsSetEndPlate);
			fillerData.dBoltsDiameterEndPlate = (double)Utils.getJointParameter(m_joint, "BoltsDiameterPg", fillerData.dBoltsDiameterEndPlate);
			fillerData.sBoltsStandardEndPlate = (string)Utils.getJointParameter(m_joint, "BoltsStandardPg", fillerData.sBoltsStandardEndPlate);
			fillerData.sBoltsMaterialEndPlate = (string)Utils.getJointParameter(m_joint, "BoltsMaterialPg", fillerData.sBoltsMaterialEndPlate);
			fillerData.sBoltsSetEndPlate = (string)Utils.getJointParameter(m_joint, "BoltsSetPg", fillerData.sBoltsSetEndPlate);
			fillerData.SlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", 0);
			fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
			fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
			fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", Utils.getDefaultDouble(401, "Diameter") * fillerData.dSlotLength);
			// The welds on the end plate take its height as its layout gives it (1 is the typed height).
			if (fillerData.nEndPlateHeightLayout == 0)
				fillerData.dEndPlateHeight = fillerData.dGussetHeight;
			else if (fillerData.nEndPlateHeightLayout == 2)
				fillerData.dEndPlateHeight = fillerData.dGussetHeight + fillerData.dEndPlateHeightOffset1 + fillerData.dEndPlateHeightOffset2;
			else if (fillerData.nEndPlateHeightLayout == 3)
				fillerData.dEndPlateHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
		}
		private void readButStrapInfo(ref JointFillerData fillerData)
		{
			IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
			bool bMainBeamRotated;
			// The brace is passed first, as in checkBrace.
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[1], MainBeam, out bMainBeamRotated, true);

			// butt strap plate - width
			if (fillerData.nButtStrapType == 2)    // specify width radio button is checked
				fillerData.dButtStrapWidth = ((bMainBeamRotated) ? m_ProfilesData[1].W : m_ProfilesData[1].H) - 2 * m_ProfilesData[1].tf;

			// butt strap plate - edge distance and slot length
			if (fillerData.nCreateButtStrap != 0)
			{
				// Centres the bolt columns on the strap; width 184 with 2 columns at 100 leaves 42
				// on each side.
				if (fillerData.nButtStrapType == 2)   // specify width radio button is checked
					fillerData.dButtStrapEdgeDistance = (fillerData.dButtStrapWidth
						- (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2;
				else
				{
					// Width layout 0 keeps the bolt edge distance.
					if (fillerData.nButtStrapWidthLayout == 0)
						fillerData.dButtStrapEdgeDistance = fillerData.dBolt1EdgeDist;
					else
						fillerData.dButtStrapEdgeDistance = (fillerData.dButtStrapWidth
							- (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2;
				}

				// Starts from the typed slot length; only total-length layout 0 replaces it.
				fillerData.dButtStrapSlotLengthCalculated = fillerData.dButtStrapSlotLength;
				if (fillerData.nNoBoltsOnSandwichPlate != 0)        // sandwich bolts have offset
				{
					// With sandwich bolts, the slot length is the total length less (cut back −
					// gusset-to-strap distance).
					if (fillerData.nButtStrapLengthLayout == 0)     // specify total length radio button is checked
						fillerData.dButtStrapSlotLengthCalculated = fillerData.dButtStrapTotalLength - (fillerData.dButtStrapCutBackValue - fillerData.dSandwichDistGussetBut);
				}
				else
				{
					if (fillerData.nButtStrapLengthLayout == 0)     // specify total length radio button is checked
					{
						// Without sandwich bolts, the total length is counted from the gusset; the
						// gusset distance plus the row spans and the cut back come off it, plus
						// the sandwich edge distance when the cut back layout is 1.
						double dTempTotalLength = fillerData.dSandwichDistGussetBut + fillerData.dButtStrapTotalLength;
						double dTemp = fillerData.dSandwichDistGussetBut + (fillerData.nBolt1NoBoltsAlong - 1) * fillerData.dSandwichIntermDist;

						if (fillerData.nButtStrapCutBackLayout == 1)
							fillerData.dButtStrapSlotLengthCalculated = dTempTotalLength - (dTemp + fillerData.dSandwichEdgeDistBut) - fillerData.dButtStrapCutBackValue;
						else
							fillerData.dButtStrapSlotLengthCalculated = dTempTotalLength - dTemp - fillerData.dButtStrapCutBackValue;
					}
				}

				// Runs after the edge distance is set; an edge of 40 and 2 columns at 100 give a
				// width of 180.
				if ((fillerData.nButtStrapType != 2) && (fillerData.nButtStrapWidthLayout == 0))     // butt strap plate havs no offset
					fillerData.dButtStrapWidth = 2 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong;
			}
		}
		private void setSituationPresizeValues(ref JointFillerData fillerData)
		{
			// Marks the bolt parameters for the situation and then re-reads the diameter,
			// defaulting to the bolt defaults table.
			Utils.useSituationParameter(m_joint, "BoltsStandard");
			Utils.useSituationParameter(m_joint, "BoltsMaterial");
			Utils.useSituationParameter(m_joint, "BoltsSet");
			Utils.useSituationParameter(m_joint, "BoltsDiameter");

			fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", Utils.getDefaultDouble(401, "Diameter"));
		}
		private void setDefaultValues (bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			// get default values
			string sDefaultWeldElectrode;
			// Configuration data provides the fallbacks for the per-joint settings read next.
			int nDefaultNAStandard, nUFLType, nDefaultBoltThreadCondition, nMomentType;

			AstorJointsCalculation.Instance.getConfigurationData (1, out sDefaultWeldElectrode, out nDefaultNAStandard, out m_nDefaultUniformLoad, 
				out nUFLType, out nMomentType, out m_nBoltCheckMethod);

            // get the maybe already set up values
            nDefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
            // Each setting is read from the joint's module data, falling back to the configuration
            // value.
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFLType);
            sDefaultWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sDefaultWeldElectrode);
            nDefaultBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod); 
            int nDefaultReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", Utils.getDefaultInt(0, "JointDesignReportFormat"));
			int nDefaultConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", Utils.getDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
			// find the EXX
			m_dfFEXX = Utils.getFEXXValue(sDefaultWeldElectrode);

			// reorganize the data
			m_BoltThreadCondition = (nDefaultBoltThreadCondition == 0) ? eBoltThreadCondition.eFigureOutBoltThreadCondition : eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
			// Each stored flag maps 0 to the first option and any other value to the second.
			m_ConclusionReportFormat = (nDefaultConclusionReportFormat == 0) ? eTextReportFormat.eNormalFormat : eTextReportFormat.eShortFormat;
			m_NAStandard = (nDefaultNAStandard == 0) ? NAStandard.LRFD : NAStandard.ASD;
			m_DetailedReportFormat = (nDefaultReportFormat == 0) ? eDetailedReportFormat.eDetailedRTFReport : eDetailedReportFormat.eDetailedHTMLReport;

			// Get the design system
			Utils.getDesignSystem(m_joint, ref m_DesignSystem);

			// read the current value for the automatic flag
			int nPerformAutomaticEvaluation = (int)(m_joint.UseDetailedTorsors ? 0 : 1);
			// The automatic flag defaults to 0 when the joint uses detailed torsors and to 1
			// otherwise.
			nPerformAutomaticEvaluation = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nPerformAutomaticEvaluation);

			// find torsors information
			double dfP;
			// Capacities and the axial force derived from the two beams.
			Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dfP);

			// allocate necessary memory
			if (nPerformAutomaticEvaluation == 1)
			{
				// Automatic mode builds one unnamed case from the capacities.
				bShowLoadCaseName = false;
				// initialize torsors
				m_dfV = new double[1]; m_dfP = new double[1]; m_dfM = new double[1];
				m_dfP_proj = new double[1]; m_dfV_proj = new double[1];
				m_sCaseName = new string[1];

				// Uniform load 0 uses the shear capacity; otherwise the plastic or elastic value
				// chosen by nUFLType.
				if (m_nDefaultUniformLoad == 0)
					m_dfV[0] = m_dfVR;
				else
				{
					if (nUFLType == 0)    // old -> m_dfTRPlastic
						m_dfV[0] = m_dfTRPlastic;
					else
						m_dfV[0] = m_dfTRElastic;
				}

				// Moment type 0 uses the plastic moment and any other value the elastic one.
				if (nMomentType == 0)      // old -> no if 
					m_dfM[0] = m_dfMPlastic;
				else
					m_dfM[0] = m_dfMElastic;

				m_dfP[0] = dfP;
			}
			else
			{
				// Load-case mode takes the forces and names from the joint's loading cases.
				bShowLoadCaseName = true;
				// access the loading cases from the module
				Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 1);

				// always initialize these vectors
				m_dfP_proj = new double[m_sCaseName.Length];
				// The projection arrays are sized to the case count, since computeTheEfforts may
				// change it.
				m_dfV_proj = new double[m_sCaseName.Length];
				// we get here if we have loading cases
				// if the last active loading case is one of the three (SimpleMax, SimpleUniform & SimpleMin) - remove its name from the data to output
				if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
					bShowLoadCaseName = false;
			}

            // Projects each case's axial and shear forces at the main member; the other outputs
            // are discarded.
            double dfVFX, dfVFY, dfVFZ, dfTemp;
            IPoint3d gussetIntersectionPoint;

            // recalculate the purely axial 'projected'
            for (int i = 0; i < m_sCaseName.Length; i++)
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfP[i], m_dfV[i], 0.0, 0.0, out m_dfP_proj[i], out m_dfV_proj[i], out dfTemp, out dfVFZ, out dfVFX, out dfVFY);

			// get the intersection point - will be used by every profile access
			Utils.getIntersectionPoint(m_joint.InputObjects, out gussetIntersectionPoint, null);

			// get profiles data
			m_ProfilesData = new ProfileData[2];
			// Main member data at the member intersection; the brace data at the origin of its cut
			// CS.
			m_ProfilesData[0] = new ProfileData((IBeam)m_joint.InputObjects[0], gussetIntersectionPoint);
			// gussetIntersectionPoint can be used again for profiles with outer contours - the origin will be the same since LCS will be at the same point
			ICS3d InnerMainBeamLCS;
			eBeamEnd MainBeamEnd;
			((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out InnerMainBeamLCS, out MainBeamEnd, true);
			m_ProfilesData[1] = new ProfileData((IBeam)m_joint.InputObjects[1], InnerMainBeamLCS.Origin);

			// prepare the Gusset material
			m_GussetMaterial = new Material(Utils.getDefaultString(300, "Material"));
			// Materials start from the default plate material; only a check run replaces them.
			m_ButtStrapMaterial = new Material(Utils.getDefaultString(300, "Material"));
			m_SandwichMaterial = new Material(Utils.getDefaultString(300, "Material"));
			m_EndPlateMaterial = new Material(Utils.getDefaultString(300, "Material"));
			bool bGussetUpdated = false, bSandwichUpdated = false, bButtStrapUpdated = false, bEndPlateUpdated = false;
			// if going to be used for checking, read available values
			if (bUsedForChecking)
			{
				// The first created object whose role name starts with each prefix supplies that
				// material; the loop stops once all four are found.
				for (int j = 0; j < (int)m_joint.CreatedObjects.Count; j++)
				{
					string sRoleName = m_joint.CreatedObjects[j].RoleObject.Name.ToString();
					if (sRoleName.StartsWith("Gusset") && bGussetUpdated == false)
					{
						m_GussetMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[j]).Material.ToString());
						bGussetUpdated = true;
					}
					if (sRoleName.StartsWith("SandwichPlate") && bSandwichUpdated == false)
					{
						m_SandwichMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[j]).Material.ToString());
						bSandwichUpdated = true;
					}
					if (sRoleName.StartsWith("Cover1") && bButtStrapUpdated == false)
					{
						m_ButtStrapMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[j]).Material.ToString());
						bButtStrapUpdated = true;
					}
					if (sRoleName.StartsWith("EndPlate") && bEndPlateUpdated == false)
					{
						m_EndPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[j]).Material.ToString());
						bEndPlateUpdated = true;
					}

					if (bGussetUpdated && bSandwichUpdated && bButtStrapUpdated && bEndPlateUpdated)
						break;
				}
			}
		}
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			// Returns a one-element name array to the host through the ref parameter.
			string[] usedParams =
			{
				"MyString",      // string
			};
			pUsedParams = usedParams;
		}
	}
}
