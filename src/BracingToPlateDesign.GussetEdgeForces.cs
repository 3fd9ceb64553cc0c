/*
 * Sizes a gusset plate from the joint geometry, then splits each load case's brace force into
 * vertical, horizontal and moment parts at the gusset's two edges. m_joint.InputObjects supplies
 * the parts: index 0 is cast to the beam held as braceLeft, index 2 to the main beam, and index 1
 * is either a plate or a beam. Line intersections with the part bodies give half depths and a set
 * of reference planes. If an intersection call throws, profile sizes or reference axes are used
 * instead. The gusset size is stored in m_dGussetHeight and m_dGussetWidth, and the forces come
 * back in six arrays, one entry per case.
 */
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Point3dArrayClass = DSCGEOMCOMLib.Point3dArrayClass;


namespace NAJointDesign
{
	public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
	{				
	
		/// <summary>
		/// The four geometric terms feed the closing equations: dBraceHeight, dGirderLength, and
		/// half the gusset width and height. Each load case is then scaled by the absolute value of
		/// m_dfP[i], so m_dfP must have at least m_sCaseName.Length entries.
		/// </summary>
		private void ComputeGussetEdgeForce(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double[] Vc, out double[] Hc, out double[] Vb, out double[] Hb, out double[] Mc, out double[] Mb)
		{
			// There is one slot per load case, and all six arrays have the same length.
			Vc = new double[m_sCaseName.Length];
			Vb = new double[m_sCaseName.Length];
			Hc = new double[m_sCaseName.Length];
			Hb = new double[m_sCaseName.Length];
			Mc = new double[m_sCaseName.Length];
			Mb = new double[m_sCaseName.Length];

			double dBraceHeight = 0;
			double dGirderLength = 0;
			IBeam braceLeft = (IBeam)m_joint.InputObjects[0];
			IBeam mainbeam = (IBeam)m_joint.InputObjects[2];
			IPoint3d originMainBeam = mainbeam.PhysicalCSMid.Origin;
			IVector3d mainBeamYAxis = mainbeam.PhysicalCSMid.XAxis;
			ICS3d csResult;
			eBeamEnd endSegment;
			// The cut coordinate system of the main beam against braceLeft gives the cut axis (its
			// Z axis) and origin that plane2 and the depth probe use; endSegment reports which
			// main-beam end was cut.
			mainbeam.getCutOuterCS(true, braceLeft, -1, out csResult, out endSegment, true);
			IVector3d yAxisCutCS = csResult.ZAxis;			
			IPoint3d originBraceCutCS = csResult.Origin;
			ILine3d line = (ILine3d)new Line3dClass();
			line.CreateFromVectorAndPoint(originBraceCutCS, yAxisCutCS);
			IPlane plane1, plane2, plane3;
			IVector3d yAxis;
			IPoint3d point;
			try
			{
				IAstModeler modeler = braceLeft.getAstModeler(eBodyContext.eUnNotched);
				IPoint3dArray points = modeler.intersectWithLine(line);
				if (points.Count > 0)
				{
					// The depth comes from half the distance between the first and last points
					// where the cut axis pierces the body; if the line misses the body, half the
					// profile height is used.
					dBraceHeight = points[0].DistanceTo(points[points.Count - 1])/2;
				}
				else
				{
					dBraceHeight = braceLeft.getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2;
				}
			}
			catch (Exception exception)
			{
				// When the intersection throws, the rotation check decides whether the profile
				// height or the flange width faces the cut, and half of that one is used.
				bool res;
				Utils.isMainBeamRotated(braceLeft, mainbeam, out res, true);
				if (!res)
				{
					dBraceHeight = braceLeft.getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2;
				}
				else
				{
					dBraceHeight = braceLeft.getProfType().getGeometricalData(eProfCommonData.kWidth) / 2;
				}
			}
			// At the end segment the main-beam axis is reversed, so every later shift or
			// projection along it points toward the joint.
			if (endSegment == eBeamEnd.eBeamEndEnd)
			{
				mainBeamYAxis.Multiply(-1);
			}
			plane1 = (IPlane)new planeClass();
			if (fillerData.nCutBackLayout==0)
			{
				// In layout 0, plane1 passes through the main-beam corner edge nearest to the
				// cut-back plane, which is the cut origin moved dCutBack against the cut axis.
				IPoint3d Origin = csResult.Origin;
				IPlane plane = (IPlane)new planeClass();
				yAxisCutCS.Normalize();
				yAxisCutCS.Multiply(-fillerData.dCutBack);
				Origin.Add(yAxisCutCS);
				// After the shift, the axis is turned back and made unit length again, because the
				// cut-back plane below uses it as its normal.
				yAxisCutCS.Multiply(-1);
				yAxisCutCS.Normalize();
				plane.CreateFromPointAndNormal(braceLeft.PhysicalCSMid.Origin, mainBeamYAxis);
				IPoint3d points1, points2, points3, points4;
				IVector3d vec;
				// The four corner reference axes (back and front, top and bottom) are first
				// dropped onto the plane through the brace centre, normal to the main-beam axis;
				// only after that is the plane variable rebuilt as the cut-back plane.
				mainbeam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out points1, out vec);
				mainbeam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out points2, out vec);
				mainbeam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out points3, out vec);
				mainbeam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out points4, out vec);
				points1.orthoProject(plane);
				points2.orthoProject(plane);
				points3.orthoProject(plane);
				points4.orthoProject(plane);
				plane.CreateFromPointAndNormal(Origin, yAxisCutCS);
				IPoint3d project1 = (IPoint3d)new Point3dClass();
				IPoint3d project2 = (IPoint3d)new Point3dClass();
				IPoint3d project3 = (IPoint3d)new Point3dClass();
				IPoint3d project4 = (IPoint3d)new Point3dClass();
				project1.setFrom(points1);
				project1.Project(plane, mainBeamYAxis);
				project2.setFrom(points2);
				project2.Project(plane, mainBeamYAxis);
				project3.setFrom(points3);
				project3.Project(plane, mainBeamYAxis);
				project4.setFrom(points4);
				project4.Project(plane, mainBeamYAxis);
				// Each corner is moved along the main-beam axis onto the cut-back plane, and the
				// corner that moves least becomes the plane1 origin. For example, travels of 40,
				// 12, 55 and 30 pick the second corner.
				double min = double.MaxValue;
				double length = points1.DistanceTo(project1);
				if (min > length)
				{
					min = length;
					Origin = project1;
				}
				length = points2.DistanceTo(project2);
				if (min > length)
				{
					min = length;
					Origin = project2;
				}
				length = points3.DistanceTo(project3);
				if (min > length)
				{
					min = length;
					Origin = project3;
				}
				length = points4.DistanceTo(project4);
				if (min > length)
				{
					min = length;
					Origin = project4;
				}
				plane1.CreateFromPointAndNormal(Origin, mainBeamYAxis);
			}
			else
			{				
				// In the other layout, the main-beam system origin is projected along the
				// main-beam axis onto the plane through the brace centre, then shifted dCutBack
				// along that axis; the axis is made unit length again so it can serve as plane1's
				// normal.
				IPoint3d origin = mainbeam.getSysCSMid().Origin;

				IPlane plane = (IPlane)new planeClass();
				plane.CreateFromPointAndNormal(braceLeft.PhysicalCSMid.Origin, yAxisCutCS);
				origin.Project(plane, mainBeamYAxis);
				mainBeamYAxis.Normalize();
				mainBeamYAxis.Multiply(fillerData.dCutBack);
				origin.Add(mainBeamYAxis);
				mainBeamYAxis.Normalize();
				plane1.CreateFromPointAndNormal(origin, mainBeamYAxis);
			}
			

			// The cut axis and origin are read again from csResult because yAxisCutCS was scaled
			// and normalized in the layout-0 branch; plane2, the face plane at the cut, uses them.
			yAxisCutCS = csResult.ZAxis;
			originBraceCutCS = csResult.Origin;
			
			originMainBeam.orthoProject(plane1);
			plane2 = (IPlane)new planeClass();
			plane3 = (IPlane)new planeClass();
			plane2.CreateFromPointAndNormal(originBraceCutCS, yAxisCutCS);
			// For a plate at index 1, the eccentricity is half its thickness, and point becomes
			// the plate face nearest the main-beam origin.
			if (m_joint.InputObjects[1].IsKindOf(eClassType.kPlateClassType))
			{
				IPlate plateLeft = (IPlate)m_joint.InputObjects[1];
				IAugPolygon3d bottomPolygon = plateLeft.getBaseContour();
				dGirderLength = ((IPlate)m_joint.InputObjects[1]).Thickness / 2;
				yAxis = bottomPolygon.Normal();
				point = plateLeft.CenterPoint;
				line = (ILine3d)new Line3dClass();
				line.CreateFromVectorAndPoint(point, yAxis);
				try
				{
					IPoint3dArray points = plateLeft.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
					Utils.SortPoints(ref points, yAxis);
					if (points.Count > 0)
					{
						IPoint3d p0 = points[0];
						IPoint3d p1 = points[points.Count - 1];
						// plane1 is rebuilt here through the projected main-beam origin, normal to
						// the plate, so that the two plate faces can be compared by their distance
						// to it.
						plane1.CreateFromPointAndNormal(originMainBeam, yAxis);
						IPoint3d point1 = (IPoint3d)new Point3dClass();
						IPoint3d point2 = (IPoint3d)new Point3dClass();
						point1.setFrom(p0);
						point2.setFrom(p1);
						point1.orthoProject(plane1);
						point2.orthoProject(plane1);
						double d1 = p0.DistanceTo(point1);
						double d2 = p1.DistanceTo(point2);
						if (d1 < d2)
						{
							point.setFrom(p0);
						}
						else
						{
							point.setFrom(p1);
						}
					}
				}
				catch (Exception exception)
				{
					// If the body intersection throws, the two faces are built directly as the
					// centre point moved half the thickness each way along the normal. The normal
					// is restored to its sign afterwards, since plane3 is built from it.
					IPoint3dArray points = (IPoint3dArray)new Point3dArrayClass();
					IPoint3d pointUpper = plateLeft.CenterPoint;
					IPoint3d pointLower = plateLeft.CenterPoint;

					yAxis.Normalize();
					yAxis.Multiply(plateLeft.Thickness/2);
					pointUpper.Add(yAxis);
					yAxis.Multiply(-1);
					pointLower.Add(yAxis);
					yAxis.Multiply(-1);
					points.Add(pointUpper);
					points.Add(pointLower);
					Utils.SortPoints(ref points, yAxis);
					if (points.Count > 0)
					{
						IPoint3d p0 = points[0];
						IPoint3d p1 = points[points.Count - 1];
						plane1.CreateFromPointAndNormal(originMainBeam, yAxis);
						IPoint3d point1 = (IPoint3d)new Point3dClass();
						IPoint3d point2 = (IPoint3d)new Point3dClass();
						point1.setFrom(p0);
						point2.setFrom(p1);
						point1.orthoProject(plane1);
						point2.orthoProject(plane1);
						double d1 = p0.DistanceTo(point1);
						double d2 = p1.DistanceTo(point2);
						if (d1 < d2)
						{
							point.setFrom(p0);
						}
						else
						{
							point.setFrom(p1);
						}
					}
				}
				
			}
			else
			{
				// For a beam at index 1, its own cut coordinate system gives the face point and
				// normal, and its depth is measured the same way as the brace depth.
				mainbeam.getCutOuterCS(true, (IBeam)m_joint.InputObjects[1], -1, out csResult, out endSegment, true);
				point = csResult.Origin;
				yAxis = csResult.ZAxis;
				try
				{
					ILine3d l1 = (ILine3d)new Line3dClass();
					l1.CreateFromVectorAndPoint(point, yAxis);
					IPoint3dArray concurPoints = ((IBeam)m_joint.InputObjects[1]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(l1);
					if (concurPoints.Count>0)
					{
						// Half the distance between the first and last points where the cut axis
						// pierces the girder body is used as the girder eccentricity.
						dGirderLength = concurPoints[0].DistanceTo(concurPoints[concurPoints.Count - 1]) / 2;
					}
					else
					{
						dGirderLength = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2;
					}
				}
				catch (Exception exception)
				{
					bool res;
					Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[1], braceLeft, out res, true);
					if (!res)
					{
						dGirderLength = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2;
					}
					else
					{
						dGirderLength = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kWidth) / 2;
					}
				}
			}
			// plane3 is the face of the index-1 member that the gusset bears on, and proj31 is the
			// main-beam origin dropped onto both face planes. It is the common corner from which
			// height, width and p3d are measured.
			plane3.CreateFromPointAndNormal(point, yAxis);
			double p3d = 0;
			IPoint3d proj31 = (IPoint3d)new Point3dClass();
			proj31.setFrom(originMainBeam);
			proj31.orthoProject(plane2);//Project對板厚投影
			proj31.orthoProject(plane3);//Project對板厚投影
			if (m_joint.InputObjects[1].IsKindOf(eClassType.kPlateClassType))
			{
				IPoint3d point1 = (IPoint3d)new Point3dClass();
				IPoint3d point2 = (IPoint3d)new Point3dClass();
				// For a plate, the mid-thickness point is found by moving the lower-face
				// projection half the thickness toward the upper face. The probe line then runs
				// from there along the cut axis flattened into plane3.
				IPlate platelt = (IPlate)m_joint.InputObjects[1];
				IPlane plane4, plane5;
				platelt.getUpperAndLowerPlane(out plane4, out plane5);
				point1.setFrom(proj31);
				point2.setFrom(proj31);
				point1.orthoProject(plane4);
				point2.orthoProject(plane5);
				IVector3d vec1 = point1.Subtract(point2);
				vec1.Normalize();
				vec1.Multiply(platelt.Thickness / 2);
				point2.Add(vec1);
				vec1.setFrom(yAxisCutCS);
				vec1.Project(plane3);
				line = (ILine3d)new Line3dClass();
				try
				{
					line.CreateFromVectorAndPoint(point2, vec1);
					IPoint3dArray concurPoints = platelt.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
					Utils.SortPoints(ref concurPoints, yAxis);
					if (concurPoints.Count > 0)
					{
						// Only the last point along the cut axis counts, so the earlier sort along
						// the plate normal has no effect on the choice; p3d is its distance in
						// plane3 from proj31. If nothing is hit, p3d stays 0.
						Utils.SortPoints(ref concurPoints, yAxisCutCS);
						IPoint3d mainbeampoint = concurPoints[concurPoints.Count - 1];
						mainbeampoint.orthoProject(plane3);
						proj31.orthoProject(plane3);
						p3d = mainbeampoint.DistanceTo(proj31);
					}
				}
				catch (Exception exception)
				{
					// In the fallback, the plate outline is flattened onto plane3 and intersected
					// with a line from the face point, instead of using the solid body.
					line.CreateFromVectorAndPoint(point, vec1);
					IAugPolygon3d outerAugPolygon = platelt.getOuterAugPolygon();
					outerAugPolygon.orthoProject(plane3);
					IPoint3dArray concurPoints = outerAugPolygon.IntersectWithCurve((ICurve3d)line);
					
					if (concurPoints.Count > 0)
					{
						Utils.SortPoints(ref concurPoints, yAxisCutCS);
						IPoint3d mainbeampoint = concurPoints[concurPoints.Count - 1];
						mainbeampoint.orthoProject(plane3);
						proj31.orthoProject(plane3);
						p3d = mainbeampoint.DistanceTo(proj31);
					}
				}
			}
			else
			{
				IPoint3d point1 = (IPoint3d)new Point3dClass();
				IPoint3d point2 = (IPoint3d)new Point3dClass();
				ILine3d l5 = (ILine3d)new Line3dClass();
				// For a beam, a first probe along the face normal gives its thickness at proj31.
				// The midpoint of that span then starts a second probe along the flattened cut
				// axis.
				l5.CreateFromVectorAndPoint(proj31, yAxis);
				try
				{
					IAstModeler AstModeler = ((IBeam)m_joint.InputObjects[1]).getAstModeler(eBodyContext.eUnNotched);
					IPoint3dArray concurPoints = AstModeler.intersectWithLine(l5);
					if (concurPoints.Count > 0)
					{
						point1.setFrom(concurPoints[0]);
						point2.setFrom(concurPoints[concurPoints.Count - 1]);
						double p31Po31 = point1.DistanceTo(point2);
						IVector3d v0 = point1.Subtract(point2);
						v0.Normalize();
						v0.Multiply(p31Po31 / 2);//換向後進行Projection對中心線
						point2.Add(v0);
						v0.setFrom(yAxisCutCS);
						v0.Project(plane3);
						l5 = (ILine3d)new Line3dClass();
						l5.CreateFromVectorAndPoint(point2, v0);
						concurPoints = AstModeler.intersectWithLine(l5);
						Utils.SortPoints(ref concurPoints, yAxis);
						if (concurPoints.Count > 0)
						{
							Utils.SortPoints(ref concurPoints, yAxisCutCS);
							point1 = concurPoints[concurPoints.Count - 1];
							point1.orthoProject(plane3);
							proj31.orthoProject(plane3);
							p3d = point1.DistanceTo(proj31);
						}
					}
				}
				catch (Exception exception)
				{
					// If the beam probe throws, the beam's system start and end origins stand in,
					// and the one farthest along the cut axis is taken.
					IBeam beam = (IBeam)m_joint.InputObjects[1];
					IPoint3dArray points = (IPoint3dArray)new Point3dArrayClass();
					points.Add(beam.getSysCSStart().Origin);
					points.Add(beam.getSysCSEnd().Origin);
					Utils.SortPoints(ref points, yAxisCutCS);
					point1 = points[points.Count - 1];
					point1.orthoProject(plane3);
					proj31.orthoProject(plane3);
					p3d = point1.DistanceTo(proj31);
				}
			}
			double gussetHeight = 0.0;
			double gussetWidth = 0.0;

			// Distance layout 0 takes the gusset size straight from the filler data. Width is
			// either dLowerWidth or p3d, each with dProjection added. Height is dHeight less
			// dOffsetFromPlateBeam.
			if (fillerData.nDistanceLayout == 0)
			{
				gussetHeight = fillerData.dHeight - fillerData.dOffsetFromPlateBeam;
				if (fillerData.nAlignedToBasePlate==0)
				{
					gussetWidth = fillerData.dLowerWidth + fillerData.dProjection;
				}
				else
				{
					gussetWidth = p3d + fillerData.dProjection - fillerData.dOffsetFromPlateBeam;
				}				
			}
			else
			{
				// Other layouts measure the gusset against the main-beam body. The rotation check
				// chooses which local axis is the probe direction (vec) and which is the normal of
				// the flattening plane (vec2).
				IBeam structure1 = (IBeam)m_joint.InputObjects[2];
				IBeam structure2 = (IBeam)m_joint.InputObjects[0];
				bool Ref;
				Utils.isMainBeamRotated(structure1, structure2, out Ref, true);
				IVector3d vec;
				IVector3d vec2;
				if (!Ref)
				{
					vec = structure1.PhysicalCSMid.ZAxis;
					vec2 = structure1.PhysicalCSMid.YAxis;
				}
				else
				{
					vec = structure1.PhysicalCSMid.YAxis;
					vec2 = structure1.PhysicalCSMid.ZAxis;
				}
				// The probe sits a distance breadth along the main beam. That is the weld length,
				// unless both bolt counts are non-zero, in which case it is the sum of the
				// intermediate row spacings, e.g. rows of 70 and 70 give 140.
				double breadth = fillerData.dWeldLengthDiagonalGusset;
				if (BoltPattern.nv!=0&&BoltPattern.nh!=0)
				{
					breadth = 0.0;
					for (int j = 0; j < BoltPattern.IntermedDistRows.Length; j++)
					{
						breadth = BoltPattern.IntermedDistRows[j]+breadth;
					}
				}
				mainBeamYAxis.Normalize();
				mainBeamYAxis.Multiply(breadth);
				originMainBeam.Add(mainBeamYAxis);
				line.CreateFromVectorAndPoint(originMainBeam, vec);

				try
				{
					IPoint3dArray concurPoints = structure1.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
					if (concurPoints.Count > 0)
					{
						IVector3d vec4;
						IPoint3d concurPoint1 = concurPoints[0];
						
						IPoint3d concurPoint2 = concurPoints[concurPoints.Count - 1];
						IPoint3d point3 = (IPoint3d)new Point3dClass();
						IPoint3d point4 = (IPoint3d)new Point3dClass();
						point3.setFrom(concurPoint1);
						point4.setFrom(concurPoint2);
						point3.orthoProject(plane2);
						point4.orthoProject(plane2);
						IPoint3d cpOnPlate1;
						IPoint3d cpOnPlate2;
						// Of the two points where the probe pierces the main beam, the one nearer
						// the cut face plane2 becomes cpOnPlate1, the height end. vec4 points from
						// it to the other, the width end.
						if (concurPoint1.DistanceTo(point3) < concurPoint2.DistanceTo(point4))
						{
							cpOnPlate1 = concurPoint1;
							cpOnPlate2 = concurPoint2;
							vec4 = concurPoint2.Subtract(concurPoint1);
						}
						else
						{
							cpOnPlate1 = concurPoint2;
							cpOnPlate2 = concurPoint1;
							vec4 = concurPoint1.Subtract(concurPoint2);
						}
						// Projections at or below 1e-6 count as zero. A positive dProjection1
						// pushes cpOnPlate1 outward, and the vector is turned back afterwards so
						// that dProjection2 pushes cpOnPlate2 outward too.
						if (fillerData.dProjection1 > 0.000001)
						{
							vec4.Normalize();
							vec4.Multiply(-fillerData.dProjection1);
							cpOnPlate1.Add(vec4);
							vec4.Multiply(-1);
						}
						if (fillerData.dProjection2 > 0.000001)
						{
							vec4.Normalize();
							vec4.Multiply(fillerData.dProjection2);
							cpOnPlate2.Add(vec4);
						}						
						// Both ends are flattened into the plane through proj31 normal to vec2, so
						// that height and width are measured in the gusset's plane.
						IPlane plane6 = (IPlane)new planeClass();
						plane6.CreateFromPointAndNormal(proj31, vec2);
						cpOnPlate2.orthoProject(plane6);
						cpOnPlate1.orthoProject(plane6);
						// Shape 0 drops the end square onto the face, and shape 1 slides it along
						// the main-beam axis. Any other value falls back to the entered dHeight;
						// dOffsetFromPlateBeam is subtracted in every case.
						if (fillerData.nShapeAtmainBeam==0)
						{
							cpOnPlate1.orthoProject(plane2);
							gussetHeight = cpOnPlate1.DistanceTo(proj31) - fillerData.dOffsetFromPlateBeam;
						}
						else if (fillerData.nShapeAtmainBeam == 1)
						{
							cpOnPlate1.Project(plane2, mainBeamYAxis);
							gussetHeight = cpOnPlate1.DistanceTo(proj31) - fillerData.dOffsetFromPlateBeam;
						}
						else
						{
							gussetHeight = fillerData.dHeight - fillerData.dOffsetFromPlateBeam;
						}
						// Width follows the same three shape options against plane3, with
						// dProjection added in every case. If the probe hits nothing, both sizes
						// stay 0.
						if (fillerData.nShapeAtBeamPlate == 0)
						{
							cpOnPlate2.orthoProject(plane3);
							gussetWidth = cpOnPlate2.DistanceTo(proj31) + fillerData.dProjection;
						}
						else if (fillerData.nShapeAtBeamPlate == 1)
						{
							cpOnPlate2.Project(plane3, mainBeamYAxis);
							gussetWidth = cpOnPlate2.DistanceTo(proj31) + fillerData.dProjection;
						}
						else
						{
							gussetWidth = fillerData.dLowerWidth + fillerData.dProjection;
						}
					}
				}
				catch (Exception exception)
				{					
					// If the probe throws, web-end and start or end reference axis points replace
					// the body hits; which end is used depends on the rotation check. They are
					// flattened onto a plane across the main beam and onto the vec2 plane before
					// the same selection runs.
					IPlane plane6 = (IPlane)new planeClass();
					plane6.CreateFromPointAndNormal(originMainBeam, structure1.PhysicalCSMid.XAxis);
					
					IPoint3d concurPoint1;
					IPoint3d concurPoint2;
					IVector3d vec4;
					IVector3d vec5;
					IVector3d vec6;
					bool Ref2;
					Utils.isMainBeamRotated(structure1, structure2, out Ref2, true);
					if (Ref2)
					{
						structure1.getRefAxisWCS(eProfRefAxis.ePRAD_WEB_END, out concurPoint1, out vec4);
						structure1.getRefAxisWCS(eProfRefAxis.ePRAD_END, out concurPoint2, out vec5);
					}
					else
					{
						structure1.getRefAxisWCS(eProfRefAxis.ePRAD_WEB_END, out concurPoint1, out vec4);
						structure1.getRefAxisWCS(eProfRefAxis.ePRAD_START, out concurPoint2, out vec5);
					}
					concurPoint1.orthoProject(plane6);
					concurPoint2.orthoProject(plane6);
					IPlane plane7 = (IPlane)new planeClass();
					plane7.CreateFromPointAndNormal(originMainBeam, vec2);
					concurPoint1.orthoProject(plane7);
					concurPoint2.orthoProject(plane7);
					IPoint3d point3 = (IPoint3d)new Point3dClass();
					IPoint3d point4 = (IPoint3d)new Point3dClass();
					point3.setFrom(concurPoint1);
					point4.setFrom(concurPoint2);
					point3.orthoProject(plane2);
					point4.orthoProject(plane2);
					IPoint3d cpOnPlate1;
					IPoint3d cpOnPlate2;
					if (concurPoint1.DistanceTo(point3) < concurPoint2.DistanceTo(point4))
					{
						cpOnPlate1 = concurPoint1;
						cpOnPlate2 = concurPoint2;
						vec6 = concurPoint2.Subtract(concurPoint1);
					}
					else
					{
						cpOnPlate1 = concurPoint2;
						cpOnPlate2 = concurPoint1;
						vec6 = concurPoint1.Subtract(concurPoint2);
					}
					if (fillerData.dProjection1 > 0.000001)
					{
						vec6.Normalize();
						vec6.Multiply(-fillerData.dProjection1);
						cpOnPlate1.Add(vec6);
						vec6.Multiply(-1);
					}
					if (fillerData.dProjection2 > 0.000001)
					{
						vec6.Normalize();
						vec6.Multiply(fillerData.dProjection2);
						cpOnPlate2.Add(vec6);
					}
					IPlane plane8 = (IPlane)new planeClass();
					plane8.CreateFromPointAndNormal(proj31, vec2);
					cpOnPlate2.orthoProject(plane8);
					cpOnPlate1.orthoProject(plane8);
					if (fillerData.nShapeAtmainBeam == 0)
					{
						cpOnPlate1.orthoProject(plane2);
						gussetHeight = cpOnPlate1.DistanceTo(proj31) - fillerData.dOffsetFromPlateBeam;
					}
					else if (fillerData.nShapeAtmainBeam == 1)
					{
						cpOnPlate1.Project(plane2, mainBeamYAxis);
						gussetHeight = cpOnPlate1.DistanceTo(proj31) - fillerData.dOffsetFromPlateBeam;
					}
					else
					{
						gussetHeight = fillerData.dHeight - fillerData.dOffsetFromPlateBeam;
					}
					if (fillerData.nShapeAtBeamPlate == 0)
					{
						cpOnPlate2.orthoProject(plane3);
						gussetWidth = cpOnPlate2.DistanceTo(proj31) + fillerData.dProjection;
					}
					else if (fillerData.nShapeAtBeamPlate == 1)
					{
						cpOnPlate2.Project(plane3, mainBeamYAxis);
						gussetWidth = cpOnPlate2.DistanceTo(proj31) + fillerData.dProjection;
					}
					else
					{
						gussetWidth = fillerData.dLowerWidth + fillerData.dProjection;
					}
				}
			}
			// The computed size is kept in the fields as well as being used for the force split
			// below.
			m_dGussetHeight = gussetHeight;
			m_dGussetWidth = gussetWidth;
			// The joint offsets are half the gusset sides: half the width pairs with the rotation
			// term, and half the height is the ratio's denominator.
			double dJointHeight = gussetWidth / 2;
			double dJointLength = gussetHeight / 2;
			// rotation is the tangent of the angle between the axes of braceLeft and the main
			// beam.
			double rotation = Math.Tan(braceLeft.PhysicalCSMid.XAxis.GetAngle(mainbeam.PhysicalCSMid.XAxis));
			double dx_g = dGirderLength * rotation - dBraceHeight;
			double Dx = dJointHeight * (rotation + dJointHeight / dJointLength);
			double dDenominator = Math.Pow(rotation, 2) + Math.Pow(dJointHeight / dJointLength, 2);
			// With t = rotation and r = dJointHeight / dJointLength, Db1 and Db2 solve Db2 − t·Db1
			// = dx_g and t·Db2 + r²·Db1 = Dx. Example: t = 1, half sides 200 and 200,
			// dGirderLength 150, dBraceHeight 100 give dx_g 50, Dx 400, Db1 175, Db2 225.
			double Db1 = (Dx - dx_g * rotation) / dDenominator;
			double Db2 = (Dx * rotation + dx_g * Math.Pow(dJointHeight / dJointLength, 2)) / dDenominator;
			// dTotal is the length of the line through both centroids. In the example above it is
			// sqrt(325² + 325²) ≈ 459.6, which divides every force term.
			double dTotal = Math.Sqrt(Math.Pow(Db2 + dBraceHeight, 2) + Math.Pow(Db1 + dGirderLength, 2));
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				// Each force is the brace force's share along one edge. With |P| = 1000 in the
				// example, Vc ≈ 380.8, Hc ≈ 217.6, Vb ≈ 326.4 and Hb ≈ 489.6.
				Vc[i] = Db1 / dTotal * Math.Abs(m_dfP[i]);
				Hc[i] = dBraceHeight / dTotal * Math.Abs(m_dfP[i]);
				Vb[i] = dGirderLength / dTotal * Math.Abs(m_dfP[i]);
				Hb[i] = Db2 / dTotal * Math.Abs(m_dfP[i]);
				// The moments come from the gap between each resultant point and the edge
				// midpoint, divided by 1000. In the example, Mc = |217.6 × (175 − 200)| / 1000 ≈
				// 5.44 and Mb ≈ 8.16.
				Mc[i] = Math.Abs(Hc[i] * (Db1 - dJointLength)) / 1000;
				Mb[i] = Math.Abs(Vb[i] * (Db2 - dJointHeight)) / 1000;
			}
		}
	}
}
