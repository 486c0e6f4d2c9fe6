/*
 * Identifies a variant by Id and Version, with a Name alongside, as a data contract raising
 * PropertyChanged on each assignment. Other types in this namespace hold it as a nested member and
 * delegate to its two conversion methods. ConvertToCoreModel builds a new core identity, and
 * ConvertFromCoreModel overwrites the three values in place.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// Agility implementation of a Variant Identity.
	/// </summary>
	[DataContract(Name = "VariantIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class VariantIdentity: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.VariantIdentity>
	{
		#region Constructors

		public VariantIdentity()
		{
			this.Id = string.Empty;
			// A new identity has an empty Id, Version 0 and an empty Name. Deserialised instances
			// skip this constructor, so members absent from the payload are null or 0.
			this.Version = 0;
			this.Name = string.Empty;
		}

		#endregion

        #region Public properties

        /// <summary>
        /// Identifies the Variant across different platforms where ActivityVariants are publicly shared by a system.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
		[Identity]
		public string Id
		{
			get => this.id;
			set
			{
				this.id = value;
				this.OnPropertyChanged("Id");
			}
		}

		/// <summary>
		/// Created Version to be used for specific ActivityVariant.
		/// </summary>
		[DataMember(Name = "Version", Order = 2, IsRequired = false)]
		[Identity]
		public double Version
		{
			get => this.version;
			set
			{
				this.version = value;
				this.OnPropertyChanged("Version");
			}
		}
		
		[DataMember(Name = "Name", Order = 3, IsRequired = false)]
		public string Name
		{
			get => this.name;
			set
			{
				this.name = value;
				this.OnPropertyChanged("Name");
			}
		}
		
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        
        #region Implementation of ICoreModelConvertible<VariantIdentity>

        public DalsaTix.Core.Model.Capture.Variant.VariantIdentity ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Capture.Variant.VariantIdentity
			{
				Id = this.Id,
				Version = this.Version,
				Name = this.Name
			};
		}
		
		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.VariantIdentity coreModelObject)
		{
			// A null argument leaves this identity untouched and raises no events, because the
			// first property read on it comes before any assignment.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Each of the three assignments raises its own event, in the order Id, Version, Name.
			// A handler reacting to Id therefore still sees the old Version and Name.
			this.Id = coreModelObject.Id;
			this.Version = coreModelObject.Version;
			this.Name = coreModelObject.Name;
		}

		#endregion
		
		#region Implementation of INotifyPropertyChanged

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Triggered when a property value is changed.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Private members

		private string id;
		private double version;
		private string name;

		#endregion
	}
}
