/*
 * Checks a gusset plate against a brace force and writes each step into a design report, formatted
 * for either LRFD or ASD. The caller builds the object, fills the geometry and force properties,
 * and then calls Check once. Check runs block shear (bolted only), the Whitmore section, buckling
 * (compression only) and, for multi-gusset joints, six further checks at the brace end and
 * mid-height. All the checks read the same fields set through the properties, and the Whitmore
 * length found in the Whitmore check feeds the buckling check, so that check must run first.
 */
using System;

namespace NAJointDesign
{
  /// <summary>
  /// Holds the joint's geometry, material, bolt pattern and forces, and turns them into report
  /// sections and pass/fail states. Fields without a setter are fixed by the constructor. Those
  /// with properties default to zero until the caller sets them.
  /// </summary>
  class GussetStrengthCheck
  {
    /// <summary>
    /// Every check appends its paragraphs here, and its Inequality calls give each check's state.
    /// </summary>
    JointDesignReport m_Report;
    JointDesignUtils.UnitFormattableString m_UnitFormattableString;
    JointDesignUtils.NAStandard m_CheckStandard;
    /// <summary>
    /// Bolt counts nv and nh decide between the bolted and welded formulas. A zero in either count
    /// means a welded connection.
    /// </summary>
    JointDesignUtils.RectangularBoltPattern m_BoltPattern;
    JointDesignUtils.DesignSystem m_DesignSystem;
    JointDesignUtils.ProfileData m_BraceProfData;
    JointDesignUtils.Material m_GussetMaterial;

    NAJoints m_NAJoint;
    /// <summary>
    /// Multiplies every block-shear area. The constructor sets it to 1.
    /// </summary>
    int m_nNumberOfIdenticalConnObjs;
    
    double m_dSectionalArea;
    double m_dWeldLength;
    double m_dGussetThickness;
    double m_dGussetWidth;

    /// <summary>
    /// Per-line lengths whose average is the buckling length in Check_GussetBuckling.
    /// </summary>
    double m_dL1;
    double m_dL2;
    double m_dL3;
    /// <summary>
    /// Used only when a stiffener width is non-zero. It is then divided by the Whitmore area plus
    /// the stiffener area to give the radius of gyration.
    /// </summary>
    double m_dIy_Whitmore;

    double m_dStiff1Width;
    double m_dStiff2Width;
    double m_dStiffThickness;

    /// <summary>
    /// Horizontal and vertical force components for each brace, used in the brace-end and
    /// mid-height checks. Index 3 is read only for triple gussets.
    /// </summary>
    double m_dH1;
    double m_dH2;
    double m_dH3;

    double m_dV1;
    double m_dV2;
    double m_dV3;

    /// <summary>
    /// Eccentricity of each vertical force. The brace-end moment multiplies each V by its own
    /// eccentricity, and the mid-height check takes the smallest one.
    /// </summary>
    double m_dEcc1;
    double m_dEcc2;
    double m_dEcc3;
    
    /// <summary>
    /// Lever arm for the net horizontal force in the brace-end moment.
    /// </summary>
    double m_dEmin;

    /// <summary>
    /// Moment that the mid-height check subtracts at half value.
    /// </summary>
    double m_dM;
    /// <summary>
    /// Length used in the Euler stress of the between-braces buckling check.
    /// </summary>
    double m_dLb;
    /// <summary>
    /// Free-edge length, divided by 0.75·√(E/Fy) in GussetFreeEdgeBuckling.
    /// </summary>
    double m_dLf;

    /// <summary>
    /// Forces of the first two braces. Only their magnitudes are checked for between-braces
    /// buckling.
    /// </summary>
    double m_dP1;
    double m_dP2;

    /// <summary>
    /// Number of braces attached. The additional checks run only when this equals 2 for a double
    /// gusset or 3 for a triple gusset.
    /// </summary>
    int m_count;

    /// <summary>
    /// Length of the gusset section. It gives the area L·t in the end and mid checks, and the
    /// buckling length between braces.
    /// </summary>
    double m_dGussetLength;

