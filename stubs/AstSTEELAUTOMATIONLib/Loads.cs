// Stand-in for the CAD host's loading cases of a joint (AstSTEELAUTOMATIONLib.IJointLoadingCase(s),
// JointEffort(s)): named cases, each holding its efforts in order (M, N, V as the modules read them).
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>One effort of a loading case.</summary>
    public partial interface JointEffort
    {
        /// <summary>What the effort is (e.g. M, N, V).</summary>
        string Name { get; set; }
        double Value { get; set; }
    }

    public partial class JointEffortClass : JointEffort
    {
        public string Name { get; set; } = "";
        public double Value { get; set; }
    }

    /// <summary>The efforts of a loading case, in order.</summary>
    public partial interface JointEfforts
    {
        int Count { get; }
        JointEffort this[int index] { get; }
        void Add(JointEffort effort);
    }

    public partial class JointEffortsClass : JointEfforts
    {
        readonly List<JointEffort> m_efforts = new List<JointEffort>();

        public int Count => m_efforts.Count;

        public JointEffort this[int index] => m_efforts[index];

        public void Add(JointEffort effort)
        {
            m_efforts.Add(effort);
        }
    }

    /// <summary>A named loading case of a joint.</summary>
    public partial interface IJointLoadingCase
    {
        string Name { get; set; }
        JointEfforts JointEfforts { get; set; }
    }

    public partial interface JointLoadingCase : IJointLoadingCase
    {
    }

    public partial class JointLoadingCaseClass : JointLoadingCase
    {
        public string Name { get; set; } = "";
        public JointEfforts JointEfforts { get; set; } = new JointEffortsClass();
    }

    /// <summary>The loading cases a module has on a joint.</summary>
    public partial interface IJointLoadingCases
    {
        int Count { get; }
        IJointLoadingCase this[int index] { get; }
    }

    public partial class JointLoadingCasesClass : IJointLoadingCases
    {
        public readonly List<IJointLoadingCase> Cases = new List<IJointLoadingCase>();

        public int Count => Cases.Count;

        public IJointLoadingCase this[int index] => Cases[index];

        public void Add(IJointLoadingCase loadingCase)
        {
            Cases.Add(loadingCase);
        }
    }
}
