/*
 * Checks bolted joints laid out as one rectangular bolt pattern and writes each step, with its
 * values and state, into a JointDesignReport. The constructor fixes joint type, LRFD or ASD, unit
 * system, pattern and the per-connection-object thickness and tensile strength arrays. Properties
 * set offsets, flags, bolt grade and base-plate data before any check reads them. Check runs the
 * geometric conditions when enabled, then a shear strength check chosen by joint type, then
 * BoltBearingVerification, which finds the governing per-bolt bearing strength and repeats a
 * strength check with it. Each step ORs its CheckState into one result.
 */
using AstDocReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using System;
using System.Linq;
namespace NAJointDesign
{
    /// <summary>
    /// Provides the tools to verify strength for joints connected by bolts.
    /// Only one type of bolt arrangement is supported - rectangles with columns and rows - exactly RectangularBoltPattern type.
    /// </summary>
    public class BoltStrengthCheck
    {
        /// <summary>
        /// Formats numbers with units for report paragraphs; built once in the constructor from the
        /// UnitsManager and read through GenericString.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        private NAStandard m_CheckStandard;
        private JointDesignReport m_Report;
        private RectangularBoltPattern m_BoltPattern;
        private DesignSystem m_DesignSystem;
        private eBoltThreadCondition m_ThreadCondition;
        private NAJoints m_NAJoint;
        /// <summary>
        /// Tensile strength per connection object, indexed like m_ConnObjThickness; the bearing
        /// formulas read both arrays at the same index, so both need at least m_nNumberOfConnObjs
        /// entries.
        /// </summary>
        private double[] m_ConnObjTensileStrength;
        /// <summary>
        /// Thickness per connection object; its length sets m_nNumberOfConnObjs in the constructor,
        /// and the spacing and edge limits read either the smallest entry or the first ones.
        /// </summary>
        private double[] m_ConnObjThickness;
        /// <summary>
        /// LRFD strengths are multiplied by Phi and ASD strengths divided by Omega.
        /// </summary>
        private const double Phi = 0.75;
        private const double Omega = 2.0;
        /// <summary>
        /// Upper bound for every per-object loop, and the size of the offset arrays made in the
        /// constructor.
        /// </summary>
        private int m_nNumberOfConnObjs;
        /// <summary>
        /// Per-object offsets added to evT, evB and ehL in the edge-distance checks and edge
        /// bearing formulas; index 0 is read for the connecting object and index 1 for the beam
        /// side. All start at zero.
        /// </summary>
        private double[] m_BoltVerticalTopOffset;
        private double[] m_BoltVerticalBottomOffset;
        private double[] m_BoltHorizontalLeftOffset;
        /// <summary>
        /// When false, Check still writes the bearing section to the report but returns the state
        /// it had before bearing.
        /// </summary>
        private bool m_bUsedForChecking;
        /// <summary>
        /// Multiplier on the available strength in the eccentric, group and combined-force checks;
        /// defaults to 1.
        /// </summary>
        private int m_nNumberOfIdenticalConnObjs;
        /// <summary>
        /// Bolt grade used for the shear and tensile stress lookups; the constructor gives it a
        /// default so ShearStress works before the property is set.
        /// </summary>
        private string m_sBoltStandard;
        private string m_sBoltMaterial;
        private double m_dfSecBeamWidth;
        private bool m_bOnlyShearForceExists;
        /// <summary>
        /// Gates the call to VerifyConditions at the start of Check; true by default.
        /// </summary>
        private bool m_bVerfiyConditions;
        /// <summary>
        /// Selects the beam-side edge checks for clip angles and splices, and forces the
        /// non-elastic path in Check and BoltBearingVerification unless a bracing path applies
        /// first.
        /// </summary>
        private bool m_bBoltsOnMain;
        /// <summary>
        /// Zero picks the eccentric or group path; any other value picks the elastic path, unless
        /// bolts are on the main member or a bracing path applies.
        /// </summary>
        private int m_nUseElasticMethod;
        /// <summary>
        /// Load angle passed with column count and column spacing to pick the eccentric-load table.
        /// </summary>
        private double m_dfLoadAngle;
        /// <summary>
        /// Lets a GableWallEndPlate joint skip the edge bearing step for connection object 1 only.
        /// </summary>
        private bool m_bSkipBoltEdgeDistanceBearing4Beam;
        /// <summary>
        /// For bracing, gusset and HSS joints, false sends Check to the whole-pattern bracing check
        /// and true to the eccentric, group or elastic checks; it also changes report labels in
        /// bearing.
        /// </summary>
        private bool m_bBoltCheckingOnAdditionalObject;
        /// <summary>
        /// Used only to choose bearing labels for bracing and gusset joints checking an additional
        /// object; BoltsOnGusset is tested after it.
        /// </summary>
        private bool m_bBoltsOnBasePlate;
        private bool m_bBoltsOnGusset;
        /// <summary>
        /// Moment added, divided by the polar sum DD, to both force components of every bolt in
        /// getRU for some bracing joints.
        /// </summary>
        private double m_dM;
        /// <summary>
        /// Starts at 0, so the base-plate flange distance check runs unless a caller sets
        /// double.MaxValue.
        /// </summary>
        private double m_dDistFlangeBolt;
        /// <summary>
        /// Base-plate inputs: plate and support areas feed the concrete bearing check, while the
        /// bolt count and moment arm feed BoltStrengthVerificationAtCombinedForces2.
        /// </summary>
        private double m_dPlateArea;
        private int m_nNumberOfBolts;
        private double m_dMomentArm;
        /// <summary>
        /// Concrete class name passed to ASDefaultsProvider to read the concrete bearing strength.
        /// </summary>
        private string m_sConcreteClass;
        private double m_dSupportArea;
        /// <summary>
        /// Written by ColumnBasesAndBearingOnConcrete on every call, including the failing area
        /// case, so the property reads the last computed value.
        /// </summary>
        private double m_dNominalBearingStrength;
        /// <summary>
        /// Bit flags from NAUtils; the checks compare it by exact equality against pairs of flags,
        /// so a value with any extra bit selects no bearing label and falls to the group check.
        /// </summary>
        private uint m_HSSJointCheck;

        /// <summary>
        /// Shorthand for the unit formatter used by every formatted report paragraph.
        /// </summary>
        UnitFormattableString GenericString { get { return m_UnitFormattableString; } }

        /// <summary>
        /// Verifies if inputs comply to geometric conditions
        /// </summary>
        /// <returns>Overall verification state</returns>
        public CheckState VerifyConditions()
        {
            // Starts with no flags; each comparison below ORs its state in, so the result carries
            // the flags of every check that ran.
            CheckState cs = 0u;
            // Opens the conditions section; all checks below append to it in the order they run.
            m_Report.AddSection(Prompts.Instance["Conditions"]);
            double min_dist_start, min_dist_end, min_dist_avg_within_plate, max_avg_spacing_within_plate;

            // Only base-plate joints check the distance between the column flange and the bolt.
            if ((m_NAJoint == NAJoints.BasePlate) || (m_NAJoint == NAJoints.TubeBasePlate) || (m_NAJoint == NAJoints.CornerBasePlate))
            {
                // double.MaxValue means the distance was not given, so nothing is written for it.
                if (m_dDistFlangeBolt < double.MaxValue)
                {
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_DistanceFlangeBolt"]);
                    double d = 0;
                    // Required distance depends on bolt diameter: up to 25.4 it is the diameter
                    // plus a fixed amount, above that a fixed value. Example: metric, diameter 20
                    // gives 20 + 10 = 30.
                    if (m_BoltPattern.BoltDiameter <= 25.4)
                    {
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_DistanceFlangeBolt_Extend1"]);
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            d = m_BoltPattern.BoltDiameter + 10;
                        else
                            d = m_BoltPattern.BoltDiameter + 12.7;
                    }
                    else
                    {
                        // Bolts above 25.4 use a constant requirement, 20 for metric and 19.05
                        // otherwise, whatever the diameter.
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_DistanceFlangeBolt_Extend2"]);
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            d = 20;
                        else
                            d = 19.049999999999997;
                    }
                    // Required distance is passed first and the given flange-bolt distance second.
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", d, m_dDistFlangeBolt);
                }
            }

            // The unit systems differ only in rounding step and constants; both branches set all
            // four limits used below.
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                // End and average spacing minimums are 2 and 3 times the diameter passed through
                // Utils.roundValueUp with step 5; example, diameter 16 gives 32 and 48 before
                // rounding.
                min_dist_end = Utils.roundValueUp(2 * m_BoltPattern.BoltDiameter, 5);
                // Fixed minimum start distance, used only for joint value 0 and ThroughPlate
                // below.
                min_dist_start = 90;
                min_dist_avg_within_plate = Utils.roundValueUp(3 * m_BoltPattern.BoltDiameter, 5);
                // Maximum spacing is the smaller of 305 and 24 times the thinnest connection
                // object; example, thinnest 10 gives min(305, 240) = 240. Min() throws on an empty
                // thickness array.
                max_avg_spacing_within_plate = Math.Min(305, 24 * m_ConnObjThickness.Min());
            }
            else
            {
                // Same rules as the metric branch with rounding step 3.175 and constants 88.9 and
                // 304.8.
                min_dist_end = Utils.roundValueUp(2 * m_BoltPattern.BoltDiameter, 3.175);
                min_dist_start = 88.89999999999999;
                min_dist_avg_within_plate = Utils.roundValueUp(3 * m_BoltPattern.BoltDiameter, 3.175);
                max_avg_spacing_within_plate = Math.Min(304.79999999999995, 24 * m_ConnObjThickness.Min());
            }

