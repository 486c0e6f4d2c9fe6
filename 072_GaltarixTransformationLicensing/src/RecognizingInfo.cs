/*
 * Keeps a process-wide record of license identity values and carries it between processes as JSON.
 * Every value lives in a static field, so the singleton and both Initialize overloads read and
 * write the same state. The lazily created singleton first resets to defaults, then tries to fill
 * itself from a license provider found in the entry assembly's directory, swallowing any failure.
 * Later, Initialize(provider) overwrites the values from a provider, Initialize(json) replaces
 * them with those from a string written by ToJson, and ToJson emits only values that differ from
 * the defaults.
 */
using System;
using System.IO;
using System.Text;
using Galtarix.Transformation.Product;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galtarix.Transformation.Licensing
{
    /// <summary>
    /// The constructor is private; instances are obtained only through GetInstance, as the static
    /// RecognizingInfoProvider facade does.
    /// </summary>
    class RecognizingInfo : IRecognizingInfo
    {
        /// <summary>
        /// Static rather than instance state, so any reset or overwrite is visible to every reader
        /// in the process.
        /// </summary>
        private static string _serialNumber = DEFAULT_SERIAL_NUMBER;
        private static string _productCode = DEFAULT_PRODUCT_CODE;
        private static string _machineId = DEFAULT_MACHINE_ID;
        private static string _activationCodeVersion = DEFAULT_ACTIVATION_CODE_VERSION;
        private static bool _isFineReaderLicensed = DEFAULT_FINEREADER_LICENSED;
        private static long _yearlyA2iACheckReaderVolume = DEFAULT_YEARLY_A2IACHECKREADER_VOLUME;
        private static bool _isInDesignMode = DEFAULT_DESIGNMODE;

        private static IRecognizingInfo _instance;
        /// <summary>
        /// Defaults used by Reset; ToJson leaves out fields equal to these, and Initialize(json)
        /// resets first, so an omitted key reads back as its default.
        /// </summary>
        internal const string DEFAULT_SERIAL_NUMBER = "";
        internal const string DEFAULT_PRODUCT_CODE = "";
        internal const string DEFAULT_MACHINE_ID = "";
        internal const string DEFAULT_ACTIVATION_CODE_VERSION = "";
        
        internal const bool DEFAULT_FINEREADER_LICENSED = false;
        internal const bool DEFAULT_DESIGNMODE = false;
        internal const long DEFAULT_YEARLY_A2IACHECKREADER_VOLUME = 0;


        /// <summary>
        /// These key names are the contract between ToJson and Initialize(json); renaming one makes
        /// previously written JSON lose that value on reading.
        /// </summary>
        internal const string KEY_SERIAL_NUMBER = "serial_number";
        internal const string KEY_PRODUCT_CODE = "product_code";
        internal const string KEY_MACHINE_ID = "machine_id";
        internal const string KEY_YEARLY_A2IACHECKREADER_VOLUME = "yearly_a2iacheckreader_volume";
        internal const string KEY_DESIGN_MODE = "design_mode";
        internal const string KEY_FINEREADER_LICENSED = "finereader_licensed";
        internal const string KEY_ACTIVATION_CODE_VERSION = "activation_code_version";

        /// <summary>
        /// The first call runs the constructor, which may load a product assembly and query a
        /// license provider before returning.
        /// </summary>
        public static IRecognizingInfo GetInstance()
        {
            // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
            if (_instance == null)
            {
                _instance = new RecognizingInfo();
            }
            return _instance;
        }

        public string GetSerialNumber()
        {
            return _serialNumber;
        }

        public string GetProductCode()
        {
            return _productCode;
        }

        public string GetMachineId()
        {
            return _machineId;
        }

        public string GetActivationCodeVersion()
        {
            return _activationCodeVersion;
        }

        public bool IsFineReaderLicensed()
        {
            return _isFineReaderLicensed;
        }

        public long GetYearlyA2iACheckReaderVolume()
        {
            return _yearlyA2iACheckReaderVolume;
        }

        public bool IsInDesignMode()
        {
            return _isInDesignMode;
        }

        /// <summary>
        /// Any implicit string conversion of this object, such as string interpolation, throws; use
        /// ToJson instead.
        /// </summary>
        public override string ToString()
        {
            throw new NotSupportedException("ToString is no more supported, use ToJson instead.");
        }

        /// <summary>
        /// Writes an indented JSON object with only the non-default values; for example a serial
        /// number with zero volume and both flags false yields an object holding just
        /// serial_number.
        /// </summary>
        public string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter jsonWriter = new JsonTextWriter(new StringWriter(sb)))
            {
                jsonWriter.Formatting = Formatting.Indented;
                jsonWriter.WriteStartObject();

                if (_serialNumber != "")
                {
                    jsonWriter.WritePropertyName(KEY_SERIAL_NUMBER);
                    jsonWriter.WriteValue(_serialNumber);
                }

                if (_productCode != "")
                {
                    jsonWriter.WritePropertyName(KEY_PRODUCT_CODE);
                    jsonWriter.WriteValue(_productCode);
                }

                if (_machineId != "")
                {
                    jsonWriter.WritePropertyName(KEY_MACHINE_ID);
                    jsonWriter.WriteValue(_machineId);
                }

                // Written only when positive: zero from evaluation mode is left out, while
                // long.MaxValue for unlimited volume is written.
                if (_yearlyA2iACheckReaderVolume > 0)
                {
                    jsonWriter.WritePropertyName(KEY_YEARLY_A2IACHECKREADER_VOLUME);
                    jsonWriter.WriteValue(_yearlyA2iACheckReaderVolume);
                }

                // Both booleans are written only when true, so a false value reads back through
                // the default.
                if (_isInDesignMode)
                {
                    jsonWriter.WritePropertyName(KEY_DESIGN_MODE);
                    jsonWriter.WriteValue(_isInDesignMode);
                }

                if (_isFineReaderLicensed)
                {
                    jsonWriter.WritePropertyName(KEY_FINEREADER_LICENSED);
                    jsonWriter.WriteValue(_isFineReaderLicensed);
                }

                if (_activationCodeVersion != "")
                {
                    jsonWriter.WritePropertyName(KEY_ACTIVATION_CODE_VERSION);
                    jsonWriter.WriteValue(_activationCodeVersion);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns without touching any value when AllowExecution is false. Otherwise everything is
        /// reset before parsing, so malformed JSON throws after the reset and leaves defaults, and
        /// a token of the wrong type throws after the earlier keys have already been applied.
        /// </summary>
        public void Initialize(string json)
        {
            if (!AssemblyResolver.AllowExecution())
            {
                return;
            }

            // Always reset singleton no matter whether we have a license or not on this system.
            Reset();

            // A null or empty string leaves the freshly reset defaults in place.
            if (string.IsNullOrEmpty(json))
            {
                return;
            }

            JObject jObject = JObject.Parse(json);

            if (jObject.TryGetValue(KEY_SERIAL_NUMBER, out JToken serial))
            {
                _serialNumber = (string) serial;
            }

            if (jObject.TryGetValue(KEY_PRODUCT_CODE, out JToken productCode))
            {
                _productCode = (string) productCode;
            }

            if (jObject.TryGetValue(KEY_MACHINE_ID, out JToken machineId))
            {
                _machineId = (string) machineId;
            }

            if (jObject.TryGetValue(KEY_YEARLY_A2IACHECKREADER_VOLUME, out JToken yearlyVolume))
            {
                _yearlyA2iACheckReaderVolume = (long) yearlyVolume;
            }

            // Reset has already recomputed design mode from the entry assembly, so without this
            // key the local detection stands rather than false.
            if (jObject.TryGetValue(KEY_DESIGN_MODE, out JToken designMode))
            {
                _isInDesignMode = (bool) designMode;
            }

            if (jObject.TryGetValue(KEY_FINEREADER_LICENSED, out JToken fineReaderLicense))
            {
                _isFineReaderLicensed = (bool) fineReaderLicense;
            }

            if (jObject.TryGetValue(KEY_ACTIVATION_CODE_VERSION, out var activationCodeVersion))
            {
                _activationCodeVersion = (string)activationCodeVersion;
            }
        }

        /// <summary>
        /// If the provider's assembly fails the public key token check, nothing is changed.
        /// Otherwise every field is overwritten without a reset, and provider exceptions propagate
        /// to the caller unless it is TryToOverwriteDefaults.
        /// </summary>
        public void Initialize(ILicenseProvider provider)
        {
            if (!AssemblyResolver.ValidatePublicKeyToken(provider.GetType().Assembly))
            {
                // don't allow initializing, with wrong key will throw exception.
                return;
            }

            _serialNumber = provider.GetSerialNumber();
            _productCode = provider.GetProductCode();
            _machineId = provider.GetMachineId();
            _activationCodeVersion = provider.GetActivationCodeVersion();
            // FineReader is a feature license, not a volume.
            _isFineReaderLicensed = provider.CheckFeatureLicense(LicenseData.LICID_FINEREADER_SYSTEM);

            bool evaluationMode = provider.IsEvaluationMode();
            bool hasLicense = provider.VolumeLicenseExists(LicenseData.LICID_AI2_A_CHECK_READER_VOLUME);
            long period = provider.GetPeriodicVolumeTime(LicenseData.LICID_AI2_A_CHECK_READER_VOLUME);
            long volume = provider.GetPeriodicVolumeMax(LicenseData.LICID_AI2_A_CHECK_READER_VOLUME);
            // The check reader volume is derived from four provider answers; see
            // GetA2iACheckReaderVolume for the mapping.
            _yearlyA2iACheckReaderVolume = GetA2iACheckReaderVolume(evaluationMode, hasLicense, period, volume);
            _isInDesignMode = LicenseInfoResolver.InDesignMode(System.Reflection.Assembly.GetEntryAssembly());
        }

        /// <summary>
        /// Defaults are set first, so the instance stays usable with those values even if loading a
        /// provider fails.
        /// </summary>
        private RecognizingInfo()
        {
            Reset();
            try
            {
                TryToOverwriteDefaults();
            }
            catch (Exception)
            {
                // nothing to do, but have a default instance initialized. silent exception.
            }
        }

        /// <summary>
        /// Design mode is the one field not set to a constant: it is recomputed from the entry
        /// assembly on every reset.
        /// </summary>
        private void Reset()
        {
            _serialNumber = DEFAULT_SERIAL_NUMBER;
            _productCode = DEFAULT_PRODUCT_CODE;
            _machineId = DEFAULT_MACHINE_ID;
            _activationCodeVersion = DEFAULT_ACTIVATION_CODE_VERSION;
            _isFineReaderLicensed = DEFAULT_FINEREADER_LICENSED;
            _isInDesignMode = LicenseInfoResolver.InDesignMode(System.Reflection.Assembly.GetEntryAssembly());
            _yearlyA2iACheckReaderVolume = DEFAULT_YEARLY_A2IACHECKREADER_VOLUME;
        }

        /// <summary>
        /// Looks for the product assembly in the entry assembly's directory. The provider found
        /// here is used only for these values and, unlike
        /// RecognizingInfoProvider.Initialize(provider), is not installed in LicenseProvider.
        /// </summary>
        private void TryToOverwriteDefaults()
        {
            var asmDir = AssemblyResolver.GetAssemblyDirectory(
                System.Reflection.Assembly.GetEntryAssembly());
            var asm = AssemblyResolver.GetOemProductAssembly(asmDir);
            var provider = LicenseInfoResolver.GetLicenseProviderFromOemProduct(asm);
            if (provider == null)
            {
                return;
            }

            try
            {
                Initialize(provider);
            }
            catch (Exception)
            {
                //silent exception
            }
        }

        /// <summary>
        /// Evaluation mode gives 0; no license gives long.MaxValue, meaning unlimited. With a
        /// license, period 2 multiplies the monthly volume by 12 (500 becomes 6000), period 3 takes
        /// the volume as is, and any other period leaves long.MaxValue.
        /// </summary>
        internal static long GetA2iACheckReaderVolume(bool evaluationMode, bool hasLicense, long period, long volume)
        {            
            long count = long.MaxValue;
            if (evaluationMode)
            {
                count = 0;
            }
            else if (hasLicense)
            {                
                if (period == 2) // monthly
                {
                    count = volume * 12;
                }
                else if (period == 3) // yearly
                {
                    count = volume;
                }
            }
            return count;
        }

    }
}
