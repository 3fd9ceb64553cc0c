// Stand-in for types of the host automation library (AstSTEELAUTOMATIONLib) that DoubleGussetDesign.BoltsAndGussetWeld.cs
// names in using aliases and never uses: declared without members, so that the aliases resolve.
namespace AstSTEELAUTOMATIONLib
{
    public partial interface IAstObjectArr
    {
    }

    public partial interface IVector
    {
    }

    public partial interface IAstVector
    {
    }

    public partial interface IVectorArr
    {
    }

    public partial interface IGenPlate
    {
    }

    public partial interface IPolyline2d
    {
    }

    public partial interface IVertex2d
    {
    }

    public partial interface IEntity
    {
    }

    public partial interface IContour
    {
    }

    public partial interface IAstConnectionAssemble
    {
    }

    public partial interface IStressPoint
    {
    }

    public partial interface IStressLine
    {
    }

    public partial interface IReferenceObject
    {
    }

    public partial interface IAstStorages
    {
    }

    public partial interface IArray
    {
    }

    public partial interface IPoint
    {
    }

    public partial interface IAstConnection
    {
    }

    public partial interface IConnectionTable
    {
    }

    public partial interface IAstRow
    {
    }

    public partial interface IStressModuleJointCustom
    {
    }

    public partial interface IStressLinePt
    {
    }

    public partial interface ISingleBolt
    {
    }

    public partial interface IMovingGeometry
    {
    }

    public partial interface IReferenceFrame
    {
    }

    public partial interface IAstCurve
    {
    }

    public partial interface IMultUserConn
    {
    }

    public partial interface IUserConnParams
    {
    }

    public partial interface IValidityEnt
    {
    }

    public partial interface IStressJointLine
    {
    }

    public partial interface IPartFamilyArr
    {
    }

    public partial class Matrix4x3
    {
    }

    public partial class BlockPrototype
    {
    }

    public partial class AstorBeamRotation
    {
    }

    public static partial class BlockUtils
    {
    }

    public static partial class MessageUtils
    {
    }

    public static partial class ModelUtils
    {
    }

    public static partial class CommandUtils
    {
    }

    public static partial class ConnUtils
    {
    }

    public static partial class JointUtils
    {
    }

    public static partial class UnitUtils
    {
    }

    public static partial class FiledingUtils
    {
    }

    public static partial class MathUtils
    {
    }
}
