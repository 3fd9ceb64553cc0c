// Stand-in for the host automation library's extension of a design module
// (AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension): the parameters a module uses, and the flag
// by which the simple loads page asks the module to recompute its automatic loads.
using System;

namespace AstSTEELAUTOMATIONLib
{
    public partial interface INodeStressAppModuleExtension
    {
        /// <summary>1 when the simple loads page is to recompute the module's automatic loads.</summary>
        int RecalculateSimpleMaxTorsor { get; set; }
        /// <summary>The names of the joint parameters the module uses.</summary>
        void GetUsedParameters(ref Array pUsedParams);
    }
}
