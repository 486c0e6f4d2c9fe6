/*
 * Exercises the data layer repository on the in-memory instance that TestRepository opens and
 * seeds with an Invoice document of one page in its own root folder. To change a document or
 * folder, a test first fetches it with a lock type and a locker name, then edits it and calls
 * Commit; reads without a lock check the stored result. Export and import round trips go through
 * InPlace, which maps each binary id to itself before import. The lock tests show that a second
 * locker is refused until the holder commits or the lock is forced off.
 */
using System;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Xunit;

namespace Tests.DataLayer
{
    public class RepositoryTests
    {
        [Fact]
        public void StoresAndReloadsATypedDocument()
        {
            var repository = TestRepository.Open();
            // NewDocument hands back the document after its folder is committed, so it is fetched
            // again under an exclusive lock before its fields can be written.
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "editor");
            TestRepository.Field(document, "Total").Text = "12.50";
            document.Commit();
            // Commit stores the text; the lock is released before the document is read back
            // without one.
            repository.UnlockDocument(document);

            var reloaded = repository.GetDocumentById(document.Id);
            Assert.Equal("Invoice", reloaded.DocumentType.Name);
            Assert.Equal(1, reloaded.Pages.Count);
            Assert.Equal("12.50", TestRepository.Field(reloaded, "Total").Text);
            // The count is 2, for Total and Items from DocumentTypeXml; the table's Item and Price
            // columns do not count as fields of their own.
            Assert.Equal(2, reloaded.Fields.Count);
        }

        [Fact]
        public void ExportAndImportKeepTheTypedFields()
        {
            var repository = TestRepository.Open();
            // The parent of a new document is the root folder that NewDocument created, so the
            // cast holds.
            var folder = (IRootFolder)TestRepository.NewDocument(repository).ParentFolder;

            var imported = repository.Import(InPlace(repository.Export(folder)), "importer");

            // The fields keep the order in which the type declares them: Total, then Items.
            Assert.Equal(new[] { "Total", "Items" }, imported.Documents[0].Fields.Select(f => f.Name));
        }

        [Fact]
        public void ExportAndImportOfADocumentKeepTheTableRows()
        {
            var repository = TestRepository.Open();
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "editor");
            // A new row's cells follow the table's columns: 0 is Item and 1 is Price.
            var row = TestRepository.Field(document, "Items").Table.AddNewRow();
            row[0].Text = "Pen";
            row[1].Text = "2.50";
            document.Commit();

            var imported = repository.Import(InPlace(repository.Export(document)), repository.CreateRootFolder());

            var rows = TestRepository.Field(imported, "Items").Table.Rows;
            // Each row is joined with "|", so the one row gives "Pen|2.50".
            Assert.Equal(new[] { "Pen|2.50" }, rows.Select(r => string.Join("|", r.Cells.Select(c => c.Text))));
        }

        /// <summary>An export imported as it comes (its binaries mapped to null) keeps its own binaries.</summary>
        [Fact]
        public void AnExportWithUnmappedBinariesKeepsItsOwn()
        {
            var repository = TestRepository.Open();
            var document = TestRepository.NewDocument(repository);

            var imported = repository.Import(repository.Export(document), repository.CreateRootFolder());

            // Comparing the length of the source file shows the page image came through without
            // InPlace remapping.
            Assert.Equal(document.Pages[0].SourceFile.Length, imported.Pages[0].SourceFile.Length);
        }

        [Fact]
        public void ExclusiveLockKeepsOtherLockersOut()
        {
            var repository = TestRepository.Open();
            var document = TestRepository.NewDocument(repository);

            repository.GetDocumentById(document.Id, DocumentLockType.Exclusive, "first");
            // While "first" holds the exclusive lock, "second" is refused; ThrowsAny accepts any
            // subtype of RepositoryException.
            Assert.ThrowsAny<RepositoryException>(() => repository.GetDocumentById(document.Id, DocumentLockType.Exclusive, "second"));

            // Forcing the unlock frees the document without its holder, so "second" can then lock
            // it.
            repository.ForceUnlockDocument(document.Id);
            Assert.NotNull(repository.GetDocumentById(document.Id, DocumentLockType.Exclusive, "second"));
        }

        /// <summary>A folder that one locker holds is refused to another, whichever lock it asks for; the holder then commits.</summary>
        [Fact]
        public void AHeldFolderIsRefusedToAnotherLocker()
        {
            var repository = TestRepository.Open();
            var folderId = TestRepository.NewDocument(repository).ParentFolder.Id;
            var held = repository.GetFolderById(folderId, FolderLockType.Exclusive, "first");

            Assert.ThrowsAny<RepositoryException>(() => repository.GetFolderById(folderId, FolderLockType.Exclusive, "second"));
            Assert.ThrowsAny<RepositoryException>(() => repository.GetFolderById(folderId, FolderLockType.Structure, "second"));
            // The holder's Commit releases its lock, as the next assert checks.
            held.Commit();
            Assert.False(repository.GetFolderById(folderId).Locked);
        }

        /// <summary>A document and a folder committed with their locks released are read-only again.</summary>
        [Fact]
        public void ReleasedObjectsAreReadOnly()
        {
            var repository = TestRepository.Open();
            var document = repository.GetDocumentById(TestRepository.NewDocument(repository).Id, DocumentLockType.Exclusive, "editor");
            document.Commit();
            Assert.ThrowsAny<RepositoryException>(() => TestRepository.Field(document, "Total").Text = "13");

            var folder = repository.GetFolderById(document.ParentFolder.Id, FolderLockType.Exclusive, "editor");
            folder.Commit();
            Assert.ThrowsAny<RepositoryException>(() => folder.CreateDocument());
        }

        /// <summary>An export imported into its own repository keeps its binaries.</summary>
        private static T InPlace<T>(T information) where T : RepositoryObjectInformation
        {
            // The keys are copied first so that the loop does not enumerate the collection it is
            // writing into.
            foreach (var id in information.BinaryMappings.Keys.ToList())
            {
                // Mapping each id to itself makes the import reuse binaries already stored in the
                // same repository.
                information.BinaryMappings[id] = id;
            }
            return information;
        }
    }
}
