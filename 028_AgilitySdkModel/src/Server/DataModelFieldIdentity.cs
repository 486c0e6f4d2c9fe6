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
    /// An object that represents the datamodel field identity
    /// </summary>
    [DataContract(Name = "DataModelFieldIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModelFieldIdentity: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModelFieldIdentity>
	{
		/// <summary>
		/// Gets or Sets Id
		/// </summary>
		///
		[DataMember(Name = "Id", Order = 1, IsRequired = false)]
		public string Id
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Name
		/// </summary>
		///
		[DataMember(Name = "Name", Order = 2, IsRequired = false)]
		public string Name
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets DisplayName
		/// </summary>
		///
		[DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
		public string DisplayName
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
        public DalsaTix.Core.Model.Server.DataModelFieldIdentity ConvertToCoreModel()
        {
            // Id, Name and DisplayName are copied as references, with no trimming or checks, in
            // both directions.
            DalsaTix.Core.Model.Server.DataModelFieldIdentity datamodel = new DalsaTix.Core.Model.Server.DataModelFieldIdentity ();
            {
                datamodel.Id = this.Id;
                datamodel.Name = this.Name;
                datamodel.DisplayName = this.DisplayName;
            }
            return datamodel;
        }

        /// <summary>
        /// Convert Fromm CoreModels into this "Common Object" 
        /// </summary>
        /// <param name="coreModelObject">CoreModelObject</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModelFieldIdentity coreModelObject)
        {
            // Only the argument is checked; null strings inside it pass through to this object as
            // they are.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
        }
	}
}
