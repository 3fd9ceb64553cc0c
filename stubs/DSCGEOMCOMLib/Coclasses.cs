// Stand-in for the geometry library (DSCGEOMCOMLib): its coclass interfaces. As with any COM type
// library, each creatable class X has an interface X (so `new X()` makes an XClass) that derives
// from the host's geometry interface it stands for (AstSTEELAUTOMATIONLib.IX). The math lives in
// the XClass files of this folder; the tolerances below are shared by them.
using System.Runtime.InteropServices;

namespace DSCGEOMCOMLib
{
    [ComImport, Guid("57f6c189-855c-471b-a50e-5eaff0abff0a"), CoClass(typeof(Point3dClass))]
    public partial interface Point3d : AstSTEELAUTOMATIONLib.IPoint3d
    {
    }

    [ComImport, Guid("8c29c47d-ec34-46ce-8c56-5ce8d1db7588"), CoClass(typeof(Vector3dClass))]
    public partial interface Vector3d : AstSTEELAUTOMATIONLib.IVector3d
    {
    }

    [ComImport, Guid("b8f4f114-502e-4b53-a0af-78e271819a7f"), CoClass(typeof(planeClass))]
    public partial interface plane : AstSTEELAUTOMATIONLib.IPlane
    {
    }

    [ComImport, Guid("d6b1412d-9e10-440c-a60b-41ddb9d05557"), CoClass(typeof(Line3dClass))]
    public partial interface Line3d : AstSTEELAUTOMATIONLib.ILine3d
    {
    }

    [ComImport, Guid("6b24ac14-9d29-4cde-8620-a79bccc2e667"), CoClass(typeof(LineSeg3dClass))]
    public partial interface LineSeg3d : AstSTEELAUTOMATIONLib.ILineSeg3d
    {
    }

    [ComImport, Guid("9e71b1ee-45d4-4627-a33e-bfe2a9c2db19"), CoClass(typeof(CS3dClass))]
    public partial interface CS3d : AstSTEELAUTOMATIONLib.ICS3d
    {
    }

    [ComImport, Guid("55575892-eb49-458e-b4ee-5266206fd69e"), CoClass(typeof(Matrix3dClass))]
    public partial interface Matrix3d : AstSTEELAUTOMATIONLib.IMatrix3d
    {
    }

    [ComImport, Guid("278b570a-6235-4c43-ace8-7068c230c0d5"), CoClass(typeof(Point3dArrayClass))]
    public partial interface Point3dArray : AstSTEELAUTOMATIONLib.IPoint3dArray
    {
    }

    [ComImport, Guid("bc9b4992-5522-4a35-b99b-e80cb46d7ad4"), CoClass(typeof(LineSeg3dArrayClass))]
    public partial interface LineSeg3dArray : AstSTEELAUTOMATIONLib.ILineSeg3dArray
    {
    }

    [ComImport, Guid("f458aa8d-ae55-48ad-aaa5-f87880c60a29"), CoClass(typeof(AugPolygon3dClass))]
    public partial interface AugPolygon3d : AstSTEELAUTOMATIONLib.IAugPolygon3d
    {
    }

    [ComImport, Guid("4493d616-3114-4050-97b8-dab2ecca4f97"), CoClass(typeof(AugPolygonsArrayClass))]
    public partial interface AugPolygonsArray : AstSTEELAUTOMATIONLib.IAugPolygonsArray
    {
    }

    /// <summary>Tolerances of the geometry stand-in.</summary>
    internal static class Tolerance
    {
        /// <summary>Two points nearer than this are the same point (model units, mm).</summary>
        public const double Point = 1e-6;
        /// <summary>Angle (radians) under which the default parallel/perpendicular tests hold.</summary>
        public const double Angle = 1e-6;
    }
}
