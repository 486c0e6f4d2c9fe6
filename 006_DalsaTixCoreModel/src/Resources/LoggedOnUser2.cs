/*
 * Records a logged-on user's resource identity, user id, log-on protocols and last access time,
 * with the identity and id starting as null.
 */
namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class LoggedOnUser2
    {
        public LoggedOnUser2()
        {
            Initialize();
        }

        [DataMember]
        public ResourceIdentity Resource { get; set; }
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string LogOnProtocols { get; set; }
        [DataMember]
        public DateTime LastAccessTime { get; set; }


        /// <summary>
        /// Leaves Resource and UserId null, unlike sibling types that create an empty identity, so
        /// callers must check them for null.
        /// </summary>
        void Initialize()
        {
            Resource = null;
            UserId = null;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
