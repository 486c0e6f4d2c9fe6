namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides scrolling
    /// </summary>
    [DataContract]
    public enum Scrolling
    {
        /// <summary>
        /// Value representing form
        /// </summary>
        [EnumMember]
        Form,

        /// <summary>
        /// Value representing column
        /// </summary>
        [EnumMember]
        Column
    }
}
