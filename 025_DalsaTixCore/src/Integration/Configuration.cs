using System;
using System.ServiceModel.Description;

namespace DalsaTix.Core.Integration
{
	/// <summary>
	/// The connection settings of one CRM server that ServerConnection holds: its address,
	/// organization, discovery and organization service addresses, and the logins used to reach them.
	/// </summary>
	internal class Configuration
	{
		internal string ServerAddress { get; set; }

		internal string OrganizationName { get; set; }

		internal Uri DiscoveryUri { get; set; }

		internal Uri OrganizationUri { get; set; }

		internal Uri HomeRealmUri { get; set; }

		internal ClientCredentials Credentials { get; set; }

		internal ClientCredentials DeviceCredentials { get; set; }
	}
}
