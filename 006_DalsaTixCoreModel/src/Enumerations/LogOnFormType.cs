/*
 * How a user logs on, from NotSet at 0 to federated security at 3. Default and Unknown are aliases
 * of NotSet, and SystemAccount is an alias of WindowsAuthentication, 2.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Defines the LogOn form type.
    /// </summary>
    [DataContract]
    public enum LogOnFormType
    {
        [EnumMember]
        NotSet=0,
        [EnumMember]
        ManualLogOn=1,
        [EnumMember]
        WindowsAuthentication=2,
        [EnumMember]
        FederatedSecurity=3,
        [EnumMember]
        Default = NotSet,
        [EnumMember]
        SystemAccount = WindowsAuthentication,
        [EnumMember]
        Unknown = NotSet,
    }
}
