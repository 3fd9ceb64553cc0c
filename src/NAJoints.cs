/*
 * Declares the NAJoints enum, with 23 named members and no other code.
 */
namespace NAJointDesign
{
    public enum NAJoints
    {
        /// <summary>
        /// Members take default int values from 0 in declaration order, so ShearPlate is 0 and
        /// HSSMiddleBracing is 22; inserting or reordering members changes the values of later
        /// ones.
        /// </summary>
        ShearPlate,
        ClipAngle,
        SingleSideEndPlate,
        ClipAngleSkewed,
        ThroughPlate,
        DoubleSideClipAngle,
        DoubleSideEndPlate,
        SpliceJoint,
        FrontPlateSplice,
        GableWallEndPlate,
        MomentEndPlate,
        BracingToPlate,
        SingleGusset,
        DoubleGusset,
        TripleGusset,
        BasePlate,
        CornerBasePlate,
        TubeBasePlate,
        HSSBracingSimple,
        HSSBracingComplex,
        HSSBracing2Diag,
        HSSBracing3Diag,
        HSSMiddleBracing
    }
}
