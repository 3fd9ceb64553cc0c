/*
 * Checks a flange splice plate against an axial force P and writes every step into a
 * JointDesignReport as section headings, formula text and numeric values. Check is the entry
 * point: it runs tension yielding, then tension rupture and block shear rupture only when the bolt
 * pattern has rows and columns, then compression, combining each returned CheckState with a
 * bitwise OR. All sub-checks read the shared plate geometry, material, bolt pattern and unit
 * system set in the constructor, plus the additional-plate size, bolt distance and
 * identical-object count, which start at zero, zero and one and must be set through the properties
 * before Check. The zero NAStandard value selects the LRFD form (strength times phi); any other
 * value selects ASD (strength divided by Omega).
 */
using System;
using JointDesignUtils;

namespace NAJointDesign
{
    class PlateStrengthCheck_FlangeSplice
    {
        JointDesignReport m_Report;
        UnitFormattableString m_UnitFormattableString;
        NAStandard m_CheckStandard;
        RectangularBoltPattern m_BoltPattern;
        DesignSystem m_DesignSystem;
        double m_dfThickness;
        Material m_PlateMaterial;
        /// <summary>
        /// Beam thickness is read only by VerifyConditions, where the thinner of plate and beam is
        /// compared with the bolt edge distance.
        /// </summary>
        double m_dfBeamThickness;

        double m_dfHeight;

        int m_nConnObjIndex;        // 0-based
        /// <summary>
        /// Multiplies both block shear strengths f1 and f2; defaults to one.
        /// </summary>
        int m_nNumberOfIdenticalConnObjs;

        /// <summary>
        /// Zero for both means no additional plates, so yielding, rupture and block shear reduce to
        /// the main plate alone.
        /// </summary>
        double m_dfAddPlateHeight;
        double m_dfAddPlateThickness;
        /// <summary>
        /// Used as the length u in the compression slenderness; zero until DistBtwCenterBolts is
        /// set.
        /// </summary>
        double m_dfDistBtwCenterBolts;

        public PlateStrengthCheck_FlangeSplice(UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard, RectangularBoltPattern BoltPattern, DesignSystem _DesignSystem, 
                                               double Thickness, double BeamThickness, double Height, Material plateMaterial)
        {
            m_Report = Report;
            m_dfThickness = Thickness;
            m_dfHeight = Height;
            m_PlateMaterial = plateMaterial;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_BoltPattern = BoltPattern;
            m_DesignSystem = _DesignSystem;
            m_nConnObjIndex = 0;
            m_nNumberOfIdenticalConnObjs = 1;
            m_dfBeamThickness = BeamThickness;

            m_dfAddPlateHeight = 0.0;
            m_dfAddPlateThickness = 0.0;
            m_dfDistBtwCenterBolts = 0.0;
        }

        UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        public CheckState Check(double P)
        {
            // Sub-check results are merged with |=, so flags raised by any of them are kept in the
            // returned state.
            JointDesignUtils.CheckState compositeState = CheckState.OK;

            m_Report.AddSection(Prompts.Instance["JCheck_TensionYieldingStrength"]);
            compositeState |= Check_TensionYieldingStrength(P);
            // Rupture and block shear need bolt rows and columns to deduct holes; with either
            // count zero only yielding and compression are reported.
            if (m_BoltPattern.nv > 0 && m_BoltPattern.nh > 0)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_TensionRuptureStrength"]);
                compositeState |= Check_TensionRuptureStrength(P);
                m_Report.AddSection(Prompts.Instance["JCheck_BlockShearRuptureStrength"]);
                compositeState |= Check_BlockTensionRuptureStrength(P);

            }
            m_Report.AddSection(Prompts.Instance["JCheck_CompresiveStrength"]);
            compositeState |= Check_CompressiveStrength(P);


            return compositeState;

        }

