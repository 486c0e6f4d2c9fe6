using System;
using System.Collections.ObjectModel;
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
    /// An object that represents the datamodel association
    /// </summary>
    [DataContract(Name = "DataModelAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModelAssociation: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModelAssociation>
	{
		/// <summary>
		/// Gets or Sets ReferenceType
		/// </summary>
		///
		[DataMember(Name = "ReferenceType", Order = 1, IsRequired = false)]
		public short ReferenceType
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets ReferenceId
		/// </summary>
		///
		[DataMember(Name = "ReferenceId", Order = 2, IsRequired = false)]
		public string ReferenceId
		{
			get;
			set;
		}
        
		/// <summary>
		/// Gets or Sets ReferenceName
		/// </summary>
		///
		[DataMember(Name = "ReferenceName", Order = 3, IsRequired = false)]
		public string ReferenceName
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
        /// Convert this object into "Core Models" form.
        /// </summary>
        /// <returns>Core Model Object</returns>
        public DalsaTix.Core.Model.Server.DataModelAssociation ConvertToCoreModel()
        {
            // This contract has no reference-type members, so every value is copied directly and
            // nothing is null-checked.
            DalsaTix.Core.Model.Server.DataModelAssociation datamodel = new DalsaTix.Core.Model.Server.DataModelAssociation();
            {
                // ReferenceType is sent as a short and cast to DataModelAssociationType without
                // validation, so an undefined number reaches the core object as-is.
                datamodel.ReferenceType = (DalsaTix.Core.Model.Enumerations.DataModelAssociationType)this.ReferenceType;
                datamodel.ReferenceId = this.ReferenceId;
                datamodel.ReferenceName = this.ReferenceName;
            }
            return datamodel;
        }

        /// <summary>
        /// Convert Fromm CoreModels into this "Common Object" 
        /// </summary>
        /// <param name="coreModelObject">CoreModelObject</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModelAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The reverse cast needs the association enum's values to stay inside short range, or
            // they will be truncated.
            this.ReferenceType = (short)coreModelObject.ReferenceType;
            this.ReferenceId = coreModelObject.ReferenceId;
            this.ReferenceName = coreModelObject.ReferenceName;
        }
	}

    /// <summary>
    /// Collection of Data Model Association 
    /// </summary>
    [CollectionDataContract(Name = "DataModelAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataModelAssociationCollection : BaseCollection<DataModelAssociation, DalsaTix.Core.Model.Server.DataModelAssociation>
    {
    }
}
