/*
 * Checks a brace member in tension for yielding, net-section rupture and block shear, writing each
 * formula and comparison into the design report. Check always runs yielding. Plate and gusset
 * joints with a non-empty bolt pattern add bolted rupture and block shear, while the two HSS joint
 * types add an HSS rupture check whose reduction factor comes from the connection length.
 * Sectional area, connection length, section type, rotation, gap and butt strap thickness come
 * through properties set before Check. The number of identical connected objects multiplies the
 * capacities, and results are merged by bitwise OR.
 */
using System;
using System.Linq;

using JointDesignUtils;
using static NAJointDesign.NAUtils;
using AstDocReport;

namespace NAJointDesign
{
    // Checking the brace (bracing side) for both bracingToGussett and LineConnection connection
    internal class BraceStrengthCheck
    {
        #region Class variables
        // Data for recording formulat
        private JointDesignReport m_Report;

        // Part of display
        private UnitFormattableString m_UnitFormattableString;

        // Data from previous entry from UI
        private NAStandard m_CheckStandard;

        // Input data
        // Bolt pattern
        private RectangularBoltPattern m_BoltPattern;
        // Design system
        private DesignSystem m_DesignSystem;
        // Profile Data
        private ProfileData m_BraceProfData;
        // Material
        private Material m_BraceMaterial;
        // Joint Checked
        private NAJoints m_NAJoint;
        // Number of the braces
        private int m_nNumberOfIdenticalConnObjs;
        // Sectional area of the brace
        private double m_dSectionalArea;
        // Distance from end to bolt interface region
        private double m_dLengthOfConnection;
        // Brace is rotated to minor axis ?
        private Boolean m_bBraceIsRotated;
        // Brace type
        private SectionType m_BraceSectionType;
        // Gap between webs of W shape brace for double buttsraps (unit = mm)
        private Double m_dGap;
        // Buttstrap plate thickness for HSSBracingSimple (unit = mm)
        private Double m_dButtStrapThick;
        #endregion

        #region Constructor & Public & Private Functions
        /// <summary>
        /// Defaults are one connected object, zero gap and butt strap thickness, not rotated, and
        /// section type kNotSet. Sectional area and connection length are not set here and stay
        /// zero until assigned, which gives zero yielding capacity.
        /// </summary>
        public BraceStrengthCheck(NAJoints pJoint, UnitsManager UM,
                                    JointDesignReport Report, NAStandard CheckStandard,
                                    DesignSystem _DesignSystem,
                                    RectangularBoltPattern BoltPattern,
                                    ProfileData _BraceProfData, Material _BraceMaterial)
        {
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_BoltPattern = BoltPattern;
            m_DesignSystem = _DesignSystem;
            m_BraceProfData = _BraceProfData;
            m_BraceMaterial = _BraceMaterial;
            m_nNumberOfIdenticalConnObjs = 1;
            m_NAJoint = pJoint;
            m_dGap = 0.0;
            m_dButtStrapThick = 0.0;
            m_bBraceIsRotated = false;
            m_BraceSectionType = SectionType.kNotSet;
        }
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        // Main check function
        public CheckState Check(double P)
        {
            CheckState cs = CheckState.OK;

            // Check yielding strength
            m_Report.AddSection(Prompts.Instance["JCheck_TensionYieldingStrength"]);
            cs |= Check_TensionYieldingStrength(P);

            // The bolted checks need both pattern counts to be non-zero. Other joint types, or a
            // double gusset with an empty pattern, get only the yielding check.
            if ((m_NAJoint == NAJoints.BracingToPlate || m_NAJoint == NAJoints.SingleGusset ||
                 m_NAJoint == NAJoints.DoubleGusset) && m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_TensionRuptureStrength"]);
                cs |= Check_TensionRuptureStrength(P);

                m_Report.AddSection(Prompts.Instance["JCheck_BlockShearRuptureStrength"]);
                cs |= Check_BlockTensionRuptureStrength(P);

            }
            else if (m_NAJoint == NAJoints.HSSBracingSimple || m_NAJoint == NAJoints.HSSBracingComplex)
            {
                // Check rupture strength for design codes + consider change by member type
                m_Report.AddSection(Prompts.Instance["JCheck_TensionRuptureStrength"]);
                cs |= Check_TensionRuptureStrengthHSSBracingSimple(P);
            }
            return cs;
        }

