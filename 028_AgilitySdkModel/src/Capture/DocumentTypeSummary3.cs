using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// DocumentTypeSummary3 type
    /// </summary>
    [DataContract(Name = "DocumentTypeSummary3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeSummary3 : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.DocumentTypeSummary3>
    {
        /// <summary>
        /// Initializes a new instance of the DocumentTypeSummary3 class.
        /// </summary>
        public DocumentTypeSummary3()
        {
            // Identity starts non-null so that a new summary converts to the core model
            // with an identity.
            this.Identity = new DocumentTypeIdentity();
            this.ChildDocumentTypes =new DocumentTypeSummary3Collection(); 
        }

        /// <summary>
        /// Identity of the DocumentType.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DocumentTypeIdentity Identity { get; set; }     

        /// <summary>
        /// Child DocumentType of the DocumentType
        /// </summary>
        [DataMember(Name = "ChildDocumentTypes", Order = 2, IsRequired = false)]
        public DocumentTypeSummary3Collection ChildDocumentTypes { get; set; }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert the Model to the Core
        /// </summary>
        /// <returns>Core Model Type</returns>
        public CoreModel.Capture.DocumentTypeSummary3 ConvertToCoreModel()
        {
            var coreModelData =new CoreModel.Capture.DocumentTypeSummary3();

            coreModelData.Identity = this.Identity == null ? null : this.Identity.ConvertToCoreModel();

            // Children are themselves DocumentTypeSummary3 items, so the tree can nest to any
            // depth. A null or empty child list is not copied.
            if (ChildDocumentTypes != null && this.ChildDocumentTypes.Count>0)
            {
                CoreModel.BaseCollection<CoreModel.Capture.DocumentTypeSummary3>
                    childDocumentTypesCoreModel = ChildDocumentTypes.ConvertToCoreModel();

                // The collection's conversion returns a plain BaseCollection, so its items are
                // copied into the specific core collection type.
                coreModelData.ChildDocumentTypes = new CoreModel.Capture.DocumentTypeSummary3Collection();
                foreach (CoreModel.Capture.DocumentTypeSummary3 documentTypeSummaryCoreModel in childDocumentTypesCoreModel)
                {
                    coreModelData.ChildDocumentTypes.Add(documentTypeSummaryCoreModel);
                }
            }

            return coreModelData;
        }

        /// <summary>
        /// Convert from the core to the model
        /// </summary>
        /// <param name="coreModelObject">Document Type Summary3 Core Model type</param>
        public void ConvertFromCoreModel(CoreModel.Capture.DocumentTypeSummary3 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Children are read only when the core identity is present. A core summary without an
            // identity leaves both Identity and ChildDocumentTypes as they were.
            if (coreModelObject.Identity!=null)
            {
                this.Identity=new DocumentTypeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);

                if (coreModelObject.ChildDocumentTypes != null)
                {
                    // Converts into the existing ChildDocumentTypes collection, so it must be
                    // non-null at this point.
                    this.ChildDocumentTypes.ConvertFromCoreModel(coreModelObject.ChildDocumentTypes); 
                }
            }
           
        }
    }
}
