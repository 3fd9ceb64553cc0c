/*
 * Sizes and lays out the bolt groups of a bracing-to-plate joint. presizeBoltsOnBasePlate builds
 * the base-plate bolt pattern and checks it. It steps the bolt diameter up through the available
 * sizes until both bolt checks pass, and writes the chosen diameter back to the joint and to the
 * filler data. computeBoltData4ColumnFlange_BeamSituation splits the bolt rows into a moment group
 * and a shear group for the moment check. getBoltPatternOnColumn_PlateConnection derives row and
 * column spacings, plate offsets and hole sizes from the layout options in JointFillerData.
 */
using System;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
	public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
	{
		#region private methods

		/// <summary>
		/// Returns the combined status of the last check run. fillerData.dMemberBoltsDiameter and
		/// the joint's "MemberBoltsDiameter" parameter end up at the first passing diameter, or
		/// back at the starting diameter if none passes. BoltPattern and the two offsets are
		/// rebuilt by the layout call on each attempt.
		/// </summary>
		private eJointStatus presizeBoltsOnBasePlate(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern,
												ref double dLeftOffset, ref double dRightOffset, bool bEndPlate, int nTorsorsIndex)
		{
			// Both statuses start as OK and are built up with bitwise OR, so a CHECK result from
			// any one check sticks.
			eJointStatus Status = 0;
			eJointStatus InitialStatus = 0;

			// Get bolt geometries

			string BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
			string BoltGroup = (string)Utils.getJointParameter(m_joint, "MemberBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
			string BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
			// Kept so the starting diameter can be restored if no larger diameter passes.
			double dMSIZE = fillerData.dMemberBoltsDiameter;
			double dBMSIZE = 0;

			// Compose the materials
			double[] dPlThOrTWForMaterials = new double[2];
			// Index 0 is the connected plate or angle, index 1 is the base member; the thickness
			// array uses the same order.
			double[] dPlFuForMaterials = new double[2];
			dPlFuForMaterials[0] = (bEndPlate == true) ? m_PlateMaterial.Fu : m_AngleMaterial.Fu;
			dPlFuForMaterials[1] = m_BasePlateMaterial.Fu;
			bool bRotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[2] as IBeam, out bRotated, true);

			// For angles this is still 0 here; the real angle thickness comes from the layout call
			// inside the loop.
			dPlThOrTWForMaterials[0] = (bEndPlate == true) ? fillerData.dThicknessPWBM2 : dBMSIZE;

			// A plate base member gives its thickness directly. A beam gives its flange or its web
			// thickness, depending on whether it is rotated relative to the brace.
			if (m_joint.InputObjects[1].IsKindOf(eClassType.kPlateClassType))
				dPlThOrTWForMaterials[1] = (m_joint.InputObjects[1] as IPlate).Thickness;
			else
			{
				bool bborRotated;
				Utils.isMainBeamRotated(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[2] as IBeam, out bborRotated, true);
				if (!bborRotated)
					dPlThOrTWForMaterials[1] = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.kFlange);
				else
					dPlThOrTWForMaterials[1] = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWeb);
			}

			// bCheck turns false when getNextAvailableBoltDiameter reports no further size, which
			// ends the loop even if the checks still fail.
			bool bCheck = true;
			// Every attempt writes into this scratch report, so Report receives only the final
			// attempt's chapter and capacities.
			JointDesignReport TempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
			TempReport.Name = Prompts.Instance["CurrentReport"];
			TempReport.AddLoadCase("");

			// first apply the beams minimum bolts standards and check connection
			//while connection bolts diameter is less than minimum or connection bolts are not conform try ( all bolts values from the database

			while (Status != eJointStatus.eJointStatus_OK && bCheck)
			{
				// A new chapter is added on each attempt; only the last one is copied out at the
				// end.
				TempReport.AddChapter(Prompts.Instance["JCheck_BasePlConnection"]);
				TempReport.ConnectionCapacity.resetValues();
				if (bEndPlate)
					getBoltPatternOnBasePlate_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);
				else
					getBoltPatternOnBasePlate_AngleConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset, out dBMSIZE);

				// Refreshed after the layout call because the angle variant returns its thickness
				// through dBMSIZE.
				dPlThOrTWForMaterials[0] = (bEndPlate == true) ? fillerData.dThicknessPWBM2 : dBMSIZE;

				// compute variables for BoltStrengthCheck_MomentEndPlate
				double dfDistBtwWeightCenters;
				computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts);

				// Create the bolt check object performed on base plate
				BoltStrengthCheck_MomentEndPlate BoltCheckingOnBasePlate = new BoltStrengthCheck_MomentEndPlate(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem,
																										BoltPattern, dPlThOrTWForMaterials, dfDistBtwWeightCenters, nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, 0, !bRotated);

				// Create the bolt check performed on connecting objects - base plate and angles (stiffeners) - with BoltCheckingOnAdditionalObject = true
				BoltStrengthCheck BoltCheckingOnConnObjs = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, BoltPattern,
																							  dPlFuForMaterials, dPlThOrTWForMaterials, true, 0);

				// These property values are read again from the joint parameters on each pass
				// rather than taken from the locals fetched above.
				BoltCheckingOnBasePlate.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
				BoltCheckingOnBasePlate.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
				BoltCheckingOnBasePlate.SecBeamWidth = (m_joint.InputObjects[2] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWidth);
				BoltCheckingOnBasePlate.BoltHorizontalRightOffset[1] = dRightOffset;
				BoltCheckingOnBasePlate.BoltHorizontalLeftOffset[1] = dLeftOffset;

				// NumberOfIdenticalConnObjs becomes 2 only for the angle connection when
				// nNumberOfAnglesC_BB_BW_WB_M2 is 0; the end plate always uses 1.
				BoltCheckingOnConnObjs.BoltCheckingOnAdditionalObject = true;
				if (bEndPlate)
					BoltCheckingOnConnObjs.NumberOfIdenticalConnObjs = 1;
				else
					BoltCheckingOnConnObjs.NumberOfIdenticalConnObjs = (fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0) ? 2 : 1;

				BoltCheckingOnConnObjs.BoltVerticalTopOffset[0] = 0;
				BoltCheckingOnConnObjs.BoltVerticalTopOffset[1] = 0;
				BoltCheckingOnConnObjs.BoltHorizontalLeftOffset[0] = 0;
				BoltCheckingOnConnObjs.BoltHorizontalLeftOffset[1] = 0;
				BoltCheckingOnConnObjs.ThreadCondition = m_BoltThreadCondition;
				BoltCheckingOnConnObjs.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
				BoltCheckingOnConnObjs.BoltMaterial = BoltMaterial;
				BoltCheckingOnConnObjs.BoltsOnBasePlate = true;

				// The geometric conditions are checked first, and InitialStatus takes their
				// result. The two strength checks for the load case at nTorsorsIndex are then ORed
				// into Status.
				Status = (BoltCheckingOnConnObjs.VerifyConditions() == 0) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				InitialStatus = Status;
				Status |= (BoltCheckingOnBasePlate.Check(m_dMb[nTorsorsIndex], m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == 0) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				Status |= (BoltCheckingOnConnObjs.BoltBearingVerification(m_dHb[nTorsorsIndex], 0, m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == 0) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				// InitialStatus ends up equal to Status, because Status already contains the
				// condition result.
				InitialStatus |= Status;

				if (Status != eJointStatus.eJointStatus_OK)
				{
					// fillerData.dMemberBoltsDiameter is updated each pass, so each failure asks
					// for the size after the last one tried, not after the original.
					double dMSIZEInitial = fillerData.dMemberBoltsDiameter;
					BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(BoltStandard, BoltGroup, BoltMaterial, dMSIZEInitial, out bCheck);
					// The new size is written to the joint before the next pass, because the
					// layout methods read the diameter from fillerData.
					m_joint.SetJointParam(BoltPattern.BoltDiameter, "MemberBoltsDiameter");
					fillerData.dMemberBoltsDiameter = BoltPattern.BoltDiameter;
				}
			}

			// return status result, with all calculus for the initial bolts diameter
			if (Status != eJointStatus.eJointStatus_OK)
			{
				// No size passed, so the original diameter is restored. The whole check is then
				// rerun once so that the report and the returned status describe that diameter.
				m_joint.SetJointParam(dMSIZE, "MemberBoltsDiameter");
				fillerData.dMemberBoltsDiameter = dMSIZE;

				TempReport.AddChapter(Prompts.Instance["JCheck_BasePlConnection"]);
				TempReport.ConnectionCapacity.resetValues();
				if (bEndPlate)
					getBoltPatternOnBasePlate_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);
				else
					getBoltPatternOnBasePlate_AngleConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset, out dBMSIZE);

				dPlThOrTWForMaterials[0] = (bEndPlate == true) ? fillerData.dThicknessPWBM2 : dBMSIZE;

				// compute variables for BoltStrengthCheck_MomentEndPlate
				double dfDistBtwWeightCenters;
				computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts);

				// Create the bolt check object performed on base plate
				BoltStrengthCheck_MomentEndPlate BoltCheckingOnBasePlate = new BoltStrengthCheck_MomentEndPlate(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem,
																									   BoltPattern, dPlThOrTWForMaterials, dfDistBtwWeightCenters, nNumberOfMomentCapableBolts, nNumberOfShearCapableBolts, 0, !bRotated);

				// Create the bolt check performed on connecting objects - base plate and angles (stiffeners) - with BoltCheckingOnAdditionalObject = true
				BoltStrengthCheck BoltCheckingOnConnObjs = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), TempReport, m_NAStandard, m_DesignSystem, BoltPattern,
																							  dPlFuForMaterials, dPlThOrTWForMaterials, true, 0.0);

				BoltCheckingOnBasePlate.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
				BoltCheckingOnBasePlate.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
				BoltCheckingOnBasePlate.SecBeamWidth = (m_joint.InputObjects[2] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWidth);
				BoltCheckingOnBasePlate.BoltHorizontalRightOffset[1] = dRightOffset;
				BoltCheckingOnBasePlate.BoltHorizontalLeftOffset[1] = dLeftOffset;

				BoltCheckingOnConnObjs.BoltCheckingOnAdditionalObject = true;
				if (bEndPlate)
					BoltCheckingOnConnObjs.NumberOfIdenticalConnObjs = 1;
				else
					BoltCheckingOnConnObjs.NumberOfIdenticalConnObjs = (fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0) ? 2 : 1;

				BoltCheckingOnConnObjs.BoltVerticalTopOffset[0] = 0;
				BoltCheckingOnConnObjs.BoltVerticalTopOffset[1] = 0;
				BoltCheckingOnConnObjs.BoltHorizontalLeftOffset[0] = 0;
				BoltCheckingOnConnObjs.BoltHorizontalLeftOffset[1] = 0;
				BoltCheckingOnConnObjs.ThreadCondition = m_BoltThreadCondition;
				BoltCheckingOnConnObjs.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
				BoltCheckingOnConnObjs.BoltMaterial = BoltMaterial;
				BoltCheckingOnConnObjs.BoltsOnBasePlate = true;

				Status = (BoltCheckingOnConnObjs.VerifyConditions() == 0) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				InitialStatus = Status;
				Status |= (BoltCheckingOnBasePlate.Check(m_dMb[nTorsorsIndex], m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == 0) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				Status |= (BoltCheckingOnConnObjs.BoltBearingVerification(m_dHb[nTorsorsIndex], 0, m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == 0) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
				InitialStatus |= Status;
			}
			else
			{
				// Success: the passing diameter is written to the filler data and to the joint
				// parameter.
				fillerData.dMemberBoltsDiameter = BoltPattern.BoltDiameter;
				m_joint.SetJointParam(fillerData.dMemberBoltsDiameter, "MemberBoltsDiameter");
			}

			// at last update report values
			Report.ConnectionCapacity.setNecessaryValuesFrom(TempReport.ConnectionCapacity);
			// A chapter is appended and then overwritten with the final chapter of the scratch
			// report, so only one base-plate chapter is added per call.
			Report.AddChapter(Prompts.Instance["JCheck_BasePlConnection"]);
			Report.Chapter[Report.Chapter.Length - 1] = TempReport.Chapter[TempReport.Chapter.Length - 1];
			return InitialStatus;
		}

		/// <summary>
		/// Splits the rows of a two-column pattern at the centroid of the row group. It returns the
		/// distance between the centroid of the rows on one side and the centroid of the rows on
		/// the other side. Example with 4 rows at 75: the centroid is 112.5 from the first row and
		/// the groups are rows 1–2 and 3–4. The group centroids sit 37.5 in from each end, so the
		/// distance is 225 − 37.5 − 37.5 = 150, with 4 moment bolts and 4 shear bolts.
		/// </summary>
		internal static void computeBoltData4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern, out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts)
		{
			dfDistBtwWeightCenters = 0;
			nNumberOfMomentCapableBolts = 0;
			nNumberOfShearCapableBolts = 0;
			// Scratch buffer of row spacings; a fixed 20 entries.
			double[] amount = new double[20];

			// nHeightNr is the number of rows. The loop below copies only the spacings between
			// rows, so dfTotalHeight is the first-to-last row distance and excludes the edge
			// distances.
			int nHeightNr = BoltPattern.IntermedDistRows.Length - 1;
			double dfTotalHeight = 0;
			for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
			{
				amount[i - 1] = BoltPattern.IntermedDistRows[i];
				dfTotalHeight += BoltPattern.IntermedDistRows[i];
			}

			double dfTemp1 = 0,
				   dfTemp2 = 0;
			// Each pass adds the cumulative distance of the next row from the first row. Dividing
			// by the row count gives the centroid's distance from the first row.
			for (int i = 0; i < nHeightNr - 1; i++)
			{
				dfTemp1 += amount[i] + dfTemp2;
				dfTemp2 += amount[i];
			}

			dfTemp1 /= nHeightNr;

			double dfTemp1_Interm = 0,
				   dfTemp1_Old = 0;
			bool bGoodResult = false;
			dfTemp2 = 0;
			// Walks the rows from the first one until the cumulative distance reaches the
			// centroid. The rows before that point form the moment group, and dfTemp1_Interm keeps
			// the sum of their distances.
			for (int i = 0; i < nHeightNr - 1; i++)
			{
				dfTemp1_Old = dfTemp1_Interm;
				dfTemp1_Interm += amount[i] + dfTemp2;
				dfTemp2 += amount[i];

				if (dfTemp2 > dfTemp1 || Utils.Equals(dfTemp2, dfTemp1))
				{
					dfTemp1_Interm = dfTemp1_Old;
					nNumberOfMomentCapableBolts = i + 1;
					// A row lying exactly on the centroid belongs to neither group. Example with 3
					// rows at 75: the middle row is at 75 = centroid, giving 1 moment row, 1 shear
					// row and a distance of 150.
					if (Utils.Equals(dfTemp2, dfTemp1))
						bGoodResult = true;
					break;
				}
			}

			// Turns the summed distances into the moment group's centroid, measured from the first
			// row.
			dfTemp1_Interm /= nNumberOfMomentCapableBolts;

			double dfTemp2_Interm = 0,
				   dfTemp3 = 0;
			dfTemp2 = 0;
			nNumberOfShearCapableBolts = nHeightNr - nNumberOfMomentCapableBolts;

			if (bGoodResult)
				--nNumberOfShearCapableBolts;

			// Sums the distances of the shear-group rows measured back from the last row, walking
			// the spacings from the far end.
			for (int i = nHeightNr - 2; i >= nNumberOfShearCapableBolts + (bGoodResult ? 1 : 0); i--)
			{
				dfTemp2_Interm += amount[i] + dfTemp3;
				dfTemp3 += amount[i];
			}

			dfTemp2_Interm /= nNumberOfShearCapableBolts;

			// Total height minus each group's centroid offset from its own end gives the distance
			// between the two group centroids.
			dfDistBtwWeightCenters = dfTotalHeight - dfTemp1_Interm - dfTemp2_Interm;
			// Row counts become bolt counts for the two bolt columns.
			nNumberOfMomentCapableBolts *= 2;
			nNumberOfShearCapableBolts *= 2;
		}

		/// <summary>
		/// Builds a two-column pattern for the plate-to-column side. When bIncreaseNumberOfRows is
		/// set, it first adds one row and saves the new count to the joint. Row and column spacings
		/// include the edge distances at both ends.
		/// </summary>
		private void getBoltPatternOnColumn_PlateConnection(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows,
														  out double dLeftOffset, out double dRightOffset)
		{
			//Input parameters
			dLeftOffset = 0;
			dRightOffset = 0;

			if (bIncreaseNumberOfRows)
			{
				fillerData.nNumberOfBoltsPBM1++;
				m_joint.SetJointParam(fillerData.nNumberOfBoltsPBM1, "NumberOfBoltsPBM1");
			}

			BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBoltsPBM1, 2, fillerData.dMemberBoltsDiameter, 2);
			double dfHeight = 0;
			// nHeightLayoutPWBM1 selects the plate height: 0 is the gusset height, 1 is a given
			// height, 2 is the gusset height plus both offsets, and anything else is built from
			// the bolt edge and spacing values.
			if (fillerData.nHeightLayoutPWBM1 == 0)//gusset height
				dfHeight = m_dGussetHeight;
			else if (fillerData.nHeightLayoutPWBM1 == 1)//other height
				dfHeight = fillerData.dHeightPWBM1;
			else if (fillerData.nHeightLayoutPWBM1 == 2)//gusset height with offset1 and offset2
				dfHeight = m_dGussetHeight + fillerData.dHeightOffset1PWBM1 + fillerData.dHeightOffset2PWBM1;
			else //manual definition
				dfHeight = fillerData.dEdgeDistance3PBM1 + fillerData.dEdgeDistance4PBM1 + (fillerData.nNumberOfBoltsPBM1 - 1) * fillerData.dIntermediateDistancePBM1;

			double dfTemp = 0;
			// Except in the manual layout, the first row is pushed down by dOffset2PBM1 on top of
			// the top edge distance.
			if (fillerData.nHeightLayoutPWBM1 != 3)//gusset height, gusset height with offsetes and other height
			{
				dfTemp = dfTemp + fillerData.dEdgeDistance3PBM1 + fillerData.dOffset2PBM1;
				BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3PBM1 + fillerData.dOffset2PBM1;
			}
			else //manual
			{
				dfTemp = dfTemp + fillerData.dEdgeDistance3PBM1;
				BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3PBM1;
			}

			// compute row distances
			for (int i = 1; i < fillerData.nNumberOfBoltsPBM1; i++)
			{
				dfTemp += fillerData.dIntermediateDistancePBM1;
				BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistancePBM1;
			}
			// The last entry absorbs whatever height is left. Example: height 300, top 40 and 3
			// rows at 75 give 40 + 150 = 190, so the last entry is 110. In the manual layout it
			// equals dEdgeDistance4PBM1.
			BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsPBM1] = dfHeight - dfTemp;

			// compute column distances
			double dfWidth = 0;
			double dfGaugeLine;
			bool bRotated = false;
			Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[2] as IBeam, out bRotated, true);
			// The member's flange width is used, or its profile height when it is rotated relative
			// to the brace.
			if (!bRotated)
				dfWidth = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWidth);
			else
				dfWidth = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kProfHeight);

			double dfSecondBeamWidth = 0;
			// The gauge comes from the member's standard gauge lines when nBoltsOnGaugeLinePBM1 is
			// 1, otherwise from the entered gauge.
			if (fillerData.nBoltsOnGaugeLinePBM1 == 1)
				Utils.GetGaugeLinesDist(m_joint.InputObjects[0] as IBeam, out dfGaugeLine, false);
			else
				dfGaugeLine = fillerData.dGaugePBM1;

			// Columns are edge, gauge, edge, centred on the plate width and shifted sideways by
			// dOffset1PBM1. Example: width 200, gauge 100 and offset 10 give 60, 100, 40.
			if (fillerData.nWidthLayoutPWBM1 == 0)//profile width
			{
				dfSecondBeamWidth = dfWidth;
				BoltPattern.IntermedDistCols[0] = (dfSecondBeamWidth - dfGaugeLine) / 2 + fillerData.dOffset1PBM1;
				BoltPattern.IntermedDistCols[1] = dfGaugeLine;
				BoltPattern.IntermedDistCols[2] = (dfSecondBeamWidth - dfGaugeLine) / 2 - fillerData.dOffset1PBM1;
			}
			else if (fillerData.nWidthLayoutPWBM1 == 1)//other width
			{
				dfSecondBeamWidth = fillerData.dWidthPWBM1;
				// A plate wider than the member overhangs equally on both sides.
				dLeftOffset = (dfSecondBeamWidth - dfWidth) / 2;
				dRightOffset = dLeftOffset;
				BoltPattern.IntermedDistCols[0] = (dfSecondBeamWidth - dfGaugeLine) / 2 + fillerData.dOffset1PBM1;
				BoltPattern.IntermedDistCols[1] = dfGaugeLine;
				BoltPattern.IntermedDistCols[2] = (dfSecondBeamWidth - dfGaugeLine) / 2 - fillerData.dOffset1PBM1;
			}
			else if (fillerData.nWidthLayoutPWBM1 == 2)//width with offset1 and offset2
			{
				// The plate is narrowed by both width offsets, which are returned as negative
				// overhangs.
				dfSecondBeamWidth = dfWidth - fillerData.dWidthOffset1PWBM1 - fillerData.dWidthOffset2PWBM1;
				dLeftOffset = -fillerData.dWidthOffset1PWBM1;
				dRightOffset = -fillerData.dWidthOffset2PWBM1;
				if (fillerData.nBoltLayoutPBM1 == 1)//gauge line on profile width
				{
					BoltPattern.IntermedDistCols[0] = (dfSecondBeamWidth - dfGaugeLine) / 2 + fillerData.dOffset1PBM1;
					BoltPattern.IntermedDistCols[1] = dfGaugeLine;
					BoltPattern.IntermedDistCols[2] = (dfSecondBeamWidth - dfGaugeLine) / 2 - fillerData.dOffset1PBM1;
				}
				else //gauge line on the width with offsets
				{
					// Here the gauge stays centred on the full member width, so each edge distance
					// loses its own width offset instead of half the combined reduction.
					BoltPattern.IntermedDistCols[0] = (dfWidth - dfGaugeLine) / 2 - fillerData.dWidthOffset1PWBM1 + fillerData.dOffset1PBM1;
					BoltPattern.IntermedDistCols[1] = dfGaugeLine;
					BoltPattern.IntermedDistCols[2] = (dfWidth - dfGaugeLine) / 2 - fillerData.dWidthOffset2PWBM1 - fillerData.dOffset1PBM1;
				}
			}
			else//manual definition
			{
				// In manual mode the plate width is the gauge plus both edge distances. The
				// overhang on each side is the entered edge minus the member's edge at that gauge.
				dfSecondBeamWidth = dfGaugeLine + fillerData.dEdgeDistance1PBM1 + fillerData.dEdgeDistance2PBM1;
				dLeftOffset = fillerData.dEdgeDistance1PBM1 - ((dfWidth - dfGaugeLine) / 2);
				dRightOffset = fillerData.dEdgeDistance2PBM1 - ((dfWidth - dfGaugeLine) / 2);
				BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1PBM1;
				BoltPattern.IntermedDistCols[1] = dfGaugeLine;
				BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2PBM1;
			}

			// Each hole is the bolt diameter plus this default tolerance, along any axis that is
			// not slotted.
			double dfHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
			// create hole
			for (int i = 0; i < 2; i++)
			{
				// adjust the hole geometry according to the standard type
				if ((((i == 0) && ((fillerData.nSlottedPartsMainC_M1 == (int)eSlottedType.kWeb) || (fillerData.nSlottedPartsMainC_M1 == (int)eSlottedType.kBothFlangeWeb))) ||
					((i == 1) && ((fillerData.nSlottedPartsMainC_M1 == (int)eSlottedType.kFlange) || (fillerData.nSlottedPartsMainC_M1 == (int)eSlottedType.kBothFlangeWeb))))) //sloted
				{
					// A horizontal slot takes the slot length and offset horizontally and keeps
					// the round-hole size vertically; a vertical slot swaps the two.
					if (fillerData.nSlotDirectionMainC_M1 == (int)eBoltSlotDirection.kHorizontal)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLengthMainC_M1;
						BoltPattern.Hole.VertLength[i] = fillerData.dMemberBoltsDiameter + dfHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffsetMainC_M1;
						BoltPattern.Hole.VertOffset[i] = 0.0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dMemberBoltsDiameter + dfHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSlotLengthMainC_M1;
						BoltPattern.Hole.HorizOffset[i] = 0.0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffsetMainC_M1;
					}
				}
				else // standard
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dMemberBoltsDiameter + dfHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dMemberBoltsDiameter + dfHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0.0;
					BoltPattern.Hole.VertOffset[i] = 0.0;
				}
			}
			dLeftOffset = 0;
			dRightOffset = 0;
		}
		#endregion
	}
}
