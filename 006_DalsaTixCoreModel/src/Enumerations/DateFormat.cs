namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the various date formats
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DateFormat
    {
        /// <summary>
        /// date
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Date,

        /// <summary>
        /// date and time
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DateAndTime,
        [System.Runtime.Serialization.EnumMember]
        DateTimePattern,
        [System.Runtime.Serialization.EnumMember]
        LongForm,
        [System.Runtime.Serialization.EnumMember]
        NotSet,
        [System.Runtime.Serialization.EnumMember]
        dddd_d_MMMM_yyyy,
    }
}
