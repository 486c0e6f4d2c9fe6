namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Scope in which a role name is unique (ROLE SCOPE column).
    /// </summary>
    [DataContract]
    public enum NameScope
    {
        [EnumMember]
        Global = 0,

        [EnumMember]
        Process = 1,
    }
}
