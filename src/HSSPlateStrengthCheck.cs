/*
 * Checks the strength of an HSS connection plate (butt-strap, sandwich or gusset) against an axial
 * load and writes every formula, value and inequality into a joint design report. The caller
 * builds the object with the joint type, plate kind, bolt pattern, material and standard, then
 * sets the plate and stiffener geometry through the properties, and only then calls Check. Check
 * adds a chapter heading for the plate kind and, for the bracing joint types, calls the private
 * limit-state methods in turn. Each of these methods reads the shared geometry fields, computes a
 * resistance for LRFD or ASD and returns a CheckState. Check combines these into one result.
 */
using System;
using AstDocReport;
using JointDesignUtils;
using NAJointDesign.Properties;

namespace NAJointDesign
{
    /// <summary>
    /// Plate strength check for HSS connections:
    /// - For welded end-plate (butt-strap) and sandwich-plate: Tension yielding, tension rupture,
    /// block shear rupture.
    /// - for welded/bolted gusset-plate connections: buckling where appropriate and tension formulas for
    /// tension yielding and tension rupture using Whitmore effective area.
    /// </summary>
    internal class HSSPlateStrengthCheck
    {
        #region Fields

        /// <summary>
        /// Built once from the units manager and used through GenericString to format every values
        /// paragraph.
        /// </summary>
        private readonly UnitFormattableString m_UnitFormattableString;
        private readonly JointDesignReport m_Report;
        private readonly NAStandard m_CheckStandard;
        private readonly RectangularBoltPattern m_BoltPattern;
        private readonly DesignSystem m_DesignSystem;

        private readonly Material m_PlateMaterial;
        private readonly NAJoints m_NAJoint;
        private readonly CheckOn m_CheckOn;
        /// <summary>
        /// Starts at 1 and multiplies the resistance in the yielding, rupture and block shear
        /// checks. The Whitmore and buckling checks do not use it.
        /// </summary>
        private int m_nNumberOfIdenticalConnObjs;
        private double m_dSectionalArea;
        /// <summary>
        /// The geometry fields below start at zero in the constructor. They must be set through the
        /// properties before Check is called, or the areas and resistances come out as zero.
        /// </summary>
        private double m_dPlateThickness;

        private double m_dPlateWidth;
        private double m_dWeldLength;
        private double m_dHeight;
        private double m_dStiffenerThickness;
        private double m_dStiffener1Width;

        private double m_dStiffener2Width;
        /// <summary>
        /// Allowance added to each bolt hole dimension in the net-area formulas. It is fixed when
        /// the object is built, from the design system.
        /// </summary>
        private readonly double m_dEps;
        /// <summary>
        /// Only the buckling check reads these three lengths, and it averages them into the
        /// unbraced length.
        /// </summary>
        private double m_dL1;
        private double m_dL2;

        private double m_dL3;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pJoint">The NAJoint type of the connection.</param>
        /// <param name="nCheckOn">The connecting plate that has to be checked.</param>
        /// <param name="UM">A UnitsManager.</param>
        /// <param name="Report">Document where the checks are reported.</param>
        /// <param name="CheckStandard">The code; currently AISC LRFD or ASD.</param>
        /// <param name="_DesignSystem">Unit system.</param>
        /// <param name="BoltPattern">Bolt pattern on the braces</param>
        /// <param name="_PlateMaterial">Material of the connecting plate.</param>
        public HSSPlateStrengthCheck(NAJoints pJoint, CheckOn nCheckOn, UnitsManager UM,
                                     JointDesignReport Report, NAStandard CheckStandard,
                                     DesignSystem _DesignSystem, RectangularBoltPattern BoltPattern, Material _PlateMaterial)
        {
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_CheckStandard = CheckStandard;
            m_BoltPattern = BoltPattern;
            m_DesignSystem = _DesignSystem;
            m_PlateMaterial = _PlateMaterial;
            m_nNumberOfIdenticalConnObjs = 1;
            m_NAJoint = pJoint;
            m_CheckOn = nCheckOn;
            m_dPlateThickness = 0.0;
            m_dPlateWidth = 0.0;
            m_dWeldLength = 0.0;
            m_dHeight = 0.0;
            m_dStiffenerThickness = 0.0;
            m_dStiffener1Width = 0.0;
            m_dStiffener2Width = 0.0;
            m_dL1 = 0.0;
            m_dL2 = 0.0;
            m_dL3 = 0.0;
            // Imperial gives 1.5875 and any other design system gives 2.0. The value is read by
            // the rupture and block shear checks.
            m_dEps = (m_DesignSystem == DesignSystem.Imperial ? 1.5875 : 2.0);
        }

