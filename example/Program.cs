using System;
using System.Globalization;
using System.Threading;
using AstSTEELAUTOMATIONLib;

namespace NAJointDesignHost
{
    /// <summary>
    /// The host's part: loads a joint file, sets Joint, initialises the module, then runs one action.
    /// Usage: NAJointDesignHost.exe joint-file presize|dialog
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2) {
                Console.Error.WriteLine("usage: NAJointDesignHost.exe <joint file> presize|dialog");
                return 2;
            }
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            JointFile file = JointFile.Load(args[0]);
            INodeStressAppModule module = file.Module;
            module.InitializeDesignModuleData();
            module.GetProcessingModes(out bool check, out bool presize, out bool _, out bool _, out bool _);
            switch (args[1]) {
                case "presize":
                    Console.WriteLine("status: " + module.PresizeJoint());
                    foreach (var written in file.Joint.WrittenParams) {
                        Console.WriteLine("param " + written.Key + " = " + written.Value);
                    }
                    break;
                case "dialog":
                    ((INodeStressAppAutoConnection)module).ShowAutoConnectionSituationPages(false);
                    foreach (var ovrd in file.Joint.OvrdParams) {
                        Console.WriteLine("ovrd " + ovrd.Key + " = " + ovrd.Value + " attr=" + file.Joint.GetOvrdJointParamAttr(ovrd.Key));
                    }
                    break;
                default:
                    Console.Error.WriteLine("unknown action " + args[1]);
                    return 2;
            }
            return 0;
        }
    }
}
