/*
 * Designs and verifies a bolted and welded plate connection between a main beam (input object 0)
 * and a secondary beam (input object 1), writing a text conclusion and an RTF or HTML detailed
 * report. CheckJoint and PresizeJoint both begin with setDefaultValues, which loads settings,
 * per-case forces and profile data into shared fields. Copes, the bolt pattern and the plate
 * height are then derived before per-load-case checks of profile, bolts, plate, beam web, coped
 * web, welds and axial load. Presize variants loop over growing sizes, write the chosen size to
 * the joint and keep only the last attempt's report chapter. A changed plate thickness makes
 * PresizeJoint rebuild the whole report.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using DSCGEOMCOMLib;
using ASTCONTROLSLib;
using DotNetRoots;
using DotNetRoots.Advance;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using System.Runtime.InteropServices;

namespace NAJointDesign
{
    /// <summary>
    /// Joint design module exposed through COM. Joint must be set before other members are called,
    /// since nearly every member dereferences m_joint and casts its InputObjects[0] and [1] to
    /// beams. Most design fields are overwritten by setDefaultValues at the start of each
    /// CheckJoint or PresizeJoint run, so sizes carry between runs mainly through the joint
    /// parameters that the presize methods write.
    /// </summary>
    [ComVisible(true)]
    [Guid("6177001D-F882-4F8F-AA41-70DEB28C84FF")]
    public class ShearPlateNewDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        #region Constructor

        /// <summary>
        /// Seeds the fields with starting values so the object is usable before setDefaultValues
        /// runs; the one-element force and case-name arrays keep index 0 valid. Cope sizes, plate
        /// thickness, bolt diameter, hole tolerance, FEXX and report formats are all replaced by
        /// setDefaultValues or computeCopeData before any check reads them.
        /// </summary>
        public ShearPlateNewDesign()
        {
            m_dfTopCopeLength = 0.0;
            m_dfTopCopeDepth = 0.0;
            m_dfBottomCopeLength = 0.0;
            m_dfBottomCopeDepth = 0.0;
            // Starting values only; CheckJoint and SetPresizeValues recompute both from the
            // profile, the copes and the bolt rows.
            m_dfSecBeamMinHeight = 200.0;
            m_dfPlateHeightAtMainFace = 150.0;
            // Replaced in setDefaultValues by the value Utils.getFEXXValue returns for the
            // configured weld electrode.
            m_dfFEXX = 413.685;
            m_DesignSystem = DesignSystem.ELMetric;
            m_NAStandard = NAStandard.LRFD;
            m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            m_DisplayOptions = eDisplayOptions.eFormulaResultAndVerificationFormula;
            m_nBoltCheckMethod = 0;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_dfV = new double[1];
            m_dfP = new double[1];
            m_dfP_proj = new double[1];
            m_dfV_proj = new double[1];
            m_sCaseName = new string[1];
            m_nDefaultUniformLoad = 0;
            m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_dfHoleTolerance = 0.0;
            m_dfPlateThickness = 10.0;
            m_dfBoltDiameter = 16.0;

            // Filled by the weld checks, for load case 0 only, and cleared by
            // GenerateReportDescription, so each checked weld appears once in the summary table.
            m_WeldsThickness = new List<WeldInfo>();
        }
        #endregion Constructor

        #region Data

        /// <summary>
        /// Created anew in GenerateReportDescription from the joint units; GenericString returns
        /// this same object, so it is null until the first report is started.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Members index InputObjects[0] as the main beam and InputObjects[1] as the secondary beam
        /// throughout.
        /// </summary>
        private StressModuleJoint m_joint; //!< Module joint which is customized.

        /// <summary>
        /// Created by GetUserSettingsPages and disposed by FreeUserPages.
        /// </summary>
        private NAStandardDlg m_pSettingsPage;

        /// <summary>
        /// Created by GetUserPages and disposed by FreeUserPages.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage;

        /// <summary>
        /// Created by GetUserTorsorsPage and disposed only by FreeUserTorsorsPage.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;

        /// <summary>
        /// Selects the report subtitle and the branch of the weld presize formulas (0.75 multiplier
        /// for LRFD, 2.0 divisor otherwise); also passed to every strength check.
        /// </summary>
        private NAStandard m_NAStandard;

        private DesignSystem m_DesignSystem;

        private eBoltThreadCondition m_BoltThreadCondition;

        private eDetailedReportFormat m_DetailedReportFormat;

        private eTextReportFormat m_ConclusionReportFormat;

        private eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// Read from configuration and joint data and forwarded unchanged to
        /// BoltStrengthCheck.UseElasticMethod.
        /// </summary>
        private int m_nBoltCheckMethod;

        /// <summary>
        /// Uniform-load efforts from Utils.getBeamUniformLoadEffort; in automatic mode one of the
        /// three becomes the single shear force.
        /// </summary>
        private double m_dfTRPlastic;
        private double m_dfTRElastic;
        private double m_dfVR;

        /// <summary>
        /// Parallel per-load-case arrays: entry i of each belongs to case i, and m_sCaseName.Length
        /// is the case count that every check loop iterates over. The _proj pair holds the forces
        /// projected at the main beam by Utils.getCombinedForcesDataAtMain.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfV;
        private double[] m_dfP;
        private double[] m_dfP_proj;
        private double[] m_dfV_proj;

        /// <summary>
        /// Cope sizes on the secondary beam, set by computeCopeData and never negative afterwards;
        /// when both lengths are zero the coped-web check is skipped.
        /// </summary>
        private double m_dfTopCopeLength;
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeLength;
        private double m_dfBottomCopeDepth;
        /// <summary>
        /// Secondary beam depth less both cope depths; passed to BeamStrengthCheck as the reduced
        /// web depth.
        /// </summary>
        private double m_dfSecBeamMinHeight;
        /// <summary>
        /// Used as the length of the weld on the main beam; starts as the sum of the bolt row
        /// distances and is then adjusted by computePlateHeightAtMainFace.
        /// </summary>
        private double m_dfPlateHeightAtMainFace;
        private double m_dfFEXX;
        /// <summary>
        /// Default joint-design material, replaced during checking by the material of a LugPlate
        /// role when one exists.
        /// </summary>
        private Material m_PlateMaterial;
        private int m_nRecalculateSimpleMaxTorsor;

        private int m_nDefaultUniformLoad;

        private double m_dfHoleTolerance;
        private double m_dfPlateThickness;
        private double m_dfBoltDiameter;

        /// <summary>
        /// Set by presizePlate when it settles on a different thickness; PresizeJoint repeats its
        /// whole pass while it is true.
        /// </summary>
        private bool m_bRedoAllChecking;

        /// <summary>
        /// Index 0 describes the main beam evaluated at the beam intersection point, index 1 the
        /// secondary beam evaluated at the top of its contact with the main beam; both are built in
        /// setDefaultValues.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        private List<WeldInfo> m_WeldsThickness;
        #endregion

        #region Properties
        /// <summary>
        /// Same object as m_UnitFormattableString; used to format the load-case captions.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        /// <summary>
        /// Get/Set joint
        /// </summary>
        /// <value>Current joint</value>
        public StressModuleJoint Joint
        {
            set { m_joint = value; }
            get { return m_joint; }
        }

        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

        /// <summary>
        /// The getter returns a fixed label whatever is assigned.
        /// </summary>
        public string Standard
        {
            set { ; }
            get
            {
                return "Standard";
            }
        }

        /// <summary>
        /// Loads every input the checks need and must run before the other helpers, because it
        /// fills m_ProfilesData, the force arrays and the plate, bolt and weld settings they read.
        /// Each setting comes from Utils.getConfigurationData and is then passed as the fallback to
        /// GetOrInitJointNSAModuleSpecificData under a named key, and the value returned for that
        /// key is the one used. bUsedForChecking enables the lug plate material lookup;
        /// bShowLoadCaseName reports whether the case names are worth showing.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            //Read data related to configuration page
            string sWeldElectrodeMaterial;
            Utils.getConfigurationData(out sWeldElectrodeMaterial, out int nDefaultNAStandard, out m_nDefaultUniformLoad, out int nDefaultUFL, out int nDefaultColumnSideBPStiffeners, out m_nBoltCheckMethod);

            m_NAStandard = (NAStandard)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nDefaultUFL = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nDefaultUFL);
            sWeldElectrodeMaterial = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrodeMaterial);
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.eFigureOutBoltThreadCondition);
            nDefaultColumnSideBPStiffeners = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nDefaultColumnSideBPStiffeners);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);

            //Report format
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)DefaultsTable.DefaultsTableEnum.JointDesign, "JointDesignReportFormat"));
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)DefaultsTable.DefaultsTableEnum.JointDesign, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt((int)DefaultsTable.DefaultsTableEnum.JointDesign, "JointDesignDisplayOptions"));

            // Reset to metric first so getDesignSystem, which takes the field by ref, starts from
            // a known value.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrodeMaterial);

            //Check what kind of efforts to use
            int nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", (m_joint.UseDetailedTorsors == true) ? 0 : 1);
            // AutomaticValues defaults to 0 when the joint uses detailed torsors and to 1
            // otherwise. The uniform-load efforts are fetched for both beams either way, though
            // only the automatic branch reads them.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out _, out _, out _);

            // Automatic mode: one synthetic case with zero axial force. DefaultUniformLoad 0 takes
            // VR; otherwise UFLType 0 takes the plastic value and any other value the elastic one.
            // The single case name entry stays null.
            if (nAutomaticValues == 1)
            {
                bShowLoadCaseName = false;
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];

                if (m_nDefaultUniformLoad == 0)//VR
                {
                    m_dfV[0] = m_dfVR;
                }
                else//TR
                {
                    if (nDefaultUFL == 0)//Plastic
                    {
                        m_dfV[0] = m_dfTRPlastic;
                    }
                    else//Elastic
                    {
                        m_dfV[0] = m_dfTRElastic;
                    }
                }
                m_dfP[0] = 0.0;
            }
            else
            {
                // Load-case mode: Utils.computeTheEfforts replaces m_dfP, m_dfV and m_sCaseName,
                // and the projection arrays are resized to match so the loop below can index all
                // five arrays by the same case number.
                bShowLoadCaseName = true;
                Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out _, out m_dfP, out m_dfV, out m_sCaseName, 1);
                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];

                // A single case whose name begins with SimpleMax is treated like automatic output
                // and its name is hidden. When no cases come back, the projection loop does
                // nothing and PresizeJoint stops on the empty array.
                if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                {
                    bShowLoadCaseName = false;
                }
            }
            // Projects each case's axial and shear force onto the main beam. Later, the plate,
            // beam, coped-web and axial checks use the projected pair, while the welds and the
            // bolt resultant use the raw pair.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null,
                                                     m_dfP[i], m_dfV[i], 0, 0, out m_dfP_proj[i], out m_dfV_proj[i], out _, out _, out _, out _);
            }

            // The main beam's ProfileData is evaluated at this point.
            Utils.getIntersectionPoint(m_joint.InputObjects, out IPoint3d intersectionPoint, null);

            m_ProfilesData = new ProfileData[2];

            for (int i = 0; i < 2; i++)
            {
                // Main beam - we want the cross-section strength
                // Secondary beam - we want the web buckling strength.
                //                  For this reason we want to find the top of the buckling region
                //                  Usually (hot-rolled I sections) this the base of the fillet
                //
                if (i == 0)
                {
                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], intersectionPoint);
                }
                else
                {
                    //Get min profile start
                    ((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out AstSTEELAUTOMATIONLib.ICS3d cs, out _, true);

                    // A line through the cut coordinate system's origin along its Z axis is
                    // intersected with the unnotched main beam body. After sorting along that axis
                    // the last hit is taken, and the origin itself is kept when the line misses;
                    // the secondary beam's ProfileData is evaluated there.
                    ILine3d lineTop = (ILine3d)new Line3dClass();
                    lineTop.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
                    IPoint3dArray pointArray = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(lineTop);

                    Utils.SortPoints(ref pointArray, cs.ZAxis);

                    IPoint3d ptTopIntersectionPoint = (IPoint3d)new Point3dClass();
                    ptTopIntersectionPoint.setFrom(cs.Origin);
                    if (pointArray.Count != 0)
                    {
                        ptTopIntersectionPoint.setFrom(pointArray[pointArray.Count - 1]);
                    }

                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], ptTopIntersectionPoint);
                }
            }

            // Default plate material. In checking mode the first created object with role
            // LugPlate#1 or LugPlate#2 overrides it, so the check uses the modelled plate's
            // material; presize keeps the default.
            m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignMaterial, "Material"));

            if (bUsedForChecking)
            {
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string sRoleName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                    if (sRoleName == "LugPlate#1" || sRoleName == "LugPlate#2")
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        break;
                    }
                }
            }
            // Base hole tolerance; getBoltPattern applies it to the plate, the beam or both
            // depending on HoleToleranceType.
            m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "HoleTolerance");

            //NAStandardDefaults
            m_dfPlateThickness = ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignMaterial, "Thickness");
            // Joint parameters override the default plate thickness and bolt diameter; the presize
            // methods later change both fields together with the matching parameters.
            m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", m_dfPlateThickness);

            m_dfBoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Diameter");
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);
        }

        /// <summary>
        /// Calls Utils.useSituationParameter for nine bolt, plate, stiffener and cut-back parameter
        /// names. SetPresizeValues runs it after writing the presize values and before re-reading
        /// BoltsDiameter.
        /// </summary>
        private void setSituationPresizeValues()
        {
            Utils.useSituationParameter(m_joint, "BoltsStandard");
            Utils.useSituationParameter(m_joint, "BoltsMaterial");
            Utils.useSituationParameter(m_joint, "BoltsSet");
            Utils.useSituationParameter(m_joint, "BoltsDiameter");
            Utils.useSituationParameter(m_joint, "ChangeSide");
            Utils.useSituationParameter(m_joint, "PlateType");
            Utils.useSituationParameter(m_joint, "CreateStiffener");
            Utils.useSituationParameter(m_joint, "CreateColumnStiff");
            Utils.useSituationParameter(m_joint, "CutBack");
        }

        #endregion Properties

        #region Methods on user pages

        /// <summary>
        /// Disposal method on pages
        /// </summary>
        public void FreeUserPages()
        {
            // Disposes the settings and torsors pages and nulls the fields, so a repeated call
            // does nothing; the simple torsors page is left to FreeUserTorsorsPage.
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
            return;
        }

        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
            return;
        }

        /// <summary>
        /// Get all dialogs to be displayed for current module
        /// </summary>
        /// <param name="pagesRet">collection of pages</param>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // A new torsors dialog is made on every call, and its window handle, cast to int, is
            // what the rule page carries.
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);

            RulePage pageItem = m_joint.CreateRulePage();
            pageItem.title = StringTable.K_IDS_TORSORS_TITLE;
            pageItem.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(pageItem);
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = StringTable.K_IDS_SETTINGS_JOINTS_TITLE;

            m_pSettingsPage = new NAStandardDlg(false);
            m_pSettingsPage.setJoint(this);

            RulePage pageItem = m_joint.CreateRulePage();
            pageItem.title = StringTable.K_IDS_SETTINGS_JOINTS_TITLE;
            pageItem.hWnd = (int)m_pSettingsPage.Handle;
            pagesSettingsRet.Add(pageItem);
        }

        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // Unlike the other two page methods, this fills the caller's page instead of adding a
            // page to an array.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        #endregion Methods on user pages

        #region INodeStressAppModuleExtension methods

        /// <summary>
        /// Get feature name
        /// </summary>
        /// <param name="FeatureName">module feature</param>
        /// <returns>status</returns>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_NA";
            return true;
        }

        /// <summary>
        /// Function for handling license changes
        /// </summary>
        /// <param name="reserved">reserved</param>
        public void InvalidFeature(int reserved)
        {
        }
        #endregion INodeStressAppModuleExtension methods

        #region INodeStressAppAutoConnection methods

        /// <summary>
        /// This method asks the module a new placement for the joint
        /// or other based on what the module resources are.
        /// </summary>
        /// <returns>Result of export</returns>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// This function should be called only when using Advance Steel as BOCAD like customization.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            // Does nothing until Joint has been set.
            if (m_joint == null)
                return;

            Utils.InitializeNAJointDesignData(m_joint, this);
        }

        /// <summary>
        /// This method could be called to check the availability of
        ///auto-connection design
        /// </summary>
        /// <returns>Result of design engine available</returns>
        public bool DesignEngineAvailable()
        {
            return true;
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
        /// Get Last Report File name
        /// </summary>
        /// <param name="bQuickReportFilename">Quick report setting</param>
        /// <returns>Report file name</returns>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // Quick reports always use .txt. Otherwise the stored ReportFormat decides: the RTF
            // value gives .rtf and every other value gives .html. m_DetailedReportFormat is
            // updated as a side effect so that it matches the returned name.
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            else
            {
                int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt((int)DefaultsTable.DefaultsTableEnum.JointDesign, "JointDesignReportFormat"));

                //Add results in the main reports
                if (eDetailedReportFormat.eDetailedRTFReport == (eDetailedReportFormat)nReportFormat)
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
        /// Get processing modes
        /// </summary>
        /// <param name="bCheckAvailable">CheckJoint available</param>
        /// <param name="bPresizeAvailable">Presize Joint available</param>
        /// <param name="bImportAvailable">Import Joint available</param>
        /// <param name="bExportAvailable">Export Joint available</param>
        /// <param name="bUseLoadCasesAvailable">UseCaisLoadCases available</param>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            // Check and presize are always offered; import and export never are.
            bCheckAvailable = true;
            bPresizeAvailable = true;
            bImportAvailable = false;
            bExportAvailable = false;

            try
            {
                // Load cases are offered only when AutomaticValues is 0. If reading the key
                // throws, AutomaticValues is stored as 1 and the flag is still reported as true.
                bUseLoadCasesAvailable = ((int)Joint.GetJointNSAModuleSpecificData(this, "AutomaticValues") == 0);
            }
            catch (Exception)
            {
                bUseLoadCasesAvailable = true;
                Joint.SetJointNSAModuleSpecificData(this, 1, "AutomaticValues");
            }
        }

        /// <summary>
        /// Import joint
        /// </summary>
        /// <returns>status</returns>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_UNKNOWN;
        }

        /// <summary>
        /// Starts an empty report and resets per-report state: a new unit formatter and an emptied
        /// weld list. Every report-building path calls it first, and PresizeJoint calls it again on
        /// each pass, so weld sizes from an earlier pass are not listed twice.
        /// </summary>
        private JointDesignReport GenerateReportDescription()
        {
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["ShearPlate_ReportTitle"];
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            m_WeldsThickness.Clear();

            if (m_NAStandard == NAStandard.LRFD)
            {
                Report.SubTitle = Prompts.Instance["Standard_LRFD"];
            }
            else
            {
                Report.SubTitle = Prompts.Instance["Standard_ASD"];
            }

            Report.AddDescription(Prompts.Instance["ShearPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            return Report;
        }
        /// <summary>
        /// Check whether the joint is valid
        /// </summary>
        /// <returns>The result status of checking</returns>
        public eJointStatus CheckJoint()
        {
            // Only a joint with exactly two input objects is checked; any other count returns
            // UNKNOWN without writing a report.
            if (m_joint.InputObjects.Count != 2)
            {
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            eJointStatus result = eJointStatus.eJointStatus_OK;

            // Must come first: it fills the forces, profile data and settings that everything
            // below reads.
            setDefaultValues(true, out bool bShowLoadCaseName);

            // Zero-filled array with one entry per case, handed to addLoadingCases.
            double[] nCurrentLC = new double[m_sCaseName.Length];

            JointDesignReport Report = GenerateReportDescription();
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            UtilsBase.addForcesAtEdges();

            UtilsBase.addLoadingCases(Report, GenericString, nCurrentLC, m_dfP, m_dfV, m_sCaseName);

            // When the input forces are rejected, the method returns UNKNOWN before any check and
            // without generating the report files.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.eJointStatus_UNKNOWN;

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);

            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAShearPlateNew_NSAModule");

            // The plate height starts as the sum of every IntermedDistRows entry, which covers the
            // row distances and the end distance. computePlateHeightAtMainFace then adjusts it for
            // the plate type.
            getBoltPattern(out JointDesignUtils.RectangularBoltPattern boltPattern, false);

            m_dfPlateHeightAtMainFace = boltPattern.IntermedDistRows[0];
            for (int i = 1; i < boltPattern.IntermedDistRows.Length; ++i)
            {
                m_dfPlateHeightAtMainFace += boltPattern.IntermedDistRows[i];
            }

            // Copes must be known before the minimum beam height and the per-case checks, which
            // read the cope fields through the bolt row offset, BeamStrengthCheck and the
            // coped-web test.
            computeCopeData();
            computePlateHeightAtMainFace(true);

            double dfSecondaryBeamH= m_ProfilesData[1].H;
            // Example: a 400 deep secondary beam with a 40 top cope and no bottom cope gives 360.
            m_dfSecBeamMinHeight = dfSecondaryBeamH - m_dfTopCopeDepth - m_dfBottomCopeDepth;

            //Check at each loading case
            int nBoltVerticalNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoRows = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoRows = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);

            // WeldLocationToSecBeam 0 skips the secondary-beam weld check; any other value runs
            // it.
            int nWeldPosAtSecondaryBeam = (int)Utils.getJointParameter(m_joint, "WeldLocationToSecBeam", 0);//0-Double sides, 1-Top, 2-Bottom

            // Each case appends its own load-case section, and each check's status is OR-ed into
            // result, which starts as OK. The bolt and axial checks need at least one column and
            // one row of bolts and are skipped otherwise.
            for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; ++nTorsorsIndex)
            {
                //Specify Current Load Case
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

                Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                checkSecondaryBeamProfile(Report);

                //If bolt number is 0, then just skip the checking on the bolts
                if (nBoltVerticalNoBolts != 0 && (nGr1NoRows + nGr2NoRows) != 0)
                {   
                    result |= checkBolts(Report, boltPattern, nTorsorsIndex);
                }

                result |= checkPlate(Report, boltPattern, nTorsorsIndex);
                result |= checkBeam(Report, boltPattern, nTorsorsIndex);
                // The coped-web check runs only when either cope has a non-zero length after
                // computeCopeData.
                if (!Utils.Equals(m_dfTopCopeLength, 0.0) || !Utils.Equals(m_dfBottomCopeLength, 0.0))
                {
                    result |= checkCopedBeamWebStrength(Report, nTorsorsIndex);
                }
                result |= checkWeldOnMain(Report, nTorsorsIndex);

                if (nWeldPosAtSecondaryBeam != 0)//Welds on beam
                {
                    result |= checkWeldOnSecondary(Report, nTorsorsIndex);
                }

                // The axial check runs only for a positive projected axial force outside the
                // Utils.Equals tolerance of zero, and only when bolts exist.
                if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0) && nBoltVerticalNoBolts != 0 && (nGr1NoRows + nGr2NoRows) != 0)
                {
                    result |= checkAxialLoad(Report, boltPattern, nTorsorsIndex);
                }
            }

            // The capacity summary and the weld size table are added after all cases, so the table
            // holds the sizes recorded during case 0.
            NAUtils.setConnectionCappacity(Report, GenericString);
            NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            UtilsBase.addConclusion(Report, result);

            Report.SetDisplayFormula(m_DisplayOptions);
            // The .txt conclusion is always written, in normal or short form; the detailed report
            // goes to .rtf or .html according to the format.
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

            return result;
        }
        /// <summary>
        /// Presize joint
        /// </summary>
        /// <returns>The result status of presizing</returns>
        public eJointStatus PresizeJoint()
        {
            if (m_joint.InputObjects.Count != 2)
                return eJointStatus.eJointStatus_UNKNOWN;

            eJointStatus result = eJointStatus.eJointStatus_OK;

            // Presize passes false, so the lug plate lookup is skipped and the default plate
            // material is used.
            setDefaultValues(false, out _);

            // With no load cases, a report is started only so that checkInputForces can record the
            // problem, and UNKNOWN is returned.
            if (m_sCaseName.Length == 0)
            {
                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName);
                return eJointStatus.eJointStatus_UNKNOWN;
            }

            double[] nCurrentLC = new double[m_sCaseName.Length];

            // Writes the presize starting values to the joint parameters and returns the first
            // bolt pattern; this runs once, outside the retry loop.
            SetPresizeValues(out JointDesignUtils.RectangularBoltPattern boltPattern);

            m_bRedoAllChecking = false;
            int nWeldPosAtSecondaryBeam = (int)Utils.getJointParameter(m_joint, "WeldLocationToSecBeam", 0);//0-Double sides, 1-Top, 2-Bottom

            // Repeats the full report while presizePlate sets m_bRedoAllChecking. Each pass
            // rebuilds the report and restarts result at OK. The bolt and weld steps start from
            // the sizes the previous pass left, and presizePlate starts from m_dfPlateThickness,
            // so a pass whose plate size is unchanged ends the loop. Example: the plate starts at
            // 10 and passes at 12, so a second pass runs, passes at 12 at once and stops.
            do
            {
                m_bRedoAllChecking = false;
                result = eJointStatus.eJointStatus_OK;

                JointDesignReport Report = GenerateReportDescription();
                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
                UtilsBase.addForcesAtEdges();

                UtilsBase.addLoadingCases(Report, GenericString, nCurrentLC, m_dfP, m_dfV, m_sCaseName);
                UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAShearPlateNew_NSAModule");

                //Check at each loading case
                int nBoltVerticalNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
                int nGr1NoRows = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
                int nGr2NoRows = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);

                for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; ++nTorsorsIndex)
                {
                    //Specify Current Load Case
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                    checkSecondaryBeamProfile(Report);

                    if (nBoltVerticalNoBolts != 0 && (nGr1NoRows + nGr2NoRows) != 0)
                    {
                        // presizeBolts may replace boltPattern, and the updated pattern feeds the
                        // plate, beam and axial checks of this case and of later cases.
                        result |= presizeBolts(Report, ref boltPattern, nTorsorsIndex);
                    }

                    result |= presizePlate(Report, boltPattern, nTorsorsIndex);
                    // The beam and coped-web steps are plain checks; only the bolts, plate and
                    // welds are resized.
                    result |= checkBeam(Report, boltPattern, nTorsorsIndex);
                    if (!Utils.Equals(m_dfTopCopeLength, 0.0) || !Utils.Equals(m_dfBottomCopeLength, 0.0))
                    {
                        result |= checkCopedBeamWebStrength(Report, nTorsorsIndex);
                    }
                    result |= presizeWeldOnMain(Report, nTorsorsIndex);
                    if (nWeldPosAtSecondaryBeam != 0)//Welds on beam
                    {
                        result |= presizeWeldOnSecondary(Report, nTorsorsIndex);
                    }

                    if (m_dfP_proj[nTorsorsIndex] > 0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0) && nBoltVerticalNoBolts != 0 && (nGr1NoRows + nGr2NoRows) != 0)
                    {
                        result |= checkAxialLoad(Report, boltPattern, nTorsorsIndex);
                    }
                }

                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                UtilsBase.addConclusion(Report, result);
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
            while (m_bRedoAllChecking == true);

            return result;
        }

        /// <summary>
        /// Show situation pages
        /// </summary>
        /// <param name="bReadOnly">whether the pages are read only</param>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // Modal; returns when the dialog closes.
            ShearPlateNewParametersDlg ParamDlg = new ShearPlateNewParametersDlg();
            ParamDlg.setJoint(this, bReadOnly);

            ParamDlg.ShowDialog();
            return;
        }
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] usedParams = new string[] { "FullPlate", "PlateDimensions", "CutBack", "CutBackLayout", "TopCope", "BottomCope", "TopCopeLength", "TopCopeDepth", "BottomCopeLength", "BottomCopeDepth",
                                                 "TopCopeSetting4Length", "TopCopeSetting4Depth", "BottomCopeSetting4Length", "BottomCopeSetting4Depth", "CornerSize", "PlateCornerFinish", "ChangeSide", "PlateType",
                                                 "PlateThickness", "ShearWebGap", "SlotOffset", "SlotLength", "SlottedPart", "SlotDirection", "PlateLength", "HorizEdgeDistStart", "HorizIntermedDist", "HorizEdgeDistEnd",
                                                 "HorizLayout", "BoltsAlignment", "HorizNoBolts", "VertSetOutDist", "PlateHeight", "Gr1VertStartDist", "Gr1VertIntermedDist", "Gr2VertStartDist", "Gr2VertIntermedDist",
                                                 "VertEndDist", "VertLayout", "Gr2NoLines", "Gr1NoLines", "WeldThickMainWeb", "WeldLengthIfNoBolts", "WeldThickAtSecBeam", "WeldLocationToSecBeam", "WeldLocationMainWeb" };
            pUsedParams = usedParams;
        }
        #endregion INodeStressAppAutoConnection methods

        #region Helper Functions

        /// <summary>
        /// Derives starting sizes before presize. The secondary beam's mapped nominal depth bounds
        /// the bolt diameter, and when the presize table lookup succeeds its plate thickness, bolt
        /// diameter, first row position and row count are written to the joint. Copes, minimum
        /// height, bolt pattern and main-face plate height are then computed as in CheckJoint, but
        /// with computePlateHeightAtMainFace in presize mode.
        /// </summary>
        private void SetPresizeValues(out JointDesignUtils.RectangularBoltPattern BoltPattern)
        {
            double dfBoltDiameter = 0.0;
            double dfPlateThickness = 0.0;
            double dfVerticalProStart = 0.0;
            int nVertNoBolts = 0;

            double dfWebHeight;
            double dfMaxBoltDiameter;

            dfWebHeight = m_ProfilesData[1].H;

            dfMaxBoltDiameter = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[1], m_DesignSystem);

            if (AstorJointsCalculation.Instance.getShearPlateGeneralPresizeValues(dfMaxBoltDiameter, ref dfBoltDiameter, ref dfPlateThickness, ref nVertNoBolts, ref dfVerticalProStart))
            {
                m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
                m_dfPlateThickness = dfPlateThickness;
                m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameter;

                // VertLayout is forced to 0 and the set-out is chosen so that set-out plus
                // Gr1VertStartDist equals the table's start distance; e.g. 80 and 50 give 30. The
                // table's row count minus the existing group 2 rows becomes group 1: 4 total with
                // 1 in group 2 gives 3.
                double nGr1BP = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
                m_joint.SetJointParam(0, "VertLayout");
                m_joint.SetJointParam(dfVerticalProStart - nGr1BP, "VertSetOutDist");
                int nGr2 = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
                m_joint.SetJointParam(nVertNoBolts - nGr2, "Gr1NoLines");
            }
            setSituationPresizeValues();
            // Re-read after the situation parameters are applied, so the field matches whatever
            // BoltsDiameter the joint now holds.
            m_dfBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", m_dfBoltDiameter);

            computeCopeData();
            m_dfSecBeamMinHeight = dfWebHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;

            getBoltPattern(out BoltPattern, false);
            m_dfPlateHeightAtMainFace = BoltPattern.IntermedDistRows[0];
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                m_dfPlateHeightAtMainFace += BoltPattern.IntermedDistRows[i];
            }

            computePlateHeightAtMainFace(false);
        }
        /// <summary>
        /// Turns the bolt-derived height in m_dfPlateHeightAtMainFace into the plate height along
        /// the main beam, according to PlateType and VertLayout. Type 0 keeps the incoming value;
        /// types 3 and 4 ignore it and use the main depth less both flanges and a corner allowance.
        /// The check variant scales the corner radius by the NoChamfers count, while the presize
        /// variant always deducts one full radius.
        /// </summary>
        private void computePlateHeightAtMainFace(bool bUsedForCheck)
        {
            int nBoltVerticalNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoRows = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoRows = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            int nSlottedPart = (int)Utils.getJointParameter(m_joint, "NoChamfers", 0);
            if (nBoltVerticalNoBolts == 0 || (nGr1NoRows + nGr2NoRows) == 0)
            {
                // Without bolts, the height starts from WeldLengthIfNoBolts (default 100), and the
                // plate type rules below may still adjust or replace it.
                m_dfPlateHeightAtMainFace = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            }

            double dfCoreDepth = m_ProfilesData[0].H;
            double dfFlangeThickness = m_ProfilesData[0].tf;
            double dfFilletRadius = (double)Utils.getJointParameter(m_joint, "CornerSize", Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
            double dfVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 30.0, 25.4));
            double dfGr1VertStartDist = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
            
            int nPlateType = (int)Utils.getJointParameter(m_joint, "PlateType", 0);
            int nVertLayout = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);

            // PlateCornerFinish 0 switches the corner allowance from the CornerSize parameter to
            // the main profile's root radius.
            if (((int)Utils.getJointParameter(m_joint, "PlateCornerFinish", 3)) == 0)
            {
                dfFilletRadius = m_ProfilesData[0].R;
            }

            // Example, type 3 in check mode: main depth 400, flange 15, NoChamfers 1 and radius 10
            // give 400 - 30 - 10 = 360; presize mode gives 400 - 2 × (15 + 10) = 350.
            if (bUsedForCheck)
            {
                switch (nPlateType)
                {
                    case 0://full plate
                        break;
                    // Type 1, layout 0: bolt-row height plus set-out, less the flange and corner
                    // allowance; e.g. 200 + 30 - 15 = 215 with NoChamfers 0. Layout 1 also removes
                    // Gr1VertStartDist, and layout 2 averages the row height with the main depth
                    // before the deduction. Any other layout leaves the value unchanged.
                    case 1://notch at top
                        switch (nVertLayout)
                        {
                            case 0:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace + dfVertSetOutDist - (dfFlangeThickness + nSlottedPart * dfFilletRadius);
                                break;
                            case 1:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace - dfGr1VertStartDist + dfVertSetOutDist - (dfFlangeThickness + nSlottedPart * dfFilletRadius);
                                break;
                            case 2:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2.0 + dfCoreDepth / 2.0 - (dfFlangeThickness + nSlottedPart * dfFilletRadius);
                                break;
                        }
                        break;
                    // Type 2, layouts 0 and 1, measure from the main depth and ignore the bolt-row
                    // height; layout 2 matches type 1.
                    case 2://notch at bottom
                        switch (nVertLayout)
                        {
                            case 0:
                                m_dfPlateHeightAtMainFace = -dfVertSetOutDist + dfCoreDepth - (dfFlangeThickness + nSlottedPart * dfFilletRadius);
                                break;
                            case 1:
                                m_dfPlateHeightAtMainFace = dfGr1VertStartDist - dfVertSetOutDist + dfCoreDepth - (dfFlangeThickness + nSlottedPart * dfFilletRadius);
                                break;
                            case 2:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2.0 + dfCoreDepth / 2.0 - (dfFlangeThickness + nSlottedPart * dfFilletRadius);
                                break;
                        }
                        break;
                    case 3://No Top Contact
                        m_dfPlateHeightAtMainFace = dfCoreDepth - 2.0 * dfFlangeThickness - nSlottedPart * dfFilletRadius;
                        break;
                    case 4://No Bottom Contact
                        m_dfPlateHeightAtMainFace = dfCoreDepth - 2.0 * dfFlangeThickness - nSlottedPart * dfFilletRadius;
                        break;
                }
            }
            else
            {
                // Same rules with one full corner radius deducted; for types 3 and 4 the radius is
                // deducted twice, once with each flange.
                switch (nPlateType)
                {
                    case 0://full plate
                        break;
                    case 1://notch at top
                        switch (nVertLayout)
                        {
                            case 0:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace + dfVertSetOutDist - (dfFlangeThickness + dfFilletRadius);
                                break;
                            case 1:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace - dfGr1VertStartDist + dfVertSetOutDist - (dfFlangeThickness + dfFilletRadius);
                                break;
                            case 2:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2.0 + dfCoreDepth / 2.0 - (dfFlangeThickness + dfFilletRadius);
                                break;
                        }
                        break;
                    case 2://notch at bottom
                        switch (nVertLayout)
                        {
                            case 0:
                                m_dfPlateHeightAtMainFace = -dfVertSetOutDist + dfCoreDepth - (dfFlangeThickness + dfFilletRadius);
                                break;
                            case 1:
                                m_dfPlateHeightAtMainFace = dfGr1VertStartDist - dfVertSetOutDist + dfCoreDepth - (dfFlangeThickness + dfFilletRadius);
                                break;
                            case 2:
                                m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2.0 + dfCoreDepth / 2.0 - (dfFlangeThickness + dfFilletRadius);
                                break;
                        }
                        break;
                    case 3://No Top Contact
                        m_dfPlateHeightAtMainFace = dfCoreDepth - 2.0 * (dfFlangeThickness + dfFilletRadius);
                        break;
                    case 4://No Bottom Contact
                        m_dfPlateHeightAtMainFace = dfCoreDepth - 2.0 * (dfFlangeThickness + dfFilletRadius);
                        break;
                }
            }
        }


        /// <summary>
        /// Checks the plate, as the connected object, against one case's positive projected axial
        /// force, with prying switched off. The same bolt pattern is passed for both sides, bolt
        /// standard and material come from joint parameters with defaults, and a ChangeSide value
        /// above 1 counts two identical plates.
        /// </summary>
        private eJointStatus checkAxialLoad(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfSecondaryWebThickness = m_ProfilesData[1].tw;

            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Norm"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Material"));

            AxialLoadCheck AxialLoadCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, BoltPattern,
                                                                m_dfPlateThickness, m_PlateMaterial, sBoltStandard, sBoltMaterial, dfSecondaryWebThickness);
            AxialLoadCheck.PryingCheck = false;
            AxialLoadCheck.ObjectStrengthOnAxialLoad = true;
            AxialLoadCheck.ObjectIsPlate = true;
            AxialLoadCheck.NumberOfIdenticalConnObjs = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;

            if (AxialLoadCheck.Check(m_dfP_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Checks the weld between the plate and the main beam web. Its length is the plate height
        /// at the main face, and the load is the raw resultant sqrt(V² + P²); e.g. V 30 and P 40
        /// give 50. Thickness and Fu pair the plate (index 0) with the main web (index 1).
        /// </summary>
        private eJointStatus checkWeldOnMain(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfWeldThickMainWeb = (double)Utils.getJointParameter(m_joint, "WeldThickMainWeb", ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignWelds, "Thickness"));
            double dfWeldLength = m_dfPlateHeightAtMainFace;
            int nWeldedSides = 1;

            // Two welded sides are assumed only when the first created weld with role Weld#10,
            // Weld#12 or Weld#13 reports an IsCombiWelding value other than -1; with no such weld,
            // one side is used.
            int nSignWeldCombinationIsOn = -1;
            for (int nCurrentRow = 0; nCurrentRow < m_joint.CreatedObjects.Count; nCurrentRow++)
            {
                string sHandleName = m_joint.CreatedObjects[nCurrentRow].RoleObject.Name.ToString();
                if (sHandleName == "Weld#10" || sHandleName == "Weld#12" || sHandleName == "Weld#13")
                {
                    nSignWeldCombinationIsOn = ((IWeld)m_joint.CreatedObjects[nCurrentRow]).IsCombiWelding();
                    break;
                }
            }
            if (nSignWeldCombinationIsOn != -1)
            {
                nWeldedSides = 2;
            }

            double[] elementsThick = new double[2];
            double[] elementsFu = new double[2];
            elementsThick[0] = m_dfPlateThickness;
            elementsThick[1] = m_ProfilesData[0].tw;
            elementsFu[0] = m_PlateMaterial.Fu;
            elementsFu[1] = m_ProfilesData[0].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);

            WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldThickMainWeb, m_dfFEXX, nWeldedSides, elementsThick, elementsFu, false);
            WeldChecking.NumberOfIdenticalConnObjs = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;
            // The maximum weld size rule is skipped for this weld.
            WeldChecking.doCheckMaxWeldSize = false;

            eJointStatus Status = (WeldChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK)?eJointStatus.eJointStatus_OK:eJointStatus.eJointStatus_CHECK;

            //save welds thick
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnMain"], Thickness = dfWeldThickMainWeb});

            return Status;    
        }

        /// <summary>
        /// Finds a passing size for the main-face weld of one case. The start is the larger of
        /// WeldThickMainWeb and a closed-form requirement, and up to ten checks follow, each
        /// failure adding 1 in metric or 1/16 × 25.4 otherwise. The passing size is written to the
        /// joint; if none passes, the original parameter is restored and rechecked so the report
        /// shows it. One welded side is assumed throughout.
        /// </summary>
        private eJointStatus presizeWeldOnMain(JointDesignReport Report, int nTorsorsIndex)
        {
            eJointStatus result = eJointStatus.eJointStatus_UNKNOWN;

            double dfWeldThickMainWeb = (double)Utils.getJointParameter(m_joint, "WeldThickMainWeb", ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignWelds, "Thickness"));
            double dfWeldThicknessAtMain = dfWeldThickMainWeb;
            double dfWeldLength = m_dfPlateHeightAtMainFace;
            int nWeldedSides = 1;

            double[] elementsThick = new double[2];
            double[] elementsFu = new double[2];
            elementsThick[0] = m_dfPlateThickness;
            elementsThick[1] = m_ProfilesData[0].tw;
            elementsFu[0] = m_PlateMaterial.Fu;
            elementsFu[1] = m_ProfilesData[0].Material.Fu;

            double dfT_required = 0.0;
            // Required size = resultant / (factor × sides × 0.6 × FEXX × cos(π/4) × length); LRFD
            // multiplies by 0.75 and ASD divides by 2.0. Example, LRFD: resultant 100000, FEXX
            // 413.685, length 200 and one side give 0.75 × 0.6 × 413.685 × 0.7071 × 200 ≈ 26326,
            // so about 3.8.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dfBeta = 0.75;
                dfT_required = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (dfBeta * nWeldedSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dfWeldLength);
            }
            else
            {
                double dfBeta = 2.0;
                dfT_required = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (nWeldedSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dfWeldLength / dfBeta);
            }

            // The formula can only raise the starting size, never lower it below the parameter.
            if (dfWeldThickMainWeb < dfT_required)
            {
                dfWeldThickMainWeb = dfT_required;
            }

            int nNumOfChecks = 0;

            // Attempts are written into a scratch report with one blank load case, each in a new
            // chapter, so failed tries never reach the real report.
            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            // Stops on the first pass or after ten attempts. Example, metric: a start of 4 that
            // fails at 4 and at 5 passes at 6.
            while (result != eJointStatus.eJointStatus_OK && nNumOfChecks < 10)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
                TempReport.ConnectionCapacity.resetValues();

                bool bUseSideLocationOption = false;
                int nOnSiteWelding = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;

                WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldThickMainWeb, m_dfFEXX, nWeldedSides, elementsThick, elementsFu, bUseSideLocationOption);
                WeldChecking.NumberOfIdenticalConnObjs = nOnSiteWelding;
                WeldChecking.doCheckMaxWeldSize = false;

                result = (WeldChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (result != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        ++dfWeldThickMainWeb;
                    }
                    else
                    {
                        dfWeldThickMainWeb += 1.0 / 16.0 * 25.4;
                    }
                }
                ++nNumOfChecks;
            } // Weld Thickness for main beam  End

            // On total failure the original parameter is written back and checked once more, so
            // the returned status and the chapter describe the size left on the joint.
            if (result != eJointStatus.eJointStatus_OK)//no weld plate for which checks pass, we set the thickness we had
            {
                m_joint.SetJointParam(dfWeldThicknessAtMain, "WeldThickMainWeb");
                dfWeldThickMainWeb = dfWeldThicknessAtMain;

                TempReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
                TempReport.ConnectionCapacity.resetValues();

                bool bUseSideLocationOption = false;
                int nOnSiteWelding = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;

                WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldThicknessAtMain, m_dfFEXX, nWeldedSides, elementsThick, elementsFu, bUseSideLocationOption);
                WeldChecking.NumberOfIdenticalConnObjs = nOnSiteWelding;
                WeldChecking.doCheckMaxWeldSize = false;
                result = (WeldChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else//We use the weld plate for which checks pass
            {
                m_joint.SetJointParam(dfWeldThickMainWeb, "WeldThickMainWeb");
            }

            // Copies the final capacities, then adds a chapter to the real report and replaces it
            // with the scratch report's last chapter, which holds the attempt matching the
            // returned status.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnMain"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            //save welds thick
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnMain"], Thickness = dfWeldThickMainWeb });

            return result;
        }

        /// <summary>
        /// Checks the weld between the plate and the secondary web. Its length is
        /// WeldLengthIfNoBolts (default 100) rather than the plate height, and the joined elements
        /// are the plate and the secondary web. Two sides are counted only for an existing Weld#11
        /// whose IsCombiWelding value is not -1. A ChangeSide value above 1 counts two identical
        /// plates and turns on the side-location option.
        /// </summary>
        private eJointStatus checkWeldOnSecondary(JointDesignReport Report, int nTorsorsIndex)
        {
            double dfWeldThickAtSecBeam = (double)Utils.getJointParameter(m_joint, "WeldThickAtSecBeam", ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignWelds, "Thickness"));
            double dfWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            int nWeldedSides = 1;

            int nSignWeldCombinationIsOn = -1;
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                string sHandleName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                if (sHandleName == "Weld#11")
                {
                    nSignWeldCombinationIsOn = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }
            if (nSignWeldCombinationIsOn != -1)
            {
                nWeldedSides = 2;
            }

            double[] elementsThick = new double[2];
            double[] elementsFu = new double[2];
            elementsThick[0] = m_dfPlateThickness;
            elementsThick[1] = m_ProfilesData[1].tw;
            elementsFu[0] = m_PlateMaterial.Fu;
            elementsFu[1] = m_ProfilesData[1].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);

            bool bUseSideLocationOption = false;
            int nOnSiteWelding = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;
            if (nOnSiteWelding == 2)
            {
                bUseSideLocationOption = true;
            }
            WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldThickAtSecBeam, m_dfFEXX, nWeldedSides, elementsThick, elementsFu, bUseSideLocationOption);
            WeldChecking.NumberOfIdenticalConnObjs = nOnSiteWelding;

            // Unlike the main-face weld, doCheckMaxWeldSize is left unchanged here.
            eJointStatus Status = (WeldChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK)?eJointStatus.eJointStatus_OK:eJointStatus.eJointStatus_CHECK;

            //save welds thick
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"], Thickness = dfWeldThickAtSecBeam });

            return Status;
        }

        /// <summary>
        /// Resizes the secondary-beam weld with the same procedure as presizeWeldOnMain: start from
        /// the larger of WeldThickAtSecBeam and the formula size, try up to ten sizes, then write
        /// back the passing size or restore and recheck the original. It uses WeldLengthIfNoBolts
        /// as the length, one welded side, and the side-location option when ChangeSide is above 1.
        /// </summary>
        private eJointStatus presizeWeldOnSecondary(JointDesignReport Report, int nTorsorsIndex)
        {
            eJointStatus result = eJointStatus.eJointStatus_UNKNOWN;

            double dfWeldThickAtSecBeam = (double)Utils.getJointParameter(m_joint, "WeldThickAtSecBeam", ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultsTable.DefaultsTableEnum.JointDesignWelds, "Thickness")); 
            double dfWeldThicknessAtSec = dfWeldThickAtSecBeam;

            double dfWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            int nWeldedSides = 1;


            double[] elementsThick = new double[2];
            double[] elementsFu = new double[2];
            elementsThick[0] = m_dfPlateThickness;
            elementsThick[1] = m_ProfilesData[1].tw;
            elementsFu[0] = m_PlateMaterial.Fu;
            elementsFu[1] = m_ProfilesData[1].Material.Fu;

            double dfT_required = 0.0;
            // Same formula as for the main weld; with the default length of 100 the LRFD divisor
            // in that example halves to about 13163, so a resultant of 100000 needs about 7.6.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double dfBeta = 0.75;
                dfT_required = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (dfBeta * nWeldedSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dfWeldLength);
            }
            else
            {
                double dfBeta = 2.0;
                dfT_required = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]) / (nWeldedSides * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4.0) * dfWeldLength / dfBeta);
            }

            if (dfWeldThickAtSecBeam < dfT_required)
            {
                dfWeldThickAtSecBeam = dfT_required;
            }

            int nNumOfChecks = 0;

            bool bUseSideLocationOption = false;
            int nOnSiteWelding = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;
            if (nOnSiteWelding == 2)
            {
                bUseSideLocationOption = true;
            }

            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            while (result != eJointStatus.eJointStatus_OK && nNumOfChecks < 10)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldThickAtSecBeam, m_dfFEXX, nWeldedSides, elementsThick, elementsFu, bUseSideLocationOption);
                WeldChecking.NumberOfIdenticalConnObjs = nOnSiteWelding;

                result = (WeldChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (result != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        ++dfWeldThickAtSecBeam;
                    }
                    else
                    {
                        dfWeldThickAtSecBeam += 1.0 / 16.0 * 25.4;
                    }
                }
                ++nNumOfChecks;
            }

            // Restores and rechecks the original size when no attempt passed, so that the joint,
            // the report and the status agree.
            if (result != eJointStatus.eJointStatus_OK)//no weld plate for which checks pass, we set the thickness we had
            {
                m_joint.SetJointParam(dfWeldThicknessAtSec, "WeldThickAtSecBeam");
                dfWeldThickAtSecBeam = dfWeldThicknessAtSec;

                TempReport.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
                TempReport.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, dfWeldLength, dfWeldThicknessAtSec, m_dfFEXX, nWeldedSides, elementsThick, elementsFu, bUseSideLocationOption);
                WeldChecking.NumberOfIdenticalConnObjs = nOnSiteWelding;

                result = (WeldChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex])) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else//We use the weld plate for which checks pass
            {
                m_joint.SetJointParam(dfWeldThickAtSecBeam, "WeldThickAtSecBeam");
            }

            // Only the scratch report's last chapter, the deciding attempt, reaches Report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnSecondary"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            //save welds thick
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnSecondary"], Thickness = dfWeldThickAtSecBeam });

            return result;
        }

        /// <summary>
        /// Checks the secondary beam web at the bolt group under the projected shear, using the
        /// reduced depth m_dfSecBeamMinHeight, so the cope and minimum-height updates must already
        /// have run. The vertical bolt offset comes from getBoltRowsStartDistOffsetToSecBeam, and
        /// the horizontal one is the negated cut-back distance.
        /// </summary>
        private eJointStatus checkBeam(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfPlateThickness = m_dfPlateThickness;
            double dfSecondaryWebThickness = m_ProfilesData[1].tw;

            Report.AddChapter(Prompts.Instance["JCheck_BeamChecking"]);

            BeamStrengthCheck BeamChecking = new BeamStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, dfSecondaryWebThickness, dfPlateThickness, m_dfSecBeamMinHeight, m_ProfilesData[1].Material, true);
            BeamChecking.BoltVerticalTopOffset = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
            BeamChecking.BoltHorizontalLeftOffset = -getDistBtwSecBeamAndMainFace();

            if (BeamChecking.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Checks the coped secondary web under the projected shear. A TopCope or BottomCope value
        /// above 1 writes zeros into that cope's shared fields before the check. Snet comes from
        /// ElasticModulus, evaluated with both cope depths at the point where the secondary beam's
        /// cut line meets the main body.
        /// </summary>
        private eJointStatus checkCopedBeamWebStrength(JointDesignReport Report, int nTorsorsIndex)
        {
            string sBeamMaterial = m_ProfilesData[1].Material.MaterialName;

            double dfCutBack = getDistBtwSecBeamAndMainFace();

            double dfSecondaryH = m_ProfilesData[1].H;
            double dfSecondaryWebThickness = m_ProfilesData[1].tw;

            int nTopCopeOn = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            int nBottomCopeOn = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);
            if (nTopCopeOn > 1)
            {
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            if (nBottomCopeOn > 1)
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }

            Report.AddChapter(Prompts.Instance["JCheck_CopedBeamWebStrengthChecking"]);
            CopedBeamWebStrengthCheck CopedBeamWebStrengthChecking = new CopedBeamWebStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, sBeamMaterial, dfCutBack, m_dfTopCopeLength, m_dfBottomCopeLength,
                                                                                                      m_dfTopCopeDepth, m_dfBottomCopeDepth, dfSecondaryH, dfSecondaryWebThickness);
            ((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out AstSTEELAUTOMATIONLib.ICS3d coordSys, out _, true);
            // Last hit along the cut Z axis, or the cut origin when the line misses, found the
            // same way as in setDefaultValues.
            ILine3d line = (ILine3d)new Line3dClass();
            line.CreateFromVectorAndPoint(coordSys.Origin, coordSys.ZAxis);
            IPoint3dArray intersectionPoints = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
            Utils.SortPoints(ref intersectionPoints, coordSys.ZAxis);

            IPoint3d ptIntersectionPoint = (IPoint3d)new Point3dClass();
            ptIntersectionPoint.setFrom(coordSys.Origin);
            if (intersectionPoints.Count != 0)
            {
                ptIntersectionPoint.setFrom(intersectionPoints[intersectionPoints.Count - 1]);
            }

            CopedBeamWebStrengthChecking.Snet = ElasticModulus.GetElasticModulus((IBeam)m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, ptIntersectionPoint);

            if (CopedBeamWebStrengthChecking.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Checks the plate under one case's projected shear. The weld length passed in is the sum
        /// of all IntermedDistRows entries when bolts exist, or WeldLengthIfNoBolts otherwise, and
        /// a ChangeSide value above 1 counts two identical plates.
        /// </summary>
        private eJointStatus checkPlate(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern boltPattern, int nTorsorsIndex)
        {
            double dfSecondaryWebThickness = m_ProfilesData[1].tw;

            double dfWeldLength = 0.0;
            int nBoltVerticalNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoRows = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoRows = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            if (nBoltVerticalNoBolts == 0 || (nGr1NoRows + nGr2NoRows) == 0)
            {
                dfWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            }
            else
            {
                for (int i = 0; i < boltPattern.IntermedDistRows.Length; ++i)
                {
                    dfWeldLength += boltPattern.IntermedDistRows[i];
                }
            }

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            PlateStrengthCheck PlateChecking = new PlateStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, boltPattern,
                                                                m_DesignSystem, m_dfPlateThickness, dfSecondaryWebThickness, dfWeldLength, m_PlateMaterial);

            PlateChecking.NumberOfIdenticalConnObjs = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;
            if (PlateChecking.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Like checkPlate, but thickens the plate until the check passes, at most ten tries, in
        /// steps of 1 or 1/16 × 25.4. The field m_dfPlateThickness itself is stepped, so later
        /// steps of the pass use the new thickness. A passing thickness that differs from the entry
        /// value is written to the joint and sets m_bRedoAllChecking, because presizeBolts earlier
        /// in the pass used the old thickness.
        /// </summary>
        private eJointStatus presizePlate(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern boltPattern, int nTorsorsIndex)
        {
            eJointStatus result = eJointStatus.eJointStatus_UNKNOWN;

            double dfPlateThickness = m_dfPlateThickness;
            double dfSecondaryWebThickness = m_ProfilesData[1].tw;
            int nIdenticalConnObjs = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;

            double dfWeldLength = 0.0;
            int nBoltVerticalNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            int nGr1NoRows = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            int nGr2NoRows = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            if (nBoltVerticalNoBolts == 0 || (nGr1NoRows + nGr2NoRows) == 0)
            {
                dfWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            }
            else
            {
                for (int i = 0; i < boltPattern.IntermedDistRows.Length; ++i)
                {
                    dfWeldLength += boltPattern.IntermedDistRows[i];
                }
            }

            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            int nNumOfChecks = 0;
            while (result != eJointStatus.eJointStatus_OK && nNumOfChecks < 10)
            {
                TempReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                PlateStrengthCheck PlateChecking = new PlateStrengthCheck(new UnitsManager(m_joint.Units), TempReport, m_NAStandard, boltPattern,
                                                                    m_DesignSystem, m_dfPlateThickness, dfSecondaryWebThickness, dfWeldLength, m_PlateMaterial);
                PlateChecking.NumberOfIdenticalConnObjs = nIdenticalConnObjs;

                result = (PlateChecking.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (result != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        ++m_dfPlateThickness;
                    }
                    else
                    {
                        m_dfPlateThickness += 1.0 / 16.0 * 25.4;
                    }
                }
                ++nNumOfChecks;
            }

            // If all ten tries fail, the entry thickness is restored in both the field and the
            // joint and is checked again for the report.
            if (result != eJointStatus.eJointStatus_OK)//no plate for which checks pass, we set the thickness we had
            {
                m_joint.SetJointParam(dfPlateThickness, "PlateThickness");
                m_dfPlateThickness = dfPlateThickness;

                TempReport.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                PlateStrengthCheck PlateChecking = new PlateStrengthCheck(new UnitsManager(m_joint.Units), TempReport, m_NAStandard, boltPattern,
                                                m_DesignSystem, m_dfPlateThickness, dfSecondaryWebThickness, dfWeldLength, m_PlateMaterial);
                PlateChecking.NumberOfIdenticalConnObjs = nIdenticalConnObjs;

                result = (PlateChecking.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else//We use the plate for which checks pass
            {
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dfPlateThickness))
                {
                    m_bRedoAllChecking = true;
                }
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            return result;
        }

        /// <summary>
        /// Checks the bolt group against the plate (index 0) and the secondary web (index 1) for
        /// one case. The force angle at the secondary beam comes from
        /// getCombinedForcesAngleAtSecondary, with its flag true whenever BoltsAlignment is not 0.
        /// The offsets are zero on the plate side, while the beam side gets the row offset and the
        /// negated cut-back.
        /// </summary>
        private eJointStatus checkBolts(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double[] elementsFu = new double[2];
            double[] elementsThickness = new double[2];
            elementsThickness[0] = m_dfPlateThickness;
            elementsThickness[1] = m_ProfilesData[1].tw;
            elementsFu[0] = m_PlateMaterial.Fu;
            elementsFu[1] = m_ProfilesData[1].Material.Fu;
            int nOnSiteChanging = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1)?2:1;

            double dfAngle = 0.0;
            if (((int)Utils.getJointParameter(m_joint, "BoltsAlignment", 0)) == 0)
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }
            else
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck BoltAndPlatesChecking = new BoltStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, elementsFu, elementsThickness, false, dfAngle);
            BoltAndPlatesChecking.BoltVerticalTopOffset[0] = 0.0;
            BoltAndPlatesChecking.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
            BoltAndPlatesChecking.BoltHorizontalLeftOffset[0] = 0.0;
            BoltAndPlatesChecking.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();

            BoltAndPlatesChecking.ThreadCondition = m_BoltThreadCondition;
            BoltAndPlatesChecking.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Norm"));
            BoltAndPlatesChecking.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Material"));

            BoltAndPlatesChecking.NumberOfIdenticalConnObjs = nOnSiteChanging;

            BoltAndPlatesChecking.UseElasticMethod = m_nBoltCheckMethod;

            // A zero or negative axial force marks the case as shear only.
            if (m_dfP[nTorsorsIndex] < 0.0 || Utils.Equals(m_dfP[nTorsorsIndex], 0.0))
            {
                BoltAndPlatesChecking.OnlyShearForceExists = true;
            }

            // Check receives the raw resultant, the projected axial and shear forces, and the raw
            // shear.
            if (BoltAndPlatesChecking.Check(Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]), m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }

            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Raises the bolt diameter until the bolt check passes. Each attempt rebuilds the pattern
        /// from m_dfBoltDiameter through getBoltPattern, so updating that field is what changes the
        /// next try. AstorBase supplies the next diameter for the bolt standard, set and material
        /// and clears bRotateBolts when none is left. A passing diameter stays on the joint;
        /// otherwise the entry diameter and Gr1NoLines are restored and rechecked. The final
        /// pattern goes back through BoltPattern.
        /// </summary>
        private eJointStatus presizeBolts(JointDesignReport Report, ref JointDesignUtils.RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Starts at CHECK so the loop runs at least once.
            eJointStatus result = eJointStatus.eJointStatus_CHECK;

            double[] elementsFu = new double[2];
            double[] elementsThickness = new double[2];
            int nGr1NoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            double dfBoltDiameter = m_dfBoltDiameter;

            int nBoltsForVerticalEffort = (int)Utils.getJointParameter(m_joint, "BoltsAlignment", 0);
            string sBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Norm"));
            string sBoltSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Garnitur"));
            string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)DefaultsTable.DefaultsTableEnum.JointDesignBolts, "Material"));

            elementsThickness[0] = m_dfPlateThickness;
            elementsThickness[1] = m_ProfilesData[1].tw;
            elementsFu[0] = m_PlateMaterial.Fu;
            elementsFu[1] = m_ProfilesData[1].Material.Fu;
            int nOnSiteChanging = ((int)Utils.getJointParameter(m_joint, "ChangeSide", 0) > 1) ? 2 : 1;
            bool bRotateBolts = true;

            double dfAngle = 0.0;
            if (nBoltsForVerticalEffort == 0)
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], false, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }
            else
            {
                Utils.getCombinedForcesAngleAtSecondary((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], true, m_dfP[nTorsorsIndex], m_dfV[nTorsorsIndex], out dfAngle);
            }

            double dfV_tot = Math.Sqrt(m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex] + m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex]);
            double dfP = m_dfP[nTorsorsIndex];

            JointDesignReport TempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            TempReport.Name = Prompts.Instance["CurrentReport"];
            TempReport.AddLoadCase("");

            while (result != eJointStatus.eJointStatus_OK && bRotateBolts)
            {
                getBoltPattern(out BoltPattern, false);

                TempReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                BoltStrengthCheck BoltAndPlatesChecking = new BoltStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, BoltPattern, elementsFu, elementsThickness, false, dfAngle);
                BoltAndPlatesChecking.UsedForChecking = false;
                BoltAndPlatesChecking.BoltVerticalTopOffset[0] = 0.0;
                BoltAndPlatesChecking.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
                BoltAndPlatesChecking.BoltHorizontalLeftOffset[0] = 0.0;
                BoltAndPlatesChecking.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();

                BoltAndPlatesChecking.ThreadCondition = m_BoltThreadCondition;
                BoltAndPlatesChecking.BoltStandard = sBoltStandard;
                BoltAndPlatesChecking.BoltMaterial = sBoltMaterial;

                BoltAndPlatesChecking.NumberOfIdenticalConnObjs = nOnSiteChanging;

                BoltAndPlatesChecking.UseElasticMethod = m_nBoltCheckMethod;

                if (dfP < 0.0 || Utils.Equals(dfP, 0.0))
                {
                    BoltAndPlatesChecking.OnlyShearForceExists = true;
                }

                // On failure the next available diameter after the current one is stored in the
                // pattern, the joint and the field; the loop ends when a diameter passes or the
                // lookup reports that none is left.
                result = (BoltAndPlatesChecking.Check(dfV_tot, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (result != eJointStatus.eJointStatus_OK)
                {
                    double dfCurrentBolt = m_dfBoltDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dfCurrentBolt, out bRotateBolts);

                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    m_dfBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            if (result != eJointStatus.eJointStatus_OK)//no bolt diameter for which checks pass, we set the diameter we had
            {
                m_joint.SetJointParam(dfBoltDiameter, "BoltsDiameter");
                m_dfBoltDiameter = dfBoltDiameter;
                m_joint.SetJointParam(nGr1NoLines, "Gr1NoLines");

                BoltPattern.BoltDiameter = m_dfBoltDiameter;
                getBoltPattern(out BoltPattern, false);

                TempReport.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                TempReport.ConnectionCapacity.resetValues();
                BoltStrengthCheck BoltAndPlatesChecking = new BoltStrengthCheck(NAJoints.ShearPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, BoltPattern, elementsFu, elementsThickness, false, dfAngle);
                BoltAndPlatesChecking.UsedForChecking = false;
                BoltAndPlatesChecking.BoltVerticalTopOffset[0] = 0.0;
                BoltAndPlatesChecking.BoltVerticalTopOffset[1] = getBoltRowsStartDistOffsetToSecBeam(BoltPattern);
                BoltAndPlatesChecking.BoltHorizontalLeftOffset[0] = 0.0;
                BoltAndPlatesChecking.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();

                BoltAndPlatesChecking.ThreadCondition = m_BoltThreadCondition;
                BoltAndPlatesChecking.BoltStandard = sBoltStandard;
                BoltAndPlatesChecking.BoltMaterial = sBoltMaterial;

                BoltAndPlatesChecking.NumberOfIdenticalConnObjs = nOnSiteChanging;

                BoltAndPlatesChecking.UseElasticMethod = m_nBoltCheckMethod;

                if (dfP < 0.0 || Utils.Equals(dfP, 0.0))
                {
                    BoltAndPlatesChecking.OnlyShearForceExists = true;
                }

                result = (BoltAndPlatesChecking.Check(dfV_tot, m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else//We use the bolt diameter for which checks pass
            {
                m_dfBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(m_dfBoltDiameter, "BoltsDiameter");
            }

            // Only the scratch report's last chapter, the deciding attempt, is copied into Report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];

            return result;
        }

        /// <summary>
        /// Returns the vertical offset of the bolt rows on the secondary beam, which the beam and
        /// bolt checks receive as BoltVerticalTopOffset. For an ordinary plate it depends only on
        /// VertLayout and the top cope depth; when BoltsAlignment is 1 and PlateDimensions is 0, it
        /// is rebuilt from the 3D geometry of both beams.
        /// </summary>
        private double getBoltRowsStartDistOffsetToSecBeam(JointDesignUtils.RectangularBoltPattern BoltPattern)
        {
            double dfOffset = 0.0;

            int nGr1NoLines = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            double dfGr1VertStartDist = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", 50.0);
            int nVertLayout = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);
            double dfVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 30.0, 25.4));
            int nBoltsAlignment = (int)Utils.getJointParameter(m_joint, "BoltsAlignment", 0);
            int nPlateDimensions = (int)Utils.getJointParameter(m_joint, "PlateDimensions", 0);

            // Layout 0 is set-out minus top cope depth, e.g. 30 - 0 = 30. Example for layout 2:
            // depth 400, row pitch 75, 3 group 1 rows, evT 50 and no cope give 200 - 75 - 50 = 75.
            switch (nVertLayout)
            {
                case 0://setout from top
                    dfOffset = dfVertSetOutDist - m_dfTopCopeDepth;
                    break;
                case 1://setout from first bolt
                    dfOffset = dfVertSetOutDist - BoltPattern.evT - m_dfTopCopeDepth;
                    break;
                case 2://centre beam
                    dfOffset = m_ProfilesData[1].H / 2.0 - (BoltPattern.sv * (nGr1NoLines - 1)) / 2.0 - BoltPattern.evT - m_dfTopCopeDepth;
                    break;
            }
            // The slope is the angle between the secondary beam's X axis and the main beam's Y
            // axis when isMainBeamRotated reports rotation, or its Z axis otherwise.
            if (nBoltsAlignment == 1 && nPlateDimensions == 0)//Plate is rotated & positioned outside
            {
                double dfAngle = 1.0;
                IBeam firstBeam = (IBeam)m_joint.InputObjects[0];
                IBeam secondBeam = (IBeam)m_joint.InputObjects[1];
                Utils.isMainBeamRotated(firstBeam, secondBeam, out bool bR, true);
                IVector3d secondAxisX = secondBeam.PhysicalCSMid.XAxis;
                if (bR)
                {
                    dfAngle = firstBeam.PhysicalCSMid.YAxis.GetAngle(secondAxisX);
                }
                else
                {
                    dfAngle = firstBeam.PhysicalCSMid.ZAxis.GetAngle(secondAxisX);
                }
                // The horizontal run is the cut-back plus the top cope length, and a cosine below
                // 1e-6 is replaced by 1 to avoid dividing by zero. Example: a run of 100 at π/6
                // with set-out 30 gives 100 × 0.577 + 30 / 0.866 ≈ 57.7 + 34.6 = 92.4.
                double dfCutBack = getDistBtwSecBeamAndMainFace();
                double dfTan = Math.Abs(Math.Tan(dfAngle));
                double dfCos = Math.Abs(Math.Cos(dfAngle));
                dfCutBack += m_dfTopCopeLength;
                if (dfCos < 0.000001)
                {
                    dfCos = 1.0;
                }
                double dfNewOffsetBolt = 0.0;
                double dfNewOffsetNotch = m_dfTopCopeDepth;
                if (nVertLayout == 0)
                    dfNewOffsetBolt = dfCutBack * dfTan + dfVertSetOutDist / dfCos;
                else
                    dfNewOffsetBolt = dfCutBack * dfTan + (dfVertSetOutDist - dfGr1VertStartDist)/ dfCos;

                // Builds a vertical face plane offset from the main beam's mid origin along its Y
                // axis by the cut-back plus half the main web; Y is flipped when it points along
                // the secondary beam's cut Z axis.
                secondBeam.getCutOuterCS(true, firstBeam, -1, out AstSTEELAUTOMATIONLib.ICS3d coordSys, out _, true);
                IPlane planeFace2d = (IPlane)new DSCGEOMCOMLib.planeClass();
                IPlane planeTop2d = (IPlane)new DSCGEOMCOMLib.planeClass();

                IPoint3d SAPointOnMidPlane = firstBeam.PhysicalCSMid.Origin;

                IVector3d VPerp = coordSys.ZAxis;
                IVector3d projectD1Dir = firstBeam.PhysicalCSMid.YAxis;
                if (projectD1Dir.IsCodirectionalWithTol(VPerp, 0.1))
                {
                    projectD1Dir.Multiply(-1.0);
                }

                projectD1Dir.Normalize();
                projectD1Dir.Multiply(dfCutBack + m_ProfilesData[0].tw * 0.5);
                SAPointOnMidPlane.Add(projectD1Dir);

                planeFace2d.CreateFromPointAndNormal(SAPointOnMidPlane, projectD1Dir);

                ILine3d LineFrom2dProject = (ILine3d)new DSCGEOMCOMLib.Line3dClass();

                // vDownUp is the main beam's Z axis, flipped when it is more than 45° away from
                // the top direction given by getDirection4Top.
                IVector3d vDownUp = firstBeam.PhysicalCSMid.ZAxis;
                getDirection4Top(firstBeam, secondBeam, out IVector3d VTopDir);
                if (vDownUp.GetAngle(VTopDir) > Math.PI / 4.0)
                {
                    vDownUp.Multiply(-1.0);
                }

                LineFrom2dProject.CreateFromVectorAndPoint(firstBeam.PhysicalCSMid.Origin, vDownUp);

                // The top plane passes through the first main-body hit along vDownUp. The
                // secondary beam's mid origin is projected onto the face plane, and its body is
                // hit along vDownUp there. The first hit's distance to the top plane becomes
                // offsetTop, negative when the top plane lies in the vDownUp direction (angle
                // below 45°), and offsetTop is added to the notch offset.
                try
                {
                    IPoint3dArray pointArray = firstBeam.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(LineFrom2dProject);
                    Utils.SortPoints(ref pointArray, vDownUp);
                    if (pointArray.Count > 0)
                    {
                        planeTop2d.CreateFromPointAndNormal(pointArray[0], vDownUp);

                        IPoint3d projectSA1Point = secondBeam.PhysicalCSMid.Origin;
                        projectSA1Point.orthoProject(planeFace2d);

                        IAstModeler astModelerTop = (IAstModeler)secondBeam.getAstModeler(eBodyContext.eUnNotched);
                        LineFrom2dProject.CreateFromVectorAndPoint(projectSA1Point, vDownUp);
                        IPoint3dArray pointArrayTop = astModelerTop.intersectWithLine(LineFrom2dProject);
                        Utils.SortPoints(ref pointArrayTop, vDownUp);
                        if (pointArrayTop.Count > 0)
                        {
                            IPoint3d TopPointToTemp = (IPoint3d)new Point3dClass();
                            TopPointToTemp.setFrom(pointArrayTop[0]);
                            IPoint3d TopPointToTemp2 = (IPoint3d)new Point3dClass();
                            TopPointToTemp2.setFrom(pointArrayTop[0]);
                            TopPointToTemp2.Project(planeTop2d, vDownUp);

                            double angleZ = TopPointToTemp2.Subtract(TopPointToTemp).GetAngle(vDownUp);
                            double offsetTop = 0;
                            if (angleZ < Math.PI / 4.0)
                            {
                                offsetTop = -TopPointToTemp.DistanceTo(TopPointToTemp2);
                            }
                            else
                            {
                                offsetTop = TopPointToTemp.DistanceTo(TopPointToTemp2);
                            }

                            dfNewOffsetNotch += offsetTop;
                        }
                    }
                }
                catch (Exception)
                {
                    // If the modeler calls throw, the main beam's top is taken from its mid origin
                    // ± half its depth along vDownUp. The hit point then comes from the secondary
                    // beam's outer profile polygon, moved into world space and projected onto a
                    // plane normal to the main Y axis, instead of from its body.
                    IVector3d secondDirectiion = (IVector3d)new Vector3dClass();
                    secondDirectiion.setFrom(vDownUp);
                    IPoint3dArray pointArray = (IPoint3dArray)new Point3dArrayClass();

                    IPoint3d point1 = firstBeam.PhysicalCSMid.Origin;
                    IPoint3d point2 = firstBeam.PhysicalCSMid.Origin;
                    secondDirectiion.Normalize();
                    secondDirectiion.Multiply(m_ProfilesData[0].H / 2.0);
                    point1.Add(secondDirectiion);
                    secondDirectiion.Multiply(-1.0);
                    point2.Add(secondDirectiion);

                    pointArray.Add(point1);
                    pointArray.Add(point2);

                    Utils.SortPoints(ref pointArray, vDownUp);
                    planeTop2d.CreateFromPointAndNormal(pointArray[0], vDownUp);

                    IPoint3d projectSA1Point = secondBeam.PhysicalCSMid.Origin;
                    projectSA1Point.orthoProject(planeFace2d);

                    LineFrom2dProject.CreateFromVectorAndPoint(projectSA1Point, vDownUp);
                    IPlane PlaneDir2d = (IPlane)new DSCGEOMCOMLib.planeClass();
                    PlaneDir2d.CreateFromPointAndNormal(projectSA1Point, firstBeam.PhysicalCSMid.YAxis);
                    IAugPolygon3d AugPolygonTop = secondBeam.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                    AugPolygonTop.TransformBy(secondBeam.getMatSysAsXY2Sys());
                    AugPolygonTop.TransformBy(secondBeam.PhysicalCSStart.Matrix3d);
                    AugPolygonTop.Project(PlaneDir2d, secondBeam.PhysicalCSMid.XAxis);

                    pointArray = AugPolygonTop.IntersectWithCurve((ICurve3d)LineFrom2dProject);

                    Utils.SortPoints(ref pointArray, vDownUp);
                    IPoint3d TopPointToTemp = (IPoint3d)new Point3dClass();
                    TopPointToTemp.setFrom(pointArray[0]);
                    IPoint3d TopPointToTemp2 = (IPoint3d)new Point3dClass();
                    TopPointToTemp2.setFrom(pointArray[0]);
                    TopPointToTemp2.Project(planeTop2d, vDownUp);

                    double angleZ = TopPointToTemp2.Subtract(TopPointToTemp).GetAngle(vDownUp);
                    double offsetTop = 0;
                    if (angleZ < Math.PI / 4.0)
                    {
                        offsetTop = -TopPointToTemp.DistanceTo(TopPointToTemp2);
                    }
                    else
                    {
                        offsetTop = TopPointToTemp.DistanceTo(TopPointToTemp2);
                    }

                    dfNewOffsetNotch += offsetTop;
                }
                // Layouts 0 and 1 subtract the notch offset from the sloped bolt offset.
                if (nVertLayout != 2)
                {
                    dfOffset = dfNewOffsetBolt - dfNewOffsetNotch;//dfCutBack*Tan(dfAngle)+dfVertSetOutDist/Cos(dfAngle)-dfMyNotch;
                }
                else //centre beam
                {
                    // Centred layout: half the height of the whole bolt group plus
                    // Gr1VertStartDist, divided by cos(angle) when sin(angle) is positive, is
                    // subtracted from half the main depth times |cos(angle)|, plus twice |top cope
                    // length × tan(π - angle)|, minus the notch offset. Example at angle 0: 3 rows
                    // at 100 with start 50 give 150, and depth 400 gives 200, so the offset is 50
                    // minus the notch.
                    double dfGr2VertStartDist = (double)Utils.getJointParameter(m_joint, "Gr2VertStartDist", 50.0);
                    double dfVertIntermedDist1 = (double)Utils.getJointParameter(m_joint, "Gr1VertIntermedDist", 100.0);
                    int nGr2NoLines = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
                    double dfVertIntermedDist2 = (double)Utils.getJointParameter(m_joint, "Gr2VertIntermedDist", 100.0);
                    double dfOffst1 = dfVertIntermedDist1 * (nGr1NoLines - 1);
                    if (nGr2NoLines != 0)
                    {   
                        dfOffst1 += dfGr2VertStartDist + dfVertIntermedDist2 * (nGr2NoLines - 1);
                    }
                    dfOffst1 /= 2.0;
                    dfOffst1 += dfGr1VertStartDist;

                    if (Math.Sin(dfAngle) > 0.0)
                    {
                        dfOffst1 *= 1.0 / Math.Sin(Math.PI / 2.0 - dfAngle);
                    }

                    double offstSec = m_ProfilesData[0].H / 2.0;
                    if (Math.Sin(dfAngle) > 0.0)
                    {
                        offstSec *= Math.Abs(Math.Sin(Math.PI / 2.0 - dfAngle));
                    }

                    double tempFix = Math.Abs(m_dfTopCopeLength * Math.Tan(Math.PI - dfAngle));
                    offstSec += 2.0 * tempFix;

                    dfOffset = Math.Abs(offstSec) - dfNewOffsetNotch - Math.Abs(dfOffst1);
                }
            }
            return dfOffset;
        }

        /// <summary>
        /// Adds the secondary profile's strength chapter to the current load case; the result of
        /// this check does not enter the returned status.
        /// </summary>
        private void checkSecondaryBeamProfile(JointDesignReport Report)
        {
            ProfileStrengthCheck ProfileChecking = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[1]);
            ProfileChecking.Check();
        }

        /// <summary>
        /// Builds the rectangular bolt pattern from the joint parameters and m_dfBoltDiameter. Rows
        /// are group 1 plus group 2 and columns come from HorizNoBolts; if either count is zero, an
        /// empty pattern is returned before any distances or holes are set. Every caller in this
        /// class passes false for bIncreaseNumberOfRows, which would otherwise add a group 1 row
        /// and write it back to the joint.
        /// </summary>
        private void getBoltPattern(out JointDesignUtils.RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
        {
            double dfBoltDiameter = m_dfBoltDiameter;

            //Horizontalal Layout
            double dfBoltHorizonatlOffset = (double)Utils.getJointParameter(m_joint, "HorizEdgeDistStart", 1.5 * (dfBoltDiameter + 2.0 * m_dfHoleTolerance));
            int nHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 0);
            // Edge distances default to 1.5 × (diameter + 2 × tolerance), e.g. 1.5 × (16 + 4) =
            // 30; HorizLayout 1 adds the cut-back distance to the first one.
            if (1 == nHorizLayout)
            {
                //distance between beams
                double dfCutBack = getDistBtwSecBeamAndMainFace();
                dfBoltHorizonatlOffset += dfCutBack;
            }
            int nBoltVerticalNoBolts = (int)Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            double nGr1BP = (double)Utils.getJointParameter(m_joint, "Gr1VertStartDist", 50.0);
            double nGr2BP = (double)Utils.getJointParameter(m_joint, "Gr2VertStartDist", 50.0);
            double dfHorizIntermedDist = (double)Utils.getJointParameter(m_joint, "HorizIntermedDist", 4.5 * dfBoltDiameter);

            //Vertical layout
            int nGr1NoRows = (int)Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            if (bIncreaseNumberOfRows)
            {
                ++nGr1NoRows;
                m_joint.SetJointParam(nGr1NoRows, "Gr1NoLines");
            }
            double nGr1IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr1VertIntermedDist", 100.0);
            int nGr2NoRows = (int)Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            double nGr2IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr2VertIntermedDist", 100.0);
            double dfFinalVertDist = (double)Utils.getJointParameter(m_joint, "VertEndDist", 50.0);

            //Hole
            double dfSlotOffset = (double)Utils.getJointParameter(m_joint, "HorizEdgeDistEnd", 1.5 * (dfBoltDiameter + 2.0 * m_dfHoleTolerance));
            int nSlottedPart = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0);
            int nSlotDir = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);              //0=Horizontal,1=Vertical
            double dfColMarginSlotedSetting = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            double dfColHorizFreeLength = (double)Utils.getJointParameter(m_joint, "SlotLength", Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
            int nHoleToleranceType = (int)Utils.getJointParameter(m_joint, "HoleToleranceType", 0);
            double dfHtolToleranceOnPlate = (double)Utils.getJointParameter(m_joint, "HoleTolerancePlate", 0.0);
            double dfHtolToleranceOnBeam = (double)Utils.getJointParameter(m_joint, "HoleToleranceBeam", 0.0);
            // HoleToleranceType 0 uses the default tolerance for both plate and beam; 1 keeps the
            // plate parameter and uses the default for the beam; 2 does the reverse; any other
            // value keeps both parameters.
            if (0 == nHoleToleranceType)
            {
                dfHtolToleranceOnPlate = m_dfHoleTolerance;
                dfHtolToleranceOnBeam = m_dfHoleTolerance;
            }
            else if (1 == nHoleToleranceType)
            {
                dfHtolToleranceOnBeam = m_dfHoleTolerance;
            }
            else if (2 == nHoleToleranceType)      
            {
                dfHtolToleranceOnPlate = m_dfHoleTolerance;
            }

            if (0 != nBoltVerticalNoBolts && (nGr1NoRows + nGr2NoRows) != 0)
            {   
                BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, nGr1NoRows + nGr2NoRows, nBoltVerticalNoBolts, dfBoltDiameter, 2);
            }
            else
            {
                BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, dfBoltDiameter, 2);
                return;
            }

            //Pattern origin
            BoltPattern.evT = nGr1BP;

            //vertical
            for (int i = 1; i < nGr1NoRows; ++i)
            {
                // IntermedDistRows layout: indices 1 to Gr1-1 hold the group 1 pitch, index Gr1
                // the group 2 start distance, the following indices the group 2 pitch, and the
                // last index the end distance. Example: Gr1 3 and Gr2 2 fill 1–2 with pitch, 3
                // with the start, 4 with pitch and 5 with the end.
                BoltPattern.IntermedDistRows[i] = nGr1IntermedDist;
            }
            if (nGr2NoRows > 0)
            {
                BoltPattern.IntermedDistRows[nGr1NoRows] = nGr2BP;
                for (int i = 1; i < nGr2NoRows; ++i)
                {
                    BoltPattern.IntermedDistRows[nGr1NoRows + i] = nGr2IntermedDist;
                }
            }
            BoltPattern.IntermedDistRows[nGr1NoRows + nGr2NoRows] = dfFinalVertDist;

            //horizontal
            BoltPattern.ehL = dfBoltHorizonatlOffset;
            // Columns mirror the rows: pitch at indices 1 to n-1 and HorizEdgeDistEnd at index n.
            for (int i = 1; i < nBoltVerticalNoBolts; ++i)
            {
                BoltPattern.IntermedDistCols[i] = dfHorizIntermedDist;
            }
            BoltPattern.IntermedDistCols[nBoltVerticalNoBolts] = dfSlotOffset;

            //Holes
            for (int i=0; i<2; ++i)
            {
                // Hole index 0 takes the plate tolerance and index 1 the beam tolerance.
                // SlottedPart 2 slots index 0, 1 slots index 1, and 3 slots both. A horizontal
                // slot has SlotLength across and diameter plus tolerance up; a vertical slot swaps
                // these, with SlotOffset on the slotted axis. Unslotted holes are round at
                // diameter plus their tolerance.
                if ((i == 0 &&(nSlottedPart==2 || nSlottedPart==3))||
                    (i == 1 && (nSlottedPart == 1 || nSlottedPart == 3)))
                {
                    if (0 == nSlotDir)//horizontal
                    {
                        BoltPattern.Hole.HorizLength[i] = dfColHorizFreeLength;
                        BoltPattern.Hole.VertLength[i] = dfBoltDiameter + ((i == 0)? dfHtolToleranceOnPlate : dfHtolToleranceOnBeam);
                        BoltPattern.Hole.HorizOffset[i] = dfColMarginSlotedSetting;
                        BoltPattern.Hole.VertOffset[i] = 0.0;
                    }
                    else//Vertical
                    {
                        // A vertical slot has bolt diameter plus tolerance across and the free
                        // slot length along the other axis.
                        BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + ((i == 0) ? dfHtolToleranceOnPlate : dfHtolToleranceOnBeam);
                        BoltPattern.Hole.VertLength[i] = dfColHorizFreeLength;
                        BoltPattern.Hole.HorizOffset[i] = 0.0;
                        BoltPattern.Hole.VertOffset[i] = dfColMarginSlotedSetting;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + dfHtolToleranceOnPlate;
                        BoltPattern.Hole.VertLength[i] = dfBoltDiameter + dfHtolToleranceOnPlate;
                        BoltPattern.Hole.HorizOffset[i] = 0.0;
                        BoltPattern.Hole.VertOffset[i] = 0.0;
                    }
                    else if (i == 1)
                    {
                        BoltPattern.Hole.HorizLength[i] = dfBoltDiameter + dfHtolToleranceOnBeam;
                        BoltPattern.Hole.VertLength[i] = dfBoltDiameter + dfHtolToleranceOnBeam;
                        BoltPattern.Hole.HorizOffset[i] = 0.0;
                        BoltPattern.Hole.VertOffset[i] = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the up direction at the top of the secondary beam: the Z axis from
        /// Utils.getCoordSystemForTopOfSecondary, projected onto the plane through the beams'
        /// crossing point whose normal is the secondary beam's Y axis at that point.
        /// </summary>
        private void getDirection4Top(IBeam mainBeam, IBeam secBeam, out IVector3d vDownUp)
        {
            DSCGEOMCOMLib.CS3d coordSys;
            Utils.getCoordSystemForTopOfSecondary(mainBeam, secBeam, out coordSys);

            IPoint3d ptCrossPoint;
            getIntersectionPoint(mainBeam, secBeam, out ptCrossPoint);

            vDownUp = (IVector3d)((DSCGEOMCOMLib.CS3d)coordSys).ZAxis;
            IVector3d VSecBeamXDir = secBeam.getCSAtPoint(ptCrossPoint).YAxis;
            IPlane plane4Project = (IPlane)new DSCGEOMCOMLib.planeClass();
            plane4Project.CreateFromPointAndNormal(ptCrossPoint, VSecBeamXDir);
            vDownUp.Project(plane4Project);
        }

        /* Considering the second beam is rotated we need to find the crossing between the beams
        */
        private void getIntersectionPoint(IBeam mainBeam, IBeam secBeam, out IPoint3d ptIntersection)
        {
            // Candidates are the main-body hits along the main beam's X axis through its mid
            // origin, plus the two points half the start-to-end length on either side of that
            // origin. The candidate nearest the secondary beam's mid origin is returned, and on a
            // tie the earlier one is kept.
            IVector3d vSecRotationAxis = mainBeam.PhysicalCSMid.XAxis;
            IPoint3d ptOrigin = mainBeam.PhysicalCSMid.Origin;
            IPoint3d ptSecond = secBeam.PhysicalCSMid.Origin;

            ILine3d line3d = (ILine3d)new Line3dClass();
            line3d.CreateFromVectorAndPoint(ptOrigin, vSecRotationAxis);
            IPoint3dArray pointArray = (IPoint3dArray)new Point3dArrayClass();
            pointArray = mainBeam.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line3d);
            double dfTempDist;
            int nIndex;
            double dfMainLength = mainBeam.PhysicalCSStart.Origin.Subtract(mainBeam.PhysicalCSEnd.Origin).Length;
            IPoint3d start = mainBeam.PhysicalCSMid.Origin;
            IPoint3d end = mainBeam.PhysicalCSMid.Origin;
            IVector3d dir1 = mainBeam.PhysicalCSMid.XAxis;
            dir1.Normalize();
            dir1.Multiply(dfMainLength / 2.0);
            start.Add(dir1);
            dir1.Multiply(-1.0);
            end.Add(dir1);
            pointArray.Add(start);
            pointArray.Add(end);

            dfTempDist = 0;
            nIndex = 0;
            for (int i = 0; i < pointArray.Count; ++i)
            {
                IPoint3d point2 = pointArray[i];
                double temp = ptSecond.Subtract(point2).Length;
                if (i == 0)
                {
                    dfTempDist = temp;
                    nIndex = i;
                }
                else
                {
                    if (dfTempDist > temp)
                    {
                        dfTempDist = temp;
                        nIndex = i;
                    }
                }
            }
            ptIntersection = pointArray[nIndex];
        }

        /// <summary>
        /// Turns the CutBack parameter into the gap used by the copes, the bolt offsets and the
        /// coped-web check. CutBackLayout 1 uses it as given; 2 adds (W - tw)/2, but only when the
        /// main beam counts as rotated; any other value subtracts tw/2 when rotated and H/2
        /// otherwise. Example, layout 2 and rotated: 10 + (200 - 10)/2 = 105.
        /// </summary>
        private double getDistBtwSecBeamAndMainFace()
        {
            double dfCutBack = 0.0;
            dfCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10.0, 12.7));

            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];

            double dfMainProfileH = m_ProfilesData[0].H;
            double dfMainProfileW = m_ProfilesData[0].W;
            double dfMainWebThick = m_ProfilesData[0].tw;

            int nCutBack = (int)Utils.getJointParameter(m_joint, "CutBackLayout", 1);
            Utils.isMainBeamRotated(mainBeam, secBeam, out bool bR, true);
            if (1 != nCutBack)
            {
                if (2 == nCutBack)
                {
                    if (bR)
                    {
                        dfCutBack += (dfMainProfileW - dfMainWebThick) / 2.0;
                    }
                }
                else
                {
                    if (bR)
                    {
                        dfCutBack -= dfMainWebThick / 2.0;
                    }
                    else
                    {
                        dfCutBack -= dfMainProfileH / 2.0;
                    }
                }
            }

            return dfCutBack;
        }

        /// <summary>
        /// Computes the final top and bottom cope sizes into the four cope fields. Lengths start
        /// from the parameters and are shifted by the main flange outstand or half web and the
        /// cut-back, per setting. Depths survive only if Utils.autoCopeDoSomething agrees and are
        /// adjusted per setting when both beams count as rotated. Cope flags other than 0 or 1 then
        /// zero the cope, flag 0 zeroes it unless both beams count as rotated, and negatives clamp
        /// to 0.
        /// </summary>
        private void computeCopeData()
        {
            int nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            int nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];

            double dfProfileH;
            double dfProfileW;
            double dfProfileWebThickness;
            double dfProfileFlangeThickness;
            double dfDistBetweenBeams;
            double dfProfileH1;
            double dfProfileFlangeThickness1;
            double dfProfileFilletRadius1;

            dfProfileH = m_ProfilesData[0].H;
            dfProfileW = m_ProfilesData[0].W;
            dfProfileWebThickness = m_ProfilesData[0].tw;
            dfProfileFlangeThickness = m_ProfilesData[0].tf;
            dfDistBetweenBeams = getDistBtwSecBeamAndMainFace();

            dfProfileH1 = m_ProfilesData[1].H;
            dfProfileFlangeThickness1 = m_ProfilesData[1].tf;
            dfProfileFilletRadius1 = m_ProfilesData[1].R;

            m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
            m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
            m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
            m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);
            int nTopCopeSetL = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
            int nTopCopeSetD = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
            int nBottomCopeSetL = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
            int nBottomCopeSetD = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

            Utils.isMainBeamRotated(mainBeam, secBeam, out bool bR, true);
            Utils.isMainBeamRotated(secBeam, mainBeam, out bool bR1, true);

            // Length setting 1: length 5, W 200, tw 10 and cut-back 10 give 5 + 95 - 10 = 90.
            // Setting 2 gives 5 - (5 + 10) = -10, which is clamped to 0 at the end.
            if (1 == nTopCopeSetL)
            {
                m_dfTopCopeLength += ((dfProfileW - dfProfileWebThickness) / 2.0 - dfDistBetweenBeams);
            }
            else if (2 == nTopCopeSetL)
            {
                m_dfTopCopeLength -= (dfProfileWebThickness / 2.0 + dfDistBetweenBeams);
            }

            if (1 == nBottomCopeSetL)
            {
                m_dfBottomCopeLength += ((dfProfileW - dfProfileWebThickness) / 2.0 - dfDistBetweenBeams);
            }
            else if (2 == nBottomCopeSetL)
            {
                m_dfBottomCopeLength -= (dfProfileWebThickness / 2.0 + dfDistBetweenBeams);
            }

            IVector3d ZS;
            IVector3d X; IVector3d Y;
            Utils.getAngleDirections(mainBeam, secBeam, out ZS, out X, out Y);
            // Vertical offset between the beams along ZS, used to shift the depths in the rotated
            // case.
            double dfOffset = Utils.getVerticalMiddleOffset(mainBeam, secBeam, ZS);
            if (!Utils.autoCopeDoSomething(mainBeam, secBeam, ZS, nTopCope, nTopCopeSetD, m_dfTopCopeDepth))
            {
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            else if (bR && bR1)//Rotate or crossed Beam
            {
                // Depth setting 0 adds half the depth difference of the beams (negative when the
                // main beam is deeper) less the offset; setting 1 also adds the main flange;
                // setting 3 replaces the depth with the secondary flange plus root radius.
                // Example, setting 1: main 400, secondary 300, flange 15, offset 0 and depth 10
                // give 10 - 50 + 15 = -25, later clamped to 0.
                if (0 == nTopCopeSetD)
                {
                    m_dfTopCopeDepth += (-(dfProfileH - dfProfileH1) / 2.0) - dfOffset;
                }
                else if (1 == nTopCopeSetD)
                {
                    m_dfTopCopeDepth += (-(dfProfileH - dfProfileH1) / 2.0 + dfProfileFlangeThickness) - dfOffset;
                }
                else if (3 == nTopCopeSetD)
                {
                    m_dfTopCopeDepth = dfProfileFlangeThickness1 + dfProfileFilletRadius1;
                }
            }

            // The bottom cope uses the reversed direction and adds the offset where the top cope
            // subtracts it.
            IVector3d tempV = ZS;
            tempV.Multiply(-1.0);
            if (!Utils.autoCopeDoSomething(mainBeam, secBeam, tempV, nBottomCope, nBottomCopeSetD, m_dfBottomCopeDepth))
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }
            else if (bR && bR1)//Rotate or crossed Beam
            {
                if (0 == nBottomCopeSetD)
                {
                    m_dfBottomCopeDepth += (-(dfProfileH - dfProfileH1) / 2.0 + dfOffset);
                }
                else if (1 == nBottomCopeSetD)
                {
                    m_dfBottomCopeDepth += (-(dfProfileH - dfProfileH1) / 2.0 + dfProfileFlangeThickness + dfOffset);
                }
                else if (3 == nBottomCopeSetD)
                {
                    m_dfBottomCopeDepth = dfProfileFlangeThickness1 + dfProfileFilletRadius1;
                }
            }

            // Flag 0 clears the cope unless both beams count as rotated.
            if (!bR || (bR && !bR1))
            {
                if (0 == nTopCope)
                {
                    m_dfTopCopeLength = 0.0;
                    m_dfTopCopeDepth = 0.0;
                }
                if (0 == nBottomCope)
                {
                    m_dfBottomCopeLength = 0.0;
                    m_dfBottomCopeDepth = 0.0;
                }
            }

            if (0 != nTopCope && 1 != nTopCope)
            {
                m_dfTopCopeLength = 0.0;
                m_dfTopCopeDepth = 0.0;
            }
            if (0 != nBottomCope && 1 != nBottomCope)
            {
                m_dfBottomCopeLength = 0.0;
                m_dfBottomCopeDepth = 0.0;
            }

            // Clamping keeps the copes non-negative for the minimum-height and coped-web
            // calculations.
            if (m_dfTopCopeLength < 0.0)
                m_dfTopCopeLength = 0.0;
            if (m_dfTopCopeDepth < 0.0)
                m_dfTopCopeDepth = 0.0;
            if (m_dfBottomCopeLength < 0.0)
                m_dfBottomCopeLength = 0.0;
            if (m_dfBottomCopeDepth < 0.0)
                m_dfBottomCopeDepth = 0.0;

        }

        #endregion Helper Methods
    }
}
