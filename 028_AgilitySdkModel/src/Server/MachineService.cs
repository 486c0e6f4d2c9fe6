/*
 * Ties a machine to its status and service type and converts the trio to and from the core model
 * by handing each part to its own converter. The constructor creates all three parts, and both
 * conversion methods call into them without null checks, so they rely on those instances still
 * being present. A collection type holds lists of these.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
        
    using Agility.Common.Validation;
    
	using Cm = DalsaTix.Core.Model;
    
    [DataContract(Name="MachineService", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class MachineService : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.MachineService>
    {
        public MachineService()
        {
            // Both conversions below depend on these instances. Setting any of the three
            // properties to null makes ConvertToCoreModel and ConvertFromCoreModel throw a
            // NullReferenceException.
            this.Machine = new Machine();
            this.Status = new MachineStatus();
            this.ServiceType = new ServiceType();
        }
        
        [DataMember(Name="Machine", IsRequired=false, Order=0)]
		public Machine Machine { get; set; }
        
        [DataMember(Name="Status", IsRequired=false, Order=1)]
		public MachineStatus Status { get; set; }
        
        [DataMember(Name="ServiceType", IsRequired=false, Order=2)]
		public ServiceType ServiceType { get; set; }
        
        public ExtensionDataObject ExtensionData { get; set; }
		#region ICoreModelConvertible<MachineService> Members

        public Cm.Server.MachineService ConvertToCoreModel()
        {
            Cm.Server.MachineService local_cm = new Cm.Server.MachineService();
            local_cm.Machine = this.Machine.ConvertToCoreModel();
            // Status becomes a core enumeration value, read from the numeric Value that
            // MachineStatus keeps.
            local_cm.Status = this.Status.ConvertToCoreModel();
            local_cm.ServiceType = this.ServiceType.ConvertToCoreModel();
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.MachineService coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each part is updated in place rather than replaced. Machine.ConvertFromCoreModel
            // trims the incoming name, so a core machine with a null name stops the conversion
            // here, before Status and ServiceType are touched.
            this.Machine.ConvertFromCoreModel(coreModelObject.Machine);
            this.Status.ConvertFromCoreModel(coreModelObject.Status);
            this.ServiceType.ConvertFromCoreModel(coreModelObject.ServiceType);
		}

        #endregion
    }
    
    [CollectionDataContract(Name="MachineServiceCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public partial class MachineServiceCollection : BaseCollection<MachineService, Cm.Server.MachineService>
    {
	}
}
