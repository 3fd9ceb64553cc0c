// Stand-in helper: locates the stand-in catalogues in stubs/data, copied beside the stubs assembly.
using System.IO;

namespace NAHostStubs
{
    internal static class StubData
    {
        /// <summary>Full path of a catalogue file in the data folder next to this assembly.</summary>
        public static string PathOf(string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(StubData).Assembly.Location), "data", fileName);
        }
    }
}
