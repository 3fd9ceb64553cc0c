/*
 * Checks the size and strength of welds in a joint and writes each formula, its values and each
 * inequality into a JointDesignReport, combining every inequality's CheckState with bitwise OR.
 * The constructor fixes the main weld, the filler strength FEXX, the seam count and the thickness
 * and tensile strength of each connected object. Optional properties, set before a check runs, add
 * extra weld segments, counts of identical objects, eccentricity data and branch flags. Check runs
 * the minimum size test, then the maximum size test when enabled, then a bracing or a general
 * strength test chosen by joint kind; the two elastic methods are called on their own. WeldInfo
 * only holds a weld name and thickness.
 */
using System;
using Microsoft.Win32;

using AstDocReport;
using JointDesignUtils;
using DotNetRoots.Utility;

namespace NAJointDesign
{
	/// <summary>
	/// Holds one weld's geometry and the connected objects' data. Every check reads the fields at
	/// call time, so property setters must run before the check that depends on them.
	/// </summary>
	class WeldStrengthCheck
	{
		/// <summary>
		/// Built from the units manager passed to the constructor; reached through GenericString to
		/// format the numeric values in report paragraphs.
		/// </summary>
		private JointDesignUtils.UnitFormattableString m_UnitFormattableString;

		JointDesignReport m_Report;
		/// <summary>
		/// Chooses between the LRFD formulas (capacity multiplied by phi 0.75) and all other
		/// standards (capacity divided by omega 2.0).
		/// </summary>
		JointDesignUtils.NAStandard m_CheckStandard;

		/// <summary>
		/// Joint kind; selects the bracing strength path in Check and the doubled thickness factor
		/// for end-plate kinds in CheckWeldStrength.
		/// </summary>
		NAJoints m_NAJoint;

		double m_dfWeldLength;
		double m_dfWeldThickness;
		
		/// <summary>
		/// Per-object plate thicknesses. CheckMinWeldSize scans all of them, CheckMaxWeldSize reads
		/// only index 0, and the strength checks read index 1, so the strength paths need at least
		/// two entries or indexing throws.
		/// </summary>
		double[] m_ConnObjsThicknesses;
		/// <summary>
		/// Tensile strengths matched by index to m_ConnObjsThicknesses; index 1 feeds dfTerm in
		/// CheckWeldStrength, and indexes 0 and 1 feed the bracing base-metal checks.
		/// </summary>
		double[] m_ConnObjTensileStrength;

		/// <summary>
		/// True only for the ELMetric design system; picks the metric size table and the metric
		/// maximum-size offset.
		/// </summary>
		bool m_bMMChecking;

		/// <summary>
		/// Filler metal strength; every strength check uses 0.6 times this value as the nominal
		/// weld stress.
		/// </summary>
		double m_dfFEXX;
		int m_nNumberOfWeldSeams;

		/// <summary>
		/// Up to two extra weld segments whose length times thickness is added to the main weld
		/// when computing the effective area dfA; they start at zero, so by default dfA comes only
		/// from the main weld.
		/// </summary>
		double m_dfWeldLengthAdditional;
		double m_dfWeldThicknessAdditional;
		double m_dfWeldLengthAdditional2;
		double m_dfWeldThicknessAdditional2;

		/// <summary>
		/// Eccentricity, polar moment and radial distances are read only by
		/// CheckWeldStrength_ElasticMethod through the e, Ip, cx and cy properties.
		/// </summary>
		double m_dfWeldEccentricity;
		double m_dfPolarMoment;

		double m_dfRadialDistanceOnX;
		double m_dfRadialDistanceOnY;

		/// <summary>
		/// Multiplier on weld capacity in the general and bracing checks; starts at 1. The
		/// Additional count starts at 0 and also multiplies the bracing weld capacity, so that
		/// capacity is zero until the count is set.
		/// </summary>
		int m_nNumberOfIdenticalConnObjs;
		int m_nNumberOfIdenticalConnObjsAdditional;

