/*
 * Links a document variant identity to an activity variant identity and lists the fields that
 * activity variant ignores, as a data contract raising PropertyChanged on each assignment.
 * Conversion to the core model builds new core identities through the nested objects and copies
 * the fields into the core object's own collection. Conversion from the core model overwrites the
 * two nested identities and the collection in place. The constructor creates all three nested
 * members, and they must stay non-null, because both conversions dereference them.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// An instance of Variant to apply to an Activity Variant for a specific Document Version when used within an DocumentVariant.
	/// </summary>
	[DataContract(Name = "DocumentTypeActivityVariant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentTypeActivityVariant: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.DocumentTypeActivityVariant>
	{
		#region Constructors

		/// <summary>
		/// Default initializer.
		/// </summary>
		public DocumentTypeActivityVariant()
		{
			this.DocumentVariantIdentity = new VariantIdentity();
			this.ActivityVariantIdentity = new ActivityVariantIdentity();
			// The constructor is the only place these defaults are set. DataContractSerializer
			// bypasses it, so a deserialised instance missing a member holds null there.
			this.IgnoredFields = new VariantFieldCollection();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Identity of the Variant of the Document Version that defines the current ActivityVariant.
		/// </summary>
		[DataMember(Name = "DocumentVariantIdentity", Order = 1, IsRequired = false)]
		public VariantIdentity DocumentVariantIdentity
		{
			get => this.documentVariantIdentity;
			set
			{
				this.documentVariantIdentity = value;
				this.OnPropertyChanged("DocumentVariantIdentity");
			}
		}
		
		[DataMember(Name = "ActivityVariantIdentity", Order = 2, IsRequired = false)]
		public ActivityVariantIdentity ActivityVariantIdentity
		{
			get => this.activityVariantIdentity;
			set
			{
				this.activityVariantIdentity = value;
				this.OnPropertyChanged("ActivityVariantIdentity");
			}
		}

		/// <summary>
		/// Collection of Fields to ignore for the ActivityVariant.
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

		/// <inheritdoc />
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion
		
		#region Implementation of ICoreModelConvertible<DocumentTypeActivityVariant>

		public  DalsaTix.Core.Model.Capture.Variant.DocumentTypeActivityVariant ConvertToCoreModel()
		{
			var returnValue = new DalsaTix.Core.Model.Capture.Variant.DocumentTypeActivityVariant
			{
				DocumentVariantIdentity =  this.DocumentVariantIdentity.ConvertToCoreModel(),
				ActivityVariantIdentity = this.ActivityVariantIdentity.ConvertToCoreModel(),
			};
			// IgnoredFields here is a VariantFieldCollection, not the summary collection used by
			// the info types. It is copied into the core object's existing collection rather than
			// assigned.
			this.IgnoredFields.ConvertCollectionToCoreModel(returnValue.IgnoredFields);

			return returnValue;
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.DocumentTypeActivityVariant coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// The members are overwritten in order. If the core ActivityVariantIdentity is null,
			// DocumentVariantIdentity has already been overwritten when the nested validation
			// runs.
			this.DocumentVariantIdentity.ConvertFromCoreModel(coreModelObject.DocumentVariantIdentity);
			this.ActivityVariantIdentity.ConvertFromCoreModel(coreModelObject.ActivityVariantIdentity);
			this.IgnoredFields.ConvertFromCoreModel(coreModelObject.IgnoredFields);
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

		private VariantIdentity documentVariantIdentity;
		private ActivityVariantIdentity activityVariantIdentity;

		private VariantFieldCollection ignoredFields;

		#endregion
	}
}
