using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    /// <summary>
    /// PdfGenerationProfileIdentity
    /// </summary>
    [DataContract]
    public class PdfGenerationProfileIdentity
    {
        /// <summary>
        /// Id of the profile
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = true)]
        public String Id { get; set; }


        /// <summary>
        /// Name of the profile
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public String Name { get; set; }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text stable across server locales; null Id or Name
            // formats as empty.
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
