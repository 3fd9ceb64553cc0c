// Stand-in for the support library JointDesignUtils shipped with the host: the static helpers the
// modules and dialogs call, doing their work on the stand-in joint: parameter access, comparisons and
// rounding, units, and the AISC 360 values (bolt stresses by group and thread condition, electrode
// strength, concrete classes). Utils also offers the report helpers of UtilsBase.
using System;
using System.Globalization;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    public partial class Utils : UtilsBase
    {
        const double MPaPerKsi = 6.894757293168;

        /// <summary>Millimetres per inch.</summary>
        public const double IN = 25.4;
        public const double PI = Math.PI;
        /// <summary>Absolute tolerance of Equals.</summary>
        public const double Epsilon = 1e-6;

        /// <summary>
        /// Prepares the joint for the module: the module's own data is created on first use by the
        /// joint's module data calls, so nothing needs doing when the joint is missing or present.
        /// </summary>
        public static void InitializeNAJointDesignData(StressModuleJoint joint, INodeStressAppModule module)
        {
        }

        /// <summary>
        /// When a dialog has overridden the parameter and its attribute puts the override in force,
        /// the override value becomes the joint parameter; otherwise the joint is left as it is.
        /// </summary>
        public static void useSituationParameter(StressModuleJoint joint, string name)
        {
            object value = null;
            if (joint.GetOvrdJointParamAttr(name) != 0 && joint.GetOvrdJointParam(name, ref value)) {
                joint.SetJointParam(value, name);
            }
        }

        /// <summary>The override a dialog stored for the parameter, if any.</summary>
        public static bool getOvrdJointParameter(INodeStressAppModule rule, string name, ref object value)
        {
            return rule.Joint.GetOvrdJointParam(name, ref value);
        }

        /// <summary>Whether the override of the parameter is in force.</summary>
        public static bool getOvrdJointAttribute(INodeStressAppModule rule, string name)
        {
            return rule.Joint.GetOvrdJointParamAttr(name) != 0;
        }

        /// <summary>
        /// The joint parameter, converted to the type of the default (a stored double read with an int default
        /// comes back as an int); the default when the joint has no such parameter or it does not convert.
        /// </summary>
        public static object getJointParameter(IStressModuleJoint joint, string name, object dflt)
        {
            object value;
            try {
                bool modifiable = false;
                value = joint.GetJointParam(name, ref modifiable);
            } catch (Exception) {
                return dflt;
            }
            return ConvertLike(value, dflt);
        }

        /// <summary>The value converted to the runtime type of the model; the model itself when that fails.</summary>
        internal static object ConvertLike(object value, object model)
        {
            if (model == null || value == null) {
                return value ?? model;
            }
            Type type = model.GetType();
            if (type.IsInstanceOfType(value)) {
                return value;
            }
            try {
                if (type.IsEnum) {
                    return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
                }
                if ((type == typeof(int) || type == typeof(short) || type == typeof(long)) && (value is double || value is float || value is string)) {
                    double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    return Convert.ChangeType(Math.Round(d), type, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            } catch (Exception) {
                return model;
            }
        }

        /// <summary>Whether two values are equal within an absolute tolerance of 1e-6.</summary>
        public static bool Equals(double a, double b)
        {
            return Math.Abs(a - b) < Epsilon;
        }

        /// <summary>Whether lo ≤ value ≤ hi.</summary>
        public static bool dblValueBetween(double value, double lo, double hi)
        {
            return value >= lo && value <= hi;
        }

        /// <summary>The value rounded up to a multiple of step (a multiple stays as it is).</summary>
        public static double roundValueUp(double value, double step)
        {
            if (step <= 0) {
                return value;
            }
            double n = value / step;
            double r = Math.Round(n);
            return (Math.Abs(n - r) < 1e-9 ? r : Math.Ceiling(n)) * step;
        }

        /// <summary>The value rounded down to a multiple of step (a multiple stays as it is).</summary>
        public static double roundValueDown(double value, double step)
        {
            if (step <= 0) {
                return value;
            }
            double n = value / step;
            double r = Math.Round(n);
            return (Math.Abs(n - r) < 1e-9 ? r : Math.Floor(n)) * step;
        }

        /// <summary>The metric value for a joint shown in metric units, otherwise the imperial one (both in mm).</summary>
        public static double getUnitDependentValue(IStressModuleJoint joint, double metricValue, double imperialValue)
        {
            return IsImperial(joint) ? imperialValue : metricValue;
        }

        /// <summary>The design system follows the joint's units: imperial display designs in inch steps.</summary>
        public static void getDesignSystem(IStressModuleJoint joint, ref DesignSystem designSystem)
        {
            designSystem = IsImperial(joint) ? DesignSystem.Imperial : DesignSystem.ELMetric;
        }

        static bool IsImperial(IStressModuleJoint joint)
        {
            return joint != null && joint.Units != null && joint.Units.Imperial;
        }

        /// <summary>
        /// The classification strength FEXX of a weld electrode, MPa: "E70XX" is 70 ksi, a metric "E49XX" is
        /// 490 MPa. 0 when the name holds no strength.
        /// </summary>
        public static double getFEXXValue(string electrode)
        {
            string s = (electrode ?? string.Empty).Trim().ToUpperInvariant();
            int start = s.IndexOf('E');
            start = start < 0 ? 0 : start + 1;
            int end = start;
            while (end < s.Length && char.IsDigit(s[end])) {
                end++;
            }
            if (end == start) {
                return 0.0;
            }
            string digits = s.Substring(start, end - start);
            // The strength is the first two digits (three for 100 ksi and above): E7018 is 70 ksi.
            int value = int.Parse(digits.Length >= 3 && digits[0] == '1' ? digits.Substring(0, 3) : digits.Substring(0, Math.Min(2, digits.Length)), CultureInfo.InvariantCulture);
            // Metric classifications name tens of MPa (E43, E49, E55); the imperial ones ksi (E60 ... E120).
            if (value < 60 && (value == 43 || value == 49 || value == 55 || value == 57)) {
                return value * 10.0;
            }
            return value * MPaPerKsi;
        }

        /// <summary>Bolt group of AISC 360 Table J3.2 named by the bolt standard or grade.</summary>
        enum BoltGroup { A, B, C, A307, ThreadedPart }

        static BoltGroup GroupOf(string name)
        {
            string s = (name ?? string.Empty).ToUpperInvariant().Replace(" ", "");
            if (s.Contains("A490") || s.Contains("F2280") || s.Contains("A354BD")) {
                return BoltGroup.B;
            }
            if (s.Contains("F3043") || s.Contains("F3111")) {
                return BoltGroup.C;
            }
            if (s.Contains("A325") || s.Contains("F1852") || s.Contains("F3125") || s.Contains("A354BC")) {
                return BoltGroup.A;
            }
            if (s.Contains("A307")) {
                return BoltGroup.A307;
            }
            return BoltGroup.ThreadedPart;
        }

        /// <summary>
        /// Tensile strength Fu of a threaded part (anchor rod or rod), MPa, by standard, grade and diameter (mm).
        /// A part the table does not name is taken as A36 rod (Fu 58 ksi).
        /// </summary>
        static double ThreadedPartFu(string standard, string material, double diameter)
        {
            string s = ((standard ?? string.Empty) + " " + (material ?? string.Empty)).ToUpperInvariant().Replace(" ", "");
            double ksi = 58.0;
            if (s.Contains("F1554")) {
                string grade = s.Replace("F1554", string.Empty); // the standard's own digits hold a 55
                ksi = grade.Contains("105") ? 125.0 : grade.Contains("55") ? 75.0 : 58.0;
            } else if (s.Contains("A449")) {
                ksi = diameter <= 25.4 + Epsilon ? 120.0 : diameter <= 38.1 + Epsilon ? 105.0 : 90.0;
            } else if (s.Contains("A193")) {
                ksi = 125.0;
            } else if (s.Contains("A572")) {
                ksi = 65.0;
            } else if (s.Contains("A588")) {
                ksi = 70.0;
            }
            return ksi * MPaPerKsi;
        }

        /// <summary>Nominal tensile stress Fnt of AISC 360 Table J3.2, MPa, by bolt standard, grade and diameter (mm).</summary>
        public static void getBoltTensileStress(string standard, string material, double diameter, out double Fnt)
        {
            BoltGroup group = GroupOf(standard + " " + material);
            switch (group) {
                case BoltGroup.A: Fnt = 90.0 * MPaPerKsi; break;
                case BoltGroup.B: Fnt = 113.0 * MPaPerKsi; break;
                case BoltGroup.C: Fnt = 150.0 * MPaPerKsi; break;
                case BoltGroup.A307: Fnt = 45.0 * MPaPerKsi; break;
                default: Fnt = 0.75 * ThreadedPartFu(standard, material, diameter); break;
            }
        }

        /// <summary>
        /// Nominal shear stress Fnv of AISC 360 Table J3.2, MPa, by bolt standard and thread condition (threads
        /// included in the shear planes for the value 0, excluded otherwise). A threaded part is taken at the
        /// lowest grade its standard names.
        /// </summary>
        public static void GetNominalShearStressFor(string standard, eBoltThreadCondition threadCondition, out double Fnv)
        {
            bool included = (int)threadCondition == 0;
            switch (GroupOf(standard)) {
                case BoltGroup.A: Fnv = (included ? 54.0 : 68.0) * MPaPerKsi; break;
                case BoltGroup.B: Fnv = (included ? 68.0 : 84.0) * MPaPerKsi; break;
                case BoltGroup.C: Fnv = (included ? 90.0 : 113.0) * MPaPerKsi; break;
                case BoltGroup.A307: Fnv = 27.0 * MPaPerKsi; break;
                default: Fnv = (included ? 0.450 : 0.563) * ThreadedPartFu(standard, string.Empty, 0.0); break;
            }
        }

        /// <summary>The place of a concrete class in the concrete table, -1 when it is not there.</summary>
        public static int getConcreteClass(string name)
        {
            return ASDefaultsProvider.Instance.ConcreteIndex(name);
        }

        /// <summary>The concrete class at a place in the concrete table.</summary>
        public static string getConcreteClass(int index)
        {
            return ASDefaultsProvider.Instance.ConcreteName(index);
        }

        /// <summary>The place of the default concrete class (defaults section 337, Material).</summary>
        public static int getDefaultConcreteClass()
        {
            return Math.Max(0, getConcreteClass(ASDefaultsProvider.Instance.GetDefaultString(337, "Material")));
        }

        public static double getDefaultDouble(int section, string key)
        {
            return ASDefaultsProvider.Instance.GetDefaultDouble(section, key);
        }

        public static string getDefaultString(int section, string key)
        {
            return ASDefaultsProvider.Instance.GetDefaultString(section, key);
        }

        public static int getDefaultInt(int section, string key)
        {
            return ASDefaultsProvider.Instance.GetDefaultInt(section, key);
        }

        /// <summary>The default plate thickness (defaults section 300).</summary>
        public static double getDefaultPlateThickness()
        {
            return ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness");
        }

        /// <summary>The default bolt of a defaults section: diameter, standard, grade and set.</summary>
        public static void getBoltProperties(int section, out double diameter, out string standard, out string material, out string set)
        {
            diameter = ASDefaultsProvider.Instance.GetDefaultDouble(section, "Diameter");
            standard = ASDefaultsProvider.Instance.GetDefaultString(section, "Norm");
            material = ASDefaultsProvider.Instance.GetDefaultString(section, "Material");
            set = ASDefaultsProvider.Instance.GetDefaultString(section, "Garnitur");
        }

        /// <summary>Splits a section key "class|section" of the defaults into its class and its section.</summary>
        public static void splitBeamsInternalName(string internalName, out string type, out string size)
        {
            string name = internalName ?? string.Empty;
            int bar = name.IndexOf('|');
            type = bar < 0 ? string.Empty : name.Substring(0, bar);
            size = bar < 0 ? name : name.Substring(bar + 1);
        }

        /// <summary>
        /// Second moment of area of a gusset's Whitmore section stiffened by a stiffener across it: a plate of
        /// width whitmoreLength and thickness tPlate, and a stiffener of thickness tStiff at stiffenerOffset
        /// from the plate's edge, standing stiff1Width out of one face and stiff2Width out of the other. The
        /// smaller of the two principal values (out of the plate's plane, in its plane).
        /// </summary>
        public static double getInertialMoment4Bracing(double whitmoreLength, double stiffenerOffset, double stiff1Width, double stiff2Width, double tPlate, double tStiff)
        {
            // Out of plane: y across the plate thickness, plate centred on y = 0.
            double a1 = whitmoreLength * tPlate, y1 = 0.0, i1 = whitmoreLength * Math.Pow(tPlate, 3) / 12.0;
            double a2 = tStiff * stiff1Width, y2 = tPlate / 2.0 + stiff1Width / 2.0, i2 = tStiff * Math.Pow(stiff1Width, 3) / 12.0;
            double a3 = tStiff * stiff2Width, y3 = -(tPlate / 2.0 + stiff2Width / 2.0), i3 = tStiff * Math.Pow(stiff2Width, 3) / 12.0;
            double area = a1 + a2 + a3;
            if (area <= 0) {
                return 0.0;
            }
            double yc = (a1 * y1 + a2 * y2 + a3 * y3) / area;
            double iOut = i1 + a1 * Math.Pow(y1 - yc, 2) + i2 + a2 * Math.Pow(y2 - yc, 2) + i3 + a3 * Math.Pow(y3 - yc, 2);
            // In plane: x along the Whitmore width, from the plate's edge.
            double aS = a2 + a3;
            double xP = whitmoreLength / 2.0, xS = stiffenerOffset + tStiff / 2.0;
            double xc = (a1 * xP + aS * xS) / area;
            double iIn = tPlate * Math.Pow(whitmoreLength, 3) / 12.0 + a1 * Math.Pow(xP - xc, 2)
                       + (stiff1Width + stiff2Width) * Math.Pow(tStiff, 3) / 12.0 + aS * Math.Pow(xS - xc, 2);
            return Math.Min(iOut, iIn);
        }
    }
}
