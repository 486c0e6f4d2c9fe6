/*
 * Describes an activity variant by its own name, the name of its document variant and a collection
 * of field summaries, as a data contract that raises PropertyChanged on each assignment.
 * Conversion to the core model copies the two names and fills the core object's own IgnoredFields
 * collection. Conversion from the core model overwrites the names and refills the existing
 * IgnoredFields collection in place. Both directions dereference IgnoredFields, so it must stay
 * non-null; the constructor sets it up.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A description of an Activity Variant. 
	/// Includes Document Variant.
	/// </summary>
	[DataContract(Name = "ActivityVariantInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ActivityVariantInfo: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.ActivityVariantInfo>
	{
		#region Constructors

		public ActivityVariantInfo()
		{
			this.DocumentVariantName = string.Empty;
			this.ActivityVariantName = string.Empty;
			// Created here because both conversion methods call into this collection.
			// DataContractSerializer skips the constructor, so after deserialisation this is null
			// if the payload omitted it.
			this.IgnoredFields = new VariantFieldSummaryCollection();
		}

		#endregion

		#region Public properties

		[DataMember(Name = "DocumentVariantName", Order = 1, IsRequired = false)]
		public string DocumentVariantName
		{
			get => this.documentVariantName;
			set
			{
				this.documentVariantName = value;
				this.OnPropertyChanged("DocumentVariantName");
			}
		}

		/// <summary>
		/// Unique identifier of the ActivityVariant when used in a Job Type.
		/// </summary>
		[DataMember(Name = "ActivityVariantName", Order = 2, IsRequired = false)]
        public string ActivityVariantName
		{
			get => this.activityVariantName;
			set
			{
				this.activityVariantName = value;
				this.OnPropertyChanged("ActivityVariantName");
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

		/// <inheritdoc />
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region Implemenation of ICoreModelConvertible<ActivityVariantInfo>

		public  DalsaTix.Core.Model.Capture.Variant.ActivityVariantInfo ConvertToCoreModel()
		{
			var returnValue = new DalsaTix.Core.Model.Capture.Variant.ActivityVariantInfo
			{
				DocumentVariantName =  this.DocumentVariantName,
				ActivityVariantName = this.ActivityVariantName,
			};
			// The items are copied into the collection the new core object exposes rather than
			// assigning this SDK collection to it.
			this.IgnoredFields.ConvertCollectionToCoreModel(returnValue.IgnoredFields);

			return returnValue;
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.ActivityVariantInfo coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.DocumentVariantName = coreModelObject.DocumentVariantName;
			this.ActivityVariantName = coreModelObject.ActivityVariantName;
			// The existing collection is refilled instead of replaced, so no IgnoredFields change
			// event is raised here. Anything holding a reference to this collection stays attached
			// to the same instance.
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
		
		private string documentVariantName;
        private string activityVariantName;
		private VariantFieldSummaryCollection ignoredFields;

		#endregion
	}
}
