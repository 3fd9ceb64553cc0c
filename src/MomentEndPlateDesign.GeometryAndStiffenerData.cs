/*
 * Sizes and checks a moment end plate joint from its joint parameters and the two input beams:
 * plate height and width, weld lengths, bolt grouping, stiffener sizes and web doubler sizes. The
 * code reads profile entry 0 with input object 0 and entry 1 with input object 1, and shares the
 * fields m_dSecBeamHeight, m_dTopDistBtwSecBeamAndPlate, m_dfPlateHeight and m_dfPlateWidth.
 * getPlateDimensions4Presize writes the plate size, and getWeldLengths, getPlateBindingLength and
 * computeJointSituation then read m_dfPlateHeight, so the plate must be presized before those run.
 * computeJointSituation sets m_bColumnFlange_BeamSituation and m_dfBoltFlangeDist when a bolt row
 * falls above or below the secondary beam. computeBoltData4ColumnFlange_BeamSituation then splits
 * the rows into a moment group and a shear group.
 */
using DotNetRoots.Run.Framework2.ASTObjects;
using DSCGEOMCOMLib;
using DSCRootsCOMLib;
using JointDesignUtils;
using ASTCONTROLSLib;

namespace NAJointDesign
{
    public partial class MomentEndPlateDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppAutoConnection, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        /// <summary>
        /// Sets m_dfPlateHeight and m_dfPlateWidth. PlateHeightLayout picks the height rule: 0
        /// takes PlateHeight as given, 1 uses the vertical bolt span plus both projections, and any
        /// other value uses the secondary beam height plus both projections. PlateWidthLayout,
        /// which defaults to 2, picks the width rule the same way.
        /// </summary>
        private void getPlateDimensions4Presize()
        {
            // Each call reads a named joint parameter and falls back to the value given. The cast
            // must match that value's type (int or double).
            int nStiffeningPlateVertical = (int)Utils.getJointParameter(m_joint, "PlateHeightLayout", 1);
            int nTotalStartDistance = (int)Utils.getJointParameter(m_joint, "TotalStartDistance", 1);
            double Gr1PosDist = (double)Utils.getJointParameter(m_joint, "LayoutDistance", 75.0);
            double dfTopExtension = (double)Utils.getJointParameter(m_joint, "HeightProj1", 50.0);
            double dfBottomExtension = (double)Utils.getJointParameter(m_joint, "HeightProj2", 50.0);
            double dfPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 10.0);
            if (nStiffeningPlateVertical == 0)
            {
                m_dfPlateHeight = dfPlateHeight;
            }
            else if (nStiffeningPlateVertical == 1)
            {
                int nMainBoltLayout = (int)Utils.getJointParameter(m_joint, "MainBoltLayout", 0);
                int nGr1Lines = (int)Utils.getJointParameter(m_joint, "Gr1Lines", 1);
                int nGr2Lines = (int)Utils.getJointParameter(m_joint, "Gr2Lines", 1);
                int nOutsideVerticalBolts = (int)Utils.getJointParameter(m_joint, "OutsideBolts", 0);
                int nFromLastBoltTop = (int)Utils.getJointParameter(m_joint, "FromLastBoltTop", 0);
                int nFromLastBoltBottom = (int)Utils.getJointParameter(m_joint, "FromLastBoltBottom", 0);
                int nTopLines = (int)Utils.getJointParameter(m_joint, "TopLines", 1);
                int nBottomLines = (int)Utils.getJointParameter(m_joint, "BottomLines", 1);
                double Gr1StartDist = (double)Utils.getJointParameter(m_joint, "Gr1StartDistance", 75.0);
                double Gr2StartDist = (double)Utils.getJointParameter(m_joint, "Gr2StartDistance", 75.0);
                double Gr1IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr1IntermedDist", 75.0);
                double Gr2IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr2IntermedDist", 75.0);
                double TopStartDist = (double)Utils.getJointParameter(m_joint, "TopStartDistance", 75.0);
                double BottomStartDist = (double)Utils.getJointParameter(m_joint, "BottomStartDistance", 75.0);
                double TopIntermedDist = (double)Utils.getJointParameter(m_joint, "TopIntermedDist", 75.0);
                double BottomIntermedDist = (double)Utils.getJointParameter(m_joint, "BottomIntermedDist", 75.0);
                // dVBLength collects the vertical span from the top bolt row to the bottom one.
                // IntermedDist holds only the span of the main groups Gr1 and Gr2.
                double dVBLength = 0.0;
                double IntermedDist = 0.0;
                // Example: Gr1Lines 3 at 75 gives 150; Gr2Lines 2 with Gr2StartDistance 100 and
                // spacing 75 adds 100 + 75, so IntermedDist is 325.
                if (nGr1Lines > 0)
                {
                    IntermedDist += (nGr1Lines - 1) * Gr1IntermedDist;
                }
                // Gr2StartDistance is the gap between the two groups, so it counts only when both
                // groups have rows.
                if (nGr1Lines > 0 && nGr2Lines > 0)
                {
                    IntermedDist += Gr2StartDist;
                }
                if (nGr2Lines > 0)
                {
                    IntermedDist += (nGr2Lines - 1) * Gr2IntermedDist;
                }
                // OutsideBolts 0 means no outside rows. Value 1 adds the top rows, 2 adds the
                // bottom rows, and 3 adds both.
                if (nOutsideVerticalBolts == 0)
                {
                    dVBLength = IntermedDist;
                }
                else
                {
                    dVBLength += IntermedDist;
                    if (nOutsideVerticalBolts == 1 || nOutsideVerticalBolts == 3)
                    {
                        if (nTopLines > 0)
                        {
                            // With MainBoltLayout 0 the main groups are placed from their start
                            // distance. With any other value they are centred in the beam height,
                            // and the code then adds the clear space (m_dSecBeamHeight -
                            // IntermedDist) / 2.
                            if (nMainBoltLayout == 0)
                            {
                                dVBLength += TopStartDist;
                                // With FromLastBoltTop 0 the top rows are measured from the beam
                                // top, so the first main group's start distance is added to reach
                                // the first main row. With other values only TopStartDistance is
                                // counted.
                                if (nFromLastBoltTop == 0)
                                {
                                    if (nGr1Lines > 0)
                                    {
                                        dVBLength += Gr1StartDist;
                                    }
                                    else if (nGr2Lines > 0)
                                    {
                                        dVBLength += Gr2StartDist;
                                    }
                                }
                                dVBLength += (nTopLines - 1) * TopIntermedDist;
                            }
                            else
                            {
                                dVBLength += TopStartDist;
                                if (nFromLastBoltTop == 0)
                                {
                                    // Example of the centred case: beam height 400 and main span
                                    // 200 give 100 between the beam top and the first main row.
                                    dVBLength += (m_dSecBeamHeight - IntermedDist) / 2;
                                }
                                dVBLength += (nTopLines - 1) * TopIntermedDist;
                            }
                        }
                    }
                    if (nOutsideVerticalBolts == 2 || nOutsideVerticalBolts == 3)
                    {
                        if (nBottomLines > 0)
                        {
                            if (nMainBoltLayout == 0)
                            {
                                // Mirrors the top case. Here the gap from the last main row to the
                                // beam bottom is the beam height minus the group start distance
                                // minus the main span.
                                dVBLength += BottomStartDist;
                                if (nFromLastBoltBottom == 0)
                                {
                                    if (nGr1Lines > 0)
                                    {
                                        // Example: height 400, Gr1StartDistance 75 and main span
                                        // 225 give 100 below the last main row.
                                        dVBLength += m_dSecBeamHeight - Gr1StartDist - IntermedDist;
                                    }
                                    else if (nGr2Lines > 0)
                                    {
                                        dVBLength += m_dSecBeamHeight - Gr2StartDist - IntermedDist;
                                    }
                                    else
                                    {
                                        dVBLength += m_dSecBeamHeight - IntermedDist;
                                    }
                                }
                                dVBLength += (nBottomLines - 1) * BottomIntermedDist;
                            }
                            else
                            {
                                dVBLength += BottomStartDist;
                                if (nFromLastBoltBottom == 0)
                                {
                                    dVBLength += (m_dSecBeamHeight - IntermedDist) / 2;
                                }
                                dVBLength += (nBottomLines - 1) * BottomIntermedDist;
                            }
                        }
                    }
                }

                // Example: a bolt span of 325 with projections of 50 and 50 gives a plate height
                // of 425.
                m_dfPlateHeight = dVBLength + dfTopExtension + dfBottomExtension;
            }
            else
            {
                m_dfPlateHeight = m_dSecBeamHeight + dfTopExtension + dfBottomExtension;
            }

