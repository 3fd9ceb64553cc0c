// Stand-in for the host's grid control library (ASTCONTROLSLib): its enums.
namespace ASTCONTROLSLib
{
    /// <summary>State of a grid cell (EnableCell).</summary>
    public enum CellState
    {
        eReadOnly = 0,
        eEdit = 1
    }

    /// <summary>Value type of a grid column.</summary>
    public enum eColumnType
    {
        eFloat = 0
    }

    /// <summary>Data type of a grid cell.</summary>
    public enum eCellDataType
    {
        eAlfaNumDoubleType = 0
    }

    /// <summary>Unit kind of a grid column.</summary>
    public enum eCellUnitType
    {
        eMomentType = 0,
        eForceType = 1
    }
}
