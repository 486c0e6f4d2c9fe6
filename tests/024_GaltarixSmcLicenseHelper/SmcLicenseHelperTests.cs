using System.Collections.Generic;
using System.Diagnostics;
using Galtarix.Server.Scheduler.Interface;
using Galtarix.Smc.License.Helper;
using Xunit;

namespace Tests.SmcLicenseHelper
{
    /// <summary>
    /// The licence plug-in (024) as a scheduler host holds it, through ISmcLicense. The licence
    /// client (stand-in) reaches no licence server, so its background processing refuses every licence.
    /// </summary>
    public class SmcLicenseHelperTests
    {
        [Fact]
        public void ThePlugInStartsAndStopsTheLicenceClientsBackgroundProcessing()
        {
            var listener = new Recorder();
            Trace.Listeners.Add(listener);
            try
            {
                ISmcLicense plugIn = new Galtarix.Smc.License.Helper.SmcLicenseHelper();
                plugIn.LicenseBackgroundProcessingStart();
                plugIn.LicenseBackgroundProcessingStop();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            var started = listener.Lines.FindIndex(l => l.Contains("background processing started") && l.Contains("every licence is refused"));
            Assert.True(started >= 0);
            Assert.True(listener.Lines.FindIndex(started, l => l.Contains("background processing stopped")) > started);
        }

        private sealed class Recorder : TraceListener
        {
            public List<string> Lines { get; } = new List<string>();

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                lock (Lines)
                {
                    Lines.Add(message);
                }
            }
        }
    }
}
