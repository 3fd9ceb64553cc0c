/*
 * Fills one JointFillerData record from the named parameters stored on the joint held in m_joint,
 * reading each setting through Utils.getJointParameter with a fallback value of the field's own
 * type. The fallbacks come from three places: fixed literals, values read from ASDefaultsProvider,
 * and a few locals that are computed once and then reused for many fields. The record covers the
 * gusset outline, the bolt and weld settings, and the plates at two members (the PWBM and PBM
 * groups). It also covers the clip angles for member 1 and member 2, and the slotted holes.
 * m_joint is the only state the method reads, so it must be set before readFillerData is called.
 */
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCRootsCOMLib;
using JointDesignUtils;
using System.Windows.Forms;

namespace NAJointDesign
{
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Joint whose stored parameters readFillerData reads; it starts at its type's default, so
        /// every lookup depends on it being assigned first.
        /// </summary>
        private StressModuleJoint m_joint = default(StressModuleJoint);
        /// <summary>
        /// The ref parameter means each assignment lands on the caller's variable, even if
        /// JointFillerData is a value type; fields not listed here keep whatever the caller had in
        /// them.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // Each line follows one pattern: parameter name, fallback of the target type, then a
            // cast to that type. The fallback literal's type ((int)0, (double)0) is written to
            // match the cast, and new lines should keep that pairing.
            fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "DiagonalBoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));

