using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Text;
using System.Transactions;
using System.Xml.Linq;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.SpaPackages;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using Newtonsoft.Json;
using Tests.Common;
using Xunit;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using AssetService = DalsaTix.Core.Services.AssetService;
using CoreAssetIdentity = DalsaTix.Core.Model.Assets.AssetIdentity;
using DocumentFileOptions = DalsaTix.Core.Model.Capture.DocumentFileOptions;
using ICoreAssetService = DalsaTix.Core.Model.Interfaces.Services.IAssetService;
using ICoreStreamingService = DalsaTix.Core.Model.Interfaces.Services.IStreamingService;
using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;
using IRepository = Galtarix.CEBPM.DataLayer.Api.IRepository;
using RepositoryCache = Galtarix.CEBPM.DataLayer.RepositoryCache;

namespace Tests.CoreServices
{
    /// <summary>
    /// The streamed transfers as a client of the SDK's streaming services (002) makes them: each SDK service hosted over
    /// WCF (as the web host's basicHttpBinding hosts it), the core streaming service (007) hosted as 019's Web.config hosts
    /// it, at the address and on the streamed binding of tests/App.config's CoreStreamingServiceEndpoint, through which the SDK's calls reach it,
    /// and the core services behind it on 017's repositories over <see cref="JobLifecycleTests.Store"/>. Sessions pass
    /// 025's real check: the system user's session, and an unknown one that the session store does not hold.
    /// </summary>
    [Collection("Repositories")]
    public sealed class StreamingServiceTests : IDisposable
    {
        private const string SdkAddress = "http://localhost:18493/sdk/";
        private const string SystemSession = "5A0B1C2D3E4F40516273849506A7B8C9";
        private const string Unknown = "0F0E0D0C0B0A49887766554433221100";
        private const string DefaultCategory = "201F370CA5164F76ADDD8EEEFF666AF7";

        /// <summary>The server's capture settings: reporting off, the documents database (its blob store) at a port of this machine, whose commands the recording database answers.</summary>
        private const string CaptureSettings = "<CEBPM_Settings><Common_Settings><DataLayerConfiguration RepositoryDBConnectionString=\"Data Source=127.0.0.1,1;Connect Timeout=2;Integrated Security=false;User ID=x;Password=y\" />"
            + "<ReportingSettings><Disabled>true</Disabled></ReportingSettings></Common_Settings></CEBPM_Settings>";

        private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n");
        private static readonly byte[] Picture = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3, 4, 5 };

        private readonly List<ServiceHost> hosts = new List<ServiceHost>();
        private readonly Fake<IUserRepository> users;
        private Uri core;
        private JobLifecycleTests.Store store = PackageExportImportTests.EmptyStore();

