using System;
using System.Globalization;
using System.IO;
using System.Linq;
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
                string line = StripComment(raw).Trim();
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
                    case "output": // output <path prefix>: GetModuleOutputFileName; the host makes its folder
                        file.Joint.OutputFileName = words[1];
                        string folder = Path.GetDirectoryName(Path.GetFullPath(words[1]));
                        Directory.CreateDirectory(folder);
                        break;
                    case "torsors": // torsors simple|detailed
                        file.Joint.UseDetailedTorsors = words[1] == "detailed";
                        break;
                    case "beam": // beam <profile> <material> <start> <end> [rot=deg] [cut=start:mm|end:mm] [cope=start:top:<length>:<depth>]
                        ((AstObjectsArrClass)file.Joint.InputObjects).Add(ParseBeam(words));
                        break;
                    case "plate": // plate <material> <thickness> <origin> <normal> <xdir> <Lx,Ly>
                        ((AstObjectsArrClass)file.Joint.InputObjects).Add(ParsePlate(words, 1, ""));
                        break;
                    case "concrete": // concrete <material>
                        ((AstObjectsArrClass)file.Joint.InputObjects).Add(new ConcreteObjectClass { Material = words[1] });
                        break;
                    case "created": // created plate <role> <material> ... | created beam <role> <profile> ... | created weld <role> <combi welding>
                        if (words[1] == "plate") {
                            ((AstObjectsArrClass)file.Joint.CreatedObjects).Add(ParsePlate(words, 3, words[2]));
                        } else if (words[1] == "beam") { // created beam <role> <profile> <material> <start> <end>: an angle cleat
                            BeamClass cleat = ParseBeam(words.Skip(2).ToArray());
                            cleat.RoleObject = new RoleClass(words[2]);
                            ((AstObjectsArrClass)file.Joint.CreatedObjects).Add(cleat);
                        } else if (words[1] == "weld") {
                            ((AstObjectsArrClass)file.Joint.CreatedObjects).Add(new WeldClass {
                                RoleObject = new RoleClass(words[2]),
                                CombiWelding = words.Length > 3 ? int.Parse(words[3], CultureInfo.InvariantCulture) : -1
                            });
                        } else {
                            throw new FormatException(path + ": unknown created object '" + words[1] + "'");
                        }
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
                    case "nsa": // nsa <key> <value>: module-specific data of the module named above
                        file.Joint.ModuleData(ModuleNamed(path, moduleName))[words[1]] = ParseValue(words[2]);
                        break;
                    case "case": // case <name> M= N= V= [beam=i]
                        file.Joint.ModuleLoadingCases(ModuleNamed(path, moduleName)).Add(ParseCase(file.Joint, words));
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

        /// <summary>The module the data and cases belong to: the one the file named before them.</summary>
        static string ModuleNamed(string path, string moduleName)
        {
            return moduleName ?? throw new FormatException(path + ": nsa and case statements come after the module statement");
        }

        /// <summary>The line without its comment: '#' at the start or after a blank (role names such as LugPlate#1 keep theirs).</summary>
        static string StripComment(string line)
        {
            for (int i = 0; i < line.Length; i++) {
                if (line[i] == '#' && (i == 0 || char.IsWhiteSpace(line[i - 1]))) {
                    return line.Substring(0, i);
                }
            }
            return line;
        }

        /// <summary>A point or vector x,y,z in mm.</summary>
        static double[] ParseTriple(string text)
        {
            string[] parts = text.Split(',');
            if (parts.Length != 3) {
                throw new FormatException("'" + text + "' is not x,y,z");
            }
            return new[] {
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture),
                double.Parse(parts[2], CultureInfo.InvariantCulture) };
        }

        static IPoint3d ParsePoint(string text)
        {
            double[] c = ParseTriple(text);
            var point = new DSCGEOMCOMLib.Point3dClass();
            point.Create(c[0], c[1], c[2]);
            return point;
        }

        static IVector3d ParseVector(string text)
        {
            double[] c = ParseTriple(text);
            var vector = new DSCGEOMCOMLib.Vector3dClass();
            vector.Create(c[0], c[1], c[2]);
            return vector;
        }

        /// <summary>beam &lt;profile&gt; &lt;material&gt; &lt;start&gt; &lt;end&gt; [rot=deg] [cut=start:mm|end:mm] [cope=start|end:top|bottom:length:depth]</summary>
        static BeamClass ParseBeam(string[] words)
        {
            var beam = new BeamClass {
                Profile = ProfileCatalogue.Find(null, words[1]),
                Material = words[2],
                StartPoint = ParsePoint(words[3]),
                EndPoint = ParsePoint(words[4])
            };
            for (int i = 5; i < words.Length; i++) {
                if (words[i].StartsWith("rot=")) {
                    beam.Rotation = double.Parse(words[i].Substring(4), CultureInfo.InvariantCulture);
                } else if (words[i].StartsWith("cut=")) {
                    string[] cut = words[i].Substring(4).Split(':');
                    eBeamEnd end = cut[0] == "start" ? eBeamEnd.eEndStart : cut[0] == "end" ? eBeamEnd.eBeamEndEnd
                        : throw new FormatException("cut end '" + cut[0] + "' is not start or end");
                    beam.AddShortening(end, double.Parse(cut[1], CultureInfo.InvariantCulture));
                } else if (words[i].StartsWith("cope=")) {
                    // cope=<start|end>:<top|bottom>:<length>:<depth>, mm from the physical end
                    string[] cope = words[i].Substring(5).Split(':');
                    eBeamEnd end = cope[0] == "start" ? eBeamEnd.eEndStart : cope[0] == "end" ? eBeamEnd.eBeamEndEnd
                        : throw new FormatException("cope end '" + cope[0] + "' is not start or end");
                    bool top = cope[1] == "top" ? true : cope[1] == "bottom" ? false
                        : throw new FormatException("cope side '" + cope[1] + "' is not top or bottom");
                    beam.AddCope(end, top, double.Parse(cope[2], CultureInfo.InvariantCulture), double.Parse(cope[3], CultureInfo.InvariantCulture));
                } else {
                    throw new FormatException("unknown beam option '" + words[i] + "'");
                }
            }
            return beam;
        }

        /// <summary>&lt;material&gt; &lt;thickness&gt; &lt;origin&gt; &lt;normal&gt; &lt;xdir&gt; &lt;Lx,Ly&gt; from words[first] on.</summary>
        static PlateClass ParsePlate(string[] words, int first, string role)
        {
            string[] size = words[first + 5].Split(',');
            return new PlateClass {
                RoleObject = new RoleClass(role),
                Material = words[first],
                Thickness = double.Parse(words[first + 1], CultureInfo.InvariantCulture),
                Origin = ParsePoint(words[first + 2]),
                Normal = ParseVector(words[first + 3]),
                XDirection = ParseVector(words[first + 4]),
                Lx = double.Parse(size[0], CultureInfo.InvariantCulture),
                Ly = double.Parse(size[1], CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// case &lt;name&gt; M=.. N=.. V=.. [beam=i]: the efforts (M in N·m, N and V in N) named M, N, V, followed by the input
        /// index of the member they act on when beam= is given.
        /// </summary>
        static JointLoadingCase ParseCase(StressModuleJointClass joint, string[] words)
        {
            JointLoadingCase loadingCase = joint.CreateJointLoadingCase();
            loadingCase.Name = words[1];
            JointEfforts efforts = joint.CreateJointEfforts();
            string member = "";
            for (int i = 2; i < words.Length; i++) {
                if (words[i].StartsWith("beam=")) {
                    member = words[i].Substring(5);
                }
            }
            for (int i = 2; i < words.Length; i++) {
                string[] pair = words[i].Split('=');
                if (pair.Length != 2) {
                    throw new FormatException("'" + words[i] + "' is not name=value");
                }
                if (pair[0] == "beam") {
                    continue;
                }
                JointEffort effort = joint.CreateJointEffort();
                effort.Name = pair[0] + member; // M2, N2, V2: the efforts on input object 2
                effort.Value = double.Parse(pair[1], CultureInfo.InvariantCulture);
                efforts.Add(effort);
            }
            loadingCase.JointEfforts = efforts;
            return loadingCase;
        }

        /// <summary>1 is an int, 1.0 a double, "250000" (in quotes) and anything else a string.</summary>
        public static object ParseValue(string text)
        {
            if (text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"') {
                return text.Substring(1, text.Length - 2);
            }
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
