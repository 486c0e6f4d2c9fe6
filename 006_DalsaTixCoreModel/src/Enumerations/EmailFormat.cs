/*
 * Email body formats as data-contract values: Text is 0, Html 1 and Dynamic 2, so an unset format
 * reads as Text.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EmailFormat
    {
        [EnumMember]
        Text = 0,
        [EnumMember]
        Html = 1, 
        [EnumMember]
        Dynamic = 2,
    }
}
