using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    /// <summary>
    /// Represents a WCF Administrative ScanSettings service.
    /// </summary>
    [ServiceContract( Name = "AdminScanSettingsService", Namespace = "http://www.galtarix.com/DORDALIX/" )]
    public interface IAdminScanSettings
    {
        #region Settings
        /// <summary>
        /// Gets the current settings in effect for scanning
        /// </summary>
        [OperationContract]
        [WebInvoke( Method = "GET", UriTemplate = "/scanSetting/default/" )]
        [DORDALIXOperation( UseAdminCookieSession = true )]
        AdminObjectInfoResponse<AdminScanSetting> GetDefaultSetting();
        #endregion
    }
}
