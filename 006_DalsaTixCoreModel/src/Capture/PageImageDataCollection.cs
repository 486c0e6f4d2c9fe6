using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page image data collection
	/// </summary>
	[CollectionDataContract]
	public class PageImageDataCollection : BaseCollection<PageImageData>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public PageImageDataCollection()
		{
		}
	}
}
