/*
 * Holds filter criteria for machine services: a status, a service type, and a machine given by id
 * and name, each guarded by a Use flag. Status and ServiceType travel as shorts on the wire. They
 * are cast to the core enumerations on the way in and back to shorts on the way out. Every member
 * is copied in both directions whatever the flags say, so a value still travels when its flag is
 * false.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
        
    using Agility.Common.Validation;
    
	using Cm = DalsaTix.Core.Model;
    
    [DataContract(Name="MachineServiceFilter", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class MachineServiceFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.MachineServiceFilter>
    {
	    
        /// <summary>
        /// Each public property reads and writes its own private field or private auto-property and
        /// adds no other logic.
        /// </summary>
        private bool useStatus;
        [DataMember(Name="UseStatus", IsRequired=false, Order=0)]
		public bool UseStatus 
		{
            get 
			{
                return this.useStatus;
            }
            set 
			{
                this.useStatus = value;
            }
        }
        private short status { get; set; }
        /// <summary>
        /// Kept as a short so that the contract carries only the number. The core enumeration type
        /// appears only during conversion.
        /// </summary>
        [DataMember(Name="Status", IsRequired=false, Order=1)]
		public short Status 
		{
            get 
			{
                return this.status;
            }
            set 
			{
                this.status = value;
            }
        }
        private bool useServiceType { get; set; }
        [DataMember(Name="UseServiceType", IsRequired=false, Order=2)]
		public bool UseServiceType 
		{
            get 
			{
                return this.useServiceType;
            }
            set 
			{
                this.useServiceType = value;
            }
        }
        private short serviceType { get; set; }
        [DataMember(Name="ServiceType", IsRequired=false, Order=3)]
		public short ServiceType 
		{
            get 
			{
                return this.serviceType;
            }
            set 
			{
                this.serviceType = value;
            }
        }
        private bool useMachine { get; set; }
        /// <summary>
        /// One flag covers both MachineId and MachineName, but the conversion copies the three
        /// members independently without tying them together.
        /// </summary>
        [DataMember(Name="UseMachine", IsRequired=false, Order=4)]
		public bool UseMachine 
		{
            get 
			{
                return this.useMachine;
            }
            set 
			{
                this.useMachine = value;
            }
        }
        private int machineId { get; set; }
        [DataMember(Name="MachineId", IsRequired=false, Order=5)]
		public int MachineId 
		{
            get 
			{
                return this.machineId;
            }
            set 
			{
                this.machineId = value;
            }
        }
        private string machineName { get; set; }
        /// <summary>
        /// Unlike Machine.Name, this name is copied without trimming, so any whitespace in it
        /// survives conversion in both directions.
        /// </summary>
        [DataMember(Name="MachineName", IsRequired=false, Order=6)]
		public string MachineName 
		{
            get 
			{
                return this.machineName;
            }
            set 
			{
                this.machineName = value;
            }
        }
        
        public ExtensionDataObject ExtensionData { get; set; }
		#region ICoreModelConvertible<MachineServiceFilter> Members

        public Cm.Server.MachineServiceFilter ConvertToCoreModel()
        {
            Cm.Server.MachineServiceFilter local_cm = new Cm.Server.MachineServiceFilter();
            local_cm.UseStatus = this.UseStatus;
            // An enum cast accepts any short without checking that it is defined, so a number with
            // no named member passes through unchanged. The same holds for ServiceType below.
            local_cm.Status = (Cm.Enumerations.MachineStatus)this.Status;
            local_cm.UseServiceType = this.UseServiceType;
            local_cm.ServiceType = (Cm.Enumerations.ServiceType)this.ServiceType;
            local_cm.UseMachine = this.UseMachine;
            local_cm.MachineId = this.MachineId;
            local_cm.MachineName = this.MachineName;
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.MachineServiceFilter coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UseStatus = coreModelObject.UseStatus;
            // Casting back to short keeps the numeric value, so status 3 on the core side arrives
            // as 3 here.
            this.Status = (short)coreModelObject.Status;
            this.UseServiceType = coreModelObject.UseServiceType;
            this.ServiceType = (short)coreModelObject.ServiceType;
            this.UseMachine = coreModelObject.UseMachine;
            this.MachineId = coreModelObject.MachineId;
            // No method is called on the name string, so a null name passes through as null in
            // both directions.
            this.MachineName = coreModelObject.MachineName;
		}

        #endregion
    }
}
