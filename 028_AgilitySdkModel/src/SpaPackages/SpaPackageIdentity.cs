/*
 * Identifies a SPA package by id, name and version, raises PropertyChanged for each property set,
 * and copies those values to and from the core identity. Unlike the property setters, both
 * conversion methods read or write the version backing field directly.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using SpaPackageIdentityCoreModel = DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity;


namespace Agility.Sdk.Model.SpaPackages
{
	[DataContract(Name = "SpaPackageIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	[KnownType(typeof(SpaPackageIdentity))]
	public class SpaPackageIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<SpaPackageIdentityCoreModel>
	{
		#region Fields
		private string id;
		private string name;
		private double version;
		#endregion

		#region Constructors
		/// <summary>
		/// Assigning through the properties raises three PropertyChanged calls, which have no
		/// listeners yet during construction.
		/// </summary>
		public SpaPackageIdentity()
		{
			Id = string.Empty;
			Name = string.Empty;
			Version = 0.0;            
		}

		/// <summary>
		/// A null argument leaves Id and Name null and Version 0, unlike the empty strings set by
		/// the parameterless constructor.
		/// </summary>
		public SpaPackageIdentity(SpaPackageIdentity spaPackageIdentity)
		{
			if (spaPackageIdentity != null)
			{
				Id = spaPackageIdentity.Id;
				Name = spaPackageIdentity.Name;
				Version = spaPackageIdentity.Version;
			}
		}
		#endregion

		#region Properties

		[DataMember(Name = "Id", Order = 0, IsRequired = false)]
		public string Id
		{
			get { return id; }
			set { id = value; OnPropertyChanged("Id"); }
		}

		[DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name
		{
			get { return name; }
			set { name = value; OnPropertyChanged("Name"); }
		}

		[DataMember(Name = "Version", Order = 2, IsRequired = false)]
		public double Version
		{
			get { return version; }
			set { version = value; OnPropertyChanged("Version"); }
		}
		#endregion

		#region Event Handling

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region IExtensibleDataObject Members

		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region ICoreModelConvertible Members

		public SpaPackageIdentityCoreModel ConvertToCoreModel()
		{
			var spaPackageCoreModel = new SpaPackageIdentityCoreModel();
			spaPackageCoreModel.Id = Id;
			spaPackageCoreModel.Name = Name;
			// Reads the field, which always holds the same value the Version property returns.
			spaPackageCoreModel.Version = version;
			return spaPackageCoreModel;
		}

		public void ConvertFromCoreModel(SpaPackageIdentityCoreModel coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			Id = coreModelObject.Id;
			Name = coreModelObject.Name;
			// Writing the field skips OnPropertyChanged, so listeners are notified for Id and Name
			// but not for Version by this call.
			version = coreModelObject.Version;
		}

		#endregion
	}
}
