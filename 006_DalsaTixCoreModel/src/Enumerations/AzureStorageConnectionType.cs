/*
 * Lists the ways a connection to Azure Storage can be set up, as data-contract enum members
 * numbered implicitly from AccessKey at 0.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// AzureStorageConnectionType Enumeration.
    /// </summary>
    [DataContract]
    public enum AzureStorageConnectionType
    {
        /// <summary>
        /// AccessKey.
        /// </summary>
        [EnumMember]
        AccessKey,

        /// <summary>
        /// Microsoft Entra ID.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a connectionType")]
        [EnumMember]
        MicrosoftEntraID,

        /// <summary>
        /// SAS URL.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a connectionType")]
        [EnumMember]
        SASUrl,
        /// <summary>
        /// AccountSASToken takes 3 and SharedKey 4 from their position after SASUrl at 2; a member
        /// inserted earlier would shift both.
        /// </summary>
        [EnumMember]
        AccountSASToken,
        [EnumMember]
        SharedKey,
    }
}
