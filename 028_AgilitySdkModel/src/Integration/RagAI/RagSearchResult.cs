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
    /// Data contract for a search response. It carries the optional JSON text of the result next to
    /// the structured result.
    /// </summary>
    [DataContract(Name = "RagSearchOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagSearchOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagSearchOutput>
    {
        /// <summary>
        /// This is serialized under the wire name "Settings", not the property name. Renaming it
        /// would break existing clients.
        /// </summary>
        [DataMember(Name = "Settings", Order = 0, IsRequired = false)]
        public string RagSearchResultJson { get; set; }

        /// <summary>
        /// With no Name or Order, this member uses its property name and is ordered after the
        /// explicitly ordered member.
        /// </summary>
        [DataMember]
        public RagSearchResult SearchResult { get; set; }

        #region Implementation of ICoreModelConvertible<out RagSearchOutput>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagSearchOutput ConvertToCoreModel()
        {
            // The JSON string is passed through unchanged. It may be null when the JSON form was
            // not requested.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagSearchOutput();
            coreModel.RagSearchResultJson = RagSearchResultJson;

            if (SearchResult != null)
            {
                coreModel.SearchResult = SearchResult.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagSearchOutput coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            RagSearchResultJson = coreModelObject.RagSearchResultJson;
            if (coreModelObject.SearchResult != null)
            {
                SearchResult = new RagSearchResult();
                SearchResult.ConvertFromCoreModel(coreModelObject.SearchResult);
            }
        }
        #endregion

        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

    /// <summary>
    /// Data contract for the structured search result: the response text, matched chunks, error
    /// details and polling data.
    /// </summary>
    [DataContract(Name = "RagSearchResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagSearchResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagSearchResult>
    {
        /// <summary>
        /// These members have no explicit order, so the serializer writes them alphabetically by
        /// name.
        /// </summary>
        [DataMember()]
        public string ResponseText { get; set; }

        [DataMember()]
        public AIRagDocumentChunkCollection DocumentChunks { get; set; }

        [DataMember()]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The ResultId used to poll for the result.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ResultId { get; set; }

        /// <summary>
        /// The amount of milliseconds to wait between each poll for the result.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Int32 PromptResultPollIntervalInMilliseconds { get; set; }

        [DataMember(IsRequired = false)]
        public Int32 ErrorCode { get; set; }

        #region Implementation of ICoreModelConvertible<out RagSearchResult>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagSearchResult ConvertToCoreModel()
        {
            // The core chunk collection is always created. A null SDK collection becomes an empty
            // core collection, not null.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagSearchResult();
            coreModel.ResponseText = ResponseText;
            coreModel.DocumentChunks = new DalsaTix.Core.Model.Integration.RagAI.AIRagDocumentChunkCollection();
            if (DocumentChunks != null)
            {
                foreach (AIRagDocumentChunk item in DocumentChunks)
                {
                    coreModel.DocumentChunks.Add(item.ConvertToCoreModel());
                }
            }
            // ErrorCode is copied to the core model along with the error message.
            coreModel.ErrorCode = ErrorCode == 0 ? (DalsaTix.Common.ErrorHandling.ErrorCode?)null : (DalsaTix.Common.ErrorHandling.ErrorCode)ErrorCode;
            coreModel.ErrorMessage = ErrorMessage;
            coreModel.ResultId = ResultId;
            coreModel.PromptResultPollIntervalInMilliseconds = PromptResultPollIntervalInMilliseconds;

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagSearchResult coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ResponseText = coreModelObject.ResponseText;
            // When the core chunks are null, DocumentChunks keeps its previous value, which is
            // null on a new object.
            if (coreModelObject.DocumentChunks != null)
            {
                DocumentChunks = new AIRagDocumentChunkCollection();
                DocumentChunks.ConvertFromCoreModel(coreModelObject.DocumentChunks);
            }
            ErrorMessage = coreModelObject.ErrorMessage;
            ResultId = coreModelObject.ResultId;
            PromptResultPollIntervalInMilliseconds = coreModelObject.PromptResultPollIntervalInMilliseconds;
            // The null check means the core ErrorCode is nullable. A null value leaves ErrorCode
            // at its current value, 0 on a new object.
            if (coreModelObject.ErrorCode != null)
            {
                ErrorCode = (int)coreModelObject.ErrorCode;
            }
        }
        #endregion

        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