    /// <summary>
    /// Stores the collaborators and starts with one connection object, no weld length and no
    /// stiffeners. All other geometry and forces must be set through the properties before Check is
    /// called.
    /// </summary>
    public GussetStrengthCheck(NAJoints _NAJoint,
                               JointDesignUtils.UnitsManager UM,
                               JointDesignReport Report,
                               JointDesignUtils.NAStandard CheckStandard,
                               JointDesignUtils.DesignSystem _DesignSystem,
                               JointDesignUtils.RectangularBoltPattern BoltPattern,
                               JointDesignUtils.ProfileData _BraceProfData,
                               JointDesignUtils.Material _GussetMaterial,
                               double _GussetThickness)
    {
      m_Report = Report;
      // Wraps the units manager so that every value written to the report is formatted in the
      // current units.
      m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(UM);
      m_CheckStandard = CheckStandard;
      m_BoltPattern = BoltPattern;
      m_DesignSystem = _DesignSystem;
      m_NAJoint = _NAJoint;
      m_BraceProfData = _BraceProfData;
      m_GussetMaterial = _GussetMaterial;
      m_nNumberOfIdenticalConnObjs = 1;
      m_dGussetThickness = _GussetThickness;

      // With a zero weld length, the welded Whitmore length reduces to the brace profile height H.
      m_dWeldLength = 0;
      m_dStiff1Width = 0;
      m_dStiff2Width = 0;
      m_dStiffThickness = 0;
    }

    /// <summary>
    /// Shorthand used by every check to format its value paragraph.
    /// </summary>
    JointDesignUtils.UnitFormattableString GenericString => m_UnitFormattableString;

