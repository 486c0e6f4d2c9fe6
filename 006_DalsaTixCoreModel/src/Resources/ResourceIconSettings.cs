namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;

    /// <summary>
    /// ResourceIconSettings is a container class for resource icon settings.
    /// </summary>
    [DataContract]
    public class ResourceIconSettings
    {
        /// <summary>
        /// The backing fields have no defaults, so each icon link stays null until it is set or
        /// deserialized.
        /// </summary>
        private Uri workerResourceIconUrl;
        private Uri groupIconUrl;
        private Uri externalResourceIconUrl;

        /// <summary>
        /// Gets or sets WorkerResourceIconUrl.
        /// </summary>
        [DataMember]
        public Uri WorkerResourceIconUrl
        {
            // The getter and setter pass the value straight through with no validation, so
            // relative or null URIs are accepted as given.
            get { return this.workerResourceIconUrl; }
            set { this.workerResourceIconUrl = value; }
        }

        /// <summary>
        /// Gets or sets GroupIconUrl.
        /// </summary>
        [DataMember]
        public Uri GroupIconUrl
        {
            get { return this.groupIconUrl; }
            set { this.groupIconUrl = value; }
        }

        /// <summary>
        /// Gets or sets ExternalResourceIconUrl.
        /// </summary>
        [DataMember]
        public Uri ExternalResourceIconUrl
        {
            get { return this.externalResourceIconUrl; }
            set { this.externalResourceIconUrl = value; }
        }
    }
}
