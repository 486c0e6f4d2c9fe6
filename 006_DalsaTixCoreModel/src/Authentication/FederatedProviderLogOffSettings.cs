using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class FederatedProviderLogOffSettings
    {
        /// <summary>
        /// Creates and initializes an instance of the <see cref="FederatedProviderLogOffSettings"/> class.
        /// </summary>
        public FederatedProviderLogOffSettings()
        {
            Initialize();
        }

        #region Public Properties	
        /// <summary>
        /// The Name ID used to sign a user onto our application.
        /// </summary>
        [DataMember]
        public string NameId { get; set; }

        /// <summary>
        /// The session index
        /// </summary>
        [DataMember]
        public string SessionIndex { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
            // Empty strings rather than null, so NameId and SessionIndex can be read and passed on
            // without null checks when the data omits them.
            NameId = string.Empty;
            SessionIndex = string.Empty;
        }

        /// <summary>
        /// The on serializing method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not call the constructor. This runs before members are
            // read, so omitted members stay empty rather than null.
            Initialize();
        }
    }
}
