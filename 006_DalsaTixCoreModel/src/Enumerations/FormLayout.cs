namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the type of layout to use for arranging the controls on a form.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormLayout
    {
        /// <summary>
        /// Fixed layout.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Fixed,
        /// <summary>
        /// Flow layout.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Flow
    }
}
