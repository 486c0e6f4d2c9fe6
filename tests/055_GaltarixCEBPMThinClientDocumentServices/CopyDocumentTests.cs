/*
 * The test builds a committed batch holding one Invoice whose Total is 99.50. It writes a
 * throwaway config file, obtains document services for a fresh batch id and loads the batch for
 * validation. Then it calls CopyDocument with DocumentAndFields. The copy is read back from the
 * repository to check that its document type name and Total text match the source. Dispose clears
 * the app domain mark the licence manager sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Tests.DataLayer;
using Xunit;

namespace Tests.DocumentServices
{
    /// <summary>
    /// A capture copy of a document (025 CaptureDocumentProcessor.CopyDocument) as the document
    /// services get it: the copy option 025 maps CopyDocumentOptions.DocumentAndFields to, the
    /// source's field names and its document type in the common info.
    /// </summary>
    [Collection("LicenseProvider")]
    public class CopyDocumentTests : IDisposable
    {
        /// <summary>
        /// The copy's type name can only come from the document type XML in the CommonInfo map,
        /// keyed by Invoice.
        /// </summary>
        [Fact]
        public void DocumentAndFieldsCopiesTheDocumentTypeAndTheFieldValues()
        {
            var repository = TestRepository.Open();
            // A folder type with no child folder types; the same XML is given to the root folder
            // and to the session.
            const string folderType = "<FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000030</Id><Name>Batch</Name><Version>1</Version></Identity></FolderType>";
            var root = repository.CreateRootFolder();
            root.SetFolderTypeFromXml(folderType);
            var source = root.CreateDocument();
            source.SetDocumentTypeFromXml(TestRepository.DocumentTypeXml);
            TestRepository.Field(source, "Total").Text = "99.50";
            // The folder is committed before the services open the batch.
            root.Commit();
            // A new batch id per run keeps this batch apart from any other the services already
            // loaded.
            var batchId = "batch-" + Guid.NewGuid();
            // A fresh temp file per run. The services read TenantId and DeploymentType from its
            // appSettings.
            var config = Path.Combine(Path.GetTempPath(), "documentservices-test-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"TenantId\" value=\"tenant\" />" +
                "<add key=\"DeploymentType\" value=\"live\" /></appSettings></configuration>");
            // The factory receives the batch id, the repository the batch lives in and the
            // configuration.
            var services = DocumentServicesFactory.GetService(batchId, repository, new ConfigurationManager(config));
            // BaseFolderId points the session at the root folder just built. There is no second
            // argument.
            services.LoadBatch(new SessionData(batchId) { UserId = "user", ActivityType = ActivityType.ValidationActivity, BaseFolderId = root.Id, FolderTypeXml = folderType }, null);
            // The info carries the same batch, user and activity as the session, plus the document
            // type map used for the copy.
            var info = new CommonInfo
            {
                BatchId = batchId, UserId = "user", ActivityType = ActivityType.ValidationActivity,
                DocumentTypeXmlMap = new Dictionary<string, string> { { "Invoice", TestRepository.DocumentTypeXml } }
            };
            // Passed by ref and starts null; CopyDocument writes the new document's id into it.
            string target = null;

            // The field names include Items beside Total; only Total's value is checked
            // afterwards.
            services.CopyDocument(info, source.Id, ref target, new[] { "Total", "Items" }, CopyOptions.DocumentAndFields);

            // The copy is read straight from the repository, so the assertions check what was
            // stored, not what the services cache.
            var copy = repository.GetDocumentById(target);
            Assert.Equal("Invoice", copy.DocumentType.Name);
            Assert.Equal("99.50", TestRepository.Field(copy, "Total").Text);
        }

        /// <summary>
        /// Clears the mark the licence manager leaves on the app domain, so later tests start
        /// without it.
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", null);
        }
    }
}
