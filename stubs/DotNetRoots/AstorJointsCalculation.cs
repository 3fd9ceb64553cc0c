// Stand-in for the host's joint-calculation database (Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.
// AstorJointsCalculation): the calculation configuration, presize tables by beam depth, gauge presets of
// clip-angle and end-plate joints and minimum bolt edge distances, read from stubs/data
// (joint_configuration.tsv, presize_general.tsv, presize_shearplate.tsv, gauges_clip_angles.tsv,
// gauges_end_plates.tsv, bolt_edge_distances.tsv), and the coefficients of eccentrically loaded bolt
// groups, computed (see EccentricBoltGroup.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using JointDesignUtils;
using NAHostStubs;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorJointsCalculation
    {
        AstorJointsCalculation()
        {
        }

        public static AstorJointsCalculation Instance { get; } = new AstorJointsCalculation();

        /// <summary>The data rows of a table in stubs/data (comment lines and the header skipped).</summary>
        internal static List<string[]> Rows(string file, bool header)
        {
            var rows = new List<string[]>();
            foreach (string line in File.ReadAllLines(StubData.PathOf(file))) {
                if (line.StartsWith("#") || line.Trim().Length == 0) {
                    continue;
                }
                if (header) {
                    header = false;
                    continue;
                }
                rows.Add(line.Split('\t'));
            }
            return rows;
        }

        static double Number(string cell)
        {
            return double.Parse(cell, CultureInfo.InvariantCulture);
        }

        static int Integer(string cell)
        {
            return int.Parse(cell, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The calculation configuration of a node type: weld electrode, design standard (0 LRFD), default
        /// uniform load, uniform-load type, moment type and bolt check method.
        /// </summary>
        public void getConfigurationData(int node, out string weldElectrode, out int naStandard, out int defaultUniformLoad, out int uflType, out int momentType, out int boltCheckMethod)
        {
            var values = new Dictionary<string, string>();
            foreach (string[] cells in Rows("joint_configuration.tsv", false)) {
                values[cells[0]] = cells[1];
            }
            weldElectrode = values["WeldElectrode"];
            naStandard = Integer(values["NAStandard"]);
            defaultUniformLoad = Integer(values["DefaultUniformLoad"]);
            uflType = Integer(values["UFLType"]);
            momentType = Integer(values["MomentType"]);
            boltCheckMethod = Integer(values["BoltCheckMethod"]);
        }

        /// <summary>The row of a presize table for a nominal depth: the deepest row not deeper than it.</summary>
        static string[] PresizeRow(string file, double nominalDepth)
        {
            string[] found = null;
            foreach (string[] cells in Rows(file, true)) {
                if (Number(cells[0]) <= nominalDepth + 1e-6) {
                    found = cells;
                }
            }
            return found;
        }

        /// <summary>Bolt diameter, bolt rows and set-out for a nominal beam depth; false when the table has no row for it.</summary>
        public bool getGeneralPresizeValues(double nominalDepth, out double boltDiameter, out int rows, out double setOut)
        {
            string[] cells = PresizeRow("presize_general.tsv", nominalDepth);
            if (cells == null) {
                boltDiameter = 0.0;
                rows = 0;
                setOut = 0.0;
                return false;
            }
            boltDiameter = Number(cells[1]);
            rows = Integer(cells[2]);
            setOut = Number(cells[3]);
            return true;
        }

        /// <summary>Bolt diameter, plate thickness, bolt rows and first-bolt distance of a shear plate for a nominal beam depth; false (values untouched) when the table has no row for it.</summary>
        public bool getShearPlateGeneralPresizeValues(double nominalDepth, ref double boltDiameter, ref double plateThickness, ref int rows, ref double start)
        {
            string[] cells = PresizeRow("presize_shearplate.tsv", nominalDepth);
            if (cells == null) {
                return false;
            }
            boltDiameter = Number(cells[1]);
            plateThickness = Number(cells[2]);
            rows = Integer(cells[3]);
            start = Number(cells[4]);
            return true;
        }

        /// <summary>The first gauge preset to try for clip angles: 1 when the main member is a column, else 0.</summary>
        public int GetGaugeType4ClipAngles(int node, bool columnSituation)
        {
            return columnSituation ? 1 : 0;
        }

        static string[] GaugeRow(string file, int type)
        {
            foreach (string[] cells in Rows(file, true)) {
                if (Integer(cells[0]) == type) {
                    return cells;
                }
            }
            throw new ArgumentException("No gauge preset " + type + " in " + file);
        }

        public void GetGaugeValues4ClipAngles(int type, out string angleType, out string angleSize, out int longLegSide, out int weldedAt, out int useColumnGauge,
            out double mainBackMark, out double secBackMark, out int mainBolts, out int secBolts, out double mainSpacing, out double secSpacing)
        {
            string[] cells = GaugeRow("gauges_clip_angles.tsv", type);
            angleType = cells[1];
            angleSize = cells[2];
            longLegSide = Integer(cells[3]);
            weldedAt = Integer(cells[4]);
            useColumnGauge = Integer(cells[5]);
            mainBackMark = Number(cells[6]);
            secBackMark = Number(cells[7]);
            mainBolts = Integer(cells[8]);
            secBolts = Integer(cells[9]);
            mainSpacing = Number(cells[10]);
            secSpacing = Number(cells[11]);
        }

        /// <summary>The first gauge preset to try for end plates: 1 when the main member is a column, else 0.</summary>
        public int GetGaugeType4EndPlateJoints(int node, bool columnSituation)
        {
            return columnSituation ? 1 : 0;
        }

        public void GetGaugeValues4EndPlateJoints(int type, out double plateThickness, out int gaugeMode, out double vertDistColumns, out int boltsPerSide, out double vertDistRows)
        {
            string[] cells = GaugeRow("gauges_end_plates.tsv", type);
            plateThickness = Number(cells[1]);
            gaugeMode = Integer(cells[2]);
            vertDistColumns = Number(cells[3]);
            boltsPerSide = Integer(cells[4]);
            vertDistRows = Number(cells[5]);
        }

        /// <summary>
        /// Minimum edge distance (mm) of a bolt of the given diameter (mm): the table row of the smallest
        /// tabulated diameter not below it, 1.25 d beyond the table.
        /// </summary>
        public void GetMinimumBoltEdgeDistance(double boltDiameter, DesignSystem designSystem, out double edgeDistance)
        {
            bool metric = designSystem == DesignSystem.ELMetric;
            double scale = metric ? 1.0 : 25.4;
            double diameter = boltDiameter / scale;
            foreach (string[] cells in Rows("bolt_edge_distances.tsv", true)) {
                if ((cells[0] == "metric") == metric && Number(cells[1]) >= diameter - 1e-6) {
                    edgeDistance = Number(cells[2]) * scale;
                    return;
                }
            }
            edgeDistance = 1.25 * boltDiameter;
        }

        /// <summary>
        /// The table of coefficients C of eccentrically loaded bolt groups for a pattern of bolt columns
        /// at a column spacing (mm) and a load angle from the vertical (degrees). The stand-in names the
        /// table by these three values; readEccentricLoadCoeff computes its entries.
        /// </summary>
        public string readRelatedTable_EccLoadedBolts(int columns, double columnSpacing, double loadAngle)
        {
            return string.Format(CultureInfo.InvariantCulture, "EccentricBolts;{0};{1};{2}", columns, columnSpacing, loadAngle);
        }

        /// <summary>
        /// The coefficient C (in bolt strengths) of a table for a number of bolt rows, a row spacing (mm)
        /// and an eccentricity (mm, from the load line to the group's centroid, measured horizontally).
        /// The stand-in computes it by the instantaneous center of rotation method that the AISC Manual's
        /// tables of eccentrically loaded bolt groups are built on: bolt force R = Rult (1 - e^(-10 D))^0.55,
        /// deformation D proportional to the distance from the center, 0.34 in. at the farthest bolt.
        /// </summary>
        public double readEccentricLoadCoeff(string table, int rows, double rowSpacing, double eccentricity)
        {
            string[] parts = table.Split(';');
            if (parts.Length != 4 || parts[0] != "EccentricBolts") {
                throw new ArgumentException("No table of eccentrically loaded bolts named " + table);
            }
            int columns = Integer(parts[1]);
            double columnSpacing = Number(parts[2]);
            double loadAngle = Number(parts[3]);
            return EccentricBoltGroup.Coefficient(columns, columnSpacing, rows, rowSpacing, loadAngle, eccentricity);
        }
    }
}
