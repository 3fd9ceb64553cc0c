/*
 * Computes the force components and geometric sizes used to check a gusset plate that joins one
 * main member (input object 0) to three diagonals (input objects 1 to 3), and stores them in
 * fields. computeGussetEdgeForce first gets each diagonal's points, plane and direction from
 * GetParametersDiagonal. It then measures the gusset length at the main member and each diagonal's
 * eccentricity, and resolves the diagonal forces m_dfP1..m_dfP3 into per-case V, H and M values.
 * Next it derives emin, m_dGussetWidth, Lb, Lf and dDistanceBoltsFromCenter from the bolt or weld
 * layout in fillerData. getCoordSystemForTopOfBeam builds an axis frame at one end of an input
 * member, with its Z axis flipped so that it points to the positive side.
 */
using System;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
	{
		private void computeGussetEdgeForce(ref JointFillerData fillerData, RectangularBoltPattern BoltPattern1, RectangularBoltPattern BoltPattern2, RectangularBoltPattern BoltPattern3)
		{
			// Every per-case result array has the length of the shortest of the three case-name
			// arrays (lengths 5, 4 and 6 give 4). The loop below uses the same bound, so
			// m_dfP1..m_dfP3 must hold at least that many entries.
			m_dfV1 = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfV2 = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfV3 = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfH1 = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfH2 = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfH3 = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfV = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfH = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			m_dfM = new double[Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length)];
			// The joint's input objects are read by position: 0 is the main member and 1 to 3 are
			// the diagonals. A non-beam object at any of these positions makes the cast throw.
			AstSTEELAUTOMATIONLib.IBeam mainBeam = (AstSTEELAUTOMATIONLib.IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[(object)0];
			AstSTEELAUTOMATIONLib.IBeam diagBeam1 = (AstSTEELAUTOMATIONLib.IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[(object)1];
			AstSTEELAUTOMATIONLib.IBeam diagBeam2 = (AstSTEELAUTOMATIONLib.IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[(object)2];
			AstSTEELAUTOMATIONLib.IBeam diagBeam3 = (AstSTEELAUTOMATIONLib.IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[(object)3];
			AstSTEELAUTOMATIONLib.IPoint3d columnPoint1 = null;
			AstSTEELAUTOMATIONLib.IPoint3d columnPoint2 = null;
			AstSTEELAUTOMATIONLib.IPoint3d columnPoint3 = null;
			AstSTEELAUTOMATIONLib.IPoint3d endPoint1 = null;
			AstSTEELAUTOMATIONLib.IPoint3d endPoint2 = null;
			AstSTEELAUTOMATIONLib.IPoint3d endPoint3 = null;
			AstSTEELAUTOMATIONLib.IPoint3d gussetCorner1 = null;
			AstSTEELAUTOMATIONLib.IPoint3d gussetCorner2 = null;
			AstSTEELAUTOMATIONLib.IPoint3d gussetCorner3 = null;
			AstSTEELAUTOMATIONLib.IPoint3d boltPoint1 = null;
			AstSTEELAUTOMATIONLib.IPoint3d boltPoint2 = null;
			AstSTEELAUTOMATIONLib.IPoint3d boltPoint3 = null;
			AstSTEELAUTOMATIONLib.IVector3d diagDir1 = null;
			AstSTEELAUTOMATIONLib.IVector3d diagDir2 = null;
			AstSTEELAUTOMATIONLib.IVector3d diagDir3 = null;
			AstSTEELAUTOMATIONLib.IPlane diagPlane1 = null;
			AstSTEELAUTOMATIONLib.IPlane diagPlane2 = null;
			AstSTEELAUTOMATIONLib.IPlane diagPlane3 = null;
			// Each call fills the out points, plane and direction for one diagonal (index 1, 2 or
			// 3) from its bolt pattern and fillerData. All later geometry builds on these values.
			GetParametersDiagonal(ref fillerData, BoltPattern1, 1, out columnPoint1, out diagPlane1, out endPoint1, out diagDir1, out gussetCorner1, out boltPoint1);
			GetParametersDiagonal(ref fillerData, BoltPattern2, 2, out columnPoint2, out diagPlane2, out endPoint2, out diagDir2, out gussetCorner2, out boltPoint2);
			GetParametersDiagonal(ref fillerData, BoltPattern3, 3, out columnPoint3, out diagPlane3, out endPoint3, out diagDir3, out gussetCorner3, out boltPoint3);
			// The direction runs from columnPoint3 towards columnPoint1. The optional projections
			// below push each end point outward along that line.
			AstSTEELAUTOMATIONLib.IVector3d columnDir = columnPoint1.Subtract(columnPoint3);
			if (Math.Abs(fillerData.dProjection5) > 1E-06)
			{
				columnDir.Normalize();
				columnDir.Multiply(fillerData.dProjection5);
				columnPoint1.Add(columnDir);
			}
			if (Math.Abs(fillerData.dProjection6) > 1E-06)
			{
				// The direction is reversed before it is scaled, so columnPoint3 moves away from
				// columnPoint1. Normalize follows the flip, so the result is the same whether or
				// not the dProjection5 block scaled the vector first.
				columnDir.Multiply(-1.0);
				columnDir.Normalize();
				columnDir.Multiply(fillerData.dProjection6);
				columnPoint3.Add(columnDir);
			}
			AstSTEELAUTOMATIONLib.IPoint3d midPoint = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			// The midpoint is taken after both extensions, so it is the centre of the extended
			// gusset edge.
			Utils.getMiddlePoint(columnPoint1, columnPoint3, out midPoint);
			AstSTEELAUTOMATIONLib.IPoint3d diagOrigin1 = diagBeam1.PhysicalCSMid.Origin;
			AstSTEELAUTOMATIONLib.IPoint3d diagOrigin2 = diagBeam2.PhysicalCSMid.Origin;
			AstSTEELAUTOMATIONLib.IPoint3d diagOrigin3 = diagBeam3.PhysicalCSMid.Origin;
			// Each diagonal's mid origin slides along its own axis until it meets that diagonal's
			// plane.
			diagOrigin1.Project(diagPlane1, diagBeam1.PhysicalCSMid.XAxis);
			diagOrigin2.Project(diagPlane2, diagBeam2.PhysicalCSMid.XAxis);
			diagOrigin3.Project(diagPlane3, diagBeam3.PhysicalCSMid.XAxis);
			AstSTEELAUTOMATIONLib.IPlane plane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
			// The two orthogonal projections onto planes through columnPoint1, normal to the main
			// Y axis and then to the main Z axis, collapse every point onto the line through
			// columnPoint1 parallel to the main X axis. Distances between the projected points are
			// therefore measured along the main member only.
			plane.CreateFromPointAndNormal(columnPoint1, mainBeam.PhysicalCSMid.YAxis);
			columnPoint3.orthoProject(plane);
			diagOrigin1.orthoProject(plane);
			diagOrigin2.orthoProject(plane);
			diagOrigin3.orthoProject(plane);
			midPoint.orthoProject(plane);
			plane.CreateFromPointAndNormal(columnPoint1, mainBeam.PhysicalCSMid.ZAxis);
			columnPoint3.orthoProject(plane);
			diagOrigin1.orthoProject(plane);
			diagOrigin2.orthoProject(plane);
			diagOrigin3.orthoProject(plane);
			midPoint.orthoProject(plane);
			// The eccentricities are unsigned distances from the midpoint, so in M below every
			// diagonal's arm counts as positive whichever side of the midpoint it lies on.
			m_dGussetLengthAtColumn = columnPoint1.DistanceTo(columnPoint3);
			dEccentricity1 = midPoint.DistanceTo(diagOrigin1);
			dEccentricity2 = midPoint.DistanceTo(diagOrigin2);
			dEccentricity3 = midPoint.DistanceTo(diagOrigin3);
			double angle = mainBeam.PhysicalCSMid.XAxis.GetAngle(diagBeam1.PhysicalCSMid.XAxis);
			double angle2 = mainBeam.PhysicalCSMid.XAxis.GetAngle(diagBeam2.PhysicalCSMid.XAxis);
			double angle3 = mainBeam.PhysicalCSMid.XAxis.GetAngle(diagBeam3.PhysicalCSMid.XAxis);
			// An obtuse angle is folded to its acute supplement (120 degrees becomes 60), so cos
			// and sin below are never negative and the signs of V and H come only from the forces
			// P.
			if (angle > Math.PI / 2.0)
			{
				angle = Math.PI - angle;
			}
			if (angle2 > Math.PI / 2.0)
			{
				angle2 = Math.PI - angle2;
			}
			if (angle3 > Math.PI / 2.0)
			{
				angle3 = Math.PI - angle3;
			}
			// For each load case, each diagonal force is split into a component along the main
			// axis (V, cos) and one across it (H, sin). For example, P1 = 100 at 60 degrees gives
			// V1 = 50 and H1 of about 86.6.
			for (int i = 0; i < Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length); i++)
			{
				m_dfV1[i] = m_dfP1[i] * Math.Cos(angle);
				m_dfV2[i] = m_dfP2[i] * Math.Cos(angle2);
				m_dfV3[i] = m_dfP3[i] * Math.Cos(angle3);
				m_dfH1[i] = m_dfP1[i] * Math.Sin(angle);
				m_dfH2[i] = m_dfP2[i] * Math.Sin(angle2);
				m_dfH3[i] = m_dfP3[i] * Math.Sin(angle3);
				m_dfV[i] = m_dfV1[i] + m_dfV2[i] + m_dfV3[i];
				// H1 is taken against H2 and H3, and the absolute value is stored. For example, H1
				// = 80, H2 = 30 and H3 = 20 give 30.
				m_dfH[i] = Math.Abs(m_dfH1[i] - m_dfH2[i] - m_dfH3[i]);
				// The moment sums eccentricity times V for each diagonal and divides by 1000. For
				// example, e = 100, 0 and 50 with V = 10, 5 and 4 gives (1000 + 0 + 200) / 1000 =
				// 1.2.
				m_dfM[i] = (dEccentricity1 * m_dfV1[i] + dEccentricity2 * m_dfV2[i] + dEccentricity3 * m_dfV3[i]) / 1000.0;
			}
			// The beamEnd values returned here decide below whether each diagonal's X axis is
			// reversed. outerCS1 later defines the plane for the bolt-centre distance. A failure
			// throws instead of returning.
			diagBeam1.getCutOuterCS(true, mainBeam, -1, out var outerCS1, out var beamEnd1, throwExceptionOnFailure: true);
			diagBeam2.getCutOuterCS(true, mainBeam, -1, out var outerCS2, out var beamEnd2, throwExceptionOnFailure: true);
			diagBeam3.getCutOuterCS(true, mainBeam, -1, out var outerCS3, out var beamEnd3, throwExceptionOnFailure: true);
			AstSTEELAUTOMATIONLib.IPoint3d lbPoint1 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d lbPoint2 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d lbPoint3 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d lfPoint1 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d lfPoint2 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d lfPoint3 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IVector3d diag1YAxis = diagBeam1.PhysicalCSMid.YAxis;
			AstSTEELAUTOMATIONLib.IVector3d diag1ZAxis = diagBeam1.PhysicalCSMid.ZAxis;
			AstSTEELAUTOMATIONLib.IVector3d mainYAxis = mainBeam.PhysicalCSMid.YAxis;
			AstSTEELAUTOMATIONLib.IVector3d mainZAxis = mainBeam.PhysicalCSMid.ZAxis;
			bool diag1YParallelMainY = diag1YAxis.IsParallelWith(mainYAxis);
			bool diag1YParallelMainZ = diag1YAxis.IsParallelWith(mainZAxis);
			bool diag1ZParallelMainY = diag1ZAxis.IsParallelWith(mainYAxis);
			AstSTEELAUTOMATIONLib.IVector3d edgeDir1;
			// When diagonal 1's Y axis is parallel to the main Y or Z axis, the edge offset runs
			// along the start Z axis. Otherwise it runs along the start Y axis. The plane normal
			// chosen further down uses the other axis.
			if (diag1YParallelMainY || diag1YParallelMainZ)
			{
				edgeDir1 = diagBeam1.PhysicalCSStart.ZAxis;
			}
			else
			{
				edgeDir1 = diagBeam1.PhysicalCSStart.YAxis;
			}
			// The codirectional flag decides where the bolt column spread is applied. When false,
			// it is added to refPoint1 here. When true, it is added to the Lb and Lf points later.
			bool codirectional1 = edgeDir1.IsCodirectionalWith(diagDir1);
			double edgeDist1 = 0.0;
			AstSTEELAUTOMATIONLib.IPoint3d refPoint1 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IVector3d refAxisDir = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			diagBeam1.getRefAxisWCS((eProfRefAxis)6, out refPoint1, out refAxisDir);
			AstSTEELAUTOMATIONLib.IPlane cutPlane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
			AstSTEELAUTOMATIONLib.IVector3d axis1 = diagBeam1.PhysicalCSMid.XAxis;
			// For end value 1 the axis is reversed, so that the cut plane normal and the bolt
			// offsets point consistently for either end of the diagonal.
			if ((eBeamEnd)1 == beamEnd1)
			{
				axis1.Multiply(-1.0);
			}
			cutPlane.CreateFromPointAndNormal(endPoint1, axis1);
			// The reference point is moved along the diagonal axis onto the plane through
			// endPoint1. Lb and Lf start from here when diagonal 1 has no bolt grid.
			refPoint1.Project(cutPlane, axis1);
			lbPoint1.setFrom(refPoint1);
			lfPoint1.setFrom(refPoint1);
			// A pattern counts as bolted only when both nh and nv are non-zero. Otherwise the
			// reference point stays on the cut plane.
			if (BoltPattern1.nh != 0 && BoltPattern1.nv != 0)
			{
				axis1.Normalize();
				// A zero distance is replaced by 1.0, so the point still moves one unit along the
				// axis. The same substitution is applied to the edge distance below.
				axis1.Multiply((fillerData.dDistBoltDiag1 != 0.0) ? fillerData.dDistBoltDiag1 : 1.0);
				refPoint1.Add(axis1);
				edgeDir1.Normalize();
				edgeDir1.Multiply((fillerData.dEdgeDist1 != 0.0) ? fillerData.dEdgeDist1 : 1.0);
				refPoint1.Add(edgeDir1);
				// Lb and Lf are taken before the column spread is added, so for a
				// non-codirectional edge only refPoint1 carries the spread.
				lbPoint1.setFrom(refPoint1);
				lfPoint1.setFrom(refPoint1);
				if (!codirectional1)
				{
					edgeDir1.Normalize();
					if (fillerData.dIntermedDistCols1 != 0.0)
					{
						// The column spread is (columns - 1) times the column spacing. For
						// example, 3 columns at 75 give 150.
						edgeDir1.Multiply((double)(fillerData.nGDNoColumnsDiag1 - 1) * fillerData.dIntermedDistCols1);
						refPoint1.Add(edgeDir1);
					}
				}
			}
			AstSTEELAUTOMATIONLib.IPoint3d projected1 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			projected1.setFrom(refPoint1);
			projected1.orthoProject(diagPlane1);
			// edgeDist1 is the perpendicular distance from the offset reference point to diagonal
			// 1's plane.
			edgeDist1 = refPoint1.DistanceTo(projected1);
			AstSTEELAUTOMATIONLib.IVector3d diag1Normal = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			if (diag1YParallelMainY || diag1YParallelMainZ)
			{
				diag1Normal = diagBeam1.PhysicalCSMid.YAxis;
			}
			else
			{
				diag1Normal = diagBeam1.PhysicalCSMid.ZAxis;
			}
			AstSTEELAUTOMATIONLib.IVector3d diag2YAxis = diagBeam2.PhysicalCSMid.YAxis;
			bool diag2YParallelMainY = diag2YAxis.IsParallelWith(mainYAxis);
			bool diag2YParallelMainZ = diag2YAxis.IsParallelWith(mainZAxis);
			AstSTEELAUTOMATIONLib.IVector3d edgeDir2;
			if (diag2YParallelMainY || diag2YParallelMainZ)
			{
				edgeDir2 = diagBeam2.PhysicalCSStart.ZAxis;
			}
			else
			{
				edgeDir2 = diagBeam2.PhysicalCSStart.YAxis;
			}
			bool codirectional2 = edgeDir2.IsCodirectionalWith(diagDir2);
			AstSTEELAUTOMATIONLib.IPoint3d refPoint2 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			// refAxisDir is reused as a scratch out variable. Only refPoint2 is used.
			diagBeam2.getRefAxisWCS((eProfRefAxis)6, out refPoint2, out refAxisDir);
			AstSTEELAUTOMATIONLib.IVector3d axis2 = diagBeam2.PhysicalCSMid.XAxis;
			if ((eBeamEnd)1 == beamEnd2)
			{
				axis2.Multiply(-1.0);
			}
			cutPlane.CreateFromPointAndNormal(endPoint2, axis2);
			refPoint2.Project(cutPlane, axis2);
			AstSTEELAUTOMATIONLib.IPlane boltPlane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
			// The plane passes through diagonal 1's reference point, normal to diagonal 1's chosen
			// axis. Diagonals 2 and 3 are flattened onto it, so all three reference points share
			// one plane before their own offsets are added.
			boltPlane.CreateFromPointAndNormal(refPoint1, diag1Normal);
			refPoint2.orthoProject(boltPlane);
			// Only lbPoint2 is set at this point. lfPoint2 is set inside the bolted block.
			lbPoint2.setFrom(refPoint2);
			if (BoltPattern2.nv != 0 && BoltPattern2.nh != 0)
			{
				axis2.Normalize();
				axis2.Multiply((fillerData.dDistBoltDiag2 != 0.0) ? fillerData.dDistBoltDiag2 : 1.0);
				refPoint2.Add(axis2);
				edgeDir2.Normalize();
				edgeDir2.Multiply((fillerData.dEdgeDist2 != 0.0) ? fillerData.dEdgeDist2 : 1.0);
				refPoint2.Add(edgeDir2);
				lbPoint2.setFrom(refPoint2);
				lfPoint2.setFrom(refPoint2);
				edgeDir2.Normalize();
				// Unlike diagonal 1, diagonal 2's Lb and Lf points are set before this spread and
				// never receive it, whatever the codirectional flag.
				if (!codirectional2 && fillerData.dIntermedDistCols2 != 0.0)
				{
					edgeDir2.Multiply((double)(fillerData.nGDNoColumnsDiag2 - 1) * fillerData.dIntermedDistCols2);
					refPoint2.Add(edgeDir2);
				}
			}
			AstSTEELAUTOMATIONLib.IPoint3d projected2 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			projected2.setFrom(refPoint2);
			projected2.orthoProject(diagPlane2);
			double edgeDist2 = refPoint2.DistanceTo(projected2);
			// Diagonal 3 picks its edge direction from the rotation check rather than from axis
			// parallelism, and it uses the mid frame instead of the start frame.
			Utils.isMainBeamRotated(diagBeam3, mainBeam, out var rotated, throwExceptionOnFailure: true);
			AstSTEELAUTOMATIONLib.IVector3d edgeDir3;
			if (!rotated)
			{
				edgeDir3 = diagBeam3.PhysicalCSMid.ZAxis;
			}
			else
			{
				edgeDir3 = diagBeam3.PhysicalCSMid.YAxis;
			}
			bool codirectional3 = edgeDir3.IsCodirectionalWith(diagDir3);
			AstSTEELAUTOMATIONLib.IPoint3d refPoint3 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			diagBeam3.getRefAxisWCS((eProfRefAxis)6, out refPoint3, out refAxisDir);
			AstSTEELAUTOMATIONLib.IVector3d axis3 = diagBeam3.PhysicalCSMid.XAxis;
			if ((eBeamEnd)1 == beamEnd3)
			{
				axis3.Multiply(-1.0);
			}
			cutPlane.CreateFromPointAndNormal(endPoint3, axis3);
			refPoint3.Project(cutPlane, axis3);
			refPoint3.orthoProject(boltPlane);
			lbPoint3.setFrom(refPoint3);
			lfPoint3.setFrom(refPoint3);
			if (BoltPattern3.nv != 0 && BoltPattern3.nh != 0)
			{
				axis3.Normalize();
				axis3.Multiply((fillerData.dDistBoltDiag3 != 0.0) ? fillerData.dDistBoltDiag3 : 1.0);
				refPoint3.Add(axis3);
				edgeDir3.Normalize();
				edgeDir3.Multiply((fillerData.dEdgeDist3 != 0.0) ? fillerData.dEdgeDist3 : 1.0);
				refPoint3.Add(edgeDir3);
				lbPoint3.setFrom(refPoint3);
				lfPoint3.setFrom(refPoint3);
				edgeDir3.Normalize();
				if (!codirectional3 && fillerData.dIntermedDistCols3 != 0.0)
				{
					edgeDir3.Multiply((double)(fillerData.nGDNoColumnsDiag3 - 1) * fillerData.dIntermedDistCols3);
					refPoint3.Add(edgeDir3);
				}
			}
			AstSTEELAUTOMATIONLib.IPoint3d projected3 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			projected3.setFrom(refPoint3);
			projected3.orthoProject(diagPlane3);
			double edgeDist3 = refPoint3.DistanceTo(projected3);
			// emin is the smallest of the three perpendicular edge distances.
			emin = Math.Min(Math.Min(edgeDist1, edgeDist2), edgeDist3);
			AstSTEELAUTOMATIONLib.IPlane widthPlane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
			AstSTEELAUTOMATIONLib.IVector3d widthNormal = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IVector3d widthDir = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			// When diagonal 1's Y or Z axis is parallel to the main Y axis, the width plane is
			// normal to the main Y axis and the width is measured along the main Z axis. Otherwise
			// the two are swapped.
			if (diag1YParallelMainY || diag1ZParallelMainY)
			{
				widthNormal.setFrom(mainBeam.PhysicalCSMid.YAxis);
				widthDir.setFrom(mainBeam.PhysicalCSMid.ZAxis);
			}
			else
			{
				widthNormal.setFrom(mainBeam.PhysicalCSMid.ZAxis);
				widthDir.setFrom(mainBeam.PhysicalCSMid.YAxis);
			}
			widthPlane.CreateFromPointAndNormal(gussetCorner1, widthNormal);
			// gussetCorner3 is flattened into the plane through gussetCorner1, so both corners
			// share one level before the width is measured.
			gussetCorner3.orthoProject(widthPlane);
			// Along each outer diagonal, the connection length is the sum of the row spacings when
			// bolted, or the weld length otherwise. For example, rows [80, 80] give 160.
			double length1 = 0.0;
			if (BoltPattern1.nv != 0 && BoltPattern1.nh != 0)
			{
				for (int j = 0; j < BoltPattern1.IntermedDistRows.Length; j++)
				{
					length1 += BoltPattern1.IntermedDistRows[j];
				}
			}
			else
			{
				length1 = fillerData.dWeldLength1;
			}
			double length3 = 0.0;
			if (BoltPattern3.nv != 0 && BoltPattern3.nh != 0)
			{
				for (int k = 0; k < BoltPattern3.IntermedDistRows.Length; k++)
				{
					length3 += BoltPattern3.IntermedDistRows[k];
				}
			}
			else
			{
				length3 = fillerData.dWeldLength3;
			}
			// Each corner moves along its diagonal by that length, towards the far end of the
			// connection.
			axis1.Normalize();
			axis1.Multiply(length1);
			gussetCorner1.Add(axis1);
			axis3.Normalize();
			axis3.Multiply(length3);
			gussetCorner3.Add(axis3);
			AstSTEELAUTOMATIONLib.IPoint3d projectedCorner1 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d projectedCorner3 = (AstSTEELAUTOMATIONLib.IPoint3d)(object)new DSCGEOMCOMLib.Point3dClass();
			// The four blocks below cover nParallelGussetPlate and nShape each being 0 or 1. Any
			// other combination leaves m_dGussetWidth at its previous value.
			if (1 == fillerData.nParallelGussetPlate && 1 == fillerData.nShape)
			{
				diagDir1.Normalize();
				diagDir1.Multiply(fillerData.dProjection2);
				gussetCorner1.Add(diagDir1);
				diagDir3.Normalize();
				diagDir3.Multiply(fillerData.dProjection3);
				gussetCorner3.Add(diagDir3);
				projectedCorner1.setFrom(gussetCorner1);
				projectedCorner3.setFrom(gussetCorner3);
				AstSTEELAUTOMATIONLib.IPlane cornerPlane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
				// Both corners are projected onto diagonal 1's plane along diagonal 3's direction.
				// Their distances show which corner lies farther from that plane.
				projectedCorner1.Project(diagPlane1, diagDir3);
				projectedCorner3.Project(diagPlane1, diagDir3);
				double dist1 = gussetCorner1.DistanceTo(projectedCorner1);
				double dist3 = gussetCorner3.DistanceTo(projectedCorner3);
				// The nearer corner is pushed along its own diagonal onto a plane through the
				// farther corner, normal to the width direction. The width is then that corner's
				// perpendicular distance to diagonal 1's plane.
				if (dist1 < dist3)
				{
					cornerPlane.CreateFromPointAndNormal(gussetCorner3, widthDir);
					gussetCorner1.Project(cornerPlane, diagDir1);
					projectedCorner1.setFrom(gussetCorner1);
					projectedCorner1.orthoProject(diagPlane1);
					m_dGussetWidth = gussetCorner1.DistanceTo(projectedCorner1);
				}
				else
				{
					cornerPlane.CreateFromPointAndNormal(gussetCorner1, widthDir);
					gussetCorner3.Project(cornerPlane, diagDir3);
					projectedCorner3.setFrom(gussetCorner3);
					projectedCorner3.orthoProject(diagPlane1);
					m_dGussetWidth = projectedCorner3.DistanceTo(gussetCorner3);
				}
			}
			// In this case only corner 1 is used. It is pulled back against diagonal direction 1
			// by dProjection1 when that value is positive.
			if (1 == fillerData.nParallelGussetPlate && fillerData.nShape == 0)
			{
				if (fillerData.dProjection1 > 1E-06)
				{
					diagDir1.Normalize();
					diagDir1.Multiply(0.0 - fillerData.dProjection1);
					gussetCorner1.Add(diagDir1);
				}
				projectedCorner1.setFrom(gussetCorner1);
				projectedCorner1.orthoProject(diagPlane1);
				m_dGussetWidth = gussetCorner1.DistanceTo(projectedCorner1);
			}
			// Both corners are pulled back by their projections, and the larger perpendicular
			// distance to diagonal 1's plane is taken as the width.
			if (fillerData.nParallelGussetPlate == 0 && fillerData.nShape == 0)
			{
				if (fillerData.dProjection1 > 1E-06)
				{
					diagDir1.Normalize();
					diagDir1.Multiply(0.0 - fillerData.dProjection1);
					gussetCorner1.Add(diagDir1);
				}
				if (fillerData.dProjection4 > 1E-06)
				{
					diagDir3.Normalize();
					diagDir3.Multiply(0.0 - fillerData.dProjection4);
					gussetCorner3.Add(diagDir3);
				}
				projectedCorner1.setFrom(gussetCorner1);
				projectedCorner3.setFrom(gussetCorner3);
				projectedCorner1.orthoProject(diagPlane1);
				projectedCorner3.orthoProject(diagPlane1);
				double width1 = gussetCorner1.DistanceTo(projectedCorner1);
				double width3 = gussetCorner3.DistanceTo(projectedCorner3);
				m_dGussetWidth = Math.Max(width1, width3);
			}
			// Both corners are pushed forward by dProjection2 and dProjection3, and the larger
			// distance to diagonal 1's plane is taken as the width.
			if (fillerData.nParallelGussetPlate == 0 && 1 == fillerData.nShape)
			{
				diagDir1.Normalize();
				diagDir1.Multiply(fillerData.dProjection2);
				gussetCorner1.Add(diagDir1);
				diagDir3.Normalize();
				diagDir3.Multiply(fillerData.dProjection3);
				gussetCorner3.Add(diagDir3);
				projectedCorner1.setFrom(gussetCorner1);
				projectedCorner3.setFrom(gussetCorner3);
				projectedCorner1.orthoProject(diagPlane1);
				projectedCorner3.orthoProject(diagPlane1);
				double width1 = gussetCorner1.DistanceTo(projectedCorner1);
				double width3 = gussetCorner3.DistanceTo(projectedCorner3);
				m_dGussetWidth = Math.Max(width1, width3);
			}
			// The profile dimension that matches the width direction from the earlier parallelism
			// test (H or W of the first profile) is added for connection types 2 and 3.
			double profileSize;
			if (diag1ZParallelMainY || diag1YParallelMainY)
			{
				profileSize = m_ProfilesData[0].H;
			}
			else
			{
				profileSize = m_ProfilesData[0].W;
			}
			if (fillerData.nBGConnectionType == 2 || fillerData.nBGConnectionType == 3)
			{
				m_dGussetWidth += profileSize;
			}
			AstSTEELAUTOMATIONLib.IPlane alignPlane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
			// lbPoint1 and lfPoint1 are moved into the planes through diagonal 2's matching
			// points, normal to the width normal. Diagonal 3's points are not aligned in this way.
			alignPlane.CreateFromPointAndNormal(lbPoint2, widthNormal);
			lbPoint1.orthoProject(alignPlane);
			alignPlane.CreateFromPointAndNormal(lfPoint2, widthNormal);
			lfPoint1.orthoProject(alignPlane);
			// For Lb, a bolted diagonal adds the column spread when its edge is codirectional,
			// plus half the line spread along the axis. For example, 4 lines at 70 add 105. A
			// welded diagonal adds half the weld length only when the weld location is non-zero.
			if (BoltPattern1.nh != 0 && BoltPattern1.nv != 0)
			{
				if (codirectional1)
				{
					// The edge and axis vectors were scaled earlier, so each one is normalized
					// again before every new Multiply.
					edgeDir1.Normalize();
					if (fillerData.dIntermedDistCols1 != 0.0)
					{
						edgeDir1.Multiply((double)(fillerData.nGDNoColumnsDiag1 - 1) * fillerData.dIntermedDistCols1);
						lbPoint1.Add(edgeDir1);
					}
				}
				axis1.Normalize();
				if (fillerData.dIntermedDistLines1 != 0.0)
				{
					axis1.Multiply((double)(fillerData.nGDNoLinesDiag1 - 1) * fillerData.dIntermedDistLines1 / 2.0);
					lbPoint1.Add(axis1);
				}
			}
			else if (fillerData.nDiagGussetWeldLocation1 != 0)
			{
				axis1.Normalize();
				axis1.Multiply(fillerData.dWeldLength1 / 2.0);
				lbPoint1.Add(axis1);
			}
			if (BoltPattern3.nv != 0 && BoltPattern3.nh != 0)
			{
				if (codirectional3)
				{
					edgeDir3.Normalize();
					if (fillerData.dIntermedDistCols3 != 0.0)
					{
						edgeDir3.Multiply((double)(fillerData.nGDNoColumnsDiag3 - 1) * fillerData.dIntermedDistCols3);
						lbPoint3.Add(edgeDir3);
					}
				}
				axis3.Normalize();
				if (fillerData.dIntermedDistLines3 != 0.0)
				{
					axis3.Multiply((double)(fillerData.nGDNoLinesDiag3 - 1) * fillerData.dIntermedDistLines3 / 2.0);
					lbPoint3.Add(axis3);
				}
			}
			else if (fillerData.nDiagGussetWeldLocation3 != 0)
			{
				axis3.Normalize();
				axis3.Multiply(fillerData.dWeldLength3 / 2.0);
				lbPoint3.Add(axis3);
			}
			// Lb is the straight distance between the offset points of diagonals 1 and 3.
			Lb = lbPoint1.DistanceTo(lbPoint3);
			// Lf repeats the Lb offsets but uses the full line spread and the full weld length.
			// For example, 4 lines at 70 add 210.
			if (BoltPattern1.nh != 0 && BoltPattern1.nv != 0)
			{
				if (codirectional1)
				{
					edgeDir1.Normalize();
					if (fillerData.dIntermedDistCols1 != 0.0)
					{
						edgeDir1.Multiply((double)(fillerData.nGDNoColumnsDiag1 - 1) * fillerData.dIntermedDistCols1);
						lfPoint1.Add(edgeDir1);
					}
				}
				axis1.Normalize();
				if (fillerData.dIntermedDistLines1 != 0.0)
				{
					axis1.Multiply((double)(fillerData.nGDNoLinesDiag1 - 1) * fillerData.dIntermedDistLines1);
					lfPoint1.Add(axis1);
				}
			}
			else if (fillerData.nDiagGussetWeldLocation1 != 0)
			{
				axis1.Normalize();
				axis1.Multiply(fillerData.dWeldLength1);
				lfPoint1.Add(axis1);
			}
			if (BoltPattern3.nv != 0 && BoltPattern3.nh != 0)
			{
				if (codirectional3)
				{
					edgeDir3.Normalize();
					if (fillerData.dIntermedDistCols3 != 0.0)
					{
						edgeDir3.Multiply((double)(fillerData.nGDNoColumnsDiag3 - 1) * fillerData.dIntermedDistCols3);
						lfPoint3.Add(edgeDir3);
					}
				}
				axis3.Normalize();
				if (fillerData.dIntermedDistLines3 != 0.0)
				{
					axis3.Multiply((double)(fillerData.nGDNoLinesDiag3 - 1) * fillerData.dIntermedDistLines3);
					lfPoint3.Add(axis3);
				}
			}
			else if (fillerData.nDiagGussetWeldLocation3 != 0)
			{
				axis3.Normalize();
				axis3.Multiply(fillerData.dWeldLength3);
				lfPoint3.Add(axis3);
			}
			Lf = lfPoint1.DistanceTo(lfPoint3);
			AstSTEELAUTOMATIONLib.IVector3d outerZAxis = outerCS1.ZAxis;
			AstSTEELAUTOMATIONLib.IVector3d boltDir = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d mainOrigin = mainBeam.PhysicalCSMid.Origin;
			AstSTEELAUTOMATIONLib.IPlane outerPlane = (AstSTEELAUTOMATIONLib.IPlane)(object)new DSCGEOMCOMLib.planeClass();
			// The plane passes through the main member's mid origin and is normal to the Z axis of
			// diagonal 1's cut frame. Both bolt points move along their diagonals onto it.
			outerPlane.CreateFromPointAndNormal(mainOrigin, outerZAxis);
			boltPoint1.Project(outerPlane, axis1);
			boltPoint3.Project(outerPlane, axis3);
			// boltPoint1 is shifted by half the gap towards boltPoint3, so it becomes the midpoint
			// between the two outer bolt points.
			boltDir = boltPoint3.Subtract(boltPoint1);
			double halfDist = boltPoint1.DistanceTo(boltPoint3) / 2.0;
			boltDir.Normalize();
			boltDir.Multiply(halfDist);
			boltPoint1.Add(boltDir);
			// columnPoint1 is moved into the same plane, and the plane variable is reused. The
			// bolt midpoint is then collapsed onto the line through columnPoint1 parallel to the
			// main X axis, so the stored distance is measured along the main member only.
			columnPoint1.orthoProject(outerPlane);
			plane.CreateFromPointAndNormal(columnPoint1, mainBeam.PhysicalCSMid.YAxis);
			boltPoint1.orthoProject(plane);
			plane.CreateFromPointAndNormal(columnPoint1, mainBeam.PhysicalCSMid.ZAxis);
			boltPoint1.orthoProject(plane);
			dDistanceBoltsFromCenter = columnPoint1.DistanceTo(boltPoint1);
		}

		/// <summary>
		/// Returns in cs the physical frame of input object nDiagIndex at the given end, with the X
		/// axis reversed for end value 1 and the Z axis flipped to face positive. Y is rebuilt as Z
		/// cross X.
		/// </summary>
		private void getCoordSystemForTopOfBeam(AstSTEELAUTOMATIONLib.eBeamEnd BeamEnd, int nDiagIndex, out AstSTEELAUTOMATIONLib.ICS3d cs)
		{
			cs = (AstSTEELAUTOMATIONLib.ICS3d)(object)new DSCGEOMCOMLib.CS3dClass();
			AstSTEELAUTOMATIONLib.IVector3d xAxis = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IVector3d yAxis = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IVector3d zAxis = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IVector3d worldY = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IVector3d worldZ = (AstSTEELAUTOMATIONLib.IVector3d)(object)new DSCGEOMCOMLib.Vector3dClass();
			worldY.Create(0.0, 1.0, 0.0);
			worldZ.Create(0.0, 0.0, 1.0);
			// nDiagIndex indexes the joint's input objects directly, so 0 refers to the main
			// member and 1 to 3 to the diagonals.
			AstSTEELAUTOMATIONLib.ICS3d beamCS = ((AstSTEELAUTOMATIONLib.IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[(object)nDiagIndex]).get_PhysicalCSAt(BeamEnd);
			double componentX = 0.0;
			double componentY = 0.0;
			double componentZ = 0.0;
			componentX = beamCS.ZAxis.x;
			componentY = beamCS.ZAxis.y;
			componentZ = beamCS.ZAxis.z;
			// The sign test uses the Z axis's world Z component if the axis is not perpendicular
			// to world Z, otherwise its Y component, and otherwise its X component.
			bool perpendicularToY = beamCS.ZAxis.IsPerpendicularTo(worldY);
			bool perpendicularToZ = beamCS.ZAxis.IsPerpendicularTo(worldZ);
			double component;
			if (!perpendicularToZ)
			{
				component = componentZ;
			}
			else if (!perpendicularToY)
			{
				component = componentY;
			}
			else
			{
				component = componentX;
			}
			// A small tolerance keeps near-zero components from flipping. For example, (0.6, 0,
			// -0.8) is tested on its Z component -0.8 and becomes (-0.6, 0, 0.8). (0, -1, 0) is
			// tested on Y and becomes (0, 1, 0).
			if (component < -1E-08)
			{
				beamCS.ZAxis.Multiply(-1.0);
			}
			beamCS.ZAxis.Normalize();
			zAxis.setFrom(beamCS.ZAxis);
			if ((eBeamEnd)1 == BeamEnd)
			{
				beamCS.XAxis.Multiply(-1.0);
			}
			beamCS.XAxis.Normalize();
			xAxis.setFrom(beamCS.XAxis);
			// Y is taken as Z cross X, which keeps the frame right-handed with the adjusted X and
			// Z, and is normalized again.
			yAxis = zAxis.CrossProduct(xAxis);
			yAxis.Normalize();
			// The origin comes from the beam frame. The three axes are then replaced with the
			// adjusted vectors.
			cs.setFrom(beamCS);
			cs.XAxis = xAxis;
			cs.YAxis = yAxis;
			cs.ZAxis = zAxis;
		}
	}
}
