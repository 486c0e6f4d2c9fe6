/*
 * Bundles a Document with its ValidationDataContainer into one data contract object; the
 * constructor sets both, and afterwards only this assembly or derived types can replace them.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Class aimed at grouping Document and ValidationData together
    /// </summary>
    [DataContract]
    public class DocumentDataContainer
    {
        public DocumentDataContainer(Document doc, ValidationDataContainer data)
        {
            Doc = doc;
            Data = data;
        }

        /// <summary>
        /// Serialized under the short names "doc" and "data" rather than the property names.
        /// </summary>
        [DataMember(Name = "doc")]
        public Document Doc { get; protected internal set; }
        [DataMember(Name = "data")]
        public ValidationDataContainer Data { get; protected internal set; }
    }
}
