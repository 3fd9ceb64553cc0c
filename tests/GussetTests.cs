using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;
using static NAJointDesign.Tests.HostPages;
using static NAJointDesign.Tests.HostReports;

namespace NAJointDesign.Tests
{
    /// <summary>
    /// The double and triple gusset joints (two or three braces bolted to one gusset plate welded to the
    /// member) checked, presized and shown as the host does, from the sample joints of example/joints.
    /// </summary>
    public class GussetTests
    {
        static string Module(string joint) => joint.StartsWith("double") ? "DoubleGussetDesign" : "TripleGussetDesign";

        /// <summary>Replaces the joint's cases by detailed cases, each with the axial forces N1 and N2 of the two braces.</summary>
        static void DetailedCases(JointFile file, params (string name, double n1, double n2)[] cases)
        {
            file.Joint.UseDetailedTorsors = true;
            file.Joint.ModuleLoadingCases("DoubleGussetDesign").Cases.Clear();
            foreach (var c in cases) {
                AddCase(file, "DoubleGussetDesign", c.name, ("N1", c.n1), ("N2", c.n2));
            }
        }

        [Theory]
        [InlineData("doublegusset.joint", "DoubleGusset_ReportTitle", "W14X90", 2, 11.1)]
        [InlineData("triplegusset.joint", "TripleGusset_ReportTitle", "W18X35", 3, 39.7)]
        public void CheckWritesTheConclusionAndTheDetailedReport(string joint, string title, string main, int sectionCheck, double sectionStress)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string prefix = file.Joint.OutputFileName;
            Assert.Equal(prefix + ".rtf", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            foreach (string report in new[] { text, File.ReadAllText(prefix + ".rtf") }) {
                Assert.Contains(T(title), report);
                Assert.Contains(main, report);
                Assert.Contains("L4X4X3/8", report);
                Assert.Contains("SimpleMaxTorsor2", report);
            }
            // Three 3/4 in. A325-N bolts in single shear (J3.6): 0.75 x 3 x 54 ksi x 0.4418 in² = 238.77 kN.
            Assert.Equal(238.77, Inequality(text, "JCheck_BoltStrengthVerification")[1]);
            // One L4X4X3/8 brace, A36 (J4.1a): 0.9 x 36 ksi x Ag = 412.1 kN, Ag = 2 x 4 in. x 3/8 in. - (3/8 in.)² = 2.859 in²
            // (not doubled or tripled by the number of braces).
            Assert.Equal(412.1, Inequality(text, "JCheck_TensionYieldingStrength")[1]);
            // Gusset block shear at brace 1 (J4.3) on the gusset's own 22.225 mm: Rn = 0.6 Fy (30 mm end distance x t)
            // + Fu (2 x 60 + 2 x (20.64 + 2) mm x t) = 99.29 + 1468.93 = 1568.21 kN, 0.75 Rn = 1176.16 kN.
            Assert.Contains("150 kN ≤ 1176.16 kN", text);
            Assert.Contains(T("JCheck_AdditionalChecksForGusset"), text);
            // Vertical section of the gusset on the member's face (J4.1): fn = V / (L t) + M (L / 2) / (t L³ / 12)
            // against 0.9 x 36 ksi = 223.4 MPa, V = 0 (the braces' components along the member cancel).
            // Double: the braces' upper corners 20 mm off the flange face (x = 197.8), 180 mm of bolts along each,
            // squared onto the face, + 2 x 150 mm: L = 2 x 236.2 + 300 = 772.4 mm; the brace axes cross the face
            // e = 177.8 / 2 = 88.9 mm off its middle; M = 2 x 67.08 kN x 88.9 mm + |H1 - H2| emin = 11.93 + 268.33 kN
            // x 46.83 mm (20 + 30 cos 26.57°, the first bolt off the face) = 24.49 kN·m; fn = 6 M / (t L²) = 11.1 MPa.
            // Triple: L = 571.9 mm; the diagonals cross the flange face at e = 449.6 / 2 = 224.8 mm, the post at 0;
            // M = 2 x 106.07 kN x 224.8 mm + 292.13 kN x 1.21 mm (|20 - 30 cos 45°|) = 48.04 kN·m; fn = 39.7 MPa.
            Assert.Equal(new[] { sectionStress, 223.4 }, Inequality(text, "JCheck_TensionYieldingStrength", sectionCheck));
            Assert.Contains(T("JCheck_WeldOnColumnGusset"), text);
        }

