/*
 * Carries the criteria for listing reports (a status value, free search text and an optional
 * category identity) as a serializable data contract, and converts it to and from the core model's
 * report filter. ExtensionData keeps members unknown to this contract so they survive a round
 * trip.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Reports
{
	/// <summary>
	/// Filters to be used while getting list of reports.
	/// </summary>
	[DataContract(Name = "ReportFilter", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ReportFilter : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Reports.ReportFilter>
	{
		/// <summary>
		/// Filter the reports according to supplied status.
		/// </summary>
		[DataMember(Name = "Status", Order = 1, IsRequired = false)]
		public short Status { get; set; }

		[DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
		public string SearchText { get; set; }

		/// <summary>
		/// Filter the reports according to supplied category identity.
		/// </summary>
		[DataMember(Name = "CategoryIdentity", Order = 3, IsRequired = false)]
		public Categories.CategoryIdentity CategoryIdentity { get; set; }

		/// <summary>
		/// ExtensionData property.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Builds a fresh core filter on each call; CategoryIdentity is converted only when set,
		/// while SearchText is copied as is, null included.
		/// </summary>
		public DalsaTix.Core.Model.Reports.ReportFilter ConvertToCoreModel()
		{
			var coreObject = new DalsaTix.Core.Model.Reports.ReportFilter();
			coreObject.Status = this.Status;
			if (this.CategoryIdentity != null)
			{
				coreObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
			}
			coreObject.SearchText = this.SearchText;
			return coreObject;
		}

		/// <summary>
		/// Writes core values onto this existing instance: a null core identity leaves the current
		/// CategoryIdentity untouched rather than clearing it, and an existing identity object is
		/// reused and overwritten instead of replaced.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Reports.ReportFilter coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Status = coreModelObject.Status;
			if (coreModelObject.CategoryIdentity != null)
			{
				if (this.CategoryIdentity == null)
				{
					this.CategoryIdentity = new Categories.CategoryIdentity();
				}
				this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
			}
			this.SearchText = coreModelObject.SearchText;
		}
	}
}
