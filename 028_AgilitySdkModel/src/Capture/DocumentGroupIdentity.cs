using Agility.Common.Validation;
using System.Runtime.Serialization;
using System;

namespace Agility.Sdk.Model.Capture
{    
    /// <summary>
    /// Represents the identity of a document group
    /// </summary>    
    [DataContract(Name = "DocumentGroupIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupIdentity: IExtensibleDataObject,Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentGroupIdentity>
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentGroupIdentity()
        {
            // Defaults are an empty id, version 0 and an empty name, never null. They are sent as
            // is.
            this.Id = string.Empty;
            this.Version = 0;
            this.Name = string.Empty;
        }

        #endregion Constructors

        #region Properties  

        /// <summary>
        /// Document group id
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        /// <summary>
        /// Document group version
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        [Identity]
        public Double Version { get; set; }

        /// <summary>
        /// Document group name
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name { get; set; }

        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Convert the document group identity to a matching Core Model object
        /// </summary>
        /// <returns>Converted Core Model object</returns>
        public DalsaTix.Core.Model.Capture.DocumentGroupIdentity ConvertToCoreModel()
        {
            // Copies all three values without validation, so an empty id or version 0 reaches the
            // core model unchanged.
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentGroupIdentity
            {
                Id = this.Id,
                Version = this.Version,
                Name = this.Name
            };
            return coreModelObject;
        }
        /// <summary>
        /// Build a document group identity object from a CoreModel object
        /// </summary>
        /// <param name="coreModelObject">Core Model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreModelObject)
        {
            // Throws through the validator on null. Otherwise all three values are overwritten,
            // with null values included.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Version = coreModelObject.Version;
            this.Name = coreModelObject.Name;
        }
        #endregion Public Methods        
    }
}
