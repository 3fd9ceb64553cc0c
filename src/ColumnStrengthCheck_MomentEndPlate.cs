/*
 * Checks whether a column can carry the concentrated flange force P from a moment end-plate
 * connection, under LRFD or ASD, and writes every formula, value and inequality into a
 * JointDesignReport as it goes. Check runs five bare-column limit states and keeps their nominal
 * strengths in fields. When the caller has enabled a reinforcement flag and the matching bare
 * check has failed, Check replaces that failure with checks on transverse stiffeners, web doublers
 * or sloped stiffeners, each sized for the force left over after the column's own factored
 * strength. The caller must set the reinforcement structs, the flags and dFEXX before calling
 * Check, because all of them start at zero or false.
 */
using System;
using System.Windows.Forms;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using AstDocReport;
using System.Linq;

namespace NAJointDesign
{
    internal class ColumnStrengthCheck_MomentEndPlate
    {
        /// <summary>
        /// Geometry, material and weld data for transverse stiffeners. It is read only by
        /// Check_TraStiff and Check_TraStiff_Welds, so it only needs filling when bTransverseStiff
        /// is set.
        /// </summary>
        public struct TransverseStiffData
        {
            public double dWidth;
            public double dThick;
            public double dLength;
            /// <summary>
            /// Corner clip size. It is subtracted once from the width, and once or twice (see
            /// bFullLen) from the length, to get the loaded and welded lengths.
            /// </summary>
            public double dCornerSize;
            public int nNoStiff;
            /// <summary>
            /// When true, the stiffener length loses two corner clips instead of one in the
            /// shear-yield and web-weld calculations. For example, with a length of 270 and a clip
            /// of 15 the effective length is 240 rather than 255.
            /// </summary>
            public bool bFullLen;
            public Material sMaterial;
            public double dWeldThickFlange;
            public double dWeldThickWeb;
            /// <summary>
            /// Seam count for the flange weld. The weld strength multiplies it by 2 as well, so one
            /// seam here gives twice the single-weld capacity.
            /// </summary>
            public int nFlangeWeldNoSeams;
            public int nWebWeldNoSeams;
        }
        public TransverseStiffData traStiff;

        /// <summary>
        /// Web doubler data, read by Check_WebDbl and, through the doubler shear cap, by
        /// Check_TraStiff_Welds when bWebDoubler is true.
        /// </summary>
        public struct WebDoublerData
        {
            public double dHeight;
            public double dLength;
            /// <summary>
            /// When this is zero or negative, Check_WebDbl skips both the minimum-extension
            /// condition and the tension/compression check.
            /// </summary>
            public double dTopOffset;
            public double dThick;
            /// <summary>
            /// Multiplies both the doubler shear capacity and the doubler weld capacity.
            /// </summary>
            public int nNoStiff;
            public Material sMaterial;
            public double dWeldThick;
            public int nNoSeams;
        }
        public WebDoublerData webDbl;

        /// <summary>
        /// Sloped stiffener data, read only by Check_SlopedStiff.
        /// </summary>
        public struct SlopedStiffData
        {
            public double dThick;
            public double dWidth;
            /// <summary>
            /// Used as the buckling length in the slenderness ratio of Check_SlopedStiff, and as
            /// the web weld length less the corner clips.
            /// </summary>
            public double dLength;
            /// <summary>
            /// Passed straight to Math.Cos, which takes radians, so this angle must be in radians.
            /// For example, 0.785 gives a cosine of about 0.707, which scales each sloped-stiffener
            /// capacity.
            /// </summary>
            public double dAlpha;
            public Material sMaterial;
            public int nNoStiff;
            public double dWeldThick;
            public int nNoSeams;
            public double dCornerSize;
            public bool bFullLen;
        }
        public SlopedStiffData slopStiff;
        

        /// <summary>
        /// Every check writes its sections, paragraphs and inequalities here in call order, so the
        /// order of calls in Check sets the layout of the report.
        /// </summary>
        private JointDesignReport m_Report;
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// LRFD multiplies nominal strengths by phi. Any other value takes the ASD branches, which
        /// divide by Omega, except in the panel-shear load limit, which tests for ASD explicitly.
        /// </summary>
        private NAStandard m_CheckStandard;
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Used only by the panel-shear check, where A times Fy gives the column's axial yield
        /// capacity.
        /// </summary>
        double m_dfColumnSectionArea;
        Material m_ColumnMaterial;
        ProfileData m_ColumnProfData;
        ProfileData m_SecBeamProfData;
        /// <summary>
        /// Enters d1, the bearing length (beam flange plus two plate and two weld thicknesses), and
        /// the doubler's required minimum extension.
        /// </summary>
        double m_dfPlateThickness;
        double m_dfWeldThickness;
        /// <summary>
        /// Compared with the column depth or the flange thickness to choose the reduced formulas
        /// that apply near the column end.
        /// </summary>
        double m_dfDistSecBeam2ColTop;
        /// <summary>
        /// Used only for the minimum width of the transverse stiffeners, together with the beam
        /// width.
        /// </summary>
        double m_dfPlateWidth;
        /// <summary>
        /// Selects the metric or the inch tables in CheckMinWeldSize and CheckMaxWeldSize.
        /// </summary>
        bool m_bMMChecking;
        /// <summary>
        /// Weld metal strength, set only through dFEXX. If the caller never sets it, every weld
        /// capacity in this class works out to zero.
        /// </summary>
        double m_dfFEXX;
        /// <summary>
        /// These three flags are set through the properties. They decide whether the reinforcement
        /// checks run and also which inequality and paragraph status the bare-column checks report,
        /// so they must be set before Check.
        /// </summary>
        bool m_bWebDoubler;
        bool m_bSlopedStiff;
        bool m_bTransverseStiff;

        /// <summary>
        /// Nominal (unfactored) strengths written by Check through out parameters. The stiffener,
        /// doubler and sloped checks re-apply phi or Omega to these values to find the force left
        /// for the reinforcement, so those checks are only meaningful after the bare checks have
        /// run.
        /// </summary>
        double dRn_web_buck = 0.0;
        double dRn_fl_bend = 0.0;
        double dRn_web_yield = 0.0;
        double dRn_web_cripp = 0.0;
        double dRn_web_shear = 0.0;



