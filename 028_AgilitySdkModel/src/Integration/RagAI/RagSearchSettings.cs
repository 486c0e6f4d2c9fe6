using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Integration.AI;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Data contract for the search options: the configuration id, index, filters, overrides,
    /// conversation history, seed and field lists.
    /// </summary>
    [DataContract(Name = "RagSearchSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagSearchSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagSearchSettings>
    {
        /// <summary>
        /// Explicit names and orders fix the wire layout. Reordering them breaks existing clients.
        /// </summary>
        [DataMember(Name = "AIRagConfigurationId", Order = 0, IsRequired = false)]
        public string AIRagConfigurationId { get; set; }
        [DataMember(Name = "AzureAISearchIndex", Order = 1, IsRequired = false)]
        public string AzureAISearchIndex { get; set; }
        [DataMember(Name = "RagFilters", Order = 2, IsRequired = false)]
        public RagFilterCollection RagFilters { get; set; }
        [DataMember(Name = "CaseInputData", Order = 3, IsRequired = false)]
        public CaseInputData CaseInputData { get; set; }
        /// <summary>
        /// Determines if the default value for MaxNumberOfDocuments should be overridden with the value in this object.
        /// true - the property MaxNumberOfDocuments will override the value from the AIRagConfiguration.
        /// false - the property MaxNumberOfDocuments will be ignored and the value will come from the AIRagConfiguration. Default value.
        /// </summary>
        [DataMember(Name = "OverrideMaxNumberOfDocuments", Order = 4, IsRequired = false)]
        public bool OverrideMaxNumberOfDocuments { get; set; }
        /// <summary>
        /// Represents the maximum number of documents that will be returned from a search.
        /// </summary>
        [DataMember(Name = "MaxNumberOfDocuments", Order = 5, IsRequired = false)]
        public Int16 MaxNumberOfDocuments { get; set; }
        /// <summary>
        /// Represents the Conversation Prompt history sent into a Azure Open Ai.  This is maintained by the Adapter.
        /// </summary>
        [DataMember(Name = "ConversationHistory", Order = 6, IsRequired = false)]
        public GenerativeAI.AIGuidancePromptMessageCollection ConversationHistory { get; set; }
        /// <summary>
        /// Determines if a seed is to be used.  Default if false.
        /// false - A seed will be generated internally, and the seed will not be returned.
        /// true - The seed value will be used.
        /// </summary>
        [DataMember(Name = "UseSeed", Order = 7, IsRequired = false)]
        public bool UseSeed { get; set; }
        /// <summary>
        /// If the UseSeed value is true, the value in Seed will be used as the Seed for the underlying AI.
        /// </summary>
        [DataMember(Name = "Seed", Order = 8, IsRequired = false)]
        public int Seed { get; set; }
        /// <summary>
        /// Determines how responses from the AI should be formatted
        /// </summary>
        [DataMember(Name = "ResponseFormatting", Order = 9, IsRequired = false)]
        public Int16 ResponseFormatting { get; set; }

        [DataMember(Name = "OverrideQueryType", Order = 10, IsRequired = false)]
        public Boolean OverrideQueryType { get; set; }
        /// <summary>
        /// Takes effect only when OverrideQueryType is true. The value is cast to
        /// AzureAISearchQueryType without a range check.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 11, IsRequired = false)]
        public Int16 QueryType { get; set; }

        /// <summary>
        /// Cast to LogicalOperatorType. It decides how the entries in RagFilters are combined.
        /// </summary>
        [DataMember(Name = "FilterOperator", Order = 12, IsRequired = false)]
        public Int16 FilterOperator { get; set; }

        [DataMember(Name = "ContentFields", Order = 13, IsRequired = false)]
        public IndexFieldCollection ContentFields { get; set; }

        [DataMember(Name = "VectorizedFields", Order = 14, IsRequired = false)]
        public IndexFieldCollection VectorizedFields { get; set; }

        [DataMember(Name = "AuditConversation", Order = 15, IsRequired = false)]
        public Boolean AuditConversation { get; set; }

        #region Implementation of ICoreModelConvertible<out RagSearchSettings>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagSearchSettings ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagSearchSettings();
            coreModel.AIRagConfigurationId = AIRagConfigurationId;
            coreModel.AzureAISearchIndex = this.AzureAISearchIndex;
            // Always created, so consumers of the core model get an empty filter list, never null,
            // when no filters are sent.
            coreModel.RagFilters = new DalsaTix.Core.Model.Integration.RagAI.RagFilterCollection();
            if (RagFilters != null)
            {
                foreach (var filter in RagFilters)
                {
                    coreModel.RagFilters.Add(filter.ConvertToCoreModel());
                }
            }
            if (CaseInputData != null)
            {
                coreModel.CaseInputData = CaseInputData.ConvertToCoreModel();
            }
            coreModel.OverrideMaxNumberOfDocuments = OverrideMaxNumberOfDocuments;
            // Copied even when the override flag is false, so the receiver must check the flag
            // before using it.
            coreModel.MaxNumberOfDocuments = MaxNumberOfDocuments;
            if(ConversationHistory != null)
            {
                // This fills the collection the core object already holds. It works only if the
                // core constructor creates ConversationHistory; otherwise the target is null.
                ConversationHistory.ConvertCollectionToCoreModel(coreModel.ConversationHistory);
            }
            coreModel.UseSeed = this.UseSeed;
            coreModel.Seed = this.Seed;
            // Enum casts take any Int16 value, including ones with no named member. A missing
            // member maps to 0.
            coreModel.ResponseFormatting = (DalsaTix.Core.Model.Enumerations.AIResponseFormatting)ResponseFormatting;

            coreModel.OverrideQueryType = OverrideQueryType;
            coreModel.QueryType = (DalsaTix.Core.Model.Enumerations.AzureAISearchQueryType)QueryType;
            coreModel.FilterOperator = (DalsaTix.Core.Model.Enumerations.LogicalOperatorType)FilterOperator;
            if(ContentFields != null)
            {
                // Content and vectorized fields are copied into collections the core model already
                // holds, in the same way as the conversation history.
                ContentFields.ConvertCollectionToCoreModel(coreModel.ContentFields);
            }
            if (VectorizedFields != null)
            {
                VectorizedFields.ConvertCollectionToCoreModel(coreModel.VectorizedFields);
            }
            coreModel.AuditConversation = AuditConversation;

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagSearchSettings coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            AIRagConfigurationId = coreModelObject.AIRagConfigurationId;
            AzureAISearchIndex = coreModelObject.AzureAISearchIndex;

            // Null core collections leave the matching SDK members unchanged instead of clearing
            // them.
            if (coreModelObject.RagFilters != null)
            {
                RagFilters = new RagFilterCollection();
                RagFilters.ConvertFromCoreModel(coreModelObject.RagFilters);
            }
            if(coreModelObject.CaseInputData != null)
            {
                CaseInputData = new CaseInputData();
                CaseInputData.ConvertFromCoreModel(coreModelObject.CaseInputData);
            }
            OverrideMaxNumberOfDocuments = coreModelObject.OverrideMaxNumberOfDocuments;
            MaxNumberOfDocuments = coreModelObject.MaxNumberOfDocuments;
            if(coreModelObject.ConversationHistory != null)
            {
                ConversationHistory = new GenerativeAI.AIGuidancePromptMessageCollection();
                ConversationHistory.ConvertFromCoreModel(coreModelObject.ConversationHistory);
            }
            UseSeed = coreModelObject.UseSeed;
            Seed = coreModelObject.Seed;
            // Enums are narrowed to Int16. Values outside the short range would not round-trip.
            ResponseFormatting = (Int16)coreModelObject.ResponseFormatting;
            OverrideQueryType = coreModelObject.OverrideQueryType;
            QueryType = (Int16)coreModelObject.QueryType;
            FilterOperator = (Int16)coreModelObject.FilterOperator;
            if (coreModelObject.ContentFields != null)
            {
                ContentFields = new IndexFieldCollection();
                ContentFields.ConvertFromCoreModel(coreModelObject.ContentFields);
            }
            if(coreModelObject.VectorizedFields != null)
            {
                VectorizedFields = new IndexFieldCollection();
                VectorizedFields.ConvertFromCoreModel(coreModelObject.VectorizedFields);
            }
            AuditConversation = coreModelObject.AuditConversation;
        }
        #endregion

        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
