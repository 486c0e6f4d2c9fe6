using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    ///  Import/export package summary.
    /// </summary>
    /// <typeparam name="TIdentityClass">The type of the identity class.</typeparam>
    [DataContract]
    public class ImportExportPackageSummary<TIdentityClass>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportPackageSummary{TIdentityClass}"/> class.
        /// </summary>
        public ImportExportPackageSummary()
        {
            // Sets LastModifiedBy to an empty ResourceIdentity, so it is never null on a freshly
            // built summary.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the identity of the class.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public TIdentityClass Identity { get; set; }

        /// <summary>
        /// Gets or sets the user who recently modified the class.
        /// </summary>
        /// <value>
        /// The user who recently modified the class.
        /// </value>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets date of last modification.
        /// </summary>
        /// <value>
        /// The date of last modification.
        /// </value>
        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Initializes object properties.
        /// </summary>
        private void Initialize()
        {
            this.LastModifiedBy = new ResourceIdentity();
            // DateTime.MinValue, the default, not the current time.
            this.LastModified = new DateTime();
        }

        /// <summary>
        /// Initializes uninitialized properties during deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so defaults are set here before
            // members are read; a payload that omits LastModifiedBy still leaves it non-null.
            this.Initialize();
        }
    }
}
