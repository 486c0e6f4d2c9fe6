using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Widgets
{
	/// <summary>
	/// The widget info collection.
	/// </summary>
	[CollectionDataContract]
    public class WidgetInfoCollection : BaseCollection<WidgetInfo>
    {
    }
}
