/*
 * Checks a bolted angle of given length and thickness against a design force P for gross-section
 * shear yielding, net-section shear rupture and, when enabled, block shear rupture, and writes
 * each formula and its substituted values into a JointDesignReport. The constructor fixes geometry
 * and material. ConnObjIndex, NumberOfIdenticalConnObjs and UseSubSections are set afterwards and
 * must be in place before Check runs. Check calls the private checks in a fixed order and
 * OR-combines their CheckState flags into one result. LRFD multiplies the nominal strength by a
 * phi factor, while any other standard divides it by an omega factor.
 */
#region

using System;
using AstDocReport;
using JointDesignUtils;

#endregion

namespace NAJointDesign;

internal class AngleStrengthCheck
{
    /// <summary>
    /// When false, Check skips the block shear section entirely.
    /// </summary>
    private bool m_bCheckBlockShearRuptureStrength;
    /// <summary>
    /// When true, Check skips VerifyConditions, so the minimum-length condition is reported only
    /// for angles not on the main beam.
    /// </summary>
    private bool m_bCheckingOnMainBeam;
    /// <summary>
    /// Supplies nv, nh, evT, ehR, sh and the hole sizes; the hole size arrays are read at
    /// ConnObjIndex.
    /// </summary>
    private RectangularBoltPattern m_BoltPattern;
    private JointDesignUtils.NAStandard m_CheckStandard;
    private double m_dfAngleLength;
    private double m_dfAngleThickness;
    private double m_dfBeamHeight;
    /// <summary>
    /// Tensile strength drives both rupture checks and the net-area terms of block shear;
    /// m_dfYieldingStress enters only the gross-area yielding terms.
    /// </summary>
    private double m_dfTensileStrength;
    private double m_dfYieldingStress;
    private int m_nConnObjIndex;

    /// <summary>
    /// Multiplier applied to every capacity in this class; defaults to 1, and a value of 0 drives
    /// every capacity to 0.
    /// </summary>
    private int m_nNumberOfIdenticalConnObjs;

    private JointDesignReport m_Report;
    /// <summary>
    /// False, the default, writes each check heading as a report section; true writes it as a
    /// subsection.
    /// </summary>
    private bool m_bUseSubSections;
    private UnitFormattableString m_UnitFormattableString;

    public AngleStrengthCheck( UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard,
        RectangularBoltPattern BoltPattern, double dfAngleThickness, double dfBeamHeight,
        bool bCheckBlockShearRuptureStrength, double dfAngleLength, double dfTensileStrength,
        double dfYieldingStress, bool bCheckingOnMainBeam )
    {
        m_Report = Report;
        m_dfAngleThickness = dfAngleThickness;
        m_dfAngleLength = dfAngleLength;
        m_dfTensileStrength = dfTensileStrength;
        m_dfYieldingStress = dfYieldingStress;
        m_UnitFormattableString = new UnitFormattableString( UM );
        m_CheckStandard = CheckStandard;
        m_BoltPattern = BoltPattern;
        m_nNumberOfIdenticalConnObjs = 1;
        m_dfBeamHeight = dfBeamHeight;
        m_bCheckBlockShearRuptureStrength = bCheckBlockShearRuptureStrength;
        m_bCheckingOnMainBeam = bCheckingOnMainBeam;
    }

    private UnitFormattableString GenericString => m_UnitFormattableString;

    public CheckState Check( double P )
    {
        // Starts with no flags; each sub-check's state is OR-ed in, so a flag raised by an earlier
        // check stays in the result.
        CheckState CheckState = 0;

        // The condition check runs first so its section comes before the strength sections; it
        // always uses AddSection, whatever UseSubSections says.
        if ( !m_bCheckingOnMainBeam )
            CheckState |= VerifyConditions();

        if ( !m_bUseSubSections )
            m_Report.AddSection( Prompts.Instance["JCheck_ShearYieldingStrength"] );
        else
            m_Report.AddSubSection( Prompts.Instance["JCheck_ShearYieldingStrength"] );
        CheckState |= Check_ShearYieldingStrength( P );

        if ( !m_bUseSubSections )
            m_Report.AddSection( Prompts.Instance["JCheck_ShearRuptureStrength"] );
        else
            m_Report.AddSubSection( Prompts.Instance["JCheck_ShearRuptureStrength"] );
        CheckState |= Check_ShearRuptureStrength( P );

        if ( m_bCheckBlockShearRuptureStrength )
        {
            if ( !m_bUseSubSections )
                m_Report.AddSection( Prompts.Instance["JCheck_BlockShearRuptureStrength"] );
            else
                m_Report.AddSubSection( Prompts.Instance["JCheck_BlockShearRuptureStrength"] );
            CheckState |= Check_BlockShearRuptureStrength( P );
        }

        return CheckState;
    }

