/*
 * Computes, for a gusset that ties two members (Beam1, Beam2) to a column (MainCol), how each load
 * case's axial force splits into vertical and horizontal parts along the column and what moment
 * results, and measures the gusset geometry those formulas need. A single method runs the same
 * steps for each member in turn: it finds the outermost gusset edge point, locates where a line
 * through that point meets the member, offsets points by weld length or bolt pattern, and reduces
 * distances to the column-axis direction by repeated plane projections. It reads the joint's input
 * objects, per-member profile data and per-case force arrays from instance state. It writes gusset
 * length, eccentricities, emin, gusset width, Lb, Lf and the bolt offset from centre to instance
 * fields. Direction vectors are rescaled in place and reused, so each later use normalizes them
 * again before scaling.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;

namespace NAJointDesign
{
    public partial class DoubleGussetDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, INodeStressAppAutoConnection, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        /// <summary>
        /// Fills seven per-case arrays and several geometry fields; if an edge line finds no
        /// intersection with a member, it returns early with zero-filled arrays and leaves every
        /// field untouched.
        /// </summary>
        private void computeGussetEdgeForce(DoubleGussetDesign.JointFillerData fillerData, RectangularBoltPattern BoltPattern1, RectangularBoltPattern BoltPattern2, out double[] V1, out double[] V2, out double[] H1, out double[] H2, out double[] V, out double[] H, out double[] M)
        {
            // All arrays are allocated before any geometry work so that the early returns still
            // hand back valid out arrays, which then hold only zeros; the length is the shorter
            // case-name list, e.g. 5 and 3 cases give 3 entries.
            V1 = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            V2 = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            H1 = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            H2 = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            V = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            H = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            M = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];

            // find the "center" of gusset-to-column edge and the LOP on the gusset where the neaxis-to-column edge intersects it 
            IPoint3d ColIntersectionPoint1 = (IPoint3d)new Point3dClass();
            // Both points are set only for a non-linear gusset (nShape != 0); for a linear gusset
            // they stay as constructed and still feed the bolt-offset calculation at the end of
            // the method.
            IPoint3d ColIntersectionPoint2 = (IPoint3d)new Point3dClass();
            // The input-object order is fixed: index 0 is the column and indexes 1 and 2 are the
            // two members.
            IBeam MainCol = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0];
            IBeam Beam1 = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[1];
            IBeam Beam2 = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[2];
            // These mid origins are later flattened onto the planes through the edge points and
            // anchor the planes that place the bolt reference points.
            IPoint3d axis1 = Beam1.PhysicalCSMid.Origin;
            IPoint3d axis2 = Beam2.PhysicalCSMid.Origin;

            IVector3d dirBeam1 = Beam1.PhysicalCSMid.XAxis;
            IVector3d dirBeam2 = Beam2.PhysicalCSMid.XAxis;

            ICS3d cutCs1, cutCs2;
            eBeamEnd end1, end2;
            // The cut coordinate system of each member against the column supplies the gusset
            // normal (its Z axis) and the first gusset edge point (its origin); the end output
            // tells which member end is cut.
            Beam1.getCutOuterCS(true, MainCol, -1, out cutCs1, out end1, true);
            Beam2.getCutOuterCS(true, MainCol, -1, out cutCs2, out end2, true);

            IVector3d gussetNormal1 = cutCs1.ZAxis;
            IVector3d gussetNormal2 = cutCs2.ZAxis;

            IPoint3d gussetEdge1 = cutCs1.Origin;
            IPoint3d gussetEdge2 = cutCs2.Origin;

            // Flipping the member direction when the cut is at the member's end makes every later
            // offset along dirBeam1 run the same way relative to the column, whichever end is
            // connected.
            if (end1 == eBeamEnd.eBeamEndEnd)
            {
                dirBeam1.Multiply(-1);
            }
            if (end2 == eBeamEnd.eBeamEndEnd)
            {
                dirBeam2.Multiply(-1);
            }

            bool rotated;
            // The rotation test picks the member's Z axis, or its Y axis when rotated, as the
            // direction of the line that is later intersected with the member body.
            Utils.isMainBeamRotated(Beam1, MainCol, out rotated, true);
            IVector3d vec3InColumnPlaneForBeam1;
            if (!rotated)
            {
                vec3InColumnPlaneForBeam1 = Beam1.PhysicalCSMid.ZAxis;
            }
            else
            {
                vec3InColumnPlaneForBeam1 = Beam1.PhysicalCSMid.YAxis;
            }

            Utils.isMainBeamRotated(Beam2, MainCol, out rotated, true);
            IVector3d vec3InColumnPlaneForBeam2;
            if (!rotated)
            {
                vec3InColumnPlaneForBeam2 = Beam2.PhysicalCSMid.ZAxis;
            }
            else
            {
                vec3InColumnPlaneForBeam2 = Beam2.PhysicalCSMid.YAxis;
            }
            // The normal is scaled by -dDist2Diag1 for the offset, then reversed and
            // re-normalized, so with a positive dDist2Diag1 it ends as the original unit normal,
            // while a negative value leaves it reversed.
            IPoint3d temp = gussetEdge1;
            IPlane gussetEdgePlane1 = (IPlane)new planeClass();
            gussetNormal1.Normalize();
            gussetNormal1.Multiply(-fillerData.dDist2Diag1);
            temp.Add(gussetNormal1);
            gussetNormal1.Multiply(-1);
            gussetNormal1.Normalize();
            // This first plane, through the column origin and normal to the member, only flattens
            // the four profile corner points; it is rebuilt at the gusset edge further down.
            gussetEdgePlane1.CreateFromPointAndNormal(MainCol.PhysicalCSMid.Origin, dirBeam1);

            IPoint3d temp2 = gussetEdge2;
            IPlane gussetEdgePlane2 = (IPlane)new planeClass();
            gussetNormal2.Normalize();
            gussetNormal2.Multiply(-fillerData.dDist2Diag2);
            temp2.Add(gussetNormal2);
            gussetNormal2.Multiply(-1);
            gussetNormal2.Normalize();
            gussetEdgePlane2.CreateFromPointAndNormal(MainCol.PhysicalCSMid.Origin, dirBeam2);

            // find the top of the gusset by the bounding box on Z
            IPoint3d p1, p2, p3, p4;
            IVector3d boundingBoxCsVec3;
            // The four corner reference axes of the profile are the candidates for the gusset's
            // outermost edge point; the returned direction vector is not used.
            Beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out p1, out boundingBoxCsVec3);
            Beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out p2, out boundingBoxCsVec3);
            Beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out p3, out boundingBoxCsVec3);
            Beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out p4, out boundingBoxCsVec3);

            p1.orthoProject(gussetEdgePlane1);
            p2.orthoProject(gussetEdgePlane1);
            p3.orthoProject(gussetEdgePlane1);
            p4.orthoProject(gussetEdgePlane1);

            // The plane is rebuilt through the cut origin with the gusset normal, and each
            // flattened corner is then slid along the member direction until it meets that plane.
            gussetEdgePlane1.CreateFromPointAndNormal(gussetEdge1, gussetNormal1);
            IPoint3d topB1 = (IPoint3d)new Point3dClass();
            IPoint3d topB2 = (IPoint3d)new Point3dClass();
            IPoint3d topB3 = (IPoint3d)new Point3dClass();
            IPoint3d topB4 = (IPoint3d)new Point3dClass();
            topB1.setFrom(p1);
            topB1.Project(gussetEdgePlane1, dirBeam1);
            topB2.setFrom(p2);
            topB2.Project(gussetEdgePlane1, dirBeam1);
            topB3.setFrom(p3);
            topB3.Project(gussetEdgePlane1, dirBeam1);
            topB4.setFrom(p4);
            topB4.Project(gussetEdgePlane1, dirBeam1);
            // Starting at double.MinValue makes the first corner always win the first test; the
            // strict comparison keeps the earlier corner on ties, e.g. distances 40, 55, 55, 10
            // select topB2, which becomes gussetEdge1.
            double maxDist = double.MinValue;
            double d1 = p1.DistanceTo(topB1);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge1 = topB1;
            }
            d1 = p2.DistanceTo(topB2);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge1 = topB2;
            }
            d1 = p3.DistanceTo(topB3);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge1 = topB3;
            }
            d1 = p4.DistanceTo(topB4);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge1 = topB4;
            }

            // find intersection of gusset edge and beam 1
            IPoint3d gussetConnectionCenterPoint1 = (IPoint3d)new Point3dClass();
            // interElementOnGusset1 starts at the chosen edge point and is then shifted by the
            // weld or bolt distance and the projection offsets.
            IPoint3d interElementOnGusset1 = (IPoint3d)new Point3dClass();
            IPoint3d interElementOnBeam1 = (IPoint3d)new Point3dClass();
            interElementOnGusset1.setFrom(gussetEdge1);
            IPlane planeXDir1 = (IPlane)new planeClass();
            planeXDir1.CreateFromPointAndNormal(gussetEdge1, dirBeam1);
            ILine3d gussetEdgeLine1 = (ILine3d)new Line3dClass();
            // The edge line passes through the chosen edge point along the in-column-plane
            // direction chosen by the rotation test.
            gussetEdgeLine1.CreateFromVectorAndPoint(gussetEdge1, vec3InColumnPlaneForBeam1);
            try
            {
                // Of all hits on the unnotched body, only the first and last are compared, and
                // whichever lies farther from gussetEdge1 is kept; when they are equally far, the
                // last hit is used.
                IPoint3dArray pts = Beam1.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(gussetEdgeLine1);
                if (pts.Count > 0)
                {
                    double d1Orig = pts[0].DistanceTo(gussetEdge1);
                    double d2Orig = pts[pts.Count - 1].DistanceTo(gussetEdge1);
                    // take the one most "up" on Y axis of beam
                    if (d1Orig > d2Orig)
                    {
                        interElementOnBeam1.setFrom(pts[0]);
                    }
                    else
                    {
                        interElementOnBeam1.setFrom(pts[pts.Count - 1]);
                    }
                }
                else
                {
                    // No hit means no usable member point: the method stops with zero-filled
                    // arrays and no field updates.
                    return;
                }
            }
            catch (Exception)
            {
                // Any exception from the solid intersection switches to the profile's outer
                // polygon, placed in the member's system and then moved by the Start CS matrix
                // when end1 is End, otherwise by the End CS matrix.
                IAugPolygon3d augPol = Beam1.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                augPol.TransformBy(Beam1.getMatSysAsXY2Sys());
                if (end1 == eBeamEnd.eBeamEndEnd)
                {
                    augPol.TransformBy(Beam1.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPol.TransformBy(Beam1.PhysicalCSEnd.Matrix3d);
                }


                // The polygon is flattened onto a plane through the edge point, normal to the
                // member axis, so that the edge line lying in that plane can meet it.
                IPlane planeProj = (IPlane)new planeClass();
                planeProj.CreateFromPointAndNormal(gussetEdge1, Beam1.PhysicalCSMid.XAxis);
                augPol.orthoProject(planeProj);
                IPoint3dArray pts1 = augPol.IntersectWithCurve((ICurve3d)gussetEdgeLine1);
                if (pts1.Count > 0)
                {
                    double d1Orig = pts1[0].DistanceTo(gussetEdge1);
                    double d2Orig = pts1[pts1.Count - 1].DistanceTo(gussetEdge1);
                    // take the one most "up" on Y axis of beam
                    if (d1Orig > d2Orig)
                    {
                        interElementOnBeam1.setFrom(pts1[0]);
                    }
                    else
                    {
                        interElementOnBeam1.setFrom(pts1[pts1.Count - 1]);
                    }
                }
                else
                {
                    return;
                }

                // In this fallback the hit only gives a direction: the member point is moved back
                // to gussetEdge1 and pushed along that direction by W or H from m_ProfilesData[1].
                IVector3d axisVecB1C = interElementOnBeam1.Subtract(gussetEdge1);
                // compute distance from starting point to i element on profile

                IVector3d dirYB1 = Beam1.PhysicalCSMid.YAxis;
                IVector3d dirZB1 = Beam1.PhysicalCSMid.ZAxis;
                IVector3d dirYB1C = MainCol.PhysicalCSMid.YAxis;
                IVector3d dirZB1C = MainCol.PhysicalCSMid.ZAxis;

                bool parYB1 = dirYB1.IsParallelWith(dirYB1C);
                bool parZB1 = dirYB1.IsParallelWith(dirZB1C);
                double dDistToNeutralAxis1;
                // W is used when the member's Y axis is parallel to either column cross axis,
                // otherwise H.
                if (parYB1 || parZB1)
                {
                    dDistToNeutralAxis1 = m_ProfilesData[1].W;
                }
                else
                {
                    dDistToNeutralAxis1 = m_ProfilesData[1].H;
                }

                interElementOnBeam1.setFrom(gussetEdge1);
                axisVecB1C.Normalize();
                axisVecB1C.Multiply(dDistToNeutralAxis1);
                interElementOnBeam1.Add(axisVecB1C);

            }

            // For a linear gusset the connection centre stays on the edge point; for any other
            // shape it moves to the member point, which also becomes ColIntersectionPoint1.
            if (fillerData.nShape == 0) // linear gusset
            {
                gussetConnectionCenterPoint1.setFrom(gussetEdge1);
            }
            else
            {
                gussetConnectionCenterPoint1.setFrom(interElementOnBeam1);
                ColIntersectionPoint1.setFrom(interElementOnBeam1);
            }



            // axis1 is flattened onto the plane through the edge point normal to the member, so
            // the bolt reference plane built from it sits at the gusset edge section.
            axis1.orthoProject(planeXDir1);

            IPlane diagPlane1 = (IPlane)new planeClass();
            IPlane diagPlane2 = (IPlane)new planeClass();

            // diagPlane1, through the cut origin with the gusset normal, is the target of later
            // member-1 projections and the reference for its edge distances.
            diagPlane1.CreateFromPointAndNormal(cutCs1.Origin, gussetNormal1);

            // create points on gusset .

            IVector3d axisDirB1 = interElementOnBeam1.Subtract(gussetEdge1);
            // axisDirB1 runs from the edge point toward the member point; axisDirCB1 is its
            // reverse and carries the dProjection1 offset.
            IVector3d axisDirCB1 = gussetEdge1.Subtract(interElementOnBeam1);

            // distance along diag1 for pts on gusset

            double dWeldDist1 = 0;
            // if we have a bolted gusset, use the bolt's pattern instead of weld distance.
            if ((BoltPattern1.nv != 0) && (BoltPattern1.nh != 0))
            {
                for (int i = 0; i < BoltPattern1.IntermedDistRows.Length; i++)
                {
                    dWeldDist1 += BoltPattern1.IntermedDistRows[i];
                }
            }
            else
            {
                dWeldDist1 = fillerData.dWeldLength1;
            }
            // dirBeam1 is rescaled in place here, so every later use normalizes it first.
            dirBeam1.Normalize();
            dirBeam1.Multiply(dWeldDist1);
            interElementOnGusset1.Add(dirBeam1);

            // The 1e-6 tolerance skips near-zero projections; a non-zero dProjection1 pulls the
            // point from the member side toward the edge point side by that amount.
            if (Math.Abs(fillerData.dProjection1) > 0.000001)
            {
                axisDirCB1.Normalize();
                axisDirCB1.Multiply(fillerData.dProjection1);
                interElementOnGusset1.Add(axisDirCB1);
            }

            // For any chamfer except FULL the point drops perpendicularly onto diagPlane1; with
            // FULL it slides along the member X axis, which lands elsewhere whenever that axis is
            // not normal to the plane.
            if (fillerData.nChamfer != (int)eChamferType.FULL)
            {
                interElementOnGusset1.orthoProject(diagPlane1);
            }
            else
            {
                // project along local X axis.
                interElementOnGusset1.Project(diagPlane1, Beam1.PhysicalCSMid.XAxis);
            }

            // Member 2 repeats the member-1 steps, reusing p1 to p4 and topB1 to topB4 through
            // setFrom rather than new objects.
            Beam2.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out p1, out boundingBoxCsVec3);
            Beam2.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out p2, out boundingBoxCsVec3);
            Beam2.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out p3, out boundingBoxCsVec3);
            Beam2.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out p4, out boundingBoxCsVec3);

            p1.orthoProject(gussetEdgePlane2);
            p2.orthoProject(gussetEdgePlane2);
            p3.orthoProject(gussetEdgePlane2);
            p4.orthoProject(gussetEdgePlane2);

            gussetEdgePlane2.CreateFromPointAndNormal(gussetEdge2, gussetNormal2);
            topB1.setFrom(p1);
            topB1.Project(gussetEdgePlane2, dirBeam2);
            topB2.setFrom(p2);
            topB2.Project(gussetEdgePlane2, dirBeam2);
            topB3.setFrom(p3);
            topB3.Project(gussetEdgePlane2, dirBeam2);
            topB4.setFrom(p4);
            topB4.Project(gussetEdgePlane2, dirBeam2);
            // maxDist must be reset, or member 2's corners would be compared against member 1's
            // winning distance.
            maxDist = double.MinValue;
            d1 = p1.DistanceTo(topB1);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge2 = topB1;
            }
            d1 = p2.DistanceTo(topB2);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge2 = topB2;
            }
            d1 = p3.DistanceTo(topB3);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge2 = topB3;
            }
            d1 = p4.DistanceTo(topB4);
            if (maxDist < d1)
            {
                maxDist = d1;
                gussetEdge2 = topB4;
            }

            // find intersection of gusset edge and beam 2
            IPoint3d gussetConnectionCenterPoint2 = (IPoint3d)new Point3dClass();
            IPoint3d interElementOnGusset2 = (IPoint3d)new Point3dClass();
            IPoint3d interElementOnBeam2 = (IPoint3d)new Point3dClass();
            interElementOnGusset2.setFrom(gussetEdge2);
            IPlane planeXDir2 = (IPlane)new planeClass();
            planeXDir2.CreateFromPointAndNormal(gussetEdge2, dirBeam2);
            ILine3d gussetEdgeLine2 = (ILine3d)new Line3dClass();
            gussetEdgeLine2.CreateFromVectorAndPoint(gussetEdge2, vec3InColumnPlaneForBeam2);
            try
            {
                // Same far-hit selection as for member 1, with the same early return when the line
                // misses.
                IPoint3dArray pts = Beam2.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(gussetEdgeLine2);
                if (pts.Count > 0)
                {
                    double d1Orig = pts[0].DistanceTo(gussetEdge2);
                    double d2Orig = pts[pts.Count - 1].DistanceTo(gussetEdge2);
                    // take the one most "up" on Y axis of beam
                    if (d1Orig > d2Orig)
                    {
                        interElementOnBeam2.setFrom(pts[0]);
                    }
                    else
                    {
                        interElementOnBeam2.setFrom(pts[pts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                // Same polygon fallback as for member 1, placed on member 2's end coordinate
                // systems.
                IAugPolygon3d augPol = Beam2.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                augPol.TransformBy(Beam2.getMatSysAsXY2Sys());
                if (end2 == eBeamEnd.eBeamEndEnd)
                {
                    augPol.TransformBy(Beam2.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPol.TransformBy(Beam2.PhysicalCSEnd.Matrix3d);
                }


                IPlane planeProj = (IPlane)new planeClass();
                planeProj.CreateFromPointAndNormal(gussetEdge2, Beam2.PhysicalCSMid.XAxis);
                augPol.orthoProject(planeProj);
                IPoint3dArray pts1 = augPol.IntersectWithCurve((ICurve3d)gussetEdgeLine2);
                if (pts1.Count > 0)
                {
                    double d1Orig = pts1[0].DistanceTo(gussetEdge2);
                    double d2Orig = pts1[pts1.Count - 1].DistanceTo(gussetEdge2);
                    // take the one most "up" on Y axis of beam
                    if (d1Orig > d2Orig)
                    {
                        interElementOnBeam2.setFrom(pts1[0]);
                    }
                    else
                    {
                        interElementOnBeam2.setFrom(pts1[pts1.Count - 1]);
                    }
                }
                else
                {
                    return;
                }

                // As for member 1, the fallback hit only gives a direction, and the distance comes
                // from m_ProfilesData[2].
                IVector3d axisVecB2C = interElementOnBeam2.Subtract(gussetEdge2);
                // compute distance from starting point to i element on profile

                IVector3d dirYB2 = Beam2.PhysicalCSMid.YAxis;
                IVector3d dirZB2 = Beam2.PhysicalCSMid.ZAxis;
                IVector3d dirYB2C = MainCol.PhysicalCSMid.YAxis;
                IVector3d dirZB2C = MainCol.PhysicalCSMid.ZAxis;

                bool parYB2 = dirYB2.IsParallelWith(dirYB2C);
                bool parZB2 = dirYB2.IsParallelWith(dirZB2C);
                double dDistToNeutralAxis2;
                if (parYB2 || parZB2)
                {
                    dDistToNeutralAxis2 = m_ProfilesData[2].W;
                }
                else
                {
                    dDistToNeutralAxis2 = m_ProfilesData[2].H;
                }

                interElementOnBeam2.setFrom(gussetEdge2);
                axisVecB2C.Normalize();
                axisVecB2C.Multiply(dDistToNeutralAxis2);
                interElementOnBeam2.Add(axisVecB2C);

            }

            // Same shape rule as member 1: a non-linear gusset sets both the connection centre and
            // ColIntersectionPoint2 from the member point.
            if (fillerData.nShape == 0) // linear gusset
            {
                gussetConnectionCenterPoint2.setFrom(gussetEdge2);
            }
            else
            {
                gussetConnectionCenterPoint2.setFrom(interElementOnBeam2);
                ColIntersectionPoint2.setFrom(interElementOnBeam2);
            }

            axis2.orthoProject(planeXDir2);

            diagPlane2.CreateFromPointAndNormal(cutCs2.Origin, gussetNormal2);

            // create points on gusset .

            IVector3d axisDirB2 = interElementOnBeam2.Subtract(gussetEdge2);

            // distance along diag2 for pts on gusset

            double dWeldDist2 = 0;
            // if we have a bolted gusset, use the bolt's pattern instead of weld distance.
            if ((BoltPattern2.nv != 0) && (BoltPattern2.nh != 0))
            {
                for (int i = 0; i < BoltPattern2.IntermedDistRows.Length; i++)
                {
                    dWeldDist2 += BoltPattern2.IntermedDistRows[i];
                }
            }
            else
            {
                dWeldDist2 = fillerData.dWeldLength2;
            }
            dirBeam2.Normalize();
            dirBeam2.Multiply(dWeldDist2);
            interElementOnGusset2.Add(dirBeam2);

            // Unlike member 1, the dProjection4 offset is applied only when the chamfer is not
            // FULL.
            if (fillerData.nChamfer != (int)eChamferType.FULL && Math.Abs(fillerData.dProjection4) > 0.000001)
            {
                IVector3d axisDirCB2 = gussetEdge2.Subtract(interElementOnBeam2);
                axisDirCB2.Normalize();
                axisDirCB2.Multiply(fillerData.dProjection4);
                interElementOnGusset2.Add(axisDirCB2);
            }

            IPlane gussetPlaneForPts2 = (IPlane)new planeClass();
            gussetPlaneForPts2.CreateFromPointAndNormal(interElementOnGusset2, axisDirB2);
            interElementOnGusset2.orthoProject(gussetPlaneForPts2);

            // Same chamfer rule as member 1: a perpendicular drop onto diagPlane2, or a slide
            // along member 2's X axis for FULL.
            if (fillerData.nChamfer != (int)eChamferType.FULL)
            {
                interElementOnGusset2.orthoProject(diagPlane2);
            }
            else
            {
                // project along local X axis.
                interElementOnGusset2.Project(diagPlane2, Beam2.PhysicalCSMid.XAxis);
            }

            // axisDif points from the member-2 point to the member-1 point; a positive
            // dProjection5 moves point 1 away from point 2 and a positive dProjection6 moves point
            // 2 away from point 1, e.g. 10 and 15 lengthen the segment by 25.
            IVector3d axisDif = interElementOnGusset1.Subtract(interElementOnGusset2);

            if (Math.Abs(fillerData.dProjection5) > 0.000001)
            {
                axisDif.Normalize();
                axisDif.Multiply(fillerData.dProjection5);
                interElementOnGusset1.Add(axisDif);
            }
            if (Math.Abs(fillerData.dProjection6) > 0.000001)
            {
                // Negating and re-normalizing gives the unit direction toward point 2's outside
                // when dProjection5 is zero or positive; a negative dProjection5 has already
                // reversed axisDif, so this move then goes toward point 1.
                axisDif.Multiply(-1);
                axisDif.Normalize();
                axisDif.Multiply(fillerData.dProjection6);
                interElementOnGusset2.Add(axisDif);
            }

            // middle point
            IPoint3d pMiddle = (IPoint3d)new Point3dClass();
            // The midpoint is taken after both end extensions, so it shifts by half their
            // difference.
            JointDesignUtils.Utils.getMiddlePoint(interElementOnGusset1, interElementOnGusset2, out pMiddle);

            IPoint3d projB1Temp = Beam1.PhysicalCSMid.Origin;
            IPoint3d projB2Temp = Beam2.PhysicalCSMid.Origin;

            // Each member's mid origin slides along its own axis onto its gusset plane, giving the
            // point where that member's axis crosses the gusset.
            projB1Temp.Project(diagPlane1, Beam1.PhysicalCSMid.XAxis);
            projB2Temp.Project(diagPlane2, Beam2.PhysicalCSMid.XAxis);

            // project points on planes normal to new axis.
            IPlane planeNormal1 = (IPlane)new planeClass();

            // The two perpendicular projections onto planes through point 1, normal to the column
            // Y and then Z axes, put each point on the line through point 1 parallel to the column
            // X axis, so the distances that follow are measured only along the column; point 1
            // already lies on both planes.
            planeNormal1.CreateFromPointAndNormal(interElementOnGusset1, MainCol.PhysicalCSMid.YAxis);
            interElementOnGusset2.orthoProject(planeNormal1);
            projB1Temp.orthoProject(planeNormal1);
            projB2Temp.orthoProject(planeNormal1);
            pMiddle.orthoProject(planeNormal1);

            planeNormal1.CreateFromPointAndNormal(interElementOnGusset1, MainCol.PhysicalCSMid.ZAxis);
            interElementOnGusset2.orthoProject(planeNormal1);
            projB1Temp.orthoProject(planeNormal1);
            projB2Temp.orthoProject(planeNormal1);
            pMiddle.orthoProject(planeNormal1);

            // The gusset length along the column is the separation of the two end points; each
            // eccentricity is the along-column distance from the midpoint to where that member's
            // axis crosses the gusset.
            m_dGussetLengthAtColumn = interElementOnGusset1.DistanceTo(interElementOnGusset2);
            dEccentricity1 = pMiddle.DistanceTo(projB1Temp);
            dEccentricity2 = pMiddle.DistanceTo(projB2Temp);

            // Angles are folded into 0 to π/2, e.g. 120° becomes 60°, so a member pointing either
            // way along the column gives the same split.
            double beta1 = MainCol.PhysicalCSMid.XAxis.GetAngle(Beam1.PhysicalCSMid.XAxis);
            double beta2 = MainCol.PhysicalCSMid.XAxis.GetAngle(Beam2.PhysicalCSMid.XAxis);
            if (beta1 > Math.PI / 2) beta1 = Math.PI - beta1;
            if (beta2 > Math.PI / 2) beta2 = Math.PI - beta2;

            // m_dfP1 and m_dfP2 must hold at least as many entries as the loop count. Example: P1
            // = 100, P2 = 80, both at 60°, e1 = e2 = 200: V1 = 50, V2 = 40, V = 90, H1 ≈ 86.6, H2
            // ≈ 69.3, H ≈ 17.3, M = (200·50 + 200·40)/1000 = 18.
            for (int i = 0; i < (Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)); i++)
            {
                V1[i] = m_dfP1[i] * Math.Cos(beta1);
                V2[i] = m_dfP2[i] * Math.Cos(beta2);
                H1[i] = m_dfP1[i] * Math.Sin(beta1);
                H2[i] = m_dfP2[i] * Math.Sin(beta2);
                V[i] = V1[i] + V2[i];
                H[i] = Math.Abs(H1[i] - H2[i]);
                M[i] = (dEccentricity1 * V1[i] + dEccentricity2 * V2[i]) / 1000;
            }

            // compute edge force also for load cell 
            // compute edge force calculation points on gusset.
            IPoint3d p1GussetTemp = (IPoint3d)new Point3dClass();
            IPoint3d p2GussetTemp = (IPoint3d)new Point3dClass();
            IPoint3d p1TempBoltTemp = (IPoint3d)new Point3dClass();
            IPoint3d p2TempBoltTemp = (IPoint3d)new Point3dClass();

            // intersection point at gusset on beam 1
            IVector3d col1Y = Beam1.PhysicalCSMid.YAxis;
            IVector3d col1Z = Beam1.PhysicalCSMid.ZAxis;
            IVector3d col2Y = MainCol.PhysicalCSMid.YAxis;
            IVector3d col2Z = MainCol.PhysicalCSMid.ZAxis;

            // boo1 and boo2 compare member 1's Y axis with the column Y and Z axes and pick which
            // start-CS axis gives the across-member direction for bolt columns.
            bool boo1 = col1Y.IsParallelWith(col2Y);
            bool boo2 = col1Y.IsParallelWith(col2Z);
            bool boo3 = col1Z.IsParallelWith(col2Y);
            bool boo4 = col1Z.IsParallelWith(col2Z);
            IVector3d auxvec1Temp;
            if (boo1 || boo2)
            {
                auxvec1Temp = Beam1.PhysicalCSStart.ZAxis;
            }
            else
            {
                auxvec1Temp = Beam1.PhysicalCSStart.YAxis;
            }
            // isAlin1 records whether that across direction runs the same way as axisDirB1, from
            // edge point to member point; it decides which points get the bolt-column spread.
            bool isAlin1 = auxvec1Temp.IsCodirectionalWith(axisDirB1);
            double dTempDistanceGussetCenterToEdge1 = 0;
            IPoint3d pTemp = (IPoint3d)new Point3dClass();
            IVector3d aux1Temp = (IVector3d)new Vector3dClass();
            // The member's Y reference-axis point is slid along the member onto the plane through
            // the flattened axis1, so bolt offsets start at the gusset edge section.
            Beam1.getRefAxisWCS(eProfRefAxis.eProfRefAxYAxis, out pTemp, out aux1Temp);
            IPlane planeForGett1Temp = (IPlane)new planeClass();
            planeForGett1Temp.CreateFromPointAndNormal(axis1, dirBeam1);
            pTemp.Project(planeForGett1Temp, dirBeam1);
            p1GussetTemp.setFrom(pTemp);
            p1TempBoltTemp.setFrom(pTemp);
            // The first bolt sits dDistBoltDiag1 along the member and dEdgeDist1 across it; both
            // temporary points start there, and only pTemp gets the column spread when not
            // codirectional, e.g. 3 columns at 80 add 160.
            if ((BoltPattern1.nh != 0) && (BoltPattern1.nv != 0)) // is a bolted gusset ?
            {
                dirBeam1.Normalize();
                if (fillerData.dDistBoltDiag1 != 0)
                {
                    dirBeam1.Multiply(fillerData.dDistBoltDiag1);
                    pTemp.Add(dirBeam1);
                }

                // Normalize restores unit length but keeps any sign flip left by an earlier
                // negative multiplier.
                auxvec1Temp.Normalize();
                if (fillerData.dEdgeDist1 != 0)
                {
                    auxvec1Temp.Multiply(fillerData.dEdgeDist1);
                    pTemp.Add(auxvec1Temp);
                }
                p1GussetTemp.setFrom(pTemp);
                p1TempBoltTemp.setFrom(pTemp);

                if (!isAlin1)
                {
                    auxvec1Temp.Normalize();
                    if (fillerData.dIntermedDistCols1 != 0)
                    {
                        auxvec1Temp.Multiply((fillerData.nGDNoColumnsDiag1 - 1) * fillerData.dIntermedDistCols1);
                        pTemp.Add(auxvec1Temp);
                    }
                }
            }
            IPoint3d aux1GussetTemp = (IPoint3d)new Point3dClass();
            aux1GussetTemp.setFrom(pTemp);
            aux1GussetTemp.orthoProject(diagPlane1);

            // The perpendicular distance from pTemp to diagPlane1 is member 1's edge distance;
            // emin later takes the smaller of the two members' values.
            dTempDistanceGussetCenterToEdge1 = pTemp.DistanceTo(aux1GussetTemp);

            IVector3d auxyB1C = (IVector3d)new Vector3dClass();
            // auxyB1C becomes the normal of the plane that forces member 2's start point to share
            // pTemp's coordinate along this axis.
            if (boo1 || boo2)
            {
                auxyB1C = Beam1.PhysicalCSMid.YAxis;
            }
            else
            {
                auxyB1C = Beam1.PhysicalCSMid.ZAxis;
            }
            // comp edge force points on beam 2
            IVector3d col2Y1 = Beam2.PhysicalCSMid.YAxis;
            IVector3d col2Z1 = Beam2.PhysicalCSMid.ZAxis;

            // col2Y and col2Z still hold the column axes here, so boo5 and boo6 apply member 1's
            // parallel test to member 2.
            bool boo5 = col2Y1.IsParallelWith(col2Y);
            bool boo6 = col2Y1.IsParallelWith(col2Z);

            IVector3d auxvec2Temp;
            if (boo5 || boo6)
            {
                auxvec2Temp = Beam2.PhysicalCSStart.ZAxis;
            }
            else
            {
                auxvec2Temp = Beam2.PhysicalCSStart.YAxis;
            }
            bool isAlin2 = auxvec2Temp.IsCodirectionalWith(axisDirB2);
            // comp penetration on second element
            IPoint3d pTemp2 = (IPoint3d)new Point3dClass();
            // Member 2's start point is built like member 1's, then flattened onto the plane
            // through pTemp normal to auxyB1C.
            Beam2.getRefAxisWCS(eProfRefAxis.eProfRefAxYAxis, out pTemp2, out aux1Temp);
            IPlane planeForGett2 = (IPlane)new planeClass();
            planeForGett2.CreateFromPointAndNormal(axis2, dirBeam2);
            pTemp2.Project(planeForGett2, dirBeam2);
            IPlane auxPlaneTemp = (IPlane)new planeClass();
            auxPlaneTemp.CreateFromPointAndNormal(pTemp, auxyB1C);
            pTemp2.orthoProject(auxPlaneTemp);
            p2GussetTemp.setFrom(pTemp2);
            p2TempBoltTemp.setFrom(pTemp2);

            // Same bolt placement as member 1, with member 2's spacing, edge distance and column
            // count.
            if ((BoltPattern2.nv != 0) && (BoltPattern2.nh != 0))
            {
                dirBeam2.Normalize();
                if (fillerData.dDistBoltDiag2 != 0)
                {
                    dirBeam2.Multiply(fillerData.dDistBoltDiag2);
                    pTemp2.Add(dirBeam2);
                }
                auxvec2Temp.Normalize();
                if (fillerData.dEdgeDist2 != 0)
                {
                    auxvec2Temp.Multiply(fillerData.dEdgeDist2);
                    pTemp2.Add(auxvec2Temp);
                }
                p2GussetTemp.setFrom(pTemp2);
                p2TempBoltTemp.setFrom(pTemp2);
                if (!isAlin2)
                {
                    auxvec2Temp.Normalize();
                    if (fillerData.dIntermedDistCols2 != 0)
                    {
                        auxvec2Temp.Multiply((fillerData.nGDNoColumnsDiag2 - 1) * fillerData.dIntermedDistCols2);
                        pTemp2.Add(auxvec2Temp);
                    }
                }
            }



            IPoint3d aux2GussetTemp = (IPoint3d)new Point3dClass();
            aux2GussetTemp.setFrom(pTemp2);
            aux2GussetTemp.orthoProject(diagPlane2);

            double dTempDistanceGussetCenterToEdge2 = pTemp2.DistanceTo(aux2GussetTemp);
            // emin is the smaller edge distance of the two members.
            emin = Math.Min(dTempDistanceGussetCenterToEdge1, dTempDistanceGussetCenterToEdge2);
            // The connection centres move along their members by the same weld or bolt distance
            // used for the gusset points, and the width is the larger perpendicular distance from
            // a centre to its gusset plane.
            dirBeam1.Normalize();
            dirBeam1.Multiply(dWeldDist1);

            gussetConnectionCenterPoint1.Add(dirBeam1);
            dirBeam2.Normalize();
            dirBeam2.Multiply(dWeldDist2);
            gussetConnectionCenterPoint2.Add(dirBeam2);

            IPoint3d midPointGusset = (IPoint3d)new Point3dClass();
            IPoint3d midPointToCol = (IPoint3d)new Point3dClass();
            midPointGusset.setFrom(gussetConnectionCenterPoint1);
            midPointToCol.setFrom(gussetConnectionCenterPoint2);

            midPointGusset.orthoProject(diagPlane1);
            midPointToCol.orthoProject(diagPlane2);

            m_dGussetWidth = Math.Max(gussetConnectionCenterPoint1.DistanceTo(midPointGusset), gussetConnectionCenterPoint2.DistanceTo(midPointToCol));
            // compute beam2beam

            IVector3d col3Y = MainCol.PhysicalCSMid.YAxis;
            IVector3d col3Z = MainCol.PhysicalCSMid.ZAxis;
            IVector3d col4Y = Beam1.PhysicalCSMid.YAxis;
            IVector3d col4Z = Beam1.PhysicalCSMid.ZAxis;

            bool boo9 = col3Y.IsParallelWith(col4Y);
            bool boo10 = col3Y.IsParallelWith(col4Z);
            double dSNtoCFace;
            // The column profile's H is used when the column Y axis is parallel to member 1's Y or
            // Z axis, otherwise W; that value widens the gusset only for connection types 2 and 3.
            if (boo9 || boo10)
            {
                dSNtoCFace = m_ProfilesData[0].H;
            }
            else
            {
                dSNtoCFace = m_ProfilesData[0].W;
            }

            // move edge forces specific points
            if ((fillerData.nBGConnectionType == 2) || (fillerData.nBGConnectionType == 3))
            {
                m_dGussetWidth += dSNtoCFace;
            }

            // no lines to edge loc.
            if ((BoltPattern1.nh != 0) && (BoltPattern1.nv != 0))
            {
                if (isAlin1)
                {
                    auxvec1Temp.Normalize();
                    if (fillerData.dIntermedDistCols1 != 0)
                    {
                        auxvec1Temp.Multiply((fillerData.nGDNoColumnsDiag1 - 1) * fillerData.dIntermedDistCols1);
                        p1GussetTemp.Add(auxvec1Temp);
                    }
                }
                dirBeam1.Normalize();
                if (fillerData.dIntermedDistLines1 != 0)
                {
                    dirBeam1.Multiply((fillerData.nGDNoLinesDiag1 - 1) * fillerData.dIntermedDistLines1 / 2);
                    p1GussetTemp.Add(dirBeam1);
                }
            }
            else if (fillerData.nDiagGussetWeldLocation1 != (int)eWeldLocation.AT_EDGES)
            {
                dirBeam1.Normalize();
                dirBeam1.Multiply(fillerData.dWeldLength1 / 2);
                p1GussetTemp.Add(dirBeam1);
            }

            if ((BoltPattern2.nv != 0) && (BoltPattern2.nh != 0)) // is a bolted gusset?!?
            {
                if (isAlin2)
                {
                    auxvec2Temp.Normalize();
                    if (fillerData.dIntermedDistCols2 != 0)
                    {
                        auxvec2Temp.Multiply((fillerData.nGDNoColumnsDiag2 - 1) * fillerData.dIntermedDistCols2);
                        p2GussetTemp.Add(auxvec2Temp);
                    }
                }
                dirBeam2.Normalize();
                if (fillerData.dIntermedDistLines2 != 0)
                {
                    dirBeam2.Multiply((fillerData.nGDNoLinesDiag2 - 1) * fillerData.dIntermedDistLines2 / 2);
                    p2GussetTemp.Add(dirBeam2);
                }
            }
            else if (fillerData.nDiagGussetWeldLocation2 != (int)eWeldLocation.AT_EDGES)
            {
                dirBeam2.Normalize();
                dirBeam2.Multiply(fillerData.dWeldLength2 / 2);
                p2GussetTemp.Add(dirBeam2);
            }

            // Lb is the straight distance between the two mid-pattern or mid-weld points.
            Lb = p1GussetTemp.DistanceTo(p2GussetTemp);

            // Lf points use the same rules, but with the full line spread and full weld length,
            // e.g. 225 instead of 112.5.
            if ((BoltPattern1.nh != 0) && (BoltPattern1.nv != 0))
            {
                if (isAlin1)
                {
                    auxvec1Temp.Normalize();
                    if (fillerData.dIntermedDistCols1 != 0)
                    {
                        auxvec1Temp.Multiply((fillerData.nGDNoColumnsDiag1 - 1) * fillerData.dIntermedDistCols1);
                        p1TempBoltTemp.Add(auxvec1Temp);
                    }
                }
                dirBeam1.Normalize();
                if (fillerData.dIntermedDistLines1 != 0)
                {
                    dirBeam1.Multiply((fillerData.nGDNoLinesDiag1 - 1) * fillerData.dIntermedDistLines1);
                    p1TempBoltTemp.Add(dirBeam1);
                }
            }
            else if (fillerData.nDiagGussetWeldLocation1 != (int)eWeldLocation.AT_EDGES)
            {
                dirBeam1.Normalize();
                dirBeam1.Multiply(fillerData.dWeldLength1);
                p1TempBoltTemp.Add(dirBeam1);
            }

            if ((BoltPattern2.nv != 0) && (BoltPattern2.nh != 0))
            {
                if (isAlin2)
                {
                    auxvec2Temp.Normalize();
                    if (fillerData.dIntermedDistCols2 != 0)
                    {
                        auxvec2Temp.Multiply((fillerData.nGDNoColumnsDiag2 - 1) * fillerData.dIntermedDistCols2);
                        p2TempBoltTemp.Add(auxvec2Temp);
                    }
                }
                dirBeam2.Normalize();
                if (fillerData.dIntermedDistLines2 != 0)
                {
                    dirBeam2.Multiply((fillerData.nGDNoLinesDiag2 - 1) * fillerData.dIntermedDistLines2);
                    p2TempBoltTemp.Add(dirBeam2);
                }
            }
            else if (fillerData.nDiagGussetWeldLocation2 != (int)eWeldLocation.AT_EDGES)
            {
                dirBeam2.Normalize();
                dirBeam2.Multiply(fillerData.dWeldLength2);
                p2TempBoltTemp.Add(dirBeam2);
            }

            // Lf is the distance between the far-end bolt-line or weld-end points of the two
            // members.
            Lf = p1TempBoltTemp.DistanceTo(p2TempBoltTemp);

            // find pos of left bolt edge
            IVector3d axisMainToDiag = (IVector3d)new Vector3dClass();
            // The plane through the column origin normal to the gusset holds the two column
            // intersection points, each slid along its member direction, and ColIntersectionPoint1
            // is then moved halfway toward the other to become their midpoint.
            pTemp = MainCol.PhysicalCSMid.Origin;

            IPlane planeMainToDiag1 = (IPlane)new planeClass();
            planeMainToDiag1.CreateFromPointAndNormal(pTemp, gussetNormal1);

            ColIntersectionPoint1.Project(planeMainToDiag1, dirBeam1);
            ColIntersectionPoint2.Project(planeMainToDiag1, dirBeam2);
            axisMainToDiag = ColIntersectionPoint2.Subtract(ColIntersectionPoint1);
            double distVecsmain = ColIntersectionPoint1.DistanceTo(ColIntersectionPoint2) / 2;
            axisMainToDiag.Normalize();
            axisMainToDiag.Multiply(distVecsmain);
            ColIntersectionPoint1.Add(axisMainToDiag);

            // The member-1 gusset point is flattened onto the same plane, and the midpoint is
            // reduced to the column-axis line through it, so the bolt offset is measured along the
            // column only.
            interElementOnGusset1.orthoProject(planeMainToDiag1);

            planeNormal1.CreateFromPointAndNormal(interElementOnGusset1, MainCol.PhysicalCSMid.YAxis);
            ColIntersectionPoint1.orthoProject(planeNormal1);

            planeNormal1.CreateFromPointAndNormal(interElementOnGusset1, MainCol.PhysicalCSMid.ZAxis);
            ColIntersectionPoint1.orthoProject(planeNormal1);

            // For a linear gusset both intersection points are still as constructed, so this
            // offset is measured from that unmoved midpoint.
            dDistanceBoltsFromCenter = interElementOnGusset1.DistanceTo(ColIntersectionPoint1);
        }
    }
}
