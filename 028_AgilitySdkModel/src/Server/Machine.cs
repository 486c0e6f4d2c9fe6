/*
 * Identifies a machine by a short Id and a Name for the service contract and converts it to and
 * from the core machine type.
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
    
    [DataContract(Name="Machine", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class Machine : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.Machine>
    {
	    
        private short id;
        [DataMember(Name="Id", IsRequired=false, Order=1)]
		public short Id 
		{
            get 
			{
                return this.id;
            }
            set 
			{
                this.id = value;
            }
        }
        private string name;
        [DataMember(Name="Name", IsRequired=false, Order=2)]
		public string Name 
		{
            get 
			{
                return this.name;
            }
            set 
			{
                this.name = value;
            }
        }
        
        /// <summary>
        /// Holds undeclared members from incoming messages so they are kept when the object is
        /// serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
		#region ICoreModelConvertible<Machine> Members

        public Cm.Server.Machine ConvertToCoreModel()
        {
            Cm.Server.Machine local_cm = new Cm.Server.Machine();
            // Name is copied exactly as stored, so only the inbound direction below changes it.
            local_cm.Name = this.Name;
            local_cm.Id = this.Id;
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.Machine coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core Name must not be null, because Trim is called on it and would throw before
            // Id is copied. Surrounding whitespace is dropped, so " node1 " becomes "node1".
            this.Name = coreModelObject.Name.Trim();
            this.Id = coreModelObject.Id;
		}

        #endregion
    }
}
