/*
 * Carries one field of a data object across the service contract and converts it to and from the
 * core model type. Type travels as a raw short and is cast to the core field-type enumeration,
 * while Value passes through as the same object reference. ObjectFields nests further fields, so
 * conversion recurses through DataObjectFieldCollection, which inherits its conversion from
 * BaseCollection. Both directions copy Identity, Type, Value and ObjectFields.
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
    
    [DataContract(Name="DataObjectField", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class DataObjectField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataObjectField>
    {
	    
        [DataMember(Name="Identity", IsRequired=false, Order=1)]
		public DataModelFieldIdentity Identity { get; set; }
        
        /// <summary>
        /// Kept as a short rather than the enumeration, so a number with no matching enum member
        /// still round-trips unchanged through the casts below.
        /// </summary>
        [DataMember(Name="Type", IsRequired=false, Order=2)]
		public short Type { get; set; }
        
        [DataMember(Name="Value", IsRequired=false, Order=3)]
		public object Value { get; set; }
        
        [DataMember(Name="ObjectFields", IsRequired=false, Order=4)]
		public DataObjectFieldCollection ObjectFields { get; set; }
        
        [DataMember(Name="ArrayFields", IsRequired=false, Order=5)]
		public DataObjectArrayFieldCollection ArrayFields { get; set; }
        
        /// <summary>
        /// Holds members received on the wire that this contract does not declare, so they survive
        /// a deserialize and reserialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
		#region ICoreModelConvertible<DataObjectField> Members

        public Cm.Server.DataObjectField ConvertToCoreModel()
        {
            Cm.Server.DataObjectField local_cm = new Cm.Server.DataObjectField();
            if(this.Identity != null)
            {
				local_cm.Identity = this.Identity.ConvertToCoreModel();
			}
            // Casting a short to an enum never checks that the value is defined, so 7 becomes
            // DataModelFieldType 7 whether or not a member has that number.
            local_cm.Type = (Cm.Enumerations.DataModelFieldType)this.Type;
            local_cm.Value = this.Value;
            if(this.ObjectFields != null)
            {
                // The collection converts each child through DataObjectField in turn, and the
                // results are appended to the core object's list in the same order.
                foreach(Cm.Server.DataObjectField local_item in this.ObjectFields.ConvertToCoreModel())
                {
                    local_cm.ObjectFields.Add(local_item);
                }
            }
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.DataObjectField coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if(coreModelObject.Identity != null)
            {
                // An existing Identity is reused and overwritten rather than replaced, and when
                // the core Identity is null the current one is left as it was.
                if(this.Identity == null)
                {
                    this.Identity = new DataModelFieldIdentity();
                }
				this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			}
            this.Type = (short) coreModelObject.Type;
            this.Value = coreModelObject.Value;
            if(coreModelObject.ObjectFields != null)
            {
                if(this.ObjectFields == null)
                {
                    this.ObjectFields = new DataObjectFieldCollection();
                }
                this.ObjectFields.ConvertFromCoreModel(coreModelObject.ObjectFields);
			}
		}

        #endregion
    }
    
    [CollectionDataContract(Name="DataObjectFieldCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public partial class DataObjectFieldCollection : BaseCollection<DataObjectField, Cm.Server.DataObjectField>
    {
	}
}
