using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Widgets
{
	/// <summary>
	/// The desktop widget collection.
	/// </summary>
	[CollectionDataContract]
    public class DesktopWidgetCollection : BaseCollection<DesktopWidget>
    {
    }
}
