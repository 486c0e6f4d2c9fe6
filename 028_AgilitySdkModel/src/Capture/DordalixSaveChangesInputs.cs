using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// DordalixSaveChangesInputs DataContract.
    /// </summary>
    [DataContract(Name = "DordalixSaveChangesInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DordalixSaveChangesInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs>
    {

        #region Constructors
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public DordalixSaveChangesInputs ()
        {
            // Fields starts as an empty collection, so a save input built in code converts with no
            // field changes rather than failing.
            this.Fields = new DordalixFieldInputCollection ();
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets IsFolder property.
        /// </summary>
        /// <value>
        /// The IsFolder property.
        /// </value>
        [DataMember(Name = "IsFolder", Order = 1, IsRequired = false)]
        public bool IsFolder { get; set; }

        /// <summary>
        /// Gets or sets the dordalix field input collection
        /// </summary>
        /// <value>
        /// The Fields property.
        /// </value>
        [DataMember(Name = "Fields", Order = 2, IsRequired = false)]
        public DordalixFieldInputCollection Fields { get; set; }

        /// <summary>
        /// Extension data object (not used).
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs> Members

        /// <summary>
        /// Converts from object of Sdk type to object of Core type.
        /// </summary>
        /// <returns>An instance of the object with the values of this this DataContract object.</returns>
        public DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs coreObject = new DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs();
            coreObject.Id = this.Id;
            coreObject.IsFolder = this.IsFolder;
            // The field inputs are copied into the collection the core object already holds. A
            // null Fields, for example after deserializing a message without that member, fails
            // here.
            this.Fields.ConvertCollectionToCoreModel (coreObject.Fields);
            return coreObject;
        }

        /// <summary>
        /// Convert from object of Core type to object of Dc type.
        /// </summary>
        /// <param name="coreModelObject">Object of Core type to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs coreModelObject)
        {
            // A null argument is checked first, so a rejected call changes none of Id, IsFolder or
            // Fields.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.IsFolder = coreModelObject.IsFolder;
            // The core fields are loaded into the existing Fields collection, which must therefore
            // be non-null.
            this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
        }
        #endregion

    }
}
