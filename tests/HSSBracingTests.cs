using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using NAJointDesignHost;
using Xunit;
using static NAJointDesign.Tests.HostPages;
using static NAJointDesign.Tests.HostReports;

namespace NAJointDesign.Tests
{
    /// <summary>
    /// HSS bracing joints (a brace slotted onto a butt strap, spliced to a gusset by sandwich plates) checked,
    /// presized and shown as the host does: the sample joints of example/joints through the example's loader.
    /// </summary>
    public class HSSBracingTests
    {
        /// <summary>The detailed report (.rtf or .html) with its characters decoded.</summary>
        static string Detailed(JointFile file)
        {
            string report = File.ReadAllText(file.Module.GetLastReportFilename(false));
            return WebUtility.HtmlDecode(Regex.Replace(report, @"\\u([0-9]+)\?", m => ((char)int.Parse(m.Groups[1].Value)).ToString()));
        }

        [Fact]
        public void CheckWritesBothReportsWithTheComputedValues()
        {
            JointFile file = HostJoint.Load("hssbracing-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string prefix = file.Joint.OutputFileName;
            Assert.Equal(prefix + ".rtf", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            foreach (string report in new[] { text, File.ReadAllText(prefix + ".rtf") }) {
                Assert.Contains(T("HSSBracingSimple_ReportTitle"), report);
                Assert.Contains("HSS6X6X3/8", report);
                Assert.Contains("W14X90", report);
                Assert.Contains(T("JCheck_WeldOnColumnGusset"), report);
            }
            // J3.6: 0.75 x 4 bolts x 54 ksi x 0.4418 in² (3/4 in. A325-N) against N projected on the column face, 150 x cos 45°.
            Assert.Equal(new[] { 106.07, 318.36 }, Inequality(text, "JCheck_BoltsOnGusset", "JCheck_BoltStrengthVerification"));
            // J3.10: the sandwich plate's edge bolts govern, 1.2 x (38.1 − 20.64 / 2) mm x 9.525 mm x 58 ksi = 126.98 kN a bolt, x 4 x 0.75.
            Assert.Equal(new[] { 150.0, 380.95 }, Inequality(text, "JCheck_BoltsOnGusset", "JCheck_BoltBearingChecking"));
            // J4.1: 0.9 x 46 ksi x 7.58 in²; rupture 0.75 x U x 58 ksi x (Ag − 2 x (12.7 + 1.6) mm x 0.349 in.), with the shear lag
            // of Table D3.1 case 6, U = 1 − (B² + 2BH) / (4 (B + H)) / l = 1 − 2.25 in. / 8 in.
            Assert.Equal(new[] { 150.0, 1395.91 }, Inequality(text, "JCheck_BraceTensionStrength", "JCheck_TensionYieldingStrength"));
            Assert.Equal(new[] { 150.0, 999.55 }, Inequality(text, "JCheck_BraceTensionStrength", "JCheck_TensionRuptureStrength"));
            // Whitmore width 2 x 76.2 mm x tan 30° + 76.2 mm = 164.2 mm; 0.75 x 164.2 mm x 12.7 mm x 36 ksi.
            Assert.Equal(new[] { 150.0, 388.18 }, Inequality(text, "JCheck_GussetTensionStrength", "JCheck_WhitmoreSection"));
            // Two 300 mm welds of 7.9375 mm take H = V = 106.07 kN and H x 175.4 mm, from the gusset's middle on the face (the
            // bolts' lowest corner up 300 mm) to the work point: √((22.3 + 78.1)² + 22.3²) MPa against 0.75 x 0.6 x 70 ksi.
            Assert.Equal(new[] { 102.8, 217.2 }, Inequality(text, "JCheck_WeldOnColumnGusset", "JCheck_WeldStrengthCheck"));
            // The sandwich plate's rupture (J4.1b, Fu on An), 0.75 x 58 ksi x (152.4 − 2 x (20.64 + 2)) mm x 9.525 mm, is the least capacity.
            Assert.Equal(306.03, Convert.ToDouble(file.Joint.JointParams["ConnectionCapacityMaxV"]) / 1000.0, 2);
        }

        [Fact]
        public void ALoadAboveACapacityTurnsTheStatusToCheck()
        {
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => SetEfforts(f, N: 320000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(new[] { 320.0, 306.03 }, Inequality(text, "JTensionStrengthSandwichPlate", "JCheck_TensionRuptureStrength"));
            Assert.Contains(PromptsBase.LoadString("Conclusion_Failed", true), text);
        }

        [Fact]
        public void WithoutALoadingCaseTheCheckIsUnknownAndWritesNothing()
        {
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => f.Joint.ModuleLoadingCases("HSSBracingSimpleDesign").Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.PresizeJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
            Assert.Empty(file.Joint.WrittenParams);
        }

        [Fact]
        public void CompressionAddsTheGussetBucklingCheck()
        {
            // Thornton's length, the mean of the three from the gusset's edges: (132.26 + 32.21 + 68.13) mm / 3 = 77.53 mm,
            // K = 0.65, r = t / √12: KL/r = 13.7 ≤ 25, so Fcr = Fy (J4.4), 0.75 x 36 ksi x 164.2 mm x 12.7 mm.
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => SetEfforts(f, N: -150000));
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 150.0, 388.18 }, Inequality(Text(file), "JCheck_GussetTensionStrength", "JCheck_GussetBuckling"));
        }

