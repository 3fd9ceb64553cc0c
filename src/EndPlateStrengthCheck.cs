/*
 * Runs steel end-plate and base-plate strength checks and writes every step, formula and
 * comparison into a JointDesignReport. Check writes the geometric condition first. It then runs
 * either the plate bending and shear pair, when ColumnSituation is set, or the shear yielding,
 * net-section rupture and block shear checks, merging each returned CheckState with |.
 * Check_BasePlateResistanceAtBending is a separate public entry: it sorts the axial load and
 * moment by eccentricity and compares the thickness from CalculateProposedThickness with the plate
 * thickness. These methods read the properties at call time, so the properties need setting
 * beforehand, and with UsedForChecking false the base-plate check overwrites PlateThickness with a
 * designed value.
 */
using AstDocReport;
using JointDesignUtils;
using System;

namespace NAJointDesign
{
    /// <summary>
    /// Holds one plate's geometry, material strengths and option flags. The end-plate path through
    /// Check and the base-plate path share these fields, so a value set through a property affects
    /// whichever path runs next.
    /// </summary>
    class EndPlateStrengthCheck
    {
        /// <summary>
        /// Every check appends its sections, paragraphs and comparisons here as it runs, so the
        /// report follows the order of the calls.
        /// </summary>
        private JointDesignReport m_Report;
        /// <summary>
        /// Created from the UnitsManager in the constructor and reached through GenericString; it
        /// formats each numeric value placed into a report paragraph.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Each check tests this against NAStandard.LRFD only; any other value takes the ASD branch
        /// with its Omega divisor.
        /// </summary>
        private NAStandard m_CheckStandard;
        /// <summary>
        /// Supplies nv, nh, spacings, edge distances and hole sizes to the rupture and block shear
        /// checks.
        /// </summary>
        private RectangularBoltPattern m_BoltPattern;
        private DesignSystem m_DesignSystem;

        /// <summary>
        /// Read by every capacity formula. In design mode the base-plate check replaces it with its
        /// computed thickness, which later calls and the PlateThickness getter then see.
        /// </summary>
        private double m_dfPlateThickness;
        private double m_dfBeamThickness;

        /// <summary>
        /// Fy, copied from the plate material at construction; it enters the yielding capacities
        /// and the base-plate thickness roots.
        /// </summary>
        private double m_dfYieldingStress;
        /// <summary>
        /// Fu, copied from the plate material; it enters the rupture and block shear capacities and
        /// the anchor tension term Fu·da.
        /// </summary>
        private double m_dfTensileStrength;

        /// <summary>
        /// The height sets the gross and net shear areas and the minimum-height condition. Together
        /// with the width it gives the default plate area and the cantilever lengths of the base
        /// plate.
        /// </summary>
        private double m_dfPlateHeight;
        private double m_dfPlateWidth;

        /// <summary>
        /// VerifyConditions compares half of this height with the plate height. The base-plate
        /// formulas use the height as tw and the width as bf.
        /// </summary>
        private double m_dfSecBeamHeight;
        private double m_dfSecBeamWidth;

        /// <summary>
        /// Selects the entry of the hole's VertLength and HorizLength read by the rupture and block
        /// shear checks; it is 0 by default.
        /// </summary>
        private int m_nConnObjIndex;
        /// <summary>
        /// Multiplies every capacity in the three beam-side shear checks; it is 1 by default, so
        /// setting it to 2 doubles each capacity.
        /// </summary>
        private int m_nNumberOfIdenticalConnObjs;

        /// <summary>
        /// True sends Check down the plate bending and shear pair; false, the default, sends it
        /// down the three shear checks.
        /// </summary>
        private bool m_bColumnSituation;
        /// <summary>
        /// Span L, used only in the end-plate bending demand; it stays 0 unless set, and then the
        /// bending demand is zero.
        /// </summary>
        private double m_dfPlateBendingLength;
        /// <summary>
        /// Flange thickness tf, added as tf/2 in the anchor distance da.
        /// </summary>
        private double m_dfBeamFlange;
        /// <summary>
        /// Anchor rod distance d from the plate edge; double.MaxValue makes the base-plate check
        /// stop after an outer-bolts message.
        /// </summary>
        private double m_dAnchorRod;

        /// <summary>
        /// Joint kind that picks between the BasePlate, CornerBasePlate and TubeBasePlate formulas;
        /// a value matching none of them leaves Ymin at 0 in both base-plate methods.
        /// </summary>
        private NAJoints m_NAJoint;
        /// <summary>
        /// Starts as width × height, and PlateArea may replace it. It divides the axial load into
        /// the uniform pressure fp and appears in the concentric and tube formulas.
        /// </summary>
        private double m_dfPlateArea;
        /// <summary>
        /// Bearing limit q in the a_out root; it is 0 until NominalBearingStrength is set. With
        /// that zero divisor, a positive load with positive d + e makes the root's argument
        /// negative infinity, so a_out is NaN.
        /// </summary>
        private double m_dNominalBearingStrength;
        /// <summary>
        /// Round tube plates take Fy·t²/6 as bending capacity instead of Fy·t²/4.
        /// </summary>
        private bool m_bRound;
        /// <summary>
        /// For a tube plate, switches n__ to use the plate length instead of its width.
        /// </summary>
        private bool m_bSideBolts;
        /// <summary>
        /// True (the default) checks the given thickness; false makes the base-plate method design
        /// the thickness first.
        /// </summary>
        private bool m_bUsedForChecking;

