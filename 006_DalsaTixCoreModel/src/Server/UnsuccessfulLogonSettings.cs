/*
 * Holds the logon attempt limit and lock timeout as a data contract, defaulting to 0 attempts and
 * 30 minutes through Initialize, which also runs before deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class UnsuccessfulLogonSettings
    {
        public UnsuccessfulLogonSettings()
        {
            Initialize();
        }

        [DataMember]
        public int MaximumNumberOfLogonAttempts { get; set; }

        /// <summary>
        /// Optional, so a payload without it keeps the 30-minute default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int LockTimeoutInMinutes { get; set; }

        private void Initialize()
        {
            this.MaximumNumberOfLogonAttempts = 0;
            this.LockTimeoutInMinutes = 30;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