        /// <summary>
        /// Checks tension yielding and tension rupture for butt-strap and sandwich plates, block shear rupture,
        /// and for gusset plates the Whitmore section and, under compression, buckling.
        /// </summary>
        /// <param name="P">(N)External load.</param>
        /// <returns>CheckState.</returns>
        public CheckState Check(double P)
        {
            CheckState iState = CheckState.OK;

            // Only the chapter title depends on the plate kind here. Which checks run is decided
            // by the joint switch below.
            switch (m_CheckOn)
            {
                case CheckOn.kButtStrapPlate:
                    m_Report.AddChapter(Prompts.Instance["JTensionStrengthButtStrapPlate"]);
                    break;

                case CheckOn.kSandwichPlate:
                    m_Report.AddChapter(Prompts.Instance["JTensionStrengthSandwichPlate"]);
                    break;

                case CheckOn.kGussetPlate:
                    m_Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrength"]);
                    break;
            }

            // Only the listed tension joint types run any check. Any other joint gets the chapter
            // heading and returns OK.
            switch (m_NAJoint)
            {
                case NAJoints.HSSBracingSimple:
                case NAJoints.HSSBracingComplex:
                case NAJoints.HSSBracing2Diag:
                case NAJoints.HSSBracing3Diag:
                case NAJoints.HSSMiddleBracing:
                    // Gross yielding and net-section rupture run only for butt-strap and sandwich
                    // plates. Gusset plates use the Whitmore section instead.
                    if (m_CheckOn == CheckOn.kButtStrapPlate || m_CheckOn == CheckOn.kSandwichPlate)
                    {
                        m_Report.AddSection(Prompts.Instance["JCheck_TensionYieldingStrength"]);
                        iState |= Check_TensionYieldingStrength(P);

                        m_Report.AddSection(Prompts.Instance["JCheck_TensionRuptureStrength"]);
                        iState |= Check_TensionRuptureStrength(P);
                    }
                    // Block shear runs for all three plate kinds. It clamps a negative load to
                    // zero, so under compression it is only reported.
                    m_Report.AddSection(Prompts.Instance["JCheck_BlockShearRuptureStrength"]);
                    iState |= Check_BlockShearRuptureStrength(P);

                    if (m_CheckOn == CheckOn.kGussetPlate)
                    {
                        m_Report.AddSection(Prompts.Instance["JCheck_WhitmoreSection"]);
                        // The Whitmore check uses the load's magnitude, so tension and compression
                        // are checked the same way.
                        iState |= Check_WhitmoreSection(Math.Abs(P));
                        // A negative P means compression, so only a compressed gusset gets the
                        // buckling check. Each result is merged with bitwise OR, which keeps any
                        // flag raised by an earlier check.
                        if (P < 0.0)
                        {
                            m_Report.AddSection(Prompts.Instance["JCheck_GussetBuckling"]);
                            iState |= Check_GussetBuckling(Math.Abs(P));
                        }
                    }
                    break;
            }

            return iState;
        }

        #endregion Public methods

        #region Public Properties

        private UnitFormattableString GenericString => m_UnitFormattableString;

