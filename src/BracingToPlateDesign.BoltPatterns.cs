/*
 * Builds the rectangular bolt patterns for the bracing-to-plate joint from the values held in a
 * JointFillerData. Each of the four private methods can first add one bolt row and write the new
 * count back to the joint with SetJointParam. It then constructs a RectangularBoltPattern and
 * fills its row gaps, its column gaps and the size and offset of each hole entry. For n rows the
 * code writes n+1 row gaps, counting both edge gaps, so each pattern carries the full run of
 * distances and not just the spacings. The plate and gusset patterns read beam geometry from the
 * joint's input objects at indices 0 and 2, and the angle-clip patterns read it from a section
 * type and size. Hole clearance always comes from the HoleTolerance bolt default, and fillerData
 * is passed by ref so a row increment also reaches the caller.
 */
using System;
using System.Windows.Forms;
using AxASTCONTROLSLib;
using ASTCONTROLSLib;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using AstDocReport;
using JointDesignUtils;

namespace NAJointDesign
{
	public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Fills a two-column pattern whose row count is nNumberOfBoltsPBM2. Rows are spread over a
        /// height chosen by nHeightLayoutPWBM2, and columns over a width chosen by
        /// nWidthLayoutPWBM2. In both directions the last gap takes whatever length is left, so the
        /// gaps add up to that height or width.
        /// </summary>
        private void getBoltPatternOnBasePlate_PlateConnection(ref JointFillerData fillerData,
                                                              out RectangularBoltPattern BoltPattern,
                                                              bool bIncreaseNumberOfRows,
                                                              out double dLeftOffset,
                                                              out double dRightOffset)
        {
            dLeftOffset = 0;
            dRightOffset = 0;

            // A true flag adds one row and stores the new count under NumberOfBoltsPBM2 before the
            // pattern is sized, so the pattern and the stored joint parameter agree.
            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBoltsPBM2++;
                m_joint.SetJointParam(fillerData.nNumberOfBoltsPBM2, "NumberOfBoltsPBM2");
            }

