using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common
{
    /// <summary>
    /// Reads and writes the licensing record of a page to and from its text extension.
    /// </summary>
    public static class LicensingInfoAccessor
    {
        private static string _systemUpgradeStamp;

        /// <summary>
        /// Sets the upgrade stamp of this system (SERVER_DATA.UPGRADE_STAMP); records written
        /// afterwards carry it.
        /// </summary>
        public static void InitializeSystemUpgradeStamp(string upgradeStamp)
        {
            _systemUpgradeStamp = upgradeStamp;
        }

        /// <summary>
        /// An empty extension gives a new record with nothing charged. A record stored for
        /// another page is refused.
        /// </summary>
        public static PageLicensingInfo GetLicensingInformation(string pageId, string textExtension)
        {
            if (string.IsNullOrEmpty(pageId))
            {
                throw new ArgumentException("Page id is required", "pageId");
            }
            if (string.IsNullOrEmpty(textExtension))
            {
                return new PageLicensingInfo(pageId);
            }

            var info = SerializationHelper.DeSerializeDataContractObject<PageLicensingInfo>(textExtension);
            if (info.PageId != pageId)
            {
                throw new ArgumentException("The licensing information belongs to another page", "textExtension");
            }
            return info;
        }

        public static string LicenseInfoToTextExtension(PageLicensingInfo licensingInfo)
        {
            if (licensingInfo == null)
            {
                throw new ArgumentNullException("licensingInfo");
            }
            licensingInfo.UpgradeStamp = _systemUpgradeStamp;
            return SerializationHelper.SerializeDataContractObject(licensingInfo);
        }
    }
}