        #endregion
        /// <summary>
        /// Gross-section yielding on the full plate width. Resistance is phi·n·Fy·Ag for LRFD and
        /// n·Fy·Ag/omega for ASD.
        /// </summary>
        private CheckState Check_TensionYieldingStrength(double P)
        {
            CheckState iState = CheckState.OK;
            double phi = 0.9;
            double omega = 1.67;
            // Example: width 200 and thickness 10 give Ag 2000. With phi 0.9, n 1 and Fy 250 the
            // LRFD resistance is 0.9·1·250·2000 = 450000.
            double Ag = m_dPlateWidth * m_dPlateThickness;

            // Any standard other than LRFD takes the ASD branch.
            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BraceTensionYield"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_LRFD_BraceTensionYieldVals"],
                                         P, phi, m_nNumberOfIdenticalConnObjs, m_PlateMaterial.Fy, Ag),
                    ParagraphStatus.Normal);
                // P is compared against the design resistance. The returned state reports whether
                // the load exceeds it.
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  phi * m_nNumberOfIdenticalConnObjs *
                                                  m_PlateMaterial.Fy * Ag);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BraceTensionYield"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_ASD_BraceTensionYieldVals"],
                                         P, m_nNumberOfIdenticalConnObjs, m_PlateMaterial.Fy, Ag, omega),
                    ParagraphStatus.Normal);
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  m_nNumberOfIdenticalConnObjs *
                                                  m_PlateMaterial.Fy * Ag / omega);
            }

            return iState;
        }

        /// <summary>
        /// Net-section rupture uses Fu on the smaller of two net areas. Resistance is phi·n·Fu·An
        /// for LRFD or n·Fu·An/omega for ASD.
        /// </summary>
        private CheckState Check_TensionRuptureStrength(double P)
        {
            CheckState iState = CheckState.OK;
            double phi = 0.75;
            double omega = 2.0;
            // The first area takes 15% off the width. The second takes off nv holes, each the
            // vertical hole length plus m_dEps. Example: width 200, t 10, nv 2, hole 22, eps 2
            // give 0.85·200·10 = 1700 and (200 − 2·24)·10 = 1520, so 1520 is used.
            double plateAgTop = (m_dPlateWidth - 0.15 * m_dPlateWidth) * m_dPlateThickness,
                plateAgBottom = (m_dPlateWidth - m_BoltPattern.nv * (m_BoltPattern.Hole.VertLength[0] + m_dEps)) *
                                m_dPlateThickness,
                plateAg = Math.Min(plateAgTop, plateAgBottom);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_HSSTensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["Jcheck_HSSTensionRuptureStrengthAreaFormula"],
                                         0.15, 2.0));
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["Jcheck_HSSTensionRuptureStrengthAreaFormulaVals"], m_dPlateWidth,
                                         m_dPlateWidth, m_dPlateThickness, m_dPlateWidth, m_BoltPattern.nv,
                                         m_BoltPattern.Hole.VertLength[0],
                                         2.0), ParagraphStatus.Normal);
                // Reuses the yield values prompt, filled with Fu and the net area in place of Fy
                // and Ag.
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_LRFD_BraceTensionYieldVals"],
                                         P, phi, m_nNumberOfIdenticalConnObjs, m_PlateMaterial.Fu, plateAg),
                    ParagraphStatus.Normal);
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  phi * m_nNumberOfIdenticalConnObjs *
                                                  m_PlateMaterial.Fu * plateAg);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_HSSTensionRuptureStrengthFormula"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["Jcheck_HSSTensionRuptureStrengthAreaFormula"],
                                         0.15, 2.0));
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["Jcheck_HSSTensionRuptureStrengthAreaFormulaVals"], m_dPlateWidth,
                                         m_dPlateWidth, m_dPlateThickness, m_dPlateWidth, m_BoltPattern.nv,
                                         m_BoltPattern.Hole.VertLength[0],
                                         2.0), ParagraphStatus.Normal);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_ASD_BraceTensionYieldVals"],
                                         P, m_nNumberOfIdenticalConnObjs, m_PlateMaterial.Fu, plateAg, omega),
                    ParagraphStatus.Normal);
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  m_nNumberOfIdenticalConnObjs *
                                                  m_PlateMaterial.Fu * plateAg / omega);
            }

            return iState;
        }

        /// <summary>
        /// Block shear on a bolted plate with two shear planes. Both resistances, their minimum and
        /// the final inequality are written to the report.
        /// </summary>
        private CheckState Check_BlockShearRuptureStrength(double P)
        {
            CheckState iState = CheckState.OK;
            double phi = 0.75;
            double omega = 2.0;
            double Ut = 1.0;
            // Block shear is a tension limit state: a compressed gusset (P < 0) puts no demand on it.
            P = Math.Max(P, 0.0);
            // Hole size across the plate, as used in the net tension area Ant.
            double emptyDiameter = m_BoltPattern.Hole.VertLength[0] + m_dEps;
            // The distance of the last intermediate row is added to the shear length. An empty
            // IntermedDistRows array would throw here.
            double lastIntermedDist = m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1];
            // Block shear rupture
            double Anv = 2.0 * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + lastIntermedDist -
                                (m_BoltPattern.nh - 0.5) * (m_BoltPattern.Hole.HorizLength[0] + m_dEps)) *
                         m_dPlateThickness,
                   Ant = Math.Min(m_BoltPattern.evT + m_BoltPattern.evB - emptyDiameter,
                                  m_dPlateWidth - m_BoltPattern.evT - m_BoltPattern.evB -
                                  (m_BoltPattern.nv - 1) * emptyDiameter) * m_dPlateThickness,
                   Agt = 2.0 * ((m_BoltPattern.nh - 1) * m_BoltPattern.sh + lastIntermedDist) * m_dPlateThickness,
                   RnShear=0.0, RnTension = 0.0, Rn;

            // Anv and Agt are net and gross shear areas on two planes. Ant is the smaller of the
            // edge strip and the inner strip, each less its holes. Example: nh 3, sh 70, last
            // distance 40, hole 22, eps 2, t 10 give a gross length of 2·70 + 40 = 180 and a net
            // length of 180 − 2.5·24 = 120. So Anv = 2400 and Agt = 3600.
            RnShear = m_nNumberOfIdenticalConnObjs *  (0.6 * m_PlateMaterial.Fu * Anv + Ut*m_PlateMaterial.Fu*Ant);
            RnTension = m_nNumberOfIdenticalConnObjs * (0.6 * m_PlateMaterial.Fy * Agt + Ut * m_PlateMaterial.Fu * Ant);
            // The governing nominal strength is the lower of shear rupture with tension rupture
            // and shear yielding with tension rupture.
            Rn = Math.Min(RnShear, RnTension);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_HSSBlockShearRuptureStrengthFormula"],
                                                               0.6, 0.6));
            m_Report.AddParagraph(
                GenericString.Format(Prompts.Instance["JCheck_HSSBlockShearRuptureStrengthFormulaVals"], m_nNumberOfIdenticalConnObjs,
                                     0.6, m_PlateMaterial.Fu, Anv, 1.0, m_PlateMaterial.Fu, Ant,
                                     m_nNumberOfIdenticalConnObjs,
                                     0.6, m_PlateMaterial.Fy, Agt, 1.0, m_PlateMaterial.Fu, Ant));
            // Writes the comparison of the two candidate strengths before the chosen Rn is
            // reported.
            m_Report.Inequality2_GO("Inequality_Force", RnShear, RnTension);
            m_Report.AddParagraph(""); 
            m_Report.AddParagraph(
                GenericString.Format(Prompts.Instance["JCheck_HSSBlockShearRuptureStrengthFormulaRn"],
                    0.6, 0.6));
            m_Report.AddParagraph(
                GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"], 
                    RnShear, RnTension, Rn), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaBrace"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaVals"], P,
                                         phi, Rn), ParagraphStatus.Normal);
                // phi and omega are applied to the governing Rn, which already includes the number
                // of identical objects.
                iState |= m_Report.Inequality1_GR("Inequality_Force", P, phi * Rn);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaBrace"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaVals"], P,
                                         Rn, omega), ParagraphStatus.Normal);
                iState |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / omega);
            }

            return iState;
        }

        /// <summary>
        /// Yielding on the Whitmore effective width times plate thickness. The report first shows
        /// how the width was obtained for a bolted or a welded plate.
        /// </summary>
        private CheckState Check_WhitmoreSection(double P)
        {
            CheckState iState = CheckState.OK;
            double phi = 0.75;
            double omega = 2.0;

            // Uses the same test as WhitmoreLength. With any zero bolt count the plate is treated
            // as welded, and weld length and height are reported instead.
            if (m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_WhitmoreSection_LengthBolted"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_WhitmoreSection_LengthBoltedVals"],
                                         WhitmoreLength, m_BoltPattern.nh,
                                         m_BoltPattern.sh, Math.Tan(30.0 * Math.PI / 180.0),
                                         Math.Tan(30.0 * Math.PI / 180.0),
                                         m_BoltPattern.nv,
                                         m_BoltPattern.sv), ParagraphStatus.Normal);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_WhitmoreSection_LengthWelded"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_WhitmoreSection_LengthWeldedVals"],
                                         WhitmoreLength, m_dWeldLength,
                                         m_dWeldLength, Math.Tan(30.0 * Math.PI / 180.0), m_dHeight),
                    ParagraphStatus.Normal);
            }

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WhitmoreSection"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_LRFD_WhitmoreSectionVals"], P, phi,
                                         WhitmoreLength, m_dPlateThickness, m_PlateMaterial.Fy),
                    ParagraphStatus.Normal);
                // Resistance is phi·Lw·t·Fy for LRFD or Lw·t·Fy/omega for ASD, with no multiplier
                // for identical objects.
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  phi * WhitmoreLength * m_dPlateThickness *
                                                  m_PlateMaterial.Fy);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WhitmoreSection"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_ASD_WhitmoreSectionVals"], P, WhitmoreLength,
                                         m_dPlateThickness, m_PlateMaterial.Fy, omega),
                    ParagraphStatus.Normal);
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  WhitmoreLength * m_dPlateThickness *
                                                  m_PlateMaterial.Fy / omega);
            }

            return iState;
        }

        /// <summary>
        /// Compression buckling of the gusset over the Whitmore width. The slenderness sets which
        /// of three critical-stress formulas gives Fcr.
        /// </summary>
        private CheckState Check_GussetBuckling(double P)
        {            
            CheckState iState = CheckState.OK;
            double phi = 0.75;
            double omega = 2.0;
            double Fcr = 0.0;

            // Unbraced length is the mean of L1, L2 and L3. Example: (100 + 50 + 90) / 3 = 80.
            double Lb = (m_dL1 + m_dL2 + m_dL3) / 3.0;
            double K;
            // Double and triple gusset joints use an effective length factor of 1.2. Every other
            // joint type uses 0.65.
            if (m_NAJoint == NAJoints.DoubleGusset || m_NAJoint == NAJoints.TripleGusset)
                K = 1.2;
            else
                K = 0.65;
            // Moment of inertia of the Whitmore strip with the two stiffeners. The strip is
            // centred at half its width, less half a stiffener thickness.
            double I = Utils.getInertialMoment4Bracing(WhitmoreLength,
                                                       WhitmoreLength / 2 - m_dStiffenerThickness / 2,
                                                       m_dStiffener1Width, m_dStiffener2Width,
                                                       m_dPlateThickness, m_dStiffenerThickness);
            // Area of the plate strip plus both stiffeners, used only for the radius of gyration.
            double A = WhitmoreLength * m_dPlateThickness + m_dStiffenerThickness * (m_dStiffener1Width + m_dStiffener2Width);

            double r = 0.0;
            // With no stiffener wider than 1E-6 the plate acts alone. Its radius of gyration is
            // then t/√12, for example 10/√12 ≈ 2.887.
            if (m_dStiffener1Width > 1E-6 || m_dStiffener2Width > 1E-6)
            {
                r = Math.Sqrt(I / A);
            }
            else
            {
                r = m_dPlateThickness / Math.Sqrt(12.0);
            }

            // Elastic buckling stress π²E/(KL/r)². If L1 to L3 are all zero, Lb is zero, so Fe
            // becomes infinite and the slenderness is zero. Fcr then falls to Fy.
            double Fe = Math.Pow(Math.PI, 2) * m_PlateMaterial.E / Math.Pow(K * Lb / r, 2);
            double AuxEi = K * Lb / r;

            // A slenderness of 25 or less, within 1E-6, takes Fcr = Fy. Example: K 0.65, Lb 80, r
            // 2.887 give 18.0, so Fcr is Fy.
            if (AuxEi < 25 || Math.Abs(AuxEi - 25) < 1E-6)
            {
                Fcr = m_PlateMaterial.Fy;
            }
            else
            {
                // Limit between inelastic and elastic buckling. Example: E 200000 and Fy 250 give
                // 4.71·√800 ≈ 133.2.
                double AuxEi2 = 4.71 * Math.Sqrt(m_PlateMaterial.E / m_PlateMaterial.Fy);
                if (AuxEi < AuxEi2 || Math.Abs(AuxEi - AuxEi2) < 1E-6)
                {
                    Fcr = Math.Pow(0.658, (m_PlateMaterial.Fy / Fe)) * m_PlateMaterial.Fy;
                }
                else
                {
                    Fcr = 0.877 * Fe;
                }
            }

            if (m_CheckStandard == NAStandard.LRFD)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_LRDF_GussetBuckling"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_LRDF_GussetBucklingVals"], P, phi, Fcr,
                                         WhitmoreLength, m_dPlateThickness), ParagraphStatus.Normal);
                // Capacity uses Fcr on the plate area Lw·t only. The stiffener area enters only
                // through r.
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  phi * Fcr * WhitmoreLength * m_dPlateThickness);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_GussetBuckling"]);
                m_Report.AddParagraph(
                    GenericString.Format(Prompts.Instance["JCheck_ASD_GussetBucklingVals"], P, Fcr,
                                         WhitmoreLength, m_dPlateThickness, omega),
                    ParagraphStatus.Normal);
                iState |= m_Report.Inequality1_GR("Inequality_Force", P,
                                                  Fcr * WhitmoreLength * m_dPlateThickness /
                                                  omega);
            }

            return iState;
        }

        /// <summary>
        /// The plate kind sets the chapter title and which limit states Check runs.
        /// </summary>
        public enum CheckOn
        {
            kButtStrapPlate,
            kSandwichPlate,
            kGussetPlate
        } ;

        /// <summary>
        /// Multiplier on the yielding, rupture and block shear resistances. It is 1 unless set.
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            get => m_nNumberOfIdenticalConnObjs;
            set => m_nNumberOfIdenticalConnObjs = value;
        }

        public double SectionalArea
        {
            get => m_dSectionalArea;
            set => m_dSectionalArea = value;
        }

        /// <summary>
        /// Used by every check. If left at zero, all resistances are zero.
        /// </summary>
        public double PlateThickness
        {
            get => m_dPlateThickness;
            set => m_dPlateThickness = value;
        }

        /// <summary>
        /// Gross width for yielding, rupture and the inner net tension strip of block shear.
        /// </summary>
        public double PlateWidth
        {
            get => m_dPlateWidth;
            set => m_dPlateWidth = value;
        }

        /// <summary>
        /// Used only when the bolt pattern has zero rows or columns, giving the welded Whitmore
        /// width.
        /// </summary>
        public double WeldLength
        {
            get => m_dWeldLength;
            set => m_dWeldLength = value;
        }

        public double Height
        {
            get => m_dHeight;
            set => m_dHeight = value;
        }

        /// <summary>
        /// Recomputed on each read from the current bolt pattern or weld data, using a 30° spread.
        /// Bolted example: nh 3, sh 70, nv 2, sv 100 give 2·70·2·0.5774 + 100 ≈ 261.7. Welded
        /// example: weld 150 and height 100 give 2·150·0.5774 + 100 ≈ 273.2.
        /// </summary>
        public double WhitmoreLength
        {
            get
            {
                double WLength = 0.0;
                if (m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
                {
                    WLength = (m_BoltPattern.nh - 1) * m_BoltPattern.sh * 2 * Math.Tan(30.0 * Math.PI / 180.0) +
                              (m_BoltPattern.nv - 1) * m_BoltPattern.sv;
                }
                else
                {
                    WLength = 2.0 * m_dWeldLength * Math.Tan(30.0 * Math.PI / 180.0) + m_dHeight;
                }

                return WLength;
            }
        }

        /// <summary>
        /// Stiffener thickness and widths enter only the buckling check's inertia and area.
        /// </summary>
        public double StiffenerThickness
        {
            get => m_dStiffenerThickness;
            set => m_dStiffenerThickness = value;
        }

        public double Stiffener1Width
        {
            get => m_dStiffener1Width;
            set => m_dStiffener1Width = value;
        }

        public double Stiffener2Width
        {
            get => m_dStiffener2Width;
            set => m_dStiffener2Width = value;
        }

        /// <summary>
        /// Averaged with L2 and L3 to give the buckling unbraced length.
        /// </summary>
        public double L1
        {
            get => m_dL1;
            set => m_dL1 = value;
        }

        public double L2
        {
            get => m_dL2;
            set => m_dL2 = value;
        }

        public double L3
        {
            get => m_dL3;
            set => m_dL3 = value;
        }
    }
}
