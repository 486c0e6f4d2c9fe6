/*
 * These facts cover the CPU server's common helpers: Retry.Execute, ProcessKiller,
 * IoExceptionExtensions.NotEnoughSpace and EnumConvertor. The ProcessKiller fact copies /bin/sleep
 * under a random name and starts two of those processes, so killing by name can only hit this
 * test's processes. It then checks that the wait reports false while they run and true once they
 * are killed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common;
using Xunit;
using IoExceptionExtensions = Galtarix.CEBPM.CPUServer.Common.Exceptions.IoExceptionExtensions;

namespace Tests.CPUServerCommon
{
    /// <summary>
    /// The transformation server's common helpers (041) that its engine (042) and worker hosts rest on.
    /// </summary>
    public class CPUServerCommonTests
    {
        [Fact]
        public void RetryRunsTheActionUntilItSucceedsAndRethrowsTheLastFailure()
        {
            int calls = 0;
            // The action fails twice and succeeds on its third call, which is within the three
            // attempts allowed, so no exception escapes.
            Retry.Execute(() => { if (++calls < 3) throw new IOException("busy"); }, 3, null, "copy");
            Assert.Equal(3, calls);

            calls = 0;
            // With two attempts the messages are "busy 1" and "busy 2", and the last failure is
            // the one rethrown.
            Assert.Equal("busy 2", Assert.Throws<IOException>(() => Retry.Execute(() => { throw new IOException("busy " + ++calls); }, 2, null, "copy")).Message);
            // A count of 0 is refused before the action runs, so calls stays at 2.
            Assert.Throws<ArgumentException>(() => Retry.Execute(() => calls++, 0, null, "copy"));
            Assert.Equal(2, calls);
        }

        [Fact]
        public void WorkerProcessesAreKilledByNameAndWaitedForUntilTheirCountStopsChanging()
        {
            // A program of a name no other process has, so that only the test's processes are ended.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "041_" + Path.GetRandomFileName())).FullName;
            var name = "w" + Guid.NewGuid().ToString("N").Substring(0, 8);
            File.Copy("/bin/sleep", Path.Combine(folder, name));
            // chmod +x makes the copied program startable under its new name.
            Process.Start(new ProcessStartInfo("chmod", "+x " + Path.Combine(folder, name)) { UseShellExecute = false }).WaitForExit();
            // Each worker sleeps 60 seconds, far longer than the test runs.
            var workers = Enumerable.Range(0, 2).Select(i => Process.Start(new ProcessStartInfo(Path.Combine(folder, name), "60") { UseShellExecute = false })).ToList();
            try
            {
                // While both workers are still running, the wait reports false.
                Assert.False(ProcessKiller.WaitForBackgroundProcessesToDie(name, 1));

                ProcessKiller.KillBackgroundProcesses(name);

                Assert.True(ProcessKiller.WaitForBackgroundProcessesToDie(name, 5));
                Assert.All(workers, w => Assert.True(w.WaitForExit(5000)));
            }
            finally
            {
                // Any worker still alive is killed and the copied program removed, even when an
                // assertion failed.
                workers.Where(w => !w.HasExited).ToList().ForEach(w => w.Kill());
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ADiskFullErrorIsToldByItsWin32CodeWhateverItsFacility()
        {
            // 0x80070070 carries the Win32 facility 7 and the code 0x0070 = 112, the same code
            // that is passed bare in the next assertions. 0x80070020 carries code 0x0020 = 32, a
            // different one.
            var diskFull = new IOException("disk full", unchecked((int)0x80070070));
            var sharing = new IOException("in use", unchecked((int)0x80070020));

            Assert.True(diskFull.NotEnoughSpace());
            Assert.True(IoExceptionExtensions.NotEnoughSpace(new IOException("disk full", 112)));
            Assert.False(sharing.NotEnoughSpace());
            Assert.False(IoExceptionExtensions.NotEnoughSpace(sharing));
        }

        [Fact]
        public void EnumsAreConvertedByValueAndAValueTheTargetLacksIsRefused()
        {
            Assert.Equal(Target.Two, EnumConvertor<Target>.Convert(Source.Two));
            // Source.Three has no value in Target, so conversion fails, and the message names the
            // member.
            Assert.Contains("Three", Assert.Throws<CPUServerException>(() => EnumConvertor<Target>.Convert(Source.Three)).Message);
        }

        private enum Source
        {
            One = 1,
            Two = 2,
            Three = 3
        }

        /// <summary>
        /// Target declares its members in a different order from Source, so a correct conversion
        /// has to go by numeric value, not by position.
        /// </summary>
        private enum Target
        {
            Two = 2,
            One = 1
        }
    }
}
