/*
 * Deploys a client app to a device through BrivotixAppDeployer, using the device's IP address and
 * ItemType.Manual. The service URL is wrapped in a CsfUrlMap before the hand-off.
 */
using Galtarix.DORDALIX.DataModel.Common.Setup;

namespace Galtarix.DORDALIX.Services.Implementation.PushConfig
{
    public class BrivotixConnector
    {
        public static void PushClient(Device device, string iconFileName, string url,
            string primaryCertFile, string additionalCertsFile, string applicationName)
        {
            // Only IPAddress is used here; an empty address is passed through to the deployer as
            // is.
            string deviceIP = device.IPAddress;

            var csfUrlMap = new CsfUrlMap(url);

            BrivotixAppDeployer.DeployBrivotixApp(deviceIP, ItemType.Manual, iconFileName,
                                                primaryCertFile, additionalCertsFile,
                                                csfUrlMap,
                                                applicationName);
        }
    }
}