    /// <summary>
    /// P is the brace force. A negative value means compression. Each check receives the
    /// magnitude of P.
    /// </summary>
    public JointDesignUtils.CheckState Check(double P)
    {
      // Each check's state is folded into this value with a bitwise OR, so every check that runs
      // contributes to the returned state.
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      // Block shear needs a bolt grid. Welded connections, where either count is zero, skip it.
      if (m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
      {
        m_Report.AddSection(Prompts.Instance["JCheck_BlockShearRuptureStrength"]);
        State |= Check_BlockTensionRuptureStrength(Math.Abs(P));
      }

      m_Report.AddSection(Prompts.Instance["JCheck_WhitmoreSection"]);
      // Filled in by the Whitmore check and reused below as the buckling width, so the Whitmore
      // check must stay before the buckling check.
      double dWhitmoreLength;
      State |= Check_WhitmoreSection(Math.Abs(P), out dWhitmoreLength);

      // Only compression reaches the buckling check. Tension stops after the Whitmore section.
      if (P < 0) // Compression
      {
        m_Report.AddSection(Prompts.Instance["JCheck_GussetBuckling"]);
        State |= Check_GussetBuckling(Math.Abs(P), dWhitmoreLength);
      }

      // && binds tighter than ||, so this reads as (double and 2 braces) or (triple and 3 braces).
      // A mismatched count skips every additional check.
      if (m_NAJoint == NAJoints.DoubleGusset && m_count == 2 ||
          m_NAJoint == NAJoints.TripleGusset && m_count == 3)
      {
        m_Report.AddChapter(Prompts.Instance["JCheck_AdditionalChecksForGusset"]);

        m_Report.AddSection(Prompts.Instance["JCheck_GussetStressesAtVerticalSectionAtEndOfBrace"]);
        m_Report.AddSubSection(Prompts.Instance["JCheck_TensionYieldingStrength"]);
        State |= Check_TensionYieldingStrengthEndBrace();

        m_Report.AddSubSection(Prompts.Instance["JCheck_ShearYieldingStrength"]);
        State |= Check_ShearYieldingStrengthEndBrace();

        m_Report.AddSection(Prompts.Instance["JCheck_GussetStressesAtHorizontalMidSection"]);
        m_Report.AddSubSection(Prompts.Instance["JCheck_TensionYieldingStrength"]);
        State |= Check_TensionYieldingStrengthMid();

        m_Report.AddSubSection(Prompts.Instance["JCheck_ShearYieldingStrength"]);
        State |= Check_ShearYieldingStrengthMid();

        m_Report.AddSection(Prompts.Instance["JCheck_GussetBucklingBetweenBraces1"]);
        // The same buckling check runs once per brace force. The third run, for triple gussets
        // only, uses this brace's own force P.
        State |= Check_GussetBucklingBetweenBraces(Math.Abs(m_dP1));

        m_Report.AddSection(Prompts.Instance["JCheck_GussetBucklingBetweenBraces2"]);
        State |= Check_GussetBucklingBetweenBraces(Math.Abs(m_dP2));

        if (m_NAJoint == NAJoints.TripleGusset)
        {
          m_Report.AddSection(Prompts.Instance["JCheck_GussetBucklingBetweenBraces3"]);
          State |= Check_GussetBucklingBetweenBraces(Math.Abs(P));
        }

        m_Report.AddSection(Prompts.Instance["JCheck_GussetFreeEdgeBuckling"]);
        State |= GussetFreeEdgeBuckling();
      }

      return State;
    }

    /// <summary>
    /// Compares P with φ·Fcr·L·t (LRFD, φ = 0.9) or Fcr·L·t/1.67 (ASD), where L is the gusset
    /// length and K = 1.2. Fcr comes from the same three-branch curve as Check_GussetBuckling.
    /// </summary>
    JointDesignUtils.CheckState Check_GussetBucklingBetweenBraces(double P)
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 0.9;
      double dSafetyFactor = 1.67;
      double dBoundaryConditionFactor = 1.2;

      // Radius of gyration of a solid rectangle of thickness t. For example, t = 12 gives r ≈
      // 3.464.
      double dRadiusOfGyration = m_dGussetThickness / Math.Sqrt(12);
      double dJointsEularCritialStress = Math.Pow(Math.PI, 2) * m_GussetMaterial.E / Math.Pow(dBoundaryConditionFactor * m_dLb / dRadiusOfGyration, 2);

      // For example, with L = 300 and r = 3.464, KL/r = 1.2·300/3.464 ≈ 103.9.
      double dSlenderness = dBoundaryConditionFactor * m_dGussetLength / dRadiusOfGyration;
      double dCriticalBucklingStressInelastic = 0;

      // At KL/r ≤ 25, within a 1e-6 tolerance, the plate reaches full yield, so Fcr = Fy.
      if (dSlenderness <= 25 || Math.Abs(dSlenderness - 25) < 1e-6) // Gusset is stocky
      {
        dCriticalBucklingStressInelastic = m_GussetMaterial.Fy;
      }
      else
      {
        // Boundary between inelastic and elastic buckling. For E = 200000 and Fy = 350,
        // 4.71·√571.4 ≈ 112.6, so KL/r = 103.9 falls in the inelastic branch.
        double dSlenderness2 = 4.71 * Math.Sqrt(m_GussetMaterial.E / m_GussetMaterial.Fy);

        if (dSlenderness < dSlenderness2 || Math.Abs(dSlenderness - dSlenderness2) < 1e-6) // Inelastic buckling
          dCriticalBucklingStressInelastic = Math.Pow(0.658, (m_GussetMaterial.Fy / dJointsEularCritialStress)) * m_GussetMaterial.Fy;
        else // Elastic buckling
          dCriticalBucklingStressInelastic = 0.877 * dJointsEularCritialStress;
      }

      // Any value other than LRFD is treated as ASD.
      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRDF_GussetBuckling"] + " " + Prompts.Instance["Ref_GussetBuckling"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRDF_GussetBucklingVals"], P,
                                                   dResistanceFactor, dCriticalBucklingStressInelastic, m_dGussetLength, m_dGussetThickness), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dResistanceFactor * dCriticalBucklingStressInelastic * m_dGussetLength * m_dGussetThickness);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_GussetBuckling"] + " " + Prompts.Instance["Ref_GussetBuckling"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_GussetBucklingVals"], P,
                                                   dCriticalBucklingStressInelastic, m_dGussetLength, m_dGussetThickness, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dCriticalBucklingStressInelastic * m_dGussetLength * m_dGussetThickness / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Buckling of the Whitmore strip under compression, using the average of L1, L2 and L3 as its
    /// length. The capacity is 0.75·Fcr·Lw·t (LRFD) or Fcr·Lw·t/2 (ASD), with Lw the Whitmore
    /// length passed in.
    /// </summary>
    JointDesignUtils.CheckState Check_GussetBuckling(double P, double dWhitmoreLength)
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 0.75;
      double dSafetyFactor = 2;
      
      // Effective Gusset Length
      double dEffectiveGussetLength = (m_dL1 + m_dL2 + m_dL3) / 3;

      double dBoundaryConditionFactor;

      // Multi-gusset joints use K = 1.2. Every other joint type uses 0.65.
      if (m_NAJoint == NAJoints.DoubleGusset || m_NAJoint == NAJoints.TripleGusset)
        dBoundaryConditionFactor = 1.2;
      else
        dBoundaryConditionFactor = 0.65;

      // Effective radius of gyration
      double dEffectiveWhitmoreArea = dWhitmoreLength * m_dGussetThickness + m_dStiffThickness * (m_dStiff1Width + m_dStiff2Width);

      double dRadiusOfGyration;
      // With a stiffener wider than 1e-6, r comes from the stiffened section's inertia over the
      // plate area plus the stiffener area. Otherwise the bare plate's t/√12 is used.
      if (m_dStiff1Width > 1e-6 || m_dStiff2Width > 1e-6)
        dRadiusOfGyration = Math.Sqrt(m_dIy_Whitmore / dEffectiveWhitmoreArea);
      else
        dRadiusOfGyration = m_dGussetThickness / Math.Sqrt(12);

      // Euler stress π²E/(KL/r)². The inelastic branch raises 0.658 to Fy over this value, and the
      // elastic branch takes 0.877 times it.
      double dJointsEularCritialStress = Math.Pow(Math.PI, 2) * m_GussetMaterial.E / Math.Pow(dBoundaryConditionFactor * dEffectiveGussetLength / dRadiusOfGyration, 2);

      double dSlenderness = dBoundaryConditionFactor * dEffectiveGussetLength / dRadiusOfGyration;
      double dCriticalBucklingStressInelastic = 0;

      // Uses < here, while the between-braces check uses <=. Both also accept values within 1e-6
      // of 25.
      if (dSlenderness < 25 || Math.Abs(dSlenderness - 25) < 1e-6) // Gusset is stocky
      {
        dCriticalBucklingStressInelastic = m_GussetMaterial.Fy;
      }
      else
      {
        double dSlenderness2 = 4.71 * Math.Sqrt(m_GussetMaterial.E / m_GussetMaterial.Fy);

        if (dSlenderness < dSlenderness2 || Math.Abs(dSlenderness - dSlenderness2) < 1e-6) // Inelastic buckling
          dCriticalBucklingStressInelastic = Math.Pow(0.658, (m_GussetMaterial.Fy / dJointsEularCritialStress)) * m_GussetMaterial.Fy;
        else // Elastic buckling
          dCriticalBucklingStressInelastic = 0.877 * dJointsEularCritialStress;
      }

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRDF_GussetBuckling"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRDF_GussetBucklingVals"], P,
                                                   dResistanceFactor, dCriticalBucklingStressInelastic, dWhitmoreLength, m_dGussetThickness), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dResistanceFactor * dCriticalBucklingStressInelastic * dWhitmoreLength * m_dGussetThickness);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_GussetBuckling"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_GussetBucklingVals"], P,
                                                   dCriticalBucklingStressInelastic, dWhitmoreLength, m_dGussetThickness, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dCriticalBucklingStressInelastic * dWhitmoreLength * m_dGussetThickness / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Finds the Whitmore length by spreading the load at 30° on both sides, reports it, and
    /// returns it through the out parameter. It then checks P against 0.75·Lw·t·Fy (LRFD) or
    /// Lw·t·Fy/2 (ASD).
    /// </summary>
    JointDesignUtils.CheckState Check_WhitmoreSection(double P, out double dWhitmoreLength)
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 0.75;
      double dSafetyFactor = 2;
      // Set first so that the out parameter always has a value, whichever branch runs.
      dWhitmoreLength = 0;

      // Effective width (Center Line)
      if (m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_WhitmoreSection_LengthBolted"]);
        // Spreads over the bolt group length on both sides, plus the width between the outer rows.
        // For example, nh = 3, sh = 75, nv = 2 and sv = 80 give 2·75·2·0.5774 + 80 ≈ 253.2.
        dWhitmoreLength = (m_BoltPattern.nh - 1) * m_BoltPattern.sh * 2 * Math.Tan(Math.PI / 6) + (m_BoltPattern.nv - 1) * m_BoltPattern.sv;
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_WhitmoreSection_LengthBoltedVals"], dWhitmoreLength,
                                                   m_BoltPattern.nh, m_BoltPattern.sh, Math.Tan(Math.PI / 6), Math.Tan(Math.PI / 6), m_BoltPattern.nv, m_BoltPattern.sv), AstDocReport.ParagraphStatus.Normal);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_WhitmoreSection_LengthWelded"]);
        // Spreads over the weld length on both sides of the profile height. For example, a 200
        // weld and H = 150 give 2·200·0.5774 + 150 ≈ 380.9.
        dWhitmoreLength = 2 * m_dWeldLength * Math.Tan(Math.PI / 6) + m_BraceProfData.H;
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_WhitmoreSection_LengthWeldedVals"], dWhitmoreLength,
                                                    m_dWeldLength, m_dWeldLength, Math.Tan(Math.PI / 6), m_BraceProfData.H), AstDocReport.ParagraphStatus.Normal);
      }

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WhitmoreSection"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WhitmoreSectionVals"], P, dResistanceFactor,
                              dWhitmoreLength, m_dGussetThickness, m_GussetMaterial.Fy), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dResistanceFactor * dWhitmoreLength * m_dGussetThickness * m_GussetMaterial.Fy);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WhitmoreSection"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WhitmoreSectionVals"], P,
                              dWhitmoreLength, m_dGussetThickness, m_GussetMaterial.Fy, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dWhitmoreLength * m_dGussetThickness * m_GussetMaterial.Fy / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Builds the tension and shear areas of the gusset from the bolt grid and takes the smaller of
    /// two block-shear expressions as Rn. P is then checked against 0.75·Rn (LRFD) or Rn/2 (ASD).
    /// IntermedDistRows and Hole.VertLength must each hold at least one element.
    /// </summary>
    JointDesignUtils.CheckState Check_BlockTensionRuptureStrength(double P)
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 0.75;
      double dSafetyFactor = 2;

      // Extra length added to each hole's vertical length before the hole deductions below.
      double dHoleLengthStdDiameter = 2;

      // Holes in US: Special length diameter for 22mm bolt is used
      if (m_DesignSystem == JointDesignUtils.DesignSystem.Imperial)
        dHoleLengthStdDiameter = 1.5875;

      // Calculation of the area Agt, Avg and Anv for gusset on brace side
      double Ant_gusset = m_nNumberOfIdenticalConnObjs * (m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1] + (m_BoltPattern.nh - 1) * m_BoltPattern.sh) * m_dGussetThickness;
      // Net area: the last entry of IntermedDistRows plus the bolt rows' span, minus nh − 0.5
      // enlarged holes, times thickness and the object count. The line above computes the same
      // length without the hole deduction.
      double Anv_gusset = m_nNumberOfIdenticalConnObjs * (m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1] + (m_BoltPattern.nh - 1) * m_BoltPattern.sh -
                                                         (m_BoltPattern.nh - 0.5) * (m_BoltPattern.Hole.VertLength[0] + dHoleLengthStdDiameter)) * m_dGussetThickness;
      // Adds nv − 1 spacings and nv − 1 enlarged hole lengths, times thickness and the object
      // count.
      double Agv_gusset = m_nNumberOfIdenticalConnObjs * ((m_BoltPattern.nv - 1) * m_BoltPattern.sv + (m_BoltPattern.nv - 1) * (m_BoltPattern.Hole.VertLength[0] + dHoleLengthStdDiameter)) * m_dGussetThickness;

      // Ubs is 1 when IntermedDistCols has exactly two entries, and 0.5 otherwise.
      double Ubs = m_BoltPattern.IntermedDistCols.Length == 2 ? 1 : 0.5;
      double Rn_RuptureStrength = 0.6 * m_GussetMaterial.Fu * Anv_gusset + Ubs * m_GussetMaterial.Fu * Agv_gusset;
      double Rn_YieldingStrength = 0.6 * m_GussetMaterial.Fy * Ant_gusset + Ubs * m_GussetMaterial.Fu * Agv_gusset;
      // The smaller of the two expressions governs. Both share the Ubs·Fu·Agv term, so only their
      // first terms differ.
      double Rn = Math.Min(Rn_RuptureStrength, Rn_YieldingStrength);

      m_Report.AddParagraph(Prompts.Instance["JCheck_BraceUltimateBlockShearRuptureStrengthFormula"] + " " + Prompts.Instance["Ref_BlockTensionRuptureStrength"]);
      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BraceUltimateBlockShearRuptureStrengthVals"], m_GussetMaterial.Fu,
                                                  Anv_gusset, Ubs, m_GussetMaterial.Fu, Agv_gusset, m_GussetMaterial.Fy, Ant_gusset, Ubs, m_GussetMaterial.Fu, Agv_gusset), AstDocReport.ParagraphStatus.Normal);
      // Writes both candidate strengths into the report before Rn is chosen.
      m_Report.Inequality2_GO("Inequality_Force", Rn_RuptureStrength, Rn_YieldingStrength);
      m_Report.AddParagraph(Prompts.Instance["JCheck_RnCalcFormula"]);
      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"], Rn_RuptureStrength, Rn_YieldingStrength, Rn), AstDocReport.ParagraphStatus.Normal);

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaBrace"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockTensionRuptureStrengthFormulaVals"], P,
                                                              dResistanceFactor, Rn), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, dResistanceFactor * Rn);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaBrace"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockTensionRuptureStrengthFormulaVals"], P,
                                                              Rn, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", P, Rn / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Brace-end vertical section: the vertical forces act as axial load and their eccentric moment
    /// as bending. Their combined stress is checked against 0.9·Fy (LRFD) or Fy/1.67 (ASD).
    /// </summary>
    JointDesignUtils.CheckState Check_TensionYieldingStrengthEndBrace()
    {
      // TensionStrength
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 0.9;
      double dSafetyFactor = 1.67;

      double dVk;
      double dHh;
      double dMk;

      if (m_NAJoint == NAJoints.DoubleGusset)
      {
        // For a double gusset, V1·ecc1 and V2·ecc2 act in opposite senses. The unbalanced
        // horizontal force |H1 − H2| adds a moment at lever arm Emin, and the division by 1000
        // gives the moment in N·m.
        dVk = m_dV1 + m_dV2;
        dHh = Math.Abs(m_dH1 - m_dH2);
        dMk = ((m_dV1 * m_dEcc1) - (m_dV2 * m_dEcc2) + (dHh * m_dEmin)) / 1000;
      }
      else
      {
        // For a triple gusset, the second and third braces are subtracted against the first, in
        // both the horizontal sum and the moment.
        dVk = m_dV1 + m_dV2 + m_dV3;
        dHh = Math.Abs(m_dH1 - m_dH2 - m_dH3);
        dMk = ((m_dV1 * m_dEcc1) - (m_dV2 * m_dEcc2) - (m_dV3 * m_dEcc3) + (dHh * m_dEmin)) / 1000;
      }

      double dAe = m_dGussetLength * m_dGussetThickness;

      // This is axial stress plus bending stress of the section along the member, of inertia
      // t L^3 / 12, with the moment (N·m) in N·mm. The extreme fibre sits at GussetLength / 2.
      double dI = m_dGussetThickness * Math.Pow(m_dGussetLength, 3) / 12;
      // For example, with t = 10 and L = 400, Ae = 4000 and I ≈ 53.33e6. Then Vk = 100000 and Mk =
      // 5000 give 25 + 1000·5000·400/(2·53.33e6) = 25 + 18.75 = 43.75.
      double dFn = dVk / dAe + 1000 * dMk * m_dGussetLength / (2 * dI);

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormulaBraceEnd"] + " " + Prompts.Instance["Ref_TensionYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormulaExtendedBraceEnd"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormulaBraceEndVals"], dVk,
                                                   dAe, dMk, m_dGussetLength, dI, dResistanceFactor, m_GussetMaterial.Fy), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Stress", dFn, dResistanceFactor * m_GussetMaterial.Fy);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaBraceEnd"] + " " + Prompts.Instance["Ref_TensionYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaExtendedBraceEnd"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaBraceEndVals"],
                                                      dVk, dAe, dMk, m_dGussetLength, dI, dResistanceFactor, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Stress", dFn, m_GussetMaterial.Fy / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Brace-end shear: the net horizontal force is checked against 0.6·Fy·L·t, with φ = 1 (LRFD)
    /// or divided by 1.5 (ASD).
    /// </summary>
    JointDesignUtils.CheckState Check_ShearYieldingStrengthEndBrace()
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dAe = m_dGussetLength * m_dGussetThickness;

      double dResistanceFactor = 1;
      double dSafetyFactor = 1.5;

      double dV;

      if (m_NAJoint == NAJoints.DoubleGusset)
      { 
        // For example, H1 = 120 and H2 = 80 give V = 40. Since the absolute value is taken, the
        // order of the two braces does not matter.
        dV = Math.Abs(m_dH1 - m_dH2); 
      }
      else 
      { 
        dV = Math.Abs(m_dH1 - m_dH2 - m_dH3); 
      }

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaBraceEnd"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaExtendBraceEnd"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaBraceEndVals"],
                                                      dV, dResistanceFactor, m_GussetMaterial.Fy, dAe), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", dV, dResistanceFactor * 0.6 * m_GussetMaterial.Fy * dAe);

      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaBraceEnd"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaExtendedBraceEnd"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaBraceEndVals"],
                                                      dV, m_GussetMaterial.Fy, dAe, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", dV, 0.6 * m_GussetMaterial.Fy * dAe / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Horizontal mid-section: a horizontal axial force plus a moment built from the vertical
    /// forces is checked as a stress against 0.9·Fy (LRFD) or Fy/1.67 (ASD).
    /// </summary>
    JointDesignUtils.CheckState Check_TensionYieldingStrengthMid()
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 0.9;
      double dSafetyFactor = 1.67;

      double dH;
      double dAe = m_dGussetLength * m_dGussetThickness;
      // The bending fibre of the mid-height section is at W / 2, of inertia t W^3 / 12; the
      // moment (N·m) goes in N·mm.
      double dI = m_dGussetThickness * Math.Pow(m_dGussetWidth, 3) / 12;
      double dV;
      double dMu;
      double dFn;

      if (m_NAJoint == NAJoints.DoubleGusset)
      {
        // The smallest eccentricity is the lever arm for the total vertical force in the
        // mid-height moment.
        double dEcc = Math.Min(m_dEcc1, m_dEcc2);

        dH = Math.Abs((m_dH1 + m_dH2) / 2);
        dV = Math.Abs((m_dV1 - m_dV2) / 2);
        double dVk = m_dV1 + m_dV2;

        // The moment combines Ecc·Vk, V·W/2 and −Vk·L/8 in N·mm, converts them to N·m, and
        // subtracts half of M. Its absolute value is then used for the stress.
        dMu = Math.Abs((dEcc * dVk + dV * m_dGussetWidth / 2 - dVk * m_dGussetLength / 8) / 1000 - m_dM / 2);
        dFn = dH / dAe + 1000 * dMu * m_dGussetWidth / (2 * dI);
      }
      else
      {
        double dEcc = Math.Min(Math.Min(m_dEcc1, m_dEcc2), m_dEcc3);

        double dVk = m_dV1 + m_dV2 + m_dV3;
        // Net horizontal force. The section force below is H1 minus half of it.
        double dh = (m_dH1 - m_dH2 - m_dH3);

        dH = m_dH1 - dh / 2;
        // First vertical force minus half the total. For example, V1 = 100, V2 = 60 and V3 = 20
        // give Vk = 180 and V = 10.
        dV = m_dV1 - dVk / 2;

        dMu = Math.Abs((dEcc * dVk + dV * m_dGussetWidth / 2 - dVk * m_dGussetLength / 8) / 1000 - m_dM / 2);
        dFn = dH / dAe + 1000 * dMu * m_dGussetWidth / (2 * dI);
      }

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormulaBraceMid"] + " " + Prompts.Instance["Ref_TensionYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_TensionYieldingStrengthFormulaExtendedBraceMid"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LFRD_TensionYieldingStrengthFormulaBraceMidVals"],
                                                      dH, dAe, dMu, m_dGussetWidth, dI, dResistanceFactor, m_GussetMaterial.Fy), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Stress", dFn, dResistanceFactor * m_GussetMaterial.Fy);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaBraceMid"] + " " + Prompts.Instance["Ref_TensionYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaExtendedBraceMid"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_TensionYieldingStrengthFormulaBraceMidVals"],
                                                      dH, dAe, dMu, m_dGussetWidth, dI, dResistanceFactor, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Stress", dFn, m_GussetMaterial.Fy / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Mid-section shear: the vertical force difference is checked against 0.6·Fy·L·t, with φ = 1
    /// (LRFD) or divided by 1.5 (ASD).
    /// </summary>
    JointDesignUtils.CheckState Check_ShearYieldingStrengthMid()
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      double dResistanceFactor = 1;
      double dSafetyFactor = 1.5;

      double dV;
      double dAe = m_dGussetLength * m_dGussetThickness;

      if (m_NAJoint == NAJoints.DoubleGusset)
        dV = Math.Abs((m_dV1 - m_dV2) / 2);
      else
      {
        double dVk = m_dV1 + m_dV2 + m_dV3;
        // Same quantity as the vertical force in the mid tension check, here taken as an absolute
        // value.
        dV = Math.Abs(m_dV1 - dVk / 2);
      }

      if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaBraceMid"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaExtendedBraceMid"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaBraceMidVals"],
                                                      dV, dResistanceFactor, dAe, m_GussetMaterial.Fy), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", dV, 0.6 * dResistanceFactor * dAe * m_GussetMaterial.Fy);
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaBraceMid"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaExtendedBraceMid"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaBraceMidVals"],
                                                   dV, dAe, m_GussetMaterial.Fy, dSafetyFactor), AstDocReport.ParagraphStatus.Normal);
        State |= m_Report.Inequality1_GR("Inequality_Force", dV, 0.6 * dAe * m_GussetMaterial.Fy / dSafetyFactor);
      }

      return State;
    }

    /// <summary>
    /// Free-edge buckling: turns the free-edge length into a thickness value and compares it with
    /// the gusset thickness.
    /// </summary>
    JointDesignUtils.CheckState GussetFreeEdgeBuckling()
    {
      JointDesignUtils.CheckState State = JointDesignUtils.CheckState.OK;

      // Ratio of Lf to GT
      m_Report.AddParagraph(Prompts.Instance["JCheck_GussetFreeEdgeBucklingFormula"]);
      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_JCheck_GussetFreeEdgeBucklingFormulaVals"],
                                                  m_dLf, m_GussetMaterial.E, m_GussetMaterial.Fy, m_dGussetThickness), AstDocReport.ParagraphStatus.Normal);
      // The left side is Lf/(0.75·√(E/Fy)). For example, Lf = 200, E = 200000 and Fy = 350 give
      // 200/(0.75·23.9) ≈ 11.15, which is then compared with t.
      State |= m_Report.Inequality1_GR("Inequality_Distance", m_dLf / (0.75 * Math.Sqrt(m_GussetMaterial.E / m_GussetMaterial.Fy)), m_dGussetThickness);

      return State;
    }

    /// <summary>
    /// Number of identical connection objects
    /// For standard connections this value is 1
    /// </summary>
    public int NumberOfIdenticalConnObjs
    { get => m_nNumberOfIdenticalConnObjs; set => m_nNumberOfIdenticalConnObjs = value; }
    /// <summary>
    /// Stored by the setter. None of the checks here reads it.
    /// </summary>
    public double SectionalArea { get => m_dSectionalArea; set => m_dSectionalArea = value; }
    /// <summary>
    /// Used only by the welded Whitmore length. It is left at zero for bolted patterns.
    /// </summary>
    public double WeldLength { get => m_dWeldLength; set => m_dWeldLength = value; }
    public double L1 { get => m_dL1; set => m_dL1 = value; }
    public double L2 { get => m_dL2; set => m_dL2 = value; }
    public double L3 { get => m_dL3; set => m_dL3 = value; }
    public double Iy_Whitmore { get => m_dIy_Whitmore; set => m_dIy_Whitmore = value; }
    /// <summary>
    /// A width above 1e-6 on either stiffener switches the buckling radius of gyration to the
    /// stiffened-section formula.
    /// </summary>
    public double Stiff1Width { get => m_dStiff1Width; set => m_dStiff1Width = value; }
    public double Stiff2Width { get => m_dStiff2Width; set => m_dStiff2Width = value; }
    public double StiffThickness { get => m_dStiffThickness; set => m_dStiffThickness = value; }
    public double H1 { get => m_dH1; set => m_dH1 = value; }
    public double H2 { get => m_dH2; set => m_dH2 = value; }
    public double H3 { get => m_dH3; set => m_dH3 = value; }
    public double V1 { get => m_dV1; set => m_dV1 = value; }
    public double V2 { get => m_dV2; set => m_dV2 = value; }
    public double V3 { get => m_dV3; set => m_dV3 = value; }
    public double ecc1 { get => m_dEcc1; set => m_dEcc1 = value; }

    public double ecc2 { get => m_dEcc2; set => m_dEcc2 = value; }
    public double ecc3 { get => m_dEcc3; set => m_dEcc3 = value; }
    public double Emin { get => m_dEmin; set => m_dEmin = value; }
    public double Width { get => m_dGussetWidth; set => m_dGussetWidth = value; }
    public double M { get => m_dM; set => m_dM = value; }
    public double Lb { get => m_dLb; set => m_dLb = value; }
    public double Lf { get => m_dLf; set => m_dLf = value; }

    /// <summary>
    /// Must equal 2 for a double gusset or 3 for a triple gusset before Check runs any additional
    /// check.
    /// </summary>
    public int count { get => m_count; set => m_count = value; }
    /// <summary>
    /// Must be non-zero before the additional checks run, because it sets the section area and
    /// inertia used as divisors.
    /// </summary>
    public double GussetLength { get => m_dGussetLength; set => m_dGussetLength = value; }
    /// <summary>
    /// The two other brace forces. Only their magnitudes reach the between-braces buckling checks.
    /// </summary>
    public double ForceDiag1 { get => m_dP1; set => m_dP1 = value; }
    public double ForceDiag2 { get => m_dP2; set => m_dP2 = value; }
  }

}
