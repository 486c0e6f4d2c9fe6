/*
 * None is set to 0, and FormControl, FormVariable and GlobalVariable follow it implicitly as 1, 2
 * and 3.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum DynamicMessageType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        FormControl,
        [EnumMember]
        FormVariable,
        [EnumMember]
        GlobalVariable,
        [EnumMember]
        DataItem = 1
    }
}
