/*
 * Serializable data contract that pairs an import process description with import form data, both
 * null until set.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Package
{
    [DataContract]
    public class ImportPackageInfo
    {
        [DataMember]
        public ImportProcessInfo ImportProcessInfo { get; set; }

        [DataMember]
        public ImportFormData ImportFormData { get; set; }
    }
}
