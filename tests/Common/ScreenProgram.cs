using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests.Common
{
    /// <summary>
    /// A WinForms program started as its README says (`xvfb-run -a mono EXE ARGS`) with HOME in a
    /// folder of its own (its error log goes to HOME/Desktop). Its windows are read with xwininfo:
    /// Mono names each window after its control's text. Dispose ends it, as 001's test does.
    /// </summary>
    public sealed class ScreenProgram : IDisposable
    {
        // Each program's search for a free display starts at a number of its own, so that two
        // tests starting at once do not pick the same one.
        private static int nextServer = 100 + Process.GetCurrentProcess().Id % 100 * 50;
        private readonly Process process;
        private readonly string display;
        private readonly string xauthority;

        public ScreenProgram(string exe, string arguments, string registry = null)
        {
            Home = Path.Combine(Path.GetTempPath(), "screen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Home, "Desktop"));
            // The shell prints the display xvfb-run chose, then becomes the program. Xvfb runs with
            // -noreset: by default it resets when its last client leaves, and a program connecting
            // while WaitForWindow's xwininfo leaves is refused the display and ends.
            var info = new ProcessStartInfo("xvfb-run", "-a -n " + Interlocked.Increment(ref nextServer) + " -s \"-screen 0 1280x1024x24 -noreset\" sh -c \"echo $DISPLAY $XAUTHORITY; exec mono \\\"$0\\\" \\\"$@\\\"\" \"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe)
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["HOME"] = Home;
            // An empty registry (nothing of the product is installed), or the one the test made.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry ?? Path.Combine(Home, "registry");
            // xvfb-run -a can still pick a display another run's Xvfb takes at the same moment; it
            // then fails before the program starts, and is run again.
            string line = null;
            for (int attempt = 0; attempt < 3 && line == null; attempt++)
            {
                process = Process.Start(info);
                line = process.StandardOutput.ReadLine();
            }

            display = line.Split(' ')[0];
            xauthority = line.Split(' ')[1];
        }

        public string Home { get; private set; }

        public bool HasExited => process.HasExited;

        public string DesktopFile(string name) => File.ReadAllText(Path.Combine(Home, "Desktop", name));

        /// <summary>The window tree once a window named <paramref name="text"/> is shown (or after 60 s, or once the program ended).</summary>
        public string WaitForWindow(string text)
        {
            string tree = string.Empty;
            for (int second = 0; second < 60 && !process.HasExited; second++)
            {
                var info = new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                info.EnvironmentVariables["DISPLAY"] = display;
                info.EnvironmentVariables["XAUTHORITY"] = xauthority;
                using (var xwininfo = Process.Start(info))
                {
                    tree = xwininfo.StandardOutput.ReadToEnd();
                    xwininfo.WaitForExit();
                }

                if (tree.Contains("\"" + text + "\""))
                {
                    break;
                }

                Thread.Sleep(1000);
            }

            return tree;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                // The program and Xvfb are xvfb-run's children; xvfb-run then cleans up and ends.
                Process.Start("pkill", "-P " + process.Id).WaitForExit();
                if (!process.WaitForExit(10000))
                {
                    process.Kill();
                }
            }

            process.WaitForExit();
            Directory.Delete(Home, true);
        }
    }
}
