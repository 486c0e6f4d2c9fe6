/*
 * Response formatting options; HTML is a second name for Html.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    public enum AIResponseFormatting
    {
        [EnumMember]
        None,
        [EnumMember]
        Html,
        HTML = Html,
    }
}
