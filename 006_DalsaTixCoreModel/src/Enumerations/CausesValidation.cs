using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies whether validation is caused
    /// </summary>
    [DataContract]
    public enum CausesValidation
    {
        /// <summary>
        /// True
        /// </summary>
        [EnumMember]
        True = 1,
        /// <summary>
        /// False
        /// </summary>
        [EnumMember]
        False = 0
    }
}
