/*
 * Pairs an activity variant identity with a variant identity as a data contract. Its two nested
 * objects are converted by delegating to their own ConvertToCoreModel and ConvertFromCoreModel.
 * Setting either property raises PropertyChanged here. Conversion from the core model, however,
 * mutates the nested objects in place, so those events come from the nested instances, not from
 * this one.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A summary of the Activity Variant information.
	/// </summary>
	[DataContract(Name = "ActivityVariantSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ActivityVariantSummary: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.ActivityVariantSummary>
	{
		#region Constructors

		public ActivityVariantSummary()
		{
			// Both nested identities must exist before either conversion runs, since each
			// conversion dereferences them without a null check. Fresh instances give empty
			// strings, and VariantIdentity also gets Version 0.
			this.ActivityVariantIdentity = new ActivityVariantIdentity();
			this.VariantIdentity = new VariantIdentity();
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

		#region Private Members

		private ActivityVariantIdentity activityVariantIdentity;
		private VariantIdentity variantIdentity;
		#endregion

		#region Public properties

		[DataMember(Name = "ActivityVariantIdentity", Order = 1, IsRequired = false)]
		[Identity]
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
		/// Unique identifier of the Variant of the ActivityVariant when used in a Job Type.
		/// </summary>
		[DataMember(Name = "VariantIdentity", Order = 2, IsRequired = false)]
		public VariantIdentity VariantIdentity
		{
			get => this.variantIdentity;
			set
			{
				this.variantIdentity = value;
				this.OnPropertyChanged("VariantIdentity");
			}
		}

		/// <inheritdoc />
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region Implementation of ICoreModelConvertible<ActivityVariantSummary>

		public  DalsaTix.Core.Model.Capture.Variant.ActivityVariantSummary ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Capture.Variant.ActivityVariantSummary
			{
				ActivityVariantIdentity =  this.ActivityVariantIdentity.ConvertToCoreModel(),
				VariantIdentity = this.VariantIdentity.ConvertToCoreModel(),
			};
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.ActivityVariantSummary coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// The two nested identities are overwritten in this order. If the core VariantIdentity
			// is null, ActivityVariantIdentity has already been overwritten by the time the second
			// call's validation runs.
			this.ActivityVariantIdentity.ConvertFromCoreModel(coreModelObject.ActivityVariantIdentity);
			this.VariantIdentity.ConvertFromCoreModel(coreModelObject.VariantIdentity);
		}

		#endregion
	}
}
