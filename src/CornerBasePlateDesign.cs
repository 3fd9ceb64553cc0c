/*
 * Checks or presizes a corner base plate joint: a plate with two bolted legs at an adjustable
 * angle, welded to an I-profile and optionally bearing on a concrete object. CheckJoint and
 * PresizeJoint take the same path. Each validates the input count and detects beam input, then
 * loads settings and per-load-case forces into shared fields in setDefaultValues. Each then reads
 * the situation parameters into a JointFillerData, builds one bolt pattern per leg, runs the bolt,
 * column-base, plate and weld checks for every load case, and writes a text conclusion plus an RTF
 * or HTML detailed report. Presizing also searches bolt diameter, plate thickness and weld sizes
 * and writes them back as joint parameters. The force arrays, profile data, materials and
 * m_dNominalBearingStrength are shared state, so setDefaultValues must precede readFillerData, and
 * the column-base check must precede the plate checks within a load case.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using AstDocReport;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace NAJointDesign
{
	/// <summary>
	/// Exposed to COM under a fixed GUID, which is the identity COM registration and clients use
	/// for the class. It implements both host interfaces, so the host can call the check, presize
	/// and page methods and can also open the parameter dialog through
	/// ShowAutoConnectionSituationPages.
	/// </summary>
	[ComVisible(true)]
	[Guid("A6894EC4-8049-46DE-B98D-26DF07286268")]
	public class CornerBasePlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
	{
		/// <summary>
		/// Unit-aware formatter for report text, created by GenerateReportDescription on the beam
		/// path only and read through GenericString. It stays null until a beam report has been
		/// started, so the report helpers that receive it must run after that call.
		/// </summary>
		JointDesignUtils.UnitFormattableString m_UnitFormattableString;
		/// <summary>
		/// Joint supplied by the host through the Joint property. The check, presize and geometry
		/// methods read parameters, input objects and output file names from it. Only
		/// InitializeDesignModuleData tests it for null, so it must be set before anything else is
		/// called.
		/// </summary>
		private AstSTEELAUTOMATIONLib.StressModuleJoint m_joint;
		/// <summary>
		/// Dialog pages whose window handles are handed to the host. Each is created by a
		/// Get...Page or Get...Pages method and kept here so that FreeUserPages or
		/// FreeUserTorsorsPage can dispose it and clear the field.
		/// </summary>
		private NAStandardDlg m_pSettingsPage;
		private TorsorsDlg m_pTorsorsPage;
		private SimpleTorsorsDlg m_SimpleTorsorsPage;
		/// <summary>
		/// LRFD or ASD, fixed by setDefaultValues, where any stored value other than LRFD maps to
		/// ASD. It selects the report subtitle, goes to every strength check, and chooses between
		/// the LRFD factor 0.75 and the ASD divisor 2.0 in the weld starting-size formulas.
		/// </summary>
		private NAStandard m_NAStandard;
		/// <summary>
		/// Unit system passed to the bolt pattern and check classes. setDefaultValues resets it to
		/// ELMetric and then lets Utils.getDesignSystem overwrite it. The presize weld loops step
		/// by 1.0 when it is ELMetric and by 25.4 / 16 = 1.5875 otherwise.
		/// </summary>
		private DesignSystem m_DesignSystem;
		/// <summary>
		/// Set in setDefaultValues from the stored BoltThreadCondition: 0 gives
		/// eFigureOutBoltThreadCondition and any other value gives
		/// eThreadedPartAssumedToLieInTheShearPlane. It is copied into each BoltStrengthCheck.
		/// </summary>
		private eBoltThreadCondition m_BoltThreadCondition;
		/// <summary>
		/// Detailed report format: RTF when the stored ReportFormat equals the RTF value, HTML for
		/// anything else. Both setDefaultValues and GetLastReportFilename assign it, so the name
		/// the host asks for carries the extension the check writes.
		/// </summary>
		private eDetailedReportFormat m_DetailedReportFormat;
		/// <summary>
		/// eNormalFormat selects GenerateConclusionReport and the short format selects
		/// GenerateShortReport; both write to the same .txt name.
		/// </summary>
		private eTextReportFormat m_ConclusionReportFormat;
		/// <summary>
		/// Formula display option handed to Report.SetDisplayFormula. setDefaultValues reads it as
		/// an int from module data, falling back to the defaults provider.
		/// </summary>
		private eDisplayOptions m_DisplayOptions;
		/// <summary>
		/// Weld electrode strength passed to every WeldStrengthCheck and used in the presize
		/// starting-size formulas. setDefaultValues replaces the constructor value with
		/// Utils.getFEXXValue of the stored WeldElectrode.
		/// </summary>
		private double m_dfFEXX;
		private int m_nBoltCheckMethod;
		/// <summary>
		/// Loop flag of PresizeJoint's do/while. The whole presize pass, with a new report, repeats
		/// while it is true, and it is cleared at the top of each pass.
		/// </summary>
		private bool m_bRedoAllChecking;
		/// <summary>
		/// Material whose Fu is used as tensile strength index 0 (the plate) in every bolt and weld
		/// check; EndPlateStrengthCheck also receives it. setDefaultValues starts from the default
		/// plate material and, when checking, replaces it with the material of the first created
		/// object whose role is named Baseplate.
		/// </summary>
		private JointDesignUtils.Material m_BasePlateMaterial;
		private int m_nRecalculateSimpleMaxTorsor;
		/// <summary>
		/// Read from the configuration and overridable per joint under DefaultUniformLoad. In
		/// automatic mode 0 makes the shear equal m_dfVR; any other value picks the plastic or
		/// elastic uniform-load resistance according to the UFL type.
		/// </summary>
		private int m_nDefaultUniformLoad;
		/// <summary>
		/// Resistances filled by Utils.getBeamUniformLoadEffort for the beam; in automatic mode
		/// they become the design forces (V from VR or TR, M from MPlastic or MElastic). The
		/// constructor values stand until setDefaultValues runs for beam input.
		/// </summary>
		private double m_dfTRPlastic;
		private double m_dfTRElastic;
		private double m_dfMPlastic;
		private double m_dfMElastic;
		private double m_dfVR;
		/// <summary>
		/// Load case names; their count drives every per-case loop. m_dfM, m_dfP, m_dfV, m_dfP_proj
		/// and m_dfV_proj are indexed in parallel with it, so each must hold at least as many
		/// entries.
		/// </summary>
		private string[] m_sCaseName;
		private double[] m_dfP;
		private double[] m_dfV;
		/// <summary>
		/// Moment per load case; setDefaultValues allocates it on the beam path. Its sign picks the
		/// side of the bolt pattern taken as outer: the bolt methods treat only M &lt; 0 as
		/// negative, and checkBasePlate treats only M &gt; 0 as positive.
		/// </summary>
		private double[] m_dfM;
		/// <summary>
		/// Shear and axial force per case after Utils.getCombinedForcesDataForFrontPlSplice.
		/// setDefaultValues sizes them to the case count, and they feed the bolt combined-forces
		/// verification; the weld checks use the unprojected m_dfV and m_dfP instead.
		/// </summary>
		private double[] m_dfP_proj;
		private double[] m_dfV_proj;
		/// <summary>
		/// Concrete class name handed to the column-base check; setDefaultValues rebuilds it from
		/// the stored ConcreteClass index.
		/// </summary>
		private string m_sConcreteClass;
		/// <summary>
		/// Support area for the concrete bearing check, parsed from the text stored under
		/// SupportArea. Any parse failure leaves 100.0.
		/// </summary>
		private double m_dSupportArea;
		/// <summary>
		/// Written by checkColumnBasesLeft from its BoltStrengthCheck and read by checkBasePlate.
		/// Within each load case the column-base check therefore has to run before either plate
		/// check; otherwise the plate check sees the previous case's value.
		/// </summary>
		private double m_dNominalBearingStrength;
		/// <summary>
		/// True when input object 0 passes TypeOfInputIsBeam. It must be set before
		/// setDefaultValues and GenerateReportDescription, which both branch on it. When it is
		/// false CheckJoint runs no checks, and the report carries a message chapter.
		/// </summary>
		private bool m_bIsBeam;
		/// <summary>
		/// Weld name and size pairs that the web weld methods add for load case 0.
		/// NAUtils.addWeldsThickness prints them after the case loop.
		/// </summary>
		private List<WeldInfo> m_WeldsThickness;
		/// <summary>
		/// Section data of input object 0, built by setDefaultValues with the joint CS origin. H,
		/// W, tf, tw, SectionShape and Material feed the default leg widths, all bolt geometry, the
		/// weld lengths and the plate checks. readFillerData and everything after it therefore need
		/// it.
		/// </summary>
		private ProfileData m_BeamData;

		/// <summary>
		/// Single-entry arrays make index 0 valid for the load-case fields before setDefaultValues
		/// replaces them; m_dfM is not created here and gets its first array in setDefaultValues.
		/// </summary>
		public CornerBasePlateDesign()
		{
			m_dfV = new double[1];
			m_dfP = new double[1];
			m_sCaseName = new string[1];
			m_dfP_proj = new double[1];
			m_dfV_proj = new double[1];
			// Starting values only. setDefaultValues later overwrites standard, design system,
			// report formats, display options and FEXX from stored data, and the resistance fields
			// on the beam path.
			m_DesignSystem = DesignSystem.ELMetric;
			m_NAStandard = NAStandard.LRFD;
			m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
			m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
			m_DisplayOptions = (eDisplayOptions)4;
			m_dfFEXX = 413.685;
			m_dfMPlastic = 0.0;
			m_dfMElastic = 0.0;
			m_dfTRPlastic = 50.0;
			m_dfTRElastic = 50.0;
			m_dfVR = 50.0;
			// Default concrete class name from the defaults provider. setDefaultValues replaces it
			// with the name that the stored class index maps to.
			m_sConcreteClass = ASDefaultsProvider.Instance.GetDefaultString(337, "Material");
			m_WeldsThickness = new List<WeldInfo>();
		}

		~CornerBasePlateDesign()
		{
		}

		/// <summary>
		/// Set by the host before any processing; most methods dereference the joint without a null
		/// test.
		/// </summary>
		public AstSTEELAUTOMATIONLib.StressModuleJoint Joint
		{
			get { return m_joint; }
			set { m_joint = value; }
		}

		/// <summary>
		/// Returns the name of the module. It is shown first in all module related contexts.
		/// </summary>
		public string ModuleName { get { return "NA Design"; } }

		/// <summary>
		/// Returns the name of the selected standard.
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
			return (true);	// Simple case: always available!
		}

		public AstSTEELAUTOMATIONLib.eJointStatus ExportJoint()
		{
			return eJointStatus.eJointStatus_UNKNOWN;	// Simple case: no export functionality
		}

		/// <summary>
		/// Does nothing until a joint is attached; otherwise delegates initialisation of this
		/// module's joint data to Utils.InitializeNAJointDesignData.
		/// </summary>
		public void InitializeDesignModuleData()
		{
			if (m_joint == null)
				return;

			JointDesignUtils.Utils.InitializeNAJointDesignData(m_joint, this);
		}


		/// <summary>
		/// Disposes the settings and torsor pages made by GetUserSettingsPages and GetUserPages.
		/// Nulling each field makes a second call harmless. The simple torsors page is released by
		/// FreeUserTorsorsPage.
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
		/// Frees memory for pages created in GetUserTorsorsPage response.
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
		/// Reports one fixed feature name and returns true.
		/// </summary>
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
		/// Quick report requests get the .txt name. Otherwise the ReportFormat module data is read
		/// with the defaults-provider value as fallback, and m_DetailedReportFormat is updated as a
		/// side effect. The RTF value returns .rtf and anything else returns .html, which is the
		/// rule setDefaultValues applies, so the name matches the file CheckJoint or PresizeJoint
		/// writes.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
			{
				return m_joint.GetModuleOutputFileName(this) + ".txt";
			}

			int nReportFormat = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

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
		/// Check and presize are offered; import and export are not. Load cases are offered only
		/// while the AutomaticValues module data equals 0, which is the same flag setDefaultValues
		/// uses to choose load-case forces over computed beam resistances.
		/// </summary>
		public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
		{
			bCheckAvailable = true;
			bPresizeAvailable = true;
			bImportAvailable = false;
			bExportAvailable = false;
			bUseLoadCasesAvailable = (int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0;
		}


		/// <summary>
		/// return the array of pages that will be included in Situation Properties dialog.s
		/// </summary>
		/// <param name="pagesRet"></param>
		public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
		{
			// The dialog is kept in m_pTorsorsPage so that FreeUserPages can dispose it after the
			// host has used its window. The handle is converted with ToInt32 because RulePage.hWnd
			// takes an int.
			m_pTorsorsPage = new TorsorsDlg(true);
			m_pTorsorsPage.setJoint(this);

			AstSTEELAUTOMATIONLib.RulePage rulePageTorsors = m_joint.CreateRulePage();
			rulePageTorsors.title = 88136;
			rulePageTorsors.hWnd = m_pTorsorsPage.Handle.ToInt32();
			pagesRet.Add(rulePageTorsors);
		}


		/// <summary>
		/// return the array of pages that will be included in Situation Properties dialog.s/ Date (when "Standard" is Combobox, order is important)
		/// </summary>
		/// <param name="pagesSettingsRet"></param>
		public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
		{
			pPropSheetData.SheetPrompt = 88140;

			// Same ownership as the torsors page: FreeUserPages releases m_pSettingsPage.
			m_pSettingsPage = new NAStandardDlg(true);
			m_pSettingsPage.setJoint(this);

			AstSTEELAUTOMATIONLib.RulePage rulePage = m_joint.CreateRulePage();
			rulePage.title = 88140;
			rulePage.hWnd = m_pSettingsPage.Handle.ToInt32();
			pagesSettingsRet.Add(rulePage);
		}


		public void GetUserTorsorsPage(AstSTEELAUTOMATIONLib.RulePage pageRet)
		{
			// Fills the page supplied by the host with a new simple torsors dialog, which
			// FreeUserTorsorsPage disposes.
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this);

			pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
		}


		public AstSTEELAUTOMATIONLib.eJointStatus ImportJoint()
		{
			return eJointStatus.eJointStatus_UNKNOWN;    // Simple case: no import functionality
		}


		/// <summary>
		/// Starts a report in the joint's units. Non-beam input gets an empty load case plus a
		/// message chapter. Beam input gets the subtitle for the current m_NAStandard, so the call
		/// must follow setDefaultValues for the subtitle to match the stored standard. PresizeJoint
		/// builds the report again inside its loop, after setDefaultValues.
		/// </summary>
		private JointDesignReport GenerateReportDescription()
		{
			JointDesignReport Report = new JointDesignReport(new UnitsManager(Joint.Units));

			Report.Name = Prompts.Instance["CornerBasePlate_ReportTitle"];

			if (!m_bIsBeam)
			{
				Report.AddLoadCase("");
				Report.AddChapter(Prompts.Instance["CornerBasePlate_Message"]);
			}
			else
			{
				// GenericString returns this formatter, and the connected-element, load-case and
				// weld tables added afterwards need it.
				m_UnitFormattableString = new UnitFormattableString(new UnitsManager(Joint.Units));

				if (m_NAStandard == NAStandard.LRFD)
				{
					Report.SubTitle = Prompts.Instance["Standard_LRFD"];
				}
				else
				{
					Report.SubTitle = Prompts.Instance["Standard_ASD"];
				}
				Report.AddDescription(Prompts.Instance["CornerBasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
			}
			return Report;
		}

		/// <summary>
		/// Runs the checks without changing the joint. It validates the input count, detects beam
		/// input, loads settings and forces, starts the report, and for beam input runs the
		/// per-case checks; it then writes the text and detailed reports. It returns UNKNOWN for a
		/// bad input count, rejected forces or non-beam input, and otherwise the OR-combination of
		/// the per-check statuses.
		/// </summary>
		public AstSTEELAUTOMATIONLib.eJointStatus CheckJoint()
		{
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;
			// && binds tighter than ||. Without a concrete object exactly one input is required,
			// and with one (value 1) exactly two. For example, value 1 with a single input returns
			// UNKNOWN before any report is written.
			int nConcrete = (int)Utils.getJointParameter(Joint, "SecondaryConcreteObject", 0);
			// If there is an invalid number of supporting elements exit
			if ((nConcrete == 0) && Joint.InputObjects.Count != 1 || (nConcrete == 1) && Joint.InputObjects.Count != 2)
				return retVal;

			// Do we have I profiles as input?
			m_bIsBeam = TypeOfInputIsBeam();

			bool bShowLoadCaseName;

			// m_bIsBeam must already be set, because setDefaultValues returns before reading
			// forces for non-beam input. true selects the check path, which takes the plate
			// material from the created Baseplate object.
			setDefaultValues(true, out bShowLoadCaseName);

			JointDesignReport Report = this.GenerateReportDescription();

			// Only beam input is checked. For other input the report built above, holding the
			// message chapter, is written and UNKNOWN returned.
			if (m_bIsBeam)
			{
				// Table headers for the connected elements: one resource text, plus the concrete
				// element's name when the joint has a concrete object as input 1.
				List<string> headers = new List<string>();
				headers.Add(AstCrtlDb.Instance.readUPS_PRP(130001));
				if (nConcrete == 1)
				{
					headers.Add(UtilsBase.getConcreteElemNameForTable(Joint.InputObjects[1]));
				}
				UtilsBase.addConnectedElements(Report, Joint, m_UnitFormattableString, headers);
				UtilsBase.addForcesAtEdges();
				UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
				// If the input forces are rejected, the method returns before generating any
				// report files.
				if (!UtilsBase.checkInputForces(Report, this.m_joint, this, this.m_DetailedReportFormat, m_sCaseName))
				{
					return eJointStatus.eJointStatus_UNKNOWN;
				}
				UtilsBase.addJointDescription(Report, this, GenericString);
				UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NACornerBasePlate_NSAModule");

				// readFillerData needs m_BeamData, which setDefaultValues built above.
				JointFillerData fillerData = new JointFillerData();
				readFillerData(ref fillerData);


				// Get the model parameters of the bolt pattern for both legs
				JointDesignUtils.RectangularBoltPattern BoltPatternRight;
				// The patterns are built once from the stored parameters and reused for every load
				// case; checking changes none of their inputs.
				getBoltPatternRight(fillerData, out BoltPatternRight);

				JointDesignUtils.RectangularBoltPattern BoltPatternLeft;
				getBoltPatternLeft(fillerData, out BoltPatternLeft);

				// retVal starts at OK and each check's status is OR-ed into it, so the value
				// handed to addConclusion gathers every check over every case.
				retVal = eJointStatus.eJointStatus_OK;

				bool bCheck = true;

				// Per case, in order: bolts on each leg, then the column base and concrete
				// bearing, then the plate on each leg, then the web and flange welds. The
				// column-base check stores m_dNominalBearingStrength for the plate checks that
				// follow it, so this order must be kept.
				for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
				{
					Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));
					getLeftDistToNeutralAxis(fillerData, BoltPatternLeft, true);
					// The left pattern and checks use the Leg2 parameters and the right ones use
					// Leg1. A leg whose CreateBolts value is not 1 gets neither a bolt check nor a
					// plate check.
					if (1 == fillerData.nLeg2CreateBolts)
						retVal |= checkBoltsOnBeam(Report, fillerData, BoltPatternLeft, true, nTorsorsIndex);

					if (1 == fillerData.nLeg1CreateBolts)
						retVal |= checkBoltsOnBeam(Report, fillerData, BoltPatternRight, false, nTorsorsIndex);

					// Check column bases
					retVal |= checkColumnBasesLeft(Report, BoltPatternLeft, fillerData, nTorsorsIndex);

					// Check the base plate thickness
					if (1 == fillerData.nLeg2CreateBolts)
						retVal |= checkBasePlate(Report, fillerData, BoltPatternLeft, true, bCheck, nTorsorsIndex);
					if (1 == fillerData.nLeg1CreateBolts)
						retVal |= checkBasePlate(Report, fillerData, BoltPatternRight, false, bCheck, nTorsorsIndex);

					// Check welds on web
					retVal |= checkWebWeldOnBeam(Report, fillerData, nTorsorsIndex);

					// Check welds on top flange
					retVal |= checkFlangeTopWeldOnBeam(Report, fillerData, nTorsorsIndex);

					// Check welds on bottom flange
					retVal |= checkFlangeBottomWeldOnBeam(Report, fillerData, nTorsorsIndex);
				}
				// After the case loop, the capacity, the weld sizes recorded for case 0 and the
				// overall conclusion are added once.
				UtilsBase.SetParametersConnectionCapacity(this.m_joint, this, Report);

				NAUtils.setConnectionCappacity(Report, GenericString);
				NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
				UtilsBase.addConclusion(Report, retVal);
			}

			// Output into the report file
			Report.SetSupportMathMl(true);
			// Common to beam and non-beam input. The file names are the joint's module output name
			// plus .txt, .rtf or .html, matching GetLastReportFilename.
			Report.SetDisplayFormula(m_DisplayOptions);

			if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
			{
				Report.GenerateConclusionReport(Joint.GetModuleOutputFileName(this) + ".txt");
			}
			else
			{
				Report.GenerateShortReport(Joint.GetModuleOutputFileName(this) + ".txt");
			}
			if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
			{
				Report.GenerateDetailedRTFReport(Joint.GetModuleOutputFileName(this) + ".rtf");
			}
			else
			{
				Report.GenerateDetailedReport(Joint.GetModuleOutputFileName(this) + ".html");
			}
			return retVal;
		}


		/// <summary>
		/// Works like CheckJoint, but bolt diameter, plate thickness and weld sizes are searched
		/// and written back as joint parameters. It returns UNKNOWN for a bad input count or no
		/// load cases; otherwise it returns the OR-combination of all step statuses of the last
		/// pass.
		/// </summary>
		public AstSTEELAUTOMATIONLib.eJointStatus PresizeJoint()
		{
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;
			// Same input-count rule as in CheckJoint.
			int nConcrete = (int)Utils.getJointParameter(Joint, "SecondaryConcreteObject", 0);
			// If there is an invalid number of supporting elements exit
			if ((nConcrete == 0) && Joint.InputObjects.Count != 1 || (nConcrete == 1) && Joint.InputObjects.Count != 2)
				return retVal;

			// Do we have I profiles as input?
			m_bIsBeam = TypeOfInputIsBeam();

			bool bShowLoadCaseName;

			// Get the values for the properties
			JointDesignReport Report = this.GenerateReportDescription();

			// Called with false, so the plate material stays the defaults-provider material
			// instead of the created Baseplate's. The report made just before this call serves
			// only the no-load-case exit below.
			setDefaultValues(false, out bShowLoadCaseName);

			// With no load cases, checkInputForces is handed the report and the empty case list,
			// and UNKNOWN is returned without the report generation below.
			if (m_sCaseName.Length == 0)
			{
				UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName);
				return retVal;
			}

			JointFillerData fillerData = new JointFillerData();
			// Flags bolt standard, material, set and diameter through Utils.useSituationParameter
			// before readFillerData reads them.
			setSituationPresizeValues(ref fillerData);
			readFillerData(ref fillerData);

			// Get the model parameters of the bolt pattern for both legs
			JointDesignUtils.RectangularBoltPattern BoltPatternRight, BoltPatternLeft;
			// These patterns come from the stored parameters; presizeBoltsOnBeam builds its own
			// internally from the diameters it tries.
			getBoltPatternRight(fillerData, out BoltPatternRight);
			getBoltPatternLeft(fillerData, out BoltPatternLeft);

			m_bRedoAllChecking = false;
			// false makes checkBasePlate take the thickness found by EndPlateStrengthCheck and
			// store it as the PlateThickness joint parameter.
			bool bCheck = false;
			// Each pass rebuilds the report from scratch and reruns every step, so the last pass's
			// report and status are what remain.
			do
			{
				m_bRedoAllChecking = false;
				retVal = eJointStatus.eJointStatus_OK;

				Report = this.GenerateReportDescription();

				// Same header rule as in CheckJoint.
				List<string> headers = new List<string>();
				headers.Add(AstCrtlDb.Instance.readUPS_PRP(130001));
				if (nConcrete == 1)
				{
					headers.Add(UtilsBase.getConcreteElemNameForTable(Joint.InputObjects[1]));
				}
				UtilsBase.addConnectedElements(Report, Joint, m_UnitFormattableString, headers);
				UtilsBase.addForcesAtEdges();
				UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);
				UtilsBase.addJointDescription(Report, this, GenericString);
				UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NACornerBasePlate_NSAModule");
				for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
				{
					// Per case the steps mirror CheckJoint, with presize variants for bolts and
					// welds. The column base again comes before both plate checks because it
					// supplies m_dNominalBearingStrength.
					Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

					// Presize bolts on the I-profile ---------------------------------------------------------
					if (1 == fillerData.nLeg2CreateBolts)
						retVal |= presizeBoltsOnBeam(Report, fillerData, BoltPatternLeft, true, nTorsorsIndex);

					if (1 == fillerData.nLeg1CreateBolts)
						retVal |= presizeBoltsOnBeam(Report, fillerData, BoltPatternRight, false, nTorsorsIndex);

					// Check column bases
					retVal |= checkColumnBasesLeft(Report, BoltPatternLeft, fillerData, nTorsorsIndex);

					// Check the base plate
					if (1 == fillerData.nLeg2CreateBolts)
						retVal |= checkBasePlate(Report, fillerData, BoltPatternLeft, true, bCheck, nTorsorsIndex);
					if (1 == fillerData.nLeg1CreateBolts)
						retVal |= checkBasePlate(Report, fillerData, BoltPatternRight, false, bCheck, nTorsorsIndex);

					// Presise weld on web ----------------------------------------------------------------------

					retVal |= presizeWebWeldOnBeam(Report, fillerData, nTorsorsIndex);

					// Presise top flange weld ----------------------------------------------------------------
					retVal |= presizeFlangeTopWeldOnBeam(Report, fillerData, nTorsorsIndex);

					// Presise bottom flange weld -------------------------------------------------------
					retVal |= presizeFlangeBottomWeldOnBeam(Report, fillerData, nTorsorsIndex);
				}
				UtilsBase.SetParametersConnectionCapacity(this.m_joint, this, Report);

				NAUtils.setConnectionCappacity(Report, GenericString);
				NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
				UtilsBase.addConclusion(Report, retVal);
				// Output into the report file
				Report.SetSupportMathMl(true);
				Report.SetDisplayFormula(m_DisplayOptions);

				// The report files are rewritten on every pass of the loop.
				if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
				{
					Report.GenerateConclusionReport(Joint.GetModuleOutputFileName(this) + ".txt");
				}
				else
				{
					Report.GenerateShortReport(Joint.GetModuleOutputFileName(this) + ".txt");
				}
				if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
				{
					Report.GenerateDetailedRTFReport(Joint.GetModuleOutputFileName(this) + ".rtf");
				}
				else
				{
					Report.GenerateDetailedReport(Joint.GetModuleOutputFileName(this) + ".html");
				}
			}
			while (m_bRedoAllChecking);
			return retVal;
		}

		public void ShowAutoConnectionSituationPages(bool bReadOnly)
		{
			// Modal parameter dialog; bReadOnly is handed to it together with this module.
			CornerBasePlateParametersDlg dlg = new CornerBasePlateParametersDlg();
			dlg.setJoint(this, bReadOnly);
			dlg.ShowDialog();
		}

		/// <summary>
		/// Methods for accessing member variables
		/// </summary>
		private JointDesignUtils.UnitFormattableString GenericString
		{
			// Null until GenerateReportDescription's beam branch has run.
			get { return m_UnitFormattableString; }
		}

		public int RecalculateSimpleMaxTorsor
		{
			get { return m_nRecalculateSimpleMaxTorsor; }
			set { m_nRecalculateSimpleMaxTorsor = value; }
		}

		private void setSituationPresizeValues(ref JointFillerData fillerData)
		{
			// Presize only: marks the four bolt parameters through Utils.useSituationParameter
			// before they are read.
			Utils.useSituationParameter(m_joint, "BoltsStandard");
			Utils.useSituationParameter(m_joint, "BoltsMaterial");
			Utils.useSituationParameter(m_joint, "BoltsSet");
			Utils.useSituationParameter(m_joint, "BoltsDiameter");
		}

		/// <summary>
		/// Retrieves the user inputs from Situation Properties dialog/
		/// </summary>
		/// <param name="fillerData"></param>
		private void readFillerData(ref JointFillerData fillerData)
		{
			// The leg-width fallbacks come from the beam: LegWidth1 defaults to H + 100 and
			// LegWidth2 to W + 100, so H 300 gives 400. m_BeamData must therefore already exist.
			double dfDepth = this.m_BeamData.H;
			double dfWidth = this.m_BeamData.W;

			// Get the situation properties values
			fillerData.nPreferTotalDist = (int)Utils.getJointParameter(this.m_joint, "PreferTotalDist", 1);
			fillerData.dProjection1 = (double)Utils.getJointParameter(this.m_joint, "Projection1", 50.0);
			fillerData.dProjection2 = (double)Utils.getJointParameter(this.m_joint, "Projection2", 500.0);
			fillerData.dProjection3 = (double)Utils.getJointParameter(this.m_joint, "Projection3", 50.0);
			fillerData.dProjection4 = (double)Utils.getJointParameter(this.m_joint, "Projection4", 500.0);
			fillerData.dLegWidth1 = (double)Utils.getJointParameter(this.m_joint, "LegWidth1", dfDepth + 100);
			fillerData.dLegWidth2 = (double)Utils.getJointParameter(this.m_joint, "LegWidth2", dfWidth + 100);
			// The fields cross over: dLegLength2 takes parameter LegLength1 and dLegLength1 takes
			// LegLength2. The geometry methods call dLegLength1 dfLeg2 for the left leg, and they
			// use dLegLength2 as the leg of the right pattern.
			fillerData.dLegLength2 = (double)Utils.getJointParameter(this.m_joint, "LegLength1", 100.0);
			fillerData.dLegLength1 = (double)Utils.getJointParameter(this.m_joint, "LegLength2", 100.0);
			// Plate thickness and all four weld sizes share the defaults-provider thickness as
			// fallback.
			fillerData.dPlateThickness = (double)Utils.getJointParameter(this.m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.nHorizontalAlignment = (int)Utils.getJointParameter(this.m_joint, "HorizontalAlignment", 1);

			// When real anchors are on, the bolt fallbacks come from the anchor defaults of the
			// default anchor type; otherwise they come from the bolt defaults. In both cases a
			// value stored on the joint is read first.
			int nUseRealAncors = (int)Utils.getJointParameter(this.m_joint, "UseRealAnchor", 0);
			if (1 == nUseRealAncors)
			{
				int nDefaultAnchorType = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");

				string sDefaultStandard, sDefaultSet, sDefaultMaterial;
				System.Double dDefaultDiameter, dDefaultLength;

				ASDefaultsProvider.Instance.GetAnchorDefaults(nDefaultAnchorType, out sDefaultStandard, out sDefaultSet, out sDefaultMaterial, out dDefaultDiameter, out dDefaultLength);
				fillerData.dBoltsDiameter = (double)Utils.getJointParameter(this.m_joint, "BoltsDiameter", (object)dDefaultDiameter);
				fillerData.sBoltsStandard = (string)Utils.getJointParameter(this.m_joint, "BoltsStandard", (object)sDefaultStandard);
				fillerData.sBoltsMaterial = (string)Utils.getJointParameter(this.m_joint, "BoltsMaterial", (object)sDefaultMaterial);
				fillerData.sBoltsSet = (string)Utils.getJointParameter(this.m_joint, "BoltsSet", (object)sDefaultSet);
			}
			else
			{
				fillerData.dBoltsDiameter = (double)Utils.getJointParameter(this.m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(402, "Diameter"));
				fillerData.sBoltsStandard = (string)Utils.getJointParameter(this.m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(402, "Standard"));
				fillerData.sBoltsMaterial = (string)Utils.getJointParameter(this.m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(402, "Material"));
				fillerData.sBoltsSet = (string)Utils.getJointParameter(this.m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(402, "Set"));
			}

			// 1 means the pattern builders use dHoleTolerance as hole clearance; any other value
			// makes them take the defaults-provider tolerance.
			fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(this.m_joint, "HoleToleranceDefinition", 0);
			fillerData.dHoleTolerance = (double)Utils.getJointParameter(this.m_joint, "HoleTolerance", 2.0);
			// The Leg1 parameters feed getBoltPatternRight and the right-side checks. Defaults per
			// leg: bolts on, set-out mode 0, one column, two rows, spacing 50, edge distance 30.
			fillerData.nLeg1CreateBolts = (int)Utils.getJointParameter(this.m_joint, "Leg1CreateBolts", 1);
			fillerData.nLeg1SetOutBolts = (int)Utils.getJointParameter(this.m_joint, "Leg1SetOutBolts", 0);
			fillerData.nLeg1NoCols = (int)Utils.getJointParameter(this.m_joint, "Leg1NoCols", 1);
			fillerData.nLeg1NoRows = (int)Utils.getJointParameter(this.m_joint, "Leg1NoRows", 2);
			fillerData.dLeg1DistCols = (double)Utils.getJointParameter(this.m_joint, "Leg1DistCols", 50.0);
			fillerData.dLeg1DistRows = (double)Utils.getJointParameter(this.m_joint, "Leg1DistRows", 50.0);
			fillerData.dLeg1EccentricityCols = (double)Utils.getJointParameter(this.m_joint, "Leg1EccentricityCols", 0.0);
			fillerData.dLeg1EccentricityRows = (double)Utils.getJointParameter(this.m_joint, "Leg1EccentricityRows", 0.0);
			fillerData.dLeg1EdgeDistCols = (double)Utils.getJointParameter(this.m_joint, "Leg1EdgeDistCols", 30.0);
			fillerData.dLeg1EdgeDistRows = (double)Utils.getJointParameter(this.m_joint, "Leg1EdgeDistRows", 30.0);
			fillerData.dLeg1ColDistCols = (double)Utils.getJointParameter(this.m_joint, "Leg1ColDistCols", 0.0);
			fillerData.dLeg1ColDistRows = (double)Utils.getJointParameter(this.m_joint, "Leg1ColDistRows", 0.0);
			// The Leg2 parameters feed getBoltPatternLeft and the left-side checks.
			fillerData.nLeg2CreateBolts = (int)Utils.getJointParameter(this.m_joint, "Leg2CreateBolts", 1);
			fillerData.nLeg2SetOutBolts = (int)Utils.getJointParameter(this.m_joint, "Leg2SetOutBolts", 0);
			fillerData.nLeg2NoCols = (int)Utils.getJointParameter(this.m_joint, "Leg2NoCols", 1);
			fillerData.nLeg2NoRows = (int)Utils.getJointParameter(this.m_joint, "Leg2NoRows", 2);
			fillerData.dLeg2DistCols = (double)Utils.getJointParameter(this.m_joint, "Leg2DistCols", 50.0);
			fillerData.dLeg2DistRows = (double)Utils.getJointParameter(this.m_joint, "Leg2DistRows", 50.0);
			fillerData.dLeg2EccentricityCols = (double)Utils.getJointParameter(this.m_joint, "Leg2EccentricityCols", 0.0);
			fillerData.dLeg2EccentricityRows = (double)Utils.getJointParameter(this.m_joint, "Leg2EccentricityRows", 0.0);
			fillerData.dLeg2EdgeDistCols = (double)Utils.getJointParameter(this.m_joint, "Leg2EdgeDistCols", 30.0);
			fillerData.dLeg2EdgeDistRows = (double)Utils.getJointParameter(this.m_joint, "Leg2EdgeDistRows", 30.0);
			fillerData.dLeg2ColDistCols = (double)Utils.getJointParameter(this.m_joint, "Leg2ColDistCols", 0.0);
			fillerData.dLeg2ColDistRows = (double)Utils.getJointParameter(this.m_joint, "Leg2ColDistRows", 0.0);
			// 0 means one shared WeldSize, used for the web, and the flange presize steps return
			// UNKNOWN at once. 1 selects separate web, top flange and bottom flange sizes.
			fillerData.nNoWelds = (int)Utils.getJointParameter(this.m_joint, "NoWelds", 0);
			fillerData.dWeldSize = (double)Utils.getJointParameter(this.m_joint, "WeldSize", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.dWebWeldSize = (double)Utils.getJointParameter(this.m_joint, "WebWeldSize", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.dTopFlangeWeldSize = (double)Utils.getJointParameter(this.m_joint, "TopFlangeWeldSize", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.dBottomFlangeWeldSize = (double)Utils.getJointParameter(this.m_joint, "BottomFlangeWeldSize", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
			// 90 gives dfAlpha = 0 in the geometry methods, which then take their straight-corner
			// branches.
			fillerData.dPlateLegAngle = (double)Utils.getJointParameter(this.m_joint, "PlateLegAngle", 90.0);
		}

		/// <summary>
		/// Sets the default values.
		/// </summary>
		/// <param name="bUsedForChecking"></param>
		private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			// Loads settings in three layers: configuration data as first fallback, then values
			// stored on the joint under each key, then, for beam input, the forces, profile data
			// and plate material.
			string sDefaultWeldElectrode;
			int nDefaultNAStandard, nDefaultUFLType, nDefaultBoltThreadCondition, nDefaultMomentType;

			// Configuration record 1 supplies electrode, standard, uniform-load flag, UFL type,
			// moment type and bolt-check method. Each is passed below as fallback to
			// GetOrInitJointNSAModuleSpecificData, so a value stored on the joint replaces it.
			Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getConfigurationData(
				1,
				out sDefaultWeldElectrode,
				out nDefaultNAStandard,
				out m_nDefaultUniformLoad,
				out nDefaultUFLType,
				out nDefaultMomentType,
				out m_nBoltCheckMethod);

			nDefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(this.m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
			m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(this.m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
			nDefaultUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(this.m_joint, this, "UFLType", nDefaultUFLType);
			sDefaultWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(this.m_joint, this, "WeldElectrode", sDefaultWeldElectrode);
			// BoltThreadCondition falls back to 0, as the configuration holds none.
			nDefaultBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
			nDefaultMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nDefaultMomentType);
			m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
			int nDefaultDetailedReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			int nDefaultConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));


			// Stored 0 gives eFigureOutBoltThreadCondition and anything else gives
			// eThreadedPartAssumedToLieInTheShearPlane. The format and standard mappings below
			// work alike: only the exact value of the first option selects it, and every other
			// value selects the alternative.
			if (nDefaultBoltThreadCondition == 0)
			{
				m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
			}
			else
			{
				m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
			}

			if (nDefaultConclusionReportFormat == (int)eTextReportFormat.eNormalFormat)
			{
				m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
			}
			else
			{
				m_ConclusionReportFormat = eTextReportFormat.eShortFormat;
			}
			if (nDefaultNAStandard == (int)NAStandard.LRFD)
			{
				m_NAStandard = NAStandard.LRFD;
			}
			else
			{
				m_NAStandard = NAStandard.ASD;
			}

			if (nDefaultDetailedReportFormat == (int)eDetailedReportFormat.eDetailedRTFReport)
			{
				m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
			}
			else
			{
				m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
			}

			// With a concrete object, the last input's material is converted to a class index,
			// which is stored under ConcreteClass when recognised (index > -1). The lines after
			// this block read the stored index back, so m_sConcreteClass comes from that index, or
			// from the default class when none is stored.
			if ((int)Utils.getJointParameter(this.m_joint, "SecondaryConcreteObject", 0) != 0)
			{
				int nInputObjCount = this.m_joint.InputObjects.Count;

				m_sConcreteClass = ((IEqualPartObject)this.m_joint.InputObjects[nInputObjCount - 1]).Material.ToString();
				int nLinearClass = Utils.getConcreteClass(m_sConcreteClass);
				if (nLinearClass > -1)
					this.m_joint.SetJointNSAModuleSpecificData(this, nLinearClass, "ConcreteClass");
			}

			int nConcreteClass = (int)Utils.GetOrInitJointNSAModuleSpecificData(this.m_joint, this, "ConcreteClass", Utils.getDefaultConcreteClass());
			m_sConcreteClass = Utils.getConcreteClass(nConcreteClass);
			// SupportArea is kept as text with fallback "0", which parses to 0.0. double.Parse
			// uses the current culture; text it cannot parse, such as "abc", throws and leaves
			// 100.0.
			try
			{
				string sSupportArea = (string)Utils.GetOrInitJointNSAModuleSpecificData(this.m_joint, this, "SupportArea", "0");
				m_dSupportArea = double.Parse(sSupportArea);
			}
			catch (System.Exception)
			{
				m_dSupportArea = 100.0;
			}

			// Reset first, because Utils.getDesignSystem takes the field by ref and starts from
			// its current value.
			m_DesignSystem = DesignSystem.ELMetric;
			Utils.getDesignSystem(m_joint, ref m_DesignSystem);

			// Get FEXX value for welds
			m_dfFEXX = Utils.getFEXXValue(sDefaultWeldElectrode);

			// AutomaticValues defaults to 0 when the joint uses detailed torsors and to 1
			// otherwise; a stored value overrides that. 1 uses beam resistances as forces, and any
			// other value reads the load cases.
			int nAutomaticValues = 1;
			if (this.Joint.UseDetailedTorsors == true)
			{
				nAutomaticValues = 0;
			}
			nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nAutomaticValues);

			// Non-beam input stops here, leaving the forces, m_BeamData and the plate material as
			// they were.
			if (!m_bIsBeam)
			{
				bShowLoadCaseName = false;
				return;
			}

			// dfVE becomes the axial force m_dfP[0] in automatic mode.
			double dfVE;

			// Compute the bearing resistance
			Utils.getBeamUniformLoadEffort((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[0], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dfVE);

			// add the possibility to use the loading cases here
			if (1 == nAutomaticValues)
			{
				// Automatic mode builds one case, whose name entry stays null. With
				// DefaultUniformLoad 0, V = m_dfVR; otherwise UFL type 0 gives m_dfTRPlastic and
				// any other type gives m_dfTRElastic. Moment type 0 gives m_dfMPlastic and any
				// other gives m_dfMElastic.
				bShowLoadCaseName = false;
				m_dfV = new double[1];
				m_dfP = new double[1];
				m_dfM = new double[1];
				m_dfP_proj = new double[1];
				m_dfV_proj = new double[1];
				m_sCaseName = new string[1];
				if (m_nDefaultUniformLoad == 0)
				{
					m_dfV[0] = m_dfVR;
				}
				else
				{
					if (nDefaultUFLType == 0)
					{
						m_dfV[0] = m_dfTRPlastic;
					}
					else
					{
						m_dfV[0] = m_dfTRElastic;
					}
				}
				if (nDefaultMomentType == 0)
				{
					m_dfM[0] = m_dfMPlastic;
				}
				else
				{
					m_dfM[0] = m_dfMElastic;
				}
				m_dfP[0] = dfVE;
			}
			else
			{
				// Load-case mode: Utils.computeTheEfforts returns M, P, V and the names for the
				// joint's load cases, and the projected arrays are resized to the same count.
				bShowLoadCaseName = true;

				Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 0);

				m_dfP_proj = new double[m_sCaseName.Length];
				m_dfV_proj = new double[m_sCaseName.Length];
				// A single case whose name starts with SimpleMax is reported without its case
				// name.
				if ((m_sCaseName.Length == 1) && (m_sCaseName[0].StartsWith("SimpleMax")))
				{
					bShowLoadCaseName = false;
				}
			}

			// The joint CS from computeCS gives ProfileData its origin and is passed to the force
			// projection below.
			ICS3d csJoint;
			this.computeCS(out csJoint);
			this.m_BeamData = new ProfileData((IBeam)this.m_joint.InputObjects[0], csJoint.Origin);


			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				// Projects each case's V and P into m_dfV_proj and m_dfP_proj, the forces the bolt
				// checks use. Beam input 0 is passed as both members.
				Utils.getCombinedForcesDataForFrontPlSplice((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[0], csJoint, false, m_dfV[i], m_dfP[i], out m_dfV_proj[i], out m_dfP_proj[i]);
			}

			// Default plate material. In check mode it is replaced by the material of the first
			// created object whose role name is Baseplate, and it is kept if none is found.
			m_BasePlateMaterial = new JointDesignUtils.Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));

			if (bUsedForChecking)
			{
				for (int i = 0; i < this.m_joint.CreatedObjects.Count; i++)
				{
					if (this.m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Baseplate")
					{
						// Getting material from IStructDetailObject here rather than ProfileData which is only
						// for IBeams.
						m_BasePlateMaterial = new JointDesignUtils.Material(((IEqualPartObject)this.m_joint.CreatedObjects[i]).Material.ToString());
						break;
					}
				}
			}

		}

		/// <summary>
		/// Gets the number of outer bolts of the left leg.
		/// </summary>
		private int getNoOfOuterBoltsLeft(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			// Counts left-pattern bolts on the side chosen by the moment sign. IntermedDistCols
			// and IntermedDistRows hold the gaps between successive lines from one plate edge to
			// the other, so Length − 1 of each is the number of bolt columns or rows. A positive
			// moment returns the bolts inside the limit, and a negative one returns the rest of
			// the pattern.
			int nOuter = 0;

			double dfDepth = this.m_BeamData.H;

			double dfLeg2 = fillerData.dLegLength1;

			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;

			// Straight corner: columns are counted while their coordinate stays below dfHalfHeight
			// = leg − Projection1 − H/2, and every row counts alike. Example: leg 400, Projection1
			// 50, H 300 gives 200. Gaps [60, 80, 80, 180] give coordinates 60, 140 and 220, so 2
			// columns count. With 2 rows a positive moment returns 4, and a negative one returns
			// 3×2 − 4 = 2.
			if (JointDesignUtils.Utils.Equals(dfAlpha, 0.0))
			{
				double dfHalfHeight, dCoordX;
				dCoordX = 0.0;
				dfHalfHeight = dfLeg2 - fillerData.dProjection1 - dfDepth / 2.0;

				for (int i = 0; i < boltPattern.IntermedDistCols.Length; ++i)
				{
					dCoordX += boltPattern.IntermedDistCols[i];
					if (!(dCoordX < dfHalfHeight))
						break;

					nOuter++;
				}
				if (bSignMPositive)
					return nOuter * (boltPattern.IntermedDistRows.Length - 1);
				else
					return (boltPattern.IntermedDistCols.Length - 1) * (boltPattern.IntermedDistRows.Length - 1) - nOuter * (boltPattern.IntermedDistRows.Length - 1);
			}

			// Angled corner: the limit is the leg minus an offset built from both projections and
			// half the depth. Example: angle 120, Projection1 and Projection3 50, H 300, leg 500
			// give alpha1 60, alpha2 30 and dfAlpha 15. Then dfDist2 = 43.30 − 14.43 = 28.87 and
			// dfDist3 = (150 + 12.94) / 0.9659 = 168.69, so dfHalfHleight = 500 − 197.56 = 302.44.
			double alpha1 = (180.0 - fillerData.dPlateLegAngle);
			double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
			double dfDist1bis = fillerData.dProjection3 - dfDist1;
			double alpha2 = fillerData.dPlateLegAngle - 90.0;
			double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
			double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
			double dfDist3 = (dfDepth / 2.0 + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
			double dfDist4 = dfDist2 + dfDist3;
			double dfHalfHleight = dfLeg2 - dfDist4;

			double dfDist = 0.0, dfDistRows = 0.0;
			double dfYLim;
			// Each bolt is tested on its own. Row gaps are accumulated from the far row edge, and
			// the limit grows by that distance × tan(dfAlpha), so 175 adds 46.89 at 15°. Every
			// column whose cumulative coordinate stays below the limit is counted.
			for (int i = 0; i < boltPattern.IntermedDistRows.Length - 1; ++i)
			{
				dfDistRows += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - i];
				dfYLim = dfHalfHleight + dfDistRows * Math.Tan(dfAlpha * Math.PI / 180.0); for (int j = 0; j < boltPattern.IntermedDistCols.Length - 1; ++j)
				{
					dfDist += boltPattern.IntermedDistCols[j];
					if (dfDist < dfYLim)
					{
						nOuter++;
					}
				}
				dfDist = 0.0;
			}
			if (bSignMPositive)
				return nOuter;
			else
				return (boltPattern.IntermedDistCols.Length - 1) * (boltPattern.IntermedDistRows.Length - 1) - nOuter;
		}

		private void getArrayWithIndexOfOuterBoltsFl_Right1(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, out int[,] nOuterIndex)
		{
			double dfDepth = this.m_BeamData.H;
			double dfLeg2 = fillerData.dLegLength1;
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double alpha1 = (180.0 - fillerData.dPlateLegAngle);
			double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
			double dfDist1bis = fillerData.dProjection3 - dfDist1;
			double alpha2 = fillerData.dPlateLegAngle - 90.0;
			double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
			double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
			double dfDist3 = (dfDepth + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
			double dfDist4 = dfDist2 + dfDist3;
			double dfHalfHleight = dfLeg2 - dfDist4;
			double dfDist = 0.0, dfDistRows = 0.0, dfYLim = 0.0;

			nOuterIndex = new int[boltPattern.IntermedDistCols.Length - 1, boltPattern.IntermedDistRows.Length - 1];
			for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
			{
				dfDist += boltPattern.IntermedDistCols[i];
				for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
				{
					dfDistRows += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - j];
					dfYLim = dfHalfHleight + dfDistRows * Math.Tan(dfAlpha * Math.PI / 180.0);
					if (dfDist < dfYLim)
					{
						nOuterIndex[i, j] = 1;
					}
				}
				dfDistRows = 0.0;
			}
			return;
		}
		/// <summary>
		/// Marks [column, row] with 1 for left-pattern bolts whose cumulative column coordinate
		/// lies below a limit that rises by tan(dfAlpha) per unit of row distance. The row index j
		/// counts from the far row edge. Unlike getNoOfOuterBoltsLeft, the full depth enters
		/// dfDist3.
		/// </summary>
		private void getArrayWithIndexOfOuterBoltsFl_Left1(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, out int[,] nOuterIndex)
		{
			double dfDepth = this.m_BeamData.H;
			double dfLeg2 = fillerData.dLegLength1;
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double alpha1 = (180.0 - fillerData.dPlateLegAngle);
			double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
			double dfDist1bis = fillerData.dProjection3 - dfDist1;
			double alpha2 = fillerData.dPlateLegAngle - 90.0;
			double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
			double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
			double dfDist3 = (dfDepth + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
			double dfDist4 = dfDist2 + dfDist3;
			double dfHalfHleight = dfLeg2 - dfDist4;

			double dfDist = 0.0, dfDistRows = 0.0, dfYLim = 0.0;

			// The array is sized bolt columns × bolt rows, and entries that are not set stay 0.
			nOuterIndex = new int[boltPattern.IntermedDistCols.Length - 1, boltPattern.IntermedDistRows.Length - 1];
			for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
			{
				dfDist += boltPattern.IntermedDistCols[i];
				for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
				{
					dfDistRows += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - j];
					dfYLim = dfHalfHleight + dfDistRows * Math.Tan(dfAlpha * Math.PI / 180.0);
					if (dfDist < dfYLim)
					{
						nOuterIndex[i, j] = 1;
					}
				}
				// The row distance restarts for each column, while the column distance keeps
				// accumulating.
				dfDistRows = 0.0;
			}
			return;
		}

		/// <summary>
		/// Second flag pass for the left leg, with three differences. The offset drops the depth
		/// term (dfDist3 = Projection3 × tan dfAlpha), the limit rises with sin rather than tan of
		/// dfAlpha, and bolts beyond the limit (dfDist &gt; dfYLim) are marked.
		/// getNearestDistToFlangeLeft combines it with Fl_Left1.
		/// </summary>
		private void getArrayWithIndexOfOuterBoltsFl_Left2(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, out int[,] nOuterIndex)
		{
			double dfLeg2 = fillerData.dLegLength1;
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double alpha1 = (180.0 - fillerData.dPlateLegAngle);
			double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
			double dfDist1bis = fillerData.dProjection3 - dfDist1;
			double alpha2 = fillerData.dPlateLegAngle - 90.0;
			double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
			double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
			double dfDist3 = fillerData.dProjection3 * Math.Tan(dfAlpha * Math.PI / 180.0);
			double dfDist4 = dfDist2 + dfDist3;
			double dfHalfHleight = dfLeg2 - dfDist4;

			double dfDist = 0.0, dfDistRows = 0.0, dfYLim = 0.0;

			nOuterIndex = new int[boltPattern.IntermedDistCols.Length - 1, boltPattern.IntermedDistRows.Length - 1];
			for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
			{
				dfDist += boltPattern.IntermedDistCols[i];
				for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
				{
					dfDistRows += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - j];
					dfYLim = dfHalfHleight + dfDistRows * Math.Sin(dfAlpha * Math.PI / 180.0);
					if (dfDist > dfYLim)
					{
						nOuterIndex[i, j] = 1;
					}
				}
				dfDistRows = 0.0;
			}
			return;
		}

		/// <summary>
		/// Gets the number of outer bolts of the right leg.
		/// </summary>
		private int getNoOfOuterBoltsRight(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			// Right-leg counterpart of getNoOfOuterBoltsLeft, with rows and columns swapped. Here
			// dfLeg2 is dLegLength1 and dfLeg1 is dLegLength2.
			int nOuter = 0;

			double dfDepth = this.m_BeamData.H;
			double dfWidth = this.m_BeamData.W;

			double dfLeg2 = fillerData.dLegLength1;
			double dfLeg1 = fillerData.dLegLength2;

			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;

			if (JointDesignUtils.Utils.Equals(dfAlpha, 0.0))
			{
				// Straight corner: rows are counted from the first coordinate IntermedDistRows[0]
				// + dLegLength1 − LegWidth1 while they stay below leg − Projection1 − H/2.
				// Example: 175 + 500 − 400 = 275 < 300 counts, and the next row at 325 stops the
				// count, so nOuter is 1, multiplied by the column count for a positive moment. If
				// the first row is already past the limit, 0 is returned for either sign.
				double dfHalfHeight = dfLeg2 - fillerData.dProjection1 - dfDepth / 2.0;
				double dfCoordY = boltPattern.IntermedDistRows[0] + dfLeg2 - fillerData.dLegWidth1;

				if (dfCoordY < dfHalfHeight)
					nOuter = 1;
				else
					return 0;
				for (int i = 1; i < boltPattern.IntermedDistRows.Length; ++i)
				{
					dfCoordY += boltPattern.IntermedDistRows[i];
					if (dfCoordY < dfHalfHeight)
						nOuter = nOuter + 1;
					else
						break;
				}
				if (bSignMPositive)
					return nOuter * (boltPattern.IntermedDistCols.Length - 1);
				else
					return (boltPattern.IntermedDistRows.Length - 1) * (boltPattern.IntermedDistCols.Length - 1) - nOuter * (boltPattern.IntermedDistCols.Length - 1);
			}

			// Angled corner: the offset uses half the width instead of half the depth, and the
			// limit is taken from the right leg length dLegLength2.
			double alpha1 = (180.0 - fillerData.dPlateLegAngle);
			double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
			double dfDist1bis = fillerData.dProjection3 - dfDist1;
			double alpha2 = fillerData.dPlateLegAngle - 90.0;
			// tan / sin equals 1 / cos, so this is dfDist1bis / cos(alpha2); with alpha2 30° the
			// factor is 1.1547.
			double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0) / Math.Sin(alpha2 * Math.PI / 180.0);
			double dfDist3 = (dfWidth / 2.0 + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
			double dfDist4 = dfProjLeg2 + dfDist3;
			double dfHalfHleight = dfLeg1 - dfDist4;

			double dfDist = 0.0, dfDistRows = 0.0;
			double dfYLim;
			for (int i = 0; i < boltPattern.IntermedDistRows.Length - 1; ++i)
			{
				dfDistRows += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - i];
				dfYLim = dfHalfHleight + dfDistRows * Math.Tan(dfAlpha * Math.PI / 180.0); for (int j = 0; j < boltPattern.IntermedDistCols.Length - 1; ++j)
				{
					dfDist += boltPattern.IntermedDistCols[j];
					if (dfDist < dfYLim)
					{
						nOuter++;
					}
				}
				dfDist = 0.0;
			}
			if (bSignMPositive)
				return nOuter;
			else
				return (boltPattern.IntermedDistCols.Length - 1) * (boltPattern.IntermedDistRows.Length - 1) - nOuter;
		}


		/// <summary>
		/// Builds the left leg's pattern from the Leg2 parameters, leg dLegLength1 and width
		/// LegWidth2. Column gaps run IntermedDistCols[0] = dfDistLeftCol, then the spacings, then
		/// dfDistCol. Row gaps run dfDistRightRow first and dfDistRow last.
		/// </summary>
		private void getBoltPatternLeft(JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern)
		{
			int nNoBoltsCol, nNoBoltsRow;

			nNoBoltsCol = fillerData.nLeg2NoCols;
			nNoBoltsRow = fillerData.nLeg2NoRows;

			if (fillerData.nLeg2CreateBolts == 1)
			{
				BoltPattern = new JointDesignUtils.RectangularBoltPattern(this.m_DesignSystem, nNoBoltsRow, nNoBoltsCol, fillerData.dBoltsDiameter, 1);
			}
			else
			{
				// Without bolts, a 0 × 0 pattern is returned at once and no gaps or hole sizes are
				// set.
				BoltPattern = new JointDesignUtils.RectangularBoltPattern(this.m_DesignSystem, 0, 0, fillerData.dBoltsDiameter, 1);
				return;
			}
			double dfDepth = this.m_BeamData.H;
			double dfWidth = this.m_BeamData.W;

			double dfLeg2 = fillerData.dLegLength1;

			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;

			double dfDistCol = 0, dfDistRow = 0, dfDistLeftCol = 0, dfDistRightRow = 0;

			int i;
			// Set-out 0 centres the group with eccentricities, 1 measures from the plate edges,
			// and any other value positions the group from the profile using the projections and
			// ColDist offsets.
			switch (fillerData.nLeg2SetOutBolts)
			{
				// Centred mode: at 90° (tan 0, cos 1) dfProj equals LegWidth1. Example: LegWidth2
				// 400 with 2 rows at 50 and no eccentricity gives row gaps 175, 50, 175. Leg 500,
				// LegWidth1 400 and 1 column give a left gap of (500 − 400)/2 = 50 and a far gap
				// of 50 + 400 = 450, which together make up the leg.
				case 0:
					double dfH1 = Math.Tan(2.0 * dfAlpha * Math.PI / 180.0) * fillerData.dLegWidth2;
					double dfProj = (fillerData.dLegWidth1 / Math.Cos(2.0 * dfAlpha * Math.PI / 180.0)) - dfH1;
					dfDistRightRow = (fillerData.dLegWidth2 - (fillerData.nLeg2NoRows - 1) * fillerData.dLeg2DistRows) / 2.0 - fillerData.dLeg2EccentricityRows;
					// An eccentricity shifts the group: dfDistRightRow loses it and dfDistRow
					// gains it, so their sum is unchanged.
					dfDistRow = dfDistRightRow + 2 * fillerData.dLeg2EccentricityRows;
					dfDistLeftCol = (dfLeg2 - dfProj - (fillerData.nLeg2NoCols - 1) * fillerData.dLeg2DistCols) / 2.0 - fillerData.dLeg2EccentricityCols;
					// Away from 90°, the far column gap grows by dfDistRow × tan(2·dfAlpha), which
					// is tan(angle − 90).
					dfDistCol = dfDistLeftCol + dfProj + dfDistRow * Math.Tan(2.0 * dfAlpha * Math.PI / 180.0) + 2 * fillerData.dLeg2EccentricityCols;
					break;
				// Edge mode: the given edge distances fix the left column gap and the far row gap,
				// and the other gaps take what remains of leg and width. At 90° the gaps again add
				// up to the leg and to LegWidth2.
				case 1:
					dfDistLeftCol = fillerData.dLeg2EdgeDistCols;
					double dfDistRightCol = dfLeg2 - (fillerData.nLeg2NoCols - 1) * fillerData.dLeg2DistCols - dfDistLeftCol;
					dfDistRow = fillerData.dLeg2EdgeDistRows;
					double dfDistLeftRow = fillerData.dLegWidth2 - (fillerData.nLeg2NoRows - 1) * fillerData.dLeg2DistRows - dfDistRow;
					dfDistCol = dfDistRightCol + fillerData.dLeg2EdgeDistRows * Math.Tan(2.0 * dfAlpha * Math.PI / 180.0);
					dfDistRightRow = dfDistLeftRow;
					break;
				default:
					// Angled profile-relative placement. dfDistLeftCol is derived from the leg
					// before dfDistCol receives its extra dfDistRow × tan(2·dfAlpha), so that
					// extra is not taken off the left gap.
					if (dfAlpha != 0)
					{
						double dfH0 = dfDepth / 2.0 - (dfWidth / 2.0) * Math.Tan(dfAlpha * Math.PI / 180.0); // Height
						double dfH1ext = dfH0 * Math.Cos(dfAlpha * Math.PI / 180.0);
						double alpha1 = (180.0 - fillerData.dPlateLegAngle);
						double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
						double dfDist1bis = fillerData.dProjection3 - dfDist1; // Horiz dist
						double alpha2 = fillerData.dPlateLegAngle - 90.0;
						double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
						double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
						double dfH12ext = dfH1ext + dfDist2;

						double dfH2 = (dfWidth / 2.0) / Math.Cos(dfAlpha * Math.PI / 180.0);
						double dfH3 = (dfDepth / 2) - dfWidth * Math.Tan(dfAlpha * Math.PI / 180.0) / 2.0;
						double dfH3ext = dfH3 * Math.Sin(dfAlpha * Math.PI / 180.0);
						dfDistRow = fillerData.dProjection3 + dfH2 + dfH3ext - (fillerData.nLeg2NoRows - 1) * fillerData.dLeg2DistRows / 2.0 + fillerData.dLeg2ColDistRows;
						dfDistRightRow = fillerData.dLegWidth2 - dfDistRow - (fillerData.nLeg2NoRows - 1) * fillerData.dLeg2DistRows;
						dfDistCol = dfH12ext + fillerData.dLeg2ColDistCols;
						dfDistLeftCol = dfLeg2 - dfDistCol - (fillerData.nLeg2NoCols - 1) * fillerData.dLeg2DistCols;
						dfDistCol = dfDistCol + dfDistRow * Math.Tan(2.0 * dfAlpha * Math.PI / 180.0);
					}
					else
					{
						// Straight profile-relative placement: the far column gap is H/2 +
						// Projection1 + Leg2ColDistCols. The far row gap centres the rows on the
						// width, shifted by Projection3 and Leg2ColDistRows. Example: H 300,
						// Projection1 50 and offset 0 give 200; with leg 500 and 1 column the left
						// gap is 300.
						dfDistCol = dfDepth / 2.0 + fillerData.dLeg2ColDistCols + fillerData.dProjection1;
						dfDistLeftCol = dfLeg2 - dfDistCol - (fillerData.nLeg2NoCols - 1) * fillerData.dLeg2DistCols;
						dfDistRow = (dfWidth - (fillerData.nLeg2NoRows - 1) * fillerData.dLeg2DistRows) / 2.0 + fillerData.dProjection3 + fillerData.dLeg2ColDistRows;
						dfDistRightRow = fillerData.dLegWidth2 - dfDistRow - (fillerData.nLeg2NoRows - 1) * fillerData.dLeg2DistRows;
					}
					break;
			}

			// IntermedDistCols[nCols] and IntermedDistRows[nRows] receive the far gaps, so the
			// arrays need nCols + 1 and nRows + 1 entries.
			BoltPattern.IntermedDistCols[0] = dfDistLeftCol;
			for (i = 1; i < fillerData.nLeg2NoCols; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dLeg2DistCols;
			BoltPattern.IntermedDistCols[i] = dfDistCol;
			BoltPattern.IntermedDistRows[0] = dfDistRightRow;
			for (i = 1; i < fillerData.nLeg2NoRows; i++)
				BoltPattern.IntermedDistRows[i] = fillerData.dLeg2DistRows;
			BoltPattern.IntermedDistRows[i] = dfDistRow;

			// Hole clearance is the defaults-provider tolerance unless HoleToleranceDefinition is
			// 1. The hole is diameter + tolerance in both directions, e.g. 20 + 2 = 22, with no
			// offset.
			double dfTol = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
			if (fillerData.nHoleToleranceDefinition == 1)
				dfTol = fillerData.dHoleTolerance;

			BoltPattern.Hole.HorizLength[0] = fillerData.dBoltsDiameter + dfTol;
			BoltPattern.Hole.VertLength[0] = fillerData.dBoltsDiameter + dfTol;
			BoltPattern.Hole.HorizOffset[0] = 0.0;
			BoltPattern.Hole.VertOffset[0] = 0.0;
		}

		/// <summary>
		/// Right-leg counterpart using the Leg1 parameters, leg dLegLength2 and width LegWidth1.
		/// Row gaps are stored the other way round from the left pattern: dfDistRow first and
		/// dfDistRightRow last.
		/// </summary>
		private void getBoltPatternRight(JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern)
		{
			int nNoBoltsCol, nNoBoltsRow;

			nNoBoltsCol = fillerData.nLeg1NoCols;
			nNoBoltsRow = fillerData.nLeg1NoRows;

			if (fillerData.nLeg1CreateBolts == 1)
			{
				BoltPattern = new JointDesignUtils.RectangularBoltPattern(this.m_DesignSystem, nNoBoltsRow, nNoBoltsCol, fillerData.dBoltsDiameter, 1);
			}
			else
			{
				BoltPattern = new JointDesignUtils.RectangularBoltPattern(this.m_DesignSystem, 0, 0, fillerData.dBoltsDiameter, 1);
				return;
			}
			double dfDepth = this.m_BeamData.H;
			double dfWidth = this.m_BeamData.W;

			double dfLeg2 = fillerData.dLegLength2;
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;

			double dfDistCol = 0, dfDistRow = 0, dfDistLeftCol = 0, dfDistRightRow = 0;

			int i;
			switch (fillerData.nLeg1SetOutBolts)
			{
				// Centred mode: here the eccentricity is added to dfDistRightRow and taken from
				// dfDistRow, the opposite of the left leg. The far column gap grows by
				// dfDistRightRow × tan(2·dfAlpha).
				case 0:
					double dfH1 = Math.Tan(2.0 * dfAlpha * Math.PI / 180.0) * fillerData.dLegWidth1;
					double dfProj = (fillerData.dLegWidth2 / Math.Cos(2.0 * dfAlpha * Math.PI / 180.0)) - dfH1;
					dfDistLeftCol = (dfLeg2 - dfProj - (fillerData.nLeg1NoCols - 1) * fillerData.dLeg1DistCols) / 2.0 - fillerData.dLeg1EccentricityCols;
					dfDistRightRow = (fillerData.dLegWidth1 - (fillerData.nLeg1NoRows - 1) * fillerData.dLeg1DistRows) / 2.0 + fillerData.dLeg1EccentricityRows;
					dfDistRow = dfDistRightRow - 2 * fillerData.dLeg1EccentricityRows;
					dfDistCol = dfDistLeftCol + dfProj + 2 * fillerData.dLeg1EccentricityCols + dfDistRightRow * Math.Tan(2.0 * dfAlpha * Math.PI / 180.0);
					break;
				// Edge mode as on the left leg, with the edge row distance on the dfDistRightRow
				// side.
				case 1:
					dfDistLeftCol = fillerData.dLeg1EdgeDistCols;
					double dfDistRightCol = dfLeg2 - (fillerData.nLeg1NoCols - 1) * fillerData.dLeg1DistCols - dfDistLeftCol;
					dfDistRightRow = fillerData.dLeg1EdgeDistRows;
					double dfDistLeftRow = fillerData.dLegWidth1 - (fillerData.nLeg1NoRows - 1) * fillerData.dLeg1DistRows - dfDistRightRow;
					dfDistCol = dfDistRightCol + fillerData.dLeg1EdgeDistRows * Math.Tan(2.0 * dfAlpha * Math.PI / 180.0);
					dfDistRow = dfDistLeftRow;
					break;
				// Profile-relative mode. The angled branch places the rows from half the depth
				// plus Projection1, and the left gap, not the far gap, receives the tan(2·dfAlpha)
				// extra after dfDistCol has been derived. The straight branch takes W/2 +
				// Projection3 + Leg1ColDistCols as the far column gap and centres the rows on the
				// depth, shifted by Projection1 and Leg1ColDistRows.
				default:
					if (dfAlpha != 0)
					{
						double dfH0 = (dfWidth / 2.0 - dfDepth * Math.Tan(dfAlpha * Math.PI / 180.0) / 2.0) * Math.Cos(dfAlpha * Math.PI / 180.0);
						double alpha1 = (180.0 - fillerData.dPlateLegAngle);
						double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
						double dfDist1bis = fillerData.dProjection3 - dfDist1;
						double alpha2 = fillerData.dPlateLegAngle - 90.0;
						double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0) / Math.Sin(alpha2 * Math.PI / 180.0);
						double dfH12 = dfH0 + dfProjLeg2;
						double dfH1Ext = dfDepth / (2.0 * Math.Cos(dfAlpha * Math.PI / 180.0));
						double dfH2 = (dfWidth / 2.0 - dfDepth * Math.Tan(dfAlpha * Math.PI / 180.0) / 2.0) * Math.Sin(dfAlpha * Math.PI / 180.0);
						dfDistRightRow = dfH1Ext + dfH2 + fillerData.dProjection1 - (fillerData.nLeg1NoRows - 1) * fillerData.dLeg1DistRows / 2.0 + fillerData.dLeg1ColDistRows;
						dfDistRow = fillerData.dLegWidth1 - dfDistRightRow - (fillerData.nLeg1NoRows - 1) * fillerData.dLeg1DistRows;
						dfDistLeftCol = dfH12 + fillerData.dLeg1ColDistCols;
						dfDistCol = dfLeg2 - dfDistLeftCol - (fillerData.nLeg1NoCols - 1) * fillerData.dLeg1DistCols;
						dfDistLeftCol = dfDistLeftCol + dfDistRightRow * Math.Tan(2.0 * dfAlpha * Math.PI / 180.0);
					}
					else
					{
						dfDistCol = dfWidth / 2.0 + fillerData.dLeg1ColDistCols + fillerData.dProjection3;
						dfDistLeftCol = dfLeg2 - dfDistCol - (fillerData.nLeg1NoCols - 1) * fillerData.dLeg1DistCols;
						dfDistRightRow = (dfDepth - (fillerData.nLeg1NoRows - 1) * fillerData.dLeg1DistRows) / 2.0 + fillerData.dProjection1 + fillerData.dLeg1ColDistRows;
						dfDistRow = fillerData.dLegWidth1 - dfDistRightRow - (fillerData.nLeg1NoRows - 1) * fillerData.dLeg1DistRows;
					}
					break;
			}
			BoltPattern.IntermedDistCols[0] = dfDistLeftCol;
			for (i = 1; i < fillerData.nLeg1NoCols; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dLeg1DistCols;
			BoltPattern.IntermedDistCols[i] = dfDistCol;
			BoltPattern.IntermedDistRows[0] = dfDistRow;
			for (i = 1; i < fillerData.nLeg1NoRows; i++)
				BoltPattern.IntermedDistRows[i] = fillerData.dLeg1DistRows;
			BoltPattern.IntermedDistRows[i] = dfDistRightRow;

			double dfTol = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
			if (fillerData.nHoleToleranceDefinition == 1)
				dfTol = fillerData.dHoleTolerance;

			BoltPattern.Hole.HorizLength[0] = fillerData.dBoltsDiameter + dfTol;
			BoltPattern.Hole.VertLength[0] = fillerData.dBoltsDiameter + dfTol;
			BoltPattern.Hole.HorizOffset[0] = 0.0;
			BoltPattern.Hole.VertOffset[0] = 0.0;
		}

		/// <summary>
		/// Smallest distance from a right-leg bolt row to the edge given by the projection and the
		/// profile depth. It returns 0 when the leg has no bolts, and Double.MaxValue in the
		/// straight case when no row lies on the positive side.
		/// </summary>
		private double getNearestDistToFlangeRight(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			if (fillerData.nLeg1CreateBolts == 0)
			{
				return 0.0;
			}
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double dfDepth = this.m_BeamData.H;
			double dfLeg2 = fillerData.dLegLength2;
			double dDist;
			if (JointDesignUtils.Utils.Equals(dfAlpha, 0.0))
			{
				double[] BorderDist = new double[boltPattern.IntermedDistRows.Length - 1];
				// Straight case: for a negative moment the rows are walked from the far gap with
				// Projection2, and for a positive one from the first gap with Projection1. Each
				// row's distance is LegWidth1 − cumulative gap − projection − H.
				if (!bSignMPositive)
				{
					double dfProjection = boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1];
					int nValue = 0;
					for (int i = 0; i < boltPattern.IntermedDistRows.Length - 1; ++i)
					{
						BorderDist[i] = fillerData.dLegWidth1 - dfProjection - fillerData.dProjection2 - dfDepth;
						if (BorderDist[i] > 0)
						{
							nValue++;
						}
						dfProjection += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - (i + 1)];
					}
					// Sorting puts the nValue positive distances at the end, so the last nValue
					// entries hold them and their minimum is the smallest positive one: [80, −20,
					// 30] → [−20, 30, 80] → [30, 80] → 30. A distance of exactly 0 does not count
					// as positive.
					double[] BorderDist4min = new double[nValue];
					Array.Sort(BorderDist);
					for (int i = 0; i < nValue; ++i)
					{
						BorderDist4min[i] = BorderDist[BorderDist.Length - nValue + i];
					}
					if (BorderDist4min.Length != 0)
					{
						dDist = BorderDist4min.Min();
					}
					else
					{
						dDist = Double.MaxValue;
					}
				}
				else
				{
					double dfProjection = boltPattern.IntermedDistRows[0];
					int nValue = 0;
					for (int i = 0; i < boltPattern.IntermedDistRows.Length - 1; ++i)
					{
						BorderDist[i] = fillerData.dLegWidth1 - dfProjection - fillerData.dProjection1 - dfDepth;
						if (BorderDist[i] > 0)
						{
							nValue++;
						}
						dfProjection += boltPattern.IntermedDistRows[(i + 1)];
					}
					double[] BorderDist4min = new double[nValue];
					Array.Sort(BorderDist);
					for (int i = 0; i < nValue; ++i)
					{
						BorderDist4min[i] = BorderDist[BorderDist.Length - nValue + i];
					}
					if (BorderDist4min.Length != 0)
					{
						dDist = BorderDist4min.Min();
					}
					else
					{
						dDist = Double.MaxValue;
					}
				}
			}
			else
			{
				// Angled case: each bolt gets a height of dfDist4 + (leg − column coordinate) ×
				// tan(dfAlpha), reduced by the row gaps walked from the far edge and then
				// projected by cos(dfAlpha). The grid is computed twice, once with dfDist3 from
				// the depth and once from Projection3 × tan(dfAlpha) alone, and the lower minimum
				// is returned. Negative heights are kept here.
				double alpha1 = (180.0 - fillerData.dPlateLegAngle);
				double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
				double dfDist1bis = fillerData.dProjection3 - dfDist1;
				double alpha2 = fillerData.dPlateLegAngle - 90.0;
				double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
				double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
				double dfDist3 = (dfDepth + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
				double dfDist4 = dfDist2 + dfDist3 - boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1];

				double[] BorderDist = new double[(boltPattern.IntermedDistRows.Length - 1) * (boltPattern.IntermedDistCols.Length - 1)];
				double dfHeight, dfDistCol = 0.0;
				for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
				{
					dfDistCol += boltPattern.IntermedDistCols[i];
					dfHeight = dfDist4 + (dfLeg2 - dfDistCol) * Math.Tan(dfAlpha * Math.PI / 180.0);
					for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
					{
						BorderDist[j + i * (boltPattern.IntermedDistRows.Length - 1)] = dfHeight * Math.Cos(dfAlpha * Math.PI / 180.0);
						dfHeight -= boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - j - 2];
					}
				}
				double dfDist4min = BorderDist.Min();
				dfDist3 = fillerData.dProjection3 * Math.Tan(dfAlpha * Math.PI / 180.0);
				dfDist4 = dfDist2 + dfDist3 - boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1];
				double[] BorderDist2 = new double[(boltPattern.IntermedDistRows.Length - 1) * (boltPattern.IntermedDistCols.Length - 1)];
				dfDistCol = 0.0;
				for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
				{
					dfDistCol += boltPattern.IntermedDistCols[i];
					dfHeight = dfDist4 + (dfLeg2 - dfDistCol) * Math.Tan(dfAlpha * Math.PI / 180.0);
					for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
					{
						BorderDist2[j + i * (boltPattern.IntermedDistRows.Length - 1)] = dfHeight * Math.Cos(dfAlpha * Math.PI / 180.0);
						dfHeight -= boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - j - 2];
					}
				}
				double dfDist4bis = BorderDist2.Min();
				dDist = Math.Min(dfDist4min, dfDist4bis);
			}
			return dDist;
		}

		/// <summary>
		/// Distance from the left leg's bolts to a line at half the profile depth; getMomentArmLeft
		/// uses it as its base. It returns 0 when the leg has no bolts.
		/// </summary>
		private double getLeftDistToNeutralAxis(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			double dDist;
			if (1 == fillerData.nLeg2CreateBolts)
			{
				double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
				double dfDepth = this.m_BeamData.H;
				double dfLeg2 = fillerData.dLegLength1;
				if (JointDesignUtils.Utils.Equals(dfAlpha, 0.0))
				{
					// Straight case: works as the flange-distance methods do, but with H/2,
					// scanning columns along the leg. The smallest positive value wins, and
					// Double.MaxValue is returned if none is positive.
					double[] BorderDist = new double[boltPattern.IntermedDistCols.Length - 1];
					if (!bSignMPositive)
					{
						double dfProjection = boltPattern.IntermedDistCols[boltPattern.IntermedDistCols.Length - 1];
						for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
						{

							BorderDist[i] = dfLeg2 - dfProjection - fillerData.dProjection2 - dfDepth / 2.0;
							dfProjection += boltPattern.IntermedDistCols[boltPattern.IntermedDistCols.Length - 1 - (i + 1)];
						}
					}
					else
					{
						double dfProjection = boltPattern.IntermedDistCols[0];
						for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
						{
							BorderDist[i] = dfLeg2 - dfProjection - fillerData.dProjection1 - dfDepth / 2.0;
							dfProjection += boltPattern.IntermedDistCols[(i + 1)];
						}


					}
					dDist = Double.MaxValue;
					for (int i = 0; i < BorderDist.Length; ++i)
					{
						if ((BorderDist[i] > 0))
						{
							dDist = Math.Min(dDist, BorderDist[i]);
						}
					}
				}
				else
				{
					// Angled case: only bolts flagged by Fl_Left1 contribute. The height starts at
					// leg − dfDist3 − dfDist2 + LegWidth2 × tan(dfAlpha), drops by each column gap
					// and by tan(dfAlpha) per unit of row distance, and is then projected by
					// cos(dfAlpha).
					int[,] nOuterIndex;
					getArrayWithIndexOfOuterBoltsFl_Left1(fillerData, boltPattern, out nOuterIndex);
					int nNumbOuter = 0;
					for (int i = 0; i < nOuterIndex.GetLength(0); ++i)
					{
						for (int j = 0; j < nOuterIndex.GetLength(1); ++j)
						{
							if (nOuterIndex[i, j] == 1)
							{
								nNumbOuter++;
							}
						}
					}

					double alpha1 = (180.0 - fillerData.dPlateLegAngle);
					double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
					double dfDist1bis = fillerData.dProjection3 - dfDist1;
					double alpha2 = fillerData.dPlateLegAngle - 90.0;
					double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
					double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
					double dfDist3 = (dfDepth / 2.0 + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
					double dfDist4 = fillerData.dLegWidth2 * Math.Tan(dfAlpha * Math.PI / 180.0);
					double dfHalfHleight = dfLeg2 - dfDist3 - dfDist2 + dfDist4;

					double[] FlangeDist = new double[nNumbOuter];
					double dfDist = 0.0;

					int kk = 0;
					double dfDist5;
					for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
					{
						// The first column's height is already reduced by the edge gap
						// IntermedDistCols[0], so the heights are taken at the bolt positions.
						dfHalfHleight = dfHalfHleight - boltPattern.IntermedDistCols[i];
						dfDist = 0.0;
						for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
						{
							dfDist += boltPattern.IntermedDistRows[j];
							dfDist5 = dfDist * Math.Tan(dfAlpha * Math.PI / 180.0);
							double dfHeigh = dfHalfHleight - dfDist5;
							if (nOuterIndex[i, j] == 1)
							{
								FlangeDist[kk] = dfHeigh * Math.Cos(dfAlpha * Math.PI / 180.0);
								kk++;
							}
						}
					}
					dDist = FlangeDist.Min();
				}
			}
			else
			{
				dDist = 0.0;
			}
			return dDist;
		}

		/// <summary>
		/// Right-leg counterpart, working along LegWidth1 with H/2; the straight-corner formula is
		/// used at every leg angle. It returns the smallest positive distance, Double.MaxValue if
		/// none is positive, and 0 without bolts.
		/// </summary>
		private double getRightDistToNeutralAxis(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			if (1 == fillerData.nLeg1CreateBolts)
			{

				double[] BorderDist = new double[boltPattern.IntermedDistRows.Length - 1];
				double dfDepth = this.m_BeamData.H;


				double dDist;
				if (!bSignMPositive)
				{
					double dfProjection = boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1];

					for (int i = 0; i < boltPattern.IntermedDistRows.Length - 1; ++i)
					{
						BorderDist[i] = fillerData.dLegWidth1 - dfProjection - fillerData.dProjection2 - dfDepth / 2.0;
						dfProjection += boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1 - (i + 1)];
					}
					dDist = Double.MaxValue;
					for (int i = 0; i < BorderDist.Length; ++i)
					{
						if ((BorderDist[i] > 0))
						{
							dDist = Math.Min(dDist, BorderDist[i]);
						}
					}
				}
				else
				{
					double dfProjection = boltPattern.IntermedDistRows[0];

					for (int i = 0; i < boltPattern.IntermedDistRows.Length - 1; ++i)
					{
						BorderDist[i] = fillerData.dLegWidth1 - dfProjection - fillerData.dProjection1 - dfDepth / 2.0;
						dfProjection += boltPattern.IntermedDistRows[(i + 1)];
					}
					dDist = Double.MaxValue;
					for (int i = 0; i < BorderDist.Length; ++i)
					{
						if ((BorderDist[i] > 0))
						{
							dDist = Math.Min(dDist, BorderDist[i]);
						}
					}
				}
				return dDist;
			}
			else
			{
				return 0.0;
			}
		}


		/// <summary>
		/// Left-leg counterpart of getNearestDistToFlangeRight, scanning columns along dLegLength1
		/// against the full depth H. Both results start at Double.MaxValue, and the smaller one is
		/// returned.
		/// </summary>
		private double getNearestDistToFlangeLeft(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{

			if (fillerData.nLeg2CreateBolts == 0)
			{
				return 0.0;
			}

			double dfDepth = this.m_BeamData.H;
			double dfLeg2 = fillerData.dLegLength1;
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double dfDist = Double.MaxValue;
			double dfDistSecond = Double.MaxValue;
			if (JointDesignUtils.Utils.Equals(dfAlpha, 0.0))
			{
				double[] BorderDist = new double[boltPattern.IntermedDistCols.Length - 1];

				if (!bSignMPositive)
				{
					double dfProjection = boltPattern.IntermedDistCols[boltPattern.IntermedDistCols.Length - 1];
					int nValue = 0;
					for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
					{
						BorderDist[i] = dfLeg2 - dfProjection - fillerData.dProjection2 - dfDepth;
						if (BorderDist[i] > 0)
						{
							nValue++;
						}
						dfProjection += boltPattern.IntermedDistCols[boltPattern.IntermedDistCols.Length - 1 - (i + 1)];
					}
					double[] BorderDist4min2 = new double[nValue];
					Array.Sort(BorderDist);
					for (int i = 0; i < nValue; ++i)
					{
						BorderDist4min2[i] = BorderDist[BorderDist.Length - nValue + i];
					}
					if (BorderDist4min2.Length != 0)
					{
						dfDist = BorderDist4min2.Min();
					}
					else
					{
						dfDist = Double.MaxValue;
					}
				}
				else
				{
					double dfProjection = boltPattern.IntermedDistCols[0];
					int nValue = 0;
					for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
					{
						BorderDist[i] = dfLeg2 - dfProjection - fillerData.dProjection1 - dfDepth;
						if (BorderDist[i] > 0)
						{
							nValue++;
						}
						dfProjection += boltPattern.IntermedDistCols[(i + 1)];
					}
					double[] BorderDist4min2 = new double[nValue];
					Array.Sort(BorderDist);
					for (int i = 0; i < nValue; ++i)
					{
						BorderDist4min2[i] = BorderDist[BorderDist.Length - nValue + i];
					}
					if (BorderDist4min2.Length != 0)
					{
						dfDist = BorderDist4min2.Min();
					}
					else
					{
						dfDist = Double.MaxValue;
					}
				}
			}
			else
			{
				int[,] nOuterIndex;
				// Angled case, first pass: uses the bolts flagged by Fl_Left1, with the depth term
				// in dfDist3.
				getArrayWithIndexOfOuterBoltsFl_Left1(fillerData, boltPattern, out nOuterIndex);
				int nNumbOuter = 0;
				for (int i = 0; i < nOuterIndex.GetLength(0); ++i)
				{
					for (int j = 0; j < nOuterIndex.GetLength(1); ++j)
					{
						if (nOuterIndex[i, j] == 1)
						{
							nNumbOuter++;
						}
					}
				}

				double alpha1 = (180.0 - fillerData.dPlateLegAngle);
				double dfDist1 = fillerData.dProjection1 * Math.Cos(alpha1 * Math.PI / 180.0);
				double dfDist1bis = fillerData.dProjection3 - dfDist1;
				double alpha2 = fillerData.dPlateLegAngle - 90.0;
				double dfProjLeg2 = dfDist1bis * Math.Tan(alpha2 * Math.PI / 180.0);
				double dfDist2 = fillerData.dProjection1 * Math.Sin(alpha1 * Math.PI / 180.0) - dfProjLeg2;
				double dfDist3 = (dfDepth + fillerData.dProjection3 * Math.Sin(dfAlpha * Math.PI / 180.0)) / Math.Sin((90.0 - dfAlpha) * Math.PI / 180.0);
				double dfDist4 = fillerData.dLegWidth2 * Math.Tan(dfAlpha * Math.PI / 180.0);
				double dfHalfHleight = dfLeg2 - dfDist3 - dfDist2 + dfDist4;

				double[] FlangeDist = new double[nNumbOuter];
				double dfDist5 = 0.0, dfDist6 = 0.0;

				int k = 0;

				for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
				{
					dfHalfHleight = dfHalfHleight - boltPattern.IntermedDistCols[i];
					dfDist5 = 0.0;
					for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
					{
						dfDist5 += boltPattern.IntermedDistRows[j];
						dfDist6 = dfDist5 * Math.Tan(dfAlpha * Math.PI / 180.0);
						double dfHeigh = dfHalfHleight - dfDist6;
						// Row j is counted from the near edge here, while the flag array counts
						// from the far edge, hence the index Length − 2 − j.
						if (nOuterIndex[i, boltPattern.IntermedDistRows.Length - 2 - j] == 1)
						{
							FlangeDist[k] = dfHeigh * Math.Cos(dfAlpha * Math.PI / 180.0);
							k++;
						}
					}
				}
				if (FlangeDist.Length != 0)
				{
					dfDist = FlangeDist.Min();
				}
				// Second pass with the Fl_Left2 flags and no depth term in dfDist3. A pass with no
				// flagged bolts keeps its Double.MaxValue.
				int[,] nOuterIndex2;
				getArrayWithIndexOfOuterBoltsFl_Left2(fillerData, boltPattern, out nOuterIndex2);
				int nNumbOuter2 = 0;
				for (int i = 0; i < nOuterIndex2.GetLength(0); ++i)
				{
					for (int j = 0; j < nOuterIndex2.GetLength(1); ++j)
					{
						if (nOuterIndex2[i, j] == 1)
						{
							nNumbOuter2++;
						}
					}
				}
				dfDist3 = fillerData.dProjection3 * Math.Tan(dfAlpha * Math.PI / 180.0);
				dfHalfHleight = dfLeg2 - dfDist3 - dfDist2 + dfDist4;
				double[] FlangeDist2 = new double[nNumbOuter2];
				double dfDist7 = 0.0;
				k = 0;

				for (int i = 0; i < boltPattern.IntermedDistCols.Length - 1; ++i)
				{
					dfHalfHleight = dfHalfHleight - boltPattern.IntermedDistCols[i];
					dfDist7 = 0.0;
					for (int j = 0; j < boltPattern.IntermedDistRows.Length - 1; ++j)
					{
						dfDist7 += boltPattern.IntermedDistRows[j];
						dfDist6 = dfDist7 * Math.Tan(dfAlpha * Math.PI / 180.0);
						double dfHeigh = dfHalfHleight - dfDist6;
						if (nOuterIndex2[i, boltPattern.IntermedDistRows.Length - 2 - j] == 1)
						{
							FlangeDist2[k] = dfHeigh * Math.Cos(dfAlpha * Math.PI / 180.0);
							k++;
						}
					}
				}
				if (FlangeDist2.Length != 0)
				{
					dfDistSecond = FlangeDist2.Min();
				}

			}
			return Math.Min(dfDist, dfDistSecond);
		}

		/// <summary>
		/// Lever arm for the left bolts: the distance to the half-depth line plus half the span of
		/// the outer bolt columns times cos(dfAlpha). It returns 0 when the leg has no bolts.
		/// </summary>
		private double getMomentArmLeft(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			if (fillerData.nLeg2CreateBolts == 0)
			{
				return 0.0;
			}
			double dfAlpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;

			int nNumberOfBolts = this.getNoOfOuterBoltsLeft(fillerData, boltPattern, bSignMPositive);
			double dfDist = 0.0;
			if (bSignMPositive)
			{
				// The number of outer columns is the outer bolt count divided by the bolt rows,
				// and their inner spacings are summed: from index 1 upward for a positive moment,
				// downward from that count for a negative one. Example: 4 outer bolts in 2 rows
				// give 2 columns; with spacing 80 the arm is the neutral-axis distance + 40 at
				// 90°.
				for (int i = 1; i < nNumberOfBolts / (boltPattern.IntermedDistRows.Length - 1); ++i)
				{
					dfDist += boltPattern.IntermedDistCols[i];
				}
			}
			else
			{
				for (int i = 1; i < nNumberOfBolts / (boltPattern.IntermedDistRows.Length - 1); ++i)
				{
					dfDist += boltPattern.IntermedDistCols[nNumberOfBolts / (boltPattern.IntermedDistRows.Length - 1) - i];
				}
			}
			// Get dist to neutral axis
			double dfLeftDistNeutralAxis = this.getLeftDistToNeutralAxis(fillerData, boltPattern, bSignMPositive);
			double dfValue = dfDist / 2.0 * Math.Cos(dfAlpha * Math.PI / 180.0);
			return dfLeftDistNeutralAxis + dfValue;
		}

		/// <summary>
		/// Right-leg counterpart, with rows and columns swapped and no cos(dfAlpha) factor.
		/// </summary>
		private double getMomentArmRight(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern boltPattern, bool bSignMPositive)
		{
			if (fillerData.nLeg1CreateBolts == 0)
			{
				return 0.0;
			}

			int nNumberOfBolts = this.getNoOfOuterBoltsRight(fillerData, boltPattern, bSignMPositive);
			double dfDist = 0.0;
			if (bSignMPositive)
			{
				for (int i = 1; i < nNumberOfBolts / (boltPattern.IntermedDistCols.Length - 1); ++i)
				{
					dfDist += boltPattern.IntermedDistRows[i];
				}
			}
			else
			{
				for (int i = 1; i < nNumberOfBolts / (boltPattern.IntermedDistCols.Length - 1); ++i)
				{
					dfDist += boltPattern.IntermedDistRows[nNumberOfBolts / (boltPattern.IntermedDistCols.Length - 1) - i];
				}
			}
			double dfLeftDistNeutralAxis = this.getRightDistToNeutralAxis(fillerData, boltPattern, bSignMPositive);
			return dfLeftDistNeutralAxis + dfDist / 2.0;
		}

		/// <summary>
		/// Presizes the bolts on an I-Profile
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus presizeBoltsOnBeam(JointDesignReport Report, JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern BoltPattern, bool bLeft, int nTorsorsIndex)
		{
			// Grows the bolt diameter until the strength checks pass or no larger diameter is
			// available. It then stores the result in the BoltsDiameter parameter and adds the
			// chapter of one final check to Report. The attempts write into a private localReport,
			// so the main report receives only that final chapter.
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;

			// In this method we used two different values for diameter of bolts
			// to change already initialized fillerData.dBoltsDiameter we create new variable.
			double dfDiameter = fillerData.dBoltsDiameter;

			double dfLeg2 = fillerData.dLegLength1;
			double dfLeg1 = fillerData.dLegLength2;
			double dfAreaPlate;
			double alpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			// Plate area for the bolt check. At 90° with legs 500 and widths 400: dfH1 = dfH2 =
			// 100, so the area is 600 × 400 / 2 twice = 240000. That equals two 500 × 400 legs
			// less their 400 × 400 overlap.
			double dfH1 = (dfLeg2 - fillerData.dLegWidth1 / Math.Cos(2.0 * alpha * Math.PI / 180.0) - fillerData.dLegWidth2 * Math.Tan(alpha * Math.PI / 180.0));
			double dfH2 = (dfLeg1 - fillerData.dLegWidth2 / Math.Cos(2.0 * alpha * Math.PI / 180.0) - fillerData.dLegWidth1 * Math.Tan(alpha * Math.PI / 180.0));

			dfAreaPlate = (dfLeg1 + dfH1) * fillerData.dLegWidth1 / 2.0 + (dfLeg2 + dfH2) * fillerData.dLegWidth2 / 2.0;
			// Index 0 is the plate (its thickness and the base-plate Fu); index 1 is the beam
			// flange (tf and the profile's Fu).
			double[] dfTensileStrength = new double[2];
			double[] dfRepTheckness = new double[2];
			dfRepTheckness[0] = fillerData.dPlateThickness;
			dfRepTheckness[1] = this.m_BeamData.tf;

			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;

			bool bIsBoltDiameterStored = true;

			string sBoltStandard = fillerData.sBoltsStandard;
			string sBoltSet = fillerData.sBoltsSet;
			string sBoltMaterial = fillerData.sBoltsMaterial;

			// Make bolt checks
			JointDesignReport localReport = new JointDesignReport(new UnitsManager(Joint.Units));
			if (bLeft)
				localReport.Name = Prompts.Instance["JCheck_BoltLeg1Checking"];
			else
				localReport.Name = Prompts.Instance["JCheck_BoltLeg2Checking"];
			localReport.AddLoadCase("");

			// retVal starts at UNKNOWN, so the body runs at least once. The loop ends on OK or
			// when the diameter lookup reports that no further size is stored.
			while (retVal != eJointStatus.eJointStatus_OK && bIsBoltDiameterStored)
			{

				// Get the model parameters of the bolt pattern for both legs
				if (bLeft)
				{
					// The pattern is rebuilt from the current fillerData diameter on every
					// attempt. Assigning the out parameter changes only this method's BoltPattern,
					// not the caller's variable.
					getBoltPatternLeft(fillerData, out BoltPattern);
					localReport.AddChapter(Prompts.Instance["JCheck_BoltLeg1Checking"]);
				}
				else
				{
					getBoltPatternRight(fillerData, out BoltPattern);
					localReport.AddChapter(Prompts.Instance["JCheck_BoltLeg2Checking"]);
				}

				// The capacity values are cleared so that each attempt starts from zero.
				localReport.ConnectionCapacity.resetValues();
				BoltStrengthCheck sBoltBoltStrengthCheck = new BoltStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, BoltPattern, dfTensileStrength, dfRepTheckness, true, 0.0);
				sBoltBoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
				sBoltBoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
				sBoltBoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;

				sBoltBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
				sBoltBoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;
				sBoltBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
				sBoltBoltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
				sBoltBoltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
				sBoltBoltStrengthCheck.VerfiyConditions = false;
				sBoltBoltStrengthCheck.PlateArea = dfAreaPlate;

				// Only a negative M counts as negative here; zero is treated as positive.
				bool bSignM = true;
				if (m_dfM[nTorsorsIndex] < 0) // libStand 11.0 to m_dfM[i]
				{
					bSignM = false;
				}
				if (bLeft)
					sBoltBoltStrengthCheck.DistFlangeBolt = getNearestDistToFlangeLeft(fillerData, BoltPattern, bSignM);
				else
					sBoltBoltStrengthCheck.DistFlangeBolt = getNearestDistToFlangeRight(fillerData, BoltPattern, bSignM);

				if (bLeft)
					sBoltBoltStrengthCheck.NumberOfBolts = getNoOfOuterBoltsLeft(fillerData, BoltPattern, bSignM);
				else
					sBoltBoltStrengthCheck.NumberOfBolts = getNoOfOuterBoltsRight(fillerData, BoltPattern, bSignM);

				if (bLeft)
					sBoltBoltStrengthCheck.MomentArm = getMomentArmLeft(fillerData, BoltPattern, bSignM);
				else
					sBoltBoltStrengthCheck.MomentArm = getMomentArmRight(fillerData, BoltPattern, bSignM);

				// A non-positive axial force, including one equal to 0 within Utils.Equals, is
				// checked as shear only.
				if ((m_dfP[nTorsorsIndex] < 0) || JointDesignUtils.Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
					sBoltBoltStrengthCheck.OnlyShearForceExists = true;

				if (sBoltBoltStrengthCheck.VerifyConditions() == CheckState.OK)
				{
					retVal = eJointStatus.eJointStatus_OK;
				}
				else
				{
					retVal = eJointStatus.eJointStatus_CHECK;
				}
				// The combined-forces verification decides the status only once the conditions
				// pass. When they fail it still runs and adds its output to the chapter, and the
				// status stays CHECK.
				if (retVal == eJointStatus.eJointStatus_OK)
				{
					if (sBoltBoltStrengthCheck.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
						retVal = eJointStatus.eJointStatus_OK;
					else
						retVal = eJointStatus.eJointStatus_CHECK;
				}
				else
				{
					sBoltBoltStrengthCheck.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
				}

				if (retVal != eJointStatus.eJointStatus_OK)
				{
					// On failure, the next stored diameter above the current one is fetched for
					// the bolt's standard, set and material. It is written both to the joint and
					// to the local fillerData, so the next attempt rebuilds the pattern with it.
					double dfDiameterOld = fillerData.dBoltsDiameter;
					BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dfDiameterOld, out bIsBoltDiameterStored);
					this.m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
					fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
				}
			}
			// If no size passed, the diameter the method started with is restored on the joint.
			if (retVal != eJointStatus.eJointStatus_OK)
			{
				this.m_joint.SetJointParam(dfDiameter, "BoltsDiameter");
				fillerData.dBoltsDiameter = dfDiameter;
			}
			else
			{
				fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
				this.m_joint.SetJointParam(fillerData.dBoltsDiameter, "BoltsDiameter");
			}


			// Final run with the chosen diameter; its chapter is the one that reaches Report.
			if (bLeft)
			{
				getBoltPatternLeft(fillerData, out BoltPattern);
				localReport.AddChapter(Prompts.Instance["JCheck_BoltLeg1Checking"]);
			}
			else
			{
				getBoltPatternRight(fillerData, out BoltPattern);
				localReport.AddChapter(Prompts.Instance["JCheck_BoltLeg2Checking"]);
			}

			localReport.ConnectionCapacity.resetValues();

			BoltStrengthCheck BoltBoltStrengthCheck = new BoltStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, BoltPattern, dfTensileStrength, dfRepTheckness, true, 0.0);
			BoltBoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
			BoltBoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
			BoltBoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;

			BoltBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
			BoltBoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;
			BoltBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
			BoltBoltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
			BoltBoltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
			BoltBoltStrengthCheck.VerfiyConditions = false;
			BoltBoltStrengthCheck.PlateArea = dfAreaPlate;

			bool bSignMBolt = true;
			if (m_dfM[nTorsorsIndex] < 0) // libStand 11.0 to m_dfM[i]
			{
				bSignMBolt = false;
			}
			if (bLeft)
				BoltBoltStrengthCheck.DistFlangeBolt = getNearestDistToFlangeLeft(fillerData, BoltPattern, bSignMBolt);
			else
				BoltBoltStrengthCheck.DistFlangeBolt = getNearestDistToFlangeRight(fillerData, BoltPattern, bSignMBolt);

			if (bLeft)
				BoltBoltStrengthCheck.NumberOfBolts = getNoOfOuterBoltsLeft(fillerData, BoltPattern, bSignMBolt);
			else
				BoltBoltStrengthCheck.NumberOfBolts = getNoOfOuterBoltsRight(fillerData, BoltPattern, bSignMBolt);

			if (bLeft)
				BoltBoltStrengthCheck.MomentArm = getMomentArmLeft(fillerData, BoltPattern, bSignMBolt);
			else
				BoltBoltStrengthCheck.MomentArm = getMomentArmRight(fillerData, BoltPattern, bSignMBolt);

			if ((m_dfP[nTorsorsIndex] < 0) || JointDesignUtils.Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
				BoltBoltStrengthCheck.OnlyShearForceExists = true;

			if (BoltBoltStrengthCheck.VerifyConditions() == CheckState.OK)
			{
				retVal = eJointStatus.eJointStatus_OK;
			}
			else
			{
				retVal = eJointStatus.eJointStatus_CHECK;
			}



			retVal = (BoltBoltStrengthCheck.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);
			// Only the capacity values and the last chapter of localReport are transferred: Report
			// gets a new chapter, and that slot is then overwritten with localReport's chapter.
			Report.ConnectionCapacity.setNecessaryValuesFrom(localReport.ConnectionCapacity);

			if (bLeft)
				Report.AddChapter(Prompts.Instance["JCheck_BoltLeg1Checking"]);
			else
				Report.AddChapter(Prompts.Instance["JCheck_BoltLeg2Checking"]);

			Report.Chapter[Report.Chapter.Length - 1] = localReport.Chapter[localReport.Chapter.Length - 1];
			return retVal;
		}

		/// <summary>
		///  Checks the bolts on an I-Profile
		/// </summary>
		/// <param name="Report"></param>
		/// <param name="fillerData"></param>
		/// <returns></returns>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnBeam(JointDesignReport Report, JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern BoltPattern, bool bLeft, int nTorsorsIndex)
		{
			// Single check of one leg's bolts at the stored diameter, writing directly into
			// Report. It uses the same plate area, materials, moment-sign and shear-only rules as
			// presizeBoltsOnBeam.
			double dfLeg2 = fillerData.dLegLength1;
			double dfLeg1 = fillerData.dLegLength2;

			double[] dfTensileStrength = new double[2];
			double[] dfRepTheckness = new double[2];
			dfRepTheckness[0] = fillerData.dPlateThickness;
			dfRepTheckness[1] = this.m_BeamData.tf;

			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;

			if (bLeft)
			{
				Report.AddChapter(Prompts.Instance["JCheck_BoltLeg1Checking"]);
			}
			else
			{
				Report.AddChapter(Prompts.Instance["JCheck_BoltLeg2Checking"]);
			}
			BoltStrengthCheck BoltBoltStrengthCheck = new BoltStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfTensileStrength, dfRepTheckness, true, 0.0);
			BoltBoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
			double alpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double dfH1 = (dfLeg2 - fillerData.dLegWidth1 / Math.Cos(2.0 * alpha * Math.PI / 180.0) - fillerData.dLegWidth2 * Math.Tan(alpha * Math.PI / 180.0));
			double dfH2 = (dfLeg1 - fillerData.dLegWidth2 / Math.Cos(2.0 * alpha * Math.PI / 180.0) - fillerData.dLegWidth1 * Math.Tan(alpha * Math.PI / 180.0));

			double dfAreaPlate = (dfLeg1 + dfH1) * fillerData.dLegWidth1 / 2.0 + (dfLeg2 + dfH2) * fillerData.dLegWidth2 / 2.0;
			BoltBoltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
			BoltBoltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;

			BoltBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
			BoltBoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0.0;
			BoltBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
			BoltBoltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
			BoltBoltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
			BoltBoltStrengthCheck.VerfiyConditions = false;
			BoltBoltStrengthCheck.PlateArea = dfAreaPlate;

			bool bSignM = true;
			if (m_dfM[nTorsorsIndex] < 0) // libStand 11.0 to m_dfM[i]
			{
				bSignM = false;
			}
			if (bLeft)
				BoltBoltStrengthCheck.DistFlangeBolt = getNearestDistToFlangeLeft(fillerData, BoltPattern, bSignM);
			else
				BoltBoltStrengthCheck.DistFlangeBolt = getNearestDistToFlangeRight(fillerData, BoltPattern, bSignM);

			if (bLeft)
				BoltBoltStrengthCheck.NumberOfBolts = getNoOfOuterBoltsLeft(fillerData, BoltPattern, bSignM);
			else
				BoltBoltStrengthCheck.NumberOfBolts = getNoOfOuterBoltsRight(fillerData, BoltPattern, bSignM);

			if (bLeft)
				BoltBoltStrengthCheck.MomentArm = getMomentArmLeft(fillerData, BoltPattern, bSignM);
			else
				BoltBoltStrengthCheck.MomentArm = getMomentArmRight(fillerData, BoltPattern, bSignM);

			if ((m_dfP[nTorsorsIndex] < 0) || JointDesignUtils.Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
				BoltBoltStrengthCheck.OnlyShearForceExists = true;

			BoltBoltStrengthCheck.VerifyConditions();
			// The returned status is decided by the combined-forces verification with this case's
			// moment and projected forces.
			if (BoltBoltStrengthCheck.BoltStrengthVerificationAtCombinedForces2(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
			{
				return eJointStatus.eJointStatus_OK;
			}
			else
			{
				return eJointStatus.eJointStatus_CHECK;
			}
		}

		/// <summary>
		/// Checks the I profile's column bases
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkColumnBasesLeft(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Checks the column base and concrete bearing for one case from the axial force, the
			// plate area, the concrete class and the support area. It runs whichever legs have
			// bolts and is given the left pattern.
			double dfLeg2 = fillerData.dLegLength1;
			double dfLeg1 = fillerData.dLegLength2;

			double[] dfTensileStrength = new double[2];
			double[] dfRepTheckness = new double[2];
			dfRepTheckness[0] = fillerData.dPlateThickness;
			dfRepTheckness[1] = this.m_BeamData.tf;

			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;
			double alpha = (fillerData.dPlateLegAngle - 90.0) / 2.0;
			double dfH1 = (dfLeg2 - fillerData.dLegWidth1 / Math.Cos(2.0 * alpha * Math.PI / 180.0) - fillerData.dLegWidth2 * Math.Tan(alpha * Math.PI / 180.0));
			double dfH2 = (dfLeg1 - fillerData.dLegWidth2 / Math.Cos(2.0 * alpha * Math.PI / 180.0) - fillerData.dLegWidth1 * Math.Tan(alpha * Math.PI / 180.0));

			double dfAreaPlate = (dfLeg1 + dfH1) * fillerData.dLegWidth1 / 2.0 + (dfLeg2 + dfH2) * fillerData.dLegWidth2 / 2.0;

			Report.AddChapter(Prompts.Instance["ColumnVerification"]);
			// Initialize the output file
			BoltStrengthCheck BoltBoltStrengthCheck = new BoltStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dfTensileStrength, dfRepTheckness, true, 0.0);
			BoltBoltStrengthCheck.PlateArea = dfAreaPlate;
			BoltBoltStrengthCheck.ConcreteClass = m_sConcreteClass;
			BoltBoltStrengthCheck.SupportArea = m_dSupportArea;

			// NominalBearingStrength is read from the check afterwards and kept in
			// m_dNominalBearingStrength for checkBasePlate.
			eJointStatus retVal = BoltBoltStrengthCheck.ColumnBasesAndBearingOnConcrete(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			// libStand 11.0
			m_dNominalBearingStrength = BoltBoltStrengthCheck.NominalBearingStrength;

			return retVal;
		}


		/// <summary>
		/// Checks the thickness of the base plate
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBasePlate(JointDesignReport Report, JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern BoltPattern, bool bLeft, bool bCheck, int nTorsorIndex)
		{
			// Bending check of the plate on one leg. The left leg passes H and W as the profile
			// dimensions and uses getMomentArmLeft for AnchorRod. The right leg passes W and 0.0
			// and uses getMomentArmRight.
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;
			double dfDepth = this.m_BeamData.H;
			double dfWidth = this.m_BeamData.W;
			double dfLeg2 = fillerData.dLegLength1;
			double dfLeg1 = fillerData.dLegLength2;
			if (bLeft)
			{
				Report.AddChapter(Prompts.Instance["JCheck_BasePlateLeg1Verification"]);
			}
			else
			{
				Report.AddChapter(Prompts.Instance["JCheck_BasePlateLeg2Verification"]);
			}
			// Perform the checking
			if (bLeft)
			{
				EndPlateStrengthCheck EndBasePlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, fillerData.dPlateThickness, 1.0, dfLeg2, dfLeg1, m_BasePlateMaterial, dfDepth, dfWidth);
				EndBasePlateStrengthCheck.BeamFlange = m_BeamData.tf;
				// Here only M > 0 counts as positive, so a zero moment takes the negative side,
				// whereas the bolt methods treat zero as positive.
				EndBasePlateStrengthCheck.AnchorRod = getMomentArmLeft(fillerData, BoltPattern, (m_dfM[nTorsorIndex] > 0));
				EndBasePlateStrengthCheck.SideBolts = true;
				EndBasePlateStrengthCheck.UsedForChecking = bCheck;

				// libStand 11.0
				EndBasePlateStrengthCheck.NominalBearingStrength = m_dNominalBearingStrength;

				// Call libStand
				retVal = EndBasePlateStrengthCheck.Check_BasePlateResistanceAtBending(m_dfP[nTorsorIndex], m_dfM[nTorsorIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				// Presize: the thickness found by the check is stored as the PlateThickness
				// parameter. fillerData is a copy, so the caller's thickness is unchanged, and the
				// joint parameter carries the result.
				if (!bCheck)
				{
					fillerData.dPlateThickness = EndBasePlateStrengthCheck.PlateThickness;
					this.m_joint.SetJointParam(fillerData.dPlateThickness, "PlateThickness");
				}
			}
			else
			{
				EndPlateStrengthCheck EndBasePlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, fillerData.dPlateThickness, 1.0, dfLeg2, dfLeg1, m_BasePlateMaterial, dfWidth, 0.0);
				EndBasePlateStrengthCheck.BeamFlange = m_BeamData.tf;
				EndBasePlateStrengthCheck.AnchorRod = getMomentArmRight(fillerData, BoltPattern, (m_dfM[nTorsorIndex] > 0));
				EndBasePlateStrengthCheck.SideBolts = false;
				EndBasePlateStrengthCheck.UsedForChecking = bCheck;

				// libStand 11.0
				EndBasePlateStrengthCheck.NominalBearingStrength = m_dNominalBearingStrength;

				// Call libStand
				retVal = EndBasePlateStrengthCheck.Check_BasePlateResistanceAtBending(m_dfP[nTorsorIndex], m_dfM[nTorsorIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				if (!bCheck)
				{
					fillerData.dPlateThickness = EndBasePlateStrengthCheck.PlateThickness;
					this.m_joint.SetJointParam(fillerData.dPlateThickness, "PlateThickness");
				}
			}
			return retVal;
		}

		/// <summary>
		/// Presizes the web weld of an I profile
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus presizeWebWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// The starting size is the larger of the stored size and the size the resultant
			// sqrt(P² + V²) needs. Example with FEXX 413.685, weld length 100 and resultant
			// 50000: LRFD gives 50000 / (0.75 × 0.6 × 413.685 × 0.7071 × 100) ≈ 3.80, and ASD gives
			// 50000 / (0.6 × 413.685 × 0.7071 × 100 / 2) ≈ 5.70.
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;
			// Starts from WebWeldSize when nNoWelds is 1 and from the shared WeldSize otherwise.
			// dfStartWeldSize keeps this entry value so it can be restored on failure.
			double dfWeldStart = fillerData.dWeldSize;
			if (1 == fillerData.nNoWelds)
			{
				dfWeldStart = fillerData.dWebWeldSize;
			}
			double dfStartWeldSize = dfWeldStart;
			// Example: H 300 and tf 10 give 290 for SectionShape T or W and 280 for any other
			// shape.
			double dfPlateThickness = this.m_BeamData.H - ((string)this.m_BeamData.SectionShape == "T" || (string)this.m_BeamData.SectionShape == "W" ? 1 : 2) * this.m_BeamData.tf; // weld length, as BasePlateDesign takes it



			int nFayingPlanesNumber = 1;

			// dfParameters holds the weld size as stored, not the raised starting size, together
			// with the web thickness. dfTensileStrength holds the plate Fu and the profile Fu.
			double[] dfParameters = new double[2];
			double[] dfTensileStrength = new double[2];
			dfParameters[0] = fillerData.dWeldSize;
			if (1 == fillerData.nNoWelds)
			{
				dfParameters[0] = fillerData.dWebWeldSize;
			}
			dfParameters[1] = this.m_BeamData.tw;
			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;

			double dfDiv2 = 0;

			if (m_NAStandard == NAStandard.LRFD)
			{
				double dfDiv1 = 0.75;
				dfDiv2 = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (dfDiv1 * nFayingPlanesNumber * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dfPlateThickness);
			}
			else
			{
				double dfDiv1 = 2.0;
				dfDiv2 = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (nFayingPlanesNumber * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dfPlateThickness / dfDiv1);
			}

			if (dfWeldStart < dfDiv2)
				dfWeldStart = dfDiv2;

			int i = 0;

			// Setup the report for the iterations
			JointDesignReport localReport = new JointDesignReport(new UnitsManager(Joint.Units));
			// The attempts go into localReport, and only its last chapter is copied into Report.
			localReport.Name = Prompts.Instance["CurrentReport"];
			localReport.AddLoadCase("");

			// Make the checks itself
			while (retVal != eJointStatus.eJointStatus_OK && i < 10)
			{
				// Up to 10 attempts are made. Each failure adds 1.0 in metric units or 25.4 / 16
				// otherwise, so a metric start of 3.80 is tried up to 12.80.
				localReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);

				localReport.ConnectionCapacity.resetValues();
				WeldStrengthCheck BeamWebWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

				BeamWebWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamWebWeldCheckStrength.doCheckMaxWeldSize = false;
				// The check load is the resultant sqrt(V² + P²); for example V 30000 and P 40000
				// give 50000.
				retVal = (BeamWebWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

				if (retVal != eJointStatus.eJointStatus_OK)
				{
					if (m_DesignSystem == DesignSystem.ELMetric)
					{
						dfWeldStart += 1.0;
					}
					else
					{
						dfWeldStart += 25.4 / 16.0;
					}
				}

				// Count the iterations
				++i;
			}

			//Save the results to the model's parameters
			if (retVal != eJointStatus.eJointStatus_OK)
			{
				// No size passed: the entry size is written back as WeldSize or WebWeldSize
				// according to nNoWelds. One more check then runs into a fresh localReport, whose
				// chapter goes to Report.
				if (fillerData.nNoWelds == 0)
				{
					this.m_joint.SetJointParam(dfStartWeldSize, "WeldSize");
					fillerData.dWeldSize = dfStartWeldSize;
				}
				else {
					this.m_joint.SetJointParam(dfStartWeldSize, "WebWeldSize");
					fillerData.dWebWeldSize = dfStartWeldSize;
				}

				localReport = new JointDesignReport(new UnitsManager(Joint.Units));
				localReport.Name = Prompts.Instance["CurrentReport"];
				localReport.AddLoadCase("");

				localReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);

				localReport.ConnectionCapacity.resetValues();

				WeldStrengthCheck BeamWebWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

				BeamWebWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamWebWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = (BeamWebWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);
			}
			else if (fillerData.nNoWelds == 0)
			{

				// Success: the passing size is stored as WeldSize when nNoWelds is 0, otherwise as
				// WebWeldSize.
				this.m_joint.SetJointParam(dfWeldStart, "WeldSize");
				fillerData.dWeldSize = dfWeldStart;
			}
			else
			{

				this.m_joint.SetJointParam(dfWeldStart, "WebWeldSize");
				fillerData.dWebWeldSize = dfWeldStart;
			}

			Report.ConnectionCapacity.setNecessaryValuesFrom(localReport.ConnectionCapacity);
			Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
			Report.Chapter[Report.Chapter.Length - 1] = localReport.Chapter[localReport.Chapter.Length - 1];

			if (nTorsorsIndex == 0)
			{
				// Load cases are ordered such as simple torsors are first,
				// and that apply to all load cases.
				m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"], Thickness = dfWeldStart });
			}

			return retVal;
		}

		/// <summary>
		/// Checks the web weld of an I profile
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkWebWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Single check at the stored size, with the same weld length, parameters and resultant
			// as the presize. It records the size for case 0.
			Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);

			double dfWeldStart = fillerData.dWeldSize;
			if (1 == fillerData.nNoWelds)
			{
				dfWeldStart = fillerData.dWebWeldSize;
			}
			double dfPlateThickness = this.m_BeamData.H - ((string)this.m_BeamData.SectionShape == "T" || (string)this.m_BeamData.SectionShape == "W" ? 1 : 2) * this.m_BeamData.tf; // weld length, as BasePlateDesign takes it
			int nFayingPlanesNumber = 1;

			double[] dfParameters = new double[2];
			double[] dfTensileStrength = new double[2];
			dfParameters[0] = fillerData.dWeldSize;
			if (1 == fillerData.nNoWelds)
			{
				dfParameters[0] = fillerData.dWebWeldSize;
			}
			dfParameters[1] = this.m_BeamData.tw;
			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;

			WeldStrengthCheck BeamWebWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

			BeamWebWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
			BeamWebWeldCheckStrength.doCheckMaxWeldSize = false;
			eJointStatus retVal = BeamWebWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			if (nTorsorsIndex == 0)
			{
				// Load cases are ordered such as simple torsors are first,
				// and that apply to all load cases.
				m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"], Thickness = dfWeldStart });
			}

			return retVal;
		}

		/// <summary>
		///  Presizes the top flange weld of an I-profile.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus presizeFlangeTopWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Presizes the top flange weld in the same way as the web weld, but returns UNKNOWN
			// without a chapter when nNoWelds is 0.
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;
			if (fillerData.nNoWelds == 0)
			{
				return retVal;
			}

			double dfWeldStart = fillerData.dTopFlangeWeldSize;
			double dfStartWeldSize = dfWeldStart;
			// Example: W 150, tw 8 and tf 10 give 2·150 − 8 + 2·10 = 312. The flange thickness
			// goes into dfParameters in place of tw.
			double dfPlateThickness = (2 * this.m_BeamData.W) - this.m_BeamData.tw + (2 * this.m_BeamData.tf); // weld length, as BasePlateDesign takes it
			int nFayingPlanesNumber = 1;

			double[] dfParameters = new double[2];
			double[] dfTensileStrength = new double[2];
			dfParameters[0] = fillerData.dTopFlangeWeldSize;
			dfParameters[1] = this.m_BeamData.tf;
			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;

			double dfDiv2 = 0;

			if (m_NAStandard == NAStandard.LRFD)
			{
				double dfDiv1 = 0.75;
				dfDiv2 = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (dfDiv1 * nFayingPlanesNumber * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dfPlateThickness);
			}
			else
			{
				double dfDiv1 = 2.0;
				dfDiv2 = Math.Sqrt(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex]) / (nFayingPlanesNumber * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dfPlateThickness / dfDiv1);
			}

			if (dfWeldStart < dfDiv2)
				dfWeldStart = dfDiv2;

			int i = 0;

			// Setup the report for the iterations
			JointDesignReport localReport = new JointDesignReport(new UnitsManager(Joint.Units));
			localReport.Name = Prompts.Instance["CurrentReport"];
			localReport.AddLoadCase("");

			// Make the checks itself
			while (retVal != eJointStatus.eJointStatus_OK && i < 10)
			{
				localReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"]);

				localReport.ConnectionCapacity.resetValues();

				WeldStrengthCheck BeamFlangeTopWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

				BeamFlangeTopWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamFlangeTopWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = (BeamFlangeTopWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

				if (retVal != eJointStatus.eJointStatus_OK)
				{
					if (m_DesignSystem == DesignSystem.ELMetric)
					{
						dfWeldStart += 1.0;
					}
					else
					{
						dfWeldStart += 25.4 / 16.0;
					}
				}

				// Count the iterations
				++i;
			}

			//Save the results to the model's parameters
			if (retVal != eJointStatus.eJointStatus_OK)
			{
				// On failure the entry size is stored back and one more check runs into a fresh
				// localReport; on success the passing size is stored. Unlike the web weld, no
				// entry is added to m_WeldsThickness.
				this.m_joint.SetJointParam(dfStartWeldSize, "TopFlangeWeldSize");
				fillerData.dTopFlangeWeldSize = dfStartWeldSize;

				localReport = new JointDesignReport(new UnitsManager(Joint.Units));
				localReport.Name = Prompts.Instance["CurrentReport"];
				localReport.AddLoadCase("");

				localReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"]);

				localReport.ConnectionCapacity.resetValues();

				WeldStrengthCheck BeamFlangeTopWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

				BeamFlangeTopWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamFlangeTopWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = (BeamFlangeTopWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);
			}
			else
			{
				this.m_joint.SetJointParam(dfWeldStart, "TopFlangeWeldSize");
				fillerData.dTopFlangeWeldSize = dfWeldStart;
			}

			Report.ConnectionCapacity.setNecessaryValuesFrom(localReport.ConnectionCapacity);
			Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"]);
			Report.Chapter[Report.Chapter.Length - 1] = localReport.Chapter[localReport.Chapter.Length - 1];

			return retVal;
		}

		/// <summary>
		/// Checks the top flange weld of an I profile
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkFlangeTopWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Returns OK without a chapter unless nNoWelds is 1; otherwise it checks the stored
			// top flange size once, in Report.
			eJointStatus retVal = eJointStatus.eJointStatus_OK;
			if (1 == fillerData.nNoWelds)
			{
				Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTopFlange"]);

				double dfWeldStart = fillerData.dTopFlangeWeldSize;

				double dfPlateThickness = (2 * this.m_BeamData.W) - this.m_BeamData.tw + (2 * this.m_BeamData.tf); // weld length, as BasePlateDesign takes it
				int nFayingPlanesNumber = 1;

				double[] dfParameters = new double[2];
				double[] dfTensileStrength = new double[2];
				dfParameters[0] = fillerData.dTopFlangeWeldSize;
				dfParameters[1] = this.m_BeamData.tf;
				dfTensileStrength[0] = m_BasePlateMaterial.Fu;
				dfTensileStrength[1] = this.m_BeamData.Material.Fu;

				WeldStrengthCheck BeamFlagTopWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);
				BeamFlagTopWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamFlagTopWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = BeamFlagTopWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			}
			return retVal;
		}

		/// <summary>
		/// Presizes the bottom flange weld of an I-profile.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus presizeFlangeBottomWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Same procedure as presizeFlangeTopWeldOnBeam, applied to the bottom flange weld and
			// its BottomFlangeWeldSize parameter.
			eJointStatus retVal = eJointStatus.eJointStatus_UNKNOWN;

			// Check if bottom flange weld is needed.
			if (fillerData.nNoWelds == 0)
			{
				return retVal;
			}

			double dfWeldStart = fillerData.dBottomFlangeWeldSize;
			double dfStartWeldSize = dfWeldStart;
			double dfPlateThickness = (2 * this.m_BeamData.W) - this.m_BeamData.tw + (2 * this.m_BeamData.tf); // weld length, as BasePlateDesign takes it
			int nFayingPlanesNumber = 1;

			double[] dfParameters = new double[2];
			double[] dfTensileStrength = new double[2];
			dfParameters[0] = fillerData.dBottomFlangeWeldSize;
			dfParameters[1] = this.m_BeamData.tf;
			dfTensileStrength[0] = m_BasePlateMaterial.Fu;
			dfTensileStrength[1] = this.m_BeamData.Material.Fu;

			// Same starting-size rule as the web weld, with the flange weld length in place of the
			// web's.
			double dfV_or_P = Math.Sqrt(Math.Pow(m_dfP[nTorsorsIndex], 2.0) + Math.Pow(m_dfV[nTorsorsIndex], 2.0));
			// cos 45° = 0.7071.
			double dfCosineOfWeldAngle = Math.Cos(45.0 * Math.PI / 180.0);

			double dfStartWeld = 0;
			if (m_NAStandard == NAStandard.LRFD)
			{
				double dfDiv1 = 0.75;
				dfStartWeld = dfV_or_P / (dfDiv1 * nFayingPlanesNumber * 0.6 * m_dfFEXX * dfPlateThickness * dfCosineOfWeldAngle);
			}
			else
			{
				double dfDiv1 = 2.0;
				dfStartWeld = dfV_or_P / (nFayingPlanesNumber * 0.6 * m_dfFEXX * dfPlateThickness * dfCosineOfWeldAngle / dfDiv1);
			}

			if (dfWeldStart < dfStartWeld)
				dfWeldStart = dfStartWeld;

			// Up to 10 attempts, with the same metric or 25.4 / 16 step as the other weld
			// presizes.
			int count = 0;

			// Setup the report for the iterations
			JointDesignReport localReport = new JointDesignReport(new UnitsManager(Joint.Units));
			localReport.Name = Prompts.Instance["CurrentReport"];
			localReport.AddLoadCase("");

			// Make the checks itself
			while ((retVal != eJointStatus.eJointStatus_OK) && (count < 10))
			{
				localReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"]);

				localReport.ConnectionCapacity.resetValues();

				WeldStrengthCheck BeamFlangeBottomWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

				BeamFlangeBottomWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamFlangeBottomWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = (BeamFlangeBottomWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

				if (retVal != eJointStatus.eJointStatus_OK)
				{
					if (m_DesignSystem == DesignSystem.ELMetric)
					{
						dfWeldStart += 1.0;
					}
					else
					{
						dfWeldStart += 25.4 / 16.0;
					}
				}

				// Count the iterations
				++count;
			}

			//Save the results to the model's parameters
			if (retVal != eJointStatus.eJointStatus_OK)
			{
				this.m_joint.SetJointParam(dfStartWeldSize, "BottomFlangeWeldSize");
				fillerData.dBottomFlangeWeldSize = dfStartWeldSize;

				localReport = new JointDesignReport(new UnitsManager(Joint.Units));
				localReport.Name = Prompts.Instance["CurrentReport"];
				localReport.AddLoadCase("");

				localReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"]);

				localReport.ConnectionCapacity.resetValues();

				WeldStrengthCheck BeamFlangeBottomWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), localReport, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);

				BeamFlangeBottomWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamFlangeBottomWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = (BeamFlangeBottomWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);
			}
			else
			{
				this.m_joint.SetJointParam(dfWeldStart, "BottomFlangeWeldSize");
				fillerData.dBottomFlangeWeldSize = dfWeldStart;
			}

			Report.ConnectionCapacity.setNecessaryValuesFrom(localReport.ConnectionCapacity);
			Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"]);
			Report.Chapter[Report.Chapter.Length - 1] = localReport.Chapter[localReport.Chapter.Length - 1];

			return retVal;
		}

		/// <summary>
		/// Checks the bottom flange weld of an I profile
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkFlangeBottomWeldOnBeam(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Counterpart of checkFlangeTopWeldOnBeam for the bottom flange.
			eJointStatus retVal = eJointStatus.eJointStatus_OK;
			if (1 == fillerData.nNoWelds)
			{

				Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"]);

				double dfWeldStart = fillerData.dBottomFlangeWeldSize;
				double dfPlateThickness = (2 * this.m_BeamData.W) - this.m_BeamData.tw + (2 * this.m_BeamData.tf); // weld length, as BasePlateDesign takes it
				int nFayingPlanesNumber = 1;

				double[] dfParameters = new double[2];
				double[] dfTensileStrength = new double[2];
				dfParameters[0] = fillerData.dBottomFlangeWeldSize;
				dfParameters[1] = this.m_BeamData.tf;
				dfTensileStrength[0] = m_BasePlateMaterial.Fu;
				dfTensileStrength[1] = this.m_BeamData.Material.Fu;

				WeldStrengthCheck BeamFlagBottomWeldCheckStrength = new WeldStrengthCheck(NAJoints.CornerBasePlate, new UnitsManager(Joint.Units), Report, m_NAStandard, m_DesignSystem, dfPlateThickness, dfWeldStart, m_dfFEXX, nFayingPlanesNumber, dfParameters, dfTensileStrength, false);
				BeamFlagBottomWeldCheckStrength.NumberOfIdenticalConnObjs = 1;
				BeamFlagBottomWeldCheckStrength.doCheckMaxWeldSize = false;
				retVal = BeamFlagBottomWeldCheckStrength.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			}
			return retVal;
		}

		/// <summary>
		/// Computes the coordinates for the LCS-s of the connection
		///  CSPostion CStip CSC1 CSC2
		/// </summary>
		/// <param name="csActual"></param>
		/// <returns></returns>
		private eJointStatus computeCS(out ICS3d csActual)

		{
			// Builds the joint CS from beam input 0 and returns OK in every case. The axes start
			// from the beam's start CS: X from its Y axis, Y from its Z axis, and Z = global Z
			// unless alignment 2 replaces it.
			eJointStatus retVal = eJointStatus.eJointStatus_OK;
			csActual = new CS3d();
			// Alignment and leg angle are read from the joint here, with the same defaults as in
			// readFillerData (1 and 90).
			int nHorizontalAlignment = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint, "HorizontalAlignment", 1);
			double dfLegAngle = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint, "PlateLegAngle", 90.0);
			IPoint3d pointAux = new Point3d();

			// Horizontal plane through the origin with normal (0, 0, 1), used to flatten the beam
			// axis in alignment 2.
			IPlane planeWP = new plane();
			IVector3d newVX = new Vector3d();
			newVX.z = 1.0;
			planeWP.CreateFromPointAndNormal(pointAux, newVX);

			IPlane rollingPl = new plane();
			rollingPl.CreateFromPointAndNormal(pointAux, newVX);

			IBeam pBeam = (IBeam)this.m_joint.InputObjects[0];
			ICS3d csPos = pBeam.PhysicalCSStart;

			// Fill in Z
			IVector3d vectorZ = csPos.YAxis;
			IVector3d newVY = csPos.ZAxis;
			IPoint3d newOrigin = csPos.Origin;
			IVector3d newVX1 = csPos.XAxis;
			switch (nHorizontalAlignment)
			{
				// at the middle
				case 2:
					// Alignment 2: the beam axis is turned to point the same way as global Z and
					// then projected onto the horizontal plane to become the CS Z axis.
					if (newVX1.IsCodirectionalWith(newVX) == false)
						newVX1.Multiply(-1);

					// compute the NeutralAxis and lacate the LCS
					newVX.setFrom(newVX1);
					newVX.Project(planeWP);
					break;
			}
			// Translate the cs from flange to flange
			IPoint3d newOriginStart = pBeam.PhysicalCSEnd.Origin;
			// The origin is the lower of the beam's two ends by z. When the start is used, the
			// stored beam axis newVX1 is reversed; equal heights take the start.
			double dfHeight_z = newOrigin.z;
			double dfHeight_zStart = newOriginStart.z;

			if (dfHeight_z > dfHeight_zStart)
			{
				pointAux.setFrom(newOriginStart);
			}
			else
			{
				pointAux.setFrom(newOrigin);
				newVX1.Multiply(-1);
			}

			// Calculate Vector Y
			IVector3d csNewVY = vectorZ.CrossProduct(newVY);

			// Calculate Vector X
			IVector3d csNewVX = newVX.CrossProduct(csNewVY);
			double dfCSLCSAngle;
			double dfCSLength = csNewVX.Length;
			if (!JointDesignUtils.Utils.Equals(dfCSLength, 0.0) && 0.0 < dfCSLength)
			{
				dfCSLCSAngle = newVX.GetAngleWithReference(csNewVY, csNewVX);
				dfCSLCSAngle = -1.0 * dfCSLCSAngle;
				vectorZ.RotateBy(csNewVX, dfCSLCSAngle);
				newVY.RotateBy(csNewVX, dfCSLCSAngle);
			}

			// Init the LCS
			ICS3d csLCS = new CS3d();
			csLCS.Origin = pointAux;
			csLCS.XAxis = vectorZ;
			csLCS.YAxis = newVY;
			csLCS.ZAxis = newVX;

			// Rotate the CS around z-Axis
			// Rotate CS in local X axis
			vectorZ.RotateBy(newVX, (dfLegAngle - 90) / 2 * Math.Acos(-1) / 180);
			// Acos(−1) = π, so X and Y turn in opposite directions about Z by half of (leg angle −
			// 90), converted to radians; an angle of 120 gives ±15°.
			newVY.RotateBy(newVX, -(dfLegAngle - 90) / 2 * Math.Acos(-1) / 180);
			csActual.Origin = pointAux;
			csActual.XAxis = vectorZ;
			csActual.YAxis = newVY;
			csActual.ZAxis = newVX;


			// Alignment 0: unless the beam axis is at 0° or 180° to the CS Z axis, both CSs are
			// rotated by the angle between them about their common normal. The rotation is centred
			// on the centre of the inputs' enclosing rectangle from computeExtremePts4InputObj.
			if (nHorizontalAlignment == 0)
			{
				IVector3d cVx = newVX.CrossProduct(newVX1);
				double cAlpha = newVX.GetAngleWithReference(newVX1, cVx);
				double cAlphaDegree = cAlpha * 180.0 / Math.PI;
				if (!JointDesignUtils.Utils.Equals(cAlphaDegree, 0.0) && !JointDesignUtils.Utils.Equals(cAlphaDegree, 180.0))
				{
					IPoint3d Saux;
					IMatrix3d matRot = new Matrix3d();
					this.computeExtremePts4InputObj(csActual, out Saux);
					matRot.SetToRotation(cVx, cAlpha, Saux);
					csLCS.TransformBy(matRot);
					csActual.TransformBy(matRot);
					vectorZ = csActual.XAxis;
					newVY = csActual.YAxis;
					newVX = csActual.ZAxis;
				}
			}
			return retVal;
		}



		/// <summary>
		/// Grows a rectangle aligned with csJoint's X and Y axes so that it encloses the given
		/// points. With nIndex 0 the four corners start at points[0]; later calls extend the
		/// corners left by earlier inputs.
		/// </summary>
		private eJointStatus findExtremePts(IPoint3dArray points, ICS3d csJoint, int nIndex, ref IPoint3d ptLowLeft, ref IPoint3d ptLowRight, ref IPoint3d ptUpperLeft, ref IPoint3d ptUpperRight)
		{
			eJointStatus retVal = eJointStatus.eJointStatus_OK;
			int nBoardsize = points.Count;
			double YUpperLimit = 0.0;
			double YLowerLimit = 0.0;
			double XRightLimit = 0.0;
			double XLeftLimit = 0.0;
			IPoint3d SLLAUX, SLRAUX, SULAUX, SURAUX;
			IVector3d vertV = new Vector3d();
			if (0 == nIndex)
			{
				ptLowLeft = points[0];
				ptLowRight = points[0];
				ptUpperLeft = points[0];
				ptUpperRight = points[0];
			}
			// movePoint with distance 0.0 gives points at the same locations. These are
			// transformed into joint coordinates while the ref corners stay in model coordinates.
			JointDesignUtils.Utils.movePoint(ptLowLeft, vertV, 0.0, out SLLAUX);
			JointDesignUtils.Utils.movePoint(ptLowRight, vertV, 0.0, out SLRAUX);
			JointDesignUtils.Utils.movePoint(ptUpperLeft, vertV, 0.0, out SULAUX);
			JointDesignUtils.Utils.movePoint(ptUpperRight, vertV, 0.0, out SURAUX);

			for (int i = 0; i < nBoardsize; ++i)
			{
				IPoint3d bender = new Point3d();
				IPoint3d cPoint = points[i];
				JointDesignUtils.Utils.movePoint(cPoint, vertV, 0.0, out bender);
				IMatrix3d Transp, TranspF;
				Transp = new Matrix3d();
				TranspF = new Matrix3d();
				// The inverse of the joint CS matrix maps model coordinates into the joint CS,
				// where x and y can be compared directly.
				TranspF = csJoint.Matrix3d;
				Transp = TranspF.Inverse;
				bender.TransformBy(Transp);
				double a_aux = bender.x;
				double b_aux = bender.y;

				// The limits start from the current corners: the right x and upper y from the
				// upper-right corner, and the left x and lower y from the lower-left corner.
				if (0 == i)
				{
					SURAUX.TransformBy(Transp);
					SLLAUX.TransformBy(Transp);
					XRightLimit = SURAUX.x;
					XLeftLimit = SLLAUX.x;
					YLowerLimit = SLLAUX.y;
					YUpperLimit = SURAUX.y;
				}
				// Each extreme is kept as the model point: max x → ptUpperRight, min x →
				// ptLowLeft, min y → ptLowRight, max y → ptUpperLeft.
				if (a_aux > XRightLimit)
				{
					JointDesignUtils.Utils.movePoint(cPoint, vertV, 0.0, out ptUpperRight);
					XRightLimit = bender.x;
				}
				if (a_aux < XLeftLimit)
				{
					JointDesignUtils.Utils.movePoint(cPoint, vertV, 0.0, out ptLowLeft);
					XLeftLimit = bender.x;
				}
				if (b_aux < YLowerLimit)
				{
					JointDesignUtils.Utils.movePoint(cPoint, vertV, 0.0, out ptLowRight);
					YLowerLimit = bender.y;
				}
				if (b_aux > YUpperLimit)
				{
					JointDesignUtils.Utils.movePoint(cPoint, vertV, 0.0, out ptUpperLeft);
					YUpperLimit = bender.y;
				}
			}
			IPlane planeUpperLeft, planeLowerRight, planeLowerLeft, planeupperRight, planeZero;
			IVector3d vx, vy, vz;

			planeUpperLeft = new plane();
			planeLowerRight = new plane();
			planeLowerLeft = new plane();
			planeupperRight = new plane();
			planeZero = new plane();
			vx = new Vector3d();
			vy = new Vector3d();
			vz = new Vector3d();
			vx = csJoint.XAxis;
			vy = csJoint.YAxis;
			vz = csJoint.ZAxis;
			// Planes normal to local Y pass through the max-y and min-y points, and planes normal
			// to local X through the min-x and max-x points. Intersecting one of each kind and
			// projecting the line onto the plane through the origin normal to Z yields each
			// rectangle corner, which is written back into the ref points.
			planeUpperLeft.CreateFromPointAndNormal(ptUpperLeft, vy);
			planeLowerRight.CreateFromPointAndNormal(ptLowRight, vy);
			planeLowerLeft.CreateFromPointAndNormal(ptLowLeft, vx);
			planeupperRight.CreateFromPointAndNormal(ptUpperRight, vx);
			IPoint3d pt0;
			pt0 = csJoint.Origin;
			planeZero.CreateFromPointAndNormal(pt0, vz);
			ILine3d LineAxisLL = planeUpperLeft.Intersect(planeLowerLeft);
			vertV = LineAxisLL.Direction;
			IPoint3d pointAuxLA = LineAxisLL.Origin;
			pointAuxLA.Project(planeZero, vertV);
			JointDesignUtils.Utils.movePoint(pointAuxLA, vertV, 0.0, out ptUpperLeft);
			ILine3d LineAxisUR = planeUpperLeft.Intersect(planeupperRight);
			vertV = LineAxisUR.Direction;
			IPoint3d pointAuxUA = LineAxisUR.Origin;
			pointAuxUA.Project(planeZero, vertV);
			JointDesignUtils.Utils.movePoint(pointAuxUA, vertV, 0.0, out ptUpperRight);
			ILine3d LineAxisLR = planeLowerRight.Intersect(planeLowerLeft);
			vertV = LineAxisLR.Direction;
			IPoint3d pointAuxLAl = LineAxisLR.Origin;
			pointAuxLAl.Project(planeZero, vertV);
			JointDesignUtils.Utils.movePoint(pointAuxLAl, vertV, 0.0, out ptLowLeft);
			ILine3d LineAxisUL = planeLowerRight.Intersect(planeupperRight);
			vertV = LineAxisUL.Direction;
			IPoint3d pointAuxUPl = LineAxisUL.Origin;
			pointAuxUPl.Project(planeZero, vertV);
			JointDesignUtils.Utils.movePoint(pointAuxUPl, vertV, 0.0, out ptLowRight);
			return retVal;
		}

		/// <summary>
		/// For every input object, takes the section outline cut by a plane normal to the object's
		/// axis at mid length and projects it along that axis onto the joint plane. It returns the
		/// centre of the rectangle enclosing all outlines.
		/// </summary>
		private eJointStatus computeExtremePts4InputObj(ICS3d csJoint, out IPoint3d ptCenter)
		{
			eJointStatus retVal = eJointStatus.eJointStatus_OK;
			IPoint3d SLowerLeft = new Point3d();
			IPoint3d SLowerRight = new Point3d();
			IPoint3d SUpperLeft = new Point3d();
			IPoint3d SUpperRight = new Point3d();
			int nIndexPoint = 0;
			IVector3d Zaxis = csJoint.ZAxis;
			IVector3d Axis;

			IPlane planeZero = new plane();
			IPlane planeVert = new plane();
			IPoint3d Axis_aux = csJoint.Origin;

			planeZero.CreateFromPointAndNormal(Axis_aux, Zaxis);
			int n_inpsize = this.m_joint.InputObjects.Count;
			for (int m = 0; m < n_inpsize; ++m)
			{
				IBeam pCurBeam = (IBeam)this.m_joint.InputObjects[m];
				IPoint3d pt_a = pCurBeam.PhysicalCSMid.Origin;
				Axis = pCurBeam.PhysicalCSMid.XAxis;
				planeVert.CreateFromPointAndNormal(pt_a, Axis);
				// Each segment's end points are projected along the beam axis onto the plane
				// through the joint origin normal to joint Z.
				ILineSeg3dArray lineArray = pCurBeam.getAstModeler((eBodyContext)3).intersectWithPlane(planeVert);
				int nLineCurrentSize = lineArray.Count;
				IPoint3dArray PointArray = new Point3dArray();
				for (int i = 0; i < nLineCurrentSize; ++i)
				{
					IPoint3d pt = new Point3d();
					IPoint3d pt_p = new Point3d();
					ILineSeg3d lineCurrentInt = lineArray[i];
					pt = lineCurrentInt.StartPoint;
					pt_p = lineCurrentInt.EndPoint;
					pt.Project(planeZero, Axis);
					pt_p.Project(planeZero, Axis);
					IPoint3d pointAuxF;
					IPoint3d pointAuxT;
					JointDesignUtils.Utils.movePoint(pt, Zaxis, 0.0, out pointAuxF);
					JointDesignUtils.Utils.movePoint(pt_p, Zaxis, 0.0, out pointAuxT);
					PointArray.Add(pointAuxF);
					PointArray.Add(pointAuxT);
				}
				// nIndexPoint 0 on the first object starts the rectangle fresh, and later objects
				// extend it.
				this.findExtremePts(PointArray, csJoint, nIndexPoint, ref SLowerLeft, ref SLowerRight, ref SUpperLeft, ref SUpperRight);
				nIndexPoint++;
			}
			IVector3d DiagonalLL_UR;
			DiagonalLL_UR = SLowerLeft.Subtract(SUpperRight);
			double diagnLength;
			diagnLength = DiagonalLL_UR.Length;
			IPoint3d centerPoint;
			// The centre is taken on the diagonal between the lower-left and upper-right corners,
			// half its length from the lower-left one.
			JointDesignUtils.Utils.movePoint(SLowerLeft, DiagonalLL_UR, -diagnLength / 2, out centerPoint);
			ptCenter = centerPoint;
			return retVal;
		}

		/// <summary>
		///  Checks if the type of the input object is beam.
		/// </summary>
		/// <returns></returns>
		private bool TypeOfInputIsBeam()
		{
			// Only input object 0 is tested, against class type 200 through IsKindOf.
			return this.m_joint.InputObjects[0].IsKindOf((eClassType)200);
		}

		/// <summary>
		/// Value type holding the situation parameters. It is copied into every method that takes
		/// it by value, so changes made there to plate thickness, weld sizes or bolt diameter stay
		/// within that call; results meant to last are also written with SetJointParam. Only
		/// readFillerData and setSituationPresizeValues take it by ref.
		/// </summary>
		struct JointFillerData
		{
			// Set of parameters for "NACornerBasePlate_Situation"
			public int nPreferTotalDist;
			/// <summary>
			/// Projection1 and Projection3 place the bolts relative to the profile's depth and
			/// width sides. Projection2 replaces Projection1 in the distance methods when the
			/// moment is negative.
			/// </summary>
			public double dProjection1;
			public double dProjection2;
			public double dProjection3;
			public double dProjection4;
			/// <summary>
			/// LegWidth1 is the width of the right pattern's leg and LegWidth2 that of the left
			/// pattern's leg.
			/// </summary>
			public double dLegWidth1;
			public double dLegWidth2;
			/// <summary>
			/// Crossed on reading: dLegLength2 holds parameter LegLength1 and dLegLength1 holds
			/// LegLength2.
			/// </summary>
			public double dLegLength2;
			public double dLegLength1;
			public double dPlateThickness;
			public double dBoltsDiameter;
			public string sBoltsStandard;
			public string sBoltsMaterial;
			public string sBoltsSet;
			public int nHoleToleranceDefinition;
			public double dHoleTolerance;
			public int nHorizontalAlignment;
			public int nLeg1CreateBolts;
			/// <summary>
			/// Set-out mode: 0 centred, 1 from the edges, any other value relative to the profile.
			/// </summary>
			public int nLeg1SetOutBolts;
			public int nLeg1NoCols;
			public int nLeg1NoRows;
			public double dLeg1DistCols;
			public double dLeg1DistRows;
			public double dLeg1EccentricityCols;
			public double dLeg1EccentricityRows;
			public double dLeg1EdgeDistCols;
			public double dLeg1EdgeDistRows;
			/// <summary>
			/// Offsets read only by the profile-relative set-out mode.
			/// </summary>
			public double dLeg1ColDistCols;
			public double dLeg1ColDistRows;
			public int nLeg2CreateBolts;
			public int nLeg2SetOutBolts;
			public int nLeg2NoCols;
			public int nLeg2NoRows;
			public double dLeg2DistCols;
			public double dLeg2DistRows;
			public double dLeg2EccentricityCols;
			public double dLeg2EccentricityRows;
			public double dLeg2EdgeDistCols;
			public double dLeg2EdgeDistRows;
			public double dLeg2ColDistCols;
			public double dLeg2ColDistRows;
			/// <summary>
			/// 0 means one WeldSize and no flange welds; 1 means separate web, top flange and
			/// bottom flange sizes.
			/// </summary>
			public int nNoWelds;
			public double dWeldSize;
			public double dWebWeldSize;
			public double dTopFlangeWeldSize;
			public double dBottomFlangeWeldSize;
			/// <summary>
			/// In degrees. 90 selects the straight-corner branches; at other angles dfAlpha =
			/// (angle − 90) / 2.
			/// </summary>
			public double dPlateLegAngle;
		}
	}

}
