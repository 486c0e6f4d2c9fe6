using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// FolderTypeSummary DataContract.
    /// </summary>
    [DataContract(Name = "FolderTypeSummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeSummary2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderTypeSummary2>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FolderTypeSummary2()
        {
            // The collection is created here so that conversions can call into it without a null
            // check. DataContractSerializer does not run this constructor, so an incoming message
            // that omits FieldGroups leaves the property null.
            this.FieldGroups = new FieldGroupCollection();
        }

        /// <summary>
        /// Gets or sets the id of the folder type.
        /// </summary>
        /// <value>
        /// The id of the folder type.
        /// </value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the folder type name.
        /// </summary>
        /// <value>
        /// The folder type name.
        /// </value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the folder type field groups.
        /// </summary>
        /// <value>
        /// The folder type field groups.
        /// </value>
        [DataMember(Name = "FieldGroups", Order = 3, IsRequired = false)]
        public FieldGroupCollection FieldGroups { get; set; }

        /// <summary>
        /// Gets or sets the IsRootFolder property of the folder type.
        /// </summary>
        /// <value>
        /// The IsRootFolder property of the folder type.
        /// </value>
        [DataMember(Name = "IsRootFolder", Order = 4, IsRequired = false)]
        public bool IsRootFolder { get; set; }

        /// <summary>
        /// Extension data object (not used).
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderTypeSummary2> Members

        /// <summary>
        /// Converts from object of Sdk type to object of Core type.
        /// </summary>
        /// <returns>An instance of the object with the values of this this DataContract object.</returns>
        public DalsaTix.Core.Model.Capture.FolderTypeSummary2 ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.FolderTypeSummary2 coreObject = new DalsaTix.Core.Model.Capture.FolderTypeSummary2();
            coreObject.Id = this.Id;
            coreObject.Name = this.Name;
            // This fills the core object's own FieldGroups collection rather than assigning a new
            // one. It needs a non-null FieldGroups on this object, and on the core object as
            // created by its constructor.
            this.FieldGroups.ConvertCollectionToCoreModel(coreObject.FieldGroups);
            coreObject.IsRootFolder = this.IsRootFolder;
            return coreObject;
        }

        /// <summary>
        /// Convert from object of Core type to object of Dc type.
        /// </summary>
        /// <param name="coreModelObject">Object of Core type to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderTypeSummary2 coreModelObject)
        {
            // A null argument is rejected before any property changes, so a failed call leaves
            // this object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // The groups are loaded into the existing collection, so FieldGroups must not have
            // been set to null beforehand.
            this.FieldGroups.ConvertFromCoreModel(coreModelObject.FieldGroups);
            this.IsRootFolder = coreModelObject.IsRootFolder;
        }
        #endregion
    }

    /// <summary>
    /// FolderTypeSummaryCollection DataContract.
    /// </summary>
    [CollectionDataContract(Name = "FolderTypeSummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeSummary2Collection : BaseCollection<FolderTypeSummary2, DalsaTix.Core.Model.Capture.FolderTypeSummary2>
    {
    }

}
