using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// Represents a data contract for providing Json web signatures.
    /// </summary>
    [DataContract]
    public class JsonWebSignature
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonWebSignature"/> class.
        /// </summary>
        public JsonWebSignature()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the base64 en/de coded JSON web signature certificate data.
        /// </summary>
        /// <value>The base64 en/de coded JSON web signature certificate data.</value>
        [DataMember]
        public string Base64CertificateRawData { get; set; }

        /// <summary>
        /// Gets or sets the password of JSON web signature certificate data.
        /// </summary>
        /// <value>The password of JSON web signature certificate data.</value>
        [DataMember]
        public string CertificatePassword { get; set; }

        /// <summary>
        /// Gets or sets the unique JSON web signature token ID.
        /// </summary>
        /// <value>The unique JSON web signature token ID.</value>
        [DataMember]
        public object TokenKeyId { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Sets no defaults. The constructor and deserialization both call it, so any default added
        /// here applies to both paths.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook is the only path by which
        /// deserialized instances reach Initialize.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
