/*
 * Carries out the column side of a double gusset joint's design. Situation presize values are read
 * into the filler data; the weld and the end plate or gusset on the column are checked one load
 * case at a time; and the bolt patterns on the column are laid out. The checks share the class's
 * fields: the joint, the profile data at index 0, the plate material, the gusset length at the
 * column, and the force arrays m_dfH, m_dfV and m_dfM indexed by load case. Results are written to
 * the report passed in, and two computations are passed on to BracingToPlateDesign and to a
 * TripleGussetDesign built on the same joint.
 */
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
    // The column-side helpers that CheckJoint and PresizeJoint call, as TripleGussetDesign has them.
    public partial class DoubleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Passes six names to Utils.useSituationParameter, then reads three of them into the
        /// filler data; the bolt standard, material and set are passed but not read here. When the
        /// joint has no value, GDDiameter falls back to the defaults provider's Diameter and the
        /// two diagonal distances fall back to 20.0.
        /// </summary>
        private void setSituationPresizeValues(ref JointFillerData fillerData)
        {
            Utils.useSituationParameter(m_joint, "GDBoltsStandard");
            Utils.useSituationParameter(m_joint, "GDBoltsMaterial");
            Utils.useSituationParameter(m_joint, "GDBoltsSet");
            Utils.useSituationParameter(m_joint, "GDDiameter");
            Utils.useSituationParameter(m_joint, "Dist2Diag1");
            Utils.useSituationParameter(m_joint, "Dist2Diag2");

            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter",
                                                           ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.dDist2Diag1 = (double)Utils.getJointParameter(m_joint, "Dist2Diag1", 20.0);
            fillerData.dDist2Diag2 = (double)Utils.getJointParameter(m_joint, "Dist2Diag2", 20.0);
        }

        private eJointStatus checkWeldOnColumn(JointFillerData fillerData, JointDesignReport Report, int nTorsorsIndex)
        {
            // The check starts from the gusset itself, its plate thickness and its length along
            // the column; an end plate (nCreateEndPlatePg9 of 1) replaces both.
            double dThickness = fillerData.dPlateThickness;
            double dLength = m_dGussetLengthAtColumn;
            double dThroatSize = fillerData.dBeamGussetWeldTh;
            if (fillerData.nCreateEndPlatePg9 == 1)
            {
                dThickness = fillerData.dThicknessPg9;
                // Height layout 1 takes the entered height, and layout 2 extends the gusset length
                // by both offsets, e.g. 300 + 25 + 25 = 350; layout 0 keeps the gusset length.
                if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dLength = fillerData.dHeightPg9;
                }
                else if (fillerData.nHeightLayoutPg9 == 2)
                {
                    dLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }
            }

            bool bRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated(((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]), ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]), out bRotated, true);
            double dMaterialThickness;
            // When the members are not rotated, the weld meets the flange thickness tf of member
            // 0; when they are rotated, it meets the web thickness tw.
            if (bRotated == false)
                dMaterialThickness = m_ProfilesData[0].tf;
            else
                dMaterialThickness = m_ProfilesData[0].tw;

            // The weld joins two materials: index 0 is the plate or end plate and index 1 is
            // member 0, each given with its thickness and ultimate strength Fu.
            int n = 2;
            double[] dMaterialThickness1 = new double[2];
            double[] dMaterialFu1 = new double[2];
            dMaterialThickness1[0] = dThickness;
            dMaterialThickness1[1] = dMaterialThickness;
            dMaterialFu1[0] = m_PlateMaterial.Fu;
            dMaterialFu1[1] = m_ProfilesData[0].Material.Fu;
            WeldStrengthCheck WeldChecker = new WeldStrengthCheck(NAJoints.DoubleGusset,
                                                                 new UnitsManager(m_joint.Units),
                                                                 Report,
                                                                 m_NAStandard,
                                                                 m_DesignSystem,
                                                                 dLength,
                                                                 dThroatSize,
                                                                 m_dfFEXX,
                                                                 n,
                                                                 dMaterialThickness1,
                                                                 dMaterialFu1,
                                                                 false
                                                                 );

            if (fillerData.nCreateEndPlatePg9 == 0)
                WeldChecker.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
            else
                WeldChecker.NumberOfIdenticalConnObjs = 1; //because of 4 welds
            // The non-short-circuit | runs all three checks, so each one writes its part of the
            // report, and a CHECK flag returned by any of them stays set in the result.
            eJointStatus res = (WeldChecker.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
                              (WeldChecker.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
                              (WeldChecker.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

            // The weld goes into the summary only on the first load case, so it is listed once
            // however many cases are checked.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], Thickness = dThroatSize });
            }
            return res;
        }

        /// <summary>
        /// Checks the end plate or gusset on the column for shear under the vertical force of one
        /// load case.
        /// </summary>
        private eJointStatus checkPlateOnColumn(JointFillerData fillerData, JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, bool bWeldedAtMain, int nTorsorsIndex)
        {
            double dThickness = 0.0;
            double dLength = 0.0;

            // The thickness is always the Pg9 end plate thickness, whichever layout follows.
            dThickness = fillerData.dThicknessPg9;
            // Shear tab and end plate
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                // With a shear tab and end plate (2), the sheared length is the sum of all row
                // distances, edge distances included, which is the full pattern length; an empty
                // array leaves it at 0.
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    for (int index = 0; index < BoltPattern.IntermedDistRows.Length; ++index)
                        dLength += BoltPattern.IntermedDistRows[index];
                }
            }
            else
            {
                // Otherwise the height layout sets the length: 0 gives the gusset length, 1 the
                // entered height, and any other value the gusset length plus both offsets.
                if (fillerData.nHeightLayoutPg9 == 0)
                {
                    dLength = m_dGussetLengthAtColumn;
                }
                else if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dLength = fillerData.dHeightPg9;
                }
                else
                    dLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            }
            double dFu, dFy;
            dFu = 0.0; dFy = 0.0;
            dFu = m_PlateMaterial.Fu;
            dFy = m_PlateMaterial.Fy;

            double dAngleHeight = m_ProfilesData[0].H;

            // The plate is checked as eccentrically loaded unless it is welded at the main member.
            bool bIsEccentric = true;
            if (bWeldedAtMain)
                bIsEccentric = false;

            Report.AddSection(Prompts.Instance["JCheck_ShearStrengthOfThePlate"]);
            AngleStrengthCheck PlateCheck = new AngleStrengthCheck(new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, dThickness, dAngleHeight, bIsEccentric, dLength, dFu, dFy, true);
            PlateCheck.NumberOfIdenticalConnObjs = 1;
        
            PlateCheck.UseSubSections = true;
            // Only the vertical force of this load case is checked, and any state other than OK
            // becomes CHECK.
            if (PlateCheck.Check(m_dfV[nTorsorsIndex]) != JointDesignUtils.CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }
            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Builds the two-column bolt pattern of the end plate on the column from the height and
        /// width layouts.
        /// </summary>
        private void getBoltPatternOnColumn_PlateConnection(ref JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0.0;
            dRightOffset = 0.0;
            // In vertical plate case we neeed one more row (odd number)
            if (bIncreaseNumberOfRows)
            {
                // fillerData is passed by ref, so the caller sees the extra row, which is also
                // written back to the joint's NumberOfBolts; each call with the flag set adds one
                // more.
                fillerData.nNumberOfBolts++;
                m_joint.SetJointParam(fillerData.nNumberOfBolts, "NumberOfBolts");
            }

            // The pattern has nNumberOfBolts rows in two columns, so IntermedDistRows holds
            // nNumberOfBolts + 1 distances: an edge, the spacings and another edge.
            BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameter, 2);

            double dLength = 0.0;
            if(fillerData.nHeightLayoutPg9 == 0)
            {
                dLength = m_dGussetLengthAtColumn;
            }
            else if(fillerData.nHeightLayoutPg9 == 1)
            {
                dLength = fillerData.dHeightPg9;
            }
            else if(fillerData.nHeightLayoutPg9 == 2) //Offset From Ends
                dLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            else
            {
                // Layout 3 builds the length from the bolts: edge distances 3 and 4 plus the
                // spacings between rows.
                dLength = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
            }
            double dRowOffsetMeasure = 0.0;
            if(fillerData.nHeightLayoutPg9 != 3)
            {
                // The other layouts centre the rows on the length and then shift them by dOffset2:
                // a length of 300 with 3 bolts at 75 gives (300 − 150) / 2 = 75, and a dOffset2 of
                // 10 makes the first distance 65.
                double distFirstBolt = (dLength - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2.0;
                dRowOffsetMeasure += (distFirstBolt - fillerData.dOffset2);

                BoltPattern.IntermedDistRows[0] = distFirstBolt - fillerData.dOffset2;
            }
            else
            {
                dRowOffsetMeasure += fillerData.dEdgeDistance3;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
            }
            for (int i = 1; i < fillerData.nNumberOfBolts; i++)
            {
                dRowOffsetMeasure += fillerData.dIntermediateDistance;
                BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistance;
            }
            // The last distance takes whatever remains, so the row distances always sum to the
            // length: 300 − (65 + 75 + 75) = 85. In layout 3 it comes out as dEdgeDistance4.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dLength - dRowOffsetMeasure;

            bool bIsRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out bIsRotated, true);
            double dAngleHeight = 0.0;
            // Across the plate, the W of profile 0 is used unless the members are rotated, when
            // its H is used, the reverse of getBoltPatternOnColumn.
            if (!bIsRotated)
                dAngleHeight = m_ProfilesData[0].W;
            else
                dAngleHeight = m_ProfilesData[0].H;

            double dPlateHeight = 0.0;
            double dBoltsGauge = 0.0;
            // When nBoltsOnGaugeLine is 1, the gauge comes from the gauge lines of input object 0;
            // otherwise the entered gauge is used.
            if (fillerData.nBoltsOnGaugeLine == 1)
            {
                JointDesignUtils.Utils.GetGaugeLinesDist((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], out dBoltsGauge, false);
            }
            else
                dBoltsGauge = fillerData.dGauge;


            // Each width layout gives three column distances (edge, gauge, edge) that sum to the
            // plate width. dOffset1 moves both bolts away from the first edge: a width of 200,
            // gauge 100 and offset 10 give 60, 100, 40.
            if (fillerData.nWidthLayoutPg9 == 0)
            {
                dPlateHeight = dAngleHeight;
                BoltPattern.IntermedDistCols[0] = (dPlateHeight - dBoltsGauge) / 2.0 + fillerData.dOffset1; // dEdgeDist
                BoltPattern.IntermedDistCols[1] = dBoltsGauge;
                BoltPattern.IntermedDistCols[2] =(dPlateHeight - dBoltsGauge) / 2.0 - fillerData.dOffset1; // dEdgeDist
            }
            else if (fillerData.nWidthLayoutPg9 == 1)
            {
                dPlateHeight = fillerData.dWidthPg9;
                dLeftOffset = (dPlateHeight - dAngleHeight) / 2.0;
                dRightOffset = dLeftOffset;
                BoltPattern.IntermedDistCols[0] = (dPlateHeight - dBoltsGauge) / 2.0 + fillerData.dOffset1; // dEdgeDist
                BoltPattern.IntermedDistCols[1] = dBoltsGauge;
                BoltPattern.IntermedDistCols[2] = (dPlateHeight - dBoltsGauge) / 2.0 - fillerData.dOffset1; // dEdgeDist
            }
            else if (fillerData.nWidthLayoutPg9 == 2)
            {
                // Layout 2 trims the member height by both width offsets; bolt layout 1 centres
                // the bolts on the trimmed plate, and any other bolt layout keeps them where they
                // sit on the full height.
                dPlateHeight = dAngleHeight - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
                dLeftOffset = -fillerData.dWidthOffset1Pg9;
                dRightOffset = -fillerData.dWidthOffset2Pg9;
                if (fillerData.nBoltLayout == 1)
                {
                    BoltPattern.IntermedDistCols[0] = (dPlateHeight - dBoltsGauge) / 2.0 + fillerData.dOffset1; // dEdgeDist
                    BoltPattern.IntermedDistCols[1] = dBoltsGauge;
                    BoltPattern.IntermedDistCols[2] =(dPlateHeight - dBoltsGauge) / 2.0 - fillerData.dOffset1; // dEdgeDist
                }
                else
                {
                    BoltPattern.IntermedDistCols[0] = (dAngleHeight - dBoltsGauge) / 2.0 - fillerData.dWidthOffset1Pg9 + fillerData.dOffset1; // dEdgeDist
                    BoltPattern.IntermedDistCols[1] = dBoltsGauge;
                    BoltPattern.IntermedDistCols[2] = (dAngleHeight - dBoltsGauge) / 2.0 - fillerData.dWidthOffset2Pg9 - fillerData.dOffset1; // dEdgeDist
                }
            }
            else //Edges Distance
            {
                dPlateHeight = dBoltsGauge + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = fillerData.dEdgeDistance1 - (dAngleHeight - dBoltsGauge) / 2.0;
                dRightOffset = fillerData.dEdgeDistance2 - (dAngleHeight - dBoltsGauge) / 2.0;
                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1; // dEdgeDist
                BoltPattern.IntermedDistCols[1] = dBoltsGauge;
                BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2; // dEdgeDist
            }

            // holes
            double dDefHoleTol = (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                // The hole arrays are indexed by the two connected parts: nSlottedParts 2 slots
                // part 0, 1 slots part 1, 3 slots both, and any other value slots neither.
                if ((i==0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
                    (i==1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)) )
                {
                    // Slot direction 0 runs the slot horizontally with its offset along that axis,
                    // and any other value runs it vertically; the short side is the bolt diameter
                    // plus the default hole tolerance.
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dDefHoleTol;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0.0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] =  fillerData.dBoltsDiameter + dDefHoleTol;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0.0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dDefHoleTol;
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dDefHoleTol;
                    BoltPattern.Hole.HorizOffset[i] = 0.0;
                    BoltPattern.Hole.VertOffset[i] = 0.0;
                }
            }

            dLeftOffset = 0.0;
            dRightOffset = 0.0;
        }

        /// <summary>
        /// Builds the bolt pattern of the gusset on the column from the two bolt groups along and
        /// the bolts across.
        /// </summary>
        private void getBoltPatternOnColumn(JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, 16.0, 2);

            int nRows = fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along;
            int nCols;
            // With bolts inside, there are two mirrored sets across. A zero trusquinage makes the
            // sets share the centre column, so 3 across gives 5 columns; otherwise it gives 6.
            if (fillerData.nCreateBoltsInside == 1)
            {
                nCols = 2 * fillerData.nNoBoltsAcross - (fillerData.dTrusquinage == 0 ? 1 : 0);
            }
            else
            {
                nCols = fillerData.nNoBoltsAcross;
            }
            BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, nRows, nCols, fillerData.dBGDiameter, 2);

            double dFirstBoltOffset;
            // Position 0 places the two groups symmetrically about dDistanceBoltsFromCenter: at
            // 200, with an 80 gap and group 1 of 3 bolts at 60, the first bolt sits 200 − 40 − 120
            // = 40 from the end.
            if (fillerData.nBoltsPositionAlong == 0)
                dFirstBoltOffset = dDistanceBoltsFromCenter -
                    fillerData.dDistBtwGroups / 2 - (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
            else
                dFirstBoltOffset = fillerData.dDistGussetBoltAlong;

            if (dFirstBoltOffset < 0)
                dFirstBoltOffset = 0;

            // The last distance is the gusset length left after the first distance, the gap and
            // the spacings of both groups, so the row distances sum to that length whenever the
            // remainder is not negative.
            double dLastBoltOffset = m_dGussetLengthAtColumn - dFirstBoltOffset - fillerData.dDistBtwGroups -
                (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1 -
                (fillerData.nBoltsInGroup2Along - 1) * fillerData.dDist4Gr2;
            if (dLastBoltOffset < 0)
                dLastBoltOffset = 0;

            // The rows hold nRows + 1 distances: the first offset, group 1's spacings, the gap at
            // index nBoltsInGroup1Along, group 2's spacings and the last offset.
            BoltPattern.IntermedDistRows[0] = dFirstBoltOffset;
            for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
            BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
            for (int i = fillerData.nBoltsInGroup1Along + 1; i < fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along; i++)
                BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr2;
            BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along] = dLastBoltOffset;
 
            bool bIsRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out bIsRotated, true);
            double dPlateHeight = 0.0;
            if (!bIsRotated)
                dPlateHeight = m_ProfilesData[0].H;
            else
                dPlateHeight = m_ProfilesData[0].W;

            // The top bolt is placed so that the innermost bolt of the set sits trusquinage from
            // mid-height: a height of 300, trusquinage 20 and 3 bolts at 50 give 150 − 20 − 100 =
            // 30.
            double dFirstBoltOffsetFromTop = dPlateHeight / 2 - fillerData.dTrusquinage -
                (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
            double dCenterPartOffsetCentered = 0;
            if (fillerData.nCreateBoltsInside == 1)//2 colums
                dCenterPartOffsetCentered = 2 * fillerData.dTrusquinage;
            else
                dCenterPartOffsetCentered = fillerData.dTrusquinage;
            // first column distance is the edge distance of the top bolt from the top edge
            BoltPattern.IntermedDistCols[0] = dFirstBoltOffsetFromTop;
            for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
                BoltPattern.IntermedDistCols[i] = fillerData.dDistBtwBoltsAcross;

            int nBoltsPart1;
            int nTotalBolts;
            // A non-zero trusquinage puts a centre gap after the first set, 2 × trusquinage when
            // both sides have bolts. A zero trusquinage makes the last bolt of the first set also
            // the first of the mirrored set, so one column fewer is counted.
            if (fillerData.dTrusquinage != 0)
            {
                nBoltsPart1 = fillerData.nNoBoltsAcross;
                nTotalBolts = 2 * nBoltsPart1;
                BoltPattern.IntermedDistCols[fillerData.nNoBoltsAcross] = dCenterPartOffsetCentered;
            }
            else
            {
                nBoltsPart1 = fillerData.nNoBoltsAcross - 1;
                nTotalBolts = 2 * fillerData.nNoBoltsAcross - 1;
            }
            // The mirrored set repeats the spacings and ends with the same edge distance as the
            // top: with trusquinage 0 and 3 across, the distances are 30, 50, 50, 50, 50, 30.
            if (fillerData.nCreateBoltsInside == 1)//2 colums
            {
                for (int i = nBoltsPart1 + 1; i < nTotalBolts; i++)
                    BoltPattern.IntermedDistCols[i] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[nTotalBolts] = dFirstBoltOffsetFromTop;
            }

            // holes
            double dDefHoleTol = (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Both parts get round holes of the bolt diameter plus the default hole tolerance;
            // this pattern has no slots.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBGDiameter + dDefHoleTol;
                BoltPattern.Hole.VertLength[i] = fillerData.dBGDiameter + dDefHoleTol;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        private static void computeBoltData4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern, out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts)
            => BracingToPlateDesign.computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dfDistBtwWeightCenters, out nNumberOfMomentCapableBolts, out nNumberOfShearCapableBolts);

        /// <summary>
        /// Diagonals are input objects 1 and 2, laid out as in TripleGussetDesign.
        /// </summary>
        private double computeDistToGaugeLines4Angles(int nDiagIndex)
            => new TripleGussetDesign { Joint = m_joint }.computeDistToGaugeLines4Angles(nDiagIndex);
    }
}
