/*
 * Builds a snapshot of feature and volume license flags from an ILicenseProvider and answers which
 * field types and locators may be used. GetInitializedInstance queries the provider once, and
 * either forces most flags on for a real evaluation system or tests each license ID one by one,
 * then copies the results into the public fields. FieldsUnlimited, FieldsBase5 and
 * IsFeatureIdLicensed read only those fields, so they reflect the provider state at the moment the
 * snapshot was taken. Legacy page-count licenses are mapped onto the newer base field tiers
 * through the auto-index and upgrade flags.
 */
namespace Galtarix.Transformation.Licensing
{
    using System;

    /// <summary>
    /// Plain data holder: every flag starts false, so a new instance licenses nothing until
    /// GetInitializedInstance fills it.
    /// </summary>
    public class LicenseData
    {
        // license volume id for 'old' page count (pages processed by old license)
        public const int LICID_OLD_PAGE_COUNT = 181;

        /// <summary>
        /// Set from a positive remaining volume for LICID_BASE5_FIELDS; one of the three flags that
        /// unlock the basic field types in IsFeatureIdLicensed.
        /// </summary>
        public bool Base5FieldsAvailable;

        public bool BaseUnlimitedFieldsAvailable;

        public const int EVAL_VOLUME_COUNTER = -1;

        public const int LICID_BASE5_FIELDS = 209;

        public const int LICID_BASE_UNLIMITED_FIELDS = 210;
        /// <summary>
        /// True when the old page-count volume is positive; combined with the two legacy flags it
        /// decides which field tier applies.
        /// </summary>
        public bool BaseOldPageCountAvailable;

        // "Clarity"-based Page Count
        public const int LICID_KTT_PAGE_COUNT = 208;

        /// <summary>
        /// Filled from the Clarity volume, which is queried after the evaluation branch and so is
        /// checked even on a real evaluation system.
        /// </summary>
        public bool ClarityPageCountAvailable;

        // License provider defines
        public const int LICID_PROFESSIONAL = 186;
        public const int LICID_CURSIVE_FIELD_RECOGNITION = 197;
        public const int LICID_CHECK_RECOGNITION = 199;
        public const int LICID_INVOICE_ADD_ON = 202;
        public const int LICID_LINE_ITEM_MATCHING = 203;
        public const int LICID_CLARITY = 215;
        public const int LICID_TABLE = 525;
        public const int LICID_CHECK_LOCATOR_WORLDWIDE = 219;
        public const int LICID_CHECK_LOCATOR_HIGH_ACCURACY = 220;
        public const int LICID_CHECK_LOCATOR_USABILITY = 221;
        public const int LICID_CURSIVE_HANDPRINT_RECOGNITION = 222;
        public const int LICID_FINEREADER_SYSTEM = 13019;
        public const int LICID_AI2_A_CHECK_READER_VOLUME = 199;
        public const int LICID_AZURE_AI_VOLUME = 114;
        public const int LICID_KEYING_MODULES = 526;
        public const int LICID_WEB_SERVER = 535;
        public const int LICID_KTM_FOR_FORMS = 561;
        public const int LICID_OLD_AUTO_INDEX_BASE = 520;
        public const int LICID_OLD_UMLIMITED_FIELDS_UPGRADE = 522;

        public bool CheckLocatorPageCountWorldWide;
        public bool CheckLocatorPageCountHighAccuracy;
        public bool CheckLocatorPageCountUsability;
        /// <summary>
        /// Comes from the cursive-or-handprint license, not from a license of its own.
        /// </summary>
        public bool FormXtraPageCountAvailable;

        /// <summary>
        /// Both legacy flags are read from the provider only outside evaluation mode; on evaluation
        /// or real evaluation systems they stay false.
        /// </summary>
        public bool LegacyAutoIndexBase;
        public bool LegacyUnlimitedFieldsUpgrade;

        public bool LocLineItemMatching;

        public bool LocVendor;
        public bool LocTable;
        public bool LocA2iAField;
        public bool LocA2iACheck;

        /// <summary>
        /// Licensing.Update turns this single flag into all four of its module flags.
        /// </summary>
        public bool KeyingModules;
        public bool WebKeyingModules;
        /// <summary>
        /// DocumentSeparation and ProjectPlanner are both set from the same professional license.
        /// </summary>
        public bool DocumentSeparation;
        public bool ProjectPlanner;
        /// <summary>
        /// Only set when the provider is not in evaluation mode and not a real evaluation system.
        /// </summary>
        public bool KtmForForms;

        /// <summary>
        /// Receives the provider's serial number; per the ILicenseProvider contract it is empty
        /// when no license exists.
        /// </summary>
        public string DongleNumber;

