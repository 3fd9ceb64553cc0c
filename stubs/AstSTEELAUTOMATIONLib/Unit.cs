// Stand-in for the host automation library's unit object (AstSTEELAUTOMATIONLib.IUnit and its
// class UnitClass): the units manager fills it with the unit a kind of value is shown in; the
// loads page reads its symbol for the column headers.
namespace AstSTEELAUTOMATIONLib
{
    public partial interface IUnit
    {
        string getSymbol();
    }

    public partial class UnitClass : IUnit
    {
        /// <summary>The unit's symbol, set by the units manager.</summary>
        public string Symbol { get; set; } = "";

        public string getSymbol()
        {
            return Symbol;
        }
    }
}
