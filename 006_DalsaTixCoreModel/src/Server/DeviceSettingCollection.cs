using System.Runtime.Serialization;

using Agility.Common;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// A collection class for DeviceSetting.
    /// </summary>
	[CollectionDataContract]
    public class DeviceSettingCollection : BaseCollection<DeviceSetting>
	{
		// Default constructor.
        public DeviceSettingCollection()
        {
        }
    }
}
