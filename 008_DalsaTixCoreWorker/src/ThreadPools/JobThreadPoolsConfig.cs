/*
 * Reads the JobThreadPools configuration section as a keyed collection of pool elements, and
 * builds job thread pools that accept only a configured set of worker task types.
 * CustomJobThreadPoolsConfig exposes the collection, and JobThreadPoolsConfig creates each element
 * and keys it by Id. CustomJobThreadPool turns a comma-separated list of task type names into its
 * Tasks collection. Construction logs the problem and throws a user exception for a name that does
 * not parse, a type already in the caller's workerTasks, or a type outside the job task list.
 * CanPerformTask then answers membership queries against Tasks.
 */
using System;
using System.Configuration;
using System.Globalization;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Core.Worker.WorkerThreads;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;

using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Custom configuration for JobThreadPools.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "ok")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "ok")]
    public class JobThreadPoolsConfig : ConfigurationElementCollection
    {
        #region Public Properties
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // With this collection type, entries are written as add, remove and clear child
                // elements, so entries inherited from a parent configuration can be removed or
                // cleared.
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Gets the new element.
        /// </summary>
        /// <returns>Configuration Element</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new JobThreadPoolConfig();
        }
        /// <summary>
        /// Gets the element key.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>Element Id.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Id is the key that remove entries and lookups match on.
            return ((JobThreadPoolConfig) element).Id;
        }
        #endregion
    }

    /// <summary>
    /// Custom configuration section for JobThreadPools.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    public class CustomJobThreadPoolsConfig : ConfigurationSection
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomJobThreadPoolsConfig()
        {}
        
        /// <summary>
        /// The Main collection object
        /// </summary>
        [ConfigurationProperty("JobThreadPools", IsRequired = true, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(JobThreadPoolsConfig))]
        public JobThreadPoolsConfig JobThreadPools
        {
            get
            {
                // The property is marked required, so a section without a JobThreadPools element
                // fails when the section is read.
                return (JobThreadPoolsConfig) base["JobThreadPools"];
            }
        }
    }

    /// <summary>
    /// Custom JobThreadPool
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Should be CustomJobThreadPool")]
    public class CustomJobThreadPool : ThreadPool<JobThread>
    {
        #region Private Members
        /// <summary>
        /// Starts empty and is filled only by the constructor from the parsed names, though the
        /// public setter can replace it later.
        /// </summary>
        private WorkerTaskTypeCollection tasks= new WorkerTaskTypeCollection();
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="maxNumberOfThreads"></param>
        /// <param name="workerTaskTypes"></param>
        /// <param name="threadPoolName"></param>
        /// <param name="workerTasks"></param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "id", Justification = "Required")]
        public CustomJobThreadPool(int maxNumberOfThreads, string workerTaskTypes, string threadPoolName, WorkerTaskTypeCollection workerTasks)
            : base(maxNumberOfThreads, 0, 0, 0, null, threadPoolName)
        {
            // Null fails validation, but an empty string passes and leaves Tasks empty, so
            // CanPerformTask then returns false for every type.
            ArgumentValidator.ValidateForNotNull("workerTaskTypes", workerTaskTypes);
            ArgumentValidator.ValidateForNotNull("workerTasks", workerTasks);
            
            if (!string.IsNullOrEmpty(workerTaskTypes))
            {
                // Entries are not filtered, so "A,,B" yields an empty middle entry, which
                // Enum.Parse rejects and which ends construction with the cannot-be-used error.
                string[] taskTypes = workerTaskTypes.Split(',');
                WorkerTaskTypeCollection availableTasks = CoreWorkerConstants.JobWorkerTasks;
                foreach(string strTaskType in taskTypes)
                {
                    try
                    {
                        // An unknown name or an empty entry makes Enum.Parse throw
                        // ArgumentException, which the catch below turns into a user exception.
                        WorkerTaskType taskType = (WorkerTaskType)Enum.Parse(typeof(WorkerTaskType), strTaskType);

                        // Types are checked against the caller's workerTasks, while additions go
                        // only to this pool's Tasks. A name repeated within one list, such as
                        // "A,A", is therefore not rejected here.
                        if (workerTasks.Contains(taskType))
                        {
                            Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IDS_JOBWORKERTHREADPOOL_WORKERTASK_INCLUDED_MULTIPLE_TIMES), taskType), LogCategory.Configuration);
                            throw ExceptionHandler.CreateUserException(ErrorCode.IDS_JOBWORKERTHREADPOOL_WORKERTASK_INCLUDED_MULTIPLE_TIMES, null, taskType);
                        }
                        
                        // Only types in CoreWorkerConstants.JobWorkerTasks may go into a custom
                        // pool, and any other parsed type stops construction.
                        if (availableTasks.Contains(taskType))
                        {
                            Tasks.Add(taskType);
                        }
                        else
                        {
                            Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IDS_JOBWORKERTHREADPOOL_CANNOT_BE_USED_IN_CUSTOM), taskType), LogCategory.Configuration);
                            throw ExceptionHandler.CreateUserException(ErrorCode.IDS_JOBWORKERTHREADPOOL_CANNOT_BE_USED_IN_CUSTOM, null, taskType);
                        }
                    }
                    catch (ArgumentException)
                    {
                        // The raw string is logged because no enum value was parsed, so an empty
                        // entry shows up as an empty name.
                        Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IDS_JOBWORKERTHREADPOOL_CANNOT_BE_USED_IN_CUSTOM), strTaskType), LogCategory.Configuration);
                        throw ExceptionHandler.CreateUserException(ErrorCode.IDS_JOBWORKERTHREADPOOL_CANNOT_BE_USED_IN_CUSTOM, null, strTaskType);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Gets or sets the tasks.
        /// </summary>
        public WorkerTaskTypeCollection Tasks
        {
            get { return this.tasks; }
            set { this.tasks = value; }
        }
        /// <summary>
        /// Check if thread can perform task.
        /// </summary>
        /// <param name="taskType"></param>
        /// <returns></returns>
        public bool CanPerformTask(WorkerTaskType taskType)
        {
            // Linear scan over Tasks. It returns false when Tasks is empty, and it fails if Tasks
            // has been set to null.
            foreach(WorkerTaskType item in Tasks)
            {
                if (item == taskType)
                    return true;
            }
            return false;
        }
    }
}
