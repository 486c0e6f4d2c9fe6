using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// One search filter that compares an index field against a value using an operator code, with
    /// optional enrichment settings.
    /// </summary>
    [DataContract(Name = "RagFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagFilter>
    {
        /// <summary>
        /// The IndexFieldId of the Index that the filter is applied to. Not Nullable.
        /// </summary>
        [DataMember(Name = "IndexFieldId", Order = 0, IsRequired = false)]
        public string IndexFieldId { get; set; }

        /// <summary>
        /// The value of the IndexField to be searched. Not Nullable.
        /// </summary>
        [DataMember(Name = "IndexFieldValue", Order = 1, IsRequired = false)]
        public object IndexFieldValue { get; set; }

        /// <summary>
        /// The Operator used to filter the IndexField based on the value. Not Nullable.
        /// </summary>
        [DataMember(Name = "IndexFieldOperator", Order = 2, IsRequired = false)]
        public Int16 IndexFieldOperator { get; set; }

        /// <summary>
        /// Settings for how the index should be enriched, if at all. Nullable.
        /// </summary>
        [DataMember(Name = "EnrichmentSettings", Order = 3, IsRequired = false)]
        public IndexFieldEnrichmentSettings EnrichmentSettings { get; set; }

        #region Implementation of ICoreModelConvertible<out RagFilter>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagFilter ConvertToCoreModel()
        {
            // IndexFieldValue is typed object and is assigned, not cloned, so both models refer to
            // the same value instance.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagFilter();
            coreModel.IndexFieldId = IndexFieldId;
            coreModel.IndexFieldValue = IndexFieldValue;
            // No range check is made, so an unknown operator code becomes an undefined
            // IndexFieldOperatorType value. A missing member maps to 0.
            coreModel.IndexFieldOperator = (DalsaTix.Core.Model.Enumerations.IndexFieldOperatorType)IndexFieldOperator;

            if (EnrichmentSettings != null)
            {
                coreModel.EnrichmentSettings = EnrichmentSettings.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagFilter coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            IndexFieldId = coreModelObject.IndexFieldId;
            IndexFieldValue = coreModelObject.IndexFieldValue;
            // Narrowed to Int16 to match the wire type. Values must fit in a short to round-trip.
            IndexFieldOperator = (Int16)coreModelObject.IndexFieldOperator;

            // A null core value leaves any existing enrichment settings on this object in place.
            if (coreModelObject.EnrichmentSettings != null)
            {
                EnrichmentSettings = new IndexFieldEnrichmentSettings();
                EnrichmentSettings.ConvertFromCoreModel(coreModelObject.EnrichmentSettings);
            }
        }
        #endregion

        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
