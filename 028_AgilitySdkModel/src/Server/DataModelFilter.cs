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
    /// An object that represents the datamodel filter
    /// </summary>
    [DataContract(Name = "DataModelFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModelFilter: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModelFilter>
	{
		/// <summary>
		/// Gets or Sets Category
		/// </summary>
		///
		[DataMember(Name = "Category", Order = 1, IsRequired = false)]
		public Categories.CategoryIdentity Category
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets SearchText
		/// </summary>
		///
		[DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
		public string SearchText
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets OwnerId
		/// </summary>
		///
		[DataMember(Name = "OwnerId", Order = 3, IsRequired = true)]
		public string OwnerId
		{
			// OwnerId is the only member in these contracts marked IsRequired; a message that
			// leaves out the element fails deserialization, but an explicit null value is still
			// accepted.
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Status
		/// </summary>
		///
		[DataMember(Name = "Status", Order = 4, IsRequired = false)]
		public short Status
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets UseStatus
		/// </summary>
		///
		[DataMember(Name = "UseStatus", Order = 5, IsRequired = false)]
		public bool UseStatus
		{
			// UseStatus goes along with Status; the default Status of zero is still sent when
			// UseStatus is false.
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the IExtensibleDataObject 
        /// </summary>
        /// <remarks>Currently not used, but will be used in future.</remarks>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the client model into the core model.
        /// </summary>
        /// <returns>the implemented core model object</returns>
        public DalsaTix.Core.Model.Server.DataModelFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.DataModelFilter datamodel = new DalsaTix.Core.Model.Server.DataModelFilter();
            // A null Category leaves the core filter's Category at its default, so the filter
            // carries no category value.
            if (this.Category != null)
            {
                datamodel.Category = this.Category.ConvertToCoreModel();
            }
            datamodel.SearchText = this.SearchText;
            datamodel.OwnerId = this.OwnerId;
            // Status is cast to DataModelStatus without validation, the same as in DataModel.
            datamodel.Status = (DalsaTix.Core.Model.Enumerations.DataModelStatus)this.Status;
            datamodel.UseStatus = this.UseStatus;
            return datamodel;
        }

        /// <summary>
        /// Converts the core model into the client model.
        /// </summary>
        /// <param name="coreModelObject">Core Model Object to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModelFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                // Unlike DataModel, this class builds Category on demand, because no constructor
                // creates it.
                if (this.Category == null)
                {
                    this.Category = new Categories.CategoryIdentity();
                }
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            	this.SearchText = coreModelObject.SearchText;
            this.OwnerId = coreModelObject.OwnerId;
            	this.Status = (short)coreModelObject.Status;
            	this.UseStatus = coreModelObject.UseStatus;
        }
	}
}
