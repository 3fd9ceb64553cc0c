using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using NAJointDesignHost;
using Xunit;

namespace NAJointDesign.Tests
{
    /// <summary>Reads the reports a module wrote and sets the joint's loads and data, as the tests of every module do.</summary>
    static class HostReports
    {
        /// <summary>The project's report texts.</summary>
        public static readonly ResourceManager Texts = new ResourceManager("NAJointDesign.Properties.Resources", typeof(ShearPlateDesign).Assembly);

        /// <summary>A report text of the project's resources or the stand-in library's base texts.</summary>
        public static string T(string key) => Texts.GetString(key) ?? PromptsBase.LoadString(key, true);

        /// <summary>The .txt report the last check wrote.</summary>
        public static string Text(JointFile file) => File.ReadAllText(file.Joint.OutputFileName + ".txt");

        /// <summary>The module's data of the joint.</summary>
        public static Dictionary<string, object> Data(JointFile file) => file.Joint.ModuleData(file.Module.GetType().Name);

        /// <summary>
        /// Sets the efforts given (M in N·m, N and V in N; each on every member: the efforts whose names start with its
        /// letter) of the loading case of that name, else of the joint's first case.
        /// </summary>
        public static void SetEfforts(JointFile file, double? M = null, double? N = null, double? V = null, string caseName = null)
        {
            var cases = file.Joint.ModuleLoadingCases(file.Module.GetType().Name).Cases;
            JointEfforts efforts = (caseName == null ? cases[0] : cases.Single(c => c.Name == caseName)).JointEfforts;
            for (int i = 0; i < efforts.Count; i++) {
                double? value = efforts[i].Name.StartsWith("M") ? M : efforts[i].Name.StartsWith("N") ? N : efforts[i].Name.StartsWith("V") ? V : null;
                if (value != null) {
                    efforts[i].Value = value.Value;
                }
            }
        }

        /// <summary>Adds a loading case of that name, with the efforts given (name and value), to the module's cases of the joint.</summary>
        public static void AddCase(JointFile file, string module, string name, params (string name, double value)[] efforts)
        {
            JointLoadingCase loadingCase = file.Joint.CreateJointLoadingCase();
            loadingCase.Name = name;
            loadingCase.JointEfforts = file.Joint.CreateJointEfforts();
            foreach (var (effortName, value) in efforts) {
                JointEffort effort = file.Joint.CreateJointEffort();
                effort.Name = effortName;
                effort.Value = value;
                loadingCase.JointEfforts.Add(effort);
            }
            file.Joint.ModuleLoadingCases(module).Add(loadingCase);
        }

        /// <summary>An inequality line: "demand [unit] ≤ capacity [unit]" (or "&lt;").</summary>
        static readonly Regex Pair = new Regex(@"^(-?[0-9.]+)[^0-9≤<-]*[≤<] (-?[0-9.]+)");

        /// <summary>An inequality of forces, moments or lengths (kN, kN·m, mm): the stresses left out.</summary>
        public static readonly Regex Forces = new Regex(@"^(-?[0-9.]+) (?:kN|kN·m|mm) ≤ (-?[0-9.]+) (?:kN|kN·m|mm)$");

        /// <summary>
        /// The two values (demand and capacity) of the first inequality after each line titled by the last heading, in
        /// report order; each heading is looked up after the one before it (a loading case, a chapter, a section). A
        /// heading is a text key of the project's resources or of the stand-in library's base texts, else the text
        /// itself; it titles the lines that hold it alone or followed by ":" or " (".
        /// </summary>
        static IEnumerable<double[]> Inequalities(string report, Regex pair, string[] headings)
        {
            string[] lines = report.Split('\n').Select(l => l.Trim()).ToArray();
            List<int> at = new List<int> { -1 };
            foreach (string heading in headings) {
                string title = Texts.GetString(heading) ?? PromptsBase.LoadString(heading, false) ?? heading;
                at = Enumerable.Range(at[0] + 1, lines.Length - at[0] - 1).Where(i => lines[i] == title || lines[i].StartsWith(title + ":") || lines[i].StartsWith(title + " (")).ToList();
                Assert.True(at.Count > 0, heading + " is not in the report");
            }
            foreach (int title in at) {
                Match match = lines.Skip(title + 1).Select(l => pair.Match(l)).First(m => m.Success);
                yield return new[] { double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) };
            }
        }

        /// <summary>The first inequality under each line titled by the last heading (see above).</summary>
        public static IEnumerable<double[]> Inequalities(string report, params string[] headings) => Inequalities(report, Pair, headings);

        /// <summary>The demand and capacity of the first inequality under the headings.</summary>
        public static double[] Inequality(string report, params string[] headings) => Inequalities(report, Pair, headings).First();

        /// <summary>The demand and capacity of the first inequality of that kind (e.g. Forces) under the headings.</summary>
        public static double[] Inequality(string report, Regex pair, params string[] headings) => Inequalities(report, pair, headings).First();

        /// <summary>The demand and capacity of the first inequality under the nth line (from 0) titled titleKey.</summary>
        public static double[] Inequality(string report, string titleKey, int nth) => Inequalities(report, Pair, new[] { titleKey }).ElementAt(nth);
    }
}
