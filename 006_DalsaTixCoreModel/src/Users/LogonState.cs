/*
 * Holds a serializable logon state: form name, state type, encrypted resource id and expiry time.
 * The constructor and the pre-deserialization hook share Initialize, so FormName starts empty
 * either way.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Users
{
    [DataContract]
    public class LogonState
    {
        public LogonState()
        {
            Initialize();
        }
        [DataMember]
        public string FormName { get; set; }
        [DataMember]
        public LogonStateType LogonStateType { get; set; }
        [DataMember]
        public string EncryptedResourceId { get; set; }
        [DataMember]
        public DateTime ResourceExpiryTime { get; set; }

        private void Initialize()
        {
            this.FormName = string.Empty;
        }
        /// <summary>
        /// Runs before members are read, because the data contract serializer does not call the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
