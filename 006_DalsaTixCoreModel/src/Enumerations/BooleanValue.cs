namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Boolean Value.
    /// </summary>
    [DataContract]
    public enum BooleanValue
    {
        /// <summary>
        /// True.
        /// </summary>
        [EnumMember]
        True = 1,

        /// <summary>
        /// False.
        /// </summary>
        [EnumMember]
        False = 0,
    }
}
