// Stand-in for the host's prompt database (Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb):
// readUPS_PRP gives the short label of a prompt number, read from stubs/data/ups_prp.tsv.
using System.Collections.Generic;
using System.IO;
using NAHostStubs;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstCrtlDb
    {
        readonly Dictionary<int, string> m_prompts = new Dictionary<int, string>();

        AstCrtlDb()
        {
            foreach (string line in File.ReadAllLines(StubData.PathOf("ups_prp.tsv"))) {
                string[] cells = line.Split('\t');
                if (cells.Length == 2 && int.TryParse(cells[0], out int number)) {
                    m_prompts[number] = cells[1];
                }
            }
        }

        public static AstCrtlDb Instance { get; } = new AstCrtlDb();

        /// <summary>The label of a prompt number; the number itself when the database has none.</summary>
        public string readUPS_PRP(int number)
        {
            return m_prompts.TryGetValue(number, out string text) ? text : number.ToString();
        }
    }
}
