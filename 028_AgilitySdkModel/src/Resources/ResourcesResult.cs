/*
 * Carries one page of resource summaries plus paging figures across WCF and converts it to and
 * from the core model ResourcesResult. Each direction builds a new target collection and converts
 * every summary one by one, keeping their order.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Resources
{
	/// <summary>
	/// This class contains resource summary information for WCF interaction.
	/// </summary>
	[DataContract(Name = "ResourcesResult", Namespace = "http://services.example/agility/services/sdk")]
	public class ResourcesResult : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourcesResult>
	{
		#region "Data Members"

		[DataMember(Name = "Resources", Order = 0, IsRequired = false)]
		public ResourceSummaryCollection Resources { get; set; }

		[DataMember(Name = "PageSize", Order = 1, IsRequired = false)]
		public int PageSize { get; set; }

		[DataMember(Name = "TotalCount", Order = 2, IsRequired = false)]
		public int TotalCount { get; set; }

		#endregion

		#region ICoreModelConvertible Implementation

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourcesResult coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// A new collection is assigned rather than appended to, so converting twice leaves
			// only the second call's summaries.
			this.Resources = new ResourceSummaryCollection();
			coreModelObject.Resources.ToList<DalsaTix.Core.Model.Resources.ResourceSummary>().ForEach(resource =>
				{
					var summary = new ResourceSummary();
					summary.ConvertFromCoreModel(resource);
					this.Resources.Add(summary);
				});
			// PageSize and TotalCount are copied as given and not recomputed from the list, so
			// TotalCount can exceed the number of summaries held.
			this.PageSize = coreModelObject.PageSize;
			this.TotalCount = coreModelObject.TotalCount;
		}

		public DalsaTix.Core.Model.Resources.ResourcesResult ConvertToCoreModel()
		{
			var result = new DalsaTix.Core.Model.Resources.ResourcesResult();
			result.Resources = new DalsaTix.Core.Model.Resources.ResourceSummaryCollection();
			// Resources may be unset. No constructor creates the collection, so it only
			// comes from deserialization or ConvertFromCoreModel; otherwise the result stays empty.
			if (this.Resources != null)
				this.Resources.ForEach(resource => result.Resources.Add(resource.ConvertToCoreModel()));
			result.TotalCount = this.TotalCount;
			result.PageSize = this.PageSize;
			return result;
		}

		#endregion
	}
}
