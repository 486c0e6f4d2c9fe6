namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The share of its cell's width a control of a responsive form takes, in percent; stored in
    /// the control's ControlLayout.
    /// </summary>
    [DataContract]
    public enum AgilityControlWidth
    {
        [EnumMember]
        FiftyPercent = 50,
    }
}
