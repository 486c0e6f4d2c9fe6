using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page rectangle collection
	/// </summary>
	[CollectionDataContract]
	public class PageRectangleCollection : BaseCollection<PageRectangle>
	{
		/// <summary>
		/// Vanilla constructor
		/// </summary>
		public PageRectangleCollection() { }

		/// <summary>
		/// Thin Client conversion constructor
		/// </summary>
		/// <param name="thinClientRects">Collection of PageRects from Thin Client</param>
		public PageRectangleCollection(IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.PageRectangle> thinClientRects)
		{
			// A null source gives an empty collection instead of an exception.
			if (thinClientRects != null)
			{
				// Each rectangle is converted one by one, and the source order is kept.
				AddRange(thinClientRects.Select(thinClientRect => new PageRectangle(thinClientRect)));
			}
		}
	}
}
