namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Scope of a business event a node fires or listens to (EVENT SCOPE column).
    /// </summary>
    [DataContract]
    public enum EventScope
    {
        [EnumMember]
        Local = 0,

        [EnumMember]
        Global = 1,
    }
}
