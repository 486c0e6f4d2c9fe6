namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies data model status.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataModelStatus
    {
        /// <summary>
        /// Data Model status is saved.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Saved,

        /// <summary>
        /// Data Model status is released.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Released
    }
}
