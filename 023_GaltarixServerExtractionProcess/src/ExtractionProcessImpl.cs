/*
 * Hosts the extraction service as one WCF object that forwards every call to a single
 * ExtractionServer. InitializeProcess must run first. It stores this process id, activates
 * licenses and recognition limits, and subscribes to the exit of the parent process, which then
 * forces QuitProcess(true). ProcessTask dispatches on the task state and copies modification flags
 * or page counts back into the task. It can also snapshot the batch folder and write tracked
 * action items to a file, and it records errors from the dispatch on the task instead of throwing
 * them. Page counts arrive through the ProcessedPages event into the shared _processedInfo field,
 * which ProcessTask clears before a task and hands over after a document.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Galtarix.Mailroom.Shared.Action;
using Galtarix.Server.Extraction;
using Galtarix.Server.Scheduler.Interface;

namespace Galtarix.Server.ExtractionProcess {
  /// <summary>
  /// With one instance and single concurrency, every client call uses this same object and its
  /// fields, and WCF runs those calls one after another; exception details are included in faults
  /// sent to the client.
  /// </summary>
  [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Single,
    InstanceContextMode = InstanceContextMode.Single)]
  internal class ExtractionProcessImpl : IExtractionProcess {
    private readonly SchedulerLogger _logger;
    private readonly ExtractionServer _server;
    /// <summary>
    /// Set by InitializeProcess; QuitProcess detaches from its Exited event, so InitializeProcess
    /// has to run before any quit.
    /// </summary>
    private Process _parentProcess;
    /// <summary>
    /// Stays 0 until InitializeProcess sets it, so the constructor's start log entry carries 0.
    /// </summary>
    private int _processId;
    /// <summary>
    /// Sum of pages reported by ProcessedPages since the last reset; null means no page report
    /// arrived.
    /// </summary>
    private ProcessedInfo _processedInfo;
    private readonly bool _saveSnapShots;
    /// <summary>
    /// Read once from the registry value; a null or empty path turns every SaveSnapShot call into a
    /// no-op.
    /// </summary>
    private readonly string _snapShotSavePath;

    public ExtractionProcessImpl() {
      _logger = SchedulerLogger.GetInstance();
      _server = new ExtractionServer();
      _server.ProcessedPages += OnProcessedPages;
      _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, "ExtractionProcess started");
      _snapShotSavePath = SchedulerHelperClass.RegistryValueSnapShotPath;
      _saveSnapShots = !String.IsNullOrEmpty(_snapShotSavePath);
    }

    /// <summary>
    ///   Initializes the process.
    /// </summary>
    /// <param name="processSettings">The process settings.</param>
    public void InitializeProcess(ExtractionProcessInfo processSettings) {
      try {
        _processId = Process.GetCurrentProcess().Id;
        _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, "Start InitializeProcess");
        _server.ActivateLicense(processSettings.ImageCode, processSettings.XDocCode, processSettings.ProjectCode,
          processSettings.RecognizerCode);
        _server.AssignLicenseStringToProject(processSettings.KnowledgeBaseLicString);
        _server.SetMaximumRecognitionProcesses(processSettings.NumberOfRecognitionProcesses);
        _server.SupportHighAvailability(processSettings.SupportHighAvailability, processSettings.HAMaxRetrySeconds,
          processSettings.HAMilliSecondsBetweenTries);
        // Throws if no process has this id; the catch below turns that into a FaultException.
        _parentProcess = Process.GetProcessById(processSettings.ProcessID);
        // Without EnableRaisingEvents the Exited event is not raised, so a dead parent would never
        // trigger the forced quit.
        _parentProcess.EnableRaisingEvents = true;
        _parentProcess.Exited += SchedulerImplExited;
        Console.WriteLine("InitializeProcess, Id: {0}", processSettings.ProcessID);
        _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, "End InitializeProcess");
      } catch (Exception e) {
        _logger.LogExtractionProcess(LogLevel.logLevelError, _processId, e.Message);
        // Walks the whole inner-exception chain so every nested message reaches the log, because
        // the fault carries only the outer message.
        for (Exception e1 = e.InnerException; e1 != null; e1 = e1.InnerException)
          _logger.LogExtractionProcess(LogLevel.logLevelError, _processId, String.Format("(next) inner exception:\n{0}", e1.Message));
        throw new FaultException(e.Message);
      }
    }

    /// <summary>
    ///   Processes the task.
    /// </summary>
    /// <param name="schedulerTask">The scheduler task.</param>
    public SchedulerTask ProcessTask(SchedulerTask schedulerTask, bool emptyActivationCodes) {
      // These checks sit outside the try, so they reach the caller as exceptions instead of as an
      // ErrorCode on the task.
      if (schedulerTask == null)
        throw new ArgumentNullException("schedulerTask");
      if (schedulerTask.Metrics == null)
        throw new ArgumentNullException("schedulerTask.Metrics");

      // Stamps the metrics with this process id and starts timing; the server gets the same
      // metrics object, and EndExtractionProcess at the end closes the timing even after an error.
      schedulerTask.Metrics.SetUsedExtractionProcess(Process.GetCurrentProcess().Id);
      schedulerTask.Metrics.StartExtractionProcess();
      schedulerTask.Metrics.AddDocumentMetrics();
      _server.Metrics = schedulerTask.Metrics;

      // Drops counts left over from an earlier call so only pages reported during this task are
      // used.
      _processedInfo = null;
      int serverInstance = schedulerTask.ServerInstance;

      // Only the open, folder and close branches fill these through ref; in other branches they
      // stay null, so no action item file is written.
      ModifiedInfo oModifiedInfo = null;
      System.Collections.Generic.List<ActionItem> oActionItems = null;
      string strOLLPath = schedulerTask.OnlineLearningPath;

      try {
        _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, "Process Task, Type: " + schedulerTask.TaskState);

        switch (schedulerTask.TaskState) {
          case eTask.taskOpenBatch:
            Console.WriteLine("ProcessTask: OpenBatchProcess");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, String.Format("Calling OpenBatchProcess with {0}, {1} ... {2}",
              schedulerTask.ProjectPath, schedulerTask.XFolderPath, strOLLPath));
            _server.FireBatchOpen(schedulerTask.ProjectPath, schedulerTask.XFolderPath, ref oModifiedInfo, ref oActionItems,
              schedulerTask.TrackActionItems, serverInstance, strOLLPath);
            // Copies the five modification flags from oModifiedInfo back onto the task so the
            // caller sees what the server changed.
            this.InternalInitializeSchedulerTaskFromModifiedInfo(schedulerTask, oModifiedInfo);
            break;

          case eTask.taskFolderBatch:
            Console.WriteLine("ProcessTask: DoFoldering");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, String.Format("Calling DoFoldering with {0}, {1} ... {2}",
              schedulerTask.ProjectPath, schedulerTask.XFolderPath, strOLLPath));
            _server.ProcessFolder(schedulerTask.ProjectPath, schedulerTask.XFolderPath, ref oModifiedInfo, ref oActionItems,
              schedulerTask.TrackActionItems, serverInstance, schedulerTask.Extraction, strOLLPath);
            this.InternalInitializeSchedulerTaskFromModifiedInfo(schedulerTask, oModifiedInfo);
            break;

          case eTask.taskSeparateDocument:
            Console.WriteLine("ProcessTask: SeparateDocument");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, String.Format("Calling SeparateDocument with {0}, {1}, {2} ... {3}",
              schedulerTask.ProjectPath, schedulerTask.XFolderPath, schedulerTask.GlobalDocumentID, strOLLPath));
            _server.SeparateDocument(schedulerTask.ProjectPath, schedulerTask.XFolderPath, schedulerTask.GlobalDocumentID,
              serverInstance, strOLLPath);
            // Snapshots the directory that holds the folder file; SaveSnapShot runs inside the
            // try, so a copy failure marks the task as failed.
            SaveSnapShot("Separate_", Path.GetDirectoryName(schedulerTask.XFolderPath));
            break;

          case eTask.taskProcessFolderDocument: {
            Console.WriteLine("ProcessTask: ProcessDocument");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId,
              String.Format("Calling ProcessFolderDocument with {0}, {1}, {2}, {3}, {4}, {5} ... {6}",
                schedulerTask.ProjectPath, schedulerTask.XFolderPath, schedulerTask.GlobalDocumentID,
                schedulerTask.Classify, schedulerTask.Extraction, schedulerTask.Validate, strOLLPath));
            _server.ProcessFolderDocument(schedulerTask.ProjectPath, schedulerTask.XFolderPath,
              schedulerTask.GlobalDocumentID, schedulerTask.Classify, schedulerTask.Extraction,
              schedulerTask.Validate, emptyActivationCodes, serverInstance, strOLLPath);
            // Null here means the server reported no pages, and the task's ProcessedInfo is left
            // as it was.
            if (_processedInfo != null) {
              // Example: PageCount 3 and reported pages 5 give TotalPageCount 5; PageCount 4 and
              // reported 2 give 4.
              _processedInfo.TotalPageCount = Math.Max(schedulerTask.PageCount, _processedInfo.ProcessedPageCount);
              // A report that summed to 0 is still counted as one processed page.
              _processedInfo.ProcessedPageCount = Math.Max(1, _processedInfo.ProcessedPageCount);
              schedulerTask.ProcessedInfo = _processedInfo;
              // Cleared after handing it to the task so the next call cannot reuse it.
              _processedInfo = null;
            }
            SaveSnapShot("ProcessDocument_", Path.GetDirectoryName(schedulerTask.XFolderPath));
            break;
          }

          case eTask.taskOnlineLearning:
            Console.WriteLine("ProcessTask: OnlineLearning");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, String.Format("Calling OnlineLearning with {0}, {1} ... {2}",
              schedulerTask.ProjectPath, schedulerTask.XFolderPath, strOLLPath));
            // Copies the batch directory before learning and the online learning path after it, so
            // the two snapshots show the state on each side of the update.
            SaveSnapShot("Before_OnlineLearning_", Path.GetDirectoryName(schedulerTask.XFolderPath));
            _server.OnlineLearning(schedulerTask.ProjectPath, schedulerTask.XFolderPath, serverInstance, strOLLPath);
            SaveSnapShot("Updated_OLLPath_", strOLLPath);
            break;

          case eTask.taskPdfGeneration:
            Console.WriteLine("ProcessTask: PdfGeneration");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId,
              String.Format("Calling PdfGeneration with {0}, {1}, {2}, {3}",
                schedulerTask.ProjectPath, schedulerTask.XFolderPath, schedulerTask.GlobalDocumentID, schedulerTask.Data));
            _server.GeneratePdf(schedulerTask.ProjectPath, schedulerTask.XFolderPath, schedulerTask.GlobalDocumentID,
              schedulerTask.Data, serverInstance, strOLLPath);
            SaveSnapShot("PdfGeneration_", Path.GetDirectoryName(schedulerTask.XFolderPath));
            break;

          case eTask.taskFuzzySearch:
            Console.WriteLine("ProcessTask: FuzzySearch");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId,
              String.Format("Calling FuzzySearch with {0}, {1}, {2}, {3}",
                schedulerTask.ProjectPath, schedulerTask.Data, String.Join(" ", schedulerTask.DbData[0]),
                schedulerTask.MaxResultRows));
            var result = _server.FuzzySearch(schedulerTask.ProjectPath, schedulerTask.Data,
              schedulerTask.DbData[0], schedulerTask.MaxResultRows, serverInstance, strOLLPath);
            // The search result replaces the whole DbData, including the input row.
            schedulerTask.DbData = result;
            break;

          case eTask.taskCloseBatch:
            Console.WriteLine("ProcessTask: CloseBatchProcess");
            _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, String.Format("Calling CloseBatchProcess with {0}, {1} ... {2}",
              schedulerTask.ProjectPath, schedulerTask.XFolderPath, strOLLPath));
            // Close modes other than the five listed below stay at None.
            Galtarix.Cascade.Project.CscBatchCloseMode bcm = Galtarix.Cascade.Project.CscBatchCloseMode.cscBatchCloseModeNone;
            switch (schedulerTask.BatchModeState) {
              case eBatchCloseMode.scmRejectClassify:
              case eBatchCloseMode.scmRejectSeparation:
              case eBatchCloseMode.scmRejectValidation:
              case eBatchCloseMode.scmUnprocessed:
              case eBatchCloseMode.scmSeparated:
                // Converts by integer value, so the listed eBatchCloseMode members must share
                // numbers with the matching CscBatchCloseMode members.
                bcm = (Galtarix.Cascade.Project.CscBatchCloseMode)(int)schedulerTask.BatchModeState;
                break;
            }

            _server.FireBatchClose(schedulerTask.ProjectPath, schedulerTask.XFolderPath, bcm, ref oModifiedInfo,
              ref oActionItems, schedulerTask.TrackActionItems, serverInstance, strOLLPath);
            this.InternalInitializeSchedulerTaskFromModifiedInfo(schedulerTask, oModifiedInfo);
            break;

          default: {
            // Thrown inside the try, so the catch below records it as an error code on the task
            // rather than sending a fault to the caller.
            throw new FaultException(String.Format("Unknown TaskState: {0}", schedulerTask.TaskState));
            }
        }
      } catch (Exception e) {
        Console.WriteLine("Error in ProcessTask: " + e.Message);
        _logger.LogExtractionProcess(LogLevel.logLevelError, _processId, e.Message);
        for (Exception e1 = e.InnerException; e1 != null; e1 = e1.InnerException)
          _logger.LogExtractionProcess(LogLevel.logLevelError, _processId, String.Format("(next) inner exception:\n{0}", e1.Message));
        // The error is stored on the task, which is still returned normally.
        schedulerTask.ErrorCode = eReturnCode.Error;
        schedulerTask.ErrorMessage = e.Message;
        // A message containing "SQL" clears all SqlClient connection pools, so later tasks open
        // new connections.
        if (e.Message.Contains("SQL")) {
          System.Data.SqlClient.SqlConnection.ClearAllPools();
        }
        // Pauses for three seconds before the failed task is returned.
        Thread.Sleep(3000);
      }

      // The file is written only when tracking is on, the list has items and a filename is given.
      // An existing file is deleted first. Otherwise its missing directory is created.
      if (schedulerTask.TrackActionItems) {
        try {
          if (oActionItems != null && oActionItems.Count > 0 && !string.IsNullOrEmpty(schedulerTask.TrackingFilename)) {
            var fileInfo = new FileInfo(schedulerTask.TrackingFilename);
            if (fileInfo.Exists) {
              File.Delete(schedulerTask.TrackingFilename);
            }
            else {
              if (fileInfo.DirectoryName != null && !Directory.Exists(fileInfo.DirectoryName))
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }
            var oItems = new ActionItems(oActionItems);
            oItems.Save(schedulerTask.TrackingFilename);
          }
        }
        catch (Exception e) {
          Console.WriteLine("Error in ProcessTask: " + e.Message);
          _logger.LogExtractionProcess(LogLevel.logLevelWarn, _processId, e.Message);
          for (Exception e1 = e.InnerException; e1 != null; e1 = e1.InnerException) {
            _logger.LogExtractionProcess(LogLevel.logLevelWarn, _processId, String.Format("(next) inner exception:\n{0}", e1.Message));
          }
        }
      }

      _logger.LogExtractionProcess(LogLevel.logLevelDebug, _processId, "Process Task - done");
      Console.WriteLine("ProcessTask: done");
      // Reached after errors too, because the catch above does not rethrow.
      schedulerTask.Metrics.EndExtractionProcess();
      return schedulerTask;
    }

    /// <summary>
    ///   Quits the process.
    /// </summary>
    public void QuitProcess() {
      // Takes the orderly path, which deinitializes on this thread and then releases Main.
      QuitProcess(false);
    }

    /// <summary>
    ///   Sets the maximum number of OCR processes.
    /// </summary>
    /// <param name="numOfOcRs">The number of OCR processes.</param>
    public void SetNumberOfOCRProcesses(int numOfOcRs) {
      try {
        _logger.LogExtractionProcess(LogLevel.logLevelInfo, _processId,
          "Set number of OCR: " + numOfOcRs.ToString(CultureInfo.InvariantCulture));
        _server.SetMaximumRecognitionProcesses(numOfOcRs);
      } catch (Exception e) {
        _logger.LogExtractionProcess(LogLevel.logLevelError, _processId, e.Message);
        throw new FaultException(e.Message);
      }
    }

    /// <summary>
    /// Loads the task's project into the server; any failure reaches the client as a FaultException
    /// with only the message.
    /// </summary>
    public void LoadProject(SchedulerTask schedulerTask) {
      if (schedulerTask == null)
        throw new ArgumentNullException("schedulerTask");
      try {
        _server.LoadProject(schedulerTask.ProjectPath, schedulerTask.ServerInstance, schedulerTask.OnlineLearningPath);
      } catch (Exception e) {
        throw new FaultException(e.Message);
      }
    }

    public void UnloadProject() {
      try {
        _server.UnloadProject();
      } catch (Exception e) {
        throw new FaultException(e.Message);
      }
    }

    /// <summary>
    /// Static with an object parameter to match ParameterizedThreadStart; the parameter is this
    /// instance.
    /// </summary>
    private static void ServerDeinitialize(Object parameter) {
      ExtractionProcessImpl esi = parameter as ExtractionProcessImpl;
      esi._server.Deinitialize();
    }

    /// <summary>
    /// Property names differ between the two types, for example DocumentsStructureModified feeds
    /// DocumentStructureModified.
    /// </summary>
    private void InternalInitializeSchedulerTaskFromModifiedInfo(SchedulerTask oSchedulerTask, ModifiedInfo oModifiedInfo) {
      oSchedulerTask.BatchStructureModified = oModifiedInfo.BatchStructureModified;
      oSchedulerTask.FolderFieldsModified = oModifiedInfo.FolderFieldsModified;
      oSchedulerTask.DocumentStructureModified = oModifiedInfo.DocumentsStructureModified;
      oSchedulerTask.DocumentFieldsModified = oModifiedInfo.DocumentFieldsModified;
      oSchedulerTask.DocumentsClassChanged = oModifiedInfo.DocumentClassChanged;
    }

    /// <summary>
    /// Adds rather than replaces, so reports of 2 and 3 pages within one task give 5.
    /// </summary>
    private void OnProcessedPages(Int32 processedPageCount) {
      if (_processedInfo == null) { _processedInfo = new ProcessedInfo(); }
      _processedInfo.ProcessedPageCount += processedPageCount;
    }

    private void QuitProcess(bool bForceTermination) {
      int currentProcessId = Process.GetCurrentProcess().Id;
      // Both handlers are detached first, so a parent exit during shutdown cannot start a second
      // quit.
      _server.ProcessedPages -= OnProcessedPages;
      _parentProcess.Exited -= SchedulerImplExited;
      // Forced mode is used when the parent exits: it deinitializes on another thread, waits at
      // most five seconds, then kills this process whether or not Deinitialize finished.
      if (bForceTermination) {
        var inNewThread = new Thread(ServerDeinitialize)
        {
          Name = "ServerDeinitialize"
        };
        inNewThread.Start(this);
        inNewThread.Join(new TimeSpan(0, 0, 5));
        _logger.LogExtractionProcess(LogLevel.logLevelDebug, currentProcessId, "Terminating... ");
        var proc = Process.GetProcessById(currentProcessId);
        proc.Kill();
      } else {
        // Orderly mode deinitializes on the calling thread, then sets the signal that lets Main
        // close the service host and return.
        _server.Deinitialize();
        _logger.LogExtractionProcess(LogLevel.logLevelDebug, currentProcessId, "Terminating... ");
        Program.ServiceQuitSignal.Set();
      }
    }

    private void SchedulerImplExited(object sender, EventArgs e) {
      QuitProcess(true);
    }

    private void SaveSnapShot(string prefix, string path) {
      if (!_saveSnapShots)
        return;
      // Example: prefix "Separate_" and path ending in "Batch7" give the folder name
      // "Separate_Batch7".
      string folderName = prefix + Path.GetFileName(path);
      string filePath = Path.Combine(_snapShotSavePath, folderName);
      int counter = 0;
      string toDir;
      // Counts up from 1 to the first free suffix: if "Separate_Batch7_1" exists, the copy goes to
      // "Separate_Batch7_2".
      do {
        counter++;
        toDir = filePath + "_" + counter;
      } while (Directory.Exists(toDir));
      Copy(path, toDir);
    }

    /// <summary>
    /// Recursively copies files and subdirectories. File.Copy does not overwrite, so an existing
    /// target file throws, and the exception reaches the caller.
    /// </summary>
    private static void Copy(string sourceDir, string targetDir) {
      if (!Directory.Exists(targetDir)) Directory.CreateDirectory(targetDir);
      foreach (string fileName in Directory.GetFiles(sourceDir)) File.Copy(fileName, Path.Combine(targetDir, Path.GetFileName(fileName)));
      foreach (string subDir in Directory.GetDirectories(sourceDir)) Copy(subDir, Path.Combine(targetDir, Path.GetFileName(subDir)));
    }
  }
}
