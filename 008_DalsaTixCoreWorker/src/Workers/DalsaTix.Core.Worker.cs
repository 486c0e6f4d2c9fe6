/*
 * Runs a set of periodic system-task workers, each derived from TaskWorker. Most DoWork overrides
 * call a core service through a channel factory and route exceptions to ExceptionHandler. They
 * then pass SystemWorkerTask.IntervalPeriodInSeconds to base.DoWork as the wait before the next
 * run. ImportSystemTask keeps one shared ImportWorker per tenant key in a static, locked list and
 * uses an interlocked flag so that each key runs one import at a time. JobsUpgradeWorker takes up
 * to 50 upgrade tasks and forwards parent tasks to the server, then queues child tasks into a
 * thread pool as JobUpgradeWorker instances. ManagementConsoleWorker stores its last-run times in
 * the task's own DataXML to space out its two sub-tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Globalization;

using Agility.Sdk.Model.Management;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Worker;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Security;

using DalsaTix.Integration.Common.ErrorHandling;
using System.Threading.Tasks;

using Galtarix.TaldeRo.Common.EnumStrings;
using Galtarix.TaldeRo.Common.Diagnostics;
using PerformanceCounter = Galtarix.TaldeRo.Common.Diagnostics.PerformanceCounter;

namespace DalsaTix.Core.Worker.Workers
{
	/// <summary>
	/// Passes the real work to a long-lived ImportWorker that is shared by every ImportSystemTask
	/// run with the same tenant key.
	/// </summary>
	public class ImportSystemTask : TaskWorker
	{
		public ImportSystemTask(WorkerTask workerTaskArgument, CoreWorkerThreadPools threadPoolsArgument) : base(workerTaskArgument, threadPoolsArgument)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportSystemTask")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			// The lookup key joins the tenant id and the environment name with a dash, for example
			// "T1" and "Prod" give "T1-Prod", so one tenant has a separate worker in each
			// environment.
			string tenantId = GlobalSettings.GetTenantId() + "-" + ApplicationSettings.EnvironmentName;
			ImportWorker worker = null;
			bool exchanged = false;

			// The lock makes find-or-create atomic, so two concurrent runs for a new key cannot
			// both add a worker.
			lock (mutex)
			{
				worker = importWorkers.Find(w => w.tenantId == tenantId);

				if (worker == null)
				{
					// The second argument is the list count before the add, so workers get 0, 1, 2
					// in the order they are created.
					worker = new ImportWorker(tenantId, importWorkers.Count);
					importWorkers.Add(worker);
					// The callback is reassigned each time a worker is created. It points to a
					// static method that walks the whole list, so repeated assignment gives the
					// same behaviour.
					CoreWorker.ShutdownPassiveInputsCallback = new Action(OnShutdownCallback);
				}
			}

			try
			{
				// CompareExchange sets isActive from 0 to 1 and returns the old value, so only the
				// caller that saw 0 gets exchanged true. A run that overlaps an active one for the
				// same key only logs and skips.
				exchanged = (Interlocked.CompareExchange(ref worker.isActive, 1, 0) == 0);
				if (exchanged == true)
				{
					Logger.LogMessage(worker.logPrefix + " ImportSystemTask for " + tenantId + " started", LogCategory.Trace);
					// The shared worker outlives any single task, so it is handed this run's task
					// and thread pools just before each DoWork.
					worker.SystemWorkerTask = this.SystemWorkerTask;
					worker.ThreadPools = ThreadPools;
					worker.DoWork();
				}
				else
					Logger.LogMessage(worker.logPrefix + " ImportSystemTask for " + tenantId + " is already active", LogCategory.Trace);
			}
			finally
			{
				// Only the run that set the flag clears it; otherwise a skipping run would reset
				// the flag while another run is still working.
				if (exchanged == true)
					Interlocked.Exchange(ref worker.isActive, 0);

				Logger.LogMessage(String.Format(CultureInfo.InvariantCulture, "{0} ImportSystemTask ends; IntervalPeriodInSeconds={1}", worker.logPrefix, this.SystemWorkerTask.IntervalPeriodInSeconds), LogCategory.Trace);
				// This sits in finally, so the task is rescheduled even when the import throws or
				// is skipped. An exception still propagates after base.DoWork. An interval of 300
				// gives a five-minute TimeSpan.
				waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
				base.DoWork(waitTime);
			}
		}

		/// <summary>
		/// Takes the same lock as DoWork so the list cannot change while each worker's passive
		/// inputs are stopped.
		/// </summary>
		public static void OnShutdownCallback()
		{
			lock (mutex)
			{
				foreach (var worker in importWorkers)
				{
					worker.StopPassiveInputs();
				}
			}
		}

		/// <summary>
		/// Static, so the lock and the worker list are shared by every ImportSystemTask instance in
		/// the process.
		/// </summary>
		static object mutex = new object();

		static BaseCollection<ImportWorker> importWorkers = new BaseCollection<ImportWorker>();
	}

	public class JobsUpgradeWorker : TaskWorker
	{
		public JobsUpgradeWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
		{
		}

		/// <summary>
		/// Takes pending upgrade tasks, asks the server to process each parent task, then queues
		/// child tasks into the upgrade thread pool. An exception anywhere skips the rescheduling
		/// and goes to the outer handler.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			try
			{
				// One call fetches both parent and child task types together, capped at 50 by
				// GetWorkerTasks.
				WorkerTaskCollection workerTasks = GetWorkerTasks(true);
				bool uploadStatus = true;

				if (workerTasks != null)
				{
					// Where is lazy, so the counter, the loop and the Count check below each
					// re-run this filter.
					IEnumerable<WorkerTask> upgradeJobsWorkerTasks = workerTasks.Where(item => item.TaskType == WorkerTaskType.UpgradeJobsTask);

					SetPerformanceCounterForUpgradeJobsTask(upgradeJobsWorkerTasks);

					foreach (WorkerTask workerTask in upgradeJobsWorkerTasks)
					{
						try
						{
							// Each parent task's DataXML is read as UpgradeJobTaskData, and its
							// resource id and job filter are sent to the server service.
							UpgradeJobTaskData upgradeJobTaskData = (UpgradeJobTaskData)XmlConverter.ConvertFromXml(workerTask.DataXML, typeof(UpgradeJobTaskData));
							using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
							{
								factory.CreateChannel().UpgradeJobsAsync(CoreWorker.SystemSessionId, upgradeJobTaskData.ResourceId, upgradeJobTaskData.UpgradeJobFilter);
							}
						}
						catch (System.Exception ex)
						{
							// A failed call clears uploadStatus so completion is skipped. A fault
							// whose detail type is UserException sets it back to true, and the
							// task is completed anyway.
							uploadStatus = false;
							var faultExp = ex as FaultException<CustomExceptionDetail>;
							if (faultExp != null && faultExp.Detail != null && faultExp.Detail.ExceptionDetail != null && faultExp.Detail.ExceptionDetail.Type == typeof(UserException).FullName)
							{
								uploadStatus = true;
							}
						}
						if (uploadStatus == true)
						{
							using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
							{
								// Completing the task with history on the server is what removes
								// it from later TakeWorkerTasks batches, assuming the service
								// behaves that way; only this call is visible here.
								factory.CreateChannel().CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, workerTask, null);
							}
						}
					}

					IEnumerable<WorkerTask> upgradeJobWorkerTasks = workerTasks.Where(item => item.TaskType == WorkerTaskType.UpgradeJobTask);

					SetPerformanceCounterForUpgradeJobWorkerTask(upgradeJobWorkerTasks);

					// If the batch held parents but no children, a second fetch of children alone
					// is made so they are queued in this run. For example, 3 parents and 0
					// children trigger GetWorkerTasks(false). The counter set above still reflects
					// the first batch.
					if ((upgradeJobsWorkerTasks.Count() > 0) && (upgradeJobWorkerTasks.Count() == 0))
					{
						upgradeJobWorkerTasks = GetWorkerTasks(false);
					}

					ThreadPoolEntryCollection upgradeJobsThreadPoolEntries = new ThreadPoolEntryCollection();
					foreach (var item in upgradeJobWorkerTasks)
					{
						// Each child becomes a ThreadPoolEntry carrying a JobUpgradeWorker in
						// Data1 and a fresh object in Data2. It takes this system task's tenant
						// identity and environment and gets priority 0.
						JobUpgradeWorker upgradeJobWorker = new JobUpgradeWorker(item, ThreadPools);
						var additionalData = new object();
						ThreadPoolEntry threadPoolEntry = new ThreadPoolEntry { Data2 = additionalData, Data1 = upgradeJobWorker, WorkerTask = item };
						threadPoolEntry.WorkerTask.TenantIdentity = SystemWorkerTask.TenantIdentity;
						threadPoolEntry.WorkerTask.EnvironmentName = SystemWorkerTask.EnvironmentName;
						threadPoolEntry.Priority = 0;
						upgradeJobsThreadPoolEntries.Add(threadPoolEntry);
					}

					// All entries go to the pool in one call; each JobUpgradeWorker.DoWork runs
					// there, not on this thread.
					ThreadPools.UpgradeJobsTaskThreadPool.AddEntries(upgradeJobsThreadPoolEntries);
				}

				waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
				base.DoWork(waitTime);
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.ProcessException(true, ex);
			}
		}

		/// <summary>
		/// Sets the UpgradeParentJobs counter to the number of parent tasks in this batch. It sets
		/// the all-tenant instance and, when multi-tenanted counters are enabled, the
		/// tenant-specific instance as well. Each counter is disposed right after its value is set.
		/// </summary>
		private void SetPerformanceCounterForUpgradeJobsTask(IEnumerable<WorkerTask> parentWorkerTasks)
		{
			using (PerformanceCounter perfCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.CategoryCoreWorkerSystemTasks, PerformanceCounterString.UpgradeParentJobs, PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
			{
				perfCounter.Value = parentWorkerTasks.Count();
			}
			// Multiple-Tenanted PerformanceCounters
			if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
			{
				// Tenant-Instenced PerformanceCounters
				using (PerformanceCounter perfCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.CategoryCoreWorkerSystemTasks, PerformanceCounterString.UpgradeParentJobs, PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
				{
					perfCounter.Value = parentWorkerTasks.Count();
				}
			}
		}

		/// <summary>
		/// Same pattern as above, but records the child task count under UpgradeJobsToTenant.
		/// </summary>
		private void SetPerformanceCounterForUpgradeJobWorkerTask(IEnumerable<WorkerTask> upgradeJobWorkerTasks)
		{
			using (PerformanceCounter perfCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.CategoryCoreWorkerSystemTasks, PerformanceCounterString.UpgradeJobsToTenant, PerformanceCounters.GetAllTenantPerformanceCounterInstance(ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment)))
			{
				perfCounter.Value = upgradeJobWorkerTasks.Count();
			}
			// Multiple-Tenanted PerformanceCounters
			if (DalsaTix.Common.Utilities.PerformanceCounter.DoMultiTenantedPerformanceCounters())
			{
				// Tenant-Instenced PerformanceCounters
				using (PerformanceCounter perfCounter = PerformanceCounters.CreateCounter(PerformanceCounterString.CategoryCoreWorkerSystemTasks, PerformanceCounterString.UpgradeJobsToTenant, PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(ApplicationSettings.TenantCode, ApplicationSettings.EnvironmentName, ApplicationSettings.IsMultitenantDeployment, true)))
				{
					perfCounter.Value = upgradeJobWorkerTasks.Count();
				}
			}
		}

		/// <summary>
		/// Builds a non-system-level filter for UpgradeJobTask, plus UpgradeJobsTask when
		/// requested, limited to 50 tasks. The empty collection is replaced by the service result,
		/// and the caller checks that result for null.
		/// </summary>
		private WorkerTaskCollection GetWorkerTasks(bool includeParentWorkerTask)
		{
			WorkerTaskFilter filter = new WorkerTaskFilter();
			filter.SystemLevel = false;

			if (includeParentWorkerTask)
			{
				filter.TaskType.Add(WorkerTaskType.UpgradeJobsTask);
			}
			filter.TaskType.Add(WorkerTaskType.UpgradeJobTask);
			filter.MaxNumberOfTasks = 50;

			WorkerTaskCollection workerTasks = new WorkerTaskCollection();

			using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
			{
				workerTasks = factory.CreateChannel().TakeWorkerTasks(CoreWorker.SystemSessionId, filter);
			}

			return workerTasks;
		}
	}

	/// <summary>
	/// Runs one child upgrade task from the upgrade thread pool. Unlike the periodic workers, it
	/// never calls base.DoWork to reschedule itself.
	/// </summary>
	public class JobUpgradeWorker : TaskWorker
	{
		public JobUpgradeWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			// The result handling matches the parent loop: success or a UserException fault
			// completes the task, and any other failure leaves it incomplete. The completion call
			// itself has no handler, so its failures propagate to the pool.
			bool uploadStatus = true;
			try
			{
				// The new instance is immediately replaced by the deserialized DataXML.
				UpgradeJobTaskData upgradeJobTaskData = new UpgradeJobTaskData();
				upgradeJobTaskData = (UpgradeJobTaskData)XmlConverter.ConvertFromXml(SystemWorkerTask.DataXML, typeof(UpgradeJobTaskData));

				using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					// Sends the job identity and resource id to the job service, not the server
					// service used for the parent tasks.
					factory.CreateChannel().UpgradeJob(CoreWorker.SystemSessionId, upgradeJobTaskData.JobIdentity, upgradeJobTaskData.ResourceId);
				}
			}
			catch (System.Exception ex)
			{
				uploadStatus = false;
				var faultExp = ex as FaultException<CustomExceptionDetail>;
				if (faultExp != null && faultExp.Detail != null && faultExp.Detail.ExceptionDetail != null && faultExp.Detail.ExceptionDetail.Type == typeof(UserException).FullName)
				{
					uploadStatus = true;
				}
			}
			if (uploadStatus == true)
			{
				using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
				{
					factory.CreateChannel().CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, SystemWorkerTask, null);
				}
			}
		}

	}
	/// <summary>
	/// Periodically asks the tenant service to process license expirations.
	/// </summary>
	public class LicenseExpirationWorker : TaskWorker
	{
		public LicenseExpirationWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Its ok")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			// Uses GlobalSettings.TenantsSystemSessionId rather than CoreWorker.SystemSessionId.
			// Rescheduling sits outside the try, so it happens whether or not the call fails.
			try
			{
				Logger.LogMessage("LicenseExpirationWorker - Before running Task");
				using (CoreServiceChannelFactory<ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
				{
					factory.CreateChannel().ProcessLicenseExpirations(GlobalSettings.TenantsSystemSessionId);
				}
				Logger.LogMessage("LicenseExpirationWorker - After running Task");
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.ProcessException(true, ex);
			}

			// TimeSpan normalises the seconds, so 3600 becomes one hour.
			waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
			base.DoWork(waitTime);
		}
	}
	/// <summary>
	/// Periodically runs the license monitoring system task through the license service.
	/// </summary>
	public class LicenseMonitoringWorker : TaskWorker
	{
		public LicenseMonitoringWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Its ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "LicenseMonitoringWorker", Justification = "Its ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Its ok for now")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			// Failures are only passed to the exception handler; the rescheduling below still
			// runs.
			try
			{
				Logger.LogMessage("LicenseMonitoringWorker - Before running License Threshold Task");
				using (CoreServiceChannelFactory<ILicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
				{
					factory.CreateChannel().RunLicenseMonitoringSystemTask(CoreWorker.SystemSessionId);
				}
				Logger.LogMessage("LicenseMonitoringWorker - After running License Threshold Task");
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.ProcessException(true, ex);
			}

			waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
			base.DoWork(waitTime);
		}
	}
	/// <summary>
	/// Periodically records the tenant's logged-on user count and used document volume. Each
	/// sub-task runs at most once per its configured hour interval.
	/// </summary>
	public class ManagementConsoleWorker : TaskWorker
	{
		public ManagementConsoleWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Its ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Its ok for now")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			// One timestamp serves both interval checks and both stored last-run values, so the
			// two sub-tasks are judged against the same moment. DateTime.Now is local time.
			DateTime dateTime = DateTime.Now;
			try
			{
				Logger.LogMessage("ManagementConsoleWorker - Before running Task");

				ManagementConsoleTaskData managementConsoleTaskData = new ManagementConsoleTaskData();
				// Without DataXML, the last-run dates of the freshly constructed data object are
				// used.
				if (SystemWorkerTask.DataXML != null)
				{
					managementConsoleTaskData = (ManagementConsoleTaskData)XmlConverter.ConvertFromXml(SystemWorkerTask.DataXML, typeof(ManagementConsoleTaskData));
				}
				// A sub-task is enabled only when its settings and Interval exist and
				// Interval.Hours is above 0; zero hours turns it off.
				if ((GlobalSettings.TenantHistorySettings.LoggedOnUserCountSettings != null) && (GlobalSettings.TenantHistorySettings.LoggedOnUserCountSettings.Interval != null) && (GlobalSettings.TenantHistorySettings.LoggedOnUserCountSettings.Interval.Hours > 0))
				{
					if (!isTaskRunRequired(dateTime, managementConsoleTaskData.LastRunForLoggedOnUsers, GlobalSettings.TenantHistorySettings.LoggedOnUserCountSettings.Interval))
					{
						Logger.LogMessage("ManagementConsoleWorkerForLoggedOnUsers - Task skipped due to interval");
					}
					else
					{
						Logger.LogMessage("ManagementConsoleWorkerForLoggedOnUsers - Before running Task");
						using (CoreServiceChannelFactory<ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
						{
							factory.CreateChannel().AddTenantLoggedOnUserCount(GlobalSettings.TenantsSystemSessionId);
							// The last-run time is recorded only after the service call returns.
							// It is then serialized back into the task's DataXML so the next run
							// can read it.
							managementConsoleTaskData.LastRunForLoggedOnUsers = dateTime;
							SystemWorkerTask.DataXML = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(managementConsoleTaskData);
						}
					}
				}

				if ((GlobalSettings.TenantHistorySettings.DocumentVolumeUsedSettings != null) && (GlobalSettings.TenantHistorySettings.DocumentVolumeUsedSettings.Interval != null) && (GlobalSettings.TenantHistorySettings.DocumentVolumeUsedSettings.Interval.Hours > 0))
				{
					if (!isTaskRunRequired(dateTime, managementConsoleTaskData.LastRunForDocumentVolume, GlobalSettings.TenantHistorySettings.DocumentVolumeUsedSettings.Interval))
					{
						Logger.LogMessage("ManagementConsoleWorkerForDocumentVolumeUsed - Task skipped due to interval");
					}
					else
					{
						Logger.LogMessage("ManagementConsoleWorkerForDocumentVolumeUsed - Before running Task");
						using (CoreServiceChannelFactory<ITenantService> factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
						{
							// The same data object is serialized again here, so the stored XML
							// keeps both last-run timestamps.
							factory.CreateChannel().AddTenantDocumentVolumeUsed(GlobalSettings.TenantsSystemSessionId, GlobalSettings.GetDeploymentType());
							managementConsoleTaskData.LastRunForDocumentVolume = dateTime;
							SystemWorkerTask.DataXML = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(managementConsoleTaskData);
						}
					}
				}
				Logger.LogMessage("ManagementConsoleWorker - After running Task");
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.ProcessException(true, ex);
			}

			// Rescheduling is outside the try, so it happens even when either sub-task fails.
			waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
			base.DoWork(waitTime);
		}

		/// <summary>
		/// DateTime.MinValue counts as never run and forces a run. Otherwise elapsed hours are
		/// compared with Interval.Hours. Last run 08:00 with a 6-hour interval gives false at 13:30
		/// (5.5 hours) and true at 14:00 (6.0 hours). The check only happens when this worker
		/// fires, so real spacing rounds up to the next tick.
		/// </summary>
		private bool isTaskRunRequired(DateTime dateTime, DateTime lastRun, TimePeriod Interval)
		{
			if (lastRun == DateTime.MinValue)
			{
				return true;
			}

			else
			{
				return dateTime.Subtract(lastRun).TotalHours >= Interval.Hours;
			}
		}
	}
	/// <summary>
	/// Periodically asks the server service to run monitor reporting escalation.
	/// </summary>
	public class MonitorReportingWorker : TaskWorker
	{
		public MonitorReportingWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) : base(workerTask, threadPools)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
		public override void DoWork(TimeSpan waitTime = default(TimeSpan), DateTime? currentTime = null, int? takenTimeoutPeriodInSeconds = null)
		{
			// The wait is computed before the call, and base.DoWork runs after the catch, so the
			// task is rescheduled even after a failure.
			waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
			try
			{
				using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
				{
					factory.CreateChannel().MonitorReportingEscalation(CoreWorker.SystemSessionId);
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.ProcessException(true, ex);
			}

			base.DoWork(waitTime);
		}
	}
}