            // The row count comes from the filler data and the column count is fixed at two. The
            // gap arrays below are indexed up to the row count and up to 2.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                              fillerData.nNumberOfBoltsPBM2,
                                              2,
                                              fillerData.dMemberBoltsDiameter,
                                              2);

            // Height for the rows: layout 0 uses the full gusset width, layout 1 an explicit plate
            // height, and layout 2 the gusset width less both height offsets. Any other value
            // builds the height from the two edge distances and the spacings.
            double dTotalDistance;
            if (fillerData.nHeightLayoutPWBM2 == 0)
            {
                dTotalDistance = m_dGussetWidth;
            }
            else if (fillerData.nHeightLayoutPWBM2 == 1)
            {
                dTotalDistance = fillerData.dHeightPWBM2;
            }
            else if (fillerData.nHeightLayoutPWBM2 == 2)
            {
                dTotalDistance = m_dGussetWidth - fillerData.dHeightOffset1PWBM2 - fillerData.dHeightOffset2PWBM2;
            }
            else
            {
                // Example for this case: edge distances 40 and 40 with three bolts at 80 spacing
                // give 40 + 40 + 2 × 80 = 240.
                dTotalDistance = fillerData.dEdgeDistance3PBM2 + fillerData.dEdgeDistance4PBM2 + (fillerData.nNumberOfBoltsPBM2 - 1) * fillerData.dIntermediateDistancePBM2;
            }

            // Running sum of the row gaps written so far, used below to size the closing gap.
            double dCumulativeDistance = 0;
            // The first gap is edge distance 3 plus dOffset2PBM2. Layouts 1 and 2 reduce it by the
            // first height offset, and layout 3 uses the bare edge distance.
            if (fillerData.nHeightLayoutPWBM2 == 0)
            {
                dCumulativeDistance += fillerData.dEdgeDistance3PBM2 + fillerData.dOffset2PBM2;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3PBM2 + fillerData.dOffset2PBM2;
            }
            else if (fillerData.nHeightLayoutPWBM2 != 3)
            {
                dCumulativeDistance += fillerData.dEdgeDistance3PBM2 + fillerData.dOffset2PBM2 - fillerData.dHeightOffset1PWBM2;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3PBM2 + fillerData.dOffset2PBM2 - fillerData.dHeightOffset1PWBM2;
            }//end if 
            else//botls wrt gusset edge
            {
                dCumulativeDistance += fillerData.dEdgeDistance3PBM2;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3PBM2;
            }

            // Gaps 1 to n−1 are the uniform bolt spacing. With a single bolt the loop does not
            // run.
            for (int i = 1; i < fillerData.nNumberOfBoltsPBM2; i++)
            {
                dCumulativeDistance += fillerData.dIntermediateDistancePBM2;
                BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistancePBM2;
            }
            // The closing gap at index n is the remaining height. Example, layout 0: gusset width
            // 300, edge distance 40, offset 10 and three bolts at 80 give a first gap of 50, a
            // running sum of 210 and a closing gap of 90. In layout 3 it works out to exactly
            // dEdgeDistance4PBM2.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsPBM2] = dTotalDistance - dCumulativeDistance;

            // Width across the columns: kWidth of input object 0 when Utils.isMainBeamRotated
            // reports no rotation against input object 2, otherwise its kProfHeight.
            bool bRotated = false;
			double dMainWidth = 0;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2], out bRotated, true);
            if(!bRotated)
            {
                dMainWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWidth);
            }
            else
            {
                dMainWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight);
            }
			

			// dBackMark becomes the middle column gap, the distance between the two bolt columns.
			// It comes from the beam's gauge lines when bolts sit on the gauge line, otherwise
			// from the entered gauge.
			double dBackMark = 0;
            if (fillerData.nBoltsOnGaugeLinePBM2 == (int)JntDsnBoolean.kYes)
            {
                Utils.GetGaugeLinesDist(((IBeam)m_joint.InputObjects[0]), out dBackMark, false);
            }//end if 
            else
            {
                dBackMark = fillerData.dGaugePBM2;
            }//end else 

            // Every width layout writes three column gaps (edge, back mark, edge) that sum to
            // dTotalDistance. dOffset1PBM2 shifts both columns by adding to the first gap and
            // taking the same amount from the last. Example, layout 0: main width 200, back mark
            // 100 and offset 10 give gaps 60, 100, 40.
            if (fillerData.nWidthLayoutPWBM2 == 0)
            {
                dTotalDistance = dMainWidth;
                BoltPattern.IntermedDistCols[0] = (dTotalDistance - dBackMark) / 2 + fillerData.dOffset1PBM2;
                BoltPattern.IntermedDistCols[1] = dBackMark;
                BoltPattern.IntermedDistCols[2] = (dTotalDistance - dBackMark) / 2 - fillerData.dOffset1PBM2;
            }//end if 
            else if (fillerData.nWidthLayoutPWBM2 == 1)
            {
                dTotalDistance = fillerData.dWidthPWBM2;
                dLeftOffset = (dTotalDistance - dMainWidth) / 2;
                dRightOffset = dLeftOffset;
                BoltPattern.IntermedDistCols[0] = (dTotalDistance - dBackMark) / 2 + fillerData.dOffset1PBM2;
                BoltPattern.IntermedDistCols[1] = dBackMark;
                BoltPattern.IntermedDistCols[2] = (dTotalDistance - dBackMark) / 2 - fillerData.dOffset1PBM2;
            }//end if 
            else if(fillerData.nWidthLayoutPWBM2 == 2)
            {
                dTotalDistance = (dMainWidth - fillerData.dWidthOffset1PWBM2 - fillerData.dWidthOffset2PWBM2);

				dLeftOffset = -fillerData.dWidthOffset1PWBM2;
				dRightOffset = -fillerData.dWidthOffset2PWBM2;
				
                if (fillerData.nBoltLayoutPBM2 == (int)TwoElementLayout.e_Symmetrical)
                {
					BoltPattern.IntermedDistCols[0] = (dTotalDistance - dBackMark) / 2 + fillerData.dOffset1PBM2;
                    BoltPattern.IntermedDistCols[1] = dBackMark;
                    BoltPattern.IntermedDistCols[2] = (dTotalDistance - dBackMark) / 2 - fillerData.dOffset1PBM2;
                }
                else
                {
                    // In the non-symmetrical case the bolts stay centred on the main width rather
                    // than on the trimmed plate, so each edge gap loses its own width offset, and
                    // dOffset1PBM2 shifts the bolts as in the symmetrical branch.
                    BoltPattern.IntermedDistCols[0] = (dMainWidth - dBackMark) / 2  - fillerData.dWidthOffset1PWBM2 + fillerData.dOffset1PBM2;
                    BoltPattern.IntermedDistCols[1] = dBackMark;
                    BoltPattern.IntermedDistCols[2] = (dMainWidth - dBackMark) / 2 - fillerData.dWidthOffset2PWBM2 - fillerData.dOffset1PBM2;
                }//end else 
            }//end if 
            else//wrt main
            {
                dTotalDistance = dBackMark + fillerData.dEdgeDistance1PBM2 + fillerData.dEdgeDistance2PBM2;
                dLeftOffset = fillerData.dEdgeDistance1PBM2 - (dMainWidth - dBackMark) / 2;
                dRightOffset = fillerData.dEdgeDistance2PBM2 - (dMainWidth - dBackMark) / 2;

                BoltPattern.IntermedDistCols[0] = (fillerData.dEdgeDistance1PBM2);
                BoltPattern.IntermedDistCols[1] = dBackMark;
                BoltPattern.IntermedDistCols[2] = (fillerData.dEdgeDistance2PBM2);
            }//end else 
            // The round hole size is the bolt diameter plus the HoleTolerance default. Entry 0 is
            // slotted when nSlottedPartsMainC_M2 is e_2ndPartOnly or e_Both, and entry 1 when it
            // is e_1stPartOnly or e_Both. An entry that is not slotted gets a round hole with zero
            // offsets.
            double dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eAS_Ranges.e_Bolts2D3D_Definitions, "HoleTolerance");
			for(int colCount = 0; colCount < 2; colCount++)
			{
				if ((colCount == 0 && (fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_2ndPartOnly ||
                                        fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_Both)) ||
                    (colCount == 1 && (fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_1stPartOnly ||
                                            fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_Both)))
                {
                    // A slot takes dSlotLengthMainC_M2 along its direction and the round hole size
                    // across it. dSlotOffsetMainC_M2 is applied only along the slot direction.
                    if (fillerData.nSlotDirectionMainC_M2 == (int)enumSlotDirection.e_horizontal)
                    {
                        BoltPattern.Hole.HorizLength[colCount] = fillerData.dSlotLengthMainC_M2;
                        BoltPattern.Hole.VertLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;

                        BoltPattern.Hole.HorizOffset[colCount] = fillerData.dSlotOffsetMainC_M2;
                        BoltPattern.Hole.VertOffset[colCount] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.VertLength[colCount] = fillerData.dSlotLengthMainC_M2;

                        BoltPattern.Hole.HorizOffset[colCount] = 0;
                        BoltPattern.Hole.VertOffset[colCount] = fillerData.dSlotOffsetMainC_M2;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.VertLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;

                    BoltPattern.Hole.HorizOffset[colCount] = 0;
                    BoltPattern.Hole.VertOffset[colCount] = 0;
                }
            }//end for 
			dLeftOffset = 0;
			dRightOffset = 0;
        }
		/// <summary>
		/// Fills a pattern with nNumberOfBoltsAlong rows and nNumberOfBoltsOblong columns across
		/// the profile of input object 2. Every hole entry is plain, and no offsets are produced.
		/// </summary>
		private void getBoltPattern(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows)
        {
			IBeam iSupported = (IBeam)m_joint.InputObjects[0];
            IBeam iSideGusset = (IBeam)m_joint.InputObjects[2];

            // The increment is stored under NumberOfBoltsAlong before the zero check below, so an
            // increment from zero yields one row.
            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBoltsAlong++;
                m_joint.SetJointParam(fillerData.nNumberOfBoltsAlong, "NumberOfBoltsAlong");
            }

            // If either count is zero, a 0 by 0 pattern is returned at once, and no gaps or hole
            // entries are written.
            if (fillerData.nNumberOfBoltsAlong == 0 || fillerData.nNumberOfBoltsOblong == 0)
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                                  0,
                                                  0,
                                                  fillerData.dBoltDiameter,
                                                  2);
                return;
            }//end if 
			else
			{
				BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                              fillerData.nNumberOfBoltsAlong,
                                              fillerData.nNumberOfBoltsOblong,
                                              fillerData.dBoltDiameter,
                                              2);
			}			

            // Row gaps are dEdgeDistance1 first, then dIntermediateDistance1 between rows, then
            // dEdgeDistanceGusset as the closing gap at index n. Unlike the plate method, no total
            // height is used to derive the last gap.
            BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance1;
            for (int i = 1; i < fillerData.nNumberOfBoltsAlong; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistance1;
            }//end for

            BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsAlong] = fillerData.dEdgeDistanceGusset;

            // The side gusset is passed first here, the reverse of the argument order in
            // getBoltPatternOnBasePlate_PlateConnection. When it is reported rotated, kWidth is
            // the width across the columns, otherwise kProfHeight.
            bool bRotated = false;
            Utils.isMainBeamRotated(iSideGusset, iSupported, out bRotated, true);

            double memberWebThk = 0;
            if (bRotated)
            {
                memberWebThk = iSideGusset.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWidth);
            }
            else
            {
                memberWebThk = iSideGusset.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight);
            }

            // The first column gap defaults to dEdgeDistance2 and is replaced only for W sections
            // on the gauge line.
            double dInterDistance2 = fillerData.dEdgeDistance2;
            BoltPattern.IntermedDistCols[0] = dInterDistance2;

            string strSecShape;
            iSideGusset.getProfType().getSectionShape(out strSecShape);

            // For W shapes on the gauge line, the DSTV gauge W1 is used, or W3 when the member is
            // rotated. W1 stands in when W3 is zero. This value sets both the first and the
            // closing column gaps.
            if (fillerData.nBoltsOnGaugeLine == (int)JntDsnBoolean.kYes && strSecShape == "W")
            {
                IProfTypeDSTVValues profTypeDSTVValues = iSideGusset.getProfType().getDSTVValues();
                if (bRotated)
                {
                    dInterDistance2 = profTypeDSTVValues.W3;
                    if (Utils.Equals(profTypeDSTVValues.W3, 0))
                        dInterDistance2 = profTypeDSTVValues.W1;
                }
                else
                {
                    dInterDistance2 = profTypeDSTVValues.W1;
                }//end else 
            }//end if 

            BoltPattern.IntermedDistCols[0] = dInterDistance2;
            // Inner column gaps are the oblong spacing, and the closing gap is whatever remains of
            // memberWebThk, so all m+1 gaps add up to it. Example: a width of 200, a first gap of
            // 50 and two columns at 100 give a closing gap of 200 − 50 − 100 = 50.
            for (int i = 1; i < fillerData.nNumberOfBoltsOblong; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dIntermediateDistance2;
            }//end for
            BoltPattern.IntermedDistCols[fillerData.nNumberOfBoltsOblong] = memberWebThk - dInterDistance2 - (fillerData.nNumberOfBoltsOblong - 1) * fillerData.dIntermediateDistance2;
            // Every hole entry here is round, bolt diameter plus HoleTolerance, with zero offsets.
            // No slot settings are read.
            double dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eAS_Ranges.e_Bolts2D3D_Definitions, "HoleTolerance");
            for (int colCount = 0; colCount < 2; colCount++)
            {
                BoltPattern.Hole.HorizLength[colCount] = fillerData.dBoltDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[colCount] = fillerData.dBoltDiameter + dHoleTolerance;

                BoltPattern.Hole.HorizOffset[colCount] = 0;
                BoltPattern.Hole.VertOffset[colCount] = 0;
            }//end for 
        }//end getBoltPattern 
        /// <summary>
        /// Fills a single-column pattern for an angle clip on the column side from the
        /// C_BB_BW_WB_M1 fields. The angle thickness is taken from the clip section, and both
        /// offsets stay at zero.
        /// </summary>
        private void getBoltPatternOnColumn_AngleConnection(ref JointFillerData fillerData,

                                                            out RectangularBoltPattern BoltPattern,
                                                            bool bIncreaseNumberOfRows,
                                                            out double dLeftOffset,
                                                            out double dRightOffset,
                                                            out double dAngleThickness)
        {
            dLeftOffset = 0;
            dRightOffset = 0;
            dAngleThickness = 0;

            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBoltsC_BB_BW_WB_M1++;
                m_joint.SetJointParam(fillerData.nNumberOfBoltsC_BB_BW_WB_M1, "NumberOfBoltsC_BB_BW_WB_M1");
            }

            // The row count is one less than nNumberOfBoltsC_BB_BW_WB_M1 only for e_21staggered12.
            // Every other stagger uses the full count, with one column.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                              fillerData.nBoltStaggerC_BB_BW_WB_M1 == (int)AngleClipBoltStagger.e_21staggered12 ? fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1 : fillerData.nNumberOfBoltsC_BB_BW_WB_M1,
                                              1,
                                              fillerData.dMemberBoltsDiameter,
                                              2);

            // The three non-staggered modes use edge distance 2, then equal spacings, then edge
            // distance 1 at index n, giving n+1 gaps for n rows.
            if (fillerData.nBoltStaggerC_BB_BW_WB_M1 == (int)AngleClipBoltStagger.e_Notstaggered11 ||
                fillerData.nBoltStaggerC_BB_BW_WB_M1 == (int)AngleClipBoltStagger.e_Notstaggered22 ||
                fillerData.nBoltStaggerC_BB_BW_WB_M1 == (int)AngleClipBoltStagger.e_Notstaggered12)
            {
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance2C_BB_BW_WB_M1;
                for (int i = 1; i < fillerData.nNumberOfBoltsC_BB_BW_WB_M1; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dSpacingC_BB_BW_WB_M1;
                }
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M1] = fillerData.dEdgeDistance1C_BB_BW_WB_M1;
            }
            else if (fillerData.nBoltStaggerC_BB_BW_WB_M1 == (int)AngleClipBoltStagger.e_12staggered21)
            {
                double dShortDist0 = fillerData.dEdgeDistance2C_BB_BW_WB_M1 - fillerData.dSpacingC_BB_BW_WB_M1 / 2;
                double dShortDistLast = fillerData.dEdgeDistance1C_BB_BW_WB_M1 + fillerData.dSpacingC_BB_BW_WB_M1 / 2;

                BoltPattern.IntermedDistRows[0] = dShortDist0;
                for (int i = 1; i < fillerData.nNumberOfBoltsC_BB_BW_WB_M1; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dSpacingC_BB_BW_WB_M1;
                }
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M1] = dShortDistLast;
            }
            else
            {
                double dShortDist0 = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + fillerData.dSpacingC_BB_BW_WB_M1 / 2;
                double dShortDistLast = fillerData.dEdgeDistance1C_BB_BW_WB_M1 + fillerData.dSpacingC_BB_BW_WB_M1 / 2;

                BoltPattern.IntermedDistRows[0] = dShortDist0;
                for (int i = 1; i < fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dSpacingC_BB_BW_WB_M1;
                }
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1] = dShortDistLast;
            }//end else 

            // The clip section is built from the stored type and size. Its kFlange value is
            // returned as the angle thickness, and the leg across the column is kProfHeight when
            // nLongLegSideC_BB_BW_WB_M1 is 1, otherwise kWidth.
            DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
            profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
            dAngleThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);

            double dClipWidth = 0;
            if (fillerData.nLongLegSideC_BB_BW_WB_M1 == 1)
            {
                dClipWidth = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kProfHeight);
            }
            else
            {
                dClipWidth = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kWidth);
            }

            // The two column gaps always add up to the clip leg width. Set-out 0 puts the column
            // at dBackMark1C_BB_BW_WB_M1. Otherwise the first gap is half of what is left of the
            // back mark after the gusset thickness and the clip clearance. Example: back mark 60,
            // gusset 10, clearance 10 and a 100 leg give gaps 20 and 80.
            if (fillerData.nSetOutAtMainC_BB_BW_WB_M1 == 0)
            {
                BoltPattern.IntermedDistCols[0] = fillerData.dBackMark1C_BB_BW_WB_M1;
                BoltPattern.IntermedDistCols[1] = dClipWidth - fillerData.dBackMark1C_BB_BW_WB_M1;
            }
            else
            {
                BoltPattern.IntermedDistCols[0] = (fillerData.dBackMark1C_BB_BW_WB_M1 -
                                                    fillerData.dGussetThickness -
                                                    fillerData.dClipClearanceToGussetC_BB_BW_WB_M1) / 2;

                BoltPattern.IntermedDistCols[1] = dClipWidth - BoltPattern.IntermedDistCols[0];
            }
            // Hole entries follow the same slot rules as the plate method but read the _M1 slot
            // fields.
            double dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eAS_Ranges.e_Bolts2D3D_Definitions, "HoleTolerance");
            for (int colCount = 0; colCount < 2; colCount++)
            {
                if ((colCount == 0 && (fillerData.nSlottedPartsMainC_M1 == (int)enumPartsToSlot.e_2ndPartOnly ||
                                        fillerData.nSlottedPartsMainC_M1 == (int)enumPartsToSlot.e_Both)) ||
                    (colCount == 1 && (fillerData.nSlottedPartsMainC_M1 == (int)enumPartsToSlot.e_1stPartOnly ||
                                        fillerData.nSlottedPartsMainC_M1 == (int)enumPartsToSlot.e_Both)))
                {
                    if (fillerData.nSlotDirectionMainC_M1 == (int)enumSlotDirection.e_horizontal)
                    {
                        BoltPattern.Hole.HorizLength[colCount] = fillerData.dSlotLengthMainC_M1;
                        BoltPattern.Hole.VertLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;

                        BoltPattern.Hole.HorizOffset[colCount] = fillerData.dSlotOffsetMainC_M1;
                        BoltPattern.Hole.VertOffset[colCount] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.VertLength[colCount] = fillerData.dSlotLengthMainC_M1;

                        BoltPattern.Hole.HorizOffset[colCount] = 0;
                        BoltPattern.Hole.VertOffset[colCount] = fillerData.dSlotOffsetMainC_M1;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.VertLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;

                    BoltPattern.Hole.HorizOffset[colCount] = 0;
                    BoltPattern.Hole.VertOffset[colCount] = 0;
                }
            }//end for 
        }

        /// <summary>
        /// Same layout as getBoltPatternOnColumn_AngleConnection but driven by the C_BB_BW_WB_M2
        /// fields for the clip on the base plate. Both offsets stay at zero, and the angle
        /// thickness comes from the clip section.
        /// </summary>
        private void getBoltPatternOnBasePlate_AngleConnection(ref JointFillerData fillerData,
                                                          out RectangularBoltPattern BoltPattern,
                                                          bool bIncreaseNumberOfRows,
                                                          out double dLeftOffset,
                                                          out double dRightOffset,
                                                         out double dAngleThickness)
        {
            dLeftOffset = 0;
            dRightOffset = 0;
            dAngleThickness = 0;

            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBoltsC_BB_BW_WB_M2++;
                m_joint.SetJointParam(fillerData.nNumberOfBoltsC_BB_BW_WB_M2, "NumberOfBoltsC_BB_BW_WB_M2");
            }

            // The row count drops by one only for e_21staggered12, matching the n gaps written in
            // the last stagger branch.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                              fillerData.nBoltStaggerC_BB_BW_WB_M2 == (int)AngleClipBoltStagger.e_21staggered12 ? fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1 : fillerData.nNumberOfBoltsC_BB_BW_WB_M2,
                                              1,
                                              fillerData.dMemberBoltsDiameter,
                                              2);
            // Non-staggered modes use edge distance 2, n−1 spacings, and edge distance 1 at index
            // n.
            if (fillerData.nBoltStaggerC_BB_BW_WB_M2 == (int)AngleClipBoltStagger.e_Notstaggered11 ||
                fillerData.nBoltStaggerC_BB_BW_WB_M2 == (int)AngleClipBoltStagger.e_Notstaggered22 ||
                fillerData.nBoltStaggerC_BB_BW_WB_M2 == (int)AngleClipBoltStagger.e_Notstaggered12)
            {
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance2C_BB_BW_WB_M2;
                for (int i = 1; i < fillerData.nNumberOfBoltsC_BB_BW_WB_M2; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dSpacingC_BB_BW_WB_M2;
                }
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M2] = fillerData.dEdgeDistance1C_BB_BW_WB_M2;
            }
            else if (fillerData.nBoltStaggerC_BB_BW_WB_M2 == (int)AngleClipBoltStagger.e_12staggered21)
            {
                // This is the half-spacing shift toward the start, with the same total length as
                // the non-staggered layout.
                double dShortDist0 = fillerData.dEdgeDistance2C_BB_BW_WB_M2 - fillerData.dSpacingC_BB_BW_WB_M2 / 2;
                double dShortDistLast = fillerData.dEdgeDistance1C_BB_BW_WB_M2 + fillerData.dSpacingC_BB_BW_WB_M2 / 2;

                BoltPattern.IntermedDistRows[0] = dShortDist0;
                for (int i = 1; i < fillerData.nNumberOfBoltsC_BB_BW_WB_M2; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dSpacingC_BB_BW_WB_M2;
                }
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M2] = dShortDistLast;
            }
            else
            {
                // Other staggers use n−1 rows between the non-staggered positions, with the
                // closing gap at index n−1.
                double dShortDist0 = fillerData.dEdgeDistance2C_BB_BW_WB_M2 + fillerData.dSpacingC_BB_BW_WB_M2 / 2;
                double dShortDistLast = fillerData.dEdgeDistance1C_BB_BW_WB_M2 + fillerData.dSpacingC_BB_BW_WB_M2 / 2;

                BoltPattern.IntermedDistRows[0] = dShortDist0;
                for (int i = 1; i < fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dSpacingC_BB_BW_WB_M2;
                }
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1] = dShortDistLast;
            }//end else if 

            // Thickness is the section's kFlange value, and the leg width switches on
            // nLongLegSideC_BB_BW_WB_M2 as for the column clip.
            DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
            profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);
            dAngleThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            double dClipWidth = 0;
            if (fillerData.nLongLegSideC_BB_BW_WB_M2 == 1)
            {
                dClipWidth = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kProfHeight);
            }
            else
            {
                dClipWidth = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kWidth);
            }
            if (fillerData.nSetOutAtMainC_BB_BW_WB_M2 == 0)
            {
                BoltPattern.IntermedDistCols[0] = fillerData.dBackMark1C_BB_BW_WB_M2;
                BoltPattern.IntermedDistCols[1] = dClipWidth - fillerData.dBackMark1C_BB_BW_WB_M2;
            }
            else
            {
                // Offset set-out here subtracts the clip clearance to the main member rather than
                // the clearance to the gusset used by the column clip. The two gaps still add up
                // to the leg width.
                BoltPattern.IntermedDistCols[0] = (fillerData.dBackMark1C_BB_BW_WB_M2 -
                                                    fillerData.dGussetThickness -
                                                    fillerData.dClipClearanceToMainC_BB_BW_WB_M2) / 2;

                BoltPattern.IntermedDistCols[1] = dClipWidth - BoltPattern.IntermedDistCols[0];
            }
            // Slot choice per hole entry reads the same _M2 slot fields as the plate-connection
            // method.
            double dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eAS_Ranges.e_Bolts2D3D_Definitions, "HoleTolerance");
            for (int colCount = 0; colCount < 2; colCount++)
            {
                if ((colCount == 0 && (fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_2ndPartOnly ||
                                        fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_Both)) ||
                    (colCount == 1 && (fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_1stPartOnly ||
                                        fillerData.nSlottedPartsMainC_M2 == (int)enumPartsToSlot.e_Both)))
                {
                    if (fillerData.nSlotDirectionMainC_M2 == (int)enumSlotDirection.e_horizontal)
                    {
                        BoltPattern.Hole.HorizLength[colCount] = fillerData.dSlotLengthMainC_M2;
                        BoltPattern.Hole.VertLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;

                        BoltPattern.Hole.HorizOffset[colCount] = fillerData.dSlotOffsetMainC_M2;
                        BoltPattern.Hole.VertOffset[colCount] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.VertLength[colCount] = fillerData.dSlotLengthMainC_M2;

                        BoltPattern.Hole.HorizOffset[colCount] = 0;
                        BoltPattern.Hole.VertOffset[colCount] = fillerData.dSlotOffsetMainC_M2;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.VertLength[colCount] = fillerData.dMemberBoltsDiameter + dHoleTolerance;

                    BoltPattern.Hole.HorizOffset[colCount] = 0;
                    BoltPattern.Hole.VertOffset[colCount] = 0;
                }
            }//end for 
        }
	}
}
