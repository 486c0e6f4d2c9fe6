/*
 * Carries an Id, an IsFolder flag and a nested DordalixFieldInput across the service contract, and
 * maps them to and from the core-model type of the same name. ConvertToCoreModel builds a new core
 * object. ConvertFromCoreModel overwrites this instance in place and reuses its Field when one is
 * held.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "DordalixValidateFieldInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DordalixValidateFieldInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixValidateFieldInputs>
    {

        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id {get;set;}

        [DataMember(Name = "IsFolder", Order = 1, IsRequired = false)]
        public bool IsFolder {get;set;}

        [DataMember(Name = "Field", Order = 2, IsRequired = false)]
        public DordalixFieldInput Field {get;set;}

        #region IExtensibleDataObject
        /// <summary>
        /// Holds members that arrive in incoming data but are not declared by this contract, so
        /// they can be written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible
    
        /// <summary>
        /// Field must be non-null here, because it is dereferenced without a check, whereas Id and
        /// IsFolder are plain copies.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DordalixValidateFieldInputs ConvertToCoreModel()
        {
            return  new DalsaTix.Core.Model.Capture.DordalixValidateFieldInputs { 
						Id = Id , 
						IsFolder = IsFolder , 
						Field = Field.ConvertToCoreModel() };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DordalixValidateFieldInputs coreModelObject)
        {
            // The check runs before any member is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
            Id = coreModelObject.Id;
            IsFolder = coreModelObject.IsFolder;
            // Field is filled in place rather than replaced, so an instance is created when none is held.
            if (Field == null)
                Field = new DordalixFieldInput();
            Field.ConvertFromCoreModel(coreModelObject.Field);
        }
        #endregion ICoreModelConvertible

    }
}
