/*
 * Holds license-derived flags for a caller, copied from a LicenseData snapshot by Update, and maps
 * LicenseError values to localized messages. The properties keep their values until the next
 * Update: before the first call every flag is false and HardwareKey is null. A LicenseData
 * snapshot is usually taken first through LicenseData.GetInitializedInstance.
 */
namespace Galtarix.Transformation.Licensing
{
    public class Licensing
    {
        private readonly string _msgBoxTitle;
        public Licensing(string msgBoxTitle)
        {
            _msgBoxTitle = msgBoxTitle;
        }

        public string HardwareKey { get; private set; }
        public bool DocumentSeparation { get; private set; }
        public bool LocatorTable { get; private set; }
        public bool LocatorA2iAZoneField { get; private set; }
        public bool LocatorA2iAZoneCheck { get; private set; }
        public bool LocatorVendor { get; private set; }
        public bool LocatorLineItemMatching { get; private set; }
        public bool ModuleValidation { get; private set; }
        public bool ModuleCorrection { get; private set; }
        public bool ModuleDocumentReview { get; private set; }
        public bool ModuleVerification { get; private set; }

        /// <summary>
        /// licenseData is dereferenced without a check, and GetInitializedInstance returns null on
        /// failure, so callers must test that result before passing it here.
        /// </summary>
        public void Update(LicenseData licenseData)
        {
            //... read hardware Key
            HardwareKey = licenseData.DongleNumber;

            // ... set document separation mode
            DocumentSeparation = licenseData.DocumentSeparation;

            // set locator mode
            LocatorTable = licenseData.LocTable;
            LocatorA2iAZoneField = licenseData.LocA2iAField;
            LocatorA2iAZoneCheck = licenseData.LocA2iACheck;
            LocatorVendor = licenseData.LocVendor;
            LocatorLineItemMatching = licenseData.LocLineItemMatching;

            // set doc class mode
            ModuleValidation = licenseData.KeyingModules;
            // Validation, verification, correction and document review are all granted or denied
            // together by the one keying-modules feature license.
            ModuleVerification = licenseData.KeyingModules;
            ModuleCorrection = licenseData.KeyingModules;
            ModuleDocumentReview = licenseData.KeyingModules;
        }

        /// <summary>
        /// Messages come from the resource manager using the culture set on Licensing_lng; a value
        /// with no case, for example a cast 99, returns an empty string.
        /// </summary>
        public static string GetLicenseError(LicenseError eLicenseError)
        {
            switch (eLicenseError)
            {
                case LicenseError.ColorProcLic: return Licensing_lng.ErrorColorProcLic;
                case LicenseError.FineReaderLic: return Licensing_lng.ErrorFRLic;
                case LicenseError.ImageLic: return Licensing_lng.ErrorImageLic;
                case LicenseError.ProjectLic: return Licensing_lng.ErrorProjectLic;
                case LicenseError.XDocLic: return Licensing_lng.ErrorXDocLic;
                case LicenseError.RecSearchLic: return Licensing_lng.ErrorRecSearchLic;
                case LicenseError.PageRecogLic: return Licensing_lng.ErrorPageRecogLic;
                case LicenseError.ZoneRecogLic: return Licensing_lng.ErrorZoneRecogLic;
                default: return string.Empty;
            }
        }
    }
}
