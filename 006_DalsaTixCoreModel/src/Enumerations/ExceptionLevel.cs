/*
 * Exception severity levels, Error 0, Warning 1 and Information 2, so an unset level reads as
 * Error.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExceptionLevel
    {
        [EnumMember]
        Error =0,
        [EnumMember]
        Warning, 
        [EnumMember]
        Information
    }
}
