/*
 * Drives the shear plate modules' parameters dialogs and their simple loads page through the
 * HostPages helpers: ShowDialog opens a dialog of the given type on the loaded joint and runs an
 * action on it, while EditLoadsCell and ShowLoadsPage run an action on the loads page. After each
 * page closes, the tests read what it wrote back into the joint: override parameters and their
 * attributes, module data, and the efforts of the SimpleMaxTorsor loading case. Some then run
 * CheckJoint to show that the new values reach the check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;
using static NAJointDesign.Tests.HostPages;

namespace NAJointDesign.Tests
{
    /// <summary>The shear plate modules' parameters dialogs and their simple loads page.</summary>
    public class ShearPlatePagesTests
    {
        [Theory]
        [InlineData("shearplate-column.joint")]
        [InlineData("shearplate-new-column.joint")]
        public void DialogShowsItsControlsAndWritesAnEditAndAnOverrideToggle(string joint)
        {
            JointFile file = HostJoint.Load(joint);
            // The action fills these while the dialog is up; they are asserted only once
            // ShowDialog has returned.
            string title = null, side = null, cutBack = null;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                title = dlg.Text;
                side = Inner<ComboBox>(Named(dlg, "axPlateSide")).Text;
                TextBox clearance = Inner<TextBox>(Named(dlg, "axClearance"));
                cutBack = clearance.Text;
                // The clearance box's value lands as the CutBack override, as checked below.
                clearance.Text = "12.5";
                ((CheckBox)Named(dlg, "axCheckPlateShape")).Checked = true;
            };
            // Which module the joint file loads decides the dialog class; both dialogs take the
            // same action.
            if (file.Module is ShearPlateDesign) {
                ShowDialog<ShearPlateParametersDlg>(file, act);
            } else {
                ShowDialog<ShearPlateNewParametersDlg>(file, act);
            }
            Assert.Equal("Shear Plate", title);
            Assert.Equal("Plate on one side", side);
            // The two modules start from different cut backs, 0 for ShearPlateDesign and 10 for
            // the new design.
            Assert.Equal(file.Module is ShearPlateDesign ? "0" : "10", cutBack);
            Assert.Equal(12.5, file.Joint.OvrdParams["CutBack"]);
            // Ticking the plate shape box writes PlateType as an override of 0 and sets its
            // attribute to 1.
            Assert.Equal(0, file.Joint.OvrdParams["PlateType"]);
            Assert.Equal(1, file.Joint.OvrdAttrs["PlateType"]);
        }

        [Fact]
        public void DialogReopensWithTheStiffenerItStored()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            ShowDialog<ShearPlateParametersDlg>(file, dlg => Inner<CheckBox>(Named(dlg, "axCreateStiffener")).Checked = true);
            bool shown = false;
            // A second, separate dialog session reads the box, so the stiffener must be restored
            // from what the first session stored.
            ShowDialog<ShearPlateParametersDlg>(file, dlg => shown = Inner<CheckBox>(Named(dlg, "axCreateStiffener")).Checked);
            Assert.True(shown);
        }

        [Fact]
        public void LoadsPageEditUpdatesTheCaseThatCheckUses()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string[] headers = null;
            bool automatic = true;
            // Edits row 0, column 2 (V) to 200000; the returned first row still shows the texts
            // from before the edit, 120000 N of shear.
            string[] row = EditLoadsCell(file, 0, 2, "200000", page => {
                automatic = Inner<CheckBox>(Named(page, "axCheckAutomaticValues")).Checked;
                DataGridView grid = Inner<DataGridView>(Named(page, "axSimpleTorsors"));
                headers = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                // Column 0 holds M, which this page does not let the user edit.
                Assert.True(grid.Rows[0].Cells[0].ReadOnly);
            })[0];
            Assert.False(automatic);
            Assert.Equal(new[] { "M (N·m)", "P (N)", "V (N)" }, headers);
            Assert.Equal(new[] { "0", "0", "120000" }, row);
            IJointLoadingCase simple = file.Joint.ModuleLoadingCases("ShearPlateDesign").Cases.Single(c => c.Name == "SimpleMaxTorsor");
            Assert.Equal(new[] { 0.0, 0.0, 200000.0 }, Enumerable.Range(0, simple.JointEfforts.Count).Select(i => (double)simple.JointEfforts[i].Value));

            // 200 kN is more than the connection's shear capacity.
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
            // GetLastReportFilename(true) gives the text report, which must show the edited 200
            // kN.
            Assert.Contains("200 kN", File.ReadAllText(file.Module.GetLastReportFilename(true)));
        }

        [Fact]
        public void LoadsPageAutomaticValuesBoxSwitchesTheJointToAutomaticValues()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            string shear = null;
            ShowLoadsPage(file, page => {
                Inner<CheckBox>(Named(page, "axCheckAutomaticValues")).Checked = true;
                DataGridView grid = Inner<DataGridView>(Named(page, "axSimpleTorsors"));
                // Once the box is ticked, the shear cell shows the automatic value and becomes
                // read-only.
                shear = (string)grid.Rows[0].Cells[2].Value;
                Assert.True(grid.Rows[0].Cells[2].ReadOnly);
            });
            Assert.Equal(1, file.Joint.ModuleData("ShearPlateDesign")["AutomaticValues"]);
            IJointLoadingCase simple = file.Joint.ModuleLoadingCases("ShearPlateDesign").Cases.Single(c => c.Name == "SimpleMaxTorsor");
            // The cell text is the case's shear written with at most three decimals in the
            // invariant culture, so 1234.5 shows as "1234.5".
            Assert.Equal(((double)simple.JointEfforts[2].Value).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture), shear);
            // The automatic shear (the beam's shear strength) is more than the connection's capacity; 120 kN passed.
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
        }
    }
}
