/*
 * Checks a column against a concentrated force P where a secondary beam frames into it, and writes
 * each step into a joint design report. The constructor stores the section, material, plate, weld
 * and position data once. Check then opens a report section for each of five limit states in a
 * fixed order and runs the matching private method. Each method computes a nominal strength Fn,
 * writes the formula and the values as paragraphs, and compares P with the design strength. The
 * per-check CheckState values are OR-combined, so a flag raised by any check stays in the returned
 * state.
 */
using AstDocReport;
using JointDesignUtils;
using System;


namespace NAJointDesign
{
    internal class ColumnStrengthCheck
    {
        private JointDesignReport m_Report;
        private UnitFormattableString m_UnitFormattableString;
        private NAStandard m_CheckStandard;
        private double m_dfColumnSectionArea;
        private Material m_ColumnMaterial;
        private ProfileData m_ColumnProfData;
        private ProfileData m_SecBeamProfData;
        private double m_dfPlateThickness;
        private double m_dfWeldThickness;
        /// <summary>
        /// Each check compares this distance with a column dimension (H, H/2 or 10·tf) to choose
        /// the reduced strength that applies close to the column top.
        /// </summary>
        private double m_dfDistSecBeam2ColTop;         // ri Distanza top
        /// <summary>
        /// The UnitsManager is only used to build the formatter that renders values in the report
        /// paragraphs; the other arguments are stored unchanged for the checks.
        /// </summary>
        public ColumnStrengthCheck(UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard, double dfColumnSectionArea, Material ColumnMaterial, ProfileData ColumnProfileData,
            ProfileData SecBeamProfData, double dfPlateThickness, double dfWeldThickness, double dfDistSecBeam2ColTop)
        {
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_dfColumnSectionArea = dfColumnSectionArea;
            m_ColumnMaterial = ColumnMaterial;
            m_ColumnProfData   = ColumnProfileData;
            m_SecBeamProfData = SecBeamProfData;
            m_dfPlateThickness = dfPlateThickness;
            m_dfWeldThickness = dfWeldThickness;
            m_dfDistSecBeam2ColTop = dfDistSecBeam2ColTop;
        }
        /// <summary>
        /// The order of AddSection and check calls matters: each check appends its paragraphs after
        /// the section heading added just before it. State starts at zero, and each result is OR-ed
        /// in rather than assigned.
        /// </summary>
        public CheckState Check(double P)
        {
            CheckState state = 0;
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebPanelShear"]);
            state |= Check_ColumnWebPanelShear(P);
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebBuckling"]);
            state |= Check_ColumnWebBuckling(P);
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnFlangeLocalBending"]);
            state |= Check_ColumnFlangeLocalBending(P);
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebLocalYielding"]);
            state |= Check_ColumnWebLocalYielding(P);
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebCrippling"]);
            state |= Check_ColumnWebCrippling(P);
            return state;
        }
        private UnitFormattableString GenericString
        { get { return m_UnitFormattableString; } }

