/*
 * Carries a result's HTML output and document id between the serialized SDK contract and the core
 * model, copying both values field by field in each direction. ExtensionData keeps incoming data
 * that matches no data member, so it is written back out when the object is serialized again.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Document
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// The CreateDocumentResult class describes certain return values after successfully
    /// passing control to a local processing unit (NTS/JPP).
    /// </summary>
    [DataContract(Name = "CreateDocumentResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CreateDocumentResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Document.CreateDocumentResult>
    {
        /// <summary>
        /// The Order values fix the serialized sequence: HtmlOutput is written before DocumentId.
        /// </summary>
        [DataMember(Name = "HtmlOutput", Order = 1, IsRequired = false)]
        public string HtmlOutput { get; set; }

        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Builds a new core object on every call, so later edits to the returned object do not
        /// reach this instance.
        /// </summary>
        public DalsaTix.Core.Model.Document.CreateDocumentResult ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Document.CreateDocumentResult obj = new DalsaTix.Core.Model.Document.CreateDocumentResult();

            obj.DocumentId = this.DocumentId;
            obj.HtmlOutput = this.HtmlOutput;

            return obj;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Document.CreateDocumentResult coreModelObject)
        {
            // The argument is checked before any field is read; Method.ConvertFromCoreModel takes
            // the other route and ignores a null argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DocumentId = coreModelObject.DocumentId;
            this.HtmlOutput = coreModelObject.HtmlOutput;

        }

        #endregion
    }
} // End of namespace
