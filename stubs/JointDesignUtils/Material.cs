// Stand-in for the support library JointDesignUtils: a steel material by name (Material), with its yield
// and tensile strengths and elastic modulus in MPa, read from the catalogue stubs/data/materials.tsv.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using NAHostStubs;

namespace JointDesignUtils
{
    public class Material
    {
        const double MPaPerKsi = 6.894757293168;
        static Dictionary<string, double[]> s_catalogue;
        static Dictionary<string, string> s_names;

        /// <summary>A material without a name or values.</summary>
        public Material()
        {
            MaterialName = string.Empty;
            MaterialRunName = string.Empty;
        }

        /// <summary>
        /// The material of that name. A name the catalogue does not hold gets the values of A36 (the lowest
        /// common structural grade) and Known false, so the checks stay on the safe side.
        /// </summary>
        public Material(string name)
        {
            MaterialName = name ?? string.Empty;
            MaterialRunName = MaterialName;
            Dictionary<string, double[]> catalogue = Catalogue();
            if (!catalogue.TryGetValue(Key(MaterialName), out double[] values)) {
                values = catalogue[Key("A36")];
                Known = false;
            } else {
                Known = true;
                MaterialRunName = s_names[Key(MaterialName)];
            }
            Fy = values[0];
            Fu = values[1];
            E = values[2];
        }

        /// <summary>The name the material was asked by.</summary>
        public string MaterialName { get; set; }
        /// <summary>The catalogue's name of the material.</summary>
        public string MaterialRunName { get; set; }
        /// <summary>Whether the catalogue holds the material.</summary>
        public bool Known { get; }
        /// <summary>Minimum yield strength, MPa.</summary>
        public double Fy { get; set; }
        /// <summary>Minimum tensile strength, MPa.</summary>
        public double Fu { get; set; }
        /// <summary>Modulus of elasticity, MPa.</summary>
        public double E { get; set; }

        public override string ToString()
        {
            return MaterialName;
        }

        /// <summary>Names compare without case, spaces, punctuation and the words "grade"/"gr".</summary>
        static string Key(string name)
        {
            string upper = (name ?? string.Empty).ToUpperInvariant().Replace("GRADE", "").Replace("GR", "");
            StringBuilder sb = new StringBuilder();
            foreach (char c in upper) {
                if (char.IsLetterOrDigit(c)) {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        static Dictionary<string, double[]> Catalogue()
        {
            if (s_catalogue != null) {
                return s_catalogue;
            }
            Dictionary<string, double[]> catalogue = new Dictionary<string, double[]>();
            Dictionary<string, string> names = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(StubData.PathOf("materials.tsv"))) {
                if (line.StartsWith("#") || line.Trim().Length == 0) {
                    continue;
                }
                string[] cells = line.Split('\t');
                double factor = cells[4].Trim() == "ksi" ? MPaPerKsi : 1.0;
                double[] values = new double[3];
                for (int i = 0; i < 3; i++) {
                    values[i] = double.Parse(cells[i + 1], CultureInfo.InvariantCulture) * factor;
                }
                catalogue[Key(cells[0])] = values;
                names[Key(cells[0])] = cells[0];
            }
            s_names = names;
            s_catalogue = catalogue;
            return catalogue;
        }
    }
}
