/*
 * Error marker styles numbered 0 to 4. IconAndText is its own value 4, not Icon | Text, which
 * would be 3.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{    
    [DataContract]
    public enum ErrorOption
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        Asterisk = 1, 
        [EnumMember]
        Icon = 2,
        [EnumMember]
        Text = 3,
        [EnumMember]
        IconAndText = 4,
    }
}
