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
    /// The clip angle modules (ClipAngleDesign, ClipAngleSkewedDesign, DoubleSideClipAngleDesign) on the sample
    /// joints of example/joints, through the example's loader as the host does.
    /// </summary>
    public class ClipAngleTests
    {
        [Theory]
        [InlineData("clipangle-column.joint", "ClipAngle_ReportTitle", "W14X90", 120.0)]
        [InlineData("clipangle-skewed.joint", "ClipAngleSkewed_ReportTitle", "W24X55", 100.0)]
        public void CheckWritesBothReportsWithTheComputedValues(string joint, string titleKey, string main, double V)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string prefix = file.Joint.OutputFileName;
            Assert.Equal(prefix + ".txt", file.Module.GetLastReportFilename(true));
            Assert.Equal(prefix + ".rtf", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            foreach (string report in new[] { text, File.ReadAllText(prefix + ".rtf") }) {
                Assert.Contains(Texts.GetString(titleKey), report);
                Assert.Contains(main, report);
                Assert.Contains("W16X31", report);
                Assert.Contains("583.5", report);
            }
            // J4.2 shear yielding of the two angles: 2 x 1.0 x 0.6 x 36 ksi x 8.5 in. x 0.375 in. = 612.52 kN.
            Assert.Equal(new[] { V, 612.52 }, Inequality(text, "JCheck_AngleCheckingOnMainBeam", "JCheck_ShearYieldingStrength"));
            // J4.2 shear yielding of the uncoped W16X31 web, its full depth measured on the beam's end:
            // 1.0 x 0.6 x 50 ksi x 15.9 in. x 0.275 in. = 583.5 kN.
            Assert.Equal(new[] { V, 583.5 }, Inequality(text, "JCheck_BeamChecking", "JCheck_ShearYieldingStrength"));
            // The bolts on the main member bear on the angle and on the main member with positive edge distances.
            Assert.True(Inequality(text, "JCheck_BoltCheckingOnMain", "JCheck_BoltBearingChecking")[1] > V);
        }

        [Theory]
        [InlineData("clipangle-column.joint")]
        [InlineData("clipangle-skewed.joint")]
        public void TheCreatedAnglesMaterialGivesTheAnglesStrength(string joint)
        {
            // J4.2 with the cleats (Angle_Cleat#n, FoldedCleat#n) in A572 Gr50: 2 x 0.6 x 50 ksi x 8.5 in. x 0.375 in. = 850.72 kN.
            JointFile file = HostJoint.Load(joint, f => {
                for (int i = 0; i < f.Joint.CreatedObjects.Count; i++) {
                    ((AstObjectClass)(object)f.Joint.CreatedObjects[i]).Material = "A572 Gr50";
                }
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(850.72, Inequality(Text(file), "JCheck_AngleCheckingOnSecBeam", "JCheck_ShearYieldingStrength")[1]);
        }

        [Fact]
        public void TheCopedGirderBeamIsCheckedInTheHtmlReport()
        {
            JointFile file = HostJoint.Load("clipangle-girder.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(file.Joint.OutputFileName + ".html", file.Module.GetLastReportFilename(false));
            string html = File.ReadAllText(file.Joint.OutputFileName + ".html");
            Assert.Contains("<h3>" + Texts.GetString("JCheck_CopedBeamWebStrengthChecking") + "</h3>", html);
            // The cope measured on the beam's body: P e = 33.72 kips x (3.5 in. cope + 0.5 in. cut-back) = 11.24 kip·ft
            // against phi Mn = 0.9 x 50 ksi x Snet 14.8 in³ (Manual Part 9).
            Assert.Contains("11.24 kip&#183;ft &#8804; 55.51 kip&#183;ft", html);
            // J4.2 on the web left under the cope: 1.0 x 0.6 x 50 ksi x (15.9 - 1.25) in. x 0.275 in. = 120.86 kips.
            Assert.Contains("33.72 kips &#8804; 120.86 kips", html);
        }

        [Fact]
        public void SkewedBeamsForcesAreProjectedOnTheMainMember()
        {
            // ULS2: N = 20 kN along a beam at 30 degrees to the girder's web normal: 20 cos 30 = 17.32 kN pulls on the
            // girder (prying, Manual Part 9); the shear there is sqrt(60² + (20 sin 30)²) = 60.83 kN, on the beam's
            // bolts the resultant sqrt(60² + 20²) = 63.25 kN.
            JointFile file = HostJoint.Load("clipangle-skewed.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string uls2 = Text(file).Substring(Text(file).IndexOf("Loading case: ULS2", StringComparison.Ordinal));
            Assert.Equal(60.83, Inequality(uls2, "JCheck_BoltCheckingOnMain", "JCheck_BoltStrengthVerification")[0]);
            Assert.Equal(63.25, Inequality(uls2, "JCheck_BoltCheckingOnSecondary", "JCheck_BoltStrengthVerification")[0]);
            Assert.Matches(@"17\.32 kN \S+ 142\.28 kN", uls2);
            // The skew stretches the beam web and the cut-back across the bolt lines: edge distance on the main leg
            // 4 in. - (5.5 in. - 0.275 in. / sin 60) / 2 = 35.8 mm, end distance on the beam 2.5 in. - 0.5 in. / sin 60 = 48.8 mm.
            Assert.Matches(@"35\.8 mm \S+ 114\.3 mm", uls2);
            Assert.Matches(@"48\.8 mm \S+ 83\.8 mm", uls2);
        }

        [Theory]
        [InlineData("clipangle-column.joint")]
        [InlineData("clipangle-skewed.joint")]
        public void ALoadAboveTheCapacityTurnsTheStatusToCheck(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => SetEfforts(f, V: 450000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Contains(JointDesignUtils.PromptsBase.LoadString("Conclusion_Failed", true), Text(file));
        }

        [Theory]
        [InlineData("clipangle-column.joint")]
        [InlineData("clipangle-skewed.joint")]
        public void WithoutALoadingCaseCheckAndPresizeAreUnknown(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases(f.Module.GetType().Name).Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(file.Joint.OutputFileName)));
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.PresizeJoint());
            Assert.Empty(file.Joint.WrittenParams);
        }

        [Theory]
        [InlineData("clipangle-column.joint", "AngleSize", "L4X4X3/8")]
        [InlineData("clipangle-skewed.joint", "AngleThickness", 9.525)]
        public void PresizeWritesTheAnglesAndBoltsOfTheTables(string joint, string angleParam, object angle)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            var written = file.Joint.WrittenParams.ToLookup(p => p.Key, p => p.Value);
            // A W16 beam gets four rows of 3/4 in. bolts; the two angles' bolt lines on the main member lie 5-1/2 in. apart.
            object size = written[angleParam].Last();
            Assert.Equal(angle, size is double d ? Math.Round(d, 3) : size);
            Assert.Equal(4, written["VertNoBoltsGr1"].Last());
            Assert.Equal(19.05, written["BoltsDiameter"].Last());
            Assert.Equal(139.7, written["MainHorizBackMark"].Last());
            Assert.True(Convert.ToDouble(written["ConnectionCapacityMaxV"].Last()) > 120000);
            Assert.True(File.Exists(file.Joint.OutputFileName + ".txt"));
        }

        [Theory]
        [InlineData(0, true, true, false, false)]
        [InlineData(1, false, true, true, false)]
        [InlineData(2, true, false, false, true)]
        [InlineData(3, false, false, true, true)]
        public void WeldedAtPicksTheBoltAndWeldChecksOfEachLeg(int weldedAt, bool boltsOnMain, bool boltsOnSec, bool weldOnMain, bool weldOnSec)
        {
            JointFile file = HostJoint.Load("clipangle-column.joint", f => { f.Joint.JointParams["WeldedAt"] = weldedAt; f.Joint.JointParams["NoAngles"] = 1; });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(boltsOnMain, text.Contains(Texts.GetString("JCheck_BoltCheckingOnMain") + ":"));
            Assert.Equal(boltsOnSec, text.Contains(Texts.GetString("JCheck_BoltCheckingOnSecondary") + ":"));
            Assert.Equal(weldOnMain, text.Contains(Texts.GetString("JCheck_WeldCheckingOnMain") + ":"));
            Assert.Equal(weldOnSec, text.Contains(Texts.GetString("JCheck_WeldCheckingOnSecondary") + ":"));
            if (weldOnMain) {
                // J2.4, one angle welded all round its main leg (8.5 in. + 2 x 4 in.) with a 1/4 in. E70 fillet:
                // 0.75 x 0.6 x 70 ksi x 0.707 x 6.35 mm x 419.1 mm = 408.7 kN.
                Assert.Equal(new[] { 120.0, 408.7 }, Inequality(text, "JCheck_WeldCheckingOnMain", "JCheck_WeldStrengthCheck"));
            }
            if (weldOnSec) {
                // The returns on the beam's web are short by the 12.7 mm cut-back: 215.9 + 2 x 88.9 mm = 393.7 mm.
                Assert.Equal(new[] { 120.0, 383.93 }, Inequality(text, "JCheck_WeldCheckingOnSecondary", "JCheck_WeldStrengthCheck"));
            }
        }

        [Theory]
        [InlineData("clipangle-column.joint", "CutBack", "LongLegSide")]
        [InlineData("clipangle-skewed.joint", "CutBack", "LongLegSide")]
        [InlineData("clipangle-doubleside.joint", "CutBackSide2", "LongLegSide1")]
        public void DialogShowsItsControlsAndWritesAnEditAndAnOverrideToggle(string joint, string cutBack, string longLegSide)
        {
            JointFile file = HostJoint.Load(joint);
            string side = null;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                side = Inner<ComboBox>(Named(dlg, "axLongLegSide")).Text;
                Inner<TextBox>(Named(dlg, "axClearance")).Text = "12.5";
                ((CheckBox)Named(dlg, "axCheckLongLegSide")).Checked = true;
                ((CheckBox)Named(dlg, "axCheckClearance")).Checked = true;
            };
            if (file.Module is ClipAngleDesign) {
                ShowDialog<ClipAngleParametersDlg>(file, act);
            } else if (file.Module is ClipAngleSkewedDesign) {
                ShowDialog<ClipAngleSkewedParametersDlg>(file, act);
            } else {
                ShowDialog<DoubleSideClipAngleParametersDlg>(file, act);
            }
            Assert.Equal("Long leg on the secondary beam", side);
            Assert.Equal(12.5, file.Joint.OvrdParams[cutBack]);
            Assert.Equal(0, file.Joint.OvrdParams[longLegSide]);
            Assert.Equal(1, file.Joint.OvrdAttrs[longLegSide]);
            if (!(file.Module is DoubleSideClipAngleDesign)) {
                // Presize takes the situation's cut-back in force instead of the joint's 12.7 mm.
                file.Module.PresizeJoint();
                Assert.Equal(12.5, file.Joint.WrittenParams.Last(p => p.Key == "CutBack").Value);
            }
        }

        [Fact]
        public void LoadsPageEditUpdatesTheCaseThatCheckUses()
        {
            JointFile file = HostJoint.Load("clipangle-column.joint");
            Assert.Equal(new[] { "0", "0", "120000" }, EditLoadsCell(file, 0, 2, "450000")[0]);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Contains("450 kN", Text(file));
        }

        [Theory]
        [InlineData(1, 1, 0)]
        [InlineData(2, 0, 1)]
        [InlineData(3, 1, 1)]
        public void DoubleSideConnectionTypeIsStoredAsWeldFlagsAndShownAgain(int index, int main, int sec)
        {
            // Entries: 0 bolted to both, 1 welded to the main member, 2 welded to the secondary beams, 3 welded to both;
            // each key holds 0 (bolted) or 1 (welded), as the override box writes them.
            JointFile file = HostJoint.Load("clipangle-doubleside.joint");
            string[] keys = { "WeldAtMain", "WeldAtSec1", "WeldAtSec2" };
            ShowDialog<DoubleSideClipAngleParametersDlg>(file, dlg => {
                ((CheckBox)Named(dlg, "axCheckConnectionType")).Checked = true;
                Inner<ComboBox>(Named(dlg, "axConnectionType")).SelectedIndex = index;
            });
            Assert.Equal(new[] { main, sec, sec }, keys.Select(k => (int)file.Joint.OvrdParams[k]));
            int shown = -1;
            ShowDialog<DoubleSideClipAngleParametersDlg>(file, dlg => shown = Inner<ComboBox>(Named(dlg, "axConnectionType")).SelectedIndex);
            Assert.Equal(index, shown);
            Assert.Equal(new[] { main, sec, sec }, keys.Select(k => (int)file.Joint.OvrdParams[k]));
        }

        [Fact]
        public void SkewedWeldPresizeThatFindsNoSizeReportsTheInitialWeldItKeeps()
        {
            // 1500 kN on angles welded to both members: no size up to ten steps above 1/4 in. carries it, so presize keeps
            // 6.35 mm and reports that weld, J2.4 over the four-row angle's main leg (292.1 mm + 2 x 101.6 mm = 495.3 mm):
            // 2 x 0.75 x 0.6 x 70 ksi x 0.707 x 6.35 mm x 495.3 mm = 966.02 kN.
            JointFile file = HostJoint.Load("clipangle-skewed.joint", f => {
                SetEfforts(f, V: 1500000);
                f.Joint.OvrdParams["WeldedAt"] = 3;
                f.Joint.OvrdAttrs["WeldedAt"] = 1;
            });
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.PresizeJoint());
            Assert.Equal(6.35, file.Joint.WrittenParams.First(p => p.Key == "WeldSizeMain").Value);
            Assert.Equal(new[] { 1500.0, 966.02 }, Inequality(Text(file), "JCheck_WeldCheckingOnMain", "JCheck_WeldStrengthCheck"));
        }

        [Fact]
        public void DoubleSideLoadsPageHasOneRowABeamAndEditsTheSecondBeamsCase()
        {
            JointFile file = HostJoint.Load("clipangle-doubleside.joint");
            Assert.Equal(new[] { new[] { "0", "0", "100000" }, new[] { "0", "0", "80000" } }, EditLoadsCell(file, 1, 2, "90000"));
            IJointLoadingCase second = file.Joint.ModuleLoadingCases("DoubleSideClipAngleDesign").Cases.Single(c => c.Name == "SimpleMaxTorsor2");
            Assert.Equal(90000.0, (double)second.JointEfforts[2].Value);
        }

        [Fact]
        public void SettingsPageSwitchedToHtmlAndDetailedLoadsPageListTheJointsValues()
        {
            JointFile file = HostJoint.Load("clipangle-skewed.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            ListView cases = Control.FromHandle(new IntPtr(pages.Single().hWnd)).Controls.OfType<ListView>().Single();
            Assert.Equal(new[] { "ULS1|0|0|100000", "ULS2|0|20000|60000" },
                cases.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));

            pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            ComboBox format = Control.FromHandle(new IntPtr(pages.Single().hWnd)).Controls.OfType<ComboBox>().Single(b => b.Name == "ReportFormat");
            Assert.Equal("RTF", format.Text);
            format.SelectedIndex = format.FindString("HTML");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Equal(file.Joint.OutputFileName + ".html", file.Module.GetLastReportFilename(false));
            Assert.Contains("ULS2", File.ReadAllText(file.Joint.OutputFileName + ".html"));
        }
    }
}
