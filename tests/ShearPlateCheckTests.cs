using System;
using System.IO;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;
using static NAJointDesign.Tests.HostReports;

namespace NAJointDesign.Tests
{
    /// <summary>
    /// Shear plate joints checked and presized as the host does: the sample joints of example/joints through the
    /// example's loader, reports written to a folder of each test's own.
    /// </summary>
    public class ShearPlateCheckTests
    {
        [Fact]
        public void CheckWritesTheConclusionAndTheDetailedReport()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string prefix = file.Joint.OutputFileName;
            Assert.Equal(prefix + ".txt", file.Module.GetLastReportFilename(true));
            Assert.Equal(prefix + ".rtf", file.Module.GetLastReportFilename(false));
            Assert.False(File.Exists(prefix + ".html"));
            string text = File.ReadAllText(prefix + ".txt");
            string rtf = File.ReadAllText(prefix + ".rtf");
            foreach (string report in new[] { text, rtf }) {
                Assert.Contains(Texts.GetString("ShearPlate_ReportTitle"), report);
                Assert.Contains("W14X90", report);
                Assert.Contains("W16X31", report);
                Assert.Contains("SimpleMaxTorsor", report);
                Assert.Contains(Texts.GetString("JCheck_WeldCheckingOnMain"), report);
            }
            // AISC 360-16 J3.6 with the Manual's C = 1.99 (3 bolts at 3 in., ex = 2.5 in.):
            // 0.75 x 1.99 x 54 ksi x 0.4418 in² = 158.36 kN, against V = 120 kN.
            Assert.Equal(new[] { 120.0, 158.36 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            Assert.Contains("75.8 %", text);
            // Flange of the W16X31: b / t = (5.53 in. / 2) / 0.44 in. against 0.56 x sqrt(E / Fy) (Table B4.1a).
            Assert.Matches(@"6\.284\D+13\.487", text);
            // Weld J2.4: 0.75 x 0.6 x 70 ksi x 0.707 x 6 mm x 228.6 mm (the plate's edge on the flange) x 2 sides.
            Assert.Equal(new[] { 120.0, 421.28 }, Inequality(text, "JCheck_WeldStrengthCheck"));
            Assert.Equal(158.36, Convert.ToDouble(file.Joint.JointParams["ConnectionCapacityMaxV"]) / 1000.0, 2);
        }

        [Fact]
        public void PresizeWritesTheSizesOfTheTable()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // A W16 beam gets four rows of 3/4 in. bolts and a 3/8 in. plate; the set-out is net of the start distance.
            Assert.Equal(4, written["Gr1NoLines"].Last());
            Assert.Equal(19.05, written["BoltsDiameter"].Last());
            Assert.Equal(9.525, written["PlateThickness"].Last());
            Assert.Equal(6.0, written["WeldThickMainWeb"].Last());
            Assert.Equal(38.1, (double)written["VertSetOutDist"].Last(), 6);
            Assert.True(File.Exists(file.Joint.OutputFileName + ".txt"));
        }

