namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    using System.Collections.Generic;

    /// <summary>
    /// Imported invoice from IPA
    /// </summary>
    public class IpaInvoice
    {
        /// <summary>
        /// Is null until it is set; the components above assume it has been set.
        /// </summary>
        public FieldContainer Header { get; set; }

        public IList<FieldContainer> Lines = new List<FieldContainer>();
    }
}
