// Stand-in for the support library JointDesignUtils: the host's defaults database (ASDefaultsProvider),
// values by section id and key read from stubs/data/defaults.tsv, anchor defaults from anchors.tsv and
// the concrete classes from concrete.tsv.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NAHostStubs;

namespace JointDesignUtils
{
    public partial class ASDefaultsProvider
    {
        /// <summary>Section ids of the defaults database named by the callers.</summary>
        public enum eASDefaultSectionID
        {
            kJointDesign = 0,
            kPlate = 300,
            kStructuralBoltBasic = 401,
            kWeld = 800
        }

        readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
        readonly Dictionary<int, string[]> m_anchors = new Dictionary<int, string[]>();
        readonly List<KeyValuePair<string, double>> m_concrete = new List<KeyValuePair<string, double>>();

        ASDefaultsProvider()
        {
            foreach (string[] cells in Rows("defaults.tsv")) {
                m_values[cells[0].Trim() + "/" + cells[1].Trim()] = cells[2].Trim();
            }
            foreach (string[] cells in Rows("anchors.tsv")) {
                m_anchors[int.Parse(cells[0], CultureInfo.InvariantCulture)] = cells;
            }
            foreach (string[] cells in Rows("concrete.tsv")) {
                m_concrete.Add(new KeyValuePair<string, double>(cells[0].Trim(), double.Parse(cells[1], CultureInfo.InvariantCulture)));
            }
        }

        public static ASDefaultsProvider Instance { get; } = new ASDefaultsProvider();

        static IEnumerable<string[]> Rows(string file)
        {
            foreach (string line in File.ReadAllLines(StubData.PathOf(file))) {
                if (line.StartsWith("#") || line.Trim().Length == 0) {
                    continue;
                }
                yield return line.Split('\t');
            }
        }

        /// <summary>The default's text; throws for a key the database does not hold, as the host does.</summary>
        public string GetDefaultString(int section, string key)
        {
            if (!m_values.TryGetValue(section + "/" + key, out string value)) {
                throw new ArgumentException("No default " + key + " in section " + section);
            }
            return value;
        }

        public string GetDefaultString(eASDefaultSectionID section, string key)
        {
            return GetDefaultString((int)section, key);
        }

        public double GetDefaultDouble(int section, string key)
        {
            return double.Parse(GetDefaultString(section, key), CultureInfo.InvariantCulture);
        }

        public double GetDefaultDouble(eASDefaultSectionID section, string key)
        {
            return GetDefaultDouble((int)section, key);
        }

        public int GetDefaultInt(int section, string key)
        {
            return (int)Math.Round(GetDefaultDouble(section, key));
        }

        public int GetDefaultInt(eASDefaultSectionID section, string key)
        {
            return GetDefaultInt((int)section, key);
        }

        /// <summary>The anchor defaults of a key (the first entry for an unknown key).</summary>
        public void GetAnchorDefaults(int key, out string standard, out string set, out string material, out double diameter, out double length)
        {
            if (!m_anchors.TryGetValue(key, out string[] cells)) {
                cells = m_anchors[0];
            }
            standard = cells[1];
            set = cells[2];
            material = cells[3];
            diameter = double.Parse(cells[4], CultureInfo.InvariantCulture);
            length = double.Parse(cells[5], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The specified compressive strength f'c of a concrete class in kPa (1000 × MPa; the callers scale it by
        /// 0.001), 0 for an unknown class; index is the class's place in the table (-1 when unknown).
        /// </summary>
        public double getDesignBearingStrength(string concreteClass, out double index)
        {
            int i = ConcreteIndex(concreteClass);
            index = i;
            return i < 0 ? 0.0 : m_concrete[i].Value * 1000.0;
        }

        /// <summary>The place of a concrete class in the table, -1 when it is not there.</summary>
        public int ConcreteIndex(string concreteClass)
        {
            string name = (concreteClass ?? string.Empty).Trim();
            return m_concrete.FindIndex(c => string.Equals(c.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The concrete class at a place in the table, empty when out of range.</summary>
        public string ConcreteName(int index)
        {
            return index >= 0 && index < m_concrete.Count ? m_concrete[index].Key : string.Empty;
        }
    }
}
