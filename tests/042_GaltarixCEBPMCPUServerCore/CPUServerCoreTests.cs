/*
 * These facts build parts of the transformation server engine around Fake services:
 * CaptureProjectServiceManager, ActivityAndTaskProcessor, ActivityFactory, ExternalWCFService,
 * TaskRetriever, the settings parsers and the repositories. Each instance gets its own temp folder
 * as the tenant file system root and seeds ServerSettingsCache with minimal settings; Dispose
 * removes both, so neither leaks into the next fact. Run starts a processor's dispatcher, makes
 * one call on the external service and returns any FaultException. ProjectStore and Zip supply a
 * version-3 project with zipped folder content. ImageProcessingOfAFolder builds a folder with one
 * document and a job activity that runs image processing on it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Sdk.Model.Capture;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.CPUServer.Core.SmartMobileComponents;
using Galtarix.CEBPM.CPUServer.Core.WCFService;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;
using Tests.Common;
using Xunit;
using ProjectType = DalsaTix.Core.Model.Capture.Projects.ProjectType;

namespace Tests.CPUServerCore
{
    /// <summary>
    /// The transformation server's engine (042) as its host (043) builds it. The workflow server's
    /// services are stand-ins of the contracts the engine is handed.
    /// </summary>
    public partial class CPUServerCoreTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each fact, so every fact gets its own folder under a
        /// random name.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "042_" + Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Only the data layer connection string is set; ServerSettingsParser reads it later to
        /// name the tenant's repository.
        /// </summary>
        private const string Settings = "<CEBPM_Settings><Common_Settings><DataLayerConfiguration RepositoryDBConnectionString='Server=db' /></Common_Settings></CEBPM_Settings>";
        /// <summary>
        /// Tenant id "T1" and pool "Test" match the strings the facts pass to the external service.
        /// </summary>
        private readonly TenantInformation _tenant = new TenantInformation("T1", "SESSION", "Test");

        public CPUServerCoreTests()
        {
            // The host sets up its data folder on start; the workflow server gives the settings.
            Singleton<TenantFileSystem>.Instance.Initialize(_folder);
            ServerSettingsCache.UpdateItem(new ServerSettings { CaptureSettings = Settings });
        }

        public void Dispose()
        {
            // The cached settings are removed as well, so the next instance starts from its own
            // UpdateItem.
            ServerSettingsCache.RemoveItem();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ProjectCacheDownloadsAProjectVersionOnceIntoItsOwnFolder()
        {
            // A Classification project with online learning enabled is the case that also
            // downloads training sets, which is why Sets/t.txt is checked below.
            var store = ProjectStore((short)ProjectType.Classification, onlineLearning: true);
            var manager = new CaptureProjectServiceManager(store.Object, new Options());

            // Both calls ask for version 0 of P1, and the store resolves that version to 3.
            var project = manager.GetTransformationProject("P1", 0, _tenant);
            var again = manager.GetTransformationProject("P1", 0, _tenant);

            // The class file comes from the folder zip, the project file from the definition's
            // bytes, the configuration set from the definition's ConfigurationSet text, and
            // Sets/t.txt from the training sets zip.
            Assert.Equal("class", File.ReadAllText(Path.Combine(project.FolderPath, "Classes", "a.txt")));
            Assert.Equal(new byte[] { 7, 7 }, File.ReadAllBytes(project.ProjectFile));
            Assert.Equal("<set/>", File.ReadAllText(Path.Combine(project.FolderPath, "Configuration Sets", "Transformation_DefaultTAConfigSet.xml")));
            Assert.Equal("training", File.ReadAllText(Path.Combine(project.FolderPath, "Sets", "t.txt")));
            // Downloaded projects live under the tenant's projects folder.
            Assert.StartsWith(Singleton<TenantFileSystem>.Instance.GetProjectsFolder(_tenant), project.FolderPath);
            // The version the store resolves is the key: the second request is served from disk.
            Assert.Equal(3.0, project.Identity.Version);
            Assert.Equal(project.FolderPath, again.FolderPath);
            // The zip was fetched only once, so the second request reused the folder on disk.
            Assert.Single(store.CallsOf("GetProjectFolderZip"));
            Assert.Equal("OLF", again.Data.OnlineLearningFolderId);
        }

        [Fact]
        public void FailedProjectDownloadLeavesNoFolderAndTrainingSetsOnlyForLearningClassification()
        {
            // Here the folder zip call throws a FaultException, so the download fails partway.
            var failing = ProjectStore((short)ProjectType.Classification, onlineLearning: false)
                .On("GetProjectFolderZip", a => { throw new FaultException("store down"); });
            var manager = new CaptureProjectServiceManager(failing.Object, new Options());

            Assert.Throws<FaultException>(() => manager.GetTransformationProject("P1", 0, _tenant));

            var projects = Singleton<TenantFileSystem>.Instance.GetProjectsFolder(_tenant);
            // Only direct children of the projects folder are allowed; any deeper directory would
            // be left over from the failed download.
            Assert.Empty(Directory.GetDirectories(projects, "*", SearchOption.AllDirectories).Where(d => Directory.GetParent(d).FullName != projects));
            var store = ProjectStore((short)ProjectType.Classification, onlineLearning: false);
            new CaptureProjectServiceManager(store.Object, new Options()).GetTransformationProject("P1", 0, _tenant);
            // Without online learning no training sets are fetched, even for a Classification
            // project.
            Assert.Empty(store.CallsOf("GetTrainingSets"));
        }

        [Fact]
        public void ExternalServiceTellsAvailabilityAndBarcodeTypes()
        {
            var options = new Options();
            var api = new Fake<IServerApiFactory>();
            using (var processor = new ActivityAndTaskProcessor(api.Object, options))
            {
                var factory = new ActivityFactory(api.Object, new Fake<ICaptureProjectServiceManager>().Object, new Fake<IDynamicSpecificKnowledgebaseManager>().Object, options);
                var service = new ExternalWCFService(processor, factory, 1000);

                Assert.Contains("Code128", service.GetBarcodeTypes("T1", "Test"));
                // A null activity is refused with a TaskProcessingFault.
                Assert.Throws<FaultException<TaskProcessingFault>>(() => service.PushActivityForExecution("T1", "Test", null));
                // Only composite capture activities run on this server.
                var extraction = new Fake<ITask>().On("get_TaskType", a => TaskType.Extraction).On("get_Name", a => "Extract");
                using (var scope = new TenantSpecificScope(_tenant))
                {
                    Assert.Contains("does not run", Assert.Throws<CPUServerException>(() => factory.CreateActivityExecution(extraction.Object, scope)).Message);
                }

                // The instance reports itself available until StopExecution is called, and
                // unavailable afterwards.
                Assert.True(service.IsTransformationServerInstanceAvailable("T1", "Test"));
                processor.StopExecution();
                Assert.False(service.IsTransformationServerInstanceAvailable("T1", "Test"));
            }
        }

        [Fact]
        public void ImageProcessingOfADocumentGoesToTheProcessingServiceOfThePool()
        {
            // The tenant's repository (SQL Server here) is an in-memory one under the same name.
            string name = new ServerSettingsParser(GlobalSettings.GetCEBPMConfigurationSettings()).DataLayerConfig;
            RepositoryCache.ConfigureRepository(name, Tests.DataLayer.TestRepository.ConfigPath, "Memory");
            // The repository is reached by the name the settings produced, so the server opens the
            // same in-memory store.
            var repository = RepositoryCache.OpenConfiguredRepository(name, "test");
            var folder = repository.CreateRootFolder();
            var document = folder.CreateDocument();
            // The single page holds one byte labelled as PNG; the content is never decoded because
            // processing fails before that.
            document.AddPage(repository.BinaryStorage.Store(new MemoryStream(new byte[] { 1 }), "image/png"));
            folder.Commit();

            // Run points ProcessingExe at host.exe in the test folder, and this fact never creates
            // that file, so the pool cannot start its processing service.
            var fault = Run(service => service.ImageProcessDocument("T1", "Test",
                XmlConverter.ConvertToXml(new ImageProcessingRuntimeActivitySettings { ScanVrsProfile = new ScanVrsProfile() }) + "__QC___", document.Id));

            // The fault names the execution type and the document it was working on.
            Assert.Contains("CSPPImageEnhancementDocumentExecution of document " + document.Id, fault.Message);
            Assert.Contains("There is no cspp service executable at path: " + Path.Combine(_folder, "host.exe"), fault.Message);
        }

        [Fact]
        public void InMemoryPushRunsTheActivityOnTheFolderDataAndGivesItBack()
        {
            SerializedFolderData data;
            var activity = ImageProcessingOfAFolder(out data);

            SerializedFolderData result = null;
            // The result is captured from inside the lambda, because Run returns only the fault.
            Run(service => result = service.PushInMemoryActivityForExecution("T1", "Test", activity, data));

            // The document has no pages, so the image processing has nothing to do.
            Assert.Single(InMemoryData.Deserialize(RepositoryFactory.OpenRepository(Tests.DataLayer.TestRepository.ConfigPath, "Memory", "other"), result).Folder.Documents);
        }

        [Fact]
        public void APushedActivityOfAJobIsAnsweredWhenItsJobNotesCannotBeAdded()
        {
            SerializedFolderData data;
            var activity = ImageProcessingOfAFolder(out data);
            activity.JobId = "J1";
            // Every AddJobNote call throws, and JobId "J1" is what makes the activity try to add
            // notes.
            var jobs = new Fake<IJobServiceForTenant>().On("AddJobNote", a => { throw new FaultException("The job service is not available"); });

            // The activity is done; notes that cannot be added only go to the log.
            Assert.Null(Run(service => service.PushInMemoryActivityForExecution("T1", "Test", activity, data), new Fake<IServerApiFactory>().On("get_JobService", a => jobs.Object)));
            // Notes were attempted even though none could be added.
            Assert.NotEmpty(jobs.CallsOf("AddJobNote"));
        }

        [Fact]
        public void AProjectDownloadThatFailedOnAnIOErrorIsTriedAgainOnTheNextRequest()
        {
            int downloads = 0;
            // downloads counts the calls: the first throws IOException and every later one returns
            // the zip.
            var store = ProjectStore((short)ProjectType.Classification, onlineLearning: false)
                .On("GetProjectFolderZip", a => { if (downloads++ == 0) throw new IOException("The specified network name is no longer available."); return Zip("Classes/a.txt", "class"); });
            var manager = new CaptureProjectServiceManager(store.Object, new Options());

            // The failed first request must not be remembered as a result, so the second request
            // downloads again and finds the class file.
            Assert.Throws<IOException>(() => manager.GetTransformationProject("P1", 0, _tenant));
            var project = manager.GetTransformationProject("P1", 0, _tenant);

            Assert.Equal("class", File.ReadAllText(Path.Combine(project.FolderPath, "Classes", "a.txt")));
        }

        [Fact]
        public void AJobWhoseLockedActivityCannotBeTakenIsSuspended()
        {
            // One locked activity, Classify of job J1, is what the retriever finds when it locks
            // activities.
            var locked = new Agility.Sdk.Model.Activities.LockedActivityCollection();
            locked.Add(new Agility.Sdk.Model.Activities.LockedActivity { JobActivityIdentity = new Agility.Sdk.Model.Activities.JobActivityIdentity { JobId = "J1", ActivityName = "Classify" } });
            // A fault of the service itself, whose code is a standard name, not an error number.
            var activities = new Fake<IActivityServiceForTenant>()
                .On("LockActivities", a => locked)
                .On("TakeActivity", a => { throw new FaultException("The activity was taken by another server"); });
            // jobs records the SuspendJob call that the retriever makes.
            var jobs = new Fake<IJobServiceForTenant>();
            var api = new Fake<IServerApiFactory>().On("get_ActivityService", a => activities.Object).On("get_JobService", a => jobs.Object);
            var options = new Options();
            using (var processor = new ActivityAndTaskProcessor(api.Object, options))
            {
                var factory = new ActivityFactory(api.Object, new Fake<ICaptureProjectServiceManager>().Object, new Fake<IDynamicSpecificKnowledgebaseManager>().Object, options);
                // One retrieval pass locks the activity, fails to take it and suspends its job.
                new TaskRetriever(processor, options, api.Object, factory).SingleTenantRetrieveWork();
            }

            // SuspendJob's second argument is the identity of the job that was suspended.
            Assert.Equal("J1", ((Agility.Sdk.Model.Jobs.JobIdentity)jobs.CallsOf("SuspendJob").Single()[1]).Id);
        }

        [Fact]
        public void ALogonNameOfThisMachineIsALocalAccountWhateverTheCaseOfTheMachineName()
        {
            string machine = Environment.MachineName;
            // If the machine name has no letters, both cases are the same and the case is not
            // really varied.
            string otherCase = machine == machine.ToLowerInvariant() ? machine.ToUpperInvariant() : machine.ToLowerInvariant();

            var user = TenantUserInfo.CreateTenantUserInfo(otherCase + @"\ts-user", new System.Security.SecureString());

            Assert.False(user.IsInDomain);
            // DomainName is reported in the machine's own spelling, not in the case given in the
            // logon name.
            Assert.Equal(machine, user.DomainName);
        }

        [Fact]
        public void RecognitionGoesToAnExtractionWorkerOfThePool()
        {
            // The worker's engine refuses its licence as it starts; here the server finds no
            // installed worker before that.
            Assert.Contains("Cannot get path to ExtractionProcess.exe", Run(service => service.RecognizeDocument("T1", "Test", "en", "D1")).Message);
        }

        [Fact]
        public void ProcessingServiceHostIsToldTheServersProcessToWatch()
        {
            // The file only has to exist; just the command line is built from it, and it is never
            // run here.
            string exe = Path.Combine(_folder, "host.exe");
            File.WriteAllText(exe, string.Empty);

            // The command line ends with the current process id, the process the host is told to
            // watch.
            Assert.EndsWith(" " + Process.GetCurrentProcess().Id, new ProcessingSlot(exe).Arguments);
        }

        [Fact]
        public void ServerSettingsGiveTheDataLayerConfigurationAndTheServerTimings()
        {
            const string settings =
                "<?xml version='1.0'?><CEBPM_Settings>" +
                "<Common_Settings><DataLayerConfiguration RepositoryDBConnectionString='Server=db;Database=dl' RepositoryBlobStorageContainerName='docs' /></Common_Settings>" +
                "<CPUServer_Settings><CPUServerCommon ProjectsCacheTimeToLive='7' TasksPollingTimeout='30' />" +
                "<CPUServerDataLayerHibernateSettings><Hibernate Connection='{DATALAYER_CONNECTION_STRING}' Dialect='{DB_DIALECT}' /></CPUServerDataLayerHibernateSettings>" +
                "</CPUServer_Settings></CEBPM_Settings>";

            var parser = new ServerSettingsParser(settings);

            // Both timing values come from the CPUServerCommon attributes.
            Assert.Equal(7, parser.ProjectsCacheTimeToLive);
            Assert.Equal(30, parser.TasksPollingTimeout);
            var repository = System.Xml.Linq.XDocument.Parse(parser.DataLayerConfig).Descendants("Repository").Single();
            Assert.Equal("Server=db;Database=dl", (string)repository.Element("Hibernate").Attribute("Connection"));
            // The {DB_DIALECT} placeholder becomes the SQL Server 2008 dialect,
            // {DATALAYER_CONNECTION_STRING} becomes the connection string, and the container name
            // moves to a BlobStorage element.
            Assert.Equal("NHibernate.Dialect.MsSql2008Dialect", (string)repository.Element("Hibernate").Attribute("Dialect"));
            Assert.Equal("docs", (string)repository.Element("BlobStorage").Attribute("ContainerName"));
        }

        [Fact]
        public void TheTenantsDocumentRepositoryIsConfiguredFromTheServerSettings()
        {
            const string settings =
                "<CEBPM_Settings><Common_Settings><DataLayerConfiguration RepositoryDBConnectionString='Server=db;Database=dl' /></Common_Settings>" +
                "<CPUServer_Settings><CPUServerDataLayerHibernateSettings><hibernate-configuration xmlns='urn:nhibernate-configuration-2.2'><session-factory>" +
                "<property name='connection.connection_string'>{DATALAYER_CONNECTION_STRING}</property><property name='dialect'>{DB_DIALECT}</property>" +
                "<property name='default_schema'>dbo</property><property name='hbm2ddl.keywords'>none</property></session-factory></hibernate-configuration></CPUServerDataLayerHibernateSettings></CPUServer_Settings></CEBPM_Settings>";
            // These settings use the hibernate-configuration form of the data layer section, with
            // its placeholders in property elements.
            DalsaTix.Common.Caching.ServerSettingsCache.AddItem(new DalsaTix.Core.Model.Server.ServerSettings { CaptureSettings = settings });
            try
            {
                using (var scope = new TenantSpecificScope(_tenant))
                {
                    // Inside the tenant scope, the settings parsed from the cache give a
                    // configured data layer repository.
                    Assert.NotNull(ServerSettingsRetriever.GetTenantSettings(scope).DataLayerRepository);
                }
            }
            finally
            {
                DalsaTix.Common.Caching.ServerSettingsCache.RemoveItem();
            }
        }

        [Fact]
        public void AnInMemoryRepositoryOpensTheFolderItIsGiven()
        {
            var source = Tests.DataLayer.TestRepository.Open();
            var folder = source.CreateRootFolder();
            folder.CreateDocument();
            folder.Commit();
            // As the workflow server sends the folder over WCF.
            var data = (SerializedFolderData)new DataContractSerializer(typeof(SerializedFolderData)).ReadObject(System.Xml.XmlReader.Create(new StringReader(
                "<SerializedFolderData xmlns='http://schemas.datacontract.org/2004/07/Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext'>" +
                "<BinaryObjects /><FolderData>" + Convert.ToBase64String(source.Export(folder).Data) + "</FolderData></SerializedFolderData>")));

            // The repository is built from the deserialized folder data and finds the folder under
            // its original id.
            using (var repository = new InMemoryRepository(data))
            {
                Assert.Equal(folder.Id, repository.GetFolderById(folder.Id).Id);
            }
        }

        [Fact]
        public void TimedTasksRunWhenDueAndAFailingOneDoesNotStopTheOthers()
        {
            // The dispatcher is a process-wide singleton, so the action names carry a prefix and
            // the finally block unschedules all three.
            var dispatcher = Singleton<TimedTasksDispatcher>.Instance;
            int due = 0, later = 0;
            // The failing action is scheduled first, and the due action must still run in the same
            // tick.
            dispatcher.ScheduleAction("042-failing", () => { throw new InvalidOperationException("broken"); }, TimeSpan.Zero);
            dispatcher.ScheduleAction("042-due", () => due++, TimeSpan.Zero);
            dispatcher.ScheduleAction("042-later", () => later++, TimeSpan.FromHours(1));
            try
            {
                dispatcher.Tick();
                // Unscheduling before the second tick keeps due at 1. The later action's one-hour
                // delay is never reached, so later stays at 0.
                dispatcher.UnscheduleAction("042-due");
                dispatcher.Tick();
            }
            finally
            {
                dispatcher.UnscheduleAction("042-failing");
                dispatcher.UnscheduleAction("042-due");
                dispatcher.UnscheduleAction("042-later");
            }

            Assert.Equal(1, due);
            Assert.Equal(0, later);
        }

        /// <summary>
        /// Calls the external service of a started server and gives the fault it answers (none
        /// when the call succeeds).
        /// </summary>
        private FaultException Run(Action<ExternalWCFService> call, Fake<IServerApiFactory> api = null)
        {
            // The processing executable path is host.exe in this fact's folder, which exists only
            // if a fact writes it.
            var options = new Options { ProcessingExe = Path.Combine(_folder, "host.exe") };
            api = api ?? new Fake<IServerApiFactory>();
            using (var processor = new ActivityAndTaskProcessor(api.Object, options))
            {
                // The dispatcher is started before the call so that pushed work is executed and
                // not just queued.
                processor.StartDispatcher();
                var factory = new ActivityFactory(api.Object, new Fake<ICaptureProjectServiceManager>().Object, new Fake<IDynamicSpecificKnowledgebaseManager>().Object, options);
                try
                {
                    call(new ExternalWCFService(processor, factory, 60000));
                    return null;
                }
                catch (FaultException fault)
                {
                    return fault;
                }
            }
        }

        /// <summary>
        /// The image processing of a folder with one document, with the folder data as 025 sends
        /// it (WCF sets these members from the message).
        /// </summary>
        private static DalsaTix.Core.Model.Activities.JobActivity ImageProcessingOfAFolder(out SerializedFolderData data)
        {
            // This is an in-memory repository named "test", separate from the "other" one the
            // result is read back into.
            var repository = RepositoryFactory.OpenRepository(Tests.DataLayer.TestRepository.ConfigPath, "Memory", "test");
            var folder = repository.CreateRootFolder();
            folder.CreateDocument();
            folder.Commit();
            data = new SerializedFolderData();
            typeof(SerializedFolderData).GetProperty("FolderData").SetValue(data, repository.Export(folder).Data);
            // BinaryObjects is an empty dictionary because the document has no pages.
            typeof(SerializedFolderData).GetProperty("BinaryObjects").SetValue(data, new Dictionary<string, SerializedBinaryData>());
            var activity = new DalsaTix.Core.Model.Activities.JobActivity
            {
                SettingsXml = "<RuntimeActions><RuntimeAction><ActionType>ImageProcessingCapture</ActionType><Name>IP</Name></RuntimeAction></RuntimeActions>"
            };
            // Input variable F is of type Folder and holds the folder's id, which is how the
            // activity finds the folder in the data.
            activity.InputOutputVariables.InputVariables.Add(new DalsaTix.Core.Model.Variables.Variable { Identity = { Id = "F" }, VariableType = VariableType.Folder, Value = folder.Id });
            return activity;
        }

        private class ProcessingSlot : ProcessingServiceProcess
        {
            public ProcessingSlot(string exe) : base(7, exe)
            {
            }

            /// <summary>
            /// This exposes the arguments that the base class builds for the processing host's
            /// process.
            /// </summary>
            public string Arguments => CreateProcessInformation().CommandLineArguments;
        }

        /// <summary>
        /// The store answers with project P1 at version 3, with the given type and online learning
        /// flag, online learning folder "OLF" and configuration set "&lt;set/&gt;". Its folder zip
        /// holds Classes/a.txt and its training sets Sets/t.txt.
        /// </summary>
        private static Fake<ICaptureProjectServiceForTenant> ProjectStore(short projectType, bool onlineLearning)
        {
            return new Fake<ICaptureProjectServiceForTenant>()
                .On("GetProject", a => new ProjectDefinition
                {
                    Info = new ProjectInfo { Identity = new ProjectIdentity { Id = "P1", Version = 3 }, ProjectType = projectType, IsOnlineLearningEnabled = onlineLearning, OnlineLearningFolderId = "OLF", ConfigurationSet = "<set/>" },
                    ProjectFile = new byte[] { 7, 7 }
                })
                .On("GetProjectFolderZip", a => Zip("Classes/a.txt", "class"))
                .On("GetTrainingSets", a => Zip("Sets/t.txt", "training"));
        }

        /// <summary>
        /// The stream is rewound to 0 so the reader starts at the first entry. It is left open for
        /// the caller to own.
        /// </summary>
        private static Stream Zip(string entry, string text)
        {
            var stream = new MemoryStream();
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry(entry, text);
                zip.Save(stream);
            }

            stream.Position = 0;
            return stream;
        }

        /// <summary>The host's settings, as its configuration would give them.</summary>
        private class Options : CPUServerOptions
        {
            /// <summary>
            /// A one-second polling timeout keeps the dispatcher responsive within a test.
            /// </summary>
            public override int PollingTimeout => 1000;
            public override int CacheDiskTimeToLive => 1;
            public override string PoolName => "Test";
            public override bool OnlineLearningExecutionEnabled => false;
            public override int ReservedSlotsNumber => 0;
            /// <summary>
            /// With one processing slot and none reserved, all image processing goes to a single
            /// slot.
            /// </summary>
            public override int MaxProcessingSlotsNumber => 1;
            public override int ResourcesCleanupIntervalMin => 60;
            public override string BaseDataDirectory => Path.GetTempPath();
            public override bool SynchronousCallsEnabled => true;
            public override int SystemTasksToTake => 1;
            public override int WaitForNewSystemTasksSec => 1;
            public override bool TraceDocumentTypes => false;
            public override ActivityProcessingOrder TransformationServerActivityOrder => ActivityProcessingOrder.ActivityPriority;
            public override SandboxType SandboxType => SandboxType.OneUser;
            public override bool WaitForDebugger => false;
            public override bool SynchronousOnlyProcessing => false;
            public override string ExternalServiceEndpointUrl => null;
            public override string ExternalServiceMexEndpointUrl => null;
            /// <summary>
            /// ProcessingExe is settable so that Run can point the pool at this fact's folder; it
            /// stays null otherwise.
            /// </summary>
            public string ProcessingExe { get; set; }
            public override string ProcessingProcessExePath => ProcessingExe;
            public override void UpdateServerScopeSettings(ServerScopeSettings settings) { }
        }
    }
}
