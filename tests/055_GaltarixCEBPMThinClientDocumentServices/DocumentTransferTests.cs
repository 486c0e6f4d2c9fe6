/*
 * The tests drive a linked-server transfer. A document or folder is exported from a source
 * repository. Fill copies each binary left unmapped over to a target repository and records its
 * new id in the export's own mapping table. Then it imports into the target through a second
 * services instance. Further checks cover storing the filled transfer status on the source, the
 * source clean-up after a transfer, and the clean-up error for a folder that does not exist.
 */
using System;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using Tests.DataLayer;
using Xunit;

namespace Tests.DocumentServices
{
    /// <summary>
    /// A linked-server transfer as the capture runtime drives it: export, the binaries mapped to
    /// null fetched and imported on the target, then the import with the filled mappings.
    /// </summary>
    [Collection("LicenseProvider")]
    public class DocumentTransferTests : IDisposable
    {
        /// <summary>
        /// One CommonInfo for every call; its batch id matches the source services' batch id.
        /// </summary>
        private readonly CommonInfo _info = new CommonInfo { BatchId = "transfer", UserId = "user" };

        [Fact]
        public void ADocumentAndItsFolderGoToAnotherRepositoryWithTheirPageImages()
        {
            var source = TestRepository.Open();
            var folder = source.CreateRootFolder();
            var document = folder.CreateDocument();
            document.AddPage(source.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            document.AddPage(source.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            folder.Commit();
            // The page bytes are read before the transfer, in page order, as the reference for
            // every copy.
            var images = document.Pages.Select(p => Bytes(p.SourceFile)).ToList();
            // Services for the source repository. Fill makes a second instance, for the target.
            var services = DocumentServicesFactory.GetService("transfer", source, ConfigurationManager.GetInstance());

            var exported = services.ExportDocument(_info, document.Id);
            var target = TestRepository.Open();
            // Fill returns the imported document's id on the target, and the document is read back
            // from there.
            var imported = target.GetDocumentById(Fill(services, target, exported, (t, info) => t.ImportDocument(_info, info)));
            // The target pages must hold the same bytes, in the same order.
            Assert.Equal(images, imported.Pages.Select(p => Bytes(p.SourceFile)));

            // Fill wrote the target ids into the exported mapping table in place, so this hands
            // the filled mappings back to the source.
            services.UpdateDocumentTransferStatus(_info, document.Id, exported.TransferStatus);
            // A fresh export must report the mappings just stored.
            Assert.Equal(exported.TransferStatus.BinaryMappings, services.ExportDocument(_info, document.Id).TransferStatus.BinaryMappings);

            // A fresh target, so the folder import cannot reuse the document imported above.
            target = TestRepository.Open();
            // Fill again requires every mapping of this folder export to be null before it copies
            // the binaries.
            var folderId = Fill(services, target, services.ExportFolder(_info, folder.Id), (t, info) => t.ImportFolder(_info, info));
            // The folder's first document on the target must carry the same page bytes.
            Assert.Equal(images, target.GetFolderById(folderId).Documents[0].Pages.Select(p => Bytes(p.SourceFile)));
        }

        [Fact]
        public void TheSourceCleanUpDeletesTheTransferredDocumentAndFolderAndLeavesTheTargetCopies()
        {
            var source = TestRepository.Open();
            var document = TestRepository.NewDocument(source);
            // The source page bytes, kept to compare with both target copies after the source is
            // cleaned up.
            var image = Bytes(document.Pages[0].SourceFile);
            var services = DocumentServicesFactory.GetService("transfer", source, ConfigurationManager.GetInstance());
            var target = TestRepository.Open();
            // First a document transfer into the target.
            var copyId = Fill(services, target, services.ExportDocument(_info, document.Id), (t, info) => t.ImportDocument(_info, info));

            // A second new document, so the folder transfer works on its parent folder.
            var folder = TestRepository.NewDocument(source).ParentFolder;
            var folderCopyId = Fill(services, target, services.ExportFolder(_info, folder.Id), (t, info) => t.ImportFolder(_info, info));

            // The clean-ups run only after both copies exist on the target.
            services.CleanUpTransferredDocument(_info, document.Id);
            services.CleanUpTransferredFolder(_info, folder.Id);

            // On the source, the document and the folder are gone; reading either throws.
            Assert.Throws<RepositoryException>(() => source.GetDocumentById(document.Id));
            Assert.Throws<RepositoryException>(() => source.GetFolderById(folder.Id));
            // The target copies still hold the page bytes, so the clean-up touched only the
            // source.
            Assert.Equal(image, Bytes(target.GetDocumentById(copyId).Pages[0].SourceFile));
            Assert.Equal(image, Bytes(target.GetFolderById(folderCopyId).Documents[0].Pages[0].SourceFile));
        }

        [Fact]
        public void TheCleanUpOfAFolderThatIsNotThereSaysItCannotDeleteTheFolder()
        {
            var services = DocumentServicesFactory.GetService("transfer", TestRepository.Open(), ConfigurationManager.GetInstance());

            // A random GUID names a folder that does not exist; the clean-up must fail with
            // CANNOT_DELETE_FOLDER.
            var error = Assert.Throws<DocumentServicesException>(() => services.CleanUpTransferredFolder(_info, Guid.NewGuid().ToString()));
            Assert.Equal(DSErrorCode.CANNOT_DELETE_FOLDER, error.ErrorCode);
        }

        /// <summary>
        /// Clears the app domain mark the licence manager set.
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", null);
        }

        /// <summary>
        /// Sends each binary mapped to null to the target, maps it to the target's id, then imports.
        /// </summary>
        private string Fill(IDocumentServices services, IRepository targetRepository, TransformationInformation exported, Func<IDocumentServices, TransformationInformation, string> import)
        {
            // The target side is a separate services instance with its own batch id, on the target
            // repository.
            var target = DocumentServicesFactory.GetService("import", targetRepository, ConfigurationManager.GetInstance());
            // A reference to the export's own table. Writing ids into it fills the caller's
            // TransformationInformation too.
            var mappings = exported.TransferStatus.BinaryMappings;
            // Fill expects a raw export in which no binary has yet been mapped.
            Assert.All(mappings.Values, Assert.Null);
            // The keys are copied first, so the loop does not enumerate the table it writes to.
            foreach (var id in mappings.Keys.ToList())
            {
                // Each binary's data and MIME type are read from the source services.
                var binary = services.GetBinary(_info, id);
                // The binary is imported on the target, and the target's new id replaces the null.
                mappings[id] = target.ImportBinary(_info, binary.Data, binary.MimeType).BinaryId;
            }
            // The caller's import runs on the target services with the now-filled export and
            // returns its result id.
            return import(target, exported);
        }

        /// <summary>
        /// Reads a stored binary into a byte array for comparison.
        /// </summary>
        private static byte[] Bytes(IBinaryData binary)
        {
            var stream = new MemoryStream();
            binary.DownloadTo(stream);
            return stream.ToArray();
        }
    }
}
