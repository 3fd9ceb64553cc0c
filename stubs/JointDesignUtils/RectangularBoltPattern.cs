// Stand-in for the support library JointDesignUtils: a rectangular bolt pattern (rows × columns) with its
// edge distances and spacings, and the hole of each connected part.
using System;
using System.Linq;

namespace JointDesignUtils
{
    /// <summary>The holes of a bolt pattern, one entry per connected part.</summary>
    public class BoltHole
    {
        public BoltHole(int nParts, double safetyTolerance)
        {
            int n = Math.Max(nParts, 1);
            HorizLength = new double[n];
            VertLength = new double[n];
            HorizOffset = new double[n];
            VertOffset = new double[n];
            SafetyTolerance = safetyTolerance;
        }

        /// <summary>Hole size across the columns (the slot length for a horizontal slot), mm.</summary>
        public double[] HorizLength { get; set; }
        /// <summary>Hole size across the rows, mm.</summary>
        public double[] VertLength { get; set; }
        public double[] HorizOffset { get; set; }
        public double[] VertOffset { get; set; }
        /// <summary>
        /// What the net-area checks add to a hole for damage in making it (AISC 360 B4.3b): 1/16 in, or
        /// 2 mm in a metric design.
        /// </summary>
        public double SafetyTolerance { get; set; }
    }

    /// <summary>
    /// nv rows by nh columns. IntermedDistRows has nv + 1 entries: [0] the top edge distance (evT),
    /// [1..nv-1] the spacings between rows, [nv] the bottom end distance (evB). IntermedDistCols is the
    /// same for the columns: [0] ehL, [nh] ehR.
    /// </summary>
    public class RectangularBoltPattern
    {
        int m_nv;
        int m_nh;
        double? m_minSpacing;
        double? m_maxSpacing;
        double? m_sv;
        double? m_sh;

        public RectangularBoltPattern(DesignSystem designSystem, int nv, int nh, double boltDiameter, int nParts)
        {
            DesignSystem = designSystem;
            BoltDiameter = boltDiameter;
            NumberOfParts = nParts;
            IntermedDistRows = new double[Math.Max(nv, 0) + 1];
            IntermedDistCols = new double[Math.Max(nh, 0) + 1];
            m_nv = nv;
            m_nh = nh;
            Hole = new BoltHole(nParts, designSystem == DesignSystem.Imperial ? 25.4 / 16.0 : 2.0);
        }

        /// <param name="bStaggerFlag">Passed by the end-plate joints; kept, no layout depends on it here.</param>
        /// <param name="bOtherFlag">Passed by the end-plate joints; kept, no layout depends on it here.</param>
        public RectangularBoltPattern(DesignSystem designSystem, int nv, int nh, double boltDiameter, int nParts, bool bStaggerFlag, bool bOtherFlag)
            : this(designSystem, nv, nh, boltDiameter, nParts)
        {
            Flag1 = bStaggerFlag;
            Flag2 = bOtherFlag;
        }

        public DesignSystem DesignSystem { get; set; }
        public int NumberOfParts { get; }
        public bool Flag1 { get; }
        public bool Flag2 { get; }
        public double BoltDiameter { get; set; }
        public BoltHole Hole { get; set; }
        public double[] IntermedDistRows { get; set; }
        public double[] IntermedDistCols { get; set; }

        /// <summary>Number of rows; setting it resizes the row distances (kept entries stay).</summary>
        public int nv
        {
            get { return m_nv; }
            set
            {
                m_nv = value;
                double[] rows = IntermedDistRows;
                Array.Resize(ref rows, Math.Max(value, 0) + 1);
                IntermedDistRows = rows;
            }
        }

        /// <summary>Number of columns; setting it resizes the column distances (kept entries stay).</summary>
        public int nh
        {
            get { return m_nh; }
            set
            {
                m_nh = value;
                double[] cols = IntermedDistCols;
                Array.Resize(ref cols, Math.Max(value, 0) + 1);
                IntermedDistCols = cols;
            }
        }

        public double evT
        {
            get { return IntermedDistRows[0]; }
            set { IntermedDistRows[0] = value; }
        }

        public double evB
        {
            get { return IntermedDistRows[IntermedDistRows.Length - 1]; }
            set { IntermedDistRows[IntermedDistRows.Length - 1] = value; }
        }

        public double ehL
        {
            get { return IntermedDistCols[0]; }
            set { IntermedDistCols[0] = value; }
        }

        public double ehR
        {
            get { return IntermedDistCols[IntermedDistCols.Length - 1]; }
            set { IntermedDistCols[IntermedDistCols.Length - 1] = value; }
        }

        /// <summary>Vertical spacing: the mean of the spacings between rows (0 with fewer than two rows), unless set.</summary>
        public double sv
        {
            get { return m_sv ?? Mean(InnerRows()); }
            set { m_sv = value; }
        }

        /// <summary>Horizontal spacing: the mean of the spacings between columns (0 with fewer than two columns), unless set.</summary>
        public double sh
        {
            get { return m_sh ?? Mean(InnerCols()); }
            set { m_sh = value; }
        }

        /// <summary>Distance between the first and the last column.</summary>
        public double HorizLength
        {
            get { return InnerCols().Sum(); }
        }

        /// <summary>Distance between the first and the last row.</summary>
        public double VertLength
        {
            get { return InnerRows().Sum(); }
        }

        /// <summary>Height of the pattern with its edge distances: evT + spacings + evB.</summary>
        public double TotalVerticalLength
        {
            get { return IntermedDistRows.Sum(); }
        }

        /// <summary>Width of the pattern with its edge distances: ehL + spacings + ehR.</summary>
        public double TotalHorizontalLength
        {
            get { return IntermedDistCols.Sum(); }
        }

        /// <summary>The smallest spacing between rows or columns, unless set.</summary>
        public double MinSpacing
        {
            get
            {
                if (m_minSpacing.HasValue) {
                    return m_minSpacing.Value;
                }
                double[] spacings = InnerRows().Concat(InnerCols()).ToArray();
                return spacings.Length == 0 ? 0 : spacings.Min();
            }
            set { m_minSpacing = value; }
        }

        /// <summary>The largest spacing between rows or columns, unless set.</summary>
        public double MaxSpacing
        {
            get
            {
                if (m_maxSpacing.HasValue) {
                    return m_maxSpacing.Value;
                }
                double[] spacings = InnerRows().Concat(InnerCols()).ToArray();
                return spacings.Length == 0 ? 0 : spacings.Max();
            }
            set { m_maxSpacing = value; }
        }

        double[] InnerRows()
        {
            return m_nv > 1 ? IntermedDistRows.Skip(1).Take(m_nv - 1).ToArray() : new double[0];
        }

        double[] InnerCols()
        {
            return m_nh > 1 ? IntermedDistCols.Skip(1).Take(m_nh - 1).ToArray() : new double[0];
        }

        static double Mean(double[] values)
        {
            return values.Length == 0 ? 0 : values.Average();
        }
    }
}
