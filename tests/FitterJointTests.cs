/*
 * Tests for the fitter joint module's gap override, GapBetMems. Each test loads the same sample
 * joint and initializes its design data. The presize tests compare the joint's 3.0 gap with the
 * 5.0 override: the override is written only while it is in force. The dialog test has to inspect
 * and edit a dialog while the call that shows it is still running, so a timer tick does that work,
 * and the captured values are asserted once the call returns.
 */
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using AxASTCONTROLSLib;
using NAJointDesignHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NAJointDesign.Tests
{
    public class FitterJointTests
    {
        /// <summary>
        /// Every test starts from a fresh load, so no override edits or written parameters carry
        /// over between tests.
        /// </summary>
        static JointFile Load()
        {
            JointFile file = JointFile.Load("joints/fitter.joint");
            file.Module.InitializeDesignModuleData();
            return file;
        }

        [Fact]
        public void PresizeTakesTheGapOverrideInForce()
        {
            JointFile file = Load();
            Assert.Equal(eJointStatus.eJointStatus_OK, file.Module.PresizeJoint());
            // With the override in force, presize writes the override's 5.0 rather than the
            // joint's 3.0, and writes it only once.
            Assert.Equal(new object[] { 5.0 }, file.Joint.WrittenParams.Where(p => p.Key == "GapBetMems").Select(p => p.Value));
        }

        [Fact]
        public void PresizeLeavesTheJointWhenTheOverrideIsNotInForce()
        {
            JointFile file = Load();
            // Zero marks the override as not in force.
            file.Joint.OvrdAttrs["GapBetMems"] = 0;
            file.Module.PresizeJoint();
            Assert.Empty(file.Joint.WrittenParams);
            Assert.Equal(3.0, file.Joint.JointParams["GapBetMems"]);
        }

        [Fact]
        public void DialogShowsTheOverrideAndWritesEdits()
        {
            JointFile file = Load();
            string title = null, shown = null;
            bool shownChecked = false;
            // The dialog call below returns only after the dialog closes, so a 200 ms timer polls
            // the open forms until the dialog appears.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FitterJointParametersDlg);
                if (dlg == null) {
                    return;
                }
                // Stopped first so that no later tick acts on the closing dialog.
                timer.Stop();
                CheckBox box = dlg.Controls.OfType<CheckBox>().Single();
                TextBox field = dlg.Controls.OfType<AxAstUnitControl>().Single().Controls.OfType<TextBox>().Single();
                title = dlg.Text;
                shown = field.Text;
                shownChecked = box.Checked;
                field.Text = "7.5";
                box.Checked = false;
                dlg.Close();
            };
            timer.Start();
            ((INodeStressAppAutoConnection)file.Module).ShowAutoConnectionSituationPages(false);
            Assert.Equal("Fitter Joint", title);
            Assert.Equal("5", shown);
            Assert.True(shownChecked);
            // The field's text and the check box come back as the override value and its in-force
            // flag.
            Assert.Equal(7.5, file.Joint.OvrdParams["GapBetMems"]);
            Assert.Equal(0, file.Joint.OvrdAttrs["GapBetMems"]);
        }
    }
}
