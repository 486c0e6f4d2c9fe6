/*
 * Describes a signing-document template by Id and Name for data-contract serialization, and
 * renders both into one culture-invariant line of text.
 */
using DalsaTix.Core.Model.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
    [DataContract]
    public class SignDocTemplateIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString()
        {
            // A null Id or Name shows as nothing after its label, e.g. "Id:7, Name:".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
