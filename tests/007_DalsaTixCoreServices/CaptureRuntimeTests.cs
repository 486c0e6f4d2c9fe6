using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Security;
using DalsaTix.Core.Services;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Newtonsoft.Json;
using Tests.Common;
using Tests.DataLayer;
using Xunit;
using static Tests.Common.RecordingDatabase;
using ActivityService = DalsaTix.Core.Services.ActivityService;
using ChangeContainer = Galtarix.CEBPM.ThinClient.DocumentServices.ChangeContainer;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using DsField = Galtarix.CEBPM.ThinClient.DocumentServices.Field;
using DsFieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;

namespace Tests.CoreServices
{
    /// <summary>
    /// A capture client (validation) on 007's CaptureRuntimeService, with the administrator logged on through 007's
    /// UserService, on the 017/054 repositories over the recording database (JobLifecycleTests' store keeps the job of
    /// "Flow", its Validation activity 2 with the input folder variable BATCH, the document type Invoice of the group
    /// Invoices, the administrator's ACL entries and the worker tasks) and the document services on the in-memory
    /// document store: the job's capture folder, a Claim (its type read from the recording database), holds two Invoices
    /// of two pages each (text field Vendor, number field Total), the second classified with no confidence. The core services the runtime asks over WCF (activity, security
    /// and process services) answer at the listener through 007's own services. The client names its batch in each
    /// request's BatchId header (CaptureContextData).
    /// </summary>
    [Collection("Repositories")]
    public sealed class CaptureRuntimeTests : IDisposable
    {
        private const string Admin = "2F2E3D4C5B6A79880706F5E4D3C2B1A0";
        private const string Flow = "5A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Job = "6A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string InvoiceType = "6F1C0000000000000000000000000001";
        private const string Vendor = "6F1C0000000000000000000000000002";
        private const string Total = "6F1C0000000000000000000000000003";
        private const string Invoices = "6F1C0000000000000000000000000004";
        private const string ClaimType = "6F1C0000000000000000000000000005";
        private const string Amount = "6F1C0000000000000000000000000006";
        private const string Section = "6F1C0000000000000000000000000008";
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        private const string StoredSettings = "<ServerSettingsServerEntity><ServerSettingsServerEntity><UseSecurityKeyForResourcePasswords>true</UseSecurityKeyForResourcePasswords><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>";

        /// <summary>The document type Invoice as the designer saves it, its fields' group open to the administrator.</summary>
        private static readonly string InvoiceXml = XmlConverter.ConvertToXml(new DocumentType
        {
            Identity = new DocumentTypeIdentity { Id = InvoiceType, Name = "Invoice", Version = 1 },
            FieldGroups = new FieldGroupCollection
            {
                new FieldGroup
                {
                    ResourceACL = new ResourceIdentityCollection { new ResourceIdentity { Id = Admin } },
                    Fields = new CaptureFieldCollection
                    {
                        new CaptureField { Identity = new FieldIdentity { Id = Vendor, Name = "Vendor" }, Name = "Vendor", FieldType = CaptureFieldType.Text },
                        new CaptureField { Identity = new FieldIdentity { Id = Total, Name = "Total" }, Name = "Total", FieldType = CaptureFieldType.Number },
                    },
                },
            },
        });

        /// <summary>The folder type Claim as the designer saves it (number field Amount, text field ClaimNo, child folder type Section), open to the administrator.</summary>
        private static readonly string ClaimXml = XmlConverter.ConvertToXml(new FolderType
        {
            Identity = new FolderTypeIdentity { Id = ClaimType, Name = "Claim", Version = 1 },
            ChildFolderTypes = new FolderTypeCollection { new FolderType { Identity = new FolderTypeIdentity { Id = Section, Name = "Section", Version = 1 }, ParentFolderType = new FolderTypeIdentity { Id = ClaimType } } },
            FieldGroups = new FieldGroupCollection
            {
                new FieldGroup
                {
                    ResourceACL = new ResourceIdentityCollection { new ResourceIdentity { Id = Admin } },
                    Fields = new CaptureFieldCollection
                    {
                        new CaptureField { Identity = new FieldIdentity { Id = Amount, Name = "Amount" }, Name = "Amount", FieldType = CaptureFieldType.Number },
                        new CaptureField { Identity = new FieldIdentity { Id = "6F1C0000000000000000000000000007", Name = "ClaimNo" }, Name = "ClaimNo", FieldType = CaptureFieldType.Text },
                    },
                },
            },
        });

        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("JOB", "BUSINESS_PROCESS", "ACTIVITY", "ACTIVITY_VARIABLE", "VARIABLE", "WORKER_TASK", "CAPTURE_DOCUMENT_TYPE", "ACCESS_CONTROL_ENTRY", "OAUTH_CLIENT", "OAUTH_CLIENT_TOKEN", "CAPTURE_FOLDER_TYPE_MEMBERS");
        private readonly Dictionary<string, short> sessions = new Dictionary<string, short>();
        private readonly RecordingDatabase database;
        private readonly CoreServiceListener services;
        private readonly IRepository documents;
        private readonly IRootFolder folder;
        private readonly string password;
        private readonly string session;
        private readonly CaptureRuntimeService runtime = new CaptureRuntimeService();

