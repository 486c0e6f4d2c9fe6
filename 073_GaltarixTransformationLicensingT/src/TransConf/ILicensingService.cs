using DalsaTix.Core.Model.CloudOCR;

namespace Galtarix.TransConf.Repository.Interface.ServiceInterfaces
{
    /// <summary>
    /// The licensing service of the configuration repository; it answers from the licence server.
    /// </summary>
    public interface ILicensingService
    {
        LicenseInfo GetLicenseConnectionInfo();

        LicenseVolume CheckVolumeAvailability(int volumeId);

        LicenseVolume DecrementVolume(int volumeId, long volume);
    }
}
