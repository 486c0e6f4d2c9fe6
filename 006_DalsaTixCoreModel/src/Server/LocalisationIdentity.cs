namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents the identity of a group of localisation strings
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataContract]
    public class LocalisationIdentity
    {
        /// <summary>
        /// Gets or sets the unique identifier of the string group.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the version number of the stringss group
        /// </summary>
        [DataMember]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the Language the of strings
        /// </summary>
        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Type of the owner of the localization strings
        /// </summary>
        [DataMember]
        public OwnerType OwnerType { get; set; }

        /// <summary>
        /// Returns the Identity in String format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Uses the invariant culture so Version prints with a dot, e.g. "Id:a, Version:1.5,
            // Language:en, OwnerType:…", whatever the server culture.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Version:{1}, Language:{2}, OwnerType:{3}", this.Id, this.Version, this.Language, this.OwnerType);
        }
    }
}
