/*
 * Checks an angle or plate connection object under an axial load in two optional steps: bolt
 * tension with prying, then a block-shear-style strength of the object. Each step writes its
 * formula and substituted values into a JointDesignReport. Check runs prying first and object
 * strength second, adding chapter titles only while ShowChapterTitle is true, and OR-combines the
 * CheckState flags of both. Check_Prying sums a per-bolt tensile capacity, reduced by a per-row
 * coefficient from getPryingCoeff, which uses the prying pattern's edge, column and row distances
 * with the object's thickness and tensile strength. ObjectIsPlate, AngularCoefficient,
 * ConnObjIndex and NumberOfIdenticalConnObjs must be set before Check.
 */
#region

using System;
using AstDocReport;
using JointDesignUtils;

#endregion

namespace NAJointDesign;

internal class AxialLoadCheck
{
    /// <summary>
    /// Added to the column distance in getPryingCoeff only when the sum stays positive; defaults to
    /// 0.
    /// </summary>
    private double m_dfAngularCoefficient;
    private double m_dfObjectTensileStrength;
    private double m_dfObjectThickness;
    private double m_dfObjectYieldingStress;
    /// <summary>
    /// Used only in the plate case of getPryingCoeff, where half of it is taken off the column
    /// distance.
    /// </summary>
    private double m_dfSecBeamWebThickness;
    private bool m_bObjectIsPlate;
    /// <summary>
    /// Pattern for the object's strength check; when not null, Check_Prying also takes from it the
    /// bolt diameter for the tensile stress lookup.
    /// </summary>
    private RectangularBoltPattern m_BoltPattern4ObjectStrength;
    /// <summary>
    /// Pattern read by the prying check for rows, columns, distances and hole size; BoltArea takes
    /// its diameter from here.
    /// </summary>
    private RectangularBoltPattern m_BoltPattern4Prying;
    private bool m_bObjectStrengthOnAxialLoad;
    private bool m_bPryingCheck;
    private NAStandard m_CheckStandard;

    private int m_nConnObjIndex;

    /// <summary>
    /// Multiplies the object's strength and the number of bolts counted per row in the prying
    /// check; defaults to 1.
    /// </summary>
    private int m_nNumberOfIdenticalConnObjs;

    private JointDesignReport m_Report;
    private string m_sBoltMaterial;
    private string m_sBoltStandard;
    private UnitFormattableString m_UnitFormattableString;
    private bool m_bShowChapterTitle;

    /// <summary>
    /// Both checks start enabled and chapter titles shown; ObjectIsPlate starts false and
    /// AngularCoefficient at 0.
    /// </summary>
    public AxialLoadCheck( UnitsManager UM, JointDesignReport Report, NAStandard CheckStandard,
        RectangularBoltPattern BoltPattern4Prying, RectangularBoltPattern BoltPattern4ObjectStrength, double Thickness,
        Material objectMaterial, string sBoltStandard, string sBoltMaterial, double dfSecBeamWebThickness )
    {
        m_Report = Report;
        m_dfObjectThickness = Thickness;
        m_dfObjectTensileStrength = objectMaterial.Fu;
        m_dfObjectYieldingStress = objectMaterial.Fy;
        m_UnitFormattableString = new UnitFormattableString( UM );
        m_CheckStandard = CheckStandard;
        m_BoltPattern4ObjectStrength = BoltPattern4ObjectStrength;
        m_BoltPattern4Prying = BoltPattern4Prying;
        m_nNumberOfIdenticalConnObjs = 1;
        m_sBoltStandard = sBoltStandard;
        m_sBoltMaterial = sBoltMaterial;
        m_bPryingCheck = true;
        m_bObjectStrengthOnAxialLoad = true;
        m_dfSecBeamWebThickness = dfSecBeamWebThickness;
        m_bShowChapterTitle = true;
    }

    private UnitFormattableString GenericString => m_UnitFormattableString;

