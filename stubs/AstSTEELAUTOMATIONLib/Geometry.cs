// Stand-in for the CAD host's automation library (AstSTEELAUTOMATIONLib): the geometry interfaces
// it hands out and takes (points, vectors, planes, lines, coordinate systems, matrices, point
// arrays, polygons). The classes behind them live in the geometry library stand-in
// (stubs/DSCGEOMCOMLib), whose coclass interfaces (Point3d, Vector3d, plane, ...) derive from these.
//
// Conventions of the stand-in: lengths in model units (mm), angles in radians. A property that
// returns a point or vector (a coordinate system's origin and axes, a plane's point and normal, a
// line's origin and direction) hands out a new copy each time, so changing it leaves its owner as it
// was (callers re-read an axis to get the unchanged one back); setters and Create* calls copy the
// values they are given. Collections (point arrays, a polygon's vertices) hand out the points they
// hold, so a call on an item changes the collection's point.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A point in model space.</summary>
    public partial interface IPoint3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
        void Create(double x, double y, double z);
        void setFrom(IPoint3d point);
        /// <summary>Moves the point by the vector.</summary>
        void Add(IVector3d vector);
        /// <summary>The vector from the given point to this one (this - point).</summary>
        IVector3d Subtract(IPoint3d point);
        double DistanceTo(IPoint3d point);
        /// <summary>Moves the point along the direction onto the plane.</summary>
        void Project(IPlane plane, IVector3d direction);
        /// <summary>Moves the point along the plane normal onto the plane.</summary>
        void orthoProject(IPlane plane);
        void TransformBy(IMatrix3d matrix);
        bool IsEqualTo(IPoint3d point, double tolerance);
    }

    /// <summary>A free vector.</summary>
    public partial interface IVector3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
        double Length { get; }
        void Create(double x, double y, double z);
        void setFrom(IVector3d vector);
        void Add(IVector3d vector);
        void Multiply(double factor);
        void Normalize();
        /// <summary>A new vector: this x vector.</summary>
        IVector3d CrossProduct(IVector3d vector);
        double DotProduct(IVector3d vector);
        /// <summary>Drops the component along the plane normal.</summary>
        void Project(IPlane plane);
        /// <summary>Angle to the vector, 0..pi.</summary>
        double GetAngle(IVector3d vector);
        /// <summary>Angle that turns this vector onto the vector about the reference axis (right hand), 0..2pi.</summary>
        double GetAngleWithReference(IVector3d vector, IVector3d reference);
        /// <summary>Turns the vector about the axis by the angle (right hand).</summary>
        void RotateBy(IVector3d axis, double angle);
        void TransformBy(IMatrix3d matrix);
        bool IsParallelWith(IVector3d vector);
        /// <summary>Parallel (same or opposite sense) within an angle tolerance in radians.</summary>
        bool IsParallelTo(IVector3d vector, double tolerance);
        bool IsCodirectionalWith(IVector3d vector);
        /// <summary>Same sense within an angle tolerance in radians.</summary>
        bool IsCodirectionalWithTol(IVector3d vector, double tolerance);
        bool IsPerpendicularTo(IVector3d vector);
    }

    /// <summary>An infinite plane: a point on it and a unit normal.</summary>
    public partial interface IPlane
    {
        IPoint3d PointOnPlane { get; set; }
        IVector3d Normal { get; set; }
        void CreateFromPointAndNormal(IPoint3d point, IVector3d normal);
        /// <summary>The plane through three points, normal (p2 - p1) x (p3 - p1).</summary>
        void CreateFromPoints(IPoint3d p1, IPoint3d p2, IPoint3d p3);
        /// <summary>Moves the plane along its normal by the distance.</summary>
        void Translate(double distance);
        /// <summary>Distance of the point from the plane (not signed).</summary>
        double get_DistanceTo(IPoint3d point);
        /// <summary>The point where the line meets the plane; null when they are parallel.</summary>
        void intersectWithLine(ILine3d line, out IPoint3d point);
        /// <summary>The common point of this plane and two others; 0 when there is one, else 1.</summary>
        int intersectWithPlanes(IPlane plane1, IPlane plane2, out IPoint3d point);
        /// <summary>The line common to this plane and the other; null when they are parallel.</summary>
        ILine3d Intersect(IPlane plane);
    }

    /// <summary>A curve; lines and line segments are curves.</summary>
    public partial interface ICurve3d
    {
    }

    /// <summary>An infinite line: an origin and a unit direction.</summary>
    public partial interface ILine3d : ICurve3d
    {
        IPoint3d Origin { get; set; }
        IVector3d Direction { get; set; }
        /// <summary>The line through the point along the vector (point first).</summary>
        void CreateFromVectorAndPoint(IPoint3d point, IVector3d vector);
    }

    /// <summary>A line segment between two points.</summary>
    public partial interface ILineSeg3d : ICurve3d
    {
        IPoint3d StartPoint { get; set; }
        IPoint3d EndPoint { get; set; }
        /// <summary>A copy of the start point.</summary>
        IPoint3d Origin { get; }
        /// <summary>Unit vector from start to end.</summary>
        IVector3d Direction { get; }
        double Length { get; }
    }

    public partial interface ILineSeg3dArray : IEnumerable
    {
        int Count { get; }
        ILineSeg3d this[int index] { get; }
    }

    /// <summary>A coordinate system: origin and three axes.</summary>
    public partial interface ICS3d
    {
        IPoint3d Origin { get; set; }
        IVector3d XAxis { get; set; }
        IVector3d YAxis { get; set; }
        IVector3d ZAxis { get; set; }
        /// <summary>The matrix that takes coordinates in this system to model coordinates.</summary>
        IMatrix3d Matrix3d { get; }
        void setFrom(ICS3d cs);
        /// <summary>Turns X and Y about Z by the angle (right hand).</summary>
        void RotateCSAroundZ(double angle);
        /// <summary>Turns Z and X about Y by the angle (right hand).</summary>
        void RotateCSAroundY(double angle);
        void TransformBy(IMatrix3d matrix);
    }

    /// <summary>An affine transformation: a 3x3 linear part and a translation.</summary>
    public partial interface IMatrix3d
    {
        /// <summary>A new matrix that undoes this one.</summary>
        IMatrix3d Inverse { get; }
        /// <summary>Rotation about the axis through the centre by the angle (right hand).</summary>
        void SetToRotation(IVector3d axis, double angle, IPoint3d center);
    }

    /// <summary>An ordered list of points.</summary>
    public partial interface IPoint3dArray : IEnumerable
    {
        int Count { get; }
        IPoint3d this[int index] { get; set; }
        /// <summary>Appends a copy of the point.</summary>
        void Add(IPoint3d point);
        void Clear();
    }

    /// <summary>A closed polygon in space.</summary>
    public partial interface IAugPolygon3d
    {
        /// <summary>The vertices in order; changing one changes the polygon.</summary>
        IPoint3dArray Vertices { get; }
        /// <summary>Length of the closed outline.</summary>
        double Perimeter { get; }
        void AppendVertex(IPoint3d point);
        void setFrom(IAugPolygon3d polygon);
        /// <summary>Unit normal of the polygon (right hand along the vertex order).</summary>
        IVector3d Normal();
        void TransformBy(IMatrix3d matrix);
        void orthoProject(IPlane plane);
        void Project(IPlane plane, IVector3d direction);
        /// <summary>The points where the outline meets the curve, in order along the curve.</summary>
        IPoint3dArray IntersectWithCurve(ICurve3d curve);
    }

    public partial interface IAugPolygonsArray : IEnumerable
    {
        int Count { get; }
        IAugPolygon3d this[int index] { get; }
    }

    /// <summary>Equality of points within the geometry tolerance.</summary>
    [ComImport, Guid("a7b96a8e-6a3a-4fa7-b4a8-4c033122f79f"), CoClass(typeof(IPoint3dComparerClass))]
    public partial interface IPoint3dComparer : IEqualityComparer<IPoint3d>
    {
    }

    public partial class IPoint3dComparerClass : IPoint3dComparer
    {
        public bool Equals(IPoint3d a, IPoint3d b)
        {
            if (a == null || b == null) {
                return a == null && b == null;
            }
            return a.DistanceTo(b) <= DSCGEOMCOMLib.Tolerance.Point;
        }

        /// <summary>One hash for all points: equality within a tolerance cannot be hashed by value.</summary>
        public int GetHashCode(IPoint3d point)
        {
            return 0;
        }
    }
}
