// Stand-in for the geometry library (DSCGEOMCOMLib): the vector class.
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>A free vector; it starts as the zero vector.</summary>
    public partial class Vector3dClass : Vector3d
    {
        public Vector3dClass()
        {
        }

        internal Vector3dClass(double x, double y, double z)
        {
            Create(x, y, z);
        }

        internal static Vector3dClass CopyOf(IVector3d vector)
        {
            return new Vector3dClass(vector.x, vector.y, vector.z);
        }

        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public double Length
        {
            get { return Math.Sqrt(x * x + y * y + z * z); }
        }

        public void Create(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void setFrom(IVector3d vector)
        {
            Create(vector.x, vector.y, vector.z);
        }

        public void Add(IVector3d vector)
        {
            Create(x + vector.x, y + vector.y, z + vector.z);
        }

        public void Multiply(double factor)
        {
            Create(x * factor, y * factor, z * factor);
        }

        /// <summary>Makes the vector one unit long; the zero vector stays zero.</summary>
        public void Normalize()
        {
            double length = Length;
            if (length > 0.0) {
                Multiply(1.0 / length);
            }
        }

        public IVector3d CrossProduct(IVector3d vector)
        {
            return new Vector3dClass(y * vector.z - z * vector.y,
                                     z * vector.x - x * vector.z,
                                     x * vector.y - y * vector.x);
        }

        public double DotProduct(IVector3d vector)
        {
            return x * vector.x + y * vector.y + z * vector.z;
        }

        public void Project(IPlane plane)
        {
            IVector3d n = plane.Normal;
            double nn = n.x * n.x + n.y * n.y + n.z * n.z;
            if (nn == 0.0) {
                return;
            }
            double t = DotProduct(n) / nn;
            Create(x - t * n.x, y - t * n.y, z - t * n.z);
        }

        /// <summary>Angle between the two vectors, 0..pi; 0 when either is the zero vector.</summary>
        public double GetAngle(IVector3d vector)
        {
            IVector3d cross = CrossProduct(vector);
            double sin = cross.Length;
            double cos = DotProduct(vector);
            if (sin == 0.0 && cos == 0.0) {
                return 0.0;
            }
            return Math.Atan2(sin, cos);
        }

        /// <summary>
        /// The angle that turns this vector onto the given one, measured right-handed about the
        /// reference axis: 0..2pi. The vectors are taken as seen along the reference axis.
        /// </summary>
        public double GetAngleWithReference(IVector3d vector, IVector3d reference)
        {
            Vector3dClass axis = CopyOf(reference);
            axis.Normalize();
            double sin = CrossProduct(vector).DotProduct(axis);
            double cos = DotProduct(vector) - DotProduct(axis) * vector.DotProduct(axis);
            if (sin == 0.0 && cos == 0.0) {
                return 0.0;
            }
            double angle = Math.Atan2(sin, cos);
            return angle < 0.0 ? angle + 2.0 * Math.PI : angle;
        }

        /// <summary>Turns the vector about the axis by the angle, right-handed (Rodrigues).</summary>
        public void RotateBy(IVector3d axis, double angle)
        {
            Vector3dClass k = CopyOf(axis);
            k.Normalize();
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            IVector3d kxv = k.CrossProduct(this);
            double kv = k.DotProduct(this) * (1.0 - cos);
            Create(x * cos + kxv.x * sin + k.x * kv,
                   y * cos + kxv.y * sin + k.y * kv,
                   z * cos + kxv.z * sin + k.z * kv);
        }

        /// <summary>Applies the linear part of the matrix (a vector has no position).</summary>
        public void TransformBy(IMatrix3d matrix)
        {
            double[] m = Matrix3dClass.ValuesOf(matrix);
            Create(m[0] * x + m[1] * y + m[2] * z,
                   m[4] * x + m[5] * y + m[6] * z,
                   m[8] * x + m[9] * y + m[10] * z);
        }

        public bool IsParallelWith(IVector3d vector)
        {
            return IsParallelTo(vector, Tolerance.Angle);
        }

        /// <summary>Same or opposite sense within the angle tolerance; the zero vector is parallel to any.</summary>
        public bool IsParallelTo(IVector3d vector, double tolerance)
        {
            if (Length == 0.0 || vector.Length == 0.0) {
                return true;
            }
            double angle = GetAngle(vector);
            return Math.Min(angle, Math.PI - angle) <= tolerance;
        }

        public bool IsCodirectionalWith(IVector3d vector)
        {
            return IsCodirectionalWithTol(vector, Tolerance.Angle);
        }

        /// <summary>Same sense within the angle tolerance; never for the zero vector.</summary>
        public bool IsCodirectionalWithTol(IVector3d vector, double tolerance)
        {
            if (Length == 0.0 || vector.Length == 0.0) {
                return false;
            }
            return GetAngle(vector) <= tolerance;
        }

        /// <summary>At right angles within the default angle tolerance; the zero vector is perpendicular to any.</summary>
        public bool IsPerpendicularTo(IVector3d vector)
        {
            if (Length == 0.0 || vector.Length == 0.0) {
                return true;
            }
            return Math.Abs(GetAngle(vector) - Math.PI / 2.0) <= Tolerance.Angle;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}, {1}, {2}]", x, y, z);
        }
    }
}
