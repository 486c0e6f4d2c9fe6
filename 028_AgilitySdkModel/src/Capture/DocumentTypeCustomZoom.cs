using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// DocumentType CustomZoom
    /// </summary>
    [DataContract(Name = "DocumentTypeCustomZoom", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeCustomZoom : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.DocumentTypeCustomZoom>
    {
        /// <summary>
        /// Initializes a new instance of the DocumentTypeCustomZoom class.
        /// </summary>
        public DocumentTypeCustomZoom()
        {
            // Created here so ConvertFromCoreModel can fill the collection in place. A
            // deserialized instance may still have null here.
            CustomZoomFields = new FieldCustomZoomCollection();
        }

        /// <summary>
        /// DocumentType Identity
        /// </summary>
        [DataMember(Name = "DocumentTypeId", Order = 0, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// DocumentType Custom Zoom Setting
        /// </summary>
        [DataMember(Name = "CustomZoomFields", Order = 1, IsRequired = false)]
        public FieldCustomZoomCollection CustomZoomFields { get; set; }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// IConvertibleToCore implementation
        /// </summary>
        /// <returns>DocumentTypeCustomZoom Core</returns>
        public CoreModel.Capture.DocumentTypeCustomZoom ConvertToCoreModel()
        {
            CoreModel.Capture.DocumentTypeCustomZoom tStructure = new CoreModel.Capture.DocumentTypeCustomZoom();
            // Copied as is, including null.
            tStructure.DocumentTypeId = this.DocumentTypeId;

            if (this.CustomZoomFields != null)
            {
                // Items are added to the core object's own CustomZoomFields rather than to a newly
                // assigned collection. An empty collection adds nothing.
                foreach (CoreModel.Capture.FieldCustomZoom field in this.CustomZoomFields.ConvertToCoreModel())
                {
                    tStructure.CustomZoomFields.Add(field);
                }
            }

            return tStructure;
        }

        /// <summary>
        /// Convert from the model to the core
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(CoreModel.Capture.DocumentTypeCustomZoom coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DocumentTypeId = coreModelObject.DocumentTypeId;
            
            // A null core collection leaves the current fields untouched. Otherwise the core
            // fields are converted into the existing collection, which is created first if null.
            if (coreModelObject.CustomZoomFields != null)
            {
                this.CustomZoomFields = this.CustomZoomFields ?? new FieldCustomZoomCollection();
                this.CustomZoomFields.ConvertFromCoreModel(coreModelObject.CustomZoomFields);
            }
           
        }
    }
}
