using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.Server.Scheduler.Interface;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
  /// <summary>
  /// This class represents the Extraction Processor.
  /// </summary>
  public class TransformationProcess : ServiceProcess<IExtractionProcess>
  {
    /// <summary>
    /// Registry root (HKLM) of the 64 bit server installation.
    /// </summary>
    private const string LocalMachineRegRootServer64 = "SOFTWARE\\Wow6432Node\\Galtarix\\Transformation\\4.0\\Server\\";

    /// <summary>
    /// Registry value name holding the extraction process path.
    /// </summary>
    private const string RegistryKeyExtractionProcessFilePath = "ExtractionProcessPath";

    /// <summary>
    /// Template of the named pipe URL the extraction process listens on.
    /// </summary>
    private const string PipeNameTemplate = "net.pipe://localhost/kttExtractionProcess-{0}";

    /// <summary>
    /// Template of the global mutex name used for the first-time handshake.
    /// </summary>
    private const string MutexNameTemplate = "cpuserver_extraction_process_{0}";

    /// <summary>
    /// Hold static logger instance.
    /// </summary>
    private static readonly Logger Logger = Logger.GetAssemblyLogger<TransformationProcess>();

    /// <summary>
    /// Maximum number of tasks that EP will process before it will restart (to avoid any memory leaks).
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "FxCop really failed here, it's not constant at all")]
    private static readonly int MaxEpProcessedTasksBeforeRestart = MaxProcessedTasksNumber();

    /// <summary>
    /// Hold path to extraction process executable - initialized once on first use (normally when first process is started). 
    /// </summary>
    private static string _extractionProcessPath = string.Empty;

    /// <summary>
    /// Hold extraction process name - initialized once on first use (normally when first process is started). 
    /// Default name is compiled right away, but it's refreshed according to actual extraction process name on first use.
    /// </summary>
    private static string _extractionProcessName = "ExtractionProcess";

    /// <summary>
    /// Actual tenant info.
    /// </summary>
    private readonly TenantInformation _tenantInfo;

    private readonly TransformationProjectHandle _transformationProjectHandle;
    private readonly DynamicSpecificKnowledgebaseHandle _dynamicSpecificKnowledgebaseHandle;

    /// <summary>
    /// Keep number of the tasks that were already processed by EP - to prevent process memory leaks.
    /// </summary>
    private int _numberOfProcessedTasks;

    /// <summary>
    /// Trash flag - EP must be restarted.
    /// </summary>
    private bool _trash;

    /// <summary>
    /// Channel factory of the currently running extraction process.
    /// </summary>
    private ChannelFactory<IExtractionProcess> _extractionProcessFactory;

    /// <summary>
    /// Initializes a new instance of the TransformationProcess class
    /// </summary>
    /// <param name="transProject">
    /// The transformation project.
    /// </param>
    /// <param name="tenant">The tenant information</param>
    /// <param name="dynamicSpecificKnowledgebaseData">The transformation dynamic project (in case of online learning)</param>
    public TransformationProcess(TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dynamicSpecificKnowledgebaseData, TenantInformation tenant)
    {
      // Each instance takes its own handle on the project data, which is released in QuitProcess;
      // a worker for engine work outside any project has none.
      _transformationProjectHandle = transProject == null ? null : transProject.GetNewHandle();
      if (dynamicSpecificKnowledgebaseData != null)
      {
        _dynamicSpecificKnowledgebaseHandle = dynamicSpecificKnowledgebaseData.GetNewHandle();
      }
      _tenantInfo = tenant;
    }

    /// <summary>
    /// Gets the transformation project.
    /// </summary>
    public TransformationProjectData TransformationProject
    {
      get { return _transformationProjectHandle == null ? null : _transformationProjectHandle.Item; }
    }

    /// <summary>
    /// Gets the dynamicSpecificKnowledgebaseData (only available in online learning scenario)
    /// </summary>
    public DynamicSpecificKnowledgebaseData DynamicSpecificKnowledgebaseData
    {
      get {
        if (_dynamicSpecificKnowledgebaseHandle == null)
        {
          return null;
        }
        return _dynamicSpecificKnowledgebaseHandle.Item; 
      }
    }

    /// <summary>
    /// Gets the TransformationProcess tenant information
    /// </summary>
    public TenantInformation TenantInfo
    {
      get { return _tenantInfo; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this process is trash and should be restarted
    /// </summary>
    public bool IsTrash
    {
      set { _trash = value; }
      // The worker counts as trash once the flag is set or the task count reaches the limit; with
      // the default of 1000, the worker is due for restart after its thousandth task.
      get { return _trash || _numberOfProcessedTasks >= MaxEpProcessedTasksBeforeRestart; }
    }

    /// <summary>
    /// Gets a value indicating whether is preloaded.
    /// </summary>
    public bool IsPreloaded { get; private set; }

    /// <summary>
    /// Gets the extraction process executable file name (without .exe).
    /// </summary>
    public static string ExtractionProcessName
    {
      get
      {
        return _extractionProcessName;
      }
    }

    /// <summary>
    /// Gets Extraction Process executable path - this is reading of HKLM registry - should be preferably called only once per time.
    /// </summary>
    /// <exception cref="CPUServerException">When can't get value from registry or file doesn't exists at the path.</exception>
    public static string ExtractionProcessExePath
    {
      get
      {
        using (Logger.StartNewActivity("Get path to ExtractionProcess.exe"))
        {
          string extractionProcessPath;
          try
          {
            if (Environment.Is64BitProcess)
            {
              extractionProcessPath = ReadExtractionProcessPath64BitFromRegistry();
            }
            else
            {
              // A 32-bit host first tries the path provided by the scheduler helper and falls back
              // to the registry only when that path is empty or the file is missing.
              extractionProcessPath = SchedulerHelperClass.RegistryKeyExtractionProcessFilePath;
              if (string.IsNullOrEmpty(extractionProcessPath) || !System.IO.File.Exists(extractionProcessPath))
              {
                extractionProcessPath = ReadExtractionProcessPath64BitFromRegistry();
              }
            }
          }
          catch (Exception ex)
          {
            // A failure from the registry read is logged both there and here, so it can appear
            // twice in the log.
            Logger.LogError("Error while getting path to ExtractionProcess.exe. Is KTT installed?\n {0}", ex.ToString());
            throw;
          }

          return extractionProcessPath;
        }
      }
    }

    /// <summary>
    /// Tells the process to quit (suggests to the process to quit if possible to do gracefully).
    /// </summary>
    /// <remarks>If the processor doesn't quit in a reasonable time frame, it is killed.</remarks>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
    public void QuitProcess()
    {
      if (this.Process.IsConnected)
      {
        if (this.Process.ServiceInterface != null)
        {
          try
          {
            using (Logger.StartNewActivity("Calling QuitProcess on extraction process interface ({0})", this.Process.WindowsProcess.Id))
            {
              this.Process.ServiceInterface.QuitProcess();
            }
          }
          catch
          {
            // assume that this is OK: if it fails, the process hasn't been closed properly anyway, so we just kill it in the next step
          }
        }

        // Wait for close or kill before nulling, otherwise the process can no longer be killed
        this.AsyncWaitProcessCloseOrKill(this.Process.WindowsProcess);

        // Clearing these references makes IsConnected false, so a second QuitProcess call skips
        // this block and the project handles are never disposed twice.
        this.Process.ServiceInterface = null;
        this.Process.WindowsProcess = null;
        // The project handle is released only when the worker was connected; if the worker never
        // connected, the handle stays held.
        if (_transformationProjectHandle != null)
        {
          _transformationProjectHandle.Dispose();
        }
        if (_dynamicSpecificKnowledgebaseHandle != null)
        {
          _dynamicSpecificKnowledgebaseHandle.Dispose();
        }
      }

      AbortChannelFactory();
    }

    /// <summary>
    /// Pushes project to the extraction process to preload it (WCF).
    /// </summary>
    /// <remarks>Any exceptions are caught and ignored. This is because EP can still work even if the project is not preloaded so we don't want to stop any flow because of it.</remarks>
    /// <param name="task">Task to be preloaded within EP</param>
    public void LoadProject(SchedulerTask task)
    {
      if (this.Process.IsConnected && this.Process.ServiceInterface != null)
      {
        try
        {
          using (Logger.StartNewActivity("Preloading capture project in Extraction Process {0}", this.Process.WindowsProcess.Id))
          {
            this.Process.ServiceInterface.LoadProject(task);
            // The preloaded flag is set only when the call returns without throwing; on failure it
            // keeps its previous value.
            IsPreloaded = true;
          }
        }
        catch
        {
          // No exception! 
          // This is optional task - so we don't care what happened here - it's BG operation only!
        }
      }
    }

    /// <summary>
    /// Pushes documents to the Extraction Process to be processed.
    /// </summary>
    /// <param name="schedulerTask">
    /// The scheduler task to process
    /// </param>
    /// <exception cref="CPUServerException">
    /// When the extraction process returns no task or an error.
    /// </exception>
    public SchedulerTask ProcessTask(SchedulerTask schedulerTask)
    {
      // The count rises before the call, so a task that throws still counts toward the restart
      // limit behind IsTrash.
      _numberOfProcessedTasks++;
      Logger.LogVerbose("Number of tasks processed by EP ({0}) = {1}", this.Process.WindowsProcess.Id, _numberOfProcessedTasks);
      using (Logger.StartNewActivity("Process with EP {0}", this.Process.WindowsProcess.Id))
      {
        return this.RunTaskExecution<SchedulerTask>(() =>
        {
          // A null result and a non-success code are both turned into a CPUServerException, so
          // callers only ever get back a successful task.
          SchedulerTask task = this.Process.ServiceInterface.ProcessTask(schedulerTask, false); // WCF on Local PC (hosting CPUServer). So, in this case flag Delay_out_documents' value is always false  
          if (task == null || task.ErrorCode != eReturnCode.Success)
          {
            string error = task != null ? task.ErrorMessage : "Critical ExtractionProcess.exe error: SchedulerTask returned as null";
            throw new CPUServerException(string.Format(CultureInfo.InvariantCulture, "Error from ExtractionProcess.exe: \n{0}", error));
          }

          return task;
        });
      }
    }

    /// <summary>
    /// Reads path of ExtractionProcess.exe of 64 bit version of KTT from registry.
    /// </summary>
    /// <returns>Return ExtractionProcess.exe path from registry (HKLM).</returns>
    /// <exception cref="CPUServerException">When can't get value from registry or file doesn't exists at the path.</exception>
    protected static string ReadExtractionProcessPath64BitFromRegistry()
    {
      string epExePath;
      try
      {
        // An empty registry value and a path to a file that does not exist both throw. The error
        // is logged here and then rethrown to the caller.
        epExePath = Utilities.ReadRegistry(LocalMachineRegRootServer64, RegistryKeyExtractionProcessFilePath);
        if (string.IsNullOrEmpty(epExePath))
        {
          throw new CPUServerException("Cannot get path to ExtractionProcess.exe");
        }

        if (!File.Exists(epExePath))
        {
          throw new CPUServerException(string.Format(CultureInfo.InvariantCulture, "Cannot find ExtractionProcess.exe at {0}", epExePath));
        }
      }
      catch (Exception ex)
      {
        Logger.LogError("Error while getting path to ExtractionProcess.exe. Is KTT installed?\n {0}", ex.ToString());
        throw;
      }

      return epExePath;
    }

    /// <summary>
    /// Initializes the extraction process
    /// </summary>
    /// <param name="extractionProcess">
    /// The extraction process starts
    /// </param>
    /// <param name="processId">The process id.</param>
    protected static void InitExtractionProcess(IExtractionProcess extractionProcess, int processId)
    {
      var extractionProcessInfo = new ExtractionProcessInfo {
          ProjectCode = SchedulerHelperClass.ProjectCodeFake, // this is not used and never will be, but it's part of the interface
          ImageCode = SchedulerHelperClass.ImageCodeFake, // this is not used and never will be, but it's part of the interface
          XDocCode = SchedulerHelperClass.XDocCodeFake, // this is not used and never will be, but it's part of the interface
          RecognizerCode = SchedulerHelperClass.RecognizerCodeFake, // this is not used and never will be, but it's part of the interface
          ProcessID = processId // process ID that is identificator of EP -> for logging purposes only
      };

      // The process ID passed here is the real OS process ID, because the process has already been
      // started when the channel is created.
      extractionProcess.InitializeProcess(extractionProcessInfo);
      // The worker is told to run zero OCR processes.
      extractionProcess.SetNumberOfOCRProcesses(0);
    }

    /// <summary>
    /// Start (as Process) a wrapped process to do the work.
    /// </summary>
    /// <returns>A process.</returns>
    protected override Process StartWindowsProcess(ProcessInformation<IExtractionProcess> procInfo)
    {
      Process process;
      using (new PerformanceExecutor("Script security: run tenant process"))
      {
        process = Singleton<SandboxFactory>.Instance.Sandbox.RunTenantProcess(this.TenantInfo, procInfo.ProcessFullPath, procInfo.CommandLineArguments);
      }

      Logger.LogInfo("Process is started. Id = {0}, Tenant: '{1}', Deployment: '{2}'", process.Id, TenantInfo.TenantCode, TenantInfo.Deployment);
      return process;
    }

    /// <summary>
    /// Creates the process information.
    /// </summary>
    /// <returns>A ProcessInformation instance with some features set, empty, and ready to be filled in as StartWindowsProcess(...) is called</returns>
    protected override ProcessInformation<IExtractionProcess> CreateProcessInformation()
    {
      // One GUID ties the pipe URL and the mutex name to this worker. The mutex takes the "N" form
      // (32 hex digits, no dashes), while the pipe takes the default dashed form.
      Guid guid = Guid.NewGuid();
      string pipeUrl = string.Format(CultureInfo.InvariantCulture, PipeNameTemplate, guid);
      string statusMutexName = string.Format(CultureInfo.InvariantCulture, MutexNameTemplate, guid.ToString("N"));
      // The pipe URL and mutex name are joined with a single space. Neither template contains a
      // space, so the worker receives exactly two arguments.
      string commandLineArguments = pipeUrl + " " + statusMutexName;

      // The path and name are resolved on the first start and cached in static fields. Later
      // starts reuse them and never read the registry again, even if the file moves.
      if (string.IsNullOrEmpty(_extractionProcessPath))
      {
        _extractionProcessPath = ExtractionProcessExePath;
        _extractionProcessName = Path.GetFileNameWithoutExtension(_extractionProcessPath); // this can be called only once, because of the name might be needed somewhere else without EP running
      }
      
      // Setup the new process object in to local class data
      var procInfo = new ProcessInformation<IExtractionProcess>
          {
            ProcessFullPath = _extractionProcessPath,
            CommandLineArguments = commandLineArguments,
            ConnectionPipeUrl = pipeUrl,
            ConnectionStatusMutex = statusMutexName
          };

      return procInfo;
    }

    /// <summary>
    /// Creates the communication channel with the processor.
    /// </summary>
    /// <param name="procInfo">The process information.</param>
    /// <returns>The communication channel</returns>
    protected override IExtractionProcess CreateServiceChannelAndInitialize(ProcessInformation<IExtractionProcess> procInfo)
    {
      // A fresh channel means a fresh worker, so the task count starts over here and IsTrash stays
      // false until the limit is reached again.
      _numberOfProcessedTasks = 0; // Reset number of processed tasks while new process is running
      // The binding name must match a netNamedPipeBinding entry in the application configuration,
      // or this constructor throws.
      var epBinding = new NetNamedPipeBinding("extractionProcessBinding");
      // A new factory is created for every worker; the factory of the previous worker is aborted first.
      AbortChannelFactory();
      var extractionProcessFactory = new ChannelFactory<IExtractionProcess>(epBinding, new EndpointAddress(procInfo.ConnectionPipeUrl));
      _extractionProcessFactory = extractionProcessFactory;
      IExtractionProcess extractionProcess = extractionProcessFactory.CreateChannel();
      InitExtractionProcess(extractionProcess, procInfo.WindowsProcess.Id);
      return extractionProcess;
    }

    /// <summary>
    /// Aborts the current channel factory and the channels created by it.
    /// </summary>
    private void AbortChannelFactory()
    {
      if (_extractionProcessFactory != null)
      {
        _extractionProcessFactory.Abort();
        _extractionProcessFactory = null;
      }
    }

    /// <summary>
    /// Determines whether this instance is exception is service fatal.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <returns>
    ///   <c>true</c> if this instance is exception is service fatal otherwise, <c>false</c>.
    /// </returns>
    protected override bool IsExceptionIsServiceFatal(Exception exception)
    {
      // Every exception counts as service fatal for an extraction worker.
      return true;
    }

    /// <summary>
    /// Reads config key "MaxEPProcessedTasksNumber" from app.config file.
    /// </summary>
    /// <returns>Returns value from app.config key: "MaxEPProcessedTasksNumber" or default value (1000) - calculated once, when needed.</returns>
    private static int MaxProcessedTasksNumber()
    {
      int maxProcessedTasks;
      // A missing or non-numeric setting falls back to 1000. Zero or a negative number parses
      // successfully, and then IsTrash is true from the start.
      if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["MaxEPProcessedTasksNumber"], out maxProcessedTasks))
      {
        maxProcessedTasks = 1000;
      }

      Logger.LogVerbose("Maximum number of tasks processed by ExtractionProcess before restart is {0}", maxProcessedTasks);
      return maxProcessedTasks;
    }
  }
}