        /// <summary>
        /// Stores the arguments and sets defaults: index 0, one identical object, ColumnSituation
        /// false, bending length 0, and a non-round plate without side bolts in checking mode.
        /// dfSecBeamWidth defaults to 0.0, which in the base-plate formulas makes n_ equal B/2 and
        /// zeroes the √(tw·bf)/4 term.
        /// </summary>
        public EndPlateStrengthCheck(NAJoints _NAJoint, UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard, RectangularBoltPattern BoltPattern, DesignSystem _DesignSystem, double dfPlateThickness, double dfBeamThickness, double dfPlateHeight, double dfPlateWidth, Material plateMaterial, double dfSecBeamHeight, double dfSecBeamWidth = 0.0)
        {
            m_NAJoint = _NAJoint;
            m_Report = Report;

            m_dfPlateThickness = dfPlateThickness;
            m_dfPlateHeight = dfPlateHeight;
            m_dfTensileStrength = plateMaterial.Fu;
            m_dfYieldingStress = plateMaterial.Fy;

            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_BoltPattern = BoltPattern;
            m_DesignSystem = _DesignSystem;
            m_nConnObjIndex = 0;
            m_nNumberOfIdenticalConnObjs = 1;
            m_dfBeamThickness = dfBeamThickness;
            m_dfSecBeamHeight = dfSecBeamHeight;
            m_dfSecBeamWidth = dfSecBeamWidth;
            m_dfPlateWidth = dfPlateWidth;
            m_bColumnSituation = false;
            m_dfPlateBendingLength = 0.0;
            // Width was assigned just above and height earlier, so both are in place here; for
            // example 350 × 400 gives 140000. A later PlateArea set replaces this value.
            m_dfPlateArea = m_dfPlateWidth * m_dfPlateHeight;
            m_bRound = false;
            m_bSideBolts = false;
            m_bUsedForChecking = true;

        }

        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }

        }

        /// <summary>
        /// P is the force every check compares with its capacity. The conditions section is written
        /// first, and each later check gets its own section heading before its paragraphs. State
        /// gathers every returned CheckState through |=, so whatever any single comparison
        /// contributes stays in the result.
        /// </summary>
        public CheckState Check(double P)
        {
            CheckState State = new CheckState();


            State |= VerifyConditions();

            // Only one of the two groups runs per call. The bending check reads
            // PlateBendingLength, so that property needs setting before Check when ColumnSituation
            // is true.
            if (ColumnSituation)
            {
                // End Plate Strength at Bending Check
                m_Report.AddSection(Prompts.Instance["JCheck_EndPlateResistanceAtBending"]);

                State |= Check_EndPlateResistanceAtBending(P);

                // End Plate Strength at Shear Check
                m_Report.AddSection(Prompts.Instance["JCheck_EndPlateResistanceAtShear"]);

                State |= Check_EndPlateResistanceAtShear(P);
            }
            else
            {
                // End Plate Shear Yielding Strength Check
                m_Report.AddSection(Prompts.Instance["JCheck_ShearYieldingStrength"]);

                State |= Check_ShearYieldingStrength(P);


                // End Plate Shear Rupture Strength Check
                m_Report.AddSection(Prompts.Instance["JCheck_ShearRuptureStrength"]);

                State |= Check_ShearRuptureStrength(P);



                // End Plate Block Shear Rupture Strength Check
                m_Report.AddSection(Prompts.Instance["JCheck_BlockShearRuptureStrength"]);

                State |= Check_BlockShearRuptureStrength(P);
            }

            return State;
        }


        #region Private Methods

        /// <summary>
        /// Gross area is plate height × thickness. LRFD capacity is 1.0 × 2N × 0.6 × Fy × Ag; ASD
        /// divides the same product by 1.5, where N is NumberOfIdenticalConnObjs. Example: height
        /// 300, t 10, Fy 250 and N 1 give Ag 3000 and 0.6 × 250 × 3000 = 450000. Doubled, that is
        /// 900000 for LRFD and 600000 for ASD.
        /// </summary>
        private CheckState Check_ShearYieldingStrength(double P)
        {
            CheckState State = new CheckState();

            double LRFD_fiYT = 1.0;
            double ASD_OmegaYT = 1.5;

            // Apply Formula for calculating Rn and phi 
            double dGrossArea = m_dfPlateHeight * m_dfPlateThickness;

            m_Report.AddParagraph(Prompts.Instance["JCheck_GrossAreaFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_GrossAreaFormulaVals"], dGrossArea, m_dfPlateHeight, m_dfPlateThickness), ParagraphStatus.Normal);

            // In both branches the fixed factor 2 is also passed to the formula text as its last
            // argument, next to N.
            if (m_CheckStandard == NAStandard.LRFD)
            {

                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthGroupFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthGroupFormulaVals"], P, LRFD_fiYT, m_dfYieldingStress, dGrossArea, NumberOfIdenticalConnObjs, 2), ParagraphStatus.Normal);

                // The comparison of P with the capacity is recorded in the report, and its
                // returned state joins State.
                State |= m_Report.Inequality1_GR("Inequality_Force",
                             P,
                             LRFD_fiYT * (NumberOfIdenticalConnObjs * 2.0) * 0.6 * m_dfYieldingStress * dGrossArea);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthGroupFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthGroupFormulaVals"], P, m_dfYieldingStress, dGrossArea, ASD_OmegaYT, NumberOfIdenticalConnObjs, 2), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Force",
                             P,
                            (NumberOfIdenticalConnObjs * 2.0 * 0.6 * m_dfYieldingStress * dGrossArea) / ASD_OmegaYT);
            }

            return State;
        }

        /// <summary>
        /// Net area takes nv hole heights, read at ConnObjIndex, off the plate height and then
        /// multiplies by thickness. LRFD capacity is 0.75 × 2N × 0.6 × Fu × An; ASD divides 2N ×
        /// 0.6 × Fu × An by 2.0. Example: height 300, nv 3, hole 22 and t 10 give An = 234 × 10 =
        /// 2340. With Fu 400 and N 1, 0.6 × 400 × 2340 × 2 = 1123200, so LRFD gives 842400 and ASD
        /// 561600.
        /// </summary>
        private CheckState Check_ShearRuptureStrength(double P)
        {
            CheckState State = new CheckState();

            double dUTFactor = 0.750;
            double ASD_OmegaUT = 2.0;

            // Apply Formula for calculating Rn and phi 

            double dNetArea = (m_dfPlateHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[ConnObjIndex]) * m_dfPlateThickness;

            // The net-area formula is written before the standard-specific paragraphs, so both
            // standards show the same An.
            m_Report.AddParagraph(Prompts.Instance["JCheck_NetAreaFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_NetAreaFormulaVals"],
                dNetArea, m_dfPlateHeight, m_BoltPattern.nv, m_BoltPattern.Hole.VertLength[ConnObjIndex], m_dfPlateThickness), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthGroupFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthGroupFormulaVals"], P, dUTFactor, m_dfTensileStrength, dNetArea, NumberOfIdenticalConnObjs, 2), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Force",
                            P,
                            dUTFactor * (NumberOfIdenticalConnObjs * 2.0) * 0.6 * m_dfTensileStrength * dNetArea);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearRuptureStrengthGroupFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearRuptureStrengthGroupFormulaVals"], P, m_dfTensileStrength, dNetArea, ASD_OmegaUT, NumberOfIdenticalConnObjs, 2), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Force",
                          P,
                           (NumberOfIdenticalConnObjs * 2.0 * 0.6 * m_dfTensileStrength * dNetArea) / ASD_OmegaUT);
            }

            return State;
        }


        /// <summary>
        /// Takes Rn as the smaller of two block shear sums. One is Fu on the net shear area plus
        /// UT·Fu on the net tension area; the other is Fy on the gross shear area plus the same
        /// tension term. Each is multiplied by N. LRFD compares P with 0.75·Rn and ASD with Rn/2.0.
        /// </summary>
        private CheckState Check_BlockShearRuptureStrength(double P)
        {
            CheckState State = new CheckState();

            double dUTFactor = 0.750;
            double ASD_OmegaUT = 2.0;

            // Apply Formula for calculating Rn and phi 

            int NoShearPlanes = 2;

            // A single bolt column leaves one shear plane; any other nh keeps two.
            if (m_BoltPattern.nh == 1)
            {
                NoShearPlanes = 1;
            }

            // Net shear area per plane is evT plus (nv − 1) spacings minus (nv − 0.5) hole
            // heights. Example: evT 40, nv 3, sv 75, hole 22, t 10 and two planes give (40 + 150 −
            // 55) × 2 × 10 = 2700.
            double dAnvArea1 = (NoShearPlanes * (m_BoltPattern.evT + (m_BoltPattern.nv - 1) * m_BoltPattern.sv - (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[ConnObjIndex])) * m_dfPlateThickness;
            double UT = 1.0;
            // UT drops to 0.5 only when nh/2 exceeds 1, for example nh = 4; nh = 2 keeps 1.0.
            if ((m_BoltPattern.nh / 2) > 1)
            {
                UT = 0.5;
            }
            // Net tension area uses half the bolt columns on each of two sides: ehR plus (nh/2 −
            // 1) spacings minus (nh/2 − 0.5) hole widths. Example: nh 2, ehR 40, hole 22 and t 10
            // give 2 × (40 − 11) × 10 = 580.
            double dAntArea2 = (2.0 * (m_BoltPattern.ehR + ((m_BoltPattern.nh / 2) - 1) * m_BoltPattern.sh - ((m_BoltPattern.nh / 2) - 0.5) * m_BoltPattern.Hole.HorizLength[ConnObjIndex])) * m_dfPlateThickness;
            // Gross shear area per plane is (nv − 1)·sv + evT; with the numbers above, 2 × (150 +
            // 40) × 10 = 3800.
            double dAgvArea3 = (NoShearPlanes * ((m_BoltPattern.nv - 1) * m_BoltPattern.sv + m_BoltPattern.evT)) * m_dfPlateThickness;

            // Example with Fu 400, Fy 250, UT 1 and N 1: Rn1 = 0.6 × 400 × 2700 + 400 × 580 =
            // 880000 and Rn2 = 0.6 × 250 × 3800 + 232000 = 802000. So Rn = 802000, giving 601500
            // for LRFD and 401000 for ASD.
            double dLRFD_Rn_1 = (NumberOfIdenticalConnObjs) * (0.6 * m_dfTensileStrength * dAnvArea1 + UT * m_dfTensileStrength * dAntArea2);
            double dLRFD_Rn_2 = (NumberOfIdenticalConnObjs) * (0.6 * m_dfYieldingStress * dAgvArea3 + UT * m_dfTensileStrength * dAntArea2);
            double dLRFD_Rn = Math.Min(dLRFD_Rn_1, dLRFD_Rn_2);
            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormula"] + " " + Prompts.Instance["Ref_JCheck_BlockShearRuptureStrength"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormulaVals"], dLRFD_Rn, m_dfTensileStrength, dAnvArea1, UT, dAntArea2, m_dfYieldingStress, dAgvArea3, NumberOfIdenticalConnObjs), ParagraphStatus.Normal);

            // Only writes the comparison of the two sums into the report; its returned state is
            // not merged into State, so it does not change the result.
            m_Report.Inequality2_GO("Inequality_Force", dLRFD_Rn_1, dLRFD_Rn_2);

            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"], dLRFD_Rn_1, dLRFD_Rn_2, dLRFD_Rn), ParagraphStatus.Normal);

            // dLRFD_Rn serves both standards; only the factor or divisor applied to it differs.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormulaVals"], P, dUTFactor, dLRFD_Rn), ParagraphStatus.Normal);
                State |= m_Report.Inequality1_GR("Inequality_Force",
                                P, dUTFactor * dLRFD_Rn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormulaVals"], P, dLRFD_Rn, ASD_OmegaUT), ParagraphStatus.Normal);
                State |= m_Report.Inequality1_GR("Inequality_Force",
                            P, (dLRFD_Rn / ASD_OmegaUT));
            }

            return State;
        }

        /// <summary>
        /// Opens the Conditions section and checks the plate height against half of the supported
        /// section height. A section height of 400, for example, gives 200 to compare with the
        /// plate height. Check runs this before any strength check.
        /// </summary>
        private CheckState VerifyConditions()
        {
            CheckState State = new CheckState();

            m_Report.AddSection(Prompts.Instance["Conditions"]);

            m_Report.AddParagraph(Prompts.Instance["Conditions_MinPlateHeight"]);

            return State | m_Report.Inequality1_GR("Inequality_Distance",
                                        0.5 * m_dfSecBeamHeight,
                                        m_dfPlateHeight);
        }

        /// <summary>
        /// Based on Report End Plate Connection for Beam to Column
        /// </summary>
        private CheckState Check_EndPlateResistanceAtBending(double P)
        {
            // Mp = B·t²/4·Fy scaled by 0.001, and the demand is P·L/4 scaled the same way, so the
            // scale cancels in the comparison. LRFD multiplies the demand by 0.9 and compares it
            // with 0.9·Mp; ASD divides the demand by 4·1.67 and compares it with Mp/1.67. Example:
            // B 200, t 20 and Fy 250 give Mp = 200 × 400 / 4 × 250 × 0.001 = 5000.
            CheckState State = new CheckState();
            double m_NAJoins_const = 0.9;
            double m_Omega_b = 1.67;

            double m_dfMp = m_dfPlateWidth * m_dfPlateThickness * m_dfPlateThickness / 4 * m_dfYieldingStress * 0.001; // [kN*m]

            double m_dfM;

            // PlateBendingLength enters only here; at its default of 0 the demand is 0 in both
            // standards.
            if (m_CheckStandard == NAStandard.LRFD)
                m_dfM = m_NAJoins_const * P * .001 * (PlateBendingLength / 4);
            else
                m_dfM = P * .001 * PlateBendingLength / (4 * m_Omega_b);

            m_Report.AddParagraph(Prompts.Instance["JCheck_NominalStrengthInBendingForEndPlateFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_NominalStrengthInBendingForEndPlateFormulaVals"], m_dfMp, m_dfPlateWidth, m_dfPlateThickness, m_dfPlateThickness, m_dfYieldingStress), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_EndPlateResistanceAtBendingFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_EndPlateResistanceAtBendingFormulaVals"], m_dfM, m_NAJoins_const, m_dfMp), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Moment",
                             m_dfM,
                             m_NAJoins_const * m_dfMp);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_EndPlateResistanceAtBendingFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_EndPlateResistanceAtBendingFormulaVals"], m_dfM, m_dfMp, m_Omega_b), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Moment",
                             m_dfM,
                             m_dfMp / m_Omega_b);
            }


            return State;
        }


        /// <summary>
        /// Based on Report End Plate Connection for Beam to Column
        /// </summary>
        private CheckState Check_EndPlateResistanceAtShear(double P)
        {
            // Vp = B·t·0.6·Fy. LRFD compares P with 0.9·Vp and ASD with Vp/1.67. Example: B 200, t
            // 20 and Fy 250 give Vp = 600000, so 540000 for LRFD and about 359281 for ASD.
            CheckState State = new CheckState();
            double m_NAJoins_const = 0.9;
            double m_Omega_b = 1.67;
            double m_dfVp = m_dfPlateWidth * m_dfPlateThickness * 0.6 * m_dfYieldingStress;

            m_Report.AddParagraph(Prompts.Instance["JCheck_NominalStrengthInShearForEndPlateFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_NominalStrengthInShearForEndPlateFormulaVals"], m_dfVp, m_dfPlateWidth, m_dfPlateThickness, m_dfYieldingStress), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_EndPlateResistanceAtShearFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_EndPlateResistanceAtShearFormulaVals"], P, m_NAJoins_const, m_dfVp), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Force",
                            P,
                            m_NAJoins_const * m_dfVp);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_EndPlateResistanceAtShearFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_EndPlateResistanceAtShearFormulaVals"], P, m_dfVp, m_Omega_b), ParagraphStatus.Normal);

                State |= m_Report.Inequality1_GR("Inequality_Force",
                             P,
                             m_dfVp / m_Omega_b);
            }


            return State;
        }

        /// <summary>
        /// Public entry for base plates: m_dfP is the axial load and m_dfM the moment, converted
        /// first. The method writes the bearing bending check and the anchor tension bending check,
        /// then one eccentricity case whose comparisons all set the same tp against the plate
        /// thickness. The cases need P &gt; 0. With M = 0 the concentric case runs, with 0 &lt; M
        /// &lt; P·L/6 (P·B/6 for tubes) the small-eccentricity case, and with M above that the
        /// large one. A negative moment, M exactly at that bound, or P ≤ 0 with M ≠ 0 reaches none.
        /// </summary>
        public CheckState Check_BasePlateResistanceAtBending(double m_dfP, double m_dfM)
        {
            m_dfM *= 1000.0; // N·m, as the joint's cases give it, to N·mm, the unit of the lengths below
            CheckState State = new CheckState();
            // Balanced condition
            double m_dfPaxis = 0;
            for (int i = 1; i < m_BoltPattern.IntermedDistCols.Length - 1; i++)
            {
                m_dfPaxis += m_BoltPattern.IntermedDistCols[i];
            }

            double d;
            double m_Omega;
            double m_Omega_b;
            double fp;
            double Ymin;
            double n;
            double m;
            double lambda_n;
            double m_dfTens_B_New;
            double m_dfC;
            double T_col;

            d = m_dAnchorRod;   // Anchor rod distance from plate edge [mm]
            double tw = m_dfSecBeamHeight;   // [mm]
            double bf = m_dfSecBeamWidth; // [mm]
            double tf_flange = m_dfBeamFlange; // column/beam flange [mm]
            // Example: d 200, tw 300 and tf 20 give da = 200 − 150 + 10 = 60.
            double da = d - tw / 2 + tf_flange / 2; // distance from anchor rod to centerline of the column/beam web [mm]

            // Nothing but this message is written before the test; on a match the method returns a
            // freshly constructed State and skips every comparison.
            if (JointDesignUtils.Utils.Equals(d, double.MaxValue))
            {
                m_Report.AddSection(Prompts.Instance["Message_OuterBolts"]);
                return State;
            }

            double Bplate = m_dfPlateWidth;
            double Lplate = m_dfPlateHeight;

            m_Report.AddSection(Prompts.Instance["JCheck_BasePlateTensionResistance_Formula2"]);

            // The resistance factor 0.9 for LRFD and the divisor 1.67 for ASD serve both bending
            // comparisons and the design-mode thickness.
            m_Omega = 0.9;   // resistance factor
            m_Omega_b = 1.67;
            // Uniform pressure from the axial load over m_dfPlateArea, so a PlateArea override
            // changes fp and every value derived from it.
            fp = 1 * m_dfP / (m_dfPlateArea);

            Ymin = 0;
            // Cantilevers beyond the section: n along the length, n_ and n__ across the width.
            // Example: L 400, B 350, tw 300 and bf 250 give n = (400 − 285)/2 = 57.5, n_ = 75 and
            // n__ = 55.
            n = (Lplate - 0.95 * tw) / 2;
            double n_ = (Bplate - 0.8 * bf) / 2;
            double n__ = (Bplate - 0.8 * tw) / 2;

            // Side bolts on a tube plate measure n__ across the length instead; with L 400 that is
            // (400 − 240)/2 = 80.
            if (m_bSideBolts && m_NAJoint == NAJoints.TubeBasePlate)
            {
                n__ = (Lplate - 0.8 * tw) / 2;
            }

            // Both branches set n_ to double.MinValue, so for corner plates n_ never wins the
            // Math.Max below and Ymin comes from n or √(tw·bf)/4.
            if (m_NAJoint == NAJoints.CornerBasePlate)
            {
                if (m_bSideBolts)
                {
                    n_ = double.MinValue;
                }
                else
                {
                    n_ = double.MinValue;
                }

            }
            // y is the cantilever compared with a_out in the large-eccentricity case; tubes
            // replace it with n__.
            double y = n;

            // With the example numbers, max(57.5, 75, √75000/4 ≈ 68.5) gives Ymin = 75; a
            // CornerBasePlate with the same sizes drops the 75 and gets about 68.5.
            if (m_NAJoint == NAJoints.BasePlate || m_NAJoint == NAJoints.CornerBasePlate)
            {
                // Ymin is the largest of the two cantilevers and λn' = √(tw·bf)/4 (AISC Design Guide 1).
                Ymin = Math.Max(Math.Max(n, n_), Math.Sqrt(tw * bf) / 4);
            }
            else if (m_NAJoint == NAJoints.TubeBasePlate)
            {
                // For tubes Ymin is the larger of n__ and tw/4; with the example, max(55, 75) = 75
                // while y becomes 55.
                double dfSideKType = 1;
                Ymin = Math.Max(n__, dfSideKType * tw / 4);
                y = n__;
            }


            // Called with the moment already scaled by 1000, so tp uses the same moment and
            // eccentricity as the cases below. It is computed before the design step so the
            // designed thickness can take it as a lower bound.
            double tp = CalculateProposedThickness(m_dfP, m_dfM);

            // Design mode sets the thickness to the larger of the bearing-cantilever thickness and
            // tp and writes it back to the field, so T_col, the report values and PlateThickness
            // all use the new thickness.
            if (!m_bUsedForChecking)
            {
                if (m_CheckStandard == NAStandard.LRFD)
                {
                    m_dfPlateThickness = Math.Max(Math.Sqrt(2 / m_Omega) * Ymin * Math.Sqrt(fp / m_dfYieldingStress), tp);
                }
                else
                {
                    m_dfPlateThickness = Math.Max(Math.Sqrt(2 * m_Omega_b) * Ymin * Math.Sqrt(fp / m_dfYieldingStress), tp);
                }

            }



            // This is the cantilever moment fp·Ymin²/2 per unit width, in the unit of T_col below.
            m = fp * Math.Pow(Ymin, 2.0) / (2.0);
            // Bending capacity per unit width from the thickness; it stays 0 for a joint kind
            // matching none of the branches.
            T_col = 0;

            if (m_NAJoint == NAJoints.BasePlate || m_NAJoint == NAJoints.CornerBasePlate)
            {
                T_col = m_dfYieldingStress * Math.Pow(m_dfPlateThickness, 2.0) / (4.0);
            }
            else if (m_NAJoint == NAJoints.TubeBasePlate)
            {
                // Round tubes use t²/6, two thirds of the t²/4 used elsewhere; Fy 250 and t 20
                // give 16667 instead of 25000.
                if (m_bRound)
                {
                    T_col = m_dfYieldingStress * m_dfPlateThickness * m_dfPlateThickness / 6;
                }
                else
                {
                    T_col = m_dfYieldingStress * Math.Pow(m_dfPlateThickness, 2.0) / (4.0);
                }

            }

            // LRFD compares the moment m with 0.9·T_col and ASD with T_col/1.67; the result joins
            // State.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BasePlateResistanceAtBendingFormula"]);
                State |= m_Report.Inequality1_GR("Inequality_Moment",
                                       m, m_Omega * T_col);

                // lambda_n is only written into the report. Its 1.49 matches the √(2/0.9) of the
                // design-mode expression to within rounding, and the ASD 1.82 below matches
                // √(2·1.67).
                lambda_n = (1.49) * Ymin * Math.Sqrt(fp / m_dfYieldingStress);   // [mm]
                m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThicknessBearingInterfaceFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThicknessBearingInterfaceFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessBearingInterfaceFormula1"], Ymin, fp, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessBearingInterfaceFormula2"], lambda_n, m_dfPlateThickness), ParagraphStatus.Normal);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BasePlateResistanceAtBendingFormula"]);
                /// F15.4-8
                State |= m_Report.Inequality1_GR("Inequality_Moment",
                                        m, T_col / m_Omega_b);

                lambda_n = (1.82) * Ymin * Math.Sqrt(fp / m_dfYieldingStress);
                m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                // ASDAISCP536_2016 page 15.12-37, t
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_PlateThicknessBearingInterfaceFormula"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThicknessBearingInterfaceFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessBearingInterfaceFormula1"], Ymin, fp, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessBearingInterfaceFormula2"], lambda_n, m_dfPlateThickness), ParagraphStatus.Normal);
            }




            // An empty normal paragraph separates the bearing check from the anchor tension
            // section.
            m_Report.AddParagraph("", ParagraphStatus.Normal);

            m_Report.AddSection(Prompts.Instance["JCheck_BasePlateTensionResistance_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["Message_BasePlate"]);

            // Tension demand is Fu·da spread over the plate width. T_col is then recomputed over
            // the plate length (N·mm, to N·m for the report's moment) and replaces the bearing value above.
            m_dfTens_B_New = (m_dfTensileStrength * da) / Bplate;
            // Example: Fy 250, L 400 and t 20 give 250 × 400 × 400 / 4 / 1000 = 10000.
            T_col = (m_dfYieldingStress * Lplate * Math.Pow(m_dfPlateThickness, 2.0)) / (4.0) / 1000.0;
            // The same factor and divisor as the bearing check, now applied to the anchor tension
            // term.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BasePlateResistanceAtBendingFormula"]);
                /// J9-2
                State |= m_Report.Inequality1_GR("Inequality_Moment",
                                                        m_dfTens_B_New, m_Omega * T_col);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BasePlateResistanceAtBendingFormula"]);
                /// F15.4-8
                State |= m_Report.Inequality1_GR("Inequality_Moment",
                                                        m_dfTens_B_New, T_col / m_Omega_b);
            }

            m_Report.AddParagraph("", ParagraphStatus.Normal);

            // Eccentricity e = M/P, with M already in the length unit. P = 0 gives an infinite or
            // NaN value, and then none of the cases below apply.
            m_dfC = m_dfM / m_dfP;

            // For positive P, M > P·L/6 is the same test as e > L/6. Example: P 1000 and L 400
            // give P_b ≈ 66667; M 50000 (e = 50) falls in the small-eccentricity case and M 100000
            // (e = 100) in the large one.
            double P_b = m_dfP * Lplate / 6;     // balanced point, kN
            if (m_NAJoint == NAJoints.TubeBasePlate)
                P_b = m_dfP * Bplate / 6;

            double m_dfCritPress = m_dNominalBearingStrength; // kN / mm2

            // a_out is the larger root of a² − 2(d + L/2)·a + 2P(d + e)/q = 0. A negative argument
            // makes Math.Sqrt return NaN; then neither a_out > y nor a_out < y holds, so only the
            // first thickness paragraph of the large-eccentricity case is written.
            double a_out = d + Lplate / 2 + Math.Sqrt((d + Lplate / 2) * (d + Lplate / 2) - 2 * m_dfP * (d + m_dfC) / m_dfCritPress);
            // Large eccentricity: P_b must be positive and below M. The bearing pressure is P
            // spread over B·a_out.
            if (0 < P_b && P_b < m_dfM)
            {
                double P_o = m_dfP / (Bplate * a_out);
                m_Report.AddParagraphBold(Prompts.Instance["JCheck_MomentCase1"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStress"]);
                if (m_CheckStandard == NAStandard.LRFD)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStressFormula"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ConcreteBearingStressFormula"]);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended"], m_dfP, Bplate, a_out), ParagraphStatus.Normal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended1"], P_o), ParagraphStatus.Normal);
                // Only BasePlate and TubeBasePlate get thickness paragraphs in this case; a
                // CornerBasePlate gets the bearing stress lines alone. The factors printed here
                // and below are the ones CalculateProposedThickness uses, so a change to one needs
                // the same change in the other.
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula2"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThickness_Ymic"], 2.11));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 2.11, m_dfTensileStrength, da, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        // tp is the value CalculateProposedThickness left after its a_out step.
                        // Whenever a_out > y or a_out < y holds, this comparison uses that later
                        // formula's thickness rather than the one printed just above.
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula2"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymic"], 2.58));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 2.58, m_dfTensileStrength, da, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                  tp, m_dfPlateThickness);
                    }
                }
                else if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula2"], 2.58));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 2.58, m_dfTensileStrength, da, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula2"], 3.16));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 3.16, m_dfTensileStrength, da, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }

                }

                // When a_out exceeds y, the thickness follows the Ymin·√(P/(B·a_out·Fy)) form.
                // When a_out is below y it follows the √(P·(y − a_out/2)/(B·Fy)) form, with n__ in
                // place of y for tubes.
                if (a_out > y)
                {
                    if (m_NAJoint == NAJoints.BasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThickness_Ymare"], 1.49));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.49, Ymin, m_dfP, Bplate, a_out, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                        else
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula3"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymare"], 1.82));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.82, Ymin, m_dfP, Bplate, a_out, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                    }
                    else if (m_NAJoint == NAJoints.TubeBasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3"], 1.82));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.82, Ymin, m_dfP, Bplate, a_out, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                        else
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula3"], 2.23));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 2.23, Ymin, m_dfP, Bplate, a_out, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                    }
                }
                else if (a_out < y)
                {
                    // For a BasePlate y equals n, so the printed length is n − a_out/2; for
                    // example n 57.5 and a_out 40 give 37.5.
                    if (m_NAJoint == NAJoints.BasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula1"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThickness_Ymic"], 2.11));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 2.11, m_dfP, y - a_out / 2, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                        else
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula1"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymic"], 2.58));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 2.58, m_dfP, y - a_out / 2, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                    }
                    else if (m_NAJoint == NAJoints.TubeBasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula1Tube"], 2.58));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 2.58, m_dfP, n__ - a_out / 2, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                        else
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula1Tube"], 3.16));
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormulaExtended1"], 3.16, m_dfP, n__ - a_out / 2, Bplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                            State |= m_Report.Inequality1_GR("Inequality_Distance",
                                       tp, m_dfPlateThickness);
                        }
                    }

                }

            }
            else if (Utils.Equals(m_dfM, 0) && m_dfP > 0)
            {
                // Concentric load: the pressure is P over the whole plate area, and the thickness
                // forms use the full length L, or the plate area for tubes. A CornerBasePlate gets
                // no thickness lines here, and its tp from CalculateProposedThickness is 0.
                double P_o = m_dfP / m_dfPlateArea;
                m_Report.AddParagraphBold(Prompts.Instance["JCheck_MomentCase2"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStress"]);
                if (m_CheckStandard == NAStandard.LRFD)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStressFormula1"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ConcreteBearingStressFormula1"]);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtendedTube"], m_dfP, m_dfPlateArea), ParagraphStatus.Normal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended1"], P_o), ParagraphStatus.Normal);
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula4"], 1.49));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.49, Ymin, m_dfP, Bplate, Lplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                  tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula4"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThickness_Ymare"], 1.82));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.82, Ymin, m_dfP, Bplate, Lplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                  tp, m_dfPlateThickness);
                    }

                }
                else if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula4Tube"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymare"], 1.82));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula4ExtendedTube"], 1.82, Ymin, m_dfP, m_dfPlateArea, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                  tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula4Tube"], 2.23));

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula4ExtendedTube"], 2.23, Ymin, m_dfP, m_dfPlateArea, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                  tp, m_dfPlateThickness);
                    }

                }
            }
            else if (0 < m_dfM && m_dfM < P_b)
            {
                // Small eccentricity: the bearing length shrinks to L − 2e (B − 2e for tubes).
                // Example: L 400 and e 50 give 300; with P 1000 and B 350 the pressure is 1000 /
                // 105000 ≈ 0.0095.
                double l_plate = Lplate - 2 * m_dfC;
                if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    l_plate = Bplate - 2 * m_dfC;
                }

                double P_o = m_dfP / (Bplate * l_plate);
                m_Report.AddParagraphBold(Prompts.Instance["JCheck_MomentCase3"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStress"]);
                if (m_CheckStandard == NAStandard.LRFD)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStressFormula"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ConcreteBearingStressFormula"]);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended"], m_dfP, Bplate, l_plate), ParagraphStatus.Normal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended1"], P_o), ParagraphStatus.Normal);
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThickness_Ymare"], 1.49));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.49, Ymin, m_dfP, Bplate, l_plate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula3"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymare"], 1.82));

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.82, Ymin, m_dfP, Bplate, l_plate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }
                }
                else
                {
                    // This branch covers every joint other than BasePlate, CornerBasePlate
                    // included; its 1.82 and 2.23 match the else branch of
                    // CalculateProposedThickness.
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymare"], 1.82));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 1.82, Ymin, m_dfP, Bplate, l_plate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula3"], 2.23));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula3Extended"], 2.23, Ymin, m_dfP, Bplate, l_plate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                   tp, m_dfPlateThickness);
                    }

                }


            }
            else if (0 < m_dfM && m_dfM < P_b)
            {
                double l_plate = Lplate * 2 / 3;
                double P_o = m_dfP / (Bplate * l_plate);
                if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    l_plate = Bplate * 2 / 3;
                    P_o = 1.5 * m_dfP / (m_dfPlateArea);
                }
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    m_Report.AddParagraphBold(Prompts.Instance["JCheck_MomentCase4"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStress"]);
                    if (m_CheckStandard == NAStandard.LRFD)
                        m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStressFormula"]);
                    else
                        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ConcreteBearingStressFormula"]);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended"], m_dfP, Bplate, l_plate), ParagraphStatus.Normal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended1"], P_o), ParagraphStatus.Normal);

                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula5"] + " " + Prompts.Instance["Ref_JCheck_LRFD_PlateThickness_Ymare"], 1.49));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula5Extended"], 1.49, Ymin, m_dfP, Bplate, Lplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                    tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula5"] + " " + Prompts.Instance["Ref_JCheck_ASD_PlateThickness_Ymare"], 1.82));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula5Extended"], 1.82, Ymin, m_dfP, Bplate, Lplate, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                    tp, m_dfPlateThickness);
                    }
                }
                else
                {
                    m_Report.AddParagraphBold(Prompts.Instance["JCheck_MomentCase4"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStress"]);
                    if (m_CheckStandard == NAStandard.LRFD)
                        m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteBearingStressFormula1Tube"]);
                    else
                        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ConcreteBearingStressFormula1Tube"]);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtendedTube1"], Ymin, m_dfP, m_dfPlateArea, m_dfYieldingStress, m_dfPlateThickness), ParagraphStatus.Normal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteBearingStressFormulaExtended1"], P_o), ParagraphStatus.Normal);

                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula5Tube"], 1.82));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula5ExtendedTube"], 1.82, Ymin, m_dfP, m_dfPlateArea, m_dfYieldingStress, tp), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                    tp, m_dfPlateThickness);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_PlateThickness"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_PlateThicknessFormula5Tube"], 2.23));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_PlateThicknessFormula5ExtendedTube"], 2.23, Ymin, m_dfP, m_dfPlateArea, m_dfYieldingStress, tp), ParagraphStatus.Normal);
                        State |= m_Report.Inequality1_GR("Inequality_Distance",
                                    tp, m_dfPlateThickness);
                    }
                }


            }

            // Returns the merged state of all comparisons written above; the outer-bolts return
            // earlier is the only other exit.
            return State;
        }

        /// <summary>
        /// Returns the required base-plate thickness for the same case split as the check, without
        /// writing to the report. The moment is used as passed, so a caller gives it in the length
        /// unit of the geometry, as the check does after its ×1000. It returns 0 when no case
        /// applies or the joint kind has no formula in that case.
        /// </summary>
        public double CalculateProposedThickness(double m_dfP, double m_dfM)
        {
            double tp = 0;

            double d = m_dAnchorRod;   // Anchor rod distance from plate edge [mm]
            double tw = m_dfSecBeamHeight;   // [mm]
            double bf = m_dfSecBeamWidth; // [mm]
            double tf_flange = m_dfBeamFlange; // column/beam flange [mm]
            // Same geometry as in the check; the check prints its own copies of these values while
            // the compared thickness comes from here, so the two need to stay in step.
            double da = d - tw / 2 + tf_flange / 2; // distance from anchor rod to centerline of the column/beam web [mm]

            double Bplate = m_dfPlateWidth;
            double Lplate = m_dfPlateHeight;


            double fp = 1 * m_dfP / (m_dfPlateArea);

            double Ymin = 0;
            double n = (Lplate - .95 * tw) / 2;
            double n_ = (Bplate - 0.8 * bf) / 2;
            double n__ = (Bplate - 0.8 * tw) / 2;
            if (m_bSideBolts && m_NAJoint == NAJoints.TubeBasePlate)
            {

                n__ = (Lplate - 0.8 * tw) / 2;
            }
            // As in the check, corner plates drop n_ from the maximum.
            if (m_NAJoint == NAJoints.CornerBasePlate)
            {
                if (m_bSideBolts)
                {
                    n_ = double.MinValue;
                }
                else
                {
                    n_ = double.MinValue;
                }
            }
            double y = n;

            if (m_NAJoint == NAJoints.BasePlate || m_NAJoint == NAJoints.CornerBasePlate)
            {
                Ymin = Math.Max(Math.Max(n, n_), Math.Sqrt(tw * bf) / 4);
            }
            else if (m_NAJoint == NAJoints.TubeBasePlate)
            {
                // Tubes take the larger of n__ and tw/4, and y follows n__.
                int dfSideKType = 1;
                Ymin = Math.Max(n__, dfSideKType * tw / 4);
                y = n__;
            }


            // e = M/P; with P = 0 none of the cases match and tp stays 0.
            double m_dfC = m_dfM / m_dfP;

            double P_b = m_dfP * Lplate / 6;     // balanced point, kN
            if (m_NAJoint == NAJoints.TubeBasePlate)
            {
                P_b = m_dfP * Bplate / 6;
            }




            double m_dfCritPress = m_dNominalBearingStrength; // kN / mm2

            // Identical to the check's a_out; only the large-eccentricity branch below reads it.
            double a_out = d + Lplate / 2 + Math.Sqrt((d + Lplate / 2) * (d + Lplate / 2) - 2 * m_dfP * (d + m_dfC) / m_dfCritPress);
            // Large eccentricity: the first formula depends only on Fu·da and the width, and an
            // a_out formula replaces it when a_out > y or a_out < y. Example: Fu 400, da 60, B 350
            // and Fy 250 give 2.11 × √(24000/87500) ≈ 2.11 × 0.524 ≈ 1.105 for LRFD.
            if (0 < P_b && P_b < m_dfM)
            {
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        tp = 2.11 * Math.Sqrt(m_dfTensileStrength * da / (Bplate * m_dfYieldingStress));
                    }
                    else
                    {
                        tp = 2.58 * Math.Sqrt(m_dfTensileStrength * da / (Bplate * m_dfYieldingStress));
                    }

                }
                else if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                    {
                        tp = 2.58 * Math.Sqrt(m_dfTensileStrength * da / (Bplate * m_dfYieldingStress));
                    }
                    else
                    {
                        tp = 3.16 * Math.Sqrt(m_dfTensileStrength * da / (Bplate * m_dfYieldingStress));
                    }

                }
                // Example for a BasePlate under LRFD: Ymin 75, P 1000, B 350, a_out 100 and Fy 250
                // give 1.49 × 75 × √(1000/8750000) ≈ 111.75 × 0.0107 ≈ 1.19.
                if (a_out > y)
                {
                    if (m_NAJoint == NAJoints.BasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                            tp = 1.49 * Ymin * Math.Sqrt(m_dfP / (Bplate * a_out * m_dfYieldingStress));
                        else
                            tp = 1.82 * Ymin * Math.Sqrt(m_dfP / (Bplate * a_out * m_dfYieldingStress));
                    }
                    else if (m_NAJoint == NAJoints.TubeBasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                            tp = 1.82 * Ymin * Math.Sqrt(m_dfP / (Bplate * a_out * m_dfYieldingStress));
                        else
                            tp = 2.23 * Ymin * Math.Sqrt(m_dfP / (Bplate * a_out * m_dfYieldingStress));
                    }
                }
                else if (a_out < y)
                {
                    // Since a_out < y here, y − a_out/2 is greater than y/2 whenever a_out is
                    // positive; tubes use n__, which equals y for them.
                    if (m_NAJoint == NAJoints.BasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                            tp = 2.11 * Math.Sqrt(m_dfP * (y - a_out / 2) / (Bplate * m_dfYieldingStress));
                        else
                            tp = 2.58 * Math.Sqrt(m_dfP * (y - a_out / 2) / (Bplate * m_dfYieldingStress));
                    }
                    else if (m_NAJoint == NAJoints.TubeBasePlate)
                    {
                        if (m_CheckStandard == NAStandard.LRFD)
                            tp = 2.58 * Math.Sqrt(m_dfP * (n__ - a_out / 2) / (Bplate * m_dfYieldingStress));
                        else
                            tp = 3.16 * Math.Sqrt(m_dfP * (n__ - a_out / 2) / (Bplate * m_dfYieldingStress));
                    }

                }

            }
            else if (Utils.Equals(m_dfM, 0) && m_dfP > 0)
            {



                // Concentric case: the full length L for a BasePlate and the plate area for tubes;
                // a CornerBasePlate keeps tp = 0. Example: Ymin 75, P 1000, B 350, L 400 and Fy
                // 250 under LRFD give 1.49 × 75 × √(1000/35000000) ≈ 0.60.
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                        tp = 1.49 * Ymin * Math.Sqrt(m_dfP / (Bplate * Lplate * m_dfYieldingStress));
                    else
                        tp = 1.82 * Ymin * Math.Sqrt(m_dfP / (Bplate * Lplate * m_dfYieldingStress));
                }
                else if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                        tp = 1.82 * Ymin * Math.Sqrt(m_dfP / (m_dfPlateArea * m_dfYieldingStress));
                    else
                        tp = 2.23 * Ymin * Math.Sqrt(m_dfP / (m_dfPlateArea * m_dfYieldingStress));
                }

            }
            else if (0 < m_dfM && m_dfM < P_b)
            {
                // Because this case needs e < L/6 for positive P, l_plate stays above 2L/3 (2B/3
                // for tubes); with L 400 and e 50 it is 300.
                double l_plate = Lplate - 2 * m_dfC;
                if (m_NAJoint == NAJoints.TubeBasePlate)
                {
                    l_plate = Bplate - 2 * m_dfC;
                }
                // Example with the same numbers and l_plate 300 under LRFD: 1.49 × 75 ×
                // √(1000/26250000) ≈ 0.69.
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                        tp = 1.49 * Ymin * Math.Sqrt(m_dfP / (Bplate * l_plate * m_dfYieldingStress));
                    else
                        tp = 1.82 * Ymin * Math.Sqrt(m_dfP / (Bplate * l_plate * m_dfYieldingStress));
                }
                else
                {
                    // Every joint other than BasePlate, CornerBasePlate included, takes 1.82 and
                    // 2.23 here.
                    if (m_CheckStandard == NAStandard.LRFD)
                        tp = 1.82 * Ymin * Math.Sqrt(m_dfP / (Bplate * l_plate * m_dfYieldingStress));
                    else
                        tp = 2.23 * Ymin * Math.Sqrt(m_dfP / (Bplate * l_plate * m_dfYieldingStress));
                }



            }
            else if (0 < m_dfM && m_dfM < P_b)
            {
                if (m_NAJoint == NAJoints.BasePlate)
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                        tp = 1.49 * Ymin * Math.Sqrt(1.5 * m_dfP / (Bplate * Lplate * m_dfYieldingStress));
                    else
                        tp = 1.82 * Ymin * Math.Sqrt(1.5 * m_dfP / (Bplate * Lplate * m_dfYieldingStress));
                }
                else
                {
                    if (m_CheckStandard == NAStandard.LRFD)
                        tp = 1.82 * Ymin * Math.Sqrt(1.5 * m_dfP / (m_dfPlateArea * m_dfYieldingStress));
                    else
                        tp = 2.23 * Ymin * Math.Sqrt(1.5 * m_dfP / (m_dfPlateArea * m_dfYieldingStress));
                }
            }

            // tp is 0 when no branch assigned it; in design mode the check then uses the
            // bearing-cantilever thickness alone.
            return tp;
        }

        #endregion
        #region Public Members

        /// <summary>
        /// Changing it makes the rupture and block shear checks read another hole size, so it needs
        /// to be a valid index for VertLength and HorizLength.
        /// </summary>
        public int ConnObjIndex
        {
            get
            {
                return m_nConnObjIndex;
            }
            set
            {
                m_nConnObjIndex = value;
            }
        }

        /// <summary>
        /// Multiplies the three shear-check capacities and is printed in their formulas; 0 makes
        /// every such capacity 0.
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
        /// Read once at the start of Check to choose between the two check groups.
        /// </summary>
        public bool ColumnSituation
        {
            get
            {
                return m_bColumnSituation;
            }
            set
            {
                m_bColumnSituation = value;
            }
        }

        /// <summary>
        /// Needed only when ColumnSituation is true, as the span of the end-plate bending demand.
        /// </summary>
        public double PlateBendingLength
        {
            get
            {
                return m_dfPlateBendingLength;
            }
            set
            {
                m_dfPlateBendingLength = value;
            }
        }

        /// <summary>
        /// tf in da = d − tw/2 + tf/2, in both the check and CalculateProposedThickness.
        /// </summary>
        public double BeamFlange
        {
            get
            {
                return m_dfBeamFlange;
            }
            set
            {
                m_dfBeamFlange = value;
            }
        }

        /// <summary>
        /// Setting double.MaxValue makes the base-plate check write the outer-bolts message and
        /// return without comparisons.
        /// </summary>
        public double AnchorRod
        {
            get
            {
                return m_dAnchorRod;
            }
            set
            {
                m_dAnchorRod = value;
            }
        }

        /// <summary>
        /// Replaces the constructor's width × height. fp and the tube and concentric formulas read
        /// it, while the other case formulas still use Bplate and Lplate directly.
        /// </summary>
        public double PlateArea
        {
            get
            {
                return m_dfPlateArea;
            }
            set
            {
                m_dfPlateArea = value;
            }
        }

        /// <summary>
        /// q in the a_out root; it needs to be non-zero for a_out to be finite when P and d + e are
        /// non-zero.
        /// </summary>
        public double NominalBearingStrength
        {
            get
            {
                return m_dNominalBearingStrength;
            }
            set
            {
                m_dNominalBearingStrength = value;
            }
        }

        /// <summary>
        /// Read only for TubeBasePlate bending capacity.
        /// </summary>
        public bool PlateIsRound
        {
            get
            {
                return m_bRound;
            }
            set
            {
                m_bRound = value;
            }
        }

        /// <summary>
        /// Changes n__ only for TubeBasePlate.
        /// </summary>
        public bool SideBolts
        {
            get
            {
                return m_bSideBolts;
            }
            set
            {
                m_bSideBolts = value;
            }
        }

        /// <summary>
        /// Set to false before Check_BasePlateResistanceAtBending to have the thickness designed
        /// rather than checked.
        /// </summary>
        public bool UsedForChecking
        {
            get
            {
                return m_bUsedForChecking;
            }
            set
            {
                m_bUsedForChecking = value;
            }
        }

        /// <summary>
        /// After a design-mode base-plate check this returns the designed thickness, not the one
        /// given to the constructor.
        /// </summary>
        public double PlateThickness
        {
            get
            {
                return m_dfPlateThickness;
            }
            set
            {
                m_dfPlateThickness = value;
            }
        }

        #endregion
    }
}
