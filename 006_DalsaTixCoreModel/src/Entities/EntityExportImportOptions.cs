/*
 * Options for entity export and import; OverwriteExisting is false unless set.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityExportImportOptions
    {
        [DataMember]
        public bool OverwriteExisting { get; set; }
    }
}