        [Fact]
        public void DoubleGussetFailsWhenABraceLoadExceedsItsBolts()
        {
            JointFile file = HostJoint.Load("doublegusset.joint", f => SetEfforts(f, N: 400000, caseName: "SimpleMaxTorsor"));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(new[] { 400.0, 238.77 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            // Brace 2 keeps its 150 kN and passes.
            Assert.Equal(new[] { 150.0, 238.77 }, Inequality(text, "JCheck_BoltStrengthVerification", 1));
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), text);
        }

        [Fact]
        public void DoubleGussetFailsBucklingBetweenTheBracesUnderACompressionAboveItsStrength()
        {
            // Brace 2's 9000 kN of compression against the 8247.28 kN the gusset carries between the braces (as in tension).
            JointFile file = HostJoint.Load("doublegusset.joint", f => SetEfforts(f, N: -9000000, caseName: "SimpleMaxTorsor2"));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 9000.0, 8247.28 }, Inequality(Text(file), "JCheck_GussetBucklingBetweenBraces2"));
        }

        [Theory]
        [InlineData(30.0, 132.04)]
        [InlineData(50.0, 134.17)]
        public void TheGussetsCompressiveStrengthTakesTheMeanOfItsThreeBucklingLengths(double distBoltDiag3, double strength)
        {
            // Diagonal 2 (150 kN compression) on a 1/4 in. gusset: L = (49.08 + 10.92 + 109.08) mm / 3 = 56.36 mm, K = 1.2,
            // r = t / √12 = 1.833 mm: KL/r = 36.9, Fe = π² x 29000 ksi / 36.9² = 1449.6 MPa, Fcr = 0.658^(Fy / Fe) Fy
            // = 231.05 MPa (E3-2); 0.75 x Fcr x 120 mm (the Whitmore width the module takes, 2 x 60 mm) x 6.35 mm.
            // Its own first bolt 50 mm from its end (DistBoltDiag3; diagonal 1 keeps 30 mm) moves the Whitmore section
            // 20 mm along it: L = (29.08 + 30.92 + 89.08) mm / 3 = 49.69 mm, KL/r = 32.5, Fe = 1864.7 MPa, Fcr = 234.76 MPa.
            JointFile file = HostJoint.Load("triplegusset.joint", f => { f.Joint.JointParams["PlateThickness"] = 6.35; f.Joint.JointParams["DistBoltDiag3"] = distBoltDiag3; });
            file.Module.CheckJoint();
            Assert.Equal(new[] { 150.0, strength }, Inequality(Text(file), "JCheck_GussetBuckling", 1));
        }

        [Fact]
        public void WithoutTheExtensionsTheGussetEdgeOnTheFaceSpansTheBracesBoltsOnly()
        {
            // Without the 150 mm extensions the gusset edge on the flange runs from brace 1's last bolt row to brace
            // 2's, squared onto the face: L = 2 x 236.2 = 472.4 mm (the same M = 24.49 kN·m as with them), so
            // fn = 6 M / (t L²) = 6 x 24.49 kN·m / (22.225 mm x (472.4 mm)²) = 29.6 MPa against 0.9 Fy.
            JointFile file = HostJoint.Load("doublegusset.joint", f => { f.Joint.JointParams["Projection5"] = 0.0; f.Joint.JointParams["Projection6"] = 0.0; });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(new[] { 29.6, 223.4 }, Inequality(text, "JCheck_TensionYieldingStrength", 2));
            // The free edge between the braces' last bolts, Lfg = 357.6 mm, does not depend on them: 357.6 / 21.29 = 16.8 mm.
            Assert.Equal(new[] { 16.8, 22.2 }, Inequality(text, "JCheck_GussetFreeEdgeBuckling"));
        }

        [Theory]
        [InlineData("doublegusset.joint", 14.6)]
        [InlineData("triplegusset.joint", 18.2)]
        public void AWeldedBraceIsCheckedByItsOwnWeld(string joint, double thickness)
        {
            // Brace 1 welded along both edges of its leg (2 x 150 mm, 6 mm fillets) instead of bolted.
            JointFile file = HostJoint.Load(joint, f => {
                f.Joint.JointParams["GDNoLinesDiag1"] = 0;
                f.Joint.JointParams["Diag1GussetWeldLocation"] = 1;
                f.Joint.JointParams["Diag1WeldLength"] = 150.0;
                f.Joint.JointParams["Diag1GussetWeldTh"] = 6.0;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            // J2.4: 0.75 x 2 x 0.707 x 6 mm x (150 + 150) mm x 0.6 x 70 ksi = 552.86 kN for the one brace the weld joins.
            Assert.Equal(new[] { 150.0, 552.86 }, Inequality(text, "JCheck_WeldStrengthCheck"));
            // The free edge runs from the weld's far end to the other outer brace's last bolt, Lfg = 310.1 mm (double:
            // from the upper corners 20 mm off the face, 150 mm along brace 1 and 50.8 mm across it to 150 mm along
            // brace 2 and 101.6 mm across it) or 386.9 mm (triple): t >= Lfg / (0.75 sqrt(E / Fy)) = Lfg / 21.29.
            Assert.Equal(new[] { thickness, 22.2 }, Inequality(text, "JCheck_GussetFreeEdgeBuckling"));
        }

        [Theory]
        [InlineData("doublegusset.joint")]
        [InlineData("triplegusset.joint")]
        public void AGussetOnAWeldedEndPlateChecksItsConnectionToTheMember(string joint)
        {
            // The gusset welded to a 1/2 in. end plate that is welded to the member (CreateEndPlatePg9 = 1).
            JointFile file = HostJoint.Load(joint, f => { f.Joint.JointParams["CreateEndPlatePg9"] = 1; f.Joint.JointParams["ThicknessPg9"] = 12.7; });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            // Table J2.4: the thinner part joined, the 1/2 in. end plate, takes a 3/16 in. (5 mm) weld at least.
            Assert.Equal(new[] { 5.0, 8.0 }, Inequality(text, "JCheck_ColumnEp2"));
        }

        [Theory]
        [InlineData("doublegusset.joint")]
        [InlineData("triplegusset.joint")]
        public void WithoutALoadingCaseCheckAndPresizeAreUnknownAndWriteNothing(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases(Module(joint)).Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.PresizeJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
            Assert.Empty(file.Joint.WrittenParams);
        }

        [Theory]
        [InlineData("doublegusset.joint", 2, 6.0)]
        [InlineData("triplegusset.joint", 3, 5.0)]
        public void PresizeRaisesUndersizedBoltsAndWeldAndWritesThem(string joint, int braces, double weld)
        {
            // From 1/2 in. bolts and a 3 mm weld: three 1/2 in. A325-N bolts carry 0.75 x 3 x 54 ksi x 0.196 in² = 106 kN
            // < 150 kN, three 5/8 in. 0.75 x 3 x 54 ksi x 0.307 in² = 165.81 kN. The weld gets the Table J2.4 minimum
            // of the thinner part: the W14X90 flange (0.71 in.) 1/4 in., the W18X35 flange (0.425 in.) 3/16 in.
            JointFile file = HostJoint.Load(joint, f => { f.Joint.JointParams["GDDiameter"] = 12.7; f.Joint.JointParams["BeamGussetWeldTh"] = 3.0; });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToList();
            // Brace 1 steps from 1/2 to 5/8 in., then every brace writes the size it keeps.
            Assert.Equal(Enumerable.Repeat((object)15.875, braces + 1), written.Where(p => p.Key == "GDDiameter").Select(p => p.Value));
            Assert.Equal(weld, written.Single(p => p.Key == "BeamGussetWeldTh").Value);
            Assert.Equal(165.81, Convert.ToDouble(written.Single(p => p.Key == "ConnectionCapacityMaxV").Value) / 1000.0, 2);
            Assert.True(File.Exists(file.Joint.OutputFileName + ".txt"));
        }

        [Theory]
        [InlineData("doublegusset.joint")]
        [InlineData("triplegusset.joint")]
        public void PresizeSizesAWeldedBracesWeldForItsForce(string joint)
        {
            // Brace 1 welded with 3 mm fillets of 150 mm: the first estimate, 150 kN / (0.75 x 0.6 x 70 ksi x cos 45° x 150 mm)
            // = 6.51 mm, passes (0.75 x 0.6 x 482.63 MPa x 0.707 x 6.51 mm x 2 x 150 mm = 300 kN) and is the size written.
            JointFile file = HostJoint.Load(joint, f => {
                f.Joint.JointParams["GDNoLinesDiag1"] = 0;
                f.Joint.JointParams["Diag1GussetWeldLocation"] = 1;
                f.Joint.JointParams["Diag1WeldLength"] = 150.0;
                f.Joint.JointParams["Diag1GussetWeldTh"] = 3.0;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(6.51, (double)file.Joint.WrittenParams.Single(p => p.Key == "Diag1GussetWeldTh").Value, 2);
            Assert.Equal(new[] { 150.0, 300.0 }, Inequality(Text(file), "JCheck_GussetBraceWeld1", "JCheck_WeldStrengthCheck"));
        }

        [Theory]
        [InlineData("doublegusset.joint")]
        [InlineData("triplegusset.joint")]
        public void PresizeKeepsAndReportsTheGussetWeldWhenNoSizeFitsTheGusset(string joint)
        {
            // On a 1/4 in. gusset no fillet weld to the member passes: the 8 mm weld and every larger size exceed the
            // maximum size for the plate's edge (J2.2b), so the 8 mm weld is written back, and the report checks and lists it.
            JointFile file = HostJoint.Load(joint, f => f.Joint.JointParams["PlateThickness"] = 6.35);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.PresizeJoint());
            Assert.Equal(8.0, file.Joint.WrittenParams.Single(p => p.Key == "BeamGussetWeldTh").Value);
            string text = Text(file);
            Assert.Equal(new[] { 5.0, 8.0 }, Inequality(text, "JCheck_WeldOnColumnGusset"));
            Assert.Matches(T("JCheck_WeldOnColumnGusset") + @" +8 mm\n", text);
        }

        [Fact]
        public void TripleGussetPresizeKeepsAndReportsTheGussetToEndPlateWeldWhenNoSizeFits()
        {
            // A 1/4 in. gusset welded to a 1/2 in. end plate (CreateEndPlatePg9 = 1): the 8 mm weld and every larger size
            // exceed the maximum size along the gusset's edge (J2.2b, 4.4 mm), so the 8 mm weld is written back, and the
            // report checks and lists that size, not the last size tried.
            JointFile file = HostJoint.Load("triplegusset.joint", f => {
                f.Joint.JointParams["PlateThickness"] = 6.35;
                f.Joint.JointParams["CreateEndPlatePg9"] = 1;
                f.Joint.JointParams["ThicknessPg9"] = 12.7;
            });
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.PresizeJoint());
            Assert.All(file.Joint.WrittenParams.Where(p => p.Key == "BeamGussetWeldTh"), p => Assert.Equal(8.0, p.Value));
            string text = Text(file);
            Assert.Equal(new[] { 8.0, 4.4 }, Inequality(text, "JCheck_ColumnGuss2", "JCheck_MaximumWeldSize"));
            Assert.Matches(T("JCheck_ColumnGuss2") + @" +8 mm\n", text);
        }

        [Fact]
        public void PresizeRestoresTheBoltDiameterWhenNoSizeCarriesTheLoad()
        {
            // 250 kN on brace 1: bearing on the 3/8 in. angle fails for every size up to 1-1/2 in., so the
            // 3/4 in. bolts are written back (brace 2 keeps them too) and the joint stays CHECK.
            JointFile file = HostJoint.Load("doublegusset.joint", f => SetEfforts(f, N: 250000, caseName: "SimpleMaxTorsor"));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.PresizeJoint());
            double[] diameters = file.Joint.WrittenParams.Where(p => p.Key == "GDDiameter").Select(p => (double)p.Value).ToArray();
            Assert.Equal(new[] { 22.225, 25.4, 28.575, 31.75, 34.925, 38.1, 38.1, 19.05, 19.05 }, diameters);
        }

        [Fact]
        public void TripleGussetPresizeKeepsTheFirstBoltDiameterOnTheMemberThatCarriesTheLoad()
        {
            // The gusset bolted to the flange (BGConnectionType 2) by 2 groups of 3 rows of 2 bolts, from 1/2 in.; both
            // diagonals in 1000 kN tension give V = 2 x 1000 kN x cos 45° = 1414.21 kN along the flange. Bearing on the
            // 0.425 in. flange (J3.10, 12 x 0.75 x 2.4 d t Fu): 1/2 in. 1327.13 kN fails, 5/8 in. 1658.91 kN passes and is kept.
            JointFile file = HostJoint.Load("triplegusset.joint", f => {
                f.Joint.JointParams["BGConnectionType"] = 2;
                f.Joint.JointParams["BGDiameter"] = 12.7;
                f.Joint.JointParams["BoltsInGroup1Along"] = 3;
                f.Joint.JointParams["BoltsInGroup2Along"] = 3;
                f.Joint.JointParams["BoltsPositionAlong"] = 1;
                f.Joint.JointParams["DistGussetBoltAlong"] = 115.95;
                SetEfforts(f, N: 1000000, caseName: "SimpleMaxTorsor");
                SetEfforts(f, N: 1000000, caseName: "SimpleMaxTorsor3");
            });
            file.Module.PresizeJoint();
            Assert.Equal(new object[] { 15.875, 15.875 }, file.Joint.WrittenParams.Where(p => p.Key == "BGDiameter").Select(p => p.Value));
            Assert.Equal(new[] { 1414.21, 1658.91 }, Inequality(Text(file), "JCheck_ColumnGuss3", "Bearing strength at bolt holes"));
        }

        [Fact]
        public void DoubleGussetReadsTheBoltToGussetDistanceOfBrace2()
        {
            // DistBoltGusset2 (the name GetUsedParameters gives) sets brace 2's end distance on the gusset:
            // at 25 mm it is below the 26 mm of Table J3.4 for a 3/4 in. bolt, and only brace 2 fails.
            JointFile file = HostJoint.Load("doublegusset.joint", f => f.Joint.JointParams["DistBoltGusset2"] = 25.0);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(new[] { 26.0, 30.0 }, Inequality(text, "Conditions_Bolts_MinEdgeDist1"));
            Assert.Equal(new[] { 26.0, 25.0 }, Inequality(text, "Conditions_Bolts_MinEdgeDist1", 1));
        }

        [Theory]
        [InlineData("doublegusset.joint")]
        [InlineData("triplegusset.joint")]
        public void DialogShowsItsControlsAndWritesAnEditAndAnOverrideToggle(string joint)
        {
            JointFile file = HostJoint.Load(joint);
            string diameter = null, cutBack = null;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                diameter = Named(dlg, "axBolts").Controls.OfType<ComboBox>().Last().Text;
                TextBox box = Inner<TextBox>(Named(dlg, "axCutBack1"));
                cutBack = box.Text;
                box.Text = "30";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
            };
            if (file.Module is DoubleGussetDesign) {
                ShowDialog<DoubleGussetParametersDlg>(file, act);
            } else {
                ShowDialog<TripleGussetParametersDlg>(file, act);
            }
            Assert.Equal("19.05", diameter);
            Assert.Equal("20", cutBack);
            Assert.Equal(30.0, file.Joint.OvrdParams["Dist2Diag1"]);
            Assert.Equal(19.05, file.Joint.OvrdParams["GDDiameter"]);
            Assert.Equal(1, file.Joint.OvrdAttrs["GDDiameter"]);
        }

        [Theory]
        [InlineData("doublegusset.joint", new[] { "0|150000|0", "0|-150000|0" })]
        [InlineData("triplegusset.joint", new[] { "0|150000|0", "0|-80000|0", "0|-150000|0" })]
        public void LoadsPageShowsARowABraceAndAnEditReplacesTheCaseCheckUses(string joint, string[] rows)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(rows, EditLoadsCell(file, 1, 1, "-300000").Select(r => string.Join("|", r)));
            IJointLoadingCase second = file.Joint.ModuleLoadingCases(Module(joint)).Cases.Single(c => c.Name == "SimpleMaxTorsor2");
            Assert.Equal(-300000.0, (double)second.JointEfforts[1].Value);

            // 300 kN on the second brace is more than its three bolts carry.
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 300.0, 238.77 }, Inequality(Text(file), "JCheck_BoltStrengthVerification", 1));
        }

        [Fact]
        public void DetailedLoadsPagesListEachBracesCasesAndCheckPairsThem()
        {
            JointFile file = HostJoint.Load("doublegusset.joint", f => DetailedCases(f, ("ULS1", 150000, -150000), ("ULS2", 90000, 200000)));
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            string[][] rows = pages.Cast<RulePage>().Select(p => Control.FromHandle(new IntPtr(p.hWnd)).Controls.OfType<ListView>().Single()
                .Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray()).ToArray();
            Assert.Equal(new[] { new[] { "ULS1|0|150000|0", "ULS2|0|90000|0" }, new[] { "ULS1|0|-150000|0", "ULS2|0|200000|0" } }, rows);

            // The cases are checked pairwise; in ULS2 brace 2's 200 kN is more than its bolts' bearing (168.67 kN).
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Contains("ULS2 + ULS2", text);
            Assert.Equal(new[] { 200.0, 238.77 }, Inequality(text, "JCheck_BoltStrengthVerification", 3));
        }

        [Fact]
        public void SettingsPageSwitchedToAsdGivesTheAsdBraceStrength()
        {
            JointFile file = HostJoint.Load("triplegusset.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            ComboBox standard = Control.FromHandle(new IntPtr(pages.Cast<RulePage>().Single().hWnd)).Controls.OfType<ComboBox>().Single(b => b.Name == "DefaultNAStandard");
            Assert.StartsWith("LRFD", standard.Text);
            standard.SelectedIndex = standard.FindString("ASD");
            file.Module.CheckJoint();
            string text = Text(file);
            // ASD tensile yielding of one L4X4X3/8 (J4.1a): 36 ksi x 2.859 in² / 1.67 = 274.18 kN.
            Assert.Equal(new[] { 150.0, 274.18 }, Inequality(text, "JCheck_TensionYieldingStrength"));
            // The gusset's vertical section against Fy / 1.67 = 148.6 MPa (the stress as in LRFD, 39.7 MPa).
            Assert.Equal(new[] { 39.7, 148.6 }, Inequality(text, "JCheck_TensionYieldingStrength", 3));
        }
    }
}