		/// <summary>
		/// When false, Check skips CheckMaxWeldSize; starts true.
		/// </summary>
		bool m_bCheckMaxWeldSize;
		/// <summary>
		/// When true, the general strength check drops the identical-object and seam multipliers
		/// and checks a single weld area.
		/// </summary>
		bool m_bStrengthCheck1Obj;
		//For ConnCalc
		bool m_bDoAdditionalWeldCheck;
		/// <summary>
		/// Changes only which prompt texts the general strength check writes; the numbers compared
		/// are the same as in the non-column-flange branches.
		/// </summary>
		bool m_bColumnFlangeSituation;

		int m_nCheckOnWeb; // checking on Web case:
						   //      -1 web of main member  - for fillet weld in EPS or DSP CF case
						   //      +1 gusset of connection plate web - for fillet weld gusset 1 and gusset 2 in T-Stub case
						   //       0 both web and gusset of connection plate


		public WeldStrengthCheck(NAJoints JointName, JointDesignUtils.UnitsManager UM, JointDesignReport Report, JointDesignUtils.NAStandard CheckStandard, JointDesignUtils.DesignSystem _DesignSystem, double weldLength, double weldThickness, double FEXX, int NumberOnWeldSeams, double[] ConnObjsThicks, double[] TensileStrengths, bool bDoAdditionalWeldCheck = false)
		{
			// The array arguments are stored as references, so later changes the caller makes to
			// them show up in the next check.
			m_NAJoint = JointName;
			m_Report = Report;

			//weld specific data
			m_dfWeldLength = weldLength;
			m_dfWeldThickness = weldThickness;
			m_ConnObjTensileStrength = TensileStrengths;
			//Connecting Object specific data
			m_ConnObjsThicknesses = ConnObjsThicks;

			m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(UM);

			m_CheckStandard = CheckStandard;

			// Only ELMetric turns on metric checking; any other design system uses the second
			// table of sizes.
			if (_DesignSystem == JointDesignUtils.DesignSystem.ELMetric)
			{
				m_bMMChecking = true;
			}
			else
			{
				m_bMMChecking = false;
			}

			m_dfFEXX = FEXX;
			m_nNumberOfWeldSeams = NumberOnWeldSeams;

			// Zero extra segments, eccentricity and polar moment make these terms inert until
			// their properties are set.
			m_dfWeldLengthAdditional = 0.0;
			m_dfWeldThicknessAdditional = 0.0;
			m_dfWeldLengthAdditional2 = 0.0;
			m_dfWeldThicknessAdditional2 = 0.0;
			m_dfWeldEccentricity = 0.0;
			m_dfPolarMoment = 0.0;

			m_dfRadialDistanceOnX = 0.0;
			m_dfRadialDistanceOnY = 0.0;

			m_nNumberOfIdenticalConnObjs = 1;
			m_nNumberOfIdenticalConnObjsAdditional = 0;

			m_bCheckMaxWeldSize = true;
			m_bStrengthCheck1Obj = false;
			m_bDoAdditionalWeldCheck = bDoAdditionalWeldCheck;
			m_bColumnFlangeSituation = false;
		}


