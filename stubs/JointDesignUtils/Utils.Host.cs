// Stand-in for the support library JointDesignUtils: the Utils helpers that work on the joint's objects
// (module data, loading cases, beams and their sections, points and vectors).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace JointDesignUtils
{
    public partial class Utils
    {
        /// <summary>
        /// The module's data of that key on the joint, converted to the type of the default; when the joint holds
        /// none yet, the default is stored and returned.
        /// </summary>
        public static dynamic GetOrInitJointNSAModuleSpecificData(IStressModuleJoint joint, object module, string key, object dflt)
        {
            object value;
            try {
                value = joint.GetJointNSAModuleSpecificData(module, key);
            } catch (Exception) {
                joint.SetJointNSAModuleSpecificData(module, dflt, key);
                return dflt;
            }
            return ConvertLike(value, dflt);
        }

        /// <summary>The configuration of the joint-design calculation (node type 1).</summary>
        public static void getConfigurationData(out string weldElectrode, out int naStandard, out int defaultUniformLoad, out int uflType, out int momentType, out int boltCheckMethod)
        {
            AstorJointsCalculation.Instance.getConfigurationData(1, out weldElectrode, out naStandard, out defaultUniformLoad, out uflType, out momentType, out boltCheckMethod);
        }

        #region loading cases

        /// <summary>Name of the simple loads page's case of a member ("SimpleMaxTorsor", "SimpleMaxTorsor2", ...).</summary>
        static string SimpleCaseName(int memberIndex)
        {
            return memberIndex >= 2 ? "SimpleMaxTorsor" + memberIndex.ToString(CultureInfo.InvariantCulture) : "SimpleMaxTorsor";
        }

        /// <summary>
        /// The efforts of the joint's loading cases on a member, one entry per case: M (N·m), P (axial, N),
        /// V (shear, N) and the case names. With the simple loads page (detailed false) the one case is the
        /// page's row of the member (SimpleMaxTorsor, SimpleMaxTorsor2, ...; the first row when the member has
        /// none of its own); otherwise every other case. An effort is named M, N (or P) or V (or T), followed by
        /// the input index of the member it acts on when the case loads several members; unnamed efforts are
        /// taken in the order M, N, V.
        /// </summary>
        public static void computeTheEfforts(IStressModuleJoint joint, IJointLoadingCases cases, bool detailed, out double[] M, out double[] P, out double[] V, out string[] names, int memberIndex)
        {
            List<IJointLoadingCase> chosen = new List<IJointLoadingCase>();
            int count = cases == null ? 0 : cases.Count;
            if (!detailed) {
                IJointLoadingCase simple = null;
                for (int i = 0; i < count; i++) {
                    if (cases[i].Name == SimpleCaseName(memberIndex)) {
                        simple = cases[i];
                    }
                }
                for (int i = 0; i < count && simple == null; i++) {
                    if (cases[i].Name == SimpleCaseName(0)) {
                        simple = cases[i];
                    }
                }
                if (simple != null) {
                    chosen.Add(simple);
                }
            } else {
                for (int i = 0; i < count; i++) {
                    if (!(cases[i].Name ?? string.Empty).StartsWith("SimpleMaxTorsor", StringComparison.Ordinal)) {
                        chosen.Add(cases[i]);
                    }
                }
            }
            M = new double[chosen.Count];
            P = new double[chosen.Count];
            V = new double[chosen.Count];
            names = new string[chosen.Count];
            for (int i = 0; i < chosen.Count; i++) {
                names[i] = chosen[i].Name;
                EffortsOn(chosen[i].JointEfforts, memberIndex, out M[i], out P[i], out V[i]);
            }
        }

        /// <summary>The first loading case's efforts on a member (zeros when there is none).</summary>
        public static void computeTheEfforts(IStressModuleJoint joint, IJointLoadingCases cases, bool detailed, ref double M, ref double P, ref double V, int memberIndex)
        {
            computeTheEfforts(joint, cases, detailed, out double[] m, out double[] p, out double[] v, out string[] names, memberIndex);
            if (names.Length > 0) {
                M = m[0];
                P = p[0];
                V = v[0];
            }
        }

        static void EffortsOn(JointEfforts efforts, int memberIndex, out double M, out double P, out double V)
        {
            M = P = V = 0.0;
            if (efforts == null) {
                return;
            }
            bool anyIndexed = false;
            for (int i = 0; i < efforts.Count; i++) {
                SplitEffortName(efforts[i].Name, out string _, out int index);
                anyIndexed |= index >= 0;
            }
            int positional = 0;
            for (int i = 0; i < efforts.Count; i++) {
                SplitEffortName(efforts[i].Name, out string kind, out int index);
                if (anyIndexed && index >= 0 && index != memberIndex) {
                    continue;
                }
                if (kind.Length == 0) {
                    kind = positional == 0 ? "M" : positional == 1 ? "N" : positional == 2 ? "V" : string.Empty;
                    positional++;
                }
                switch (kind) {
                    case "M": M = efforts[i].Value; break;
                    case "N": case "P": P = efforts[i].Value; break;
                    case "V": case "T": V = efforts[i].Value; break;
                }
            }
        }

        static void SplitEffortName(string name, out string kind, out int index)
        {
            string s = (name ?? string.Empty).Trim().ToUpperInvariant();
            kind = new string(s.TakeWhile(char.IsLetter).ToArray());
            string digits = new string(s.Skip(kind.Length).Where(char.IsDigit).ToArray());
            index = digits.Length > 0 ? int.Parse(digits, CultureInfo.InvariantCulture) : -1;
        }

        /// <summary>
        /// Stores the simple loads page's row of a module as its loading case (M, N, T in that order), replacing
        /// the case of the same name.
        /// </summary>
        public static void writeJointSimpleMaxTorsorValues(INodeStressAppModule module, double M, double N, double T, string caseName)
        {
            StressModuleJoint joint = module.Joint;
            JointLoadingCase loadingCase = joint.CreateJointLoadingCase();
            JointEfforts efforts = joint.CreateJointEfforts();
            foreach (double value in new[] { M, N, T }) {
                JointEffort effort = joint.CreateJointEffort();
                effort.Value = value;
                efforts.Add(effort);
            }
            loadingCase.Name = caseName;
            loadingCase.JointEfforts = efforts;
            if (joint.GetJointNSAModuleLoadingCases(module) is JointLoadingCasesClass cases) {
                cases.Cases.RemoveAll(c => c.Name == caseName);
                cases.Add(loadingCase);
            }
        }

        /// <summary>
        /// The simple loads page's values of a row when the joint's loads are detailed: the largest moment, axial
        /// force and shear (by size, with their signs) that the joint's detailed loading cases put on the row's
        /// member (its input index; the row's number when it is no input of the joint). Zeros without a case.
        /// </summary>
        public static void ComputeSimpleMaxTorsorsValues(INodeStressAppModule module, IBeam secBeam, int rowIndex, ref double M, ref double N, ref double T)
        {
            if (secBeam == null) {
                return;
            }
            int member = rowIndex;
            for (int i = 0; i < module.Joint.InputObjects.Count; i++) {
                if (ReferenceEquals(module.Joint.InputObjects[i], secBeam)) {
                    member = i;
                }
            }
            computeTheEfforts(module.Joint, module.Joint.GetJointNSAModuleLoadingCases(module), true, out double[] m, out double[] p, out double[] v, out string[] _, member);
            M = Largest(m);
            N = Largest(p);
            T = Largest(v);
        }

        static double Largest(double[] values)
        {
            return values.Length == 0 ? 0.0 : values.OrderByDescending(Math.Abs).First();
        }

        #endregion

        #region beam capacities

        /// <summary>
        /// AISC uniform-load values of the secondary beam over its length L (braced against lateral-torsional
        /// buckling): the end reactions of the largest uniform load its design flexural strength allows, with
        /// the plastic moment Fy·Zx (TRPlastic) and the yield moment Fy·Sx (TRElastic), both W/2 with
        /// W = 8·M/L; the design shear strength (VR, AISC 360 G2.1); the design plastic and yield moments (N·m);
        /// and the design tensile yield strength Fy·Ag (N). LRFD applies φ, ASD divides by Ω.
        /// </summary>
        public static void getBeamUniformLoadEffort(IBeam mainBeam, IBeam secBeam, NAStandard standard, out double TRPlastic, out double TRElastic, out double VR, out double MPlastic, out double MElastic, out double axialStrength)
        {
            IBeam beam = secBeam ?? mainBeam;
            SectionProperties section = SectionProperties.Of(beam);
            Material material = new Material(beam.Material);
            bool lrfd = (int)standard == (int)NAStandard.LRFD;
            double length = beam.StartPoint.DistanceTo(beam.EndPoint);

            double flexure = lrfd ? 0.9 : 1.0 / 1.67;
            double mp = flexure * material.Fy * section.Zx;     // N·mm
            double my = flexure * material.Fy * section.Sx;
            double wPlastic = length > 0 ? 8.0 * mp / length : 0.0;
            double wElastic = length > 0 ? 8.0 * my / length : 0.0;
            TRPlastic = wPlastic / 2.0;
            TRElastic = wElastic / 2.0;

            // Shear (G2.1): rolled I-shapes with h/tw ≤ 2.24 √(E/Fy) take φv = 1.0 (Ωv = 1.5) and Cv1 = 1.
            double hOverTw = section.tw > 0 ? section.h / section.tw : 0.0;
            double phi, omega, cv1;
            if (section.IsRolledI && hOverTw <= 2.24 * Math.Sqrt(material.E / material.Fy)) {
                phi = 1.0; omega = 1.5; cv1 = 1.0;
            } else {
                phi = 0.9; omega = 1.67;
                double kv = 5.34;
                double limit = 1.10 * Math.Sqrt(kv * material.E / material.Fy);
                cv1 = hOverTw <= limit || hOverTw <= 0 ? 1.0 : limit / hOverTw;
            }
            double vn = 0.6 * material.Fy * section.Aw * cv1;
            VR = lrfd ? phi * vn : vn / omega;

            MPlastic = mp / 1000.0;
            MElastic = my / 1000.0;
            axialStrength = lrfd ? 0.9 * material.Fy * section.A : material.Fy * section.A / 1.67;
        }

        #endregion

        #region points and vectors

        static IPoint3d NewPoint(double x, double y, double z)
        {
            IPoint3d p = new DSCGEOMCOMLib.Point3dClass();
            p.Create(x, y, z);
            return p;
        }

        static IVector3d NewVector(double x, double y, double z)
        {
            IVector3d v = new DSCGEOMCOMLib.Vector3dClass();
            v.Create(x, y, z);
            return v;
        }

        static IVector3d Unit(IVector3d v)
        {
            double length = Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return length > 0 ? NewVector(v.x / length, v.y / length, v.z / length) : NewVector(0, 0, 0);
        }

        static double Dot(IVector3d a, IVector3d b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Sorts the points by their position along the direction, the farthest along it first: callers take
        /// the first point as the top along a section's height direction (ShearPlateDesign.cs:1274,
        /// ClipAngleDesign.cs:1425) and, along a beam's outward axis, as the end of a cope nearest the main
        /// member (ShearPlateDesign.cs:1301).
        /// </summary>
        public static void SortPoints(ref IPoint3dArray points, IVector3d direction)
        {
            if (points == null) {
                return;
            }
            List<IPoint3d> list = new List<IPoint3d>();
            for (int i = 0; i < points.Count; i++) {
                list.Add(points[i]);
            }
            List<IPoint3d> sorted = list.OrderByDescending(p => p.x * direction.x + p.y * direction.y + p.z * direction.z).ToList();
            points.Clear();
            foreach (IPoint3d p in sorted) {
                points.Add(p);
            }
        }

        /// <summary>The point moved by a distance along a direction.</summary>
        public static void movePoint(IPoint3d point, IVector3d direction, double distance, out IPoint3d result)
        {
            IVector3d u = Unit(direction);
            result = NewPoint(point.x + distance * u.x, point.y + distance * u.y, point.z + distance * u.z);
        }

        /// <summary>Whichever point lies further along the direction (the first when both are level).</summary>
        public static void getHighestPt(IPoint3d a, IPoint3d b, IVector3d up, out IPoint3d result)
        {
            double da = a.x * up.x + a.y * up.y + a.z * up.z;
            double db = b.x * up.x + b.y * up.y + b.z * up.z;
            result = NewPoint(0, 0, 0);
            result.setFrom(db > da + Epsilon ? b : a);
        }

        public static void getMiddlePoint(IPoint3d a, IPoint3d b, out IPoint3d middle)
        {
            middle = NewPoint((a.x + b.x) / 2.0, (a.y + b.y) / 2.0, (a.z + b.z) / 2.0);
        }

        /// <summary>Whether the array holds the point (within the geometry tolerance).</summary>
        public static bool Contains(IPoint3dArray points, IPoint3d point)
        {
            for (int i = 0; i < points.Count; i++) {
                if (points[i].IsEqualTo(point, DSCGEOMCOMLib.Tolerance.Point)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether the vectors are parallel and point the same way.</summary>
        public static bool vectHaveSameDirection(IVector3d a, IVector3d b)
        {
            return a.IsCodirectionalWith(b);
        }

        /// <summary>
        /// The node of the members: the middle of the shortest segment between the system lines of the first
        /// two input members (the projection of the second one's start on the first when they are parallel).
        /// </summary>
        public static void getIntersectionPoint(IAstObjectsArr inputs, out IPoint3d point, object unused)
        {
            IBeam first = inputs[0] as IBeam;
            IBeam second = inputs.Count > 1 ? inputs[1] as IBeam : null;
            if (first == null) {
                point = NewPoint(0, 0, 0);
                return;
            }
            if (second == null) {
                point = NewPoint(first.StartPoint.x, first.StartPoint.y, first.StartPoint.z);
                return;
            }
            bool parallel = NearestPoints(first, second, out IPoint3d onFirst, out IPoint3d onSecond);
            point = parallel ? onFirst : NewPoint((onFirst.x + onSecond.x) / 2.0, (onFirst.y + onSecond.y) / 2.0, (onFirst.z + onSecond.z) / 2.0);
        }

        public static void getIntersectionPoint(IAstObjectsArr inputs, out IPoint3d point)
        {
            getIntersectionPoint(inputs, out point, null);
        }

        /// <summary>
        /// Whether the member b frames into the web of member a rather than its flange: b's axis runs closer to
        /// a's web normal (Y) than to its section height (Z).
        /// </summary>
        /// <param name="throwExceptionOnFailure">Throw when b has no axis (its ends coincide); otherwise the answer is then false.</param>
        public static void isMainBeamRotated(IBeam a, IBeam b, out bool rotated, bool throwExceptionOnFailure)
        {
            ICS3d cs = a.PhysicalCSMid;
            IVector3d direction = b.EndPoint.Subtract(b.StartPoint);
            if (direction.Length < Epsilon) {
                if (throwExceptionOnFailure) {
                    throw new ArgumentException("The member has no axis: its ends coincide.");
                }
                rotated = false;
                return;
            }
            IVector3d axis = Unit(direction);
            rotated = Math.Abs(Dot(axis, Unit(cs.YAxis))) > Math.Abs(Dot(axis, Unit(cs.ZAxis))) + Epsilon;
        }

        public static void isMainBeamRotated(IBeam a, IBeam b, out bool rotated)
        {
            isMainBeamRotated(a, b, out rotated, false);
        }

        #endregion

        #region sections

        /// <summary>
        /// Nominal depth of a section in inches, the key of the presize tables: the number after the shape
        /// letters of its name (W18X35 gives 18), or the depth rounded to inches when the name has none.
        /// </summary>
        public static double getMappedNominalDepth(IBeam beam, DesignSystem designSystem)
        {
            IProfType profile = beam.getProfType();
            profile.getSectionClass(out string type, out string name, out string shape);
            string digits = new string((name ?? string.Empty).SkipWhile(c => !char.IsDigit(c)).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            if (digits.Length > 0 && double.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out double nominal)) {
                return nominal;
            }
            return Math.Round(profile.getGeometricalData(eProfCommonData.kProfHeight) / IN);
        }

        /// <summary>The workable gauge of the member's flange (distance between its two gauge lines), mm; 0 when the catalogue has none.</summary>
        public static void GetGaugeLinesDist(IBeam beam, out double gauge, bool flag)
        {
            GetGaugeLinesDist(beam, out gauge);
        }

        public static void GetGaugeLinesDist(IBeam beam, out double gauge)
        {
            gauge = beam.getProfType().getDSTVValues().W1;
        }

        /// <summary>Gauge lines on each side of the web of the member's flange: 1, 2 when a second gauge is given, 0 when none is.</summary>
        public static int getNumberOfGaugeLines(IBeam beam)
        {
            IProfTypeDSTVValues gauges = beam.getProfType().getDSTVValues();
            return (gauges.W1 > 0 ? 1 : 0) + (gauges.W1 > 0 && gauges.W3 > 0 ? 1 : 0);
        }

        #endregion

        #region forces at the connection

        /// <summary>
        /// Angle, degrees, of the resultant of the secondary beam's axial force P and shear V against the
        /// direction across the beam axis in its web plane (0 for pure shear). V acts along the beam's height
        /// direction when alongSlope is set, vertically otherwise.
        /// </summary>
        public static void getCombinedForcesAngleAtSecondary(IBeam mainBeam, IBeam secBeam, bool alongSlope, double P, double V, out double angle)
        {
            IVector3d axis = Unit(secBeam.EndPoint.Subtract(secBeam.StartPoint));
            double sinSlope = alongSlope ? 0.0 : Math.Abs(axis.z);
            double cosSlope = Math.Sqrt(Math.Max(0.0, 1.0 - sinSlope * sinSlope));
            double along = P + V * sinSlope;
            double across = V * cosSlope;
            angle = Math.Atan2(Math.Abs(along), Math.Abs(across)) * 180.0 / Math.PI;
        }

        #endregion
    }
}
