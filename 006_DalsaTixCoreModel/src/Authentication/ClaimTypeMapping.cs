/*
 * Holds one serializable claim type name and a flag marking whether its value is entered manually.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// Claim type mapping.
    /// </summary>
    [DataContract]
    public class ClaimTypeMapping
    {
        [DataMember]
        public string ClaimType
        {
            get;
            set;
        }

        [DataMember]
        public bool InputManually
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
        /// Runs before deserialization fills the members and calls the empty Initialize.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
