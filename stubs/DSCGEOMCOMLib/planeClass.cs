// Stand-in for the geometry library (DSCGEOMCOMLib): the plane class.
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>
    /// An infinite plane: a point on it and a unit normal. It starts as the XY plane through the
    /// origin.
    /// </summary>
    public partial class planeClass : plane
    {
        private readonly Point3dClass pointOnPlane = new Point3dClass();
        private readonly Vector3dClass unitNormal = new Vector3dClass(0, 0, 1);

        public planeClass()
        {
        }

        public IPoint3d PointOnPlane
        {
            get { return Point3dClass.CopyOf(pointOnPlane); }
            set { pointOnPlane.setFrom(value); }
        }

        /// <summary>The unit normal; a vector set here is made one unit long.</summary>
        public IVector3d Normal
        {
            get { return Vector3dClass.CopyOf(unitNormal); }
            set
            {
                unitNormal.setFrom(value);
                unitNormal.Normalize();
            }
        }

        public void CreateFromPointAndNormal(IPoint3d point, IVector3d normal)
        {
            PointOnPlane = point;
            Normal = normal;
        }

        public void CreateFromPoints(IPoint3d p1, IPoint3d p2, IPoint3d p3)
        {
            CreateFromPointAndNormal(p1, p2.Subtract(p1).CrossProduct(p3.Subtract(p1)));
        }

        public void Translate(double distance)
        {
            IVector3d offset = Vector3dClass.CopyOf(unitNormal);
            offset.Multiply(distance);
            pointOnPlane.Add(offset);
        }

        /// <summary>Signed distance: positive on the side the normal points to.</summary>
        internal double SignedDistanceTo(IPoint3d point)
        {
            return point.Subtract(pointOnPlane).DotProduct(unitNormal);
        }

        public double get_DistanceTo(IPoint3d point)
        {
            return Math.Abs(SignedDistanceTo(point));
        }

        /// <summary>The point where the line meets the plane; null when the line is parallel to it.</summary>
        public void intersectWithLine(ILine3d line, out IPoint3d point)
        {
            IVector3d direction = line.Direction;
            double along = direction.DotProduct(unitNormal);
            if (direction.Length == 0.0 || Math.Abs(along) <= direction.Length * Tolerance.Angle) {
                point = null;
                return;
            }
            Point3dClass result = Point3dClass.CopyOf(line.Origin);
            result.Project(this, direction);
            point = result;
        }

        /// <summary>
        /// The line common to this plane and the other, directed along this normal x the other
        /// normal, its origin the point of the line nearest the model origin. Null when the planes
        /// are parallel.
        /// </summary>
        public ILine3d Intersect(IPlane plane)
        {
            IVector3d n1 = unitNormal, n2 = Vector3dClass.CopyOf(plane.Normal);
            n2.Normalize();
            IVector3d direction = n1.CrossProduct(n2);
            double sinSquared = direction.DotProduct(direction);
            if (Math.Sqrt(sinSquared) <= Tolerance.Angle) {
                return null;
            }
            IPoint3d p2 = plane.PointOnPlane;
            double d1 = n1.x * pointOnPlane.x + n1.y * pointOnPlane.y + n1.z * pointOnPlane.z;
            double d2 = n2.x * p2.x + n2.y * p2.y + n2.z * p2.z;
            double c = n1.DotProduct(n2);
            double a1 = (d1 - d2 * c) / sinSquared, a2 = (d2 - d1 * c) / sinSquared;
            Line3dClass line = new Line3dClass();
            line.CreateFromVectorAndPoint(new Point3dClass(a1 * n1.x + a2 * n2.x, a1 * n1.y + a2 * n2.y, a1 * n1.z + a2 * n2.z), direction);
            return line;
        }

        /// <summary>
        /// The common point of this plane and the two others: 0 when there is exactly one, else 1
        /// (two of the normals parallel, or the three normals in one plane); the point is then null.
        /// </summary>
        public int intersectWithPlanes(IPlane plane1, IPlane plane2, out IPoint3d point)
        {
            IVector3d n0 = unitNormal, n1 = plane1.Normal, n2 = plane2.Normal;
            IVector3d n1xn2 = n1.CrossProduct(n2);
            double det = n0.DotProduct(n1xn2);
            if (Math.Abs(det) <= Tolerance.Angle * n0.Length * n1.Length * n2.Length) {
                point = null;
                return 1;
            }
            // p = (d0 (n1 x n2) + d1 (n2 x n0) + d2 (n0 x n1)) / (n0 . (n1 x n2)), di = ni . pi
            double d0 = n0.x * pointOnPlane.x + n0.y * pointOnPlane.y + n0.z * pointOnPlane.z;
            IPoint3d p1 = plane1.PointOnPlane, p2 = plane2.PointOnPlane;
            double d1 = n1.x * p1.x + n1.y * p1.y + n1.z * p1.z;
            double d2 = n2.x * p2.x + n2.y * p2.y + n2.z * p2.z;
            IVector3d n2xn0 = n2.CrossProduct(n0), n0xn1 = n0.CrossProduct(n1);
            point = new Point3dClass((d0 * n1xn2.x + d1 * n2xn0.x + d2 * n0xn1.x) / det,
                                     (d0 * n1xn2.y + d1 * n2xn0.y + d2 * n0xn1.y) / det,
                                     (d0 * n1xn2.z + d1 * n2xn0.z + d2 * n0xn1.z) / det);
            return 0;
        }
    }
}
