/*
 * Describes a document variant by name, description, ignored field summaries, validity start and
 * locking resource, as a data contract raising PropertyChanged on assignment. Conversion to the
 * core model copies the scalar values, converts LockedBy and fills the core object's own
 * IgnoredFields. Conversion from the core model overwrites the scalars and refills IgnoredFields
 * in place. It replaces LockedBy only when the core object supplies one. It follows the same
 * pattern as DocumentTypeVariant, without the identities and activity variants.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A variant for an ActivityVariant within a DocumentTypeVariant.
	/// </summary>
	[DataContract(Name = "DocumentVariantInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentVariantInfo: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.DocumentVariantInfo>
	{
		#region Constructors

		public DocumentVariantInfo()
		{
			this.Name = string.Empty;
			this.Description = string.Empty;
			this.IgnoredFields = new VariantFieldSummaryCollection();
			// Set on the field, so no LockedBy event fires here. ConvertToCoreModel requires a
			// non-null LockedBy, which this provides.
			this.lockedBy = new ResourceIdentity();
		}

		#endregion
		
		#region Public properties

		[DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name
		{
			get => this.name;
			set
			{
				this.name = value;
				this.OnPropertyChanged("Name");
			}
		}
		
		[DataMember(Name = "Description", Order = 2, IsRequired = false)]
		public string Description
		{
			get => this.description;
			set
			{
				this.description = value;
				this.OnPropertyChanged("Description");
			}
		}
		
		[DataMember(Name = "IgnoredFields", Order = 3, IsRequired = false)]
		public VariantFieldSummaryCollection IgnoredFields
		{
			get => this.ignoredFields;
			set
			{
				this.ignoredFields = value;
				this.OnPropertyChanged("IgnoredFields");
			}
		}

		/// <summary>
		/// Set to null to make this DocumentVersionVariant active.
		/// If set to a specific date will be used to determine if this is the correct DocumentVersionVariant to apply based on the systems currentUtc DateTime.
		/// </summary>
		[DataMember(Name = "ValidFrom", Order = 4, IsRequired = false)]
		public System.DateTime? ValidFrom
		{
			get => this.validFrom;
			set
			{
				this.validFrom = value;
				this.OnPropertyChanged("ValidFrom");
			}
		}
		
		[DataMember(Name = "LockedBy", Order = 5, IsRequired = false)]
		public ResourceIdentity LockedBy
		{
			get => this.lockedBy;
			set
			{
				// The assignment and the event are both skipped when the new value equals the
				// current one by ResourceIdentity's != operator.
				if (this.lockedBy != value)
				{
					this.lockedBy = value;
					this.OnPropertyChanged("LockedBy");
				}
			}
		}

		/// <inheritdoc />
		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region Implemenation of ICoreModelConvertible<DocumentVariantInfo>

		public  DalsaTix.Core.Model.Capture.Variant.DocumentVariantInfo ConvertToCoreModel()
		{
			var returnValue = new DalsaTix.Core.Model.Capture.Variant.DocumentVariantInfo
			{
				Name =  this.Name,
				Description = this.Description,
				ValidFrom = this.ValidFrom,
				LockedBy = this.LockedBy.ConvertToCoreModel()
			};
			// Filled after the object initializer because the collection belongs to the new core
			// object and is filled in place rather than assigned.
			this.IgnoredFields.ConvertCollectionToCoreModel(returnValue.IgnoredFields);

			return returnValue;
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.DocumentVariantInfo coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Name = coreModelObject.Name;
			// Name is assigned before the collection is converted, so if that conversion fails,
			// Name has already changed and raised its event.
			this.IgnoredFields.ConvertFromCoreModel(coreModelObject.IgnoredFields);
			this.Description = coreModelObject.Description;
			this.ValidFrom = coreModelObject.ValidFrom;

			// Without a core LockedBy, the current value is kept. With one, a fresh instance is
			// assigned before it is filled, so a LockedBy handler sees it empty.
			if (coreModelObject.LockedBy != null)
			{
				this.LockedBy = new ResourceIdentity();
				this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
			}
		}

		#endregion

		#region Implementation of INotifyPropertyChanged
		/// <inheritdoc />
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

		private string name;
		private string description;
		private System.DateTime? validFrom;
		
		private VariantFieldSummaryCollection ignoredFields;
		private ResourceIdentity lockedBy;

		#endregion
	}
}
