namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    /// <summary>
    /// Implicit values run 0 to 3 in declaration order; append new members at the end.
    /// </summary>
    [DataContract]
    public enum CrmActionType
    {
        /// <summary>
        /// Create.
        /// </summary>
        [EnumMember]
        Create,
        /// <summary>
        /// Update.
        /// </summary>
        [EnumMember]
        Update,
        /// <summary>
        /// Delete.
        /// </summary>
        [EnumMember]
        Delete,
        /// <summary>
        /// Retrieve.
        /// </summary>

        [EnumMember]
        Retrieve
    }
}
