using System.Runtime.Serialization;

using Agility.Common;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Server
{
	// A class mapping a user agent string to a device type. 
	[DataContract]
    public class DeviceSetting
	{
		/// <summary>
		/// An explicit parameterless constructor for serializers and callers.
		/// </summary>
		public DeviceSetting()
		{
		}

		#region public properties

		// Gets or sets the user agent string
		[DataMember]
		public string UserAgentString { get; set; }

		// Gets or sets the device type
		[DataMember]
		public FormTargetDevice DeviceType { get; set; }

		#endregion
	}
}
