using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// ActivationDate is 0 and therefore the default value.
    /// </summary>
    [DataContract]
    public enum HoldType
    {
        [EnumMember]
        ActivationDate,
        [EnumMember]
        ActivationPeriod,
        // Other names of the members above, which callers use.
        PERIOD = ActivationPeriod,
        SPECIFIC = ActivationDate
    }
}
