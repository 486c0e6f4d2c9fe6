namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// How a form control or cell is placed: at a fixed position, or relative to the flow of a
    /// flex form (the value the touch control builders set, 1). Controls store it as a double,
    /// cells as a short.
    /// </summary>
    [DataContract]
    public enum ControlLayout
    {
        [EnumMember]
        Absolute = 0,

        [EnumMember]
        Relative = 1,
    }
}