            int nStiffeningPlateHorizontal = (int)Utils.getJointParameter(m_joint, "PlateWidthLayout", 2);
            double dfPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 10.0);
            double dfLeftExtension = (double)Utils.getJointParameter(m_joint, "WidthProj1", 50.0);
            double dfRightExtension = (double)Utils.getJointParameter(m_joint, "WidthProj2", 50.0);
            if (nStiffeningPlateHorizontal == 0)
            {
                m_dfPlateWidth = dfPlateWidth;
            }
            else if (nStiffeningPlateHorizontal == 1)
            {
                // The plate width here is the secondary profile width W plus the left and right
                // projections.
                m_dfPlateWidth = dfLeftExtension + dfRightExtension + m_ProfilesData[1].W;
            }
            else
            {
                int nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
                int nBoltsDefinedByMainBeam = (int)Utils.getJointParameter(m_joint, "BoltsDefinedByMainBeam", 0);
                int nBoltLayoutHorizontal = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsPerSide", 1);
                double dfCenterDist = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
                double dfIntermedDist = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", 75.0);
                bool bIsRot1;
                // The rotation check runs in both directions. The gauge distance of input 0
                // replaces CenterDistance only when neither beam is rotated and BoltsOnGaugeLine
                // is 1.
                Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], out bIsRot1);
                bool bIsRot2;
                Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], out bIsRot2);
                if (!bIsRot1 && !bIsRot2 && nBoltsOnGaugeLine == 1)
                {
                    Utils.GetGaugeLinesDist((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], out dfCenterDist);
                }

                // Example: centre distance 100, 2 bolts per side at 75 and projections of 50 each
                // give 100 + 75 + 50 + 50 = 275. A non-zero BoltsDefinedByMainBeam also adds the
                // profile width W. When NumberOfBoltsPerSide is 0 or less, m_dfPlateWidth keeps
                // its earlier value.
                if (nBoltLayoutHorizontal > 0 && nBoltsDefinedByMainBeam == 0)
                {
                    m_dfPlateWidth = dfCenterDist + (nBoltLayoutHorizontal - 1) * dfIntermedDist + dfLeftExtension + dfRightExtension;
                }
                else if (nBoltLayoutHorizontal > 0)
                {
                    m_dfPlateWidth = dfCenterDist + m_ProfilesData[1].W + (nBoltLayoutHorizontal - 1) * dfIntermedDist + dfLeftExtension + dfRightExtension;
                }
            }
        }

        /// <summary>
        /// Returns the thickness of profile 0 that the plate bears on: web thickness tw when
        /// Utils.isMainBeamRotated reports rotation, otherwise flange thickness tf.
        /// </summary>
        private double getMainBeamFaceThickness()
        {
            bool bIsRot;
            Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], out bIsRot);

            if (bIsRot)
            {
                return m_ProfilesData[0].tw;
            }
            else
            {
                return m_ProfilesData[0].tf;
            }
        }

        /// <summary>
        /// Outputs weld lengths for the secondary beam on the plate, all starting at 0. Open shapes
        /// (I, U, T, C, W) are split into top flange, bottom flange and web parts. Every other
        /// shape gets a single outline perimeter, returned in dWeldLengthOnWeb.
        /// </summary>
        private void getWeldLengths(out double dWeldLengthOnWeb, out double dWeldLengthOnFlangeTop, out double dWeldLengthOnFlangeBottom)
        {
            AstSTEELAUTOMATIONLib.IBeam mainBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            AstSTEELAUTOMATIONLib.IBeam secondBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];

            dWeldLengthOnWeb = 0;
            dWeldLengthOnFlangeTop = 0;
            dWeldLengthOnFlangeBottom = 0;

            // The shape codes are compared as exact, case-sensitive strings.
            if (m_ProfilesData[1].SectionShape == "I" || m_ProfilesData[1].SectionShape == "U" || m_ProfilesData[1].SectionShape == "T" || m_ProfilesData[1].SectionShape == "C" || m_ProfilesData[1].SectionShape == "W")
            {
                double dfWebT = m_ProfilesData[1].tw;
                double dfFlangeT = m_ProfilesData[1].tf;
                double dfHeight = m_ProfilesData[1].H;
                double dfWidth = m_ProfilesData[1].W;

                // Flange thickness is scaled by m_dSecBeamHeight / H, and the height is replaced
                // by m_dSecBeamHeight. Example: profile height 400 and m_dSecBeamHeight 500 turn a
                // 15 flange into 18.75.
                dfFlangeT *= m_dSecBeamHeight / dfHeight;
                dfHeight = m_dSecBeamHeight;

                AstSTEELAUTOMATIONLib.IVector3d uPlateX;
                AstSTEELAUTOMATIONLib.IVector3d vPlateY;
                AstSTEELAUTOMATIONLib.IVector3d wPlateZ;
                getPlateDirections(mainBeam, secondBeam, out uPlateX, out vPlateY, out wPlateZ);

                AstSTEELAUTOMATIONLib.ICS3d cutCS;
                AstSTEELAUTOMATIONLib.eBeamEnd extremity;
                // The secondary beam's axis is projected onto the plane of its cut end. bWDir is
                // true when that projection runs the same way as the plate X direction within
                // 0.01. For T and W shapes it decides whether the top or the bottom flange weld is
                // dropped.
                secondBeam.getCutOuterCS(false, mainBeam, -1, out cutCS, out extremity);
                AstSTEELAUTOMATIONLib.IPlane endPlane = (AstSTEELAUTOMATIONLib.IPlane)new planeClass();
                endPlane.CreateFromPointAndNormal(cutCS.Origin, cutCS.ZAxis);
                AstSTEELAUTOMATIONLib.IVector3d vDirection = secondBeam.PhysicalCSMid.ZAxis;
                vDirection.Project(endPlane);
                bool bWDir = uPlateX.IsCodirectionalWithTol(vDirection, 0.01);

                // The top flange is welded when the plate reaches above the beam top (a positive
                // distance), or when the plate starts inside the flange, meaning the negative
                // distance is smaller in size than the flange thickness.
                if (m_dTopDistBtwSecBeamAndPlate > 0 || System.Math.Abs(m_dTopDistBtwSecBeamAndPlate) < dfFlangeT)
                {
                    if ((m_ProfilesData[1].SectionShape == "T" || m_ProfilesData[1].SectionShape == "W") && !bWDir)
                    {
                        dWeldLengthOnFlangeTop = 0;
                    }
                    else
                    {
                        // The flange outline weld is 2W + 2tf - tw. Example: W 200, tf 15, tw 10
                        // give 400 + 30 - 10 = 420.
                        dWeldLengthOnFlangeTop = 2.0 * dfWidth + 2.0 * dfFlangeT - dfWebT;
                    }
                }

                // When a top flange weld exists, the web weld starts below that flange. Its length
                // is the plate height left after the part above the flange underside, capped at
                // the clear web depth.
                if (dWeldLengthOnFlangeTop > 0)
                {
                    double length = 0;
                    if (m_dTopDistBtwSecBeamAndPlate > 0)
                    {
                        length = m_dfPlateHeight - m_dTopDistBtwSecBeamAndPlate - dfFlangeT;
                    }
                    else
                    {
                        length = m_dfPlateHeight - (dfFlangeT - System.Math.Abs(m_dTopDistBtwSecBeamAndPlate));
                    }
                    if (length > dfHeight - dfFlangeT)
                    {
                        if (m_ProfilesData[1].SectionShape == "T" || m_ProfilesData[1].SectionShape == "W")
                        {
                            // T and W shapes have one flange, so only one flange thickness comes
                            // off the height. Other shapes lose two.
                            dWeldLengthOnWeb = dfHeight - dfFlangeT;
                        }
                        else
                        {
                            dWeldLengthOnWeb = dfHeight - 2 * dfFlangeT;
                        }

                    }
                    else
                    {
                        dWeldLengthOnWeb = length;
                    }
                }
                else
                {
                    // Without a top flange weld, the web length runs from the plate top edge down
                    // to the flange underside. It is capped at the plate height, and the 1e-6
                    // tolerance treats near-equal values as equal.
                    double length = 0;
                    length = dfHeight - System.Math.Abs(m_dTopDistBtwSecBeamAndPlate) - dfFlangeT;

                    if (length > m_dfPlateHeight || System.Math.Abs(length - m_dfPlateHeight) < 1e-6)
                    {
                        dWeldLengthOnWeb = m_dfPlateHeight;
                    }
                    else
                    {
                        dWeldLengthOnWeb = length;
                    }
                }

                // For T and W shapes the bottom flange weld is dropped when bWDir is true, which
                // is the opposite case to the top flange.
                if ((m_ProfilesData[1].SectionShape == "T" || m_ProfilesData[1].SectionShape == "W") && bWDir)
                {
                    dWeldLengthOnFlangeBottom = 0;
                }
                else
                {
                    // dfDist is how far the plate reaches below the beam bottom. It uses the same
                    // rule as the top flange: a positive value, or an overlap smaller than the
                    // flange thickness.
                    double dfDist = m_dfPlateHeight - m_dTopDistBtwSecBeamAndPlate - dfHeight;
                    if (dfDist > 0 || System.Math.Abs(dfDist) < dfFlangeT)
                    {
                        if ((m_ProfilesData[1].SectionShape == "T" || m_ProfilesData[1].SectionShape == "W") && bWDir)
                        {
                            dWeldLengthOnFlangeBottom = 0;
                        }
                        else
                        {
                            dWeldLengthOnFlangeBottom = 2.0 * dfWidth + 2.0 * dfFlangeT - dfWebT;
                        }
                    }
                }
                //Double length on both sides of secondary beam
                dWeldLengthOnWeb *= 2.0;
            }
            else
            {
                AstSTEELAUTOMATIONLib.ICS3d cutCS;
                AstSTEELAUTOMATIONLib.eBeamEnd extremity;

                // Casts a line from the cut origin along the cut Z axis through the unnotched
                // first input beam. After sorting along that axis, the last hit point gives the
                // plate face. The cut origin is used when there is no hit.
                secondBeam.getCutOuterCS(false, mainBeam, -1, out cutCS, out extremity);
                AstSTEELAUTOMATIONLib.ILine3d line = (AstSTEELAUTOMATIONLib.ILine3d)new Line3dClass();
                line.CreateFromVectorAndPoint(cutCS.Origin, cutCS.ZAxis);

                AstSTEELAUTOMATIONLib.IPoint3dArray points = mainBeam.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.eUnNotched).intersectWithLine(line);
                Utils.SortPoints(ref points, cutCS.ZAxis);

                AstSTEELAUTOMATIONLib.IPoint3d pt = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
                pt.setFrom(cutCS.Origin);
                if ((int)points.Count > 0)
                {
                    pt.setFrom(points[(int)points.Count - 1]);
                }

                AstSTEELAUTOMATIONLib.IPlane platePl = (AstSTEELAUTOMATIONLib.IPlane)new planeClass();
                platePl.CreateFromPointAndNormal(pt, cutCS.ZAxis);
                // The plate thickness falls back to a library default. The plane is moved by minus
                // that thickness, so the section is taken on the other face of the plate.
                double dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
                platePl.Translate(-dfPlateThickness);

                // Takes the first outer outline of the unnotched secondary beam at that plane and
                // projects it along the beam's X axis. Its perimeter becomes the weld length, and
                // both flange outputs stay 0.
                AstSTEELAUTOMATIONLib.IAugPolygonsArray augPolys = secondBeam.getOuterAugPolygonsAtPlane(AstSTEELAUTOMATIONLib.eBodyContext.eUnNotched, platePl, platePl.PointOnPlane, 1.0e-6);
                AstSTEELAUTOMATIONLib.IAugPolygon3d weldAugPoly = (AstSTEELAUTOMATIONLib.IAugPolygon3d)new AugPolygon3dClass();
                if ((int)augPolys.Count > 0)
                {
                    weldAugPoly.setFrom(augPolys[0]);
                }

                weldAugPoly.Project(platePl, secondBeam.PhysicalCSMid.XAxis);
                dWeldLengthOnWeb = (double)weldAugPoly.Perimeter;
            }
        }

        /// <summary>
        /// Passes the bolt type, grade, assembly and diameter names, plus PlateClearance, to
        /// Utils.useSituationParameter.
        /// </summary>
        private void setSituationPresizeValues()
        {
            /*
             * Use common values for bolts
             */
            Utils.useSituationParameter(m_joint, "BoltType");
            Utils.useSituationParameter(m_joint, "BoltGrade");
            Utils.useSituationParameter(m_joint, "BoltAssembly");
            Utils.useSituationParameter(m_joint, "BoltDiameter");

            Utils.useSituationParameter(m_joint, "PlateClearance");
        }

        /// <summary>
        /// Clears m_bColumnFlange_BeamSituation and then checks the bolt pattern against the
        /// presized plate. getPlateDimensions4Presize must run before the checks, because they read
        /// m_dfPlateHeight. The flag is set only when the beam is not rotated.
        /// </summary>
        private void computeJointSituation()
        {
            /*
             * Initially make sure situation is end plate connection
             */
            m_bColumnFlange_BeamSituation = false;
            RectangularBoltPattern BoltPattern;
            getBoltPattern(out BoltPattern, false);
            bool bIsRot;
            Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], out bIsRot);
            double dfDistBtwPlateAndSecBeamTop = getDistBtwPlateAndSecBeamTop(BoltPattern);

            getPlateDimensions4Presize();

            if (!bIsRot)
            {
                // IntermedDistRows[0] is the distance from the plate top to the first row, and the
                // last entry is the distance from the last row to the plate bottom. The test is
                // true when the first row lies above the secondary beam top or the last row lies
                // below its bottom.
                if (BoltPattern.IntermedDistRows[0] < dfDistBtwPlateAndSecBeamTop || m_dfPlateHeight - m_dSecBeamHeight - dfDistBtwPlateAndSecBeamTop > BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1])
                {
                    double dfFirstBoltColFlangeDist = dfDistBtwPlateAndSecBeamTop - BoltPattern.IntermedDistRows[0];
                    double dfLastBoltColFlangeDist = (m_dfPlateHeight - m_dSecBeamHeight - dfDistBtwPlateAndSecBeamTop) - BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
                    m_bColumnFlange_BeamSituation = true;

                    // m_dfBoltFlangeDist is the smaller positive overhang. Example: beam top 80
                    // below the plate top with the first row at 50 gives 30. Plate 600, beam 400
                    // and last row 50 above the plate bottom give 120 - 50 = 70. The result is 30.
                    // When only the bottom overhang is positive, that value is used.
                    if (dfFirstBoltColFlangeDist > 0 && dfLastBoltColFlangeDist > 0)
                    {
                        m_dfBoltFlangeDist = System.Math.Min(dfFirstBoltColFlangeDist, dfLastBoltColFlangeDist);
                    }
                    else if (dfFirstBoltColFlangeDist > 0)
                    {
                        m_dfBoltFlangeDist = dfFirstBoltColFlangeDist;
                    }
                    else
                    {
                        m_dfBoltFlangeDist = dfLastBoltColFlangeDist;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the bolt rows into a moment group (rows up to the mean row position) and a shear
        /// group (the rest). It outputs the distance between the two groups' centroids, and both
        /// bolt counts multiplied by bolts per row.
        /// </summary>
        private void computeBoltData4ColumnFlange_BeamSituation(RectangularBoltPattern BoltPattern, out double dfDistBtwWeightCenters, out int nNumberOfMomentCapableBolts, out int nNumberOfShearCapableBolts)
        {
            //
            //Data Initialization
            //
            dfDistBtwWeightCenters = 0;
            nNumberOfMomentCapableBolts = 0;
            nNumberOfShearCapableBolts = 0;

            //
            //Init data
            //
            double[] dfDiatanceBetweenRows = new double[20];
            int nNumberOfBoltRows = BoltPattern.IntermedDistRows.Length - 1;
            // The sum of the spacings is the distance from the first row to the last row.
            double dfDfBtwSecBeamAndPlateTop = 0;

            //
            //From bolt row 2, find the position of the row along the Height of the Connection Assembly
            //Take the Distance from Row 2 to the row and store it in DiatanceBetweenRows
            //DiatanceBetweenRows Contains the distance between 1st to 2nd , 2nd to 3rd, 3rd to 4th ....
            //
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                dfDiatanceBetweenRows[i - 1] = BoltPattern.IntermedDistRows[i];
                dfDfBtwSecBeamAndPlateTop += BoltPattern.IntermedDistRows[i];
            }

            // Each pass adds one row's cumulative position from the first row. Dividing by the row
            // count (the first row counts as 0) gives the mean row position. Example: spacings
            // 100, 100, 100 give (100 + 200 + 300) / 4 = 150.
            double dfDiatanceBetweenRow1 = 0;
            double dfTffAux = 0;
            //
            //Add each row distance from 2nd bolt row to DiatanceBetweenRow1 averaged by number of rows-1
            //
            for (int j = 0; j < nNumberOfBoltRows - 1; j++)
            {
                dfDiatanceBetweenRow1 = dfDiatanceBetweenRow1 + dfDiatanceBetweenRows[j] + dfTffAux;
                dfTffAux += dfDiatanceBetweenRows[j];
            }
            //
            //Divide accumulated distance between 2nd and last row by the number of bolt rows
            //
            dfDiatanceBetweenRow1 = dfDiatanceBetweenRow1 / (nNumberOfBoltRows - 0);
            double BottomRowPos = 0;

            double BottomRowPosFinal = 0;
            bool Equalprev = false;

            dfTffAux = 0;
            // Walks the rows until a cumulative position reaches the mean. BottomRowPos then holds
            // the sum of the positions of the rows before it. Example: the row at 200 passes 150,
            // so the moment group has 2 rows and position sum 0 + 100 = 100.
            for (int n = 0; n < nNumberOfBoltRows - 1; n++)
            {
                BottomRowPosFinal = BottomRowPos;
                //
                //Move the distance of next row from Row 2 into BottomRowPos
                //
                BottomRowPos = BottomRowPos + dfDiatanceBetweenRows[n] + dfTffAux;
                //
                //Move the distance of row 2 into the variable dfTff
                //
                dfTffAux = dfTffAux + dfDiatanceBetweenRows[n];
                //
                //Means the row on which the torsor load when operating on the EndPlate Connection
                //
                if (dfTffAux > dfDiatanceBetweenRow1 || JointDesignUtils.Utils.Equals(dfTffAux, dfDiatanceBetweenRow1))
                {
                    BottomRowPos = BottomRowPosFinal;
                    nNumberOfMomentCapableBolts = n + 1;
                    // Equalprev is set when this row lies exactly on the mean position, and in that
                    // case the row is later removed from the shear group.
                    if (!JointDesignUtils.Utils.Equals(dfTffAux, dfDiatanceBetweenRow1))
                    {
                        break;
                    }
                    Equalprev = true;
                    break;
                }
            }

            // The centroid of the moment group measured from the first row. In the example, 100 /
            // 2 = 50.
            BottomRowPos = BottomRowPos / nNumberOfMomentCapableBolts;

            double TopRowPos = 0;

            dfTffAux = 0;
            // In the example this leaves 4 - 2 = 2 shear rows.
            nNumberOfShearCapableBolts = nNumberOfBoltRows - nNumberOfMomentCapableBolts;
            //
            //If the shear load starts capturing from the row belongs to Moment Capable Bolts
            // then subtract 1 from nNumberOfShearCapableBolts
            //
            if (Equalprev)
            {
                nNumberOfShearCapableBolts = nNumberOfShearCapableBolts - 1;
            }

            // Sums the cumulative positions from the last interior spacing back to the first row
            // of the shear group. This gives the shear group's centroid measured from the
            // far end.
            for (int m = (nNumberOfBoltRows - 1) - 1; m >= nNumberOfShearCapableBolts + (Equalprev ? 1 : 0); m--)
            {
                // In the example, only m = 2 runs, giving 100. Dividing by 2 gives 50: the rows at
                // 200 and 300 lie 100 and 0 from the far end.
                TopRowPos = TopRowPos + dfDiatanceBetweenRows[m] + dfTffAux;
                dfTffAux = dfTffAux + dfDiatanceBetweenRows[m];
            }

            TopRowPos = TopRowPos / nNumberOfShearCapableBolts;
            // In the example, 300 - 50 - 50 = 200, the distance between the centroids at 50 and
            // 250.
            dfDistBtwWeightCenters = dfDfBtwSecBeamAndPlateTop - BottomRowPos - TopRowPos;

            // NumberOfBoltsPerSide doubled is the bolt count per row. With 1 per side, the example
            // gives 4 moment bolts and 4 shear bolts.
            int nNumberOfBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsPerSide", 1) * 2;
            nNumberOfMomentCapableBolts = nNumberOfMomentCapableBolts * nNumberOfBoltsPerSide;
            nNumberOfShearCapableBolts = nNumberOfShearCapableBolts * nNumberOfBoltsPerSide;
        }

        /// <summary>
        /// Picks the side from the sign of m_dfM at the torsor index: positive uses the top, zero
        /// or negative uses the bottom. Spacings are summed from that side's outer row inward until
        /// the sum exceeds the overhang of that row past the secondary beam. The result is 0 when
        /// there is no overhang or when no sum exceeds it.
        /// </summary>
        private double getPlateBindingLength(RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfBindingLength = 0;

            if (m_dfM[nTorsorsIndex] > 0)
            {
                // Example: the beam top is 120 below the plate top and the first row is at 50,
                // giving a 70 overhang. A first spacing of 100 exceeds it, so 100 is returned.
                double dfDistBtwSecBeamTopMainBeamTop = m_dTopDistBtwSecBeamAndPlate - BoltPattern.IntermedDistRows[0];
                if (dfDistBtwSecBeamTopMainBeamTop < 0)
                {
                    return 0;
                }
                double dfTotDist = 0;
                for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                {
                    dfTotDist += BoltPattern.IntermedDistRows[i];
                    if (dfTotDist > dfDistBtwSecBeamTopMainBeamTop)
                    {
                        dfBindingLength = dfTotDist;
                        break;
                    }
                }
            }
            else
            {
                // The overhang below the beam bottom is the plate height minus the beam height and
                // its top offset, minus the distance from the last row to the plate bottom.
                double dfDistBtwSecBeamBottomMainBeamTop = m_dfPlateHeight - m_dSecBeamHeight - m_dTopDistBtwSecBeamAndPlate - BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
                if (dfDistBtwSecBeamBottomMainBeamTop < 0)
                {
                    return 0;
                }
                double dfTotDist = 0;
                for (int i = BoltPattern.IntermedDistRows.Length - 2; i > 0; i--)
                {
                    dfTotDist += BoltPattern.IntermedDistRows[i];
                    if (dfTotDist > dfDistBtwSecBeamBottomMainBeamTop)
                    {
                        dfBindingLength = dfTotDist;
                        break;
                    }
                }
            }

            return dfBindingLength;
        }

        /// <summary>
        /// Makes planes through the start and end of the first input beam, normal to each end's X
        /// axis. It returns the smallest of the four distances from those planes to the secondary
        /// beam's start and end origins.
        /// </summary>
        private double computeDistBtwSecBeamAndColTop(AstSTEELAUTOMATIONLib.IBeam mainBeam, AstSTEELAUTOMATIONLib.IBeam secBeam)
        {
            DSCGEOMCOMLib.planeClass planeMainTop = new DSCGEOMCOMLib.planeClass();
            DSCGEOMCOMLib.plane planeMainBottom = new DSCGEOMCOMLib.planeClass();

            ((DSCGEOMCOMLib.plane)planeMainTop).CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)mainBeam.PhysicalCSStart.Origin, (DSCGEOMCOMLib.Vector3d)mainBeam.PhysicalCSStart.XAxis);
            ((DSCGEOMCOMLib.plane)planeMainBottom).CreateFromPointAndNormal((DSCGEOMCOMLib.Point3d)mainBeam.PhysicalCSEnd.Origin, (DSCGEOMCOMLib.Vector3d)mainBeam.PhysicalCSEnd.XAxis);
            double dfDist1 = ((DSCGEOMCOMLib.plane)planeMainTop).get_DistanceTo((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSStart.Origin);
            double dfDist2 = ((DSCGEOMCOMLib.plane)planeMainTop).get_DistanceTo((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSEnd.Origin);
            double dfDist3 = ((DSCGEOMCOMLib.plane)planeMainBottom).get_DistanceTo((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSStart.Origin);
            double dfDist4 = ((DSCGEOMCOMLib.plane)planeMainBottom).get_DistanceTo((DSCGEOMCOMLib.Point3d)secBeam.PhysicalCSEnd.Origin);

            return System.Math.Min(System.Math.Min(dfDist1, dfDist2), System.Math.Min(dfDist3, dfDist4));
        }

        /// <summary>
        /// Sizes the transverse stiffener. Width is (W - tw) / 2 of profile 0. Length is the
        /// shorter of the top and bottom lengths, and thickness and bFullLength come from the
        /// shorter side (the top on a tie). Thicknesses fall back to the secondary flange
        /// thickness.
        /// </summary>
        void getTraStiffData(out double dTraStiffLen, out double dTraStiffThick, out double dTraStiffWidth, out bool bFullLength)
        {
            bFullLength = true;
            dTraStiffLen = 0;
            dTraStiffThick = 0;
            dTraStiffWidth = 0;

            AstSTEELAUTOMATIONLib.IBeam mainBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            AstSTEELAUTOMATIONLib.IBeam secBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
            double dfWebWidth = m_ProfilesData[0].W;
            double dfWebThickness = m_ProfilesData[0].tw;
            dTraStiffWidth = (dfWebWidth - dfWebThickness) / 2;

            double tmpLen = 0;
            double dfBottomLen;
            double dfFlangeT = m_ProfilesData[1].tf;
            double dfTraStiffThickTop = (double)Utils.getJointParameter(m_joint, "ThicknessTop", dfFlangeT);
            double dfTraStiffThickIndexBottom = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", dfFlangeT);
            double dfValueTop = (double)Utils.getJointParameter(m_joint, "ValueTop", 0.0);
            double dfValueBottom = (double)Utils.getJointParameter(m_joint, "ValueBottom", 0.0);
            int stiffTopType = (int)Utils.getJointParameter(m_joint, "StiffenerTop", 0);
            int stiffBottomType = (int)Utils.getJointParameter(m_joint, "StiffenerBottom", 0);

            tmpLen = dfValueTop;
            dfBottomLen = dfValueBottom;
            // A ValueTop or ValueBottom above 0.00001 is used as given. If either one is smaller,
            // the type codes size that side: 1 gives the clear depth H - 2tf, 2 half of it, 3
            // three quarters. The gaps below come off both lengths, even a length given
            // explicitly.
            if (dfValueTop < 0.00001 || dfValueBottom < 0.00001)
            {
                // This is skipped only when both stiffener types are 4. Type 4 also never has a
                // gap subtracted.
                if (stiffTopType != 4 || stiffBottomType != 4)
                {
                    double dfGap4WebDoubler = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFlangeGap");
                    double dfColumnH = m_ProfilesData[0].H;
                    double dfColumnFlangeT = m_ProfilesData[0].tf;
                    // The bottom values are copied from profile 0 before the skew scaling, so the
                    // bottom length is never scaled.
                    double dfBeamH = dfColumnH;
                    double dfBeamFlangeT = dfColumnFlangeT;

                    double dfCurv1 = (double)mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis);
                    double dfCurv2 = (double)mainBeam.PhysicalCSMid.YAxis.GetAngle(secBeam.PhysicalCSMid.YAxis);
                    // When the Y axes match (angle 0 or 2π), the X axis angle is folded to at most
                    // π/2 from either direction. Depth and flange thickness are then divided by
                    // its sine, with a zero sine treated as 1. Example: 60° and H 300 give about
                    // 346.4.
                    if (System.Math.Abs(dfCurv2) < 0.0001 || System.Math.Abs(System.Math.PI * 2 - dfCurv2) < 0.0001)
                    {
                        dfCurv1 = System.Math.Min(System.Math.Abs(dfCurv1), System.Math.Abs(System.Math.PI - dfCurv1));
                        double dfSin = System.Math.Sin(dfCurv1);
                        if (System.Math.Abs(dfSin) < 0.000001)
                        {
                            dfSin = 1;
                        }
                        dfColumnH = dfColumnH * (1 / dfSin);
                        dfColumnFlangeT = dfColumnFlangeT * (1 / dfSin);
                    }

                    if (dfValueTop < 0.00001)
                    {
                        switch (stiffTopType)
                        {
                            case 1: tmpLen = dfColumnH - 2 * dfColumnFlangeT;  break;
                            case 2: tmpLen = (dfColumnH - 2 * dfColumnFlangeT) / 2; break;
                            case 3: tmpLen = (dfColumnH - 2 * dfColumnFlangeT) * 3 / 4; break;
                        }
                    }
                    if (dfValueBottom < 0.00001)
                    {
                        switch (stiffBottomType)
                        {
                            case 1: dfBottomLen = dfBeamH - 2 * dfBeamFlangeT; break;
                            case 2: dfBottomLen = (dfBeamH - 2 * dfBeamFlangeT) / 2; break;
                            case 3: dfBottomLen = (dfBeamH - 2 * dfBeamFlangeT) * 3 / 4; break;
                        }
                    }

                    // Type 1 loses a gap at both ends. Other types except 4 lose one gap.
                    if (stiffTopType == 1)
                    {
                        tmpLen = tmpLen - 2 * dfGap4WebDoubler;
                    }
                    else if (stiffTopType != 4)
                    {
                        tmpLen = tmpLen - dfGap4WebDoubler;
                    }

                    if (stiffBottomType == 1)
                    {
                        dfBottomLen = dfBottomLen - 2 * dfGap4WebDoubler;
                    }
                    else if (stiffBottomType != 4)
                    {
                        dfBottomLen = dfBottomLen - dfGap4WebDoubler;
                    }
                }
            }

            // Example: top 270 and bottom 250 give length 250 with the bottom thickness.
            // bFullLength is true only if the bottom type is 1.
            dTraStiffLen = System.Math.Min(tmpLen, dfBottomLen);
            dTraStiffThick = dfTraStiffThickTop;
            if (stiffTopType != 1)
            {
                bFullLength = false;
            }
            if (dfBottomLen < tmpLen)
            {
                bFullLength = true;
                dTraStiffThick = dfTraStiffThickIndexBottom;
                if (stiffBottomType != 1)
                {
                    bFullLength = false;
                }
            }
        }

        /// <summary>
        /// Sizes the web doubler. dDistToSecBeamTop stays -1 unless a height mode sets it, and
        /// nNoWebDbl is 2 only for type 3. dThick stays 0 for a WebDoubler type other than 1, 2 or
        /// 3.
        /// </summary>
        void getWebDblData(out double dDistToSecBeamTop, out double dHeight, out double dLength, out double dThick, out int nNoWebDbl)
        {
            dDistToSecBeamTop = -1.0;
            dHeight = 0;
            dLength = 0;
            dThick = 0;
            nNoWebDbl = 1;

            double dfRad = m_ProfilesData[0].R;
            double dfHeight = m_ProfilesData[0].H;
            double dfFlangeT = m_ProfilesData[0].tf;
            // The available length is the clear depth of profile 0 between its root radii: H - 2tf
            // - 2R.
            double dfTotalAvailableHgt_1 = dfHeight - (dfFlangeT * 2) - (dfRad * 2);
            double dfTraStiffFlangeT = m_ProfilesData[1].tf;
            double dfThickTop = (double)Utils.getJointParameter(m_joint, "ThicknessTop", dfTraStiffFlangeT);
            double dfThickBottom = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", dfTraStiffFlangeT);
            int webDoublerType = (int)Utils.getJointParameter(m_joint, "WebDoubler", 0);
            int nWebDblLen = (int)Utils.getJointParameter(m_joint, "WDLength", 0);
            double webDoublerLength1 = (double)Utils.getJointParameter(m_joint, "WDLengthOffset1", 0.0);
            double webDoublerLength2 = (double)Utils.getJointParameter(m_joint, "WDLengthOffset2", 0.0);
            double webDoublerLength3 = (double)Utils.getJointParameter(m_joint, "WDLengthValue", dfTotalAvailableHgt_1);
            // The default height is the secondary beam height minus the top and bottom stiffener
            // thicknesses.
            double dfHeigVal = m_dSecBeamHeight - dfThickBottom - dfThickTop;
            int nWebDblHgt = (int)Utils.getJointParameter(m_joint, "WDHeight", 0);
            double webDoublerHeight1 = (double)Utils.getJointParameter(m_joint, "WDHeightOffset1", 0.0);
            double webDoublerHeight2 = (double)Utils.getJointParameter(m_joint, "WDHeightOffset2", 0.0);
            double webDoublerHeight3 = (double)Utils.getJointParameter(m_joint, "WDHeightValue", dfHeigVal);
            double dfWebDblThick1 = (double)Utils.getJointParameter(m_joint, "WDThickness1", 8.0);
            double dfWebDblThick2 = (double)Utils.getJointParameter(m_joint, "WDThickness2", 8.0);

            // WDHeight 0 uses the default height. 1 subtracts both offsets. Any other value takes
            // WDHeightValue as given.
            if (nWebDblHgt == 0)
            {
                dHeight = dfHeigVal;
            }
            else if (nWebDblHgt == 1)
            {
                dHeight = dfHeigVal - webDoublerHeight1 - webDoublerHeight2;
                // Example: offset 1 of -30 with a top thickness of 12 puts the doubler 18 from the
                // beam top.
                if (webDoublerHeight1 < 0 && (System.Math.Abs(webDoublerHeight1) > dfThickTop))
                {
                    dDistToSecBeamTop = (System.Math.Abs(webDoublerHeight1) - dfThickTop);
                }
            }
            else
            {
                dHeight = webDoublerHeight3;
                // Centres an explicit height on the beam. Example: height 500 on a 400 beam gives
                // 50.
                dDistToSecBeamTop = (webDoublerHeight3 - m_dSecBeamHeight) / 2;
            }
            // WDLength works the same way: 0 is the full available length, 1 subtracts both
            // offsets, and other values take WDLengthValue.
            if (nWebDblLen == 0)
            {
                dLength = dfTotalAvailableHgt_1;
            }
            else if (nWebDblLen == 1)
            {
                dLength = dfTotalAvailableHgt_1 - webDoublerLength1 - webDoublerLength2;
            }
            else
            {
                dLength = webDoublerLength3;
            }

            switch (webDoublerType)
            {
                case 1:
                    dThick = dfWebDblThick1;
                    break;

                case 2:
                    dThick = dfWebDblThick2;
                    break;

                // Type 3 uses two doublers, each at the thinner of the two thicknesses.
                case 3:
                    dThick = System.Math.Min(dfWebDblThick1, dfWebDblThick2);
                    nNoWebDbl = 2;
                    break;
            }
        }
    }
}