        /// <summary>
        /// Only stores the inputs; no check runs here. The units manager is wrapped once in a
        /// UnitFormattableString, which every report value is formatted through.
        /// </summary>
        public ColumnStrengthCheck_MomentEndPlate(UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard, DesignSystem _DesignSystem,
            double dfColumnSectionArea, Material ColumnMaterial, ProfileData ColumnProfileData, ProfileData SecBeamProfData,
            double dfPlateThickness, double dfWeldThickness, double dfDistSecBeam2ColTop, double dfPlateWidth)
        {
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_DesignSystem = _DesignSystem;
            m_dfColumnSectionArea = dfColumnSectionArea;
            m_ColumnMaterial = ColumnMaterial;
            m_ColumnProfData = ColumnProfileData;
            m_SecBeamProfData = SecBeamProfData;
            m_dfPlateThickness = dfPlateThickness;
            m_dfWeldThickness = dfWeldThickness;
            m_dfDistSecBeam2ColTop = dfDistSecBeam2ColTop;
            m_dfPlateWidth = dfPlateWidth;
            // Any design system other than Imperial is treated as metric for the weld-size tables.
            if (_DesignSystem == DesignSystem.Imperial)
            {
                m_bMMChecking = false;
            }
            else m_bMMChecking = true;

            m_bWebDoubler = false;
            m_bSlopedStiff = false;
            m_bTransverseStiff = false;

            dRn_web_buck = 0.0;
            dRn_fl_bend = 0.0;
            dRn_web_yield = 0.0;
            dRn_web_cripp = 0.0;
            dRn_web_shear = 0.0;

            // The reinforcement data starts as all-zero structs. Because these are public fields
            // and not properties, callers can assign members such as traStiff.dWidth directly on
            // the instance.
            traStiff = new TransverseStiffData();
            webDbl = new WebDoublerData();
            slopStiff = new SlopedStiffData();

        }

        /// <summary>
        /// P is the flange force the connection applies. The result is KO if any check that
        /// still applies fails after the stiffener and doubler checks have been allowed to replace
        /// the bare-column failures.
        /// </summary>
        public CheckState Check(double P)
        {
            // sts collects the four flange and web checks and their transverse-stiffener
            // replacement. sts_wds collects panel shear and its doubler or sloped-stiffener
            // replacement. Keeping them apart lets each reinforcement path clear only the failures
            // it is meant to cover.
            CheckState sts = CheckState.OK;
            CheckState sts_wds = CheckState.OK;

            //Web panel shear
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebPanelShear"]);
            // Panel shear runs first. Its nominal strength, dRn_web_shear, is read later by the
            // doubler and sloped-stiffener checks and by the web-weld demand cap of the transverse
            // stiffeners.
            sts_wds |= Check_ColumnWebPanelShear(P, out dRn_web_shear);

            //Web buckling
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebBuckling"]);
            // The four checks below OR into sts and store their nominal strengths in fields.
            // Check_TraStiff and Check_TraStiff_Welds later subtract the smallest factored value
            // from P, so these calls must run before the stiffener checks.
            sts |= Check_ColumnWebBuckling(P, out dRn_web_buck);

            //Flange local bending
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnFlangeLocalBending"]);
            sts |= Check_ColumnFlangeLocalBending(P, out dRn_fl_bend);

            //Web local yielding
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebLocalYielding"]);
            sts |= Check_ColumnWebLocalYielding(P, out dRn_web_yield);

            //Web local crippling
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnWebCrippling"]);
            sts |= Check_ColumnWebCrippling(P, out dRn_web_cripp);

            // Runs only when stiffeners are defined and a bare check has failed. The reset
            // discards those failures, so the result becomes the stiffener checks alone. If every
            // bare check passed, no stiffener chapters are written even when stiffeners exist.
            if (m_bTransverseStiff && sts == CheckState.KO)
            {
                sts = CheckState.OK;

                //Transverse Stiffeners
                m_Report.AddChapter(Prompts.Instance["JCheck_TraStiff"]);
                sts |= Check_TraStiff(P);

                //Welds Checking
                m_Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnTraStiff"]);
                sts |= Check_TraStiff_Welds(P);
            }
            // Doublers run before sloped stiffeners. If the doubler checks pass, sts_wds is no
            // longer KO and the sloped-stiffener checks are skipped.
            if (m_bWebDoubler && sts_wds == CheckState.KO)
            {
                sts_wds = CheckState.OK;

                //Web Doublers
                m_Report.AddChapter(Prompts.Instance["JCheck_WebDbl"]);
                sts_wds |= Check_WebDbl(P);
            }
            if (m_bSlopedStiff && sts_wds == CheckState.KO)
            {
                sts_wds = CheckState.OK;

                //Sloped Stiffeners
                m_Report.AddChapter(Prompts.Instance["JCheck_SlopStiff"]);
                sts_wds |= Check_SlopedStiff(P);
            }

            // The final state is KO if either group, after its replacement, still holds a failure.
            sts |= sts_wds;
            return sts;
        }

