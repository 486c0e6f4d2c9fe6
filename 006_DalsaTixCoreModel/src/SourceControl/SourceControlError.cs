/*
 * Data contract for one source-control error: the affected item's name and type, plus the error
 * text.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class SourceControlError
    {
        [DataMember]
        public string ItemName { get; set; }
        [DataMember]
        public SourceControlItemType Type { get; set; }
        [DataMember]
        public string Error { get; set; }
    }
}