        [Theory]
        [InlineData(0.0)]
        [InlineData(90.0)]
        public void TheGussetLiesInThePlaneOfTheBraceAndTheColumnHoweverTheBraceIsTurned(double rotation)
        {
            // The gusset's edge on the column face runs along the column (300 mm from the bolts' lowest corner up), so
            // its weld takes H x 175.4 mm with either of the square brace's sides in the frame's plane.
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => ((BeamClass)((AstObjectsArrClass)f.Joint.InputObjects).Items[1]).Rotation = rotation);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 102.8, 217.2 }, Inequality(Text(file), "JCheck_WeldOnColumnGusset", "JCheck_WeldStrengthCheck"));
        }

        [Fact]
        public void PresizeRaisesTheBoltsAndTheWeldUntilTheyPass()
        {
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => {
                f.Joint.JointParams["BoltsDiameter"] = 12.7;
                f.Joint.JointParams["WeldColumnGusset"] = 4.0;
                f.Joint.JointParams["Sw1Thick"] = 12.7;
                SetEfforts(f, N: 220000);
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // 1/2 in. bolts carry 0.75 x 4 x 54 ksi x 0.196 in² = 141.5 kN < 220 x cos 45° = 155.6 kN; 5/8 in. carry 221.08 kN.
            Assert.Equal(new object[] { 15.875, 15.875 }, written["BoltsDiameter"].ToArray());
            // The weld grows by 1 mm a try (metric) until the elastic stress passes: 5 mm gives 239 MPa, 6 mm 199.5 MPa.
            Assert.Equal(6.0, written["WeldColumnGusset"].Single());
            Assert.Equal(new[] { 155.56, 221.08 }, Inequality(Text(file), "JCheck_BoltsOnGusset", "JCheck_BoltStrengthVerification"));
        }

        [Fact]
        public void EachLoadingCaseLoadsTheBoltedEndPlateWithItsOwnForce()
        {
            // Round brace, gusset on an end plate bolted to the column flange; ULS1 120 kN compression, ULS2 150 kN tension.
            JointFile file = HostJoint.Load("hssbracing-round-endplate.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(file.Joint.OutputFileName + ".html", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            // The end plate's 8 bolts (0.75 x 8 x 23.86 kips) take the force's component along the column, |N| x cos 45°.
            Assert.Equal(new[] { 19.08, 143.14 }, Inequality(text, "Loading case: ULS1", "JCheck_ColumnEp2", "JCheck_BoltStrengthVerification"));
            Assert.Equal(new[] { 23.84, 143.14 }, Inequality(text, "Loading case: ULS2", "JCheck_ColumnEp2", "JCheck_BoltStrengthVerification"));
            // Only the compression case checks the gusset's buckling.
            Assert.Single(Regex.Matches(text, Regex.Escape(T("JCheck_GussetBuckling"))).Cast<Match>());
            string html = Detailed(file);
            Assert.Contains("HSS6.625X0.280", html);
            Assert.Contains("ULS2", html);
        }

        [Fact]
        public void ACompressedBraceFailsTheEndPlatesBoltsAsATensionedOneDoes()
        {
            // Both cases in compression, the end plate bolted by one row of two 1/2 in. bolts: 0.75 x 2 x 54 ksi x 0.1963 in²
            // = 15.9 kips against |N| x cos 45° = 150 kN x 0.7071 = 23.84 kips in ULS2.
            JointFile file = HostJoint.Load("hssbracing-round-endplate.joint", f => {
                f.Joint.JointParams["NumberOfBolts"] = 1;
                f.Joint.JointParams["BoltsDiameterPg"] = 12.7;
                SetEfforts(f, N: -150000, caseName: "ULS2");
            });
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 23.84, 15.9 }, Inequality(Text(file), "Loading case: ULS2", "JCheck_ColumnEp2", "JCheck_BoltStrengthVerification"));
        }

        [Fact]
        public void AnEndPlateCutInOnOneSideOnlyNarrowsThatSidesEdge()
        {
            // Width layout 2, the plate 2 in. inside the 12 in. flange on the right only: the bolts on the 5.5 in. gauge keep
            // (12 − 5.5) / 2 = 3.25 in. on the left and 3.25 − 2 = 1.25 in. on the right, less than the rows' 1.5 in. edges.
            JointFile file = HostJoint.Load("hssbracing-round-endplate.joint", f => {
                f.Joint.JointParams["WidthLayoutPg9"] = 2;
                f.Joint.JointParams["WidthOffset2Pg9"] = 50.8;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 1.0, 1.25 }, Inequality(Text(file), "Loading case: ULS2", "JCheck_ColumnEp2", "Conditions_Bolts_MinEdgeDist1"));
        }

        [Theory]
        // The gusset-to-end-plate weld runs along the shorter of the two plates: the typed 304.8 mm (layout 1), the gusset's
        // 304.8 mm (layout 0), or 2 x 38.1 + 2 x 76.2 = 228.6 mm from three bolt rows (layout 3); fH and fV go as 1 / L,
        // fM as 1 / L².
        [InlineData(1, 4, 14.66)]
        [InlineData(0, 4, 14.66)]
        [InlineData(3, 3, 24.39)]
        public void TheEndPlateWeldTakesThePlatesHeightByItsLayout(int layout, int bolts, double stress)
        {
            JointFile file = HostJoint.Load("hssbracing-round-endplate.joint", f => {
                f.Joint.JointParams["HeightLayoutPg9"] = layout;
                f.Joint.JointParams["NumberOfBolts"] = bolts;
                f.Joint.JointParams["EdgeDistance3"] = 38.1;
                f.Joint.JointParams["EdgeDistance4"] = 38.1;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { stress, 31.5 }, Inequality(Text(file), "Loading case: ULS2", "JCheck_ColumnGuss2", "JCheck_WeldStrengthCheck"));
        }

        [Fact]
        public void AButtStrapAsWideAsTheBracesInsideCentresItsBoltRows()
        {
            // Bs1Type 2: the strap fills the brace's inside, 152.4 − 2 x 8.865 mm = 134.67 mm; its two rows 76.2 mm apart
            // leave (134.67 − 76.2) / 2 = 29.2 mm to each edge, the least edge distance of the strap's bolts.
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => f.Joint.JointParams["Bs1Type"] = 2);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 26.0, 29.2 }, Inequality(Text(file), "JCheck_BoltsOnButtStrapPlate", "Conditions_Bolts_MinEdgeDist1"));
        }

        [Theory]
        // Rectangular HSS, Table D3.1 case 6, l ≥ H: U = 1 − x̄ / l, x̄ = (B² + 2BH) / (4 (B + H)) = 2.25 in., l = 8 in.
        [InlineData("hssbracing-column.joint", 203.2, 0.719)]
        // Round HSS, case 5: l ≥ 1.3 D gives U = 1; D ≤ l < 1.3 D gives 1 − D / (π l) (7.5 in.); a slot shorter than D, none.
        [InlineData("hssbracing-round-endplate.joint", 228.6, 1.0)]
        [InlineData("hssbracing-round-endplate.joint", 190.5, 0.719)]
        [InlineData("hssbracing-round-endplate.joint", 152.4, 0.0)]
        public void TheBracesShearLagFollowsItsShapeAndTheSlotLength(string joint, double slot, double U)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.JointParams["Bs1SlotLength"] = slot);
            eJointStatus status = file.Module.CheckJoint();
            Assert.Equal(U == 0.0 ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK, status);
            Match values = Regex.Match(Detailed(file), @"0\.75 × 1 × ([0-9.]+) × ");
            Assert.True(values.Success, "no rupture values in the reports");
            Assert.Equal(U, double.Parse(values.Groups[1].Value, CultureInfo.InvariantCulture), 3);
        }

        [Fact]
        public void AutomaticValuesTakeTheBracesTensileYieldStrength()
        {
            // 0.9 x 46 ksi x 7.58 in² = 1395.91 kN: the brace yields, the connection does not hold it.
            JointFile file = HostJoint.Load("hssbracing-column.joint", f => f.Joint.ModuleData("HSSBracingSimpleDesign")["AutomaticValues"] = 1);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 1395.91, 1395.91 }, Inequality(Text(file), "JCheck_BraceTensionStrength", "JCheck_TensionYieldingStrength"));
        }

        [Theory]
        [InlineData("hssbracing-column.joint", "HSS Bracing Simple", "19.05", false)]
        [InlineData("hssbracing-complex.joint", "HSS Bracing Complex", "22.225", true)]
        public void DialogShowsTheBoltsAndWritesAnEditAndTheOverrideToggle(string joint, string title, string diameter, bool inForce)
        {
            JointFile file = HostJoint.Load(joint);
            string shownTitle = null, shownDiameter = null;
            bool shownInForce = false;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                shownTitle = dlg.Text;
                Control bolts = Named(dlg, "axBolts");
                ComboBox diameterBox = bolts.Controls.OfType<ComboBox>().Last();
                shownDiameter = diameterBox.Text;
                diameterBox.Text = "25.4";
                CheckBox toggle = (CheckBox)Named(dlg, "axCheckBolts");
                shownInForce = toggle.Checked;
                toggle.Checked = !toggle.Checked;
            };
            if (file.Module is HSSBracingSimpleDesign) {
                ShowDialog<HSSBracingSimpleParametersDlg>(file, act);
            } else {
                ShowDialog<HSSBracingComplexParametersDlg>(file, act);
            }
            Assert.Equal(title, shownTitle);
            Assert.Equal(diameter, shownDiameter);
            Assert.Equal(inForce, shownInForce);
            Assert.Equal(25.4, file.Joint.OvrdParams["BoltsDiameter"]);
            Assert.Equal("ASTM A325", file.Joint.OvrdParams["BoltsStandard"]);
            foreach (string name in new[] { "BoltsDiameter", "BoltsStandard", "BoltsMaterial", "BoltsSet" }) {
                Assert.Equal(inForce ? 0 : 1, file.Joint.OvrdAttrs[name]);
            }
        }

        [Fact]
        public void PresizeStartsFromTheDiameterTheDialogPutInForce()
        {
            JointFile file = HostJoint.Load("hssbracing-column.joint");
            ShowDialog<HSSBracingSimpleParametersDlg>(file, dlg => {
                Named(dlg, "axBolts").Controls.OfType<ComboBox>().Last().Text = "22.225";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(22.225, file.Joint.WrittenParams.First(p => p.Key == "BoltsDiameter").Value);
        }

        [Theory]
        [InlineData("hssbracing-column.joint", "150000")]
        [InlineData("hssbracing-complex.joint", "250000")]
        public void LoadsPageShowsTheBracesForceAndAnEditReplacesTheCase(string joint, string shown)
        {
            JointFile file = HostJoint.Load(joint);
            string[] row = EditLoadsCell(file, 0, 1, "320000", page => Assert.False(Inner<CheckBox>(Named(page, "axCheckAutomaticValues")).Checked))[0];
            Assert.Equal(new[] { "0", shown, "0" }, row);
            IJointLoadingCase simple = file.Joint.ModuleLoadingCases(file.Module.GetType().Name).Cases.Single(c => c.Name == "SimpleMaxTorsor");
            Assert.Equal(320000.0, (double)simple.JointEfforts[1].Value);
            if (file.Module is HSSBracingSimpleDesign) {
                Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
                Assert.Contains("320 kN", Text(file));
            }
        }

        [Fact]
        public void LoadsPageOfADetailedJointShowsTheLargestOfItsCases()
        {
            JointFile file = HostJoint.Load("hssbracing-round-endplate.joint");
            string[] row = null;
            ShowLoadsPage(file, page => {
                DataGridView grid = Inner<DataGridView>(Named(page, "axSimpleTorsors"));
                row = grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
                Assert.True(grid.Rows[0].Cells.Cast<DataGridViewCell>().All(c => c.ReadOnly));
            });
            // ULS1 −120 kN, ULS2 150 kN on the brace.
            Assert.Equal(new[] { "0", "150000", "0" }, row);
        }

        [Fact]
        public void SettingsPageElectrodeSetsTheWeldsCapacity()
        {
            JointFile file = HostJoint.Load("hssbracing-column.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));
            ComboBox electrode = page.Controls.OfType<ComboBox>().Single(b => b.Name == "WeldElectrode");
            Assert.Equal("E70XX", electrode.Text);
            Assert.Equal("RTF", page.Controls.OfType<ComboBox>().Single(b => b.Name == "ReportFormat").Text);
            electrode.SelectedIndex = electrode.FindStringExact("E80XX");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            // 0.75 x 0.6 x 80 ksi
            Assert.Equal(new[] { 102.8, 248.2 }, Inequality(Text(file), "JCheck_WeldOnColumnGusset", "JCheck_WeldStrengthCheck"));
        }

        [Fact]
        public void DetailedLoadsPageListsTheBracesCases()
        {
            JointFile file = HostJoint.Load("hssbracing-round-endplate.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            ListView cases = Control.FromHandle(new IntPtr(pages.Single().hWnd)).Controls.OfType<ListView>().Single();
            Assert.Equal(new[] { "ULS1|0|-120000|0", "ULS2|0|150000|0" },
                cases.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
        }
    }
}
