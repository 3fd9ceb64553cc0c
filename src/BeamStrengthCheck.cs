/*
 * Checks a beam's strength against a shear force P and writes each step into a joint design
 * report. Check opens one report section per check, verifies a plate thickness condition for shear
 * plate and through plate joints, and runs shear yielding. When the bolt pattern has both rows and
 * columns it also runs shear rupture, and block shear rupture if the constructor flag asks for it.
 * Each check builds an area from the beam height, thickness and bolt pattern, then compares P with
 * phi times the capacity for LRFD or with the capacity over omega for ASD. The bolt offset
 * properties feed block shear, so set them before calling Check; Check_BlockTensionRuptureStrength
 * is public and Check never calls it.
 */
using System;
using AstDocReport;
using JointDesignUtils;

namespace NAJointDesign
{
    class BeamStrengthCheck
    {
        private JointDesignReport m_Report;
        private UnitFormattableString m_UnitFormattableString;
        private NAStandard m_CheckStandard;
        private RectangularBoltPattern m_BoltPattern;
        private JointDesignUtils.DesignSystem m_DesignSystem;
        /// <summary>
        /// Beam thickness; every area in this class is multiplied by it.
        /// </summary>
        private double m_dfThickness;
        /// <summary>
        /// Thickness of the connected object; only VerifyConditions reads it, taking the smaller of
        /// the two thicknesses.
        /// </summary>
        private double m_dfConnObjThickness;
        private double m_dfYieldingStress;
        private double m_dfTensileStrength;
        private double m_dfHeight;
        /// <summary>
        /// Added to the top edge distance in block shear; it stays 0 unless the property is set.
        /// </summary>
        private double m_dfBoltVerticalTopOffset;
        private double m_dfBoltHorizontalLeftOffset;
        /// <summary>
        /// Index into the per-object hole size arrays of the bolt pattern, used only by the shear
        /// rupture and block shear checks.
        /// </summary>
        private int m_nConnObjIndex;
        private bool m_bCheckBlockShearRuptureStrength;

        private NAJoints m_NAJoint;

        public BeamStrengthCheck(NAJoints JointName, UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard,
            RectangularBoltPattern BoltPattern, DesignSystem _DesignSystem, double Thickness, double ConnObjThickness, double Height,
            Material beamMaterial, bool bCheckBlockShearRuptureStrength)
        {
            m_NAJoint = JointName;
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_DesignSystem = _DesignSystem;
            m_dfThickness = Thickness;
            m_dfHeight = Height;
            m_dfTensileStrength = beamMaterial.Fu;
            m_dfYieldingStress = beamMaterial.Fy;
            m_CheckStandard = CheckStandard;
            m_BoltPattern = BoltPattern;
            m_nConnObjIndex = 1; //For the BoltPattern properties related to the connection object is a second element
            m_dfConnObjThickness = ConnObjThickness;

            //Whether Check_BlockShearRuptureStrength is to be calculated
            m_bCheckBlockShearRuptureStrength = bCheckBlockShearRuptureStrength;
        }

        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        public double BoltVerticalTopOffset
        {
            get { return m_dfBoltVerticalTopOffset; }
            set { m_dfBoltVerticalTopOffset = value; }
        }

        public double BoltHorizontalLeftOffset
        {
            get { return m_dfBoltHorizontalLeftOffset; }
            set { m_dfBoltHorizontalLeftOffset = value; }
        }

        /// <summary>
        /// Each sub-check's state is OR-combined into returnState, so a non-OK state from any check
        /// carries through to the result. A pattern with zero rows or zero columns gets only the
        /// shear yielding check.
        /// </summary>
        public CheckState Check(double P)
        {
            CheckState returnState = CheckState.OK;

            if (m_NAJoint == NAJoints.ShearPlate || m_NAJoint == NAJoints.ThroughPlate)
                returnState |= VerifyConditions();

            m_Report.AddSection(Prompts.Instance["JCheck_ShearYieldingStrength"]);
            returnState |= Check_ShearYieldingStrength(P);

            if (m_BoltPattern.nv > 0 && m_BoltPattern.nh > 0)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_ShearRuptureStrength"]);
                returnState |= Check_ShearRuptureStrength(P);

                if (m_bCheckBlockShearRuptureStrength)
                {
                    m_Report.AddSection(Prompts.Instance["JCheck_BlockShearRuptureStrength"]);
                    returnState |= Check_BlockShearRuptureStrength(P);
                }
            }

