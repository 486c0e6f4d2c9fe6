namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the form attribute type.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormObjectType
    {
        /// <summary>
        /// Form.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FormSection,
        /// <summary>
        /// SPP entity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SPPEntity,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        TextByEmail,
    }
}
