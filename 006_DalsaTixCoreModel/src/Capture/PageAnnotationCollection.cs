using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page annotation collection
	/// </summary>
	[CollectionDataContract]
	public class PageAnnotationCollection : BaseCollection<PageAnnotation>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public PageAnnotationCollection()
		{
		}
	}
}
