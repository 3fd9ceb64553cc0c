/*
 * Checks a bolted plate against a force P and writes every step into a JointDesignReport. It runs
 * a thickness condition, then shear yielding, and then shear rupture and block shear rupture when
 * the bolt pattern has both rows and columns. Each check adds a section, prints its formula with
 * the values, and compares P with a resistance. That resistance is multiplied by phi for LRFD or
 * divided by omega otherwise. The CheckState values are ORed into one result. ConnObjIndex and
 * NumberOfIdenticalConnObjs are read during Check, so they must be set before calling it.
 */
using System;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using JointDesignUtils;
using NAJointDesign;

namespace NAJointDesign
{
	class PlateStrengthCheck
	{
		private JointDesignReport m_Report;
		private UnitFormattableString m_UnitFormattableString;
		
		private NAStandard m_CheckStandard;
		private RectangularBoltPattern m_BoltPattern;
		private DesignSystem m_DesignSystem;
		private double m_dfThickness;
		/// <summary>
		/// Used only in VerifyConditions, where the thinner of this and the plate thickness is
		/// tested.
		/// </summary>
		private double m_dfBeamThickness;
		private double m_dfYieldingStress;
		private double m_dfTensileStrength;
		private double m_dfHeight;
		/// <summary>
		/// Index into the hole's VertLength and HorizLength arrays; defaults to 0 and must be in
		/// range for them when the rupture checks run.
		/// </summary>
		private int m_nConnObjIndex;
		/// <summary>
		/// Multiplier on every resistance, defaulting to 1; a value of 2 doubles each capacity and
		/// 0 makes every capacity zero.
		/// </summary>
		private int m_nNumberOfIdenticalConnObjs;
		
		public PlateStrengthCheck(UnitsManager UM,
									JointDesignReport Report,
									NAStandard CheckStandard,
									RectangularBoltPattern BoltPattern,
									DesignSystem _DesignSystem,
									double Thickness, 
									double BeamThickness,
									double Height,
									Material plateMaterial)
		{
			m_Report = Report;
			m_dfThickness = Thickness;
			m_dfHeight = Height;
			// Fu and Fy are copied as numbers here, so later changes to the material object do not
			// reach the checks.
			m_dfTensileStrength = plateMaterial.Fu;
			m_dfYieldingStress = plateMaterial.Fy;

			m_UnitFormattableString = new UnitFormattableString(UM);
			
			m_CheckStandard = CheckStandard;
			m_BoltPattern = BoltPattern;
			m_DesignSystem = _DesignSystem;

			m_nConnObjIndex = 0;
			m_nNumberOfIdenticalConnObjs = 1;

            m_dfBeamThickness = BeamThickness;
		}
		
		private UnitFormattableString GenericString
		{
			get { return m_UnitFormattableString; }
		}
		
		/// <summary>
		/// When nv or nh is zero the two rupture checks are skipped entirely, and the report shows
		/// only the conditions and shear yielding.
		/// </summary>
		public CheckState Check(double P)
		{ 
			CheckState Valid = CheckState.OK;
			
			// Results are combined with |=, so a flag set by any earlier check stays set after
			// later OK results.
			Valid |= VerifyConditions ();
			
			m_Report.AddSection(Prompts.Instance["JCheck_ShearYieldingStrength"]);
            Valid |= Check_ShearYieldingStrength(P);
			if (m_BoltPattern.nv > 0 && m_BoltPattern.nh > 0)
			{
				m_Report.AddSection (Prompts.Instance["JCheck_ShearRuptureStrength"]);
				Valid |= Check_ShearRuptureStrength(P);
				
				m_Report.AddSection (Prompts.Instance["JCheck_BlockShearRuptureStrength"]);
				Valid |= Check_BlockShearRuptureStrength(P);
			}
			
			return Valid;
		}
		
