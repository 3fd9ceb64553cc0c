// Stand-in for the support library JointDesignUtils: the units a report shows its values in
// (UnitsManager, from the joint's units) and the formatter of report texts (UnitFormattableString).
//
// Values are held in mm, N, MPa; moments in N·m (force × length / 1000, as the checks pass them).
// A report text is a .NET composite format string. A placeholder may carry a quantity tag after the
// colon, and the value is then converted from the internal unit and written with its symbol:
//   {0:len}    length        mm        | in
//   {0:area}   area          mm²       | in²
//   {0:mod}    section mod.  mm³       | in³
//   {0:inertia} 2nd moment   mm⁴       | in⁴
//   {0:force}  force         kN        | kips
//   {0:stress} stress        MPa       | ksi
//   {0:moment} moment        kN·m      | kip·ft
//   {0:fpl}    force/length  N/mm      | kips/in
// A tag may end with a number of decimals ({0:len2}). Any other format ({0}, {0:0.00}, {0:F1}) is the
// ordinary .NET one, with numbers written with the invariant culture; untagged doubles get at most 3
// decimals.
using System;
using System.Globalization;
using System.Text;
using ASTCONTROLSLib;

namespace JointDesignUtils
{
    /// <summary>The display units of a joint: metric (mm, kN, MPa) or imperial (in, kips, ksi).</summary>
    public class UnitsManager
    {
        public const double MmPerInch = 25.4;
        public const double NPerKip = 4448.2216152605;
        public const double MPaPerKsi = 6.894757293168;

        /// <summary>Metric units.</summary>
        public UnitsManager()
        {
        }

        /// <summary>The units the joint shows.</summary>
        public UnitsManager(IUnitsManager jointUnits)
        {
            Imperial = jointUnits != null && jointUnits.Imperial;
        }

        public bool Imperial { get; }

        /// <summary>The value of an internal quantity in display units, with its symbol; false for an unknown tag.</summary>
        public bool Convert(string quantity, double value, out double shown, out string symbol, out int decimals)
        {
            shown = value;
            switch (quantity) {
                case "len":
                    if (Imperial) { shown = value / MmPerInch; symbol = "in"; decimals = 3; } else { symbol = "mm"; decimals = 1; }
                    return true;
                case "area":
                    if (Imperial) { shown = value / (MmPerInch * MmPerInch); symbol = "in²"; decimals = 3; } else { symbol = "mm²"; decimals = 0; }
                    return true;
                case "mod":
                    if (Imperial) { shown = value / Math.Pow(MmPerInch, 3); symbol = "in³"; decimals = 2; } else { symbol = "mm³"; decimals = 0; }
                    return true;
                case "inertia":
                    if (Imperial) { shown = value / Math.Pow(MmPerInch, 4); symbol = "in⁴"; decimals = 1; } else { symbol = "mm⁴"; decimals = 0; }
                    return true;
                case "force":
                    if (Imperial) { shown = value / NPerKip; symbol = "kips"; } else { shown = value / 1000.0; symbol = "kN"; }
                    decimals = 2;
                    return true;
                case "stress":
                    if (Imperial) { shown = value / MPaPerKsi; symbol = "ksi"; decimals = 2; } else { symbol = "MPa"; decimals = 1; }
                    return true;
                case "moment":
                    // N·m: kN·m, or kip·ft (1 kip·ft = 4448.22 N × 0.3048 m).
                    if (Imperial) { shown = value / (NPerKip * 0.3048); symbol = "kip·ft"; } else { shown = value / 1000.0; symbol = "kN·m"; }
                    decimals = 2;
                    return true;
                case "fpl":
                    if (Imperial) { shown = value * MmPerInch / NPerKip; symbol = "kips/in"; decimals = 3; } else { symbol = "N/mm"; decimals = 1; }
                    return true;
            }
            symbol = null;
            decimals = 0;
            return false;
        }
    }

    /// <summary>Formats report texts, converting tagged values to the display units (see the file header).</summary>
    public class UnitFormattableString
    {
        public UnitFormattableString(UnitsManager UM)
        {
            UnitsManager = UM ?? new UnitsManager();
        }

        public UnitsManager UnitsManager { get; }

        public string Format(string format, params object[] values)
        {
            if (format == null) {
                return string.Empty;
            }
            values = values ?? new object[0];
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < format.Length) {
                char c = format[i];
                if (c == '{' && i + 1 < format.Length && format[i + 1] == '{') {
                    sb.Append('{');
                    i += 2;
                } else if (c == '}' && i + 1 < format.Length && format[i + 1] == '}') {
                    sb.Append('}');
                    i += 2;
                } else if (c == '{') {
                    int end = format.IndexOf('}', i);
                    if (end < 0) {
                        sb.Append(format, i, format.Length - i);
                        break;
                    }
                    sb.Append(FormatItem(format.Substring(i + 1, end - i - 1), values));
                    i = end + 1;
                } else {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        /// <summary>One placeholder: "index[,alignment][:format]".</summary>
        string FormatItem(string item, object[] values)
        {
            string spec = null;
            int colon = item.IndexOf(':');
            if (colon >= 0) {
                spec = item.Substring(colon + 1);
                item = item.Substring(0, colon);
            }
            int alignment = 0;
            int comma = item.IndexOf(',');
            if (comma >= 0) {
                int.TryParse(item.Substring(comma + 1).Trim(), out alignment);
                item = item.Substring(0, comma);
            }
            if (!int.TryParse(item.Trim(), out int index) || index < 0 || index >= values.Length) {
                return "{" + item + "}";
            }
            string text = FormatValue(values[index], spec);
            return alignment > 0 ? text.PadLeft(alignment) : alignment < 0 ? text.PadRight(-alignment) : text;
        }

        string FormatValue(object value, string spec)
        {
            if (value == null) {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(spec) && IsNumber(value)) {
                string quantity = spec.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                if (UnitsManager.Convert(quantity, System.Convert.ToDouble(value, CultureInfo.InvariantCulture), out double shown, out string symbol, out int decimals)) {
                    if (quantity.Length < spec.Length) {
                        decimals = int.Parse(spec.Substring(quantity.Length), CultureInfo.InvariantCulture);
                    }
                    return Number(shown, decimals) + " " + symbol;
                }
            }
            if (value is IFormattable formattable) {
                if (string.IsNullOrEmpty(spec) && (value is double || value is float)) {
                    return Number(System.Convert.ToDouble(value, CultureInfo.InvariantCulture), 3);
                }
                return formattable.ToString(spec, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        static bool IsNumber(object value)
        {
            return value is double || value is float || value is int || value is long || value is short || value is decimal || value is uint;
        }

        /// <summary>The number with at most the given decimals, trailing zeros dropped.</summary>
        static string Number(double value, int decimals)
        {
            string pattern = decimals <= 0 ? "0" : "0." + new string('#', decimals);
            string text = value.ToString(pattern, CultureInfo.InvariantCulture);
            return text == "-0" ? "0" : text;
        }
    }
}
