// Stand-in for the CAD host's profile objects (AstSTEELAUTOMATIONLib.IProfType and its DSTV gauge
// values): the dimensions of a section read from the stand-in's catalogue stubs/data/profiles.tsv
// (AISC shapes, inches there, mm here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NAHostStubs;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A profile (section) of a beam.</summary>
    public partial interface IProfType
    {
        double getGeometricalData(eProfCommonData data);
        /// <summary>The section-shape code (W, C, L, R, O, ...).</summary>
        void getSectionShape(out string shape);
        /// <summary>The section's catalogue type, its name and its shape code.</summary>
        void getSectionClass(out string type, out string name, out string shape);
        IProfTypeDSTVValues getDSTVValues();
        IAugPolygon3d getOuterAugPolygon(bool closed, double tolerance, bool withFillets = false, bool withDraftLines = false);
        IPoint3dArray getDraftLines();
    }

    /// <summary>The gauge lines of a profile: W1 on the first flange or leg, W3 on the second (0 when none).</summary>
    public partial interface IProfTypeDSTVValues
    {
        double W1 { get; }
        double W3 { get; }
    }

    public partial class ProfTypeDSTVValuesClass : IProfTypeDSTVValues
    {
        public double W1 { get; set; }
        public double W3 { get; set; }
    }

    /// <summary>One profile of the catalogue, in mm and mm².</summary>
    public partial class ProfTypeData : IProfType
    {
        /// <summary>Catalogue type (W, C, L, HSS ...).</summary>
        public string Type { get; set; } = "";
        /// <summary>Section name, e.g. W14X90.</summary>
        public string Name { get; set; } = "";
        /// <summary>Section-shape code.</summary>
        public string Shape { get; set; } = "";
        /// <summary>Depth (angle: leg along the height).</summary>
        public double Height { get; set; }
        /// <summary>Flange width (angle: other leg).</summary>
        public double Width { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        /// <summary>Design k distance; 0 when the catalogue gives none.</summary>
        public double K { get; set; }
        /// <summary>Area; 0 when the catalogue gives none.</summary>
        public double Area { get; set; }
        /// <summary>Workable gauge on the first flange or leg; 0 when none.</summary>
        public double Gauge1 { get; set; }
        /// <summary>Workable gauge on the second leg; 0 when none.</summary>
        public double Gauge2 { get; set; }

        /// <summary>A section value by its canonical number (the files' other names for it carry the same number).</summary>
        public double getGeometricalData(eProfCommonData data)
        {
            switch ((int)data) {
            case (int)eProfCommonData.kProfHeight:
                return Height;
            case (int)eProfCommonData.kWidth:
                return Width;
            case (int)eProfCommonData.kFlange:
                return FlangeThickness;
            case (int)eProfCommonData.kWeb:
                return WebThickness;
            default:
                throw new ArgumentException("No profile value for " + data);
            }
        }

        public void getSectionShape(out string shape)
        {
            shape = Shape;
        }

        public void getSectionClass(out string type, out string name, out string shape)
        {
            type = Type;
            name = Name;
            shape = Shape;
        }

        public IProfTypeDSTVValues getDSTVValues()
        {
            return new ProfTypeDSTVValuesClass { W1 = Gauge1, W3 = Gauge2 };
        }

        /// <summary>
        /// The outline of the section as (x, y) pairs: x across the width, y along the height, centred
        /// on the middle of the section's bounding box (a channel's web and an angle's vertical leg on
        /// the -x side, an angle's other leg at the bottom; a round section as 32 sides).
        /// </summary>
        internal List<double[]> Outline()
        {
            double b = Width / 2, d = Height / 2, tw = WebThickness, tf = FlangeThickness;
            var points = new List<double[]>();
            switch (Shape) {
            case "W":
                points.AddRange(new[] {
                    new[] { -b, -d }, new[] { b, -d }, new[] { b, -d + tf }, new[] { tw / 2, -d + tf },
                    new[] { tw / 2, d - tf }, new[] { b, d - tf }, new[] { b, d }, new[] { -b, d },
                    new[] { -b, d - tf }, new[] { -tw / 2, d - tf }, new[] { -tw / 2, -d + tf }, new[] { -b, -d + tf } });
                break;
            case "C":
                points.AddRange(new[] {
                    new[] { -b, -d }, new[] { b, -d }, new[] { b, -d + tf }, new[] { -b + tw, -d + tf },
                    new[] { -b + tw, d - tf }, new[] { b, d - tf }, new[] { b, d }, new[] { -b, d } });
                break;
            case "L":
                points.AddRange(new[] {
                    new[] { -b, -d }, new[] { b, -d }, new[] { b, -d + tf }, new[] { -b + tw, -d + tf },
                    new[] { -b + tw, d }, new[] { -b, d } });
                break;
            case "O":
                for (int i = 0; i < 32; i++) {
                    double angle = 2 * Math.PI * i / 32;
                    points.Add(new[] { d * Math.Cos(angle), d * Math.Sin(angle) });
                }
                break;
            default:
                points.AddRange(new[] { new[] { -b, -d }, new[] { b, -d }, new[] { b, d }, new[] { -b, d } });
                break;
            }
            return points;
        }

        /// <summary>The outer outline of the section in its XY plane (see Outline).</summary>
        public IAugPolygon3d getOuterAugPolygon(bool closed, double tolerance, bool withFillets = false, bool withDraftLines = false)
        {
            var polygon = new DSCGEOMCOMLib.AugPolygon3dClass();
            foreach (double[] point in Outline()) {
                var vertex = new DSCGEOMCOMLib.Point3dClass();
                vertex.Create(point[0], point[1], 0.0);
                polygon.AppendVertex(vertex);
            }
            return polygon;
        }

        /// <summary>
        /// The profile's draft lines (points of the section in its XY plane). The stand-in's catalogue
        /// holds none, so the array is empty and callers measure gauges from the section's corners.
        /// </summary>
        public IPoint3dArray getDraftLines()
        {
            return new DSCGEOMCOMLib.Point3dArrayClass();
        }
    }

    /// <summary>The stand-in's profile catalogue (stubs/data/profiles.tsv).</summary>
    public static class ProfileCatalogue
    {
        const double Inch = 25.4;
        static Dictionary<string, ProfTypeData> s_profiles;

        /// <summary>The profile of a section name (e.g. W14X90); the type is not needed, names are unique.</summary>
        public static ProfTypeData Find(string type, string name)
        {
            if (s_profiles == null) {
                s_profiles = Load();
            }
            if (!s_profiles.TryGetValue(Normalize(name), out ProfTypeData profile)) {
                throw new ArgumentException("The profile catalogue has no section " + name + (string.IsNullOrEmpty(type) ? "" : " (" + type + ")"));
            }
            return new ProfTypeData {
                Type = profile.Type, Name = profile.Name, Shape = profile.Shape, Height = profile.Height, Width = profile.Width,
                WebThickness = profile.WebThickness, FlangeThickness = profile.FlangeThickness, K = profile.K, Area = profile.Area,
                Gauge1 = profile.Gauge1, Gauge2 = profile.Gauge2
            };
        }

        static string Normalize(string name)
        {
            return (name ?? "").Replace(" ", "").ToUpperInvariant();
        }

        static Dictionary<string, ProfTypeData> Load()
        {
            var profiles = new Dictionary<string, ProfTypeData>();
            foreach (string line in File.ReadAllLines(StubData.PathOf("profiles.tsv"))) {
                if (line.StartsWith("#") || line.StartsWith("type\t") || line.Trim().Length == 0) {
                    continue;
                }
                string[] c = line.Split('\t');
                var profile = new ProfTypeData {
                    Type = c[0], Name = c[1], Shape = c[2],
                    Height = Cell(c, 3) * Inch, Width = Cell(c, 4) * Inch,
                    WebThickness = Cell(c, 5) * Inch, FlangeThickness = Cell(c, 6) * Inch,
                    K = Cell(c, 7) * Inch, Area = Cell(c, 8) * Inch * Inch,
                    Gauge1 = Cell(c, 9) * Inch, Gauge2 = Cell(c, 10) * Inch
                };
                profiles[Normalize(profile.Name)] = profile;
            }
            return profiles;
        }

        static double Cell(string[] cells, int index)
        {
            if (index >= cells.Length || cells[index].Trim().Length == 0) {
                return 0.0;
            }
            return double.Parse(cells[index], CultureInfo.InvariantCulture);
        }
    }
}