            // End-plate joints compare the bolt gauge, the middle column spacing, with the
            // supported beam width.
            if ((m_NAJoint == NAJoints.SingleSideEndPlate) || (m_NAJoint == NAJoints.FrontPlateSplice) || (m_NAJoint == NAJoints.DoubleSideEndPlate) || (m_NAJoint == NAJoints.GableWallEndPlate) || (m_NAJoint == NAJoints.MomentEndPlate))
            {
                // DoubleSideEndPlate gets a different heading text; the comparison itself is the
                // same.
                if ((m_NAJoint == NAJoints.SingleSideEndPlate) || (m_NAJoint == NAJoints.FrontPlateSplice) || (m_NAJoint == NAJoints.GableWallEndPlate) || (m_NAJoint == NAJoints.MomentEndPlate))
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_GaugeDistance"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_GaugeDistance_Min"]);
                // Index nh / 2 picks the middle column spacing; with nh = 2 the array, as this
                // class reads it, is edge, spacing, edge, and index 1 is the single gauge.
                // SecBeamWidth must be set before this runs.
                cs |= m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.IntermedDistCols[m_BoltPattern.nh / 2], SecBeamWidth);
            }

            // Joint value 0 and ThroughPlate check the left horizontal distance against the fixed
            // start minimum.
            if ((m_NAJoint == 0) || (m_NAJoint == NAJoints.ThroughPlate))
            {
                m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_HorizDistStart1"]);
                cs |= m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.ehL, min_dist_start);
            }

            // Edge distance checks for each joint family; joint types without a case add nothing.
            cs |= VerifyEdgeDistances();

            // Bracing, gusset, base-plate and HSS joints show the spacing headings as subsections,
            // others as paragraphs; the checks themselves are the same.
            if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset) || (m_NAJoint == NAJoints.BasePlate) || (m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex) || (m_NAJoint == NAJoints.TubeBasePlate) || (m_NAJoint == NAJoints.CornerBasePlate))
                m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_MinSpacing1"] + " " + Prompts.Instance["Ref_MinBoltSpace"]);
            else
                m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinSpacing1"] + " " + Prompts.Instance["Ref_MinBoltSpace"]);

            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinSpacing2"]);
            // Required minimum first, the pattern's smallest spacing second.
            cs |= m_Report.Inequality1_GR("Inequality_Distance", min_dist_avg_within_plate, m_BoltPattern.MinSpacing);


            if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset) || (m_NAJoint == NAJoints.BasePlate) || (m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex) || (m_NAJoint == NAJoints.TubeBasePlate) || (m_NAJoint == NAJoints.CornerBasePlate))
                m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_MaxSpacing1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
            else
                m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxSpacing1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);

            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxSpacing2"]);
            // Here the pattern's largest spacing comes first and the limit second.
            cs |= m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.MaxSpacing, max_avg_spacing_within_plate);

            // Only joint value 0 checks the right-hand end distance.
            if (m_NAJoint == 0)
            {
                m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinHorizDistEnd"]);
                cs |= m_Report.Inequality1_GR("Inequality_Distance", min_dist_end, m_BoltPattern.ehR);
            }

            // Includes the edge distance flags returned by VerifyEdgeDistances.
            return cs;
        }


        /// <summary>
        /// Checks minimum and maximum edge distances, choosing which edges and offsets apply by
        /// joint family; the limits come from GetNormEdgeDistances.
        /// </summary>
        private CheckState VerifyEdgeDistances()
        {
            CheckState cs = 0u;

            double min_edge_dist, max_edge_dist0, max_edge_dist1;
            // Minimum from the bolt diameter; max0 belongs to connection object 0 and max1 to
            // object 1, which stays 0 when there is only one object.
            GetNormEdgeDistances(out min_edge_dist, out max_edge_dist0, out max_edge_dist1);

            // Cases that read offset index 1 need two or more connection objects, since the offset
            // arrays are sized to that count.
            switch (m_NAJoint)
            {
                // Shear and through plates check the beam side on the left edge with offset 1,
                // then all four edges of the connecting object with offset 0.
                case NAJoints.ShearPlate:
                case NAJoints.ThroughPlate:
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnBeam"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    // Beam-side edge is ehL plus the beam offset; example ehL 35 and offset 5
                    // gives 40, which is checked against the minimum here and against max1 below.
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1]);

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1], max_edge_dist1);

                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnConnectingObject"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    // The smallest of the four object edges is tested against the minimum, through
                    // Inequality3_OR rather than Inequality1_GR.
                    cs |= m_Report.Inequality3_OR("Inequality_Distance", min_edge_dist, Math.Min(Math.Min((m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[0]), m_BoltPattern.ehR), Math.Min((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0]))));

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    // The largest of the same four edges is tested against max0.
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", Math.Max(Math.Max((m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[0]), m_BoltPattern.ehR), Math.Max((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0]))), max_edge_dist0);
                    break;
                // Clip angles test the beam side only when bolts are not on the main member.
                case NAJoints.ClipAngle:
                case NAJoints.ClipAngleSkewed:
                case NAJoints.DoubleSideClipAngle:
                    if (!m_bBoltsOnMain)
                    {
                        m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnBeam"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1]);

                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1], max_edge_dist1);
                    }
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnConnectingObject"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    // Connecting-object minimum takes ehR, evT and evB with offset 0; ehL is left
                    // out for clip angles.
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, Math.Min(m_BoltPattern.ehR, (Math.Min((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0])))));

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", Math.Max(m_BoltPattern.ehR, (Math.Max((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0])))), max_edge_dist0);
                    break;
                // End plates test all four edges of object 0 only; no beam-side test is written.
                case NAJoints.SingleSideEndPlate:
                case NAJoints.DoubleSideEndPlate:
                case NAJoints.FrontPlateSplice:
                case NAJoints.GableWallEndPlate:
                case NAJoints.MomentEndPlate:
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnConnectingObject"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, Math.Min(Math.Min((m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[0]), m_BoltPattern.ehR), Math.Min((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0]))));

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", Math.Max(Math.Max((m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[0]), m_BoltPattern.ehR), Math.Max((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0]))), max_edge_dist0);
                    break;
                // Splices with bolts on the main member test the left and top beam edges with
                // offset 1; otherwise only the left edge.
                case NAJoints.SpliceJoint:
                    if (m_bBoltsOnMain)
                    {
                        m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnBeam"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, Math.Min((m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1]), (m_BoltPattern.evT + m_BoltVerticalTopOffset[1])));

                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", Math.Max((m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1]), (m_BoltPattern.evT + m_BoltVerticalTopOffset[1])), max_edge_dist1);
                    }
                    else
                    {
                        m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnBeam"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1]);

                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1], max_edge_dist1);
                    }
                    // The connecting-object side is the same for both splice cases: ehR, evT and
                    // evB with offset 0.
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnConnectingObject"] + " " + Prompts.Instance["Ref_Conditions_Bolts_OnBeam"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, Math.Min(m_BoltPattern.ehR, (Math.Min((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0])))));

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", Math.Max(m_BoltPattern.ehR, (Math.Max((m_BoltPattern.evT + m_BoltVerticalTopOffset[0]), (m_BoltPattern.evB + m_BoltVerticalBottomOffset[0])))), max_edge_dist0);
                    break;
                // Bracing, gusset, base-plate and HSS joints test the raw pattern edges without
                // any offset, against the minimum and max0.
                case NAJoints.BracingToPlate:
                case NAJoints.SingleGusset:
                case NAJoints.DoubleGusset:
                case NAJoints.TripleGusset:
                case NAJoints.BasePlate:
                case NAJoints.CornerBasePlate:
                case NAJoints.TubeBasePlate:
                case NAJoints.HSSBracingSimple:
                case NAJoints.HSSBracingComplex:
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"] + " " + Prompts.Instance["Ref_MinEdgeDistance"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    // Smallest of ehR, ehL, evT and evB; example 30, 35, 40, 40 gives 30.
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", min_edge_dist, Math.Min(Math.Min((m_BoltPattern.ehR), (m_BoltPattern.ehL)), Math.Min((m_BoltPattern.evT), (m_BoltPattern.evB))));

                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"] + " " + Prompts.Instance["Ref_MaxBoltEdgeAndSpace"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", Math.Max(Math.Max((m_BoltPattern.ehR), (m_BoltPattern.ehL)), Math.Max((m_BoltPattern.evT), (m_BoltPattern.evB))), max_edge_dist0);
                    break;
            }
            // Zero when the joint type matched no case.
            return cs;
        }

        /// <summary>
        /// This function performs the first stage of the bolt strength verification 
        /// - a resulting force of bolt strength by nominal strength of bolts in combined shear and tension if only force exists.
        /// </summary>
        /// <param name="P">Sum of moment forces</param>
        /// <param name="C">Eccentricity coeff</param>
        /// <param name="rn">Nominal strength of bolt</param>
        /// <param name="bNoTitle">Show title in verification</param>
        /// <returns>Bolt strength verification state</returns>
        private CheckState BoltStrengthVerification(double P, double C, double rn, bool bNoTitle)
        {
            const double Phi = 0.75;
            const double Omega = 2.0;

            CheckState cs = 0u;

            // Check passes false to print the section title; BoltBearingVerification passes true
            // so the repeat lands under its bearing section.
            if (!bNoTitle)
                m_Report.AddSection(Prompts.Instance["JCheck_BoltStrengthVerification"]);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BoltStrengthVerificationFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_BoltStrengthVerificationFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BoltStrengthVerificationFormulaVals"], P, Phi, C, rn, m_nNumberOfIdenticalConnObjs), AstDocReport.ParagraphStatus.Normal);
                // Available strength is identical objects × Phi × C × rn; example 1 × 0.75 × 3.5 ×
                // 100 = 262.5, compared with the demand P passed first.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * Phi * C * rn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BoltStrengthVerificationFormula"] + " " + Prompts.Instance["Ref_JCheck_ASD_BoltStrengthVerificationFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BoltStrengthVerificationFormulaVals"], P, C, rn, Omega, m_nNumberOfIdenticalConnObjs), AstDocReport.ParagraphStatus.Normal);
                // ASD gives identical objects × C × rn / Omega; the same example gives 3.5 × 100 /
                // 2 = 175.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, ((m_nNumberOfIdenticalConnObjs * C * rn) / Omega));
            }

            return cs;
        }

        /// <summary>
        /// This function performs the first stage of the bolt strength verification 
        /// - a resultant force of bolt strength by nominal strength of bolts in combined shear and tension if the resultant moment and shear forces exist.
        /// </summary>
        /// <param name="P_proj">Projected moment forces</param>
        /// <param name="V_proj">Projected shear forces</param>
        /// <param name="V">Normal shear force</param>
        /// <param name="rnv">Nominal shear strength of bolt</param>
        /// <param name="bNoTitle">Show title in verification</param>
        /// <returns>Bolt strength verification state</returns>
        private CheckState BoltStrengthVerification_Elastic(double P_proj, double V_proj, double V, double rnv, bool bNoTitle)
        {
            const double Phi = 0.75;
            const double Omega = 2.0;

            CheckState cs = 0u;

            if (!bNoTitle)
                m_Report.AddSection(Prompts.Instance["JCheck_BoltStrengthVerification_Elastic"]);

            double f_shear;
            // The per-bolt shear strength is used directly; no coefficient or bolt count
            // multiplies it because ru is already a per-bolt force.
            f_shear = rnv;
            double ru;
            // ru is the largest resultant force on any single bolt, from direct shear plus the
            // eccentric moment, computed in getRU.
            getRU(out ru, V_proj, P_proj, V);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BoltStrengthVerificationFormula_Elastic"] + " " + Prompts.Instance["Ref_JCheck_LRFD_BoltStrengthVerificationFormula_Elastic"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BoltStrengthVerificationFormulaVals_Elastic"], ru, Phi, f_shear), AstDocReport.ParagraphStatus.Normal);
                // Per-bolt check of ru against Phi × rn; identical connection objects do not
                // enter.
                cs |= m_Report.Inequality1_GR("Inequality_Force", ru, Phi * f_shear);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BoltStrengthVerificationFormula_Elastic"] + " " + Prompts.Instance["Ref_JCheck_ASD_BoltStrengthVerificationFormula_Elastic"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BoltStrengthVerificationFormulaVals_Elastic"], ru, f_shear, Omega), AstDocReport.ParagraphStatus.Normal);
                // ASD divides the same per-bolt strength by Omega.
                cs |= m_Report.Inequality1_GR("Inequality_Force", ru, (f_shear / Omega));
            }

            return cs;
        }

        /// <summary>
        /// This function performs the first stage of the bolt strength verification 
        /// - a resultant force of bolt strength by nominal strength of bolts in combined shear and tension if the resultant moment and shear forces exist.
        /// </summary>
        /// <param name="dP">Project axial force</param>
        /// <param name="rnv">Nominal shear strength of bolt</param>
        /// <param name="bNoTitle">Show title in verification</param>
        /// <returns>Bolt strength verification state</returns>
        private CheckState BoltStrengthVerification_Bracing(double dP, double rnv, bool bNoTitle)
        {
            const double Phi = 0.75;
            const double Omega = 2.0;

            CheckState cs = 0u;

            if (!bNoTitle)
                m_Report.AddSection(Prompts.Instance["JCheck_BoltStrengthVerification"]);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BoltStrengthVerificationFormula_Bracing"] + " " + Prompts.Instance["Ref_JCheck_LRFD_BoltStrengthVerificationFormula_Bracing"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BoltStrengthVerificationFormula_Bracing_Vals"], dP, Phi, (m_BoltPattern.nv * m_BoltPattern.nh), rnv), AstDocReport.ParagraphStatus.Normal);
                // Strength is Phi × rnv × total bolts nv × nh; example 3 rows and 2 columns with
                // rnv 100 give 0.75 × 100 × 6 = 450. No eccentric coefficient or identical-object
                // factor applies.
                cs |= m_Report.Inequality1_GR("Inequality_Force", dP, (Phi * rnv * (m_BoltPattern.nv * m_BoltPattern.nh)));
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BoltStrengthVerificationFormula_Bracing"] + " " + Prompts.Instance["Ref_JCheck_ASD_BoltStrengthVerificationFormula_Bracing"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BoltStrengthVerificationFormula_Bracing_Vals"], dP, (m_BoltPattern.nv * m_BoltPattern.nh), rnv, Omega), AstDocReport.ParagraphStatus.Normal);
                // ASD: rnv × bolts / Omega, 300 for the same example.
                cs |= m_Report.Inequality1_GR("Inequality_Force", dP, ((rnv * (m_BoltPattern.nv * m_BoltPattern.nh)) / Omega));
            }

            return cs;
        }


        /// <summary>
        /// This function performs the first stage of the bolt strength verification 
        /// - a resulting force of bolt strength by nominal strength of bolts in combined shear and tension if only force exists.
        /// </summary>
        /// <param name="P">Sum of moment forces</param>
        /// <param name="rn">Nominal strength of bolt</param>
        /// <param name="bNoTitle">Show title in verification</param>
        /// <returns>Bolt strength verification state</returns>
        private CheckState BoltGroupStrengthVerification(double P, double rn, bool bNoTitle)
        {
            const double Phi = 0.75;
            const double Omega = 2.0;

            CheckState cs = 0u;

            // Total bolt count takes the place of the eccentric coefficient, so every bolt carries
            // an equal share.
            int onlynLSubGroups = m_BoltPattern.nh * m_BoltPattern.nv;

            if (!bNoTitle)
                m_Report.AddSection(Prompts.Instance["JCheck_BoltStrengthVerification"]);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                // Splices with bolts on the main member only switch the formula text.
                if (((m_NAJoint == NAJoints.SpliceJoint) && (m_bBoltsOnMain)))
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BoltGroupStrengthVerificationFormula_SpliceJoint"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BoltGroupStrengthVerificationFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BoltGroupStrengthVerificationFormulaVals"], P, Phi, onlynLSubGroups, rn, m_nNumberOfIdenticalConnObjs), AstDocReport.ParagraphStatus.Normal);
                // identical objects × Phi × bolts × rn; example 4 bolts, rn 100 and one object
                // give 300.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, (m_nNumberOfIdenticalConnObjs * Phi * onlynLSubGroups * rn));
            }
            else
            {
                if (((m_NAJoint == NAJoints.SpliceJoint) && (m_bBoltsOnMain)))
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BoltGroupStrengthVerificationFormula_SpliceJoint"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BoltGroupStrengthVerificationFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BoltGroupStrengthVerificationFormulaVals"], P, onlynLSubGroups, rn, Omega, m_nNumberOfIdenticalConnObjs), AstDocReport.ParagraphStatus.Normal);
                // ASD: identical objects × bolts × rn / Omega, 200 for the same example.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, ((m_nNumberOfIdenticalConnObjs * onlynLSubGroups * rn) / Omega));
            }

            return cs;
        }
        /// <summary>
        /// Looks up the eccentric-load coefficient: the table is chosen by column count, column
        /// spacing and load angle, then read by row count, row spacing and eccentricity. A new
        /// database helper is made on every read.
        /// </summary>
        private double EccentricallyLoadedBoltsCoeff
        {
            get
            {
                DBEccentricallyLoadedBoltsTools db = new DBEccentricallyLoadedBoltsTools();
                string tableName = db.getRelatedTableName(m_BoltPattern.nh, m_BoltPattern.sh, m_dfLoadAngle);
                // Eccentricity is the left edge distance plus half the pattern's horizontal
                // length, the same Ex that getRU uses.
                return db.getEccentricLoadCoeff(tableName, m_BoltPattern.nv, m_BoltPattern.sv, m_BoltPattern.ehL + (m_BoltPattern.HorizLength / 2));
            }
        }


        /// <summary>
        /// Nominal shear stress for the current bolt grade and thread condition, read through Utils
        /// each time it is called.
        /// </summary>
        private double getShearStress(NAStandard CheckStandard)
        {
            double shear_stress = 0.0;
            Utils.GetNominalShearStressFor(m_sBoltStandard, (eBoltThreadCondition)(m_ThreadCondition), out shear_stress);
            return shear_stress;
        }

        /// <summary>
        /// Mean bolt coordinate along one direction, with the first bolt at 0. The array holds an
        /// edge value at each end and the spacings between bolts in between, so Length − 1 bolts;
        /// with one bolt or none the centre is 0.
        /// </summary>
        private static double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            double delta_sum = 0;
            double X = 0;
            int n = (dist.Length - 1);
            if (n <= 1)
                return 0.0;

            // delta_sum is the running coordinate of bolt i + 1 and X sums them. Example: edge,
            // 80, 80, edge gives coordinates 0, 80, 160, X = 240 and a centre of 240 / 3 = 80.
            for (int i = 1; i < dist.Length - 1; i++)
            {
                delta_sum += dist[i];
                X += delta_sum;
            }
            return (X / n);
        }


        /// <summary>
        /// Coordinates of bolt (i, j), both counted from 1, relative to the centre XG, YG: the sum
        /// of the spacings before it minus the centre. Example with spacings 80, 80 and XG 80:
        /// column 1 gives −80 and column 3 gives 80.
        /// </summary>
        private void getRadialDist(int i, int j, double XG, double YG, ref double CijX, ref double CijY)
        {
            double XSum = 0;
            double YSum = 0;
            for (int n = 1; n < i; n++)
            {
                XSum += m_BoltPattern.IntermedDistCols[n];
            }
            for (int n = 1; n < j; n++)
            {
                YSum += m_BoltPattern.IntermedDistRows[n];
            }
            CijX = XSum - XG;
            CijY = YSum - YG;

        }
        /// <summary>
        /// Elastic bolt force: spreads the projected forces evenly over all bolts, adds the moment
        /// of V_proj at eccentricity Ex shared by distance from the centre, and returns the largest
        /// resultant on any bolt.
        /// </summary>
        private void getRU(out double ru, double V_proj, double P_proj, double V)
        {
            ru = 0.0;

            double Vx, Vy;
            double Ex;
            Ex = m_BoltPattern.ehL + (m_BoltPattern.HorizLength / 2);
            double XG, YG;
            XG = getWeightCenterCoordinateOnOneDir(m_BoltPattern.IntermedDistCols);
            YG = getWeightCenterCoordinateOnOneDir(m_BoltPattern.IntermedDistRows);
            // Bolt counts along each direction, Length − 1 as in
            // getWeightCenterCoordinateOnOneDir.
            int nLMax = m_BoltPattern.IntermedDistCols.Length - 1;
            int nKMax = m_BoltPattern.IntermedDistRows.Length - 1;

            // Direct share per bolt: V_proj feeds the x part and P_proj the y part.
            Vx = (V_proj / (nLMax * nKMax));
            Vy = (P_proj / (nLMax * nKMax));

            // Sized one larger so bolts are indexed from 1, as getRadialDist expects.
            double[,] CijX = new double[Math.Max(nLMax + 1, 0), Math.Max(nKMax + 1, 0)];
            double[,] CijY = new double[Math.Max(nLMax + 1, 0), Math.Max(nKMax + 1, 0)];

            // DD is the polar sum of squared distances of all bolts from the centre; example 2 × 2
            // bolts at 80 spacing sit at ±40, giving 4 × (1600 + 1600) = 12800.
            double DD = 0;

            for (int i = 1; i <= nLMax; i++)
                for (int j = 1; j <= nKMax; j++)
                {
                    getRadialDist(i, j, XG, YG, ref CijX[i, j], ref CijY[i, j]);
                    DD += Math.Pow(CijX[i, j], 2) + Math.Pow(CijY[i, j], 2);
                }

            // Moment part per bolt is V_proj × Ex × distance / DD, so bolts farther from the
            // centre take more.
            for (int i = 1; i <= nLMax; i++)
            {
                for (int j = 1; j <= nKMax; j++)
                {
                    double NMomY = 0;
                    double NMomX = 0;
                    NMomY = V_proj * Ex * (CijY[i, j] / DD);
                    NMomX = V_proj * Ex * (CijX[i, j] / DD);
                    // These bracing joints add Moment / DD to both components of every bolt.
                    if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.HSSBracingComplex))
                    {
                        NMomY += m_dM / DD;
                        NMomX += m_dM / DD;
                    }

                    // Keeps the largest resultant of the direct and moment parts over all bolts.
                    ru = Math.Max(ru, Math.Sqrt(Math.Pow((Vy + NMomY), 2) + Math.Pow((Vx + NMomX), 2)));
                }
            }
        }

        /// <summary>
        /// Edge distance limits: the minimum comes from AstorJointsCalculation by diameter, and
        /// each maximum is 12 times a thickness, capped at 150 for metric or 152.4 otherwise.
        /// Example metric, thickness 10: min(150, 120) = 120.
        /// </summary>
        private void GetNormEdgeDistances(out double dMinimumEdgeDistance, out double dMaxEdgeDist0, out double dMaxEdgeDist1)
        {
            dMinimumEdgeDistance = 0.0;
            dMaxEdgeDist0 = 0.0;
            dMaxEdgeDist1 = 0.0;
            AstorJointsCalculation.Instance.GetMinimumBoltEdgeDistance(m_BoltPattern.BoltDiameter, m_DesignSystem, out dMinimumEdgeDistance);

            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                // HSS bracing limits max0 by the thinnest object; other joints use object 0.
                if (((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex)))
                    dMaxEdgeDist0 = Math.Min(150.0, 12 * m_ConnObjThickness.Min());
                else
                    dMaxEdgeDist0 = Math.Min(150.0, 12 * m_ConnObjThickness[0]);
                // Reads thickness index 1, so it runs only with a second object.
                if (m_nNumberOfConnObjs > 1)
                    dMaxEdgeDist1 = Math.Min(150.0, 12 * m_ConnObjThickness[1]);
            }
            else
            {
                if (((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex)))
                    dMaxEdgeDist0 = Math.Min(152.4, 12 * m_ConnObjThickness.Min());
                else
                    dMaxEdgeDist0 = Math.Min(152.4, 12 * m_ConnObjThickness[0]);
                if (m_nNumberOfConnObjs > 1)
                    dMaxEdgeDist1 = Math.Min(152.4, 12 * m_ConnObjThickness[1]);
            }
        }
        /// <summary>
        /// Stores the caller's report, pattern and arrays by reference, sizes the offset arrays
        /// from Thicknesses and sets defaults: conditions checked, used for checking, one identical
        /// object, a default bolt grade and thread condition. TensileStrengths needs at least as
        /// many entries as Thicknesses.
        /// </summary>
        public BoltStrengthCheck(NAJoints _NAJoint,
                                 UnitsManager UM,
                                 JointDesignReport Report,
                                 NAStandard CheckStandard,
                                 DesignSystem _DesignSystem,
                                 RectangularBoltPattern pattern,
                                 double[] TensileStrengths,
                                 double[] Thicknesses,
                                 bool bBoltsOnMain,
                                 double dfLoadAngle = 0.0)
        {
            m_NAJoint = _NAJoint;
            m_Report = Report;
            m_BoltPattern = pattern;
            m_ConnObjTensileStrength = TensileStrengths;
            m_ConnObjThickness = Thicknesses;
            m_UnitFormattableString = new UnitFormattableString(UM);

            m_CheckStandard = CheckStandard;


            // The thickness count, not TensileStrengths, sets how many connection objects every
            // loop visits.
            m_nNumberOfConnObjs = Thicknesses.Length;
            m_BoltVerticalTopOffset = new double[m_nNumberOfConnObjs];
            m_BoltVerticalBottomOffset = new double[m_nNumberOfConnObjs];
            m_BoltHorizontalLeftOffset = new double[m_nNumberOfConnObjs];

            m_DesignSystem = _DesignSystem;
            m_bUsedForChecking = true; // default
            m_bVerfiyConditions = true;

            m_nNumberOfIdenticalConnObjs = 1;

            for (int i = 0; i < m_nNumberOfConnObjs; i++)
            {
                m_BoltVerticalTopOffset[i] = 0;
                m_BoltVerticalBottomOffset[i] = 0;
                m_BoltHorizontalLeftOffset[i] = 0;
            }
            // default values in case of undefined check
            m_sBoltStandard = "ASTM A325";
            // Thread condition passed to the shear stress lookup until ThreadCondition is set.
            m_ThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            m_bBoltsOnMain = bBoltsOnMain;
            m_dfLoadAngle = dfLoadAngle;
        }

        /// <summary>
        /// Gets or sets number of Connection Objects (i.e. clip angles, end plates etc.)
        /// </summary>
        public int NumberOfConnObjs
        {
            get { return m_nNumberOfConnObjs; }
            set { m_nNumberOfConnObjs = value; }
        }

        /// <summary>
        /// Gets nominal strength of one bolt, depends only on bolt dimension and quality
        /// </summary>
        public double NominalStrength { get { return (ShearStress * Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4.0); } }

        /// <summary>
        /// Gets shear stress of one bolt, depends only on quality, thread conditions
        /// </summary>
        public double ShearStress { get { return getShearStress(m_CheckStandard); } }

        /// <summary>
        /// Computes bearing strength of holes in the direction of the load
        /// </summary>
        public double[] BoltSpacingBearingStrength
        {
            // Per object: 1.2 × (smallest row spacing − hole vertical length) × thickness ×
            // tensile strength. Example 70, 22, 10, 400 gives 1.2 × 48 × 4000 = 230400. Rebuilt on
            // every read.
            get
            {
                double[] vres = new double[m_nNumberOfConnObjs];
                for (int i = 0; i < m_nNumberOfConnObjs; i++)
                {
                    vres[i] = 1.2 * (BoltMinimumRowSpacing - m_BoltPattern.Hole.VertLength[i]) * m_ConnObjThickness[i] * m_ConnObjTensileStrength[i];
                }
                return vres;

            }
        }

        /// <summary>
        /// Computes bearing strength of holes in the perpendicular direction of the load
        /// </summary>
        public double[] BoltEdgeDistanceBearingStrength
        {
            get
            {
                double[] vres = new double[m_nNumberOfConnObjs];
                // Bracing and gusset joints use the last row entry for object 0 and the first for
                // object 1, with object 0's hole length and no 1.2 factor; they need at least two
                // objects.
                if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset))
                {
                    vres[0] = ((m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1] - m_BoltPattern.Hole.VertLength[0] / 2) * m_ConnObjThickness[0] * m_ConnObjTensileStrength[0]);
                    vres[1] = ((m_BoltPattern.IntermedDistRows[0] - m_BoltPattern.Hole.VertLength[0] / 2) * m_ConnObjThickness[1] * m_ConnObjTensileStrength[1]);
                    return vres;
                }
                for (int i = 0; i < m_nNumberOfConnObjs; i++)
                {
                    // Other joints: 1.2 × (evT + top offset − half hole) × thickness × tensile
                    // strength; example evT 35, hole 22, t 10, Fu 400 gives 1.2 × 24 × 4000 =
                    // 115200.
                    vres[i] = 1.2 * (m_BoltPattern.evT + m_BoltVerticalTopOffset[i] - m_BoltPattern.Hole.VertLength[i] / 2) * m_ConnObjThickness[i] * m_ConnObjTensileStrength[i];
                }
                return vres;
            }

        }

        /// <summary>
        /// Computes limit of bearing strength, depends only on geometry and quality of material
        /// </summary>
        public double[] BoltsBearingUltimateStrengthLimit
        {
            get
            {
                double[] vres = new double[NumberOfConnObjs];
                for (int i = 0; i < NumberOfConnObjs; i++)
                {
                    // Upper limit 2.4 × diameter × thickness × tensile strength; example 2.4 × 20
                    // × 10 × 400 = 192000.
                    vres[i] = 2.4 * m_BoltPattern.BoltDiameter * m_ConnObjThickness[i] * m_ConnObjTensileStrength[i];
                }
                return vres;
            }

        }

        /// <summary>
        /// Gets the minimum distance between bolts on the connected objects (connection objs)
        /// </summary>
        private double BoltMinimumRowSpacing
        {
            get
            {
                // Smallest spacing between rows, entries 1 to nv − 1. Example nv 3 with spacings
                // 70 and 75 gives 70. The array needs at least two entries.
                double vres = m_BoltPattern.IntermedDistRows[1];
                for (int i = 2; i < m_BoltPattern.nv; i++)
                {
                    vres = Math.Min(vres, m_BoltPattern.IntermedDistRows[i]);
                }
                return vres;
            }
        }

        /// <summary>
        /// Gets or sets the offset of the bolt pattern, evT + offset
        /// </summary>
        public double[] BoltVerticalTopOffset { get { return m_BoltVerticalTopOffset; } set { m_BoltVerticalTopOffset = value; } }

        /// <summary>
        /// Gets or sets the offset of the bolt pattern, evB + offset
        /// </summary>
        public double[] BoltVerticalBottomOffset { get { return m_BoltVerticalBottomOffset; } set { m_BoltVerticalBottomOffset = value; } }

        /// <summary>
        /// Gets or sets the offset of the bolt pattern, ehL + offset
        /// </summary>
        public double[] BoltHorizontalLeftOffset { get { return m_BoltHorizontalLeftOffset; } set { m_BoltHorizontalLeftOffset = value; } }

        /// <summary>
        /// Gets or sets if joint is supposed to be designed
        /// </summary>
        public bool UsedForChecking { get { return m_bUsedForChecking; } set { m_bUsedForChecking = value; } }

        /// <summary>
        /// Gets or sets the number of the same connobjs - multiplies force in strength verification
        /// </summary>
        public int NumberOfIdenticalConnObjs { get { return m_nNumberOfIdenticalConnObjs; } set { m_nNumberOfIdenticalConnObjs = value; } }

        /// <summary>
        /// Gets or sets section beam width
        /// </summary>
        public double SecBeamWidth { get { return m_dfSecBeamWidth; } set { m_dfSecBeamWidth = value; } }

        /// <summary>
        /// Gets or sets the bolt standard
        /// </summary>
        public string BoltStandard { get { return m_sBoltStandard; } set { m_sBoltStandard = value; } }

        /// <summary>
        /// Gets or sets the bolt material
        /// </summary>
        public string BoltMaterial { get { return m_sBoltMaterial; } set { m_sBoltMaterial = value; } }

        /// <summary>
        /// Gets or sets the bolt condition
        /// </summary>
        public eBoltThreadCondition ThreadCondition { get { return m_ThreadCondition; } set { m_ThreadCondition = value; } }

        /// <summary>
        /// Performs the check of bolt using all the available parameters.
        /// </summary>
        /// <param name="P">Moment forces</param>
        /// <param name="P_proj">Projected moment forces</param>
        /// <param name="V_proj">Projected shear forces</param>
        /// <param name="V">Normal shear force</param>
        /// <returns>Check status</returns>
        public CheckState Check(double P, double P_proj, double V_proj, double V = 0.0)
        {
            // checkState2 holds the state before bearing, used when UsedForChecking is false.
            CheckState checkState = 0;
            CheckState checkState2 = 0;
            // Both values are read before any branch, so the table lookup and stress lookup run on
            // every call.
            double eccentricityCoeff = EccentricallyLoadedBoltsCoeff;
            double dNominalStrength = NominalStrength;
            if (m_bVerfiyConditions)
                checkState |= VerifyConditions();

            // Bracing, gusset and HSS joints, unless checking an additional object, use the
            // bracing check with the projected force P_proj.
            if ((((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset)) || (m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex)) && (!BoltCheckingOnAdditionalObject))
            {
                checkState |= BoltStrengthVerification_Bracing(P_proj, dNominalStrength, false);
            }
            else if ((m_nUseElasticMethod == 0) || (m_bBoltsOnMain))
            {
                // End plates and splices share the load over all bolts; other joints use the
                // eccentric coefficient.
                if (((m_NAJoint == NAJoints.SingleSideEndPlate) || (m_NAJoint == NAJoints.SpliceJoint) || (m_NAJoint == NAJoints.FrontPlateSplice) || (m_NAJoint == NAJoints.DoubleSideEndPlate) || (m_NAJoint == NAJoints.GableWallEndPlate) || (m_NAJoint == NAJoints.MomentEndPlate)))
                {
                    checkState |= BoltGroupStrengthVerification(P, dNominalStrength, false);
                }
                else
                {
                    checkState |= BoltStrengthVerification(P, eccentricityCoeff, dNominalStrength, false);
                }
            }
            else
            {
                // Elastic path: UseElasticMethod non-zero, bolts not on the main member and the
                // bracing path not taken; it passes P_proj, V_proj and V rather than P.
                dNominalStrength = ShearStress * Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4.0;
                checkState |= BoltStrengthVerification_Elastic(P_proj, V_proj, V, dNominalStrength, false);
            }

            // Saves the state so the bearing flags can be dropped below.
            if (!UsedForChecking)
                checkState2 = checkState;
            // Bearing runs on every call; it repeats a strength check with the bearing-governed rn
            // in place of the nominal bolt strength.
            checkState |= BoltBearingVerification(P, eccentricityCoeff, P_proj, V_proj, V);
            // When not used for checking, the bearing section stays in the report but its flags
            // are discarded.
            if (!UsedForChecking)
                checkState = checkState2;
            return checkState;
        }

        /// <summary>
        /// Finds rn, the smallest per-bolt bearing strength over all connection objects from
        /// spacing, edge distance and the 2.4 limit, writes each term, then runs the strength check
        /// that matches the joint with rn in place of the bolt shear strength.
        /// </summary>
        public CheckState BoltBearingVerification(double P, double C, double P_proj, double V_proj, double V)
        {
            CheckState cs = 0u;
            // A coefficient near zero means none was passed, so the table value is used.
            if (C < 0.000001)
                C = EccentricallyLoadedBoltsCoeff;

            // Starts at double.MaxValue and only decreases; with no connection objects it stays
            // there and reaches the final check unchanged.
            double rn = double.MaxValue;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltBearingChecking"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearingChecking_Formula"] + " " + Prompts.Instance["Ref_JCheck_BoltBearingChecking"]);
            m_Report.AddParagraph("", AstDocReport.ParagraphStatus.Normal);

            // Each object writes a spacing bearing line and, unless skipped, an edge bearing line,
            // and lowers rn with each.
            for (int i = 0; i < m_nNumberOfConnObjs; i++)
            {
                // Object 0, and object 2 of double-sided joints, is labelled as the connecting
                // part; the label text varies by joint family.
                if ((i == 0) || ((i == 2) && ((m_NAJoint == NAJoints.DoubleSideClipAngle) || (m_NAJoint == NAJoints.DoubleSideEndPlate))))
                {

                    if ((m_NAJoint == NAJoints.ClipAngle) || (m_NAJoint == NAJoints.DoubleSideClipAngle) || (m_NAJoint == NAJoints.ClipAngleSkewed))
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Angle"]));
                    else if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset))
                    {
                        if ((!BoltCheckingOnAdditionalObject))
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_GussetPlate"]));
                        else
                            if (m_NAJoint == NAJoints.BracingToPlate)
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_AnglePlate"]));
                        else
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Plate"]));
                    }
                    else if ((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex))
                    {
                        // HSS labels compare the flag pair exactly; a pair not listed writes no
                        // label.
                        if (m_HSSJointCheck == (NAUtils.kGussetPlate | NAUtils.kSandwichPlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_GussetPlate"]));
                        }
                        else
                            if (m_HSSJointCheck == (NAUtils.kButtStrapPlate | NAUtils.kSandwichPlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_ButtStrapPlate"]));
                        }
                        else
                            if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBeam) || m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBasePlate) || m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kGussetPlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Angle"]));
                        }
                        else
                            if (m_HSSJointCheck == (NAUtils.kEndPlate | NAUtils.kBeam) || m_HSSJointCheck == (NAUtils.kEndPlate | NAUtils.kBasePlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Plate"]));
                        }
                    }
                    else
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Plate"]));
                }
                else
                    if ((i == 2) && (m_NAJoint == NAJoints.SpliceJoint))
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_InnerPlate"]));
                else
                {
                    // Other objects are labelled brace, base plate, gusset or beam depending on
                    // the additional-object and placement flags.
                    if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset))
                    {
                        if ((!BoltCheckingOnAdditionalObject))
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Brace"]));
                        else
                        if (m_bBoltsOnBasePlate)
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_BasePlate"]));
                        else
                         if (m_bBoltsOnGusset)
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_GussetPlate"]));
                        else
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Beam"]));
                    }
                    else if ((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex))
                    {
                        if (m_HSSJointCheck == (NAUtils.kGussetPlate | NAUtils.kSandwichPlate) || m_HSSJointCheck == (NAUtils.kButtStrapPlate | NAUtils.kSandwichPlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_SandwichPlate"]));
                        }
                        else
                            if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBeam))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Beam"]));
                        }
                        else
                            if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBasePlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_BasePlate"]));
                        }
                        else
                            if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kGussetPlate))
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_GussetPlate"]));
                        }
                    }
                    else
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltSpacingBearingStrength_Beam"]));
                }
                // Prints spacing minus hole with thickness and tensile strength twice, once for
                // each term of the formula.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingFormula"], BoltMinimumRowSpacing - m_BoltPattern.Hole.VertLength[i], m_ConnObjThickness[i], m_ConnObjTensileStrength[i], m_BoltPattern.BoltDiameter, m_ConnObjThickness[i], m_ConnObjTensileStrength[i]), AstDocReport.ParagraphStatus.Normal);
                // Each index into these two properties rebuilds their whole arrays.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], BoltSpacingBearingStrength[i], BoltsBearingUltimateStrengthLimit[i]), AstDocReport.ParagraphStatus.Normal);



                // rn keeps the smaller of spacing bearing and the 2.4 limit for this object, and
                // of all earlier objects.
                rn = Math.Min(Math.Min(BoltSpacingBearingStrength[i], BoltsBearingUltimateStrengthLimit[i]), rn);

                // Edge bearing is skipped only for object 1 of a GableWallEndPlate with
                // SkipBoltEdgeDistanceBearing4Beam set.
                if ((i != 1) || (!m_bSkipBoltEdgeDistanceBearing4Beam) || (m_NAJoint != NAJoints.GableWallEndPlate))
                {
                    m_Report.AddParagraph("", AstDocReport.ParagraphStatus.Normal);

                    // Same labelling scheme as the spacing line, except that bracing joints
                    // checking an additional object give every object the connecting-part labels
                    // here.
                    if ((i == 0) || ((i == 2) && ((m_NAJoint == NAJoints.DoubleSideClipAngle) || (m_NAJoint == NAJoints.DoubleSideEndPlate)) || (((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset)) && (BoltCheckingOnAdditionalObject))))
                    {
                        if ((m_NAJoint == NAJoints.ClipAngle) || (m_NAJoint == NAJoints.DoubleSideClipAngle) || (m_NAJoint == NAJoints.ClipAngleSkewed))
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Angle"]));
                        else
                            if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset))
                        {
                            if ((!BoltCheckingOnAdditionalObject))
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_GussetPlate"]));
                            else
                                if (i == 0)
                            {
                                if (m_NAJoint == NAJoints.BracingToPlate)
                                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_AnglePlate"]));
                                else
                                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Plate"]));
                            }
                            else if (m_bBoltsOnBasePlate)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_BasePlate"]));
                            else if (m_bBoltsOnGusset)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_GussetPlate"]));
                            else
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Beam"]));
                        }
                        else if ((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex))
                        {


                            if (m_HSSJointCheck == (NAUtils.kGussetPlate | NAUtils.kSandwichPlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_GussetPlate"]));
                            }
                            else
                                if (m_HSSJointCheck == (NAUtils.kButtStrapPlate | NAUtils.kSandwichPlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_ButtStrapPlate"]));
                            }
                            else
                                if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBeam) || m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBasePlate) || m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kGussetPlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Angle"]));
                            }
                            else
                                if (m_HSSJointCheck == (NAUtils.kEndPlate | NAUtils.kBeam) || m_HSSJointCheck == (NAUtils.kEndPlate | NAUtils.kBasePlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Plate"]));
                            }
                        }
                        else
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Plate"]));
                    }
                    else if ((i == 2) && (m_NAJoint == NAJoints.SpliceJoint))
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_InnerPlate"]));
                    else
                    {
                        if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset))
                        {
                            if ((!BoltCheckingOnAdditionalObject))
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Brace"]));
                            else
                            if (m_bBoltsOnBasePlate)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_BasePlate"]));
                            else
                             if (m_bBoltsOnGusset)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_GussetPlate"]));
                            else
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Beam"]));
                        }
                        else if ((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex))
                        {
                            if (m_HSSJointCheck == (NAUtils.kGussetPlate | NAUtils.kSandwichPlate) || m_HSSJointCheck == (NAUtils.kButtStrapPlate | NAUtils.kSandwichPlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_SandwichPlate"]));
                            }
                            else
                                if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBeam))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Beam"]));
                            }
                            else
                                if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kBasePlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_BasePlate"]));
                            }
                            else
                                if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kGussetPlate))
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_GussetPlate"]));
                            }
                        }
                        else
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltEdgeDistanceBearingStrength_Beam"]));
                    }
                    // The printed edge distance follows the joint family: evT plus the top offset
                    // for most joints, row-end entries for bracing and gusset joints.
                    if ((m_NAJoint != NAJoints.GableWallEndPlate) && (m_NAJoint != NAJoints.BracingToPlate) && (m_NAJoint != NAJoints.SingleGusset) && (m_NAJoint != NAJoints.DoubleGusset) && (m_NAJoint != NAJoints.TripleGusset) && (m_NAJoint != NAJoints.HSSBracingSimple) && (m_NAJoint != NAJoints.HSSBracingComplex))
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingFormula"], m_BoltPattern.evT + m_BoltVerticalTopOffset[i] - m_BoltPattern.Hole.VertLength[i] / 2, m_ConnObjThickness[i], m_ConnObjTensileStrength[i], m_BoltPattern.BoltDiameter, m_ConnObjThickness[i], m_ConnObjTensileStrength[i]), AstDocReport.ParagraphStatus.Normal);
                    else
                    {
                        // On the brace itself, object 0 prints the last row entry and other
                        // objects the first, each less half the hole length.
                        if (((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset) || (m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex) || (m_NAJoint == NAJoints.HSSBracingComplex)) && (!BoltCheckingOnAdditionalObject))
                        {
                            if (i == 0)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingFormula"], m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1] - m_BoltPattern.Hole.VertLength[i] / 2, m_ConnObjThickness[i], m_ConnObjTensileStrength[i], m_BoltPattern.BoltDiameter, m_ConnObjThickness[i], m_ConnObjTensileStrength[i]), AstDocReport.ParagraphStatus.Normal);
                            else
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingFormula"], m_BoltPattern.IntermedDistRows[0] - m_BoltPattern.Hole.VertLength[i] / 2, m_ConnObjThickness[i], m_ConnObjTensileStrength[i], m_BoltPattern.BoltDiameter, m_ConnObjThickness[i], m_ConnObjTensileStrength[i]), AstDocReport.ParagraphStatus.Normal);
                        }
                        else
                        {
                            // Otherwise object 0 prints the smaller of the two row-end entries and
                            // other objects evT plus the top offset.
                            if (i != 0)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingFormula"], m_BoltPattern.evT + m_BoltVerticalTopOffset[i] - m_BoltPattern.Hole.VertLength[i] / 2, m_ConnObjThickness[i], m_ConnObjTensileStrength[i], m_BoltPattern.BoltDiameter, m_ConnObjThickness[i], m_ConnObjTensileStrength[i]), AstDocReport.ParagraphStatus.Normal);
                            else
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingFormula"], Math.Min(m_BoltPattern.IntermedDistRows[0], m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1]) - m_BoltPattern.Hole.VertLength[i] / 2, m_ConnObjThickness[i], m_ConnObjTensileStrength[i], m_BoltPattern.BoltDiameter, m_ConnObjThickness[i], m_ConnObjTensileStrength[i]), AstDocReport.ParagraphStatus.Normal);
                        }
                    }
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], BoltEdgeDistanceBearingStrength[i], BoltsBearingUltimateStrengthLimit[i]), AstDocReport.ParagraphStatus.Normal);
                    // rn also takes the edge bearing and the 2.4 limit for this object.
                    rn = Math.Min(Math.Min(BoltEdgeDistanceBearingStrength[i], BoltsBearingUltimateStrengthLimit[i]), rn);
                }

                m_Report.AddParagraph("", AstDocReport.ParagraphStatus.Normal);
            }


            // Prints the governing rn once all objects are done.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearingRnCalcFormulaVals2"], rn), AstDocReport.ParagraphStatus.Normal);
            m_Report.AddParagraph("", AstDocReport.ParagraphStatus.Normal);
            // HSS joints choose the final check by exact flag pair and return here; unlisted pairs
            // use the group check.
            if ((m_NAJoint == NAJoints.HSSBracingSimple) || (m_NAJoint == NAJoints.HSSBracingComplex))
            {
                if (m_HSSJointCheck == (NAUtils.kGussetPlate | NAUtils.kSandwichPlate) || m_HSSJointCheck == (NAUtils.kButtStrapPlate | NAUtils.kSandwichPlate))
                {
                    cs |= BoltStrengthVerification_Bracing(P, rn, true);
                }
                else if (m_HSSJointCheck == (NAUtils.kAngle | NAUtils.kGussetPlate))
                {
                    if (m_nUseElasticMethod == 0)
                        cs |= BoltStrengthVerification(P, C, rn, true);
                    else
                        cs |= BoltStrengthVerification_Elastic(P_proj, V_proj, V, rn, true);
                }
                else
                    cs |= BoltGroupStrengthVerification(P, rn, true);

                return cs;
            }

            // Bracing and gusset joints on the brace itself end with the bracing check.
            if ((m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset))
            {
                if (!BoltCheckingOnAdditionalObject)
                {
                    cs |= BoltStrengthVerification_Bracing(P, rn, true);
                    return cs;
                }
            }

            // Same choice as in Check, except that clip angles and bracing joints with bolts on
            // the main member and an additional object also take the group check.
            if ((m_nUseElasticMethod == 0) || (m_bBoltsOnMain))
            {
                if (((m_NAJoint == NAJoints.SingleSideEndPlate) || (m_NAJoint == NAJoints.SpliceJoint) || (m_NAJoint == NAJoints.FrontPlateSplice) || (m_NAJoint == NAJoints.DoubleSideEndPlate) || (m_NAJoint == NAJoints.GableWallEndPlate) || (m_NAJoint == NAJoints.MomentEndPlate) || ((m_bBoltsOnMain) && ((m_NAJoint == NAJoints.ClipAngle) || (m_NAJoint == NAJoints.ClipAngleSkewed) || (m_NAJoint == NAJoints.DoubleSideClipAngle) || (m_NAJoint == NAJoints.BracingToPlate) || (m_NAJoint == NAJoints.SingleGusset) || (m_NAJoint == NAJoints.DoubleGusset) || (m_NAJoint == NAJoints.TripleGusset)) && BoltCheckingOnAdditionalObject)))
                {
                    cs |= BoltGroupStrengthVerification(P, rn, true);
                }
                else
                {
                    cs |= BoltStrengthVerification(P, C, rn, true);
                }
            }
            else
            {
                // Elastic path uses rn as the per-bolt strength.
                cs |= BoltStrengthVerification_Elastic(P_proj, V_proj, V, rn, true);
            }
            return cs;
        }

        /// <summary>
        /// Gets or sets boolean value which indicates if calculation is only for shear. This allows to use different procedure.
        /// </summary>
        public bool OnlyShearForceExists { get { return m_bOnlyShearForceExists; } set { m_bOnlyShearForceExists = value; } }

        /// <summary>
        /// Gets or sets boolean value which indicates if the geometric conditions are to be checked before bolts are verified
        /// </summary>
        public bool VerfiyConditions { get { return m_bVerfiyConditions; } set { m_bVerfiyConditions = value; } }

        /// <summary>
        /// Gets or sets boolean value which indicates if the elastic method is used(because plastic is used by default!!!)
        /// </summary>
        public int UseElasticMethod { get { return m_nUseElasticMethod; } set { m_nUseElasticMethod = value; } }

        /// <summary>
        /// Gets or sets boolean value which indicates "skip bolt edge distance bearing for bolts on beams @ gable wall end plate joint" 
        /// </summary>
        public bool SkipBoltEdgeDistanceBearing4Beam { get { return m_bSkipBoltEdgeDistanceBearing4Beam; } set { m_bSkipBoltEdgeDistanceBearing4Beam = value; } }

        /// <summary>
        /// Gets or sets boolean value which indicates check added object(web, gusset etc)
        /// </summary>
        public bool BoltCheckingOnAdditionalObject { get { return m_bBoltCheckingOnAdditionalObject; } set { m_bBoltCheckingOnAdditionalObject = value; } }


        /// <summary>
        /// Gets or sets resultant Moment at base plate
        /// </summary>
        public double Moment { get { return m_dM; } set { m_dM = value; } }

        /// <summary>
        /// Gets or sets boolean value which indicates checking bolts on base plate @ one sided moment connection
        /// </summary>
        public bool BoltsOnBasePlate { get { return m_bBoltsOnBasePlate; } set { m_bBoltsOnBasePlate = value; } }

        /// <summary>
        /// Gets or sets boolean value which indicates checking bolts on gusset @ one sided moment connection
        /// </summary>
        public bool BoltsOnGusset { get { return m_bBoltsOnGusset; } set { m_bBoltsOnGusset = value; } }

        /// <summary>
        /// Gets or sets distance from plate edge to bolt center @ base plate connection
        /// </summary>
        public double DistFlangeBolt { get { return m_dDistFlangeBolt; } set { m_dDistFlangeBolt = value; } }

        /// <summary>
        /// Gets or sets Area of base plate area @ base plate connection
        /// </summary>
        public double PlateArea { get { return m_dPlateArea; } set { m_dPlateArea = value; } }

        /// <summary>
        /// Gets or sets Number of bolts @ base plate connection
        /// </summary>
        public int NumberOfBolts { get { return m_nNumberOfBolts; } set { m_nNumberOfBolts = value; } }


        /// <summary>
        /// Gets or sets moment arm value
        /// </summary>
        public double MomentArm { get { return m_dMomentArm; } set { m_dMomentArm = value; } }

        /// <summary>
        /// Gets or sets or sets concrete class of the foundation
        /// </summary>
        public string ConcreteClass { get { return m_sConcreteClass; } set { m_sConcreteClass = value; } }

        /// <summary>
        /// Gets or sets the area foundation concrete
        /// </summary>
        public double SupportArea { get { return m_dSupportArea; } set { m_dSupportArea = value; } }

        /// <summary>
        /// Gets or sets the nominal bearing strength of concrete
        /// </summary>
        public double NominalBearingStrength { get { return m_dNominalBearingStrength; } set { m_dNominalBearingStrength = value; } }

        /// <summary>
        /// Gets or sets HSS type for bolts check
        /// </summary>
        public uint HSSJointCheck { get { return m_HSSJointCheck; } set { m_HSSJointCheck = value; } }

        /// <summary>
        /// Performs the check of bolt using all the available parameters both for shear and tension.
        /// </summary>
        /// <param name="dMu">Moment forces</param>
        /// <param name="Pproj">Projected moment forces</param>
        /// <param name="Vproj">Projected shear forces</param>
        /// <returns>Check status</returns>
        public CheckState BoltStrengthVerificationAtCombinedForces2(double dMu, double Pproj, double Vproj)
        {
            string sLRFD = "Ref_JCheck_LFRD_BasePlateBoltsFormulaExtended";
            string sASD = "Ref_JCheck_ASD_BasePlateBoltsFormulaExtended";

            CheckState cs = 0u;
            m_Report.AddSection(Prompts.Instance["BoltStrengthVerificationAtCombinedForces"]);


            double Phi = 0.75;
            double Omega = 2.0;
            // Bolt area from the diameter; example 20 gives π × 400 / 4 ≈ 314.16.
            double barea = (Math.PI * (Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4)); //Ab

            double FRxy;
            // Bolt stress from moment and axial load: (dMu / (arm × n) + Pproj / n) / Ab, dMu in N·m
            // and the arm in mm. Only NaN, for example when everything is zero, is reset to 0; an
            // infinite value passes on.
            FRxy = (((dMu * 1000.0 / (m_dMomentArm * m_nNumberOfBolts)) + (Pproj / m_nNumberOfBolts)) / barea);

            if (double.IsNaN(FRxy))
                FRxy = 0;

            double ndshear_stress, ns;
            // ns is the tensile stress for grade, material and diameter; the shear stress uses
            // grade and thread condition.
            Utils.getBoltTensileStress(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter, out ns);
            Utils.GetNominalShearStressFor(m_sBoltStandard, (eBoltThreadCondition)(m_ThreadCondition), out ndshear_stress);

            double shear_min, dshear_stress;
            // Example LRFD with F 372, ns 620, f 100: 483.6 − 372 × 100 / 465 = 403.6, capped to
            // 372.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                // Reduced stress is 1.3F − F × f / (Phi × ns), kept between zero and the nominal F.
                dshear_stress = Math.Max(0, (1.3 * ndshear_stress) - (ndshear_stress * FRxy / (Phi * ns)));
                shear_min = Math.Min(dshear_stress, ndshear_stress);
            }
            else
            {
                // ASD: 1.3F − Omega × F × f / ns, kept between 0 and F. Example F 372, ns 620, f
                // 100: 483.6 − 120 = 363.6, below 372.
                dshear_stress = Math.Max(0, (1.3 * ndshear_stress) - (Omega * ndshear_stress * FRxy / ns));
                shear_min = Math.Min(dshear_stress, ndshear_stress);
            }

            double dshear_RN;
            // Per-bolt shear strength from the reduced stress; all m_nNumberOfBolts bolts share
            // the shear, with no eccentric coefficient or identical-object factor.
            dshear_RN = (shear_min * barea);

            double dRN1;
            dRN1 = (m_nNumberOfBolts * dshear_RN);

            double dRN;
            dRN = (dRN1);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BasePlateBoltsFormula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BasePlateBoltsFormulaExtended"] + " " + Prompts.Instance[sLRFD]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BasePlateBoltsFormulaVals"], ndshear_stress, ndshear_stress, FRxy, Phi, ns, ndshear_stress), AstDocReport.ParagraphStatus.Normal);

                // The stress comparison is written to the report but its return value is not added
                // to cs; only the force comparison sets the state.
                m_Report.Inequality2_GO("Inequality_Stress", dshear_stress, ndshear_stress);

                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_MomentEndPlateBoltsFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_MomentEndPlateBoltsFormulaVals"], Vproj, Phi, dRN), AstDocReport.ParagraphStatus.Normal);
                // Projected shear against Phi × bolts × reduced per-bolt strength.
                cs |= m_Report.Inequality1_GR("Inequality_Force", Vproj, Phi * dRN);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BasePlateBoltsFormula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BasePlateBoltsFormulaExtended"] + " " + Prompts.Instance[sASD]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BasePlateBoltsFormulaVals"], ndshear_stress, Omega, ndshear_stress, FRxy, ns, ndshear_stress));
                m_Report.Inequality2_GO("Inequality_Stress", dshear_stress, ndshear_stress);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_MomentEndPlateBoltsFormula2"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_MomentEndPlateBoltsFormulaVals"], Vproj, dRN, Omega), AstDocReport.ParagraphStatus.Normal);
                // ASD compares the projected shear with the same strength divided by Omega.
                cs |= m_Report.Inequality1_GR("Inequality_Force", Vproj, dRN / Omega);
            }

            return cs;
        }
        /// <summary>
        /// Concrete bearing under a base plate: reads the concrete strength for ConcreteClass,
        /// computes the nominal bearing strength from plate and support areas, stores it in
        /// NominalBearingStrength and compares dP with it. A support smaller than the plate fails
        /// at once.
        /// </summary>
        public CheckState ColumnBasesAndBearingOnConcrete(double dP)
        {
            string sASD = "Ref_JCheck_BasePlateAreaCondition";
            CheckState cs = 0u;
            m_Report.AddSection(Prompts.Instance["ColumnBasesAndBearingConcrete"]);
            double dsbc;
            // Design bearing strength of the concrete class, scaled by 0.001 before use.
            double dstrenghtConcrete = ASDefaultsProvider.Instance.getDesignBearingStrength(m_sConcreteClass, out dsbc) * 0.001; //fc2
            // A support area below the plate area returns KO with a failed paragraph and no force
            // comparison; the nominal strength is still stored, with a square-root factor below 1.
            if (m_dSupportArea < m_dPlateArea)
            {
                if (m_CheckStandard == NAStandard.LRFD)
                    m_dNominalBearingStrength = (0.85 * dstrenghtConcrete * m_dPlateArea * Math.Sqrt(m_dSupportArea / m_dPlateArea));
                else
                    m_dNominalBearingStrength = (0.35 * dstrenghtConcrete * m_dPlateArea * Math.Sqrt(m_dSupportArea / m_dPlateArea));
                m_Report.AddParagraph(Prompts.Instance["JCheck_BasePlateAreaCondition"] + " " + Prompts.Instance[sASD]);
                m_Report.AddParagraph(Prompts.Instance["Verification_Failed"], AstDocReport.ParagraphStatus.Failed);
                return CheckState.KO;
            }

            // Concrete factors, different from the 0.75 and 2.0 used for bolts.
            const double Phi = 0.6;
            const double Omega = 2.5;

            // A larger support raises strength by √(A2/A1), at most 2 (J8). Example: A2 = 4 × A1
            // doubles it, and a larger A2 adds no more. Equal areas take no factor.
            if (m_dSupportArea > m_dPlateArea)
            {
                // LRFD takes 0.85 and ASD 0.35 times the concrete strength and plate area; example
                // A2 = 2.25 × A1 multiplies by 1.5.
                if (m_CheckStandard == NAStandard.LRFD)
                    m_dNominalBearingStrength = (0.85 * dstrenghtConcrete * m_dPlateArea * Math.Min(Math.Sqrt(m_dSupportArea / m_dPlateArea), 2.0));
                else
                    m_dNominalBearingStrength = (0.35 * dstrenghtConcrete * m_dPlateArea * Math.Min(Math.Sqrt(m_dSupportArea / m_dPlateArea), 2.0));
            }
            else
            {
                // Equal areas, the only case left, use the plate area alone.
                if (m_CheckStandard == NAStandard.LRFD)
                    m_dNominalBearingStrength = (0.85 * dstrenghtConcrete * m_dPlateArea);
                else
                    m_dNominalBearingStrength = (0.35 * dstrenghtConcrete * m_dPlateArea);
            }
            // LRFD compares dP with 0.6 × nominal and ASD with nominal / 2.5; example nominal 1000
            // gives 600 and 400.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BasePlateBearingFormula"] + " " + Prompts.Instance[sASD]);
                cs |= m_Report.Inequality1_GR("Inequality_Force", dP, Phi * m_dNominalBearingStrength);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BasePlateBearingFormula"] + " " + Prompts.Instance[sASD]);
                cs |= m_Report.Inequality1_GR("Inequality_Force", dP, (m_dNominalBearingStrength / Omega));
            }

            return cs;
        }

        /// <summary>
        /// Performs the check of bolt using all the available parameters both for shear and tension.
        /// </summary>
        /// <param name="Pproj">Projected moment forces</param>
        /// <param name="Vproj">Projected shear forces</param>
        /// <returns>Check status</returns>
        public CheckState BoltStrengthVerificationAtCombinedForces(double Pproj, double Vproj)
        {
            string sLRFD = "Ref_JCheck_LFRD_BasePlateBoltsFormulaExtended";
            string sASD = "Ref_JCheck_ASD_BasePlateBoltsFormulaExtended";
            CheckState cs = 0u;
            m_Report.AddSection(Prompts.Instance["BoltStrengthVerificationAtCombinedForces"]);

            const double Phi = 0.75;
            const double Omega = 2.0;
            // Starts from the eccentric-load coefficient; end plates replace it with the bolt
            // count.
            double CC = EccentricallyLoadedBoltsCoeff;

            if ((m_NAJoint == NAJoints.SingleSideEndPlate) || (m_NAJoint == NAJoints.DoubleSideEndPlate) || (m_NAJoint == NAJoints.FrontPlateSplice) || (m_NAJoint == NAJoints.GableWallEndPlate) || (m_NAJoint == NAJoints.MomentEndPlate))
            {
                CC = m_BoltPattern.nv * m_BoltPattern.nh;
            }
            // Shear planes divide the tension stress: 2 for DoubleSideClipAngle, the
            // identical-object count for single clip angles, 1 otherwise.
            int numberShearPlanes = 1;
            if (m_NAJoint == NAJoints.DoubleSideClipAngle)
                numberShearPlanes = 2;

            if ((m_NAJoint == NAJoints.ClipAngle) || (m_NAJoint == NAJoints.ClipAngleSkewed))
                numberShearPlanes = m_nNumberOfIdenticalConnObjs;

            // Average tension stress per bolt area over all bolts and planes; example Pproj
            // 200000, 6 bolts of diameter 20, one plane: 200000 / 1884.96 ≈ 106.1.
            var FRxy = Pproj / (numberShearPlanes * m_BoltPattern.nh * m_BoltPattern.nv * Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4);

            double ns;
            Utils.getBoltTensileStress(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter, out ns);
            // ShearStress reads the nominal shear stress through the same lookup as the bolt
            // strength checks.
            double ndshear_stress = ShearStress;

            double dshear_stress;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                // If the reduced stress is not positive, the bolts keep no shear stress (zero).
                // Example: F = 372, ns = 620, f = 200 gives 483.6 − 160 = 323.6, below the 372
                // cap, so 323.6 applies.
                if (((1.3 * ndshear_stress) - (ndshear_stress * FRxy / (Phi * ns))) > 0.0)
                    dshear_stress = Math.Min(((1.3 * ndshear_stress) - (ndshear_stress * FRxy / (Phi * ns))), ndshear_stress);
                else
                    dshear_stress = 0.0;
            }
            else
            {
                // ASD variant: 1.3F − Omega × F × f / ns, zero when not positive and capped at F.
                if (((1.3 * ndshear_stress) - (Omega * ndshear_stress * FRxy / ns)) > 0.0)
                    dshear_stress = Math.Min(((1.3 * ndshear_stress) - (Omega * ndshear_stress * FRxy / ns)), ndshear_stress);
                else
                    dshear_stress = 0.0;
            }

            double dshear_RN;
            // Per-bolt reduced shear strength over the bolt area.
            dshear_RN = (dshear_stress * Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4);

            double dRN;
            // identical objects × coefficient × per-bolt strength; example 1 × 6 × 100 = 600 for
            // an end plate with six bolts.
            dRN = (NumberOfIdenticalConnObjs * CC * dshear_RN);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_MomentEndPlateBoltsFormula"] + " " + Prompts.Instance[sLRFD]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_MomentEndPlateBoltsFormulaVals"], Vproj, Phi, dRN), AstDocReport.ParagraphStatus.Normal);
                // Projected shear against Phi × dRN here, or dRN / Omega in the ASD branch.
                cs |= m_Report.Inequality1_GR("Inequality_Force", Vproj, Phi * dRN);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_MomentEndPlateBoltsFormula"] + " " + Prompts.Instance[sASD]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_MomentEndPlateBoltsFormulaVals"], Vproj, dRN, Omega), AstDocReport.ParagraphStatus.Normal);
                cs |= m_Report.Inequality1_GR("Inequality_Force", Vproj, dRN / Omega);
            }
            return cs;
        }
    }
}
