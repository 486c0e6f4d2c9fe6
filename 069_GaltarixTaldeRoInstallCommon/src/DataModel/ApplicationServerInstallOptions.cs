/*
 * Holds on/off switches for the application server services as plain boolean properties, each
 * reading and writing its own storage with no validation and no link between switches. Every
 * switch starts false except CoreServices, which starts true.
 */
namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class ApplicationServerInstallOptions
    {
        private bool coreWorkerService;

        private bool importService;

        private bool exportService;

        private bool reportingService;

        private bool licenseService;

        private bool transformationService;

        public bool CoreWorkerService
        {
            get
            {
                return this.coreWorkerService;
            }

            set
            {
                this.coreWorkerService = value;
            }
        }

        public bool ImportService
        {
            get
            {
                return this.importService;
            }

            set
            {
                this.importService = value;
            }
        }

        /// <summary>
        /// These two have no named backing field and are independent of ImportService, so setting
        /// them does not turn ImportService on, and the reverse holds too.
        /// </summary>
        public bool ImportServiceInstance2 { get; set; }

        public bool ImportServiceInstance3 { get; set; }

        public bool ExportService
        {
            get
            {
                return this.exportService;
            }

            set
            {
                this.exportService = value;
            }
        }

        public bool ReportingService
        {
            get
            {
                return this.reportingService;
            }

            set
            {
                this.reportingService = value;
            }
        }

        public bool LicenseService
        {
            get
            {
                return this.licenseService;
            }

            set
            {
                this.licenseService = value;
            }
        }

        public bool TransformationService
        {
            get
            {
                return this.transformationService;
            }

            set
            {
                this.transformationService = value;
            }
        }

        /// <summary>
        /// Starts true, so a newly built options object has CoreServices on even if its setter is
        /// never called, unlike every other switch here.
        /// </summary>
        private bool coreServices = true;

        public bool CoreServices
        {
            get { return this.coreServices; }
            set { this.coreServices = value; }
        }
    }
}
