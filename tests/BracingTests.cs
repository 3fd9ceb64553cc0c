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
    /// The bracing to plate and single gusset joints (example/joints/bracing-baseplate.joint, singlegusset-column.joint)
    /// checked, presized and shown as the host does, through the example's loader.
    /// </summary>
    public class BracingTests
    {
        // Bolt shear, AISC 360-16 J3.6: phi Rn = 0.75 x Fnv x Ab x n, A325-N Fnv = 54 ksi (372.3 MPa), 3/4" Ab = 0.4418 in2
        // (285.0 mm2): 79.59 kN a bolt; 6 bolts (3 rows x 2 lines) 477.53 kN, 3 bolts 238.77 kN.
        // Brace tension yielding, J4.1(a): phi Fy Ag = 0.9 x 344.7 MPa x 9.13 in2 (5890 mm2) = 1827.55 kN (W8X31, A992).
        [Theory]
        [InlineData("bracing-baseplate.joint", "250 kN ≤ 477.53 kN")]
        [InlineData("singlegusset-column.joint", "150 kN ≤ 238.77 kN")]
        public void CheckWritesTheReportsWithTheComputedValues(string joint, string boltShear)
        {
            JointFile file = HostJoint.Load(joint);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string prefix = file.Joint.OutputFileName;
            Assert.Equal(prefix + ".txt", file.Module.GetLastReportFilename(true));
            Assert.Equal(prefix + ".rtf", file.Module.GetLastReportFilename(false));
            string text = Text(file);
            Assert.Contains(boltShear, text);
            Assert.Contains("≤ 1827.55 kN", text);
            Assert.Contains("Whitmore", text);
            Assert.Contains("W8X31", File.ReadAllText(prefix + ".rtf"));
        }

        // Brace tension rupture, J4.1(b): phi U Fu An with An = Ag - n (dh + 2 mm) tw, n the holes across the brace: the 2
        // bolt lines (NumberOfBoltsOblong), whatever the number of rows along the brace. 0.75 x 0.6 x 448.2 MPa (65 ksi) x
        // (5890.3 - 2 x (20.64 + 2) x 7.24) mm2 = 1121.81 kN, with 3 rows as with 1.
        [Theory]
        [InlineData(3)]
        [InlineData(1)]
        public void BraceRuptureTakesTheHolesAcrossTheBrace(int rows)
        {
            JointFile file = HostJoint.Load("bracing-baseplate.joint", f => f.Joint.JointParams["NumberOfBoltsAlong"] = rows);
            file.Module.CheckJoint();
            Assert.Equal(new[] { 250.0, 1121.81 }, Inequality(Text(file), "JCheck_BraceTensionStrength", "JCheck_TensionRuptureStrength"));
        }

        // An end plate bolted to the column (ConnectionAtMember1 2): the rows before the bolt group's centroid resist the
        // moment, those after it shear, a row on the centroid neither: 3 rows 75 mm apart work as 2 rows 150 mm apart, one
        // moment row and one shear row with a 150 mm lever arm. 0.75 x (2 x 106.11 kN + 2 x FuM) = 307.47 kN.
        [Theory]
        [InlineData(3, 75.0)]
        [InlineData(2, 150.0)]
        public void ColumnEndPlateRowOnTheCentroidTakesNeitherMomentNorShear(int rows, double pitch)
        {
            JointFile file = HostJoint.Load("bracing-baseplate.joint", f => {
                f.Joint.JointParams["ConnectionAtMember1"] = 2;
                f.Joint.JointParams["NumberOfBoltsPBM1"] = rows;
                f.Joint.JointParams["IntermediateDistancePBM1"] = pitch;
            });
            file.Module.CheckJoint();
            Assert.Equal(new[] { 142.96, 307.47 }, Inequality(Text(file), "JCheck_ColumnEp", "JCheck_BoltStrengthVerification"));
        }

        [Theory]
        [InlineData("bracing-baseplate.joint")]
        [InlineData("singlegusset-column.joint")]
        public void CheckOfAnOverloadedBraceFails(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => SetEfforts(f, N: 600000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Contains("[FAILED]", Text(file));
        }

        [Theory]
        [InlineData("bracing-baseplate.joint")]
        [InlineData("singlegusset-column.joint")]
        public void CheckWithoutALoadingCaseIsUnknown(string joint)
        {
            JointFile file = HostJoint.Load(joint, f => f.Joint.ModuleLoadingCases(f.Module.GetType().Name).Cases.Clear());
            Assert.Equal(eJointStatus.eJointStatus_UNKNOWN, file.Module.CheckJoint());
        }

        // Compression adds the gusset buckling check (J4.4 with the Chapter E curve): phi Pn = 0.75 Fcr lw t on the
        // Whitmore width, Fcr <= Fy, so it never exceeds the Whitmore yielding value 0.75 Fy lw t; tension leaves it out.
        // Whitmore width as the code takes it, lw = 2 (nh - 1) sh tan 30 + (nv - 1) sv:
        // single gusset 0 + 2 x 76.2 = 152.4 mm, 0.75 x 152.4 x 12.7 x 248.2 MPa = 360.31 kN;
        // bracing 2 x 101.6 x tan 30 + 2 x 76.2 = 269.7 mm, 0.75 x 269.7 x 12 x 248.2 MPa = 602.52 kN.
        [Theory]
        [InlineData("singlegusset-column.joint", 150000, "360.31 kN")]
        [InlineData("bracing-baseplate.joint", 250000, "602.52 kN")]
        public void CompressionAddsTheGussetBucklingCheck(string joint, double N, string whitmore)
        {
            foreach (double P in new[] { N, -N }) {
                JointFile file = HostJoint.Load(joint, f => SetEfforts(f, N: P));
                Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
                string[] lines = Text(file).Split('\n').Select(l => l.Trim()).ToArray();
                int yielding = Array.FindIndex(lines, l => l.StartsWith("Tensile yielding on the Whitmore section"));
                Assert.EndsWith("≤ " + whitmore, lines[yielding + 1]);
                int buckling = Array.FindIndex(lines, l => l.StartsWith("Compressive strength of the gusset plate"));
                Assert.Equal(P < 0, buckling > 0);
                if (buckling > 0) {
                    Assert.True(Capacity(lines[buckling + 1]) <= Capacity(lines[yielding + 1]));
                }
            }
        }

        static double Capacity(string inequality)
        {
            string kN = inequality.Substring(inequality.IndexOf('≤') + 1).Trim().Split(' ')[0];
            return double.Parse(kN, System.Globalization.CultureInfo.InvariantCulture);
        }

        // Uniform force method: the gusset edge forces follow from eb and ec, half the beam and half the column depth.
        // The column on a W16X31 girder (top face at the column foot) instead of the base plate: eb = 403.86 / 2 =
        // 201.93 mm, ec = 254 / 2 = 127 mm, tan 53.13 = 4/3, which gives Vc = 38.0, Hc = 70.4, Vb = 112.0,
        // Hb = 129.6 kN (Vc + Vb = 150 kN and Hc + Hb = 200 kN, the brace's 250 kN at 3:4).
        // The column starting 180 mm above the base plate, so that the brace's line misses it: ec is still 127 mm,
        // with eb = 10 mm (half the plate), Vc = 142.2, Hc = 98.8, Vb = 7.8, Hb = 101.2 kN.
        [Theory]
        [InlineData(true, 43.4, 69.7)]
        [InlineData(false, 39.2, 30.4)]
        public void GussetEdgeForcesTakeHalfTheBeamAndColumnDepths(bool girder, double columnWeld, double beamWeld)
        {
            JointFile file = HostJoint.Load("bracing-baseplate.joint", f => {
                if (girder) {
                    ((AstObjectsArrClass)f.Joint.InputObjects).Items[1] = new BeamClass {
                        Profile = ProfileCatalogue.Find(null, "W16X31"), Material = "A992",
                        StartPoint = new DSCGEOMCOMLib.Point3dClass { x = -1500.0, z = -181.93 },
                        EndPoint = new DSCGEOMCOMLib.Point3dClass { x = 1500.0, z = -181.93 }
                    };
                } else {
                    ((BeamClass)((AstObjectsArrClass)f.Joint.InputObjects).Items[0]).StartPoint.z = 200.0;
                }
            });
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string text = Text(file);
            Assert.Equal(columnWeld, Inequality(text, "JCheck_WeldOnColumnGusset", "JCheck_WeldStrengthCheck")[0]);
            Assert.Equal(beamWeld, Inequality(text, "JCheck_WeldOnBeamBasePlate", "JCheck_WeldStrengthCheck")[0]);
        }

        // Outline 0 (rectangular gusset) and 2 (far corner chamfered) share the edge on the column face, so the weld
        // there takes the same stresses: fr = sqrt((fH + fM)^2 + fV^2) (Eq. J2-4 on the elastic method), with
        // Vc = P cos 53.13 = 90 kN along the column and Hc = P sin 53.13 = 120 kN across it.
        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void GussetOutlinesWithTheSameColumnEdgeGiveTheSameColumnWeld(int chamfer)
        {
            JointFile file = HostJoint.Load("singlegusset-column.joint", f => f.Joint.JointParams["Chamfer"] = chamfer);
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Contains("70.6 MPa ≤ 217.2 MPa", Text(file));
        }

        // 600 kN needs more than six 3/4" bolts (477.53 kN); six 7/8" bolts (Ab = 0.6013 in2, 387.9 mm2) give
        // 6 x 0.75 x 372.3 x 387.9 = 649.9 kN. 300 kN on the gusset's three bolts: 3/4" give 238.77 kN,
        // 7/8" 3 x 108.3 = 324.9 kN.
        [Theory]
        [InlineData("bracing-baseplate.joint", 600000, "DiagonalBoltsDiameter")]
        [InlineData("singlegusset-column.joint", 300000, "GDDiameter")]
        public void PresizeWritesTheBoltDiameterThatCarriesTheLoad(string joint, double N, string diameter)
        {
            JointFile file = HostJoint.Load(joint, f => SetEfforts(f, N: N));
            file.Module.PresizeJoint();
            Assert.Equal(22.225, (double)file.Joint.JointParams[diameter], 3);
        }

        // A weld presize that finds no size within its ten steps puts back the size it started from (6.35 mm); the report
        // checks and lists that size, not the last one tried (16.4 mm).
        [Fact]
        public void PresizeThatFindsNoWeldReportsTheSizeItLeaves()
        {
            JointFile file = HostJoint.Load("bracing-baseplate.joint", f => SetEfforts(f, N: 5000000));
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.PresizeJoint());
            Assert.Equal(6.35, (double)file.Joint.JointParams["ColumnGusset"]);
            Assert.Equal(6.35, (double)file.Joint.JointParams["PlateBeam_Gusset"]);
            string text = Text(file);
            Assert.Equal(new[] { 5.0, 6.4 }, Inequality(text, "JCheck_WeldOnColumnGusset"));
            Assert.Equal(new[] { 5.0, 6.4 }, Inequality(text, "JCheck_WeldOnBeamBasePlate"));
        }

        [Theory]
        [InlineData("bracing-baseplate.joint", "DiagonalBoltsDiameter", "CutBack")]
        [InlineData("singlegusset-column.joint", "GDDiameter", "DistBtwBeams")]
        public void DialogWritesAnEditAndAnOverrideToggle(string joint, string diameter, string distance)
        {
            JointFile file = HostJoint.Load(joint);
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                Named(dlg, "axBolts").Controls.OfType<ComboBox>().ElementAt(3).Text = "22.225";
                ((CheckBox)Named(dlg, "axCheckBolts")).Checked = true;
                Inner<TextBox>(Named(dlg, file.Module is BracingToPlateDesign ? "axCutBack" : "axDistBtwBeams")).Text = "30";
            };
            if (file.Module is BracingToPlateDesign) {
                ShowDialog<BracingToPlateParametersDlg>(file, act);
            } else {
                ShowDialog<SingleGussetParametersDlg>(file, act);
            }
            Assert.Equal(22.225, (double)file.Joint.OvrdParams[diameter], 3);
            Assert.Equal(1, file.Joint.OvrdAttrs[diameter]);
            Assert.Equal(30.0, file.Joint.OvrdParams[distance]);
        }

        [Theory]
        [InlineData("bracing-baseplate.joint", "250000")]
        [InlineData("singlegusset-column.joint", "150000")]
        public void LoadsPageEditReplacesTheCaseThatCheckUses(string joint, string shown)
        {
            JointFile file = HostJoint.Load(joint);
            string[][] rows = EditLoadsCell(file, 0, 1, "600000");
            Assert.Single(rows);
            Assert.Equal(shown, rows[0][1]);
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            Assert.Contains("600 kN", Text(file));
        }

        /// <summary>The bracing module reads the loads of input 2, the brace; so does its detailed loads page.</summary>
        [Fact]
        public void DetailedLoadsPageShowsTheBracesCases()
        {
            JointFile file = HostJoint.Load("bracing-baseplate.joint", f => {
                f.Joint.UseDetailedTorsors = true;
                IJointLoadingCase loadingCase = f.Joint.ModuleLoadingCases("BracingToPlateDesign").Cases[0];
                loadingCase.Name = "ULS1";
                for (int i = 0; i < loadingCase.JointEfforts.Count; i++) {
                    loadingCase.JointEfforts[i].Name += "2";
                }
            });
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));
            Assert.StartsWith("Loading cases on member 2", page.Controls.OfType<Label>().First().Text);
            ListView cases = page.Controls.OfType<ListView>().Single();
            Assert.Equal("ULS1|0|250000|0", string.Join("|", cases.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            Assert.Contains("ULS1", Text(file));
        }
    }
}
