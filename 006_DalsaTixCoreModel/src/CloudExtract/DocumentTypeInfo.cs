/*
 * Describes a document type as a data contract: its name, description, fields, premium and free
 * flags, license identity and an OCR skip flag. During deserialization, Fields and LicenseIdentity
 * are set to empty instances before any member data is read, so neither is null when the payload
 * leaves them out.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Projects;
namespace DalsaTix.Core.Model.CloudExtract
{
    /// <summary>
    /// DocumentTypeInfo.
    /// </summary>
    [DataContract]
    public class DocumentTypeInfo
    {
        /// <summary>
        /// Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Fields.
        /// </summary>
        [DataMember]
        public FieldCollection Fields { get; set; }
        /// <summary>
        /// IsPremiumType.
        /// </summary>
        [DataMember]
        public bool IsPremiumType { get; set; }
        /// <summary>
        /// IsFree.
        /// </summary>
        [DataMember]
        public bool IsFree { get; set; }
        /// <summary>
        /// LicenseIdentity.
        /// </summary>
        [DataMember]
        public LicenseIdentity LicenseIdentity { get; set; }
        /// <summary>
        /// SkipOcr
        /// </summary>
        [DataMember]
        public bool SkipOcr { get; set; }

        /// <summary>
        /// Only OnDeserializing calls this, so an object created with new keeps both properties
        /// null.
        /// </summary>
        void Initialize()
        {
            Fields = new FieldCollection();
            LicenseIdentity = new LicenseIdentity();
        }

        /// <summary>
        /// The data contract serializer skips constructors, so this hook supplies the defaults;
        /// values present in the payload then overwrite them.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
