/*
 * Groups the expiration intervals and the notification process identity used for multi-factor
 * authentication; Initialize, run by the constructor and before deserialization, creates both so
 * neither starts null.
 */
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class MultiFactorAuthenticationSettings
    {
        public MultiFactorAuthenticationSettings()
        {
            Initialize();
        }

        [DataMember]
        public AuthenticationExpirationIntervals ExpirationIntervals { get; set; }

        /// <summary>
        /// Marked optional, so a payload without it keeps the empty identity created in Initialize.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ProcessIdentity NotificationProcessIdentity { get; set; }

        private void Initialize()
        {
            this.ExpirationIntervals = new AuthenticationExpirationIntervals();
            this.NotificationProcessIdentity = new ProcessIdentity();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
