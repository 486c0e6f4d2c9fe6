namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
	using Galtarix.DORDALIX.Services.Contracts;
	using Galtarix.DORDALIX.Services.Contracts.Administrative;
	using Galtarix.DORDALIX.Services.Implementation.Administrative;
	using Galtarix.DORDALIX.Utils;

  /// <summary>
  /// Builds wrappers around the service contracts. Each name constant must match a client endpoint
  /// name in configuration for the remote path to work.
  /// </summary>
  public class ServiceFactory
	{
		private const string AdminDeviceServiceName = "AdminDeviceService";
		private const string AdminProfileServiceName = "AdminProfileService";
		private const string AdminShortcutServiceName = "AdminShortcutService";
		private const string AdminFormServiceName = "AdminFormService";
		private const string ScanJobServiceName = "ScanJobService";
		private const string DeviceServiceName = "DeviceService";
		private const string DestinationServiceName = "DestinationService";

	  /// <summary>
	  /// Set by the host process so that services are called in-process rather than over WCF.
	  /// </summary>
	  public static bool IsHostingProcess { get; set; }

		/// <summary>
		/// Creates instance of <see cref="AdminDeviceService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IAdminDeviceService> CreateAdminDeviceService()
		{
			return ServiceDisposable<IAdminDeviceService>.Construct<AdminDeviceService>(AdminDeviceServiceName);
		}

		/// <summary>
		/// Creates instance of <see cref="AdminProfileService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IAdminProfileService> CreateAdminProfileService()
		{
			return ServiceDisposable<IAdminProfileService>.Construct<AdminProfileService>(AdminProfileServiceName);
		}

		/// <summary>
		/// Creates instance of <see cref="AdminShortcutService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IAdminShortcutService> CreateAdminShortcutService()
		{
			return ServiceDisposable<IAdminShortcutService>.Construct<AdminShortcutService>(AdminShortcutServiceName);
		}

		/// <summary>
		/// Creates instance of <see cref="AdminFormService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IAdminFormService> CreateAdminFormService()
		{
			return ServiceDisposable<IAdminFormService>.Construct<AdminFormService>(AdminFormServiceName);
		}

		/// <summary>
		/// Creates instance of <see cref="ScanJobService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IScanJobService> CreateScanJobService()
		{
		    // Under TaldeRo a different ScanJobService implementation is used in-process, but
		    // both share the same endpoint name.
		    if (DordalixEnvironment.IsTaldeRo)
		    {
				return ServiceDisposable<IScanJobService>.Construct<TaldeRoScanJobService>(ScanJobServiceName);
		    }
			return ServiceDisposable<IScanJobService>.Construct<ScanJobService>(ScanJobServiceName);
		}

		/// <summary>
		/// Creates instance of <see cref="DeviceService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IDeviceService> CreateDeviceService()
		{
			return ServiceDisposable<IDeviceService>.Construct<DeviceService>(DeviceServiceName);
		}

		/// <summary>
		/// Creates instance of <see cref="DestinationService"/> wrapped by dispatching 
		/// service instance.
		/// </summary>
		/// <returns></returns>
		public static ServiceDisposable<IDestinationService> CreateDestinationService()
		{
			return ServiceDisposable<IDestinationService>.Construct<DestinationService>(DestinationServiceName);
		}

	}
}
