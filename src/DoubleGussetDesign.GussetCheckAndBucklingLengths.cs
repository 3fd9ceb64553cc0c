/*
 * Checks one bracing diagonal of a double-gusset joint for one load case. First it runs a brace
 * strength check, but only when the diagonal has a bolt pattern in both directions. Then it runs a
 * gusset strength check whose inputs include a Whitmore width and buckling lengths measured on the
 * model geometry. checkBraceAndGusset drives the work and computes the Whitmore width from the
 * bolts or the weld length. It then calls computeGussetBucklingLengths, which intersects lines
 * with the diagonal and column solids, or with the profile outline when the solid query throws, to
 * get L1, L2, L3, the Whitmore column length and two stiffener widths. Diagonal index 1 selects
 * first-diagonal data, any other index the second, and the torsor index selects the load case in
 * the class's force arrays.
 */
using AstSTEELAUTOMATIONLib;
using System;
using JointDesignUtils;
using DSCGEOMCOMLib;

namespace NAJointDesign
{
    public partial class DoubleGussetDesign : INodeStressAppModule,
                                        INodeStressAppAutoConnection,
                                        INodeStressAppModuleExtension
    {
        /// <summary>
        /// Returns the status for one diagonal (nDiagIndex 1 or 2) under load case nTorsorsIndex.
        /// Both checks add chapters to Report in call order, brace chapter first when present, and
        /// their outcomes are merged into one status.
        /// </summary>
        private eJointStatus checkBraceAndGusset(JointFillerData fillerData, JointDesignReport Report,
                RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nDiagIndex)
        {
            // Starts as OK, so when the bolt pattern is empty in either direction the brace check
            // is skipped and only the gusset outcome can change this value.
            eJointStatus jointStatus = eJointStatus.eJointStatus_OK;
            // Each brace is one member with a force of its own, so one connected object.
            int nColumnIndex = 1;

            double dWhitmoreLength;
            //Whitmore length
            if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
            {
                // The chapter title, like every other diagonal-dependent choice below, treats
                // index 1 as the first diagonal and any other index as the second.
                if (1 == nDiagIndex)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrengthOnDiagonal1"]);
                }
                else
                {
                    Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrengthOnDiagonal2"]);
                }
                // The brace check takes the diagonal's own profile data and material, while the
                // gusset check below uses the plate material and the filler plate thickness.
                BraceStrengthCheck braceCheck = new BraceStrengthCheck(NAJoints.DoubleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern,
                                        m_ProfilesData[nDiagIndex], m_ProfilesData[nDiagIndex].Material);

                braceCheck.SectionalArea = m_ProfilesData[nDiagIndex].SectionalArea;
                braceCheck.NumberOfIdenticalConnObjs = nColumnIndex;
                if (1 == nDiagIndex)
                {
                    // The brace is checked with the force magnitude only, so tension and
                    // compression of equal size give the same brace result.
                    jointStatus = braceCheck.Check(Math.Abs(m_dfP1[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    jointStatus = braceCheck.Check(Math.Abs(m_dfP2[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
            }
            if (1 == nDiagIndex)
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrengthOnDiagonal1"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrengthOnDiagonal2"]);
            }
            // Built on every call, including weld-only connections where nh or nv is zero, so the
            // gusset check always runs.
            GussetStrengthCheck gussetTensionCheck = new GussetStrengthCheck(NAJoints.DoubleGusset,
                            new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern,
                            m_ProfilesData[nDiagIndex], m_PlateMaterial, fillerData.dPlateThickness);
            // The weld length of the selected diagonal feeds both the gusset check and, for
            // unbolted joints, the Whitmore width below.
            double dWeldLength;
            if (1 == nDiagIndex)
            {
                dWeldLength = fillerData.dWeldLength1;
            }
            else
            {
                dWeldLength = fillerData.dWeldLength2;
            }

            gussetTensionCheck.SectionalArea = m_ProfilesData[nDiagIndex].SectionalArea;
            gussetTensionCheck.NumberOfIdenticalConnObjs = nColumnIndex;
            gussetTensionCheck.WeldLength = dWeldLength;
            gussetTensionCheck.GussetLength = m_dGussetLengthAtColumn;
            // Both diagonal forces and the moment of the same load case are passed whichever
            // diagonal is being checked, so the gusset check can see the combined action on the
            // plate.
            gussetTensionCheck.ForceDiag1 = m_dfP1[nTorsorsIndex];
            gussetTensionCheck.ForceDiag2 = m_dfP2[nTorsorsIndex];
            gussetTensionCheck.M = m_dfM[nTorsorsIndex];

            // The Whitmore width spreads the load at 30 degrees on each side of the connection,
            // which is why tan(PI/6) appears in both branches.
            dWhitmoreLength = 0;
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                // Bolted case: for example nh = 3, sh = 75, nv = 2 and sv = 75 give 2 * 75 * 2 *
                // 0.577 + 75, about 248.2.
                dWhitmoreLength = (BoltPattern.nh - 1) * BoltPattern.sh * 2 * System.Math.Tan(Math.PI / 6) + (BoltPattern.nv - 1) * BoltPattern.sv;
            }
            else
            {
                // Welded case: for example a weld length of 200 and a profile height H of 150 give
                // 2 * 200 * 0.577 + 150, about 380.9.
                dWhitmoreLength = 2 * dWeldLength * System.Math.Tan(Math.PI / 6) + m_ProfilesData[nDiagIndex].H;
            }
            double dL1;
            double dL2;
            double dL3;
            double dStiff1Width;    //Con segno
            double dStiff2Width;

            double dLWhitmore;

            // Fills the geometric lengths and stiffener widths for this diagonal. If its geometry
            // queries find nothing, it returns early and leaves the remaining outputs at zero.
            computeGussetBucklingLengths(fillerData, dWhitmoreLength, out dL1, out dL2, out dL3, out dStiff1Width, out dStiff2Width, out dLWhitmore, nDiagIndex);

            // Extends the measured Whitmore column length by the first column gap plus half of the
            // remaining column spacing, less half the stiffener thickness. For example, nh = 3,
            // IntermedDistCols[0] = 40 and IntermedDistCols[1] = 75 add 40 + 2 * 75 / 2 = 115
            // before the stiffener half is taken off.
            dLWhitmore = dLWhitmore + (BoltPattern.nh > 0 ? BoltPattern.IntermedDistCols[0] : 0) +
                         (BoltPattern.nh > 1 ? (BoltPattern.nh - 1) * BoltPattern.IntermedDistCols[1] / 2 : 0) -
                         (fillerData.dStiffThickness / 2);



            // Computed after the length correction above, so the inertia uses the adjusted
            // Whitmore length together with the Whitmore width, stiffener widths and both
            // thicknesses.
            gussetTensionCheck.Iy_Whitmore = Utils.getInertialMoment4Bracing(dWhitmoreLength, dLWhitmore, dStiff1Width, dStiff2Width, fillerData.dPlateThickness, fillerData.dStiffThickness);
            gussetTensionCheck.Stiff1Width = dStiff1Width;
            gussetTensionCheck.Stiff2Width = dStiff2Width;
            gussetTensionCheck.StiffThickness = fillerData.dStiffThickness;
            gussetTensionCheck.L1 = dL1;
            gussetTensionCheck.L2 = dL2;
            gussetTensionCheck.L3 = dL3;
            // Horizontal and vertical force parts of both diagonals come from the same load-case
            // index as the axial forces.
            gussetTensionCheck.H1 = m_dfH1[nTorsorsIndex];
            gussetTensionCheck.H2 = m_dfH2[nTorsorsIndex];
            gussetTensionCheck.V1 = m_dfV1[nTorsorsIndex];
            gussetTensionCheck.V2 = m_dfV2[nTorsorsIndex];
            // These values are not computed in this method and are passed through unchanged, so
            // they must be set before this check runs.
            gussetTensionCheck.ecc1 = dEccentricity1;
            gussetTensionCheck.ecc2 = dEccentricity2;
            gussetTensionCheck.Emin = emin;
            gussetTensionCheck.Width = m_dGussetWidth;
            gussetTensionCheck.Lb = Lb;
            gussetTensionCheck.Lf = Lf;
            // The diagonal index is passed on so the gusset check knows which of the two forces it
            // is checking.
            gussetTensionCheck.count = nDiagIndex;
            if (1 == nDiagIndex)
            {
                // Unlike the brace check, the gusset check gets the signed force. Its outcome is
                // OR-ed into the brace status instead of replacing it, so both results count.
                jointStatus |= gussetTensionCheck.Check(m_dfP1[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                jointStatus |= gussetTensionCheck.Check(m_dfP2[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }


            return jointStatus;
        }

        /// <summary>
        /// Measures, for one diagonal, the buckling lengths L1 (on the diagonal axis) and L2/L3
        /// (shorter and longer at the two Whitmore ends), all taken from the bolt offset point to
        /// the cut plane at the column. It also finds the Whitmore column length from the nearer
        /// Whitmore end to the diagonal body, and the stiffener widths on both sides of the gusset
        /// within the column. Several vectors and points are scaled and moved in place, so the
        /// order of the steps matters.
        /// </summary>
        private void computeGussetBucklingLengths(JointFillerData fillerData, double dWhitmoreLength, out double dL1, out double dL2,
                                        out double dL3, out double dStiff1Width, out double dStiff2Width, out double dLWhitmore,
                                        int nDiagIndex)
        {
            // All outputs start at zero so every early return below leaves defined values, with
            // zero meaning the length could not be measured.
            dStiff1Width = 0;
            dStiff2Width = 0;
            dLWhitmore = 0;
            dL1 = 0;
            dL2 = 0;
            dL3 = 0;

            // The column is always input object 0 and the diagonal is the input object at
            // nDiagIndex, the same index used into m_ProfilesData.
            IBeam columnElement = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0];
            IBeam diag1 = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[nDiagIndex];
            IPoint3d origin;

            // origin is later projected onto a plane in place and then used as the base point for
            // L1, L2, L3 and the stiffener lines.
            origin = diag1.PhysicalCSMid.Origin;
            IVector3d axis = diag1.PhysicalCSMid.XAxis;

            ICS3d ocs;
            eBeamEnd bEnd;
            // Gets the cut coordinate system of the diagonal against the column and which of its
            // ends is cut. The Z axis of that system defines the cut plane used for all the
            // lengths.
            diag1.getCutOuterCS(true, columnElement, -1, out ocs, out bEnd, true);

            IVector3d XinAxis = ocs.ZAxis;
            IPoint3d pointInOutCs = ocs.Origin;

            // The diagonal axis is reversed when the cut end is the start, so the direction is
            // tied to the connected end whichever way the member was drawn.
            if (bEnd == eBeamEnd.eEndStart)
            {
                axis.Multiply(-1);
            }
            IPlane pColumnXZAxisPlane = new planeClass();
            bool isRotated;
            // Swaps which diagonal axis plays the role of the section's Z or Y direction when the
            // diagonal is rotated relative to the column.
            Utils.isMainBeamRotated(diag1, columnElement, out isRotated, true);
            IVector3d axisZorY, axisYorZ;
            if (!isRotated)
            {
                axisZorY = diag1.PhysicalCSMid.ZAxis;
                axisYorZ = diag1.PhysicalCSMid.YAxis;
            }
            else
            {
                axisZorY = diag1.PhysicalCSMid.YAxis;
                axisYorZ = diag1.PhysicalCSMid.ZAxis;
            }
            //------------------------------------------------------------------------
            IPoint3d pointInInDiag = ocs.Origin;
            //------------------------------------------------------------------------
            IPlane plOfs = new planeClass();
            IPoint3d pointOut = new Point3dClass();
            double dOfsFromDiag;
            // The distance from the diagonal to the gusset edge is taken per diagonal from the
            // filler data.
            if (1 == nDiagIndex)
            {
                dOfsFromDiag = fillerData.dDist2Diag1;
            }
            else
            {
                dOfsFromDiag = fillerData.dDist2Diag2;
            }

            // Moves the point by the offset against the cut system's Z axis. The sign is then
            // flipped and the vector normalized, which gives back a unit direction (the original
            // one for a positive offset) for the plane below.
            XinAxis.Normalize();
            XinAxis.Multiply(-dOfsFromDiag);
            pointInInDiag.Add(XinAxis);
            XinAxis.Multiply(-1);
            XinAxis.Normalize();
            // This first plane passes through the column centre normal to the diagonal and is only
            // used to flatten the four corner edges of the diagonal.
            plOfs.CreateFromPointAndNormal(columnElement.PhysicalCSMid.Origin, axis);

            IPoint3d pStart, pEnd, pStartL, pEndL;
            IVector3d vLabel;
            // The four back/front, top/bottom reference edges give the outer corners of the
            // profile, so open sections such as angles are covered too.
            diag1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out pStart, out vLabel);
            diag1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out pEnd, out vLabel);
            diag1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out pStartL, out vLabel);
            diag1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out pEndL, out vLabel);
            pStart.orthoProject(plOfs);
            pEnd.orthoProject(plOfs);
            pStartL.orthoProject(plOfs);
            pEndL.orthoProject(plOfs);
            // The plane is redefined in place through the offset point, normal to the cut axis,
            // and the corners are then pushed along the diagonal onto it.
            plOfs.CreateFromPointAndNormal(pointInInDiag, XinAxis);
            //mettere a posto punto di outer profile
            IPoint3d pStart_p = new Point3dClass();
            IPoint3d pEnd_p = new Point3dClass();
            IPoint3d pStartL_p = new Point3dClass();
            IPoint3d pEndL_p = new Point3dClass();
            pStart_p.setFrom(pStart);
            pStart_p.Project(plOfs, axis);
            pEnd_p.setFrom(pEnd);
            pEnd_p.Project(plOfs, axis);
            pStartL_p.setFrom(pStartL);
            pStartL_p.Project(plOfs, axis);
            pEndL_p.setFrom(pEndL);
            pEndL_p.Project(plOfs, axis);

            //trova il punto in caso di angolare
            double maxDistance = double.MinValue;
            double distance;
            // The corner that travels farthest along the diagonal to reach the offset plane
            // becomes the reference point. Since maxDistance starts at double.MinValue the first
            // corner always wins at first, and on a tie the earlier corner is kept.
            distance = pStart.DistanceTo(pStart_p);
            if (maxDistance < distance)
            {
                maxDistance = distance;
                pointInInDiag = pStart_p;
            }
            distance = pEnd.DistanceTo(pEnd_p);
            if (maxDistance < distance)
            {
                maxDistance = distance;
                pointInInDiag = pEnd_p;
            }
            distance = pStartL.DistanceTo(pStartL_p);
            if (maxDistance < distance)
            {
                maxDistance = distance;
                pointInInDiag = pStartL_p;
            }
            distance = pEndL.DistanceTo(pEndL_p);
            if (maxDistance < distance)
            {
                maxDistance = distance;
                pointInInDiag = pEndL_p;
            }

            //------------------------------------------------------------------------
            pColumnXZAxisPlane.CreateFromPointAndNormal(pointInInDiag, axis);

            ILine3d ZaxisLine = new Line3dClass();
            // This line crosses the diagonal section through the reference point, and its far
            // intersection gives pointOut, the opposite edge of the section.
            ZaxisLine.CreateFromVectorAndPoint(pointInInDiag, axisZorY);
            IPlane pDiagXZAxisPlane;
            IVector3d vVecMid;
            IPoint3d pointIn, pointL1To, pLeft, pRight;
            IVector3d vLocalFl, vOrtoZAxs, vTheOtherAx;
            try
            {
                // Intersection points from the solid are compared at both ends of the array and
                // the one farther from the reference point is kept, whatever order the points come
                // back in.
                IPoint3dArray pArray = diag1.getAstModeler(eBodyContext.eUnNotched)
                                             .intersectWithLine(ZaxisLine);

                if (pArray.Count > 0)
                {

                    double dtFrom = pArray[0].DistanceTo(pointInInDiag);
                    double dtTo = pArray[pArray.Count - 1].DistanceTo(pointInInDiag);
                    if (dtFrom > dtTo)
                    {
                        pointOut.setFrom(pArray[0]);
                    }
                    else
                    {
                        pointOut.setFrom(pArray[pArray.Count - 1]);
                    }
                }
                else
                {
                    // No intersection means the section edge cannot be found, so all outputs stay
                    // zero.
                    return;
                }

            }
            catch (System.Exception)
            {
                // Fallback when the solid query throws: the profile's outer outline is placed at
                // the physical coordinate system of the cut end and then intersected with the same
                // line.
                IAugPolygon3d augPoly3d = diag1.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                augPoly3d.TransformBy(diag1.getMatSysAsXY2Sys());
                if (bEnd == eBeamEnd.eEndStart)
                {
                    augPoly3d.TransformBy(diag1.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPoly3d.TransformBy(diag1.PhysicalCSEnd.Matrix3d);
                }

                IPlane planeYZaxis = new planeClass();
                // The outline is flattened onto a plane through the reference point normal to the
                // diagonal, so the section line lies in the same plane.
                planeYZaxis.CreateFromPointAndNormal(pointInInDiag, diag1.PhysicalCSMid.XAxis);
                augPoly3d.orthoProject(planeYZaxis);
                IPoint3dArray pArray = augPoly3d.IntersectWithCurve((ICurve3d)ZaxisLine);
                if (pArray.Count > 0)
                {

                    double dtFrom = pArray[0].DistanceTo(pointInInDiag);
                    double dtTo = pArray[pArray.Count - 1].DistanceTo(pointInInDiag);
                    if (dtFrom > dtTo)
                    {
                        pointOut.setFrom(pArray[0]);
                    }
                    else
                    {
                        pointOut.setFrom(pArray[pArray.Count - 1]);
                    }
                }
                else
                {
                    return;
                }


                // In this fallback pointOut is then replaced. It is set at a fixed distance from
                // the reference point, in the direction of the intersection found.
                IVector3d vDiag = pointOut.Subtract(pointInInDiag);

                //Posizione del punto in profilo rispetto ai BF del profilo in cui sta
                IVector3d axisZOfCave = diag1.PhysicalCSMid.YAxis;
                IVector3d dumV = diag1.PhysicalCSMid.ZAxis;

                IVector3d colZOfCave = columnElement.PhysicalCSMid.YAxis;
                IVector3d colYOfCave = columnElement.PhysicalCSMid.ZAxis;
                bool parallelColZ = axisZOfCave.IsParallelWith(colZOfCave);
                bool parallelColY = axisZOfCave.IsParallelWith(colYOfCave);
                double dDistFromInnerFlange;
                // That distance is the profile width W when the diagonal's Y axis is parallel to
                // either of the column's Y or Z axes, and the height H otherwise.
                if (parallelColZ || parallelColY)
                {
                    dDistFromInnerFlange = m_ProfilesData[nDiagIndex].W;
                }
                else
                {
                    dDistFromInnerFlange = m_ProfilesData[nDiagIndex].H;
                }

                pointOut.setFrom(pointInInDiag);
                vDiag.Normalize();
                vDiag.Multiply(dDistFromInnerFlange);
                pointOut.Add(vDiag);
            }

            // The cut system is read again because XinAxis was scaled and redirected in place
            // above.
            XinAxis = ocs.ZAxis;
            pointInOutCs = ocs.Origin;
            // The diagonal midpoint is moved onto the section plane through the reference point,
            // so L1, L2 and L3 are all measured from that cross-section.
            origin.orthoProject(pColumnXZAxisPlane);
            pDiagXZAxisPlane = new planeClass();
            {
                IPlane plOffCol = new planeClass();
                // pDiagXZAxisPlane is the cut plane at the column; each buckling length is the
                // travel along the diagonal from a start point to this plane.
                pDiagXZAxisPlane.CreateFromPointAndNormal(pointInOutCs, XinAxis);
                vVecMid = pointOut.Subtract(pointInInDiag);
                plOffCol.CreateFromPointAndNormal(pointOut, vVecMid);
                pointIn = new Point3dClass();
                pointL1To = new Point3dClass();
                pointIn.setFrom(origin);
                axis.Normalize();
                // When the bolt distance is zero, axis is not scaled and stays a unit vector. It
                // is added as it stands here and in the offset points below.
                double dDistBoltDiag = (1 == nDiagIndex) ? fillerData.dDistBoltDiag1 : fillerData.dDistBoltDiag2;
                if (dDistBoltDiag != 0)
                {
                    axis.Multiply(dDistBoltDiag);
                }
                pointIn.Add(axis);
                pointL1To.setFrom(pointIn);
                // L1 is the length along the diagonal from the offset centre point to the cut
                // plane.
                pointL1To.Project(pDiagXZAxisPlane, axis);
                dL1 = pointIn.DistanceTo(pointL1To);

                pLeft = new Point3dClass();
                pRight = new Point3dClass();
                pLeft.setFrom(origin);
                pRight.setFrom(origin);
                pLeft.Add(axis);
                pRight.Add(axis);
                axisZorY.Normalize();
                // The two Whitmore ends lie half the Whitmore width to each side of the centre,
                // for example plus and minus 124.1 for a width of 248.2.
                axisZorY.Multiply(dWhitmoreLength / 2);
                pLeft.Add(axisZorY);
                axisZorY.Normalize();
                axisZorY.Multiply(-dWhitmoreLength / 2);
                pRight.Add(axisZorY);
                // Scaling by -1 and normalizing leaves axisZorY as a unit vector in its original
                // direction for later use.
                axisZorY.Multiply(-1);
                axisZorY.Normalize();

                IPoint3d pLeftAtToeOfTheGussetAtColumn = new Point3dClass();
                IPoint3d pRightAtToeOfTheGussetAtColumn = new Point3dClass();
                pLeftAtToeOfTheGussetAtColumn.setFrom(pLeft);
                pRightAtToeOfTheGussetAtColumn.setFrom(pRight);
                pLeftAtToeOfTheGussetAtColumn.Project(pDiagXZAxisPlane, axis);
                pRightAtToeOfTheGussetAtColumn.Project(pDiagXZAxisPlane, axis);
                // L2 takes the shorter of the two Whitmore-end lengths to the cut plane, and L3
                // the longer.
                dL2 = System.Math.Min(pLeft.DistanceTo(pLeftAtToeOfTheGussetAtColumn), pRight.DistanceTo(pRightAtToeOfTheGussetAtColumn));
                dL3 = System.Math.Max(pLeft.DistanceTo(pLeftAtToeOfTheGussetAtColumn), pRight.DistanceTo(pRightAtToeOfTheGussetAtColumn));
                IPoint3d pointAtToeOfTheBracingGusset = new Point3dClass();
                // The Whitmore end with the shorter length is kept as the toe point from which the
                // Whitmore column length is measured.
                if (pLeft.DistanceTo(pLeftAtToeOfTheGussetAtColumn) < pRight.DistanceTo(pRightAtToeOfTheGussetAtColumn))
                {
                    pointAtToeOfTheBracingGusset.setFrom(pLeft);
                }
                else
                {
                    pointAtToeOfTheBracingGusset.setFrom(pRight);
                }
                IPoint3d p3c = new Point3dClass();
                p3c.setFrom(origin);
                p3c.Add(axis);


                IVector3d v1;
                // v1 runs from the offset centre point out to the toe, so the line through the toe
                // along v1 goes across the section away from the centre.
                v1 = pointAtToeOfTheBracingGusset.Subtract(p3c);
                ILine3d l1;
                l1 = new Line3dClass();
                l1.CreateFromVectorAndPoint(pointAtToeOfTheBracingGusset, v1);
                IPoint3dArray ia;
                try
                {
                    // The intersections are sorted along v1 and the distance to the first is
                    // taken. If none are found, dLWhitmore stays zero.
                    ia = diag1.getAstModeler(eBodyContext.eUnNotched)
                            .intersectWithLine(l1);
                    if (ia.Count > 0)
                    {
                        Utils.SortPoints(ref ia, v1);
                        dLWhitmore = pointAtToeOfTheBracingGusset.DistanceTo(ia[0]);
                    }
                }
                catch (System.Exception e)
                {
                    // Fallback when the solid query throws: the two section edge points, shifted
                    // by the same offset as the toe, stand in for the body, and the first along v1
                    // is used.
                    IPoint3dArray pTemp;
                    pTemp = new Point3dArrayClass();
                    IPoint3d point3DTemp = new Point3dClass();
                    IPoint3d point3DTemp1 = new Point3dClass();
                    point3DTemp.setFrom(pointOut);
                    point3DTemp.Add(axis);
                    point3DTemp1.setFrom(pointInInDiag);
                    point3DTemp1.Add(axis);
                    pTemp.Add(point3DTemp);
                    pTemp.Add(point3DTemp1);
                    //points orderer
                    Utils.SortPoints(ref pTemp, v1);
                    dLWhitmore = pointAtToeOfTheBracingGusset.DistanceTo(pTemp[0]);
                }
                // The cut system is fetched again because ocs and bEnd are reused here for the
                // stiffener directions.
                diag1.getCutOuterCS(true, columnElement, -1, out ocs, out bEnd, true);
                vLocalFl = ocs.ZAxis;
                vLocalFl.Multiply(-1);
                vLocalFl.Normalize();
                // Start and end points are chosen by the cut end so that pLeft minus pRight always
                // points from the connected end toward the far end.
                if (bEnd == eBeamEnd.eBeamEndEnd)
                {
                    pRight = diag1.EndPoint;
                    pLeft = diag1.StartPoint;
                }
                else
                {
                    pLeft = diag1.EndPoint;
                    pRight = diag1.StartPoint;
                }

                vOrtoZAxs = pLeft.Subtract(pRight);
                vOrtoZAxs.Normalize();
                // A diagonal parallel to the cut normal has no sideways direction. The method then
                // returns with the stiffener widths left at zero, after the lengths above have
                // been set.
                if (!vLocalFl.IsParallelWith(vOrtoZAxs))
                {
                    vTheOtherAx = vLocalFl.CrossProduct(vOrtoZAxs);
                }
                else
                {
                    return;
                }
                vTheOtherAx.Normalize();
                // vTheOtherAx is perpendicular to both the cut normal and the diagonal. It is the
                // direction used to sort points into left and right for the stiffener widths.
                vOrtoZAxs = vTheOtherAx.CrossProduct(vOrtoZAxs);
                vOrtoZAxs.Normalize();

                IVector3d vOrtoFl = vTheOtherAx.CrossProduct(vLocalFl);
                vOrtoFl.Normalize();
                IVector3d vdum = vLocalFl.CrossProduct(vOrtoFl);
                vdum.Normalize();
                try
                {
                    // The diagonal solid is crossed along the section's other axis through the
                    // projected midpoint, giving the extent of the diagonal on that line.
                    IAstModeler mdl = diag1.getAstModeler(eBodyContext.eUnNotched);
                    l1 = new Line3dClass();
                    l1.CreateFromVectorAndPoint(origin, axisYorZ);
                    IPoint3dArray pArray = mdl.intersectWithLine(l1);
                    vOrtoZAxs.Multiply(-1);
                    if (pArray.Count > 0)
                    {
                        Utils.SortPoints(ref pArray, vTheOtherAx);
                        pLeft = pArray[0];
                        pRight = pArray[pArray.Count - 1];
                        IPoint3d pointL1_1d = new Point3dClass();
                        // For a centred gusset, pLeft is moved half the span toward pRight so the
                        // plate line is taken at the middle of the diagonal rather than at its
                        // edge.
                        if (fillerData.nGussetPlCentered != 0)
                        {
                            IVector3d v2 = pLeft.Subtract(pRight); ;
                            double dCenterOfBuckled = pLeft.DistanceTo(pRight) / 2;
                            v2.Normalize();
                            v2.Multiply(-dCenterOfBuckled);
                            pLeft.Add(v2);
                        }
                        // The plate line point is carried along the diagonal onto the plane
                        // through the column centre, so stiffener widths are measured inside the
                        // column.
                        pColumnXZAxisPlane.CreateFromPointAndNormal(columnElement.PhysicalCSMid.Origin, XinAxis);
                        pLeft.Project(pColumnXZAxisPlane, axis);
                        pointL1_1d.setFrom(pLeft);

                        // The column solid is crossed along the same direction through that point.
                        // After sorting along vTheOtherAx, the first and last points are the two
                        // column faces.
                        mdl = columnElement.getAstModeler(eBodyContext.eUnNotched);
                        l1.CreateFromVectorAndPoint(pLeft, axisYorZ);
                        pArray = mdl.intersectWithLine(l1);
                        if (pArray.Count > 0)
                        {
                            pLeft = pArray[0];
                            pRight = pArray[pArray.Count - 1];

                            Utils.SortPoints(ref pArray, vTheOtherAx);

                            pLeft = pArray[0];
                            pRight = pArray[pArray.Count - 1];

                            // Each raw width is the distance from the plate line to one column
                            // face; the plate thickness is deducted next.
                            dStiff1Width = pLeft.DistanceTo(pointL1_1d);
                            dStiff2Width = pRight.DistanceTo(pointL1_1d);

                            // Centred plate: each side loses half the plate thickness, for example
                            // raw widths 100 and 80 with thickness 10 give 95 and 75. nStiffener 1
                            // then zeroes side 2 and nStiffener 2 zeroes side 1.
                            if (fillerData.nGussetPlCentered != 0)//if_gusset_plate_centered
                            {

                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2;
                                dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2;
                                if (fillerData.nStiffener == 1)
                                {
                                    dStiff2Width = 0;
                                }
                                else
                                    if (fillerData.nStiffener == 2)
                                {
                                    dStiff1Width = 0;
                                }
                            }
                            else
                            {
                                // Plate on one side: nStiffener 1 keeps only side 1, reduced by
                                // the full thickness, and nStiffener 2 keeps only side 2 with no
                                // reduction. Any other value reduces side 1 by the full thickness
                                // and leaves side 2 as it is.
                                if (fillerData.nStiffener == 1)
                                {
                                    dStiff2Width = 0;
                                    dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                                }
                                else
                                    if (fillerData.nStiffener == 2)
                                {
                                    dStiff1Width = 0;
                                }
                                else
                                {
                                    dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                                }
                            }

                        }
                    }
                }
                catch (System.Exception e)
                {

                    // Fallback when a solid query throws: the diagonal outline replaces the
                    // diagonal solid, and a nominal column width replaces the column solid.
                    IAugPolygon3d augPoly3d = diag1.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                    augPoly3d.TransformBy(diag1.getMatSysAsXY2Sys());
                    if (bEnd == eBeamEnd.eEndStart)
                    {
                        augPoly3d.TransformBy(diag1.PhysicalCSStart.Matrix3d);
                    }
                    else
                    {
                        augPoly3d.TransformBy(diag1.PhysicalCSEnd.Matrix3d);
                    }

                    IPlane planeXZaxis = new planeClass();
                    planeXZaxis.CreateFromPointAndNormal(origin, axis);
                    // The line through the projected midpoint along the section's other axis is
                    // intersected with the outline flattened onto the plane normal to the
                    // diagonal.
                    l1.CreateFromVectorAndPoint(origin, axisYorZ);
                    augPoly3d.orthoProject(planeXZaxis);
                    IPoint3dArray pArray = augPoly3d.IntersectWithCurve((ICurve3d)l1);
                    if (pArray.Count > 0)
                    {
                        Utils.SortPoints(ref pArray, vTheOtherAx);
                        pLeft = pArray[0];
                        pRight = pArray[pArray.Count - 1];
                        IPoint3d pointL1_1d = new Point3dClass();
                        if (fillerData.nGussetPlCentered != 0)
                        {
                            IVector3d v2 = pLeft.Subtract(pRight); ;
                            double dCenterOfBuckled = pLeft.DistanceTo(pRight) / 2;
                            v2.Normalize();
                            v2.Multiply(-dCenterOfBuckled);
                            pLeft.Add(v2);
                        }
                        pColumnXZAxisPlane.CreateFromPointAndNormal(columnElement.PhysicalCSMid.Origin, XinAxis);
                        pLeft.Project(pColumnXZAxisPlane, axis);
                        pointL1_1d.setFrom(pLeft);

                        // Without the column solid, the two column faces are placed symmetrically
                        // about the column centre line.
                        IPoint3d pointInUpdated = columnElement.PhysicalCSMid.Origin;

                        IVector3d dumVector = diag1.PhysicalCSMid.YAxis;
                        IVector3d colYOfCave = diag1.PhysicalCSMid.ZAxis;
                        IVector3d axisZOfCol = columnElement.PhysicalCSMid.YAxis;
                        IVector3d axisZOfBFCol = columnElement.PhysicalCSMid.ZAxis;
                        bool parallelColZOfBFCol = axisZOfCol.IsParallelWith(dumVector);
                        bool parallelColYOfBFCol = axisZOfCol.IsParallelWith(colYOfCave);
                        double dDistFromInnerFlange;
                        // The face spacing is the column profile width (profile data entry 0) when
                        // the column's Y axis is parallel to either of the diagonal's Y or Z axes,
                        // and the diagonal's height otherwise.
                        if (parallelColZOfBFCol || parallelColYOfBFCol)
                        {
                            dDistFromInnerFlange = m_ProfilesData[0].W;
                        }
                        else
                        {
                            dDistFromInnerFlange = m_ProfilesData[nDiagIndex].H;
                        }
                        IPoint3d pointLeft = new Point3dClass();
                        IPoint3d pointRight = new Point3dClass();
                        IPlane plOffFlange = new planeClass();
                        // The column centre is brought onto the plane through the plate line point
                        // normal to the column axis, so both faces lie at the plate line's level.
                        plOffFlange.CreateFromPointAndNormal(pLeft, columnElement.PhysicalCSMid.XAxis);
                        pointInUpdated.orthoProject(plOffFlange);
                        pointLeft.setFrom(pointInUpdated);
                        pointRight.setFrom(pointInUpdated);
                        axisYorZ.Normalize();
                        // The faces sit half the spacing on each side, for example plus and minus
                        // 75 for a spacing of 150.
                        axisYorZ.Multiply(dDistFromInnerFlange / 2);
                        pointLeft.Add(axisYorZ);
                        axisYorZ.Multiply(-1);
                        pointRight.Add(axisYorZ);

                        IPoint3dArray pLabel = new Point3dArrayClass();
                        pLabel.Add(pointRight);
                        pLabel.Add(pointLeft);
                        axisYorZ.Multiply(-1);

                        pLeft = pLabel[0];
                        pRight = pLabel[1];

                        // Sorting along vTheOtherAx orders the two faces the same way as in the
                        // solid-based branch, so sides 1 and 2 keep the same meaning.
                        Utils.SortPoints(ref pLabel, vTheOtherAx);
                        pLeft = pLabel[0];
                        pRight = pLabel[1];

                        dStiff1Width = pLeft.DistanceTo(pointL1_1d);
                        dStiff2Width = pRight.DistanceTo(pointL1_1d);

                        // The plate-thickness and stiffener-count rules match the solid-based
                        // branch exactly.
                        if (fillerData.nGussetPlCentered != 0)//if_gusset_plate_centered
                        {

                            dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2;
                            dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2;
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                            }
                            else
                                if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                        }
                        else
                        {
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                            }
                            else
                                if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                            else
                            {
                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                            }
                        }



                    }
                }
            }

        }
    }
}
