/*
 * Holds process bookkeeping for script execution. ExecutorProcessIdentity pairs a process id with
 * an access time, and TenantProcessInfo pairs a process id with a tenant id. Both are read-only
 * after construction. ReferenceCounter is process-wide static state: a usage count, the last
 * access time and a terminating flag. Callers pair AddReference with Decrement, and AddReference
 * refuses new references once AppTerminating is set.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using DalsaTix.Common;
using System.Threading;
using DalsaTix.Common.ErrorHandling;
using System.Xml.Serialization;
#pragma warning disable 1591

namespace DalsaTix.Core.Model.ScriptSecurity
{
    [DataContract]
    public class ExecutorProcessIdentity
    {
        int executorProcessId;
        DateTime accessTime;

        public ExecutorProcessIdentity()
        { }

        public ExecutorProcessIdentity(int processId, DateTime time)
        {
            executorProcessId = processId;
            accessTime = time;
        }

        public int ExecutorProcessId
        {
            get
            {
                return this.executorProcessId;
            }
        }

        public DateTime AccessTime
        {
            get
            {
                return this.accessTime;
            }
        }

        /// <summary>
        /// Formats the access time with the invariant culture, so the text does not depend on the
        /// machine locale.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "ExecutorProcessId:{0}, AccessTime:{1}", ExecutorProcessId, AccessTime);
        }
    }

    [DataContract]
    public static class ReferenceCounter
    {
        static long usageCount = 0;
        /// <summary>
        /// The time is stored as DateTime.ToBinary because Interlocked has overloads for long but
        /// not for DateTime. This lets every update and read of it be atomic.
        /// </summary>
        static long lastAccessedTime = System.DateTime.Now.ToBinary();
        /// <summary>
        /// Marked volatile so a flag set on one thread is seen by AddReference calls on other
        /// threads without extra locking.
        /// </summary>
        static volatile bool appTerminating = false;
        [DataMember]
		public static bool AppTerminating
		{
            get { return ReferenceCounter.appTerminating; }
            set { ReferenceCounter.appTerminating = value; }
		} 
        /// <summary>
        /// The access time is stamped before the flag check, so a refused call still updates it.
        /// When terminating, it throws and leaves the count unchanged.
        /// </summary>
        public static void AddReference()
        {
            Interlocked.Exchange(ref ReferenceCounter.lastAccessedTime, DateTime.Now.ToBinary());

            if (appTerminating)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ReferenceCounterTerminatingApp, null);
            }
            else
            {
                Interlocked.Increment(ref ReferenceCounter.usageCount);
            }
        }

        /// <summary>
        /// Does not check the count, so calls beyond the matching AddReference calls drive it below
        /// zero.
        /// </summary>
        public static void Decrement()
        {
            Interlocked.Exchange(ref ReferenceCounter.lastAccessedTime, DateTime.Now.ToBinary());
            Interlocked.Decrement(ref ReferenceCounter.usageCount);
        }

        public static long RefCount()
        {
            // Interlocked.Read gives an untorn 64-bit read even where long reads are not atomic.
            return Interlocked.Read(ref ReferenceCounter.usageCount);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method")]
        public static DateTime GetLastAccessedDateTime()
        {
            // CompareExchange with 0 and 0 only writes when the value is already 0, so it leaves
            // the value unchanged while atomically returning the current one. That value is then
            // converted back with DateTime.FromBinary.
            return DateTime.FromBinary(Interlocked.CompareExchange(ref ReferenceCounter.lastAccessedTime, 0, 0));
        }
    }

    [DataContract]
    public class TenantProcessInfo
    {
        int executorProcessId;
        string tenantId;

        public TenantProcessInfo()
        { }

        public TenantProcessInfo(int processId, string tenantCode)
        {
            executorProcessId = processId;
            tenantId = tenantCode;
        }

        public int ExecutorProcessId
        {
            get
            {
                return this.executorProcessId;
            }
        }

        public string TenantId
        {
            get
            {
                return this.tenantId;
            }
        }
    }
}
