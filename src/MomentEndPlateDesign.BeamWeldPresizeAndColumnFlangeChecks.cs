/*
 * Sizes and checks a moment end plate joint between a beam and a column flange, and writes the
 * result into design reports. The beam-situation routine raises the web and flange weld sizes step
 * by step until a weld strength check passes, then stores the final sizes as joint parameters.
 * checkJoint4ColumnFlange_BeamSituation builds the main report and runs, for each load case, the
 * bolt, plate, weld and column checks in that order. The overall status is OK only while every
 * check passes. Profile slot 0 holds the column and slot 1 the beam, and all checks read the
 * shared per-case force arrays by the same index.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using JointDesignUtils;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DBAccess = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;


namespace NAJointDesign
{
    public partial class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
		#region check
		/// <summary>
		/// Perform checks for beam situation
		/// </summary>
        private eJointStatus presizeWeld4Beam_BeamSituation(JointDesignReport Report, int nTorsorsIndex)
		{
			eJointStatus bResult = eJointStatus.eJointStatus_UNKNOWN;

            double dWeldLength1, dWeldLength2, dWeldLength3;
            getWeldLengths(out dWeldLength1, out dWeldLength2, out dWeldLength3);

            // With an all-around weld the flange lengths are folded into the web length, so the
            // checks below see one seam of total length and zero additional lengths.
            if ((int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0) == 1)
            {
                dWeldLength1 += dWeldLength3 + dWeldLength2;
                dWeldLength3 = 0;
                dWeldLength2 = 0;
            }


            // The resultant is the root of the sum of squares, so with P = 3 and V = 4 the weld
            // force is 5.
            double dbForce = System.Math.Pow(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex], 0.5);

			double dbWeldThickOnWeb = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", m_dfDefaultWeldThickness);
			double dbWeldThickOnFlangeTop = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", m_dfDefaultWeldThickness);
			double dbWeldThickOnFlangeBottom = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeBottom", m_dfDefaultWeldThickness);

			// The user's sizes are kept here so they can be restored if no passing size is found.
			double dbWeldBU = dbWeldThickOnWeb;
			double dbWeldBU_TL = dbWeldThickOnFlangeTop;
			double dbWeldBU_BL = dbWeldThickOnFlangeBottom;



			int iNoSeams = 1; ///Only for front side
			// The two entries pair the end plate (thickness and Fu) with the beam web, which are
			// the two parts joined by the weld.
			double[] arUpperMem = new double[2];
			double[] arLowerUltimate = new double[2];
			arUpperMem[0] = m_dfPlateThickness;
			arUpperMem[1] = m_ProfilesData[1].tw;


            arLowerUltimate[0] = m_PlateMaterial.Fu;
            arLowerUltimate[1] = m_ProfilesData[1].Material.Fu;


			// The minimum size is the force divided by 0.6·FEXX·cos45°·length, with the resistance
			// factor applied for LRFD or the safety factor for ASD. For force 1000, FEXX 400 and
			// length 100, LRFD gives 1000 / (0.75·0.6·400·0.7071·100) ≈ 0.0786 and ASD gives 1000
			// / (0.6·400·0.7071·100 / 2) ≈ 0.118, so ASD is 1.5 times LRFD.
			double dbMinWeld = 0.0;	///AISC 14: J2.2.b and table J2.4
			if(m_NAStandard == NAStandard.LRFD)
			{
				 const double dbFactor = 0.75;
                // dWeldLength1 is the divisor, so a zero web weld length makes this division
                // produce an infinite or undefined size.
                dbMinWeld = dbForce / (dbFactor * iNoSeams * 0.6 * m_dfFEXX * System.Math.Cos(45.0 * System.Math.PI / 180.0) * dWeldLength1);
			}
			else
			{
				const double dbFactor = 2.0;
                dbMinWeld = dbForce / (iNoSeams * 0.6 * m_dfFEXX * System.Math.Cos(45.0 * System.Math.PI / 180.0) * dWeldLength1 / dbFactor);
			}

			// The three sizes are only raised to the minimum, never lowered, so a larger user size
			// is kept as the starting point.
			if(dbWeldThickOnWeb < dbMinWeld) 
				dbWeldThickOnWeb = dbMinWeld;
			if(dbWeldThickOnFlangeTop < dbMinWeld)
				dbWeldThickOnFlangeTop = dbMinWeld;
			if(dbWeldThickOnFlangeBottom < dbMinWeld)
				dbWeldThickOnFlangeBottom = dbMinWeld;

			// curReport collects every trial, and each pass appends a new chapter. Only its final
			// chapter reaches the caller's report.
			int nCnt = 0;
			JointDesignReport curReport =  new JointDesignReport(new UnitsManager(m_joint.Units));
			curReport.Name = Prompts.Instance["CurrentReport"];
			curReport.AddLoadCase("");
			// At most 10 passes run, so the sizes can grow by at most 10 steps in total before the
			// search gives up.
			while (bResult != eJointStatus.eJointStatus_OK && nCnt < 10)
			{
				curReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
				curReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), curReport, m_NAStandard, m_DesignSystem, dWeldLength1, dbWeldThickOnWeb, m_dfFEXX, iNoSeams, arUpperMem, arLowerUltimate, true);
				WeldChecking.WeldLengthAdditional = dWeldLength2;
				WeldChecking.WeldThicknessAdditional = dbWeldThickOnFlangeTop;
                WeldChecking.WeldLengthAdditional2 = dWeldLength3;
                WeldChecking.WeldThicknessAdditional2 = dbWeldThickOnFlangeBottom;
                WeldChecking.StrengthCheck1Obj = true;
				WeldChecking.doCheckMaxWeldSize = false;
                bResult = (WeldChecking.Check(dbForce) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

				if (bResult != eJointStatus.eJointStatus_OK)
				{ 
					// Failed passes alternate: an odd count enlarges both flange welds, and an
					// even count enlarges the web weld. With nCnt = 1 the flanges grow and the
					// loop continues; with nCnt = 2 the web grows. When both flange lengths are
					// zero, every failed pass enlarges the web instead.
					if (nCnt % 2 == 1)
					{
                        if (dWeldLength2 > 0.000001 || dWeldLength3 > 0.000001)
						{
                            if ((dWeldLength2 > 0 && !Utils.Equals(dWeldLength2, 0)) || (dWeldLength3 > 0 && !Utils.Equals(dWeldLength3, 0)))
							{
                                if (m_DesignSystem == DesignSystem.ELMetric)
                                {
                                    // Metric joints step by 1.0 and other design systems by 1.5875
                                    // per pass.
                                    dbWeldThickOnFlangeTop += 1.0;
                                    dbWeldThickOnFlangeBottom += 1.0;
                                }
                                else
                                {
                                    dbWeldThickOnFlangeTop += 1.5875;
                                    dbWeldThickOnFlangeBottom += 1.5875;
                                }
								
								// The counter must be raised before continue, because the
								// increment at the loop's end is skipped; without it the loop
								// would not advance toward its limit.
								nCnt++;
								continue;
							}
						}
					}

					if (m_DesignSystem == DesignSystem.ELMetric)
					{
						dbWeldThickOnWeb += 1.0;
					}
					else
					{ 
						dbWeldThickOnWeb += 1.5875;
					}
				}

				nCnt++;
			}

			// When no passing size is found within the limit, the user's original weld sizes are
			// written back to the joint and checked once more so the report shows them. The same
			// original values are handed to that final check and to the weld summary.
			if (bResult != eJointStatus.eJointStatus_OK)
			{
				// The joint parameters are overwritten here as well, so any sizes written before
				// this call are replaced by the backed-up values.
				m_joint.SetJointParam(dbWeldBU, "EndPlateAtWeb");
				m_joint.SetJointParam(dbWeldBU_TL, "EndPlateAtFlangeTop");
				m_joint.SetJointParam(dbWeldBU_BL, "EndPlateAtFlangeBottom");
				dbWeldThickOnWeb = dbWeldBU;
				dbWeldThickOnFlangeTop = dbWeldBU_TL;
				dbWeldThickOnFlangeBottom = dbWeldBU_BL;


				curReport.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
				curReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), curReport, m_NAStandard, m_DesignSystem, dWeldLength1, dbWeldBU, m_dfFEXX, iNoSeams, arUpperMem, arLowerUltimate, true);
				WeldChecking.WeldLengthAdditional = dWeldLength2;
				WeldChecking.WeldThicknessAdditional = dbWeldThickOnFlangeTop;
                WeldChecking.WeldLengthAdditional2 = dWeldLength3;
                WeldChecking.WeldThicknessAdditional2 = dbWeldThickOnFlangeBottom;
				WeldChecking.doCheckMaxWeldSize = false;
                WeldChecking.StrengthCheck1Obj = true;
                bResult = (WeldChecking.Check(dbForce) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			}
			else
			{ 
                m_joint.SetJointParam(dbWeldThickOnWeb, "EndPlateAtWeb");
                m_joint.SetJointParam(dbWeldThickOnFlangeTop, "EndPlateAtFlangeTop");
                m_joint.SetJointParam(dbWeldThickOnFlangeBottom, "EndPlateAtFlangeBottom");		
			}

			// Capacity values come from the last check run on curReport, whether it was the
			// passing trial or the final recheck.
			Report.ConnectionCapacity.setNecessaryValuesFrom(curReport.ConnectionCapacity);

			Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
			// The chapter added just above is replaced by curReport's last chapter, so trial
			// chapters never appear in Report.
			Report.Chapter[Report.Chapter.Length - 1] = curReport.Chapter[curReport.Chapter.Length - 1];

			// Weld summary entries are added only for the first load case, so later cases do not
			// duplicate them in m_WeldsThickness.
			if (nTorsorsIndex == 0)
			{
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnTopFlange"], Thickness =  dbWeldThickOnFlangeTop });
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"], Thickness = dbWeldThickOnFlangeBottom });
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"], Thickness = dbWeldThickOnWeb });
			}

			return bResult;
		}

        #region JoitChecking
		/// <summary>
		/// Builds the main report, runs every check for each load case, and writes the text and
		/// detailed report files. It returns UNKNOWN without producing any files when the input
		/// forces are rejected, and also when m_sCaseName is empty because the loop then never sets
		/// a status.
		/// </summary>
		private eJointStatus checkJoint4ColumnFlange_BeamSituation()
		{
			eJointStatus bResult = eJointStatus.eJointStatus_UNKNOWN;

			JointDesignReport Report = GenerateReportDescription();
			UtilsBase.addConnectedElements(
                Report,
                m_joint,
				m_UnitFormattableString, 
				new List<string> { DBAccess.AstCrtlDb.Instance.readUPS_PRP(0x1FBD1), DBAccess.AstCrtlDb.Instance.readUPS_PRP(0x17A4A) }
                );

            // Edge forces are added between the connected elements and the loading cases, so the
            // report sections appear in this order.
            UtilsBase.addForcesAtEdges();

			UtilsBase.addLoadingCases(
                Report, 
				GenericString, 
				m_dfM, 
				m_dfP, 
				m_dfV, 
				m_sCaseName);

			if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
			{
				return eJointStatus.eJointStatus_UNKNOWN;
			}

			///add joint description
			UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);

			///add joint 3D pictures
			UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAMomentEndPlate_NSAModule");
			
			///get bolts pattern
			RectangularBoltPattern BoltPattern = null;
			// One bolt pattern is computed before the loop and shared by the bolt and plate checks
			// of every load case.
			getBoltPattern(out BoltPattern, false);

			double dWeldLength1, dWeldLength2, dWeldLength3;
            getWeldLengths(out dWeldLength1, out dWeldLength2, out dWeldLength3);

			int nTorsorsIndex = 0;
			while (nTorsorsIndex < m_sCaseName.Length)
			{
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

				// The projected axial force is replaced in place by its absolute value, so the
				// bolt, plate, weld and column checks all see a non-negative P.
				m_dfP_proj[nTorsorsIndex] = System.Math.Abs(m_dfP_proj[nTorsorsIndex]);


                // The first case's bolt result sets the status; after that any check can only
                // lower it to CHECK, never back to OK.
                if (nTorsorsIndex == 0)
                    bResult = checkBolts4ColumnFlange_BeamSituation(Report, BoltPattern, nTorsorsIndex);
                else
                    if (checkBolts4ColumnFlange_BeamSituation(Report, BoltPattern, nTorsorsIndex) == eJointStatus.eJointStatus_CHECK)
                    bResult = eJointStatus.eJointStatus_CHECK;

				///check plate
                if (checkPlate4ColumnFlange_BeamSituation(Report, BoltPattern, nTorsorsIndex) == eJointStatus.eJointStatus_CHECK)
					bResult = eJointStatus.eJointStatus_CHECK;

				///check weld

                if ((int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0) == 1)
                {
                    // Merging the lengths inside the loop is stable: after the first case the two
                    // added lengths are already zero, so the total does not grow on later cases.
                    dWeldLength1 += dWeldLength3 + dWeldLength2;
                    dWeldLength3 = 0;
                    dWeldLength2 = 0;

                    // Position 2 is the single all-around seam sized from the web parameter, with
                    // no additional length.
                    if (checkWeld4ColumnFlange_BeamSituation(Report, dWeldLength1, 0.0, 2, nTorsorsIndex) == eJointStatus.eJointStatus_CHECK)
						bResult = eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    // Without an all-around weld, the web seam (position 0) and the flange seams
                    // (position 1, with the bottom flange length as additional) are checked
                    // separately.
                    if (checkWeld4ColumnFlange_BeamSituation(Report, dWeldLength1, 0.0, 0, nTorsorsIndex) == eJointStatus.eJointStatus_CHECK)
                        bResult = eJointStatus.eJointStatus_CHECK;

                    if (checkWeld4ColumnFlange_BeamSituation(Report, dWeldLength2, dWeldLength3, 1, nTorsorsIndex) == eJointStatus.eJointStatus_CHECK)
                        bResult = eJointStatus.eJointStatus_CHECK;
                }

				///check column flange and web
				if (checkColumn(Report, nTorsorsIndex) == eJointStatus.eJointStatus_CHECK)
					bResult = eJointStatus.eJointStatus_CHECK;

				nTorsorsIndex++;
			}

			// Connection capacity, weld sizes and the conclusion are written once after all load
			// cases, using the combined status.
			UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            NAUtils.setConnectionCappacity(Report, GenericString);
			NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			UtilsBase.addConclusion(Report, bResult);

			Report.SetSupportMathMl(true);
            Report.SetDisplayFormula(m_DisplayOptions);

			// The conclusion is written to a .txt file in normal or short form, and the detailed
			// report to either .rtf or .html, all named after the module's output file.
			if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
			{
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}
			else
			{
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}

			if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
			{
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			}
			else
			{ 
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
			}

			return bResult;
		}

		/// <summary>
		/// Checks the bolts for load case nTorsorsIndex under moment, projected axial force and
		/// projected shear. It returns OK only when BoltStrengthCheck_MomentEndPlate reports OK.
		/// </summary>
		private eJointStatus checkBolts4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{ 
			///compute bolts data
			double[] MemThick = new[] { m_dfPlateThickness, getMainBeamFaceThickness() };
			bool bIsMainBeamRotated;
            // The rotation flag is passed negated as the last constructor argument of the bolt
            // check.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainBeamRotated, true);
			
			double dContactWidth = 0.0;
			int nMingRowCenArea_FlangeTension = 0;
			int nMingColCenArea_FlangeTension = 0;

            // Supplies the contact width and the minimum row and column counts in the tension
            // flange area that the bolt check needs.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dContactWidth, out nMingRowCenArea_FlangeTension, out nMingColCenArea_FlangeTension);


			Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

            BoltStrengthCheck_MomentEndPlate BoltChecking = new BoltStrengthCheck_MomentEndPlate(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, MemThick, dContactWidth, nMingRowCenArea_FlangeTension, nMingColCenArea_FlangeTension, m_dfBoltFlangeDist, (!bIsMainBeamRotated));

			double Left_Column_Flange_Distance = 0.0;
			double Right_Column_Flange_Distance = 0.0;

			// The edge distance on each side is half the column width left over after the bolt
			// pattern, less that side's edge distance. With W = 300, HorizLength = 140 and ehL =
			// 30, the left side gets (300 − 140) / 2 − 30 = 50.
			Left_Column_Flange_Distance = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehL;
			Right_Column_Flange_Distance = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2 - BoltPattern.ehR;

			// The bolt standard and grade come from joint parameters, with fallbacks when they are
			// not set.
			BoltChecking.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
			BoltChecking.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
			BoltChecking.SecBeamWidth = m_ProfilesData[1].W;
			// Only index 1 of the offset arrays is set here.
			BoltChecking.BoltHorizontalRightOffset[1] = Right_Column_Flange_Distance;
			BoltChecking.BoltHorizontalLeftOffset[1] = Left_Column_Flange_Distance;


			if (BoltChecking.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
				return eJointStatus.eJointStatus_OK;
			
			return eJointStatus.eJointStatus_CHECK;
		}

		/// <summary>
		/// Checks the end plate bending under the flange force Fp, treating the plate as bearing on
		/// a column.
		/// </summary>
		private eJointStatus checkPlate4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{
            double MemThick = getMainBeamFaceThickness();
			
			// Fp is the moment divided by the beam depth less one flange thickness, plus half the
			// axial force. With M = 100, H = 410, tf = 10 and P = 40, this gives 100·1000/400 +
			// 40/2 = 270.
			double dTension_BD = (m_ProfilesData[1].H - m_ProfilesData[1].tf);
			double Fp = ((m_dfM[nTorsorsIndex] * 1000.0) / dTension_BD) + (m_dfP_proj[nTorsorsIndex] / 2.0);


			Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);

            EndPlateStrengthCheck PlateChecking = new EndPlateStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, MemThick, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, m_ProfilesData[1].H, 0.0);
			PlateChecking.ColumnSituation = true;
			// The bending length depends on the load case, so it is recomputed for each call.
			PlateChecking.PlateBendingLength = getPlateBindingLength(BoltPattern, nTorsorsIndex);

			if (PlateChecking.Check(Fp) == CheckState.OK)
				return eJointStatus.eJointStatus_OK;
			
			return eJointStatus.eJointStatus_CHECK;
		}

        /// <summary>
        /// Checks one weld group under the same flange force Fp as the plate check. nWeldPoz
        /// selects the group: 0 for the web, 1 for the top flange with the bottom flange as
        /// additional, and 2 for the all-around seam using the web size. Sizes are read from the
        /// joint parameters, so values written by presizing are the ones checked.
        /// </summary>
        private eJointStatus checkWeld4ColumnFlange_BeamSituation(JointDesignReport Report, double dWeldLength, double dWeldLengthAdditional, int nWeldPoz, int nTorsorsIndex)
        {
            double dTension_BD = (m_ProfilesData[1].H - m_ProfilesData[1].tf);
            double Fp = ((m_dfM[nTorsorsIndex] * 1000.0) / dTension_BD) + (m_dfP_proj[nTorsorsIndex] / 2.0);


            double dbWeldThick = 0.0;
            double dbWeldThickAdditional = 0.0;
            switch (nWeldPoz)
            {
                case 0:
                    dbWeldThick = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", m_dfDefaultWeldThickness);
                    break;
                case 1:
                    dbWeldThick = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", m_dfDefaultWeldThickness);
                    // The additional thickness is only read for the flange group, so it stays zero
                    // for positions 0 and 2.
                    dbWeldThickAdditional = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeBottom", m_dfDefaultWeldThickness);
                    break;

                case 2:
                    dbWeldThick = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", m_dfDefaultWeldThickness);
                    break;
            }

            int nNoSeams = 1; ///Only for front side
            double[] arUpperMem = new double[2];
            double[] arLowerUltimate = new double[2];
            arUpperMem[0] = m_dfPlateThickness;
            // The connected beam part is the web for the web and all-around groups and the flange
            // for position 1. Its thickness is paired with the plate thickness.
            if (nWeldPoz == 0 || nWeldPoz == 2)
                arUpperMem[1] = m_ProfilesData[1].tw;
            else
                arUpperMem[1] = m_ProfilesData[1].tf;

            arLowerUltimate[0] = m_PlateMaterial.Fu;
            arLowerUltimate[1] = m_ProfilesData[1].Material.Fu;

            switch (nWeldPoz)
            { 
                case 0:
                    Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                    break;
                case 1:
                    Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                    break;
                // Every value other than 0 and 1 falls into this default branch, so 2 and any
                // unexpected position share the generic weld chapter title.
                default:	///2
                    Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                    break;
            }

            WeldStrengthCheck WeldChecking = new WeldStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dWeldLength, dbWeldThick, m_dfFEXX, nNoSeams, arUpperMem, arLowerUltimate, true);
            WeldChecking.WeldLengthAdditional = dWeldLengthAdditional;
            WeldChecking.WeldThicknessAdditional = dbWeldThickAdditional;
            WeldChecking.doCheckMaxWeldSize = false;
            WeldChecking.StrengthCheck1Obj = true;
			// This flag tells the weld check that it is working in the column flange situation,
			// unlike the presizing routine which leaves it unset.
			WeldChecking.ColumnFlangeSituation = true;
            eJointStatus eResult = (WeldChecking.Check(Fp) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Summary entries are recorded only for the first load case. Position 0 is labelled as
            // web, and every other position is labelled as flange with the main thickness.
            if (nTorsorsIndex == 0)
            {
                if (nWeldPoz == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"], Thickness = dbWeldThick });
                    
                    return eResult;
                }
                else
                        m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnFlange"], Thickness = dbWeldThick });
            }

            return eResult;
        }

        /// <summary>
        /// Checks the column flange and web under Fp. Optional web doubler, transverse stiffener
        /// and sloped stiffener data are added when the matching joint parameters are set.
        /// </summary>
        private eJointStatus checkColumn(JointDesignReport Report, int nTorsorsIndex)
		{
			double dbCol_Area = m_ProfilesData[0].SectionalArea;
			double dTension_BD = (m_ProfilesData[1].H - m_ProfilesData[1].tf); //Big H is Depth of beam
			double Fp = ((m_dfM[nTorsorsIndex] * 1000.0) / dTension_BD) + (m_dfP_proj[nTorsorsIndex] / 2.0);

            
            double dbWeldBU;

            // The weld size given to the column check is the web size for an all-around weld and
            // the top flange size otherwise.
            if ((int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0) == 1)
                dbWeldBU = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", m_dfDefaultWeldThickness);
            else
                dbWeldBU = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", m_dfDefaultWeldThickness);

			// The distance from the beam flange top to the column top is measured from the two
			// input beams.
			double dDistBw_BFlanTop_ColTop = computeDistBtwSecBeamAndColTop((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1]);


			Report.AddChapter(Prompts.Instance["JCheck_ColumnChecking"]);

            ColumnStrengthCheck_MomentEndPlate ColumnFlange = new ColumnStrengthCheck_MomentEndPlate(new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dbCol_Area, m_ProfilesData[0].Material, m_ProfilesData[0], m_ProfilesData[1], m_dfPlateThickness, dbWeldBU, dDistBw_BFlanTop_ColTop, m_dfPlateWidth);

			int nWebDouble = (int)Utils.getJointParameter(m_joint, "WebDoubler", 0);
			int nSlopedStiff = (int)Utils.getJointParameter(m_joint, "StiffenerSloped", 0);
			int nStiffTop = (int)Utils.getJointParameter(m_joint, "StiffenerTop", 0);
			int nStiffBot = (int)Utils.getJointParameter(m_joint, "StiffenerBottom", 0);

			ColumnFlange.bWebDoubler = (nWebDouble != 0);
			ColumnFlange.bSlopedStiff = (nSlopedStiff != 0);
			// Transverse stiffeners count only when both the top and the bottom parameters are
			// non-zero, and they are then always modelled as a pair.
			ColumnFlange.bTransverseStiff = (nStiffTop != 0 && nStiffBot != 0);
			ColumnFlange.dFEXX = m_dfFEXX;

			if (ColumnFlange.bTransverseStiff)
			{
                double dbLength, dbThick, dbWidth;
                bool bFullLength;
                getTraStiffData(out dbLength, out dbThick, out dbWidth, out bFullLength);

				int nStiffType_Web = (int)Utils.getJointParameter(m_joint, "StiffenerAtWebType", 1011);
				int nStiffType_Flange = (int)Utils.getJointParameter(m_joint, "StiffenerAtFlangeType", 1011);
				

				ColumnFlange.traStiff.dLength = dbLength; 
				ColumnFlange.traStiff.dThick = dbThick; 
				ColumnFlange.traStiff.dWidth = dbWidth;
				ColumnFlange.traStiff.bFullLen = bFullLength;
				ColumnFlange.traStiff.sMaterial = m_TraStiffMaterial;
				ColumnFlange.traStiff.nNoStiff = 2;
                ColumnFlange.traStiff.dCornerSize = (double)Utils.getJointParameter(m_joint, "CornerFinishSize", m_ProfilesData[0].R);
                ColumnFlange.traStiff.dWeldThickFlange = (double)Utils.getJointParameter(m_joint, "StiffenerAtFlange", m_dfDefaultWeldThickness);
                ColumnFlange.traStiff.dWeldThickWeb = (double)Utils.getJointParameter(m_joint, "StiffenerAtWeb", m_dfDefaultWeldThickness);
				// Stiffener type 1011, which is also the default, gives two weld seams; any other
				// type gives one. This applies to the web and flange welds independently.
				if (nStiffType_Web == 1011)
					ColumnFlange.traStiff.nWebWeldNoSeams = 2;
				else
					ColumnFlange.traStiff.nWebWeldNoSeams = 1;
				
				if (nStiffType_Flange == 1011)
					ColumnFlange.traStiff.nFlangeWeldNoSeams = 2;
				else
					ColumnFlange.traStiff.nFlangeWeldNoSeams = 1;
			}

			if (ColumnFlange.bWebDoubler)
			{
				double dbTopOffset = 0.0;
                double dbHeight, dbLength, dbThick;
                int nNbStiff;
                // The doubler geometry, including its stiffener count, comes from getWebDblData.
                getWebDblData(out dbTopOffset, out dbHeight, out dbLength, out dbThick, out nNbStiff);
				
				ColumnFlange.webDbl.dLength = dbLength;
				ColumnFlange.webDbl.dHeight = dbHeight;
				ColumnFlange.webDbl.dThick = dbThick;
				ColumnFlange.webDbl.nNoStiff = nNbStiff;
				ColumnFlange.webDbl.dTopOffset = dbTopOffset;
				ColumnFlange.webDbl.sMaterial = m_WebDblMaterial;
                ColumnFlange.webDbl.dWeldThick = (double)Utils.getJointParameter(m_joint, "WebDoublerWeld", m_dfDefaultWeldThickness);
				ColumnFlange.webDbl.nNoSeams = 1;
			}

			if (ColumnFlange.bSlopedStiff)
			{
				double dbAlpha = 0.0;
				
				// The default sloped stiffener thickness is the beam flange thickness. Its width
				// is the column width less the column web thickness, for example 300 − 10 = 290.
				double tFlange = m_ProfilesData[1].tf;
				double tWeb = m_ProfilesData[0].tw;
                double flangeDepth = m_ProfilesData[0].W;
                getSlopedStiffData(out dbAlpha);

				ColumnFlange.slopStiff.dAlpha = dbAlpha;
				ColumnFlange.slopStiff.nNoStiff = 2;
				ColumnFlange.slopStiff.dThick = (double)Utils.getJointParameter(m_joint, "ThicknessSloped", tFlange);
				ColumnFlange.slopStiff.dLength = (double)Utils.getJointParameter(m_joint, "ValueSloped", 0.0);
                ColumnFlange.slopStiff.dWidth = flangeDepth - tWeb;
                ColumnFlange.slopStiff.sMaterial = m_TraStiffMaterial;
                ColumnFlange.slopStiff.dWeldThick = (double)Utils.getJointParameter(m_joint, "SlopedStiffenerWeld", m_dfDefaultWeldThickness);
				ColumnFlange.slopStiff.nNoSeams = 1;
				ColumnFlange.slopStiff.dCornerSize = (double)Utils.getJointParameter(m_joint, "CornerFinishSize", m_ProfilesData[0].R);
				// A LengthSloped value of zero marks a full-length sloped stiffener; any other
				// value uses the ValueSloped length read above.
				ColumnFlange.slopStiff.bFullLen = ((int)Utils.getJointParameter(m_joint, "LengthSloped", 0) == 0);
			}


			// Fp is computed the same way as in the plate and weld checks, so all three see the
			// same flange force for a given load case.
			if (ColumnFlange.Check(Fp) == CheckState.OK)
				return eJointStatus.eJointStatus_OK;

			return eJointStatus.eJointStatus_CHECK;
		}
        #endregion
        #endregion
	}
}
