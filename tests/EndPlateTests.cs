using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// The end plate joints (single-sided, double-sided) and the through plate joint, checked, presized and shown
    /// as the host does through the example's loader.
    /// </summary>
    public class EndPlateTests
    {
        [Fact]
        public void SingleSideCheckWritesTheReportsWithTheComputedValues()
        {
            JointFile file = HostJoint.Load("endplate-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(file.Joint.OutputFileName + ".rtf", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            string rtf = File.ReadAllText(file.Joint.OutputFileName + ".rtf");
            foreach (string report in new[] { text, rtf }) {
                Assert.Contains(Texts.GetString("SingleSideEndPlate_ReportTitle"), report);
                Assert.Contains("W14X90", report);
                Assert.Contains("W16X31", report);
            }
            // J3.6: 6 bolts x 0.75 x 54 ksi x 0.4418 in² (3/4 in. A325-N) = 477.53 kN.
            Assert.Equal(new[] { 150.0, 477.53 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            // J3.10 at the top bolts of the plate: 6 x 0.75 x 1.2 x (38.1 - 20.64 / 2) mm x 9.525 mm x 58 ksi = 571.42 kN.
            Assert.Equal(new[] { 150.0, 571.42 }, Inequality(text, "JCheck_BoltBearingChecking"));
            // J4.2: 1.0 x 2 x 0.6 x 36 ksi x 228.6 mm x 9.525 mm (the plate height the rows give: 38.1 + 2 x 76.2 + 38.1).
            Assert.Equal(new[] { 150.0, 648.55 }, Inequality(text, "JCheck_ShearYieldingStrength"));
            // J2.4: 0.75 x 0.6 x 70 ksi x 0.707 x 6 mm x 2 x 228.6 mm, reduced by the W16X31 web: tw / tmin = 6.99 / 9.14.
            Assert.Equal(new[] { 150.0, 322.02 }, Inequality(text, "JCheck_WeldStrengthCheck"));
            Assert.Equal(322.02, Convert.ToDouble(file.Joint.JointParams["ConnectionCapacityMaxV"]) / 1000.0, 2);
        }

        [Theory]
        [InlineData(76.2, 38.1, 228.6)]
        [InlineData(null, null, 308.1)]
        public void PlateHeightFollowsTheBoltRows(double? pitch, double? endDistance, double height)
        {
            // Plate height = EdgeDistance + (rows - 1) x SpacingGr1 + EndDistance; without them the defaults of the
            // bolt pattern: pitch 2 x 3d rounded up to 5 mm (2 x 60), end distance 1.5d rounded up (30).
            JointFile file = HostJoint.Load("endplate-column.joint", f => {
                f.Joint.JointParams.Remove("SpacingGr1");
                f.Joint.JointParams.Remove("EndDistance");
                if (pitch.HasValue) {
                    f.Joint.JointParams["SpacingGr1"] = pitch.Value;
                    f.Joint.JointParams["EndDistance"] = endDistance.Value;
                }
            });
            file.Module.CheckJoint();
            Assert.Matches(@"201\.9 mm\D+" + height.ToString(CultureInfo.InvariantCulture).Replace(".", @"\.") + " mm", Text(file));
        }

        [Theory]
        [InlineData("endplate-column.joint", "SimpleMaxTorsor", "JCheck_BoltStrengthVerification", 600.0, 477.53)]
        [InlineData("endplate-double.joint", "SimpleMaxTorsor2", "JCheck_WeldStrengthCheck", 400.0, 322.02)]
        [InlineData("throughplate.joint", "ULS1", "JCheck_BoltStrengthVerification", 160.0, 139.3)]
        public void ALoadAboveACapacityTurnsTheStatusToCheck(string joint, string caseName, string titleKey, double load, double capacity)
        {
            JointFile file = HostJoint.Load(joint, f => SetEfforts(f, V: load * 1000.0, caseName: caseName));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Contains(new[] { load, capacity }, Enumerable.Range(0, 2).Select(n => Inequality(text, titleKey, n)), new ArrayComparer());
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), text);
        }

        class ArrayComparer : IEqualityComparer<double[]>
        {
            public bool Equals(double[] a, double[] b) => a.SequenceEqual(b);
            public int GetHashCode(double[] a) => a.Length;
        }

        [Theory]
        [InlineData("endplate-column.joint")]
        [InlineData("endplate-girder.joint")]
        [InlineData("endplate-extended.joint")]
        [InlineData("endplate-double.joint")]
        [InlineData("throughplate.joint")]
        public void WithoutALoadingCaseTheCheckIsUnknownAndWritesNothing(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases(f.Module.GetType().Name).Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
        }

        [Theory]
        [InlineData(40000.0)]
        [InlineData(-40000.0)]
        public void ExtendedPlateTakesTheFlangeForceOfEitherMomentSign(double moment)
        {
            // Bolts above the beam's top flange: the column-flange situation, checked for the flange force
            // M / (d - tf) = 40 kN·m / (403.9 - 11.2) mm = 101.86 kN, whichever flange the moment pulls.
            JointFile file = HostJoint.Load("endplate-extended.joint", f => SetEfforts(f, M: moment, caseName: "SimpleMaxTorsor"));
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            // J10.6 panel zone of the W14X90 column.
            Assert.Contains("101.86 kN ≤ 739.83 kN", text);
            if (moment > 0) {
                // The plate spans 2 x 38.1 mm across the top flange between the rows: 0.9 x 101.86 kN x 76.2 mm / 4
                // against 0.9 x 215.9 mm x (19.05 mm)² / 4 x 36 ksi.
                Assert.Contains("1.75 kN·m ≤ 4.38 kN·m", text);
            }
        }

        [Fact]
        public void NearTheColumnTopTheWebBucklingStrengthIsHalved()
        {
            // The column cut at 3600 mm puts the beam 100 mm below its top, less than d / 2 = 177.8 mm (J10.5):
            // 0.9 x 0.5 x 24 x (11.18 mm)³ x √(E Fy) / (355.6 - 2 x 33.27) mm, half the 866.04 kN of the 4 m column.
            JointFile file = HostJoint.Load("endplate-extended.joint", f => ((BeamClass)((AstObjectsArrClass)f.Joint.InputObjects).Items[0]).EndPoint.z = 3600.0);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 101.86, 433.02 }, Inequality(Text(file), "JCheck_ColumnWebBuckling"));
        }

        [Fact]
        public void ADoubleCopeWithABottomCopeLongerThanHalfTheDepthIsChecked()
        {
            // A 250 mm x 31.75 mm bottom cope under the 88.9 mm top cope: within c <= 2d and dc <= d / 2 (Manual Part 9),
            // so every coped-web check is computed and the joint passes.
            JointFile file = HostJoint.Load("endplate-girder.joint", f => ((BeamClass)((AstObjectsArrClass)f.Joint.InputObjects).Items[1]).AddCope(eBeamEnd.eEndStart, false, 250.0, 31.75));
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
        }

        [Fact]
        public void GirderJointChecksBothCasesWithTheBoltsOnTheGirderWeb()
        {
            JointFile file = HostJoint.Load("endplate-girder.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(file.Joint.OutputFileName + ".html", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            // 150 kN = 33.72 kips against 6 x 0.75 x 54 ksi x 0.4418 in².
            Assert.Contains("33.72 kips ≤ 107.35 kips", text);
            // J3.10: the girder web's top bolts lie 3 in. below its top, so the plate's top bolts govern:
            // 6 x 0.75 x 1.2 x (1.5 - 0.8125 / 2) in. x 0.375 in. x 58 ksi = 128.46 kips.
            Assert.Contains("33.72 kips ≤ 128.46 kips", text);
            // The second case's 4.5 kips tension brings in the bolts' combined check and prying.
            Assert.Contains(Texts.GetString("BoltStrengthVerificationAtCombinedForces"), File.ReadAllText(file.Joint.OutputFileName + ".html"));
        }

        [Theory]
        // Mu = V e, e = the 3.5 in. cope + the 3/8 in. plate: 33.72 kips x 3.875 in. = 10.89 kip·ft, against
        // phi Mn = 0.9 x 50 ksi x Snet 14.8 in³ (W16X31 less its 1.25 in. top) = 55.51 kip·ft (Manual Part 9).
        [InlineData("endplate-girder.joint", 10.89, 55.51)]
        // 150 kN x (88.9 + 9.525) mm = 14.76 kN·m against 0.9 x 345 MPa x 14.8 in³ = 75.27 kN·m.
        [InlineData("endplate-double-coped.joint", 14.76, 75.27)]
        // e = the cope + the 13 mm cut-back: 100 kN x (88.9 + 13) mm = 10.19 kN·m.
        [InlineData("throughplate-coped.joint", 10.19, 75.27)]
        public void TheCopeMeasuredOnTheBeamIsCheckedForTheCopedWeb(string joint, double moment, double capacity)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { moment, capacity }, Inequality(Text(file), "JCheck_CopedBeamWebStrengthChecking", "JCheck_LocalWebFlexuralYielding"));
        }

        // Through plate presize on a horizontal W16X31 girder, the W16X31 beams flush with it: the automatic copes
        // (TopCopeTS and TopCopeBS 0) clear both girder flanges, each 10 mm + tf 11.2 mm deep and
        // 5 + (140.5 - 7.0) / 2 - 13 = 58.7 mm long, so the coped web is checked (Manual Part 9): beam 1 takes
        // 100 kN x (58.7 + 13) mm = 7.17 kN·m, beam 2 80 kN x 71.7 mm = 5.74 kN·m, against 0.9 x 345 MPa x Snet, the web
        // 403.9 - 2 x 21.2 = 361.5 mm deep: 6.99 x 361.5² / 6 mm³ gives 47.2 kN·m. With beam 1's top cope turned off
        // (TopCopeTS1 2) beam 1 keeps its top flange (79.31 kN·m) and beam 2 still takes its own setting.
        [Theory]
        [InlineData(0, 47.2)]
        [InlineData(2, 79.31)]
        public void ThroughPlatePresizeCopesBeamsFlushWithTheGirderTop(int topCope1, double capacity1)
        {
            JointFile file = HostJoint.Load("throughplate.joint", f => {
                BeamClass girder = (BeamClass)((AstObjectsArrClass)f.Joint.InputObjects).Items[0];
                girder.Profile = ProfileCatalogue.Find(null, "W16X31");
                girder.StartPoint.z = girder.EndPoint.z = 3497.79;
                f.Joint.JointParams["TopCopeTS1"] = topCope1;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            string text = Text(file);
            Assert.Equal(new[] { 7.17, capacity1 }, Inequality(text, "JCheck_CopedBeamWebStrengthChecking", 0));
            Assert.Equal(new[] { 5.74, 47.2 }, Inequality(text, "JCheck_CopedBeamWebStrengthChecking", 1));
        }

        [Fact]
        public void ThroughPlateWeldPresizeKeepsAndListsTheStoredSizeWhenNoSizeFits()
        {
            // 600 kN on beam 1: past 4.55 mm the weld to the 6.99 mm web carries at most the base metal's
            // 0.75 x 0.6 x 450 MPa x 6.99 mm x 304.8 mm = 431.4 kN, so no size fits and the 6 mm weld is written
            // back, re-checked (0.75 x 0.6 x 70 ksi x 0.707 x 6 mm x 304.8 mm) and listed, not the last size tried.
            JointFile file = HostJoint.Load("throughplate.joint", f => SetEfforts(f, V: 600000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.PresizeJoint());
            Assert.All(file.Joint.WrittenParams.Where(p => p.Key == "ThicknessAtMain"), p => Assert.Equal(6.0, p.Value));
            string text = Text(file);
            Assert.Equal(new[] { 600.0, 280.85 }, Inequality(text, "JCheck_WeldStrengthCheck", 0));
            Assert.Matches(T("JCheck_WeldChecking") + @" +6 mm\n +" + T("JCheck_WeldChecking") + @" +6 mm\n", text);
        }

        [Fact]
        public void BothSidesOfADoubleJointAreCheckedWithTheirOwnCase()
        {
            JointFile file = HostJoint.Load("endplate-double.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            // The bolts through the girder web carry both beams in double shear: 150 + 120 kN against
            // 2 x 6 x 0.75 x 54 ksi x 0.4418 in².
            Assert.Equal(new[] { 270.0, 955.07 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            // Each side's plate and welds take its own beam's shear.
            Assert.Equal(new[] { 150.0, 322.02 }, Inequality(text, "JCheck_WeldStrengthCheck", 0));
            Assert.Equal(new[] { 120.0, 322.02 }, Inequality(text, "JCheck_WeldStrengthCheck", 1));
        }

        [Fact]
        public void ASecondPlateInsetAtTheTopBearsOnItsShorterTopEdge()
        {
            // LayoutPl2 1 insets plate 2 by Proj1 = 10 mm at the top: its top bolts lie 38.1 - 10 mm below its edge.
            // J3.10: 1.2 x (28.1 - 20.64 / 2) mm x 9.525 mm x 58 ksi = 81.27 kN a bolt governs: 0.75 x 2 x 6 x 81.27 kN.
            JointFile file = HostJoint.Load("endplate-double.joint", f => {
                f.Joint.JointParams["LayoutPl2"] = 1;
                f.Joint.JointParams["Proj1"] = 10.0;
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 270.0, 731.47 }, Inequality(Text(file), "JCheck_BoltBearingChecking"));
        }

        [Fact]
        public void ThroughPlateBoltsTakeTheEccentricShearOfEachSide()
        {
            JointFile file = HostJoint.Load("throughplate.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            // J3.6 with the instantaneous-centre coefficient C = 1.75 (3 bolts at 3 in., ex = 13 + 63.5 mm = 3 in.):
            // 0.75 x 1.75 x 54 ksi x 0.4418 in² = 139.3 kN; plate welds J2.4 on the web, 2 x 228.6 mm of 6 mm fillet.
            Assert.Equal(new[] { 100.0, 139.3 }, Inequality(text, "JCheck_BoltStrengthVerification", 0));
            Assert.Equal(new[] { 80.0, 139.3 }, Inequality(text, "JCheck_BoltStrengthVerification", 1));
            Assert.Equal(new[] { 100.0, 421.28 }, Inequality(text, "JCheck_WeldStrengthCheck", 0));
            // Every case of each side is listed with its moment, the second ones too.
            Assert.Matches(@"ULS2\s+0 kN·m\s+0 kN\s+60 kN", text);
            Assert.Matches(@"ULS2\s+0 kN·m\s+0 kN\s+110 kN", text);
        }

        [Theory]
        [InlineData("endplate-column.joint", "NoBoltsGr1", 4, "PlateThickness", 19.05, 9.525)]
        [InlineData("endplate-girder.joint", "NoBoltsGr1", 4, "PlateThickness", 12.7, 9.525)]
        [InlineData("endplate-double.joint", "NoBoltsGr1", 4, "PlateThick2", 12.7, 19.05)]
        [InlineData("throughplate.joint", "Gr1Lines2", 4, "PlateThickness", 9.525, 9.525)]
        public void PresizeWritesTheSizesItFinds(string joint, string rowsKey, int rows, string thicknessKey, double preset, double thickness)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // A W16 beam gets four rows of 3/4 in. bolts (the presize table).
            Assert.Equal(rows, written[rowsKey].Last());
            Assert.Equal(19.05, written["BoltsDiameter"].Last());
            // The end plates start from the gauge preset's plate (1/2 in. on a girder, 3/4 in. on a column; the
            // girder's 1 1/4 in. edges are below 1.75 d, so the double joint takes the column's) and the single
            // plate is presized down to 3/8 in.; the through plate starts from its own presize table.
            Assert.Equal(preset, written[thicknessKey].First());
            Assert.Equal(thickness, written[thicknessKey].Last());
            Assert.True(File.Exists(file.Joint.OutputFileName + ".txt"));
        }

        [Theory]
        [InlineData("endplate-column.joint", "PlateClearance")]
        [InlineData("endplate-double.joint", "PlateClearance1")]
        [InlineData("throughplate.joint", "CutBack1")]
        public void DialogWritesAnEditAndAnOverrideToggle(string joint, string clearanceKey)
        {
            JointFile file = HostJoint.Load(joint);
            double diameter = 0.0;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                diameter = ((AxASTCONTROLSLib.AxBoltStandards)Named(dlg, "axBolts")).BoltDiameter;
                Control clearance = dlg.Controls.Find("axClearance", true).Concat(dlg.Controls.Find("axClearance1", true)).Single();
                Inner<TextBox>(clearance).Text = "2.5";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
            };
            if (file.Module is SingleSideEndPlateDesign) {
                ShowDialog<SingleSideEndPlateParametersDlg>(file, act);
            } else if (file.Module is DoubleSideEndPlateDesign) {
                ShowDialog<DoubleSideEndPlateParametersDlg>(file, act);
            } else {
                ShowDialog<ThroughPlateParametersDlg>(file, act);
            }
            Assert.Equal(19.05, diameter);
            Assert.Equal(2.5, file.Joint.OvrdParams[clearanceKey]);
            Assert.Equal(19.05, file.Joint.OvrdParams["BoltsDiameter"]);
            Assert.Equal(1, file.Joint.OvrdAttrs["BoltsDiameter"]);
        }

        [Fact]
        public void LoadsPageAutomaticValuesFillAndLockBothBeamsRows()
        {
            // Each W16X31's shear strength (G2.1): 1.0 x 0.6 x 50 ksi x 15.9 in. x 0.275 in. = 583.5 kN, beam 2's too.
            JointFile file = HostJoint.Load("endplate-double.joint");
            bool locked = false;
            ShowLoadsPage(file, page => {
                Inner<CheckBox>(Named(page, "axCheckAutomaticValues")).Checked = true;
                locked = Inner<DataGridView>(Named(page, "axSimpleTorsors")).Rows[1].Cells[2].ReadOnly;
            });
            Assert.True(locked);
            IJointLoadingCase second = file.Joint.ModuleLoadingCases("DoubleSideEndPlateDesign").Cases.Single(c => c.Name == "SimpleMaxTorsor2");
            Assert.Equal(583495.47, (double)second.JointEfforts[2].Value, 2);
            file.Module.CheckJoint();
            Assert.Equal(583.5, Inequality(Text(file), "JCheck_WeldStrengthCheck", 1)[0]);
        }

        [Fact]
        public void LoadsPageShowsBothBeamsAndAnEditReachesTheCheck()
        {
            JointFile file = HostJoint.Load("endplate-double.joint");
            string[][] rows = EditLoadsCell(file, 1, 2, "400000", page => Assert.False(Inner<CheckBox>(Named(page, "axCheckAutomaticValues")).Checked));
            Assert.Equal(new[] { "0", "0", "150000" }, rows[0]);
            Assert.Equal(new[] { "0", "0", "120000" }, rows[1]);
            // 400 kN on beam 2 is more than its welds' 322.02 kN.
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 400.0, 322.02 }, Inequality(Text(file), "JCheck_WeldStrengthCheck", 1));
        }

        [Theory]
        [InlineData("endplate-girder.joint", "HTML")]
        [InlineData("endplate-double.joint", "RTF")]
        [InlineData("throughplate.joint", "RTF")]
        public void SettingsPageOpensWithTheJointsValues(string joint, string format)
        {
            JointFile file = HostJoint.Load(joint);
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));
            Assert.StartsWith("LRFD", page.Controls.OfType<ComboBox>().Single(b => b.Name == "DefaultNAStandard").Text);
            Assert.Equal(format, page.Controls.OfType<ComboBox>().Single(b => b.Name == "ReportFormat").Text);
        }

        [Fact]
        public void DetailedLoadsPagesListEachBeamsCases()
        {
            JointFile file = HostJoint.Load("throughplate.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            string[][] lists = Enumerable.Range(0, pages.Count).Select(i => Control.FromHandle(new IntPtr(pages[i].hWnd)).Controls.OfType<ListView>().Single())
                .Select(cases => cases.Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray())
                .ToArray();
            Assert.Equal(new[] { "ULS1|0|0|100000", "ULS2|0|0|60000" }, lists[0]);
            Assert.Equal(new[] { "ULS1|0|0|80000", "ULS2|0|0|110000" }, lists[1]);
        }
    }
}