        /// <summary>
        /// The bearing length is the secondary beam flange plus two plates and two welds. The
        /// formula is chosen from three cases: farther than H/2 from the top it uses the 0.8
        /// coefficient, and otherwise it uses the 0.4 coefficient with either 3·N/H or (4·N/H −
        /// 0.2).
        /// </summary>
        private CheckState Check_ColumnWebCrippling(double P)
        {
            CheckState state = CheckState.OK;

            double dfAllow_LRFD = 0.75; //  Allowable stress limit- LRFD: + Flexure - Compression
            double dfAllow_ASD = 2.00;//  Allowable stress limit- ASD:  + Flexure - Compression

            double dfTotalThickness = m_SecBeamProfData.tf + 2 * m_dfPlateThickness + 2 * m_dfWeldThickness;
            double Fn;
            if (m_dfDistSecBeam2ColTop > m_ColumnProfData.H / 2)
                Fn = 0.8 * Math.Pow(m_ColumnProfData.tw, 2d) * (1d + 3d * (dfTotalThickness / m_ColumnProfData.H) * Math.Pow(m_ColumnProfData.tw / m_ColumnProfData.tf, 1.5d))
                    * Math.Sqrt(m_ColumnMaterial.E * m_ColumnMaterial.Fy * m_ColumnProfData.tf / m_ColumnProfData.tw);
            else if(dfTotalThickness / m_ColumnProfData.H < 0.2 || Utils.Equals(dfTotalThickness / m_ColumnProfData.H,0.2))
                Fn = 0.4 * Math.Pow(m_ColumnProfData.tw, 2d) * (1d + 3d * (dfTotalThickness / m_ColumnProfData.H) * Math.Pow(m_ColumnProfData.tw / m_ColumnProfData.tf, 1.5d))
                    * Math.Sqrt(m_ColumnMaterial.E * m_ColumnMaterial.Fy * m_ColumnProfData.tf / m_ColumnProfData.tw);
            else
                Fn = 0.4 * Math.Pow(m_ColumnProfData.tw, 2d) * (1d + (4 * dfTotalThickness / m_ColumnProfData.H - 0.2) * Math.Pow(m_ColumnProfData.tw / m_ColumnProfData.tf, 1.5d))
                    * Math.Sqrt(m_ColumnMaterial.E * m_ColumnMaterial.Fy * m_ColumnProfData.tf / m_ColumnProfData.tw);

            // Under LRFD, P is compared with 0.75·Fn. Any other standard compares it with Fn/2.00.
            // With Fn = 100 that is 75 versus 50. The value arguments differ in order between
            // branches: P, factor, Fn for LRFD and P, Fn, factor otherwise.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebCrippling"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"], P, dfAllow_LRFD, Fn), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, dfAllow_LRFD * Fn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebCrippling"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"], P, Fn, dfAllow_ASD), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, Fn / dfAllow_ASD);
            }
            return state;
        }

        /// <summary>
        /// Strength is the web yield force over a length of a multiple of k plus the bearing
        /// length. The full 5·k length applies only when the beam sits more than H below the column
        /// top.
        /// </summary>
        private CheckState Check_ColumnWebLocalYielding(double P)
        {
            CheckState state = CheckState.OK;

            double dfAllow_LRFD = 1.00; //  Allowable stress limit- LRFD: + Flexure - Compression
            double dfAllow_ASD = 1.50;//  Allowable stress limit- ASD:  + Flexure - Compression

            double dfTotalThickness = m_SecBeamProfData.tf + 2d * m_dfPlateThickness + 2d * m_dfWeldThickness;
            double Fn;
            // Example: k = 1, N = 2, Fy = 50, tw = 0.5 give (5 + 2)·50·0.5 = 175 here, and (2.5 +
            // 2)·25 = 112.5 in the near-top branch.
            if (m_dfDistSecBeam2ColTop > m_ColumnProfData.H) // > d
                Fn = (5d * m_ColumnProfData.k + dfTotalThickness) * m_ColumnMaterial.Fy * m_ColumnProfData.tw;
            else
                Fn = (2.5 * m_ColumnProfData.k + dfTotalThickness) * m_ColumnMaterial.Fy * m_ColumnProfData.tw;

            // LRFD uses a factor of 1.00 on Fn, while the other branch divides by 1.50.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebLocalYielding"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"], P, dfAllow_LRFD, Fn), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, dfAllow_LRFD * Fn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebLocalYielding"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"], P, Fn, dfAllow_ASD), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, Fn / dfAllow_ASD);
            }

