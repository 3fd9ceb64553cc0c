// Stand-in for the host's controls library (ASTCONTROLSLib): the units manager behind Joint.Units.
// Values stay in mm, N, N·mm and MPa; the manager only tells whether they are shown metric or imperial.
namespace ASTCONTROLSLib
{
    public partial interface IUnitsManager
    {
        /// <summary>True when lengths are shown in inches, false for millimetres.</summary>
        bool Imperial { get; }
    }

    public partial class UnitsManagerClass : IUnitsManager
    {
        public UnitsManagerClass(bool imperial)
        {
            Imperial = imperial;
        }

        public bool Imperial { get; }
    }
}
