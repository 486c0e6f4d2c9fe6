/*
 * Holds a document type id and a folder type id as settable strings, both null until assigned.
 */
namespace DalsaTix.Core.Capture
{
    public class DocumentAndFolderTypes
    {
        public DocumentAndFolderTypes()
        {
            DocumentTypeId = null;
            FolderTypeId = null;
        }

        public string DocumentTypeId { get; set; }

        public string FolderTypeId { get; set; }
    }
}
