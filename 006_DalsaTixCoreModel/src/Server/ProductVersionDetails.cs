/*
 * Carries product version, database version and a version hash as strings in a data contract;
 * Initialize sets nothing, so all three stay null until assigned or read from a payload.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ProductVersionDetails
    {
        public ProductVersionDetails()
        {
            Initialize();
        }

        [DataMember]
        public string ProductVersion { get; set; }
        
        [DataMember]
        public string DatabaseVersion { get; set; }

        [DataMember]
        public string ProductVersionHash { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
