/*
 * Runs one server process from start-up to exit. StartServer checks the configuration and that no
 * other copy is running, clears leftover child processes and local files, then starts a background
 * polling thread. That thread waits for the database, initializes licensing, the task dispatcher
 * and, optionally, an external WCF endpoint, and then keeps pulling work while the server is not
 * offline. The service-control calls (pause, continue, stop, shutdown, custom command) switch an
 * offline flag and unregister or re-register the endpoint; the stopping ones end in Finish, which
 * signals the polling thread to stop and tears down shared singletons and child processes. Two
 * manual-reset events link the polling thread to the rest of the class: one wakes it to fetch more
 * work and the other ends it. Every control call returns early until StartServer has created the
 * polling thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using Agility.Sdk.Model.Capture;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Interfaces.Services;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.CEBPMServer;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.CPUServer.Core.Settings;
using Galtarix.CEBPM.CPUServer.Core.WCFService;
using ProcessPools = Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core
{
    /// <summary>
    /// An instance counts as started from StartServer until Finish clears the polling thread.
    /// Dispose releases the events, the service host and the API factory given to the constructor,
    /// so the caller must not use that factory afterwards.
    /// </summary>
    public class ServerInstance : IDisposable
    {
        private readonly CPUServerOptions _options;
        private readonly IServerApiFactory _apiFactory;
        private readonly CaptureProjectServiceManager _projectManager;
        private readonly DynamicSpecificKnowledgebaseManager _dskbManager;
        /// <summary>
        /// Wakes the polling loop to fetch work, as index 1 of its wait array. It starts unset and
        /// is set by the processor's CanTakeActivity event, by ContinueServer, and by the loop
        /// itself when MultipleTenantRetrieveWork returns false.
        /// </summary>
        private readonly ManualResetEvent _canTakeActivityEvent = new ManualResetEvent(false);
        private readonly ActivityAndTaskProcessor _activityProcessor;
        private readonly ActivityFactory _activityFactory;
        private readonly TaskRetriever _taskRetriever;

        /// <summary>
        /// Index 0 in both wait arrays, so setting it (done only in Finish) ends the polling loop
        /// and aborts WaitForConnection. StartServer resets it so that a restarted instance polls
        /// again.
        /// </summary>
        private readonly ManualResetEvent _stopPollingEvent = new ManualResetEvent(false);
        /// <summary>
        /// Stays empty unless StartWCFService resolves an address; while it is empty, register and
        /// unregister only log and make no service call.
        /// </summary>
        private string _externalServiceUrl = string.Empty;
        /// <summary>
        /// Interval at which the timed dispatcher re-registers the WCF endpoint, both after
        /// start-up and after ContinueServer.
        /// </summary>
        private readonly TimeSpan _registrationInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Name of the handle opened in StartServer and exposed as ExternalStopServerEvent; the
        /// Global\ prefix places a named Windows kernel object in the namespace shared by all
        /// sessions.
        /// </summary>
        public const string ExternalStopRequestName = @"Global\GALTARIX_CPUSERVER_STOP_REQUEST";

        private const int PollingTimeout = 1500;

        /// <summary>
        /// Keys for the timed dispatcher; the same name schedules and unschedules an action, so a
        /// key must stay identical between the two calls.
        /// </summary>
        private const string CleanupProjectCacheActionName = "Clean up project cache data";
        private const string WcfReRegistrationActionName = "WCF re-registration";
        private const string DisposeProcessedActivities = "Dispose processed activities";
        /// <summary>
        /// Used both as the pause between database connection attempts and as the pause between
        /// running-instance checks, in milliseconds.
        /// </summary>
        private const int ConnectRetryTimeoutMs = 10000;
        private static readonly Logger Logger = Logger.GetAssemblyLogger<ServerInstance>();
        private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();

        /// <summary>
        /// Emptied at each start by DeleteGeneratedAssemblies; Concat only appends the relative
        /// folder to the common application data path, which is why that folder begins with a
        /// backslash.
        /// </summary>
        private static readonly string GeneratedAssemblyDirectory =
            string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                          @"\Galtarix\TaldeRo\Generated Assemblies\Process Assemblies");

        /// <summary>
        /// Created only when synchronous calls are enabled and stays null otherwise, which
        /// CloseWCFService checks before closing.
        /// </summary>
        private ServiceHost _externalWcfServiceHost;
        private EventWaitHandle _externalServerStopSignal;

        private bool _disposed;
        private Thread _pollingThread;

        /// <summary>
        /// Never null once StartServer has run, because a missing callback is replaced with a
        /// no-op; it is called with a number of milliseconds before slow steps.
        /// </summary>
        private Action<int> _requestMoreTimeOperation;

        /// <summary>
        /// May be null. When start-up initialization fails, the polling thread calls it with 1064
        /// if it was given, and otherwise ends the process with exit code 1.
        /// </summary>
        private Action<int> _stopServiceAction;
        /// <summary>
        /// True while paused or stopping; the polling loop skips fetching work while it is set but
        /// still ticks the timed dispatcher each time it wakes.
        /// </summary>
        private bool _offline;

        /// <summary>
        /// Builds the project and knowledge-base managers, the activity factory and processor, and
        /// the task retriever in dependency order, since each later object takes earlier ones;
        /// nothing is started here.
        /// </summary>
        public ServerInstance(IServerApiFactory factory, CPUServerOptions options)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // The handler is attached before any other step, so a crash in any later step is still
            // written to crash_report.txt and the log.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            Logger.OverrideDefaultExceptionHandler(_ => false);

            Logger.LogInfo("Repository lock identifier for current CPU Server instance: {0}",
                           CPUServerOptions.ThisInstanceOfTs);

            _apiFactory = factory;

            _options = options;

            _projectManager = new CaptureProjectServiceManager(factory.CaptureProjectService, options);
            _dskbManager = new DynamicSpecificKnowledgebaseManager();

            _activityFactory = new ActivityFactory(factory, _projectManager, _dskbManager, options);
            _activityProcessor = new ActivityAndTaskProcessor(_apiFactory, options);

            // In synchronous-only mode the polling loop never fetches work, so the processor is
            // not wired to wake it.
            if (!options.SynchronousOnlyProcessing)
            {
                _activityProcessor.CanTakeActivity += PollingRequired;
                _activityProcessor.SubscribeDispatcher();
            }

            _taskRetriever = new TaskRetriever(_activityProcessor, _options, _apiFactory, _activityFactory);
        }

        /// <summary>
        /// Returns null until StartServer creates the handle.
        /// </summary>
        public EventWaitHandle ExternalStopServerEvent
        {
            get { return _externalServerStopSignal; }
        }

        public void StartServer(string[] args)
        {
            StartServer(args, null, null);
        }

        /// <summary>
        /// The checks that can throw run before any process is killed or any directory is emptied.
        /// The polling thread starts last, and starting it is what makes IsStarted true.
        /// </summary>
        public void StartServer(string[] args, Action<int> requestMoreTimeOperation, Action<int> stopServiceAction)
        {
            // Replacing a null callback with a no-op lets the rest of the class call it without
            // null checks.
            _requestMoreTimeOperation = requestMoreTimeOperation ?? (_ => { });

            // Enough time to prevent possible exiting due to timeout if service can not to be started
            _requestMoreTimeOperation(2 * 60 * 1000);

            _stopServiceAction = stopServiceAction;

            DependencyInjector.Initialize();

            // IsStarted looks only at the polling thread, so a second StartServer before Finish
            // throws here.
            if (IsStarted())
            {
                throw new InvalidOperationException("Server's already started");
            }

            if (_options.WaitForDebugger)
            {
                Logger.LogInfo("Should wait for debugger.");
                WaitForAttachedDebugger();
            }

            // Runs before anything is killed or deleted, so a second copy of the server fails here
            // without touching the first copy's processes or files.
            CheckForAnotherRunningInstance();

            // Logs and throws InvalidOperationException when a required connection setting is
            // blank.
            CheckDbConnectionStrings();

            // Created before the polling thread starts, because WaitForConnection puts this handle
            // in its wait array and returns false when it is signaled.
            _externalServerStopSignal = Utilities.CreateSynchronizationMutex(ExternalStopRequestName,
                                                                             ConfigSettings.IsAzure());

            // must kill all extraction processes
            ProcessKiller.KillBackgroundProcesses(ProcessPools.TransformationProcess.ExtractionProcessName);
            // Child processes left from an earlier run are killed and then waited for before the
            // local data directory and the generated assemblies are emptied below.
            ProcessKiller.KillBackgroundProcesses("Galtarix.CEBPM.ProcessingService.Host");

            // waiting for processes to die
            ProcessKiller.WaitForBackgroundProcessesToDie("Galtarix.CEBPM.ProcessingService.Host", 5);
            ProcessKiller.WaitForBackgroundProcessesToDie(ProcessPools.TransformationProcess.ExtractionProcessName, 5);

            EmptyLocalStorage();

            DeleteGeneratedAssemblies();

            Logger.LogInfo("Using Tenant configuration type {0}.", _options.SandboxType);

            // Both singletons get the base data directory that was just emptied; Dispose
            // uninitializes the same pair.
            using (new PerformanceExecutor("Script security: Initialize"))
            {
                Singleton<TenantFileSystem>.Instance.Initialize(_options.BaseDataDirectory);

                Singleton<SandboxFactory>.Instance.Init(_options.BaseDataDirectory, _options.SandboxType);
            }

            // Resetting the stop event lets an instance stopped by Finish poll again, and clearing
            // the offline flag lets the new loop fetch work.
            _stopPollingEvent.Reset();
            _offline = false;

            // A background thread does not keep the process alive. All waiting for the database
            // happens on this thread, so StartServer returns without waiting for a connection.
            _pollingThread = new Thread(TaldeRoPolling) { IsBackground = true };
            _pollingThread.Start();
        }

        private static void WaitForAttachedDebugger()
        {
#pragma warning disable 0168
            for (int i = 0; i < 20; i++)
            {
                Thread.Sleep(1000);
                try
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Ignore any failure.
                }
            }
#pragma warning restore 0168
        }

        /// <summary>
        /// Marks the instance offline and removes the periodic re-registration before
        /// unregistering, so a later tick does not register the endpoint again. The polling thread
        /// keeps running; it only stops fetching new work.
        /// </summary>
        private void GoOffline()
        {
            _offline = true;
            {
                Singleton<TimedTasksDispatcher>.Instance.UnscheduleAction(WcfReRegistrationActionName);

                if (_options.SynchronousCallsEnabled)
                {
                    UnregisterTransformationServerInstance(_externalServiceUrl);
                }
            }
        }

        /// <summary>
        /// Only command 186 is handled; any other value just logs a warning. Command 186 takes the
        /// server offline at once. The rest runs on a thread-pool thread so the caller returns
        /// immediately: it drains work, shuts down and ends the process with code 0.
        /// </summary>
        public void CustomCommand(int command)
        {
            Logger.LogInfo("ServerInstance.CustomCommand called with {0}.", command);

            if (!IsStarted())
            {
                return;
            }

            if (command != 186)
            {
                Logger.LogWarning("CustomCommand {0} not supported!", command);
                return;
            }

            GoOffline();

            ThreadPool.QueueUserWorkItem(_ =>
            {
                // Idle processes are quit only after the processor reports idle (the call passes
                // -1), and the timed dispatcher ticks once more before Finish removes all
                // schedules.
                _activityProcessor.WaitUntilIdle(-1);
                _activityProcessor.QuitAllIdleProcesses();
                Singleton<TimedTasksDispatcher>.Instance.Tick();

                // waiting for processes to die
                ProcessKiller.WaitForBackgroundProcessesToDie("Galtarix.CEBPM.ProcessingService.Host", 5);
                ProcessKiller.WaitForBackgroundProcessesToDie(ProcessPools.TransformationProcess.ExtractionProcessName, 5);
                // Finish runs before Dispose because it still uses the activity processor and the
                // stop event, which Dispose releases.
                Finish();
                Dispose();

                Logger.LogInfo("Server exiting.");
                Environment.Exit(0);
            });
        }

        /// <summary>
        /// Pausing only takes the server offline. Running work continues, and the polling thread
        /// stays alive so that ContinueServer can resume fetching.
        /// </summary>
        public void PauseServer()
        {
            Logger.LogInfo("ServerInstance.PauseServer called.");

            if (!IsStarted())
            {
                return;
            }
            GoOffline();
        }

        /// <summary>
        /// Undoes GoOffline. It registers the endpoint again right away, restarts the ten-minute
        /// re-registration, and sets the wake event so the polling loop fetches work without
        /// waiting for the processor to signal.
        /// </summary>
        public void ContinueServer()
        {
            Logger.LogInfo("ServerInstance.ContinueServer called.");

            if (!IsStarted())
            {
                return;
            }

            _offline = false;
            if (_options.SynchronousCallsEnabled)
            {
                RegisterTransformationServerInstance(_externalServiceUrl);
                Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(
                    WcfReRegistrationActionName,
                    () => RegisterTransformationServerInstance(_externalServiceUrl), _registrationInterval);
            }

            if (!_options.SynchronousOnlyProcessing)
            {
                _canTakeActivityEvent.Set();
            }
        }

        /// <summary>
        /// Unlike ShutdownServer, this asks the host for two more minutes and waits for the
        /// processor to go idle (passing 90000) before Finish tears everything down, so running
        /// work has time to complete.
        /// </summary>
        public void StopServer()
        {
            Logger.LogInfo("ServerInstance.StopServer called.");

            if (!IsStarted())
            {
                return;
            }

            GoOffline();

            _requestMoreTimeOperation(2 * 60 * 1000);
            _activityProcessor.WaitUntilIdle(90000);
            Finish();
        }

        /// <summary>
        /// Goes offline and finishes at once, without waiting for running work.
        /// </summary>
        public void ShutdownServer()
        {
            Logger.LogInfo("ServerInstance.ShutdownServer called.");

            if (!IsStarted())
            {
                return;
            }

            GoOffline();
            Finish();
        }

        /// <summary>
        /// Shared by the stopping paths, and it leaves the instance not started. It sets the stop
        /// event, which makes the polling loop's WaitAny return 0, waits up to 3000 ms for that
        /// thread, and clears the thread reference that IsStarted reads.
        /// </summary>
        private void Finish()
        {
            // A last Tick lets the scheduled actions run once more before every schedule is
            // removed.
            Singleton<TimedTasksDispatcher>.Instance.Tick();
            Singleton<TimedTasksDispatcher>.Instance.UnscheduleAllActions();

            _activityProcessor.QuitAllIdleProcesses();

            // The stop event is set before StopExecution, so the polling loop leaves its wait
            // instead of starting another fetch.
            _stopPollingEvent.Set();
            _activityProcessor.StopExecution();

            // If the thread has not ended within 3000 ms it is left running; as a background
            // thread it does not keep the process alive.
            _pollingThread.Join(3000);
            _pollingThread = null;

            Galtarix.Reporting.Integration.Reporting.Close();

            DependencyInjector.Uninitialize();

            Singleton<GaltarixLicensing>.Instance.Uninitialize();

            // Idle processes are quit a second time after the other components are shut down. Both
            // kinds of child process then get time to exit on their own, and any that remain are
            // killed.
            _activityProcessor.QuitAllIdleProcesses();
            ProcessKiller.WaitForBackgroundProcessesToDie("Galtarix.CEBPM.ProcessingService.Host", 5);
            ProcessKiller.WaitForBackgroundProcessesToDie(ProcessPools.TransformationProcess.ExtractionProcessName, 5);
            ProcessKiller.KillBackgroundProcesses(ProcessPools.TransformationProcess.ExtractionProcessName);
            ProcessKiller.KillBackgroundProcesses("Galtarix.CEBPM.ProcessingService.Host");
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Standard dispose pattern; suppressing finalization keeps a derived type with a finalizer
        /// from cleaning up twice.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The body runs only once. The WCF host is closed before the activity processor it was
        /// given is disposed. The API factory passed to the constructor is disposed here as well.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    CloseWCFService();
                    _activityProcessor.Dispose();
                    _stopPollingEvent.Dispose();
                    _apiFactory.Dispose();
                    _canTakeActivityEvent.Dispose();

                    // Null when StartServer was never called.
                    if (_externalServerStopSignal != null)
                    {
                        _externalServerStopSignal.Dispose();
                    }

                    _dskbManager.Cleanup();

                    _projectManager.Cleanup();

                    // server is quitting; we uninitiaze script security
                    using (Logger.StartNewActivity("Uninitializing and Disposing Script Security"))
                    using (new PerformanceExecutor("Script security: Uninitialize"))
                    {
                        Singleton<TenantFileSystem>.Instance.Uninitialize();

                        Singleton<SandboxFactory>.Instance.Dispose();
                    }
                }
                _disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Every exception, including the CPUServerException for a missing endpoint URL, is caught
        /// here and logged as a warning. A failed host therefore leaves the server running without
        /// synchronous calls, and InitializeComponents still succeeds. A failure before
        /// registration also means no re-registration is scheduled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "OK here")]
        private void StartWCFService(ActivityAndTaskProcessor activityAndTaskProcessor,
                                     ActivityFactory activityFactory)
        {
            try
            {
                // The binding is read from the named configuration section, so a missing section
                // throws here and ends in the warning below.
                var binding = new NetTcpBinding("TransformationServerExternalServiceBinding");

                // Synchronous tasks get 90% of the binding's send timeout; for example, a
                // SendTimeout of one minute gives (int)(60000 * 0.9) = 54000 ms.
                var timeoutWaitMs = (int)(binding.SendTimeout.TotalMilliseconds * 0.9);

                Logger.LogVerbose("WaitTimeout for synchronous tasks is: {0} ms", timeoutWaitMs);
                using (Logger.StartNewActivity("Hosting Transformation Server WCF Service"))
                {
                    var service = new ExternalWCFService(activityAndTaskProcessor,
                                                         activityFactory,
                                                         timeoutWaitMs);

                    // Hosting an object instead of a type makes WCF serve every call with this one
                    // service object. Outside Azure, the host's endpoints come from the
                    // application configuration.
                    _externalWcfServiceHost = new ServiceHost(service);

                    if (ConfigSettings.IsAzure())
                    {
                        // Azure only allows NetTcpBinding for Endpoints via InputEndpoint so we need to manually create the endpoint at runtime, instead of using a <endpoint> 
                        // Here in service host constructor.

                        string externalServiceMexEndpointUrl = _options.ExternalServiceMexEndpointUrl;

                        // The metadata endpoint is optional; when its URL is blank, only the
                        // service endpoint is added.
                        if (!string.IsNullOrEmpty(externalServiceMexEndpointUrl))
                        {
                            Logger.LogInfo("Mex endpoint url for TransformationServerExternalService: {0}",
                                           externalServiceMexEndpointUrl);

                            var serviceMetadataBehavior = new ServiceMetadataBehavior();
                            Binding mexBinding = MetadataExchangeBindings.CreateMexTcpBinding();

                            _externalWcfServiceHost.Description.Behaviors.Add(serviceMetadataBehavior);

                            _externalWcfServiceHost.AddServiceEndpoint(typeof(IMetadataExchange),
                                                                       mexBinding,
                                                                       externalServiceMexEndpointUrl);
                        }

                        // On Azure the configured endpoint URL is used as it is, both for the
                        // endpoint and for registration; a blank URL aborts hosting with
                        // CPUServerException.
                        _externalServiceUrl = _options.ExternalServiceEndpointUrl;

                        if (!string.IsNullOrEmpty(_externalServiceUrl))
                        {
                            Logger.LogInfo("Endpoint url for TransformationServerExternalService: {0}",
                                           _externalServiceUrl);
                            _externalWcfServiceHost.AddServiceEndpoint(
                                typeof(ITransformationServerExternalService),
                                binding,
                                _externalServiceUrl);
                        }
                        else
                        {
                            throw new CPUServerException(
                                "Endpoint url for TransformationServerExternalService is null or empty");
                        }
                    }
                    else
                    {
                        // Outside Azure the address is derived from the configured endpoint. An
                        // empty result still lets the host open, but it prevents registration.
                        _externalServiceUrl = GetRemoteServiceAddress();
                    }

                    _externalWcfServiceHost.Open();
                }

                // Registration happens only after Open succeeds, and then repeats every ten
                // minutes through the timed dispatcher.
                RegisterTransformationServerInstance(_externalServiceUrl);
                Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(
                    WcfReRegistrationActionName,
                    () => RegisterTransformationServerInstance(_externalServiceUrl), _registrationInterval);
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Could not start WCF service: {0}", ex);
            }
        }

        /// <summary>
        /// Returns an empty string when the endpoint is not found, when the host lookup returns
        /// null, or when any call throws; each case is logged as a warning.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "OK here")]
        private string GetRemoteServiceAddress()
        {
            /*
            The host of the configured service endpoint address is replaced with the DNS host name of this machine.
            For example if service address is:
                                net.tcp://localhost:8192/TransformationServerExternalService.svc
            then `localhost` is substituted with the machine's host name
            and 'TransformationServerExternalService.svc' is left as is.
            */
            using (Logger.StartNewActivity("Getting remote address of WCF push activity service"))
            {
                string externalServiceUrl = string.Empty;

                try
                {
                    ServiceEndpoint serviceEndpoint =
                        _externalWcfServiceHost.Description.Endpoints.Find(
                            typeof(ITransformationServerExternalService));
                    if (serviceEndpoint != null)
                    {
                        string serviceUrl = serviceEndpoint.Address.Uri.ToString();
                        string serviceHost = serviceEndpoint.Address.Uri.Host;

                        // Dns.GetHostEntry with an empty string looks up the local computer, so
                        // HostName is this machine's DNS name.
                        IPHostEntry hostEntry = Dns.GetHostEntry(string.Empty);
                        if (hostEntry != null)
                        {
                            string machineName = hostEntry.HostName;
                            externalServiceUrl = serviceUrl.Replace(serviceHost, machineName);
                        }
                        else
                        {
                            Logger.LogWarning("Dns.GetHostEntry(string.Empty) returned null");
                        }
                    }
                    else
                    {
                        Logger.LogWarning("There is no endpoint of type ITransformationServerExternalService");
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Failed to get remote address for push activity service: {0}", ex.ToString());
                }

                return externalServiceUrl;
            }
        }

        /// <summary>
        /// Single-tenant deployments register for the single tenant through the server service.
        /// Multitenant ones register through the tenant service, passing true twice. Failures are
        /// logged and swallowed, so the periodic schedule simply tries again at the next interval.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "OK here")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings",
            Justification = "TA contract")]
        private void RegisterTransformationServerInstance(string url)
        {
            using (Logger.StartNewActivity("Registering transformation server instance"))
            {
                try
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        Logger.LogVerbose("TransformationServerExternalService url: {0}", url);
                        if (!ApplicationSettings.IsMultitenantDeployment)
                        {
                            _apiFactory.ServerService.RegisterTransformationServerInstance(TenantInformation.SingleTenant, url);
                        }
                        else
                        {
                            _apiFactory.TenantService.RegisterTransformationServerInstance(url, true, true);
                        }
                    }
                    else
                    {
                        Logger.LogWarning(
                            "Current instance of Transformation Server will not be registered in TaldeRo because service url is null or empty");
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Failed to register instance of Transformation Server ({0}): {1}",
                                      url, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Mirrors registration: it uses the server service in single-tenant mode and the tenant
        /// service otherwise. A blank URL is logged only at verbose level, and failures are logged
        /// and swallowed so that stopping continues.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "OK here")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings",
            Justification = "TA contract")]
        private void UnregisterTransformationServerInstance(string url)
        {
            using (Logger.StartNewActivity("Unregistering transformation server instance"))
            {
                try
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        if (!ApplicationSettings.IsMultitenantDeployment)
                        {
                            _apiFactory.ServerService.UnregisterTransformationServerInstance(
                                new TenantInformation(string.Empty, string.Empty), url);
                        }
                        else
                        {
                            _apiFactory.TenantService.UnregisterTransformationServerInstance(url);
                        }
                    }
                    else
                    {
                        Logger.LogVerbose(
                            "Current instance of Transformation Server will not be unregistered in TaldeRo because service url is null or empty");
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Failed to unregister instance of Transformation Server ({0}): {1}",
                                      url, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Close errors are swallowed so that Dispose can go on releasing the remaining resources.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "OK here")]
        private void CloseWCFService()
        {
            try
            {
                if (_externalWcfServiceHost != null)
                {
                    _externalWcfServiceHost.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Failed to close TransformationServerExternalService: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Body of the polling thread: it waits for the database, initializes the components, then
        /// loops until the stop event is set. A failed initialization stops the service through the
        /// callback or exits the process, while an aborted connection wait just ends the thread.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Needs to be caught all in order to handle errors manually.")]
        private void TaldeRoPolling()
        {
            if (!WaitForConnection())
            {
                return;
            }

            if (!InitializeComponents())
            {
                if (_stopServiceAction != null)
                {
                    _stopServiceAction(1064);
                }
                else
                {
                    Environment.Exit(1);
                }

                return;
            }

            ScheduleRegularProcedures();

            // Order matters here. WaitAny returns the lowest index among signaled handles, so a
            // set stop event wins over a pending wake-up and the loop ends.
            WaitHandle[] sleepEvents = new WaitHandle[] { _stopPollingEvent, _canTakeActivityEvent };

            int waitEvent;
            do
            {
                // check for regular procedures
                Singleton<TimedTasksDispatcher>.Instance.Tick();
                // Reset before fetching, so a wake-up signaled while work is being fetched is kept
                // and triggers the next pass.
                _canTakeActivityEvent.Reset();

                if (!_offline && !_options.SynchronousOnlyProcessing)
                {
                    try
                    {
                        if (ApplicationSettings.IsMultitenantDeployment)
                        {
                            // A false result sets the wake event again, so the next WaitAny
                            // returns at once and another multitenant fetch follows without
                            // waiting for the processor.
                            if (!_taskRetriever.MultipleTenantRetrieveWork(_stopPollingEvent))
                            {
                                _canTakeActivityEvent.Set();
                            }
                        }
                        else
                        {
                            // Single-tenant mode gets one fetch per wake-up; the loop then sleeps
                            // until the processor raises CanTakeActivity or ContinueServer sets
                            // the event.
                            _taskRetriever.SingleTenantRetrieveWork();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Fetch errors are logged and the loop goes on to wait for the next
                        // wake-up.
                        Logger.LogError("Failed to obtain work for processing.\n{0}", ex.ToString());
                    }
                }

                using (new PerformanceExecutor("Wait for flag to take new activity or system task"))
                {
                    // There is no timeout, so while the server is offline or in synchronous-only
                    // mode the thread wakes only on a signal. The dispatcher Tick at the top of
                    // the loop, which drives the timed actions, runs only when one of these events
                    // is set.
                    waitEvent = WaitHandle.WaitAny(sleepEvents);
                }

            } while (waitEvent != 0);
        }

        /// <summary>
        /// Schedules disposal of processed activities on the timed dispatcher with a one-second
        /// interval.
        /// </summary>
        private void ScheduleRegularProcedures()
        {
            Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(DisposeProcessedActivities,
                                                                    _activityProcessor.DisposeProcessedActivities,
                                                                    TimeSpan.FromSeconds(1.0));
        }

        /// <summary>
        /// Runs the start-up steps in order and returns false at the first fatal failure: task
        /// retriever, licensing, licensing connection log, project preload, dispatcher, WCF
        /// service, and finally the fifteen-minute cache cleanup schedule. Preload failures are
        /// never fatal, because PreloadProjects logs and swallows its own errors.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Needs to be caught all in order to handle errors manually.")]
        private bool InitializeComponents()
        {
            using (Logger.StartNewActivity("Initialize components"))
            {
                // Initialize task retriever
                try
                {
                    _taskRetriever.Initialize();
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to initialize the task retriever: {0}", ex.ToString());
                    return false;
                }

                try
                {
                    Singleton<GaltarixLicensing>.Instance.Initialize();
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to initialize licensing: {0}", ex.ToString());
                    return false;
                }

                // Logging the licensing connection info is tried up to three times; the last failure is fatal.
                for (int tryCounter = 3; tryCounter > 0; tryCounter--)
                {
                    try
                    {
                        if (!ApplicationSettings.IsMultitenantDeployment)
                            GaltarixLicensing.LogConnectionInfo();

                        break;
                    }
                    catch (Exception ex)
                    {
                        // Traced: failures at counter 3 and at counter 2 each log a warning and
                        // sleep one second, while a failure at counter 1 logs an error and fails
                        // start-up. In multitenant mode the body breaks at once without logging
                        // anything.
                        if (tryCounter > 1)
                        {
                            Logger.LogWarning("Licensing connection error: {0}", ex.ToString());
                            Thread.Sleep(TimeSpan.FromSeconds(1));
                        }
                        else
                        {
                            Logger.LogError("Licensing connection error: {0}", ex.ToString());
                            return false;
                        }
                    }
                }

                // Preloading works only for the single tenant, so multitenant deployments skip it.
                if (!ApplicationSettings.IsMultitenantDeployment)
                    PreloadProjects();

                // Start dispatcher
                try
                {
                    _activityProcessor.StartDispatcher();
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to start task dispatcher: {0}", ex.ToString());
                    return false;
                }

                try
                {
                    if (_options.SynchronousCallsEnabled)
                    {
                        StartWCFService(_activityProcessor, _activityFactory);
                    }
                    else
                    {
                        Logger.LogVerbose("TransformationServerExternalService has not been enabled.");
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Failed to start TransformationServerExternalService: {0}", e.ToString());
                    return false;
                }

                // The cache cleanup is scheduled only after every earlier step has succeeded.
                Singleton<TimedTasksDispatcher>.Instance.ScheduleAction(CleanupProjectCacheActionName,
                                                           CleanupFolderCache,
                                                           TimeSpan.FromMinutes(15));

                return true;
            }
        }

        /// <summary>
        /// Asks the server service which projects to preload and hands each one to the activity
        /// processor together with the latest knowledge-base extension. Everything sits in one try
        /// block, so an exception on one project stops the remaining ones and is only logged.
        /// </summary>
        private void PreloadProjects()
        {
            using (Logger.StartNewActivity("Preloading extraction processes in the background for SMC performance"))
            {
                try
                {
                    // preload any projects
                    IServerServiceForTenant serverService = _apiFactory.ServerService;

                    DalsaTix.Core.Model.Capture.Projects.ProjectIdentityCollection projectsToPreload =
                        serverService.GetCaptureProjectsToPreload(TenantInformation.SingleTenant);
                    if (projectsToPreload != null)
                    {
                        var alreadyPreloadedProjects = new List<TransformationProjectData>();

                        foreach (var projectIdentity in projectsToPreload)
                        {
                            TransformationProjectData transformationProject =
                                _projectManager.GetTransformationProject(
                                    projectIdentity.Id, projectIdentity.Version, TenantInformation.SingleTenant);

                            Agility.Sdk.Model.Capture.ProjectInfo projectInfo = transformationProject.Data;
                            // Contains relies on the equality of TransformationProjectData. The
                            // list holds only projects that were actually preloaded, so a project
                            // skipped for online learning is never recorded in it.
                            if (alreadyPreloadedProjects.Contains(transformationProject))
                            {
                                Logger.LogWarning(
                                    "Skipping preload of duplicate capture project '{0}' id '{1}' version {2}",
                                    projectInfo.Name, projectInfo.Identity.Id,
                                    projectInfo.Identity.Version.ToString("N", CultureInfo.CurrentCulture));
                            }
                            else if (transformationProject.Data.IsOnlineLearningEnabled)
                            {
                                Logger.LogWarning(
                                    "Cannot preload capture projects that have online learning enabled '{0}' id '{1}' version {2}",
                                    projectInfo.Name, projectInfo.Identity.Id,
                                    projectInfo.Identity.Version.ToString("N", CultureInfo.CurrentCulture));
                            }
                            else
                            {
                                // The extension is fetched again for each project, passing null
                                // for both identifiers.
                                DynamicSpecificKnowledgebaseData dskb =
                                    _dskbManager.GetLatestDskbExtensionForRead(null, null, TenantInformation.SingleTenant);

                                using (Logger.StartNewActivity("Preloading capture project '{0}' id '{1}' version {2}",
                                                               projectInfo.Name, projectInfo.Identity.Id,
                                                               projectInfo.Identity.Version.ToString("N", CultureInfo.CurrentCulture)))
                                {
                                    _activityProcessor.PreloadProject(transformationProject, dskb, TenantInformation.SingleTenant);
                                }
                                alreadyPreloadedProjects.Add(transformationProject);
                            }
                        }
                    }
                    else
                    {
                        Logger.LogWarning("null returned from call to GetCaptureProjectsToPreload");
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to preload: {0}", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Loops until the database answers, the cache also answers (in multitenant deployments
        /// outside Azure), and the server-scope settings load (in single-tenant ones). Each failure
        /// waits 10000 ms on the two stop handles and then retries from the database check. Returns
        /// false as soon as either handle is signaled, and true otherwise.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Needs to be caught all in order to handle errors manually.")]
        private bool WaitForConnection()
        {
            using (Logger.StartNewActivity("Waiting for connection to TaldeRo database and Caching"))
            {
                long tryCount = 0;
                bool success = false;
                WaitHandle[] sleepEvents = new WaitHandle[] { _stopPollingEvent, _externalServerStopSignal };
                while (!success)
                {
                    // Database errors are logged only on every tenth attempt (0, 10, 20 and so
                    // on), since tryCount grows by one on each failed pass, whichever check
                    // failed.
                    bool outputError = tryCount % 10 == 0;
                    success = StartupConnectionTests.CheckDatabaseConnection();
                    // Try to connect to DB
                    if (!success)
                    {
                        // Not connected; log and wait
                        if (outputError)
                        {
                            Logger.LogError("Connection attempt #{0}: Failed to connect to TaldeRo database.", tryCount);
                        }

                        const int timeoutMs = ConnectRetryTimeoutMs;
                        int waitEvent = WaitHandle.WaitAny(sleepEvents, timeoutMs);
                        // WaitAny returns 0 or 1 for a signaled handle, and WaitHandle.WaitTimeout
                        // (258) when the 10 seconds pass; the timeout falls to the default branch
                        // and retries.
                        switch (waitEvent)
                        {
                            case 0:
                                return false;
                            case 1:
                                return false;
                            default:
                                ++tryCount;
                                continue;
                        }
                    }

                    // Connected to DB; log
                    Logger.LogInfo("Connection attempt #{0}: Successfully connected to TaldeRo database.", tryCount);

                    // Try to connect to Cache in Multitenant
                    if (ApplicationSettings.IsMultitenantDeployment && (!ConfigSettings.IsAzure()))
                    {
                        // A cache failure is not logged; it only waits and retries from the
                        // database check.
                        if (!StartupConnectionTests.IsCacheConnected())
                        {
                            success = false;

                            const int timeoutMs = ConnectRetryTimeoutMs;
                            int waitEvent = WaitHandle.WaitAny(sleepEvents, timeoutMs);
                            switch (waitEvent)
                            {
                                case 0:
                                    return false;
                                case 1:
                                    return false;
                                default:
                                    ++tryCount;
                                    continue;
                            }
                        }
                    }

                    // Now that we have a connection to the database, try to fetch some settings
                    if (!ApplicationSettings.IsMultitenantDeployment)
                    {
                        try
                        {
                            // The server-scope settings are read inside a tenant scope and merged
                            // into the shared options before InitializeComponents uses them.
                            using (var single = new TenantSpecificScope(new TenantInformation(string.Empty, string.Empty)))
                                _options.UpdateServerScopeSettings(
                                ServerSettingsRetriever.GetServerScopeSettings(single));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("Error while updating server scope settings: {0}", ex.ToString());
                            success = false;

                            // Sleep then Try again.
                            const int timeoutMs = ConnectRetryTimeoutMs;
                            int waitEvent = WaitHandle.WaitAny(sleepEvents, timeoutMs);
                            switch (waitEvent)
                            {
                                case 0:
                                    return false;
                                case 1:
                                    return false;
                                default:
                                    ++tryCount;
                                    continue;
                            }
                        }
                    }

                    // If we did have a connection, log options
                    if (success)
                    {
                        // Reached only when every check succeeded, so the options are logged once,
                        // after the server-scope settings were merged in.
                        Logger.LogInfo("\r\n{0}", _options.ToString());
                    }
                }

                // Succeed or Abort, leave loop.
                return success;
            }
        }

        /// <summary>
        /// Raised by the processor's CanTakeActivity event in asynchronous mode; it only sets the
        /// wake event and leaves the fetching to the polling thread.
        /// </summary>
        private void PollingRequired(object sender, EventArgs e)
        {
            _canTakeActivityEvent.Set();
        }

        /// <summary>
        /// Started means a polling thread exists. Finish clears it, so every control method does
        /// nothing after a stop until StartServer runs again.
        /// </summary>
        private bool IsStarted()
        {
            return _pollingThread != null;
        }

        /// <summary>
        /// Runs every fifteen minutes through the timed dispatcher, once initialization has
        /// succeeded.
        /// </summary>
        private void CleanupFolderCache()
        {
            _projectManager.TryToClearCache();
            _dskbManager.TryToClearCache();
        }

        /// <summary>
        /// Writes the crash text to crash_report.txt, a relative path that resolves against the
        /// process's current directory, and ignores any file error. The finally block logs the text
        /// whether or not the write succeeded.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Needs to be caught all because disaster is already happened.")]
        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string message =
                string.Format(CultureInfo.InvariantCulture,
                              "*** GOT FATAL UNHANDLED EXCEPTION (CLR is terminating: {0})\n{1}",
                              e.IsTerminating, e.ExceptionObject);

            try
            {
                try
                {
                    // try to write the message to the file
                    File.WriteAllText("crash_report.txt", message);
                }
                catch
                {
                    // write to file failed -- nothing to do now
                }
            }
            finally
            {
                // always write it to the log
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Empties the generated-assembly folder under common application data at each start.
        /// </summary>
        private static void DeleteGeneratedAssemblies()
        {
            var dir = new DirectoryInfo(GeneratedAssemblyDirectory);
            Logger.LogVerbose("Removing old generated assemblies {0}", dir.FullName);
            Utilities.CleanDirectory(dir);
        }

        /// <summary>
        /// Empties the configured base data directory. StartServer calls it after the leftover
        /// child processes were killed and before script security is initialized in that directory.
        /// </summary>
        private void EmptyLocalStorage()
        {
            var dir = new DirectoryInfo(_options.BaseDataDirectory);
            Logger.LogVerbose("Clearing local storage {0}", dir.FullName);
            Utilities.CleanDirectory(dir);
        }

        /// <summary>
        /// Counts the processes that share this process's name, which includes this process, so
        /// exactly one means no other copy is running. It checks at most twice, asking for ten more
        /// seconds and sleeping ten seconds after each miss. If the other copy exits during the
        /// first sleep, the second check passes; otherwise it throws after about twenty seconds.
        /// </summary>
        private void CheckForAnotherRunningInstance()
        {
            bool running = true;
            // Establish running properly.
            for (int tryCnt = 0; running && tryCnt < 2; tryCnt++)
            {
                Process[] cpuProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                if (cpuProcesses.Length == 1)
                {
                    running = false;
                }
                else
                {
                    _requestMoreTimeOperation(ConnectRetryTimeoutMs);
                    Thread.Sleep(ConnectRetryTimeoutMs);
                }
            }

            if (running)
            {
                throw new InvalidOperationException("Another server instance is already started:");
            }
        }

        /// <summary>
        /// Multitenant deployments need only the tenant connection string and a DeploymentType of
        /// dev or live, in any letter case; other deployments need all four database connection
        /// strings. The first missing or invalid value throws.
        /// </summary>
        private static void CheckDbConnectionStrings()
        {
            // For multitenant system, we only need the tenant database.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                if (string.IsNullOrWhiteSpace(ApplicationSettings.TenantDBConnectionString))
                {
                    ThrowError("TenantDBConnectionString is not configured.");
                }

                if (string.IsNullOrWhiteSpace(ApplicationSettings.DeploymentType))
                {
                    ThrowError("DeploymentType is not configured.");
                }

                if (!("dev".Equals(ApplicationSettings.DeploymentType, StringComparison.InvariantCultureIgnoreCase) ||
                      "live".Equals(ApplicationSettings.DeploymentType, StringComparison.InvariantCultureIgnoreCase)))
                {
                    ThrowError("DeploymentType is not configured correctly");
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(ApplicationSettings.MainDBConnectionString))
                {
                    ThrowError("MainDBConnectionString is not configured.");
                }

                if (string.IsNullOrWhiteSpace(ApplicationSettings.AuditDBConnectionString))
                {
                    ThrowError("AuditDBConnectionString is not configured.");
                }

                if (string.IsNullOrWhiteSpace(ApplicationSettings.ArchiveDBConnectionString))
                {
                    ThrowError("ArchiveDBConnectionString is not configured.");
                }

                if (string.IsNullOrWhiteSpace(ApplicationSettings.ReportingStagingDBConnectionString))
                {
                    ThrowError("ReportingStagingDBConnectionString is not configured.");
                }
            }
        }

        /// <summary>
        /// Logs the message before throwing, so the reason reaches the log however the caller
        /// handles the exception.
        /// </summary>
        private static void ThrowError(string message)
        {
            Logger.LogError(message);
            throw new InvalidOperationException(message);
        }
    }
}
