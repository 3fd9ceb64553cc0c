/*
 * Builds the bolt layouts for the column side of a triple gusset joint and runs the column-side
 * strength checks, each of which returns eJointStatus OK or CHECK. The two getBoltPatternOnColumn
 * methods fill a RectangularBoltPattern's row gaps, column gaps and hole sizes from
 * JointFillerData, the gusset length at the column and the first profile's dimensions. The check
 * methods then read that pattern and report bolt bearing, plate shear and gusset weld results into
 * the JointDesignReport. Each check uses the forces m_dfV, m_dfH and m_dfM at the load case index
 * nTorsorsIndex. A pattern must therefore be built before it is passed to a check. The weld check
 * also appends to the shared m_WeldsThickness list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using DSCRootsCOMLib;

namespace NAJointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Checks the column bolts of the plate connection for one load case. Ply 0 is the Pg9
        /// plate and ply 1 is the column, with their own ultimate strengths, and the result is
        /// CHECK if either the condition check or the bearing check fails.
        /// </summary>
        private eJointStatus checkBoltsOnColumn(JointFillerData fillerData, JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern,
                double dLeftOffset, double dRightOffset, double dAngleThickness, int nTorsorsIndex)
        {
            double[] dfThk = new double[2];
            double[] m_dfFU = new double[2];

            // Index 0 is the connecting plate and index 1 the column profile, in the same order as
            // dfThk below.
            m_dfFU[0] = m_PlateMaterial.Fu;
            m_dfFU[1] = m_ProfilesData[0].Material.Fu;

            dfThk[0] = fillerData.dThicknessPg9;

            bool bIsRotated;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out bIsRotated, true);
            bool bIsRotated2;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out bIsRotated2, true);
            // The bolts go through the column flange unless the main beam is rotated, in which
            // case they go through the web, so the second ply thickness follows that orientation.
            if (!bIsRotated)
                dfThk[1] = m_ProfilesData[0].tf;
            else
                dfThk[1] = m_ProfilesData[0].tw;

            double BoltLength;
            int nNumberOfBolts;
            int nNumberOfBoltsPerShearPlane;
            // Derives a lever arm and the moment and shear bolt counts from the row spacing of the
            // pattern.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out BoltLength, out nNumberOfBolts, out nNumberOfBoltsPerShearPlane);

            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.TripleGusset, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem,
                BoltPattern, m_dfFU, dfThk, true, 0.0);
            // Zero top and left offsets on both plies, with one connecting object counted.
            BoltCheck.BoltCheckingOnAdditionalObject = true;
            BoltCheck.NumberOfIdenticalConnObjs = 1;
            BoltCheck.BoltVerticalTopOffset[0] = 0.0; BoltCheck.BoltVerticalTopOffset[1] = 0.0;
            BoltCheck.BoltHorizontalLeftOffset[0] = 0.0; BoltCheck.BoltHorizontalLeftOffset[1] = 0.0;

            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;

            // The two results are combined with bitwise OR, so the CHECK bits from either step
            // stay in the returned status.
            eJointStatus nState = (JointDesignUtils.CheckState)BoltCheck.VerifyConditions() == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            nState |= (JointDesignUtils.CheckState)BoltCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0.0, m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            return nState;
        }

        /// <summary>
        /// Checks the shear strength of the column plate over a length that depends on the plate
        /// layout. The check is eccentric unless the plate is welded at the main member, and the
        /// method returns CHECK when the plate check does not pass.
        /// </summary>
        private eJointStatus checkPlateOnColumn(JointFillerData fillerData, JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, bool bWeldedAtMain, int nTorsorsIndex)
        {
            double dThickness = 0.0;
            double dLength = 0.0;

            dThickness = fillerData.dThicknessPg9;
            // Shear tab and end plate
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    for (int index = 0; index < BoltPattern.IntermedDistRows.Length; ++index)
                        dLength += BoltPattern.IntermedDistRows[index];
                }
            }
            else
            {
                // Height layout 0 uses the gusset length at the column, layout 1 the entered
                // height, and any other value the gusset length extended by both end offsets.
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

            // A plate welded at the main member is checked as concentric, and any other plate as
            // eccentric.
            bool bIsEccentric = true;
            if (bWeldedAtMain)
                bIsEccentric = false;

            // The section heading is added before the check, so the check's own subsections are
            // written under it.
            Report.AddSection(Prompts.Instance["JCheck_ShearStrengthOfThePlate"]);
            AngleStrengthCheck PlateCheck = new AngleStrengthCheck(new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, dThickness, dAngleHeight, bIsEccentric, dLength, dFu, dFy, true);
            PlateCheck.NumberOfIdenticalConnObjs = 1;
        
            PlateCheck.UseSubSections = true;
            if (PlateCheck.Check(m_dfV[nTorsorsIndex]) != JointDesignUtils.CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }
            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Checks the gusset weld for one load case. The weld length is chosen the same way as in
        /// checkPlateOnColumn. The weld is then checked for minimum size, maximum size and
        /// elastic-method strength under H, V and M, and any failing step leaves CHECK in the
        /// result.
        /// </summary>
        private eJointStatus checkWeldOnGusset(JointFillerData fillerData, JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dPlateThickness = 0.0;
            double dColumnLength = 0.0;
            double dLegSize = 0.0;

            dPlateThickness = fillerData.dThicknessPg9;

            // This starts at 1, but both branches below set it to 2 before it is used.
            int nCountBearing = 1;
            // Shear tab + End Plate
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    dColumnLength = 0.0;
                    for (int index = 0; index < BoltPattern.IntermedDistRows.Length; ++index)
                        dColumnLength += BoltPattern.IntermedDistRows[index];
                }
                nCountBearing = 2;
            }
            else
            {
                if (fillerData.nHeightLayoutPg9 == 0)
                {
                    dColumnLength = m_dGussetLengthAtColumn;
                }
                else if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dColumnLength = fillerData.dHeightPg9;
                }
                else
                    dColumnLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                nCountBearing = 2;
            }


            // The two welded plies are the plate of thickness dPlateThickness and the Pg9 plate,
            // and both use the plate material's Fu.
            double[] dPlateThk = new double[2];
            double[] dPlateFu = new double[2];

            dPlateThk[0] = fillerData.dPlateThickness;
            dPlateThk[1] = dPlateThickness;

            dPlateFu[0] = m_PlateMaterial.Fu;
            dPlateFu[1] = m_PlateMaterial.Fu;

            dLegSize = fillerData.dBeamGussetWeldTh;

            WeldStrengthCheck WCheck = new WeldStrengthCheck(NAJoints.TripleGusset, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dColumnLength,
                        dLegSize, m_dfFEXX, nCountBearing, dPlateThk, dPlateFu, false);
            WCheck.NumberOfIdenticalConnObjs = 1;
            eJointStatus nWeldState = (JointDesignUtils.CheckState)WCheck.CheckMinWeldSize() == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            nWeldState |= (JointDesignUtils.CheckState)WCheck.CheckMaxWeldSize() == JointDesignUtils.CheckState.OK? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            nWeldState |= (JointDesignUtils.CheckState)WCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == JointDesignUtils.CheckState.OK? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // The weld size is recorded only for load case index 0. Calling this method once per
            // load case therefore adds a single entry to m_WeldsThickness.
            if(nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo(){Name = Prompts.Instance["JCheck_ColumnGuss2"], Thickness = dLegSize});
            }
            
            return nWeldState;
        }

        /// <summary>
        /// Builds the two-column bolt pattern for the plate on the column and writes its row gaps,
        /// column gaps and hole sizes. fillerData is passed by ref because the row count may be
        /// raised here, and that change must reach the caller.
        /// </summary>
        private void getBoltPatternOnColumn_PlateConnection(ref JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0.0;
            dRightOffset = 0.0;
            // In vertical plate case we neeed one more row (odd number)
            if (bIncreaseNumberOfRows)
            {
                // The raised count is also stored on the joint as "NumberOfBolts", so the joint
                // parameter matches the pattern built below.
                fillerData.nNumberOfBolts++;
                m_joint.SetJointParam(fillerData.nNumberOfBolts, "NumberOfBolts");
            }

            BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameter, 2);

            double dLength = 0.0;
            // Height layouts are 0 for the gusset length, 1 for the entered height, 2 for the
            // gusset length plus both offsets, and any other value for a length built from the two
            // edge distances and the bolt spacing.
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
                dLength = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
            }
            double dRowOffsetMeasure = 0.0;
            // The row gaps start with the distance to the first bolt, then nNumberOfBolts - 1
            // spacings, then the remainder to the end. Their total is always dLength.
            if(fillerData.nHeightLayoutPg9 != 3)
            {
                // The bolts are centred on dLength and then shifted by dOffset2. For example, with
                // dLength 300, 4 bolts at 75 and dOffset2 10, the centred edge is (300 - 225) / 2
                // = 37.5. The first gap becomes 27.5 and the last becomes 300 - 252.5 = 47.5.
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
            // The last gap takes whatever length is left, so any shift applied to the first gap is
            // balanced here.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dLength - dRowOffsetMeasure;

            bool bIsRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out bIsRotated, true);
            double dAngleHeight = 0.0;
            // The available width is the profile's W when the main beam is not rotated and its H
            // when it is.
            if (!bIsRotated)
                dAngleHeight = m_ProfilesData[0].W;
            else
                dAngleHeight = m_ProfilesData[0].H;

            double dPlateHeight = 0.0;
            double dBoltsGauge = 0.0;
            // With nBoltsOnGaugeLine equal to 1, the gauge is read from the gauge lines of the
            // first input beam. Otherwise the entered gauge is used.
            if (fillerData.nBoltsOnGaugeLine == 1)
            {
                JointDesignUtils.Utils.GetGaugeLinesDist((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], out dBoltsGauge, false);
            }
            else
                dBoltsGauge = fillerData.dGauge;


            // The column gaps are edge, gauge and edge. dOffset1 moves the bolt pair sideways, and
            // the total stays equal to the plate width. For example, width 100, gauge 60 and
            // offset 5 give [25, 60, 15].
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
                // Layout 2 trims the profile width by the two width offsets. Bolt layout 1 centres
                // the bolts in the trimmed plate. Any other bolt layout keeps them where they sit
                // on the untrimmed profile. For example, width 200, gauge 100 and offsets 20 and
                // 10 give [30, 100, 40], a total of 170.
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
                // In the edge distance layout, the plate width is the gauge plus both edge
                // distances, and the offsets measure how far each side extends beyond or falls
                // inside the profile.
                dPlateHeight = dBoltsGauge + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = fillerData.dEdgeDistance1 - (dAngleHeight - dBoltsGauge) / 2.0;
                dRightOffset = fillerData.dEdgeDistance2 - (dAngleHeight - dBoltsGauge) / 2.0;
                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1; // dEdgeDist
                BoltPattern.IntermedDistCols[1] = dBoltsGauge;
                BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2; // dEdgeDist
            }

            // holes
            double dDefHoleTol = (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // The loop sets the holes of both plies. nSlottedParts 2 slots ply 0, 1 slots ply 1,
            // and 3 slots both, while any other value gives round holes of bolt diameter plus the
            // default tolerance on both plies.
            for (int i = 0; i < 2; i++)
            {
                if ((i==0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
                    (i==1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)) )
                {
                    // Slot direction 0 lengthens and offsets the hole horizontally, and any other
                    // direction does so vertically. The crosswise size stays at diameter plus
                    // tolerance.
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
        /// Checks the column bolts of the gusset bolt group, using the plate thickness
        /// dPlateThickness and the column flange or web as the two plies. It writes a new report
        /// chapter and uses the bolt standard and material given for that group.
        /// </summary>
        private eJointStatus checkBoltsExtendedOnColumn(JointFillerData fillerData, JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus nViolation = eJointStatus.eJointStatus_OK;

            double[] dfThk = new double[2];
            double[] m_dfFU = new double[2];

            m_dfFU[0] = m_PlateMaterial.Fu;
            m_dfFU[1] = m_ProfilesData[0].Material.Fu;

            dfThk[0] = fillerData.dPlateThickness;

            bool bIsRotated;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out bIsRotated, true);
            if (!bIsRotated)
                dfThk[1] = m_ProfilesData[0].tf;
            else
                dfThk[1] = m_ProfilesData[0].tw;

            // Only nGussetPlCentered equal to 2 doubles the identical connection objects, and
            // every other value counts one.
            int nObjMultiplePerConnection;
            {
                if(fillerData.nGussetPlCentered == 2)
                    nObjMultiplePerConnection = 2;
                else
                    nObjMultiplePerConnection = 1;
            }
            Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);

            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.TripleGusset, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem,
                BoltPattern, m_dfFU, dfThk, true, 0.0);
            BoltCheck.BoltCheckingOnAdditionalObject = true;
            BoltCheck.NumberOfIdenticalConnObjs = nObjMultiplePerConnection; // include identical objects on the other side, right and left column flange
            BoltCheck.BoltVerticalTopOffset[0] = 0.0; BoltCheck.BoltVerticalTopOffset[1] = 0.0;
            BoltCheck.BoltHorizontalLeftOffset[0] = 0.0; BoltCheck.BoltHorizontalLeftOffset[1] = 0.0;

            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sBGBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sBGBoltsMaterial;

            BoltCheck.BoltCheckingOnAdditionalObject = true;
            // The condition and bearing results are ORed into the starting OK status, so a CHECK
            // from either step is returned.
            nViolation = nViolation |
                            ((JointDesignUtils.CheckState)BoltCheck.VerifyConditions() == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
                            ((JointDesignUtils.CheckState)BoltCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0.0, m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == JointDesignUtils.CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

            return nViolation;
        }

        /// <summary>
        /// Builds the gusset bolt group on the column. It has two groups of rows along the gusset
        /// and one or two mirrored sets of columns across, plus round holes of diameter plus the
        /// default tolerance on both plies.
        /// </summary>
        private void getBoltPatternOnColumn(JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, 16.0, 2);

            int nRows = fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along;
            int nCols;
            if (fillerData.nCreateBoltsInside == 1)
            {
                // When bolts are created on both sides, the columns are doubled. With zero
                // dTrusquinage the two sides share the centre column, so 3 across gives 5 columns.
                nCols = 2 * fillerData.nNoBoltsAcross - (fillerData.dTrusquinage == 0 ? 1 : 0);
            }
            else
            {
                nCols = fillerData.nNoBoltsAcross;
            }
            BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, nRows, nCols, fillerData.dBGDiameter, 2);

            double dFirstBoltOffset;
            // Position mode 0 places the first row so that the gap between the groups sits
            // dDistanceBoltsFromCenter from the start. Any other mode uses the entered distance.
            // Negative results are clamped to 0.
            if (fillerData.nBoltsPositionAlong == 0)
                dFirstBoltOffset = dDistanceBoltsFromCenter -
                    fillerData.dDistBtwGroups / 2 - (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
            else
                dFirstBoltOffset = fillerData.dDistGussetBoltAlong;

            if (dFirstBoltOffset < 0)
                dFirstBoltOffset = 0;

            // The remainder of the gusset length after the first offset and both group extents is
            // the last gap. For example, with length 400, centre distance 200, group gap 100 and
            // two groups of 3 bolts at 50, the first gap is 50 and the last is 400 - 350 = 50.
            double dLastBoltOffset = m_dGussetLengthAtColumn - dFirstBoltOffset - fillerData.dDistBtwGroups -
                (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1 -
                (fillerData.nBoltsInGroup2Along - 1) * fillerData.dDist4Gr2;
            if (dLastBoltOffset < 0)
                dLastBoltOffset = 0;

            // Row gaps in order are the first offset, group 1 spacings, the gap between the
            // groups, group 2 spacings, and the last offset.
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
            // The depth used across the column is H when the main beam is not rotated and W when
            // it is.
            if (!bIsRotated)
                dPlateHeight = m_ProfilesData[0].H;
            else
                dPlateHeight = m_ProfilesData[0].W;

            // The top bolt sits so that the outermost bolt lands dTrusquinage from mid-depth. For
            // example, depth 300, dTrusquinage 50 and 2 bolts at 60 give 150 - 50 - 60 = 40.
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
            // A non-zero dTrusquinage puts a central gap after the first set of columns. It is
            // twice dTrusquinage when both sides are bolted, so the example gives [40, 60, 100,
            // 60, 40], a total of 300. With zero dTrusquinage the sets share a centre bolt
            // instead.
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
            // When both sides are bolted, the second set mirrors the first, ending with the same
            // edge distance as the top. With one side only, the last column gap is the distance to
            // mid-depth.
            if (fillerData.nCreateBoltsInside == 1)//2 colums
            {
                for (int i = nBoltsPart1 + 1; i < nTotalBolts; i++)
                    BoltPattern.IntermedDistCols[i] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[nTotalBolts] = dFirstBoltOffsetFromTop;
            }

            // holes
            double dDefHoleTol = (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBGDiameter + dDefHoleTol;
                BoltPattern.Hole.VertLength[i] = fillerData.dBGDiameter + dDefHoleTol;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Splits the bolt rows at their centroid into two halves and returns the distance between
        /// the mean positions of those halves, together with the bolt count on each side, doubled
        /// for the two columns. A centre bolt lying exactly on the centroid is counted in neither
        /// half.
        /// </summary>
        private void computeBoltData4ColumnFlange_BeamSituation(JointDesignUtils.RectangularBoltPattern BoltPattern,
                                                                        out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts)
        {
            dfDistBtwWeightCenters = 0;

            double dfJointLength = 0;
            int i;

            nNumberOfMomentCapableBolts = 0;
            nNumberOfShearCapableBolts = 0;

            double dfBitsOfArm = 0;

            double[] dfDistances = new double[20];

            // The pattern holds one more row gap than rows, because of the two edge distances.
            int nNumberOfBolts = BoltPattern.IntermedDistRows.Length - 1;

            double dfJointWeightCenter;
            double dfMinMomentArm;

            // go through and create an array of distances
            for (i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                dfDistances[i - 1] = BoltPattern.IntermedDistRows[i];
                dfJointLength += BoltPattern.IntermedDistRows[i];
            }

            dfJointWeightCenter = 0;
            dfBitsOfArm = 0;
            // This sums each row's position measured from the first row and divides by the row
            // count to give the centroid. For example, 4 rows at 75 are at 0, 75, 150 and 225, so
            // the centroid is 450 / 4 = 112.5.
            for (i = 0; i < nNumberOfBolts - 1; ++i)
            {
                dfJointWeightCenter += dfDistances[i] + dfBitsOfArm;
                dfBitsOfArm += dfDistances[i];
            }
            dfJointWeightCenter /= nNumberOfBolts;

            double dfSumArmCoefs = 0;
            double dfBitsOfArmBack = 0;
            bool bIsAllBoltsFor1Field = false;

            dfBitsOfArm = 0;
            // The loop walks the rows until one reaches the centroid. The sum of the positions of
            // the rows before that one, divided by their count, is the mean position of the first
            // half. In the example this is (0 + 75) / 2 = 37.5, with 2 bolts.
            for (i = 0; i < nNumberOfBolts - 1; ++i)// go through the bolt groups layout
            {
                dfBitsOfArmBack = dfSumArmCoefs; //the summary of the coef over previous bolt groups

                dfSumArmCoefs += dfDistances[i] + dfBitsOfArm;  
                dfBitsOfArm += dfDistances[i];

                if (dfBitsOfArm > dfJointWeightCenter || JointDesignUtils.Utils.Equals(dfBitsOfArm, dfJointWeightCenter))
                {
                    dfSumArmCoefs = dfBitsOfArmBack;//choose the last coef sum
                    nNumberOfMomentCapableBolts = i + 1; //one side bolt number, there is the single bolts in the center
                    // A row exactly on the centroid, as in 3 rows at 75 (centroid 75), is excluded
                    // from both halves.
                    if (JointDesignUtils.Utils.Equals(dfBitsOfArm, dfJointWeightCenter))
                    {
                        bIsAllBoltsFor1Field = true;
                        break;
                    }
                    else break;
                }
            }
            dfSumArmCoefs /= nNumberOfMomentCapableBolts;

            dfMinMomentArm = 0;
            dfBitsOfArmBack = 0;
            nNumberOfShearCapableBolts = nNumberOfBolts - nNumberOfMomentCapableBolts;
            if (bIsAllBoltsFor1Field)
                nNumberOfShearCapableBolts = nNumberOfShearCapableBolts - 1;

            // This sums the distances of the far half's rows from the last row. In the example it
            // is (0 + 75) / 2 = 37.5. In the 3-row case the loop is empty and the arm is 0.
            for (i = nNumberOfBolts - 2; i >= nNumberOfShearCapableBolts + (bIsAllBoltsFor1Field ? 1 : 0); --i)
            {
                dfMinMomentArm += dfDistances[i] + dfBitsOfArmBack;
                dfBitsOfArmBack += dfDistances[i];
            }
            dfMinMomentArm /= nNumberOfShearCapableBolts;

            // The example gives 225 - 37.5 - 37.5 = 150, and the 3-row case gives 150 - 0 - 0 =
            // 150.
            dfDistBtwWeightCenters = dfJointLength - dfSumArmCoefs - dfMinMomentArm;

            // The counts are doubled because these patterns are built with two bolt columns.
            nNumberOfMomentCapableBolts = nNumberOfMomentCapableBolts * 2;
            nNumberOfShearCapableBolts = nNumberOfShearCapableBolts * 2;
        }
    }
}
