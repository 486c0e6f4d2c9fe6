using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// PageTextOcr Collection
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
	[CollectionDataContract]
	public class PageTextOcrCollection : BaseCollection<PageTextOcr>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public PageTextOcrCollection()
		{
		}
	}
}
