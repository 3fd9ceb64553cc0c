/*
 * Checks the web of a coped beam end under a reaction P for flexural yielding, flexural rupture
 * and local buckling. Each check writes its formula, its values and a demand-versus-capacity
 * inequality to a JointDesignReport. The constructor stores the geometry, the material and the
 * LRFD or ASD choice. Check then runs the checks in a fixed order and ORs their CheckState results
 * together. Every check compares the same moment, P times Eccentricity, against a capacity built
 * from Snet. Check_OneCope or Check_TwoCopes must run before Check_LocalBuckling, because they
 * store the critical stress Fcr that the buckling check reads.
 */
using AstDocReport;
using DotNetRoots;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace NAJointDesign
{
    class CopedBeamWebStrengthCheck
    {
        private UnitFormattableString m_UnitFormattableString;
        private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }
        private JointDesignReport m_Report;
        private NAStandard m_CheckStandard;

        private double m_dfTopCopeLength;
        private double m_dfBottomCopeLength;
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeDepth;

        private double m_dfBeamHeight;
        private double m_dfBeamWebThick;
        private double m_dfCutBack;
        /// <summary>
        /// Written only by Check_OneCope or Check_TwoCopes and read through Fcr by
        /// Check_LocalBuckling; it stays 0 until one of them runs.
        /// </summary>
        private double m_dfFcr;//计算中的参数
        private string m_sMaterialName;
        private JointDesignUtils.Material m_Material;

        /// <summary>
        /// The constructor sets this to 100000. Callers that need another net section modulus must
        /// assign Snet before calling Check, since all three capacities use it.
        /// </summary>
        private double m_dfSectionModulus;
        public double Snet { get { return m_dfSectionModulus;} set { m_dfSectionModulus = value; } }

        /// <summary>
        /// Lever arm of P is the cut-back plus the longer of the two cope lengths; CutBack 13 with
        /// cope lengths 100 and 60 gives 113.
        /// </summary>
        private double Eccentricity // 偏心距
        {
            get
            {
                return m_dfCutBack + Math.Max(m_dfTopCopeLength, m_dfBottomCopeLength);
            }
        }
        private double Fcr
        {
            get
            {
                return m_dfFcr;
            }

            set
            {
                m_dfFcr = value;
            }
        }

        /// <summary>
        /// 局部弯曲屈服强度验算
        /// </summary>
        CheckState Check_LocalWebFlexuralYielding(double P) // 局部弯曲屈服强度
        {
            // CheckState results are combined with |=, so starting at 0 and ORing keeps any KO
            // that the inequality reports.
            CheckState retState = 0;
            // 1. 计算
            double phib = 0.9;
            double omegab = 1.67;
            // LRFD multiplies the capacity by phib while ASD divides it by omegab; both sides of
            // the inequality get the same 0.001 scale, so the comparison itself is unaffected.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_LocalWebFlexuralYieldingFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_LocalWebFlexuralYieldingFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_LocalWebFlexuralYieldingFormulaVals"], P, Eccentricity, phib, m_Material.Fy, Snet),ParagraphStatus.Normal);
                // The demand moment is passed first and the capacity second.
                retState |= m_Report.Inequality1_GR("Inequality_Moment", P * Eccentricity * 0.001, phib * m_Material.Fy * Snet * 0.001);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_LocalWebFlexuralYieldingFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_LocalWebFlexuralYieldingFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_LocalWebFlexuralYieldingFormulaVals"], P, Eccentricity, m_Material.Fy, Snet, omegab), ParagraphStatus.Normal);
                retState |= m_Report.Inequality1_GR("Inequality_Moment", P * Eccentricity * 0.001, m_Material.Fy * Snet / omegab * 0.001);
            }
            return retState;
        }

        /// <summary>
        /// 局部弯曲断裂强度验算
        /// </summary>
        CheckState Check_LocalWebFlexuralRupture(double P) // 局部弯曲断裂强度
        {
            // Same layout as the yielding check, but it uses Fu instead of Fy with phib 0.75 or
            // omegab 2. For example, Fu 450 and Snet 100000 give an LRFD capacity of 0.75 × 450 ×
            // 100000 × 0.001 = 33750.
            CheckState retState = 0;
            // 1. 计算
            double phib = 0.75;
            double omegab = 2;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_LocalWebFlexuralRuptureFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_LocalWebFlexuralRuptureFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_LocalWebFlexuralRuptureFormulaVals"], P, Eccentricity, phib, m_Material.Fu, Snet), ParagraphStatus.Normal);
                retState |= m_Report.Inequality1_GR("Inequality_Moment", P * Eccentricity * 0.001, phib * m_Material.Fu * Snet * 0.001);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_LocalWebFlexuralRuptureFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_LocalWebFlexuralRuptureFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_LocalWebFlexuralRuptureFormulaVals"], P, Eccentricity, m_Material.Fu, Snet, omegab), ParagraphStatus.Normal);
                retState |= m_Report.Inequality1_GR("Inequality_Moment", P * Eccentricity * 0.001, m_Material.Fu * Snet / omegab * 0.001);
            }
            return retState;
        }

        /// <summary>
        /// Uses the stored Fcr in place of Fy, so the result depends on which cope routine ran
        /// last; if Fcr is still 0, the capacity is 0.
        /// </summary>
        CheckState Check_LocalBuckling(double P)
        {
            CheckState retState = 0;
            // 1. 计算
            double phib = 0.9;
            double omegab = 1.67;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_LocalBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_LocalBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_LocalBucklingFormulaVals"], P, Eccentricity, phib, Fcr, Snet), ParagraphStatus.Normal);
                retState |= m_Report.Inequality1_GR("Inequality_Moment", P * Eccentricity * 0.001, phib * Fcr * Snet * 0.001);//单位：P kN e mm Fcr Mpa Snet mm^3 满足格式
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_LocalBucklingFormula"] + " " + Prompts.Instance["Ref_JCheck_LRFD_LocalBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_LocalBucklingFormulaVals"], P, Eccentricity, Fcr, Snet, omegab), ParagraphStatus.Normal);
                retState |= m_Report.Inequality1_GR("Inequality_Moment", P * Eccentricity * 0.001, Fcr * Snet  / omegab * 0.001);//单位：P kN e mm Fcr Mpa Snet mm^3 满足格式
            }
            return retState;
        }

        /// <summary>
        /// Takes the larger length and the larger depth of the two copes, so it serves a cope on
        /// either flange alone. It only computes and stores Fcr and returns a range verdict, adding
        /// nothing to the report.
        /// </summary>
        private CheckState Check_OneCope(double P)
        {
            CheckState retState = 0;
            double dfCopeLength = Math.Max(m_dfTopCopeLength, m_dfBottomCopeLength);
            double dfCopeDepth = Math.Max(m_dfTopCopeDepth, m_dfBottomCopeDepth);

            double Rk;
            // Rk switches form at c/h = 1 and Rl at c/h0 = 1. For example, c = 150 and h = 450 give c/h ≈
            // 0.333 and Rk = 2 × 0.333 ≈ 0.667.
            if( dfCopeLength / m_dfBeamHeight <= 1)
            {
                Rk = 2 * dfCopeLength / m_dfBeamHeight;
            }
            else
            {
                Rk = 1 + dfCopeLength / m_dfBeamHeight;
            }

            // Rl depends on the remaining web depth h0 = h − dc. For example, h = 450, dc = 50 and
            // c = 150 give c/h0 = 0.375, so Rl = 2.2 × (400/150)^1.65 ≈ 11.1.
            double Rl;
            if (dfCopeLength / (m_dfBeamHeight - dfCopeDepth) <= 1)
            {
                Rl = 2.2 * Math.Pow((m_dfBeamHeight - dfCopeDepth) / dfCopeLength, 1.65);
            }
            else
            {
                Rl = 2.2 * (m_dfBeamHeight - dfCopeDepth) / dfCopeLength;
            }

            // Elastic plate buckling stress with Poisson's ratio 0.3, scaled by Rk and Rl and
            // divided by h0 squared. The local variable shadows the Fcr property, hence the this.
            // qualifier on the next line.
            double Fcr = Math.Pow(Math.PI, 2) * m_Material.E * Math.Pow(m_dfBeamWebThick, 2) * Rk * Rl 
                / (12 * (1- Math.Pow(0.3, 2)) * Math.Pow(m_dfBeamHeight - dfCopeDepth, 2));
            this.Fcr = Fcr;
            // Past these limits the formulas are outside their range. KO is then ORed
            // into the overall state instead of stopping the check.
            if (dfCopeLength > 2 *m_dfBeamHeight || dfCopeDepth > m_dfBeamHeight / 2)
            {
                return CheckState.KO;
            }
            else
            {
                return retState;
            }

        }
        /// <summary>
        /// Picks one of two formulas for Fcr by cope depth. Like Check_OneCope, it only writes Fcr
        /// and returns KO or 0.
        /// </summary>
        private CheckState Check_TwoCopes(double P)
        {
            CheckState retState = 0;
            if (m_dfTopCopeDepth <= 0.2 * m_dfBeamHeight && m_dfBottomCopeDepth <= 0.2 * m_dfBeamHeight)
            {// 顶底都有切割但深度较小
                // Rq uses only the top cope depth: dct = 45 with h = 450 gives 3.5 − 7.5 × 0.1 =
                // 2.75.
                double Rq = 3.5 - 7.5 * m_dfTopCopeDepth / m_dfBeamHeight;
                double Fcr = 1.9477874452256718 * m_Material.E * m_dfBeamWebThick * m_dfBeamWebThick * Rq
                    / (Math.Max(m_dfTopCopeLength,m_dfBottomCopeLength) * (m_dfBeamHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth));
                this.Fcr = Fcr;
            }
            else
            {
                // L is the web depth left between the two copes; lambda_c grows with L and with Fy
                // and shrinks as the web gets thicker.
                double L = m_dfBeamHeight - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                double lambda_c = L * Math.Sqrt(m_Material.Fy) / (10 * m_dfBeamWebThick * Math.Sqrt(475 + 280 * Math.Pow(L / Math.Max(m_dfTopCopeLength, m_dfBottomCopeLength), 2)));
                double Qs;

                // Qs is 1 up to lambda_c 0.7 and falls linearly to about 0.655 at 1.41, after
                // which it follows 1.3/lambda_c². For instance, lambda_c = 1.0 gives Qs = 1.34 −
                // 0.486 = 0.854.
                if (lambda_c <= 0.7)
                {
                    Qs = 1.0;
                }
                else if (lambda_c <= 1.41)
                {
                    Qs = 1.34 - 0.486 * lambda_c;
                }
                else
                {
                    Qs = 1.3 / Math.Pow(lambda_c, 2);
                }
                this.Fcr = m_Material.Fy * Qs;
            }
          
            // Here the range limit tests the top cope length against 2h and the bottom cope depth
            // against h/2.
            if (m_dfTopCopeLength > 2 * m_dfBeamHeight || m_dfBottomCopeDepth > m_dfBeamHeight / 2)
            {
                return CheckState.KO;
            }
            else
            {
                return retState;
            }
        }

        /// <summary>
        /// Only stores the inputs and looks up the Material by its name, and no check runs here.
        /// Lengths, depths and thickness are mixed in ratios, so they must all be given in one
        /// unit.
        /// </summary>
        public CopedBeamWebStrengthCheck(UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard,
            string MaterialName, double CutBack,
            double TopCopeLength, double BottomCopeLength,
            double TopCopeDepth, double BottomCopeDepth,
            double BeamHeight, double BeamWebThick)
        {
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_Report = Report;
            m_CheckStandard = CheckStandard;

            m_dfCutBack = CutBack;
            m_sMaterialName = MaterialName;
            m_Material = new JointDesignUtils.Material(m_sMaterialName);
            m_dfTopCopeLength = TopCopeLength;
            m_dfBottomCopeLength = BottomCopeLength;
            m_dfTopCopeDepth = TopCopeDepth;
            m_dfBottomCopeDepth = BottomCopeDepth;
            m_dfBeamHeight = BeamHeight;
            m_dfBeamWebThick = BeamWebThick;
            m_dfSectionModulus = 100000;
        }

        /// <summary>
        /// The order is fixed. Each section heading is added before the check that writes under it,
        /// and the cope routine runs between rupture and buckling so that Fcr is set in time.
        /// </summary>
        public CheckState Check(double P)
        {
            CheckState retState = 0;
            // 2.1 2.3 截面强度验算
            m_Report.AddSection(Prompts.Instance["JCheck_LocalWebFlexuralYielding"]);
            retState |= Check_LocalWebFlexuralYielding(P);
            m_Report.AddSection(Prompts.Instance["JCheck_LocalWebFlexuralRupture"]);
            retState |= Check_LocalWebFlexuralRupture(P);
            // Takes the two-cope path only when all four cope dimensions are positive and not
            // treated as zero by Utils.Equals. If any one of them is missing, even a cut on both
            // flanges goes to Check_OneCope.
            if (m_dfBottomCopeLength > 0 && !Utils.Equals(m_dfBottomCopeLength, 0) 
                && m_dfBottomCopeDepth > 0 && !Utils.Equals(m_dfBottomCopeDepth, 0)
                && m_dfTopCopeLength > 0 && !Utils.Equals(m_dfTopCopeLength, 0)
                && m_dfTopCopeDepth > 0 &&!Utils.Equals(m_dfTopCopeDepth, 0))
            {
                retState |= Check_TwoCopes(P);
            }
            else
            {
                // Its range result is ORed into the total without a report section of its own.
                retState |= Check_OneCope(P);
            }

            m_Report.AddSection(Prompts.Instance["JCheck_LocalBuckling"]);
            retState |= Check_LocalBuckling(P);
            return retState;
        }
    }   
    
}
