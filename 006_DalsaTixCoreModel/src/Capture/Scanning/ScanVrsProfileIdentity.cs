/*
 * Data-contract pair of Id and Name, both marked required and serialized in the order Id then
 * Name. Its text form uses the invariant culture.
 */
#region Using Directives...

using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Common.Validation;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Scanning
{
    [DataContract]
    public class ScanVrsProfileIdentity
    {
        [DataMember(Name = "Id", Order = 1, IsRequired = true)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gives for example "Id:7, Name:Front". A null member formats as empty text, giving "Id:,
        /// Name:Front".
        /// </summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
    }
}
