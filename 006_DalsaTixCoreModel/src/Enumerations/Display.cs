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
        Columns = ValueAndText,
        Dual = ValueAndText,
        SeparateText = ValueAndText,
        TextAndValue = ValueAndText,
        [System.Runtime.Serialization.EnumMember]
        Description = 6,
    }
}