        /// <summary>
        /// Shorthand for the unit-aware formatter used for all report values.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        /// <summary>
        /// Web crippling strength from the column web and flange thicknesses, the bearing length d1
        /// and the column material. Three formula branches are chosen by the distance to the column
        /// top and by the ratio d1/H.
        /// </summary>
        private CheckState Check_ColumnWebCrippling(double P, out double Rn)
        {
            CheckState sts = CheckState.OK;
            double dfPhi = 0.75;
            double dfOmega = 2.0;
            // Bearing length d1. For example, a beam flange of 10, a plate of 20 and a weld of 8
            // give 10 + 40 + 16 = 66.
            double dfd1 = m_SecBeamProfData.tf + 2 * m_dfPlateThickness + 2 * m_dfWeldThickness;

            Rn = 0.0;
            // A beam far from the column top (more than H/2) uses the 0.8 coefficient. Nearer the
            // top, d1/H at or below 0.2 uses 0.4 with 3·d1/H, and anything above uses 0.4 with
            // 4·d1/H − 0.2. For example, H = 300 and d1 = 66 give 0.22, which takes the last
            // branch with a bracket term of 0.68 instead of 0.66.
            if (m_dfDistSecBeam2ColTop > m_ColumnProfData.H / 2)
            {
                Rn = 0.8 * Math.Pow(m_ColumnProfData.tw, 2.0) *
                    (1.0 + 3.0 * (dfd1 / m_ColumnProfData.H) * Math.Pow((m_ColumnProfData.tw / m_ColumnProfData.tf), 1.5)) *
                    Math.Sqrt(m_ColumnMaterial.E * m_ColumnMaterial.Fy * m_ColumnProfData.tf / m_ColumnProfData.tw);
            }
            else if (dfd1 / m_ColumnProfData.H < 0.2 || Utils.Equals(dfd1 / m_ColumnProfData.H, 0.2))
            {
                Rn = 0.4 * Math.Pow(m_ColumnProfData.tw, 2.0) *
                    (1.0 + 3.0 * (dfd1 / m_ColumnProfData.H) * Math.Pow((m_ColumnProfData.tw / m_ColumnProfData.tf), 1.5)) *
                    Math.Sqrt(m_ColumnMaterial.E * m_ColumnMaterial.Fy * m_ColumnProfData.tf / m_ColumnProfData.tw);
            }
            else
            {
                Rn = 0.4 * Math.Pow(m_ColumnProfData.tw, 2.0) *
                    (1.0 + (4.0 * dfd1 / m_ColumnProfData.H - 0.2) * Math.Pow((m_ColumnProfData.tw / m_ColumnProfData.tf), 1.5)) *
                    Math.Sqrt(m_ColumnMaterial.E * m_ColumnMaterial.Fy * m_ColumnProfData.tf / m_ColumnProfData.tw);
            }

            // LRFD compares P with phi·Rn (phi 0.75); ASD compares P with Rn/Omega (Omega 2.0).
            // With no transverse stiffeners a failure is marked Failed. With stiffeners a
            // different inequality is reported and the message is only a Warning, since the
            // stiffener checks in Check can still replace the failure.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"],
                        P, dfPhi, Rn),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"],
                        P, Rn, dfOmega),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            return sts;
        }

        /// <summary>
        /// Web local yielding: the nominal strength is (c·k + d1)·Fy·tw. c is 5 when the beam is
        /// more than the column depth below the top, and 2.5 otherwise.
        /// </summary>
        private CheckState Check_ColumnWebLocalYielding(double P, out double Rn)
        {
            CheckState sts = CheckState.OK;
            // With phi = 1.0, the LRFD factored strength equals the nominal strength.
            double dfPhi = 1.0;
            double dfOmega = 1.50;
            double dfd1 = m_SecBeamProfData.tf + 2 * m_dfPlateThickness + 2 * m_dfWeldThickness;

            Rn = 0.0;
            // For example, with k = 30 and d1 = 66, the far case gives 216·Fy·tw and the near case
            // gives 141·Fy·tw.
            if (m_dfDistSecBeam2ColTop > m_ColumnProfData.H)
            {
                Rn = (5.0 * m_ColumnProfData.k + dfd1) * m_ColumnMaterial.Fy * m_ColumnProfData.tw;
            }
            else
            {
                Rn = (2.5 * m_ColumnProfData.k + dfd1) * m_ColumnMaterial.Fy * m_ColumnProfData.tw;
            }

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"],
                        P, dfPhi, Rn),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"],
                        P, Rn, dfOmega),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            return sts;
        }

        /// <summary>
        /// Flange local bending: 6.25·tf²·Fy, halved near the column top.
        /// </summary>
        private CheckState Check_ColumnFlangeLocalBending(double P, out double Rn)
        {
            CheckState sts = CheckState.OK;
            double dfPhi = 0.90;
            double dfOmega = 1.67;

            Rn = 0.0;
            Rn = 6.25 * Math.Pow(m_ColumnProfData.tf, 2.0) * m_ColumnMaterial.Fy;
            // The reduction applies when the distance is at most ten flange thicknesses. For
            // example, with tf = 15 the limit is 150, so a distance of 120 halves Rn.
            if (m_dfDistSecBeam2ColTop < 10 * m_ColumnProfData.tf || Utils.Equals(m_dfDistSecBeam2ColTop, 10 * m_ColumnProfData.tf))
            {
                Rn = Rn * 0.5;
            }

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"],
                        P, dfPhi, Rn),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"],
                        P, Rn, dfOmega),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            return sts;
        }

        /// <summary>
        /// Web compression buckling: 24·tw³·√(E·Fy)/h, halved when the beam is less than H/2 from
        /// the column top. This comparison is strict, unlike the crippling check's test against
        /// H/2.
        /// </summary>
        private CheckState Check_ColumnWebBuckling(double P, out double Rn)
        {
            CheckState sts = CheckState.OK;
            double dfPhi = 0.9;
            double dfOmega = 1.67;
            // h starts as the full depth and is reduced below only for the "I" shape. For example,
            // H = 300 and k = 30 give 240.
            double dfGamma = m_ColumnProfData.H;

            //Column
            if (m_ColumnProfData.SectionShape == "I")
            {
                dfGamma = dfGamma - 2.0 * m_ColumnProfData.k;
            }

            Rn = 0.0;
            Rn = (24.0 * Math.Pow(m_ColumnProfData.tw, 3.0) * Math.Pow(m_ColumnMaterial.E * m_ColumnMaterial.Fy, 0.5)) / dfGamma;
            if (m_dfDistSecBeam2ColTop < m_ColumnProfData.H / 2)
                Rn = Rn * 0.5;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_ColumnWebBucklingFormulaVals"],
                        P, dfPhi, Rn),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_ColumnWebBucklingFormulaVals"],
                        P, Rn, dfOmega),
                        ParagraphStatus.Normal);

                if (!m_bTransverseStiff)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_TradStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            return sts;
        }

        /// <summary>
        /// Web panel shear. The nominal strength is 0.6·Fy·H·tw, reduced by (1.4 − P/Pc) once P
        /// exceeds 0.4·Pc, where Pc = A·Fy. The result goes into sts_wds, not sts.
        /// </summary>
        private CheckState Check_ColumnWebPanelShear(double P, out double Rn)
        {
            CheckState sts = CheckState.OK;
            double dfPhi = 0.90;
            double dfOmega = 1.67;

            Rn = 0.0;
            //Web shear panel
            double dfPu = m_dfColumnSectionArea * m_ColumnMaterial.Fy;
            // ASD lowers Pc to 0.6·A·Fy before the comparison with P. For example, A·Fy = 3500
            // gives 2100, so the reduction then starts above 840 instead of above 1400.
            if (m_CheckStandard == NAStandard.ASD)
            {
                dfPu = dfPu * 0.6;
            }

            if (P < 0.4 * dfPu || Utils.Equals(P, 0.4 * dfPu))
            {
                Rn = 0.6 * m_ColumnMaterial.Fy * m_ColumnProfData.H * m_ColumnProfData.tw;
            }
            else
            {
                // For example, with Pc = 3500 and P = 2000 (above 1400), the factor is 1.4 − 0.571
                // = 0.829. At P = 0.4·Pc the factor is exactly 1.0, so the two branches meet
                // without a jump.
                Rn = 0.6 * m_ColumnMaterial.Fy * m_ColumnProfData.H * m_ColumnProfData.tw * (1.4 - P / dfPu);
            }

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ColumnWebCripplingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_ColumnWebCripplingFormulaVals"],
                        P, dfPhi, Rn),
                        ParagraphStatus.Normal);
                // A failure is marked Failed only when neither a doubler nor a sloped stiffener is
                // defined. Otherwise the message is a Warning, because Check will run those
                // reinforcement checks in place of this result.
                if (!m_bSlopedStiff && !m_bWebDoubler)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_WedDbl_or_SlopedStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, dfPhi * Rn);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_WedDbl_or_SlopedStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ColumnWebCripplingFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_ColumnWebCripplingFormulaVals"],
                        P, Rn, dfOmega),
                        ParagraphStatus.Normal);

                if (!m_bSlopedStiff && !m_bWebDoubler)
                {
                    sts |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_WedDbl_or_SlopedStiff"], ParagraphStatus.Failed);
                    }
                }
                else
                {
                    sts |= m_Report.Inequality4_GO("Inequality_Force", P, Rn / dfOmega);
                    if (sts == CheckState.KO)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JRequired_WedDbl_or_SlopedStiff"], ParagraphStatus.Warning);
                    }
                }
            }
            return sts;
        }

        /// <summary>
        /// Transverse stiffener checks: four size conditions, then shear yielding and axial
        /// strength against the force the column cannot carry itself. The dRn fields must already
        /// hold the bare-column strengths from Check.
        /// </summary>
        private CheckState Check_TraStiff(double P)
        {
            CheckState sts = CheckState.OK;
            m_Report.AddSection(Prompts.Instance["Conditions"]);

            #region Min Width
            m_Report.AddSubSection(Prompts.Instance["Conditions_TraStiff_MinWidth"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_TraStiff_MinWidthFormula"]);
            m_Report.AddParagraph(GenericString.Format(
                Prompts.Instance["Conditions_TraStiff_MinWidthVals"], traStiff.dWidth, Math.Min(m_SecBeamProfData.W, m_dfPlateWidth), m_ColumnProfData.tw),
                ParagraphStatus.Normal);
            // The required width, passed first, is min(beam width, plate width)/3 − tw/2. For
            // example, a minimum of 180 with tw = 10 needs at least 55.
            sts |= m_Report.Inequality1_GR("Inequality_Distance",
                Math.Min(m_SecBeamProfData.W, m_dfPlateWidth) / 3 - m_ColumnProfData.tw / 2, traStiff.dWidth);
            #endregion

            #region Min Thick
            m_Report.AddSubSection(Prompts.Instance["Conditions_TraStiff_MinThick"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_TraStiff_MinThickFormula1"]);
            // The stiffener must be at least half the beam flange thickness.
            sts |= m_Report.Inequality1_GR("Inequality_Distance",
                m_SecBeamProfData.tf / 2, traStiff.dThick);
            #endregion

            #region Min length
            m_Report.AddSubSection(Prompts.Instance["Conditions_TraStiff_MinLen"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_TraStiff_MinLenFormula"]);
            m_Report.AddParagraph(GenericString.Format(
                Prompts.Instance["Conditions_TraStiff_MinLenFormulaVals"], m_ColumnProfData.H, m_ColumnProfData.tf, traStiff.dLength),
                ParagraphStatus.Normal);
            // The required length is half the clear web depth, (H − 2·tf)/2. For example, H = 300
            // and tf = 15 give 135.
            sts |= m_Report.Inequality1_GR("Inequality_Distance",
                (m_ColumnProfData.H - 2.0 * m_ColumnProfData.tf) / 2, traStiff.dLength);
            #endregion

            #region Local Buckling
            m_Report.AddSubSection(Prompts.Instance["Conditions_TraStiff_LocalBuck"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_TraStiff_LocalBuckFormula"]);
            m_Report.AddParagraph(GenericString.Format(
                Prompts.Instance["Conditions_TraStiff_LocalBuckVals"], traStiff.dWidth, traStiff.dThick, traStiff.sMaterial.E, traStiff.sMaterial.Fy),
                ParagraphStatus.Normal);
            // Width-to-thickness limit for the stiffener plate: dWidth / dThick must not exceed
            // 0.56 * sqrt(E / Fy).
            sts |= m_Report.Inequality1_GR("Inequality",
                traStiff.dWidth / traStiff.dThick, 0.56 * Math.Sqrt(traStiff.sMaterial.E / traStiff.sMaterial.Fy));
            #endregion

            //Applied Load
            double dfPu = 0.0;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                // Extra force the stiffeners must carry: P minus the governing (smallest) factored
                // strength of the four flange/web checks, using the same phi values those checks use
                // (0.9, 0.9, 1.0, 0.75). For example, P = 500 with the smallest factored strength
                // at 420 gives 80. Math.Abs turns a surplus into a positive demand too, so a
                // passing column still yields a nonzero value here.
                dfPu = Math.Abs(P - Math.Min(Math.Min(dRn_web_buck * 0.9,dRn_fl_bend * 0.9), Math.Min(dRn_web_yield * 1.0, dRn_web_cripp * 0.75)));
            }
            else dfPu = Math.Abs(P - Math.Min(Math.Min(dRn_web_buck / 1.67, dRn_fl_bend / 1.67), Math.Min(dRn_web_yield / 1.5, dRn_web_cripp / 2.0)));

            //Load-bearing side bars SHEAR YIELDING
            double dfYieldStrengthBars = 0.0;
            // Shear yield capacity of the stiffener along its length after the corner clips:
            // 1.2·Fy·(length − clips)·thickness, with two clips when bFullLen is set.
            if (traStiff.bFullLen)
            {
                dfYieldStrengthBars = 1.2 * traStiff.sMaterial.Fy * (traStiff.dLength - 2 * traStiff.dCornerSize) * traStiff.dThick;
            }
            else dfYieldStrengthBars = 1.2 * traStiff.sMaterial.Fy * (traStiff.dLength - 1 * traStiff.dCornerSize) * traStiff.dThick;

            #region Shear Yielding Strength
            m_Report.AddSection(Prompts.Instance["JCheck_ShearYieldingStrength"]);
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYield_TraStiff_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_LRFD_ShearYield_TraStiff_Vals"],
                    dfPu, dfYieldStrengthBars), ParagraphStatus.Normal);
                // LRFD uses phi 0.9 and ASD divides by 1.67. The demand is the same extra force in
                // both cases.
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.9 * dfYieldStrengthBars);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYield_TraStiff_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_ASD_ShearYield_TraStiff_Vals"],
                    dfPu, dfYieldStrengthBars), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfYieldStrengthBars / 1.67);
            }
            #endregion

            // The same variable is reused for axial capacity: 2·Fy·(width − one clip)·thickness.
            // For example, width 80, clip 15 and thickness 10 give 2·Fy·650.
            dfYieldStrengthBars = 2.0 * traStiff.sMaterial.Fy * ((traStiff.dWidth - 1 * traStiff.dCornerSize) * traStiff.dThick);
            #region Tension and Compression Strength
            m_Report.AddSection(Prompts.Instance["JCheck_TensionCompressionStrength"]);
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionCompression_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_LRFD_TensionCompression_Vals"],
                    dfPu, dfYieldStrengthBars), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.9 * dfYieldStrengthBars);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionCompression_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_ASD_TensionCompression_Vals"],
                    dfPu, dfYieldStrengthBars), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfYieldStrengthBars / 1.67);
            }
            #endregion

            return sts;
        }

        /// <summary>
        /// Three weld groups are checked. The flange weld is checked against the stiffener's
        /// tension strength and then against the extra force. The web weld is checked against the
        /// smallest of several forces that could reach it.
        /// </summary>
        private CheckState Check_TraStiff_Welds( double P)
        {
            CheckState sts = CheckState.OK;
            // Fillet throat times length: the leg times cos 45°, over the width less one clip. For
            // example, 8·0.7071·85 ≈ 481.
            double dfzee = traStiff.dWeldThickFlange * Math.Cos(45.0 * Utils.PI / 180.0) * (traStiff.dWidth - 1 * traStiff.dCornerSize);

            // Rw = 2·seams·zee·0.6·FEXX. It is zero unless dFEXX has been set.
            double dfRw = 2 * traStiff.nFlangeWeldNoSeams * dfzee * 0.6 * m_dfFEXX;

            m_Report.AddSection(Prompts.Instance["JCheck_WeldTensStiffFl"]);

            #region Minimum Weld Size
            // The same flange weld size is checked here and again under the compression section
            // below, so the report shows it once per section.
            sts |= CheckMinWeldSize(traStiff.dWeldThickFlange, Math.Min(m_ColumnProfData.tf, traStiff.dThick), false);
            #endregion

            m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);
            if (m_CheckStandard == NAStandard.LRFD)
            {
                double dfTenStrengthBars = 0.9 * 2.0 * ((traStiff.dWidth - 1 * traStiff.dCornerSize) * traStiff.dThick) * traStiff.sMaterial.Fy;
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldTensStiffFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_WeldTensStiffVals"],
                        dfTenStrengthBars, dfRw), ParagraphStatus.Normal);
                // The flange weld must develop the stiffener's own tension strength, not just the
                // extra force: 0.9 * 2.0 on the area times Fy, as the ASD branch uses 2.0 / 1.67.
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfTenStrengthBars, dfRw * 0.75);
            }
            else
            {
                double dfTenStrengthBars = 2.0 * ((traStiff.dWidth - 1 * traStiff.dCornerSize) * traStiff.dThick) * traStiff.sMaterial.Fy / 1.67;
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldTensStiffFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_WeldTensStiffVals"],
                        dfTenStrengthBars, dfRw), ParagraphStatus.Normal);
                // The ASD weld capacity divides by 2.0, mirroring the 0.75 factor used for LRFD.
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfTenStrengthBars, dfRw / 2.0);
            }

            m_Report.AddSection(Prompts.Instance["JCheck_WeldCompStiffFl"]);
            #region Minimum Weld Size
            // Repeats the flange weld-size check under the compression heading.
            sts |= CheckMinWeldSize(traStiff.dWeldThickFlange, Math.Min(m_ColumnProfData.tf, traStiff.dThick), false);
            #endregion

            m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);
            if (m_CheckStandard == NAStandard.LRFD)
            {
                // The same extra force as in Check_TraStiff: P minus the smallest factored
                // bare-column strength, taken as an absolute value.
                double dfPu = Math.Abs(P - Math.Min(Math.Min(dRn_web_buck * 0.9, dRn_fl_bend * 0.9), Math.Min(dRn_web_yield * 1.0, dRn_web_cripp * 0.75)));
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCompStiffFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_WeldCompStiffFormulaVals"], dfPu, dfRw), 
                        ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfRw * 0.75);
            }
            else
            {
                double dfPu = Math.Abs(P - Math.Min(Math.Min(dRn_web_buck / 1.67, dRn_fl_bend / 1.67), Math.Min(dRn_web_yield / 1.5, dRn_web_cripp / 2.0)));
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCompStiffFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_WeldCompStiffFormulaVals"], dfPu, dfRw), 
                        ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfRw/2.0);
            }

            m_Report.AddSection(Prompts.Instance["JCheck_WeldTraStiffWeb"]);
            #region Minimum Weld Size
            // The web weld is sized against the thinner of the column web and the stiffener.
            sts |= CheckMinWeldSize(traStiff.dWeldThickWeb, Math.Min(m_ColumnProfData.tw, traStiff.dThick), false);
            #endregion

            // Here the variable is a multiplier on capacities, not a divisor: 0.9 for LRFD and 0.5
            // for ASD.
            double dfOmega = 0.0;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                dfOmega = 0.9;
            }
            else
            {
                dfOmega = 1 / 2.0;
            }

            // dfPu1 is computed from the single-clip area before dfBarsArea may be changed below.
            // It always uses one clip, while dfPu2 uses two clips when bFullLen is set.
            double dfBarsArea = (traStiff.dWidth - traStiff.dCornerSize) * traStiff.dThick;
            double dfPu1 = dfOmega * 2.0 * dfBarsArea * traStiff.sMaterial.Fy;
            if (traStiff.bFullLen)
            {
                dfBarsArea = (traStiff.dWidth - 2 * traStiff.dCornerSize) * traStiff.dThick;
            }

            // Shear form of the stiffener capacity, with the extra 0.6 factor.
            double dfPu2 = dfOmega * 2.0 * dfBarsArea * traStiff.sMaterial.Fy * 0.6;
            // The nominal panel shear strength, used as a cap without phi or Omega.
            double dfPu3 = dRn_web_shear;
            // With no doubler, MaxValue keeps this cap from ever governing the Math.Min below.
            double dfPu4 = double.MaxValue;
            if (m_bWebDoubler)
            {
                dfPu4 = dfOmega * webDbl.nNoStiff * 0.6 * webDbl.sMaterial.Fy * webDbl.dLength * webDbl.dThick;
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);
            // The web weld runs along the stiffener length, less one or two corner clips as in the
            // shear-yield check.
            if (traStiff.bFullLen)
            {
                dfzee = traStiff.dWeldThickWeb * Math.Cos(45.0 * Utils.PI / 180.0) * (traStiff.dLength - 2 * traStiff.dCornerSize);
            }
            else dfzee = traStiff.dWeldThickWeb * Math.Cos(45.0 * Utils.PI / 180.0) * (traStiff.dLength - 1 * traStiff.dCornerSize);
            dfRw = 2 * traStiff.nWebWeldNoSeams * dfzee * 0.6 * m_dfFEXX;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                // The web weld demand is the smallest of the extra force, the two stiffener
                // capacities, the panel shear and the doubler cap. For example, an extra force of
                // 80 with every cap larger gives 80.
                double dfPu = Math.Min(Math.Min(Math.Min(Math.Abs(P - Math.Min(Math.Min(dRn_web_buck * 0.9, dRn_fl_bend * 0.9), Math.Min(dRn_web_yield * 1.0, dRn_web_cripp * 0.75))), dfPu1), Math.Min(dfPu2, dfPu3)), dfPu4);
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldTraStiffWebFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_WeldTraStiffWebVals"], dfPu, dfRw), 
                        ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfRw * 0.75);
            }
            else
            {
                double dfPu = Math.Min(Math.Min(Math.Min(Math.Abs(P - Math.Min(Math.Min(dRn_web_buck / 1.67, dRn_fl_bend / 1.67), Math.Min(dRn_web_yield / 1.5, dRn_web_cripp / 2.0))), dfPu1), Math.Min(dfPu2, dfPu3)), dfPu4);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldTraStiffWebFormula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_WeldTraStiffWebVals"], dfPu, dfRw), 
                        ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfRw / 2.0);
            }

            return sts;
        }

        /// <summary>
        /// Web doubler checks: slenderness and minimum extension, shear yielding against the
        /// panel-shear shortfall, an optional axial check, then the doubler welds.
        /// </summary>
        private CheckState Check_WebDbl(double P)
        {
            CheckState sts = CheckState.OK;
            m_Report.AddSection(Prompts.Instance["Conditions"]);
            #region Slenderness criteria
            m_Report.AddSubSection(Prompts.Instance["Conditions_WebDblSlend"]);
            m_Report.AddParagraph(Prompts.Instance["Conditions_WebDblSlend_Formula"]);
            m_Report.AddParagraph(GenericString.Format(
                Prompts.Instance["Conditions_WebDblSlend_Vals"], webDbl.dLength, webDbl.dThick, webDbl.sMaterial.E, webDbl.sMaterial.Fy),
                ParagraphStatus.Normal);
            // The length-to-thickness ratio of the doubler is compared with 0.56·√(E/Fy), the same
            // limit the transverse stiffeners use for width over thickness.
            sts |= m_Report.Inequality1_GR("Inequality",
                webDbl.dLength / webDbl.dThick, 0.56 * Math.Sqrt(webDbl.sMaterial.E / webDbl.sMaterial.Fy));
            #endregion

            #region Minimum Extension

            if (webDbl.dTopOffset > 0)
            {
                m_Report.AddSubSection(Prompts.Instance["Conditions_WebDblMinExt"]);
                m_Report.AddParagraph(Prompts.Instance["Conditions_WebDblMinExt_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["Conditions_WebDblMinExt_Vals"],
                    webDbl.dTopOffset, m_ColumnProfData.k, m_dfPlateThickness), ParagraphStatus.Normal);
                // The required extension is 3·k + plate thickness. For example, k = 30 and a plate
                // of 20 give 110.
                sts |= m_Report.Inequality1_GR("Inequality_Distance",
                                        webDbl.dTopOffset, 3 * m_ColumnProfData.k + m_dfPlateThickness);
            }
            #endregion Minimum Extension

            #region Shear Yielding Strength
            m_Report.AddSection(Prompts.Instance["JCheck_ShearYieldingStrength_exCols"]);
            // Doubler shear capacity is nNoStiff·0.6·Fy·t·L. For example, two plates of 10 by 200
            // give 2400·Fy.
            double dfPuCol = webDbl.nNoStiff * 0.6 * webDbl.sMaterial.Fy * webDbl.dThick * webDbl.dLength;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                // The shortfall is P minus the factored panel shear strength. Math.Abs also turns
                // a surplus into a positive demand.
                double dfPu = Math.Abs(P - dRn_web_shear * 0.9);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYield_WebDbl_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_LRFD_ShearYield_WebDbl_Vals"],
                    dfPu, dfPuCol), 
                    ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.9 * dfPuCol);
            }
            else
            {
                double dfPu = Math.Abs(P - dRn_web_shear / 1.67);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYield_WebDbl_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_ASD_ShearYield_WebDbl_Vals"],
                    dfPu, dfPuCol), 
                    ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfPuCol / 1.67);
            }
            #endregion Shear Yielding Strength

            #region Tension and Compression Strength

            // This check runs only with transverse stiffeners and a positive offset. Since the
            // demand is an absolute value, it is positive unless P exactly equals the governing
            // factored strength.
            double dfPu2 = 0;

            if (m_CheckStandard == NAStandard.LRFD)
            {
                dfPu2 = Math.Abs(P - Math.Min(Math.Min(dRn_web_buck * 0.9, dRn_fl_bend * 0.9), Math.Min(dRn_web_yield * 1.0, dRn_web_cripp * 0.75)));
            
            }
            else dfPu2 = Math.Abs(P - Math.Min(Math.Min(dRn_web_buck / 1.67, dRn_fl_bend / 1.67), Math.Min(dRn_web_yield / 1.5, dRn_web_cripp / 2.0)));
            
            //Only check if there are transverse stiffeners 
            if (m_bTransverseStiff && dfPu2 > 0 && webDbl.dTopOffset > 0)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_ShearYieldingStrength_shearF"]);
                if (m_CheckStandard == NAStandard.LRFD)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionCompression_Formula"]);
                    m_Report.AddParagraph(GenericString.Format(
                            Prompts.Instance["JCheck_LRFD_TensionCompression_Vals"],
                            dfPu2, dfPuCol),
                            ParagraphStatus.Normal);
                    sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu2, 0.9 * dfPuCol);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionCompression_Formula"]);
                    m_Report.AddParagraph(GenericString.Format(
                            Prompts.Instance["JCheck_ASD_TensionCompression_Vals"],
                            dfPu2, dfPuCol),
                            ParagraphStatus.Normal);
                    sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu2, dfPuCol / 1.67);
                }
            }
            #endregion
            m_Report.AddChapter(Prompts.Instance["JCheck_WeldWebDbl"]);
            #region Minimum Weld Size
            // The states returned by this and the maximum-size check are not combined into sts.
            // They only add their results to the report.
            CheckMinWeldSize(webDbl.dWeldThick, Math.Min(webDbl.dThick, m_ColumnProfData.tw), true);
            #endregion

            #region Max Weld Size
            // The maximum weld size is taken from the doubler thickness alone.
            CheckMaxWeldSize(webDbl.dWeldThick, webDbl.dThick);
            #endregion

            //PLATE WELDING CHECK
            m_Report.AddSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);
            // The weld throat runs over the doubler height, and the capacity is
            // nNoSeams·nNoStiff·zee·0.6·FEXX.
            double dfzee = webDbl.dWeldThick * Math.Cos(45.0 * Utils.PI / 180.0) * webDbl.dHeight;

            double dfeXX = 0.6 * dFEXX;
            dfPuCol = webDbl.nNoSeams * webDbl.nNoStiff * dfzee * dfeXX;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                // For LRFD the shortfall here subtracts 0.75·dRn_web_shear, not the 0.9 used in
                // the shear-yield step above.
                double dfPu = Math.Abs(P - dRn_web_shear * 0.75);
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldWebDbl_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_LRFD_WeldWebDbl_Vals"],
                    dfPu, dfPuCol), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.75 * dfPuCol);
            }
            else
            {
                // For ASD the shortfall subtracts dRn_web_shear/2.0, and the capacity is divided
                // by 2.0.
                double dfPu = Math.Abs(P - dRn_web_shear / 2.0);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldWebDbl_Formula"]);
                m_Report.AddParagraph(GenericString.Format(
                    Prompts.Instance["JCheck_ASD_WeldWebDbl_Vals"],
                    dfPu, dfPuCol), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfPuCol / 2.0);
            }
            return sts;
        }

        /// <summary>
        /// Sloped stiffener checks: column-buckling strength of the bar, then flange and web welds.
        /// Each demand is the panel-shear shortfall, and each capacity is projected by cos(dAlpha).
        /// </summary>
        private CheckState Check_SlopedStiff(double P)
        {
            CheckState sts = CheckState.OK;
            //Compression Buckling
            double dfQn = 0.0;
            // The radius of gyration of a rectangular section about its thin axis is t/√12. For
            // example, t = 12 gives about 3.46.
            double dfS = slopStiff.dThick / Math.Sqrt(12.0);
            // For example, a length of 200 with r = 3.46 gives λ ≈ 57.7.
            double dflambda = slopStiff.dLength / dfS;

            // At λ ≤ 25 the full Fy is used. For example, λ = 57.7 with E = 200000 and Fy = 250
            // gives a limit of 4.71·√800 ≈ 133, so the inelastic branch applies.
            if (dflambda < 25 || Math.Abs(dflambda - 25) < 0.000001)
            {
                dfQn = slopStiff.sMaterial.Fy;
            }
            else
            {
                double dflambda1 = 4.71 * Math.Sqrt(slopStiff.sMaterial.E / slopStiff.sMaterial.Fy);
                // Elastic buckling stress π²E/λ². Continuing the example, π²·200000/3333 ≈ 592.
                double dfSigmaE = Math.Pow(Utils.PI, 2) * slopStiff.sMaterial.E / (dflambda * dflambda);
                if (dflambda < dflambda1 || Math.Abs(dflambda - dflambda1) < 0.000001)
                {
                    // For example, Fy/σe = 0.422 gives 0.658^0.422 ≈ 0.838, so Qn ≈ 210.
                    dfQn = Math.Pow(0.658, (slopStiff.sMaterial.Fy / dfSigmaE)) * slopStiff.sMaterial.Fy;
                }
                else
                {
                    dfQn = 0.877 * dfSigmaE;
                }
            }
            // Axial capacity of two bars of width × thickness at stress Qn.
            double dfTenStrengthBars = 2.0 * dfQn * (slopStiff.dWidth * slopStiff.dThick);

            //APPLIED LOAD
            double dfPu = 0.0;

            #region Tension/Compression Strength
            m_Report.AddSection(Prompts.Instance["JCheck_TensionCompressionStrength"]);
            if (m_CheckStandard == NAStandard.LRFD)
            {
                dfPu = Math.Abs(P - dRn_web_shear * 0.9);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_SlopStiff_Fromula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_SlopStiff_Vals"],
                        dfPu, dfTenStrengthBars, Math.Cos(slopStiff.dAlpha)), ParagraphStatus.Normal);
                // LRFD uses 0.9 on the projected capacity, while ASD divides the same product by
                // 1.67.
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.9 * dfTenStrengthBars * Math.Cos(slopStiff.dAlpha));
            }
            else
            {
                dfPu = Math.Abs(P - dRn_web_shear / 1.67);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_SlopStiff_Fromula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_SlopStiff_Vals"],
                        dfPu, dfTenStrengthBars, Math.Cos(slopStiff.dAlpha)), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfTenStrengthBars / 1.67 * Math.Cos(slopStiff.dAlpha));
            }
            #endregion

            m_Report.AddChapter(Prompts.Instance["JCheck_WeldSlopedStiff"]);
            #region Minimum Weld Size
            //Column Flange
            m_Report.AddSection(Prompts.Instance["JCheck_WeldSlopStiff_ColFlange"]);
            // As in the doubler check, this result is written to the report but not combined into
            // sts.
            CheckMinWeldSize(slopStiff.dWeldThick, Math.Min(slopStiff.dThick, m_ColumnProfData.tf), false);
            #endregion

            m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);
            // The flange weld length is the width less one clip. The capacity below is
            // nNoStiff·nNoSeams·zee·0.6·FEXX.
            double dfzee = slopStiff.dWeldThick * Math.Cos(45.0 * Utils.PI / 180.0) * (slopStiff.dWidth - slopStiff.dCornerSize);
            
            double dfeXX = 0.6 * dFEXX;
            dfTenStrengthBars = slopStiff.nNoStiff * slopStiff.nNoSeams * dfzee * dfeXX;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                dfPu = Math.Abs(P - dRn_web_shear * 0.9);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldSlopStiff_Fromula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_WeldSlopStiff_Vals"],
                        dfPu, dfTenStrengthBars, Math.Cos(slopStiff.dAlpha)), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.75 * dfTenStrengthBars * Math.Cos(slopStiff.dAlpha));
            }
            else
            {
                dfPu = Math.Abs(P - dRn_web_shear / 1.67);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldSlopStiff_Fromula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_WeldSlopStiff_Vals"],
                        dfPu, dfTenStrengthBars, Math.Cos(slopStiff.dAlpha)), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfTenStrengthBars / 2.0 * Math.Cos(slopStiff.dAlpha));
            }

            #region Minimum Weld Size
            //Column Web
            m_Report.AddSection(Prompts.Instance["JCheck_WeldSlopStiff_ColWeb"]);
            // The web weld size is checked against the thinner of the stiffener and the column
            // web. This result is also not combined into sts.
            CheckMinWeldSize(slopStiff.dWeldThick, Math.Min(slopStiff.dThick, m_ColumnProfData.tw), false);
            #endregion

            // The web weld length follows the stiffener length, less two clips when bFullLen is
            // set and one otherwise.
            if (slopStiff.bFullLen)
            {
                dfzee = slopStiff.dWeldThick * Math.Cos(45.0 * Utils.PI / 180.0) * (slopStiff.dLength - 2 * slopStiff.dCornerSize);
            }
            else dfzee = slopStiff.dWeldThick * Math.Cos(45.0 * Utils.PI / 180.0) * (slopStiff.dLength - 1 * slopStiff.dCornerSize);
            m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);
            dfeXX = 0.6 * dFEXX;
            dfTenStrengthBars = slopStiff.nNoStiff * slopStiff.nNoSeams * dfzee * dfeXX;
            if (m_CheckStandard == NAStandard.LRFD)
            {
                dfPu = Math.Abs(P - dRn_web_shear * 0.9);
                
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldSlopStiff_Fromula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_LRFD_WeldSlopStiff_Vals"],
                        dfPu, dfTenStrengthBars, Math.Cos(slopStiff.dAlpha)), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, 0.75 * dfTenStrengthBars * Math.Cos(slopStiff.dAlpha));
            }
            else
            {
                dfPu = Math.Abs(P - dRn_web_shear / 1.67);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldSlopStiff_Fromula"]);
                m_Report.AddParagraph(GenericString.Format(
                        Prompts.Instance["JCheck_ASD_WeldSlopStiff_Vals"],
                        dfPu, dfTenStrengthBars, Math.Cos(slopStiff.dAlpha)), ParagraphStatus.Normal);
                sts |= m_Report.Inequality1_GR("Inequality_Force", dfPu, dfTenStrengthBars / 2.0 * Math.Cos(slopStiff.dAlpha));
            }


            return sts;
        }

        /// <summary>
        /// Finds the required minimum fillet size from the thinner connected part, reports it, and
        /// returns the inequality state. bUseRapportSection picks a section heading instead of a
        /// subsection.
        /// </summary>
        private CheckState CheckMinWeldSize(double dWeldThick, double dConnObjsMinThick, bool bUseRapportSection)
        {
            CheckState sts = CheckState.OK;
            if (bUseRapportSection)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_MinimumWeldSize"]);
            }
            else m_Report.AddSubSection(Prompts.Instance["JCheck_MinimumWeldSize"]);

            double dfMinWeldThick = 0.0;
            if (m_bMMChecking)
            {
                // Metric tiers: up to 6 gives 3, up to 13 gives 5, up to 19 gives 6, and above
                // that gives 8. For example, thicknesses of 12 and 15 give a minimum of 12, which
                // needs a weld of 5.
                if (dConnObjsMinThick <= 6.0)
                {
                    dfMinWeldThick = 3.0;
                }
                else if ((dConnObjsMinThick > 6.0) && (dConnObjsMinThick <= 13.0))
                {
                    dfMinWeldThick = 5.0;
                }
                else if ((dConnObjsMinThick > 13.0) && (dConnObjsMinThick <= 19.0))
                {
                    dfMinWeldThick = 6.0;
                }
                else
                {
                    dfMinWeldThick = 8.0;
                }
            }
            else
            {
                // The inch tiers use the same four-step structure, with sizes scaled by Utils.IN.
                if (dConnObjsMinThick <= 6.35)
                {
                    dfMinWeldThick = 0.125 * Utils.IN;
                }
                else if ((dConnObjsMinThick > 6.35) && (dConnObjsMinThick <= 12.7))
                {
                    dfMinWeldThick = 0.1875 * Utils.IN;
                }
                else if ((dConnObjsMinThick > 12.7) && (dConnObjsMinThick <= 0.75 * Utils.IN))
                {
                    dfMinWeldThick = 0.25 * Utils.IN;
                }
                else
                {
                    dfMinWeldThick = 0.3125 * Utils.IN;
                }
            }

            m_Report.AddParagraph(Prompts.Instance["JCheck_MinimumWeldSize_Formula"]);
            // The required minimum is passed first and the actual weld second, the same order the
            // other checks use for demand and capacity.
            return m_Report.Inequality1_GR("Inequality_Distance", dfMinWeldThick, dWeldThick);
        }

        /// <summary>
        /// Finds the maximum fillet size for an edge weld from the plate thickness, reports it, and
        /// returns the inequality state.
        /// </summary>
        public CheckState CheckMaxWeldSize(double dWeldThick, double dConnObjThick)
        {
            CheckState sts = CheckState.OK;
            m_Report.AddSection(Prompts.Instance["JCheck_MaximumWeldSize"]);
            double dfMaxWeldThick = 0.0;
            if (m_bMMChecking)
            {
                // The metric limit is the thickness less 2. For example, a 10 plate allows at most
                // 8.
                dfMaxWeldThick = dConnObjThick - 2;
            }
            else dfMaxWeldThick = dConnObjThick - 0.0625 * Utils.IN;

            m_Report.AddParagraph(Prompts.Instance["JCheck_MaximumWeldSize_Formula"]);
            // The actual weld is passed first and the limit second, so a weld larger than the
            // limit fails.
            return m_Report.Inequality1_GR("Inequality_Distance", dWeldThick, dfMaxWeldThick);
        }

        /// <summary>
        /// Besides enabling the doubler checks, this changes how the panel-shear check reports a
        /// failure, so it must be set before Check.
        /// </summary>
        public bool bWebDoubler
        {
            get { return m_bWebDoubler; }
            set { m_bWebDoubler = value; }
        }
        public bool bSlopedStiff
        {
            get { return m_bSlopedStiff; }
            set { m_bSlopedStiff = value; }
        }
        public bool bTransverseStiff
        {
            // Also changes how the four flange and web checks report a failure, so it must be set
            // before Check.
            get { return m_bTransverseStiff; }
            set { m_bTransverseStiff = value; }
        }
        /// <summary>
        /// Weld metal strength used by every weld capacity. Set it before Check, because it starts
        /// at zero.
        /// </summary>
        public double dFEXX
        {
            get { return m_dfFEXX; }
            set { m_dfFEXX = value; }
        }
    }
}
