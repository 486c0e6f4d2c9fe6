using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The account a resource's work runs under.
    /// </summary>
    [DataContract]
    public enum ImpersonationType
    {
        [EnumMember]
        DefaultAccount = 0,

        [EnumMember]
        SpecifiedAccount = 1
    }
}
