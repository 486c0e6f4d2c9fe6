namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Sort order
    /// </summary>
    [DataContract]
    public enum SortOrder
    {
        /// <summary>
        /// Ascending
        /// </summary>
        [EnumMember]
        [Description("ASC")]
        Ascending,

        /// <summary>
        /// Descending
        /// </summary>
        [EnumMember]
        [Description("DESC")]
        Descending
    }
}