            return returnState;
        }

        private CheckState Check_ShearYieldingStrength(double P)
        {
            CheckState returnState = CheckState.OK;
            // Only dfPhiV is used for LRFD and only dfOmegaV for ASD. Example: height 300,
            // thickness 10 and Fy 250 give Ag = 3000 and a nominal 0.6 * 250 * 3000 = 450000, so
            // LRFD allows 450000 and ASD allows 300000.
            double dfPhiV = 1.0, dfOmegaV = 1.5;
            double dfAg = m_dfHeight * m_dfThickness;

            m_Report.AddParagraph(Prompts.Instance["JCheck_GrossAreaFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_GrossAreaFormulaVals"], dfAg, m_dfHeight, m_dfThickness), ParagraphStatus.Normal);

            //LRFD
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormula1Obj"]
                    + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaVals1Obj"],
                    P, dfPhiV, m_dfYieldingStress, dfAg), ParagraphStatus.Normal);
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhiV * 0.6 * m_dfYieldingStress * dfAg);
            }
            //ASD
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormula1Obj"]
                    + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaVals1Obj"],
                    P, m_dfYieldingStress, dfAg, dfOmegaV), ParagraphStatus.Normal);
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, 0.6 * m_dfYieldingStress * dfAg / dfOmegaV);
            }

            return returnState;
        }

        private CheckState Check_ShearRuptureStrength(double P)
        {
            CheckState returnState = CheckState.OK;
            double dfPhiV = 0.75, dfOmegaV = 2.0;
            // Every vertical row of holes takes one hole length off the height. Example: height
            // 300, nv 3, hole length 22 and thickness 10 give (300 - 66) * 10 = 2340.
            double dfAn = (m_dfHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[ConnObjIndex]) * m_dfThickness;

            m_Report.AddParagraph(Prompts.Instance["JCheck_NetAreaFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_NetAreaFormulaVals"],
                dfAn, m_dfHeight, m_BoltPattern.nv, m_BoltPattern.Hole.VertLength[ConnObjIndex], m_dfThickness), ParagraphStatus.Normal);

            //LRFD
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthFormula1Obj"]
                    + " " + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthFormulaVals1Obj"],
                    P, dfPhiV, m_dfTensileStrength, dfAn), ParagraphStatus.Normal);
                // The rupture capacity uses the tensile strength on the net area, while shear
                // yielding uses the yield stress on the gross area.
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhiV * 0.6 * m_dfTensileStrength * dfAn);
            }
            //ASD
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearRuptureStrengthFormula1Obj"]
                    + " " + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearRuptureStrengthFormulaVals1Obj"],
                    P, m_dfTensileStrength, dfAn, dfOmegaV), ParagraphStatus.Normal);
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, 0.6 * m_dfTensileStrength * dfAn / dfOmegaV);
            }

            return returnState;
        }

        private CheckState Check_BlockShearRuptureStrength(double P)
        {
            CheckState returnState = CheckState.OK;
            double dfPhiV = 0.75, dfOmegaV = 2.0;

            // Net shear area along the bolt line: the top edge distance plus offset plus the row
            // spacings, minus nv - 0.5 holes, since the half hole at the end is not cut through.
            // Example: evT 40, offset 0, nv 3, sv 75, hole 22, thickness 10 give (190 - 55) * 10 =
            // 1350.
            double dfAnvCalc = (m_BoltPattern.evT + m_dfBoltVerticalTopOffset + (m_BoltPattern.nv - 1) * m_BoltPattern.sv -
                (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[ConnObjIndex]) * m_dfThickness;
            double dfUbs = 1.0;
            // More than one column of bolts halves the tension term in both candidate capacities.
            if (m_BoltPattern.nh > 1)
                dfUbs = 0.5;

            // Net tension area: left edge distance plus offset plus the column spacings, minus nh
            // - 0.5 horizontal hole lengths. With nh 1, ehL 40, hole 22 and thickness 10 this is
            // (40 - 11) * 10 = 290.
            double dfAntCalc = (m_BoltPattern.ehL + m_dfBoltHorizontalLeftOffset + (m_BoltPattern.nh - 1) * m_BoltPattern.sh -
                (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[ConnObjIndex]) * m_dfThickness;
            // Gross shear area is the same length as dfAnvCalc with no holes removed, so with the
            // numbers above it is 1900.
            double dfAgvCalc = ((m_BoltPattern.nv - 1) * m_BoltPattern.sv + m_BoltPattern.evT + m_dfBoltVerticalTopOffset) * m_dfThickness;

            double dfRnCalcVal1 = 0.6 * m_dfTensileStrength * dfAnvCalc + dfUbs * m_dfTensileStrength * dfAntCalc;
            double dfRnCalcVal2 = 0.6 * m_dfYieldingStress * dfAgvCalc + dfUbs * m_dfTensileStrength * dfAntCalc;

            // The governing nominal strength is the smaller of the rupture-on-net-shear and
            // yield-on-gross-shear candidates; both share the same tension term.
            double dfRnCalc = Math.Min(dfRnCalcVal1, dfRnCalcVal2);

            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormula1Obj"]
                + " " + Prompts.Instance["Ref_JCheck_BlockShearRuptureStrength"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormulaVals1Obj"],
                dfRnCalc, m_dfTensileStrength, dfAnvCalc, dfUbs, dfAntCalc, m_dfYieldingStress, dfAgvCalc), ParagraphStatus.Normal);

            // Both candidates go into the report before the chosen minimum is shown.
            m_Report.Inequality2_GO("Inequality_Force", dfRnCalcVal1, dfRnCalcVal2);

            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormula1Obj"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"],
                dfRnCalcVal1, dfRnCalcVal2, dfRnCalc), ParagraphStatus.Normal);

            //LRFD
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormulaVals"], P, dfPhiV, dfRnCalc), ParagraphStatus.Normal);
                // LRFD and ASD apply the same factors, 0.75 and 2.0, as shear rupture.
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhiV * dfRnCalc);
            }
            //ASD
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormulaVals"], P, dfRnCalc, dfOmegaV), ParagraphStatus.Normal);
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, dfRnCalc / dfOmegaV);
            }

            return returnState;
        }

        private CheckState VerifyConditions()
        {
            CheckState returnState = CheckState.OK;

            m_Report.AddSection(Prompts.Instance["Conditions"]);

            // The bolt radius here includes the hole safety tolerance. Example: diameter 20 and
            // tolerance 1 give 11.
            double dfBoltRadius = m_BoltPattern.BoltDiameter / 2.0 + m_BoltPattern.Hole.SafetyTolerance;

            m_Report.AddParagraph(Prompts.Instance["Conditions_Plate_MaxThickness"]
                + " " + Prompts.Instance["Ref_Conditions_Plate_MaxThickness"]);
            // The thinner of the beam and the connected object is compared with the bolt radius,
            // so one thin part is enough to decide this condition.
            returnState |= m_Report.Inequality1_GR("Inequality_Distance",
                Math.Min(m_dfThickness, m_dfConnObjThickness), dfBoltRadius);

            return returnState;
        }

        public int ConnObjIndex
        {
            get { return m_nConnObjIndex; }
            set { m_nConnObjIndex = value; }
        }

        /// <summary>
        /// Unlike block shear, this check builds hole sizes from the bolt diameter plus an
        /// allowance instead of the pattern's hole lengths, and ignores both offset properties and
        /// ConnObjIndex.
        /// </summary>
        public CheckState Check_BlockTensionRuptureStrength(double P)
        {
            CheckState returnState = CheckState.OK;
            double dfPhiTfu = 0.75, dfOmegaTfu = 2.0;

            double dfAntCalc;
            // The metric and imperial branches differ only in the allowance added to the bolt diameter to
            // get the hole size.
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                // Each of the nv rows contributes a tension path from the right edge across nh -
                // 0.5 holes. Metric example: nv 2, nh 2, sh 75, ehR 40, diameter 20, thickness 10
                // give 2 * (115 - 1.5 * 22) * 10 = 1640.
                dfAntCalc = m_BoltPattern.nv * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR -
                    (m_BoltPattern.nh - 0.5) * (m_BoltPattern.BoltDiameter + 2.0)) * m_dfThickness;
            }
            else
            {
                // The imperial allowance is 1/16 times 25.4, about 1.5875, added to the diameter.
                dfAntCalc = m_BoltPattern.nv * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR -
                    (m_BoltPattern.nh - 0.5) * (m_BoltPattern.BoltDiameter + (1.0 / 16.0) * 25.4)) * m_dfThickness;
            }

            double dfUbs = 1.0;
            if (m_BoltPattern.nh > 1)
                dfUbs = 0.5;

            double dfAnvCalc;
            if (m_DesignSystem == DesignSystem.ELMetric)
            {
                // The height loses nv holes, and then the distance at IntermedDistRows[nv / 2]
                // less one hole; integer division makes nv 3 read index 1. With height 300, nv 2,
                // hole 22, an entry of 100 and thickness 10 this gives (300 - 44 - 78) * 10 =
                // 1780.
                dfAnvCalc = (m_dfHeight - m_BoltPattern.nv * (m_BoltPattern.BoltDiameter + 2.0) -
                    (m_BoltPattern.IntermedDistRows[m_BoltPattern.nv / 2] - (m_BoltPattern.BoltDiameter + 2.0))) * m_dfThickness;
            }
            else
            {
                dfAnvCalc = (m_dfHeight - m_BoltPattern.nv * (m_BoltPattern.BoltDiameter + (1.0 / 16.0) * 25.4) -
                    (m_BoltPattern.IntermedDistRows[m_BoltPattern.nv / 2] - (m_BoltPattern.BoltDiameter + (1.0 / 16.0) * 25.4))) * m_dfThickness;
            }

            // Gross area of the nv rows over the same length as dfAntCalc without holes; the
            // example above gives 2 * 115 * 10 = 2300.
            double dfAgvCalc = m_BoltPattern.nv * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR) * m_dfThickness;

            double dfRnCalcVal1 = 0.6 * m_dfTensileStrength * dfAnvCalc + dfUbs * m_dfTensileStrength * dfAntCalc;
            double dfRnCalcVal2 = 0.6 * m_dfYieldingStress * dfAgvCalc + dfUbs * m_dfTensileStrength * dfAntCalc;

            // As in block shear, the smaller candidate governs.
            double dfRnCalc = Math.Min(dfRnCalcVal1, dfRnCalcVal2);

            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormula1Obj"]
                + " " + Prompts.Instance["Ref_BlockTensionRuptureStrength"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormulaVals1Obj"],
                dfRnCalc, m_dfTensileStrength, dfAnvCalc, dfUbs, dfAntCalc, m_dfYieldingStress, dfAgvCalc), ParagraphStatus.Normal);

            m_Report.Inequality2_GO("Inequality_Force", dfRnCalcVal1, dfRnCalcVal2);

            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"],
                dfRnCalcVal1, dfRnCalcVal2, dfRnCalc), ParagraphStatus.Normal);

            //LRFD
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaVals"], P, dfPhiTfu, dfRnCalc), ParagraphStatus.Normal);
                // Block tension uses the same 0.75 and 2.0 factors; P is compared with the
                // factored minimum.
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhiTfu * dfRnCalc);
            }
            //ASD
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaVals"], P, dfRnCalc, dfOmegaTfu), ParagraphStatus.Normal);
                returnState |= m_Report.Inequality1_GR("Inequality_Force", P, dfRnCalc / dfOmegaTfu);
            }

            return returnState;
        }
    }
}
