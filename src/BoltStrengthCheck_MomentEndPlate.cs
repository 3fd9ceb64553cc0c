/*
 * Checks the bolts of a bolted joint against detailing limits and against combined shear and
 * tension, and writes each formula and comparison into a shared design report. The caller builds
 * the object with geometry and bolt counts. It then sets bolt material, thread condition, beam
 * width, the shear-only flag and bolt offsets through properties, and only then calls Check. Check
 * runs the spacing and edge-distance rules for every joint type except four excluded ones, then
 * always runs the bolt strength check. Each step returns a CheckState merged by bitwise OR, so a
 * bit raised by any single comparison stays set in the final result.
 */
using System;
using JointDesignUtils;
using static NAJointDesign.NAUtils;
using AstDocReport;

namespace NAJointDesign
{
    /*
     * NA's bolt checking
     * 
     */
    public class BoltStrengthCheck_MomentEndPlate
    {
        #region Class variables

        /// <summary>
        /// Decides whether Check runs the detailing rules, which heading it writes, and which
        /// edge-distance comparisons VerifyEdgeDistances records.
        /// </summary>
        private NAJoints m_NAJoint;

        // Part of display
        private UnitFormattableString m_UnitFormattableString;

        // Data from previous entry from UI
        private NAStandard m_CheckStandard;

        // Data for recording formulat
        private JointDesignReport m_Report;

        // Input data
        //
        // Thread condition
        private eBoltThreadCondition m_ThreadCondition;
        // Design system
        private DesignSystem m_DesignSystem;
        // Number and pattern of the bolts
        private RectangularBoltPattern m_BoltPattern;
        // Thickness for connecting member. [0] for beam, [1] for column
        private double[] m_ConnObjThickness;
        // Standard of the bolt
        private string m_sBoltStandard;
        // material of the bolt
        private string m_sBoltMaterial;
        // Number of moment bolts
        private int m_nNumberOfMomentCapableBolts;
        // Number of shear bolts
        private int m_nNumberOfShearCapableBolts;
        // Distance between weight centers
        private double m_dfDistBtwWightCenters;
        // Depth of the beam
        private double m_dfSecBeamWidth;
        // Lateral dist between the bolt center and end of the flange of the primary beam 
        private double m_dfBoltFlangeDist;
        // Shear = true;  Moment + axial = false
        private bool m_bOnlyShearForceExists;
        /// <summary>
        /// Offsets added to ehL when edge distances are measured on the beam. Only index 1 is read,
        /// so any array assigned through the property must hold at least two elements.
        /// </summary>
        private double[] m_BoltHorizontalLeftOffset;
        /// <summary>
        /// Right-hand counterpart of the left offsets, read at index 1 together with ehR.
        /// </summary>
        private double[] m_BoltHorizontalRightOffset;
        /// <summary>
        /// When true, the moment and single-side end plate joints also get beam-side edge checks,
        /// written before the connecting-object checks.
        /// </summary>
        private bool m_bVerifyBoltsOnColumn;
        #endregion

