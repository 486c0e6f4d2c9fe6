/*
 * Holds a log-on attempt limit and a lock time in minutes, each an Int16 capped at 32767.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AccountSettings
    {
        [DataMember]
        public Int16 MaximumNumberOfLogOnAttempts { get; set; }

        [DataMember]
        public Int16 LockTimeoutInMinutes { get; set; }
    }
}
