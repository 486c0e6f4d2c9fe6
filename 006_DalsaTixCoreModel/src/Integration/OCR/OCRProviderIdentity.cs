using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.OCR
{
	/// <summary>
	/// OCRProviderIdentity.
	/// </summary>
	[DataContract]
	public class OCRProviderIdentity
	{
		/// <summary>
		/// Gets or sets Id.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets Name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
	}
}
