namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Defines the Display options.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum Display
    {
        /// <summary>
        /// Displays the text.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Text,

        /// <summary>
        /// Displays the value and the text.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ValueAndText,
        [System.Runtime.Serialization.EnumMember]
        Columns = ValueAndText,
        [System.Runtime.Serialization.EnumMember]
        Dual = ValueAndText,
        [System.Runtime.Serialization.EnumMember]
        SeparateText = ValueAndText,
        [System.Runtime.Serialization.EnumMember]
        TextAndValue = ValueAndText,
        [System.Runtime.Serialization.EnumMember]
        Description = 6,
    }
}
