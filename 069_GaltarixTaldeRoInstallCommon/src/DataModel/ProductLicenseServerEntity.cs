/*
 * Holds the settings for reaching a license server: name, port, serial number, product code,
 * machine id, server id, SSL use, certificate and version, plus a flag to skip licensing.
 */
namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class ProductLicenseServerEntity
    {
        public ProductLicenseServerEntity()
        {
            // Defaults are ServerId 1, SSL off and an empty certificate; PortNumber stays 0 and
            // the other strings stay null until set.
            this.ServerId = 1;
            this.EnableSSL = false;
            this.Certificate = string.Empty;
        }

        public string LicenseServerName
        {
            get;
            set;
        }

        public int PortNumber
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public string ProductCode
        {
            get;
            set;
        }

        public string MachineId
        {
            get;
            set;
        }

        public bool SkipLicense
        {
            get;
            set;
        }

        public short ServerId
        {
            get;
            set;
        }

        public bool EnableSSL
        {
            get;
            set;
        }

        public string Certificate
        {
            get;
            set;
        }

        public string ServerVersion
        {
            get;
            set;
        }
    }
}
