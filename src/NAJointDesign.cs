/*
 * Defines three COM-visible classes with identical bodies that each implement the stress-app
 * module and auto-connection contracts for the "JOINT_DESIGN_NA" feature. The host assigns the
 * joint through Joint. InitializeDesignModuleData and PresizeJoint then act on it through Utils,
 * while ShowAutoConnectionSituationPages opens FitterJointParametersDlg bound to the module so the
 * gap override can be edited. The remaining members return fixed values: empty names, false for
 * every processing mode, and the enum's default status.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
    /// <summary>
    /// The fixed Guid identifies this class to COM; changing it would stop existing registrations
    /// from resolving to this class.
    /// </summary>
    [ComVisible(true)]
    [Guid("46D8ACBF-10C7-4F8D-B218-F093EC02270A")]
    public class FitterJointDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Set only through Joint; InitializeDesignModuleData skips its work while it is still
        /// null.
        /// </summary>
        StressModuleJoint m_joint;

        public FitterJointDesign()
        {
        }

        ~FitterJointDesign()
        {
        }

        #region JOINT_DESIGN_NA Interface Implementation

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
        /// All three classes report the same module name, so the host cannot tell them apart by
        /// this value.
        /// </summary>
        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

        /// <summary>
        /// Values written to Standard are discarded, and reading it always yields "Standard".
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
        /// default(eJointStatus) is the enum member with underlying value 0; ImportJoint and
        /// CheckJoint return the same.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return default(eJointStatus);
        }

        public void InitializeDesignModuleData()
        {
            if (m_joint != null) {
                // Passes this module, not just the joint, so Utils can reach both the joint and
                // the module interface.
                Utils.InitializeNAJointDesignData(m_joint, (INodeStressAppModule)this);
            }
        }

        public void FreeUserPages()
        {
        }

        public void FreeUserTorsorsPage()
        {
        }

        /// <summary>
        /// Get the name of the feature.
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
        public bool GetFeatureName(ref string FeatureName)
        {
            // Always succeeds and fills the same feature name in each of the three classes.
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

        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            return "";
        }

        /// <summary>
        /// Every mode is reported as unavailable.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = false;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = false;
        }

        /// <summary>
        /// Adds no pages, so the arrays and sheet data passed in are left untouched.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
        }

        public void GetUserTorsorsPage(RulePage pageRet)
        {
        }

        public eJointStatus ImportJoint()
        {
            return default(eJointStatus);
        }

        public eJointStatus CheckJoint()
        {
            return default(eJointStatus);
        }

        public eJointStatus PresizeJoint()
        {
            // The status is the enum's underlying value 2, returned unchanged after the Utils call
            // completes.
            eJointStatus eJointStatus = (eJointStatus)2;

            // m_joint is passed without a null check, so Joint must be set before this runs.
            Utils.useSituationParameter(m_joint, "GapBetMems");
            return eJointStatus;
        }

        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // A new dialog is created on each call; setJoint must run before ShowDialog so the
            // controls hold the joint's values and units.
            FitterJointParametersDlg fitterJointParametersDlg = new FitterJointParametersDlg();
            fitterJointParametersDlg.setJoint((INodeStressAppModule)this, bReadOnly);
            // Blocks until the dialog closes; the result is not read, because edits reach the
            // joint while the dialog is open.
            fitterJointParametersDlg.ShowDialog();
        }

        #endregion
    }

    /// <summary>
    /// Same members and behaviour as FitterJointDesign; only the Guid differs, giving the host a
    /// second COM class for the same feature.
    /// </summary>
    [ComVisible(true)]
    [Guid("17EF6F76-584F-4043-9243-F083A3B2B753")]
    public class FitterJointDesign1 : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Null until the host sets Joint, exactly as in FitterJointDesign.
        /// </summary>
        StressModuleJoint m_joint;

        public FitterJointDesign1()
        {
        }

        ~FitterJointDesign1()
        {
        }

        #region JOINT_DESIGN_NA Interface Implementation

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

        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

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

        public eJointStatus ExportJoint()
        {
            return default(eJointStatus);
        }

        public void InitializeDesignModuleData()
        {
            // Skips initialisation until the host has assigned a joint.
            if (m_joint != null) {
                Utils.InitializeNAJointDesignData(m_joint, (INodeStressAppModule)this);
            }
        }

        public void FreeUserPages()
        {
        }

        public void FreeUserTorsorsPage()
        {
        }

        /// <summary>
        /// Get the name of the feature.
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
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

        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            return "";
        }

        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = false;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = false;
        }

        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
        }

        public void GetUserTorsorsPage(RulePage pageRet)
        {
        }

        public eJointStatus ImportJoint()
        {
            return default(eJointStatus);
        }

        public eJointStatus CheckJoint()
        {
            return default(eJointStatus);
        }

        public eJointStatus PresizeJoint()
        {
            // Same raw status value 2 as FitterJointDesign.PresizeJoint.
            eJointStatus eJointStatus = (eJointStatus)2;

            // Needs Joint set first, since m_joint is passed unchecked.
            Utils.useSituationParameter(m_joint, "GapBetMems");
            return eJointStatus;
        }

        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // Binds the shared dialog to this instance, so edits go to this module's joint.
            FitterJointParametersDlg fitterJointParametersDlg = new FitterJointParametersDlg();
            fitterJointParametersDlg.setJoint((INodeStressAppModule)this, bReadOnly);
            fitterJointParametersDlg.ShowDialog();
        }

        #endregion
    }

    /// <summary>
    /// Third copy with its own Guid; every member behaves as in FitterJointDesign.
    /// </summary>
    [ComVisible(true)]
    [Guid("2CE6A6D1-9769-41BA-A3F5-F357354F9B6C")]
    public class FitterJointDesign2 : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Null until the host sets Joint.
        /// </summary>
        StressModuleJoint m_joint;

        public FitterJointDesign2()
        {
        }

        ~FitterJointDesign2()
        {
        }

        #region JOINT_DESIGN_NA Interface Implementation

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

        public string ModuleName
        {
            get
            {
                return "NA Design";
            }
        }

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

        public eJointStatus ExportJoint()
        {
            return default(eJointStatus);
        }

        public void InitializeDesignModuleData()
        {
            // Skips initialisation while no joint is assigned.
            if (m_joint != null) {
                Utils.InitializeNAJointDesignData(m_joint, (INodeStressAppModule)this);
            }
        }

        public void FreeUserPages()
        {
        }

        public void FreeUserTorsorsPage()
        {
        }

        /// <summary>
        /// Get the name of the feature.
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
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

        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            return "";
        }

        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = false;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = false;
        }

        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
        }

        public void GetUserTorsorsPage(RulePage pageRet)
        {
        }

        public eJointStatus ImportJoint()
        {
            return default(eJointStatus);
        }

        public eJointStatus CheckJoint()
        {
            return default(eJointStatus);
        }

        public eJointStatus PresizeJoint()
        {
            // Same raw status value 2 as the other two classes.
            eJointStatus eJointStatus = (eJointStatus)2;

            // Requires Joint to be set beforehand.
            Utils.useSituationParameter(m_joint, "GapBetMems");
            return eJointStatus;
        }

        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // Opens the same dialog bound to this instance; edits apply to this module's joint as
            // they are made.
            FitterJointParametersDlg fitterJointParametersDlg = new FitterJointParametersDlg();
            fitterJointParametersDlg.setJoint((INodeStressAppModule)this, bReadOnly);
            fitterJointParametersDlg.ShowDialog();
        }

        #endregion
    }
}
