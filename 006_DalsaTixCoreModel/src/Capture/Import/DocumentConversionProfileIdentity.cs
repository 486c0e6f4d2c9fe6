/*
 * Identifies a document conversion profile by Id and Name. Both members are required in the data
 * contract.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class DocumentConversionProfileIdentity
    {
        /// <summary>
        /// IsRequired makes data-contract deserialization fail when the element is absent, and
        /// Order fixes Id before Name in the serialized form.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = true)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name { get; set; }
    }
}