		/// <summary>
		/// Resistance is 0.6·Fy·Ag times the number of identical plates; e.g. height 300 and
		/// thickness 10 give Ag 3000, and with Fy 250 that is 450000, used as is for LRFD (phi 1.0)
		/// and divided by 1.5 to 300000 for ASD.
		/// </summary>
		private CheckState Check_ShearYieldingStrength(double P)
		{
			CheckState Valid = CheckState.OK;
			
			double phi = 1.0;
			double omega = 1.5;
			double Ag = m_dfHeight * m_dfThickness;
			
			m_Report.AddParagraph(Prompts.Instance["JCheck_GrossAreaFormula"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_GrossAreaFormulaVals"], Ag, m_dfHeight, m_dfThickness), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearYieldingStrengthFormulaVals"], P, phi, m_dfYieldingStress, Ag, NumberOfIdenticalConnObjs), ParagraphStatus.Normal);
				Valid |= m_Report.Inequality1_GR("Inequality_Force", P, phi * NumberOfIdenticalConnObjs * 0.6 * m_dfYieldingStress * Ag);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearYieldingStrength"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearYieldingStrengthFormulaVals"], P, m_dfYieldingStress, Ag, omega, NumberOfIdenticalConnObjs), ParagraphStatus.Normal);
				Valid |= m_Report.Inequality1_GR("Inequality_Force", P, NumberOfIdenticalConnObjs * 0.6 * m_dfYieldingStress * Ag / omega);
			}

			return Valid;
		}
		
		/// <summary>
		/// Net shear area deducts one vertical hole length per bolt row; e.g. height 300, nv 3,
		/// hole 22 and thickness 10 give (300 − 66) × 10 = 2340, and the resistance 0.6·Fu·Anv is
		/// then multiplied by 0.75 for LRFD or divided by 2.0 for ASD.
		/// </summary>
		private CheckState Check_ShearRuptureStrength(double P)
		{	
			CheckState Valid = CheckState.OK;
			
			double phi = 0.75;
			double omega = 2.0;
			double Anv = (m_dfHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[ConnObjIndex]) * m_dfThickness;
			
			m_Report.AddParagraph(Prompts.Instance["JCheck_NetAreaFormula"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_NetAreaFormulaVals"], Anv, m_dfHeight, m_BoltPattern.nv, m_BoltPattern.Hole.VertLength[ConnObjIndex], m_dfThickness), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ShearRuptureStrengthFormulaVals"], P, phi, m_dfTensileStrength, Anv, NumberOfIdenticalConnObjs), ParagraphStatus.Normal);
				Valid |= m_Report.Inequality1_GR("Inequality_Force", P, phi * NumberOfIdenticalConnObjs * 0.6 * m_dfTensileStrength * Anv);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ShearRuptureStrengthFormula"] + " " + Prompts.Instance["Ref_JCheck_ShearRuptureStrength"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ShearRuptureStrengthFormulaVals"], P, m_dfTensileStrength, Anv, omega, NumberOfIdenticalConnObjs), ParagraphStatus.Normal);
				Valid |= m_Report.Inequality1_GR("Inequality_Force", P, NumberOfIdenticalConnObjs * 0.6 * m_dfTensileStrength * Anv / omega);
			}
			return Valid;
		}
		
		private CheckState Check_BlockShearRuptureStrength(double P)
		{
			CheckState Valid = CheckState.OK;
			double phi = 0.75;
			double omega = 2.0;
			
			// net area in shear
			double Anv = (m_dfHeight - m_BoltPattern.evT - (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[ConnObjIndex]) * m_dfThickness;
			
			// ultimate tension stress
			double Fut = m_dfTensileStrength;
			
			// Ubs
			double Ubs = 1.0;
			// Ubs stays 1.0 for a single bolt column and drops to 0.5 when there is more than one.
			if (m_BoltPattern.nh > 1)
				Ubs = 0.5;
			
			// gross area in shear
			double Agv = (m_dfHeight - m_BoltPattern.evT) * m_dfThickness;
			
			// net area in tension
			double Ant = (m_BoltPattern.ehR + (m_BoltPattern.nh - 1) * m_BoltPattern.sh - (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[ConnObjIndex]) * m_dfThickness;
			
			
			// ultimate and yielding shear strengths
			double Rut1 = NumberOfIdenticalConnObjs * (0.6 * Fut * Anv + Ubs * Fut * Ant);
			// Both terms share the tension part Ubs·Fu·Ant, where Ant deducts nh − 0.5 horizontal
			// holes, e.g. ehR 40, nh 2, sh 75 and hole 22 give (40 + 75 − 33) = 82 times the
			// thickness; Rut1 adds rupture on the net shear area, Rut2 yielding on the gross shear
			// area.
			double Rut2 = NumberOfIdenticalConnObjs * (0.6 * m_dfYieldingStress * Agv + Ubs * Fut * Ant);
			
			// The smaller of the two governs, and phi or omega is applied to it only in the final
			// comparison.
			double Bsf = System.Math.Min(Rut1, Rut2);
			
			m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormula"] + " " + Prompts.Instance["Ref_JCheck_BlockShearRuptureStrength"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthFormulaVals"], Bsf, Fut, Anv, Ubs, Ant, m_dfYieldingStress, Agv, NumberOfIdenticalConnObjs), ParagraphStatus.Normal);

            // This comparison of Rut1 and Rut2 is printed only; its return value is not added to
            // the result.
            m_Report.Inequality2_GO("Inequality_Force", Rut1, Rut2);
			
			m_Report.AddParagraph(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormula"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimateBlockShearRuptureStrengthRnCalcFormulaVals"], Rut1, Rut2, Bsf), ParagraphStatus.Normal);

            if (m_CheckStandard == NAStandard.LRFD)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormula"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_BlockShearRuptureStrengthFormulaVals"], P, phi, Bsf), ParagraphStatus.Normal);
				Valid |= m_Report.Inequality1_GR("Inequality_Force", P, phi * Bsf);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormula"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_BlockShearRuptureStrengthFormulaVals"], P, Bsf, omega), ParagraphStatus.Normal);
				Valid |= m_Report.Inequality1_GR("Inequality_Force", P, Bsf / omega);
			}
			return Valid;
		}

		/// <summary>
		/// Compares the thinner of plate and beam with half the bolt diameter plus the hole's
		/// safety tolerance; e.g. diameter 20 and tolerance 2 give 12, compared with min(10, 8) = 8
		/// for thicknesses 10 and 8.
		/// </summary>
		private CheckState VerifyConditions ()
		{
			CheckState Valid = CheckState.OK;
			
			m_Report.AddSection (Prompts.Instance["Conditions"]);
			
			double minEndDistance = m_BoltPattern.BoltDiameter / 2 + m_BoltPattern.Hole.SafetyTolerance;
			
			m_Report.AddParagraph (Prompts.Instance["Conditions_Plate_MaxThickness"] + " " + Prompts.Instance["Ref_Conditions_Plate_MaxThickness"]);
			double minThickness = System.Math.Min (m_dfThickness, m_dfBeamThickness);
			Valid |= m_Report.Inequality1_GR ("Inequality_Distance", minThickness, minEndDistance);
			
			return Valid;
		}

        /// <summary>
        /// The rupture checks read this to pick the hole dimensions of the current connection
        /// object.
        /// </summary>
        public int ConnObjIndex
        {
            get { return m_nConnObjIndex; }
            set { m_nConnObjIndex = value; }
        }

        public int NumberOfIdenticalConnObjs
        {
            get { return m_nNumberOfIdenticalConnObjs; }
            set { m_nNumberOfIdenticalConnObjs = value; }
        }
	}
}
