/*
 * Holds one automatic-activity entry: the activity's identity, type, automatic flag, pool id, a
 * retry count, an optional timeout check time and a reference to a ThreadPoolManager of
 * AutoActivityThread. It can be built empty or from a LockedActivity. Building it from a
 * LockedActivity copies the activity's identity, type, flag and pool id and resets the retry and
 * timeout state. Clone gives a copy whose JobActivityIdentity is replaced separately, while the
 * other references stay shared.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    [Serializable]
    [DataContract]
    public class AutoActivityInfo
    {
        #region Fields
        private WorkerTask workerTask;
        private JobActivityIdentity jobActivityIdentity;
        private ActivityType activityType;
        private bool automatic;
        private short poolId;
        private short autoActivityRetryCount;
        /// <summary>
        /// Null means no timeout check time has been recorded; the LockedActivity constructor sets
        /// it to null explicitly.
        /// </summary>
        private DateTime? activityTimeoutCheckTime;
        /// <summary>
        /// This reference is null after the LockedActivity constructor. Clone copies the reference,
        /// so a clone points at the same manager as its original.
        /// </summary>
        private ThreadPoolManager<Worker.WorkerThreads.AutoActivityThread> autoActivitiesThreadPoolMgr;
        #endregion Fields

        #region Constructors

        public AutoActivityInfo()
        {
            jobActivityIdentity = new JobActivityIdentity();
        }

        /// <summary>
        /// Starts a fresh entry from a locked activity: retries begin at zero, no timeout check
        /// time is set and no pool manager is attached.
        /// </summary>
        public AutoActivityInfo(LockedActivity lockedActivity)
        {
            // lockedActivity is checked with ArgumentValidator.ValidateForNotNull before any of
            // its members are read.
            ArgumentValidator.ValidateForNotNull("lockedActivity", lockedActivity);
            jobActivityIdentity = lockedActivity.JobActivityIdentity;
            ActivityType = lockedActivity.ActivityType;
            Automatic = lockedActivity.Automatic;
            PoolId = lockedActivity.PoolId;
            ActivityTimeoutCheckTime = null;
            autoActivityRetryCount = 0;
            autoActivitiesThreadPoolMgr = null;
        }
        #endregion Constructors

        #region Properties

        [DataMember]
        public ThreadPoolManager<Worker.WorkerThreads.AutoActivityThread> AutoActivitiesThreadPoolMgr
        {
            get
            {
                return autoActivitiesThreadPoolMgr;
            }
            set
            {
                autoActivitiesThreadPoolMgr = value;
            }
        }

        [DataMember]
        public JobActivityIdentity JobActivityIdentity
        {
            get
            {
                return jobActivityIdentity;
            }
            set
            {
                jobActivityIdentity = value;
            }
        }
        
        [DataMember]
        public ActivityType ActivityType
        {
            get
            {
                return activityType;
            }
            set
            {
                activityType = value;
            }
        }
        
        [DataMember]
        public bool Automatic
        {
            get
            {
                return automatic;
            }
            set
            {
                automatic = value;
            }
        }
        
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember]
        public short PoolId
        {
            get { return poolId; }
            set { poolId = value; }
        }
     
        [DataMember]
        public short AutoActivityRetryCount
        {
            get { return autoActivityRetryCount; }
            set { autoActivityRetryCount = value; }
        }
        
        [DataMember]
        public DateTime? ActivityTimeoutCheckTime
        {
            get { return activityTimeoutCheckTime; }
            set { activityTimeoutCheckTime = value; }
        }
        #endregion

        /// <summary>
        /// MemberwiseClone copies every field shallowly, so the count, pool id, flags and nullable
        /// time are copied as values. The identity is then replaced with the result of
        /// JobActivityIdentity.Clone(), so it is the only member copied separately; the thread pool
        /// manager reference stays shared with the original.
        /// </summary>
        public AutoActivityInfo Clone()
        {
            AutoActivityInfo newAutoActivityInfo = (AutoActivityInfo)MemberwiseClone();
            newAutoActivityInfo.jobActivityIdentity = JobActivityIdentity.Clone();
            return newAutoActivityInfo;
        }
    }
}
