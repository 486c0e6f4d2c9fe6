/*
 * Checks that the stream provider for documents saved as files keeps a multi-dot file name whole.
 * Each test instance works in its own temporary folder and removes it when disposed.
 */
using System;
using System.IO;
using DalsaTix.Core.Model.Capture;
using Xunit;

namespace Tests.CoreModel
{
    public sealed class DocumentFileOptionsStreamProviderTests : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits with no hyphens. xUnit makes a new instance for every
        /// test, so every test gets a folder no other test touches.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The path is only computed here, not created, so the folder exists only if the
            // provider wrote something into it.
            if (Directory.Exists(this.folder))
            {
                Directory.Delete(this.folder, true);
            }
        }

        [Fact]
        public void AFileNameWithSeveralDotsKeepsItsMiddleParts()
        {
            var provider = new DocumentFileOptionsStreamProvider(new DocumentAsFileOptions { FileLocation = this.folder, FileName = "report.v2.pdf" });

            // The stream is disposed before Dispose deletes the folder, because an open file would
            // block the recursive delete.
            using (provider.GetNextStream())
            {
                Assert.Equal("report.v2.pdf", Path.GetFileName(provider.LastStream.Name));
            }
        }
    }
}
