namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Built-in groups whose identifier the designer appends to the names it gives integrations.
    /// </summary>
    [DataContract]
    public enum BuiltInGroupId
    {
        [EnumMember]
        Administrators = 0,

        [EnumMember]
        Integration = 1,
    }
}
