using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// An object that represents the datamodel data
    /// </summary>
    [DataContract(Name = "DataModelData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModelData: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModelData>
	{
		/// <summary>
		/// Gets or Sets Fields
		/// </summary>
		///
		[DataMember(Name = "Fields", Order = 1, IsRequired = false)]
        public DataModelFieldCollection Fields
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Scope
		/// </summary>
		///
		[DataMember(Name = "Scope", Order = 2, IsRequired = false)]
		public short Scope
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the IExtensibleDataObject 
        /// </summary>
        /// <remarks>Currently not used, but will be used in future.</remarks>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert this object into Core Models form.
        /// </summary>
        /// <returns>Core Model Object</returns>
        public DalsaTix.Core.Model.Server.DataModelData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.DataModelData datamodel = new DalsaTix.Core.Model.Server.DataModelData();
            if (this.Fields != null)
            {
                // Fields are appended one by one to the core object's own Fields collection, which
                // the core constructor must have created already. A null Fields here leaves that
                // collection empty.
                foreach (DalsaTix.Core.Model.Server.DataModelField varValue in this.Fields.ConvertToCoreModel())
                {
                    datamodel.Fields.Add(varValue);
                }
            }
            // Scope is a short on the wire and an enum on the core side; the cast does no range
            // check.
            datamodel.Scope = (DalsaTix.Core.Model.Enumerations.DataModelScope)this.Scope;
            return datamodel;
        }

        /// <summary>
        /// Convert Fromm CoreModels into this "Common Object" 
        /// </summary>
        /// <param name="coreModelObject">CoreModelObject</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModelData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core Fields leaves this.Fields as it was, possibly null, because this class
            // has no constructor that allocates it.
            if (coreModelObject.Fields != null)
            {
                this.Fields = new DataModelFieldCollection();
                if (coreModelObject.Fields != null)
                {
                    this.Fields = new DataModelFieldCollection();
                    // The collection is always recreated before filling, so entries from an
                    // earlier conversion are dropped and never merged.
                    this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
                }
            }
            this.Scope = (short)coreModelObject.Scope;
        }
	}
}
