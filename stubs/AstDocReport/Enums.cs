// Stand-in for the report document library (AstDocReport): its enums.
namespace AstDocReport
{
    /// <summary>Style and verdict of a report paragraph.</summary>
    public enum ParagraphStatus
    {
        Normal = 0,
        Bold = 1,
        OK = 2,
        Failed = 3,
        Warning = 4
    }

    /// <summary>How formulas are shown in the detailed report. The modules' default is 4.</summary>
    public enum eDisplayOptions
    {
        eFormulaResultAndVerificationFormula = 4
    }
}
