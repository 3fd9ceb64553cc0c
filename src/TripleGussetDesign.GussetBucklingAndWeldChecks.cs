/*
 * Computes the buckling lengths of the gusset plate for one brace of a triple-gusset joint, and
 * runs the weld checks for the gusset-to-brace and gusset-to-column welds. The geometry routine
 * works on input object 0 as the main member and the input object at nDiagIndex as the brace. It
 * projects the brace's cut end and profile corners onto planes built from the cut coordinate
 * system to get dL1, dL2 and dL3, the Whitmore-side length and two stiffener widths. Wherever a
 * body intersection throws, it falls back to the brace's outer profile polygon. Both weld checks
 * take their sizes from JointFillerData, hand them to WeldStrengthCheck with the torsor values at
 * nTorsorsIndex, and record the weld thickness in m_WeldsThickness only when nTorsorsIndex is 0.
 */
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Linq;
using System.Windows.Forms;

namespace NAJointDesign
{
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
	{
		/// <summary>
		/// Outputs stay at the zeros set below whenever the method returns early: no intersection
		/// with the brace body or outline, or a brace axis parallel to the cut Z axis.
		/// dWhitmoreLength is the full width spread across the gusset for dL2 and dL3, and
		/// nDiagIndex selects the brace (1, 2, or anything else for the third) and its filler
		/// distances.
		/// </summary>
		void computeGussetBucklingLengths(JointFillerData fillerData, double dWhitmoreLength, out double dL1, out double dL2, out double dL3,
										  out double dStiff1Width, out double dStiff2Width, out double dLWhitmore, int nDiagIndex)
		{
			// Every out value is set before the first possible return, so callers always get
			// defined numbers.
			dStiff1Width = 0;
			dStiff2Width = 0;
			dLWhitmore = 0;

			IBeam beamMain = (IBeam)((IAstObjectsArr)(m_joint.InputObjects))[0];
			IBeam beamDiag = (IBeam)((IAstObjectsArr)(m_joint.InputObjects))[nDiagIndex];

			//line x axis of gusset
			IPoint3d pointRefGusset = beamDiag.PhysicalCSMid.Origin;
			// The X axis is flipped at the start end so that it points the way the gusset is cut.
			IVector3d vectGussetXAxis = beamDiag.PhysicalCSMid.XAxis;

			dL1 = 0;
			dL2 = 0;
			dL3 = 0;

			//Determine dL1 :
			beamDiag.getCutOuterCS(true, beamMain, -1, out ICS3d csGussetEnd, out eBeamEnd beamGussetEnd, true);//true = cut into axis
			IVector3d vectGussetZAxis = csGussetEnd.ZAxis;
			IPoint3d pointInPlane = csGussetEnd.Origin;
			if (beamGussetEnd == eBeamEnd.eEndStart)
				vectGussetXAxis.Multiply(-1);
			IPlane planeGusset = (IPlane)new planeClass();
			// When the main member is rotated relative to the brace, the Y and Z axes swap roles.
			// One gives the direction across the gusset width ("back"), the other its thickness
			// direction.
			JointDesignUtils.Utils.isMainBeamRotated(beamDiag, beamMain, out bool bRotated, true);
			IVector3d vectRefGussetBack, vectRefGussetThickness;
			if (!bRotated)
			{
				vectRefGussetBack = beamDiag.PhysicalCSMid.ZAxis;
				vectRefGussetThickness = beamDiag.PhysicalCSMid.YAxis;
			}
			else
			{
				vectRefGussetBack = beamDiag.PhysicalCSMid.YAxis;
				vectRefGussetThickness = beamDiag.PhysicalCSMid.ZAxis;
			}
			IPoint3d point = csGussetEnd.Origin;

			IPlane planeJoint = (IPlane)new planeClass();
			IPoint3d pointJoint = new Point3dClass();
			double ddist;
			// Distance from the cut end for this brace: 1 and 2 pick their own fields, and any
			// other index uses the third.
			if (1 == nDiagIndex)
				ddist = fillerData.dDist2Diag1;
			else if (2 == nDiagIndex)
				ddist = fillerData.dDist2Diag2;
			else
				ddist = fillerData.dDist2Diag3;

			// The cut origin is moved ddist against the cut Z axis. The vector is then flipped and
			// normalized back to a unit vector along the original Z direction (for positive ddist)
			// for the plane below.
			vectGussetZAxis.Normalize();
			vectGussetZAxis.Multiply(-ddist);
			point.Add(vectGussetZAxis);
			vectGussetZAxis.Multiply(-1);
			vectGussetZAxis.Normalize();

			// The four profile corners are first projected onto a plane through the main member
			// origin, normal to the gusset X axis.
			planeJoint.CreateFromPointAndNormal(beamMain.PhysicalCSMid.Origin, vectGussetXAxis);
			beamDiag.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out IPoint3d backTop, out _);
			beamDiag.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out IPoint3d backBottom, out _);
			beamDiag.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out IPoint3d frontTop, out _);
			beamDiag.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out IPoint3d frontBottom, out _);
			backTop.orthoProject(planeJoint);
			backBottom.orthoProject(planeJoint);
			frontTop.orthoProject(planeJoint);
			frontBottom.orthoProject(planeJoint);
			// Copies of the corners are then projected along the gusset X axis onto the plane
			// through the offset point. The corner that moves farthest becomes the reference point
			// of the gusset plane.
			planeJoint.CreateFromPointAndNormal(point, vectGussetZAxis);
			IPoint3d BackTopOrthoProject = new Point3dClass();
			IPoint3d BackBottomOrthoProject = new Point3dClass();
			IPoint3d FrontTopOrthoProject = new Point3dClass();
			IPoint3d FrontBottomOrthoProject = new Point3dClass();
			BackTopOrthoProject.setFrom(backTop);
			BackTopOrthoProject.Project(planeJoint, vectGussetXAxis);
			BackBottomOrthoProject.setFrom(backBottom);
			BackBottomOrthoProject.Project(planeJoint, vectGussetXAxis);
			FrontTopOrthoProject.setFrom(frontTop);
			FrontTopOrthoProject.Project(planeJoint, vectGussetXAxis);
			FrontBottomOrthoProject.setFrom(frontBottom);
			FrontBottomOrthoProject.Project(planeJoint, vectGussetXAxis);
			// Starting at double.MinValue makes the first corner always win the first comparison.
			// The strict < keeps the earlier corner on ties.
			double dMaxdist = double.MinValue;
			double dist = backTop.DistanceTo(BackTopOrthoProject);
			if (dMaxdist < dist)
			{
				dMaxdist = dist;
				point = BackTopOrthoProject;
			}
			dist = backBottom.DistanceTo(BackBottomOrthoProject);
			if (dMaxdist < dist)
			{
				dMaxdist = dist;
				point = BackBottomOrthoProject;
			}
			dist = frontTop.DistanceTo(FrontTopOrthoProject);
			if (dMaxdist < dist)
			{
				dMaxdist = dist;
				point = FrontTopOrthoProject;
			}
			dist = frontBottom.DistanceTo(FrontBottomOrthoProject);
			if (dMaxdist < dist)
			{
				dMaxdist = dist;
				point = FrontBottomOrthoProject;
			}

			planeGusset.CreateFromPointAndNormal(point, vectGussetXAxis);

			ILine3d lineRefGusset = (ILine3d)new Line3dClass();
			// A line through the chosen corner across the gusset width is intersected with the
			// un-notched brace body to find the far edge of the profile.
			lineRefGusset.CreateFromVectorAndPoint(point, vectRefGussetBack);
			try
			{
				IPoint3dArray IntersectionCutContour = beamDiag.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(lineRefGusset);
				// With no intersection there is nothing to measure, so every output keeps its
				// zero.
				if (IntersectionCutContour.Count > 0)
				{
					double Dist1woCut = IntersectionCutContour[0].DistanceTo(point);
					double Dist2woCut = IntersectionCutContour[IntersectionCutContour.Count - 1].DistanceTo(point);
					// Of the first and last intersections, the one farther from point is kept as
					// pointJoint.
					if (Dist1woCut > Dist2woCut)
						pointJoint.setFrom(IntersectionCutContour[0]);
					else
						pointJoint.setFrom(IntersectionCutContour[IntersectionCutContour.Count - 1]);
				}
				else
				{
					return;
				}
			}
			catch (Exception)
			{
				// Fallback when the body intersection throws. The outer profile polygon is placed
				// at the joint end of the brace and flattened onto a plane through point, normal
				// to the brace X axis, then intersected with the same line.
				IAugPolygon3d augpolygDiag = beamDiag.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
				augpolygDiag.TransformBy(beamDiag.getMatSysAsXY2Sys());
				if (beamGussetEnd == eBeamEnd.eEndStart)
					augpolygDiag.TransformBy(beamDiag.PhysicalCSStart.Matrix3d);
				else
					augpolygDiag.TransformBy(beamDiag.PhysicalCSEnd.Matrix3d);
				IPlane planeRefGusset = (IPlane)new planeClass();
				planeRefGusset.CreateFromPointAndNormal(point, beamDiag.PhysicalCSMid.XAxis);
				augpolygDiag.orthoProject(planeRefGusset);
				IPoint3dArray intersectionCutContour = augpolygDiag.IntersectWithCurve((ICurve3d)lineRefGusset);
				if (intersectionCutContour.Count > 0)
				{
					double Dist1woCut = intersectionCutContour[0].DistanceTo(point);
					double Dist2woCut = intersectionCutContour[intersectionCutContour.Count - 1].DistanceTo(point);
					if (Dist1woCut > Dist2woCut)
						pointJoint.setFrom(intersectionCutContour[0]);
					else
						pointJoint.setFrom(intersectionCutContour[intersectionCutContour.Count - 1]);
				}
				else
				{
					return;
				}

				IVector3d vectPointPointJoint = pointJoint.Subtract(point);
				IVector3d vDiagYAxis = beamDiag.PhysicalCSMid.YAxis;
				IVector3d vDiagZAxis = beamDiag.PhysicalCSMid.ZAxis;
				IVector3d vMainYAxis = beamMain.PhysicalCSMid.YAxis;
				IVector3d vMainZAxis = beamMain.PhysicalCSMid.ZAxis;
				bool bZParallelMainY = vDiagYAxis.IsParallelWith(vMainYAxis);
				bool bZParallelMainZ = vDiagYAxis.IsParallelWith(vMainZAxis);
				double dExtLength;
				// In this fallback, pointJoint is replaced by point moved a full profile width W
				// (brace Y parallel to main Y or Z) or height H along the found direction. For
				// example, with W = 200, pointJoint ends 200 from point.
				if (bZParallelMainY || bZParallelMainZ)
				{
					dExtLength = m_ProfilesData[nDiagIndex].W;
				}
				else
				{
					dExtLength = m_ProfilesData[nDiagIndex].H;
				}

				pointJoint.setFrom(point);
				vectPointPointJoint.Normalize();
				vectPointPointJoint.Multiply(dExtLength);
				pointJoint.Add(vectPointPointJoint);
			}
			vectGussetZAxis = csGussetEnd.ZAxis;
			pointInPlane = csGussetEnd.Origin;
			// The brace mid origin is moved into the gusset plane through the chosen corner, and
			// becomes the base point for all three lengths.
			pointRefGusset.orthoProject(planeGusset);
			IPlane planeBolt = (IPlane)new planeClass();
			IPlane planeWhitmoreNormal = (IPlane)new planeClass();
			planeBolt.CreateFromPointAndNormal(pointInPlane, vectGussetZAxis);
			IVector3d vectJointPoint = pointJoint.Subtract(point);
			planeWhitmoreNormal.CreateFromPointAndNormal(pointJoint, vectJointPoint);

			IPoint3d point1 = new Point3dClass();
			IPoint3d point2 = new Point3dClass();
			point1.setFrom(pointRefGusset);
			vectGussetXAxis.Normalize();
			// The bolt distance is chosen per brace in the same 1 / 2 / other pattern as ddist.
			double dDistBolt = (1 == nDiagIndex) ? fillerData.dDistBoltDiag1 : ((2 == nDiagIndex) ? fillerData.dDistBoltDiag2 : fillerData.dDistBoltDiag3);
			if (dDistBolt != 0)
				vectGussetXAxis.Multiply(dDistBolt);
			point1.Add(vectGussetXAxis);
			point2.setFrom(point1);
			// dL1 is the distance from the base point, shifted by the bolt distance along the
			// gusset X axis, to the bolt plane, measured along that same axis.
			point2.Project(planeBolt, vectGussetXAxis);
			dL1 = point1.DistanceTo(point2);

			//Determine dL2 dL3 :
			IPoint3d point11 = new Point3dClass();
			IPoint3d point22 = new Point3dClass();
			point11.setFrom(pointRefGusset);
			point22.setFrom(pointRefGusset);
			point11.Add(vectGussetXAxis);
			point22.Add(vectGussetXAxis);

			// Two points are placed half the Whitmore width on either side across the gusset. With
			// dWhitmoreLength = 300 they lie at +150 and -150. The last two steps restore a unit
			// vector in the original back direction.
			vectRefGussetBack.Normalize();
			vectRefGussetBack.Multiply(dWhitmoreLength / 2);
			point11.Add(vectRefGussetBack);
			vectRefGussetBack.Normalize();
			vectRefGussetBack.Multiply(-dWhitmoreLength / 2);
			point22.Add(vectRefGussetBack);
			vectRefGussetBack.Multiply(-1);
			vectRefGussetBack.Normalize();

			IPoint3d point33 = new Point3dClass();
			IPoint3d point44 = new Point3dClass();
			point33.setFrom(point11);
			point44.setFrom(point22);

			point33.Project(planeBolt, vectGussetXAxis);
			point44.Project(planeBolt, vectGussetXAxis);
			// Each side point is projected along X onto the bolt plane. The shorter run becomes
			// dL2 and the longer dL3: runs of 120 and 180 give dL2 = 120 and dL3 = 180. p is the
			// side point with the shorter run.
			dL2 = Math.Min(point11.DistanceTo(point33), point22.DistanceTo(point44));
			dL3 = Math.Max(point11.DistanceTo(point33), point22.DistanceTo(point44));
			IPoint3d p = new Point3dClass();
			if (point11.DistanceTo(point33) < point22.DistanceTo(point44))
			{
				p.setFrom(point11);
			}
			else
			{
				p.setFrom(point22);
			}

			IPoint3d pSecond = new Point3dClass();
			pSecond.setFrom(pointRefGusset);
			pSecond.Add(vectGussetXAxis);
			// vect3 points from the centre point at the same X offset out to p. The distance from
			// p to the first body intersection along that line, after SortPoints orders the points
			// by vect3, becomes dLWhitmore.
			IVector3d vect3 = p.Subtract(pSecond);
			ILine3d lineWhitmoreNormal = (ILine3d)new Line3dClass();
			lineWhitmoreNormal.CreateFromVectorAndPoint(p, vect3);
			try
			{
				IPoint3dArray imensections2 = beamDiag.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(lineWhitmoreNormal);
				if (imensections2.Count > 0)
				{
					JointDesignUtils.Utils.SortPoints(ref imensections2, vect3);
					dLWhitmore = p.DistanceTo(imensections2[0]);
				}
			}
			catch (Exception)
			{
				// Fallback when the intersection throws. The two earlier edge points, pointJoint
				// and point, shifted by the same X offset, stand in for the body intersections.
				IPoint3dArray imensections2 = new Point3dArrayClass();
				IPoint3d newpoint0 = new Point3dClass();
				IPoint3d newpoint1 = new Point3dClass();
				newpoint0.setFrom(pointJoint);
				newpoint0.Add(vectGussetXAxis);
				newpoint1.setFrom(point);
				newpoint1.Add(vectGussetXAxis);
				imensections2.Add(newpoint0);
				imensections2.Add(newpoint1);
				JointDesignUtils.Utils.SortPoints(ref imensections2, vect3);
				dLWhitmore = p.DistanceTo(imensections2[0]);
			}

			// The cut coordinate system is read again, because csGussetEnd's axis vectors were
			// scaled and flipped above.
			beamDiag.getCutOuterCS(true, beamMain, -1, out csGussetEnd, out beamGussetEnd, true);//true = cut into axis
			IVector3d directionOfBeamOppositeOfGusset = csGussetEnd.ZAxis;
			directionOfBeamOppositeOfGusset.Multiply(-1);
			directionOfBeamOppositeOfGusset.Normalize();
			IPoint3d pt;
			IPoint3d pt1;
			// pt is the brace end at the joint and pt1 the far end, so vectBeamAxis runs from the
			// joint along the brace.
			if (beamGussetEnd == eBeamEnd.eBeamEndEnd)
			{
				pt = beamDiag.EndPoint;
				pt1 = beamDiag.StartPoint;
			}
			else
			{
				pt1 = beamDiag.EndPoint;
				pt = beamDiag.StartPoint;
			}

			IVector3d vectBeamAxis = pt1.Subtract(pt);
			vectBeamAxis.Normalize();
			IVector3d vtemp;
			// A cross product with a parallel axis would be zero, so the stiffener widths stay 0
			// in that case.
			if (!directionOfBeamOppositeOfGusset.IsParallelWith(vectBeamAxis))
			{
				vtemp = directionOfBeamOppositeOfGusset.CrossProduct(vectBeamAxis);
			}
			else
			{
				return;
			}
			vtemp.Normalize();
			vtemp.CrossProduct(vectBeamAxis).Normalize();
			// vtemp, normal to both the brace axis and the reversed cut Z, is the sorting
			// direction used by the polygon fallback below.
			IVector3d vectNormalFlangesPlane = vtemp.CrossProduct(directionOfBeamOppositeOfGusset);
			vectNormalFlangesPlane.Normalize();
			directionOfBeamOppositeOfGusset.CrossProduct(vectNormalFlangesPlane).Normalize();

			IVector3d normalDirOppositeDiagCs = new Vector3dClass();
			bool bRotatedMainZAxisParallel = false;
			{
				IVector3d vect1 = beamDiag.PhysicalCSMid.ZAxis;
				IVector3d vect2 = beamMain.PhysicalCSMid.YAxis;
				IVector3d vect3Local = beamMain.PhysicalCSMid.ZAxis;
				bRotatedMainZAxisParallel = vect1.IsParallelWith(vect3Local);

				bool bRotatedZAxisParallel = vect1.IsParallelWith(vect2);
				// The sorting normal comes from the top-of-beam coordinate system: its Z axis when
				// the brace Z is parallel to either main-member cross-section axis, otherwise the
				// Y axis of the rotated variant.
				if (bRotatedZAxisParallel || bRotatedMainZAxisParallel)
				{
					getCoordSystemForTopOfBeam(beamGussetEnd, nDiagIndex, out ICS3d coord);
					normalDirOppositeDiagCs.setFrom(coord.ZAxis);
				}
				else
				{
					getCoordSystemForTopOfBeamRotated(beamGussetEnd, nDiagIndex, out ICS3d coord);
					normalDirOppositeDiagCs.setFrom(coord.YAxis);
				}
			}

			try
			{
				// A line through the base point in the thickness direction is intersected with the
				// shortened brace body. The first and last points after sorting by the reversed
				// normal are the two faces.
				IAstModeler modelerWeb = beamDiag.getAstModeler(eBodyContext.eShortening);
				lineRefGusset = (ILine3d)new Line3dClass();
				lineRefGusset.CreateFromVectorAndPoint(pointRefGusset, vectRefGussetThickness);
				IPoint3dArray intersectionCutContour = modelerWeb.intersectWithLine(lineRefGusset);
				normalDirOppositeDiagCs.Multiply(-1);
				if (intersectionCutContour.Count > 0)
				{
					JointDesignUtils.Utils.SortPoints(ref intersectionCutContour, normalDirOppositeDiagCs);
					point = intersectionCutContour[0];
					pointJoint = intersectionCutContour[intersectionCutContour.Count - 1];
					IPoint3d oldPoint = new Point3dClass();
					// For a centred plate, point moves half the face-to-face distance toward
					// pointJoint, ending at the mid-thickness. Faces 10 apart move it by 5.
					if (0 != fillerData.nGussetPlCentered)
					{
						IVector3d connectingVector = point.Subtract(pointJoint);
						double distHalf = point.DistanceTo(pointJoint) / 2;
						connectingVector.Normalize();
						connectingVector.Multiply(-distHalf);
						point.Add(connectingVector);
					}
					// The gusset plane is rebuilt through the main member origin, normal to the
					// cut Z axis, and the start point is projected onto it along X. The result,
					// oldPoint, is the origin both stiffener widths are measured from.
					planeGusset.CreateFromPointAndNormal(beamMain.PhysicalCSMid.Origin, vectGussetZAxis);
					point.Project(planeGusset, vectGussetXAxis);
					oldPoint.setFrom(point);
					IAstModeler modelIntOtherBeam = beamMain.getAstModeler(eBodyContext.eUnNotched);
					lineRefGusset.CreateFromVectorAndPoint(point, vectRefGussetThickness);
					// The same thickness-direction line through oldPoint is intersected with the
					// main member body. The distances from oldPoint to its two sorted extremes are
					// the raw widths on each side.
					intersectionCutContour = modelIntOtherBeam.intersectWithLine(lineRefGusset);
					if (intersectionCutContour.Count > 0)
					{
						point = intersectionCutContour[0];
						pointJoint = intersectionCutContour[intersectionCutContour.Count - 1];
						JointDesignUtils.Utils.SortPoints(ref intersectionCutContour, normalDirOppositeDiagCs);
						point = intersectionCutContour[0];
						pointJoint = intersectionCutContour[intersectionCutContour.Count - 1];
						dStiff1Width = point.DistanceTo(oldPoint);
						dStiff2Width = pointJoint.DistanceTo(oldPoint);
						// Centred plate: half the plate thickness comes off each side. With raw
						// widths 150 and 150 and a 12 plate, both become 144. nStiffener 1 keeps
						// only the first width, 2 keeps only the second, and other values keep
						// both.
						if (0 != fillerData.nGussetPlCentered)
						{
							dStiff1Width -= fillerData.dPlateThickness / 2;
							dStiff2Width -= fillerData.dPlateThickness / 2;

							if (1 == fillerData.nStiffener)
							{
								dStiff2Width = 0;
							}

							else if (2 == fillerData.nStiffener)
							{
								dStiff1Width = 0;
							}
						}
						else
						{
							// Offset plate: only dStiff1Width loses the full plate thickness,
							// unless nStiffener is 2, which zeroes it and keeps dStiff2Width
							// unchanged.
							if (1 == fillerData.nStiffener)
							{
								dStiff2Width = 0;
								dStiff1Width -= fillerData.dPlateThickness;
							}

							else if (2 == fillerData.nStiffener)
							{
								dStiff1Width = 0;
							}
							else
							{
								dStiff1Width -= fillerData.dPlateThickness;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// Fallback when a body intersection throws. The profile polygon gives the brace
				// faces, sorted by vtemp, and the same centring and projection produce oldPoint.
				IAugPolygon3d augpolygDiag = beamDiag.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
				augpolygDiag.TransformBy(beamDiag.getMatSysAsXY2Sys());
				if (beamGussetEnd == eBeamEnd.eEndStart)
					augpolygDiag.TransformBy(beamDiag.PhysicalCSStart.Matrix3d);
				else
					augpolygDiag.TransformBy(beamDiag.PhysicalCSEnd.Matrix3d);
				IPlane planeRefGusset = (IPlane)new planeClass();
				planeRefGusset.CreateFromPointAndNormal(pointRefGusset, vectGussetXAxis);
				lineRefGusset = (ILine3d)new Line3dClass();
				lineRefGusset.CreateFromVectorAndPoint(pointRefGusset, vectRefGussetThickness);
				augpolygDiag.orthoProject(planeRefGusset);
				IPoint3dArray intersectionCutContour = augpolygDiag.IntersectWithCurve((ICurve3d)lineRefGusset);
				if (intersectionCutContour.Count > 0)
				{
					JointDesignUtils.Utils.SortPoints(ref intersectionCutContour, vtemp);
					point = intersectionCutContour[0];
					pointJoint = intersectionCutContour[intersectionCutContour.Count - 1];
					IPoint3d oldPoint = new Point3dClass();
					if (0 != fillerData.nGussetPlCentered)
					{
						IVector3d connectingVector = point.Subtract(pointJoint);
						double distHalf = point.DistanceTo(pointJoint) / 2;
						connectingVector.Normalize();
						connectingVector.Multiply(-distHalf);
						point.Add(connectingVector);
					}
					planeGusset.CreateFromPointAndNormal(beamMain.PhysicalCSMid.Origin, vectGussetZAxis);
					point.Project(planeGusset, vectGussetXAxis);
					oldPoint.setFrom(point);
					IPoint3d pointOfOriginOtherBeam = beamMain.PhysicalCSMid.Origin;
					IVector3d RefAxisY = beamDiag.PhysicalCSMid.YAxis;
					IVector3d RefAxisZ = beamDiag.PhysicalCSMid.ZAxis;
					IVector3d RefAxisMainY = beamMain.PhysicalCSMid.YAxis;
					IVector3d RefAxisMainZ = beamMain.PhysicalCSMid.ZAxis;
					bool rAxisYParallelRAxisMainY = RefAxisMainY.IsParallelWith(RefAxisY);
					bool rAxisYParallelRAxisMainZ = RefAxisMainY.IsParallelWith(RefAxisZ);
					double extlength;
					// Without the main body, its faces are taken as half the main profile W on
					// each side of its origin, or half H when the main Y axis is parallel to
					// neither brace axis. The origin is projected onto a plane through oldPoint
					// normal to the main X axis.
					if (rAxisYParallelRAxisMainY || rAxisYParallelRAxisMainZ)
					{
						extlength = m_ProfilesData[0].W;
					}
					else
					{
						extlength = m_ProfilesData[0].H;
					}
					IPoint3d point1new = new Point3dClass();
					IPoint3d point2new = new Point3dClass();
					IPlane planeJointnew = (IPlane)new planeClass();
					planeJointnew.CreateFromPointAndNormal(point, beamMain.PhysicalCSMid.XAxis);
					pointOfOriginOtherBeam.orthoProject(planeJointnew);
					point1new.setFrom(pointOfOriginOtherBeam);
					point2new.setFrom(pointOfOriginOtherBeam);
					vectRefGussetThickness.Normalize();
					vectRefGussetThickness.Multiply(extlength / 2);
					point1new.Add(vectRefGussetThickness);
					vectRefGussetThickness.Multiply(-1);
					point2new.Add(vectRefGussetThickness);
					IPoint3dArray pointsOFIntersectionContur = new Point3dArrayClass();
					pointsOFIntersectionContur.Add(point2new);
					pointsOFIntersectionContur.Add(point1new);
					vectRefGussetThickness.Multiply(-1);
					point = pointsOFIntersectionContur[0];
					pointJoint = pointsOFIntersectionContur[1];
					// The two synthetic face points are ordered by vtemp. The stiffener rules
					// below match those of the intersection path.
					JointDesignUtils.Utils.SortPoints(ref pointsOFIntersectionContur, vtemp);
					point = pointsOFIntersectionContur[0];
					pointJoint = pointsOFIntersectionContur[1];
					dStiff1Width = point.DistanceTo(oldPoint);
					dStiff2Width = pointJoint.DistanceTo(oldPoint);
					if (0 != fillerData.nGussetPlCentered)
					{
						dStiff1Width -= fillerData.dPlateThickness / 2;
						dStiff2Width -= fillerData.dPlateThickness / 2;
						if (1 == fillerData.nStiffener)
						{
							dStiff2Width = 0;
						}

						else if (2 == fillerData.nStiffener)
						{
							dStiff1Width = 0;
						}
					}
					else
					{
						if (1 == fillerData.nStiffener)
						{
							dStiff2Width = 0;
							dStiff1Width -= fillerData.dPlateThickness;
						}

						else if (2 == fillerData.nStiffener)
						{
							dStiff1Width = 0;
						}

						else
						{
							dStiff1Width -= fillerData.dPlateThickness;
						}
					}
				}
			}
		}// Compute Gusset Buckling Lengths;

		/// <summary>
		/// Returns OK or CHECK for the weld between the gusset and brace nDiagIndex under the
		/// torsor at nTorsorsIndex. It writes a chapter to Report and, for index 0 only, appends
		/// the weld thickness to m_WeldsThickness.
		/// </summary>
		AstSTEELAUTOMATIONLib.eJointStatus checkWeldAtBrace(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nDiagIndex)
		{
			eJointStatus status = eJointStatus.eJointStatus_OK;
			bool bRotated = false;
			// Rotation of the main member relative to the brace decides below whether the brace
			// web or flange thickness is the base metal.
			JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)(m_joint.InputObjects))[nDiagIndex], (IBeam)((IAstObjectsArr)(m_joint.InputObjects))[0], out bRotated, true);

			double dThickness, dLength;
			if (1 == nDiagIndex)
			{
				dThickness = fillerData.dDiagGussetWeldTh1;
				dLength = fillerData.dWeldLength1;
			}
			else if (2 == nDiagIndex)
			{
				dThickness = fillerData.dDiagGussetWeldTh2;
				dLength = fillerData.dWeldLength2;
			}
			else
			{
				dThickness = fillerData.dDiagGussetWeldTh3;
				dLength = fillerData.dWeldLength3;
			}

			// With a bolt pattern that has both rows and columns, the weld length is the sum of
			// the intermediate row distances. Rows of 75 and 75 give 150.
			if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
			{
				dLength = 0;
				for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
				{
					dLength += BoltPattern.IntermedDistRows[i];
				}
			}

			int n, nFilletWeld;
			n = 1;
			nFilletWeld = -1;
			// Only the first created object whose role is named "Weld" is inspected. Any
			// IsCombiWelding result other than -1 sets n to 2, and no such object leaves n at 1.
			for (int i = 0, iCount = (int)((IAstObjectsArr)(m_joint.CreatedObjects)).Count; i < iCount; i++)
			{
				if (((IAstObjectsArr)(m_joint.CreatedObjects))[i].RoleObject.Name.ToString() == "Weld")
				{
					nFilletWeld = ((IWeld)((IAstObjectsArr)(m_joint.CreatedObjects))[i]).IsCombiWelding();
					break;
				}
			}
			if (nFilletWeld != -1)
				n = 2;

			// Base metals for the check: the gusset plate (index 0) and the brace web or flange
			// (index 1), each with its own ultimate strength Fu.
			double[] dMaterialThickness = new double[2];
			double[] dMaterialFu = new double[2];
			dMaterialThickness[0] = fillerData.dPlateThickness;
			dMaterialThickness[1] = bRotated == true ? m_ProfilesData[nDiagIndex].tw : m_ProfilesData[nDiagIndex].tf;
			dMaterialFu[0] = m_PlateMaterial.Fu;
			dMaterialFu[1] = m_ProfilesData[nDiagIndex].Material.Fu;

			if (1 == nDiagIndex)
				Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);
			else if (2 == nDiagIndex)
				Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);
			else
				Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld3"]);

			WeldStrengthCheck WeldChecker = new WeldStrengthCheck(NAJoints.TripleGusset,
																 new UnitsManager(m_joint.Units),
																 Report,
																 m_NAStandard,
																 m_DesignSystem,
																 dLength,
																 dThickness,
																 m_dfFEXX,
																 n,
																 dMaterialThickness,
																 dMaterialFu,
																 false
																 );
			// A value of 2 in nGussetPlCentered doubles the identical connected objects in the
			// check. Any other value counts one.
			WeldChecker.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
			// The weld joins one brace, a member with a force of its own.
			WeldChecker.NumberOfIdenticalConnObjsAdditional = 1;
			WeldChecker.WeldThicknessAdditional = dThickness;
			WeldChecker.WeldLengthAdditional = dLength;

			// The sign of the force value for this brace is dropped, so positive and negative
			// values are checked alike. Any state other than CheckState.OK yields CHECK.
			if (1 == nDiagIndex)
				status = WeldChecker.Check(Math.Abs(m_dfP1[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			else if (2 == nDiagIndex)
				status = WeldChecker.Check(Math.Abs(m_dfP2[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
			else
				status = WeldChecker.Check(Math.Abs(m_dfP3[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

			// Recording only on the first torsor keeps one entry per weld however many load cases
			// are checked.
			if (nTorsorsIndex == 0)
			{
				if (nDiagIndex == 1)
				{
					m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_GussetBraceWeld1"], Thickness = dThickness });
				}
				else if (nDiagIndex == 2)
				{
					m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_GussetBraceWeld2"], Thickness = dThickness });
				}
				else
				{
					m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_GussetBraceWeld3"], Thickness = dThickness });
				}
			}
			return status;
		}// Check Gusset Welds At Brace;

		/// <summary>
		/// Returns OK/CHECK for the gusset weld to the main member (input object 0). Size, length
		/// and base metal change when the end plate option is on, and the H, V and M values at
		/// nTorsorsIndex are used.
		/// </summary>
		AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnColumn(JointFillerData fillerData, JointDesignReport Report, int nTorsorsIndex)
		{
			double dThickness = fillerData.dPlateThickness;
			double dLength = m_dGussetLengthAtColumn;
			double dThroatSize = fillerData.dBeamGussetWeldTh;
			// With the end plate created, its thickness replaces the gusset plate's. Layout 1 uses
			// the plate height, and layout 2 adds both offsets to the gusset length: 400 + 25 + 25
			// = 450. Other layouts keep the gusset length.
			if (fillerData.nCreateEndPlatePg9 == 1)
			{
				dThickness = fillerData.dThicknessPg9;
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
			// Object 0 is checked for rotation against object 1, deciding whether the main
			// member's flange or web thickness is the base metal.
			JointDesignUtils.Utils.isMainBeamRotated(((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]), ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]), out bRotated, true);
			double dMaterialThickness;
			if (bRotated == false)
				dMaterialThickness = m_ProfilesData[0].tf;
			else
				dMaterialThickness = m_ProfilesData[0].tw;

			// Two base metals are passed in: the plate (gusset or end plate) and the main member.
			int n = 2;
			double[] dMaterialThickness1 = new double[2];
			double[] dMaterialFu1 = new double[2];
			dMaterialThickness1[0] = dThickness;
			dMaterialThickness1[1] = dMaterialThickness;
			dMaterialFu1[0] = m_PlateMaterial.Fu;
			dMaterialFu1[1] = m_ProfilesData[0].Material.Fu;
			WeldStrengthCheck WeldChecker = new WeldStrengthCheck(NAJoints.TripleGusset,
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
			// All three checks always run, because | does not short-circuit. Their OK/CHECK values
			// are combined with a bitwise OR of the enum values.
			eJointStatus res = (WeldChecker.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
							  (WeldChecker.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
							  (WeldChecker.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

			// The recorded thickness is dBeamGussetWeldTh, not the plate thickness, and as in the
			// brace check it is recorded only on the first torsor.
			if (nTorsorsIndex == 0)
			{
				m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], Thickness = dThroatSize });
			}
			return res;
		}// Check Gusset Weld on Column;
	}//class
}//NameSpace
