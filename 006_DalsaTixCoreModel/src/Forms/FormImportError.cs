/*
 * Describes one form that failed to import: the error message and numeric code, the form it
 * concerns, and any import warnings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class FormImportError
    {
        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public FormIdentity Form { get; set; }

        [DataMember]
        public FormsImportWarningsInfoCollection Warnings { get; set; }

        [DataMember]
        public int ErrorCode { get; set; }
    }
}
