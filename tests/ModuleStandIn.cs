using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DorneZa.Tests {
    /// <summary>
    /// The module stand-in, started for one test on its own link; ending its input ends it
    /// </summary>
    sealed class ModuleStandIn : IDisposable {
        public const string Link = "/dev/rfcomm5";
        public const string Port = "Standard Serial over Bluetooth link (" + Link + ")";
        private readonly Process process;

        public ModuleStandIn() {
            File.Delete(Link); // left by a run that was killed
            string module = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GalvirexModule.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + module + "\" " + Link) {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            process.BeginOutputReadLine();
            for (int wait = 0; !File.Exists(Link); wait++) {
                if (wait == 100 || process.HasExited) throw new InvalidOperationException("the module stand-in did not start");
                Thread.Sleep(100);
            }
        }

        public void Dispose() {
            process.StandardInput.Close();
            if (!process.WaitForExit(10000)) process.Kill();
            File.Delete(Link);
        }
    }
}
