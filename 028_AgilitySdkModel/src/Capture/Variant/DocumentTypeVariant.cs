using Agility.Sdk.Model.Capture.Document.DocumentTypes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// An instance of Variant to apply to values related to the Document Version.
	/// </summary>
	[DataContract(Name = "DocumentTypeVariant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentTypeVariant: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant>
	{
		#region Constructors

		/// <summary>
		/// Default initializer.
		/// </summary>
		public DocumentTypeVariant()
		{
			// Every member the conversions call into starts non-null. Deserialization skips this
			// constructor, so a message lacking one leaves it null and conversion then throws.
			this.VariantIdentity = new VariantIdentity();
			this.DocTypeIdentity = new DocumentTypeIdentity();
			this.Description = string.Empty;

			this.IgnoredFields = new VariantFieldCollection();
			this.ActivityVariants = new DocumentTypeActivityVariantCollection();
			// Set through the field, so no LockedBy notification is raised during construction.
			this.lockedBy = new ResourceIdentity();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Unique identifier of the Variant that defines the current DocumentTypeVariant.
		/// </summary>
		[DataMember(Name = "VariantIdentity", Order = 1, IsRequired = false)]
		public VariantIdentity VariantIdentity
		{
			get => this.variantIdentity;
			set
			{
				this.variantIdentity = value;
				this.OnPropertyChanged("VariantIdentity");
			}
		}

		/// <summary>
		/// Description of the variant as related to the Document Version and its ActivityVariants. 
		/// This should indicate the specific changes for that variant when applied.
		/// </summary>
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

		[DataMember(Name = "DocTypeIdentity", Order = 3, IsRequired = false)]
		public DocumentTypeIdentity DocTypeIdentity
		{
			get => this.docTypeIdentity;
			set
			{
				this.docTypeIdentity = value;
				this.OnPropertyChanged("DocTypeIdentity");
			}
		}

		/// <summary>
		/// Collection of Fields to ignore for the DocumentTypeVariant,
		/// </summary>
		[DataMember(Name = "IgnoredFields", Order = 4, IsRequired = false)]
		public VariantFieldCollection IgnoredFields
		{
			get => this.ignoredFields;
			set
			{
				this.ignoredFields = value;
				this.OnPropertyChanged("IgnoredFields");
			}
		}
		
		/// <summary>
		/// Collection of ActivityVariantIdentityVariant identifiers and specific Variant Ids for the DocumentTypeVariant.
		/// </summary>
		[DataMember(Name = "ActivityVariants", Order = 5, IsRequired = false)]
		public DocumentTypeActivityVariantCollection ActivityVariants
		{
			get => this.activityVariants;
			set
			{
				this.activityVariants = value;
				this.OnPropertyChanged("ActivityVariants");
			}
		}

		/// <summary>
		/// Set to null to make this variant active.
		/// </summary>
		[DataMember(Name = "ValidFrom", Order = 6, IsRequired = false)]
		public System.DateTime? ValidFrom
		{
			get => this.validFrom;
			set
			{
				this.validFrom = value;
				this.OnPropertyChanged("ValidFrom");
			}
		}

		[DataMember(Name = "LockedBy", Order = 7, IsRequired = false)]
		public ResourceIdentity LockedBy
		{
			get => this.lockedBy;
			set
			{
				// Only this setter notifies conditionally. An assignment that compares equal under
				// != raises nothing.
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
		
		#region Implementation of ICoreModelConvertible<DocumentTypeVariant>

		public  DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant ConvertToCoreModel()
		{
			// Identities and LockedBy become new core objects. Both collections are filled into
			// the ones the core object already holds, so those must exist after its construction.
			var returnValue = new DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant
			{
				VariantIdentity =  this.VariantIdentity.ConvertToCoreModel(),
				Description = this.Description,
				DocTypeIdentity = this.DocTypeIdentity.ConvertToCoreModel(),
				ValidFrom = this.ValidFrom,
				LockedBy = this.LockedBy.ConvertToCoreModel(),
			};
			this.IgnoredFields.ConvertCollectionToCoreModel(returnValue.IgnoredFields);
			this.ActivityVariants.ConvertCollectionToCoreModel(returnValue.ActivityVariants);

			return returnValue;
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Nested members are updated in place, so listeners on this object see only
			// Description, ValidFrom and possibly LockedBy notifications. The nested objects raise
			// their own.
			this.VariantIdentity.ConvertFromCoreModel(coreModelObject.VariantIdentity);
			this.IgnoredFields.ConvertFromCoreModel(coreModelObject.IgnoredFields);
			this.ActivityVariants.ConvertFromCoreModel(coreModelObject.ActivityVariants);
			this.Description = coreModelObject.Description;
			this.DocTypeIdentity.ConvertFromCoreModel(coreModelObject.DocTypeIdentity);
			this.ValidFrom = coreModelObject.ValidFrom;

			// A null lock on the core object keeps the current LockedBy instead of clearing it.
			if (coreModelObject.LockedBy != null)
			{
				// Assigning a new instance raises LockedBy before ConvertFromCoreModel copies its
				// values, so handlers run before the lock is filled in.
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

		private VariantIdentity variantIdentity;
		private string description;
		private DocumentTypeIdentity docTypeIdentity;
		private VariantFieldCollection ignoredFields;
		private DocumentTypeActivityVariantCollection activityVariants;
		private System.DateTime? validFrom;
		private ResourceIdentity lockedBy;

		#endregion
	}
}
