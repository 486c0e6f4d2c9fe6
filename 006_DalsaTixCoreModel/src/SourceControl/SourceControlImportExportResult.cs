/*
 * Result of an import or export. The constructor creates an empty Errors collection so callers can
 * add errors without a null check.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    public class SourceControlImportExportResult
    {
        public SourceControlImportExportResult()
        {
            this.Errors = new SourceControlErrorCollection();
        }

        [DataMember]
        public SourceControlErrorCollection Errors { get; set; }
    }
}
