/*
 * Loads the sample girder shear plate joint, asks its module for either its settings page or its
 * detailed loads page, and recovers the WinForms control behind the page's window handle to
 * inspect it. One test switches the standard box to ASD, checks again and reads the HTML report
 * that results; the other reads the load cases listed on the page.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using NAJointDesignHost;
using Xunit;

namespace NAJointDesign.Tests
{
    /// <summary>The settings page and the detailed loads page that a checking module hands the host.</summary>
    public class SettingsPagesTests
    {
        /// <summary>The control behind the handle of the one page a module handed over.</summary>
        static Control Page(RulePageArray pages)
        {
            // Single throws unless the module added exactly one page, so a module that hands over
            // none or several fails here.
            return Control.FromHandle(new IntPtr(pages.Single().hWnd));
        }

        [Fact]
        public void SettingsPageSwitchedToAsdGivesAnAsdReport()
        {
            JointFile file = HostJoint.Load("shearplate-girder.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserSettingsPages(pages, new PropertySheetData());
            Control page = Page(pages);
            ComboBox standard = page.Controls.OfType<ComboBox>().Single(b => b.Name == "DefaultNAStandard");
            Assert.StartsWith("LRFD", standard.Text);
            Assert.Equal("HTML", page.Controls.OfType<ComboBox>().Single(b => b.Name == "ReportFormat").Text);

            // No save call follows: changing the selection must by itself reach the module's
            // settings before CheckJoint, or the report would stay LRFD.
            standard.SelectedIndex = standard.FindString("ASD");
            file.Module.CheckJoint();

            // HtmlDecode turns character entities back into characters, so the Ω and φ symbols can
            // be searched as plain text.
            string report = WebUtility.HtmlDecode(File.ReadAllText(file.Module.GetLastReportFilename(false)));
            Assert.Contains("ASD (allowable strength design)", report);
            Assert.Contains("Ω", report);
            Assert.DoesNotContain("φ", report);
        }

        [Fact]
        public void DetailedLoadsPageListsTheJointsCases()
        {
            JointFile file = HostJoint.Load("shearplate-girder.joint");
            RulePageArray pages = new RulePageArray();
            file.Module.GetUserPages(pages, new PropertySheetData());
            ListView cases = Page(pages).Controls.OfType<ListView>().Single();
            // Each item reads as the case name followed by its effort values, joined with bars.
            Assert.Equal(new[] { "ULS1|0|0|150000", "ULS2|0|20000|90000" },
                cases.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
        }
    }
}
