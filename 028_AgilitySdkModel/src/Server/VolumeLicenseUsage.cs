using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class defines volume license usage.
	/// </summary>
	[DataContract(Name = nameof(VolumeLicenseUsage), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class VolumeLicenseUsage : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.VolumeLicenseUsage>
	{
		/// <summary>
		/// This returns or sets the imaging page counts.
		/// </summary>
		[DataMember(Name = "ImagingPageCount", Order = 0, IsRequired = false)]
		public long ImagingPageCount { get; set; }

		/// <summary>
		/// This returns or sets the transformation page counts.
		/// </summary>
		[DataMember(Name = "TransformationPageCount", Order = 1, IsRequired = false)]
		public long TransformationPageCount { get; set; }

		/// <summary>
		/// This returns or sets the indexing page counts.
		/// </summary>
		[DataMember(Name = "IndexingPageCount", Order = 2, IsRequired = false)]
		public long IndexingPageCount { get; set; }

		/// <summary>
		/// This gets or sets the structure that contains the extra data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// This method converts this object to its corresponding core model object.
		/// </summary>
		/// <returns>Returns the volume license usage core model.</returns>
		public DalsaTix.Core.Model.Server.VolumeLicenseUsage ConvertToCoreModel()
		{
			// The three page counts are copied one for one, with no summing or range check.
			// ExtensionData is not passed into the core model.
			var result = new DalsaTix.Core.Model.Server.VolumeLicenseUsage();
			// A count missing from a message deserializes as 0 because the members are optional
			// longs, and that 0 is passed on as a real count.
			result.ImagingPageCount = this.ImagingPageCount;
			result.TransformationPageCount = this.TransformationPageCount;
			result.IndexingPageCount = this.IndexingPageCount;
			return result;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the volume license usage core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.VolumeLicenseUsage coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			// Every count is overwritten from the core model, so no earlier value on this object
			// survives the call.
			this.ImagingPageCount = coreModelObject.ImagingPageCount;
			this.TransformationPageCount = coreModelObject.TransformationPageCount;
			this.IndexingPageCount = coreModelObject.IndexingPageCount;
		}
	}
}
