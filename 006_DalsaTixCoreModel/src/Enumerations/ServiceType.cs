namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    ///     Provides service type
    /// </summary>
    [DataContract]
    public enum ServiceType
    {
        /// <summary>
        ///     Value representing unknown
        /// </summary>
        [EnumMember]
        [Description("Unknown")]
        Unknown,

        /// <summary>
        ///     Value representing core worker service
        /// </summary>
        [EnumMember]
        [Description("Core worker")]
        CoreWorkerService,

        /// <summary>
        ///     Value representing export service
        /// </summary>
        [EnumMember]
        [Description("Export")]
        ExportService,

        /// <summary>
        ///     Value representing transformation service
        /// </summary>
        [EnumMember]
        [Description("Transformation")]
        TransformationService,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ALL,
        [EnumMember]
        Basic,
        [EnumMember]
        Integration = 8,
        [EnumMember]
        Interactive,
        [EnumMember]
        Internal,
        [EnumMember]
        None = 12,
        [EnumMember]
        RuntimeService,
        // The transformation server's profiles (ManagementWriter.UpdateTransServerServiceProfile), which the repository adds
        // and reads as TransformationService.
        [EnumMember]
        TransactionServer = TransformationService,
        [EnumMember]
        UpgradeService = 16,

    }
}
