namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The control a report client shows for a report field (ControlTypeToDisplay). The values
    /// are those the report repository gives its own client control types.
    /// </summary>
    [DataContract]
    public enum ReportControlType
    {
        [EnumMember]
        Textbox = 0,
        [EnumMember]
        DropDownList = 1,
        [EnumMember]
        DateTimePicker = 2,
    }
}
