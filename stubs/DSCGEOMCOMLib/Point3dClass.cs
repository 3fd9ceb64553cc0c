// Stand-in for the geometry library (DSCGEOMCOMLib): the point class.
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>A point in model space; it starts at (0, 0, 0).</summary>
    public partial class Point3dClass : Point3d
    {
        public Point3dClass()
        {
        }

        internal Point3dClass(double x, double y, double z)
        {
            Create(x, y, z);
        }

        internal static Point3dClass CopyOf(IPoint3d point)
        {
            return new Point3dClass(point.x, point.y, point.z);
        }

        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public void Create(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void setFrom(IPoint3d point)
        {
            Create(point.x, point.y, point.z);
        }

        public void Add(IVector3d vector)
        {
            Create(x + vector.x, y + vector.y, z + vector.z);
        }

        public IVector3d Subtract(IPoint3d point)
        {
            return new Vector3dClass(x - point.x, y - point.y, z - point.z);
        }

        public double DistanceTo(IPoint3d point)
        {
            double dx = x - point.x, dy = y - point.y, dz = z - point.z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Moves the point along the direction until it lies on the plane. A direction parallel to
        /// the plane never meets it: the point then stays where it is.
        /// </summary>
        public void Project(IPlane plane, IVector3d direction)
        {
            IVector3d n = plane.Normal;
            double along = n.x * direction.x + n.y * direction.y + n.z * direction.z;
            double lengths = n.Length * direction.Length;
            if (lengths == 0.0 || Math.Abs(along) <= lengths * Tolerance.Angle) {
                return;
            }
            IPoint3d p = plane.PointOnPlane;
            double offset = n.x * (p.x - x) + n.y * (p.y - y) + n.z * (p.z - z);
            double t = offset / along;
            Create(x + t * direction.x, y + t * direction.y, z + t * direction.z);
        }

        public void orthoProject(IPlane plane)
        {
            Project(plane, plane.Normal);
        }

        public void TransformBy(IMatrix3d matrix)
        {
            double[] m = Matrix3dClass.ValuesOf(matrix);
            Create(m[0] * x + m[1] * y + m[2] * z + m[3],
                   m[4] * x + m[5] * y + m[6] * z + m[7],
                   m[8] * x + m[9] * y + m[10] * z + m[11]);
        }

        public bool IsEqualTo(IPoint3d point, double tolerance)
        {
            return DistanceTo(point) <= tolerance;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
        }
    }
}
