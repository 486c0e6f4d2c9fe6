/*
 * Data contract for one RAG search filter: an index field, a value, a comparison operator and
 * enrichment settings.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagFilter
    {
        #region Constructors

        /// <summary>
        /// Creates EnrichmentSettings so that a filter built with new never has it null.
        /// </summary>
        public RagFilter()
        {
            EnrichmentSettings = new IndexFieldEnrichmentSettings();
        }

        #endregion

        #region Properties

        [DataMember]
        public string IndexFieldId { get; set; }

        /// <summary>
        /// Declared dynamic, so the value's type depends on the field being filtered.
        /// </summary>
        [DataMember]
        public dynamic IndexFieldValue { get; set; }

        [DataMember]
        public IndexFieldOperatorType IndexFieldOperator { get; set; }

        [DataMember]
        public IndexFieldEnrichmentSettings EnrichmentSettings { get; set; }

        #endregion
    }
}
