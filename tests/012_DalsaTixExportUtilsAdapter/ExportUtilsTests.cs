/*
 * Tests that RobusFileSystem copies over an existing target and deletes a non-empty folder only
 * when told to recurse. Also tests that LogUtil keeps the message of the first error logged here.
 */
using System.IO;
using DalsaTix.Export.UtilsAdapter;
using Xunit;

namespace Tests.ExportUtilsAdapter
{
    public class ExportUtilsTests
    {
        [Fact]
        public void FilesAreCopiedOverTargetsAndFoldersDeleted()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            string source = Path.Combine(folder, "source.txt");
            string target = Path.Combine(folder, "sub", "target.txt");
            File.WriteAllText(source, "new");
            File.WriteAllText(target, "old");

            var fileSystem = new RobusFileSystem();
            fileSystem.Copy(source, target);
            Assert.Equal("new", File.ReadAllText(target));

            // The folder still holds source.txt and sub, so the non-recursive delete throws
            // IOException and the folder is left for the recursive call.
            Assert.Throws<IOException>(() => fileSystem.DeleteDirectory(folder, false));
            fileSystem.DeleteDirectory(folder, true);
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void ScriptErrorsAreKeptExceptInUseErrors()
        {
            var log = new LogUtil();
            log.LogError(5, 0, 0, "export failed", "Release", 12);
            // This error is logged after the first one, yet LastError must still hold the first
            // message.
            log.LogError(10102, 0, 0, "document in use", "Release", 13);

            Assert.Equal("export failed", LogUtil.LastError);
        }
    }
}
