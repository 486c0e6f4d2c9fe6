using DalsaTix.Core.Model.Interfaces.Azure;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Factories
{
	/// <summary>
	/// Provides access to IoC Factory for Azure communication
	/// </summary>
	public static class AzureFactory
	{
		/// <summary>
		/// Creates Azure Storage helper.
		/// </summary>
		/// <returns>Instance of IBlobStorageHelper</returns>
		public static IBlobStorageHelper CreateBlobStorageHelper()
		{
			// Resolved through the container on each call; the cast throws if the registered type
			// does not implement the interface.
			return (IBlobStorageHelper) DependencyInjector.ResolveType(typeof (IBlobStorageHelper));
		}

		/// <summary>
		/// Create WebrolceConfiguration
		/// </summary>
		/// <returns>Instance of WebrolceConfiguration</returns>
		public static IWebRoleConfig CreateWebRoleConfig()
		{
			return (IWebRoleConfig)DependencyInjector.ResolveType(typeof(IWebRoleConfig));
		}
	}
}