        /// <summary>
        /// Returns true for a direct unlimited-fields license, or for an old page-count license
        /// unless the auto-index base is licensed without the upgrade. On the old page-count path
        /// this is the exact complement of FieldsBase5: auto-index base true and upgrade false
        /// gives false here and true there.
        /// </summary>
        public bool FieldsUnlimited()
        {
            if (BaseUnlimitedFieldsAvailable)
            {
                return true;
            }
            if (BaseOldPageCountAvailable)
            {
                if (!LegacyAutoIndexBase || LegacyUnlimitedFieldsUpgrade)
                {
                    /* auto indexing engine not licensed or upgrade license available */
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of FieldsUnlimited: an old page-count license lands here only when the auto-index
        /// base is licensed and no upgrade exists.
        /// </summary>
        public bool FieldsBase5()
        {
            if (Base5FieldsAvailable)
            {
                return true;
            }
            if (BaseOldPageCountAvailable)
            {
                if (LegacyAutoIndexBase && !LegacyUnlimitedFieldsUpgrade)
                {
                    /* auto indexing engine is licensed and no upgrade license available */
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a feature ID to the matching flag of this snapshot; the mapping is fixed, so adding
        /// a feature means adding a case here.
        /// </summary>
        public bool IsFeatureIdLicensed(int featureId)
        {
            switch (featureId)
            {
                case 17: /* Key Value */
                case 18: /* E-Mail  Address */
                case 19: /* Date */
                case 20: /* US Dollar */
                case 21: /* Euro */
                case 22: /* Swiss Franc */
                case 23: /* Great Britain Pound */
                case 24: /* Numeric */
                case 25: /* Alphanumeric */
                case 26: /* Text */
                case 27: /* Wildcard */
                case 28: /* Expression */
                case 29: /* Internet Address */
                case 33: /* Loc. Line Item */
                case 38: /* FormXtra */
                case 41: /* Invoice Number */
                case 42: /* Order Number */
                case 43: /* Delivery Note Number */
                case 44: /* Salesorder Number */
                case 45: /* Cursive */
                case 53: /* Free Text */
                case 987: /* Cursive or Hand Print */
                    // Any of the three base tiers suffices; this method does not distinguish
                    // five-field from unlimited-field licenses.
                    return Base5FieldsAvailable || BaseUnlimitedFieldsAvailable || BaseOldPageCountAvailable;
                case 12: /* Table */
                    return LocTable;
                case 34: /* Vendor */
                    return LocVendor;
                case 35: /* Line Item */
                    return LocLineItemMatching;
                case 47: /* FormXtra */
                    return FormXtraPageCountAvailable;
                case 48: /* Check Locator: Worldwide */
                    return CheckLocatorPageCountWorldWide;
                case 49: /* Check Locator: High Accuracy */
                    return CheckLocatorPageCountHighAccuracy;
                case 50: /* Check Locator: Usability */
                    return CheckLocatorPageCountUsability;
                case 103: /* A2iA Zone Recognition (for Field) */
                    return LocA2iAField;
                case 104: /* A2iA Zone Recognition (for Check Locator) */
                    return LocA2iACheck;
                case 567: /* Clarity */
                    return ClarityPageCountAvailable;
            }
            // Any ID not listed, including zero or negative values, counts as unlicensed.
            return false;
        }

        /// <summary>
        /// A system counts as real evaluation only when the provider is in evaluation mode and none
        /// of the given volume IDs exists. The loop stops at the first existing volume; an empty
        /// list yields true whenever evaluation mode is on.
        /// </summary>
        public static bool IsRealEvalSystem(ILicenseProvider licClient, System.Collections.Generic.List<int> volumeIds)
        {
            if (!licClient.IsEvaluationMode())
            {
                return false;
            }

            foreach (var volumeId in volumeIds)
            {
                if (licClient.VolumeLicenseExists(volumeId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a filled instance with an empty errorMessage, or null with the exception's
        /// message if any provider call throws; a partly filled instance is never returned.
        /// </summary>
        public static LicenseData GetInitializedInstance(ILicenseProvider licClient, out string errorMessage)
        {
            var licenseData = new LicenseData();
            errorMessage = string.Empty;

            try
            {
                licenseData.DongleNumber = licClient.GetSerialNumber();

                bool fieldsUnlimited, table, professional, cursiveOrHandPrint,
                    invoiceAddOn, liAddOn, laAddOn, chkLocWorldWide, chkLocHighAccuracy, chkLocUsability;

                // These start false because the real-evaluation branch never assigns them: such a
                // system gets unlimited fields but no five-field, cursive, check reader,
                // page-count or legacy flags.
                var fieldsBase5 = false;
                var cursive = false;
                var pageCount = false;
                var autoIndexBase = false;
                var unlimitedFieldsUpgrade = false;
                var checkReaderAddOn = false;

                // Uses the provider's own IsRealEvalSystem rather than the static overload above.
                if (licClient.IsRealEvalSystem())
                {
                    fieldsUnlimited = true;
                    table = true;
                    professional = true;
                    cursiveOrHandPrint = true;
                    invoiceAddOn = true;
                    liAddOn = true;
                    laAddOn = true;
                    licenseData.WebKeyingModules = true;
                    chkLocWorldWide = true;
                    chkLocHighAccuracy = true;
                    chkLocUsability = true;
                }
                else
                {
                    // Each volume license must both exist and have a remaining count above zero to
                    // be treated as licensed.
                    fieldsUnlimited = IsVolumeLicenseAvailable(licClient, LICID_BASE_UNLIMITED_FIELDS);
                    fieldsBase5 = IsVolumeLicenseAvailable(licClient, LICID_BASE5_FIELDS);
                    table = IsVolumeLicenseAvailable(licClient, LICID_TABLE);
                    professional = IsVolumeLicenseAvailable(licClient, LICID_PROFESSIONAL);
                    checkReaderAddOn = IsVolumeLicenseAvailable(licClient, LICID_CHECK_RECOGNITION);
                    cursive = IsVolumeLicenseAvailable(licClient, LICID_CURSIVE_FIELD_RECOGNITION);
                    invoiceAddOn = IsVolumeLicenseAvailable(licClient, LICID_INVOICE_ADD_ON);
                    liAddOn = IsVolumeLicenseAvailable(licClient, LICID_LINE_ITEM_MATCHING);
                    chkLocWorldWide = IsVolumeLicenseAvailable(licClient, LICID_CHECK_LOCATOR_WORLDWIDE);
                    chkLocHighAccuracy = IsVolumeLicenseAvailable(licClient, LICID_CHECK_LOCATOR_HIGH_ACCURACY);
                    chkLocUsability = IsVolumeLicenseAvailable(licClient, LICID_CHECK_LOCATOR_USABILITY);
                    cursiveOrHandPrint = IsVolumeLicenseAvailable(licClient, LICID_CURSIVE_HANDPRINT_RECOGNITION);
                    pageCount = IsVolumeLicenseAvailable(licClient, LICID_OLD_PAGE_COUNT);

                    // Keying modules and the web server are feature licenses, checked through
                    // CheckFeatureLicense instead of a remaining volume.
                    laAddOn = licClient.CheckFeatureLicense(LICID_KEYING_MODULES);
                    licenseData.WebKeyingModules = licClient.CheckFeatureLicense(LICID_WEB_SERVER);

                    if (!licClient.IsEvaluationMode())
                    {
                        licenseData.KtmForForms = licClient.CheckFeatureLicense(LICID_KTM_FOR_FORMS);
                        autoIndexBase = licClient.CheckFeatureLicense(LICID_OLD_AUTO_INDEX_BASE);
                        unlimitedFieldsUpgrade = licClient.CheckFeatureLicense(LICID_OLD_UMLIMITED_FIELDS_UPGRADE);
                    }
                }

                // Assigned outside both branches, so Clarity depends on its volume in every mode.
                bool clarityPageCount = IsVolumeLicenseAvailable(licClient, LICID_CLARITY);

                licenseData.Base5FieldsAvailable = fieldsBase5;
                licenseData.BaseUnlimitedFieldsAvailable = fieldsUnlimited;
                licenseData.BaseOldPageCountAvailable = pageCount;
                licenseData.ClarityPageCountAvailable = clarityPageCount;
                licenseData.LegacyAutoIndexBase = autoIndexBase;
                licenseData.LegacyUnlimitedFieldsUpgrade = unlimitedFieldsUpgrade;
                licenseData.DocumentSeparation = professional;
                licenseData.LocA2iACheck = checkReaderAddOn;
                licenseData.LocA2iAField = cursive;
                licenseData.LocLineItemMatching = liAddOn;
                // Either a table license or the invoice add-on enables the table locator; the
                // invoice add-on alone also enables the vendor locator.
                licenseData.LocTable = table || invoiceAddOn;
                licenseData.LocVendor = invoiceAddOn;
                licenseData.CheckLocatorPageCountWorldWide = chkLocWorldWide;
                licenseData.CheckLocatorPageCountHighAccuracy = chkLocHighAccuracy;
                licenseData.CheckLocatorPageCountUsability = chkLocUsability;
                licenseData.FormXtraPageCountAvailable = cursiveOrHandPrint;
                licenseData.KeyingModules = laAddOn;
                licenseData.ProjectPlanner = professional;
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception itself is dropped and the caller
                // receives null.
                errorMessage = ex.Message;
                return null;
            }

            return licenseData;
        }

        /// <summary>
        /// Existence is checked first so GetVolume is only asked for IDs the provider knows. A zero
        /// or negative remaining count counts as unavailable: an existing license with volume 0
        /// returns false.
        /// </summary>
        internal static bool IsVolumeLicenseAvailable(ILicenseProvider licClient, int id)
        {
            if (!licClient.VolumeLicenseExists(id))
            {
                return false;
            }

            return licClient.GetVolume(id) > 0;
        }
    }
}
