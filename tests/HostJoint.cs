using System;
using System.IO;
using NAJointDesignHost;

namespace NAJointDesign.Tests
{
    /// <summary>Starts a sample joint as the host does, its reports written to a new folder of the test's own.</summary>
    static class HostJoint
    {
        /// <summary>Loads example/joints/name, lets edit change the joint, then initialises the module as the host does.</summary>
        public static JointFile Load(string name, Action<JointFile> edit = null)
        {
            JointFile file = JointFile.Load("joints/" + name);
            string folder = Path.Combine(Path.GetTempPath(), "najd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            file.Joint.OutputFileName = Path.Combine(folder, "report");
            edit?.Invoke(file);
            file.Module.InitializeDesignModuleData();
            file.Module.GetProcessingModes(out bool _, out bool _, out bool _, out bool _, out bool _);
            return file;
        }
    }
}
