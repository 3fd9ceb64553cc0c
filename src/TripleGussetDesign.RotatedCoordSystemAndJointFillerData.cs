/*
 * Builds a local coordinate frame on one diagonal beam of the joint, and declares the value struct
 * that carries the joint's filler parameters. The frame method reads the beam's physical frame at
 * the requested end. It makes the beam's Y axis point toward the positive side of a global axis
 * and reverses the X axis at the start end. It then derives Z from those two axes. JointFillerData
 * is a plain struct grouping the plate, bolt, weld, slot and stiffener values.
 */
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DotNetRoots.JointDesignUtils;
using System;
using System.IO;
using System.Windows.Forms;

namespace NAJointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Returns through cs a right-handed frame whose X follows the beam's X axis and whose Y
        /// follows the beam's Y axis. The element at nDiagIndex in the joint's InputObjects must be
        /// an IBeam, or the cast throws InvalidCastException.
        /// </summary>
        private void getCoordSystemForTopOfBeamRotated(eBeamEnd BeamEnd, int nDiagIndex, out ICS3d cs)
        {
            cs = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            IVector3d temp_flange_vector = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            IVector3d X_axis, XXaxis, YYaxis, Y_axis, Z_axis;
            X_axis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            Y_axis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            Z_axis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            XXaxis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            YYaxis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            X_axis.Create(1, 0, 0);
            Y_axis.Create(0, 1, 0);
            Z_axis.Create(0, 0, 1);

            double Value = 0.0;
            double xaxis, yaxis, zaxis;
            bool bIsNot;

            ICS3d beam_cs = ((IBeam)((IStressModuleJoint)m_joint).InputObjects[nDiagIndex]).get_PhysicalCSAt(BeamEnd);


            xaxis = beam_cs.YAxis.x;
            yaxis = beam_cs.YAxis.y;
            zaxis = beam_cs.YAxis.z;



            bool bNotPerpendicular = false;

            beam_cs.YAxis.IsPerpendicularTo(X_axis);

            // bIsNot is true when the beam Y axis is perpendicular to global Y, so a false value
            // means the axis has a usable Y component.
            bIsNot = beam_cs.YAxis.IsPerpendicularTo(Y_axis);

            bNotPerpendicular = beam_cs.YAxis.IsPerpendicularTo(Z_axis);


            // Picks the first global component that is not zero out of Y, then Z, then X. For
            // example, a beam Y axis of (0.6, 0, -0.8) is perpendicular to global Y but not to
            // global Z, so Value is -0.8.
            if (bIsNot == false)
                Value = yaxis;
            else if (bNotPerpendicular == false)
                Value = zaxis;
            else
                Value = xaxis;

            // The small negative tolerance keeps round-off near zero from flipping the axis. In
            // the example, -0.8 triggers the flip to (-0.6, 0, 0.8), so the chosen component
            // becomes positive.
            if (Value < -1E-8)
                beam_cs.YAxis.Multiply(-1);


            beam_cs.YAxis.Normalize();
            XXaxis.setFrom(beam_cs.YAxis);

            // Only the start end reverses the beam X axis. Any other eBeamEnd value keeps the
            // beam's own direction.
            if (eBeamEnd.eEndStart == BeamEnd)
            {
                beam_cs.XAxis.Multiply(-1.0);
            }

            beam_cs.XAxis.Normalize();
            YYaxis.setFrom(beam_cs.XAxis);

            // The order YY × XX matches X × Y = Z, so the new Z completes a right-handed frame
            // with the adjusted X and Y. Swapping the operands would mirror it.
            temp_flange_vector = YYaxis.CrossProduct(XXaxis);

            temp_flange_vector.Normalize();


            // Copies the beam frame first and then overwrites all three axes, so only the non-axis
            // data of beam_cs survives in cs.
            cs.setFrom(beam_cs);

            cs.XAxis = YYaxis;
            cs.YAxis = XXaxis;
            cs.ZAxis = temp_flange_vector;

        }

        /// <summary>
        /// All values for one gusset joint are carried by value. Because it is a struct, any field
        /// left unset holds zero, and its strings hold null.
        /// </summary>
        private struct JointFillerData
        {
            // variables declaration
            public double dPlateThickness;
            /// <summary>
            /// Per-diagonal values come in sets suffixed 1, 2 and 3, one for each of the three
            /// diagonals that the index-based fields address.
            /// </summary>
            public double dDist2Diag1;
            public double dDist2Diag2;
            public double dDist2Diag3;
            public Int32 nGussetPlCentered;
            public Int32 nShape;
            public double dGDDiameter;
            public string sGDBoltsStandard;
            public string sGDBoltsMaterial;
            public string sGDBoltsSet;
            public Int32 nGDNoLinesDiag1;
            public Int32 nGDNoColumnsDiag1;
            public Int32 nGDNoLinesDiag2;
            public Int32 nGDNoColumnsDiag2;
            public Int32 nGDNoLinesDiag3;
            public Int32 nGDNoColumnsDiag3;
            public double dDistBoltDiag1;
            public double dIntermedDistLines1;
            public double dDistBoltGusset1;
            public double dEdgeDist1;
            public double dIntermedDistCols1;
            public double dDistBoltDiag2;
            public double dIntermedDistLines2;
            public double dDistBoltGusset2;
            public double dEdgeDist2;
            public double dIntermedDistCols2;
            public double dDistBoltDiag3;
            public double dIntermedDistLines3;
            public double dDistBoltGusset3;
            public double dEdgeDist3;
            public double dIntermedDistCols3;
            public double dProjection1;
            public double dProjection2;
            public double dProjection3;
            public double dProjection4;
            public Int32 nParallelGussetPlate;  
            public double dHeight;      
            public double dProjection8;
            public double dProjection9;
            public double dProjection5;
            public double dProjection6;
            public double dProjection7;
            public double dLength;           
            public double dBeamGussetWeldTh;
            public Int32 nBeamGussetWeldLocation;
            public double dDiagGussetWeldTh2;
            public Int32 nDiagGussetWeldLocation2;
            public double dWeldLength2;
            public double dDiagGussetWeldTh1;
            public Int32 nDiagGussetWeldLocation1;
            public double dWeldLength1;
            public double dDiagGussetWeldTh3;
            public Int32 nDiagGussetWeldLocation3;
            public double dWeldLength3;
            // Beam-Gusset localization
            public Int32 nBGConnectionType;
            /// <summary>
            /// The beam-to-gusset bolts have their own diameter, standard, material and set, kept
            /// apart from the gusset-diagonal bolts prefixed GD.
            /// </summary>
            public double dBGDiameter;
            public string sBGBoltsStandard;
            public string sBGBoltsMaterial;
            public string sBGBoltsSet;
            public Int32 nBoltsInGroup1Along;
            public double dDist4Gr1;
            public Int32 nBoltsInGroup2Along;
            public double dDist4Gr2;
            public Int32 nBoltsPositionAlong;
            public double dDistBtwGroups;
            public double dDistGussetBoltAlong;
            public double dOffset;
            public Int32 nCreateBoltsInside;
            public double dTrusquinage;
            public Int32 nNoBoltsAcross;
            public double dDistBtwBoltsAcross;
            public double dDistGussetBoltAcross;
            public Int32 nCreateEndPlatePg9;
            public double dThicknessPg9;
            public Int32 nWidthLayoutPg9;
            public double dWidthPg9;
            public double dWidthOffset1Pg9;
            public double dWidthOffset2Pg9;
            public Int32 nHeightLayoutPg9;
            public double dHeightPg9;
            public double dHeightOffset1Pg9;
            public double dHeightOffset2Pg9;
            // Bolts localization
            public Int32 nBoltLayout;
            public Int32 nBoltsOnGaugeLine;
            public double dGauge;
            public double dEdgeDistance1;
            public double dEdgeDistance2;
            public double dOffset1;
            public Int32 nNumberOfBolts;
            public double dIntermediateDistance;
            public double dEdgeDistance3;
            public double dEdgeDistance4;
            public double dOffset2;
            /// <summary>
            /// A third, separate bolt definition belongs to the bolt localization group, so three
            /// independent bolt specifications can coexist in one joint.
            /// </summary>
            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            // Slot
            public Int32 nSlottedParts;
            public Int32 nSlotDirection;
            public double dSlotOffset;
            /// <summary>
            /// Slot values only describe the slot itself.
            /// </summary>
            public double dSlotLength;
            // Stiffener
            public Int32 nStiffener;
            /// <summary>
            /// Stiffener thickness sits next to the nStiffener value.
            /// </summary>
            public double dStiffThickness;

        };
    }
}
