/*
 * These facts exercise CustomTextWriterTraceListener's rolling file output and the lookup in
 * TraceLogSources. Each fact writes into a new temp folder named with a GUID, so runs never share
 * files. The rollover fact writes 80 flushed lines and then polls the folder until the last line
 * shows up, because the entries reach disk after WriteLine returns. ReadUnlessRolledOver lets that
 * poll survive a file being renamed between listing and reading.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Galtarix.TA.Logging;
using Xunit;

namespace Tests.GaltarixTALogging
{
    public class TraceLoggingTests
    {
        [Fact]
        public void RollingLogKeepsAtMostTheConfiguredNumberOfFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rollover-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "trace.log");

            // The assertion below expects three files to remain, which ties to the third
            // constructor argument.
            using (var listener = new CustomTextWriterTraceListener(file, 1, 3))
            {
                for (int i = 0; i < 80; i++)
                {
                    // The 40-character padding gives each entry enough bulk for the run to cross
                    // rollover boundaries.
                    listener.WriteLine("line " + i + " " + new string('x', 40));
                    listener.Flush();
                }

                // The entries are written by a background task; wait for the last one before closing.
                // A file listed here may be renamed by a rollover before it is read.
                for (int wait = 0; wait < 300 && !Directory.GetFiles(folder).Select(ReadUnlessRolledOver).Any(text => text.Contains("line 79")); wait++)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            string[] files = Directory.GetFiles(folder);
            // Exactly three files must remain after all the rollovers, so older files beyond that
            // count are removed.
            Assert.Equal(3, files.Length);
            Assert.Contains(files.Select(File.ReadAllText), text => text.Contains("line 39"));
        }

        [Fact]
        public void DisposingOneFileListenerLeavesTheOthersLogWorking()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "listeners-" + Guid.NewGuid().ToString("N"))).FullName;
            var first = new CustomTextWriterTraceListener(Path.Combine(folder, "first.log"));
            using (var second = new CustomTextWriterTraceListener(Path.Combine(folder, "second.log")))
            {
                // The first listener is disposed while the second is still open, so the second's
                // next write checks that the disposal left it working.
                first.Dispose();
                second.WriteLine("second still logs");
            }

            Assert.Contains("second still logs", File.ReadAllText(Path.Combine(folder, "second.log")));
        }

        [Fact]
        public void ARollingLogKeepsTheLinesWrittenJustBeforeItIsDisposed()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rollover-" + Guid.NewGuid().ToString("N"))).FullName;
            string file = Path.Combine(folder, "trace.log");
            // A thousand lines of about a thousand characters each, with only two files kept, keep
            // rollovers happening right up to disposal.
            using (var listener = new CustomTextWriterTraceListener(file, 1, 2))
            {
                for (int i = 0; i < 1000; i++)
                {
                    listener.WriteLine("line " + i + " " + new string('x', 990));
                    listener.Flush();
                }

                // This is a Write with no newline and no Flush, so only Dispose can get this text
                // onto disk.
                listener.Write("last line");
            }

            // The text must end up in the base file name, the current file after every rollover.
            Assert.Contains("last line", File.ReadAllText(file));
        }

        /// <summary>
        /// This returns an empty string for a file that vanished after Directory.GetFiles listed
        /// it, so the polling Any treats it as not yet holding the line.
        /// </summary>
        private static string ReadUnlessRolledOver(string path)
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch (FileNotFoundException)
            {
                return string.Empty;
            }
        }

        [Fact]
        public void UnknownTraceSourceIsRefused()
        {
            // A name that no source is registered under raises UserException instead of returning
            // a value.
            Assert.Throws<DalsaTix.Common.ErrorHandling.UserException>(() => TraceLogSources.GetSource("NoSuchSource"));
        }
    }
}
