/*
 * The tests work on one committed batch, built in the constructor: a root folder whose type allows
 * Section subfolders, holding one Invoice with one PNG page. It is loaded for validation through a
 * fresh document services instance. Each test drives the services through the Info property and
 * checks the result either through the services or straight in the repository. Some tests build
 * their own batch and services with a new batch id. Configuration writes a new temp config file
 * for every services instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Tests.DataLayer;
using Xunit;

namespace Tests.DocumentServices
{
    /// <summary>
    /// The services take the licence manager, which marks the app domain as the product's own;
    /// the mark is taken off again after each test, which runs apart from the other licence tests.
    /// </summary>
    [Collection("LicenseProvider")]
    public class DocumentServicesTests : IDisposable
    {
        /// <summary>
        /// Each test instance opens its own repository, so batches and ids never cross tests.
        /// </summary>
        private readonly IRepository _repository = TestRepository.Open();
        private readonly IDocument _document;
        /// <summary>
        /// A new GUID-based batch id for each instance.
        /// </summary>
        private readonly string _batchId = "batch-" + Guid.NewGuid();
        private readonly IDocumentServices _services;
        /// <summary>
        /// The constructor's LoadBatch result. Tests read the base folder and its documents from
        /// it.
        /// </summary>
        private readonly SessionInitResult _loaded;

        /// <summary>
        /// The child Section type is what lets CreateEmptyFolder add a subfolder under the batch
        /// root.
        /// </summary>
        private const string FolderTypeXml =
            "<FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000010</Id><Name>Batch</Name><Version>1</Version></Identity>" +
            "<ChildFolderTypes><FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000011</Id><Name>Section</Name><Version>1</Version></Identity></FolderType></ChildFolderTypes>" +
            "</FolderType>";

        /// <summary>A batch (root folder whose type allows subfolders) with one Invoice of one page, loaded for validation.</summary>
        public DocumentServicesTests()
        {
            var root = _repository.CreateRootFolder();
            root.SetFolderTypeFromXml(FolderTypeXml);
            _document = root.CreateDocument();
            _document.SetDocumentTypeFromXml(TestRepository.DocumentTypeXml);
            // The page image is stored as PNG; GetsAPageImageResized relies on it.
            _document.AddPage(_repository.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            // The folder is committed before the services open the batch.
            root.Commit();
            _services = DocumentServicesFactory.GetService(_batchId, _repository, Configuration());
            // The base folder is the document's parent, which is the root just built.
            _loaded = _services.LoadBatch(new SessionData(_batchId)
            {
                UserId = "user",
                ActivityType = ActivityType.ValidationActivity,
                BaseFolderId = _document.ParentFolder.Id,
                FolderTypeXml = FolderTypeXml
            }, null);
        }

        /// <summary>
        /// Removes the app domain mark the licence manager set, so it does not leak into other
        /// tests.
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", null);
        }

        /// <summary>
        /// A new CommonInfo on every read, always naming this instance's batch, user and validation
        /// activity.
        /// </summary>
        private CommonInfo Info
        {
            get { return new CommonInfo { BatchId = _batchId, UserId = "user", ActivityType = ActivityType.ValidationActivity }; }
        }

        [Fact]
        public void LoadsABatchFromItsBaseFolder()
        {
            Assert.Equal(_document.ParentFolder.Id, _loaded.Folder.Id);
            // The loaded folder must hold exactly the one document; Single throws otherwise.
            Assert.Equal(_document.Id, _loaded.Folder.Documents.Single().Id);
            Assert.Equal("Invoice", _loaded.Folder.Documents.Single().TypeName);
        }

        [Fact]
        public void RefusesToLoadABatchTwice()
        {
            // A second LoadBatch with the same batch id on the same services must be refused, even
            // with a different session.
            var again = Assert.Throws<DocumentServicesException>(() => _services.LoadBatch(new SessionData(_batchId) { UserId = "user" }, null));

            Assert.Equal(DSErrorCode.E_BATCH_INITIALIZED, again.ErrorCode);
        }

        [Fact]
        public void MovesADocumentIntoANewSubfolder()
        {
            // The new subfolder is created under the loaded root. Its id is read off the result's
            // SourceResult.Folder.
            var subfolderId = _services.CreateEmptyFolder(Info, _loaded.Folder.Id).SourceResult.Folder.Id;

            // Position 0 places the document first in the target folder.
            _services.MoveDocument(Info, _document.Id, subfolderId, 0);

            Assert.Equal(_document.Id, _services.GetFolder(Info, subfolderId).Documents.Single().Id);
            // After the move the root holds no documents, so the document was moved, not copied.
            Assert.Empty(_services.GetFolder(Info, _loaded.Folder.Id).Documents);
        }

        [Fact]
        public void MarksADocumentFieldInvalid()
        {
            // The field identity wraps the data layer field's own id.
            var total = new FieldIdentity(TestRepository.Field(_document, "Total").Id);

            _services.SetDocumentFieldAsInvalid(Info, _document.Id, total, "Total is missing");

            // Read back through the services; Single requires exactly one field named Total.
            var field = _services.GetDocument(Info, _document.Id).Fields.Single(f => f.Name == "Total");
            Assert.False(field.Valid);
            Assert.Equal("Total is missing", field.ErrorDescription);
        }

        [Fact]
        public void GetsAPageImageResized()
        {
            // Asks for 50 by 25 in PNG for the document's first page.
            string mimeType;
            using (var stream = _services.GetImage(_batchId, _document.Id, _document.Pages[0].Id, out mimeType, 50, 25, "png"))
            using (var image = new Bitmap(stream))
            {
                Assert.Equal("image/png", mimeType);
                // The exact size requested must come back.
                Assert.Equal(new Size(50, 25), image.Size);
            }
        }

        [Fact]
        public void RotatesAPageByTheAngleGiven()
        {
            // PageImage(0) selects the first page.
            _services.RotatePages(Info, _document.Id, new[] { new PageImage(0) }, RotationType.Left90);

            // Read from the repository, so the rotation must have been stored and not just kept in
            // the session.
            Assert.Equal(RotationType.Left90, _repository.GetDocumentById(_document.Id).Pages[0].Rotation);
        }

        [Fact]
        public void UnloadingACommittedBatchKeepsItsEditsAndUnlocksIt()
        {
            // An edit made before the unload, so the test can check it survives.
            var total = new FieldIdentity(TestRepository.Field(_document, "Total").Id);
            _services.SetDocumentFieldAsInvalid(Info, _document.Id, total, "Total is missing");

            // Unloading with the Committed state.
            _services.UnloadBatch(Info, SessionState.Committed);

            var root = _repository.GetFolderById(_loaded.Folder.Id);
            // No lock may remain on the root after the unload.
            Assert.Null(root.LockedBy);
            // The invalid-field description set through the services is read straight from the
            // repository.
            Assert.Equal("Total is missing", TestRepository.Field(root.Documents.Single(), "Total").ErrorDescription);
        }

        [Fact]
        public void CombinedPagesAreExportedWithTheTypeTheyWereWrittenIn()
        {
            // This test builds its own batch so its document can hold TIFF pages instead of the
            // shared PNG page.
            var root = _repository.CreateRootFolder();
            root.SetFolderTypeFromXml(FolderTypeXml);
            var document = root.CreateDocument();
            document.SetDocumentTypeFromXml(TestRepository.DocumentTypeXml);
            // Two pages, so CombinePages has more than one page to join.
            for (var i = 0; i < 2; i++)
            {
                using (var bitmap = new Bitmap(TestRepository.Image()))
                {
                    var tiff = new MemoryStream();
                    // The PNG test image is re-encoded as TIFF and rewound before it is stored.
                    bitmap.Save(tiff, System.Drawing.Imaging.ImageFormat.Tiff);
                    tiff.Position = 0;
                    document.AddPage(_repository.BinaryStorage.Store(tiff, "image/tiff"));
                }
            }
            // The folder is committed before the services open the batch.
            root.Commit();
            var batchId = "batch-" + Guid.NewGuid();
            // A separate services instance for the new batch id, since each instance belongs to
            // one batch.
            var services = DocumentServicesFactory.GetService(batchId, _repository, Configuration());
            services.LoadBatch(new SessionData(batchId) { UserId = "user", ActivityType = ActivityType.ValidationActivity, BaseFolderId = root.Id, FolderTypeXml = FolderTypeXml }, null);
            var info = new CommonInfo { BatchId = batchId, UserId = "user", ActivityType = ActivityType.ValidationActivity };

            // With CombinePages the export must give exactly one file for both pages.
            var file = services.GetDocumentFilesForExport(info, null, document.Id, null, new FileRetrievingOptions { CombinePages = true }).Single();

            // The combined file keeps the TIFF type the pages were stored in.
            Assert.Equal("image/tiff", file.MimeType);
        }

        [Fact]
        public void LoadsABatchWhoseBaseFolderIsNotToBeCreated()
        {
            var batchId = "batch-" + Guid.NewGuid();
            var services = DocumentServicesFactory.GetService(batchId, _repository, Configuration());

            // DO_NOT_CREATE in BaseFolderId tells LoadBatch there is no base folder to open.
            var loaded = services.LoadBatch(new SessionData(batchId)
            {
                UserId = "user",
                ActivityType = ActivityType.ValidationActivity,
                BaseFolderId = SessionData.DO_NOT_CREATE,
                FolderTypeXml = FolderTypeXml
            }, null);

            // The load succeeds, but the result carries no folder.
            Assert.Null(loaded.Folder);
        }

        [Fact]
        public void FindsAllOldDocumentsWhenNoMaximumIsGiven()
        {
            // DateTime.MaxValue makes every document old enough; per the test name, 0 means no
            // maximum count.
            Assert.Contains(_services.FindDocuments(DateTime.MaxValue, 0), d => d.DocumentId == _document.Id);
        }

        private static ConfigurationManager Configuration()
        {
            // A unique temp file per call, holding the TenantId and DeploymentType the services
            // read.
            var file = Path.Combine(Path.GetTempPath(), "documentservices-test-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"TenantId\" value=\"tenant\" /><add key=\"DeploymentType\" value=\"live\" />" +
                "</appSettings></configuration>");
            return new ConfigurationManager(file);
        }
    }
}
