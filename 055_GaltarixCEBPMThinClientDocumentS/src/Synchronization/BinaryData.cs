/*
 * Data contract types for moving binary content and tracking a batch transfer: a stream with its
 * MIME type, binary id and batch id pairs, and a TransferStatus holding completion and string
 * mappings. TransformationInformation pairs a TransferStatus with a byte payload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization
{
    [DataContract]
    public class BinaryData
    {
        [DataMember]
        public Stream Data { get; set; }
        [DataMember]
        public string MimeType { get; set; }
    }

    [DataContract]
    public class TransformationInformation
    {
        [DataMember]
        public TransferStatus TransferStatus { get; set; }
        [DataMember]
        public byte[] Data { get; set; }
    }

    [DataContract]
    public class ImportBinaryInfo
    {
        [DataMember]
        public string BinaryId { get; set; }

        [DataMember]
        public string BatchId { get; set; }
    }

    [DataContract]
    public class TransferStatus
    {
        [DataMember]
        public IDictionary<string, string> BinaryMappings { get; set; }

        [DataMember]
        public string BatchId { get; set; }

        [DataMember]
        public bool Completed { get; set; }

        /// <summary>
        /// Equality needs matching Completed and BatchId values, plus both instances holding
        /// the same mappings. A null BinaryMappings on either side throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || (!(obj is TransferStatus)))
                return false;
            TransferStatus ts = obj as TransferStatus;
            bool equal = Completed == ts.Completed && string.Equals(BatchId, ts.BatchId);
            equal &= (BinaryMappings.Count == ts.BinaryMappings.Count);
            // Dictionary entries are distinct pairs, so matching counts plus a full-size
            // intersection mean every key/value pair appears on both sides. Example: {a:1, b:2}
            // against {a:1, b:3} has equal counts but an intersection of one, so the result is
            // false.
            equal &= (BinaryMappings.Intersect(ts.BinaryMappings).Count() == BinaryMappings.Count);
            return equal;
        }

        /// <summary>
        /// Hashes only Completed and BatchId, which Equals also requires to match, so equal
        /// instances hash alike; a null BatchId throws here.
        /// </summary>
        public override int GetHashCode()
        {
            int result = Completed.GetHashCode();
            result += BatchId.GetHashCode();
            return result;
        }
    }
}
