/*
 * Wraps a single license key string, null until assigned, with no format check.
 */
namespace Galtarix.TaldeRo.Install.Common
{
	public class LicenseEntity
	{
		private string licenseKey = null;

		public string LicenseKey
		{
			get { return this.licenseKey; }
			set { this.licenseKey = value; }
		}

		public LicenseEntity()
		{
			// Do nothing.
		}
	}
}
