using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// How much content to copy in documents
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "ok")]
    public enum CopyDocumentOptions
    {
        /// <summary>
        /// Copy fields and system fields
        /// </summary>
        [EnumMember]
        CopyFieldsAndSystemFields,
        /// <summary>
        /// Copy Document type
        /// </summary>
        [EnumMember]
        CopyDocumentType,
        /// <summary>
        /// Copy all fields and document types
        /// </summary>
        [EnumMember]
        CopyAllFieldsAndDocumentType,
        [EnumMember]
        None,
        [EnumMember]
        DocumentAndFields = CopyAllFieldsAndDocumentType,
        [EnumMember]
        DocumentOnly = CopyDocumentType,
        [EnumMember]
        FieldsOnly = CopyFieldsAndSystemFields,
    }
}
