/*
 * Builds a set of CustomJobThreadPool instances keyed by short id, each serving some
 * WorkerTaskTypes, and routes work to them. Initialize reads the pool settings from either the app
 * configuration section or the service profile and creates one pool per setting under its id. It
 * then checks that every task in CoreWorkerConstants.JobWorkerTasks is served by some pool.
 * AddEntries and FindThreadPoolAndGetQueueSize walk the pools in enumeration order, use the first
 * one whose CanPerformTask accepts the task type, and throw a user exception when none does. Until
 * pools have been added through Initialize or Add, both of those methods throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.WorkerThreads;
using DalsaTix.Core.Worker;
using System.Configuration;

namespace DalsaTix.Core.Worker.ThreadPools 
{
    /// <summary>
    /// Contains a collection of thread pools indexed by id
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Required")]
    public class CustomJobThreadPoolManager : ThreadPoolManager<JobThread>
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public CustomJobThreadPoolManager()
        {
        }

        /// <summary>
        /// Deserialization constructor; it passes the serialization data straight to the base
        /// constructor and adds nothing of its own.
        /// </summary>
        protected CustomJobThreadPoolManager(SerializationInfo info, StreamingContext context)
            : base (info, context)
        {
        }

        #endregion
        #region Methods
        /// <summary>
        /// Accepts only a CustomJobThreadPool, so pools added through this overload are ones that
        /// AddEntries and FindThreadPoolAndGetQueueSize can match. Those methods skip other pool
        /// types in the base collection because their as-cast yields null.
        /// </summary>
        public void Add(short id, CustomJobThreadPool threadPool)
        {
            base.Add(id, threadPool);
        }

        [SuppressMessage ("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "required")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Required")]
        public void Initialize()
        {
            try
            {
                Logger.LogMessage("Initializing Custom job worker thread pool...");
                // Gathers the tasks of all pools created so far. Each new pool receives this list
                // in its constructor, and at the end it is the set that the required-task check
                // runs against.
                WorkerTaskTypeCollection cjtList = new WorkerTaskTypeCollection();
                JobThreadPoolSettingsCollection cjt = GetCustomJobThreadPools();
                foreach (JobThreadPoolSettings jt in cjt)
                {
                    CustomJobThreadPool customjobThread = null;
                    // Convert.ToInt16 throws if the configured id cannot be represented as a
                    // short. That exception is not a ConfigurationErrorsException, so it leaves
                    // the method without the error log in the catch block.
                    Int16 id = Convert.ToInt16(jt.Id, CultureInfo.InvariantCulture);
                        customjobThread =
                            new CustomJobThreadPool(jt.Size, jt.WorkerTasks,
                                CoreWorkerThreadPools.ThreadPoolName.JobThreadPoolName + " " + id, cjtList);
                    Logger.LogMessage("Custom Job ThreadPool has been added for ThreadPool Id: " + jt.Id + " for Worker Tasks " + jt.WorkerTasks);
                    Add(id, customjobThread);
                    cjtList.AddRange(customjobThread.Tasks);
                }
                // verify all Job thread pool tasks are present!
                foreach (WorkerTaskType taskType in CoreWorkerConstants.JobWorkerTasks)
                {
                    if (!cjtList.Contains(taskType))
                    {
                        Logger.LogMessage(taskType + " is missing in ThreadPool Configuration", LogCategory.Error);
                        throw ExceptionHandler.CreateUserException(ErrorCode.ThreadAbsentForWorkerTask, null, taskType);
                    }
                }
                Logger.LogMessage("Finished initializing Custom job worker thread pool...");
            }
            catch (ConfigurationErrorsException ex)
            {
                // Only configuration errors are logged here, and they are rethrown unchanged.
                // Other exceptions, including the ThreadAbsentForWorkerTask user exception, pass
                // straight through.
                Logger.LogMessage(ex.Message, LogCategory.Error);
                throw;
            }
        }

        /// <summary>
        /// Hands all the entries to the first pool that can perform workerTaskType.
        /// timeoutInSeconds is passed on to that pool's AddEntries unchanged, including when it is
        /// null.
        /// </summary>
        public void AddEntries(ThreadPoolEntryCollection threadPoolEntryCollection, WorkerTaskType workerTaskType ,int? timeoutInSeconds = null)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("threadPoolEntryCollection", threadPoolEntryCollection);
            int threadPoolId = 0;
            CustomJobThreadPool threadpool = null;
            foreach (KeyValuePair<Int16, ThreadPool<JobThread>> item in this)
            {
                CustomJobThreadPool jobTheadpool = (item.Value as CustomJobThreadPool);
                // threadPoolId follows every visited key, so after the break it holds the key of
                // the chosen pool. It is used only for the log line.
                threadPoolId = item.Key;
                if ((jobTheadpool != null) && (jobTheadpool.CanPerformTask(workerTaskType)))
                {
                    threadpool = jobTheadpool;
                    break;
                }
            }
            if (threadpool != null)
            {
                Logger.LogMessage(workerTaskType + " added to threadpool Id: " + threadPoolId);
                threadpool.AddEntries(threadPoolEntryCollection, timeoutInSeconds);
            }
            else
            {
                // Reached when no pool matches, including when the manager is empty. The error is
                // logged before the exception is thrown.
                Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ThreadAbsentForWorkerTask), workerTaskType),
                    LogCategory.Error);
                throw ExceptionHandler.CreateUserException(ErrorCode.ThreadAbsentForWorkerTask, null, workerTaskType);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification="Needed")]
        public int FindThreadPoolAndGetQueueSize(WorkerTaskType workerTaskType)
        {
            int queueSize = 0;
            // found is needed because a matching pool with an empty queue gives 0, the same as
            // queueSize's start value. Without the flag, a match could not be told apart from no
            // match.
            bool found = false;
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("workerTaskType", workerTaskType);
            foreach (KeyValuePair<Int16, ThreadPool<JobThread>> item in this)
            {
                CustomJobThreadPool jobTheadpool = (item.Value as CustomJobThreadPool);
                if ((jobTheadpool != null) && (jobTheadpool.CanPerformTask(workerTaskType)))
                {
                    queueSize = jobTheadpool.GetQueueSize;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ThreadNotFoundByWorkerTask),
                                                workerTaskType));
                throw ExceptionHandler.CreateUserException(ErrorCode.ThreadNotFoundByWorkerTask, null, workerTaskType);
            }
            return queueSize;
        }
        /// <summary>
        /// Returns a list of job thread pool settings from local configuration file or from the service profile
        /// </summary>
        private JobThreadPoolSettingsCollection GetCustomJobThreadPools()
        {
            // The app configuration section is read only when there is no service profile. With a
            // profile, its CustomJobThreadPools collection is returned instead and this local
            // collection is not used.
            JobThreadPoolSettingsCollection jtpCollection = new JobThreadPoolSettingsCollection();
            // if regular if not in clustered mode (i.e. no web.config Service Profile), get the ThreadPool configuration from app.config otherwise use the info fetched from DB.
            if (CoreWorkerSettings.ServiceProfile == null)
            {
                CustomJobThreadPoolsConfig jtpSection = ConfigurationManager.GetSection(CoreWorkerConstants.CoreWorkerConfigSettingSection) as CustomJobThreadPoolsConfig;

                foreach (JobThreadPoolConfig jtp in jtpSection.JobThreadPools)
                {
                    // Each configuration element is copied field by field into a
                    // JobThreadPoolSettings, so both sources give Initialize the same settings
                    // type.
                    jtpCollection.Add(new JobThreadPoolSettings
                                      {
                                          Id = jtp.Id,
                                          Size = jtp.Size,
                                          WorkerTasks = jtp.WorkerTasks
                                      });
                }
                return jtpCollection;
            }
            return CoreWorkerSettings.ServiceProfile.CustomJobThreadPools;
        }
        #endregion
    }
}