        #region Verify_subroutines
        /// <summary>
        /// Builds the detailing section in this order: distance from bolt to flange, gauge against
        /// beam width, edge distances, then minimum and maximum spacing. ELMetric uses the metric
        /// limits and any other design system uses the second set. The thickness array must hold at
        /// least two entries.
        /// </summary>
        private CheckState VerifyConditions()
        {

            // Kept as int so each CheckState can be ORed in and cast back once at the end.
            int cs = 0;
            m_Report.AddSection(Prompts.Instance["Conditions"]); 

            // Fig8, P3-13, pp2... Gauge distance
            double dfMinSpacing, dfMinVertEdgeDist, dfMaxSpacingEdgeDist;
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                // Worked: a 20 bolt gives 20 + 10 = 30 minimum spacing, while a 27 bolt takes the
                // else branch and gets the fixed 20. Utils.Equals lets a diameter of exactly 24
                // take the first branch.
                if (m_BoltPattern.BoltDiameter < 24 || Utils.Equals(m_BoltPattern.BoltDiameter, 24))
                {
                    dfMinSpacing = m_BoltPattern.BoltDiameter + 10;
                }
                else
                {
                    dfMinSpacing = 20;
                }
                // Three diameters go to roundValueUp with a step of 5; for a 20 bolt that is 60.
                dfMinVertEdgeDist = Utils.roundValueUp(3 * m_BoltPattern.BoltDiameter, 5);
                // The thinner of the two plies governs: thicknesses 10 and 16 give 24 × 10 = 240,
                // which is under the 305 cap.
                dfMaxSpacingEdgeDist = System.Math.Min(305.0, 24 * System.Math.Min(m_ConnObjThickness[0], m_ConnObjThickness[1]));
            }
            else
            {
                // Same rules as the metric branch, with the limits, cap and rounding step given as
                // literals in this system.
                if (m_BoltPattern.BoltDiameter < 25.4 || Utils.Equals(m_BoltPattern.BoltDiameter, 25.4))
                {
                    dfMinSpacing = m_BoltPattern.BoltDiameter + 12.7;
                }
                else
                {
                    dfMinSpacing = 19.049999999999997;
                }
                dfMinVertEdgeDist = Utils.roundValueUp(3 * m_BoltPattern.BoltDiameter, 3.175);
                dfMaxSpacingEdgeDist = System.Math.Min(304.79999999999995, 24 * System.Math.Min(m_ConnObjThickness[0], m_ConnObjThickness[1]));
            }
            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinFlangeDist"]);
            // Compares the computed minimum spacing with the bolt-to-flange distance passed to the
            // constructor.
            cs |= (int)m_Report.Inequality1_GR("Inequality_Distance", dfMinSpacing, m_dfBoltFlangeDist);

            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_GaugeDistance"]);
            // The gauge is IntermedDistCols at nh / 2 with integer division, so nh = 2 or 3 reads
            // index 1 and nh = 4 reads index 2. It is compared with SecBeamWidth, which must be
            // set beforehand. Because | evaluates left to right, the gauge comparison is written
            // before VerifyEdgeDistances adds its subsections.
            cs |= (int)m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.IntermedDistCols[m_BoltPattern.nh / 2], SecBeamWidth) | (int)VerifyEdgeDistances();