            // The provider lookup (300, "Thickness") is reused below as the fallback for the
            // stiffener and both PWBM plate thicknesses, so all four share one default.
            fillerData.dGussetThickness = (double)Utils.getJointParameter(m_joint, "Thickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            // The integer flags here default to 0, except DistanceLayout a few lines down, whose
            // fallback is 1.
            fillerData.nStraightCorner = (int)Utils.getJointParameter(m_joint, "StraightCorner", (int)0);
            fillerData.nCentered = (int)Utils.getJointParameter(m_joint, "Centered", (int)0);
            fillerData.nShapeAtmainBeam = (int)Utils.getJointParameter(m_joint, "ShapeAtmainBeam", (int)0);
            fillerData.nShapeAtBeamPlate = (int)Utils.getJointParameter(m_joint, "ShapeAtBeamPlate", (int)0);
            fillerData.nDistanceLayout = (int)Utils.getJointParameter(m_joint, "DistanceLayout", (int)1);
            fillerData.nAlignedToBasePlate = (int)Utils.getJointParameter(m_joint, "AlignedToBasePlate", (int)0);
            // Offsets, projections and the gap default to 0, so a joint that never stored them
            // gets no shift.
            fillerData.dOffsetFromPlate = (double)Utils.getJointParameter(m_joint, "OffsetFromPlate", (double)0);
            fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", (double)0);
            fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", (double)0);
            // Fixed fallbacks of 175 for the upper width, 225 for the height and 225 for the lower
            // width; they are plain literals and do not pass through getUnitDependentValue as
            // CutBack does.
            fillerData.dUpperWidth = (double)Utils.getJointParameter(m_joint, "UpperWidth", (double)175);
            fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", (double)225);
            fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", (double)225);
            fillerData.dOffsetFromPlateBeam = (double)Utils.getJointParameter(m_joint, "OffsetFromPlateBeam", (double)0);
            fillerData.dProjection = (double)Utils.getJointParameter(m_joint, "Projection", (double)0);
            fillerData.dGap = (double)Utils.getJointParameter(m_joint, "Gap", (double)0);
            // The two pattern defaults are read once into locals. Pattern_Wx then serves as the
            // fallback for every edge distance that uses it, and Pattern_Dx for every intermediate
            // distance and spacing, across the gusset and both clip-angle groups.
            double arg_wx_delta = ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wx");
            double arg_dx_delta = ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx");
            fillerData.nCutBackLayout = (int)Utils.getJointParameter(m_joint, "CutBackLayout", (int)0);
            // CutBack is the only fallback that passes through getUnitDependentValue, which picks
            // between 25.0 and 25.4 using m_joint.
            fillerData.dCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 25.0, 25.4));
            // Edge distances 1, 2 and the gusset edge distance all fall back to the same
            // arg_wx_delta value.
            fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", arg_wx_delta);
            // Both bolt counts (along and oblong) default to 2 when the joint has no stored value.
            fillerData.nNumberOfBoltsAlong = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsAlong", (int)2);
            fillerData.dIntermediateDistance1 = (double)Utils.getJointParameter(m_joint, "IntermediateDistance1", arg_dx_delta);
            fillerData.dEdgeDistanceGusset = (double)Utils.getJointParameter(m_joint, "EdgeDistanceGusset", arg_wx_delta);
            fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", arg_wx_delta);
            fillerData.nNumberOfBoltsOblong = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsOblong", (int)2);
            fillerData.dIntermediateDistance2 = (double)Utils.getJointParameter(m_joint, "IntermediateDistance2", arg_dx_delta);
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", (int)0);
            // One weld thickness default is read here and shared by the diagonal-gusset,
            // column-gusset and plate-beam-gusset weld fields.
            double temp_weld_thickness = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            // The weld length falls back to a fixed 200, unlike the weld thicknesses, which follow
            // the provider.
            fillerData.dWeldLengthDiagonalGusset = (double)Utils.getJointParameter(m_joint, "WeldLengthDiagonalGusset", (double)200);
            // The stored parameter name "DiagonalGusset" differs from the field name. A rename of
            // the field must keep this key string, or previously saved joints would fall back to
            // 0.
            fillerData.nWeldLocationDiagonalGusset = (int)Utils.getJointParameter(m_joint, "DiagonalGusset", (int)0);
            fillerData.dWeldThicknessDiagonalGusset = (double)Utils.getJointParameter(m_joint, "WeldThicknessDiagonalGusset", temp_weld_thickness);
            // These two keys ("ColumnGusset" and "PlateBeam_Gusset") are likewise not derived from
            // the field names, so changing them breaks the link to existing stored values.
            fillerData.dWeldColumnGusset = (double)Utils.getJointParameter(m_joint, "ColumnGusset", temp_weld_thickness);
            fillerData.dWeldBasePlateGusset = (double)Utils.getJointParameter(m_joint, "PlateBeam_Gusset", temp_weld_thickness);
            fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", (int)0);
            // The stiffener thickness uses the same (300, "Thickness") provider default as the
            // gusset thickness.
            fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "StiffThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nConnectionAtMember1 = (int)Utils.getJointParameter(m_joint, "ConnectionAtMember1", (int)0);
            fillerData.nConnectionAtMember2 = (int)Utils.getJointParameter(m_joint, "ConnectionAtMember2", (int)0);
            // Member bolt diameter shares the (401, "Diameter") default with dBoltDiameter; the
            // slot lengths at the end are also built from that lookup.
            fillerData.dMemberBoltsDiameter = (double)Utils.getJointParameter(m_joint, "MemberBoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            // The member 1 plate settings start here. The block for member 2 further down mirrors
            // it key for key with the suffix changed from 1 to 2, so a change to one block's
            // defaults normally belongs in the other too.
            fillerData.dThicknessPWBM1 = (double)Utils.getJointParameter(m_joint, "ThicknessPWBM1", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            // Layout selectors and explicit widths, heights and offsets all default to 0.
            fillerData.nWidthLayoutPWBM1 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPWBM1", (int)0);
            fillerData.dWidthPWBM1 = (double)Utils.getJointParameter(m_joint, "WidthPWBM1", (double)0);
            fillerData.dWidthOffset1PWBM1 = (double)Utils.getJointParameter(m_joint, "WidthOffset1PWBM1", (double)0);
            fillerData.dWidthOffset2PWBM1 = (double)Utils.getJointParameter(m_joint, "WidthOffset2PWBM1", (double)0);
            fillerData.nHeightLayoutPWBM1 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPWBM1", (int)0);
            fillerData.dHeightPWBM1 = (double)Utils.getJointParameter(m_joint, "HeightPWBM1", (double)0);
            fillerData.dHeightOffset1PWBM1 = (double)Utils.getJointParameter(m_joint, "HeightOffset1PWBM1", (double)0);
            fillerData.dHeightOffset2PWBM1 = (double)Utils.getJointParameter(m_joint, "HeightOffset2PWBM1", (double)0);
            // Bolts-on-gauge-line defaults to 1 while the other PBM integers default to 0, except
            // the bolt count, which defaults to 2.
            fillerData.nBoltLayoutPBM1 = (int)Utils.getJointParameter(m_joint, "BoltLayoutPBM1", (int)0);
            fillerData.nBoltsOnGaugeLinePBM1 = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLinePBM1", (int)1);
            fillerData.dGaugePBM1 = (double)Utils.getJointParameter(m_joint, "GaugePBM1", (double)0);
            // The PBM edge distances use fixed 25 fallbacks and the intermediate distance a fixed
            // 50, rather than the Pattern_Wx and Pattern_Dx values used elsewhere.
            fillerData.dEdgeDistance1PBM1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1PBM1", (double)25);
            fillerData.dEdgeDistance2PBM1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2PBM1", (double)25);
            fillerData.dOffset1PBM1 = (double)Utils.getJointParameter(m_joint, "Offset1PBM1", (double)0);
            fillerData.nNumberOfBoltsPBM1 = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsPBM1", (int)2);
            fillerData.dIntermediateDistancePBM1 = (double)Utils.getJointParameter(m_joint, "IntermediateDistancePBM1", (double)50);
            fillerData.dEdgeDistance3PBM1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3PBM1", (double)25);
            fillerData.dEdgeDistance4PBM1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4PBM1", (double)25);
            fillerData.dOffset2PBM1 = (double)Utils.getJointParameter(m_joint, "Offset2PBM1", (double)0);
            // Member 2 plate group; its defaults match the member 1 group line for line.
            fillerData.dThicknessPWBM2 = (double)Utils.getJointParameter(m_joint, "ThicknessPWBM2", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nWidthLayoutPWBM2 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPWBM2", (int)0);
            fillerData.dWidthPWBM2 = (double)Utils.getJointParameter(m_joint, "WidthPWBM2", (double)0);
            fillerData.dWidthOffset1PWBM2 = (double)Utils.getJointParameter(m_joint, "WidthOffset1PWBM2", (double)0);
            fillerData.dWidthOffset2PWBM2 = (double)Utils.getJointParameter(m_joint, "WidthOffset2PWBM2", (double)0);
            fillerData.nHeightLayoutPWBM2 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPWBM2", (int)0);
            fillerData.dHeightPWBM2 = (double)Utils.getJointParameter(m_joint, "HeightPWBM2", (double)0);
            fillerData.dHeightOffset1PWBM2 = (double)Utils.getJointParameter(m_joint, "HeightOffset1PWBM2", (double)0);
            fillerData.dHeightOffset2PWBM2 = (double)Utils.getJointParameter(m_joint, "HeightOffset2PWBM2", (double)0);
            fillerData.nBoltLayoutPBM2 = (int)Utils.getJointParameter(m_joint, "BoltLayoutPBM2", (int)0);
            fillerData.nBoltsOnGaugeLinePBM2 = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLinePBM2", (int)1);
            fillerData.dGaugePBM2 = (double)Utils.getJointParameter(m_joint, "GaugePBM2", (double)0);
            fillerData.dEdgeDistance1PBM2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1PBM2", (double)25);
            fillerData.dEdgeDistance2PBM2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2PBM2", (double)25);
            fillerData.dOffset1PBM2 = (double)Utils.getJointParameter(m_joint, "Offset1PBM2", (double)0);
            fillerData.nNumberOfBoltsPBM2 = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsPBM2", (int)2);
            fillerData.dIntermediateDistancePBM2 = (double)Utils.getJointParameter(m_joint, "IntermediateDistancePBM2", (double)50);
            fillerData.dEdgeDistance3PBM2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3PBM2", (double)25);
            fillerData.dEdgeDistance4PBM2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4PBM2", (double)25);
            fillerData.dOffset2PBM2 = (double)Utils.getJointParameter(m_joint, "Offset2PBM2", (double)0);
            // sType and sSize are out arguments filled by splitBeamsInternalName, so they need no
            // initial value.
            string sType;
            string sSize;

            // The default HyperSectionW string is split once into a type part and a size part.
            // Those two parts become the section fallbacks for both clip-angle groups.
            Utils.splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(0, "HyperSectionW"), out sType, out sSize);
            // The clip-angle settings for member 1 start here. The number of angles defaults to 0,
            // set-out at main defaults to 1, back marks and set-out distance default to 50, and
            // the bolt count defaults to 3.
            fillerData.nNumberOfAnglesC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "NumberOfAnglesC_BB_BW_WB_M1", (int)0);
            // Section type and size are the only string fields. They are cast to string, so their
            // fallbacks are the split parts rather than numeric literals.
            fillerData.sSectionTypeC_BB_BW_WB_M1 = (string)Utils.getJointParameter(m_joint, "SectionTypeC_BB_BW_WB_M1", sType);
            fillerData.sSectionSizeC_BB_BW_WB_M1 = (string)Utils.getJointParameter(m_joint, "SectionSizeC_BB_BW_WB_M1", sSize);
            fillerData.nLongLegSideC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "LongLegSideC_BB_BW_WB_M1", (int)0);
            fillerData.nSetOutAtMainC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "SetOutAtMainC_BB_BW_WB_M1", (int)1);
            fillerData.dBackMark1C_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "BackMark1C_BB_BW_WB_M1", (double)50);
            fillerData.dClipClearanceToMainC_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "ClipClearanceToMainC_BB_BW_WB_M1", (double)0);
            fillerData.nSetOutAtGussetC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "SetOutAtGussetC_BB_BW_WB_M1", (int)0);
            fillerData.dBackMark2C_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "BackMark2C_BB_BW_WB_M1", (double)50);
            fillerData.dClipClearanceToGussetC_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "ClipClearanceToGussetC_BB_BW_WB_M1", (double)0);
            fillerData.nSetOutC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "SetOutC_BB_BW_WB_M1", (int)0);
            fillerData.dSetOutDistanceC_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "SetOutDistanceC_BB_BW_WB_M1", (double)50);
            fillerData.nNumberOfBoltsC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsC_BB_BW_WB_M1", (int)3);
            // The edge distances and spacing of the clip angles reuse the same pattern defaults as
            // the gusset bolts: Wx for the two edges and Dx for the spacing.
            fillerData.dEdgeDistance1C_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1C_BB_BW_WB_M1", arg_wx_delta);
            fillerData.dSpacingC_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "SpacingC_BB_BW_WB_M1", arg_dx_delta);
            fillerData.dEdgeDistance2C_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2C_BB_BW_WB_M1", arg_wx_delta);
            fillerData.nBoltStaggerC_BB_BW_WB_M1 = (int)Utils.getJointParameter(m_joint, "BoltStaggerC_BB_BW_WB_M1", (int)0);
            // A clip angle length of 0 is the fallback when the joint stores none.
            fillerData.dClipAngleLengthC_BB_BW_WB_M1 = (double)Utils.getJointParameter(m_joint, "ClipAngleLengthC_BB_BW_WB_M1", (double)0);
            // Member 2 clip-angle group, identical in keys and fallbacks to the member 1 group
            // apart from the M2 suffix.
            fillerData.nNumberOfAnglesC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "NumberOfAnglesC_BB_BW_WB_M2", (int)0);
            fillerData.sSectionTypeC_BB_BW_WB_M2 = (string)Utils.getJointParameter(m_joint, "SectionTypeC_BB_BW_WB_M2", sType);
            fillerData.sSectionSizeC_BB_BW_WB_M2 = (string)Utils.getJointParameter(m_joint, "SectionSizeC_BB_BW_WB_M2", sSize);
            fillerData.nLongLegSideC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "LongLegSideC_BB_BW_WB_M2", (int)0);
            fillerData.nSetOutAtMainC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "SetOutAtMainC_BB_BW_WB_M2", (int)1);
            fillerData.dBackMark1C_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "BackMark1C_BB_BW_WB_M2", (double)50);
            fillerData.dClipClearanceToMainC_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "ClipClearanceToMainC_BB_BW_WB_M2", (double)0);
            fillerData.nSetOutAtGussetC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "SetOutAtGussetC_BB_BW_WB_M2", (int)0);
            fillerData.dBackMark2C_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "BackMark2C_BB_BW_WB_M2", (double)50);
            fillerData.dClipClearanceToGussetC_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "ClipClearanceToGussetC_BB_BW_WB_M2", (double)0);
            fillerData.nSetOutC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "SetOutC_BB_BW_WB_M2", (int)0);
            fillerData.dSetOutDistanceC_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "SetOutDistanceC_BB_BW_WB_M2", (double)50);
            fillerData.nNumberOfBoltsC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsC_BB_BW_WB_M2", (int)3);
            fillerData.dEdgeDistance1C_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1C_BB_BW_WB_M2", arg_wx_delta);
            fillerData.dSpacingC_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "SpacingC_BB_BW_WB_M2", arg_dx_delta);
            fillerData.dEdgeDistance2C_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2C_BB_BW_WB_M2", arg_wx_delta);
            fillerData.nBoltStaggerC_BB_BW_WB_M2 = (int)Utils.getJointParameter(m_joint, "BoltStaggerC_BB_BW_WB_M2", (int)0);
            fillerData.dClipAngleLengthC_BB_BW_WB_M2 = (double)Utils.getJointParameter(m_joint, "ClipAngleLengthC_BB_BW_WB_M2", (double)0);
            // Slotted-hole settings come in four mirrored sets: main and gusset for M1, then main
            // and gusset for M2. In each set the flags and offset default to 0.
            fillerData.nSlottedPartsMainC_M1 = (int)Utils.getJointParameter(m_joint, "SlottedPartsMainC_M1", (int)0);
            fillerData.nSlotDirectionMainC_M1 = (int)Utils.getJointParameter(m_joint, "SlotDirectionMainC_M1", (int)0);
            fillerData.dSlotOffsetMainC_M1 = (double)Utils.getJointParameter(m_joint, "SlotOffsetMainC_M1", (double)0);
            // The slot length fallback is twice the provider bolt diameter; for example, a default
            // diameter of 20 gives a slot length of 40.
            fillerData.dSlotLengthMainC_M1 = (double)Utils.getJointParameter(m_joint, "SlotLengthMainC_M1", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * 2);
            fillerData.nSlottedPartsGussetC_M1 = (int)Utils.getJointParameter(m_joint, "SlottedPartsGussetC_M1", (int)0);
            fillerData.nSlotDirectionGussetC_M1 = (int)Utils.getJointParameter(m_joint, "SlotDirectionGussetC_M1", (int)0);
            fillerData.dSlotOffsetGussetC_M1 = (double)Utils.getJointParameter(m_joint, "SlotOffsetGussetC_M1", (double)0);
            fillerData.dSlotLengthGussetC_M1 = (double)Utils.getJointParameter(m_joint, "SlotLengthGussetC_M1", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * 2);
            // The M2 main slot settings repeat the M1 pattern, including the doubled-diameter
            // length.
            fillerData.nSlottedPartsMainC_M2 = (int)Utils.getJointParameter(m_joint, "SlottedPartsMainC_M2", (int)0);
            fillerData.nSlotDirectionMainC_M2 = (int)Utils.getJointParameter(m_joint, "SlotDirectionMainC_M2", (int)0);
            fillerData.dSlotOffsetMainC_M2 = (double)Utils.getJointParameter(m_joint, "SlotOffsetMainC_M2", (double)0);
            fillerData.dSlotLengthMainC_M2 = (double)Utils.getJointParameter(m_joint, "SlotLengthMainC_M2", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * 2);
            fillerData.nSlottedPartsGussetC_M2 = (int)Utils.getJointParameter(m_joint, "SlottedPartsGussetC_M2", (int)0);
            fillerData.nSlotDirectionGussetC_M2 = (int)Utils.getJointParameter(m_joint, "SlotDirectionGussetC_M2", (int)0);
            fillerData.dSlotOffsetGussetC_M2 = (double)Utils.getJointParameter(m_joint, "SlotOffsetGussetC_M2", (double)0);
            // The last field read; the method returns nothing and reports no missing parameters,
            // so the record is complete once this line runs.
            fillerData.dSlotLengthGussetC_M2 = (double)Utils.getJointParameter(m_joint, "SlotLengthGussetC_M2", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter") * 2);
        }


    }
}
