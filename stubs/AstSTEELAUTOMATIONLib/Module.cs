// Stand-in for the CAD host's automation library (AstSTEELAUTOMATIONLib): the interfaces through
// which the host drives a design module, and the property-page holders it hands in.
namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A design module as the host sees it.</summary>
    public partial interface INodeStressAppModule
    {
        StressModuleJoint Joint { get; set; }
        void InitializeDesignModuleData();
        void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable);
        eJointStatus CheckJoint();
        eJointStatus PresizeJoint();
        string GetLastReportFilename(bool bQuickReportFilename);
        void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
        void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData);
        void GetUserTorsorsPage(RulePage pageRet);
    }

    /// <summary>A module that offers the situation (parameters) dialog of an auto connection.</summary>
    public partial interface INodeStressAppAutoConnection
    {
        void ShowAutoConnectionSituationPages(bool bReadOnly);
    }

    /// <summary>A property page handed to the host: a prompt number for its title and a window handle.</summary>
    public class RulePage
    {
        public int title { get; set; }
        public int hWnd { get; set; }
    }

    /// <summary>The pages a module hands to the host.</summary>
    public class RulePageArray : System.Collections.Generic.List<RulePage>
    {
    }

    /// <summary>The host's property sheet, titled by a prompt number.</summary>
    public class PropertySheetData
    {
        public int SheetPrompt { get; set; }
    }
}
