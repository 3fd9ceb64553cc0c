// Stand-in for the host's base database (Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorBase):
// the bolt diameters available, read from the "bolt diameter" rows of stubs/data/bolt_choices.tsv
// (the same list for every standard, set and material).
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorBase
    {
        AstorBase()
        {
        }

        public static AstorBase Instance { get; } = new AstorBase();

        /// <summary>
        /// The next bolt diameter (mm) larger than the given one for a bolt standard, set and material;
        /// available is false, and the given diameter comes back, when there is none larger.
        /// </summary>
        public double getNextAvailableBoltDiameter(string standard, string set, string material, double diameter, out bool available)
        {
            var diameters = new List<double>();
            foreach (string[] cells in AstorJointsCalculation.Rows("bolt_choices.tsv", false)) {
                if (cells.Length > 2 && cells[0] == "bolt" && cells[1] == "diameter") {
                    diameters.Add(double.Parse(cells[2], CultureInfo.InvariantCulture));
                }
            }
            diameters.Sort();
            foreach (double next in diameters) {
                if (next > diameter + 1e-6) {
                    available = true;
                    return next;
                }
            }
            available = false;
            return diameter;
        }
    }
}