        JointDesignUtils.CheckState Check_TensionYieldingStrength(double P)
        {
            var checkState = CheckState.OK;
            #region Yielding
            const double LRFDPhiy = 0.9;
            const double LRFDOmegay = 1.67;

            // Example: height 200, thickness 10 and no additional plates give 200 * 10 + 2 * 0 =
            // 2000.
            double dfGrossArea = m_dfHeight * m_dfThickness + 2.0 * m_dfAddPlateHeight * m_dfAddPlateThickness;
            // Only the printed formula depends on this test: the short text when the
            // additional-plate area is zero or not positive, the extended text otherwise; the area
            // itself is computed once above.
            if (!(m_dfAddPlateHeight * m_dfAddPlateThickness > 0.0) || Utils.Equals(m_dfAddPlateHeight * m_dfAddPlateThickness, 0.0))
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_GrossAreaFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_GrossAreaFormulaVals"], dfGrossArea, m_dfHeight, m_dfThickness), AstDocReport.ParagraphStatus.Normal);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_GrossAreaExFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_GrossAreaExFormulaVals"], dfGrossArea, m_dfHeight, m_dfThickness, m_dfAddPlateHeight, m_dfAddPlateThickness), AstDocReport.ParagraphStatus.Normal);
            }

            if (m_CheckStandard == 0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormulaVals"], P, LRFDPhiy, m_PlateMaterial.Fy, dfGrossArea), AstDocReport.ParagraphStatus.Normal);
                // Example: Fy 345 and gross area 2000 give 0.9 * 345 * 2000 = 621000 as the LRFD
                // limit for P.
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, LRFDPhiy * m_PlateMaterial.Fy * dfGrossArea);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaVals"], P, m_PlateMaterial.Fy, dfGrossArea, LRFDOmegay), AstDocReport.ParagraphStatus.Normal);
                // With the same numbers the ASD limit is 345 * 2000 / 1.67 ≈ 413174.
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, m_PlateMaterial.Fy * dfGrossArea / LRFDOmegay);
            }


            #endregion Yielding

            return checkState;
        }

        JointDesignUtils.CheckState Check_TensionRuptureStrength(double P)
        {
            var checkState = CheckState.OK;

            #region Rupture
            const double LRFD_PhiL = 0.75;
            const double ASD_OmegaL = 2.0;

            // Example, metric: height 200, thickness 10, nv 2 and VertLength[0] 22 give (200 - 2 *
            // 24) * 10 = 1520, below 0.85 * 10 * 200 = 1700, so 1520 is used.
            double dfNetAreaL = 0;
            // Net area of one additional plate; stays zero unless the test below passes.
            double dfNetAreaLa = 0;
            // The hole allowance added to each hole length depends on the unit system. Imperial uses
            // 15.875 / 10, while metric adds 2.
            if (m_DesignSystem == DesignSystem.ELMetric)   //Metric system
            {
                // Takes the smaller of the two expressions for the main plate's net area.
                dfNetAreaL = Math.Min(0.85 * m_dfThickness * m_dfHeight,
                                      (m_dfHeight - m_BoltPattern.nv * (m_BoltPattern.Hole.VertLength[0] + 2)) * m_dfThickness);
            }
            else    // Imperial system
            {
                dfNetAreaL = Math.Min(0.85 * m_dfThickness * m_dfHeight,
                                      (m_dfHeight - m_BoltPattern.nv * (m_BoltPattern.Hole.VertLength[0] + 15.875 / 10)) * m_dfThickness);
            }

            // Both dimensions must be positive and must not equal zero as judged by Utils.Equals;
            // otherwise the additional-plate term stays zero.
            if (m_dfAddPlateThickness > 0.0 && !Utils.Equals(m_dfAddPlateThickness, 0.0)
             && m_dfAddPlateHeight > 0.0 && !Utils.Equals(m_dfAddPlateHeight, 0.0))
            {
                if (m_DesignSystem == DesignSystem.ELMetric)   //Metric system
                {
                    // Each additional plate is charged nv / 2 rows of holes and uses the
                    // VertLength[2] entry instead of VertLength[0].
                    dfNetAreaLa = Math.Min(0.85 * m_dfAddPlateThickness * m_dfAddPlateHeight,
                                                    (m_dfAddPlateHeight - m_BoltPattern.nv / 2 * (m_BoltPattern.Hole.VertLength[2] + 2)) * m_dfAddPlateThickness);
                }
                else    // Imperial system
                {
                    dfNetAreaLa = Math.Min(0.85 * m_dfAddPlateThickness * m_dfAddPlateHeight,
                                                    (m_dfAddPlateHeight - m_BoltPattern.nv / 2 * (m_BoltPattern.Hole.VertLength[2] + 15.875 / 10)) * m_dfAddPlateThickness);
                }
            }

            // The additional-plate net area is counted twice; for example 1520 + 2 * 600 = 2720.
            double dfNetArea = dfNetAreaL + 2.0 * dfNetAreaLa;

            m_Report.AddParagraph(Prompts.Instance["JCheck_NetAreaExFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_NetAreaExFormulaVals"], dfNetArea, dfNetAreaL, dfNetAreaLa), AstDocReport.ParagraphStatus.Normal);

            if (m_CheckStandard == 0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_TensionRuptureStrengthFormulaVals"], P, LRFD_PhiL, m_PlateMaterial.Fu, dfNetArea), AstDocReport.ParagraphStatus.Normal);
                // LRFD limit is 0.75 * Fu * net area; the ASD branch below divides Fu * net area
                // by 2.0 instead.
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, LRFD_PhiL * m_PlateMaterial.Fu * dfNetArea);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_TensionRuptureStrengthFormulaVals"], P, m_PlateMaterial.Fu, dfNetArea, ASD_OmegaL), AstDocReport.ParagraphStatus.Normal);
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, m_PlateMaterial.Fu * dfNetArea / ASD_OmegaL);

            }
            #endregion Rupture

            return checkState;
        }

        JointDesignUtils.CheckState Check_BlockTensionRuptureStrength(double P)
        {
            var checkState = CheckState.OK;

            #region Block Rupture
            const double LRFD_PhiL = 0.75;
            const double ASD_OmegaL = 2.0;

            int nPlateMultiplier = 2;  //these multipliers correspond to vertical bolt lines closest to the beam
            int nAddPlateMultiplier = 1;

            // More than three rows raises the additional-plate multiplier from one to two.
            if (m_BoltPattern.nv > 3)
                nAddPlateMultiplier = 2;  //multiply by 2 because there are vertical bolt lines on both sides of the beam

            double dfAntbl;
            double dfAnl;
            if (m_DesignSystem == DesignSystem.ELMetric)   //Metric system
            {
                // Example, metric: nh 2, sh 70, ehR 40 and bolt diameter 20 give 2 * (70 + 40 -
                // 1.5 * 22) * t = 2 * 77 * t, which is 1540 for t 10.
                dfAntbl = nPlateMultiplier * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR - (m_BoltPattern.nh - 0.5) * (m_BoltPattern.BoltDiameter + 2)) * m_dfThickness;
                dfAnl = nAddPlateMultiplier * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR - (m_BoltPattern.nh - 0.5) * (m_BoltPattern.BoltDiameter + 2)) * m_dfAddPlateThickness;
            }
            else    // Imperial system
            {
                dfAntbl = nPlateMultiplier * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR - (m_BoltPattern.nh - 0.5) * (m_BoltPattern.BoltDiameter + 1.5875)) * m_dfThickness;
                dfAnl = nAddPlateMultiplier * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR - (m_BoltPattern.nh - 0.5) * (m_BoltPattern.BoltDiameter + 1.5875)) * m_dfAddPlateThickness;
            }
            // Main-plate net area plus the additional-plate net area counted twice; f1 multiplies
            // this by 0.6 * Fu.
            double dfAnv = dfAntbl + 2 * dfAnl;
            // Ubs is 1 for a single column of bolts and 0.5 when nh is greater than one.
            double dfUbs = 1;
            if (m_BoltPattern.nh > 1)
                dfUbs = 0.5;

            double dfAgvt;
            double dfAgvl;
            if (m_DesignSystem == DesignSystem.ELMetric)    //Metric system
            {
                // Each area takes the smaller of two lengths: the top and bottom edge distances
                // less one hole, or the height less both edge distances and nv - 1 bolt diameters;
                // the additional plate uses its own height and nv / 2 rows.
                dfAgvt = System.Math.Min((m_BoltPattern.evT + m_BoltPattern.evB - (m_BoltPattern.BoltDiameter + 2.0)), (m_dfHeight - m_BoltPattern.evT - m_BoltPattern.evB - (m_BoltPattern.nv - 1) * m_BoltPattern.BoltDiameter)) * m_dfThickness;
                dfAgvl = System.Math.Min((m_BoltPattern.evT + m_BoltPattern.evB - (m_BoltPattern.BoltDiameter + 2.0)), (m_dfAddPlateHeight - m_BoltPattern.evT - m_BoltPattern.evB - (m_BoltPattern.nv / 2 - 1) * m_BoltPattern.BoltDiameter)) * m_dfAddPlateThickness;
            }
            else   // Imperial system
            {
                dfAgvt = System.Math.Min((m_BoltPattern.evT + m_BoltPattern.evB - (m_BoltPattern.BoltDiameter + 1.5875)), (m_dfHeight - m_BoltPattern.evT - m_BoltPattern.evB - (m_BoltPattern.nv - 1) * m_BoltPattern.BoltDiameter)) * m_dfThickness;
                dfAgvl = System.Math.Min((m_BoltPattern.evT + m_BoltPattern.evB - (m_BoltPattern.BoltDiameter + 1.5875)), (m_dfAddPlateHeight - m_BoltPattern.evT - m_BoltPattern.evB - (m_BoltPattern.nv / 2 - 1) * m_BoltPattern.BoltDiameter)) * m_dfAddPlateThickness;


            }
            double dfAgv = dfAgvt + 2 * dfAgvl;

            double dfAgf, dfAyl;

            // Same lengths as the net areas above but with no hole deductions; f2 multiplies their
            // combination by 0.6 * Fy.
            dfAgf = nPlateMultiplier * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR) * m_dfThickness;
            dfAyl = nAddPlateMultiplier * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + m_BoltPattern.ehR) * m_dfAddPlateThickness;

            double dfAgvl2 = dfAgf + 2 * dfAyl;



            // Both f1 and f2 add the same Ubs * Fu * Agv term and are scaled by
            // NumberOfIdenticalConnObjs, so setting that count to zero makes Rn zero; the smaller
            // of the two governs.
            double f1 = NumberOfIdenticalConnObjs * (0.6 * m_PlateMaterial.Fu * dfAnv + dfUbs * m_PlateMaterial.Fu * dfAgv);
            double f2 = NumberOfIdenticalConnObjs * (0.6 * m_PlateMaterial.Fy * dfAgvl2 + dfUbs * m_PlateMaterial.Fu * dfAgv);
            double dfRn = System.Math.Min(f1, f2);

            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormulaVals"], dfRn, m_PlateMaterial.Fu, dfAnv, dfUbs, dfAgv, m_PlateMaterial.Fy, dfAgvl2, NumberOfIdenticalConnObjs), AstDocReport.ParagraphStatus.Normal);
            // This only prints the comparison of f1 with f2; the check state comes from the
            // comparison of P with the design strength below.
            m_Report.Inequality2_GO("Inequality_Force", f1, f2); 


            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"], f1, f2, dfRn), AstDocReport.ParagraphStatus.Normal);



            if (m_CheckStandard == 0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaVals"], P, LRFD_PhiL, dfRn), AstDocReport.ParagraphStatus.Normal);
                // LRFD compares P with 0.75 * Rn; the ASD branch divides Rn by 2.0.
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, LRFD_PhiL * dfRn);

            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaVals"], P, dfRn, ASD_OmegaL), AstDocReport.ParagraphStatus.Normal);
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, dfRn / ASD_OmegaL);


            }
            #endregion Block Rupture
            return checkState;
        }
        JointDesignUtils.CheckState Check_CompressiveStrength(double P)
        {
            var checkState = CheckState.OK;
            const double LRFDPhiy = 0.9;
            const double LRFDOmegay = 1.67;
            // Only the main plate's area enters the compressive strength; the additional plates
            // are not added here.
            double dfGrossArea = m_dfThickness * m_dfHeight;
            double dfFcr;

            double N = 0.65;
            double u = m_dfDistBtwCenterBolts;
            // Radius of gyration of a rectangle about its thin axis, t / sqrt(12).
            double minRadOfGyration = m_dfThickness / Math.Pow(12, 0.5);
            // Elastic buckling stress for slenderness N * u / r with N = 0.65; with u zero the
            // slenderness is zero and Fe becomes infinite, but the first branch then sets Fcr to
            // Fy.
            double Fe = Math.Pow(Math.PI, 2.0) * m_PlateMaterial.E / Math.Pow((N * u / minRadOfGyration), 2.0);
            // Example: t 10 gives r ≈ 2.887; u 50 gives 0.65 * 50 / 2.887 ≈ 11.26, at most 25, so
            // Fcr equals Fy.
            if (N * u / minRadOfGyration < 25 || Utils.Equals(N * u / minRadOfGyration, 25.0))
            {
                dfFcr = m_PlateMaterial.Fy;
            }
            else if (N * u / minRadOfGyration < (4.71 * Math.Pow(m_PlateMaterial.E / m_PlateMaterial.Fy, 0.5)) || Utils.Equals(N * u / minRadOfGyration, 4.71 * Math.Pow(m_PlateMaterial.E / m_PlateMaterial.Fy, 0.5)))
            {
                // Middle range, up to 4.71 * sqrt(E / Fy): Fcr = 0.658 ^ (Fy / Fe) * Fy.
                dfFcr = Math.Pow((0.658), m_PlateMaterial.Fy / Fe) * m_PlateMaterial.Fy;
            }
            else
            {
                // Beyond 4.71 * sqrt(E / Fy) the strength follows the elastic stress, 0.877 * Fe.
                dfFcr = 0.877 * Fe;
            }
            double dfPn = dfFcr * dfGrossArea;

            if (m_CheckStandard == 0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_CompressiveStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_CompressiveStrengthFormulaVals"], P, LRFDPhiy, dfPn), AstDocReport.ParagraphStatus.Normal);
                // Compression uses the same 0.9 and 1.67 factors as tension yielding.
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, LRFDPhiy * dfPn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_CompressiveStrengthFormula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_CompressiveStrengthFormulaVals"], P, dfPn, LRFDOmegay), AstDocReport.ParagraphStatus.Normal);
                checkState |= m_Report.Inequality1_GR("Inequality_Force", P, dfPn / LRFDOmegay);
            }
            return checkState;
        }

        /// <summary>
        /// Writes the plate conditions under their own section and returns their combined state,
        /// built by ORing the integer value of each inequality result and casting back to
        /// CheckState.
        /// </summary>
        JointDesignUtils.CheckState VerifyConditions()
        {
            int nRes = 0;
            m_Report.AddSection(Prompts.Instance["Conditions"]);
            // Minimum thickness of 10 holds for every system other than Imperial.
            double dfMinPlateThickness = 10.0;
            // Half the bolt diameter plus the hole's safety tolerance, compared below with the
            // thinner of plate and beam.
            double dfEdgeDistAux = m_BoltPattern.BoltDiameter / 2.0 + m_BoltPattern.Hole.SafetyTolerance;
            // The imperial minimum is 3/8 inch converted to millimetres: 0.375 * 25.4 = 9.525.
            if (m_DesignSystem == DesignSystem.Imperial)
                dfMinPlateThickness = 0.375 * 25.4;


            m_Report.AddParagraph(Prompts.Instance["Conditions_Plate_MinThickness"]);
            // The minimum is passed first and the actual plate thickness second.
            nRes |= (int)m_Report.Inequality1_GR("Inequality_Distance", dfMinPlateThickness, m_dfThickness);
            m_Report.AddParagraph(Prompts.Instance["Conditions_Plate_MaxThickness"] + " " + Prompts.Instance["Ref_Conditions_Plate_MaxThickness"]);
            nRes |= (int)m_Report.Inequality1_GR("Inequality_Distance", Math.Min(m_dfThickness, m_dfBeamThickness), dfEdgeDistAux);




            return (CheckState)nRes;
        }


        public int ConnObjIndex
        {
            get { return m_nConnObjIndex; }
            set { m_nConnObjIndex = value; }
        }

        /// <summary>
        /// Scales both block shear strengths; read by Check_BlockTensionRuptureStrength.
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            get { return m_nNumberOfIdenticalConnObjs; }
            set { m_nNumberOfIdenticalConnObjs = value; }
        }

        /// <summary>
        /// The constructor zeroes the additional-plate size, so these must be set before Check for
        /// the extra plates to count.
        /// </summary>
        public double AddPlateThickness
        {
            get { return m_dfAddPlateThickness; }
            set { m_dfAddPlateThickness = value; }
        }
        public double AddPlateHeight
        {
            get { return m_dfAddPlateHeight; }
            set { m_dfAddPlateHeight = value; }
        }
        /// <summary>
        /// Supplies u for the compression slenderness N * u / r.
        /// </summary>
        public double DistBtwCenterBolts
        {
            get { return m_dfDistBtwCenterBolts; }
            set { m_dfDistBtwCenterBolts = value; }
        }
    } // End class
} // End namespace
