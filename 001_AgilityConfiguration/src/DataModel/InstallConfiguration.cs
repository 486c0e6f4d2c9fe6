namespace Agility.Configuration.DataModel
{
    /// <summary>
    /// Install Configuration
    /// </summary>
    public class InstallConfiguration
    {
        /// <summary>
        /// variable containing KTA installation location
        /// </summary>
        private string installLocationKTA;

        /// <summary>
        /// variable containing Transformation Server installation location
        /// </summary>
        private string installLocationTS;

        /// <summary>
        /// variable containing Reporting installation location
        /// </summary>
        private string installLocationReporting;

        /// <summary>
        /// variable containing Installation Type
        /// </summary>
        private InstallType installationType;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallConfiguration"/> class.
        /// </summary>
        public InstallConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets KTA installation location
        /// </summary>
        public string InstallLocationKTA
        {
            // Holds whatever the registry returned; empty when the install key was found but had
            // no InstallLocation value, and unset when no key was found at all.
            get
            {
                return installLocationKTA;
            }
            set
            {
                installLocationKTA = value;
            }
        }

        /// <summary>
        /// Gets or sets Transformation Server installation location
        /// </summary>
        public string InstallLocationTS
        {
            // Empty string when the Transformation Server registry key is absent, so an empty
            // value means "not found" rather than an error.
            get
            {
                return installLocationTS;
            }
            set
            {
                installLocationTS = value;
            }
        }

        /// <summary>
        /// Gets or sets Reporting installation location
        /// </summary>
        public string InstallLocationReporting
        {
            // Empty string when the Reporting registry key is absent, so an empty value means "not
            // found" rather than an error.
            get
            {
                return installLocationReporting;
            }
            set
            {
                installLocationReporting = value;
            }
        }

        /// <summary>
        /// Gets or sets Installation Type
        /// </summary>
        public InstallType InstallationType
        {
            // Defaults to the first InstallType member until set, since the constructor assigns
            // nothing.
            get
            {
                return installationType;
            }
            set
            {
                installationType = value;
            }
        }

        /// <summary>
        /// Gets or sets whether transformation is installed.
        /// </summary>
        public bool IsTransformationServerInstalled { get; set; }

        /// <summary>
        /// Gets or sets whether Reporting server is installed or not
        /// </summary>
        public bool IsReportingServerInstalled { get; set; }

        /// <summary>
        /// Gets or sets whether Worker server is installed or not.
        /// </summary>
        public bool IsCoreworkerServiceInstalled {get;set;}

        /// <summary>
        /// Gets or sets whether ExportWorker service is installed or not.
        /// </summary>
        public bool IsExportworkerServiceInstalled { get; set; }

        /// <summary>
        /// Gets or sets whether streaming service is installed or not
        /// </summary>
        public bool IsStreamingServiceInstalled { get; set; }

        /// <summary>
        /// Gets or sets the installed KTA version.
        /// </summary>
        public string CurrentVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the CoreWCFService is installed.
        /// </summary>
        public bool CoreWCFServiceExists { get; set; }

        /// <summary>
        /// Gets or sets the Installed KTA Type (Whether it is themida one or non-themida one)
        /// </summary>
        public InstalledKTAType InstalledKTAType { get; set; }
    }
}
