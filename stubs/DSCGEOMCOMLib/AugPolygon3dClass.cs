// Stand-in for the geometry library (DSCGEOMCOMLib): polygons (closed outlines made of straight
// edges through their vertices) and arrays of polygons.
using System;
using System.Collections;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>A closed polygon: the vertices in order, the last joined back to the first.</summary>
    public partial class AugPolygon3dClass : AugPolygon3d
    {
        /// <summary>A line and an edge nearer than this meet (model units, mm).</summary>
        private const double IntersectionTolerance = 1e-4;

        private readonly Point3dArrayClass vertices = new Point3dArrayClass();

        public AugPolygon3dClass()
        {
        }

        public IPoint3dArray Vertices
        {
            get { return vertices; }
        }

        public double Perimeter
        {
            get
            {
                int count = vertices.Count;
                if (count < 2) {
                    return 0.0;
                }
                double length = 0.0;
                for (int i = 0; i < count; i++) {
                    length += vertices[i].DistanceTo(vertices[(i + 1) % count]);
                }
                return length;
            }
        }

        public void AppendVertex(IPoint3d point)
        {
            vertices.Add(point);
        }

        public void setFrom(IAugPolygon3d polygon)
        {
            List<IPoint3d> source = new List<IPoint3d>();
            foreach (IPoint3d point in polygon.Vertices) {
                source.Add(point);
            }
            vertices.Clear();
            foreach (IPoint3d point in source) {
                vertices.Add(point);
            }
        }

        /// <summary>
        /// Unit normal by Newell's method: right-handed along the vertex order. The zero vector
        /// when the vertices span no area.
        /// </summary>
        public IVector3d Normal()
        {
            double nx = 0.0, ny = 0.0, nz = 0.0;
            int count = vertices.Count;
            for (int i = 0; i < count; i++) {
                IPoint3d a = vertices[i], b = vertices[(i + 1) % count];
                nx += (a.y - b.y) * (a.z + b.z);
                ny += (a.z - b.z) * (a.x + b.x);
                nz += (a.x - b.x) * (a.y + b.y);
            }
            Vector3dClass normal = new Vector3dClass(nx, ny, nz);
            normal.Normalize();
            return normal;
        }

        public void TransformBy(IMatrix3d matrix)
        {
            foreach (IPoint3d point in vertices) {
                point.TransformBy(matrix);
            }
        }

        public void orthoProject(IPlane plane)
        {
            foreach (IPoint3d point in vertices) {
                point.orthoProject(plane);
            }
        }

        public void Project(IPlane plane, IVector3d direction)
        {
            foreach (IPoint3d point in vertices) {
                point.Project(plane, direction);
            }
        }

        /// <summary>
        /// The points where the edges meet the curve (a line, or a line segment within its ends),
        /// sorted along the curve, each point once. An edge lying on the line gives its two end
        /// points.
        /// </summary>
        public IPoint3dArray IntersectWithCurve(ICurve3d curve)
        {
            IPoint3d origin;
            Vector3dClass direction;
            double minT, maxT;
            ILineSeg3d segment = curve as ILineSeg3d;
            if (segment != null) {
                origin = segment.StartPoint;
                direction = (Vector3dClass)segment.EndPoint.Subtract(segment.StartPoint);
                minT = 0.0;
                maxT = direction.Length;
            }
            else {
                ILine3d line = (ILine3d)curve;
                origin = line.Origin;
                direction = Vector3dClass.CopyOf(line.Direction);
                minT = double.NegativeInfinity;
                maxT = double.PositiveInfinity;
            }
            direction.Normalize();

            List<KeyValuePair<double, IPoint3d>> hits = new List<KeyValuePair<double, IPoint3d>>();
            int count = vertices.Count;
            for (int i = 0; i < count && direction.Length > 0.0; i++) {
                IPoint3d a = vertices[i], b = vertices[(i + 1) % count];
                IVector3d e = b.Subtract(a);
                double edgeLength = e.Length;
                IVector3d w = a.Subtract(origin);
                double aa = e.DotProduct(e), ab = e.DotProduct(direction);
                double ad = e.DotProduct(w), dw = direction.DotProduct(w);
                double denom = aa - ab * ab;
                if (edgeLength == 0.0 || denom <= aa * Tolerance.Angle * Tolerance.Angle) {
                    // Edge parallel to the line: both its ends count when it lies on the line.
                    AddHitOnLine(hits, a, origin, direction, minT, maxT);
                    AddHitOnLine(hits, b, origin, direction, minT, maxT);
                    continue;
                }
                // Parameter on the edge of the point nearest the line.
                double s = (ab * dw - ad) / denom;
                if (s * edgeLength < -IntersectionTolerance || (s - 1.0) * edgeLength > IntersectionTolerance) {
                    continue;
                }
                s = Math.Max(0.0, Math.Min(1.0, s));
                Point3dClass onEdge = new Point3dClass(a.x + s * e.x, a.y + s * e.y, a.z + s * e.z);
                AddHitOnLine(hits, onEdge, origin, direction, minT, maxT);
            }

            hits.Sort((p, q) => p.Key.CompareTo(q.Key));
            Point3dArrayClass result = new Point3dArrayClass();
            IPoint3d last = null;
            foreach (KeyValuePair<double, IPoint3d> hit in hits) {
                if (last == null || last.DistanceTo(hit.Value) > IntersectionTolerance) {
                    result.Add(hit.Value);
                    last = hit.Value;
                }
            }
            return result;
        }

        /// <summary>Keeps the point, with its position along the line, when it lies on the line (within the segment).</summary>
        private static void AddHitOnLine(List<KeyValuePair<double, IPoint3d>> hits, IPoint3d point, IPoint3d origin, IVector3d unitDirection, double minT, double maxT)
        {
            IVector3d w = point.Subtract(origin);
            double t = w.DotProduct(unitDirection);
            double distanceSquared = w.DotProduct(w) - t * t;
            if (distanceSquared > IntersectionTolerance * IntersectionTolerance) {
                return;
            }
            if (t < minT - IntersectionTolerance || t > maxT + IntersectionTolerance) {
                return;
            }
            hits.Add(new KeyValuePair<double, IPoint3d>(t, point));
        }
    }

    /// <summary>A list of polygons, as a body cut by a plane gives them.</summary>
    public partial class AugPolygonsArrayClass : AugPolygonsArray
    {
        private readonly List<IAugPolygon3d> items = new List<IAugPolygon3d>();

        public AugPolygonsArrayClass()
        {
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IAugPolygon3d this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>Appends the polygon itself (not a copy).</summary>
        internal void Add(IAugPolygon3d polygon)
        {
            items.Add(polygon);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
