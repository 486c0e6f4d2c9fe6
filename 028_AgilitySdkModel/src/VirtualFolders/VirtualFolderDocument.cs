/*
 * Holds a document's name, reference, description and index data collection, and converts it to
 * and from the core document type. Scalar values are copied one to one in both directions. The
 * index data is converted only when the source collection exists and has items, so an empty source
 * leaves the target's collection as it was.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.VirtualFolders
{
    [DataContract(Name = "VirtualFolderDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderDocument : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument>
    {
        #region Constructors
        public VirtualFolderDocument()
        {
            IndexData = new VirtualFolderField2Collection();
        }
        #endregion
        
        #region Properties

        [DataMember(Name = "Description", Order = 0, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Reference", Order = 2, IsRequired = false)]
        public string Reference { get; set; }

        /// <summary>
        /// Unlike the other members, this one is serialized under the lowercase element name
        /// indexData, so payloads must use that exact spelling.
        /// </summary>
        [DataMember(Name = "indexData", Order = 3, IsRequired = false)]
        public VirtualFolderField2Collection IndexData { get; set; }
        #endregion
        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument ConvertToCoreModel()
        {
            var documentData = new DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument
            {
                Name = Name,
                Reference = Reference,
                Description = Description,
            };

            if (IndexData != null && IndexData.Count > 0)
            {
                // Fills the collection the new core document already exposes rather than assigning
                // a new one.
                IndexData.ConvertCollectionToCoreModel(documentData.IndexData);
            }

            return documentData;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Name = coreModelObject.Name;
            Reference = coreModelObject.Reference;
            Description = coreModelObject.Description;

            if (coreModelObject.IndexData != null && coreModelObject.IndexData.Count > 0)
            {
                // Converts into this object's existing IndexData collection, which the constructor
                // creates.
                IndexData.ConvertFromCoreModel(coreModelObject.IndexData);
            }
        }
        #endregion
    }
}
