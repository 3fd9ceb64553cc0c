// Stand-in for the joint design support library (JointDesignUtils): its enums, one name per value.
namespace JointDesignUtils
{
    /// <summary>Outcome of a check. Results merge with |=, so OK is 0 and any failure stays set.</summary>
    public enum CheckState
    {
        OK = 0,
        KO = 1
    }

    /// <summary>Units the design rounds and allows for (hole and weld allowances, rounding steps).</summary>
    public enum DesignSystem
    {
        ELMetric = 0,
        Imperial = 1
    }

    /// <summary>Design method; stored as the module setting DefaultNAStandard (0 = LRFD).</summary>
    public enum NAStandard
    {
        LRFD = 0,
        ASD = 1
    }

    /// <summary>Thread condition of bolts in shear; stored as a module setting (0 = decide from the joint).</summary>
    public enum eBoltThreadCondition
    {
        eFigureOutBoltThreadCondition = 0,
        eThreadedPartAssumedToLieInTheShearPlane = 1
    }

    /// <summary>Format of the detailed report; setting 0 writes .rtf, any other .html.</summary>
    public enum eDetailedReportFormat
    {
        eDetailedRTFReport = 0,
        eDetailedHTMLReport = 1
    }

    /// <summary>Format of the text report; setting 0 writes the conclusion report, any other the short report.</summary>
    public enum eTextReportFormat
    {
        eNormalFormat = 0,
        eShortFormat = 1
    }

    /// <summary>Sections of the defaults table that GetDefaultInt/Double/String read.</summary>
    public enum ASDefaultsData
    {
        ALL_APPLICATIONS = 0,
        NODE = 1,
        PLATE = 300,
        FASTENER = 401,
        WELD = 800
    }

    /// <summary>The same defaults-table sections, as ShearPlateNewDesign names them.</summary>
    public static partial class DefaultsTable
    {
        public enum DefaultsTableEnum
        {
            JointDesign = 0,
            JointDesignMaterial = 300,
            JointDesignBolts = 401,
            JointDesignWelds = 800
        }
    }

    /// <summary>Beam-to-column gusset connection type (joint parameter BGConnectionType, default 1).</summary>
    public enum eBGConnectionType
    {
        WeldPlate = 1,
        BoltsPlate = 2,
        WeldBoltsPlate = 3
    }

    /// <summary>Which bolted parts get slotted holes (joint parameters SlottedParts*, default 0 = none).</summary>
    public enum enumPartsToSlot
    {
        e_1stPartOnly = 1,
        e_2ndPartOnly = 2,
        e_Both = 3
    }

    /// <summary>The same slotted-parts setting, as BracingToPlateDesign.BasePlateBoltPresizeAndColumnPattern names it.</summary>
    public enum eSlottedType
    {
        kFlange = 1,
        kWeb = 2,
        kBothFlangeWeb = 3
    }

    /// <summary>Angle legs (LongLegSide*, and the slotted-parts setting of the gusset bolts).</summary>
    public enum ELongSide
    {
        LS_outstandLeg = 1,
        LS_insideLeg = 2,
        All = 3
    }

    /// <summary>Slot direction (SlotDirection*, default 0 = horizontal).</summary>
    public enum enumSlotDirection
    {
        e_horizontal = 0
    }

    public enum eBoltSlotDirection
    {
        kHorizontal = 0
    }

    public enum ESlotDir
    {
        ESlotDirLargury = 0
    }

    /// <summary>Yes/no joint parameters.</summary>
    public enum JntDsnBoolean
    {
        kYes = 1
    }

    /// <summary>Layout of a two-column bolt group (BoltLayout*): 1 = symmetrical about the gauge line.</summary>
    public enum TwoElementLayout
    {
        e_Symmetrical = 1
    }

    /// <summary>Bolt stagger of angle clips (BoltStagger*, default 0).</summary>
    public enum AngleClipBoltStagger
    {
        e_Notstaggered11 = 0,
        e_Notstaggered22 = 1,
        e_12staggered21 = 2,
        e_Notstaggered12 = 3,
        e_21staggered12 = 4
    }

    /// <summary>End plate of the column connection (CreateEndPlatePg9): 0 = none, 2 = trimmed to the column.</summary>
    public enum eBoltsOnGaugeLin
    {
        bglNo = 0,
        bglTrimColumn = 2
    }

    /// <summary>Kind of loading cases computeTheEfforts builds (0 = with moments, as for base plates).</summary>
    public enum CasesType
    {
        Simple = 0
    }

    /// <summary>Defaults-table section of the bolt definitions.</summary>
    public enum eAS_Ranges
    {
        e_Bolts2D3D_Definitions = 401
    }

    /// <summary>Front plate type (PlateType, default 0); DIRECTED is the column-flange plate.</summary>
    public enum eEndPlateType
    {
        AUTO = 0,
        X_DIRECTION = 1,
        Y_DIRECTION = 2,
        DIRECTED = 3
    }

    /// <summary>Side of a splice the forces refer to.</summary>
    public enum eTorsorsReference
    {
        NO_NODE = 0,
        LEFT_NODE = 1,
        RIGHT_NODE = 2
    }

    /// <summary>Edge the bolt distances are measured from (BoltDistFrom, default 0).</summary>
    public enum eBoltsReference
    {
        FROM_TOP = 0,
        FROM_BOTTOM = 1
    }

    /// <summary>Where the bolt-group distances are taken from (DistToPrevBolt).</summary>
    public enum eBoltsDistribution
    {
        BEAM_MAIN = 0
    }

    /// <summary>Plate orientation (Orientation).</summary>
    public enum eOrientation
    {
        Y_DIRECTION = 1
    }

    /// <summary>Gusset chamfer type (Chamfer, default 2); 3 = full.</summary>
    public enum eChamferType
    {
        FULL = 3
    }

    /// <summary>Location of the brace-to-gusset welds (Diag*GussetWeldLocation, default 0 = at the edges).</summary>
    public enum eWeldLocation
    {
        AT_EDGES = 0
    }

    /// <summary>Which outside bolt rows are checked (OutsideBolts, default none).</summary>
    public enum eCheckOutsiders
    {
        eCheckNone = 0,
        eCheckTopFlange = 1,
        eCheckBottomFlange = 2
    }

    /// <summary>Number of connected parts handed to RectangularBoltPattern.</summary>
    public enum eRectangularBoltPatternUpdate
    {
        BY_DISTANCES = 2
    }
}
