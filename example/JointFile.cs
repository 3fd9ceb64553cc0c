using System;
using System.Globalization;
using System.IO;
using AstSTEELAUTOMATIONLib;
using ASTCONTROLSLib;

namespace NAJointDesignHost
{
    /// <summary>
    /// Reads a joint file (one statement a line, '#' starts a comment) into the stand-in joint and
    /// creates the module class it names, with Joint set, as the host does.
    /// </summary>
    public class JointFile
    {
        public INodeStressAppModule Module { get; private set; }
        public StressModuleJointClass Joint { get; } = new StressModuleJointClass();

        public static JointFile Load(string path)
        {
            JointFile file = new JointFile();
            string moduleName = null;
            foreach (string raw in File.ReadAllLines(path)) {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) {
                    continue;
                }
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0]) {
                    case "module":
                        moduleName = words[1];
                        break;
                    case "units":
                        file.Joint.Units = new UnitsManagerClass(words[1] == "imperial");
                        break;
                    case "param":
                        file.Joint.JointParams[words[1]] = ParseValue(words[2]);
                        break;
                    case "ovrd": // ovrd <name> <value> [attr=0|1]: an override a dialog stored earlier
                        file.Joint.OvrdParams[words[1]] = ParseValue(words[2]);
                        if (words.Length > 3 && words[3].StartsWith("attr=")) {
                            file.Joint.OvrdAttrs[words[1]] = int.Parse(words[3].Substring(5), CultureInfo.InvariantCulture);
                        }
                        break;
                    default:
                        throw new FormatException(path + ": unknown statement '" + words[0] + "'");
                }
            }
            Type type = typeof(NAJointDesign.FitterJointDesign).Assembly.GetType("NAJointDesign." + moduleName, true);
            file.Module = (INodeStressAppModule)Activator.CreateInstance(type);
            file.Module.Joint = file.Joint;
            return file;
        }

        /// <summary>1 is an int, 1.0 a double, anything else a string.</summary>
        public static object ParseValue(string text)
        {
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) {
                return i;
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) {
                return d;
            }
            return text;
        }
    }
}
