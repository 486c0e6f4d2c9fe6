/*
 * Form alignments Center 0, Left 1 and Right 2, so an unset alignment is Center.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FormAlign
    {
        [EnumMember]
        Center = 0,
        [EnumMember]
        Left,
        [EnumMember]
        Right
    }
}
