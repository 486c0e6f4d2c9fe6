using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Document
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "CreateDocumentInfo2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CreateDocumentInfo2 : CreateDocumentInfo
    {
        public CreateDocumentInfo2() { }

        /// <summary>
        /// A Boolean value that indicates whether to load the document from the
        /// primary store. Pass true to load the document from the primary store.
        /// </summary>
        [DataMember(Name = "LoadFromStore", Order = 12, IsRequired = false)]
        public bool LoadFromStore { get; set; }

        /// <summary>
        /// This hides the base method rather than overriding it. A call through a
        /// CreateDocumentInfo reference runs the base version and drops LoadFromStore.
        /// </summary>
        public new DalsaTix.Core.Model.Document.CreateDocumentInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Document.CreateDocumentInfo obj = base.ConvertToCoreModel();
            obj.LoadFromStore = this.LoadFromStore;
            return obj;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Document.CreateDocumentInfo coreModelObject)
        {
            // The check runs before anything is copied, including the base members.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            LoadFromStore = coreModelObject.LoadFromStore;
        }
    }
} // End of namespace
