/*
 * Carries one alternative value found for a field to the client. The internal constructor hands
 * the data layer alternative to the base class, then copies its page index, confidence and text.
 */
using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// An alternative value found for a field, as sent to the client.
    /// </summary>
    [Serializable, DataContract]
    public class FieldAlternative : Layout
    {
        /// <summary>
        /// Leaves page index 0, confidence 0 and text null.
        /// </summary>
        public FieldAlternative()
        {
        }

        internal FieldAlternative(IAlternative dlAlternative)
            : base(dlAlternative)
        {
            PageIndex = dlAlternative.PageIndex;
            Confidence = dlAlternative.Confidence;
            Text = dlAlternative.Text;
        }

        [DataMember(Name = "pageIndex", Order = 1)]
        public int PageIndex { get; set; }

        [DataMember(Name = "confidence", Order = 2)]
        public double Confidence { get; set; }

        [DataMember(Name = "text", Order = 3)]
        public string Text { get; set; }
    }
}
