/*
 * Fills a joint's filler-data record from the stored joint parameters, supplying defaults from the
 * AutoSTEEL defaults provider or from the joint geometry when a parameter is absent.
 * readFillerData reads every group of settings: plate, gusset bolts, per-diagonal distances,
 * welds, beam-gusset bolts and end plate. The default edge distance for each diagonal comes from
 * computeDistToGaugeLines4Angles. That method builds planes from the main member and the chosen
 * diagonal and transforms the profile's draft (gauge) lines into world space. It keeps the gauge
 * points on one side of a split plane with splitGaugePoints and pointsOnSameSideOfPlane, takes the
 * extreme one with getHighestPt, and measures its distance from the diagonal's mid reference axis.
 */
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using System;
using System.Runtime.InteropServices;

namespace NAJointDesign
{
	/// <summary>
	/// This is a AS module for that creates an equivalent connection for 3 diagonals.
	/// </summary>
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
		/// <summary>
		/// Read jointData from AutoSTEEL DialogBox.
		/// Should be updated according to project needs
		/// </summary>
		/// <param name="fillerData"></param>
		private void readFillerData(ref JointFillerData fillerData)
		{
			// Each field is read with Utils.getJointParameter(joint, key, default) and cast to the
			// field's type. fillerData is passed by ref, so fields this method does not assign
			// keep whatever the caller already had in them. The order matters in places: the
			// column spacings further down use dGDDiameter, so that diameter must be read first.
			ASDefaultsProvider profileDef = ASDefaultsProvider.Instance;

			// Triangle Plate
			fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", profileDef.GetDefaultDouble(300, "Thickness"));
			// Clearances to the three diagonals default to a fixed 20.0 rather than a provider
			// value.
			fillerData.dDist2Diag1 = (double)Utils.getJointParameter(m_joint, "Dist2Diag1", 20.0);
			fillerData.dDist2Diag2 = (double)Utils.getJointParameter(m_joint, "Dist2Diag2", 20.0);
			fillerData.dDist2Diag3 = (double)Utils.getJointParameter(m_joint, "Dist2Diag3", 20.0);
			fillerData.nShape = (int)Utils.getJointParameter(m_joint, "Shape", 0);
			fillerData.nGussetPlCentered = (int)Utils.getJointParameter(m_joint, "GussetPlCentered", 0);
			// Gusset Details
			fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter", profileDef.GetDefaultDouble(401, "Diameter"));
			fillerData.sGDBoltsStandard = (string)Utils.getJointParameter(m_joint, "GDBoltsStandard", profileDef.GetDefaultString(401, "Norm"));
			fillerData.sGDBoltsMaterial = (string)Utils.getJointParameter(m_joint, "GDBoltsMaterial", profileDef.GetDefaultString(401, "Material"));
			fillerData.sGDBoltsSet = (string)Utils.getJointParameter(m_joint, "GDBoltsSet", profileDef.GetDefaultString(401, "Garnitur"));
			fillerData.nGDNoLinesDiag1 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag1", 2);
			fillerData.nGDNoColumnsDiag1 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag1", 1);
			fillerData.nGDNoLinesDiag2 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag2", 2);
			fillerData.nGDNoColumnsDiag2 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag2", 1);
			fillerData.nGDNoLinesDiag3 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag3", 2);
			fillerData.nGDNoColumnsDiag3 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag3", 1);
			// Distances for diagonal 1
			double edgeDistFac = profileDef.GetDefaultDouble(0, "MinIntermedDistanceHoles");
			// These three provider factors feed the bolt spacing defaults below. An edge distance
			// is minEdgeDistFac times edgeDistFacDiam and a line spacing is edgeDistFac times
			// edgeDistFacDiam, each passed to Utils.roundValueUp with 5. For example, factors 1.5
			// and 22 give 33 before rounding.
			double edgeDistFacDiam = profileDef.GetDefaultDouble(0, "Pattern_Diameter");
			double minEdgeDistFac = profileDef.GetDefaultDouble(0, "MinEdgeDistanceHoles");
			fillerData.dDistBoltDiag1 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag1", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
			fillerData.dIntermedDistLines1 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines1", Utils.roundValueUp(edgeDistFacDiam * edgeDistFac, 5));
			fillerData.dDistBoltGusset1 = (double)Utils.getJointParameter(m_joint, "DistBoltGusset1", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
			// The default argument is evaluated before the call, so the gauge-line geometry for
			// diagonal 1 is computed on every read, even when EdgeDist1 is already stored on the
			// joint. The same holds for diagonals 2 and 3.
			fillerData.dEdgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", this.computeDistToGaugeLines4Angles(1));
			// The column spacing default depends on the gusset bolt diameter read above. A 20
			// diameter gives 40 before rounding.
			fillerData.dIntermedDistCols1 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols1", Utils.roundValueUp(2 * fillerData.dGDDiameter, 5));
			// Distances for diagonal 2
			fillerData.dDistBoltDiag2 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag2", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
			fillerData.dIntermedDistLines2 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines2", Utils.roundValueUp(edgeDistFacDiam * edgeDistFac, 5));
			fillerData.dDistBoltGusset2 = (double)Utils.getJointParameter(m_joint, "DistBoltGusse2", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
			fillerData.dEdgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", this.computeDistToGaugeLines4Angles(2));
			fillerData.dIntermedDistCols2 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols2", Utils.roundValueUp(2 * fillerData.dGDDiameter, 5));
			// Distances for diagonal 3
			fillerData.dDistBoltDiag3 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag3", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
			fillerData.dIntermedDistLines3 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines3", Utils.roundValueUp(edgeDistFacDiam * edgeDistFac, 5));
			fillerData.dDistBoltGusset3 = (double)Utils.getJointParameter(m_joint, "DistBoltGusse3", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
			fillerData.dEdgeDist3 = (double)Utils.getJointParameter(m_joint, "EdgeDist3", this.computeDistToGaugeLines4Angles(3));
			fillerData.dIntermedDistCols3 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols3", Utils.roundValueUp(2 * fillerData.dGDDiameter, 5));
			//
			fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
			fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
			fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 0.0);
			fillerData.dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);
			// Rectangular plates
			fillerData.nParallelGussetPlate = (int)Utils.getJointParameter(m_joint, "ParallelGussetPlate", 0);
			fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", 0.0);
			fillerData.dProjection8 = (double)Utils.getJointParameter(m_joint, "Projection8", 0.0);
			fillerData.dProjection9 = (double)Utils.getJointParameter(m_joint, "Projection9", 0.0);
			fillerData.dProjection5 = (double)Utils.getJointParameter(m_joint, "Projection5", 0.0);
			fillerData.dProjection6 = (double)Utils.getJointParameter(m_joint, "Projection6", 0.0);
			fillerData.dProjection7 = (double)Utils.getJointParameter(m_joint, "Projection7", 0.0);
			fillerData.dLength = (double)Utils.getJointParameter(m_joint, "Length", 0.0);
			// Welds
			double weldThDef = profileDef.GetDefaultDouble(800, "Thickness");
			fillerData.dBeamGussetWeldTh = (double)Utils.getJointParameter(m_joint, "BeamGussetWeldTh", weldThDef);
			fillerData.nBeamGussetWeldLocation = (int)Utils.getJointParameter(m_joint, "BeamGussetWeldLocation", 2);
			fillerData.dDiagGussetWeldTh2 = (double)Utils.getJointParameter(m_joint, "Diag2GussetWeldTh", weldThDef);
			fillerData.nDiagGussetWeldLocation2 = (int)Utils.getJointParameter(m_joint, "Diag2GussetWeldLocation", 0);
			fillerData.dWeldLength2 = (double)Utils.getJointParameter(m_joint, "Diag2WeldLength", 100.0);
			fillerData.dDiagGussetWeldTh1 = (double)Utils.getJointParameter(m_joint, "Diag1GussetWeldTh", weldThDef);
			fillerData.nDiagGussetWeldLocation1 = (int)Utils.getJointParameter(m_joint, "Diag1GussetWeldLocation", 0);
			fillerData.dWeldLength1 = (double)Utils.getJointParameter(m_joint, "Diag1WeldLength", 100.0);
			fillerData.dDiagGussetWeldTh3 = (double)Utils.getJointParameter(m_joint, "Diag3GussetWeldTh", weldThDef);
			fillerData.nDiagGussetWeldLocation3 = (int)Utils.getJointParameter(m_joint, "Diag3GussetWeldLocation", 0);
			fillerData.dWeldLength3 = (double)Utils.getJointParameter(m_joint, "Diag3WeldLength", 100.0);
			// Beam-Gusset connection
			fillerData.nBGConnectionType = (int)Utils.getJointParameter(m_joint, "BGConnectionType", 1);
			// The beam-gusset bolt settings are read only when the connection type is greater than
			// 1. For type 1 or lower, these fields are left as they were on entry.
			if (1 < fillerData.nBGConnectionType)
			{
				fillerData.dBGDiameter = (double)Utils.getJointParameter(m_joint, "BGDiameter", profileDef.GetDefaultDouble(401, "Diameter"));
				fillerData.sBGBoltsStandard = (string)Utils.getJointParameter(m_joint, "BGBoltsStandard", profileDef.GetDefaultString(401, "Norm"));
				fillerData.sBGBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BGBoltsMaterial", profileDef.GetDefaultString(401, "Material"));
				fillerData.sBGBoltsSet = (string)Utils.getJointParameter(m_joint, "BGBoltsSet", profileDef.GetDefaultString(401, "Garnitur"));
				fillerData.nBoltsInGroup1Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2);
				fillerData.dDist4Gr1 = (double)Utils.getJointParameter(m_joint, "Dist4Gr1", Utils.roundValueUp(edgeDistFac * edgeDistFacDiam, 5));
				fillerData.nBoltsInGroup2Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2);
				fillerData.dDist4Gr2 = (double)Utils.getJointParameter(m_joint, "Dist4Gr2", Utils.roundValueUp(edgeDistFac * edgeDistFacDiam, 5));
				fillerData.nBoltsPositionAlong = (int)Utils.getJointParameter(m_joint, "BoltsPositionAlong", 0);
				fillerData.dDistBtwGroups = (double)Utils.getJointParameter(m_joint, "DistBtwGroups", 100.0);
				fillerData.dDistGussetBoltAlong = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAlong", Utils.roundValueUp(minEdgeDistFac * edgeDistFacDiam, 5));
				fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);
				fillerData.nCreateBoltsInside = (int)Utils.getJointParameter(m_joint, "CreateBoltsInside", 1);
				double dTrusquinage = 0;
				// The main member's own gauge distance is looked up and used as the Trusquinage
				// default when it is positive. Otherwise the default is 30.0; a zero result
				// therefore also gives 30.0.
				Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dTrusquinage, false);
				fillerData.dTrusquinage = (double)Utils.getJointParameter(m_joint, "Trusquinage", (0 < dTrusquinage) ? dTrusquinage : 30.0);
				fillerData.nNoBoltsAcross = (int)Utils.getJointParameter(m_joint, "NoBoltsAcross", 1);
				fillerData.dDistBtwBoltsAcross = (double)Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50.0);
				fillerData.dDistGussetBoltAcross = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0.0);
			}
			// End Plate
			fillerData.nCreateEndPlatePg9 = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
			// The end plate thickness default uses the same provider entry (300, "Thickness") as
			// the triangle plate thickness.
			fillerData.dThicknessPg9 = (double)Utils.getJointParameter(m_joint, "ThicknessPg9", profileDef.GetDefaultDouble(300, "Thickness"));
			fillerData.nWidthLayoutPg9 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
			fillerData.dWidthPg9 = (double)Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
			fillerData.dWidthOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
			fillerData.dWidthOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
			fillerData.nHeightLayoutPg9 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
			fillerData.dHeightPg9 = (double)Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
			fillerData.dHeightOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
			fillerData.dHeightOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);
			fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", 0);
			fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
			fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", 0.0);
			// All four end plate edge distances share the provider's Pattern_Wy default, and the
			// intermediate distance uses Pattern_Dx.
			fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", profileDef.GetDefaultDouble(0, "Pattern_Wy"));
			fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", profileDef.GetDefaultDouble(0, "Pattern_Wy"));
			fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", 0.0);
			fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts", 2);
			fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", profileDef.GetDefaultDouble(0, "Pattern_Dx"));
			fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3", profileDef.GetDefaultDouble(0, "Pattern_Wy"));
			fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4", profileDef.GetDefaultDouble(0, "Pattern_Wy"));
			fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);
			fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", profileDef.GetDefaultDouble(401, "Diameter"));
			fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", profileDef.GetDefaultString(401, "Norm"));
			fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", profileDef.GetDefaultString(401, "Material"));
			fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", profileDef.GetDefaultString(401, "Garnitur"));
			fillerData.nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", 0);
			fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
			fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
			// The slot length defaults to twice the provider's default bolt diameter, not twice
			// the end plate bolt diameter read above.
			fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2 * profileDef.GetDefaultDouble(401, "Diameter"));
			// The stiffener thickness is stored under the plain key "Thickness", with the same
			// provider default as the plate thicknesses.
			fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "Thickness", profileDef.GetDefaultDouble(300, "Thickness"));
			fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
		}

		/// <summary>
		/// Returns the default edge distance for diagonal nDiagIndex (1 to 3), measured from the
		/// diagonal's mid reference axis. If the measured vector points the expected way, the
		/// result is its full length d. Otherwise it falls back to half the distance to a profile
		/// corner. For example, a 60 long codirectional vector returns 60; otherwise a corner 80
		/// away returns 40.
		/// </summary>
		internal double computeDistToGaugeLines4Angles(int nDiagIndex)
        {
			double dRetVal = 0.0f;
			// Input object 0 is always the main member, and nDiagIndex selects the diagonal among
			// the inputs after it.
			IBeam iBeam1 = (IBeam)m_joint.InputObjects[0]; //the houseshape profile (beam or column) 
			IBeam iBeamDiag = (IBeam)m_joint.InputObjects[nDiagIndex]; //the diagonal profile
			ICS3d ics = iBeam1.PhysicalCSStart;
			ICS3d icsBeam = iBeamDiag.PhysicalCSStart;
			ICS3d icsExt;
			IVector3d xBeam = ics.XAxis;
			IVector3d xBeamDiag = icsBeam.XAxis;
			IVector3d zBeamDiagCS = new Vector3dClass();
			IVector3d xBeamDiagAxis = icsBeam.XAxis;
			IVector3d yBeamDiagCS = icsBeam.YAxis;
			IVector3d zBeamDiag = icsBeam.ZAxis;
			// getCutOuterCS reports which end of the diagonal meets the main member. When it is
			// the end, the diagonal's X axis is reversed so it points from the connection into the
			// diagonal.
			iBeamDiag.getCutOuterCS(false, iBeam1, -1, out icsExt, out eBeamEnd fromEnd, true);
			if (fromEnd == eBeamEnd.eBeamEndEnd)
			{
				xBeamDiag.Multiply(-1);
			}
			// Determine an artificial CS based on AOC and beam axis...
			IPoint3d ptOfBeamDiag = icsExt.Origin;
			// The first cross product is normal to the plane spanned by the main member and the
			// diagonal. The second gives an in-plane direction perpendicular to the main member,
			// which replaces xBeamDiag.
			zBeamDiagCS = xBeam.CrossProduct(xBeamDiag);
			xBeamDiag = xBeam.CrossProduct(zBeamDiagCS);
			IPlane planeYZY = new planeClass();
			IPlane planeUY = new planeClass();
			// The diagonal's Y axis is projected onto a plane through the cut origin, with the
			// in-plane perpendicular as its normal. bParallel records whether that Y axis then
			// lies along the connection plane's normal, and it selects which profile faces are
			// used below.
			planeYZY.CreateFromPointAndNormal(ptOfBeamDiag, xBeamDiag);
			yBeamDiagCS.Project(planeYZY);
			bool bParallel = yBeamDiagCS.IsParallelWith(zBeamDiagCS);
			// .. and find the bottom left extreme point of gauge line
			yBeamDiagCS = icsBeam.YAxis;
			// The draft lines are the profile's gauge lines in its own section coordinates. An
			// empty array leaves only the corner-based measurement below.
			IPoint3dArray ptsGauge = iBeamDiag.getProfType().getDraftLines();
			IPoint3dArray ptsGaugeSplitted = new Point3dArrayClass();
			// Transform from Structural CS to world CS
			for (int nIndex = 0, nUbound = ptsGauge.Count; nIndex < nUbound; nIndex++)
			{
				IPoint3d ptInWCS = new Point3dClass();
				IPoint3d pt = ptsGauge[nIndex];
				
				// Each point first goes through the profile's section-to-system matrix and then
				// through the diagonal's mid physical CS. After this the points are compared with
				// world-space reference axes.
				IMatrix3d mat = iBeamDiag.getMatSysAsXY2Sys();
				pt.TransformBy(mat);
				//do the transformation from structural to world
				IMatrix3d mat2 = iBeamDiag.PhysicalCSMid.Matrix3d;
				pt.TransformBy(mat2);
			}
			IPoint3d ptKLowLeft, ptHighestOnU;
			IVector3d vectorYZ = new Vector3dClass();
			IPlane plSplit = new planeClass();
			IPlane plYU = new planeClass();
			// ptKLowLeft is the point on the diagonal's mid reference axis. All distances are
			// measured from it.
			iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisMid, out ptKLowLeft, out vectorYZ);
			// When the Y axis lies along the plane normal, the split plane is normal to the
			// diagonal's Z axis and the measuring plane is normal to its Y axis. Otherwise the two
			// roles swap, and the corner taken is left-bottom instead of right-top.
			if (bParallel)
			{
				iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisLeftTop, out ptHighestOnU, out _);
				plSplit.CreateFromPointAndNormal(ptHighestOnU, zBeamDiag);
				iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisRightTop, out ptHighestOnU, out _);
				plYU.CreateFromPointAndNormal(ptKLowLeft, yBeamDiagCS);
			}
			else
			{
				iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisLeftTop, out ptHighestOnU, out _);
				plSplit.CreateFromPointAndNormal(ptHighestOnU, yBeamDiagCS);
				iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisLeftBottom, out ptHighestOnU, out _);
				plYU.CreateFromPointAndNormal(ptKLowLeft, zBeamDiag);
			}
			// Until a gauge point replaces it, the measured vector runs from the mid axis to the
			// selected corner.
			vectorYZ = ptHighestOnU.Subtract(ptKLowLeft);
			// When gauge points exist, only those on the far side of the split plane from
			// ptKLowLeft are kept. If any remain, the first one after sorting along the corner
			// direction is projected along the diagonal axis into the plane through ptKLowLeft.
			if (0 < ptsGauge.Count)
            {
				// Split gauge lines. Retain only the sector on the side of the plate (Us)
				// This is expensive but it's needed since the CS of gauge lines of a rolled T is a mess
				splitGaugePoints(ptsGauge, ptKLowLeft, plSplit, ref ptsGaugeSplitted);
				if (0 < ptsGaugeSplitted.Count)
				{
				// Find the highest point from LHS of the gauge line on Us segment.
				getHighestPt(ptsGaugeSplitted, vectorYZ, out ptHighestOnU);
				// Create helper plane to find the distance to highest point in Us direction
				planeUY.CreateFromPointAndNormal(ptKLowLeft, xBeamDiagAxis);
				ptHighestOnU.Project(planeUY, xBeamDiagAxis);
				// This vector now runs from the chosen gauge point back to the mid axis, the
				// opposite sense of the corner vector set earlier.
				vectorYZ = ptKLowLeft.Subtract(ptHighestOnU);
				}
			}
			// Projecting onto plYU removes any component along that plane's normal, so only the
			// offset within the section plane is measured.
			vectorYZ.Project(plYU);
			bool bCodirectional;
			// The parallel test uses the Y axis in the non-parallel case and the Z axis otherwise,
			// matching the normals picked for the split plane.
			if(!bParallel) bCodirectional = vectorYZ.IsParallelWith(yBeamDiagCS);
			else bCodirectional = vectorYZ.IsParallelWith(zBeamDiag);
			
			// A vector that passes the test gives the distance d directly. Otherwise the code
			// falls back to half of the mid-axis-to-corner distance.
			if(bCodirectional)
            {
				// d
				dRetVal = vectorYZ.Length;
            }
			else
            {
				// I - don't have gauge lines. Assume bolts are at mid distance and return d/2
				if (bParallel)
				{
					// The corner re-read here is the same one used for the initial vector in the
					// matching branch above.
					iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisRightTop, out ptHighestOnU, out _);
				}
				else
				{
					iBeamDiag.getRefAxisWCS(eProfRefAxis.RefAxisLeftBottom, out ptHighestOnU, out _);
				}
				vectorYZ = ptHighestOnU.Subtract(ptKLowLeft);
				// d
				dRetVal = vectorYZ.Length;
				// d/2
				dRetVal = dRetVal / 2.0f;
			}
			return dRetVal;
        }

        /// <summary>
        /// Collects into ptsGaugeSplitted every gauge point that lies on the opposite side of
        /// plSplit from ptKLowLeft. The output array is always replaced by a new one, so an empty
        /// input yields an empty, non-null result.
        /// </summary>
        private void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, ref IPoint3dArray ptsGaugeSplitted)
        {
			ptsGaugeSplitted = new Point3dArrayClass();
			// Expensive, but OK
			for (int nIndex = 0, nUbound = ptsGauge.Count; nIndex < nUbound; ++nIndex)
            {
				IPoint3d ptGauge = ptsGauge[nIndex];
				bool bPointsOnSameSide;
				// Points on the same side as the mid-axis point are dropped; only the sector
				// beyond the split plane is kept.
				pointsOnSameSideOfPlane(plSplit, ptKLowLeft, ptGauge, out bPointsOnSameSide);
				if (!bPointsOnSameSide)
					ptsGaugeSplitted.Add(ptGauge);
            }
        }

        /// <summary>
        /// Sets bPointsOnSameSide from the direction of each point's offset from its orthogonal
        /// projection onto the plane. Codirectional offsets, within a tolerance of 0.001, mean the
        /// same side. For a point lying on the plane the offset is zero, and its result then rests
        /// on IsCodirectionalWithTol.
        /// </summary>
        private void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
        {
			IVector3d vect12 = new Vector3dClass();
			IVector3d vect34 = new Vector3dClass();
			IPoint3d pt3 = new Point3dClass();
			IPoint3d pt4 = new Point3dClass();
			// The projections are made on copies so the caller's points are not moved by
			// orthoProject.
			pt3.setFrom(pt1);
			pt4.setFrom(pt2);
			pt3.orthoProject(plane);
			pt4.orthoProject(plane);
			vect12 = pt1.Subtract(pt3);
			vect34 = pt2.Subtract(pt4);
			// Offsets pointing in opposite directions, or failing the tolerance, count as
			// different sides.
			if(vect12.IsCodirectionalWithTol(vect34, 0.001))
            {
				bPointsOnSameSide = true;
				return;
            }
			bPointsOnSameSide = false;
		}

		/// <summary>
		/// Returns a copy of the first point after sorting all points along vector with
		/// Utils.SortPoints. The copy is sorted, not the caller's array. The caller must pass a
		/// non-empty array, because index 0 is read unconditionally; computeDistToGaugeLines4Angles
		/// checks the count first.
		/// </summary>
		private void getHighestPt(IPoint3dArray points, IVector3d vector, out IPoint3d ptHighest)
        {
			// Create a new point array
			ptHighest = new Point3dClass();
			IPoint3dArray ptsCopy = new Point3dArrayClass();
			// Populate copy point array
			for (int counter = 0; counter < points.Count; counter++)
			{
				IPoint3d pt = points[counter];
				IPoint3d ptCopy = new Point3dClass();
				// setFrom gives independent point objects, so sorting and later projections do not
				// touch the caller's gauge points.
				ptCopy.setFrom(pt);
				ptsCopy.Add(ptCopy);
			}
			// Sort the point array
			Utils.SortPoints(ref ptsCopy, vector);
			// Return result
			ptHighest = ptsCopy[0];
		}
	}
}
