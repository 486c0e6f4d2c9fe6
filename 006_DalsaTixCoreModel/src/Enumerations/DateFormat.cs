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
        DateTimePattern,
        LongForm,
        NotSet,
        dddd_d_MMMM_yyyy,
    }
}
