namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix document signing template type
    /// </summary>
    [DataContract]
    public enum GarrotixDocumentSigningTemplateType
    {
        /// <summary>
        /// Garrotix
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garrotix", Justification = "Needed")]
        Garrotix,

        /// <summary>
        /// Generated document
        /// </summary>
        [EnumMember]
        GeneratedDocument,

        /// <summary>
        /// Garrotix template (the names other callers use)
        /// </summary>
        [EnumMember]
        GarrotixTemplate = Garrotix,
        [EnumMember]
        GarroTix = Garrotix
    }
}
