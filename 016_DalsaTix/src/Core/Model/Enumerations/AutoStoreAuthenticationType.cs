 using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members carry no EnumMember attribute, so DataContract serialization of values of this type
    /// fails.
    /// </summary>
    [DataContract]
    public enum AutoStoreAuthenticationType
    {
        None = 0x0,
        Windows = 0x1,
        Certificate = 0x2,
        TestMode = 0x3,
        WindowsAuthentication = 5,
        CertificateAuthentication = 6,
        TakeTest = 7,
   
    }
}
