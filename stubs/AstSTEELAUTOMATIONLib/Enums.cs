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
}
