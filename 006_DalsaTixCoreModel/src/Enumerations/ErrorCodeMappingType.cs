/*
 * Error code mapping sources with explicit values 0 to 8, one per member. Static is 0 and so the
 * default, and None is 5 rather than 0.
 */
using System.ServiceModel;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ErrorCodeMappingType
    {
        [EnumMember]
        Static = 0,
        [EnumMember]
        ErrorCode = 1,
        [EnumMember]
        ErrorCodeMessage = 2,
        [EnumMember]
        Description = 3,
        [EnumMember]
        DispatchDomainMessageErrorCode = 4,
        [EnumMember]
        None = 5,
        [EnumMember]
        NumericErrorCode = 6,
        [EnumMember]
        StatusCode = 7,
        [EnumMember]
        Text = 8, 
    }
}
