// Stand-in for the profile catalogue library (DSCPROFILESACCESSCOMLib): its enums.
namespace DSCPROFILESACCESSCOMLib
{
    /// <summary>Section values that ProfType.getGeometricalData returns (mm); same numbers as AstSTEELAUTOMATIONLib.eProfCommonData.</summary>
    public enum eProfCommonData
    {
        kProfHeight = 0,
        kWidth = 1,
        /// <summary>Flange thickness (leg thickness of an angle).</summary>
        kFlange = 2,
        /// <summary>Web thickness.</summary>
        kWeb = 3
    }
}
