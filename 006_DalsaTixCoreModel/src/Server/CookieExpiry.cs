/*
 * Describes a cookie expiry as a Duration interval plus an expiry type, which defaults to Absolute
 * with a new Duration.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Targets;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class CookieExpiry
    {
        public CookieExpiry()
        {
            Initialize();
        }

        [DataMember]
        public Duration Interval { get; set; }

        [DataMember]
        public CookieExpiryType CookieExpiryType { get; set; }

        private void Initialize()
        {
            CookieExpiryType = CookieExpiryType.Absolute;
            Interval = new Duration();
        }

        /// <summary>
        /// DataContractSerializer does not call the constructor, so this hook applies the Absolute
        /// default and a non-null Interval before members are read.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
