// Stand-in for the geometry library (DSCGEOMCOMLib): the coordinate system class.
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>
    /// A coordinate system: an origin and three axes, kept as given (callers set unit,
    /// perpendicular axes). It starts as the model system.
    /// </summary>
    public partial class CS3dClass : CS3d
    {
        private readonly Point3dClass origin = new Point3dClass();
        private readonly Vector3dClass xAxis = new Vector3dClass(1, 0, 0);
        private readonly Vector3dClass yAxis = new Vector3dClass(0, 1, 0);
        private readonly Vector3dClass zAxis = new Vector3dClass(0, 0, 1);

        public CS3dClass()
        {
        }

        public IPoint3d Origin
        {
            get { return Point3dClass.CopyOf(origin); }
            set { origin.setFrom(value); }
        }

        public IVector3d XAxis
        {
            get { return Vector3dClass.CopyOf(xAxis); }
            set { xAxis.setFrom(value); }
        }

        public IVector3d YAxis
        {
            get { return Vector3dClass.CopyOf(yAxis); }
            set { yAxis.setFrom(value); }
        }

        public IVector3d ZAxis
        {
            get { return Vector3dClass.CopyOf(zAxis); }
            set { zAxis.setFrom(value); }
        }

        /// <summary>A new matrix taking coordinates in this system to model coordinates.</summary>
        public IMatrix3d Matrix3d
        {
            get { return Matrix3dClass.FromAxes(origin, xAxis, yAxis, zAxis); }
        }

        public void setFrom(ICS3d cs)
        {
            Origin = cs.Origin;
            XAxis = cs.XAxis;
            YAxis = cs.YAxis;
            ZAxis = cs.ZAxis;
        }

        public void RotateCSAroundZ(double angle)
        {
            xAxis.RotateBy(zAxis, angle);
            yAxis.RotateBy(zAxis, angle);
        }

        public void RotateCSAroundY(double angle)
        {
            zAxis.RotateBy(yAxis, angle);
            xAxis.RotateBy(yAxis, angle);
        }

        /// <summary>Moves the origin as a point and turns the axes as vectors.</summary>
        public void TransformBy(IMatrix3d matrix)
        {
            origin.TransformBy(matrix);
            xAxis.TransformBy(matrix);
            yAxis.TransformBy(matrix);
            zAxis.TransformBy(matrix);
        }
    }
}
