/*
 * Holds a serializable Id and Name pair for an authentication provider, plus a culture-independent
 * ToString that gives "Id:{Id}, Name:{Name}".
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class AuthenticationProviderIdentity
    {
        /// <summary>
        /// Both fields start as empty strings, so a newly built instance returns "" rather than
        /// null.
        /// </summary>
        private string id = string.Empty;
        private string name = string.Empty;

        [DataMember]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// For diagnostics only.
        /// </summary>
        public override string ToString()
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Id:{0}, Name:{1}",
                this.Id,
                this.Name);
        }

        void Initialize()
        {
        }

        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Runs before the data members are read, because the data contract serializer skips
        /// constructors and field initializers. Initialize is the hook for setting defaults here,
        /// and it sets none yet.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
