// Stand-in for the CAD host's body modeler (AstSTEELAUTOMATIONLib.IAstModeler) of the stand-in's
// beams and plates: a body is a plane outline extruded straight along the outline's normal (a beam's
// section along its system line, a plate's contour through its thickness). Intersections with a
// line give the points where the line crosses the body's faces; with a plane, the segments where
// the plane cuts the faces, which also chain into the closed outlines of the cut.
using System;
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>An outline in the (u, v) plane of a local system, extruded along w from W0 to W1.</summary>
    public sealed partial class PrismBody : IAstModeler
    {
        const double Tol = 1e-6;

        readonly double[] m_origin;
        readonly double[] m_u, m_v, m_w;
        readonly List<double[]> m_outline;
        readonly double m_w0, m_w1;

        /// <summary>Start and end of the extrusion along w.</summary>
        internal double W0 => m_w0;
        internal double W1 => m_w1;

        /// <summary>The outline as (u, v) pairs, a closed polygon without the closing vertex.</summary>
        public PrismBody(IPoint3d origin, IVector3d u, IVector3d v, IVector3d w, List<double[]> outline, double w0, double w1)
        {
            m_origin = new[] { origin.x, origin.y, origin.z };
            m_u = Unit(u);
            m_v = Unit(v);
            m_w = Unit(w);
            m_outline = outline;
            m_w0 = Math.Min(w0, w1);
            m_w1 = Math.Max(w0, w1);
        }

        static double[] Unit(IVector3d vector)
        {
            double length = Math.Sqrt(vector.x * vector.x + vector.y * vector.y + vector.z * vector.z);
            return new[] { vector.x / length, vector.y / length, vector.z / length };
        }

        static double Dot(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        /// <summary>Local coordinates (u, v, w) of a model point.</summary>
        double[] ToLocal(double x, double y, double z)
        {
            double[] d = { x - m_origin[0], y - m_origin[1], z - m_origin[2] };
            return new[] { Dot(d, m_u), Dot(d, m_v), Dot(d, m_w) };
        }

        /// <summary>Local components of a model direction.</summary>
        double[] ToLocalDirection(double x, double y, double z)
        {
            double[] d = { x, y, z };
            return new[] { Dot(d, m_u), Dot(d, m_v), Dot(d, m_w) };
        }

        /// <summary>A model point from local coordinates.</summary>
        IPoint3d ToModel(double u, double v, double w)
        {
            var point = new Point3dClass();
            point.Create(m_origin[0] + u * m_u[0] + v * m_v[0] + w * m_w[0],
                m_origin[1] + u * m_u[1] + v * m_v[1] + w * m_w[1],
                m_origin[2] + u * m_u[2] + v * m_v[2] + w * m_w[2]);
            return point;
        }

        /// <summary>True when (u, v) lies inside the outline or on its edge.</summary>
        internal bool InOutline(double u, double v)
        {
            bool inside = false;
            int count = m_outline.Count;
            for (int i = 0, j = count - 1; i < count; j = i++) {
                double[] a = m_outline[i], b = m_outline[j];
                double ex = b[0] - a[0], ey = b[1] - a[1];
                double length = Math.Sqrt(ex * ex + ey * ey);
                if (length > 0.0) {
                    double s = ((u - a[0]) * ex + (v - a[1]) * ey) / (length * length);
                    double cross = ((u - a[0]) * ey - (v - a[1]) * ex) / length;
                    if (s >= -Tol && s <= 1.0 + Tol && Math.Abs(cross) <= Tol) {
                        return true;
                    }
                }
                if ((a[1] > v) != (b[1] > v) && u < (b[0] - a[0]) * (v - a[1]) / (b[1] - a[1]) + a[0]) {
                    inside = !inside;
                }
            }
            return inside;
        }

        public IPoint3dArray intersectWithLine(ILine3d line)
        {
            var result = new Point3dArrayClass();
            foreach (double t in LineParameters(line)) {
                result.Add(PointOnLine(line, t));
            }
            return result;
        }

        /// <summary>The model point at parameter t of a line (origin + t · direction).</summary>
        internal static IPoint3d PointOnLine(ILine3d line, double t)
        {
            var point = new Point3dClass();
            point.Create(line.Origin.x + t * line.Direction.x, line.Origin.y + t * line.Direction.y, line.Origin.z + t * line.Direction.z);
            return point;
        }

        /// <summary>The parameters along the line (origin + t · direction) where it crosses the body's faces, in order, without repeats.</summary>
        internal List<double> LineParameters(ILine3d line)
        {
            double[] o = ToLocal(line.Origin.x, line.Origin.y, line.Origin.z);
            double[] d = ToLocalDirection(line.Direction.x, line.Direction.y, line.Direction.z);
            var hits = new List<double>();
            // Side faces: the line's trace in the (u, v) plane against each outline edge.
            foreach (double t in EdgeHits(o, d)) {
                double w = o[2] + t * d[2];
                if (w >= m_w0 - Tol && w <= m_w1 + Tol) {
                    hits.Add(t);
                }
            }
            // End faces.
            if (Math.Abs(d[2]) > 1e-12) {
                foreach (double wc in new[] { m_w0, m_w1 }) {
                    double t = (wc - o[2]) / d[2];
                    if (InOutline(o[0] + t * d[0], o[1] + t * d[1])) {
                        hits.Add(t);
                    }
                }
            }
            hits.Sort();
            var result = new List<double>();
            double last = double.NaN;
            foreach (double t in hits) {
                if (!double.IsNaN(last) && Math.Abs(t - last) <= Tol) {
                    continue;
                }
                last = t;
                result.Add(t);
            }
            return result;
        }

        /// <summary>
        /// Where a line first meets the body (its smallest crossing parameter) and the normal of the face
        /// met there, pointing into the body; false when the line misses.
        /// </summary>
        internal bool Entry(ILine3d line, out IPoint3d point, out IVector3d normal)
        {
            point = null;
            normal = null;
            List<double> hits = LineParameters(line);
            if (hits.Count == 0) {
                return false;
            }
            point = PointOnLine(line, hits[0]);
            double[] p = ToLocal(point.x, point.y, point.z);
            double[] n = { 0.0, 0.0, 1.0 };
            if (Math.Abs(p[2] - m_w1) <= Tol) {
                n[2] = -1.0;
            }
            else if (Math.Abs(p[2] - m_w0) > Tol) {
                // A side face: the outline edge the point lies on, its normal turned into the outline.
                double signed = 0.0, best = double.MaxValue;
                for (int i = 0, j = m_outline.Count - 1; i < m_outline.Count; j = i++) {
                    signed += (m_outline[j][0] + m_outline[i][0]) * (m_outline[j][1] - m_outline[i][1]);
                }
                for (int i = 0; i < m_outline.Count; i++) {
                    double[] a = m_outline[i], b = m_outline[(i + 1) % m_outline.Count];
                    double ex = b[0] - a[0], ey = b[1] - a[1], length = Math.Sqrt(ex * ex + ey * ey);
                    if (length <= 0.0) {
                        continue;
                    }
                    double s = Math.Max(0.0, Math.Min(1.0, ((p[0] - a[0]) * ex + (p[1] - a[1]) * ey) / (length * length)));
                    double du = p[0] - a[0] - s * ex, dv = p[1] - a[1] - s * ey, distance = Math.Sqrt(du * du + dv * dv);
                    if (distance < best) {
                        // signed > 0: a clockwise outline, whose inside lies right of each edge.
                        best = distance;
                        n = new[] { (signed > 0 ? ey : -ey) / length, (signed > 0 ? -ex : ex) / length, 0.0 };
                    }
                }
            }
            var result = new Vector3dClass();
            result.Create(n[0] * m_u[0] + n[1] * m_v[0] + n[2] * m_w[0], n[0] * m_u[1] + n[1] * m_v[1] + n[2] * m_w[1],
                n[0] * m_u[2] + n[1] * m_v[2] + n[2] * m_w[2]);
            normal = result;
            return true;
        }

        /// <summary>True when the plane lies across the extrusion (normal along w), with its place along w.</summary>
        internal bool IsAcross(IPlane plane, out double w)
        {
            double[] n = ToLocalDirection(plane.Normal.x, plane.Normal.y, plane.Normal.z);
            double length = Math.Sqrt(Dot(n, n));
            w = ToLocal(plane.PointOnPlane.x, plane.PointOnPlane.y, plane.PointOnPlane.z)[2];
            return length > 0 && Math.Abs(n[0]) / length <= 1e-9 && Math.Abs(n[1]) / length <= 1e-9;
        }

        /// <summary>Area of the outline.</summary>
        internal double OutlineArea()
        {
            double area = 0.0;
            for (int i = 0, j = m_outline.Count - 1; i < m_outline.Count; j = i++) {
                area += (m_outline[j][0] + m_outline[i][0]) * (m_outline[j][1] - m_outline[i][1]);
            }
            return Math.Abs(area) / 2.0;
        }

        /// <summary>Where a segment (local coordinates, in a plane across w) crosses the outline's edges, as fractions 0..1 of it.</summary>
        internal List<double> EdgeCrossings(double[][] segment)
        {
            double[] o = segment[0];
            double[] d = { segment[1][0] - o[0], segment[1][1] - o[1] };
            return EdgeHits(o, d).Where(t => t > 0.0 && t < 1.0).ToList();
        }

        /// <summary>
        /// The parameters t where the trace o + t · d in the (u, v) plane crosses an outline edge (edges parallel
        /// to it left out).
        /// </summary>
        IEnumerable<double> EdgeHits(double[] o, double[] d)
        {
            int count = m_outline.Count;
            for (int i = 0; i < count; i++) {
                double[] a = m_outline[i], b = m_outline[(i + 1) % count];
                double ex = b[0] - a[0], ey = b[1] - a[1];
                double denom = d[0] * ey - d[1] * ex;
                if (Math.Abs(denom) < 1e-12) {
                    continue;
                }
                double wx = a[0] - o[0], wy = a[1] - o[1];
                double s = (wx * d[1] - wy * d[0]) / denom;
                if (s >= -Tol && s <= 1.0 + Tol) {
                    yield return (wx * ey - wy * ex) / denom;
                }
            }
        }

        /// <summary>The segments (local coordinates) where a plane n·p = c (local) cuts the faces of the body.</summary>
        internal List<double[][]> CutSegments(IPlane plane)
        {
            double[] n = ToLocalDirection(plane.Normal.x, plane.Normal.y, plane.Normal.z);
            double[] p = ToLocal(plane.PointOnPlane.x, plane.PointOnPlane.y, plane.PointOnPlane.z);
            double length = Math.Sqrt(Dot(n, n));
            n = new[] { n[0] / length, n[1] / length, n[2] / length };
            double c = Dot(n, p);
            var segments = new List<double[][]>();
            int count = m_outline.Count;
            var faces = new List<double[][]>();
            for (int i = 0; i < count; i++) {
                double[] a = m_outline[i], b = m_outline[(i + 1) % count];
                faces.Add(new[] {
                    new[] { a[0], a[1], m_w0 }, new[] { b[0], b[1], m_w0 },
                    new[] { b[0], b[1], m_w1 }, new[] { a[0], a[1], m_w1 } });
            }
            foreach (double wc in new[] { m_w0, m_w1 }) {
                var cap = new double[count][];
                for (int i = 0; i < count; i++) {
                    cap[i] = new[] { m_outline[i][0], m_outline[i][1], wc };
                }
                faces.Add(cap);
            }
            foreach (double[][] face in faces) {
                CutFace(face, n, c, segments);
            }
            return segments;
        }

        /// <summary>Adds the segments where the plane cuts a plane polygon face (its edges when it lies in the plane).</summary>
        void CutFace(double[][] face, double[] n, double c, List<double[][]> segments)
        {
            int count = face.Length;
            var distance = new double[count];
            bool allIn = true;
            for (int i = 0; i < count; i++) {
                distance[i] = Dot(n, face[i]) - c;
                if (Math.Abs(distance[i]) > Tol) {
                    allIn = false;
                }
            }
            if (allIn) {
                for (int i = 0; i < count; i++) {
                    AddSegment(segments, face[i], face[(i + 1) % count]);
                }
                return;
            }
            // Crossing points of the face's boundary, ordered along the trace line.
            var points = new List<double[]>();
            for (int i = 0; i < count; i++) {
                double[] a = face[i], b = face[(i + 1) % count];
                double da = distance[i], db = distance[(i + 1) % count];
                bool aOn = Math.Abs(da) <= Tol, bOn = Math.Abs(db) <= Tol;
                if (aOn && bOn) {
                    AddSegment(segments, a, b);
                    continue;
                }
                if (aOn) {
                    points.Add(a);
                }
                else if (!bOn && (da < 0) != (db < 0)) {
                    double s = da / (da - db);
                    points.Add(new[] { a[0] + s * (b[0] - a[0]), a[1] + s * (b[1] - a[1]), a[2] + s * (b[2] - a[2]) });
                }
            }
            if (points.Count < 2) {
                return;
            }
            double[] first = points[0];
            double[] dir = null;
            foreach (double[] q in points) {
                double[] e = { q[0] - first[0], q[1] - first[1], q[2] - first[2] };
                if (Dot(e, e) > Tol * Tol) {
                    dir = e;
                    break;
                }
            }
            if (dir == null) {
                return;
            }
            points.Sort((q1, q2) => Dot(dir, q1).CompareTo(Dot(dir, q2)));
            // Keep the pieces of the trace whose middle lies inside the face.
            for (int i = 0; i + 1 < points.Count; i++) {
                double[] a = points[i], b = points[i + 1];
                double[] mid = { (a[0] + b[0]) / 2, (a[1] + b[1]) / 2, (a[2] + b[2]) / 2 };
                if (InFace(face, mid)) {
                    AddSegment(segments, a, b);
                }
            }
        }

        /// <summary>True when a point of a face's plane lies inside the face (a side rectangle or an end outline).</summary>
        bool InFace(double[][] face, double[] point)
        {
            if (face.Length == 4 && !(Math.Abs(face[0][2] - face[1][2]) <= Tol && Math.Abs(face[1][2] - face[2][2]) <= Tol)) {
                // A side face: within the edge and within W0..W1.
                return point[2] >= m_w0 - Tol && point[2] <= m_w1 + Tol;
            }
            return InOutline(point[0], point[1]);
        }

        internal static void AddSegment(List<double[][]> segments, double[] a, double[] b)
        {
            double[] e = { b[0] - a[0], b[1] - a[1], b[2] - a[2] };
            if (Dot(e, e) <= Tol * Tol) {
                return;
            }
            foreach (double[][] s in segments) {
                if ((Same(s[0], a) && Same(s[1], b)) || (Same(s[0], b) && Same(s[1], a))) {
                    return;
                }
            }
            segments.Add(new[] { a, b });
        }

        static bool Same(double[] a, double[] b)
        {
            return Math.Abs(a[0] - b[0]) <= Tol && Math.Abs(a[1] - b[1]) <= Tol && Math.Abs(a[2] - b[2]) <= Tol;
        }

        public ILineSeg3dArray intersectWithPlane(IPlane plane)
        {
            return Segments(CutSegments(plane));
        }

        /// <summary>Segments given in local coordinates, as model segments.</summary>
        internal ILineSeg3dArray Segments(List<double[][]> segments)
        {
            var result = new LineSeg3dArrayClass();
            foreach (double[][] s in segments) {
                result.Add(new LineSeg3dClass(ToModel(s[0][0], s[0][1], s[0][2]), ToModel(s[1][0], s[1][1], s[1][2])));
            }
            return result;
        }

        /// <summary>The closed outlines of the body's cut by a plane, chained from the cut segments.</summary>
        public IAugPolygonsArray OutlinesAtPlane(IPlane plane)
        {
            return Outlines(CutSegments(plane));
        }

        /// <summary>The closed outlines chained from segments given in local coordinates.</summary>
        internal IAugPolygonsArray Outlines(List<double[][]> segments)
        {
            var result = new AugPolygonsArrayClass();
            while (segments.Count > 0) {
                var loop = new List<double[]> { segments[0][0], segments[0][1] };
                segments.RemoveAt(0);
                bool extended = true;
                while (extended && !Same(loop[0], loop[loop.Count - 1])) {
                    extended = false;
                    for (int i = 0; i < segments.Count; i++) {
                        double[] end = loop[loop.Count - 1];
                        if (Same(segments[i][0], end)) {
                            loop.Add(segments[i][1]);
                        }
                        else if (Same(segments[i][1], end)) {
                            loop.Add(segments[i][0]);
                        }
                        else {
                            continue;
                        }
                        segments.RemoveAt(i);
                        extended = true;
                        break;
                    }
                }
                if (loop.Count > 3 && Same(loop[0], loop[loop.Count - 1])) {
                    var polygon = new AugPolygon3dClass();
                    for (int i = 0; i + 1 < loop.Count; i++) {
                        polygon.AppendVertex(ToModel(loop[i][0], loop[i][1], loop[i][2]));
                    }
                    result.Add(polygon);
                }
            }
            return result;
        }
    }
}
