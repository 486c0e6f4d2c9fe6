/*
 * Holds a flat summary of a document, copying its type name, ID, parent ID and name from a
 * Document when constructed.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class DocumentSummary
    {
        public string DocumentType { get; set; }
        public string InstanceID { get; set; }
        public string ParentID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The constructor does not set the three field values, so they stay null until a caller
        /// assigns them.
        /// </summary>
        public object field1Value { get; set; }
        public object field2Value { get; set; }
        public object field3Value { get; set; }

        public DocumentSummary(Document doc)
        {
            this.DocumentType = doc.TypeName;
            this.InstanceID = doc.Id;
            this.ParentID = doc.ParentId;
            this.Name = doc.Name;
        }
    }
}
