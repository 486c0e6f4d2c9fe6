/*
 * Exercises the document services over an in-memory repository. One test serializes the in-memory
 * service and deserializes it after a further create call. The other makes a parentless folder on
 * the SDK service and puts a document in it. Both build their services from Configuration(), which
 * writes a throwaway config file whose two document server connections hold a DataLayer
 * configuration with an in-memory repository. Dispose clears the app-domain entry after each test,
 * and the xUnit collection keeps these tests from running in parallel with the other licence
 * tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using Xunit;

namespace Tests.TaldeRoDocumentServices
{
    /// <summary>
    /// The services take the licence manager, which marks the app domain as the product's own;
    /// the mark is taken off again after each test, which runs apart from the other licence tests.
    /// </summary>
    [Collection("LicenseProvider")]
    public class InMemoryDocumentServicesTests : IDisposable
    {
        /// <summary>
        /// Folder type Batch with one string field Customer; the second test nests it as the child
        /// type of the root type Mail.
        /// </summary>
        private const string FolderTypeXml =
            "<FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000020</Id><Name>Batch</Name><Version>1</Version></Identity>" +
            "<FieldGroups><FieldGroup><Fields><CaptureField><Name>Customer</Name><FieldType>String</FieldType></CaptureField></Fields></FieldGroup></FieldGroups></FolderType>";

        [Fact]
        public void SerializedBatchDeserializesWithItsDocuments()
        {
            string contextKey;
            // The context key from the out parameter goes unused here; the service is cast to the
            // in-memory interface to reach Serialize and Deserialize.
            var service = (IDocumentServicesInMemory)DocumentServicesFactory.InitializeInMemorySdkDocumentService(
                new CommonInfo { UserId = "user", ActivityType = ActivityType.ValidationActivity }, Configuration(), out contextKey);
            // ToList forces the enumeration at this point, so both created identities are in hand
            // before the later calls.
            var created = service.CreateDocumentsInMemory(FolderTypeXml, null, new[] { new DocumentDataInput(), new DocumentDataInput() }).ToList();
            var serialized = service.Serialize();

            // A create call with an empty document list runs between Serialize and Deserialize;
            // the assertions then check that the serialized documents are still reachable after
            // the restore.
            service.CreateDocumentsInMemory(FolderTypeXml, null, new DocumentDataInput[0]);
            service.Deserialize(serialized);

            // The in-memory service is also an ISdkService, so after the restore each document is
            // looked up through the ordinary SDK call.
            var sdk = (ISdkService)service;
            Assert.Equal(2, created.Count);
            // Each created id must resolve to a document carrying that same id.
            Assert.All(created, identity => Assert.Equal(identity.DocumentId, sdk.GetDocument(identity.DocumentId).Id));
        }

        /// <summary>
        /// CreateFolder without a parent (as 025's CaptureDocumentProcessor calls it, the folder type in the property of
        /// the fixed id), on the document server's repository (in memory here), makes a root folder of that type and a
        /// subfolder in it, which takes a document.
        /// </summary>
        [Fact]
        public void CreateFolderWithoutAParentMakesARootFolderWhoseNewFolderTakesADocument()
        {
            // This test uses the SDK service from the factory directly, not the in-memory one.
            var sdk = DocumentServicesFactory.GetSdkDocumentService(new CommonInfo { UserId = "user", ActivityType = ActivityType.ValidationActivity }, Configuration());
            // Mail lists Batch among its child folder types, the nesting that a root folder and a
            // subfolder of that type rest on.
            string rootType = "<FolderType><Identity><Id>6f1c0000-0000-0000-0000-000000000021</Id><Name>Mail</Name><Version>1</Version></Identity>" +
                "<ChildFolderTypes>" + FolderTypeXml + "</ChildFolderTypes></FolderType>";

            // The root type's XML goes in as a property value under the fixed field id, with -1
            // for the other two parts of the identity, and with a null parent.
            string folderId = sdk.CreateFolder(null, new[] { new FieldIdentityValuePair(new FieldIdentity("87CD1C8417224896876BC80C77D21A01", -1, -1), rootType, null) });
            // Single also asserts that exactly one document came back.
            var document = sdk.CreateDocuments(folderId, null, null, new[] { new DocumentDataInput() }).Single();

            // Both the creation result and a fresh read of the document must name the folder id
            // that CreateFolder returned.
            Assert.Equal(folderId, document.FolderId);
            Assert.Equal(folderId, sdk.GetDocument(document.DocumentId).ParentId);
        }

        public void Dispose()
        {
            // Removes the app-domain entry that taking the licence manager sets, so the next test
            // starts without the mark.
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", null);
        }

        /// <summary>
        /// Internal, so TypedDocumentTests builds its services from the same configuration.
        /// </summary>
        internal static ConfigurationManager Configuration()
        {
            // The section handler type is given by assembly-qualified name, and the one repository
            // is flagged InMemory.
            var dataLayer = "<?xml version=\"1.0\"?><configuration><configSections>" +
                "<section name=\"DataLayer\" type=\"Galtarix.CEBPM.DataLayer.Configuration.DataLayerConfiguration, Enterprise\" />" +
                "</configSections><DataLayer><Repositories><Repository Id=\"Memory\" InMemory=\"true\" /></Repositories></DataLayer></configuration>";
            // A fresh GUID in the file name keeps each call's config file apart from the others.
            var file = Path.Combine(Path.GetTempPath(), "taldero-documentservices-test-" + Guid.NewGuid().ToString("N") + ".config");
            // DeploymentType gets its own GUID as well, so every configuration names a distinct
            // deployment. SecurityElement.Escape is needed because the DataLayer XML sits inside
            // an attribute value.
            File.WriteAllText(file, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"DeploymentType\" value=\"test-" + Guid.NewGuid().ToString("N") + "\" />" +
                "<add key=\"InMemoryDocumentServerConnection\" value=\"" + SecurityElement.Escape(dataLayer) + "\" />" +
                "<add key=\"DocumentServerConnection\" value=\"" + SecurityElement.Escape(dataLayer) + "\" />" +
                "</appSettings></configuration>");
            return new ConfigurationManager(file);
        }
    }
}
