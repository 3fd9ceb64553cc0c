// Stand-in for the host's controls library (ASTCONTROLSLib): the units manager behind Joint.Units.
// Values stay in mm, N, N·mm and MPa; the manager only tells whether they are shown metric or imperial.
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

        // Moments and forces are shown in the internal units (the load grid shows the values as
        // they are held), so both systems name N·mm and N.
        public void getUnitOfMoment(AstSTEELAUTOMATIONLib.IUnit unit)
        {
            ((AstSTEELAUTOMATIONLib.UnitClass)unit).Symbol = "N·mm";
        }

        public void getUnitOfForce(AstSTEELAUTOMATIONLib.IUnit unit)
        {
            ((AstSTEELAUTOMATIONLib.UnitClass)unit).Symbol = "N";
        }
    }
}