    public CheckState Check( double AxialLoad )
    {
        CheckState CheckState = 0;

        //11-2-99.- If Prying check has been selected then do it first if not then
        //          do the object strength on axial load check
        if ( PryingCheck )
        {
            // The chapter and the section share one title; turning ShowChapterTitle off leaves
            // only the section.
            if ( m_bShowChapterTitle )
                m_Report.AddChapter( Prompts.Instance["JCheck_PryingCheck"] );
            m_Report.AddSection( Prompts.Instance["JCheck_PryingCheck"] );
            CheckState |= Check_Prying( AxialLoad );
        }

        if ( ObjectStrengthOnAxialLoad )
        {
            if ( m_bObjectIsPlate )
            {
                if ( m_bShowChapterTitle )
                    m_Report.AddChapter( Prompts.Instance["JCheck_PlateStrengthOnAxialLoad"] );
                m_Report.AddSection( Prompts.Instance["JCheck_PlateStrengthOnAxialLoad"] );
            }
            else
            {
                if ( m_bShowChapterTitle )
                    m_Report.AddChapter( Prompts.Instance["JCheck_AngleStrengthOnAxialLoad"] );
                m_Report.AddSection( Prompts.Instance["JCheck_AngleStrengthOnAxialLoad"] );
            }

            CheckState |= Check_ObjectStrengthOnAxialLoad( AxialLoad );
        }

        return CheckState;
    }

