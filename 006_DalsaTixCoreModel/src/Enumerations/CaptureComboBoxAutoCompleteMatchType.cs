namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Match types for matching against a choice list.
    /// </summary>
    [DataContract]
    public enum CaptureComboBoxAutoCompleteMatchType
    {
        /// <summary>
        /// Indicates the typed value can match the full choice item.
        /// </summary>
        [EnumMember]
        ContainsMatch,

        /// <summary>
        /// Indicates the typed value is matched at the start of the choice item.
        /// </summary>
        [EnumMember]
        StartsWithMatch,
        [EnumMember]
        None = 2,
        [EnumMember]
        PrefixMatch = 3
    }
}
