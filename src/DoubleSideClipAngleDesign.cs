using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
    /// <summary>
    /// COM-visible module for clip angles on both sides of a main member (input 0), one secondary beam
    /// on each side (inputs 1 and 2). It offers the situation parameters dialog
    /// (DoubleSideClipAngleParametersDlg) and the simple loads page; it has no check and no presize, so
    /// every processing mode is reported as unavailable.
    /// </summary>
    [ComVisible(true)]
    [Guid("E3E3CE53-24DD-406B-B56B-772948209408")]
    public class DoubleSideClipAngleDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Null until the host assigns Joint. Only InitializeDesignModuleData checks for null
        /// before using it.
        /// </summary>
        StressModuleJoint m_joint;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private int m_nRecalculateSimpleMaxTorsor;

        public DoubleSideClipAngleDesign()
        {
            m_nRecalculateSimpleMaxTorsor = 0;
        }

        ~DoubleSideClipAngleDesign()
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
            if (m_joint != null) {
                Utils.InitializeNAJointDesignData(m_joint, (INodeStressAppModule)this);
            }
        }

        public void FreeUserPages()
        {
        }

        /// <summary>
        /// Disposes the page created in GetUserTorsorsPage. Nulling the field makes repeated calls
        /// do nothing.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null) {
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

        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            return "";
        }

        /// <summary>
        /// The module holds no check and no presize, so all five modes are unavailable.
        /// </summary>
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
            // The page is hosted through its window handle, so it must stay alive until
            // FreeUserTorsorsPage.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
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
            return default(eJointStatus);
        }

        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            // The dialog writes the overrides to the joint while they are edited, so nothing
            // remains to apply after ShowDialog returns.
            DoubleSideClipAngleParametersDlg dlg = new DoubleSideClipAngleParametersDlg();
            dlg.setJoint((INodeStressAppModule)this, bReadOnly);
            dlg.ShowDialog();
        }

        #endregion

        /// <summary>
        /// Set to 1 by the simple loads page when the maximum loads must be computed again from
        /// the members (detailed loads in use).
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            set { m_nRecalculateSimpleMaxTorsor = value; }
            get { return m_nRecalculateSimpleMaxTorsor; }
        }
    }
}