            // Fig14, P3-14, pp, Minimum spacing
            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinSpacing1"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinSpacing2"]);
            // The smallest spacing in the pattern is compared with the three-diameter limit.
            cs |= (int)m_Report.Inequality1_GR("Inequality_Distance", dfMinVertEdgeDist, m_BoltPattern.MinSpacing);

            // Fig16, P3-14 pp, Maximum spacing
            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxSpacing1"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxSpacing2"]);
            // The largest spacing in the pattern is compared with the thickness-based maximum.
            cs |= (int)m_Report.Inequality1_GR("Inequality_Distance", m_BoltPattern.MaxSpacing, dfMaxSpacingEdgeDist);

            return (CheckState)cs;
        }

        // Verfiy bolt receiving shear and moment
        private CheckState VerifyBolts(double M, double P, double V)
        {
            // Adds the capacity of the shear bolts and the moment bolts into one group resistance
            // and checks the applied shear V against it. M and P put tension on each moment bolt,
            // and that tension reduces the shear the bolt can still carry.
            CheckState cs = CheckState.OK;

            // Tu_b, computed next, is the tension stress per moment bolt: M × 1000 over dm × nM,
            // plus P / nM, all divided by the bolt area. Example: M 100, dm 500, nM 4, P 0 gives
            // 50 before dividing by the area. With nM zero the division is done in double, so Tu_b
            // becomes infinite or NaN instead of throwing, and the tests below then leave FuM at
            // zero.
            double PHI = 0.75;
            double OMEGA = 2.0;

            // Moment plus axial force
            double Tu_b = (M * 1000.0 / (dm * nM) + P / nM) /
                (Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4);


            // Load the shearing capacity, and tensile stress
            double FnV = getNominalShearStress(m_CheckStandard);
            // Ft is filled by a lookup on bolt standard, material and diameter. The material is
            // only ever assigned through the BoltMaterial property.
            double Ft;
            Utils.getBoltTensileStress(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter, out Ft);

            // Shear capacity of a single shear bolt
            double FuV = FnV * Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4;

            // The reduced shear stress of a moment bolt is capped at FnV. If 1.3 * FnV minus the
            // tension term is zero or less, FuM stays at zero: the moment bolts carry no shear.
            double FuM = 0;
            // Worked LRFD case: FnV 372, Ft 620 and Tu_b 300 give 372 × 300 / (0.75 × 620) = 240.
            // Then 1.3 × 372 = 483.6, minus 240 is 243.6, which is below FnV, so FuM = 243.6. The
            // ASD branch with the same numbers subtracts 2 × 372 × 300 / 620 = 360 and gives
            // 123.6.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                if (1.3 * FnV - FnV * Tu_b / (PHI * Ft) > 0)
                {
                    FuM = Math.Min(1.3 * FnV - FnV * Tu_b / (PHI * Ft), FnV);
                }
            }
            else
            {
                if (1.3 * FnV - OMEGA * FnV * Tu_b / (Ft) > 0)
                {
                    FuM = Math.Min(1.3 * FnV - OMEGA * FnV * Tu_b / (Ft), FnV);
                }
            }
            // Load the capacity of the bolts used for moment resistance
            FuM *= Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4;

            // Each shear bolt counts at its full shear capacity and each moment bolt at its
            // reduced capacity; the sum is the resistance of the whole group.
            double BoltForceShear = nV * FuV;
            double BoltForceMoment = nM * FuM;
            double BoltForceTotal = BoltForceShear + BoltForceMoment;

            // Compare applied shear and nominal capacity
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_MomentEndPlateBoltsFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_MomentEndPlateBoltsFormulaVals"], V, PHI, BoltForceTotal),
                    ParagraphStatus.Normal);
                // LRFD compares V with PHI times the group resistance.
                cs |= m_Report.Inequality1_GR("Inequality_Force", V, PHI * BoltForceTotal);

            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_MomentEndPlateBoltsFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_MomentEndPlateBoltsFormulaVals"], V, BoltForceTotal, OMEGA),
                    ParagraphStatus.Normal);
                // ASD compares V with the group resistance divided by OMEGA.
                cs |= m_Report.Inequality1_GR("Inequality_Force", V, BoltForceTotal / OMEGA);
            }

            return cs;
        }

        // Get the nominal shear stress used for both compound, bearing-type connection and friction-type connection
        private double getNominalShearStress(NAStandard CheckStandard)
        {
            double FuV = 0;
            // The tabulated value depends on the bolt standard and the thread condition. The
            // constructor leaves the thread condition at its enum default until ThreadCondition is
            // set.
            Utils.GetNominalShearStressFor(m_sBoltStandard, m_ThreadCondition, out FuV);
            return FuV;
        }

        /// <summary>
        /// Formats report values with the units manager passed to the constructor.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        /// <summary>
        /// Picks minimum and maximum edge distances by design system and by whether only shear
        /// acts. Under ELMetric with shear only, bolts of 20, 22 or 24 get a fixed 30 and others
        /// get 1.75 diameters with step 5; for example 16 gives 28 passed to roundValueUp. The
        /// horizontal maximum uses thickness index 0 and the vertical maximum uses index 1, each
        /// capped: a thickness of 10 gives min(150, 120) = 120.
        /// </summary>
        private CheckState VerifyEdgeDistances()
        {
            CheckState cs = CheckState.OK;
            double dfMinVertEdgeDist, dfMaxHorzEdgeDist, dfMaxVertEdgeDist;
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                if (OnlyShearForceExists == true)
                {
                    if (Utils.Equals(m_BoltPattern.BoltDiameter, 20) ||
                        Utils.Equals(m_BoltPattern.BoltDiameter, 22) ||
                        Utils.Equals(m_BoltPattern.BoltDiameter, 24))
                    {
                        dfMinVertEdgeDist = 30;
                    }
                    else
                    {
                        dfMinVertEdgeDist = Utils.roundValueUp(1.75 * m_BoltPattern.BoltDiameter, 5);
                    }
                }
                else
                {
                    dfMinVertEdgeDist = Utils.roundValueUp(1.75 * m_BoltPattern.BoltDiameter, 5);
                }
                dfMaxHorzEdgeDist = System.Math.Min(150.0, 12 * m_ConnObjThickness[0]);
                dfMaxVertEdgeDist = System.Math.Min(150.0, 12 * m_ConnObjThickness[1]);
            }
            else
            {
                // Same selection in the other design system, with its own fixed value for three
                // listed diameters and its own rounding step.
                if (OnlyShearForceExists == true)
                {
                    if (Utils.Equals(m_BoltPattern.BoltDiameter, 19.049999999999997) ||
                        Utils.Equals(m_BoltPattern.BoltDiameter, 22.224999999999998) ||
                        Utils.Equals(m_BoltPattern.BoltDiameter, 25.4))
                    {
                        dfMinVertEdgeDist = 31.75;
                    }
                    else
                    {
                        dfMinVertEdgeDist = Utils.roundValueUp(1.75 * m_BoltPattern.BoltDiameter, 3.175);
                    }
                }
                else
                {
                    dfMinVertEdgeDist = Utils.roundValueUp(1.75 * m_BoltPattern.BoltDiameter, 3.175);
                }
                dfMaxHorzEdgeDist = System.Math.Min(152.39999999999998, 12 * m_ConnObjThickness[0]);
                dfMaxVertEdgeDist = System.Math.Min(152.39999999999998, 12 * m_ConnObjThickness[1]);
            }

            // Fig15, P3-14, pp
            switch(m_NAJoint)
            {
                // Front plate splices check only the connecting object. The smallest of the four
                // pattern edge distances is compared with the minimum, and the largest with the
                // horizontal maximum.
                case NAJoints.FrontPlateSplice:
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnConnectingObject"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", dfMinVertEdgeDist, System.Math.Min(System.Math.Min(m_BoltPattern.ehL, m_BoltPattern.ehR),
                                                                                                                    System.Math.Min(m_BoltPattern.evT, m_BoltPattern.evB)));

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", System.Math.Max(System.Math.Max(m_BoltPattern.ehL, m_BoltPattern.ehR),
                                                                                                            System.Math.Max(m_BoltPattern.evT, m_BoltPattern.evB)), dfMaxHorzEdgeDist);
                    break;
                case NAJoints.SingleSideEndPlate:
                case NAJoints.MomentEndPlate:
                    // Beam-side edges are the pattern edges plus offset index 1 on each side; for
                    // example ehL 35 with an offset of 10 gives 45. Only the left and right edges
                    // are checked here, and the maximum used is the one derived from thickness
                    // index 1.
                    if (m_bVerifyBoltsOnColumn == true)
                    {
                        m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnBeam"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", dfMinVertEdgeDist, System.Math.Min(m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1],
                                                                                                                    m_BoltPattern.ehR + m_BoltHorizontalRightOffset[1]));

                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"]);
                        m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                        cs |= m_Report.Inequality1_GR("Inequality_Distance", System.Math.Max(m_BoltPattern.ehL + m_BoltHorizontalLeftOffset[1],
                                                                                                                    m_BoltPattern.ehR + m_BoltHorizontalRightOffset[1]), dfMaxVertEdgeDist);
                    }

                    // These connecting-object checks run for both end plate joints, whether or not
                    // the beam-side checks ran.
                    m_Report.AddSubSection(Prompts.Instance["Conditions_Bolts_OnConnectingObject"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist1"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MinEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", dfMinVertEdgeDist, System.Math.Min(System.Math.Min(m_BoltPattern.ehL, m_BoltPattern.ehR),
                                                                                                                    System.Math.Min(m_BoltPattern.evT, m_BoltPattern.evB)));

                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist1"]);
                    m_Report.AddParagraph(Prompts.Instance["Conditions_Bolts_MaxEdgeDist2"]);
                    cs |= m_Report.Inequality1_GR("Inequality_Distance", System.Math.Max(System.Math.Max(m_BoltPattern.ehL, m_BoltPattern.ehR),
                                                                                                            System.Math.Max(m_BoltPattern.evT, m_BoltPattern.evB)), dfMaxHorzEdgeDist);
                    break;
            }

            // Joint types not listed in the switch record nothing here and return OK.
            return cs;
        }
        #endregion

        #region Constructor & Public Functions
        /// <summary>
        /// Keeps the thickness array by reference, so later changes to its elements are seen by
        /// Check. The bolt standard gets a fixed default string that BoltStandard can replace.
        /// Material, thread condition, beam width and the shear-only flag are left at their
        /// defaults and need their properties set.
        /// </summary>
        public BoltStrengthCheck_MomentEndPlate(NAJoints _NAJoint, UnitsManager UM,
                                                JointDesignReport Report, NAStandard CheckStandard,
                                                DesignSystem designSystem,
                                                RectangularBoltPattern boltPattern,
                                                double[] Thicknesses,
                                                double dfDistBtwWeightCenters,
                                                int nNumberOfMomentCapableBolts,
                                                int nNumberOfShearCapableBolts,
                                                double dfBoltFlangeDist,
                                                bool bVerifyBoltsOnColumn)
        {
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_DesignSystem = designSystem;
            m_BoltPattern = boltPattern;
            m_ConnObjThickness = Thicknesses;
            m_sBoltStandard = "ASTM A325"; 
            m_nNumberOfMomentCapableBolts = nNumberOfMomentCapableBolts;
            m_nNumberOfShearCapableBolts = nNumberOfShearCapableBolts;
            m_dfDistBtwWightCenters = dfDistBtwWeightCenters;
            m_dfBoltFlangeDist = dfBoltFlangeDist;

            // Offsets start as two zeros, so the beam-side checks see the raw pattern edge
            // distances unless the caller supplies offsets.
            m_BoltHorizontalLeftOffset = new double[2];
            m_BoltHorizontalRightOffset = new double[2];

            m_bVerifyBoltsOnColumn = bVerifyBoltsOnColumn;
            m_NAJoint = _NAJoint;
        }

        /// <summary>
        /// Entry point taking moment M, axial force P and shear V, and returning the combined state
        /// of the detailing and strength checks. The four excluded joint types skip the detailing
        /// checks and get a different section heading.
        /// </summary>
        public CheckState Check(double M, double P, double V)
        {
            CheckState cs = CheckState.OK;
            // Verify the design conditions only for connections specified
            if (m_NAJoint != NAJoints.BracingToPlate && m_NAJoint != NAJoints.SingleGusset 
                && m_NAJoint != NAJoints.HSSBracingSimple && m_NAJoint != NAJoints.HSSBracingComplex)
            {
                cs |= VerifyConditions();
            }

            if (m_NAJoint != NAJoints.BracingToPlate && m_NAJoint != NAJoints.SingleGusset 
                && m_NAJoint != NAJoints.HSSBracingSimple && m_NAJoint != NAJoints.HSSBracingComplex)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_BoltChecking"]);
            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheck_BoltStrengthVerification"]);
            }

            // The strength check runs for every joint type.
            cs |= VerifyBolts(M, P, V);

            return cs;
        }
        public string BoltStandard
        {
            get
            {
                return m_sBoltStandard;
            }
            set
            {
                m_sBoltStandard = value;
            }
        }
        public string BoltMaterial
        {
            get
            {
                return m_sBoltMaterial;
            }
            set
            {
                m_sBoltMaterial = value;
            }
        }
        public eBoltThreadCondition ThreadCondition
        {
            get
            {
                return m_ThreadCondition;
            }
            set
            {
                m_ThreadCondition = value;
            }
        }
        /// <summary>
        /// Number of moment bolts: it divides M and P in VerifyBolts and multiplies the reduced
        /// moment-bolt capacity.
        /// </summary>
        public int nM
        {
            get
            {
                return m_nNumberOfMomentCapableBolts;
            }
            set
            {
                m_nNumberOfMomentCapableBolts = value;
            }
        }
        /// <summary>
        /// Number of shear bolts, each counted at full shear capacity in VerifyBolts.
        /// </summary>
        public int nV
        {
            get
            {
                return m_nNumberOfShearCapableBolts;
            }
            set
            {
                m_nNumberOfShearCapableBolts = value;
            }
        }
        /// <summary>
        /// Lever arm that turns M into bolt tension; together with nM it is the divisor of the
        /// moment term.
        /// </summary>
        public double dm
        {
            get
            {
                return m_dfDistBtwWightCenters;
            }
            set
            {
                m_dfDistBtwWightCenters = value;
            }
        }
        /// <summary>
        /// Limit that the gauge is compared with in VerifyConditions; it stays zero until set.
        /// </summary>
        public double SecBeamWidth
        {
            get
            {
                return m_dfSecBeamWidth;
            }
            set
            {
                m_dfSecBeamWidth = value;
            }
        }
        /// <summary>
        /// Chooses the fixed minimum edge distance for the listed bolt diameters instead of the
        /// rounded 1.75-diameter rule.
        /// </summary>
        public bool OnlyShearForceExists
        {
            get
            {
                return m_bOnlyShearForceExists;
            }
            set
            {
                m_bOnlyShearForceExists = value;
            }
        }

        public double[] BoltHorizontalLeftOffset
        {
            get
            {
                return m_BoltHorizontalLeftOffset;
            }
            set
            {
                m_BoltHorizontalLeftOffset = value;
            }
        }

        public double[] BoltHorizontalRightOffset
        {
            get
            {
                return m_BoltHorizontalRightOffset;
            }
            set
            {
                m_BoltHorizontalRightOffset = value;
            }
        }
        #endregion
    }
}