    private CheckState Check_ObjectStrengthOnAxialLoad( double P )
    {
        CheckState CheckState = 0;
        var dfPhiFactor = 0.75;
        const double dfOmegaFactor = 2.0;
        // Net area along the horizontal line through the nh columns: left edge plus spacings, less
        // nh − 0.5 holes enlarged by the safety tolerance. With ehL 1.5, sh 3, nh 2 and hole 0.875
        // + 0.0625, this gives (4.5 − 1.40625) × t = 3.09375 × t.
        var dfNetAreaT = ( m_BoltPattern4ObjectStrength.ehL + ( m_BoltPattern4ObjectStrength.sh
                                                                  * ( m_BoltPattern4ObjectStrength.nh
                                                                      - 1 ) ) - ( m_BoltPattern4ObjectStrength.nh
                                                                                  - 0.5 )
                                                              * ( m_BoltPattern4ObjectStrength.Hole.HorizLength[
                                                                          ConnObjIndex]
                                                                  + m_BoltPattern4ObjectStrength.Hole
                                                                      .SafetyTolerance ) ) * m_dfObjectThickness;

        var dfUBS = 1.0;

        // Factor 1.0 for a single row, 0.5 when nv > 1.
        if ( m_BoltPattern4ObjectStrength.nv > 1 )
            dfUBS = 0.5;

        // Counts only the nv − 1 gaps between rows, each spacing less one enlarged hole, so it is
        // 0 for a single row and no edge distance enters it.
        var dfNetAreaL = ( m_BoltPattern4ObjectStrength.nv - 1 ) * ( m_BoltPattern4ObjectStrength.sv - ( m_BoltPattern4ObjectStrength.Hole.VertLength[ConnObjIndex] + m_BoltPattern4ObjectStrength.Hole.SafetyTolerance ) ) * m_dfObjectThickness;
        var dfGrossAreaT = ( m_BoltPattern4ObjectStrength.ehL + ( m_BoltPattern4ObjectStrength.sh
                                                                    * ( m_BoltPattern4ObjectStrength.nh
                                                                        - 1 ) ) ) * m_dfObjectThickness;

        // The 0.6 factor goes on the horizontal areas and dfUBS × Fu on the vertical net area; the
        // smaller of the two totals becomes the nominal strength.
        var dfFinalStressUltimate
            = NumberOfIdenticalConnObjs * ( 0.6 * m_dfObjectTensileStrength * dfNetAreaT +
                                            dfUBS * m_dfObjectTensileStrength * dfNetAreaL );

        var dfFinalStressYieldingTension
            = NumberOfIdenticalConnObjs * ( 0.6 * m_dfObjectYieldingStress * dfGrossAreaT + dfUBS
                                            * m_dfObjectTensileStrength * dfNetAreaL );

        var dfFinalStress = Math.Min( dfFinalStressUltimate, dfFinalStressYieldingTension );

        m_Report.AddParagraph( Prompts.Instance["JCheck_AngleStrengthOnAxialLoadFormula"] + " "
            + Prompts.Instance["Ref_JCheck_BlockShearRuptureStrength"] );
        m_Report.AddParagraph(
            GenericString.Format( Prompts.Instance["JCheck_AngleStrengthOnAxialLoadFormulaVals"],
                dfFinalStress,
                m_dfObjectTensileStrength, dfNetAreaT, dfUBS, dfNetAreaL, m_dfObjectYieldingStress, dfGrossAreaT,
                NumberOfIdenticalConnObjs ), ParagraphStatus.Normal );
        // Its return value is not OR-ed into CheckState, so it only adds the comparison to the
        // report.
        m_Report.Inequality2_GO( "Inequality_Force", dfFinalStressUltimate, dfFinalStressYieldingTension );

        m_Report.AddParagraph( Prompts.Instance["JCheck_AngleStrengthOnAxialLoadRnCalcFormula"] );
        // Shares its values format with the angle's block shear check, so the three arguments must
        // stay in this order.
        m_Report.AddParagraph(
            GenericString.Format(
                Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"],
                dfFinalStressUltimate, dfFinalStressYieldingTension, dfFinalStress ), ParagraphStatus.Normal );

        if ( m_CheckStandard == NAStandard.LRFD )
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_LRFD_AxialBlockShearRuptureStrengthFormula"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormulaVals"],
                    P, dfPhiFactor, dfFinalStress ), ParagraphStatus.Normal );

            // LRFD compares P with 0.75 × strength; ASD compares it with strength / 2.0.
            CheckState |= m_Report.Inequality1_GR( "Inequality_AxialForce", P, dfPhiFactor * dfFinalStress );
        }
        else
        {
            m_Report.AddParagraph( Prompts.Instance["JCheck_ASD_AxialBlockShearRuptureStrengthFormula"] );
            m_Report.AddParagraph(
                GenericString.Format( Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormulaVals"],
                    P,
                    dfFinalStress, dfOmegaFactor ), ParagraphStatus.Normal );

            CheckState |= m_Report.Inequality1_GR( "Inequality_AxialForce", P, dfFinalStress / dfOmegaFactor );
        }

        return CheckState;
    }

    /// <summary>
    /// Capacity is a sum over every bolt. All bolts in a row share one coefficient from
    /// getPryingCoeff, and the total is compared with P.
    /// </summary>
    private CheckState Check_Prying( double P )
    {
        CheckState CheckState = 0;
        var dfPhiFactor = 0.75;
        var dfOmegaFactor = 2.0;
        var dfPryingCoeff = 0.0;

        var dfResAxialShear = 0.0;
        var dfTemp = 0.0;
        double dfBoltTensileStress;

        // Tensile stress is looked up by bolt standard, material and diameter, using the
        // object-strength pattern's diameter and falling back to the prying pattern's when that is
        // null.
        if ( m_BoltPattern4ObjectStrength != null )
            JointDesignUtils.Utils.getBoltTensileStress( m_sBoltStandard, m_sBoltMaterial,
                m_BoltPattern4ObjectStrength.BoltDiameter, out dfBoltTensileStress );
        else
            JointDesignUtils.Utils.getBoltTensileStress( m_sBoltStandard, m_sBoltMaterial,
                m_BoltPattern4Prying.BoltDiameter, out dfBoltTensileStress );

        if ( m_CheckStandard == NAStandard.LRFD )
            m_Report.AddParagraph( Prompts.Instance["JCheck_LRFD_PryingTensileStrengthFormula"] + " "
                + Prompts.Instance["Ref_JCheck_PryingTensileStrengthFormula"] );
        else
            m_Report.AddParagraph( Prompts.Instance["JCheck_ASD_PryingTensileStrengthFormula"] + " "
                + Prompts.Instance["Ref_JCheck_PryingTensileStrengthFormula"] );

        // Running bolt number for the report lines, counting across rows from 1.
        var i4Cnt = 1;

        for ( var nRowIndex = 0; nRowIndex < m_BoltPattern4Prying.nv; nRowIndex++ )
        {
            dfPryingCoeff = getPryingCoeff( dfBoltTensileStress, nRowIndex );
            // Each row contributes nh × NumberOfIdenticalConnObjs bolts; for example, nv 2, nh 2
            // and two objects give 8 report lines.
            for ( var j4Cnt = 0; j4Cnt < m_BoltPattern4Prying.nh * m_nNumberOfIdenticalConnObjs; j4Cnt++ )
            {
                if ( m_CheckStandard == NAStandard.LRFD )
                {
                    // Per-bolt LRFD capacity is 0.75 × tensile stress × bolt area × row
                    // coefficient.
                    dfTemp = dfPhiFactor * dfBoltTensileStress * BoltArea * dfPryingCoeff;
                    m_Report.AddParagraph(
                        GenericString.Format( Prompts.Instance["JCheck_LRFD_PryingTensileStrengthFormulaVals"],
                            i4Cnt,
                            dfBoltTensileStress,
                            BoltArea, dfPryingCoeff, dfTemp, dfPhiFactor ), ParagraphStatus.Normal );
                }
                else
                {
                    dfPryingCoeff = getPryingCoeff( dfBoltTensileStress, nRowIndex );
                    dfTemp = dfBoltTensileStress * BoltArea * dfPryingCoeff / dfOmegaFactor;
                    m_Report.AddParagraph(
                        GenericString.Format( Prompts.Instance["JCheck_ASD_PryingTensileStrengthFormulaVals"],
                            i4Cnt,
                            dfBoltTensileStress,
                            BoltArea, dfPryingCoeff, dfTemp, dfOmegaFactor ), ParagraphStatus.Normal );
                }

                i4Cnt++;
                dfResAxialShear += dfTemp;
            }
        }

        if ( m_CheckStandard == NAStandard.LRFD )
            m_Report.AddParagraph( Prompts.Instance["JCheck_LRFD_PryingFormula"] );
        else
            m_Report.AddParagraph( Prompts.Instance["JCheck_ASD_PryingFormula"] );

        CheckState |= m_Report.Inequality1_GR( "Inequality_AxialForce", P, dfResAxialShear );
        return CheckState;
    }

    /// <summary>
    /// Returns 1.0 when the intermediate coefficient is negative; otherwise it returns (b/a)² × (1
    /// + S × coefficient), with the coefficient capped at 1. nIndex selects the bolt row.
    /// </summary>
    private double getPryingCoeff( double boltTensileStress, int nIndex )
    {
        var dfPryingCoeff = 1.0;
        var dfPhiFactor = 0.75;
        var dfOmegaFactor = 2.0;
        double dfA, dfSécParamRipr;
        // Right edge distance plus half a hole; hole sizes here are read at index 0, not at
        // ConnObjIndex.
        var dfU = m_BoltPattern4Prying.ehR + ( m_BoltPattern4Prying.Hole.HorizLength[0] / 2.0 );
        double dfDistCol;

        // For a plate, the distance is half of IntermedDistCols[nh / 2], less half a hole and half
        // the secondary beam web; integer division makes nh = 3 read index 1. For an angle, it is
        // the left edge distance less half a hole and half the object thickness.
        if ( m_bObjectIsPlate )
            dfDistCol = m_BoltPattern4Prying.IntermedDistCols[m_BoltPattern4Prying.nh / 2] / 2.0
                        - m_BoltPattern4Prying.Hole.HorizLength[0] / 2.0
                        - m_dfSecBeamWebThickness / 2.0;
        else
            dfDistCol = m_BoltPattern4Prying.ehL
                        - ( m_BoltPattern4Prying.Hole.HorizLength[0]
                            / 2.0 ) - ( m_dfObjectThickness / 2.0 );

        // The first row takes its gap in full plus half the next, the row at Length − 2 takes half
        // its gap plus the next in full, and middle rows average their two gaps. Gaps {1.5, 3,
        // 1.5} give 3.0 for rows 0 and 1. IntermedDistRows needs at least nIndex + 2 entries.
        if ( nIndex == 0 )
            dfSécParamRipr = m_BoltPattern4Prying.IntermedDistRows[nIndex]
                             + m_BoltPattern4Prying.IntermedDistRows[nIndex + 1] / 2.0;
        else if ( nIndex == m_BoltPattern4Prying.IntermedDistRows.Length - 2 )
            dfSécParamRipr = m_BoltPattern4Prying.IntermedDistRows[nIndex] / 2.0
                             + m_BoltPattern4Prying.IntermedDistRows[nIndex + 1];
        else
            dfSécParamRipr = ( m_BoltPattern4Prying.IntermedDistRows[nIndex]
                               + m_BoltPattern4Prying.IntermedDistRows[nIndex + 1] ) / 2.0;

        // A distance of 1.0 with coefficient −0.3 becomes 0.7; with −1.5 the sum would be
        // negative, so the distance stays 1.0.
        if ( dfDistCol + AngularCoefficient > 0 )
            dfDistCol += AngularCoefficient;

        // The branches differ only in their constants and in multiplying by phi versus dividing by
        // omega; dfA comes out in length units and is compared with the thickness dfb below.
        if ( m_CheckStandard == NAStandard.LRFD )
            dfA = Math.Pow( 4.44 * boltTensileStress * BoltArea * dfPhiFactor * dfDistCol
                            / ( dfSécParamRipr * m_dfObjectTensileStrength ), 0.5 );
        else
            dfA = Math.Pow( 6.66 * boltTensileStress * BoltArea * dfDistCol
                            / ( dfOmegaFactor * dfSécParamRipr * m_dfObjectTensileStrength ), 0.5 );

        var dfb = m_dfObjectThickness;
        var dfP = dfDistCol / dfU;
        // Fraction of the row width left after one hole, e.g. 1 − 0.875 / 3 ≈ 0.708.
        var dfS = 1.0 - m_BoltPattern4Prying.Hole.HorizLength[0] / dfSécParamRipr;
        // Evaluates as (1 / (S × (1 + P))) × ((a/b)² − 1), which is negative when the thickness
        // exceeds dfA.
        var dfCoeficient = 1.0 / ( dfS * ( 1 + dfP ) ) * ( Math.Pow( dfA / dfb, 2.0 ) - 1 );

        // Worked case: b = 0.5, a = 0.6, S ≈ 0.708 and P = 1 give a coefficient of about 0.311 and
        // a factor of (0.5/0.6)² × (1 + 0.708 × 0.311) ≈ 0.847.
        if ( dfCoeficient < 0 )
            dfPryingCoeff = 1.0;
        else if ( dfCoeficient <= 1 )
            dfPryingCoeff = Math.Pow( dfb / dfA, 2.0 ) * ( 1 + dfS * dfCoeficient );
        else
            dfPryingCoeff = Math.Pow( dfb / dfA, 2.0 ) * ( 1 + dfS );

        return dfPryingCoeff;
    }

    #region Properties

    /// <summary>
    /// Index into the object-strength pattern's hole arrays; defaults to 0.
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

    public bool PryingCheck
    {
        get => m_bPryingCheck;
        set => m_bPryingCheck = value;
    }

    public bool ObjectStrengthOnAxialLoad
    {
        get => m_bObjectStrengthOnAxialLoad;
        set => m_bObjectStrengthOnAxialLoad = value;
    }

    public bool ObjectIsPlate
    {
        get => m_bObjectIsPlate;
        set => m_bObjectIsPlate = value;
    }

    public double AngularCoefficient
    {
        get => m_dfAngularCoefficient;
        set => m_dfAngularCoefficient = value;
    }

    public bool ShowChapterTitle
    {
        get => m_bShowChapterTitle;
        set => m_bShowChapterTitle = value;
    }

    /// <summary>
    ///     Calcula el área de la sección transversal del perno
    /// </summary>
    private double BoltArea => Math.PI * m_BoltPattern4Prying.BoltDiameter * m_BoltPattern4Prying.BoltDiameter / 4.0;

    #endregion
}
