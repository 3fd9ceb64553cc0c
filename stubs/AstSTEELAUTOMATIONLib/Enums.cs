// Stand-in for the CAD host's automation library (AstSTEELAUTOMATIONLib): its enums, one name per value.
namespace AstSTEELAUTOMATIONLib
{
    /// <summary>Result of a check or presize. Statuses merge with |=: OK | CHECK = CHECK.</summary>
    public enum eJointStatus
    {
        eJointStatus_UNKNOWN = 0,
        eJointStatus_OK = 2,
        eJointStatus_CHECK = 3
    }

    /// <summary>End of a beam. ClipAngleDesign names (eBeamEnd)2 the second end; (eBeamEnd)1 is the start.</summary>
    public enum eBeamEnd
    {
        eEndStart = 1,
        eBeamEndEnd = 2
    }

    /// <summary>
    /// Which body of an object a modeler or a section works on (ClipAngleDesign: 3 = unnotched, 6 = detailed).
    /// </summary>
    public enum eBodyContext
    {
        /// <summary>The plain body: the profile along the whole system line, without cuts, copes or shortenings.</summary>
        eUnNotched = 3,
        /// <summary>The detailed body: with the end shortening, copes and other cuts applied.</summary>
        eShortening = 6
    }

    /// <summary>Reference axes of a profile, given by getRefAxisWCS as a point and a direction along the beam.</summary>
    public enum eProfRefAxis
    {
        /// <summary>The four outer corners of the section (the extreme axes of the profile outline).</summary>
        eProfRefAxis_BackTop = 1,
        eProfRefAxis_BackBottom = 2,
        eProfRefAxis_FrontTop = 3,
        eProfRefAxis_FrontBottom = 4,
        /// <summary>Axis through the web on the section's mid height, used to measure copes (ClipAngleDesign: 6).</summary>
        eWeb = 6,
        /// <summary>Gauge axes: the mid axis and three gauge-line corners the bolt gauge is measured to.</summary>
        RefAxisMid = 10,
        RefAxisLeftTop = 11,
        RefAxisRightTop = 12,
        RefAxisLeftBottom = 13,
        /// <summary>Axis in the section's Y direction.</summary>
        eProfRefAxYAxis = 20,
        /// <summary>Points at 10 % and 90 % of the top face and 90 % of the height.</summary>
        eProfRefAxis_10pct_Top = 21,
        eProfRefAxis_90pct_Top = 22,
        eProfRefAxis_90pct = 23,
        /// <summary>Web-end point and the start and end points of the profile outline.</summary>
        ePRAD_WEB_END = 24,
        ePRAD_END = 25,
        ePRAD_START = 26
    }

    /// <summary>Section values that getGeometricalData returns (mm).</summary>
    public enum eProfCommonData
    {
        kProfHeight = 0,
        kWidth = 1,
        /// <summary>Flange thickness (leg thickness of an angle).</summary>
        kFlange = 2,
        /// <summary>Web thickness.</summary>
        kWeb = 3
    }

    /// <summary>Host class numbers that IsKindOf tests.</summary>
    public enum eClassType
    {
        kBeamClassType = 200,
        kPlateClassType = 300
    }

    /// <summary>Feature types of a beam (the same number under the names the files use).</summary>
    public enum IAstFeatureType
    {
        eBeamShortening = 206
    }

    public enum eAstType
    {
        eBeamShortening = 206
    }

    public enum eAstObjectType
    {
        eBeamShortening = 206
    }

    public enum eFeatureType
    {
        eBeamShortening = 206
    }

    /// <summary>Bolt group position on the plate (joint parameter CenterGr1, default 0).</summary>
    public enum eBoltPattern
    {
        BOLT_PATTERN_UPPER = 0,
        BOLT_PATTERN_CENTERED = 1
    }

    /// <summary>Joint types of the host's configuration data; getConfigurationData takes 1 for the connections.</summary>
    public enum eJointType
    {
        eJointTypeClipAngleSkewed = 1
    }

    /// <summary>Source of the default shear (configuration DefaultUniformLoad): 0 = the vertical reaction.</summary>
    public enum eERU
    {
        eVertLoad = 0
    }

    /// <summary>Uniform-load type of the configuration (UFLType): 0 = plastic.</summary>
    public enum eUFL_Type
    {
        ePlastic = 0
    }

    /// <summary>Prompt numbers (readUPS_PRP) of the connected-element labels.</summary>
    public enum eAstCharConst
    {
        eRTSTRING_CLIPANGLES = 130001,
        eRTSTRING_PLATE = 96842
    }

    // Named only by the using aliases at the top of DoubleGussetDesign.BoltsAndGussetWeld.cs; no member is used.
    public enum eAnalysisMethod { }
    public enum eBracingType { }
    public enum eColorCode { }
    public enum eConnType { }
    public enum eConnectionType { }
    public enum eDatabase { }
    public enum eDatabaseType { }
    public enum eDstStress { }
    public enum eElement { }
    public enum eJointBoltDiameter { }
    public enum eJointBoltThreadCondition { }
    public enum eJointIC { }
    public enum eJointParamType { }
    public enum eJointWeldType1 { }
    public enum eMessageType { }
    public enum eObjTypes { }
    public enum eObjTypes2d { }
    public enum eOperationMode { }
    public enum ePosUCOSType { }
    public enum ePosition { }
    public enum ePosition4 { }
    public enum eProcessingType { }
    public enum eProfileType { }
    public enum eSection { }
    public enum eSelection { }
    public enum eShape { }
    public enum eUnitsSettings { }
    public enum eVectorType { }
}
