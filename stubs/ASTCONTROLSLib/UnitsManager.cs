// Stand-in for the host's controls library (ASTCONTROLSLib): the units manager behind Joint.Units.
// Values stay in mm, N, MPa and (loading-case moments) N·m; the manager only tells whether they are shown
// metric or imperial.
namespace ASTCONTROLSLib
{
    public partial interface IUnitsManager
    {
        /// <summary>True when lengths are shown in inches, false for millimetres.</summary>
        bool Imperial { get; }
        /// <summary>Fills the unit that moments are shown in.</summary>
        void getUnitOfMoment(AstSTEELAUTOMATIONLib.IUnit unit);
        /// <summary>Fills the unit that forces are shown in.</summary>
        void getUnitOfForce(AstSTEELAUTOMATIONLib.IUnit unit);
    }

    public partial class UnitsManagerClass : IUnitsManager
    {
        public UnitsManagerClass(bool imperial)
        {
            Imperial = imperial;
        }

        public bool Imperial { get; }

        // Moments and forces are shown in the units they are held in (the load grid shows the values as
        // they are held): the modules take a loading case's moment in N·m (M·1000 / lever arm in mm).
        public void getUnitOfMoment(AstSTEELAUTOMATIONLib.IUnit unit)
        {
            ((AstSTEELAUTOMATIONLib.UnitClass)unit).Symbol = "N·m";
        }

        public void getUnitOfForce(AstSTEELAUTOMATIONLib.IUnit unit)
        {
            ((AstSTEELAUTOMATIONLib.UnitClass)unit).Symbol = "N";
        }
    }
}
