namespace Agility.Sdk.Model.Capture.Import
{
	using System.Runtime.Serialization;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model;
	using Agility.Common.Validation;

	[DataContract(Name = "ImportSourceSummary", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ImportSourceSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportSourceSummary"/> class.
		/// </summary>
		public ImportSourceSummary()
		{
			// Identity is created here because ConvertFromCoreModel dereferences it without a null
			// check. DataContractSerializer does not run constructors, so a received object has
			// whatever Identity was sent.
			this.Identity = new ImportSourceIdentity();
		}
		/// <summary>
		/// Gets the Identity
		/// </summary>
		[DataMember(Name = "Identity", Order = 0, IsRequired = false)]
		public ImportSourceIdentity Identity { get; set; }

		/// <summary>
		/// Gets the ImportConnectionIdentity
		/// </summary>
		[DataMember(Name = "ImportConnectionIdentity", Order = 1, IsRequired = false)]
		public ImportConnectionIdentity ImportConnectionIdentity { get; set; }
		#region IExtensibleDataObject Members

		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertible<ImportSourceSummary> Members
		public DalsaTix.Core.Model.Capture.Import.ImportSourceSummary ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Capture.Import.ImportSourceSummary summary = new DalsaTix.Core.Model.Capture.Import.ImportSourceSummary();
			if (this.Identity != null)
			{
			summary.Identity = this.Identity.ConvertToCoreModel();
			}
			// A summary with no connection identity stays null in the core model rather than
			// getting an empty identity.
			if (this.ImportConnectionIdentity != null)
			{
			summary.ImportConnectionIdentity = this.ImportConnectionIdentity.ConvertToCoreModel();
			}
			return summary;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSourceSummary coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
			// This converts into the existing Identity instance, so Identity must be non-null when
			// this is called.
			this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			// A null connection identity on the core side leaves any ImportConnectionIdentity
			// already on this object in place.
			if (coreModelObject.ImportConnectionIdentity != null)
			{
			this.ImportConnectionIdentity = new ImportConnectionIdentity();

			this.ImportConnectionIdentity.ConvertFromCoreModel(coreModelObject.ImportConnectionIdentity);
			}
		}
		#endregion
	}
}
