using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;

namespace NAJointDesign.Tests
{
    /// <summary>Shows a module's parameters dialog or loads page as the host does, and reads the controls on it.</summary>
    static class HostPages
    {
        /// <summary>
        /// Runs the modal dialog the module opens; once a form of type T is shown, act gets it and the
        /// dialog is closed. An exception thrown by act is rethrown after the dialog has closed.
        /// </summary>
        public static void ShowDialog<T>(JointFile file, Action<T> act) where T : Form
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
        public static void ShowLoadsPage(JointFile file, Action<Control> act)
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

        /// <summary>
        /// Shows the simple loads page, asserts it is laid out, lets look see the page, then types text into the
        /// loads grid's cell at row, column as a user does; returns the rows as shown before the edit.
        /// </summary>
        public static string[][] EditLoadsCell(JointFile file, int row, int column, string text, Action<Control> look = null)
        {
            string[][] rows = null;
            ShowLoadsPage(file, page => {
                AssertLaidOut(page);
                look?.Invoke(page);
                DataGridView grid = Inner<DataGridView>(Named(page, "axSimpleTorsors"));
                rows = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
                grid.CurrentCell = grid.Rows[row].Cells[column];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = text;
                Assert.True(grid.EndEdit());
            });
            return rows;
        }

        /// <summary>Fails when a shown control sticks out of its parent or overlaps a shown sibling; descends into containers.</summary>
        public static void AssertLaidOut(Control parent)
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

        public static T Inner<T>(Control control) where T : Control
        {
            return control.Controls.OfType<T>().Single();
        }

        public static Control Named(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single();
        }
    }
}
