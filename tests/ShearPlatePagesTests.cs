using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;

namespace NAJointDesign.Tests
{
    /// <summary>The shear plate modules' parameters dialogs and their simple loads page.</summary>
    public class ShearPlatePagesTests
    {
        /// <summary>
        /// Runs the modal dialog the module opens; once a form of type T is shown, act gets it and the
        /// dialog is closed. An exception thrown by act is rethrown after the dialog has closed.
        /// </summary>
        static void ShowDialog<T>(JointFile file, Action<T> act) where T : Form
        {
            Exception failure = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dlg == null) {
                    return;
                }
                timer.Stop();
                try {
                    act(dlg);
                } catch (Exception ex) {
                    failure = ex;
                }
                dlg.Close();
            };
            timer.Start();
            try {
                ((INodeStressAppAutoConnection)file.Module).ShowAutoConnectionSituationPages(false);
            } finally {
                timer.Dispose();
            }
            if (failure != null) {
                throw new Exception("while the dialog was shown", failure);
            }
        }

        /// <summary>
        /// Shows the simple loads page as the host example does; act gets the page while it is shown, then the
        /// window is closed.
        /// </summary>
        static void ShowLoadsPage(JointFile file, Action<Control> act)
        {
            RulePage page = file.Joint.CreateRulePage();
            file.Module.GetUserTorsorsPage(page);
            Control control = Control.FromHandle(new IntPtr(page.hWnd));
            Exception failure = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => {
                Form frame = control.FindForm();
                if (frame == null || !frame.Visible) {
                    return;
                }
                timer.Stop();
                try {
                    act(control);
                } catch (Exception ex) {
                    failure = ex;
                }
                frame.Close();
            };
            timer.Start();
            try {
                Program.ShowPage(page);
            } finally {
                timer.Dispose();
            }
            if (failure != null) {
                throw new Exception("while the page was shown", failure);
            }
        }

        /// <summary>Fails when a shown control sticks out of its parent or overlaps a shown sibling; descends into containers.</summary>
        static void AssertLaidOut(Control parent)
        {
            List<Control> shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            foreach (Control c in shown) {
                Assert.True(parent.ClientRectangle.Contains(c.Bounds), c.Name + " " + c.Bounds + " lies outside " + parent.Name + " " + parent.ClientRectangle);
                Assert.True(c.Width > 0 && c.Height > 0, c.Name + " has no size");
                foreach (Control other in shown.Where(o => o != c && o.Bounds.IntersectsWith(c.Bounds))) {
                    Assert.Fail(c.Name + " " + c.Bounds + " overlaps " + other.Name + " " + other.Bounds);
                }
                if (c is GroupBox) {
                    AssertLaidOut(c);
                }
            }
        }

        static T Inner<T>(Control control) where T : Control
        {
            return control.Controls.OfType<T>().Single();
        }

        static Control Named(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }

        [Theory]
        [InlineData("shearplate-column.joint")]
        [InlineData("shearplate-new-column.joint")]
        public void DialogShowsItsControlsAndWritesAnEditAndAnOverrideToggle(string joint)
        {
            JointFile file = HostJoint.Load(joint);
            string title = null, side = null, cutBack = null;
            Action<Form> act = dlg => {
                AssertLaidOut(dlg);
                title = dlg.Text;
                side = Inner<ComboBox>(Named(dlg, "axPlateSide")).Text;
                TextBox clearance = Inner<TextBox>(Named(dlg, "axClearance"));
                cutBack = clearance.Text;
                clearance.Text = "12.5";
                ((CheckBox)Named(dlg, "axCheckPlateShape")).Checked = true;
            };
            if (file.Module is ShearPlateDesign) {
                ShowDialog<ShearPlateParametersDlg>(file, act);
            } else {
                ShowDialog<ShearPlateNewParametersDlg>(file, act);
            }
            Assert.Equal("Shear Plate", title);
            Assert.Equal("Plate on one side", side);
            Assert.Equal(file.Module is ShearPlateDesign ? "0" : "10", cutBack);
            Assert.Equal(12.5, file.Joint.OvrdParams["CutBack"]);
            Assert.Equal(0, file.Joint.OvrdParams["PlateType"]);
            Assert.Equal(1, file.Joint.OvrdAttrs["PlateType"]);
        }

        [Fact]
        public void DialogReopensWithTheStiffenerItStored()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            ShowDialog<ShearPlateParametersDlg>(file, dlg => Inner<CheckBox>(Named(dlg, "axCreateStiffener")).Checked = true);
            bool shown = false;
            ShowDialog<ShearPlateParametersDlg>(file, dlg => shown = Inner<CheckBox>(Named(dlg, "axCreateStiffener")).Checked);
            Assert.True(shown);
        }

        [Fact]
        public void LoadsPageEditUpdatesTheCaseThatCheckUses()
        {
            JointFile file = HostJoint.Load("shearplate-column.joint");
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.CheckJoint());
            string[] headers = null, row = null;
            bool automatic = true;
            ShowLoadsPage(file, page => {
                AssertLaidOut(page);
                automatic = Inner<CheckBox>(Named(page, "axCheckAutomaticValues")).Checked;
                DataGridView grid = Inner<DataGridView>(Named(page, "axSimpleTorsors"));
                headers = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                row = grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
                Assert.True(grid.Rows[0].Cells[0].ReadOnly);
                grid.CurrentCell = grid.Rows[0].Cells[2];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "200000";
                Assert.True(grid.EndEdit());
            });
            Assert.False(automatic);
            Assert.Equal(new[] { "M (N·m)", "P (N)", "V (N)" }, headers);
            Assert.Equal(new[] { "0", "0", "120000" }, row);
            IJointLoadingCase simple = file.Joint.ModuleLoadingCases("ShearPlateDesign").Cases.Single(c => c.Name == "SimpleMaxTorsor");
            Assert.Equal(new[] { 0.0, 0.0, 200000.0 }, Enumerable.Range(0, simple.JointEfforts.Count).Select(i => (double)simple.JointEfforts[i].Value));

            // 200 kN is more than the connection's shear capacity.
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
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
                shear = (string)grid.Rows[0].Cells[2].Value;
                Assert.True(grid.Rows[0].Cells[2].ReadOnly);
            });
            Assert.Equal(1, file.Joint.ModuleData("ShearPlateDesign")["AutomaticValues"]);
            IJointLoadingCase simple = file.Joint.ModuleLoadingCases("ShearPlateDesign").Cases.Single(c => c.Name == "SimpleMaxTorsor");
            Assert.Equal(((double)simple.JointEfforts[2].Value).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture), shear);
            // The automatic shear (the beam's shear strength) is more than the connection's capacity; 120 kN passed.
            Assert.Equal(eJointStatus.eJointStatus_CHECK, file.Module.CheckJoint());
        }
    }
}
