/*
 * Carries the id and name of an activity variant as a data contract. Each setter raises
 * PropertyChanged, and both strings are copied to and from the core model type of the same name.
 * ConvertToCoreModel builds a new core object. ConvertFromCoreModel overwrites this instance in
 * place, so existing subscribers keep listening and receive one event per property.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// Agility implementation of an ActivityVariant Identity.
	/// </summary>
	[DataContract(Name = "ActivityVariantIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ActivityVariantIdentity: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.ActivityVariantIdentity>
	{
		#region Constructors

		/// <summary>
		/// Both strings start empty rather than null. DataContractSerializer does not run this
		/// constructor when deserialising, so a payload without Id or Name leaves that member null.
		/// </summary>
		public ActivityVariantIdentity()
		{
			this.Id = string.Empty;
			this.Name = string.Empty;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Identifies the ActivityVariant
		/// </summary>
		[DataMember(Name = "Id", Order = 1, IsRequired = false)]
		[Identity]
		public string Id
		{
			get => this.id;
			set
			{
				this.id = value;
				// Raised on every assignment, even when the new value equals the old one.
				this.OnPropertyChanged("Id");
			}
		}

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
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

        #region Implementation of INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Implementation of ICoreModelConvertible<ActivityVariantIdentity>

        public  DalsaTix.Core.Model.Capture.Variant.ActivityVariantIdentity ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Capture.Variant.ActivityVariantIdentity
			{
				Id =  this.Id,
				Name = this.Name,
			};
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.ActivityVariantIdentity coreModelObject)
		{
			// A null argument cannot change Id or Name, because the first property read would
			// dereference it before any assignment. The validator call simply runs ahead of that
			// read.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Id = coreModelObject.Id;
			this.Name = coreModelObject.Name;
		}

		#endregion
		
		#region Implementation of INotifyPropertyChanged

		/// <summary>
		/// Triggered when a property value is changed.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local means a handler removed on another thread between
			// the null check and the call cannot cause a null dereference.
			var handler = this.PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Private members

		private string id;
        private string name;
		#endregion
	}
}
