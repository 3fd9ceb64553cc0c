// Stand-in for the CAD host's beam copes (notches at a beam end) and for its modeler's detailed body
// of a coped beam. A cope takes a rectangle off the top (the +Z side of the section) or the bottom
// of the section, from the beam's physical end over a length, to a depth. The detailed body is then
// the section along the system line in pieces: along each piece the section is the profile's outline
// clipped to the height the copes leave there. Intersections treat the pieces as one body: the faces
// between two pieces count only where the two sections differ.
using System;
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A body that also gives the closed outlines of its cut by a plane.</summary>
    internal interface IOutlinedBody : IAstModeler
    {
        IAugPolygonsArray OutlinesAtPlane(IPlane plane);
    }

    public sealed partial class PrismBody : IOutlinedBody
    {
    }

    /// <summary>A cope at one end of a beam.</summary>
    public partial class BeamCopeClass : IAstFeature
    {
        /// <summary>The stand-in's feature number of a cope (no caller reads it).</summary>
        public const int BeamCopeType = 207;

        public AstFeatureTypeValue Type => new AstFeatureTypeValue(BeamCopeType);

        public eBeamEnd BeamEnd { get; set; }

        /// <summary>True for a cope of the top (+Z side), false for the bottom.</summary>
        public bool Top { get; set; }

        /// <summary>Length along the beam from its physical end, in mm.</summary>
        public double Length { get; set; }

        /// <summary>Depth from the top or bottom of the section, in mm.</summary>
        public double Depth { get; set; }
    }

    public partial class BeamClass
    {
        /// <summary>Adds a cope at an end: the detailed body loses the top or bottom of its section over the length.</summary>
        public void AddCope(eBeamEnd end, bool top, double length, double depth)
        {
            Features.Add(new BeamCopeClass { BeamEnd = end, Top = top, Length = length, Depth = depth });
        }

        /// <summary>The detailed body (start and end along the system line after shortenings) with the copes taken off.</summary>
        IOutlinedBody CopedBody(double start, double end)
        {
            var copes = new List<BeamCopeClass>();
            foreach (object feature in Features) {
                if (feature is BeamCopeClass cope) {
                    copes.Add(cope);
                }
            }
            Axes(out IVector3d xAxis, out IVector3d yAxis, out IVector3d zAxis);
            List<double[]> outline = Profile.Outline();
            if (copes.Count == 0) {
                return new PrismBody(StartPoint, yAxis, zAxis, xAxis, outline, start, end);
            }
            // The places along the body where a cope begins or ends.
            var breaks = new List<double> { start, end };
            foreach (BeamCopeClass cope in copes) {
                double at = IsStart(cope.BeamEnd) ? start + cope.Length : end - cope.Length;
                breaks.Add(Math.Max(start, Math.Min(end, at)));
            }
            breaks.Sort();
            double half = Profile.Height / 2;
            var parts = new List<PrismBody>();
            for (int i = 0; i + 1 < breaks.Count; i++) {
                double w0 = breaks[i], w1 = breaks[i + 1];
                if (w1 - w0 <= 1e-6) {
                    continue;
                }
                double middle = (w0 + w1) / 2, low = -half, high = half;
                foreach (BeamCopeClass cope in copes) {
                    bool covers = IsStart(cope.BeamEnd) ? middle < start + cope.Length : middle > end - cope.Length;
                    if (covers && cope.Top) {
                        high = Math.Min(high, half - cope.Depth);
                    } else if (covers) {
                        low = Math.Max(low, -half + cope.Depth);
                    }
                }
                List<double[]> clipped = ClipToBand(outline, low, high);
                if (clipped.Count >= 3) {
                    parts.Add(new PrismBody(StartPoint, yAxis, zAxis, xAxis, clipped, w0, w1));
                }
            }
            return new PiecewiseBody(parts);
        }

        /// <summary>The part of a closed outline (x, y pairs) between two heights y (Sutherland-Hodgman, one band).</summary>
        internal static List<double[]> ClipToBand(List<double[]> outline, double low, double high)
        {
            List<double[]> kept = ClipHalf(outline, p => p[1] - low, low);
            kept = ClipHalf(kept, p => high - p[1], high);
            var result = new List<double[]>();
            foreach (double[] p in kept) {
                double[] last = result.Count > 0 ? result[result.Count - 1] : null;
                if (last == null || Math.Abs(last[0] - p[0]) > 1e-9 || Math.Abs(last[1] - p[1]) > 1e-9) {
                    result.Add(p);
                }
            }
            if (result.Count > 1 && Math.Abs(result[0][0] - result[result.Count - 1][0]) <= 1e-9 && Math.Abs(result[0][1] - result[result.Count - 1][1]) <= 1e-9) {
                result.RemoveAt(result.Count - 1);
            }
            return result;
        }

        /// <summary>Keeps the part of the outline where inside(p) ≥ 0; the cut runs along y = level.</summary>
        static List<double[]> ClipHalf(List<double[]> outline, Func<double[], double> inside, double level)
        {
            var result = new List<double[]>();
            for (int i = 0; i < outline.Count; i++) {
                double[] a = outline[i], b = outline[(i + 1) % outline.Count];
                double da = inside(a), db = inside(b);
                if (da >= 0) {
                    result.Add(a);
                }
                if ((da >= 0) != (db >= 0)) {
                    double s = (level - a[1]) / (b[1] - a[1]);
                    result.Add(new[] { a[0] + s * (b[0] - a[0]), level });
                }
            }
            return result;
        }
    }

    /// <summary>Prisms of the same frame, one after another along w, as one body.</summary>
    public sealed class PiecewiseBody : IOutlinedBody
    {
        const double Tol = 1e-6;
        readonly List<PrismBody> m_parts;

        public PiecewiseBody(List<PrismBody> parts)
        {
            m_parts = parts;
        }

        /// <summary>The spans of the line inside each piece, merged where they meet; their ends are the crossings.</summary>
        public IPoint3dArray intersectWithLine(ILine3d line)
        {
            var spans = new List<double[]>();
            foreach (PrismBody part in m_parts) {
                List<double> t = part.LineParameters(line);
                for (int i = 0; i < t.Count; i += 2) {
                    spans.Add(new[] { t[i], i + 1 < t.Count ? t[i + 1] : t[i] });
                }
            }
            spans.Sort((a, b) => a[0].CompareTo(b[0]));
            var merged = new List<double[]>();
            foreach (double[] span in spans) {
                if (merged.Count > 0 && span[0] <= merged[merged.Count - 1][1] + Tol) {
                    merged[merged.Count - 1][1] = Math.Max(merged[merged.Count - 1][1], span[1]);
                } else {
                    merged.Add(new[] { span[0], span[1] });
                }
            }
            var result = new DSCGEOMCOMLib.Point3dArrayClass();
            foreach (double[] span in merged) {
                result.Add(PrismBody.PointOnLine(line, span[0]));
                if (span[1] - span[0] > Tol) {
                    result.Add(PrismBody.PointOnLine(line, span[1]));
                }
            }
            return result;
        }

        public ILineSeg3dArray intersectWithPlane(IPlane plane)
        {
            return m_parts[0].Segments(CutSegments(plane));
        }

        public IAugPolygonsArray OutlinesAtPlane(IPlane plane)
        {
            return m_parts[0].Outlines(CutSegments(plane));
        }

        /// <summary>
        /// The pieces' cut segments (local coordinates). A segment on the face between two pieces is
        /// split where it crosses either section's edge, and a piece of it is kept only where it lies
        /// inside one of the two sections.
        /// </summary>
        List<double[][]> CutSegments(IPlane plane)
        {
            // A plane right on the face between two pieces cuts the larger section (which holds the other).
            if (m_parts[0].IsAcross(plane, out double across)) {
                for (int j = 0; j + 1 < m_parts.Count; j++) {
                    if (Math.Abs(m_parts[j].W1 - across) <= Tol) {
                        PrismBody larger = m_parts[j].OutlineArea() >= m_parts[j + 1].OutlineArea() ? m_parts[j] : m_parts[j + 1];
                        return larger.CutSegments(plane);
                    }
                }
            }
            var result = new List<double[][]>();
            for (int k = 0; k < m_parts.Count; k++) {
                foreach (double[][] segment in m_parts[k].CutSegments(plane)) {
                    int joint = -1;
                    for (int j = 0; j + 1 < m_parts.Count; j++) {
                        double w = m_parts[j].W1;
                        if (Math.Abs(segment[0][2] - w) <= Tol && Math.Abs(segment[1][2] - w) <= Tol) {
                            joint = j;
                        }
                    }
                    if (joint < 0) {
                        PrismBody.AddSegment(result, segment[0], segment[1]);
                        continue;
                    }
                    PrismBody before = m_parts[joint], after = m_parts[joint + 1];
                    List<double> cuts = new List<double> { 0.0, 1.0 };
                    cuts.AddRange(before.EdgeCrossings(segment));
                    cuts.AddRange(after.EdgeCrossings(segment));
                    cuts.Sort();
                    for (int i = 0; i + 1 < cuts.Count; i++) {
                        double s0 = cuts[i], s1 = cuts[i + 1];
                        if (s1 - s0 <= 1e-9) {
                            continue;
                        }
                        double sm = (s0 + s1) / 2;
                        double u = segment[0][0] + sm * (segment[1][0] - segment[0][0]);
                        double v = segment[0][1] + sm * (segment[1][1] - segment[0][1]);
                        if (before.InOutline(u, v) != after.InOutline(u, v)) {
                            PrismBody.AddSegment(result, Lerp(segment, s0), Lerp(segment, s1));
                        }
                    }
                }
            }
            return result;
        }

        static double[] Lerp(double[][] segment, double s)
        {
            return new[] {
                segment[0][0] + s * (segment[1][0] - segment[0][0]),
                segment[0][1] + s * (segment[1][1] - segment[0][1]),
                segment[0][2] + s * (segment[1][2] - segment[0][2]) };
        }
    }
}
