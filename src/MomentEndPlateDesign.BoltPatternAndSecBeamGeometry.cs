/*
 * Lays out the bolt rows and columns, the hole sizes and the spacing limits of a moment end plate
 * joining a secondary beam to a main beam. The inputs are joint parameters and the secondary
 * beam's height at its cut. getSecBeamHeightAtShortening fills m_dSecBeamHeight and
 * m_dSecBeamFlangeThick from the beam's section at a shortening plane. getBoltPattern reads
 * m_dSecBeamHeight to place the top, main and bottom bolt rows and the plate edges. Once the row
 * distances are stored, it calls getDistBtwPlateAndSecBeamTop, which reads those row distances
 * back and also stores its result in m_dTopDistBtwSecBeamAndPlate. getBoltPattern then splits the
 * row gaps into bands against the beam depth to find the minimum and maximum bolt spacing.
 */
using System;
using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NAJointDesign
{
    public partial class MomentEndPlateDesign :
        INodeStressAppModule,
        INodeStressAppAutoConnection,
        INodeStressAppModuleExtension
    {
        /// <summary>
        /// Builds the plate's RectangularBoltPattern in three steps. First it finds the vertical
        /// gaps between consecutive bolt rows. Then it adds the two edge distances that close those
        /// gaps against the plate top and bottom, and fills the horizontal column distances. Last
        /// it sets the hole sizes and the minimum and maximum spacing. Rows come from three
        /// sources: optional top rows, the main rows in groups 1 and 2, and optional bottom rows.
        /// OutsideBolts chooses the extra rows: 1 adds top rows, 2 adds bottom rows, and 3 adds
        /// both.
        /// </summary>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows = false)
        {
            int lPlateHeightLayout = (int)(Utils.getJointParameter(m_joint, "PlateHeightLayout", 1));
            int lTotalStartDistance = (int)(Utils.getJointParameter(m_joint, "TotalStartDistance", 1));
            double dfLayoutDistance = (double)(Utils.getJointParameter(m_joint, "LayoutDistance", 75.0));
            double dfHeightProj1 = (double)(Utils.getJointParameter(m_joint, "HeightProj1", 50.0));
            double dfHeightProj2 = (double)(Utils.getJointParameter(m_joint, "HeightProj2", 50.0));
            double dfPlateHeight = (double)(Utils.getJointParameter(m_joint, "PlateHeight", 10.0));
            int lPlateWidthLayout = (int)(Utils.getJointParameter(m_joint, "PlateWidthLayout", 2));
            int lBoltsOnGaugeLine = (int)(Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1));
            int lBoltsDefinedByMainBeam =
                (int)(Utils.getJointParameter(m_joint, "BoltsDefinedByMainBeam", 0));
            int lNumberOfBoltsPerSide = (int)(Utils.getJointParameter(m_joint, "NumberOfBoltsPerSide", 1));
            double dfCenterDistance = (double)(Utils.getJointParameter(m_joint, "CenterDistance", 75.0));
            double dfWidth = (double)(Utils.getJointParameter(m_joint, "Width", 10.0));
            double dfIntermediateDistance = (double)(Utils.getJointParameter(m_joint, "IntermediateDistance", 75.0));
            double dfWidthProj1 = (double)(Utils.getJointParameter(m_joint, "WidthProj1", 50.0));
            double dfWidthProj2 = (double)(Utils.getJointParameter(m_joint, "WidthProj2", 50.0));
            double dfOffsetFromCenter = (double)(Utils.getJointParameter(m_joint, "OffsetFromCenter", 0.0));
            int lMainBoltLayout = (int)(Utils.getJointParameter(m_joint, "MainBoltLayout", (int)0));
            int lnGr1Lines = (int)(Utils.getJointParameter(m_joint, "Gr1Lines", 1));
            int lnGr2Lines = (int)(Utils.getJointParameter(m_joint, "Gr2Lines", 1));
            int lnOutsideBolts = (int)(Utils.getJointParameter(m_joint, "OutsideBolts", (int)0));
            int lnFromLastBoltTop = (int)(Utils.getJointParameter(m_joint, "FromLastBoltTop", (int)0));
            int lnFromLastBoltBottom = (int)(Utils.getJointParameter(m_joint, "FromLastBoltBottom", (int)0));
            int lnTopLines = (int)(Utils.getJointParameter(m_joint, "TopLines", 1));
            int lnBottomLines = (int)(Utils.getJointParameter(m_joint, "BottomLines", 1));
            double dfnGr1StartDistance = (double)(Utils.getJointParameter(m_joint, "Gr1StartDistance", 75.0));
            double dfnGr2StartDistance = (double)(Utils.getJointParameter(m_joint, "Gr2StartDistance", 75.0));
            double dfnGr1IntermedDist = (double)(Utils.getJointParameter(m_joint, "Gr1IntermedDist", 75.0));
            double dfnGr2IntermedDist = (double)(Utils.getJointParameter(m_joint, "Gr2IntermedDist", 75.0));
            double dfnTopStartDistance = (double)(Utils.getJointParameter(m_joint, "TopStartDistance", 75.0));
            double dfnBottomStartDistance = (double)(Utils.getJointParameter(m_joint, "BottomStartDistance", 75.0));
            double dfnTopIntermedDist = (double)(Utils.getJointParameter(m_joint, "TopIntermedDist", 75.0));
            double dfnBottomIntermedDist = (double)(Utils.getJointParameter(m_joint, "BottomIntermedDist", 75.0));
            // Counts every bolt row. For example, Gr1Lines 2, Gr2Lines 2, TopLines 1 and
            // OutsideBolts 3 with BottomLines 1 give 2 + 2 + 1 + 1 = 6 rows.
            int lnBolts = lnGr1Lines + lnGr2Lines;
            if (lnOutsideBolts == 1 || lnOutsideBolts == 3)
                lnBolts = lnBolts + lnTopLines;
            if (lnOutsideBolts == 2 || lnOutsideBolts == 3)
                lnBolts = lnBolts + lnBottomLines;
            // The array holds one slot per row, but n bolt rows only have n - 1 gaps between them.
            // The last slot is never filled, and the loops that read the array stop one short of
            // its length.
            double[] dfIntermedDistRows = new double[lnBolts];
            int n = 0;

            double dfBeamHeight = 0.0;
            // dfBeamHeight is the span from the first main row to the last main row. For example,
            // Gr1Lines 2, Gr1IntermedDist 75, Gr2StartDistance 100, Gr2Lines 2 and Gr2IntermedDist
            // 75 give 75 + 100 + 75 = 250.
            if (lnGr1Lines != 0) dfBeamHeight += ((lnGr1Lines - 1) * dfnGr1IntermedDist + (lnGr2Lines != 0 ? dfnGr2StartDistance : 0.0));
            // With no group 2 lines the group gap and this term are both left out, since no
            // group 2 line follows.
            if (lnGr2Lines != 0) dfBeamHeight += (lnGr2Lines - 1) * dfnGr2IntermedDist;
            // The top rows are written first, so their gaps take the first slots of the array.
            // Their internal gaps come first, then the single gap down to the first main row.
            if (lnOutsideBolts == 1 || lnOutsideBolts == 3)
            {
                if (lnTopLines > 0)
                {
                    for (int i = 1; i < lnTopLines; i++)
                    {
                        dfIntermedDistRows[n] = dfnTopIntermedDist; n++;
                    }
                    if ((lnGr1Lines + lnGr2Lines) > 0)
                    {
                        // With FromLastBoltTop set, the gap to the first main row is just
                        // TopStartDistance. Otherwise the gap is built from both rows' distances
                        // to the beam top.
                        if (lnFromLastBoltTop == 1)
                        {
                            dfIntermedDistRows[n] = dfnTopStartDistance; n++;
                        }
                        else
                        {
                            if (lMainBoltLayout == 0)
                            {
                                if (lnGr1Lines > 0)
                                {

                                    // With MainBoltLayout 0, the top rows are TopStartDistance
                                    // above the reference edge and the first main row is its start
                                    // distance below it, so the gap is the sum of the two. Group 2
                                    // gives the start distance only when group 1 is empty.
                                    dfIntermedDistRows[n] = dfnTopStartDistance + dfnGr1StartDistance; n++;
                                }
                                else if (lnGr2Lines > 0)
                                {
                                    dfIntermedDistRows[n] = dfnTopStartDistance + dfnGr2StartDistance; n++;
                                }
                            }
                            else
                            {
                                // Any MainBoltLayout other than 0 centres the main rows on the
                                // secondary beam depth. The first main row is then (height - span)
                                // / 2 below the beam top. For example, with height 400 and span
                                // 250, the gap is 75 + TopStartDistance.
                                dfIntermedDistRows[n] = (m_dSecBeamHeight - dfBeamHeight) / 2.0 + dfnTopStartDistance; n++;
                            }
                        }
                    }
                }
            }
            // Main rows follow the top gaps: the group 1 gaps, then Gr2StartDistance as the gap
            // between the two groups, then the group 2 gaps.
            if ((lnGr1Lines + lnGr2Lines) > 0)
            {
                for (int i = 1; i < lnGr1Lines; i++)
                {
                    dfIntermedDistRows[n] = dfnGr1IntermedDist; n++;
                }
                // The gap between the groups is written only when both groups have rows. A lone
                // group contributes just its own internal gaps.
                if (lnGr1Lines > 0 && lnGr2Lines > 0)
                {
                    dfIntermedDistRows[n] = dfnGr2StartDistance; n++;
                }
                for (int i = 1; i < lnGr2Lines; i++)
                {
                    dfIntermedDistRows[n] = dfnGr2IntermedDist; n++;
                }
            }
            // The bottom rows take the gap from the last main row first, then their own internal
            // gaps.
            if (lnOutsideBolts == 2 || lnOutsideBolts == 3)
            {
                if (lnBottomLines > 0)
                {
                    double dfDistToBottom = 0.0;
                    if (lMainBoltLayout == 0)
                    {
                        if (lnGr1Lines > 0)
                        {
                            // With MainBoltLayout 0, the main rows hang from the start distance,
                            // so the rest of the beam depth lies below them. For example, height
                            // 400, span 250 and Gr1StartDistance 60 leave 400 - 310 = 90.
                            dfDistToBottom = m_dSecBeamHeight - (dfBeamHeight + dfnGr1StartDistance);
                        }
                        else
                        {
                            dfDistToBottom = m_dSecBeamHeight - (dfBeamHeight + dfnGr2StartDistance);
                        }
                    }
                    else
                    {
                        // When the main rows are centred, the same margin lies above and below
                        // them: (400 - 250) / 2 = 75 in the example above.
                        dfDistToBottom = (m_dSecBeamHeight - dfBeamHeight) / 2.0;
                    }
                    // With FromLastBoltBottom set, the bottom rows are measured from the last main
                    // row. Otherwise they are measured from the beam bottom, so the margin below
                    // the main rows is added.
                    if (lnFromLastBoltBottom == 1)
                    {
                        dfIntermedDistRows[n] = dfnBottomStartDistance; n++;
                    }
                    else
                    {
                        dfIntermedDistRows[n] = dfDistToBottom + dfnBottomStartDistance; n++;
                    }
                    for (int i = 1; i < lnBottomLines; i++)
                    {
                        dfIntermedDistRows[n] = dfnBottomIntermedDist; n++;
                    }
                }
            }
            // dfHeight becomes the distance from the plate top to the first row. lTotalSize is the
            // sum of all the filled gaps, which is the span from the first row to the last row.
            double dfHeight = 0;
            double lTotalSize = 0;
            for (int i = 0; i < dfIntermedDistRows.Length - 1; i++)
                lTotalSize += dfIntermedDistRows[i];
            // In PlateHeightLayout 0 the plate height is a parameter. Once dfHeight is known,
            // dfPlateHeight is rewritten as the distance left below the last row, PlateHeight -
            // span - dfHeight.
            if (lPlateHeightLayout == 0)
            {
                // With TotalStartDistance 1, LayoutDistance is taken directly as the distance from
                // the plate top to the first row.
                if (lTotalStartDistance == 1)
                {
                    dfHeight = dfLayoutDistance;
                    dfPlateHeight = dfPlateHeight - lTotalSize - dfLayoutDistance;
                }
                else
                {
                    if (lMainBoltLayout == 0)
                    {
                        // With no top rows and MainBoltLayout 0, the first row is the main row, so
                        // its start distance is added to LayoutDistance.
                        if (lnOutsideBolts == 0 || lnOutsideBolts == 2)
                        {
                            dfHeight = dfLayoutDistance;
                            if (lnGr1Lines > 0) dfHeight = dfHeight + dfnGr1StartDistance;
                            else if (lnGr2Lines > 0) dfHeight += dfnGr2StartDistance;
                            dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                        }
                        else if (lnFromLastBoltTop == 0)
                        {
                            // With top rows not measured from the main rows, the full top-row span
                            // above the reference is subtracted from LayoutDistance. For example,
                            // LayoutDistance 150, TopStartDistance 60, TopLines 2 and
                            // TopIntermedDist 40 give 150 - 100 = 50.
                            dfHeight = dfLayoutDistance;
                            if (lnTopLines > 0)
                            {
                                dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist);
                            }
                            dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                        }
                        else
                        {
                            dfHeight = dfLayoutDistance;
                            if (lnTopLines > 0)
                            {
                                if (lnGr1Lines > 0)
                                {
                                    // Here the top rows hang off the first main row, so that row's
                                    // start distance is added back after the top-row span is
                                    // subtracted.
                                    dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist - dfnGr1StartDistance);
                                }
                                else if (lnGr2Lines > 0)
                                {
                                    dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist - dfnGr2StartDistance);
                                }
                            }
                            dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                        }
                    }
                    else
                    {
                        // Recomputes the main-row span the same way as dfBeamHeight, for the
                        // centred layout.
                        double dfBoltHeight = 0.0;
                        if (lnGr1Lines > 0)
                            dfBoltHeight += (lnGr1Lines - 1) * dfnGr1IntermedDist;
                        if (lnGr1Lines > 0 && lnGr2Lines > 0) dfBoltHeight += dfnGr2StartDistance;
                        if (lnGr2Lines > 0) dfBoltHeight = dfBoltHeight + (lnGr2Lines - 1) * dfnGr2IntermedDist;
                        // This is the centring margin between the beam top and the first main row.
                        // For example, (400 - 250) / 2 = 75.
                        double dfSecBeamDeltaHeight = (m_dSecBeamHeight - dfBoltHeight) / 2.0;

                        if ((lnOutsideBolts == 0 || lnOutsideBolts == 2))
                        {
                            // With no top rows, the first row is the centred main row, so
                            // LayoutDistance is increased by the centring margin.
                            dfHeight = dfLayoutDistance + dfSecBeamDeltaHeight;
                            dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                        }
                        else if (lnFromLastBoltTop == 0)
                        {
                            // With top rows measured from the beam top, the centring margin does
                            // not apply, and only the top-row span is subtracted.
                            dfHeight = dfLayoutDistance;
                            if (lnTopLines > 0)
                            {
                                dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist);
                            }
                            dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                        }
                        else
                        {
                            // With top rows measured from the first main row, the centring margin
                            // is added and the top-row span is subtracted.
                            dfHeight = dfLayoutDistance + dfSecBeamDeltaHeight;
                            if (lnTopLines > 0)
                            {
                                dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist);
                            }
                            dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                        }
                    }
                }
            }
            else if (lPlateHeightLayout == 1)
            {
                // PlateHeightLayout 1 gives both edge distances directly: HeightProj1 to the first
                // row and HeightProj2 below the last row.
                dfHeight = dfHeightProj1;
                dfPlateHeight = dfHeightProj2;
            }
            else
            {
                // Any other PlateHeightLayout sizes the plate as the beam height plus both
                // projections. The branches below then repeat the layout 0 cases with HeightProj1
                // in place of LayoutDistance.
                dfPlateHeight = m_dSecBeamHeight + dfHeightProj1 + dfHeightProj2;
                if (lMainBoltLayout == 0)
                {
                    if (lnOutsideBolts == 0 || lnOutsideBolts == 2)
                    {
                        dfHeight = dfHeightProj1;
                        if (lnGr1Lines > 0) dfHeight += dfnGr1StartDistance;
                        else if (lnGr2Lines > 0) dfHeight += dfnGr2StartDistance;
                        dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                    }
                    else if (lnFromLastBoltTop == 0)
                    {
                        dfHeight = dfHeightProj1;
                        if (lnTopLines > 0)
                        {
                            dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist);
                        }
                        dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                    }
                    else
                    {
                        dfHeight = dfHeightProj1;
                        if (lnTopLines > 0)
                        {
                            if (lnGr1Lines > 0)
                                dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist - dfnGr1StartDistance);
                            else if (lnGr2Lines > 0)
                                dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist - dfnGr2StartDistance);
                        }
                        dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                    }
                }
                else
                {
                    double dfBoltHeight = 0.0;
                    if (lnGr1Lines > 0)
                        dfBoltHeight += (lnGr1Lines - 1) * dfnGr1IntermedDist;
                    if (lnGr1Lines > 0 && lnGr2Lines > 0) dfBoltHeight += dfnGr2StartDistance;
                    if (lnGr2Lines > 0) dfBoltHeight = dfBoltHeight + (lnGr2Lines - 1) * dfnGr2IntermedDist;
                    double dfSecBeamDeltaHeight = (m_dSecBeamHeight - dfBoltHeight) / 2.0;

                    if (lnOutsideBolts == 0 || lnOutsideBolts == 2)
                    {
                        dfHeight = dfHeightProj1 + dfSecBeamDeltaHeight;
                        dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                    }
                    else if (lnFromLastBoltTop == 0)
                    {
                        dfHeight = dfHeightProj1;
                        if (lnTopLines > 0)
                        {
                            dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist);
                        }
                        dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                    }
                    else
                    {
                        dfHeight = dfHeightProj1 + dfSecBeamDeltaHeight;
                        if (lnTopLines > 0)
                        {
                            dfHeight -= (dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist);
                        }
                        dfPlateHeight = dfPlateHeight - lTotalSize - dfHeight;
                    }
                }
            }

            // BoltDiameter is read here for the pattern and again inside the SlotLength default
            // further down.
            double dfBoltDiameter = (double)(Utils.getJointParameter(m_joint, "BoltDiameter", 16.0));
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, lnBolts, (2 * lNumberOfBoltsPerSide), dfBoltDiameter, 2, true, false);
            // The row distances are laid out as the top edge distance at index 0, then the lnBolts
            // - 1 gaps, then the bottom edge distance at index lnBolts.
            BoltPattern.IntermedDistRows[0] = dfHeight;
            for (int i = 0; i < dfIntermedDistRows.Length - 1; i++)
                BoltPattern.IntermedDistRows[i + 1] = dfIntermedDistRows[i];
            BoltPattern.IntermedDistRows[dfIntermedDistRows.Length] = dfPlateHeight;




            double dfW1 = 0;
            double dfW2 = 0;

            // isGaugeLinesDist stays true unless the centre distance is taken from the main beam's
            // gauge lines. Only in that case is the secondary beam width left off the centre
            // distance below.
            bool isGaugeLinesDist = true;
            bool isMainBeamRotated1 = false;
            bool isMainBeamRotated2 = false;
            // The rotation test is run both ways round, with each input beam as the first
            // argument. The gauge distance is used only if neither call reports a rotation.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0],
                (IBeam)m_joint.InputObjects[1], out isMainBeamRotated1, true);
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[1],
                (IBeam)m_joint.InputObjects[0], out isMainBeamRotated2, true);

            if (!isMainBeamRotated1 && !isMainBeamRotated2 && lBoltsOnGaugeLine == 1)
            {
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dfCenterDistance, false);
                isGaugeLinesDist = false;
            }

            // In PlateWidthLayout 0 the plate width is given, so the edge distances are what the
            // width leaves after the bolt span, split about the offset. For example, Width 200,
            // CenterDistance 100, one bolt per side and offset 10 give W1 40 and W2 60.
            if (lPlateWidthLayout == 0)
            {
                dfW1 = (dfWidth - (dfCenterDistance + (lNumberOfBoltsPerSide - 1) * dfIntermediateDistance)) / 2.0
                    - dfOffsetFromCenter;
                dfW2 = (dfWidth - (dfCenterDistance + (lNumberOfBoltsPerSide - 1) * dfIntermediateDistance)) / 2.0
                    + dfOffsetFromCenter;
            }
            else if (lPlateWidthLayout == 1)
            {
                double dfSecBeamWidth = m_ProfilesData[1].W;
                // When the bolts are defined by the main beam and no gauge distance was taken, the
                // secondary beam width from profile slot 1 is added to CenterDistance.
                if ((lBoltsDefinedByMainBeam == 1) && (isGaugeLinesDist))
                {
                    dfCenterDistance = dfCenterDistance + dfSecBeamWidth;
                }
                // The plate edges project WidthProj1 and WidthProj2 beyond the secondary beam
                // flange. Each edge distance is measured from the outermost bolt, which lies at
                // half the centre distance plus the intermediate spacings from the centre line.
                dfW1 = (dfSecBeamWidth / 2.0) + dfWidthProj1 - dfCenterDistance / 2.0 - ((lNumberOfBoltsPerSide - 1) * dfIntermediateDistance) - dfOffsetFromCenter;
                dfW2 = (dfSecBeamWidth / 2.0) + dfWidthProj2 - dfCenterDistance / 2.0 - ((lNumberOfBoltsPerSide - 1) * dfIntermediateDistance) + dfOffsetFromCenter;
            }
            else
            {
                double dfSecBeamWidth = m_ProfilesData[1].W;
                if ((lBoltsDefinedByMainBeam == 1) && (isGaugeLinesDist))
                {
                    dfCenterDistance = dfCenterDistance + dfSecBeamWidth;
                }
                // Any other PlateWidthLayout takes the projections directly as the edge distances.
                // The centre distance is still widened above.
                dfW1 = dfWidthProj1;
                dfW2 = dfWidthProj2;
            }
            // The columns are symmetric: edge W1, the bolts of one side, the centre gap, the bolts
            // of the other side, then edge W2. That makes 2 * NumberOfBoltsPerSide + 1 entries.
            n = 0;
            BoltPattern.IntermedDistCols[n++] = dfW1;
            for (int k = 0; k < lNumberOfBoltsPerSide - 1; k++)
                BoltPattern.IntermedDistCols[n++] = dfIntermediateDistance;
            BoltPattern.IntermedDistCols[n++] = dfCenterDistance;
            for (int k = 0; k < lNumberOfBoltsPerSide - 1; k++)
                BoltPattern.IntermedDistCols[n++] = dfIntermediateDistance;
            BoltPattern.IntermedDistCols[n++] = dfW2;



            int lSlottedPart = (int)(Utils.getJointParameter(m_joint, "SlottedPart", 0));
            int lSlotDirection = (int)(Utils.getJointParameter(m_joint, "SlotDirection", 0));
            double dfSlotOffset = (double)(Utils.getJointParameter(m_joint, "SlotOffset", 0.0));
            // SlotLength falls back to twice the bolt diameter.
            double dfSlotLength = (double)(Utils.getJointParameter(m_joint, "SlotLength",
                2.0 * (double)(Utils.getJointParameter(m_joint, "BoltDiameter", 16.0))));
            // The two hole entries k = 0 and k = 1 are set independently. SlottedPart 1 slots
            // entry 0, 2 slots entry 1, and 3 slots both.
            for (int k = 0; k < 2; k++)
            {
                if ((k == 0 && (lSlottedPart == 1 || lSlottedPart == 3))
                    || (k == 1 && (lSlottedPart == 2 || lSlottedPart == 3)))
                {
                    // SlotDirection 0 lengthens the hole horizontally and offsets it horizontally.
                    // Any other value does the same vertically. The other dimension stays at the
                    // bolt diameter plus m_dfHoleTolerance.
                    if (lSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[k] = dfSlotLength;
                        BoltPattern.Hole.VertLength[k] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.HorizOffset[k] = dfSlotOffset;
                        BoltPattern.Hole.VertOffset[k] = 0.0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[k] = dfBoltDiameter + m_dfHoleTolerance;
                        BoltPattern.Hole.VertLength[k] = dfSlotLength;
                        BoltPattern.Hole.HorizOffset[k] = 0.0;
                        BoltPattern.Hole.VertOffset[k] = dfSlotOffset;
                    }
                }
                else
                {
                    // An unslotted entry is a round clearance hole, bolt diameter plus tolerance
                    // each way, with no offset.
                    BoltPattern.Hole.HorizLength[k] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.VertLength[k] = dfBoltDiameter + m_dfHoleTolerance;
                    BoltPattern.Hole.HorizOffset[k] = 0.0;
                    BoltPattern.Hole.VertOffset[k] = 0.0;
                }
            }
            // The spacing limits are taken only from row gaps whose two rows lie in the same band.
            // The bands are: above the secondary beam top, within its depth, and below it. A gap
            // that crosses a beam edge is left out. If no gap qualifies and there is one bolt per
            // side, both limits stay 0.
            double dfMinDist = 0.0;
            double dfMaxDist = 0.0;
            bool bfFlag = false;
            // The call must come after IntermedDistRows is filled, because it reads the row gaps.
            // Negating its result makes the running value the offset of the first row from the
            // beam top, with the first row above the top when the value is negative.
            double distBtwPlateAndSecBeam = -getDistBtwPlateAndSecBeamTop(BoltPattern);
            int SecBeamState = -1; //0 - Bottom, 1 - Middle, 2 - Top 
            double dfPlateThik = 0.0;
            // The loop visits every row. Row 0 uses the start value, and each later row adds its
            // gap, so dfPlateThik holds the gap from the previous row.
            for (int k = 0; k < BoltPattern.IntermedDistRows.Length - 1; k++)
            {
                if (k > 0)
                {
                    distBtwPlateAndSecBeam += BoltPattern.IntermedDistRows[k];
                    dfPlateThik = BoltPattern.IntermedDistRows[k];
                }
                // A gap counts only if SecBeamState shows that the previous row fell in the same
                // band. The first row sets the state and records nothing.
                if (distBtwPlateAndSecBeam < 0.0)
                {
                    if (SecBeamState == 0)
                    {
                        if (!bfFlag)
                        {
                            dfMinDist = dfPlateThik;
                            dfMaxDist = dfPlateThik;
                            bfFlag = true;
                        }
                        else
                        {
                            dfMinDist = Math.Min(dfMinDist, dfPlateThik);
                            dfMaxDist = Math.Max(dfMaxDist, dfPlateThik);
                        }
                    }
                    SecBeamState = 0;
                }
                else if (distBtwPlateAndSecBeam < m_dSecBeamHeight)
                {
                    // The test in this branch is "< m_dSecBeamHeight" and the next one is ">
                    // m_dSecBeamHeight". A row exactly at the beam depth matches neither, so it
                    // keeps the previous state.
                    if (SecBeamState == 1)
                    {
                        if (!bfFlag)
                        {
                            dfMinDist = dfPlateThik;
                            dfMaxDist = dfPlateThik;
                            bfFlag = true;
                        }
                        else
                        {
                            dfMinDist = Math.Min(dfMinDist, dfPlateThik);
                            dfMaxDist = Math.Max(dfMaxDist, dfPlateThik);
                        }
                    }
                    SecBeamState = 1;
                }
                else if (distBtwPlateAndSecBeam > m_dSecBeamHeight)
                {
                    if (SecBeamState == 2)
                    {
                        if (!bfFlag)
                        {
                            dfMinDist = dfPlateThik;
                            dfMaxDist = dfPlateThik;
                            bfFlag = true;
                        }
                        else
                        {
                            dfMinDist = Math.Min(dfMinDist, dfPlateThik);
                            dfMaxDist = Math.Max(dfMaxDist, dfPlateThik);
                        }
                    }
                    SecBeamState = 2;
                }
            }
            // With more than one bolt per side, the horizontal spacing between bolts in a row also
            // enters the limits.
            if (lNumberOfBoltsPerSide > 1)
            {
                if (!bfFlag)
                {
                    dfMinDist = dfIntermediateDistance;
                    dfMaxDist = dfIntermediateDistance;
                    bfFlag = true;
                }
                else
                {
                    dfMinDist = Math.Min(dfMinDist, dfIntermediateDistance);
                    dfMaxDist = Math.Max(dfMaxDist, dfIntermediateDistance);
                }
            }
            BoltPattern.MinSpacing = dfMinDist;
            BoltPattern.MaxSpacing = dfMaxDist;
        }

        /// <summary>
        /// Measures the secondary beam depth and flange thickness where the plane plShort cuts the
        /// beam. The results go into m_dSecBeamHeight and m_dSecBeamFlangeThick, which
        /// getBoltPattern and getDistBtwPlateAndSecBeamTop read.
        /// </summary>
        private void getSecBeamHeightAtShortening(IPlane plShort)
        {
            IBeam BeamMain = ((IBeam)m_joint.InputObjects[0]);
            IBeam BeamSec = ((IBeam)m_joint.InputObjects[1]);
            // The outline is taken from the beam body without notches, cut at plShort, before the
            // plane object is redefined below.
            IAugPolygonsArray Plns = BeamSec.getOuterAugPolygonsAtPlane(eBodyContext.eUnNotched, plShort,
                plShort.PointOnPlane, 0.000001);
            bool isMainBeamRotated = false;
            Utils.isMainBeamRotated(BeamSec, BeamMain, out isMainBeamRotated, true);
            // plShort is redefined in place as the projection plane. It passes through the beam's
            // mid origin with the Z axis as its normal when the beam is rotated, and the Y axis
            // otherwise.
            if (isMainBeamRotated)
            {
                plShort.CreateFromPointAndNormal(BeamSec.PhysicalCSMid.Origin,
                    BeamSec.PhysicalCSMid.ZAxis);
            }
            else
            {
                plShort.CreateFromPointAndNormal(BeamSec.PhysicalCSMid.Origin,
                    BeamSec.PhysicalCSMid.YAxis);
            }
            // Each vertex of the outline is projected onto that plane. Points already in the list
            // are skipped, so overlapping polygon corners count once.
            IPoint3dArray vertArr = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            foreach (IAugPolygon3d poly in Plns)
                foreach (IPoint3d point in poly.Vertices)
                {
                    point.orthoProject(plShort);
                    if (!Utils.Contains(vertArr, point))
                        vertArr.Add(point);
                }
            // Sorting along the main beam X axis orders the projected points through the depth.
            // The first and last points are then the extreme faces, and the first two points are
            // the outer flange faces.
            Utils.SortPoints(ref vertArr, BeamMain.PhysicalCSMid.XAxis);
            IPoint3dComparer comparer = new IPoint3dComparer();
            List<IPoint3d> dscVertArr = vertArr.OfType<IPoint3d>().Distinct<IPoint3d>(comparer).ToList();
            // At least three distinct points are needed before the first-to-second distance can be
            // read as the flange thickness. With fewer points, the profile values are used
            // instead.
            if (dscVertArr.Count > 2)
            {
                m_dSecBeamHeight = dscVertArr[0].DistanceTo(dscVertArr[dscVertArr.Count - 1]);
                m_dSecBeamFlangeThick = dscVertArr[0].DistanceTo(dscVertArr[1]);
            }
            else
            {
                m_dSecBeamHeight = m_ProfilesData[1].H;
                m_dSecBeamFlangeThick = m_ProfilesData[1].tf;
                // When the beams meet at a skew, the cut runs obliquely through the profile, so
                // the nominal H and tf are divided by the sine of the angle. For example, 300 at
                // 60 degrees becomes about 300 / 0.866 = 346.4. Near-parallel axes, where the sine
                // is 1e-6 or less, keep the nominal values.
                double dfSolve = Math.Sin(BeamMain.PhysicalCSMid.XAxis.GetAngle(BeamSec.PhysicalCSMid.XAxis));
                if (dfSolve > 0.000001)
                {
                    m_dSecBeamFlangeThick = m_dSecBeamFlangeThick / dfSolve;
                    m_dSecBeamHeight = m_dSecBeamHeight / dfSolve;
                }
            }
        }

        /// <summary>
        /// Returns the vertical offset between the plate top and the secondary beam top for the
        /// current parameters, and stores it in m_dTopDistBtwSecBeamAndPlate. getBoltPattern
        /// negates it to start the row positions. The figures depend on m_dSecBeamHeight.
        /// </summary>
        private double getDistBtwPlateAndSecBeamTop(RectangularBoltPattern BoltPattern)
        {
            double dfResult = 0.0;
            int lPlateHeightLayout = (int)(Utils.getJointParameter(m_joint, "PlateHeightLayout", 1));
            int lTotalStartDistance = (int)(Utils.getJointParameter(m_joint, "TotalStartDistance", 1));
            double dfLayoutDistance = (double)(Utils.getJointParameter(m_joint, "LayoutDistance", 75.0));
            double dfHeightProj1 = (double)(Utils.getJointParameter(m_joint, "HeightProj1", 50.0));
            double dfHeightProj2 = (double)(Utils.getJointParameter(m_joint, "HeightProj2", 50.0));
            double dfPlateHeight = (double)(Utils.getJointParameter(m_joint, "PlateHeight", 10.0));
            int lMainBoltLayout = (int)(Utils.getJointParameter(m_joint, "MainBoltLayout", (int)0));
            int lnGr1Lines = (int)(Utils.getJointParameter(m_joint, "Gr1Lines", 1));
            int lnGr2Lines = (int)(Utils.getJointParameter(m_joint, "Gr2Lines", 1));
            int lnOutsideBolts = (int)(Utils.getJointParameter(m_joint, "OutsideBolts", (int)0));
            int lnFromLastBoltTop = (int)(Utils.getJointParameter(m_joint, "FromLastBoltTop", (int)0));
            int lnFromLastBoltBottom = (int)(Utils.getJointParameter(m_joint, "FromLastBoltBottom", (int)0));
            int lnTopLines = (int)(Utils.getJointParameter(m_joint, "TopLines", 1));
            int lnBottomLines = (int)(Utils.getJointParameter(m_joint, "BottomLines", 1));
            double dfnGr1StartDistance = (double)(Utils.getJointParameter(m_joint, "Gr1StartDistance", 75.0));
            double dfnGr2StartDistance = (double)(Utils.getJointParameter(m_joint, "Gr2StartDistance", 75.0));
            double dfnGr1IntermedDist = (double)(Utils.getJointParameter(m_joint, "Gr1IntermedDist", 75.0));
            double dfnGr2IntermedDist = (double)(Utils.getJointParameter(m_joint, "Gr2IntermedDist", 75.0));
            double dfnTopStartDistance = (double)(Utils.getJointParameter(m_joint, "TopStartDistance", 75.0));
            double dfnBottomStartDistance = (double)(Utils.getJointParameter(m_joint, "BottomStartDistance", 75.0));
            double dfnTopIntermedDist = (double)(Utils.getJointParameter(m_joint, "TopIntermedDist", 75.0));
            double dfnBottomIntermedDist = (double)(Utils.getJointParameter(m_joint, "BottomIntermedDist", 75.0));
            double dfBeamHeight = 0.0;
            // Sums indices 1 to Length - 2 of IntermedDistRows. Those are the gaps between rows,
            // with the two edge distances left out, so the total is the span from the first row to
            // the last row.
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                dfBeamHeight += BoltPattern.IntermedDistRows[i];
            }
            if (lPlateHeightLayout == 0)
            {
                // TotalStartDistance 0 takes LayoutDistance as the offset unchanged.
                if (lTotalStartDistance == 0)
                {
                    dfResult = dfLayoutDistance;
                }
                else if (lMainBoltLayout == 0)
                {
                    // With no top rows in use, including TopLines 0, the offset is LayoutDistance
                    // less the first main row's start distance.
                    if (lnOutsideBolts == 0 || lnOutsideBolts == 2 || lnTopLines == 0)
                    {
                        dfResult = dfLayoutDistance;
                        if (lnGr1Lines > 0) dfResult = dfResult - dfnGr1StartDistance;
                        else if (lnGr2Lines > 0) dfResult -= dfnGr2StartDistance;
                    }
                    else
                    {
                        if (lnFromLastBoltTop == 0)
                        {
                            // With top rows measured from the beam top, the offset is
                            // LayoutDistance plus the full top-row span.
                            dfResult = dfLayoutDistance + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist;
                        }
                        else
                        {
                            // With top rows measured from the first main row, that row's start
                            // distance is also subtracted.
                            dfResult = dfLayoutDistance + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist;
                            if (lnGr1Lines > 0) dfResult -= dfnGr1StartDistance;
                            else if (lnGr2Lines > 0) dfResult -= dfnGr2StartDistance;
                        }
                    }
                }
                else
                {
                    if (lnOutsideBolts == 0 || lnOutsideBolts == 2 || lnTopLines == 0)
                    {
                        // For centred main rows with no top rows, the row span and the beam height
                        // are both halved, so the offset compares their centres. For example, span
                        // 250, LayoutDistance 60 and height 400 give 125 + 60 - 200 = -15.
                        dfResult = dfBeamHeight / 2.0 + dfLayoutDistance - m_dSecBeamHeight / 2.0;
                    }
                    else
                    {
                        if (lnFromLastBoltTop == 0)
                        {
                            dfResult = dfLayoutDistance + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist;
                        }
                        else
                        {
                            // Only the main-row span is used here, not the full row span, because
                            // the top rows are measured from the first main row.
                            double dfBoltHeight = 0.0;
                            if (lnGr1Lines > 0)
                                dfBoltHeight += (lnGr1Lines - 1) * dfnGr1IntermedDist;
                            if (lnGr1Lines > 0 && lnGr2Lines > 0) dfBoltHeight += dfnGr2StartDistance;
                            if (lnGr2Lines > 0) dfBoltHeight = dfBoltHeight + (lnGr2Lines - 1) * dfnGr2IntermedDist;

                            dfResult = dfBoltHeight / 2.0 + dfLayoutDistance + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist - m_dSecBeamHeight / 2.0;
                        }
                    }
                }
            }
            else if (lPlateHeightLayout == 1)
            {
                // PlateHeightLayout 1 repeats the layout 0 cases with HeightProj1 in place of
                // LayoutDistance.
                if (lTotalStartDistance == 0)
                {
                    dfResult = dfHeightProj1;
                }
                else if (lMainBoltLayout == 0)
                {
                    if (lnOutsideBolts == 0 || lnOutsideBolts == 2 || lnTopLines == 0)
                    {
                        dfResult = dfHeightProj1;
                        if (lnGr1Lines > 0) dfResult = dfResult - dfnGr1StartDistance;
                        else if (lnGr2Lines > 0) dfResult -= dfnGr2StartDistance;
                    }
                    else
                    {
                        if (lnFromLastBoltTop == 0)
                        {
                            dfResult = dfHeightProj1 + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist;
                        }
                        else
                        {
                            dfResult = dfHeightProj1 + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist;
                            if (lnGr1Lines > 0) dfResult -= dfnGr1StartDistance;
                            else if (lnGr2Lines > 0) dfResult -= dfnGr2StartDistance;
                        }
                    }
                }
                else
                {
                    if (lnOutsideBolts == 0 || lnOutsideBolts == 2 || lnTopLines == 0)
                    {
                        dfResult = dfBeamHeight / 2.0 + dfHeightProj1 - m_dSecBeamHeight / 2.0;
                    }
                    else
                    {
                        if (lnFromLastBoltTop == 0)
                        {
                            dfResult = dfHeightProj1 + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist;
                        }
                        else
                        {
                            double dfBoltHeight = 0.0;
                            if (lnGr1Lines > 0)
                                dfBoltHeight += (lnGr1Lines - 1) * dfnGr1IntermedDist;
                            if (lnGr1Lines > 0 && lnGr2Lines > 0) dfBoltHeight += dfnGr2StartDistance;
                            if (lnGr2Lines > 0) dfBoltHeight = dfBoltHeight + (lnGr2Lines - 1) * dfnGr2IntermedDist;

                            dfResult = dfBoltHeight / 2.0 + dfHeightProj1 + dfnTopStartDistance + (lnTopLines - 1) * dfnTopIntermedDist - m_dSecBeamHeight / 2.0;
                        }
                    }
                }
            }
            else
            {
                // Any other PlateHeightLayout takes HeightProj1 as the offset.
                dfResult = dfHeightProj1;
            }
            // The value is stored in m_dTopDistBtwSecBeamAndPlate as well as being returned.
            m_dTopDistBtwSecBeamAndPlate = dfResult;
            return dfResult;
        }
    }
}
