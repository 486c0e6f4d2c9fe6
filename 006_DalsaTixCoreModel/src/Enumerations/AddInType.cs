namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of Add In Types
    /// </summary>
    [DataContract]
    public enum AddInType
    {
        /// <summary>
        /// Custom Process Node
        /// </summary>
        [EnumMember]
        CustomProcessNode,

        /// <summary>
        /// Custom Form Control
        /// </summary>
        [EnumMember]
        CustomFormControl,

        /// <summary>
        /// Export/ Import
        /// </summary>
        [EnumMember]
        ExportImport,

        /// <summary>
        /// Flow
        /// </summary>
        [EnumMember]
        Flow,

        /// <summary>
        /// Integration
        /// </summary>
        [EnumMember]
        Integration,

        /// <summary>
        /// Service
        /// </summary>
        [EnumMember]
        Service,

        /// <summary>
        /// Integration node
        /// </summary>
        [EnumMember]
        IntegrationNode,

        /// <summary>
        /// Business process
        /// </summary>
        [EnumMember]
        BusinessProcess
    }
}
