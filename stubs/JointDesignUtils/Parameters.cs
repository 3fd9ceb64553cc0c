// Stand-in for the support library JointDesignUtils: the names of the moment end plate's joint
// parameters (Parameters; each name is the parameter's key on the joint) and the prompt numbers of the
// module pages' titles (StringTable).
namespace JointDesignUtils
{
    /// <summary>Joint parameter names of the moment end plate.</summary>
    public static class Parameters
    {
        public const string AllAround4EndPlate = "AllAround4EndPlate";
        public const string BoltDiameter = "BoltDiameter";
        public const string BoltsDefinedByMainBeam = "BoltsDefinedByMainBeam";
        public const string BoltsOnGaugeLine = "BoltsOnGaugeLine";
        public const string BottomIntermedDist = "BottomIntermedDist";
        public const string BottomLines = "BottomLines";
        public const string BottomStartDistance = "BottomStartDistance";
        public const string CenterDistance = "CenterDistance";
        public const string CornerFinishSize = "CornerFinishSize";
        public const string EndPlateAtFlangeBottom = "EndPlateAtFlangeBottom";
        public const string EndPlateAtFlangeTop = "EndPlateAtFlangeTop";
        public const string EndPlateAtWeb = "EndPlateAtWeb";
        public const string FromLastBoltBottom = "FromLastBoltBottom";
        public const string FromLastBoltTop = "FromLastBoltTop";
        public const string Gr1IntermedDist = "Gr1IntermedDist";
        public const string Gr1Lines = "Gr1Lines";
        public const string Gr1StartDistance = "Gr1StartDistance";
        public const string Gr2IntermedDist = "Gr2IntermedDist";
        public const string Gr2Lines = "Gr2Lines";
        public const string Gr2StartDistance = "Gr2StartDistance";
        public const string HeightProj1 = "HeightProj1";
        public const string HeightProj2 = "HeightProj2";
        public const string IntermediateDistance = "IntermediateDistance";
        public const string LayoutDistance = "LayoutDistance";
        public const string LengthSloped = "LengthSloped";
        public const string MainBoltLayout = "MainBoltLayout";
        public const string NumberOfBoltsPerSide = "NumberOfBoltsPerSide";
        public const string OffsetFromCenter = "OffsetFromCenter";
        public const string OutsideBolts = "OutsideBolts";
        public const string PlateClearance = "PlateClearance";
        public const string PlateHeight = "PlateHeight";
        public const string PlateHeightLayout = "PlateHeightLayout";
        public const string PlateThickness = "PlateThickness";
        public const string PlateWidthLayout = "PlateWidthLayout";
        public const string ShowDialog = "ShowDialog";
        public const string SlopedStiffenerWeld = "SlopedStiffenerWeld";
        public const string SlotDirection = "SlotDirection";
        public const string SlotLength = "SlotLength";
        public const string SlotOffset = "SlotOffset";
        public const string SlottedPart = "SlottedPart";
        public const string StiffenerAtFlange = "StiffenerAtFlange";
        public const string StiffenerAtFlangeType = "StiffenerAtFlangeType";
        public const string StiffenerAtWeb = "StiffenerAtWeb";
        public const string StiffenerAtWebType = "StiffenerAtWebType";
        public const string StiffenerBottom = "StiffenerBottom";
        public const string StiffenerSloped = "StiffenerSloped";
        public const string StiffenerTop = "StiffenerTop";
        public const string ThicknessBottom = "ThicknessBottom";
        public const string ThicknessSloped = "ThicknessSloped";
        public const string ThicknessTop = "ThicknessTop";
        public const string TopIntermedDist = "TopIntermedDist";
        public const string TopLines = "TopLines";
        public const string TopStartDistance = "TopStartDistance";
        public const string TotalStartDistance = "TotalStartDistance";
        public const string ValueBottom = "ValueBottom";
        public const string ValueSloped = "ValueSloped";
        public const string ValueTop = "ValueTop";
        public const string WDHeight = "WDHeight";
        public const string WDHeightOffset1 = "WDHeightOffset1";
        public const string WDHeightOffset2 = "WDHeightOffset2";
        public const string WDHeightValue = "WDHeightValue";
        public const string WDLength = "WDLength";
        public const string WDLengthOffset1 = "WDLengthOffset1";
        public const string WDLengthOffset2 = "WDLengthOffset2";
        public const string WDLengthValue = "WDLengthValue";
        public const string WDThickness1 = "WDThickness1";
        public const string WDThickness2 = "WDThickness2";
        public const string WebDoubler = "WebDoubler";
        public const string WebDoublerWeld = "WebDoublerWeld";
        public const string Width = "Width";
        public const string WidthProj1 = "WidthProj1";
        public const string WidthProj2 = "WidthProj2";
        public const string setJoint = "setJoint";
    }

    /// <summary>Prompt numbers of the titles of the pages a module hands to the host.</summary>
    public static class StringTable
    {
        /// <summary>The loads page (the number the other modules give their loads page).</summary>
        public const int K_IDS_TORSORS_TITLE = 88136;
        /// <summary>The settings page and sheet (the number the other modules give theirs).</summary>
        public const int K_IDS_SETTINGS_JOINTS_TITLE = 88140;
    }
}
