using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// A collection of CssClass items.
	/// </summary>
	[CollectionDataContract]
	public class CssClassCollection : BaseCollection<CssClass>
	{
	}
}