		/// <summary>
		/// Runs the size checks and one strength check in order and returns their OR-combined
		/// state, so a non-OK state from any step stays in the result. Each step also adds its own
		/// section to the report.
		/// </summary>
		public CheckState Check(double P)
		{
			CheckState nret = CheckState.OK;

			nret |= CheckMinWeldSize();
			if (m_bCheckMaxWeldSize)
				nret |= CheckMaxWeldSize();

			// The six bracing and gusset joint kinds use the bracing formula, which also checks
			// the base metal of the gusset and the brace; every other kind goes through
			// CheckWeldStrength.
			if (m_NAJoint == NAJoints.BracingToPlate || m_NAJoint == NAJoints.SingleGusset || m_NAJoint == NAJoints.DoubleGusset || m_NAJoint == NAJoints.TripleGusset || m_NAJoint == NAJoints.HSSBracingSimple || m_NAJoint == NAJoints.HSSBracingComplex)
				nret |= CheckWeldStrength_Bracing(P);
			else
				nret |= CheckWeldStrength(P);

			return nret;
		}
		/// <summary>
		/// Finds the thinnest connected object and looks up the smallest allowed weld for it in a
		/// stepped table. It then compares that size with the weld thickness in the report.
		/// </summary>
		public CheckState CheckMinWeldSize()
		{
			CheckState nret = CheckState.OK;
			double dfMinSize;

			m_Report.AddSection(Prompts.Instance["JCheck_MinimumWeldSize"]);

			// Starts from index 0 and keeps the minimum, so an empty thickness array throws here.
			double dfMinThickness = m_ConnObjsThicknesses[0];
			for (int i = 1; i < m_ConnObjsThicknesses.Length; i++)
			{
				dfMinThickness = Math.Min(dfMinThickness, m_ConnObjsThicknesses[i]);
			}
			dfMinSize = 0.0;
			
			if (m_bMMChecking)
			{
				// Each bound is inclusive: a metric thinnest plate of 13 gives 5, one of 13.1
				// gives 6, and anything above 19 gives 8.
				if (dfMinThickness <= 6)
					dfMinSize = 3;
				else if (dfMinThickness <= 13)
					dfMinSize = 5;
				else if (dfMinThickness <= 19)
					dfMinSize = 6;
				else
					dfMinSize = 8;
			}
			else
			{
				// The non-metric table works the same way on its own bounds: a thinnest plate of
				// 10 falls in the second band and gives 4.7625.
				if (dfMinThickness <= 6.35)
					dfMinSize = 3.175;
				else if (dfMinThickness <= 12.7)
					dfMinSize = 4.762499999999999;
				else if (dfMinThickness <= 19.049999999999997)
					dfMinSize = 6.35;
				else
					dfMinSize = 7.9375;
			}
			m_Report.AddParagraph(Prompts.Instance["JCheck_MinimumWeldSize_Formula"] + " " + Prompts.Instance["Ref_JCheck_MinimumWeldSize_Formula"]);

			// The table size goes first and the actual weld thickness second; the report helper's
			// result is OR-ed into the returned state.
			nret |= m_Report.Inequality1_GR("Inequality_Distance", dfMinSize, m_dfWeldThickness);
			return nret;
		
		}

		/// <summary>
		/// The allowed maximum is the first object's thickness less a fixed margin: a metric plate
		/// of 12 allows 10. Only index 0 is used, unlike the minimum check, which scans every
		/// object.
		/// </summary>
		public CheckState CheckMaxWeldSize()
		{
			CheckState nret = CheckState.OK;
			double dfMaxSize;

			m_Report.AddSection(Prompts.Instance["JCheck_MaximumWeldSize"]);

			dfMaxSize = 0.0;
			if (m_bMMChecking)
				dfMaxSize = m_ConnObjsThicknesses[0] - 2;
			else
				dfMaxSize = m_ConnObjsThicknesses[0] - 1.5875;

			m_Report.AddParagraph(Prompts.Instance["JCheck_MaximumWeldSize_Formula"] +" " + Prompts.Instance["Ref_JCheck_MaximumWeldSize_Formula"]);

			// The order of arguments is reversed from the minimum check: the weld thickness goes
			// first and the allowed maximum second.
			return nret | m_Report.Inequality1_GR("Inequality_Distance", m_dfWeldThickness, dfMaxSize);
		}

		/// <summary>
		/// Checks a bracing weld group first, then checks base-metal shear of the gusset (index 0)
		/// and the brace (index 1) along the total weld length. Each of the three inequalities adds
		/// its state to the result.
		/// </summary>
		public CheckState CheckWeldStrength_Bracing(double P)
		{
			CheckState nret = CheckState.OK;
			double dfPhi = 0.75;
			double dfOmega = 2.0;
			int nW = m_nNumberOfWeldSeams;
			// Effective area: the sum of length times thickness over the main and the two extra
			// segments, times cos 45 degrees (about 0.7071). For example, a 6 thick, 100 long main
			// weld with no extra segments gives 600 x 0.7071 ≈ 424.3.
			double dfA = (m_dfWeldThickness * m_dfWeldLength + m_dfWeldLengthAdditional * m_dfWeldThicknessAdditional + m_dfWeldLengthAdditional2 * m_dfWeldThicknessAdditional2) * Math.Cos(Math.PI / 4);
			double dfNomStress = 0.6 * m_dfFEXX;
			m_Report.AddSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);

