/*
 * Holds a serializable set of logon details: a short protocol code, an Unconditional flag, and the
 * user name, display name and email address. Each value has a public get and set, and nothing in
 * this type checks it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// Log on settings.
    /// </summary>
    [DataContract]
    public class LogOnSettings
    {
        /// <summary>
        /// Logon Protocol used in this instance.
        /// </summary>
        [DataMember]
        public short Protocol
        {
            get;
            set;
        }

        [DataMember]
        public bool Unconditional
        {
            get;
            set;
        }

        [DataMember]
        public string UserName
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string EmailAddress
        {
            get;
            set;
        }

        void Initialize()
        {
        }

        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// The data contract serializer calls this before it reads the members, and Initialize sets
        /// no defaults, so any member missing from the data keeps its type default: 0, false or
        /// null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
