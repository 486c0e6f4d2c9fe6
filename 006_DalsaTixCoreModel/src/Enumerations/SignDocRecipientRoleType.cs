namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides recipient as type
    /// </summary>
    [DataContract]
    public enum SignDocRecipientRoleType
    {
        /// <summary>
        /// Value representing signer
        /// </summary>
        [EnumMember]
        Signer,

        /// <summary>
        /// Value representing reviewer
        /// </summary>
        [EnumMember]
        Reviewer
    }
}