        // Check for block shear rupture
        private CheckState Check_BlockTensionRuptureStrength(double P)
        {
            CheckState cs = CheckState.OK;

            double PHI = 0.75;
            double OMEGA = 2.0;
            // Added to each hole length when net areas are computed: 2 by default and 1.5875 under
            // Imperial.
            double dLengthDiffStandardHole = 2;
            if (m_DesignSystem == DesignSystem.Imperial)
                dLengthDiffStandardHole = 1.5875;

            // Area subjected to shear
            double Avg = m_nNumberOfIdenticalConnObjs * (m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nh - 1) * m_BoltPattern.sh) * m_BraceProfData.tw;
            // The same shear length less 2.5 holes for nh 3. A 22 hole plus 2 gives 190 − 60 =
            // 130, times 10 = 1300.
            double Avn = m_nNumberOfIdenticalConnObjs *
                        (m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nh - 1) * m_BoltPattern.sh -
                        (m_BoltPattern.nh - 0.5) * (m_BoltPattern.Hole.VertLength[0] + dLengthDiffStandardHole)) * m_BraceProfData.tw;
            // Only bottom bolts should be considered.
            double Ant = m_nNumberOfIdenticalConnObjs *
                        (System.Math.Min(m_BoltPattern.IntermedDistRows[0], m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1]) +
                        (m_BoltPattern.nv - 1) * m_BoltPattern.sv -
                        (m_BoltPattern.nv - 0.5) * (m_BoltPattern.Hole.VertLength[0] + dLengthDiffStandardHole)) * m_BraceProfData.tw;
            // Ant above takes the shorter of the first and last row distances plus (nv − 1)
            // spacings, less (nv − 0.5) holes, also using the hole's vertical length. Its factor
            // is 1.0 when IntermedDistCols has exactly two entries and 0.5 for any other count.
            double FFactorOfAnt = (m_BoltPattern.IntermedDistCols.Length == 2) ? 1.0 : 0.5;

            double BlockShearRupStrengthOption1 = 0.6 * m_BraceMaterial.Fu * Avn + FFactorOfAnt * m_BraceMaterial.Fu * Ant;
            double BlockShearRupStrengthOption2 = 0.6 * m_BraceMaterial.Fy * Avg + FFactorOfAnt * m_BraceMaterial.Fu * Ant;
            // Worked: Fu 400, Fy 250, Avn 1300, Avg 1900, Ant 800 and factor 1.0 give option 1 =
            // 312000 + 320000 = 632000 and option 2 = 285000 + 320000 = 605000, so 605000 governs.
            double BlockShearRupStrengthMin = System.Math.Min(BlockShearRupStrengthOption1, BlockShearRupStrengthOption2);

            // Display formulas of calculation
            m_Report.AddParagraph(Prompts.Instance["JCheck_BraceUltimateBlockShearRuptureStrengthFormula"] + " " +
                                    Prompts.Instance["Ref_JCheck_BraceUltimateBlockShearRuptureStrengthFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BraceUltimateBlockShearRuptureStrengthVals"], m_BraceMaterial.Fu, Avn, FFactorOfAnt,
                                    m_BraceMaterial.Fu, Ant, m_BraceMaterial.Fy, Avg, FFactorOfAnt, m_BraceMaterial.Fu, Ant),
                                    ParagraphStatus.Normal);
            // Displays the two options side by side. Its return is not merged into cs, so only the
            // final comparison below affects the result.
            m_Report.Inequality2_GO("Inequality_Force", BlockShearRupStrengthOption1, BlockShearRupStrengthOption2);

            // Display calculation of nominal strength
            m_Report.AddParagraph(Prompts.Instance["JCheck_RnCalcFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"], BlockShearRupStrengthOption1,
                                                        BlockShearRupStrengthOption2, BlockShearRupStrengthMin), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaBrace"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaVals"], P, PHI, BlockShearRupStrengthMin), ParagraphStatus.Normal);
                // LRFD compares P with 0.75 times the governing block shear strength.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, PHI * BlockShearRupStrengthMin);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaBrace"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaVals"], P, BlockShearRupStrengthMin, OMEGA), ParagraphStatus.Normal);
                // ASD compares P with the governing strength divided by 2.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, BlockShearRupStrengthMin / OMEGA);
            }
            return cs;
        }

        // For HSSBracingSimple and HSSBracingComplex
        private CheckState Check_TensionRuptureStrengthHSSBracingSimple(double P)
        {
            // Net-section rupture for the HSS joint types: a reduction factor from the connection
            // length times Fu times the area left after removing the butt strap and gap width.
            CheckState cs = CheckState.OK;

            double PHI = 0.75;
            double OMEGA = 2.0;
            double modular_factor = 0.0;

            double flange_web_applied = 0.0;    // Consider web when flanges rotated by 90 degree 
            double thickness = 0.0;

            // Round sections: a length from H to 1.3 H gives 1 − H / (π L); for example H 100 and
            // L 120 give about 0.735. A length of 1.3 H or more gives 1.0. A length below H leaves
            // the factor at zero, so the capacity is zero.
            if (m_BraceSectionType == SectionType.kRoundSections)
            {
                if (Utils.dblValueBetween(m_dLengthOfConnection, m_BraceProfData.H,
                                          1.3 * m_BraceProfData.H))
                {
                    modular_factor = 1.0 - m_BraceProfData.H / (m_dLengthOfConnection * Math.PI);
                }
                else if (m_dLengthOfConnection >= 1.3 * m_BraceProfData.H)
                {
                    modular_factor = 1.0;
                }
            }
            else
            {
                double tempH = 0.0;
                double tempW = 0.0;
                // Rotation decides which profile dimension acts as the width in the formula; the
                // unrotated case uses W as tempH and H as tempW.
                if (m_bBraceIsRotated)
                {
                    tempH = m_BraceProfData.H;
                    tempW = m_BraceProfData.W;
                }
                else
                {
                    tempH = m_BraceProfData.W;
                    tempW = m_BraceProfData.H;
                }
                // Worked: tempH 100, tempW 200 and L 300 give (10000 + 40000) / 1200 ≈ 41.67,
                // divided by 300 ≈ 0.139, so the factor is about 0.861. A length shorter than
                // tempW gives 1.0, including the default length of zero.
                if (m_dLengthOfConnection >= tempW)
                {
                    modular_factor = 1.0 - (Math.Pow(tempH, 2.0) + 2.0 * tempH * tempW) / (4.0 *
                        (tempH + tempW)) / (m_dLengthOfConnection);
                }
                else
                {
                    modular_factor = 1.0;
                }
            }

            // Rotation also selects tf instead of tw as the thickness cut by the butt strap.
            // Example: area 5000, strap 10, gap 0 and thickness 8 leave 5000 − 160 = 4840.
            thickness = m_bBraceIsRotated ? m_BraceProfData.tf : m_BraceProfData.tw;
            // For plate double, only webs of the butt strap is enough for consideration.
            flange_web_applied = (m_dSectionalArea - 2.0 * (m_dButtStrapThick + m_dGap) * thickness);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BraceTensionRupture"] + " " + Prompts.Instance["Ref_JCheck_BraceTensionRupture"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BraceTensionRuptureVals"],
                                        P, PHI, m_nNumberOfIdenticalConnObjs, modular_factor, m_BraceMaterial.Fu, flange_web_applied),
                                        ParagraphStatus.Normal);

                // LRFD capacity is 0.75 × objects × factor × Fu × remaining area.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, PHI * m_nNumberOfIdenticalConnObjs * modular_factor * m_BraceMaterial.Fu * flange_web_applied);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BraceTensionRupture"] + " " + Prompts.Instance["Ref_JCheck_BraceTensionRupture"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BraceTensionRuptureVals"],
                                        P, m_nNumberOfIdenticalConnObjs, modular_factor, m_BraceMaterial.Fu, flange_web_applied, OMEGA),
                                        ParagraphStatus.Normal);

                // ASD divides the same product, without PHI, by 2.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * modular_factor * m_BraceMaterial.Fu * flange_web_applied / OMEGA);
            }
            return cs;
        }

        // Check for tension rupture (only for bolted connectio., not for welded connection)
        private CheckState Check_TensionRuptureStrength(double P)
        {
            CheckState cs = CheckState.OK;

            double PHI = 0.75;
            double OMEGA = 2.0;

            // display Ae formula
            m_Report.AddParagraph(Prompts.Instance["JCheck_BraceNetAreaFormula"]);

            // Same hole allowance as in the block shear check.
            double dLengthDiffStandardHole = 2;
            if (m_DesignSystem == DesignSystem.Imperial)
                dLengthDiffStandardHole = 1.5875;

            // Area calculation
            double Ae = m_dSectionalArea - (m_BoltPattern.nh *
                                            (m_BoltPattern.Hole.VertLength[0] + dLengthDiffStandardHole)) * m_BraceProfData.tw;

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BraceNetAreaVals"], Ae, m_dSectionalArea,
                                                        m_BoltPattern.nv, m_BoltPattern.sv, m_BoltPattern.nh,
                                                        m_BoltPattern.Hole.VertLength[0], dLengthDiffStandardHole, m_BraceProfData.tw),
                                                        ParagraphStatus.Normal);

            // The factor is 1.0 only when SectionShape is exactly "F"; every other shape gets 0.6.
            double FFactorOfAe = (m_BraceProfData.SectionShape == "F") ? 1.0 : 0.6;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                // F section don't need shear-lag factor since they have fitting a flat plates to their feet
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BraceTensionRupture"] + " " + Prompts.Instance["Ref_TensionRuptureStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BraceTensionRuptureVals"], P, PHI,
                                                        m_nNumberOfIdenticalConnObjs, FFactorOfAe, m_BraceMaterial.Fu, Ae),
                                                        ParagraphStatus.Normal);

                // LRFD compares P with 0.75 × objects × factor × Fu × Ae.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, PHI * m_nNumberOfIdenticalConnObjs * FFactorOfAe * m_BraceMaterial.Fu * Ae);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BraceTensionRupture"] + " " + Prompts.Instance["Ref_TensionRuptureStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BraceTensionRuptureVals"], P,
                                                        m_nNumberOfIdenticalConnObjs, FFactorOfAe, m_BraceMaterial.Fu, Ae, OMEGA),
                                                        ParagraphStatus.Normal);

                // ASD divides the same product, without PHI, by 2.
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * FFactorOfAe * m_BraceMaterial.Fu * Ae / OMEGA);
            }
            return cs;
        }

        // Check the yield strength based on design spec
        private CheckState Check_TensionYieldingStrength(double P)
        {
            CheckState cs = CheckState.OK;

            // Worked: Fy 345, area 1000 and one object give an LRFD capacity of 0.9 × 345000 =
            // 310500 and an ASD capacity of 345000 / 1.67 ≈ 206587.
            double PHI = 0.9;
            double OMEGA = 1.67;

            // display Ag formula
            m_Report.AddParagraph(Prompts.Instance["JCheck_BraceGrossAreaFormula"]);
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BraceTensionYield"] + " " + Prompts.Instance["Ref_TensionYieldingStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BraceTensionYieldVals"], P, PHI,
                                                        m_nNumberOfIdenticalConnObjs, m_BraceMaterial.Fy, m_dSectionalArea),
                                                        ParagraphStatus.Normal);

                cs |= m_Report.Inequality1_GR("Inequality_Force", P, PHI * m_nNumberOfIdenticalConnObjs * m_BraceMaterial.Fy * m_dSectionalArea);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BraceTensionYield"] + " " + Prompts.Instance["Ref_TensionYieldingStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BraceTensionYieldVals"], P,
                                                        m_nNumberOfIdenticalConnObjs, m_BraceMaterial.Fy, m_dSectionalArea, OMEGA),
                                                        ParagraphStatus.Normal);
                cs |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * m_BraceMaterial.Fy * m_dSectionalArea / OMEGA);
            }
            return cs;
        }
        #endregion


        #region Accessors

        /// <summary>
        /// Multiplies every capacity in this class; a value of zero makes every capacity zero.
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            get
            {
                return m_nNumberOfIdenticalConnObjs;
            }
            set
            {
                m_nNumberOfIdenticalConnObjs = value;
            }
        }

        /// <summary>
        /// Gross area for yielding, the starting area for Ae and the base of the HSS net area.
        /// </summary>
        public double SectionalArea
        {
            get
            {
                return m_dSectionalArea;
            }
            set
            {
                m_dSectionalArea = value;
            }
        }

        /// <summary>
        /// Drives the HSS reduction factor; it is compared with H for round sections and with the
        /// width dimension for the others.
        /// </summary>
        public double LengthOfConnection
        {
            get
            {
                return m_dLengthOfConnection;
            }
            set
            {
                m_dLengthOfConnection = value;
            }
        }

        /// <summary>
        /// Only kRoundSections is handled separately; any other value, including the kNotSet
        /// default, uses the rectangular formula.
        /// </summary>
        public SectionType BraceSectionType
        {
            get
            {
                return m_BraceSectionType;
            }
            set
            {
                m_BraceSectionType = value;
            }
        }

        /// <summary>
        /// Swaps the height and width used in the HSS factor and selects tf instead of tw as the
        /// cut thickness.
        /// </summary>
        public Boolean BraceIsRotated
        {
            get
            {
                return m_bBraceIsRotated;
            }
            set
            {
                m_bBraceIsRotated = value;
            }
        }

        /// <summary>
        /// Added to the butt strap thickness, doubled, and multiplied by the thickness to reduce
        /// the HSS net area.
        /// </summary>
        public double Gap
        {
            get
            {
                return m_dGap;
            }
            set
            {
                m_dGap = value;
            }
        }

        public double ButtStrapPlateThick
        {
            get
            {
                return m_dButtStrapThick;
            }
            set
            {
                m_dButtStrapThick = value;
            }
        }


        #endregion

    }
}
