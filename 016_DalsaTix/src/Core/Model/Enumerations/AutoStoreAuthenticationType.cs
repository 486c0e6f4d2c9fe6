 using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members carry the EnumMember attribute, so values of this type can be serialized with
    /// DataContract serialization.
    /// </summary>
    [DataContract]
    public enum AutoStoreAuthenticationType
    {
        [EnumMember]
        None = 0x0,
        [EnumMember]
        Windows = 0x1,
        [EnumMember]
        Certificate = 0x2,
        [EnumMember]
        TestMode = 0x3,
        [EnumMember]
        WindowsAuthentication = 5,
        [EnumMember]
        CertificateAuthentication = 6,
        [EnumMember]
        TakeTest = 7,
   
    }
}
