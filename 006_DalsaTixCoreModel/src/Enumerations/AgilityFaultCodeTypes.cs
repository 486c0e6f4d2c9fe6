namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Fault codes that the SDK services report by number.
    /// </summary>
    [DataContract]
    public enum AgilityFaultCodeTypes
    {
        [EnumMember]
        CaseNotFound = 1,
    }
}
