namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Search item type
    /// </summary>
    [DataContract]
    public enum SearchItemType
    {
        /// <summary>
        ///  All item type.
        /// </summary>
        [EnumMember]
        All,

        /// <summary>
        /// Process item type
        /// </summary>
        [EnumMember]
        BusinessProcess,

        /// <summary>
        /// Form item type
        /// </summary>
        [EnumMember]
        Form,

        /// <summary>
        /// Site item type
        /// </summary>
        [EnumMember]
        Site,

        /// <summary>
        /// Skin item type
        /// </summary>
        [EnumMember]
        Skin,

        /// <summary>
        /// Document group type
        /// </summary>
        [EnumMember]
        DocumentGroup,

        /// <summary>
        /// Folder type
        /// </summary>
        [EnumMember]
        FolderType,

        /// <summary>
        /// Classification type
        /// </summary>
        [EnumMember]
        ClassificationGroup,

        /// <summary>
        /// Document type variant type
        /// </summary>
        [EnumMember]
        DocumentTypeVariant,

        /// <summary>
        /// Form variant type
        /// </summary>
        [EnumMember]
        FormVariant,

        /// <summary>
        /// Form template type
        /// </summary>
        [EnumMember]
        FormTemplate,

        /// <summary>
        /// Activity variant type
        /// </summary>
        [EnumMember]
        ActivityVariant,

        /// <summary>
        /// Document type with custom zoom type
        /// </summary>
        [EnumMember]
        DocumentTypeWithCustomZoom,

        /// <summary>
        /// Document type type
        /// </summary>
        [EnumMember]
        DocumentType,

        /// <summary>
        /// Job schedule type
        /// </summary>
        [EnumMember]
        JobSchedule,

        /// <summary>
        /// Data model type
        /// </summary>
        [EnumMember]
        DataModel,

        /// <summary>
        /// Package type
        /// </summary>
        [EnumMember]
        Package,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CaptureDocumentType,
        [EnumMember]
        CaptureForm,
        [EnumMember]
        DocVariant,
        [EnumMember]
        Document,
        [EnumMember]
        DocumentVariant,
        [EnumMember]
        Process,
        [EnumMember]
        Variant,
        [EnumMember]
        WebSite,
        [EnumMember]
        Extraction,
    }
}
