using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;
using static NAJointDesign.Tests.HostPages;
using static NAJointDesign.Tests.HostReports;

namespace NAJointDesign.Tests
{
    /// <summary>
    /// Moment end plate joints (example/joints/momentendplate-*.joint) checked, presized and shown as the host does.
    /// W16X31: d 15.9 in., tf 0.44 in.; flange force = M / (d - tf), e.g. 80 kN·m / 392.68 mm = 203.73 kN.
    /// </summary>
    public class MomentEndPlateTests
    {
        [Fact]
        public void ExtendedPlateChecksBoltsPlateWeldsAndColumnIntoBothReports()
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            string rtf = File.ReadAllText(file.Joint.OutputFileName + ".rtf");
            foreach (string report in new[] { text, rtf }) {
                Assert.Contains(Texts.GetString("MomentEndPlate_ReportTitle"), report);
                Assert.Contains("W16X31", report);
                Assert.Contains(Texts.GetString("JCheck_ColumnChecking"), report);
            }
            // Plate: 0.9 x 203.73 kN x 112.78 mm (outer to inner row) / 4 against 0.9 x 7 in. x (1 in.)² / 4 x 36 ksi.
            Assert.Equal(new[] { 5.17, 6.41 }, Inequality(text, "JCheck_EndPlateResistanceAtBending"));
            // W14X90 column: J10.1 0.9 x 6.25 x 50 ksi x (0.71 in.)²; J10.6 0.9 x 0.6 x 50 ksi x 14.0 in. x 0.44 in.;
            // J10.2 (5 x 1.31 in. + tfb + 2 x 5/16 in. weld + 2 x 1 in. plate) x 50 ksi x 0.44 in.
            Assert.Equal(new[] { 203.73, 630.66 }, Inequality(text, "JCheck_ColumnFlangeLocalBending"));
            Assert.Equal(new[] { 203.73, 739.83 }, Inequality(text, "JCheck_ColumnWebPanelShear"));
            Assert.Equal(new[] { 203.73, 940.93 }, Inequality(text, "JCheck_ColumnWebLocalYielding"));
        }