    private CheckState Check_ShearYieldingStrength( double P )
    {
        CheckState CheckState = 0;
        // Phi of 1.0 for LRFD here; omega of 1.5 for ASD.
        var dfPhiFactor = 1.0; //Phi = 1 (see Par D.6.5)(Dec.03 version)
        const double dfOmegaFactor = 1.5;
        // Gross shear area is the full angle length times thickness, e.g. 10 × 0.5 = 5.
        var dfGrossAreaMinRuptureRect = m_dfAngleLength
                                        * m_dfAngleThickness;

        m_Report.AddParagraph( Prompts.Instance["JCheck_GrossAreaFormula"] );
        m_Report.AddParagraph(
            GenericString.Format( Prompts.Instance["JCheck_GrossAreaFormulaVals"],
                dfGrossAreaMinRuptureRect, m_dfAngleLength, m_dfAngleThickness ),
            ParagraphStatus.Normal );

        if ( m_CheckStandard == NAStandard.LRFD )
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormula"]
                                   + " "
                                   + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaVals"],
                    P, dfPhiFactor, m_dfYieldingStress, dfGrossAreaMinRuptureRect, NumberOfIdenticalConnObjs ),
                ParagraphStatus.Normal );

            // LRFD capacity is phi × n × 0.6 × Fy × Ag; with Fy = 36, Ag = 5 and n = 1 this is
            // 108, and the report's inequality compares P with it.
            CheckState |= m_Report.Inequality1_GR( "Inequality_Force",
                P, dfPhiFactor * NumberOfIdenticalConnObjs * 0.6 * m_dfYieldingStress * dfGrossAreaMinRuptureRect );
        }

        else
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormula"]
                                   + " "
                                   + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaVals"],
                    P, m_dfYieldingStress, dfGrossAreaMinRuptureRect, dfOmegaFactor, NumberOfIdenticalConnObjs ),
                ParagraphStatus.Normal );

            // ASD divides by omega instead: 0.6 × 36 × 5 / 1.5 = 72.
            CheckState |= m_Report.Inequality1_GR( "Inequality_Force",
                P, NumberOfIdenticalConnObjs * 0.6 * m_dfYieldingStress * dfGrossAreaMinRuptureRect / dfOmegaFactor );
        }

        return CheckState;
    }

    private CheckState Check_ShearRuptureStrength( double P )
    {
        CheckState CheckState = 0;
        var dfPhiFactor = 0.75;
        const double dfOmegaFactor = 2.0;
        // Removes nv holes of the vertical hole length from the angle length, e.g. (10 − 3 ×
        // 0.875) × 0.5 = 3.6875.
        var dfNetAreaMinShearRuptureRect = ( m_dfAngleLength - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[ConnObjIndex] )
                                           * m_dfAngleThickness;
                       
        m_Report.AddParagraph( Prompts.Instance["JCheck_NetAreaFormula"] );
        m_Report.AddParagraph(
            GenericString.Format( Prompts.Instance["JCheck_NetAreaFormulaVals"],
                dfNetAreaMinShearRuptureRect, m_dfAngleLength, m_BoltPattern.nv, m_BoltPattern.Hole.VertLength[ConnObjIndex],
                m_dfAngleThickness ), ParagraphStatus.Normal );
        
        if ( m_CheckStandard == NAStandard.LRFD )
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthFormula"]
                                   + " "
                                   + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthFormulaVals"],
                    P, dfPhiFactor, m_dfTensileStrength, dfNetAreaMinShearRuptureRect, NumberOfIdenticalConnObjs ),
                ParagraphStatus.Normal );

            // Same shape as the yielding check, but with phi 0.75 or omega 2.0, tensile strength
            // in place of yield stress, and the net area.
            CheckState |= m_Report.Inequality1_GR( "Inequality_Force",
                P, dfPhiFactor * NumberOfIdenticalConnObjs * 0.6 * m_dfTensileStrength * dfNetAreaMinShearRuptureRect );
        }

        else
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_ASD_ShearRuptureStrengthFormula"]
                                   + " "
                                   + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_ASD_ShearRuptureStrengthFormulaVals"],
                    P, m_dfTensileStrength, dfNetAreaMinShearRuptureRect, dfOmegaFactor,
                    NumberOfIdenticalConnObjs ), ParagraphStatus.Normal );

            CheckState |= m_Report.Inequality1_GR( "Inequality_Force",
                P, NumberOfIdenticalConnObjs * 0.6 * m_dfTensileStrength * dfNetAreaMinShearRuptureRect / dfOmegaFactor );
        }

        return CheckState;
    }

    private CheckState Check_BlockShearRuptureStrength( double P )
    {
        CheckState CheckState = 0;
        var dfPhiFactor = 0.75;
        const double dfOmegaFactor = 2.0;

        // Net shear area along the bolt line subtracts the top edge distance evT and nv − 0.5
        // holes, e.g. (10 − 1.25 − 2.5 × 0.875) × 0.5 = 3.28125.
        var dfNetAreaT
            = ( m_dfAngleLength
                - m_BoltPattern.evT - ( m_BoltPattern.nv - 0.5 )
                * m_BoltPattern.Hole.VertLength[ConnObjIndex] )
              * m_dfAngleThickness;

        // Factor on the tension term: 1.0 for a single column of bolts, 0.5 when nh > 1.
        var dfUBS = 1.0;

        if ( m_BoltPattern.nh > 1 )
            dfUBS = 0.5;

        // Net tension area runs from the right edge across all nh columns, less nh − 0.5 holes;
        // with nh = 1, ehR = 1.5 and hole 0.875 it is (1.5 − 0.4375) × 0.5 = 0.53125.
        var dfNetAreaL
            = ( m_BoltPattern.ehR + ( m_BoltPattern.nh - 1 )
                * m_BoltPattern.sh - ( m_BoltPattern.nh - 0.5 )
                * m_BoltPattern.Hole.HorizLength[ConnObjIndex] )
              * m_dfAngleThickness;

        // Gross area along the bolt line, used only by the yielding-based candidate.
        var dfGrossAreaT
            = ( m_dfAngleLength - m_BoltPattern.evT )
              * m_dfAngleThickness;

        // Both candidates share the tension term dfUBS × Fu × dfNetAreaL and differ in the shear
        // term: 0.6 Fu on the net area here, 0.6 Fy on the gross area below. Both are scaled by
        // NumberOfIdenticalConnObjs.
        var dfFinalStressUltimate
            = NumberOfIdenticalConnObjs
              * ( 0.6 * m_dfTensileStrength
                  * dfNetAreaT +
                  dfUBS * m_dfTensileStrength * dfNetAreaL );

        var dfFinalStressYieldingTension
            = NumberOfIdenticalConnObjs
              * ( 0.6 * m_dfYieldingStress
                  * dfGrossAreaT + dfUBS
                  * m_dfTensileStrength * dfNetAreaL );

        // The smaller candidate becomes the nominal strength used by both the LRFD and the ASD
        // branch.
        var dfFinalStress = Math.Min( dfFinalStressUltimate, dfFinalStressYieldingTension );

        m_Report.AddParagraph( Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormula"]
                               + " "
                               + Prompts.Instance["Ref_JCheck_BlockShearRuptureStrength"] );
        m_Report.AddParagraph(
            GenericString.Format( Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormulaVals"],
                dfFinalStress, m_dfTensileStrength, dfNetAreaT, dfUBS, dfNetAreaL, m_dfYieldingStress,
                dfGrossAreaT, NumberOfIdenticalConnObjs ),
            ParagraphStatus.Normal );
        // Its return value is not OR-ed into CheckState, so this comparison of the two candidates
        // appears in the report without affecting the result.
        m_Report.Inequality2_GO( "Inequality_Force", dfFinalStressUltimate, dfFinalStressYieldingTension );

        m_Report.AddParagraph( Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormula"] );
        m_Report.AddParagraph(
            GenericString.Format(
                Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"],
                dfFinalStressUltimate, dfFinalStressYieldingTension, dfFinalStress ), ParagraphStatus.Normal );

        if ( m_CheckStandard == NAStandard.LRFD )
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormula"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormulaVals"],
                    P, dfPhiFactor, dfFinalStress ), ParagraphStatus.Normal );

            // The identical-object multiplier is already inside dfFinalStress, so only phi 0.75 is
            // applied here; the ASD branch divides by 2.0 instead.
            CheckState |= m_Report.Inequality1_GR( "Inequality_Force", P, dfPhiFactor * dfFinalStress );
        }

        else
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormula"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormulaVals"],
                    P,
                    dfFinalStress, dfOmegaFactor ), ParagraphStatus.Normal );

            CheckState |= m_Report.Inequality1_GR( "Inequality_Force", P, dfFinalStress / dfOmegaFactor );
        }

        return CheckState;
    }

    /// <summary>
    /// Reports the minimum angle length condition under its own section; the inequality gets half
    /// the beam height in the demand position and the angle length as the limit, e.g. a beam height
    /// of 18 gives 9 against the length.
    /// </summary>
    private CheckState VerifyConditions()
    {
        CheckState CheckState = 0;

        m_Report.AddSection( Prompts.Instance["Conditions"] );
        m_Report.AddParagraph( Prompts.Instance["Conditions_MinAngleLength"] );

        return CheckState | m_Report.Inequality1_GR( "Inequality_Distance", 0.5 * m_dfBeamHeight, m_dfAngleLength );
    }

    #region Properties

    /// <summary>
    /// Index into the hole's VertLength and HorizLength arrays; defaults to 0 and must be a valid
    /// index for them before Check runs.
    /// </summary>
    public int ConnObjIndex
    {
        get => m_nConnObjIndex;
        set => m_nConnObjIndex = value;
    }

    public int NumberOfIdenticalConnObjs
    {
        get => m_nNumberOfIdenticalConnObjs;
        set => m_nNumberOfIdenticalConnObjs = value;
    }

    public bool UseSubSections
    {
        get => m_bUseSubSections;
        set => m_bUseSubSections = value;
    }

    #endregion
}