            return state;
        }

        /// <summary>
        /// Strength depends only on the column flange thickness and yield stress, not on the
        /// bearing length.
        /// </summary>
        private CheckState Check_ColumnFlangeLocalBending(double P)
        {
            CheckState state = CheckState.OK;

            double dfAllow_LRFD = 0.9; //  Allowable stress limit- LRFD: + Flexure - Compression
            double dfAllow_ASD = 1.67;//  Allowable stress limit- ASD:  + Flexure - Compression

            // Example: tf = 1 and Fy = 50 give 312.5. A distance of 10 or less then halves it to
            // 156.25, and the boundary case counts as near through Utils.Equals.
            double Fn = 6.25 * Math.Pow(m_ColumnProfData.tf, 2d) * m_ColumnMaterial.Fy;
            if (m_dfDistSecBeam2ColTop < 10 * m_ColumnProfData.tf || Utils.Equals(m_dfDistSecBeam2ColTop, 10 * m_ColumnProfData.tf)) // d <= 10 * tf
                Fn *= 0.5;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnFlangeLocalBending"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"], P, dfAllow_LRFD, Fn), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, dfAllow_LRFD * Fn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnFlangeLocalBending"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"], P, Fn, dfAllow_ASD), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, Fn / dfAllow_ASD);
            }

            return state;
        }

        /// <summary>
        /// Web compression buckling strength is proportional to tw³·√(E·Fy) and inversely
        /// proportional to the clear web depth h.
        /// </summary>
        private CheckState Check_ColumnWebBuckling(double P)
        {
            CheckState state = CheckState.OK;

            double dfAllow_LRFD = 0.90; //  Allowable stress limit- LRFD: + Flexure - Compression
            double dfAllow_ASD = 1.67;//  Allowable stress limit- ASD:  + Flexure - Compression

            double h = m_ColumnProfData.H;
            // Only a SectionShape that equals the exact string "I" has its depth reduced by 2·k.
            // Every other shape uses the full H.
            if (m_ColumnProfData.SectionShape == "I")  // h - 2 * k
                h = h - 2.0 * m_ColumnProfData.k;
            double Fn = 24 * Math.Pow(m_ColumnProfData.tw, 3d) * Math.Pow(m_ColumnMaterial.E * m_ColumnMaterial.Fy, 0.5d) / h;
            // Within H/2 of the column top the web buckling strength is halved.
            if (m_dfDistSecBeam2ColTop < m_ColumnProfData.H / 2)
                Fn *= 0.5;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebCompressionBuckling"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"], P, dfAllow_LRFD, Fn), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, dfAllow_LRFD * Fn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebCompressionBuckling"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"], P, Fn, dfAllow_ASD), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, Fn / dfAllow_ASD);
            }

            return state;
        }

        /// <summary>
        /// Panel shear strength 0.6·Fy·H·tw is reduced once P exceeds 40% of the axial limit A·Fy,
        /// which is itself scaled by 0.6 when the standard is ASD. P serves both as the force
        /// checked and as the axial load in that ratio.
        /// </summary>
        private CheckState Check_ColumnWebPanelShear(double P)
        {
            CheckState state = CheckState.OK;

            double dfAllow_LRFD = 0.9; //  Allowable stress limit- LRFD: + Flexure - Compression - tension
            double dfAllow_ASD = 1.67;//  Allowable stress limit- ASD:  + Flexure - Compression - tension

            double Fn;
            double AxialForceLmt = m_dfColumnSectionArea * m_ColumnMaterial.Fy;
            // Only NAStandard.ASD scales the limit. The report branch below tests for LRFD
            // instead.
            if (m_CheckStandard == NAStandard.ASD)
                AxialForceLmt *= 0.6;

            if (P < 0.4 * AxialForceLmt || Utils.Equals(P, 0.4 * AxialForceLmt))
                Fn = 0.6 * m_ColumnMaterial.Fy * m_ColumnProfData.H * m_ColumnProfData.tw;
            else
                Fn = 0.6 * m_ColumnMaterial.Fy * m_ColumnProfData.H * m_ColumnProfData.tw * (1.4 - P / AxialForceLmt);

            // The resistance factor 0.9 applies under LRFD, and the safety factor 1.67 applies
            // otherwise.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebCripplingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebCompressionBuckling"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ColumnWebCripplingFormulaVals"], P, dfAllow_LRFD, Fn), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, dfAllow_LRFD * Fn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebCripplingFormula"] + " " + Prompts.Instance["Ref_JCheck_ColumnWebCompressionBuckling"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ColumnWebCripplingFormulaVals"], P, Fn, dfAllow_ASD), ParagraphStatus.Normal);
                state |= m_Report.Inequality1_GR("Inequality_Force", P, Fn / dfAllow_ASD);
            }
            return state;
        }
    }
}