        [Fact]
        public void NewDesignChecksAndPresizesItsJoint()
        {
            JointFile file = HostJoint.Load("shearplate-new-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(new[] { 120.0, 158.36 }, Inequality(File.ReadAllText(file.Joint.OutputFileName + ".txt"), "JCheck_BoltStrengthVerification"));
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(4, file.Joint.WrittenParams.Last(p => p.Key == "Gr1NoLines").Value);
        }

        [Theory]
        [InlineData("shearplate-column.joint")]
        [InlineData("shearplate-new-column.joint")]
        public void PresizeSharesTheLoadBetweenPlatesOnBothSides(string joint)
        {
            // ChangeSide 2: a plate on each side of the web. Shear rupture (J4.2) of the two 3/8 in. A36 plates with
            // four rows of 3/4 in. bolts: 2 x 0.75 x 0.6 x 58 ksi x (304.8 - 4 x 20.64) mm x 9.525 mm = 761.9 kN
            // against 400 kN, so the 3/8 in. plate stays; one plate alone (380.95 kN) would be thickened to 10.525 mm.
            JointFile file = HostJoint.Load(joint, f => { f.Joint.JointParams["ChangeSide"] = 2; SetEfforts(f, V: 400000); });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            Assert.Equal(9.525, file.Joint.WrittenParams.Last(p => p.Key == "PlateThickness").Value);
            Assert.Contains("400 kN ≤ 761.9 kN", Text(file));
        }

        [Fact]
        public void AVerticalSlotIsTheBoltWideAcrossInTheBlockShear()
        {
            // A 47.625 mm vertical slot in the plate is 19.05 + 1.5875 = 20.64 mm wide across: J4.3 with
            // Ant = (44.45 - 20.64 / 2) x 9.525 = 325 mm², Anv = (190.5 - 2.5 x 47.625) x 9.525 = 680 mm²:
            // 0.75 x (0.6 x 399.9 MPa x 680 mm² + 399.9 MPa x 325 mm²) = 0.75 x 293.27 kN = 219.95 kN.
            JointFile file = HostJoint.Load("shearplate-new-column.joint", f => {
                f.Joint.JointParams["SlottedPart"] = 2;
                f.Joint.JointParams["SlotDirection"] = 1;
                f.Joint.JointParams["SlotLength"] = 47.625;
            });
            file.Module.CheckJoint();
            Assert.Contains("120 kN ≤ 219.95 kN", Text(file));
        }

        [Fact]
        public void ALoadAboveACapacityTurnsTheStatusToCheck()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint", f => SetEfforts(f, V: 170000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            string text = File.ReadAllText(file.Joint.OutputFileName + ".txt");
            Assert.Equal(new[] { 170.0, 158.36 }, Inequality(text, "JCheck_BoltStrengthVerification"));
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), text);
        }

        [Fact]
        public void WithoutALoadingCaseTheCheckIsUnknownAndWritesNothing()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint", f => f.Joint.ModuleLoadingCases("ShearPlateDesign").Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.PresizeJoint());
            Assert.Empty(file.Joint.WrittenParams);
        }

        [Fact]
        public void BoltShearFollowsTheStandardAndTheThreadCondition()
        {
            // LRFD: 0.75 x C x Fnv x Ab, ASD: C x Fnv x Ab / 2; threads excluded: Fnv 68 ksi instead of 54.
            JointFile lrfd = HostJoint.Load("shearplate-column.joint");
            JointFile asd = HostJoint.Load("shearplate-column.joint", f => Data(f)["DefaultNAStandard"] = 1);
            JointFile excluded = HostJoint.Load("shearplate-column.joint", f => Data(f)["BoltThreadCondition"] = 1);
            foreach (JointFile file in new[] { lrfd, asd, excluded }) {
                file.Module.CheckJoint();
            }
            double Capacity(JointFile file) => Inequality(File.ReadAllText(file.Joint.OutputFileName + ".txt"), "JCheck_BoltStrengthVerification")[1];
            Assert.Equal(158.36, Capacity(lrfd));
            Assert.Equal(105.57, Capacity(asd));
            Assert.Equal(199.41, Capacity(excluded));
        }

        [Fact]
        public void AutomaticValuesTakeTheBeamsShearOrUniformLoadReaction()
        {
            // W16X31, A992, 6 m: phi Vn = 1.0 x 0.6 x 50 ksi x 15.9 in. x 0.275 in. = 583.5 kN;
            // plastic uniform-load reaction 4 x phi Mp / L = 4 x 0.9 x 50 ksi x 54.0 in³ / 6 m = 183.5 kN.
            JointFile shear = HostJoint.Load("shearplate-column.joint", f => Data(f)["AutomaticValues"] = 1);
            JointFile uniform = HostJoint.Load("shearplate-column.joint", f => { Data(f)["AutomaticValues"] = 1; Data(f)["DefaultUniformLoad"] = 1; });
            Assert.Equal(eJointStatus.eJointStatus_CHECK, shear.Module.CheckJoint());
            Assert.Equal(eJointStatus.eJointStatus_CHECK, uniform.Module.CheckJoint());
            Assert.Equal(583.5, Inequality(File.ReadAllText(shear.Joint.OutputFileName + ".txt"), "JCheck_BoltStrengthVerification")[0]);
            Assert.Equal(183.55, Inequality(File.ReadAllText(uniform.Joint.OutputFileName + ".txt"), "JCheck_BoltStrengthVerification")[0]);
        }

        [Fact]
        public void BothModulesCheckTheCopedGirderBeamInTheHtmlReport()
        {
            // The beam's top cope (3.5 in. x 1.25 in.) leaves a tee with Snet = 14.8 in³: phi Mn = 0.9 x 50 ksi x Snet.
            // ShearPlateDesign measures the cope on the beam's body, ShearPlateNewDesign takes it from its parameters.
            foreach (string name in new[] { "shearplate-girder.joint", "shearplate-new-girder.joint" }) {
                JointFile file = HostJoint.Load(name);
                Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
                string prefix = file.Joint.OutputFileName;
                Assert.Equal(prefix + ".html", file.Module.GetLastReportFilename(false));
                Assert.False(File.Exists(prefix + ".rtf"));
                string html = File.ReadAllText(prefix + ".html");
                Assert.Contains("<h3>" + Texts.GetString("JCheck_CopedBeamWebStrengthChecking") + "</h3>", html);
                Assert.Matches(@"11\.2[79] kip&#183;ft &#8804; 55\.51 kip&#183;ft", html);
                Assert.Contains("ULS2", html);
            }
        }
    }
}
