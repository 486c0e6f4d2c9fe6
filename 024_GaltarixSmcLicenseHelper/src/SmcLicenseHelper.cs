/*
 * Implements ISmcLicense by forwarding its start and stop calls to the static
 * LicenseBackgroundProcessing methods, holding no state itself.
 */
using Galtarix.Server.Scheduler.Interface;
using Galtarix.SAL.Client;

namespace Galtarix.Smc.License.Helper
{
    public class SmcLicenseHelper : ISmcLicense
    {
        /// <summary>
        /// 开启后台服务
        /// </summary>
        public void LicenseBackgroundProcessingStart()
        {
            LicenseBackgroundProcessing.Start();
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        public void LicenseBackgroundProcessingStop()
        {
            // Forwarded without checking whether Start ran first.
            LicenseBackgroundProcessing.Stop();
        }
    }
}
