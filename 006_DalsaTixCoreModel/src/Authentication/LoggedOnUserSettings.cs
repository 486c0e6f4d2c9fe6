using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// Serializable per-user settings that hold the details needed to log the user off the
    /// federated provider.
    /// </summary>
    [DataContract]
    public class LoggedOnUserSettings
    {
        /// <summary>
        /// Creates and initializes an instance of the <see cref="LoggedOnUserSettings"/> class.
        /// </summary>
        public LoggedOnUserSettings()
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// The details needed to log the user off the federated provider.
        /// </summary>
        [DataMember]
        public FederatedProviderLogOffSettings ProviderLogOffDetails { get; set; }

        #endregion Properties

        #region Private methods.

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
            // Created on construction and, through OnDeserializing, before members are read, so it
            // is non-null unless the data holds it as null. Its own Initialize makes NameId and
            // SessionIndex empty strings.
            ProviderLogOffDetails = new FederatedProviderLogOffSettings();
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
            Initialize();
        }

        #endregion
    }
}
