/*
 * Declares a private value type, nested in the partial class DoubleGussetDesign, that holds a flat
 * record of numeric and string settings as public fields with no constructor, methods or
 * validation.
 */
using AstSTEELAUTOMATIONLib;
using DotNetRoots;
using JointDesignUtils;

namespace NAJointDesign
{
    public partial class DoubleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Being a struct, assigning an instance copies every field, so changing a copy leaves the
        /// original unchanged. The string fields copy only their references.
        /// default(JointFillerData) sets every double and int to 0 and every string to null.
        /// </summary>
        private struct JointFillerData
        {
            /// <summary>
            /// Each field's prefix matches its type: d marks double, n marks int and s marks
            /// string. Only width1 and width2 at the end break this pattern.
            /// </summary>
            public double dPlateThickness;
            /// <summary>
            /// Several fields come in pairs ending in 1 and 2, or Diag1 and Diag2, one member for
            /// each side.
            /// </summary>
            public double dDist2Diag1;
            public double dDist2Diag2;
            public double dGap;
            public int nChamfer;
            public int nShape;
            public double dGDDiameter;
            /// <summary>
            /// These strings stay null unless assigned, so a reader must handle null before using
            /// them.
            /// </summary>
            public string sGDBoltsStandard;
            public string sGDBoltsMaterial;
            public string sGDBoltsSet;
            /// <summary>
            /// These counts are plain ints with no lower bound. The struct accepts zero or negative
            /// values, so any range check must come from code that fills or reads it.
            /// </summary>
            public int nGDNoLinesDiag1;
            public int nGDNoColumnsDiag1;
            public int nGDNoLinesDiag2;
            public int nGDNoColumnsDiag2;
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
            public double dProjection1;
            public double dProjection2;
            public double dProjection3;
            public double dProjection4;
            public int nParallelGussetPlate;
            public double dHeight;
            public double dProjection5;
            public double dProjection6;
            public double dProjection7;
            public double dLength;
            public double dBeamGussetWeldTh;
            public int nBeamGussetWeldLocation;
            public double dDiagGussetWeldTh1;
            public int nDiagGussetWeldLocation1;
            public double dWeldLength1;
            public double dDiagGussetWeldTh2;
            public int nDiagGussetWeldLocation2;
            public double dWeldLength2;
            public int nStiffener;
            public double dStiffThickness;
            /// <summary>
            /// Fields ending in Pg9 form their own group. Its int members are not limited to 0 or 1
            /// by the struct.
            /// </summary>
            public int nCreateEndPlatePg9;
            public double dThicknessPg9;
            public int nWidthLayoutPg9;
            public double dWidthPg9;
            public double dWidthOffset1Pg9;
            public double dWidthOffset2Pg9;
            public int nHeightLayoutPg9;
            public double dHeightPg9;
            public double dHeightOffset1Pg9;
            public double dHeightOffset2Pg9;
            public int nBoltLayout;
            public int nBoltsOnGaugeLine;
            public double dGauge;
            public double dEdgeDistance1;
            public double dEdgeDistance2;
            public double dOffset1;
            public int nNumberOfBolts;
            public double dIntermediateDistance;
            public double dEdgeDistance3;
            public double dEdgeDistance4;
            public double dOffset2;
            public double dBoltsDiameter;
            /// <summary>
            /// This string set has the same shape as the sGD set above and the sBG set below, each
            /// with standard, material and set.
            /// </summary>
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            public int nSlottedParts;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
            public int nBGConnectionType;
            public double dBGDiameter;
            public string sBGBoltsStandard;
            public string sBGBoltsMaterial;
            public string sBGBoltsSet;
            public int nBoltsInGroup1Along;
            public double dDist4Gr1;
            public int nBoltsInGroup2Along;
            public double dDist4Gr2;
            public int nBoltsPositionAlong;
            public double dDistBtwGroups;
            public double dDistGussetBoltAlong;
            public double dOffset;
            public int nCreateBoltsInside;
            public double dTrusquinage;
            public int nNoBoltsAcross;
            public double dDistBtwBoltsAcross;
            public double dDistGussetBoltAcross;
            public int nGussetPlCentered;
            /// <summary>
            /// These two doubles have no type prefix, unlike every other field.
            /// </summary>
            public double width1;
            public double width2;
        }
    }
}