        public StreamingServiceTests()
        {
            DependencyInjector.Uninitialize();
            this.users = Repositories.Register<IUserRepository>().On("ValidateSession", a => new[] { PackageExportImportTests.Session, SystemSession }.Contains(((SessionSummary)a[0]).SessionId)
                ? new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = PackageExportImportTests.SystemUser } : new Session());
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = SystemSession, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975", CaptureSettings = CaptureSettings });
            this.HostCore();
            this.Host(typeof(Agility.Sdk.Services.StreamingService), typeof(IStreamingService), new Uri(SdkAddress + "StreamingService.svc"), Buffered());
            this.Host(typeof(Agility.Sdk.Services.PackageStreamingService), typeof(IPackageStreamingService), new Uri(SdkAddress + "PackageStreamingService.svc"), Buffered());
        }

        public void Dispose()
        {
            this.hosts.ForEach(h => h.Abort());
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void APackageOfTwoProcessesIsExportedAsAStreamImportedBackAndItsInformationRead()
        {
            byte[] package = this.Exported();
            this.store = PackageExportImportTests.EmptyStore();
            SpaPackageImportResult imported = null;
            SpaPackageInfo read = null;
            this.Run(() =>
            {
                imported = this.Sdk((IPackageStreamingService s) => s.ImportPackageFromStream(new MemoryStream(package)), "PackageImportOptions", JsonConvert.SerializeObject(new SpaPackageImportOptions3()));
                read = this.Sdk((IStreamingService s) => s.GetPackageInfo(new MemoryStream(package)));
            });

            Assert.Equal(new[] { "Flow", "Branch" }, this.store["BUSINESS_PROCESS"].Select(r => (string)r["PROCESS_NAME"]));
            Assert.All(imported.Processes, p => Assert.Null(p.Error));
            Assert.Contains("<Name>Pkg</Name>", read.PackageInfoXml);
        }

        [Fact]
        public void AnImportInAnUnknownSessionIsRefusedBeforeAnythingIsWritten()
        {
            byte[] package = this.Exported();
            this.store = PackageExportImportTests.EmptyStore();

            this.Run(() => Assert.ThrowsAny<FaultException>(() => this.Sdk((IPackageStreamingService s) => s.ImportPackageFromStream(new MemoryStream(package)), "PackageImportOptions", "{}", "SessionId", Unknown)));

            Assert.Contains(this.users.CallsOf("ValidateSession"), a => ((SessionSummary)a[0]).SessionId == Unknown);
            Assert.Empty(this.store["BUSINESS_PROCESS"]);
        }

        /// <summary>007's package comparison reads a package through the core streaming service.</summary>
        [Fact]
        public void ThePackageComparisonReadsAPackageAndADamagedOneIsRefused()
        {
            byte[] package = this.Exported();
            DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary summary = null;
            this.Run(() =>
            {
                summary = new DalsaTix.Core.Services.PackageService().GetPackageData(PackageExportImportTests.Session, package);
                Assert.ThrowsAny<FaultException>(() => new DalsaTix.Core.Services.PackageService().GetPackageData(PackageExportImportTests.Session, package.Take(package.Length - 30).ToArray()));
            });

            Assert.Equal(new[] { "Flow", "Branch" }, summary.Processes.Select(p => p.LeftItem.Name));
        }

        /// <summary>The asset's row, which holds its data on the server's default storage (SQL Server), kept by the store as SQL Server keeps it.</summary>
        [Fact]
        public void AnAssetIsAdded()
        {
            var asset = new Asset { Identity = new AssetIdentity { Name = "logo.png", AssetType = (short)AssetType.Image }, Category = new CategoryIdentity { Id = DefaultCategory } };
            this.store = new JobLifecycleTests.Store("CUSTOMER_ASSET", "BlobStorage");
            AssetIdentity added = null;

            // A new asset's identity asks the core's asset service for the id of an asset of its name (none yet).
            this.Run(() =>
            {
                using (new CoreServiceListener().Host<ICoreAssetService>("AssetService").On("GetAssetIdentity", a => new AssetService().GetAssetIdentity((string)a[0], (CoreAssetIdentity)a[1])))
                {
                    added = this.Sdk((IStreamingService s) => s.AddAsset(new MemoryStream(Picture)), "asset", JsonConvert.SerializeObject(asset), "overwriteAsset", "false");
                }
            }, false);

            Assert.Equal("logo.png " + DefaultCategory, this.store["CUSTOMER_ASSET"].Single()["NAME"] + " " + BinaryConverter.ConvertByteToString((byte[])this.store["CUSTOMER_ASSET"].Single()["CATEGORY_ID"]));
            Assert.Equal(added.Id + " " + Convert.ToBase64String(Picture), BinaryConverter.ConvertByteToString((byte[])this.store["CUSTOMER_ASSET"].Single()["UNIQUE_ID"]) + " " + Convert.ToBase64String((byte[])this.store["CUSTOMER_ASSET"].Single()["ASSET_DATA"]));
        }

        /// <summary>The binary goes through the SDK's capture streaming service to the core's chunk storage of the document services (in memory here) and is read back.</summary>
        [Fact]
        public void ACaptureBinaryIsUploadedAndReadBack()
        {
            this.Host(typeof(Agility.Sdk.Services.CaptureStreamingService), typeof(ICaptureStreamingService), new Uri(SdkAddress + "CaptureStreamingService.svc"), Buffered());
            byte[] read = null;
            this.Capture(repository =>
            {
                string id = this.Sdk((ICaptureStreamingService s) => s.UploadCaptureBinaryData(new MemoryStream(Picture)), "MimeType", "image/png");
                read = Read(this.Sdk((ICaptureStreamingService s) => s.GetCaptureBinaryDataStream(id)));
            });

            // A download that fails is answered with the text of its error, shown if it differs.
            Assert.True(Picture.SequenceEqual(read), Encoding.UTF8.GetString(read));
        }

        /// <summary>A document imported from a PDF, stored in the document services' repository, is read as a PDF as 025's release asks the core streaming service for it.</summary>
        [Fact]
        public void ADocumentsFileStreamIsReadAsTheReleaseAsksForIt()
        {
            byte[] pdf = null;
            this.Capture(repository =>
            {
                var folder = repository.CreateRootFolder();
                IDocument stored = folder.CreateDocument();
                stored.SourceFile = repository.BinaryStorage.Store(new MemoryStream(Pdf), "application/pdf");
                folder.Commit();
                string document = stored.Id;
                using (var factory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    var options = new DocumentFileOptions { FileType = ExportImageType.PDF.ToString(), IncludeAnnotations = IncludeAnnotationOption.None };
                    pdf = Read(factory.CreateChannel().GetDocumentFileStream(GlobalSettings.SystemSessionId, document, options));
                }
            });

            Assert.Equal(Pdf, pdf);
        }

        [Fact]
        public void AResourcesProfilePictureIsStoredAndRead()
        {
            this.store = new JobLifecycleTests.Store("AW_RESOURCE");
            this.store["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(PackageExportImportTests.SystemUser), ["RESOURCE_NAME"] = "System" });
            var profile = new ResourceProfile { DisplayName = "System", ProfilePictureName = "me.png", WorkingCategory = new CategoryIdentity { Id = DefaultCategory } };
            byte[] read = null;
            this.Run(() =>
            {
                this.Sdk((IStreamingService s) => { s.UpdateResourceProfile(new MemoryStream(Picture)); return 0; }, "profile", JsonConvert.SerializeObject(profile));
                using (var factory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    read = Read(factory.CreateChannel().GetResourceProfilePicture(PackageExportImportTests.Session, PackageExportImportTests.SystemUser));
                }
            }, false);

            Assert.Equal(Picture, read);
            Assert.Equal("me.png", this.store["AW_RESOURCE"].Single()["PROFILE_PICTURE_FILENAME"]);
        }

        /// <summary>The package of both processes, released in a store of its own and exported through the SDK's package streaming service.</summary>
        private byte[] Exported()
        {
            byte[] package = null;
            this.Run(() =>
            {
                PackageExportImportTests.ReleaseBoth();
                var info = new SpaPackageExportInfo { Id = PackageExportImportTests.PackageId, Name = "Pkg", Version = 1 };
                package = Read(this.Sdk((IPackageStreamingService s) => s.ExportPackageToStream(), "PackageExportInfo", JsonConvert.SerializeObject(info)));
            });

            return package;
        }

        /// <summary>A call of an SDK streaming service as its client makes it: the session (and the headers given, name and value) in the request's HTTP headers.</summary>
        private T Sdk<TService, T>(Func<TService, T> call, params string[] headers)
        {
            string name = typeof(TService).Name.Substring(1);

            // Mono's listener can lose a request sent on a connection right after a streamed (chunked) one, and closes
            // that connection 15 s later unanswered: the SDK's calls to the core service go on connections of their own.
            ServicePointManager.FindServicePoint(this.core).CloseConnectionGroup(string.Empty);
            using (var factory = new ChannelFactory<TService>(Buffered(), SdkAddress + name + ".svc"))
            {
                TService channel = factory.CreateChannel();
                using (new OperationContextScope((IContextChannel)channel))
                {
                    var http = new HttpRequestMessageProperty();
                    http.Headers["SessionId"] = PackageExportImportTests.Session;
                    for (int i = 0; i < headers.Length; i += 2)
                    {
                        http.Headers[headers[i]] = headers[i + 1];
                    }

                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = http;
                    return call(channel);
                }
            }
        }

        /// <summary>
        /// The core streaming service as 019's Web.config hosts it (the service of its .svc route, on the binding of the
        /// service's endpoint), at the address of the tests' CoreStreamingServiceEndpoint on that binding as the client names it.
        /// </summary>
        private void HostCore()
        {
            XDocument web = XDocument.Load(Path.Combine(ProgramRunner.Root, "019_DalsaTixWeb", "web", "Web.config"));
            string name = web.Descendants("add").Single(a => (string)a.Attribute("relativeAddress") == "Services/Core/StreamingService.svc").Attribute("service").Value;
            XElement endpoint = web.Descendants("service").Single(s => (string)s.Attribute("name") == name).Element("endpoint");
            var client = ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Name == "CoreStreamingServiceEndpoint");
            Assert.Equal(endpoint.Attribute("bindingConfiguration").Value, client.BindingConfiguration);
            this.core = client.Address;
            this.Host(typeof(AssetService).Assembly.GetType(name, true), typeof(ICoreStreamingService), client.Address, new BasicHttpBinding(client.BindingConfiguration));
        }

        private void Host(Type service, Type contract, Uri address, Binding binding)
        {
            var host = new ServiceHost(service, address);
            host.AddServiceEndpoint(contract, binding, string.Empty);
            // Mono's WCF leaves the opening thread a transaction of its own as the ambient one (a TransactionScope it never
            // disposes, as in 042's processing service tests); the thread keeps its own.
            var ambient = Transaction.Current;
            host.Open();
            Transaction.Current = ambient;
            this.hosts.Add(host);
        }

        private static BasicHttpBinding Buffered() => new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };

        private static byte[] Read(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Runs the action with the document services' configuration (in the output folder, where 025 reads it) of a repository
        /// in memory, which the action is given as the document services open it.
        /// </summary>
        private void Capture(Action<IRepository> action)
        {
            string deployment = "streaming-" + Guid.NewGuid().ToString("N");
            string dataLayer = "<?xml version=\"1.0\"?><configuration><configSections><section name=\"DataLayer\" type=\"Galtarix.CEBPM.DataLayer.Configuration.DataLayerConfiguration, Enterprise\" />"
                + "</configSections><DataLayer><Repositories><Repository Id=\"Memory\" InMemory=\"true\" /></Repositories></DataLayer></configuration>";
            string file = FileAccessor.GetOutputFolder + "Web.Config";
            Directory.CreateDirectory(FileAccessor.GetOutputFolder);
            File.WriteAllText(file, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"DeploymentType\" value=\"" + deployment + "\" />"
                + "<add key=\"DocumentServerConnection\" value=\"" + System.Security.SecurityElement.Escape(dataLayer) + "\" /></appSettings></configuration>");
            try
            {
                this.Run(() =>
                {
                    CaptureDsUtility.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(PackageExportImportTests.Session, new CommonInfo(), null, true)).Dispose();
                    action(RepositoryCache.OpenConfiguredRepository("-" + deployment, Environment.MachineName));
                }, false);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Runs the action on 017's repositories over the store (and what PackageExportImportTests answers), with the core's server service at hand.</summary>
        private void Run(Action action, bool processes = true)
        {
            using (processes ? PackageExportImportTests.ServerService() : null)
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : PackageExportImportTests.Answer(c), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                action();
            }
        }
    }
}
