using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Widgets
{
	/// <summary>
	/// This is the desktop info collection class.
	/// </summary>
	[CollectionDataContract]
    public class DesktopInfoCollection : BaseCollection<DesktopInfo>
    {
    }
}
