namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// Represents a data center identity.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok for now")]
    [DataContract]
    public class DataCenterIdentity
    {
        /// <summary>
        /// Gets or sets the Id of a data center.
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        /// <summary>
        /// Gets or sets the name of a data center.
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The invariant culture keeps the text stable across server locales; a null Id or Name
            // formats as empty text, for example "Id:, Name:x".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
