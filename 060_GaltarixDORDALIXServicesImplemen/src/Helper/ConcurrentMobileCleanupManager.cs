/*
 * Periodically deletes mobile devices whose concurrent license duration has run out, but only
 * while concurrent mobile licensing is enabled. Start hooks the settings validation event and arms
 * a one-shot timer that fires at once. Each run reads the frequency and duration from system
 * settings, then re-arms the timer in its finally block. As a result, runs do not pile up and a
 * failed run still schedules the next one. Changing the cleanup frequency setting re-arms the
 * timer to fire five seconds later, so the new value is picked up.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
	using System;
	using System.Threading;

	using Galtarix.Common.Logging;
	using Galtarix.DORDALIX.DataManager.Coordinator;
	using Galtarix.DORDALIX.DataManager.Interfaces;
	using Galtarix.DORDALIX.DataModel.Common.Setup;
	using Galtarix.DORDALIX.DataStorage.Settings;
	using Galtarix.DORDALIX.Licensing;

	public class ConcurrentMobileCleanupManager
	{
		public const bool DefaultTreatEvalAsConcurrent = true;
		public static readonly TimeSpan DefaultFrequency = new TimeSpan(0, 15, 0);
		public static readonly TimeSpan DefaultThreshold = new TimeSpan(0, 15, 0);
		public static readonly TimeSpan MinimumThreshold = new TimeSpan(0, 5, 0);
		public static readonly TimeSpan MinimumCleanupFrequency = new TimeSpan(0, 0, 0);
		private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof (ConcurrentMobileCleanupManager));
		private static TimeSpan _timerFrequency = DefaultFrequency;
		private static Timer _timer;
		private static object _timerLock = new object();

		public static void Start()
		{
			SettingsManager.ValidateSettings += SettingsManager_ValidateSettings;
			// A period of -1 milliseconds turns off repeating, so the timer fires again only when
			// Change re-arms it.
			_timer = new Timer(OnConcurrentMobileCleanup, null, TimeSpan.Zero, TimeSpan.FromMilliseconds(-1));
		}

		static void OnConcurrentMobileCleanup(object data)
		{
			lock (_timerLock)
			{
				try
				{
					var settings = SettingsManager.Instance.DordalixSystem;
					// The frequency is read first so the finally block uses the latest value. If
					// reading settings fails, the previous value is kept, which starts at 15
					// minutes.
					_timerFrequency = settings.ConcurrentMobileCleanupFrequency;
					using (var licenseManager = DordalixLicenseFactory.GetLicenseManager())
					{
						// The evaluation flag is set before IsConcurrentMobileLicensingEnabled is
						// read, so the check below takes it into account.
						licenseManager.EvaluationEnablesConcurrentMobileLicensing = settings.EvaluationEnablesConcurrentMobileLicensing;
						if (licenseManager.IsConcurrentMobileLicensingEnabled)
						{
							var threshold = settings.ConcurrentMobileLicenseDuration;
							var deviceDAO = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
							var deleted = deviceDAO.DeleteExpiredDevices(threshold, DeviceType.Mobile);
							if (deleted > 0)
							{
								Logger.Info("Deleted {0} expired devices", deleted);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Warn(ex, "Failed to cleanup expired mobile devices.");
				}
				finally
				{
					// Re-arming here, after the work, means the next run is timed from the end of
					// this one.
					_timer.Change(_timerFrequency, TimeSpan.FromMilliseconds(-1));
				}
			}
		}

	  public static bool SettingsManager_ValidateSettings(GlobalSettingsKey key, ref string newValue)
	  {
		  if (key.Namespace == "Licensing")
		  {
			  if (key.Name == "ConcurrentMobileDeviceCleanupFrequency")
			  {
				  // The minimum is given in minutes: 0 for the frequency here and 5 for the
				  // license duration below.
				  SettingsManager.ValidateSetting(key, newValue, MinimumCleanupFrequency.TotalMinutes);
				  _timer.Change(TimeSpan.FromSeconds(5), TimeSpan.FromMilliseconds(-1));
			  }
			  else if (key.Name == "ConcurrentMobileLicenseDuration")
			  {
				  SettingsManager.ValidateSetting(key, newValue, MinimumThreshold.TotalMinutes);
			  }
		  }
	    // The handler returns true for every key, including keys it does not check.
	    return true;
	  }
  }
}
