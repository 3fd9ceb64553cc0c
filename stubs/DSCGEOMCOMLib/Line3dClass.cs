// Stand-in for the geometry library (DSCGEOMCOMLib): infinite lines, line segments and arrays of
// segments.
using System.Collections;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>An infinite line: an origin and a unit direction. It starts as the X axis.</summary>
    public partial class Line3dClass : Line3d
    {
        private readonly Point3dClass origin = new Point3dClass();
        private readonly Vector3dClass direction = new Vector3dClass(1, 0, 0);

        public Line3dClass()
        {
        }

        public IPoint3d Origin
        {
            get { return Point3dClass.CopyOf(origin); }
            set { origin.setFrom(value); }
        }

        /// <summary>The unit direction; a vector set here is made one unit long.</summary>
        public IVector3d Direction
        {
            get { return Vector3dClass.CopyOf(direction); }
            set
            {
                direction.setFrom(value);
                direction.Normalize();
            }
        }

        public void CreateFromVectorAndPoint(IPoint3d point, IVector3d vector)
        {
            Origin = point;
            Direction = vector;
        }
    }

    /// <summary>A line segment from a start point to an end point.</summary>
    public partial class LineSeg3dClass : LineSeg3d
    {
        private readonly Point3dClass startPoint = new Point3dClass();
        private readonly Point3dClass endPoint = new Point3dClass();

        public LineSeg3dClass()
        {
        }

        internal LineSeg3dClass(IPoint3d startPoint, IPoint3d endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public IPoint3d StartPoint
        {
            get { return Point3dClass.CopyOf(startPoint); }
            set { startPoint.setFrom(value); }
        }

        public IPoint3d EndPoint
        {
            get { return Point3dClass.CopyOf(endPoint); }
            set { endPoint.setFrom(value); }
        }

        public IPoint3d Origin
        {
            get { return Point3dClass.CopyOf(startPoint); }
        }

        public IVector3d Direction
        {
            get
            {
                IVector3d result = endPoint.Subtract(startPoint);
                result.Normalize();
                return result;
            }
        }

        public double Length
        {
            get { return startPoint.DistanceTo(endPoint); }
        }
    }

    /// <summary>A list of line segments, as a body cut by a plane gives them.</summary>
    public partial class LineSeg3dArrayClass : LineSeg3dArray
    {
        private readonly List<ILineSeg3d> items = new List<ILineSeg3d>();

        public LineSeg3dArrayClass()
        {
        }

        public int Count
        {
            get { return items.Count; }
        }

        public ILineSeg3d this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>Appends a copy of the segment.</summary>
        internal void Add(ILineSeg3d segment)
        {
            items.Add(new LineSeg3dClass(segment.StartPoint, segment.EndPoint));
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
