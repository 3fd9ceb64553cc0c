using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;
using static NAJointDesign.Tests.HostPages;
using static NAJointDesign.Tests.HostReports;

namespace NAJointDesign.Tests
{
    /// <summary>
    /// The front plate splice, the gable wall end plate and the plate splice (dialog and loads page only) through
    /// the sample joints of example/joints, as the host runs them.
    /// </summary>
    public class SpliceTests
    {
        [Fact]
        public void SpliceCheckWritesBothSidesWithTheForcesOnThePlates()
        {
            JointFile file = HostJoint.Load("splice-beam.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            string rtf = File.ReadAllText(file.Module.GetLastReportFilename(false));
            foreach (string report in new[] { text, rtf }) {
                Assert.Contains(Texts.GetString("FrontPlateSplice_ReportTitle"), report);
                Assert.Contains("W18X50", report);
                Assert.Contains(Texts.GetString("JCheck_PryingCheck"), report);
            }
            Assert.Contains(Texts.GetString("LEFT_SideCheck_Title"), text);
            Assert.Contains(Texts.GetString("RIGHT_SideCheck_Title"), text);
            // The shear lies in the plates, the tension is normal to them. Eight 3/4 in. A325-N bolts, J3.6:
            // 8 x 0.75 x 54 ksi x 0.4418 in² = 636.71 kN.
            Assert.Equal(new[] { 150.0, 636.71 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            // The weld takes the resultant: sqrt(150² + 100²) = 180.28 kN.
            Assert.Equal(180.28, Inequality(text, "JCheck_WeldStrengthCheck")[0]);
            Assert.Equal(100.0, Inequality(text, "JCheck_PryingCheck")[0]);
            Assert.Equal(636.71, Convert.ToDouble(file.Joint.JointParams["ConnectionCapacityMaxV"]) / 1000.0, 2);
        }

        [Theory]
        [InlineData("Endplate#1", 2341.99, 2089.77)]
        [InlineData("Endplate#2", 2089.77, 2341.99)]
        [InlineData("Plate", 2089.77, 2089.77)]
        public void EachSidesPlateTakesTheMaterialOfItsRole(string role, double first, double second)
        {
            // Bearing, J3.10 with Fu of the side's plate: A36 58 ksi, A572 Gr50 65 ksi (2089.77 x 65 / 58). The right
            // side (input 0) is reported first; a plate of another role is not read: its side keeps the default A36.
            JointFile file = HostJoint.Load("splice-beam.joint", f => {
                PlateClass plate = (PlateClass)(object)f.Joint.CreatedObjects[role == "Endplate#2" ? 1 : 0];
                plate.Material = "A572 Gr50";
                plate.RoleObject = new RoleClass(role);
            });
            file.Module.CheckJoint();
            Assert.Equal(new[] { first, second }, Inequalities(Text(file), "JCheck_BoltBearingChecking").Select(b => b[1]));
        }

        [Fact]
        public void RowsPastTheBeamDepthTakeTheMomentEndPlatePath()
        {
            JointFile file = HostJoint.Load("splice-moment.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            // Plate bending, F11 on the plate's width: 0.9 x 36 ksi x 220.5 mm x (25.4 mm)² / 4 = 7.94 kN·m.
            Assert.Equal(7.94, Inequality(text, "JCheck_EndPlateResistanceAtBending")[1]);
            // The first row 2 in. above the beam: pf = 50.8 mm against db + 10 mm (metric detailing).
            Assert.Contains("29.1 mm ≤ 50.8 mm", text);
            Assert.DoesNotContain(Texts.GetString("JCheck_PryingCheck"), text);

            // The flush splice's rows fit its beams: prying, no plate bending; its first row moved above the beam: bending.
            JointFile flush = HostJoint.Load("splice-beam.joint");
            JointFile raised = HostJoint.Load("splice-beam.joint", f => f.Joint.JointParams["VertStartDistGr1"] = -50.8);
            flush.Module.CheckJoint();
            raised.Module.CheckJoint();
            Assert.DoesNotContain(Texts.GetString("JCheck_EndPlateResistanceAtBending"), Text(flush));
            Assert.Contains(Texts.GetString("JCheck_EndPlateResistanceAtBending"), Text(raised));
            Assert.DoesNotContain(Texts.GetString("JCheck_PryingCheck"), Text(raised));

            // Three rows centred on the beam, (457.2 - 2 x 110) / 2 = 118.6 mm below its top, and a fourth 400 mm below
            // it: 118.6 + 281.4 mm of rows fit the depth, so the flush path.
            JointFile centred = HostJoint.Load("splice-beam.joint", f => {
                f.Joint.JointParams["CenterGr1"] = 1;
                f.Joint.JointParams["NoLinesGr1"] = 3;
                f.Joint.JointParams["NoLinesGr2"] = 1;
                f.Joint.JointParams["VertStartDistGr2"] = 400.0;
            });
            centred.Module.CheckJoint();
            Assert.DoesNotContain(Texts.GetString("JCheck_EndPlateResistanceAtBending"), Text(centred));
            Assert.Contains(Texts.GetString("JCheck_PryingCheck"), Text(centred));
        }

        [Theory]
        [InlineData(-1, 852.72)]
        [InlineData(0, 708.6)]
        [InlineData(1, 708.6)]
        public void AutomaticValuesTakeTheWeakerBeamEachTakenAsTheMainInTurn(int lighter, double shear)
        {
            // Shear strength of the beam, G2.1 (Cv = 1): 0.6 x 50 ksi x d x tw, W18X50 18.0 x 0.355 in. = 852.72 kN,
            // W18X35 17.7 x 0.300 in. = 708.6 kN, whichever of the two members is the lighter.
            JointFile file = HostJoint.Load("splice-beam.joint", f => {
                Data(f)["AutomaticValues"] = 1;
                if (lighter >= 0) {
                    ((BeamClass)(object)f.Joint.InputObjects[lighter]).Profile = ProfileCatalogue.Find(null, "W18X35");
                }
            });
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(shear, Inequality(Text(file), "JCheck_BoltStrengthVerification")[0]);
        }

        [Theory]
        [InlineData("splice-beam.joint", 0, 0, 700000, "JCheck_BoltStrengthVerification")]
        // 1400 kN tension on the eight 3/4 in. bolts: ft = 614 MPa, 1.3 Fnv - Fnv ft / (0.75 Fnt) < 0, so F'nv = 0 (J3.7).
        [InlineData("splice-beam.joint", 0, 1400000, 150000, "BoltStrengthVerificationAtCombinedForces")]
        [InlineData("splice-moment.joint", 150000, 0, 100000, "JCheck_EndPlateResistanceAtBending")]
        [InlineData("gablewall.joint", 0, 0, 400000, "JCheck_BoltStrengthVerification")]
        public void ALoadAboveACapacityTurnsTheStatusToCheck(string joint, double M, double N, double V, string failing)
        {
            JointFile file = HostJoint.Load(joint, f => SetEfforts(f, M, N, V));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            double[] inequality = Inequality(Text(file), failing);
            Assert.True(inequality[0] > inequality[1], string.Join(" > ", inequality));
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), Text(file));
        }

        [Theory]
        [InlineData("splice-beam.joint")]
        [InlineData("gablewall.joint")]
        public void WithoutALoadingCaseTheCheckIsUnknownAndWritesNothing(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases(f.Module.GetType().Name).Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
        }

        [Fact]
        public void SplicePresizeWritesTheGaugeTheRowsAndTheSizes()
        {
            JointFile file = HostJoint.Load("splice-beam.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // The end-plate gauge preset (5 1/2 in., one bolt a side), then a W18's rows of the presize table.
            Assert.Equal(139.7, written["GaugeDist"].Last());
            Assert.Equal(1, written["NoBoltsPerSide"].Last());
            Assert.Equal(4, written["NoLinesGr1"].Last());
            Assert.Equal(76.2, written["VertStartDistGr1"].Last());
            Assert.Equal(19.05, written["BoltsDiameter"].Last());
            Assert.Equal(19.05, written["PlateThickness"].Last());
            Assert.Equal(8.0, written["WeldThickAtFlange"].Last());
            Assert.True(File.Exists(file.Joint.OutputFileName + ".txt"));
        }

        [Fact]
        public void GableWallCheckProjectsTheColumnShearOnTheSlopedPlate()
        {
            JointFile file = HostJoint.Load("gablewall.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Contains(Texts.GetString("GableWallEP_ReportTitle"), text);
            Assert.Contains("W8X31", text);
            // The rafter rises 1 in 10: 40 kN x cos 5.71° = 39.80 kN in the plate, 40 x sin = 3.98 kN on the bolts in
            // tension. Four 3/4 in. A325-N bolts: 4 x 79.59 kN = 318.36 kN.
            Assert.Equal(new[] { 39.8, 318.36 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            Assert.Equal(3.98, Inequality(text, "JCheck_PryingCheck")[0]);
            // Edge distances: the gauge (3 1/2 in. for the rafter's flange) centred on its width + 2 x 10 mm.
            Assert.Contains("26 mm ≤ 35.8 mm", text);

            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(19.05, file.Joint.WrittenParams.Last(p => p.Key == "BoltDiameter").Value);
            Assert.Equal(12.7, file.Joint.WrittenParams.Last(p => p.Key == "PlateThickness").Value);
        }

        [Theory]
        [InlineData("splice-beam.joint", 424.48)]
        [InlineData("gablewall.joint", 212.24)]
        public void SettingsPageSwitchedToAsdGivesAsdCapacities(string joint, double capacity)
        {
            // ASD, J3.6: 54 ksi x 0.4418 in² / 2.00 = 53.06 kN a bolt (8 and 4 bolts).
            JointFile file = HostJoint.Load(joint);
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));
            ComboBox standard = page.Controls.OfType<ComboBox>().Single(b => b.Name == "DefaultNAStandard");
            Assert.StartsWith("LRFD", standard.Text);
            standard.SelectedIndex = standard.FindString("ASD");
            file.Module.CheckJoint();
            Assert.Equal(capacity, Inequality(Text(file), "JCheck_BoltStrengthVerification")[1]);
            Assert.Contains("ASD", WebUtility.HtmlDecode(File.ReadAllText(file.Module.GetLastReportFilename(false))));
        }

        [Theory]
        [InlineData("splice-beam.joint", "SimpleMaxTorsor|0|100000|150000")]
        [InlineData("splice-moment.joint", "SimpleMaxTorsor|120000|0|100000")]
        [InlineData("gablewall.joint", "SimpleMaxTorsor|0|0|40000")]
        public void DetailedLoadsPageListsTheJointsCase(string joint, string row)
        {
            JointFile file = HostJoint.Load(joint);
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            ListView cases = Control.FromHandle(new IntPtr(pages.Single().hWnd)).Controls.OfType<ListView>().Single();
            Assert.Equal(new[] { row }, cases.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
        }

        [Theory]
        [InlineData("splice-beam.joint", "BoltsDiameter")]
        [InlineData("gablewall.joint", "BoltDiameter")]
        public void EndPlateDialogWritesTheBoltEditAndTheOverrideToggle(string joint, string diameter)
        {
            JointFile file = HostJoint.Load(joint);
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                ComboBox shown = Named(dlg, "axBolts").Controls.OfType<ComboBox>().Last();
                Assert.Equal("19.05", shown.Text);
                shown.Text = "22.225";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
            };
            if (file.Module is FrontPlateSpliceDesign) {
                ShowDialog<FrontPlateSpliceParametersDlg>(file, act);
            } else {
                ShowDialog<GableWallEPParametersDlg>(file, act);
            }
            Assert.Equal(22.225, file.Joint.OvrdParams[diameter]);
            Assert.Equal(1, file.Joint.OvrdAttrs[diameter]);
            // In force, presize takes the override as its start and the check then has 7/8 in. bolts:
            // 0.75 x 54 ksi x 0.6013 in² = 108.33 kN a bolt.
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(22.225, file.Joint.WrittenParams.Last(p => p.Key == diameter).Value);
            file.Module.CheckJoint();
            Assert.Equal(file.Module is FrontPlateSpliceDesign ? 866.64 : 433.32, Inequality(Text(file), "JCheck_BoltStrengthVerification")[1]);
        }

        [Fact]
        public void PlateSpliceDialogShowsTheStoredOverridesAndWritesEdits()
        {
            JointFile file = HostJoint.Load("splice-plates.joint");
            string gap = null, splice = null;
            bool bolts = false;
            ShowDialog<SpliceJointParametersDlg>(file, dlg => {
                AssertLaidOut(dlg);
                Assert.Equal("Splice Joint", dlg.Text);
                bolts = ((CheckBox)Named(dlg, "axCheckBolts")).Checked;
                splice = Inner<ComboBox>(Named(dlg, "axSpliceType")).Text;
                TextBox clearance = Inner<TextBox>(Named(dlg, "axClearance"));
                gap = clearance.Text;
                clearance.Text = "12";
                ((CheckBox)Named(dlg, "axCheckClearance")).Checked = true;
                Inner<ComboBox>(Named(dlg, "axConnectionType")).SelectedIndex = 1;
            });
            Assert.True(bolts);
            Assert.Equal("10", gap);
            Assert.Equal("Splice type 1", splice);
            // The gap is split between the two beams; one choice sets the web's and both flanges' connection.
            Assert.Equal(6.0, file.Joint.OvrdParams["GapTo1stBeam"]);
            Assert.Equal(6.0, file.Joint.OvrdParams["GapTo2ndBeam"]);
            Assert.Equal(1, file.Joint.OvrdAttrs["GapTo2ndBeam"]);
            Assert.Equal(new object[] { 1, 1, 1 }, new[] { "WebPlateConnectionType", "FlangePlateConnectionTypeTop", "FlangePlateConnectionTypeBottom" }.Select(n => file.Joint.OvrdParams[n]));
        }

        [Theory]
        [InlineData("splice-beam.joint", false, "0|100000|150000")]
        [InlineData("splice-moment.joint", true, "120000|0|100000")]
        [InlineData("splice-plates.joint", true, "60000|0|90000")]
        public void LoadsPageShowsTheCaseAndAnEditReplacesIt(string joint, bool momentEditable, string shown)
        {
            JointFile file = HostJoint.Load(joint);
            bool editable = false;
            string[] row = EditLoadsCell(file, 0, 2, "700000", page => editable = !Inner<DataGridView>(Named(page, "axSimpleTorsors")).Rows[0].Cells[0].ReadOnly)[0];
            Assert.Equal(shown, string.Join("|", row));
            Assert.Equal(momentEditable, editable);
            IJointLoadingCase simple = file.Joint.ModuleLoadingCases(file.Module.GetType().Name).Cases.Single(c => c.Name == "SimpleMaxTorsor");
            Assert.Equal(700000.0, (double)simple.JointEfforts[2].Value);
            if (file.Module is FrontPlateSpliceDesign && !momentEditable) {
                // 700 kN is more than the eight bolts' 636.71 kN.
                Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
                Assert.Equal(new[] { 700.0, 636.71 }, Inequality(Text(file), "JCheck_BoltStrengthVerification"));
            }
        }
    }
}