			if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldStrengthBracing2"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldStrengthBracing2Vals"],
							P, dfPhi, m_nNumberOfIdenticalConnObjsAdditional, m_nNumberOfIdenticalConnObjs, nW, dfA, dfNomStress), ParagraphStatus.Normal);
				// Capacity is phi times both identical-object counts, the seam count, the area and
				// the nominal stress. NumberOfIdenticalConnObjsAdditional defaults to 0, so this
				// capacity is 0 unless that property is set.
				nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * m_nNumberOfIdenticalConnObjsAdditional * m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldStrengthBracing2"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldStrengthBracing2Vals"],
						P, m_nNumberOfIdenticalConnObjsAdditional, m_nNumberOfIdenticalConnObjs, nW, dfA, dfNomStress, dfOmega), ParagraphStatus.Normal);
				// The non-LRFD form uses the same product without phi and divides it by omega 2.0.
				nret |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjsAdditional * m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress / dfOmega);
			}

			// Pass 0 writes the gusset subsection and pass 1 the brace subsection; the pass index
			// also selects the matching thickness and tensile strength, so both arrays need two
			// entries.
			for (int i = 0; i < 2; i++)
			{
				if (i == 1)
				{
					i = 1;
					m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck_Brace"]);
				}
				else
				{
					m_Report.AddSubSection(Prompts.Instance["JCheck_WeldStrengthCheck_Gusset"]);
				}
				if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
				{
					m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldStrengthBracing"]);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldStrengthBracingVals"],
								P, dfPhi, m_ConnObjTensileStrength[i], m_ConnObjsThicknesses[i], m_dfWeldLength, m_dfWeldLengthAdditional), ParagraphStatus.Normal);
					// Base-metal capacity: phi x 0.6 x tensile strength x thickness x (main plus
					// first extra weld length). The second extra length is not part of this sum.
					nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * 0.6 * m_ConnObjTensileStrength[i] * m_ConnObjsThicknesses[i] * (m_dfWeldLength + m_dfWeldLengthAdditional));
				}
				else
				{
					m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldStrengthBracing"]);

					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldStrengthBracingVals"],
							P, m_ConnObjTensileStrength[i], m_ConnObjsThicknesses[i], m_dfWeldLength, m_dfWeldLengthAdditional, dfOmega), ParagraphStatus.Normal);
					nret |= m_Report.Inequality1_GR("Inequality_Force", P, 0.6 * m_ConnObjTensileStrength[i] * m_ConnObjsThicknesses[i] * (m_dfWeldLength + m_dfWeldLengthAdditional) / dfOmega);
				}

			}

			return nret;
		}

		/// <summary>
		/// Checks the weld group's capacity against P. It chooses among eight formula variants from
		/// three flags: column flange (prompt texts only), whether the thickness-limited reduction
		/// applies, and single-object mode. Each variant is then written in an LRFD or an omega
		/// form.
		/// </summary>
		public CheckState CheckWeldStrength(double P)
		{
			CheckState nret = CheckState.OK;
			double dfPhi = 0.75;
			double dfOmega = 2.0;
			int nW = m_nNumberOfWeldSeams;
			double dfA = (m_dfWeldThickness * m_dfWeldLength + m_dfWeldLengthAdditional * m_dfWeldThicknessAdditional + m_dfWeldLengthAdditional2 * m_dfWeldThicknessAdditional2) * Math.Cos(Math.PI / 4);
			double dfNomStress = 0.6 * m_dfFEXX;

			m_Report.AddSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);



			// Thickness factor for dfTerm: 2 for the five end-plate joint kinds, otherwise 1;
			// getMinThick4AdditionalWeldCheck applies the same rule.
			int nMinThick = 1;
			if (m_NAJoint == NAJoints.SingleSideEndPlate || m_NAJoint == NAJoints.DoubleSideEndPlate || m_NAJoint == NAJoints.FrontPlateSplice || m_NAJoint == NAJoints.GableWallEndPlate || m_NAJoint == NAJoints.MomentEndPlate)
				nMinThick = 2;

			double dfSR = m_ConnObjsThicknesses[1];
			// Plate thickness the weld strength needs: N x factor x weld thickness x 0.6FEXX x
			// cos45 / (0.6 x tensile[1]). With N=1, factor 2, thickness 6, FEXX 480 and tensile
			// 400 this is 2 x 6 x 288 x 0.7071 / 240 ≈ 10.18.
			double dfTerm = NumberOfIdenticalConnObjs * nMinThick * m_dfWeldThickness * dfNomStress * Math.Cos(Math.PI / 4) / (m_ConnObjTensileStrength[1] * 0.6);

			if (!m_bColumnFlangeSituation)
			{
				// The full weld capacity is used unless the additional check is on and the plate
				// at index 1 is thinner than dfTerm. Utils.Equals counts a near-equal plate as
				// thick enough.
				if (!m_bDoAdditionalWeldCheck || ((m_bDoAdditionalWeldCheck && (dfSR > dfTerm || JointDesignUtils.Utils.Equals(dfSR, dfTerm)))))
				{
					if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals"],
									P, dfPhi, nW, dfA, dfNomStress, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							// Example: phi 0.75, N=1, two seams, dfA 424.3 and nominal stress 288
							// give a capacity of about 183,300 to compare with P.
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula1Obj"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals1Obj"],
										 P, dfPhi, dfA, dfNomStress), ParagraphStatus.Normal);
							// Single-object mode checks one weld area, leaving out the seam count
							// and the identical-object count.
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * dfA * dfNomStress);
						}
					}
					else
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals"],
									P, nW, dfA, dfNomStress, dfOmega, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress / dfOmega);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula1Obj"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals1Obj"],
										 P, dfA, dfNomStress, dfOmega), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfA * dfNomStress / dfOmega);
						}
				    }
				}
				else
				{

					// If the PXSSPL Web Thickness does not exceed terminal T, the weld shall be checked against the weld thickness and the plate web thickness
					if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula_Additional"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals_Additional"],
									 P, dfPhi, nW, dfA, dfNomStress, dfSR, dfTerm, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							// The reduced branch scales the same capacity by dfSR/dfTerm. With the
							// numbers above, a plate of 8 keeps 8/10.18 ≈ 79% of it.
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress * dfSR / dfTerm);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula_Additional1Obj"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals_Additional1Obj"],
									  P, dfPhi, dfA, dfNomStress, dfSR, dfTerm), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * dfA * dfNomStress * dfSR / dfTerm);
						}
					}
					else
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula_Additional"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals_Additional"],
									  P, nW, dfA, dfNomStress, dfOmega, dfSR, dfTerm, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress / dfOmega * dfSR / dfTerm);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula_Additional1Obj"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals_Additional1Obj"],
									  P, dfA, dfNomStress, dfOmega, dfSR, dfTerm), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfA * dfNomStress / dfOmega * dfSR / dfTerm);
						}
					}
				}
			}
			else
			{
				// From here the column-flange branch repeats the same conditions and formulas,
				// changing only the _CF prompt keys used for the formula text.
				if (!m_bDoAdditionalWeldCheck || ((m_bDoAdditionalWeldCheck && (dfSR > dfTerm || JointDesignUtils.Utils.Equals(dfSR, dfTerm)))))
				{
					if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals"],
									P, dfPhi, nW, dfA, dfNomStress, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula1Obj_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals1Obj"],
										 P, dfPhi, dfA, dfNomStress), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * dfA * dfNomStress);
						}
					}
					else
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals"],
									P, nW, dfA, dfNomStress, dfOmega, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress / dfOmega);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula1Obj_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals1Obj"],
										 P, dfA, dfNomStress, dfOmega), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfA * dfNomStress / dfOmega);
						}
					}
				}
				else
				{

					// If the PXSSPL Web Thickness does not exceed terminal T, the weld shall be checked against the weld thickness and the plate web thickness
					if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula_Additional_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals_Additional"],
									 P, dfPhi, nW, dfA, dfNomStress, dfSR, dfTerm, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress * dfSR / dfTerm);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_WeldCheckFormula_Additional1Obj_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_WeldCheckFormulaVals_Additional1Obj"],
									  P, dfPhi, dfA, dfNomStress, dfSR, dfTerm), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfPhi * dfA * dfNomStress * dfSR / dfTerm);
						}
					}
					else
					{
						if (!m_bStrengthCheck1Obj)
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula_Additional_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals_Additional"],
									  P, nW, dfA, dfNomStress, dfOmega, dfSR, dfTerm, m_nNumberOfIdenticalConnObjs), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, m_nNumberOfIdenticalConnObjs * nW * dfA * dfNomStress / dfOmega * dfSR / dfTerm);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_WeldCheckFormula_Additional1Obj_CF"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_WeldCheckFormulaVals_Additional1Obj"],
									  P, dfA, dfNomStress, dfOmega, dfSR, dfTerm), ParagraphStatus.Normal);
							nret |= m_Report.Inequality1_GR("Inequality_Force", P, dfA * dfNomStress / dfOmega * dfSR / dfTerm);
						}
					}
				}
			}

			return nret;
		}

		/// <summary>
		/// Thickness of the first extra weld segment; it counts toward dfA only together with
		/// WeldLengthAdditional.
		/// </summary>
		public double WeldThicknessAdditional
		{
			set
			{
				this.m_dfWeldThicknessAdditional = value;
			}
			get
			{
				return this.m_dfWeldThicknessAdditional;
			}
		}

		/// <summary>
		/// Length of the first extra segment; besides counting toward dfA, it is the only extra
		/// length added to the base-metal length in the bracing check.
		/// </summary>
		public double WeldLengthAdditional
		{
			set
			{
				this.m_dfWeldLengthAdditional = value;
			}
			get
			{
				return this.m_dfWeldLengthAdditional;
			}
		}

		/// <summary>
		/// The second extra segment counts only toward the effective area dfA.
		/// </summary>
		public double WeldThicknessAdditional2
		{
			set
			{
				this.m_dfWeldThicknessAdditional2 = value;
			}
			get
			{
				return this.m_dfWeldThicknessAdditional2;
			}
		}

		public double WeldLengthAdditional2
		{
			set
			{
				this.m_dfWeldLengthAdditional2 = value;
			}
			get
			{
				return this.m_dfWeldLengthAdditional2;
			}
		}

		public bool ColumnFlangeSituation
		{
			set
			{
				this.m_bColumnFlangeSituation = value;
			}
			get
			{
				return this.m_bColumnFlangeSituation;
			}
		}

		/// <summary>
		/// Elastic check for an eccentric load: direct stresses P and V over seams x thickness x
		/// length, plus the torsional terms V x e x cy and V x e x cx over seams x Ip. The axial
		/// and shear parts are summed separately, then combined as the square root of their
		/// squares. Ip defaults to 0, so it must be set first, or the torsional terms become
		/// infinite or not-a-number.
		/// </summary>
		public CheckState CheckWeldStrength_ElasticMethod(double P, double V)
		{
			CheckState nret = CheckState.OK;
			m_Report.AddSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);

			double dfPhi = 0.75;
			double dfOmega = 2.0;
			double dfNomStress = 0.6 * m_dfFEXX;

			double dfAxialStress = P / (m_nNumberOfWeldSeams * m_dfWeldThickness * m_dfWeldLength);
			double dfAxial_Torsional_Stress = V * e * cy / (m_nNumberOfWeldSeams * Ip);
			double dfShearStress = V / (m_nNumberOfWeldSeams * m_dfWeldThickness * m_dfWeldLength);
			double dfShear_Torsional_Stress = V * e * cx / (m_nNumberOfWeldSeams * Ip);
			// Each component pair is summed before squaring, which takes both parts as acting in
			// the same direction.
			double dfRStress = Math.Pow(Math.Pow(dfAxialStress + dfAxial_Torsional_Stress, 2) + Math.Pow(dfShearStress + dfShear_Torsional_Stress, 2), .5);


			m_Report.AddParagraph(Prompts.Instance["JCheck_ElasticWeldNominalStressFormula"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElasticWeldNominalStressFormulaVals"], dfRStress, dfAxialStress, dfAxial_Torsional_Stress, dfShearStress, dfShear_Torsional_Stress), ParagraphStatus.Normal);

			if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ElasticWeldCheckFormula"]);

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ElasticWeldCheckFormulaVals"], dfRStress, dfPhi, dfNomStress), ParagraphStatus.Normal);
				// The resultant stress is compared with phi x 0.6FEXX, or with 0.6FEXX / 2.0 in
				// the non-LRFD branch.
				nret |= m_Report.Inequality1_GR("Inequality_Stress", dfRStress, dfPhi * dfNomStress);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ElasticWeldCheckFormula"]);

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ElasticWeldCheckFormulaVals"], dfRStress, dfNomStress, dfOmega), ParagraphStatus.Normal);
				nret |= m_Report.Inequality1_GR("Inequality_Stress", dfRStress, dfNomStress / dfOmega);
			}

			return nret;
		}

		/// <summary>
		/// Elastic check for a bracing weld under a horizontal force, a vertical force and a
		/// moment. The horizontal and moment stresses add in one direction and combine with the
		/// vertical stress as the square root of their squares. Unlike the direct stresses in the
		/// other elastic check, every term here is also divided by the identical-object count.
		/// </summary>
		public CheckState CheckWeldStrength_ElasticMethod_Bracing(double H, double V, double M)
		{
			CheckState nret = CheckState.OK;
			m_Report.AddSection(Prompts.Instance["JCheck_WeldStrengthCheck"]);

			double dfPhi = 0.75;
			double dfOmega = 2.0;
			double dfNomStress = 0.6 * m_dfFEXX;
			// Section moment of a single weld line about its mid-length: thickness x length cubed
			// / 12. Thickness 6 and length 100 give 500,000.
			double dfIweld = m_dfWeldThickness * Math.Pow(m_dfWeldLength, 3) / 12;

			double dfHshear = H / (m_nNumberOfIdenticalConnObjs * m_nNumberOfWeldSeams * m_dfWeldLength * m_dfWeldThickness);
			double dfVshear = V / (m_nNumberOfIdenticalConnObjs * m_nNumberOfWeldSeams * m_dfWeldLength * m_dfWeldThickness);
			// Bending stress at the weld end (half the length from the middle), with M scaled by
			// 1000. With the numbers above, N=1, two seams and M=1: 1000 / 1,000,000 x 50 = 0.05.
			double dfMshear = 1000 * M / (m_nNumberOfIdenticalConnObjs * m_nNumberOfWeldSeams * dfIweld) * 0.5 * m_dfWeldLength;

			double dfRshear = Math.Pow(Math.Pow(dfHshear + dfMshear, 2) + Math.Pow(dfVshear, 2), .5);


			m_Report.AddParagraph(Prompts.Instance["JCheck_ElasticWeldNominalStressFormula2"] + " " + Prompts.Instance["Ref_JCheck_WeldStrengthCheck"]);

			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElasticWeldNominalStressFormulaVals2"], dfRshear, dfHshear, dfMshear, dfVshear), ParagraphStatus.Normal);

			if (m_CheckStandard == JointDesignUtils.NAStandard.LRFD)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_LRFD_ElasticWeldCheckFormula"]);

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LRFD_ElasticWeldCheckFormulaVals"], dfRshear, dfPhi, dfNomStress), ParagraphStatus.Normal);
				nret |= m_Report.Inequality1_GR("Inequality_Stress", dfRshear, dfPhi * dfNomStress);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_ASD_ElasticWeldCheckFormula"]);

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ASD_ElasticWeldCheckFormulaVals"], dfRshear, dfNomStress, dfOmega), ParagraphStatus.Normal);
				nret |= m_Report.Inequality1_GR("Inequality_Stress", dfRshear, dfNomStress / dfOmega);
			}

			return nret;
		}

		/// <summary>
		/// The cx, cy, Ip and e properties feed only the torsional terms of
		/// CheckWeldStrength_ElasticMethod.
		/// </summary>
		public double cx
		{
			set
			{
				m_dfRadialDistanceOnX = value;
			}
			get
			{
				return m_dfRadialDistanceOnX;
			}
		}

		public double cy
		{
			set
			{
				m_dfRadialDistanceOnY = value;
			}
			get
			{
				return m_dfRadialDistanceOnY;
			}
		}

		public double Ip
		{
			set
			{
				m_dfPolarMoment = value;
			}
			get
			{
				return m_dfPolarMoment;
			}
		}
		
		public double e
		{
			set
			{
				m_dfWeldEccentricity = value;
			}
			get
			{
				return m_dfWeldEccentricity;
			}
		}

		/// <summary>
		/// Multiplies the capacity of the multi-object formulas and also enters dfTerm, so raising
		/// it raises the plate thickness needed to avoid the reduction.
		/// </summary>
		public int NumberOfIdenticalConnObjs
		{
			set
			{
				this.m_nNumberOfIdenticalConnObjs = value;
			}
			get
			{
				return this.m_nNumberOfIdenticalConnObjs;
			}
		}

		public int NumberOfIdenticalConnObjsAdditional
		{
			set
			{
				m_nNumberOfIdenticalConnObjsAdditional = value;
			}
			get
			{
				return m_nNumberOfIdenticalConnObjsAdditional;
			}
		}

		/// <summary>
		/// Set to false before Check to leave out the maximum size section and its inequality.
		/// </summary>
		public bool doCheckMaxWeldSize
		{
			set
			{
				m_bCheckMaxWeldSize = value;
			}
			get
			{
				return m_bCheckMaxWeldSize;
			}
		}

		/// <summary>
		/// Switches the general strength check to its single-object formulas.
		/// </summary>
		public bool StrengthCheck1Obj
		{
			set
			{
				m_bStrengthCheck1Obj = value;
			}
			get
			{
				return m_bStrengthCheck1Obj;
			}
		}

		public int CheckOnWeb
		{
			set
			{
				m_nCheckOnWeb = value;
			}
			get
			{
				return m_nCheckOnWeb;
			}
		}

		/// <summary>
		/// Formats report values through the unit-aware string built in the constructor.
		/// </summary>
		private JointDesignUtils.UnitFormattableString GenericString
		{
			get
			{
				return m_UnitFormattableString;
			}
		}

		/// <summary>
		/// Returns 2 for the five end-plate joint kinds and 1 otherwise; this is the same factor
		/// computed inline in CheckWeldStrength.
		/// </summary>
		private int getMinThick4AdditionalWeldCheck()
		{
			int nMinThick = 1;
			if (m_NAJoint == NAJoints.SingleSideEndPlate || m_NAJoint == NAJoints.DoubleSideEndPlate || m_NAJoint == NAJoints.FrontPlateSplice || m_NAJoint == NAJoints.GableWallEndPlate || m_NAJoint == NAJoints.MomentEndPlate)
				nMinThick = 2;

			return nMinThick;

		}
	}

    /// <summary>
    /// Holds a weld's thickness, which starts at 0.0, and a name, which stays null until set.
    /// </summary>
    public class WeldInfo
    {
        public WeldInfo()
        {
		  m_dThickness = 0.0;
        }

        public double Thickness
        {
            set
            {
                this.m_dThickness = value;
            }
            get
            {
                return this.m_dThickness;
            }
        }

		public string Name
		{
			set
			{
				m_sName = value;
			}
			get
			{
				return m_sName;
			}
		}
		private double m_dThickness;
        private string m_sName;

    }

}
