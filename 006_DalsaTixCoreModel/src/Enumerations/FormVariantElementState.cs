/*
 * Lists the states a form variant element can take. NotSpecified is an alias of None, so both
 * names mean 0, which is also the default value.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FormVariantElementState
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Hidden,
        [EnumMember]
        Disabled,
        [EnumMember]
        Mandatory,
        [EnumMember]
        Optional,
        [EnumMember]
        ReadOnly,
        [EnumMember]
        NotSpecified = None
    }
}
