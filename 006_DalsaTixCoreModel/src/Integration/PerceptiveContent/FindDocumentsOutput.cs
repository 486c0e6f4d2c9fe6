/*
 * Data contract returning found document identifiers and a separately set document count.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class FindDocumentsOutput
    {
        public FindDocumentsOutput()
        {
            // Starts non-null and empty so callers can add identifiers directly.
            DocumentIds = new StringCollection();
        }

        [DataMember]
        public StringCollection DocumentIds { get; set; }

        [DataMember]
        public int NumberOfDocuments { get; set; }
    }
}