        public CaptureRuntimeTests()
        {
            DependencyInjector.Uninitialize();
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerEntity = new ServerSettingsServerEntity { UseSecurityKeyForResourcePasswords = true, SecurityKey = Key }, CaptureSettings = "<CEBPM_Settings/>" });
            RepositoryCache.ConfigureRepository("-", TestRepository.ConfigPath, "Memory");
            documents = RepositoryCache.OpenConfiguredRepository("-", "tests");
            folder = documents.CreateRootFolder();
            folder.SetFolderTypeFromXml(ClaimXml);
            for (int i = 0; i < 2; i++)
            {
                IDocument document = folder.CreateDocument();
                document.SetDocumentTypeFromXml(InvoiceXml);
                document.ClassificationUnconfident = i == 1;
                document.AddPage(documents.BinaryStorage.Store(TestRepository.Image(), "image/png"));
                document.AddPage(documents.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            }

            folder.Commit();

            byte[] flow = BinaryConverter.ConvertStringToByte(Flow);
            Add("BUSINESS_PROCESS", "PROCESS_ID", flow, "VERSION", 1.0m, "PROCESS_NAME", "Flow", "SETTINGS_XML", new BusinessProcessSettings().ConvertToXml(), "CATEGORY_ID", new byte[16]);
            Add("ACTIVITY", "PROCESS_ID", flow, "VERSION", 1.0m, "NODE_ID", (short)2, "ACTIVITY_TYPE", (int)DalsaTix.Core.Model.Enumerations.ActivityType.ValidationCaptureActivity, "SETTINGS_XML", new ValidationCaptureActivitySettings().ConvertToXml());
            Add("ACTIVITY_VARIABLE", "PROCESS_ID", flow, "VERSION", 1.0m, "NODE_ID", (short)2, "VAR_ID", "BATCH", "INPUT_OUTPUT", (short)VariableInputOutput.Input, "BASE_VARIABLE_TYPE", (short)VariableType.Folder, "VARIABLE_ORDER", (short)0);
            Add("VARIABLE", "OWNER_ID", BinaryConverter.ConvertStringToByte(Job), "VAR_ID", "BATCH", "VERSION", 0.0m, "VAR_TYPE", (short)VariableType.Folder, "DYNAMIC", (short)0, "VAR_VALUE", XmlConverter.ConvertToXml(new FolderVariableValue { InstanceId = folder.Id, FolderName = "Batch" }), "DISPLAY_NAME", "Batch", "IS_SECURE", false);
            Add("JOB", "JOB_ID", BinaryConverter.ConvertStringToByte(Job), "PROCESS_ID", flow, "VERSION", 1.0m, "PROCESS_NAME", "Flow", "JOB_STATUS", (short)JobStatus.Active, "ARCHIVE_FINISHED_JOB", (short)0, "WORK_QUEUE_DEFINITION_ID", DBNull.Value, "ASSOCIATED_CASE_ID", DBNull.Value, "CUST_DATA", DBNull.Value, "SKIN_ID", DBNull.Value, "EMBEDDED_PROCESS_COUNT", (short)0, "PRIORITY", (short)1, "TYPE", (short)0, "TEST_DEBUG_MODE", (short)0);
            store.Joined["ARCHIVE_TO_PI"] = (short)0; // the job's process, joined
            store.Joined["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess;
            store.Joined["CATEGORY_ID"] = new byte[16];
            Add("CAPTURE_FOLDER_TYPE_MEMBERS", "ROOT_FOLDER_TYPE_ID", BinaryConverter.ConvertStringToByte(ClaimType), "ROOT_FOLDER_TYPE_VERSION", 1.0m, "CHILD_FOLDER_TYPE_ID", BinaryConverter.ConvertStringToByte(Section));
            Add("CAPTURE_DOCUMENT_TYPE", "ID", BinaryConverter.ConvertStringToByte(InvoiceType), "VERSION", 1.0m, "NAME", "Invoice", "DOCUMENT_GROUP_ID", BinaryConverter.ConvertStringToByte(Invoices), "DATA_XML", InvoiceXml, "STATUS", (short)CaptureItemStatus.Released);
            foreach (AclType acl in new[] { AclType.All, AclType.OverrideProblems, AclType.SplitDocument, AclType.MergeDocuments, AclType.RotatePages, AclType.RejectPages, AclType.ChangeDocumentClass })
            {
                Add("ACCESS_CONTROL_ENTRY", "ACL_TYPE", (short)acl, "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Admin), "ACCESS_PERMISSION", (short)(acl == AclType.All ? PermissionType.FullControl : PermissionType.Allowed));
            }

            services = new CoreServiceListener()
                .Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                .Host<IActivityService>("ActivityService").On("GetCaptureActivitySettings", a => new ActivityService().GetCaptureActivitySettings((string)a[0], (ProcessActivityIdentity)a[1]))
                .Host<ISecurityService>("SecurityService").On("GetCaptureResourceACLs", a => new SecurityService().GetCaptureResourceACLs((string)a[0], (ResourceIdentity)a[1]))
                .Host<IProcessService>("ProcessService").On("GetProcessAccessPermission", a => new ProcessService().GetProcessAccessPermission((string)a[0], (ProcessIdentity)a[1], (short)a[2]));
            database = new RecordingDatabase { Rows = c => Read(c) ?? (store.TableOf(c) != null ? store.Read(c) : new DataTable()), Changed = c => store.TableOf(c) != null ? store.Write(c) : Write(c) };
            password = new SecurityReader().HashPassword("secret", Admin);
            session = new UserService().LogOnWithPassword(new UserIdentityWithPassword { UserId = "admin", Password = "secret" }).SessionId;
        }

        public void Dispose()
        {
            CaptureContextData.Current.DeactivateBatchCache();
            services.Dispose();
            database.Dispose();
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", null);
        }

        [Fact]
        public void LoadBatchLoadsTheJobsCaptureFolderLockedByTheUser()
        {
            SessionInitResult loaded = Load();

            Assert.Equal(folder.Id, loaded.Folder.Id);
            Assert.Equal(new[] { "Invoice", "Invoice" }, loaded.Folder.Documents.Select(d => d.TypeName));
            Assert.Equal("admin", documents.GetFolderById(folder.Id).LockedBy);
        }

        [Fact]
        public void LoadBatchOfAJobWithNoCaptureFolderMakesANewOneLockedByTheUser()
        {
            store["VARIABLE"].Single()["VAR_VALUE"] = string.Empty;

            SessionInitResult loaded = Load();

            Assert.NotEqual(folder.Id, loaded.Folder.Id);
            Assert.Equal("admin", documents.GetFolderById(loaded.Folder.Id).LockedBy);
        }

        [Fact]
        public void GetDocumentReadsADocumentWithItsPagesAndFields()
        {
            string id = Load().Folder.Documents[0].Id;

            Document document = runtime.GetDocument(session, id, Info());

            Assert.Equal(2, document.Pages.Count);
            Assert.Equal(new[] { Vendor + " Vendor", Total + " Total" }, document.Fields.Cast<RuntimeFieldData>().Select(f => f.Id + " " + f.Name));
        }

        [Fact]
        public void FieldOperationsChangeATextAndANumberFieldAndTheUnloadStoresThem()
        {
            string id = Load().Folder.Documents[0].Id;

            runtime.SaveChanges2(session, Info(), Changes(id, Vendor, "ACME"));
            runtime.SaveChanges(session, Info(), Changes(id, Total, 12.5));
            runtime.ConfirmField2(session, Info(), id, false, Identity(Vendor), Value("ACME"), Changes(id, Vendor, "ACME"));
            runtime.ForceValidField(session, Info(), id, false, Identity(Total), Value(12.5), Changes(id, Total, 12.5));
            runtime.VerifyField2(session, Info(), id, false, true, Identity(Vendor), Value("ACME"), Changes(id, Vendor, "ACME"));
            Unload();

            IFieldCollection fields = documents.GetDocumentById(id).Fields;
            Assert.Equal(new[] { "Vendor ACME valid verified", "Total 12.5 forced" }, fields.Select(f => f.Name + " " + f.Text + (f.ForcedValid ? " forced" : f.Valid ? " valid" : string.Empty) + (f.Verified ? " verified" : string.Empty)));
        }

        [Fact]
        public void ConfirmDocumentTypeConfirmsTheTypeOfADocumentClassifiedWithNoConfidenceAndKeepsItsFields()
        {
            string id = Load().Folder.Documents[1].Id;
            runtime.SaveChanges2(session, Info(), Changes(id, Vendor, "Initech"));

            runtime.ConfirmDocumentType(session, id, Changes(id, Total, 7), Info(), null);
            Unload();

            IDocument stored = documents.GetDocumentById(id);
            Assert.False(stored.ClassificationUnconfident);
            Assert.Equal("Invoice Initech 7", stored.DocumentType.Name + " " + string.Join(" ", stored.Fields.Select(f => f.Text)));
        }

        [Fact]
        public void ADocumentIsSplitAndTwoAreMerged()
        {
            IList<Galtarix.CEBPM.ThinClient.DocumentServices.Document> loaded = Load().Folder.Documents;

            runtime.SplitDocument(session, null, Info(), loaded[1].Id, 1, Changes(loaded[1].Id));
            runtime.MergeDocuments(session, Info(), null, new object[] { loaded[0].Id, loaded[1].Id }, Changes(loaded[0].Id));
            Unload();

            Assert.Equal(new[] { 3, 1 }, documents.GetFolderById(folder.Id).Documents.Select(d => d.Pages.Count));
            Assert.Equal(loaded[0].Id, documents.GetFolderById(folder.Id).Documents[0].Id);
        }

        [Fact]
        public void APageIsRotatedAndOneRejected()
        {
            string id = Load().Folder.Documents[0].Id;

            runtime.RotatePages(session, id, Info(), new object[] { "{\"index\":0}" }, (short)RotationType.Right90, Changes(id));
            runtime.RejectPages(session, Info(), id, new object[] { 1 }, "Blurred", Changes(id));
            Unload();

            Assert.Equal(new[] { "Right90 False", "Unknown True" }, documents.GetDocumentById(id).Pages.Select(p => p.Rotation + " " + p.Rejected));
        }

        [Fact]
        public void ABatchNeverLoadedIsRefused()
        {
            CaptureContextData.Current.BatchId = "5F5F0000000000000000000000000001"; // the client's BatchId header

            var refused = Assert.Throws<FaultException<CustomExceptionDetail>>(() => runtime.GetDocument(session, folder.Documents[0].Id, new CommonInfo { BatchId = CaptureContextData.Current.BatchId, ActivityType = 2 }));
            Assert.EndsWith("DocumentServicesException", refused.Detail.ExceptionDetail.Type);
        }

        /// <summary>
        /// The document's field properties, asked through 007's CaptureDocumentService (with the administrator's ACL
        /// entries for capture documents and classification), read each field of its type with its value; the properties asked hold the
        /// field's confidence.
        /// </summary>
        [Fact]
        public void GetDocumentFieldsPropertiesReadsTheFieldsOfATypedDocument()
        {
            CaptureDocuments();
            string id = Load().Folder.Documents[0].Id;
            runtime.SaveChanges2(session, Info(), Changes(id, Vendor, "ACME"));

            RuntimeField2Collection read = new CaptureDocumentService().GetDocumentFieldsProperties(session, new CaptureObject { DocumentId = id }, new RuntimeFieldIdentityCollection());

            Assert.Equal(new[] { "Vendor ACME", "Total " }, read.Select(f => f.Name + " " + f.Value));
        }

        /// <summary>
        /// An Invoice's text field changed by its name and its number field by the type's field id through 007's
        /// CaptureDocumentService.UpdateDocumentFieldValues read back with their new values.
        /// </summary>
        [Fact]
        public void UpdateDocumentFieldValuesChangesATypedDocumentsFields()
        {
            var document = new CaptureObject { DocumentId = CaptureDocuments().Documents[0].Id };

            new CaptureDocumentService().UpdateDocumentFieldValues(session, null, document, new RuntimeFieldCollection { new RuntimeField { Name = "Vendor", Value = "ACME" }, new RuntimeField(Total) { Value = 100.25 } }, null, null);

            Assert.Equal(new object[] { "ACME", 100.25 }, new CaptureDocumentService().GetDocumentFieldValues(session, null, document, new RuntimeFieldIdentityCollection { new RuntimeFieldIdentity { Name = "Vendor" }, new RuntimeFieldIdentity(Total) }, null, null).Select(v => v.Value));
        }

        /// <summary>A change refused for a bad value leaves the document unlocked: its job's batch is loaded after it.</summary>
        [Fact]
        public void AChangeRefusedForABadValueLeavesTheBatchLoadable()
        {
            var document = new CaptureObject { DocumentId = CaptureDocuments().Documents[0].Id };

            Assert.Throws<FaultException<CustomExceptionDetail>>(() => new CaptureDocumentService().UpdateDocumentFieldValues(session, null, document, new RuntimeFieldCollection { new RuntimeField(Total) { Value = "not a number" } }, null, null));

            Assert.Equal(folder.Id, Load().Folder.Id);
        }

        /// <summary>A Claim's number field changed by the type's field id and its text field by its name through 007's CaptureDocumentService.UpdateFolderFieldValues read back with their new values.</summary>
        [Fact]
        public void UpdateFolderFieldValuesChangesATypedFoldersFields()
        {
            var claim = new CaptureObject { FolderId = CaptureDocuments().Id };

            new CaptureDocumentService().UpdateFolderFieldValues(session, null, claim, new RuntimeFieldCollection { new RuntimeField(Amount) { Value = 15.5 }, new RuntimeField { Name = "ClaimNo", Value = "CL-1" } }, null, null);

            Assert.Equal(new object[] { 15.5, "CL-1" }, new CaptureDocumentService().GetFolderFieldValues(session, null, claim, new RuntimeFieldIdentityCollection { new RuntimeFieldIdentity(Amount), new RuntimeFieldIdentity { Name = "ClaimNo" } }, null, null).Select(v => v.Value));
        }

        /// <summary>A folder change refused for a bad value leaves the folder unlocked: its job's batch is loaded after it.</summary>
        [Fact]
        public void AFolderChangeRefusedForABadValueLeavesTheBatchLoadable()
        {
            var claim = new CaptureObject { FolderId = CaptureDocuments().Id };

            Assert.Throws<FaultException<CustomExceptionDetail>>(() => new CaptureDocumentService().UpdateFolderFieldValues(session, null, claim, new RuntimeFieldCollection { new RuntimeField(Amount) { Value = "abc" } }, null, null));

            Assert.Equal(folder.Id, Load().Folder.Id);
        }

        /// <summary>
        /// While another holder has the folder, the administrator's read of it through 007's GetFolder and his LoadBatch of its job
        /// (refused) leave the holder's commit working and the folder unlocked after it.
        /// </summary>
        [Fact]
        public void AnotherUsersReadOfAHeldFolderLeavesTheHoldersCommitWorking()
        {
            var held = documents.GetFolderById(folder.Id, FolderLockType.Exclusive, "another holder");

            Assert.Equal(folder.Id, new CaptureDocumentService().GetFolder(session, null, new CaptureObject { FolderId = CaptureDocuments().Id }).Id);
            Assert.ThrowsAny<Exception>(() => Load());
            held.Commit();

            Assert.False(documents.GetFolderById(folder.Id).Locked);
        }

        /// <summary>
        /// While another holder has the folder, on premise and under a tenant id, the administrator's read of one of its documents
        /// through 007's GetDocument leaves the holder's change and commit working and the folder unlocked after it.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("tenant")]
        public void AnotherUsersReadOfADocumentOfAHeldFolderLeavesTheHoldersCommitWorking(string tenant)
        {
            string config = FileAccessor.GetOutputFolder + "Web.Config";
            System.IO.Directory.CreateDirectory(FileAccessor.GetOutputFolder);
            if (tenant != null)
            {
                System.IO.File.WriteAllText(config, "<configuration><appSettings><add key=\"TenantId\" value=\"" + tenant + "\" /></appSettings></configuration>");
                RepositoryCache.ConfigureRepository(tenant + "-", TestRepository.ConfigPath, "Memory");
            }

            try
            {
                IRepository repository = RepositoryCache.OpenConfiguredRepository(tenant + "-", "tests");
                IRootFolder root = repository.CreateRootFolder();
                IDocument invoice = root.CreateDocument();
                invoice.SetDocumentTypeFromXml(InvoiceXml);
                root.Commit();
                var held = repository.GetFolderById(root.Id, FolderLockType.Exclusive, "another holder");
                Allow(AclType.Read);

                Assert.Equal(invoice.Id, new CaptureDocumentService().GetDocument(session, null, new CaptureObject { DocumentId = invoice.Id }).Id);
                TestRepository.Field(held.Documents[0], "Vendor").Text = "ACME";
                held.Commit();

                Assert.Equal("ACME False", TestRepository.Field(repository.GetDocumentById(invoice.Id), "Vendor").Text + " " + repository.GetFolderById(root.Id).Locked);
            }
            finally
            {
                System.IO.File.Delete(config);
            }
        }

        /// <summary>A document's text extensions saved through the SDK are read back by their names, one after the other is deleted.</summary>
        [Fact]
        public void TextExtensionsAreSavedReadBackAndOneDeletedThroughTheSdk()
        {
            string id = CaptureDocuments().Documents[0].Id;
            var sdk = Sdk();

            sdk.SaveTextExtension(session, null, id, "tn", "one");
            sdk.SaveTextExtension(session, null, id, "tm", "two");
            Assert.Equal(new[] { "one", "two" }, sdk.GetTextExtensions(session, null, id, new[] { "tn", "tm" }));
            sdk.DeleteExtension(session, null, id, "tm");

            Assert.Equal(new[] { "one" }, sdk.GetTextExtensions(session, null, id, new[] { "tn", "tm" }));
        }

        /// <summary>A document deleted through the SDK leaves its root unlocked: the root is validated after it.</summary>
        [Fact]
        public void ADocumentDeletedThroughTheSdkLeavesItsRootToBeValidated()
        {
            string id = CaptureDocuments().Documents[1].Id;
            var sdk = Sdk();

            Assert.True(sdk.DeleteDocument2(session, id, null, true, false).Succeeded);

            sdk.ValidateFolder(session, folder.Id);
            Assert.Single(documents.GetFolderById(folder.Id).Documents);
        }

        /// <summary>
        /// Three folders of a root, one holding a document, another holding one and an empty one, deleted through the SDK;
        /// the root is validated after them.
        /// </summary>
        [Fact]
        public void FoldersDeletedThroughTheSdkLeaveTheirRootToBeValidated()
        {
            CaptureDocuments();
            IRootFolder root = documents.CreateRootFolder();
            root.SetFolderTypeFromXml(ClaimXml);
            IFolder[] subfolders = { root.CreateSubfolder(), root.CreateSubfolder(), root.CreateSubfolder() };
            subfolders[0].CreateDocument().AddPage(documents.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            subfolders[1].CreateDocument().AddPage(documents.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            root.Commit();
            var sdk = Sdk();

            Assert.Equal(new[] { true, true, true }, subfolders.Select(f => sdk.DeleteFolder2(session, f.Id, null, true, false).Succeeded));

            sdk.ValidateFolder(session, root.Id);
            Assert.Empty(documents.GetFolderById(root.Id).Subfolders);
        }

        /// <summary>
        /// A new folder of two Invoices and its root, a Claim, validated through the SDK as hierarchies, on premise and under a
        /// tenant id (out-of-process local storage): each answers as its folders and documents validated one by one do and
        /// leaves nothing locked; while another holder has the root it is refused.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("tenant")]
        public void ANewFoldersHierarchyIsValidatedThroughTheSdk(string tenant)
        {
            string config = FileAccessor.GetOutputFolder + "Web.Config";
            System.IO.Directory.CreateDirectory(FileAccessor.GetOutputFolder);
            if (tenant != null)
            {
                System.IO.File.WriteAllText(config, "<configuration><appSettings><add key=\"TenantId\" value=\"" + tenant + "\" /></appSettings></configuration>");
                RepositoryCache.ConfigureRepository(tenant + "-", TestRepository.ConfigPath, "Memory");
            }

            try
            {
                IRepository repository = RepositoryCache.OpenConfiguredRepository(tenant + "-", "tests");
                IRootFolder root = repository.CreateRootFolder();
                root.SetFolderTypeFromXml(ClaimXml);
                IFolder section = root.CreateSubfolder();
                string[] invoices = Enumerable.Range(0, 2).Select(i => section.CreateDocument()).Select(d => { d.SetDocumentTypeFromXml(InvoiceXml); return d.Id; }).ToArray();
                root.Commit();
                var sdk = Sdk();
                bool each = sdk.ValidateFolder(session, section.Id) & invoices.All(d => sdk.ValidateDocument(session, d));
                var held = repository.GetFolderById(root.Id, FolderLockType.Exclusive, "another holder");
                Assert.ThrowsAny<Exception>(() => sdk.ValidateHierarchy(session, section.Id));
                held.Commit();

                Assert.Equal(new[] { each, each & sdk.ValidateFolder(session, root.Id) }, new[] { section.Id, root.Id }.Select(f => sdk.ValidateHierarchy(session, f)));
                repository.GetFolderById(root.Id, FolderLockType.Exclusive, "next holder").Commit();
            }
            finally
            {
                System.IO.File.Delete(config);
            }
        }

        /// <summary>Bookmarks appended through the SDK to a document's generated PDF follow the one it had.</summary>
        [Fact]
        public void BookmarksAreAppendedToAGeneratedPdfThroughTheSdk()
        {
            string id = CaptureDocuments().Documents[0].Id;
            var sdk = Sdk();
            using (var pdf = new PdfSharp.Pdf.PdfDocument())
            using (var stream = new System.IO.MemoryStream())
            {
                pdf.AddPage();
                pdf.AddPage();
                pdf.Outlines.Add("Cover", pdf.Pages[0]);
                pdf.Save(stream, false);
                sdk.UpdateGeneratedPdf(session, null, id, stream.ToArray(), null);
            }

            sdk.AddPdfBookmarks(session, id, new Agility.Sdk.Model.Capture.Pdf.PdfBookmarkCollection { new Agility.Sdk.Model.Capture.Pdf.PdfBookmark { Text = "Total", PageIndex = 1 }, new Agility.Sdk.Model.Capture.Pdf.PdfBookmark { Text = "Notes", PageIndex = 1 } }, 0, new Agility.Sdk.Model.Capture.Pdf.PdfBookmarksOptions { InsertIndex = -1 });

            using (var stored = new System.IO.MemoryStream())
            {
                documents.GetDocumentById(id).GetBinaryDataExtension("Galtarix.CEBPM.PdfRepresentation").DownloadTo(stored);
                stored.Position = 0;
                Assert.Equal(new[] { "Cover", "Total", "Notes" }, PdfSharp.Pdf.IO.PdfReader.Open(stored, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).Outlines.Select(o => o.Title));
            }
        }

        /// <summary>The batch's documents read through the SDK sorted by their Vendor.</summary>
        [Fact]
        public void AFoldersDocumentsAreReadSortedByAFieldThroughTheSdk()
        {
            IList<IDocument> invoices = CaptureDocuments().Documents.ToList();
            string[] vendors = { "Initech", "ACME" };
            for (int i = 0; i < 2; i++)
            {
                new CaptureDocumentService().UpdateDocumentFieldValues(session, null, new CaptureObject { DocumentId = invoices[i].Id }, new RuntimeFieldCollection { new RuntimeField { Name = "Vendor", Value = vendors[i] } }, null, null);
            }

            Agility.Sdk.Model.Capture.DocumentSortResult sorted = Sdk().GetDocumentsInOrder(session, folder.Id, "Vendor", null, null, true);

            Assert.Equal(new[] { invoices[1].Id + " ACME", invoices[0].Id + " Initech" }, sorted.SortedDocuments.Select(d => d.InstanceId + " " + d.Field1Value));
        }

        /// <summary>
        /// The second Invoice of the loaded batch merged into the first through 007's MergeDocument2 with the folder as the parent:
        /// the call answers with the updates of the Invoice kept and of the folder, and the unload stores one Invoice of four pages.
        /// </summary>
        [Fact]
        public void TwoDocumentsOfALoadedBatchAreMergedAndTheCallAnswersWithTheBatchsUpdates()
        {
            IList<Galtarix.CEBPM.ThinClient.DocumentServices.Document> loaded = Load().Folder.Documents;

            var results = (Galtarix.CEBPM.ThinClient.DocumentServices.BatchEditResults)runtime.MergeDocument2(session, Info(), null, loaded[1].Id, loaded[0].Id, folder.Id, Changes(loaded[0].Id));
            Unload();

            Assert.Equal(loaded[0].Id + " " + folder.Id, results.Updates.sourceValidationResult.Id + " " + results.Updates.destinationValidationResult.Id);
            Assert.Equal(new[] { loaded[0].Id + " 4" }, documents.GetFolderById(folder.Id).Documents.Select(d => d.Id + " " + d.Pages.Count));
        }

        /// <summary>A page never annotated and one with only a note (saved with no mask) have their annotations deleted.</summary>
        [Fact]
        public void AnnotationsAreDeletedFromPagesWithNoMasks()
        {
            string id = CaptureDocuments().Documents[0].Id;
            Allow(AclType.PdfRedaction);
            var service = new CaptureDocumentService();

            service.DeleteAnnotationEntities(session, id);
            service.SaveAnnotationEntitiesAndRedactImages(session, id, Layers(Note("first")));
            service.DeleteAnnotationEntities(session, id);

            Assert.Empty(service.GetAnnotationEntities(session, id));
        }

        /// <summary>A page's note and mask saved together read back once each.</summary>
        [Fact]
        public void ANoteSavedWithAMaskIsReadBackOnce()
        {
            string id = CaptureDocuments().Documents[0].Id;
            Allow(AclType.PdfRedaction);
            var service = new CaptureDocumentService();

            service.SaveAnnotationEntitiesAndRedactImages(session, id, Layers(Note("first"), Mask()));

            Galtarix.CEBPM.ThinClient.DocumentServices.PageAnnotationEntities page = service.GetAnnotationEntities(session, id)[0];
            Assert.Equal(new[] { "first 1" }, page.StickyNotes.Select(n => n.Text + " " + page.Masks.Count));
        }

        /// <summary>A page with a mask read masked by the format names "png" and "jpeg".</summary>
        [Fact]
        public void AMaskedPageIsReadByItsFormatName()
        {
            IDocument document = CaptureDocuments().Documents[0];
            Allow(AclType.PdfRedaction, AclType.ViewDocumentImages);
            var service = new CaptureDocumentService();
            service.SaveAnnotationEntitiesAndRedactImages(session, document.Id, Layers(Mask()));

            Assert.Equal(new[] { "image/png", "image/jpeg" }, new[] { "png", "jpeg" }.Select(f => service.GetMaskedPageImage(session, null, document.Id, document.Pages[0].Id, 0, 0, f).MimeType));
        }

        /// <summary>A masked page exported as PNG carries its mask (the pixel inside it black) with masks asked for, and only then.</summary>
        [Fact]
        public void AMaskedPageIsExportedWithItsMaskOnlyWhenMasksAreAsked()
        {
            string id = Annotated(Mask());

            Assert.Equal(new[] { true, true, false }, new[] { IncludeAnnotationOption.AnnotationsAndMasks, IncludeAnnotationOption.FlattenImage, IncludeAnnotationOption.None }
                .SelectMany(o => Marked(id, new FileRetrievingOptions { FileType = "png", ExportFormats = DocumentExportFormats.PageImages, IncludeAnnotations = o }, new System.Drawing.Point(2, 2))));
        }

        /// <summary>The masked first page and the clean second page exported as one TIFF as the export connector asks (LZW): both pages, the first masked.</summary>
        [Fact]
        public void AMaskedAndACleanPageAreExportedAsOneTiff()
        {
            string id = Annotated(Mask());

            Assert.Equal(new[] { true, false }, Marked(id, new FileRetrievingOptions { FileType = "Tiff", CombinePages = true, TiffCompressionOption = TiffCompressionType.Lzw, ExportFormats = DocumentExportFormats.PageImages, IncludeAnnotations = IncludeAnnotationOption.AnnotationsAndMasks }, new System.Drawing.Point(2, 2)));
        }

        /// <summary>A page with a note and a mask exported with FlattenImage carries both, with AnnotationsAndMasks the mask alone, with NoAnnotationOutput neither.</summary>
        [Fact]
        public void AFlattenedPageCarriesItsNoteAndItsMask()
        {
            Atalasoft.Annotate.AnnotationData note = Note("first");
            note.Location = new System.Drawing.PointF(20, 20);
            string id = Annotated(note, Mask());

            Assert.Equal(new[] { true, true, true, false, false, false }, new[] { IncludeAnnotationOption.FlattenImage, IncludeAnnotationOption.AnnotationsAndMasks, IncludeAnnotationOption.NoAnnotationOutput }
                .SelectMany(o => Marked(id, new FileRetrievingOptions { FileType = "png", ExportFormats = DocumentExportFormats.PageImages, IncludeAnnotations = o }, new System.Drawing.Point(2, 2), new System.Drawing.Point(22, 22))));
        }

        /// <summary>
        /// The loaded batch's first Invoice copied through 007's CopyDocument with its fields and without them: the unload stores
        /// the two copies, typed (a copy takes no pages), and no other document.
        /// </summary>
        [Fact]
        public void TheDocumentsOfALoadedBatchAreCopied()
        {
            CaptureDocuments();
            Allow(AclType.DocumentCopy);
            IList<Galtarix.CEBPM.ThinClient.DocumentServices.Document> loaded = Load().Folder.Documents;
            runtime.SaveChanges2(session, Info(), Changes(loaded[0].Id, Vendor, "P1 Ltd"));

            new CaptureDocumentService().CopyDocument(session, loaded[0].Id, null, null, CopyDocumentOptions.DocumentAndFields);
            new CaptureDocumentService().CopyDocument(session, loaded[0].Id, null, null, CopyDocumentOptions.DocumentOnly);
            Unload();

            Assert.Equal(new[] { "Invoice 2 P1 Ltd", "Invoice 2 ", "Invoice 0 P1 Ltd", "Invoice 0 " }, documents.GetFolderById(folder.Id).Documents.Select(d => d.DocumentType.Name + " " + d.Pages.Count + " " + d.Fields.First().Text));
        }

        /// <summary>A transferred folder and document force-deleted as a sending linked server asks, naming the transfer's batch; refused with a wrong password.</summary>
        [Fact]
        public void ATransferredFolderAndDocumentAreForceDeleted()
        {
            CaptureDocuments();
            IRootFolder transferred = documents.CreateRootFolder();
            transferred.CreateDocument().AddPage(documents.BinaryStorage.Store(TestRepository.Image(), "image/png"));
            transferred.Commit();
            var linked = new LinkedServerService();

            Assert.Throws<FaultException<CustomExceptionDetail>>(() => linked.ForceDeleteTransferredDocumentOrFolder(new DalsaTix.Core.Model.LinkedServers.UserCredentials { UserName = "admin", Password = "wrong" }, transferred.Id, true, "5F5F0000000000000000000000000002", Job));
            linked.ForceDeleteTransferredDocumentOrFolder(new DalsaTix.Core.Model.LinkedServers.UserCredentials { UserName = "admin", Password = "secret" }, folder.Documents[1].Id, false, "5F5F0000000000000000000000000002", Job);
            linked.ForceDeleteTransferredDocumentOrFolder(new DalsaTix.Core.Model.LinkedServers.UserCredentials { UserName = "admin", Password = "secret" }, transferred.Id, true, "5F5F0000000000000000000000000002", Job);

            Assert.Throws<Galtarix.CEBPM.DataLayer.Exceptions.RepositoryException>(() => documents.GetFolderById(transferred.Id));
            Assert.Single(documents.GetFolderById(folder.Id).Documents);
        }

        /// <summary>
        /// An Invoice's table field Lines (columns Item and Qty), its first row as extraction left it on the first of the page's
        /// three lines, in a batch loaded through 002's LoadBatch2: the rows interpolated from it, a row added and the first
        /// deleted; read back, and after the unload through 002.
        /// </summary>
        [Fact]
        public void TableRowsOfABatchLoadedThroughTheSdkAreInterpolatedAddedAndDeleted()
        {
            const string Lines = "6F1C0000000000000000000000000009";
            var invoice = (DocumentType)XmlConverter.ConvertFromXml(InvoiceXml, typeof(DocumentType));
            invoice.FieldGroups[0].Fields.Add(new TableField { Identity = new FieldIdentity { Id = Lines, Name = "Lines" }, Name = "Lines", FieldColumns = { new CaptureField("6F1C000000000000000000000000000A", "Item", CaptureFieldType.Text), new CaptureField("6F1C000000000000000000000000000B", "Qty", CaptureFieldType.Number) } });
            string xml = XmlConverter.ConvertToXml(invoice);
            store["CAPTURE_DOCUMENT_TYPE"].Single()["DATA_XML"] = xml;
            DocumentTypeCache.Clear(); // Invoice as an earlier test's capture cached it
            IFolder held = documents.GetFolderById(folder.Id, FolderLockType.Exclusive, "extraction");
            IDocument extracted = held.Documents[0];
            extracted.SetDocumentTypeFromXml(xml);
            extracted.Pages[0].SetTextLines(new ITextLine[] { TestRepository.Line(0, 10, 10, "Bolt", 120, "3"), TestRepository.Line(1, 40, 10, "Nut", 120, "12"), TestRepository.Line(2, 70, 10, "Washer", 120, "40") });
            ITableRow first = extracted.Fields.First(f => f.Name == "Lines").Table.AddNewRow();
            for (int i = 0; i < 2; i++)
            {
                ITableCell cell = first.Cells.ElementAt(i);
                cell.Text = i == 0 ? "Bolt" : "3";
                cell.Left = i == 0 ? 10 : 120;
                cell.Top = 10;
                cell.Width = 60;
                cell.Height = 20;
                cell.PageIndex = 0;
            }

            held.Commit();
            var sdk = new Agility.Sdk.Services.CaptureRuntimeService();
            services.Host<ICaptureRuntimeService>("CaptureRuntimeService", runtime);
            CaptureContextData.Current.BatchId = sdk.LoadBatch2(session, (short)Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Validation, new Agility.Sdk.Model.Activities.JobActivityIdentity { JobId = Job, NodeId = 2 }, new Agility.Sdk.Model.Processes.ProcessIdentity(), null).BatchId;
            string id = extracted.Id, lines = Identity(Lines);

            runtime.CaptureTableInterpolate2(session, Info(), null, lines, 0, id, Changes(id));
            runtime.CaptureTableInsertPopulatedRow2(session, Info(), null, id, lines, "{\"Item\":\"Nail\",\"Qty\":\"7\"}", Changes(id));
            runtime.CaptureTableDeleteRow2(session, Info(), null, lines, id, new object[] { 0 }, Changes(id));

            string[] expected = { "Nut 12", "Washer 40", "Nail 7" };
            Assert.Equal(expected, runtime.GetDocument(session, id, Info()).Fields.Cast<RuntimeFieldData>().Single(f => f.Name == "Lines").Table.Rows.Select(r => string.Join(" ", r.Cells.Select(c => c.Value))));
            sdk.UnloadBatch(session, CaptureContextData.Current.BatchId, null, (short)SessionState.Committed);
            Assert.Equal(expected, documents.GetDocumentById(id).Fields.Single(f => f.Name == "Lines").Table.Rows.Select(r => string.Join(" ", r.Cells.Select(c => c.Text))));
        }

        /// <summary>
        /// Access tokens of two clients stored through 007's OAuthServerService and validated as 025's session check validates
        /// them: each to its client's resource; an expired and an unknown token refused.
        /// </summary>
        [Fact]
        public void ClientAccessTokensAreStoredAndValidatedToTheirClientsResources()
        {
            string[] clients = { "9A000000000000000000000000000001", "9A000000000000000000000000000002" }, resources = { Admin, "9B000000000000000000000000000002" };
            Allow(AclType.AllPermissions);
            for (int i = 0; i < 2; i++)
            {
                Add("OAUTH_CLIENT", "CLIENT_ID", BinaryConverter.ConvertStringToByte(clients[i]), "ACCESS_CONTROL_RESOURCE_ID", BinaryConverter.ConvertStringToByte(resources[i]), "SETTINGS_XML", DBNull.Value);
                new OAuthServerService().AddClientAccessToken(session, "token" + i, DateTime.Now.AddHours(1), clients[i], null);
            }

            new OAuthServerService().AddClientAccessToken(session, "expired", DateTime.Now.AddHours(-1), clients[0], null);

            var reader = new DalsaTix.Core.OAuthServer.OAuthServerReader();
            Assert.Equal(resources, new[] { "token0", "token1" }.Select(t => reader.ValidateClientAccessToken(t, null).Id));
            Assert.All(new[] { "expired", "unknown" }, t => Assert.ThrowsAny<Exception>(() => reader.ValidateClientAccessToken(t, null)));
        }

        /// <summary>The image ids of a document's two pages read among their properties through 007: the page with no image has none, the other has its own.</summary>
        [Fact]
        public void APageWithNoImageIsReadAmongThePagePropertiesWithNoImageId()
        {
            IRootFolder root = documents.CreateRootFolder();
            IDocument document = root.CreateDocument();
            string[] pages = { document.AddPage().Id, document.AddPage(documents.BinaryStorage.Store(TestRepository.Image(), "image/png")).Id };
            root.Commit();
            Allow(AclType.GetFilesForExport);
            var request = new PagePropertiesIdentityCollection();
            request.AddRange(pages.Select(p => new PagePropertiesIdentity { Id = p, SystemProperties = new FieldSystemPropertyIdentityCollection { new FieldSystemPropertyIdentity { Id = DalsaTix.Core.Model.Constants.CaptureConfigurationConstants.PageImageId } } }));

            PagePropertiesCollection read = new CaptureDocumentService().GetPagePropertyValues(session, document.Id, request);

            Assert.Equal(new[] { true, false }, read.Select(p => p.PropertyCollection.Single().Value == null));
        }

        /// <summary>
        /// The SDK's capture document service, its core channel answered at the listener by 007's service; the administrator's
        /// ACL entries for what its operations ask.
        /// </summary>
        private Agility.Sdk.Services.CaptureDocumentService Sdk()
        {
            foreach (AclType acl in new[] { AclType.DocumentExtensions, AclType.ApplicationAdministration, AclType.Read, AclType.CaptureAdminCanUpdate, AclType.DeleteData, AclType.CaptureDeleteDocument })
            {
                Add("ACCESS_CONTROL_ENTRY", "ACL_TYPE", (short)acl, "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Admin), "ACCESS_PERMISSION", (short)PermissionType.FullControl);
            }

            services.Host<ICaptureDocumentService>("CaptureDocumentService", new CaptureDocumentService());
            services.Host<IResourceService>("ResourceService").On("GetResourceName", a => ((ResourceIdentity)a[1]).Id == Admin ? "admin" : string.Empty); // the audit's
            return new Agility.Sdk.Services.CaptureDocumentService();
        }

        /// <summary>The administrator's ACL entries for capture documents, classification, capture and capture changes; the job's capture folder.</summary>
        private IRootFolder CaptureDocuments()
        {
            foreach (AclType acl in new[] { AclType.CaptureDocument, AclType.DocumentClassification, AclType.Capture, AclType.CaptureModify })
            {
                Add("ACCESS_CONTROL_ENTRY", "ACL_TYPE", (short)acl, "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Admin), "ACCESS_PERMISSION", (short)PermissionType.FullControl);
            }

            return folder;
        }

        /// <summary>The job's Validation activity loaded as the client loads it; its later requests name the batch.</summary>
        private SessionInitResult Load()
        {
            CaptureInitializationData loaded = runtime.LoadBatch(session, (short)Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Validation, new JobActivityIdentity { JobId = Job, NodeId = 2 }, new ProcessIdentity(), null);
            CaptureContextData.Current.BatchId = loaded.BatchId;
            return (SessionInitResult)loaded.SessionInitResult;
        }

        private void Unload() => runtime.UnloadBatch(session, CaptureContextData.Current.BatchId, null, (short)SessionState.Committed);

        private CommonInfo Info() => new CommonInfo { BatchId = CaptureContextData.Current.BatchId, ActivityType = 2, JobId = Job, NodeId = 2 };

        private static string Changes(string documentId, string field = null, object value = null) => JsonConvert.SerializeObject(new ChangeContainer
        {
            DocumentId = documentId,
            DocumentFields = field == null ? new List<DsField>() : new List<DsField> { new DsField { Id = field, Value = value } },
        });

        private static string Identity(string field) => JsonConvert.SerializeObject(new DsFieldIdentity(field));

        private static string Value(object value) => JsonConvert.SerializeObject(new DsField { Value = value });

        private void Allow(params AclType[] acls)
        {
            foreach (AclType acl in acls)
            {
                Add("ACCESS_CONTROL_ENTRY", "ACL_TYPE", (short)acl, "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Admin), "ACCESS_PERMISSION", (short)PermissionType.FullControl);
            }
        }

        /// <summary>The first Invoice, its first page annotated through 007's SaveAnnotationEntitiesAndRedactImages.</summary>
        private string Annotated(params Atalasoft.Annotate.AnnotationData[] items)
        {
            string id = CaptureDocuments().Documents[0].Id;
            Allow(AclType.PdfRedaction);
            new CaptureDocumentService().SaveAnnotationEntitiesAndRedactImages(session, id, Layers(items));
            return id;
        }

        /// <summary>Whether each page of the document's first exported file is drawn on (not white) at each point.</summary>
        private List<bool> Marked(string id, FileRetrievingOptions options, params System.Drawing.Point[] points)
        {
            using (var file = new Galtarix.CEBPM.DataLayer.Imaging.MultipageFile(new CaptureDocumentService().GetDocumentFilesForExport(session, null, id, 0, options).First().Stream))
            {
                return file.Pages.SelectMany(page => points.Select(p => page.ToBitmap().GetPixel(p.X, p.Y).ToArgb() != System.Drawing.Color.White.ToArgb())).ToList();
            }
        }

        private static string Layers(params Atalasoft.Annotate.AnnotationData[] items)
        {
            var layer = new Atalasoft.Annotate.LayerData();
            items.ToList().ForEach(layer.Items.Add);
            using (var stream = new System.IO.MemoryStream())
            {
                new Atalasoft.Annotate.XmpFormatter().Serialize(stream, new[] { layer });
                return System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF');
            }
        }

        private static Atalasoft.Annotate.AnnotationData Note(string text) => Role(new Atalasoft.Annotate.TextData(), "StickyNote", "author", "admin", "text", text);

        private static Atalasoft.Annotate.AnnotationData Mask() => Role(new Atalasoft.Annotate.RectangleData(new System.Drawing.RectangleF(1, 1, 4, 4), new Atalasoft.Annotate.AnnotationBrush(System.Drawing.Color.Black)), "Mask");

        private static Atalasoft.Annotate.AnnotationData Role(Atalasoft.Annotate.AnnotationData item, string role, params string[] properties)
        {
            item.SetExtraProperty("KTARole", role);
            for (int i = 0; i < properties.Length; i += 2)
            {
                item.SetExtraProperty(properties[i], properties[i + 1]);
            }

            return item;
        }

        private void Add(string table, params object[] columns)
        {
            store[table].Add(Enumerable.Range(0, columns.Length / 2).ToDictionary(i => (string)columns[2 * i], i => columns[2 * i + 1], StringComparer.OrdinalIgnoreCase));
        }

        private int Write(DbCommand command)
        {
            if (command.CommandText.Contains("INSERT INTO AW_LOGGEDON_USER"))
            {
                sessions[BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value)] = Convert.ToInt16(command.Parameters["@LogonProtocol"].Value);
            }

            return 1;
        }

        /// <summary>
        /// What the store leaves to SQL Server: the server's settings; the administrator's account and sessions (as
        /// UserSessionAndWorkQueueTests keeps them), in no group; the document type's group joined with it and the group
        /// itself; a document type read by its bracketed columns.
        /// </summary>
        private DataTable Read(DbCommand command)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            byte[] admin = BinaryConverter.ConvertStringToByte(Admin);
            string id = command.Parameters.Contains("@SessionId") ? BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value) : null;
            bool open = id != null && sessions.ContainsKey(id);
            if (sql.Contains("LEFT JOIN CAPTURE_FOLDER_TYPE F"))
            {
                // A root folder type's version joined with its object and the users that changed and locked it: Claim's.
                return ((byte[])command.Parameters["@RootFolderId"].Value).SequenceEqual(BinaryConverter.ConvertStringToByte(ClaimType)) ? Row("Claim", (short)CaptureItemStatus.Released, ClaimXml, new byte[16], DateTime.Now, admin, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, "admin", (short)ResourceType.User) : new DataTable();
            }

            if (sql.Contains("AND ACCESS_TOKEN_EXPIRY > GETDATE()"))
            {
                // The tokens not expired by SQL Server's clock.
                List<Dictionary<string, object>> tokens = store["OAUTH_CLIENT_TOKEN"].ToList();
                store["OAUTH_CLIENT_TOKEN"].RemoveAll(t => (DateTime)t["ACCESS_TOKEN_EXPIRY"] <= DateTime.Now);
                command.CommandText = command.CommandText.Replace("AND ACCESS_TOKEN_EXPIRY > GETDATE()", string.Empty);
                DataTable valid = store.Read(command);
                store["OAUTH_CLIENT_TOKEN"].Clear();
                store["OAUTH_CLIENT_TOKEN"].AddRange(tokens);
                return valid;
            }

            if (sql.Contains("[DATA_XML]"))
            {
                command.CommandText = command.CommandText.Replace("[", string.Empty).Replace("]", string.Empty);
                return store.Read(command);
            }

            return sql.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? Row(BinaryConverter.ConvertStringToByte("0123456789ABCDEF0123456789ABCDEF"), StoredSettings)
                : sql.Contains("OUTPUT INSERTED") && sql.Contains("AW_LOGGEDON_USER") ? (open ? Row(admin, sessions[id], (short)LogonStateType.LoggedOn, "admin") : new DataTable())
                : sql.Contains("SELECT RESOURCE_ID, STATE FROM AW_LOGGEDON_USER") ? (open ? Row(admin, (short)LogonStateType.LoggedOn) : new DataTable())
                : sql.Contains("FROM AW_RESOURCE,") ? Row(admin, "admin", password, (short)ResourceType.User, false, (short)0, DBNull.Value, DBNull.Value, DBNull.Value, false, DBNull.Value)
                : sql.Contains("GROUP_MEMBERS") ? new DataTable()
                : sql.Contains("DG.ID") ? Row(BinaryConverter.ConvertStringToByte(Invoices), 1.0m, "Invoices", new byte[16], "Default", BinaryConverter.ConvertStringToByte(InvoiceType), "Invoice")
                : sql.Contains("CAPTURE_OBJECT D1") ? Row("Invoices", (short)CaptureItemStatus.Released, (short)1, new byte[16], DateTime.Now, admin, DBNull.Value, DBNull.Value, 1.0m, string.Empty, DBNull.Value, "admin", "Default", DBNull.Value, DBNull.Value)
                : null;
        }

        /// <summary>
        /// An Invoice's text, date and number fields (Due added to its type) validated through 007's ValidateAllDocumentFields
        /// as 002's method of that name hands them, each extracted confidently and valid: each valid, and Total invalid when no number.
        /// </summary>
        [Fact]
        public void AllFieldsOfADocumentWithADateFieldAreValidated()
        {
            const string Due = "6F1C000000000000000000000000000C";
            var invoice = (DocumentType)XmlConverter.ConvertFromXml(InvoiceXml, typeof(DocumentType));
            invoice.FieldGroups[0].Fields.Add(new CaptureField { Identity = new FieldIdentity { Id = Due, Name = "Due" }, Name = "Due", FieldType = CaptureFieldType.Date });
            store["CAPTURE_DOCUMENT_TYPE"].Single()["DATA_XML"] = XmlConverter.ConvertToXml(invoice);
            DocumentTypeCache.Clear(); // Invoice as an earlier test's capture cached it
            Func<string, object, RuntimeField2> field = (id, value) => new RuntimeField2 { Id = id, Value = value, SystemProperties = new FieldSystemProperties { ExtractionConfident = true, Valid = true } };

            string[] results = new[] { "1500", "abc" }.Select(total => string.Join(" ", new CaptureDocumentService().ValidateAllDocumentFields(session, new DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, new RuntimeField2Collection { field(Vendor, "ACME"), field(Due, "2026-12-18"), field(Total, total) }, null)
                .Select(r => r.FieldName + " " + r.IsValid))).ToArray();

            Assert.Equal(new[] { "Vendor True Due True Total True", "Vendor True Due True Total False" }, results);
        }

        /// <summary>
        /// An Invoice's Vendor and Total validated through 002's ValidateAllDocumentFields with the fields built as an SDK client
        /// builds them (by name, row and column not set), without and with system properties: answered as 007 answers the same
        /// fields built in its own model.
        /// </summary>
        [Fact]
        public void FieldsBuiltAsAnSdkClientBuildsThemAreValidatedThroughTheSdk()
        {
            var sdk = Sdk();
            var answers = new List<string>();
            foreach (bool properties in new[] { false, true })
            {
                Func<string, object, Agility.Sdk.Model.Capture.RuntimeField2> field = (name, value) => new Agility.Sdk.Model.Capture.RuntimeField2 { Name = name, Value = value, SystemProperties = properties ? new Agility.Sdk.Model.Capture.FieldSystemProperties { ExtractionConfident = true, Valid = true } : null };
                Func<string, object, RuntimeField2> core = (name, value) => new RuntimeField2 { Name = name, Value = value, SystemProperties = new FieldSystemProperties { ExtractionConfident = properties, Valid = properties } };
                answers.Add(string.Join(" ", sdk.ValidateAllDocumentFields(session, new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, new Agility.Sdk.Model.Capture.RuntimeField2Collection { field("Vendor", "ACME"), field("Total", "1500") }, null).Select(r => r.FieldName + " " + r.IsValid)));
                answers.Add(string.Join(" ", new CaptureDocumentService().ValidateAllDocumentFields(session, new DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, new RuntimeField2Collection { core("Vendor", "ACME"), core("Total", "1500") }, null).Select(r => r.FieldName + " " + r.IsValid)));
            }

            Assert.Equal(new[] { answers[1], answers[1], "Vendor True Total True", "Vendor True Total True" }, answers);
        }

        /// <summary>
        /// A rule of the Invoice (Lines' Qty, a Number column, and Price, a Money column, with Total, a Number field) run when the
        /// document is validated through 007's ValidateDocument, its row Bolt 1500 12.5 and Total 1500: the rule reads numbers.
        /// </summary>
        [Fact]
        public void ARuleOnANumberColumnReadsTheCellsNumber()
        {
            string xml = Ruled(null, "QTY", Table + "." + QtyColumn, "PRICE", Table + "." + PriceColumn, "TOTAL", Total);
            IFolder held = documents.GetFolderById(folder.Id, FolderLockType.Exclusive, "extraction");
            IDocument extracted = held.Documents[0];
            extracted.SetDocumentTypeFromXml(xml);
            extracted.Fields.First(f => f.Name == "Total").Text = "1500";
            ITableRow row = extracted.Fields.First(f => f.Name == "Lines").Table.AddNewRow();
            string[] texts = { "Bolt", "1500", "12.5" };
            for (int i = 0; i < texts.Length; i++)
            {
                row.Cells.ElementAt(i).Text = texts[i];
            }

            held.Commit();

            new CaptureDocumentService().ValidateDocument(session, extracted.Id);
            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Assert.Equal(new object[] { 1500d, 12.5d, 1500d }, ((DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection)Assert.Single(services.CallsOf("EvaluateBusinessRule"))[2]).Select(input => input.Value));
        }

        /// <summary>
        /// A range rule on the Invoice's Money field Amount validated through 002's ValidateAllDocumentFields with the field built
        /// by name as an SDK client builds it, 12.50 then 5000: the rule is handed numbers and answers 12.50 valid, 5000 invalid.
        /// </summary>
        [Fact]
        public void ARangeRuleOnAMoneyFieldIsHandedNumbersThroughTheSdk()
        {
            Ruled(Money, "AMOUNT", Money);
            var sdk = Sdk();

            string[] answers = new[] { "12.50", "5000" }.Select(amount => string.Join(" ", sdk.ValidateAllDocumentFields(session, new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, new Agility.Sdk.Model.Capture.RuntimeField2Collection { SdkField("Amount", amount) }, null).Select(r => r.FieldName + " " + r.IsValid))).ToArray();
            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Assert.Equal(new[] { "Amount True", "Amount False" }, answers);
            Assert.Equal(new object[] { 12.5, 5000d }, Handed());
        }

        /// <summary>
        /// A range rule on Lines' Number column Qty, its only input: on a stored Invoice (Qty 3 and 2000, extracted confidently)
        /// validated through 007's ValidateDocument and on the fields an SDK client builds (Qty 12 and 2000) through 002's
        /// ValidateAllDocumentFields, the rule is handed numbers; the stored cells are left valid and invalid, and 002 answers the
        /// first cell valid and the second invalid.
        /// </summary>
        [Fact]
        public void ARangeRuleOnANumberCellIsHandedNumbersOnBothRoutes()
        {
            string xml = Ruled(QtyColumn, "QTY", Table + "." + QtyColumn);
            IFolder held = documents.GetFolderById(folder.Id, FolderLockType.Exclusive, "extraction");
            IDocument extracted = held.Documents[0];
            extracted.SetDocumentTypeFromXml(xml);
            foreach (string qty in new[] { "3", "2000" })
            {
                ITableCell cell = extracted.Fields.First(f => f.Name == "Lines").Table.AddNewRow().Cells.ElementAt(1);
                cell.Text = qty;
                cell.ExtractionConfident = true;
            }

            held.Commit();

            new CaptureDocumentService().ValidateDocument(session, extracted.Id);
            var sdk = Sdk().ValidateAllDocumentFields(session, new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, new Agility.Sdk.Model.Capture.RuntimeField2Collection { SdkField("Lines", null, (0, "Qty", "12"), (1, "Qty", "2000")) }, null);
            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Assert.Equal(new object[] { 3d, 2000d, 12d, 2000d }, Handed());
            Assert.Equal(new[] { "True,False", "Qty 0 True", "Qty 1 False" }, new[] { string.Join(",", documents.GetDocumentById(extracted.Id).Fields.First(f => f.Name == "Lines").Table.Rows.Select(r => r.Cells.ElementAt(1).Valid)) }.Concat(sdk.Single().TableCellValidationResults.Where(c => c.ColumnName == "Qty").Select(c => c.ColumnName + " " + c.Row + " " + c.IsValid)));
        }

        /// <summary>
        /// A rule over Lines' Qty (Number) and Price (Money) columns and Total validated through 002's and 007's
        /// ValidateAllDocumentFields with the fields built by name, a row 3 2.5 with Total 500 and then 5000: the rule is handed
        /// numbers and answers on each route valid, then invalid.
        /// </summary>
        [Fact]
        public void ARuleOverTableColumnsAndAFieldIsAnsweredThroughBothServices()
        {
            Ruled(null, "QTY", Table + "." + QtyColumn, "PRICE", Table + "." + PriceColumn, "TOTAL", Total);
            var sdk = Sdk();
            var answers = new List<string>();
            foreach (string total in new[] { "500", "5000" })
            {
                (int, string, object)[] row = { (0, "Item", "Bolt"), (0, "Qty", "3"), (0, "Price", "2.5") };
                answers.Add(string.Join(" ", sdk.ValidateAllDocumentFields(session, new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, new Agility.Sdk.Model.Capture.RuntimeField2Collection { SdkField("Total", total), SdkField("Lines", null, row) }, null).Select(r => r.FieldName + " " + r.IsValid)));
                var core = new RuntimeField2Collection { new RuntimeField2 { Name = "Total", Value = total, SystemProperties = new FieldSystemProperties { ExtractionConfident = true, Valid = true } }, new RuntimeField2 { Name = "Lines", SystemProperties = new FieldSystemProperties { ExtractionConfident = true, Valid = true }, TableCells = new RuntimeTableCell2Collection() } };
                row.ToList().ForEach(c => core[1].TableCells.Add(new RuntimeTableCell2 { Row = c.Item1, ColumnName = c.Item2, Value = c.Item3, SystemProperties = new FieldSystemProperties { ExtractionConfident = true, Valid = true } }));
                answers.Add(string.Join(" ", new CaptureDocumentService().ValidateAllDocumentFields(session, new DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, core, null).Select(r => r.FieldName + " " + r.IsValid)));
            }

            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Assert.Equal(new[] { "Total True Lines True", "Total True Lines True", "Total False Lines False", "Total False Lines False" }, answers);
            Assert.Equal(new object[] { 3d, 2.5, 500d, 3d, 2.5, 500d, 3d, 2.5, 5000d, 3d, 2.5, 5000d }, Handed());
        }

        /// <summary>
        /// An Invoice made in the job's capture folder through 007's CreateDocument with its Money field Amount 12.50 by name (then
        /// marked extracted confidently) and changed to 5000 through UpdateDocumentFieldValues, validated after each through 007's
        /// ValidateDocument with a range rule on Amount: the rule is handed numbers and leaves Amount valid, then invalid.
        /// </summary>
        [Fact]
        public void ARangeRuleOnAStoredMoneyFieldIsHandedNumbers()
        {
            Ruled(Money, "AMOUNT", Money);
            Allow(AclType.Create);
            var service = new CaptureDocumentService();
            CaptureObject made = service.CreateDocument(session, null, new CaptureObject { FolderId = CaptureDocuments().Id }, new RuntimeFieldCollection { new RuntimeField { Name = "Amount", Value = "12.50" } }, null, null, 0, InvoiceType, null, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity, null, null);
            IFolder held = documents.GetFolderById(folder.Id, FolderLockType.Exclusive, "extraction");
            held.Documents.First(d => d.Id == made.DocumentId).Fields.First(f => f.Name == "Amount").ExtractionConfident = true;
            held.Commit();
            var valid = new List<bool>();
            foreach (string amount in new[] { null, "5000" })
            {
                if (amount != null)
                {
                    service.UpdateDocumentFieldValues(session, null, made, new RuntimeFieldCollection { new RuntimeField { Name = "Amount", Value = amount } }, null, null);
                }

                service.ValidateDocument(session, made.DocumentId);
                valid.Add(documents.GetDocumentById(made.DocumentId).Fields.First(f => f.Name == "Amount").Valid);
            }

            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Assert.Equal(new object[] { 12.5, 5000d }, Handed());
            Assert.Equal(new[] { true, false }, valid);
        }

        private const string Table = "6F1C0000000000000000000000000009", QtyColumn = "6F1C000000000000000000000000000B", PriceColumn = "6F1C000000000000000000000000000D", Money = "6F1C0000000000000000000000000010";

        /// <summary>
        /// The Invoice as the designer saves it with a Money field Amount, the table Lines (Item text, Qty Number, Price Money) and
        /// a business rule of the given inputs (name, then a field's id or "table.column"), set on the field or column
        /// <paramref name="on"/> (none for a rule over several fields); the rule engine answers the rule valid when each input it
        /// is handed is a number from 1 to 1000. Answers the type's XML.
        /// </summary>
        private string Ruled(string on, params string[] inputs)
        {
            var rule = new DalsaTix.Core.Model.Capture.Validation.BusinessRuleFieldValidator { Identity = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity { Id = "6F1C000000000000000000000000000E", Name = "Range" }, FieldValidatorType = FieldValidatorType.BusinessRule, BusinessRule = new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity { Id = "6F1C000000000000000000000000000F" } };
            for (int i = 0; i < inputs.Length; i += 2)
            {
                rule.BusinessRuleValidatorInputs.Add(new DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput { BusinessRuleInputName = inputs[i], Value = inputs[i + 1], Type = SimpleVariableType.Double });
            }

            Func<string, string, CaptureFieldType, SimpleField> field = (id, name, type) => new SimpleField(id, name, type) { Validators = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection(), Identity = new FieldIdentity { Id = id, Name = name } };
            var invoice = (DocumentType)XmlConverter.ConvertFromXml(InvoiceXml, typeof(DocumentType));
            invoice.FieldGroups[0].Fields.Add(field(Money, "Amount", CaptureFieldType.Money));
            invoice.FieldGroups[0].Fields.Add(new TableField { Identity = new FieldIdentity { Id = Table, Name = "Lines" }, Name = "Lines", FieldColumns = { field("6F1C000000000000000000000000000A", "Item", CaptureFieldType.Text), field(QtyColumn, "Qty", CaptureFieldType.Number), field(PriceColumn, "Price", CaptureFieldType.Money) } });
            invoice.FieldGroups[0].Fields.Concat(((TableField)invoice.FieldGroups[0].Fields.Last()).FieldColumns).Where(f => f.Identity.Id == on).ToList().ForEach(f => f.Validators.Add(rule.Identity));
            invoice.FieldValidators.Add(rule);
            string xml = XmlConverter.ConvertToXml(invoice);
            store["CAPTURE_DOCUMENT_TYPE"].Single()["DATA_XML"] = xml;
            DocumentTypeCache.Clear(); // Invoice as an earlier test's capture cached it
            services.On("EvaluateBusinessRule", a =>
            {
                bool valid = ((DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection)a[2]).All(input => input.Value is double number && number >= 1 && number <= 1000);
                return new DalsaTix.Core.Model.BusinessRules.BusinessRuleOutputCollection { new DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput { Name = "VALID", Type = SimpleVariableType.Bool, Value = valid }, new DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput { Name = "MESSAGE", Type = SimpleVariableType.String, Value = valid ? string.Empty : "Out of range" } };
            });
            Allow(AclType.ApplicationAdministration);
            return xml;
        }

        /// <summary>What the rule engine was handed, input by input, call by call.</summary>
        private IEnumerable<object> Handed() => services.CallsOf("EvaluateBusinessRule").SelectMany(call => ((DalsaTix.Core.Model.BusinessRules.BusinessRuleInputCollection)call[2]).Select(input => input.Value));

        /// <summary>A field as an SDK client builds it, by name and confidently extracted, with its cells (row, column name, value) if a table.</summary>
        private static Agility.Sdk.Model.Capture.RuntimeField2 SdkField(string name, object value, params (int Row, string Column, object Value)[] cells)
        {
            var field = new Agility.Sdk.Model.Capture.RuntimeField2 { Name = name, Value = value, SystemProperties = new Agility.Sdk.Model.Capture.FieldSystemProperties { ExtractionConfident = true, Valid = true } };
            if (cells.Length > 0)
            {
                field.TableCells = new Agility.Sdk.Model.Capture.RuntimeTableCell2Collection();
                cells.ToList().ForEach(c => field.TableCells.Add(new Agility.Sdk.Model.Capture.RuntimeTableCell2 { Row = c.Row, ColumnName = c.Column, Value = c.Value, SystemProperties = new Agility.Sdk.Model.Capture.FieldSystemProperties { ExtractionConfident = true, Valid = true } }));
            }

            return field;
        }

        /// <summary>
        /// The Invoice's Money field Amount and Lines' Money column Price formatted by an amount formatter of two places as the
        /// designer saves them, validated through 002's and 007's ValidateAllDocumentFields with the fields built by name, Amount
        /// 12.5 and a row Bolt 3 2.5: each route answers Amount and each valid cell with its formatted text, Price 2.50 as Amount 12.50.
        /// </summary>
        [Fact]
        public void CellsComeBackWithTheirFormattedTextAsAFieldDoesThroughBothServices()
        {
            const string Formatter = "6F1C0000000000000000000000000011";
            var invoice = (DocumentType)XmlConverter.ConvertFromXml(Ruled(QtyColumn, "QTY", Table + "." + QtyColumn), typeof(DocumentType));
            invoice.FieldGroups[0].Fields.Concat(((TableField)invoice.FieldGroups[0].Fields.Last()).FieldColumns).Where(f => f.FieldType == CaptureFieldType.Money).ToList().ForEach(f => f.Formatter = new DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity { Id = Formatter });
            store["CAPTURE_DOCUMENT_TYPE"].Single()["DATA_XML"] = XmlConverter.ConvertToXml(invoice);
            DocumentTypeCache.Clear(); // the Invoice as Ruled cached it
            Func<DbCommand, DataTable> rows = database.Rows;
            database.Rows = c => c.CommandText.Contains("FROM FIELD_FORMATTER") ? Row(BinaryConverter.ConvertStringToByte(Formatter), "Amount", XmlConverter.ConvertToXml(new DalsaTix.Core.Model.Capture.Formatting.AmountFormatter { NoOfDecimalPlaces = 2 }), new byte[16], (short)FieldFormatterType.Amount, DateTime.Now, DBNull.Value) : rows(c);
            var fields = new Agility.Sdk.Model.Capture.RuntimeField2Collection { SdkField("Amount", "12.5"), SdkField("Lines", null, (0, "Item", "Bolt"), (0, "Qty", "3"), (0, "Price", "2.5")) };

            var sdk = Sdk().ValidateAllDocumentFields(session, new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, fields, null).Select(r => r.ConvertToCoreModel());
            var core = new CaptureDocumentService().ValidateAllDocumentFields(session, new DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, fields.ConvertToCoreModel<RuntimeField2Collection>(), null);
            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Func<IEnumerable<DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2>, string> text = answers => string.Join(", ", answers.Select(r => r.FieldName + " " + r.FormattedValue + " " + r.IsValid + string.Concat((r.TableCellValidationResults ?? new DalsaTix.Core.Model.Capture.Validation.TableCellValidationResultCollection()).Select(c => " " + c.ColumnName + " " + c.FormattedValue + " " + c.IsValid))));
            Assert.Equal(new[] { "Amount 12.50 True, Lines  True Item Bolt True Qty 3 True Price 2.50 True", "Amount 12.50 True, Lines  True Item Bolt True Qty 3 True Price 2.50 True" }, new[] { text(sdk), text(core) });
        }

        /// <summary>
        /// A rule over Lines' Qty and Price columns and Total validated through 002's and 007's ValidateAllDocumentFields with the
        /// fields built by name, Total 500 and Lines sent with an empty and then with no cell list: each route answers both valid, without an error.
        /// </summary>
        [Fact]
        public void ATableSentWithoutCellsAndARuleOverItsColumnsAreAnsweredThroughBothServices()
        {
            Ruled(null, "QTY", Table + "." + QtyColumn, "PRICE", Table + "." + PriceColumn, "TOTAL", Total);
            var sdk = Sdk();
            var answers = new List<string>();
            foreach (var cells in new[] { new Agility.Sdk.Model.Capture.RuntimeTableCell2Collection(), null })
            {
                var fields = new Agility.Sdk.Model.Capture.RuntimeField2Collection { SdkField("Total", "500"), SdkField("Lines", null) };
                fields[1].TableCells = cells;
                answers.Add(string.Join(" ", sdk.ValidateAllDocumentFields(session, new Agility.Sdk.Model.Capture.DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, fields, null).Select(r => r.FieldName + " " + r.IsValid)));
                answers.Add(string.Join(" ", new CaptureDocumentService().ValidateAllDocumentFields(session, new DocumentTypeIdentity { Id = InvoiceType, Version = 1 }, fields.ConvertToCoreModel<RuntimeField2Collection>(), null).Select(r => r.FieldName + " " + r.IsValid)));
            }

            DocumentTypeCache.Clear(); // the next test's Invoice has no rule

            Assert.Equal(new[] { "Total True Lines True", "Total True Lines True", "Total True Lines True", "Total True Lines True" }, answers);
        }
    }
}
