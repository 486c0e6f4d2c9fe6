namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// BusinessRuleParameterType.
    /// </summary>
    [DataContract]
    public enum BusinessRuleParameterType
    {
        /// <summary>
        /// Input.
        /// </summary>
        [EnumMember]
        Input = 0,

        /// <summary>
        /// Output.
        /// </summary>
        [EnumMember]
        Output = 1,
    }
}
