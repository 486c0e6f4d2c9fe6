namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum of <see cref="AjaxEnabled"/>
    /// </summary>
    [DataContract]
    public enum AjaxEnabled
    {
        /// <summary>
        /// Either
        /// </summary>
        [EnumMember]
        Default,

        /// <summary>
        /// True
        /// </summary>
        [EnumMember]
        True,

        /// <summary>
        /// False
        /// </summary>
        [EnumMember]
        False
    }
}
