using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// Options enumerating extra actions to be performed when saving a Document Version Variant.
	/// </summary>
	[DataContract(Name = "DocumentVariantOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentVariantOptions: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.DocumentVariantOptions>
	{
		#region Constructors

		/// <summary>
		/// An explicit false matches the bool default. A deserialized instance also gets false for
		/// an absent IncludeInChildren, since the field keeps its default.
		/// </summary>
		public DocumentVariantOptions()
		{
			this.IncludeInChildren = false;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Check whether we should add this as an ActivityVariant of the children document hierarchically.
		/// </summary>
		[DataMember(Name = "IncludeInChildren", Order = 1, IsRequired = false)]
		public bool IncludeInChildren
		{
			get => this.includeInChildren;
			// Raises PropertyChanged on every assignment, even when the value is the same.
			set
			{
				this.includeInChildren = value;
				this.OnPropertyChanged("IncludeInChildren");
			}
		}

		/// <inheritdoc />
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region Implemenation of ICoreModelConvertible<DocumentVariantOptions>

		public  DalsaTix.Core.Model.Capture.Variant.DocumentVariantOptions ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Capture.Variant.DocumentVariantOptions
			{
				IncludeInChildren =  this.IncludeInChildren,
			};
		}

		/// <summary>
		/// Only IncludeInChildren is copied. ExtensionData stays as it is and never reaches the
		/// core model.
		/// </summary>
		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.DocumentVariantOptions coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.IncludeInChildren = coreModelObject.IncludeInChildren;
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
		private bool includeInChildren;
		#endregion
	}
}
