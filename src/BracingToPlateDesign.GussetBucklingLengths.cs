/*
 * Computes buckling lengths and related widths for a gusset plate that joins a brace to a main
 * member. The main member is input 0, the brace is input 2, and input 1 is a plate or a beam.
 * First a reference point (point1) is built by flattening the brace mid origin onto a plane near
 * the cut end. Two bounding planes are then made: plane1 at the brace cut against the main member,
 * and plane2 at the face of input 1. L1, L2 and L3 are distances from point1, or from the Whitmore
 * width ends, to those planes. The Whitmore edge length comes next, and stiffener widths are
 * computed only when fillerData.nStiffener is nonzero; both steps fall back to profile geometry
 * when a body intersection throws.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using AstDocReport;
using DotNetRoots;
using System.Xml.Serialization;
using System.Linq;

namespace NAJointDesign
{
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// All six results are out parameters. A path that returns early leaves its remaining
        /// outputs at the zeros set on entry.
        /// </summary>
        private void computeGussetBucklingLengths(JointFillerData fillerData, double dWhitmoreLength,
                                   out double dL1, out double dL2, out double dL3,
                                   out double dStiff1Width, out double dStiff2Width, out double dLWhitmore)
        {
            // Every output is zeroed first, so a return at nStiffener == 0 or at parallel axes
            // reports zero stiffener widths. A body intersection with no hits also leaves its
            // value at zero.
            dStiff1Width = 0;
            dStiff2Width = 0;
            dLWhitmore = 0;
            dL1 = 0.0;
            dL2 = 0.0;
            dL3 = 0.0;
            IBeam mainMember = (IBeam)m_joint.InputObjects[0];
            IBeam currentMember = (IBeam)m_joint.InputObjects[2];
            IPoint3d point1 = currentMember.PhysicalCSMid.Origin;
            IVector3d axisVec11 = currentMember.PhysicalCSMid.XAxis;
            ICS3d cs;
            eBeamEnd beamEnd;
            // The brace cut coordinate system against the main member supplies the gusset
            // direction (its Z axis) and the cut origin. beamEnd tells which brace end is
            // connected.
            currentMember.getCutOuterCS(true, mainMember, -1, out cs, out beamEnd, true);
            IVector3d gussetDirection = cs.ZAxis;
            IPoint3d gussetPoint1 = cs.Origin;
            // The brace mid X axis runs start to end. It is flipped at a start connection, so
            // axisVec11 always points from the brace middle toward the connected end.
            if (beamEnd == eBeamEnd.eEndStart)
            {
                axisVec11.Multiply(-1);
            }
            IPlane gussetGeneratingPlane = new planeClass();
            bool isRotated;
            JointDesignUtils.Utils.isMainBeamRotated(currentMember, mainMember, out isRotated, true);
            IVector3d gussetAlongVector, gussetPerpVector;
            // The rotation test decides which brace cross-section axis lies along the gusset and
            // which crosses it. gussetAlongVector spans the Whitmore width; gussetPerpVector is
            // used for the stiffener lines.
            if (!isRotated)
            {
                gussetAlongVector = currentMember.PhysicalCSMid.ZAxis;
                gussetPerpVector = currentMember.PhysicalCSMid.YAxis;
            }
            else
            {
                gussetAlongVector = currentMember.PhysicalCSMid.YAxis;
                gussetPerpVector = currentMember.PhysicalCSMid.ZAxis;
            }
            // With layout 0, the gusset plane passes through the brace corner that needs the
            // shortest travel along the brace axis to reach the cut face pulled back by dCutBack.
            if (fillerData.nCutBackLayout == 0)
            {
                IPoint3d EndPoint1 = cs.Origin;
                IPlane EndGeneratingPlane = new planeClass();
                gussetDirection.Normalize();
                // Scaling by -dCutBack and adding moves the cut origin dCutBack against the cut Z
                // axis. The next two lines bring the vector back to unit +Z, because it is used
                // again as a plane normal.
                gussetDirection.Multiply(-fillerData.dCutBack);
                EndPoint1.Add(gussetDirection);
                gussetDirection.Multiply(-1);
                gussetDirection.Normalize();
                // The four corner reference axes are first flattened onto a plane through the main
                // member origin, normal to the brace axis. The same plane object is then rebuilt
                // as the pulled-back cut plane.
                EndGeneratingPlane.CreateFromPointAndNormal(mainMember.PhysicalCSMid.Origin, axisVec11);
                currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out IPoint3d refAxisPt0, out _);
                currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out IPoint3d refAxisPt50, out _);
                currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out IPoint3d refAxisPt100, out _);
                currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out IPoint3d TopRefPoint, out _);
                refAxisPt0.orthoProject(EndGeneratingPlane);
                refAxisPt50.orthoProject(EndGeneratingPlane);
                refAxisPt100.orthoProject(EndGeneratingPlane);
                TopRefPoint.orthoProject(EndGeneratingPlane);
                EndGeneratingPlane.CreateFromPointAndNormal(EndPoint1, gussetDirection);
                IPoint3d pt1 = new Point3dClass();
                IPoint3d pt2 = new Point3dClass();
                IPoint3d pt3 = new Point3dClass();
                IPoint3d pt4 = new Point3dClass();
                pt1.setFrom(refAxisPt0);
                pt1.Project(EndGeneratingPlane, axisVec11);
                pt2.setFrom(refAxisPt50);
                pt2.Project(EndGeneratingPlane, axisVec11);
                pt3.setFrom(refAxisPt100);
                pt3.Project(EndGeneratingPlane, axisVec11);
                pt4.setFrom(TopRefPoint);
                pt4.Project(EndGeneratingPlane, axisVec11);
                // Starting at MaxValue makes the first corner win. The strict > keeps the earlier
                // corner on ties. Example: travels of 120, 95, 140 and 110 select pt2 with dist
                // 95.
                double dist = double.MaxValue;
                double d1 = refAxisPt0.DistanceTo(pt1);
                if (dist > d1)
                {
                    dist = d1;
                    EndPoint1 = pt1;
                }
                d1 = refAxisPt50.DistanceTo(pt2);
                if (dist > d1)
                {
                    dist = d1;
                    EndPoint1 = pt2;
                }
                d1 = refAxisPt100.DistanceTo(pt3);
                if (dist > d1)
                {
                    dist = d1;
                    EndPoint1 = pt3;
                }
                d1 = TopRefPoint.DistanceTo(pt4);
                if (dist > d1)
                {
                    dist = d1;
                    EndPoint1 = pt4;
                }
                gussetGeneratingPlane.CreateFromPointAndNormal(EndPoint1, axisVec11);
            }
            else
            {
                // Otherwise the brace system mid origin is slid along the brace axis onto the main
                // member plane normal to the cut Z axis. It is then moved dCutBack further along
                // axisVec11.
                IPoint3d TempPoint = currentMember.getSysCSMid().Origin;
                IPlane tempPlane = new planeClass();
                tempPlane.CreateFromPointAndNormal(mainMember.PhysicalCSMid.Origin, gussetDirection);
                TempPoint.Project(tempPlane, axisVec11);
                axisVec11.Normalize();
                axisVec11.Multiply(fillerData.dCutBack);
                TempPoint.Add(axisVec11);
                // axisVec11 goes back to unit length because later code uses it both as a plane
                // normal and as a projection direction.
                axisVec11.Normalize();
                gussetGeneratingPlane.CreateFromPointAndNormal(TempPoint, axisVec11);
            }

            // gussetDirection and gussetPoint1 are read again from cs so that plane1 uses the cut
            // origin and its Z axis.
            gussetDirection = cs.ZAxis;
            gussetPoint1 = cs.Origin;
            // point1 is the brace mid origin flattened onto the gusset plane. Every length below
            // is measured from it.
            point1.orthoProject(gussetGeneratingPlane);
            IPlane plane1 = new planeClass();
            IPlane plane2 = new planeClass();
            plane1.CreateFromPointAndNormal(gussetPoint1, gussetDirection);
            IVector3d axisVec2;
            IPoint3d point2;
            // For a plate, a line along the plate normal through its center crosses the plate body
            // at its two faces. The face nearer the plane through point1 becomes point2. Example:
            // faces at 0 and 20 along the normal with point1 at 50 give d1 = 50 and d2 = 30, so
            // iPoint2 is chosen.
            if (m_joint.InputObjects[1].IsKindOf(eClassType.kPlateClassType))
            {
                IPlate currentPlate = (IPlate)m_joint.InputObjects[1];
                axisVec2 = currentPlate.getBaseContour().Normal();
                point2 = currentPlate.CenterPoint;
                ILine3d line1 = new Line3dClass();
                line1.CreateFromVectorAndPoint(point2, axisVec2);
                try
                {
                    IPoint3dArray points = currentPlate.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line1);
                    JointDesignUtils.Utils.SortPoints(ref points, axisVec2);
                    if (points.Count > 0)
                    {
                        IPoint3d iPoint1 = points[0];
                        IPoint3d iPoint2 = points[points.Count - 1];
                        gussetGeneratingPlane.CreateFromPointAndNormal(point1, axisVec2);
                        IPoint3d ep1 = new Point3dClass();
                        IPoint3d ep2 = new Point3dClass();
                        ep1.setFrom(iPoint1);
                        ep2.setFrom(iPoint2);
                        ep1.orthoProject(gussetGeneratingPlane);
                        ep2.orthoProject(gussetGeneratingPlane);
                        double d1 = iPoint1.DistanceTo(ep1);
                        double d2 = iPoint2.DistanceTo(ep2);
                        // Equal distances select iPoint2.
                        if (d1 < d2)
                            point2.setFrom(iPoint1);
                        else
                            point2.setFrom(iPoint2);
                    }
                }
                catch
                {
                    // When the body intersection throws, the two faces are taken as the center
                    // moved plus and minus half the thickness along the normal. They then go
                    // through the same nearest-face choice.
                    double tk = currentPlate.Thickness;
                    IPoint3d point3 = new Point3dClass();
                    IPoint3d point4 = new Point3dClass();
                    point3 = currentPlate.CenterPoint;
                    point4 = currentPlate.CenterPoint;
                    axisVec2.Normalize();
                    // The normal is scaled to half thickness, flipped for the second face, and
                    // flipped back. After this it is still scaled, not unit length.
                    axisVec2.Multiply(tk / 2);
                    point3.Add(axisVec2);
                    axisVec2.Multiply(-1);
                    point4.Add(axisVec2);
                    axisVec2.Multiply(-1);
                    IPoint3dArray points = new Point3dArrayClass();
                    points.Add(point3);
                    points.Add(point4);
                    JointDesignUtils.Utils.SortPoints(ref points, axisVec2);
                    gussetGeneratingPlane.CreateFromPointAndNormal(point1, axisVec2);
                    IPoint3d iPoint1 = points[0];
                    IPoint3d iPoint2 = points[1];
                    IPoint3d ep1 = new Point3dClass();
                    IPoint3d ep2 = new Point3dClass();
                    ep1.setFrom(iPoint1);
                    ep2.setFrom(iPoint2);
                    ep1.orthoProject(gussetGeneratingPlane);
                    ep2.orthoProject(gussetGeneratingPlane);
                    double d1 = iPoint1.DistanceTo(ep1);
                    double d2 = iPoint2.DistanceTo(ep2);
                    if (d1 < d2)
                        point2.setFrom(iPoint1);
                    else
                        point2.setFrom(iPoint2);
                }
            }
            else
            {
                // For a beam, plane2 is the brace cut face against that beam, with the cut origin
                // and Z axis as point and normal.
                currentMember.getCutOuterCS(true, (IBeam)m_joint.InputObjects[1], -1, out ICS3d end1, out beamEnd, true);
                point2 = end1.Origin;
                axisVec2 = end1.ZAxis;
            }
            // point5 is projected onto plane1, then onto plane2, then onto two planes through
            // point1. This removes its offset along gussetAlongVector and along gussetAlongVector
            // × axisVec11. When gussetAlongVector is perpendicular to the brace axis, what remains
            // is an offset along the brace axis.
            IPoint3d point5 = new Point3dClass();
            point5.setFrom(point1);
            plane2.CreateFromPointAndNormal(point2, axisVec2);
            point5.orthoProject(plane1);
            point5.orthoProject(plane2);
            gussetGeneratingPlane.CreateFromPointAndNormal(point1, gussetAlongVector);
            point5.orthoProject(gussetGeneratingPlane);
            gussetGeneratingPlane.CreateFromPointAndNormal(point1, gussetAlongVector.CrossProduct(axisVec11));
            point5.orthoProject(gussetGeneratingPlane);
            // dL1 is the distance from point1 to that flattened plane corner point.
            dL1 = point5.DistanceTo(point1);
            // refPoint1 and refPoint2 are the ends of the Whitmore width centered on point1 along
            // gussetAlongVector. Example: dWhitmoreLength 300 puts them 150 on either side.
            IPoint3d refPoint1 = new Point3dClass();
            IPoint3d refPoint2 = new Point3dClass();
            refPoint1.setFrom(point1);
            refPoint2.setFrom(point1);
            gussetAlongVector.Normalize();
            gussetAlongVector.Multiply(dWhitmoreLength / 2);
            refPoint1.Add(gussetAlongVector);
            gussetAlongVector.Normalize();
            gussetAlongVector.Multiply(-dWhitmoreLength / 2);
            refPoint2.Add(gussetAlongVector);
            // The sign flip and normalize return gussetAlongVector to unit length in its original
            // direction.
            gussetAlongVector.Multiply(-1);
            gussetAlongVector.Normalize();
            IPoint3d point6 = new Point3dClass();
            IPoint3d point7 = new Point3dClass();
            point6.setFrom(refPoint1);
            point7.setFrom(refPoint2);
            // dL2 is the shorter travel, along the brace axis, from either Whitmore end to plane2.
            point6.Project(plane2, axisVec11);
            point7.Project(plane2, axisVec11);
            dL2 = System.Math.Min(refPoint1.DistanceTo(point6), refPoint2.DistanceTo(point7));
            point6.setFrom(refPoint1);
            point7.setFrom(refPoint2);
            // dL3 is the shorter travel along the brace axis to plane1. point6 and point7 keep
            // these plane1 projections for the comparison below.
            point6.Project(plane1, axisVec11);
            point7.Project(plane1, axisVec11);
            dL3 = System.Math.Min(refPoint1.DistanceTo(point6), refPoint2.DistanceTo(point7));
            IPoint3d whitmorePoint = new Point3dClass();
            // The Whitmore end closer to plane1 is chosen; a tie selects refPoint2.
            if (refPoint1.DistanceTo(point6) < refPoint2.DistanceTo(point7))
                whitmorePoint.setFrom(refPoint1);
            else
                whitmorePoint.setFrom(refPoint2);
            // vec points outward from point1 through the chosen end. The line along it is used to
            // find the brace edge beyond that end.
            IVector3d vec = whitmorePoint.Subtract(point1);
            ILine3d whitmoreLine = new Line3dClass();
            whitmoreLine.CreateFromVectorAndPoint(whitmorePoint, vec);
            #region method1
            try
            {
                // After sorting along vec, the first brace body crossing gives dLWhitmore. With no
                // crossing it stays zero.
                IPoint3dArray anyPoints = currentMember.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(whitmoreLine);
                if (anyPoints.Count > 0)
                {
                    JointDesignUtils.Utils.SortPoints(ref anyPoints, vec);
                    dLWhitmore = whitmorePoint.DistanceTo(anyPoints[0]);
                }
            }
            catch (Exception)
            {
                // In the fallback, two reference axis points on the brace are flattened onto the
                // cross-section plane through point1. They are then flattened onto the plane
                // through whitmorePoint normal to gussetPerpVector. dLWhitmore is the distance to
                // the first of them in vec order.
                IPlane zDirectionPlane = new planeClass();
                zDirectionPlane.CreateFromPointAndNormal(point1, currentMember.PhysicalCSMid.XAxis);
                IPoint3dArray Points = new Point3dArrayClass();
                IPoint3d bottomMiddlePoint, topMiddlePoint;
                IVector3d _; IVector3d normalToFaceOutside;
                JointDesignUtils.Utils.isMainBeamRotated(currentMember, mainMember, out bool isBeamInclined, true);
                // An inclined brace uses the 90pct_Top axis as the second point; otherwise the
                // 90pct axis is used.
                if (isBeamInclined)
                {
                    currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_10pct_Top, out bottomMiddlePoint, out _);
                    currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_90pct_Top, out topMiddlePoint, out normalToFaceOutside);
                }
                else
                {
                    currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_10pct_Top, out bottomMiddlePoint, out _);
                    currentMember.getRefAxisWCS(eProfRefAxis.eProfRefAxis_90pct, out topMiddlePoint, out normalToFaceOutside);
                }
                bottomMiddlePoint.orthoProject(zDirectionPlane);
                topMiddlePoint.orthoProject(zDirectionPlane);
                IPlane yDirectionPlane = new planeClass();
                yDirectionPlane.CreateFromPointAndNormal(whitmorePoint, gussetPerpVector);
                bottomMiddlePoint.orthoProject(yDirectionPlane);
                topMiddlePoint.orthoProject(yDirectionPlane);
                Points.Add(bottomMiddlePoint);
                Points.Add(topMiddlePoint);
                JointDesignUtils.Utils.SortPoints(ref Points, vec);
                dLWhitmore = whitmorePoint.DistanceTo(Points[0]);
            }
#endregion
            // Without stiffeners both widths stay zero, but the lengths computed above are already
            // set.
            if (fillerData.nStiffener == 0)
                return;

            // EVG is the reversed unit cut Z axis. axisVec3 runs from the connected brace end to
            // the far end.
            currentMember.getCutOuterCS(true, mainMember, -1, out cs, out beamEnd, true);
            IVector3d EVG = cs.ZAxis;
            EVG.Multiply(-1);
            EVG.Normalize();
            IPoint3d memberEndPoint1, memberEndPoint2;
            if (beamEnd == eBeamEnd.eBeamEndEnd)
            {
                memberEndPoint1 = currentMember.EndPoint;
                memberEndPoint2 = currentMember.StartPoint;
            }
            else
            {
                memberEndPoint2 = currentMember.EndPoint;
                memberEndPoint1 = currentMember.StartPoint;
            }
            IVector3d axisVec3 = memberEndPoint2.Subtract(memberEndPoint1);
            axisVec3.Normalize();
            IVector3d crs1, crs2, crs3;
            // Parallel axes give no usable cross product. The method returns with both stiffener
            // widths zero.
            if (!EVG.IsParallelWith(axisVec3))
            {
                crs1 = EVG.CrossProduct(axisVec3);
            }
            else
            {
                return;
            }
            crs1.Normalize();
            // crs2, negated below, is the sort direction for the body crossings. crs1 is the sort
            // direction in the polygon fallback.
            crs2 = crs1.CrossProduct(axisVec3);
            crs2.Normalize();
            crs3 = crs1.CrossProduct(EVG);
            crs3.Normalize();
            IVector3d crs4 = EVG.CrossProduct(crs3);
            crs4.Normalize();
            crs2.Multiply(-1);
            currentMember.getCutOuterCS(true, mainMember, -1, out cs, out beamEnd, true);
            whitmoreLine = new Line3dClass();
            // This line through point1 runs across the gusset, so it crosses the brace body at its
            // two outer faces.
            whitmoreLine.CreateFromVectorAndPoint(point1, gussetPerpVector);
            #region Method 1
            try
            {
                IAstModeler currentObjectModel = currentMember.getAstModeler(eBodyContext.eUnNotched);
                IPoint3dArray jPoints1 = currentObjectModel.intersectWithLine(whitmoreLine);
                if (jPoints1.Count > 0)
                {
                    JointDesignUtils.Utils.SortPoints(ref jPoints1, crs2);
                    IPoint3d iPoint1 = jPoints1[0];
                    IPoint3d iPoint2 = jPoints1[jPoints1.Count - 1];
                    IPoint3d point11 = new Point3dClass();
                    // When centered, iPoint1 moves half the face gap toward iPoint2, which lands
                    // on the midpoint. Example: faces 200 apart move iPoint1 by 100.
                    if (fillerData.nCentered != 0)
                    {
                        IVector3d VecCrs = iPoint1.Subtract(iPoint2);
                        double distance = iPoint1.DistanceTo(iPoint2) / 2;
                        VecCrs.Normalize();
                        VecCrs.Multiply(-distance);
                        iPoint1.Add(VecCrs);
                    }
                    // The start point is slid along the brace axis onto the main member plane
                    // normal to the cut Z axis. That point, point11, is where stiffener widths are
                    // measured from.
                    gussetGeneratingPlane.CreateFromPointAndNormal(mainMember.PhysicalCSMid.Origin, gussetDirection);
                    iPoint1.Project(gussetGeneratingPlane, axisVec11);
                    point11.setFrom(iPoint1);
                    IAstModeler mainObjectModel = mainMember.getAstModeler(eBodyContext.eUnNotched);
                    // A line through point11 across the gusset hits the main member body. Its
                    // first and last crossings along crs2 bound the two stiffener sides.
                    whitmoreLine.CreateFromVectorAndPoint(iPoint1, gussetPerpVector);
                    jPoints1 = mainObjectModel.intersectWithLine(whitmoreLine);
                    if (jPoints1.Count > 0)
                    {
                        JointDesignUtils.Utils.SortPoints(ref jPoints1, crs2);
                        iPoint1 = jPoints1[0];
                        iPoint2 = jPoints1[jPoints1.Count - 1];

                        dStiff1Width = iPoint1.DistanceTo(point11);

                        dStiff2Width = iPoint2.DistanceTo(point11);

                        // Centered gussets lose half the plate thickness on each side. nStiffener
                        // 1 keeps only side 1, 2 keeps only side 2, and any other value keeps
                        // both. Example: 150 and 90 with thickness 12 and nStiffener 1 give 144
                        // and 0.
                        if (fillerData.nCentered != 0)
                        {
                            dStiff1Width -= fillerData.dGussetThickness / 2;
                            dStiff2Width -= fillerData.dGussetThickness / 2;
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                            }
                            else if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                        }
                        else
                        {
                            // Off-center gussets lose the full thickness on side 1 only. Example:
                            // 150 and 90 with thickness 12 and nStiffener 3 give 138 and 90.
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                                dStiff1Width -= fillerData.dGussetThickness;
                            }
                            else if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                            else
                            {
                                dStiff1Width -= fillerData.dGussetThickness;
                            }
                        }
                    }
                }
            }
            #endregion
            #region Method 2.New
            catch (Exception)
            {
                // This runs when the body intersection throws. The brace outer profile is
                // placed at the cut end, flattened onto the plane through point1, and crossed with
                // the perpendicular line.
                IAugPolygon3d outerPolygon = currentMember.getProfType().getOuterAugPolygon(true, 0.0001, false, false);//Get outerPolygon
                // The profile outline is placed in world space at the connected brace end. The
                // choice of end comes from beamEnd as set by the cut query just above.
                outerPolygon.TransformBy(currentMember.getMatSysAsXY2Sys());
                if (beamEnd == eBeamEnd.eEndStart)
                    outerPolygon.TransformBy(currentMember.PhysicalCSStart.Matrix3d);
                else
                    outerPolygon.TransformBy(currentMember.PhysicalCSEnd.Matrix3d);
                IPlane plane = new planeClass();
                plane.CreateFromPointAndNormal(point1, axisVec11);
                whitmoreLine.CreateFromVectorAndPoint(point1, gussetPerpVector);
                outerPolygon.orthoProject(plane);
                IPoint3dArray Points = outerPolygon.IntersectWithCurve((ICurve3d)whitmoreLine);
                if (Points.Count > 0)
                {
                    // These crossings are sorted along crs1, not crs2 as in the body intersection
                    // path.
                    JointDesignUtils.Utils.SortPoints(ref Points, crs1);
                    IPoint3d iPoint1 = Points[0];
                    IPoint3d iPoint2 = Points[Points.Count - 1];
                    IPoint3d point11 = new Point3dClass();
                    if (fillerData.nCentered != 0)
                    {
                        IVector3d VecCrs = iPoint1.Subtract(iPoint2);
                        double distance = iPoint1.DistanceTo(iPoint2) / 2;
                        VecCrs.Normalize();
                        VecCrs.Multiply(-distance);
                        iPoint1.Add(VecCrs);
                    }
                    gussetGeneratingPlane.CreateFromPointAndNormal(mainMember.PhysicalCSMid.Origin, gussetDirection);
                    iPoint1.Project(gussetGeneratingPlane, axisVec11);
                    point11.setFrom(iPoint1);

                    // Main member extents are estimated from its profile. Height is used when the
                    // main Y axis is parallel to either brace cross-section axis; otherwise width
                    // is used.
                    IPoint3d origin = mainMember.PhysicalCSMid.Origin;
                    IVector3d vecX = currentMember.PhysicalCSMid.YAxis;
                    IVector3d vecZ = currentMember.PhysicalCSMid.ZAxis;
                    IVector3d vecToCheckWebAxis = mainMember.PhysicalCSMid.YAxis;
                    bool b1 = vecToCheckWebAxis.IsParallelWith(vecX);
                    bool b2 = vecToCheckWebAxis.IsParallelWith(vecZ);
                    IProfType profType = mainMember.getProfType();
                    double webThickness;
                    if (b1 || b2)
                        webThickness = profType.getGeometricalData(eProfCommonData.kProfHeight);
                    else
                        webThickness = profType.getGeometricalData(eProfCommonData.kWidth);
                    IPlane webPlane = new planeClass();
                    webPlane.CreateFromPointAndNormal(iPoint1, mainMember.PhysicalCSMid.XAxis);
                    // The main origin is flattened onto the main cross-section plane through
                    // iPoint1. It is then offset plus and minus half that extent across the
                    // gusset. Example: height 300 gives offsets of 150.
                    origin.orthoProject(webPlane);
                    IPoint3d p1 = new Point3dClass();
                    IPoint3d p2 = new Point3dClass();
                    p1.setFrom(origin);
                    p2.setFrom(origin);
                    gussetPerpVector.Normalize();
                    gussetPerpVector.Multiply(webThickness / 2);
                    p1.Add(gussetPerpVector);
                    gussetPerpVector.Multiply(-1);
                    p2.Add(gussetPerpVector);
                    IPoint3dArray p3 = new Point3dArrayClass();
                    p3.Add(p2);
                    p3.Add(p1);
                    // This restores the original sign of gussetPerpVector, though it stays scaled
                    // to half the extent.
                    gussetPerpVector.Multiply(-1);
                    JointDesignUtils.Utils.SortPoints(ref p3, crs1);
                    iPoint1 = p3[0];
                    iPoint2 = p3[1];

                    dStiff1Width = iPoint1.DistanceTo(point11);

                    dStiff2Width = iPoint2.DistanceTo(point11);

                    // The same thickness and side trimming as in the body intersection path is
                    // applied to these widths.
                    if (fillerData.nCentered != 0)
                    {
                        dStiff1Width -= fillerData.dGussetThickness / 2;
                        dStiff2Width -= fillerData.dGussetThickness / 2;
                        if (fillerData.nStiffener == 1)
                        {
                            dStiff2Width = 0;
                        }
                        else if (fillerData.nStiffener == 2)
                        {
                            dStiff1Width = 0;
                        }
                    }
                    else
                    {
                        if (fillerData.nStiffener == 1)
                        {
                            dStiff2Width = 0;
                            dStiff1Width -= fillerData.dGussetThickness;
                        }
                        else if (fillerData.nStiffener == 2)
                        {
                            dStiff1Width = 0;
                        }
                        else
                        {
                            dStiff1Width -= fillerData.dGussetThickness;
                        }
                    }
                }
            }
#endregion
        }
    }
}
