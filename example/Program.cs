using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace NAJointDesignHost
{
    /// <summary>
    /// The host's part: loads a joint file, sets Joint, initialises the module, then runs one action.
    /// Usage: NAJointDesignHost.exe joint-file check|presize|dialog|loads|torsors|settings
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2) {
                Console.Error.WriteLine("usage: NAJointDesignHost.exe <joint file> check|presize|dialog|loads|torsors|settings");
                return 2;
            }
            // This is set before loading and before any module code runs, so the printed values
            // and any culture-dependent parsing use '.' as the decimal separator whatever the
            // machine's locale.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            JointFile file = JointFile.Load(args[0]);
            INodeStressAppModule module = file.Module;
            module.InitializeDesignModuleData();
            module.GetProcessingModes(out bool _, out bool _, out bool _, out bool _, out bool _);
            switch (args[1]) {
                case "check":
                    Console.WriteLine("status: " + module.CheckJoint());
                    Console.WriteLine("report: " + module.GetLastReportFilename(true));
                    Console.WriteLine("report: " + module.GetLastReportFilename(false));
                    break;
                case "presize":
                    Console.WriteLine("status: " + module.PresizeJoint());
                    foreach (var written in file.Joint.WrittenParams) {
                        Console.WriteLine("param " + written.Key + " = " + written.Value);
                    }
                    break;
                case "dialog":
                    ((INodeStressAppAutoConnection)module).ShowAutoConnectionSituationPages(false);
                    foreach (var ovrd in file.Joint.OvrdParams) {
                        // Each override is printed with the attribute GetOvrdJointParamAttr
                        // reports for it, including overrides read from ovrd statements that the
                        // dialog left alone.
                        Console.WriteLine("ovrd " + ovrd.Key + " = " + ovrd.Value + " attr=" + file.Joint.GetOvrdJointParamAttr(ovrd.Key));
                    }
                    break;
                case "loads":
                    RulePage loadsPage = file.Joint.CreateRulePage();
                    module.GetUserTorsorsPage(loadsPage);
                    ShowPage(loadsPage);
                    PrintModuleData(file.Joint, module);
                    break;
                case "torsors":
                case "settings":
                    RulePageArray pages = new RulePageArray();
                    PropertySheetData sheet = new PropertySheetData();
                    if (args[1] == "torsors") {
                        module.GetUserPages(pages, sheet);
                    } else {
                        module.GetUserSettingsPages(pages, sheet);
                    }
                    foreach (RulePage page in pages) {
                        ShowPage(page);
                    }
                    // The pages can change the module data and cases, so they are printed only
                    // after every page has been closed.
                    PrintModuleData(file.Joint, module);
                    break;
                default:
                    Console.Error.WriteLine("unknown action " + args[1]);
                    return 2;
            }
            return 0;
        }

        /// <summary>
        /// Shows the page behind a window handle (created hidden) in a window of its own, with a Close
        /// button, until it is closed.
        /// </summary>
        public static void ShowPage(RulePage page)
        {
            // The page carries only a raw window handle; FromHandle finds the WinForms control
            // that owns it, and yields null when no control of this process owns that handle.
            Control control = Control.FromHandle(new IntPtr(page.hWnd));
            if (control == null) { // the module filled no page (FitterJointDesign's loads page)
                Console.WriteLine("page: none");
                return;
            }
            // Close has DialogResult Cancel and becomes the form's CancelButton, so both the
            // button and the Escape key end ShowDialog.
            using (Form frame = new Form())
            using (Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel }) {
                frame.Text = page.title != 0 ? AstCrtlDb.Instance.readUPS_PRP(page.title) : "Loads";
                // The client area holds the page plus the button with 6 pixels above and below it:
                // a 400×300 page and a 23-pixel button give 400×335.
                frame.ClientSize = new System.Drawing.Size(control.Width, control.Height + close.Height + 12);
                close.Location = new System.Drawing.Point(control.Width - close.Width - 6, control.Height + 6);
                frame.CancelButton = close;
                frame.Controls.Add(control);
                frame.Controls.Add(close);
                control.Visible = true;
                frame.ShowDialog();
                // Taking the page out before the using block disposes the form keeps the module's
                // control from being disposed along with its parent.
                frame.Controls.Remove(control);
            }
        }

        /// <summary>Prints the module's data and loading cases as the pages left them.</summary>
        static void PrintModuleData(StressModuleJointClass joint, INodeStressAppModule module)
        {
            // Module data and loading cases are keyed by the module's class name, which matches
            // the name in the file's module statement because Load creates the type
            // NAJointDesign.<name>.
            foreach (var data in joint.ModuleData(module.GetType().Name)) {
                Console.WriteLine("nsa " + data.Key + " = " + data.Value);
            }
            foreach (IJointLoadingCase loadingCase in joint.ModuleLoadingCases(module.GetType().Name).Cases) {
                Console.Write("case " + loadingCase.Name);
                for (int i = 0; i < loadingCase.JointEfforts.Count; i++) {
                    Console.Write(" " + loadingCase.JointEfforts[i].Name + "=" + loadingCase.JointEfforts[i].Value);
                }
                Console.WriteLine();
            }
        }
    }
}
