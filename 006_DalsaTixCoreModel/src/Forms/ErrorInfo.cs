/*
 * Holds one serializable error or warning report: its number and text, plus the file, line and
 * column it points to, with IsWarning telling the two apart.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract(Namespace = DataContractNamespace.Platform.Type.Value)]
    public class ErrorInfo
    {
        [DataMember]
        public int Column { get; set; }

        [DataMember]
        public string ErrorNumber { get; set; }

        [DataMember]
        public string ErrorText { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public bool IsWarning { get; set; }

        [DataMember]
        public int Line { get; set; }
    }
}
