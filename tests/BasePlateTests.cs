using System;
using System.Collections.Generic;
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
    /// The base plate modules (a W column, a column at a corner, an HSS column) on their concrete support, as the
    /// host runs them: the sample joints of example/joints through the example's loader.
    /// </summary>
    public class BasePlateTests
    {
        [Fact]
        public void CheckWritesTheReportsWithTheComputedValues()
        {
            JointFile file = HostJoint.Load("baseplate-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            string rtf = File.ReadAllText(file.Joint.OutputFileName + ".rtf");
            foreach (string report in new[] { text, rtf }) {
                Assert.Contains(JointDesignUtils.PromptsBase.LoadString("BasePlate_ReportTitle", true), report);
                Assert.Contains("W8X31", report);
                Assert.Contains("C30/37", report);
            }
            // J8: phi Pp = 0.60 x 0.85 x f'c x A1 x sqrt(A2 / A1), A1 = 355.6² mm², A2 = 250000 mm², f'c = 30 MPa.
            Assert.Equal(new[] { 250.0, 2720.34 }, Inequality(text, "ColumnBasesAndBearingConcrete"));
            // Anchors (J3.6, J3.7): 0.75 x n x F'nv x Ab, n = the 2 rods of a side, Fnv = 0.45 x Fu = 0.45 x 58 ksi
            // (F1554 Gr36, Table J3.2), Ab of 3/4 in.; the compression leaves F'nv = Fnv.
            Assert.Equal(new[] { 30.0, 76.94 }, Inequality(text, Forces, "BoltStrengthVerificationAtCombinedForces"));
            // Plate (Design Guide 1): l = n' = (B - 0.8 bf) / 2 = 96.52 mm, fp = P / A1; fp l² / 2 against
            // 0.9 Fy tp² / 4 (36 ksi, 1 in.), per unit width; tp,req = 1.49 l sqrt(fp / Fy) = 12.8 mm.
            Assert.Equal(new[] { 9.21, 36.03 }, Inequality(text, "JCheck_BasePlateTensionResistance_Formula2"));
            Assert.Equal(new[] { 12.8, 25.4 }, Inequality(text, "JCheck_MomentCase2"));
            // Anchor-tension bending, Fu x / B, x = f - d / 2 + tf / 2 = 132 - 101.6 + 5.5 = 35.9 mm from the row
            // outside the flange (f = 132 mm from the axis) to the flange's centre line.
            Assert.Equal(new[] { 0.04, 12.81 }, Inequality(text, "JCheck_BasePlateTensionResistance_Formula"));
            // Web weld (J2.4): 0.75 x 0.6 x 70 ksi x 0.707 x 10 mm x (d - 2 tf) of the W8X31.
            Assert.Equal(new[] { 251.79, 278.12 }, Inequality(text, "JCheck_WeldStrengthCheck"));
        }

        [Fact]
        public void AMomentLeversTheAnchorTensionFromTheRowOutsideTheFlange()
        {
            // A positive moment puts the first row, outside its flange 132 mm from the column's axis, in tension: the plate
            // bends over x = 132 - 101.6 + 5.5 = 35.9 mm to that flange's centre line, Fu x / B as without a moment.
            JointFile file = HostJoint.Load("baseplate-column.joint", f => SetEfforts(f, M: 40000));
            file.Module.CheckJoint();
            Assert.Equal(new[] { 0.04, 12.81 }, Inequality(Text(file), "JCheck_BasePlateTensionResistance_Formula"));
        }

        [Fact]
        public void TubeCheckWritesTheReportsWithTheComputedValues()
        {
            JointFile file = HostJoint.Load("baseplate-tube.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("TubeBasePlate_ReportTitle", true), text);
            Assert.Contains("HSS6X6X3/8", File.ReadAllText(file.Joint.OutputFileName + ".rtf"));
            // J8: 0.60 x 0.85 x 30 MPa x sqrt(A1 x A2), A1 = 300 x 300 mm², A2 = 250000 mm².
            Assert.Equal(new[] { 250.0, 2295.0 }, Inequality(text, "ColumnBasesAndBearingConcrete"));
            // One rod off each face, n = 2 a group: 0.75 x n x Fnv x Ab.
            Assert.Equal(new[] { 30.0, 76.94 }, Inequality(text, Forces, "JCheck_SideBoltChecking", "BoltStrengthVerificationAtCombinedForces"));
            // l = (N - 0.8 B) / 2 = 89.04 mm, fp = P / A1: fp l² / 2 against 0.9 Fy tp² / 4; tp,req = 1.82 l sqrt(fp / Fy).
            Assert.Equal(new[] { 11.01, 36.03 }, Inequality(text, "JCheck_BasePlateVerificationSide"));
            Assert.Equal(new[] { 17.1, 25.4 }, Inequality(text, "JCheck_MomentCase2"));
            // The weld all round, taken as pi x B long: 0.75 x 0.6 x 70 ksi x 0.707 x 8 mm x pi x 152.4 mm.
            Assert.Equal(new[] { 251.79, 588.22 }, Inequality(text, "JCheck_WeldStrengthCheck"));

            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(17.143, (double)file.Joint.WrittenParams.Last(p => p.Key == "PlateThick1").Value, 3);
            Assert.Equal(19.05, file.Joint.WrittenParams.Last(p => p.Key == "AnchorDiameter").Value);
        }

        [Fact]
        public void CornerCheckWritesTheReportsWithTheComputedValues()
        {
            JointFile file = HostJoint.Load("baseplate-corner.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("CornerBasePlate_ReportTitle", true), text);
            Assert.Contains("W8X31", File.ReadAllText(file.Joint.OutputFileName + ".rtf"));
            // J8 on the L-shaped plate: A1 = 2 x 700 x 353.2 - 353.2² mm², A2 = 600000 mm²:
            // 0.60 x 0.85 x 30 MPa x sqrt(A1 x A2).
            Assert.Equal(new[] { 250.0, 7206.25 }, Inequality(text, "ColumnBasesAndBearingConcrete"));
            // The anchors of each leg, 0.75 x n x Fnv x Ab: leg 1 counts its 2 rods, leg 2 the 1 rod on the side that
            // M = 0 takes.
            Assert.Equal(new[] { 30.0, 76.94 }, Inequality(text, Forces, "JCheck_BoltLeg1Checking", "BoltStrengthVerificationAtCombinedForces"));
            Assert.Equal(new[] { 30.0, 38.47 }, Inequality(text, Forces, "JCheck_BoltLeg2Checking", "BoltStrengthVerificationAtCombinedForces"));
            // Welds (J2.4), 0.75 x 0.6 x 70 ksi x 0.707 x w x L: web 10 mm on d - 2 tf, flanges 8 mm on 2 bf - tw + 2 tf.
            Assert.Equal(new[] { 251.79, 278.12 }, Inequality(text, "JCheck_WeldCheckingOnWeb", "JCheck_WeldStrengthCheck"));
            Assert.Equal(new[] { 251.79, 517.55 }, Inequality(text, "JCheck_WeldCheckingOnTopFlange", "JCheck_WeldStrengthCheck"));
        }

        [Fact]
        public void CornerPresizeLeavesTheAnchorsWhenNoDiameterMeetsTheDetailing()
        {
            // Each leg's rods lie 526.6 mm from the leg's inner end, more than the 150 mm edge distance of J3.5 for
            // any diameter: presize tries them all, then writes the first one back.
            JointFile file = HostJoint.Load("baseplate-corner.joint");
            file.Module.PresizeJoint();
            List<object> diameters = file.Joint.WrittenParams.Where(p => p.Key == "BoltsDiameter").Select(p => p.Value).ToList();
            Assert.Equal(22.225, diameters.First());
            Assert.Equal(19.05, diameters.Last());
            Assert.Equal(10.0, file.Joint.WrittenParams.Last(p => p.Key == "WebWeldSize").Value);
            Assert.Equal(25.4, file.Joint.WrittenParams.Last(p => p.Key == "PlateThickness").Value);
        }

        [Fact]
        public void CornerLegsAreCheckedInBendingOnlyWithAnchorsOutsideTheColumn()
        {
            // Without a moment the rods sit on the side that has none outside the column: no bending check.
            JointFile file = HostJoint.Load("baseplate-corner.joint");
            file.Module.CheckJoint();
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Message_OuterBolts", true), File.ReadAllText(file.Joint.OutputFileName + ".rtf"));
            // A positive moment takes the rods at the legs' ends. Each leg as a 700 x 700 mm plate (the code's area):
            // fp = P / 700², m = (N - 0.95 d) / 2 = 253.48 mm; fp m² / 2 against 0.9 Fy tp² / 4.
            JointFile moment = HostJoint.Load("baseplate-corner.joint", f => SetEfforts(f, M: 20000));
            moment.Module.CheckJoint();
            Assert.Equal(new[] { 16.39, 36.03 }, Inequality(Text(moment), "JCheck_BasePlateLeg1Verification"));
        }

        [Fact]
        public void CornerNegativeMomentTakesTheOuterRowsOfALegWithMoreRowsThanColumns()
        {
            // Leg 1 with 4 rows 70 mm apart in 1 column: a negative moment leaves 2 rows on the far side, whose arm
            // sums the spacing between them (rows counted as bolts / columns), and the check runs to its conclusion.
            JointFile file = HostJoint.Load("baseplate-corner.joint", f => {
                f.Joint.JointParams["Leg1NoRows"] = 4;
                f.Joint.JointParams["Leg1DistRows"] = 70.0;
                SetEfforts(f, M: -20000);
            });
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 30.0, 76.94 }, Inequality(Text(file), Forces, "JCheck_BoltLeg2Checking", "BoltStrengthVerificationAtCombinedForces"));
        }

        [Fact]
        public void CornerAngledLegFindsTheAnchorInTheProjectionBeyondTheColumn()
        {
            // Legs at 110°, leg 1 with 2 columns 600 mm apart: the second column, 670 mm along the leg, lies in the
            // projection past the column's flange, 1.7 mm (x cos alpha) beyond its line, and so is the rod nearest the
            // flange: no wrench clearance, d + 10 mm. The code gives that distance negative, on the projection's side.
            JointFile file = HostJoint.Load("baseplate-corner.joint", f => {
                f.Joint.JointParams["PlateLegAngle"] = 110.0;
                f.Joint.JointParams["Leg2NoCols"] = 2;
                f.Joint.JointParams["Leg2DistCols"] = 600.0;
                f.Joint.JointParams["Leg2EccentricityCols"] = -144.0;
            });
            file.Module.CheckJoint();
            double[] clearance = Inequality(Text(file), "JCheck_BoltLeg1Checking", "Conditions_Bolts_DistanceFlangeBolt");
            Assert.Equal(29.1, clearance[0]);
            Assert.Equal(1.7, Math.Abs(clearance[1]));
        }

        [Theory]
        // The column's web weld, 0.75 x 0.6 x 70 ksi x 0.707 x 10 mm x (d - 2 tf), takes no 400 kN compression.
        [InlineData("baseplate-column.joint")]
        [InlineData("baseplate-corner.joint")]
        public void ALoadAboveACapacityTurnsTheStatusToCheck(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => SetEfforts(f, N: 400000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(new[] { 401.12, 278.12 }, Inequality(Text(file), "JCheck_WeldCheckingOnWeb", "JCheck_WeldStrengthCheck"));
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), Text(file));
        }

        [Theory]
        [InlineData("baseplate-column.joint")]
        [InlineData("baseplate-tube.joint")]
        [InlineData("baseplate-corner.joint")]
        public void WithoutALoadingCaseCheckAndPresizeAreUnknown(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases(f.Module.GetType().Name).Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.PresizeJoint());
            Assert.Empty(file.Joint.WrittenParams);
        }

        [Fact]
        public void PresizeWritesThePlateThicknessAndTheAnchorsItFinds()
        {
            JointFile file = HostJoint.Load("baseplate-column.joint");
            file.Module.PresizeJoint();
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // tp = sqrt(2 / 0.9) x l x sqrt(fp / Fy) (Design Guide 1), the factor of the bending check above.
            Assert.Equal(12.841, (double)written["BaseThickness"].Last(), 3);
            Assert.Equal(19.05, written["AnchorDiameter"].Last());
            Assert.Equal(10.0, written["WeldWebValue"].Last());
            Assert.True(File.Exists(file.Joint.OutputFileName + ".txt"));
        }

        [Fact]
        public void PresizeStepsTheAnchorsUpUntilTheyPassEveryCheck()
        {
            // 100 kN is more than the 3/4 in. rods take (76.94 kN). A 7/8 or 1 in. rod needs d + 10 mm from the
            // column flange, more than the 30.4 mm there; above 1 in. 20 mm will do: 1-1/8 in. rods (Ab 0.994 in²).
            JointFile file = HostJoint.Load("baseplate-column.joint", f => SetEfforts(f, V: 100000));
            file.Module.PresizeJoint();
            Assert.Equal(new object[] { 22.225, 25.4, 28.575, 28.575 }, file.Joint.WrittenParams.Where(p => p.Key == "AnchorDiameter").Select(p => p.Value));
            Assert.Equal(new[] { 100.0, 173.11 }, Inequality(Text(file), Forces, "BoltStrengthVerificationAtCombinedForces"));
        }

        [Theory]
        [InlineData("baseplate-column.joint")]
        [InlineData("baseplate-tube.joint")]
        public void PresizeKeepsTheAnchorsALaterLighterCaseDoesNotNeed(string joint)
        {
            // A first case of 100 kN shear needs 1-1/8 in. rods, a second of 30 kN would do with 3/4 in.: the anchors
            // stay at the larger size, which both cases pass.
            JointFile file = HostJoint.Load(joint, f => {
                f.Joint.UseDetailedTorsors = true;
                SetEfforts(f, V: 100000);
                f.Joint.ModuleLoadingCases(f.Module.GetType().Name).Cases[0].Name = "Heavy";
                AddCase(f, f.Module.GetType().Name, "Light", ("M", 0.0), ("N", 250000.0), ("V", 30000.0));
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(28.575, file.Joint.WrittenParams.Last(p => p.Key == "AnchorDiameter").Value);
        }

        [Theory]
        // J8 with A2 > A1, LRFD (phi 0.60) and ASD (0.35 f'c, Omega 2.5), and with A2 = A1 (no confinement).
        // A2 = 1 m² is more than 4 A1: sqrt(A2 / A1) = 2.81 is capped at 2 (Pp <= 1.7 f'c A1).
        [InlineData(0, "250000", 2720.34)]
        [InlineData(1, "250000", 746.76)]
        [InlineData(0, "126451.4", 1934.71)]
        [InlineData(0, "1000000", 3869.41)]
        [InlineData(1, "1000000", 1062.19)]
        public void BearingFollowsTheStandardAndTheSupportArea(int standard, string supportArea, double capacity)
        {
            JointFile file = HostJoint.Load("baseplate-column.joint", f => { Data(f)["DefaultNAStandard"] = standard; Data(f)["SupportArea"] = supportArea; });
            file.Module.CheckJoint();
            Assert.Equal(capacity, Inequality(Text(file), "ColumnBasesAndBearingConcrete")[1]);
        }

        [Fact]
        public void ASupportSmallerThanThePlateFailsTheBearingCheck()
        {
            JointFile file = HostJoint.Load("baseplate-column.joint", f => Data(f)["SupportArea"] = "100000");
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("JCheck_BasePlateAreaCondition", true), Text(file));
        }

        [Theory]
        // Compression leaves F'nv = Fnv: 0.75 x n x Fnv x Ab; ASD: n x Fnv x Ab / 2 (Omega 2.00). An uplift
        // of 100 kN on the two rods of a side: frt = 175.4 MPa, F'nv = 1.3 Fnv - Fnv frt / (0.75 Fnt) = 93.6 MPa (J3-3a).
        // A moment of 40 kN·m on the rods 132 mm from the column's axis, less the compression:
        // frt = (40 kN·m / 132 mm - 250 kN) / 2 / Ab = 93.0 MPa, F'nv = 159.5 MPa.
        [InlineData(0, 0, 250000, 76.94)]
        [InlineData(1, 0, 250000, 51.29)]
        [InlineData(0, 0, -100000, 40.02)]
        [InlineData(0, 40000, 250000, 68.2)]
        public void AnchorShearFollowsTheStandardAndTheAxialForceAndMoment(int standard, double M, double N, double capacity)
        {
            JointFile file = HostJoint.Load("baseplate-column.joint", f => { Data(f)["DefaultNAStandard"] = standard; SetEfforts(f, M, N); });
            file.Module.CheckJoint();
            Assert.Equal(capacity, Inequality(Text(file), Forces, "BoltStrengthVerificationAtCombinedForces")[1]);
        }

        [Theory]
        [InlineData("baseplate-column.joint", "Base Plate", "Anchor")]
        [InlineData("baseplate-tube.joint", "Tube Base Plate", "Anchor")]
        [InlineData("baseplate-corner.joint", "Corner Base Plate", "Bolts")]
        public void DialogShowsTheAnchorsAndWritesAnEditAndAnOverrideToggle(string joint, string expectedTitle, string prefix)
        {
            JointFile file = HostJoint.Load(joint);
            string title = null, diameter = null;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                title = dlg.Text;
                ComboBox box = Named(dlg, "axBolts").Controls.OfType<ComboBox>().Last();
                diameter = box.Text;
                box.Text = "15.875";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
            };
            if (file.Module is BasePlateDesign) {
                ShowDialog<BasePlateParametersDlg>(file, act);
            } else if (file.Module is TubeBasePlateDesign) {
                ShowDialog<TubeBasePlateParametersDlg>(file, act);
            } else {
                ShowDialog<CornerBasePlateParametersDlg>(file, act);
            }
            Assert.Equal(expectedTitle, title);
            Assert.Equal("19.05", diameter);
            Assert.Equal(15.875, file.Joint.OvrdParams[prefix + "Diameter"]);
            Assert.Equal("ASTM F1554", file.Joint.OvrdParams[prefix + (prefix == "Anchor" ? "Type" : "Standard")]);
            Assert.Equal(1, file.Joint.OvrdAttrs[prefix + "Diameter"]);
        }

        [Theory]
        // The column's web weld takes a 400 kN compression no more; the tube's anchors no 100 kN shear.
        [InlineData("baseplate-column.joint", 1, "400000", "JCheck_WeldStrengthCheck", 401.12)]
        [InlineData("baseplate-tube.joint", 2, "100000", "BoltStrengthVerificationAtCombinedForces", 100.0)]
        [InlineData("baseplate-corner.joint", 2, "100000", "BoltStrengthVerificationAtCombinedForces", 100.0)]
        public void LoadsPageShowsTheColumnsLoadsAndAnEditReplacesTheCase(string joint, int cell, string value, string heading, double demand)
        {
            JointFile file = HostJoint.Load(joint);
            string[] row = EditLoadsCell(file, 0, cell, value)[0];
            Assert.Equal(new[] { "0", "250000", "30000" }, row);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Equal(demand, Inequality(Text(file), Forces, heading)[0]);
        }

        [Theory]
        // A2 = A1 takes no confinement: 0.60 x 0.85 x 30 MPa x A1 (A1 of the L plate: 2 x 700 x 353.2 - 353.2² mm²).
        [InlineData("baseplate-column.joint", "250000", "126451.4", 1934.71)]
        [InlineData("baseplate-tube.joint", "250000", "90000", 1377.0)]
        [InlineData("baseplate-corner.joint", "600000", "369729.8", 5656.87)]
        public void SettingsPageShowsTheConcreteAndTheCheckTakesItsSupportArea(string joint, string stored, string edited, double capacity)
        {
            JointFile file = HostJoint.Load(joint);
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));
            ComboBox concrete = page.Controls.OfType<ComboBox>().Single(b => b.Name == "ConcreteClass");
            ComboBox area = page.Controls.OfType<ComboBox>().Single(b => b.Name == "SupportArea");
            Assert.Equal("C30/37", concrete.Text);
            Assert.Equal(stored, area.Text);
            area.Text = edited;
            file.Module.CheckJoint();
            Assert.Equal(capacity, Inequality(Text(file), "ColumnBasesAndBearingConcrete")[1]);
        }

        [Theory]
        [InlineData("baseplate-column.joint")]
        [InlineData("baseplate-tube.joint")]
        [InlineData("baseplate-corner.joint")]
        public void DetailedLoadsPageListsTheColumnsCases(string joint)
        {
            JointFile file = HostJoint.Load(joint);
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));
            Assert.StartsWith("Loading cases on member 0", page.Controls.OfType<Label>().First().Text);
            Assert.Equal(new[] { "SimpleMaxTorsor|0|250000|30000" }, page.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
        }

        [Theory]
        // The shear's sign is only its direction: -30 kN fails as 30 kN does.
        [InlineData(30000.0)]
        [InlineData(-30000.0)]
        public void UpliftLeavesTheAnchorsNoShearStrengthBelowZero(double shear)
        {
            // 300 kN uplift on the 2 rods of a side: f = 150 kN / 285 mm² = 526.3 MPa, F'nv = 1.3 x 180 - 180 x 526.3 /
            // (0.75 x 299.9) < 0 MPa, so F'nv = 0: 0.75 x n x F'nv x Ab = 0 kN.
            JointFile file = HostJoint.Load("baseplate-column.joint", f => SetEfforts(f, N: -300000, V: shear));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(new[] { 0.0, 180.0 }, Inequality(text, "BoltStrengthVerificationAtCombinedForces"));
            Assert.Equal(new[] { shear / 1000.0, 0.0 }, Inequality(text, Forces, "BoltStrengthVerificationAtCombinedForces"));
            Assert.Contains(T("JCheck_BoltChecking") + ": FAILED", text);
        }

        [Fact]
        public void PresizedPlatePassesItsOwnCheck()
        {
            // 3500 kN outgrows the bearing of the 355.6 mm plate: presize grows it to 457.52 mm square and sizes the
            // thickness for that plate, tp = sqrt(2 / 0.9) x l x sqrt(fp / Fy) = 57.06 mm, which its check meets in full.
            JointFile file = HostJoint.Load("baseplate-column.joint", f => SetEfforts(f, N: 3500000));
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(new[] { 57.0, 57.1 }, Inequality(text, "JCheck_MomentCase2"));
            // Anchor-tension bending, 0.9 Fy L tp² / 4 = 0.9 x 248.2 MPa x 457.52 mm x 57.06² mm² / 4, in kN·m; the
            // demand Fu x / B with x = 35.9 mm, the rods 132 mm from the axis.
            Assert.Equal(new[] { 0.03, 83.19 }, Inequality(text, "JCheck_BasePlateTensionResistance_Formula"));
        }

        [Fact]
        public void PresizeTakesTheConcreteBearingOfItsPlateForALargeMoment()
        {
            // M = 40 kN·m is above P N / 6 = 14.8 kN·m (Design Guide 1, large moment): the bearing length, and so the
            // required tp, rests on the concrete's bearing strength. Presize must take the J8 value of its own plate, as
            // the check does (tp = 9.7 mm), not none.
            JointFile file = HostJoint.Load("baseplate-column.joint", f => SetEfforts(f, M: 40000));
            file.Module.PresizeJoint();
            double presized = Inequality(Text(file), "JCheck_MomentCase1")[0];
            file.Module.CheckJoint();
            Assert.Equal(Inequality(Text(file), "JCheck_MomentCase1")[0], presized);
        }

        [Theory]
        // Presize starts from the dialog's 1 in. rods: they need d + 10 mm from the flange, more than the column's
        // 30.4 mm or the tube's 29.8 mm, so 1-1/8 in. rods there; no diameter suits the corner's legs: 1 in. back.
        [InlineData("baseplate-column.joint", "AnchorDiameter", 28.575)]
        [InlineData("baseplate-tube.joint", "AnchorDiameter", 28.575)]
        [InlineData("baseplate-corner.joint", "BoltsDiameter", 25.4)]
        public void PresizeStartsFromTheAnchorDiameterOverride(string joint, string key, double presized)
        {
            JointFile file = HostJoint.Load(joint, f => { f.Joint.OvrdParams[key] = 25.4; f.Joint.OvrdAttrs[key] = 1; });
            file.Module.PresizeJoint();
            List<double> diameters = file.Joint.WrittenParams.Where(p => p.Key == key).Select(p => (double)p.Value).ToList();
            Assert.Equal(25.4, diameters.Min());
            Assert.Equal(presized, diameters.Last());
        }
    }
}
