using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
    /// An object that represents the datamodel identity
	/// </summary>
    [DataContract(Name = "DataModelIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModelIdentity: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModelIdentity>
	{
		/// <summary>
		/// Id and Name start as empty strings, not null, so a new identity sends empty elements.
		/// Deserialization skips this constructor, so missing elements come through as null.
		/// </summary>
		public DataModelIdentity()
		{
            Id = string.Empty;
            Name = string.Empty;
		}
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
		/// Gets or Sets Version
		/// </summary>
		///
		[DataMember(Name = "Version", Order = 2, IsRequired = false)]
		public double Version
		{
			// Version is a double; values from the core object are copied exactly, with no
			// rounding.
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Name
		/// </summary>
		///
		[DataMember(Name = "Name", Order = 3, IsRequired = false)]
		public string Name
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
        public DalsaTix.Core.Model.Server.DataModelIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.DataModelIdentity datamodel = new DalsaTix.Core.Model.Server.DataModelIdentity();
            {
                datamodel.Id = this.Id;
                datamodel.Version = this.Version;
                datamodel.Name = this.Name;
            }
            return datamodel;
        }

        /// <summary>
        /// Convert Fromm CoreModels into this "Common Object" 
        /// </summary>
        /// <param name="coreModelObject">CoreModelObject</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModelIdentity coreModelObject)
        {
            // Null Id or Name values from the core object replace the empty-string defaults from
            // the constructor.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Version = coreModelObject.Version;
            this.Name = coreModelObject.Name;
        }
	}

    /// <summary>
    /// Collection of Data Model Identity 
    /// </summary>
    [CollectionDataContract(Name = "DataModelIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataModelIdentityCollection : BaseCollection<DataModelIdentity, DalsaTix.Core.Model.Server.DataModelIdentity>
    {
    }
}
