// Stand-in for the support library JointDesignUtils: the section data of a member (ProfileData), its
// material, and the section properties the checks need (area, elastic and plastic section moduli, the
// net elastic section modulus of a coped beam: ElasticModulus), computed from the catalogue dimensions
// of the member's profile (the section as rectangles, with the root fillets of rolled I-shapes).
using System;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    /// <summary>A member's section: dimensions in mm, the shape code the checks test, its material.</summary>
    public class ProfileData
    {
        public ProfileData()
        {
            SectionShape = string.Empty;
            Material = new Material();
        }

        public ProfileData(IBeam beam)
        {
            SectionProperties section = SectionProperties.Of(beam);
            H = section.H;
            W = section.B;
            tw = section.tw;
            tf = section.tf;
            k = section.k;
            R = Math.Max(0.0, section.k - section.tf);
            SectionalArea = section.A;
            SectionShape = section.Shape;
            WidthThicknessRatio = section.FlangeWidthThickness * tf;
            Material = new Material(beam.Material);
        }

        /// <summary>The section of the member; the point (where the data is taken) does not change a prismatic member's section.</summary>
        public ProfileData(IBeam beam, IPoint3d point) : this(beam)
        {
        }

        /// <summary>Depth.</summary>
        public double H { get; set; }
        /// <summary>Flange width.</summary>
        public double W { get; set; }
        public double tw { get; set; }
        public double tf { get; set; }
        /// <summary>Root fillet radius (k − tf).</summary>
        public double R { get; set; }
        /// <summary>Distance from the outer face of the flange to the web toe of the fillet.</summary>
        public double k { get; set; }
        public double SectionalArea { get; set; }
        /// <summary>
        /// The width b of the flange's width-to-thickness ratio (half the flange width of an I-shape), in mm: the
        /// caller takes the ratio as WidthThicknessRatio / tf (ProfileStrengthCheck.cs:54).
        /// </summary>
        public double WidthThicknessRatio { get; set; }
        /// <summary>I (I-shape), T (tee), U (channel), L (angle), R (rectangular tube), O (round tube).</summary>
        public string SectionShape { get; set; }
        public Material Material { get; set; }
    }

    /// <summary>Net section modulus of a coped beam.</summary>
    public class ElasticModulus
    {
        /// <summary>
        /// Elastic section modulus, mm³, of the beam's section left by a top cope and a bottom cope of the given
        /// depths (0 for none), about its own centroid; the point (where the cope is) does not change it.
        /// </summary>
        public static double GetElasticModulus(IBeam beam, double topCopeDepth, double bottomCopeDepth, IPoint3d point)
        {
            SectionProperties section = SectionProperties.Of(beam);
            return SectionProperties.Compute(section.Clip(Math.Max(0.0, bottomCopeDepth), section.H - Math.Max(0.0, topCopeDepth))).Sx;
        }
    }

    /// <summary>The section of a member as rectangles across its height, and its properties.</summary>
    internal class SectionProperties
    {
        /// <summary>A rectangle of the section: from y0 to y1 (height direction, from the bottom) and its width.</summary>
        internal struct Strip
        {
            public double Y0, Y1, Width;

            public Strip(double y0, double y1, double width)
            {
                Y0 = y0;
                Y1 = y1;
                Width = width;
            }
        }

        public string Shape = string.Empty;
        public double H, B, tw, tf, k;
        public double A, Ix, Sx, Zx;
        /// <summary>Clear web height for shear (h of AISC 360 G2).</summary>
        public double h;
        /// <summary>Web area for shear.</summary>
        public double Aw;
        public bool IsRolledI;
        public double FlangeWidthThickness;
        public List<Strip> Strips = new List<Strip>();

        /// <summary>The section of a member's profile.</summary>
        public static SectionProperties Of(IBeam beam)
        {
            IProfType profile = beam.getProfType();
            profile.getSectionShape(out string code);
            SectionProperties s = new SectionProperties {
                H = profile.getGeometricalData(eProfCommonData.kProfHeight),
                B = profile.getGeometricalData(eProfCommonData.kWidth),
                tw = profile.getGeometricalData(eProfCommonData.kWeb),
                tf = profile.getGeometricalData(eProfCommonData.kFlange)
            };
            ProfTypeData data = profile as ProfTypeData;
            double catalogueArea = data == null ? 0.0 : data.Area;
            s.k = data != null && data.K > 0 ? data.K : s.tf;
            switch ((code ?? string.Empty).ToUpperInvariant()) {
                case "W": case "I": case "S": case "HP": case "M":
                    s.Shape = "I";
                    s.IsRolledI = true;
                    s.Strips.Add(new Strip(0, s.tf, s.B));
                    s.Strips.Add(new Strip(s.tf, s.H - s.tf, s.tw));
                    s.Strips.Add(new Strip(s.H - s.tf, s.H, s.B));
                    s.AddFillets();
                    s.h = s.H - 2.0 * s.k;
                    s.Aw = s.H * s.tw;
                    s.FlangeWidthThickness = s.B / (2.0 * s.tf);
                    break;
                case "C": case "MC": case "U":
                    s.Shape = "U";
                    s.Strips.Add(new Strip(0, s.tf, s.B));
                    s.Strips.Add(new Strip(s.tf, s.H - s.tf, s.tw));
                    s.Strips.Add(new Strip(s.H - s.tf, s.H, s.B));
                    s.h = s.H - 2.0 * s.k;
                    s.Aw = s.H * s.tw;
                    s.FlangeWidthThickness = s.B / s.tf;
                    break;
                case "T": case "WT": case "MT": case "ST":
                    s.Shape = "T";
                    s.Strips.Add(new Strip(0, s.H - s.tf, s.tw));
                    s.Strips.Add(new Strip(s.H - s.tf, s.H, s.B));
                    s.h = s.H - s.k;
                    s.Aw = s.H * s.tw;
                    s.FlangeWidthThickness = s.B / (2.0 * s.tf);
                    break;
                case "L":
                    s.Shape = "L";
                    double t = s.tf > 0 ? s.tf : s.tw;
                    s.Strips.Add(new Strip(0, t, s.B));
                    s.Strips.Add(new Strip(t, s.H, t));
                    s.h = s.H;
                    s.Aw = s.H * t;
                    s.FlangeWidthThickness = s.B / t;
                    break;
                case "R":
                    s.Shape = "R";
                    double tr = s.tw > 0 ? s.tw : s.tf;
                    s.Strips.Add(new Strip(0, tr, s.B));
                    s.Strips.Add(new Strip(tr, s.H - tr, 2.0 * tr));
                    s.Strips.Add(new Strip(s.H - tr, s.H, s.B));
                    s.h = s.H - 3.0 * tr;
                    s.Aw = 2.0 * s.h * tr;
                    s.FlangeWidthThickness = (s.B - 3.0 * tr) / tr;
                    break;
                case "O":
                    s.Shape = "O";
                    double to = s.tw > 0 ? s.tw : s.tf;
                    double ro = s.H / 2.0, ri = ro - to;
                    const int n = 400;
                    for (int i = 0; i < n; i++) {
                        double y0 = s.H * i / n, y1 = s.H * (i + 1) / n, y = (y0 + y1) / 2.0 - ro;
                        double outer = Math.Sqrt(Math.Max(0.0, ro * ro - y * y));
                        double inner = Math.Sqrt(Math.Max(0.0, ri * ri - y * y));
                        s.Strips.Add(new Strip(y0, y1, 2.0 * (outer - inner)));
                    }
                    s.h = s.H;
                    s.FlangeWidthThickness = to > 0 ? s.H / to : 0.0;
                    break;
                default:
                    s.Shape = code ?? string.Empty;
                    s.Strips.Add(new Strip(0, s.H, s.B));
                    s.h = s.H;
                    s.Aw = s.H * s.B;
                    s.FlangeWidthThickness = s.tf > 0 ? s.B / s.tf : 0.0;
                    break;
            }
            SectionProperties computed = Compute(s.Strips);
            s.A = catalogueArea > 0 ? catalogueArea : computed.A;
            s.Ix = computed.Ix;
            s.Sx = computed.Sx;
            s.Zx = computed.Zx;
            if (s.Shape == "O") {
                s.Aw = s.A / 2.0;
            }
            return s;
        }

        /// <summary>
        /// The four root fillets of a rolled I-shape (radius k − tf, where the web meets the flanges), as thin
        /// strips; with them the section's A, Ix, Sx and Zx come out as the AISC tables give them.
        /// </summary>
        void AddFillets()
        {
            double r = k - tf;
            if (r <= 0) {
                return;
            }
            const int n = 20;
            for (int i = 0; i < n; i++) {
                double s0 = r * i / n, s1 = r * (i + 1) / n, s = (s0 + s1) / 2.0;
                // The fillet's width beside the web at a distance s from the flange, on both sides of the web.
                double width = 2.0 * (r - Math.Sqrt(Math.Max(0.0, r * r - (r - s) * (r - s))));
                Strips.Add(new Strip(tf + s0, tf + s1, width));
                Strips.Add(new Strip(H - tf - s1, H - tf - s0, width));
            }
        }

        /// <summary>The strips of the section cut to the height range [bottom, top].</summary>
        public List<Strip> Clip(double bottom, double top)
        {
            List<Strip> clipped = new List<Strip>();
            foreach (Strip strip in Strips) {
                double y0 = Math.Max(strip.Y0, bottom), y1 = Math.Min(strip.Y1, top);
                if (y1 > y0) {
                    clipped.Add(new Strip(y0, y1, strip.Width));
                }
            }
            return clipped;
        }

        /// <summary>Area, second moment, elastic and plastic section moduli about the horizontal centroidal axis.</summary>
        public static SectionProperties Compute(List<Strip> strips)
        {
            SectionProperties s = new SectionProperties();
            s.A = strips.Sum(r => r.Width * (r.Y1 - r.Y0));
            if (s.A <= 0) {
                return s;
            }
            double yc = strips.Sum(r => r.Width * (r.Y1 - r.Y0) * (r.Y0 + r.Y1) / 2.0) / s.A;
            s.Ix = strips.Sum(r => r.Width * Math.Pow(r.Y1 - r.Y0, 3) / 12.0 + r.Width * (r.Y1 - r.Y0) * Math.Pow((r.Y0 + r.Y1) / 2.0 - yc, 2));
            double yMin = strips.Min(r => r.Y0), yMax = strips.Max(r => r.Y1);
            double c = Math.Max(yc - yMin, yMax - yc);
            s.Sx = c > 0 ? s.Ix / c : 0.0;
            // Plastic neutral axis: equal areas above and below.
            double lo = yMin, hi = yMax;
            for (int i = 0; i < 100; i++) {
                double mid = (lo + hi) / 2.0;
                double below = strips.Sum(r => r.Width * Math.Max(0.0, Math.Min(r.Y1, mid) - r.Y0));
                if (below < s.A / 2.0) {
                    lo = mid;
                } else {
                    hi = mid;
                }
            }
            double yp = (lo + hi) / 2.0;
            s.Zx = strips.Sum(r => FirstMoment(r, yp));
            return s;
        }

        /// <summary>∫ |y − yp| dA over a strip.</summary>
        static double FirstMoment(Strip r, double yp)
        {
            double a = r.Y0 - yp, b = r.Y1 - yp;
            if (a >= 0 || b <= 0) {
                return r.Width * Math.Abs(b * b - a * a) / 2.0;
            }
            return r.Width * (a * a + b * b) / 2.0;
        }
    }
}
