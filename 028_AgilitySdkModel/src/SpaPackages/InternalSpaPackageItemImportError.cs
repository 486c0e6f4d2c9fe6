/*
 * Holds one item's import error in a serializable form that converts to and from the core model's
 * generic import error: its identity, whether it was a duplicate, and its warning and error
 * details. The SDK identity type and its core counterpart are both type parameters, so one class
 * serves any identity type that can convert itself. ConvertToSdk then hands the same data on as
 * the public SpaPackageItemImportError.
 */
using DalsaTix.Core.Model.SpaPackages;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.SpaPackages
{
	/// <summary>
	/// Internal wrapper pairing the public identity type with its server counterpart so an import
	/// error can convert its identity to and from the server model.
	/// </summary>
	[DataContract(Name = "InternalSpaPackageItemImportError{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	internal class InternalSpaPackageItemImportError<TSdkIdentityClass, TCoreIdentityClass> : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass>>
		where TSdkIdentityClass : class, ICoreModelConvertible<TCoreIdentityClass>, new()
		where TCoreIdentityClass : class
	{
		#region Properties

		/// <summary>
		/// The constraint on TSdkIdentityClass requires it to be convertible and to have a
		/// parameterless constructor. That constraint lets the conversions below create and convert
		/// this member without knowing its concrete type.
		/// </summary>
		[DataMember(Name = "Identity", Order = 1, IsRequired = false)]
		public TSdkIdentityClass Identity { get; set; }

		[DataMember(Name = "Duplicate", Order = 2, IsRequired = false)]
		public bool Duplicate { get; set; }

		[DataMember(Name = "Warning", Order = 3, IsRequired = false)]
		public Processes.ImportWarningsInfo Warning { get; set; }

		[DataMember(Name = "Error", Order = 4, IsRequired = false)]
		public Processes.ImportErrorsInfo Error { get; set; }

		/// <summary>
		/// The serializer stores members it does not recognize here, so they are written back out
		/// when this object is serialized again.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass>> Members

		public DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass> ConvertToCoreModel()
		{
			DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass> coreModel = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass>();
			// Unlike ConvertFromCoreModel, this method sets null on the core object explicitly, so
			// a missing SDK identity, error or warning always becomes null there.
			coreModel.Identity = this.Identity != null ? this.Identity.ConvertToCoreModel() : null;
			coreModel.Duplicate = this.Duplicate;
			coreModel.Error = this.Error != null ? this.Error.ConvertToCoreModel() : null;
			coreModel.Warning = this.Warning != null ? this.Warning.ConvertToCoreModel() : null;
			return coreModel;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TCoreIdentityClass> coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			if (coreModelObject.Identity != null)
			{
				// The identity is created through the new() constraint and then filled by the
				// identity type's own conversion; a null core identity leaves the current Identity
				// as it is.
				this.Identity = new TSdkIdentityClass();
				this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			}

			this.Duplicate = coreModelObject.Duplicate;

			if (coreModelObject.Error != null)
			{
				this.Error = new Processes.ImportErrorsInfo();
				this.Error.ConvertFromCoreModel(coreModelObject.Error);
			}

			if (coreModelObject.Warning != null)
			{
				this.Warning = new Processes.ImportWarningsInfo();
				this.Warning.ConvertFromCoreModel(coreModelObject.Warning);
			}
		}
		#endregion

		/// <summary>
		/// Gives the public form of this error, sharing its identity and error details.
		/// </summary>
		public SpaPackageItemImportError<TSdkIdentityClass> ConvertToSdk()
		{
			SpaPackageItemImportError<TSdkIdentityClass> sdkItem = new SpaPackageItemImportError<TSdkIdentityClass>();
			// Identity, Error and Warning are assigned by reference, not copied. The returned
			// object and this one share them, so a change made through either shows in both.
			sdkItem.Identity = this.Identity;
			sdkItem.Duplicate = this.Duplicate;
			sdkItem.Error = this.Error;
			sdkItem.Warning = this.Warning;
			return sdkItem;
		}
	}
}