        /// <summary>
        /// J3.7: the 4 bolts of the 2 rows nearest the tension flange take ft = M / (dm x 4) / Ab, dm = 392.68 mm between
        /// the row groups' centres, and their shear stress drops to F'nv = 1.3 Fnv - Fnv ft / (0.75 Fnt) (LRFD) or
        /// 1.3 Fnv - 2 Fnv ft / Fnt (ASD), at most Fnv; the other 4 keep Fnv. 7/8 in. A325-N: Fnv 54 ksi, Fnt 90 ksi.
        /// </summary>
        [Theory]
        [InlineData(0, 80000, 866.64)]  // ft = 131 MPa: F'nv capped at Fnv, 0.75 x 8 x 54 ksi x 0.601 in²
        [InlineData(0, 200000, 691.04)] // ft = 328 MPa: F'nv = 32.1 ksi, 0.75 x 4 x (54 + 32.1) ksi x 0.601 in²
        [InlineData(1, 80000, 542.19)]  // ASD: F'nv = 47.3 ksi, 4 x (54 + 47.3) ksi x 0.601 in² / 2
        public void BoltShearDropsWithTheTensionTheMomentPutsOnThem(int standard, double M, double capacity)
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint", f => {
                f.Joint.ModuleData("MomentEndPlateDesign")["DefaultNAStandard"] = standard;
                SetEfforts(f, M: M);
            });
            file.Module.CheckJoint();
            Assert.Equal(new[] { 80.0, capacity }, Inequality(Text(file), "JCheck_BoltChecking", "JCheck_BoltChecking"));
        }

        [Fact]
        public void AMomentAboveThePlateStrengthTurnsTheStatusToCheck()
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint", f => SetEfforts(f, M: 200000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            // 200 kN·m / 392.68 mm = 509.32 kN; 0.9 x 509.32 kN x 112.78 mm / 4 = 12.92 kN·m.
            Assert.Equal(new[] { 12.92, 6.41 }, Inequality(Text(file), "JCheck_EndPlateResistanceAtBending"));
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), Text(file));
        }

        [Fact]
        public void FlushPlateIsCheckedForShearAlone()
        {
            // No row outside the flanges: the beam end plate branch, 4 bolts in shear, 4 x 0.75 x 54 ksi x 0.601 in².
            JointFile file = HostJoint.Load("momentendplate-flush.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 150.0, 433.32 }, Inequality(Text(file), "JCheck_BoltStrengthVerification"));
            Assert.DoesNotContain(Texts.GetString("JCheck_ColumnChecking"), Text(file));
        }

        [Theory]
        [InlineData("momentendplate-extended.joint")]
        [InlineData("momentendplate-flush.joint")]
        public void WithoutALoadingCaseTheCheckIsUnknownAndWritesNothing(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases("MomentEndPlateDesign").Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
        }

        [Theory]
        // With stiffeners the status is CHECK: their 5/16 in. flange welds do not develop them (below).
        [InlineData(1, eJointStatus.eJointStatus_CHECK)]
        [InlineData(0, eJointStatus.eJointStatus_CHECK)]
        public void ColumnStiffenersAreCheckedWhereTheBareColumnFails(int stiffeners, eJointStatus status)
        {
            JointFile file = HostJoint.Load("momentendplate-stiffened.joint", f => {
                f.Joint.JointParams["StiffenerTop"] = stiffeners;
                f.Joint.JointParams["StiffenerBottom"] = stiffeners;
            });
            Assert.Equal(status, file.Module.CheckJoint());
            string text = Text(file);
            // W12X40: 150 kN·m / 392.68 mm = 381.99 kN against 0.9 x 6.25 x 50 ksi x (0.515 in.)² (J10.1).
            Assert.Equal(new[] { 381.99, 331.81 }, Inequality(text, "JCheck_ColumnFlangeLocalBending"));
            Assert.Equal(stiffeners == 1, text.Contains(Texts.GetString("JCheck_TraStiff") + ":"));
            if (stiffeners == 1) {
                // J10.8: b / t = (8.01 in. - 0.295 in.) / 2 / 0.5 in. against 0.56 x sqrt(E / 36 ksi);
                // J4.1 on two stiffeners, each clipped by the column's k - tf: 0.9 x 2 x 36 ksi x 85.15 mm x 1/2 in.
                Assert.Matches(@"7\.715 ≤ 15\.894", text);
                Assert.Equal(483.17, Inequality(text, "JCheck_TensionCompressionStrength")[1]);
                // The tension stiffeners' flange welds develop that same 483.17 kN, against 0.75 x 2 x 2 seams x 0.707 x
                // 5/16 in. x 0.6 x 70 ksi x 85.15 mm.
                Assert.Equal(new[] { 483.17, 415.2 }, Inequality(text, "JCheck_WeldTensStiffFl", "JCheck_WeldStrengthCheck"));
            }
        }

        [Fact]
        public void TheShorterStiffenerPairGivesTheThicknessChecked()
        {
            // Top stiffeners 150 mm long, bottom ones 200 mm of 3/4 in.: the shorter top pair sets the length and so
            // the thickness, 1/2 in. J4.1: 0.9 x 2 x 36 ksi x 85.15 mm x 1/2 in. = 483.17 kN (724.76 kN at 3/4 in.).
            JointFile file = HostJoint.Load("momentendplate-stiffened.joint", f => {
                f.Joint.JointParams["ThicknessBottom"] = 19.05;
                f.Joint.JointParams["ValueTop"] = 150.0;
                f.Joint.JointParams["ValueBottom"] = 200.0;
            });
            file.Module.CheckJoint();
            Assert.Equal(483.17, Inequality(Text(file), "JCheck_TensionCompressionStrength")[1]);
        }

        [Fact]
        public void PresizeThickensThePlateAndWritesTheGaugeAndBolts()
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint", f => f.Joint.JointParams["PlateThickness"] = 19.05);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // The column's 5 1/2 in. gauge; 3/4 in. bolts for a W16 beam, inner row 3 in. below the top; the end
            // plate preset for a column starts the plate at 3/4 in.
            Assert.Equal(139.7, written["CenterDistance"].Last());
            Assert.Equal(19.05, written["BoltDiameter"].Last());
            Assert.Equal(76.2, written["Gr1StartDistance"].Last());
            // 1 mm steps from 19.05 mm until 0.9 x 9 in. x t² / 4 x 36 ksi reaches 0.9 x 203.73 kN x 127 mm / 4.
            Assert.Equal(19.05, written["PlateThickness"].First());
            Assert.Equal(22.05, (double)written["PlateThickness"].Last(), 6);
            // The thicker plate sends presizing round once more; the report lists each weld once.
            string text = Text(file);
            Assert.Single(Regex.Matches(text, Regex.Escape(Texts.GetString("JCheck_WeldCheckingOnFlange")) + @" +7\.9 mm"));
        }

        [Fact]
        public void DialogWritesAnEditAndABoltOverrideThatPresizeTakes()
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint");
            ShowDialog<MomentEndPlateParametersDlg>(file, dlg => {
                AssertLaidOut(dlg);
                Inner<TextBox>(Named(dlg, "axClearance")).Text = "3";
                Named(dlg, "axBolts").Controls.OfType<ComboBox>().Last().Text = "22.225";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
            });
            Assert.Equal(3.0, file.Joint.OvrdParams["PlateClearance"]);
            Assert.Equal(22.225, file.Joint.OvrdParams["BoltDiameter"]);
            Assert.Equal(1, file.Joint.OvrdAttrs["BoltDiameter"]);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            // Presize starts from the 7/8 in. bolts in force instead of the table's 3/4 in.
            Assert.Equal(22.225, file.Joint.WrittenParams.Last(p => p.Key == "BoltDiameter").Value);
        }

        [Fact]
        public void LoadsPageShowsTheMomentAndAnEditReachesTheCheck()
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint");
            Assert.Equal(new[] { "80000", "0", "80000" }, EditLoadsCell(file, 0, 0, "200000")[0]);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Contains("200 kN·m", Text(file));
        }

        [Fact]
        public void SettingsPageOffersTheAutomaticMomentThatCheckTakes()
        {
            // Automatic values: the beam's design moment, plastic 0.9 x 50 ksi x Zx or elastic 0.9 x 50 ksi x Sx, with
            // Zx = 54.2 in³ and Sx = 47.3 in³ of the W16X31's plates and fillets (the AISC table: 54.0 and 47.2).
            JointFile file = HostJoint.Load("momentendplate-extended.joint", f => f.Joint.ModuleData("MomentEndPlateDesign")["AutomaticValues"] = 1);
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            ComboBox moment = Control.FromHandle(new IntPtr(pages.Single().hWnd)).Controls.OfType<ComboBox>().Single(b => b.Name == "MomentType");
            Assert.Equal("Plastic", moment.Text);
            file.Module.CheckJoint();
            Assert.Contains("275.33 kN·m", Text(file));
            moment.SelectedIndex = moment.FindStringExact("Elastic");
            file.Module.CheckJoint();
            Assert.Contains("240.54 kN·m", Text(file));
        }

        [Fact]
        public void DetailedLoadsPageListsTheCaseWithItsMoment()
        {
            JointFile file = HostJoint.Load("momentendplate-extended.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            ListView cases = Control.FromHandle(new IntPtr(pages.Single().hWnd)).Controls.OfType<ListView>().Single();
            Assert.Equal(new[] { "SimpleMaxTorsor|80000|0|80000" },
                cases.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
        }

        [Fact]
        public void StiffenersCarryTheFlangeForceLessTheWeakestColumnStrengthAndMoreAsTheMomentRises()
        {
            var demands = new[] { 200000.0, 250000.0 }.Select(M => {
                JointFile file = HostJoint.Load("momentendplate-stiffened.joint", f => SetEfforts(f, M: M));
                file.Module.CheckJoint();
                string text = Text(file);
                double[][] column = new[] { "JCheck_ColumnWebBuckling", "JCheck_ColumnFlangeLocalBending",
                    "JCheck_ColumnWebLocalYielding", "JCheck_ColumnWebCrippling" }.Select(k => Inequality(text, k)).ToArray();
                double demand = Inequality(text, "JCheck_TensionCompressionStrength")[0];
                Assert.Equal(column[0][0] - column.Min(c => c[1]), demand, 0.02);
                return demand;
            }).ToArray();
            // 200 and 250 kN·m / 392.68 mm = 509.32 and 636.64 kN, less J10.5's 301.24 kN, the smallest of the four.
            Assert.Equal(new[] { 208.07, 335.4 }, demands);
        }

        [Fact]
        public void BoltsTheMomentPullsHardCarryNoShear()
        {
            // 400 kN·m: ft = 400 kN·m / (392.68 mm x 4) / 387.9 mm² = 656.5 MPa, F'nv = 1.3 x 372.3 - 372.3 x 656.5 /
            // (0.75 x 620.5) < 0 MPa, so F'nv = 0: only the 4 shear bolts, 0.75 x 4 x 54 ksi x 0.601 in² (538.25 at 300).
            JointFile file = HostJoint.Load("momentendplate-extended.joint", f => SetEfforts(f, M: 400000));
            file.Module.CheckJoint();
            Assert.Equal(new[] { 80.0, 433.32 }, Inequality(Text(file), "JCheck_BoltChecking", "JCheck_BoltChecking"));
        }
    }
}
