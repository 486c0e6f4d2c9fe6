/*
 * Wraps the core machine status enumeration in the BaseEnum contract shape, keeping its number in
 * Value and a readable description in FormattedAsText.
 */
namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
        
    using Agility.Common.Validation;
    
	using Cm = DalsaTix.Core.Model;
    
    [DataContract(Name="MachineStatus", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public partial class MachineStatus : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.MachineStatus>
    {
		#region ICoreModelConvertible<MachineStatus> Members

        public DalsaTix.Core.Model.Enumerations.MachineStatus ConvertToCoreModel()
        {
            // Only Value is read, so FormattedAsText plays no part in the resulting core value.
            return (DalsaTix.Core.Model.Enumerations.MachineStatus)this.Value;
        }
        
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.MachineStatus coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Value = (short)coreModelObject;
            // The description comes from EnumDescriptor.GetDescription on the boxed enum value. It
            // is set together with the number, so the contract object carries both.
            this.FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription((Enum)coreModelObject);
		}

        #endregion
    }
}
