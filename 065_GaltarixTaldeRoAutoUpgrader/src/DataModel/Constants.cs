/*
 * Holds the string literals, resource keys and enums used across the upgrader: configuration keys,
 * file and folder names, command-line switches, log file names and two mode enums. Resource keys
 * are passed with ResourceFileName to ResourceHelper.GetText to fetch localized text.
 * ConfigurationData's static constructor starts from UtilityMode.Interactive and
 * ProductType.IntegrationServer.
 */
using System.ComponentModel;

namespace Galtarix.TaldeRo.AutoUpgrader.DataModel
{
    /// <summary>
    /// Defined constant
    /// </summary>
    public static class Constants
    {
        public const string AppSettings = "appSettings";
        public const string SystemSessionId = "SystemSessionId";
        public const string CoreServicesLocation = "CoreServicesLocation";
        /// <summary>
        /// The leading backslash lets this be appended directly to a directory path with no
        /// separator added.
        /// </summary>
        public const string CoreServiceConfigFileName = "\\DalsaTix.Core.WorkerService.exe.config";
        public const string HTTPS = "https";
        public const string TargetPath = "TargetPath";
        public const string IgnoreCertificateErrors = "IgnoreCertificateErrors";
        /// <summary>
        /// Also starts with a backslash, so it is appended to a base directory by plain
        /// concatenation.
        /// </summary>
        public const string TungstenFolder = "\\Tungsten\\SetUp";
        public const string SilentInstallParameter = "/SILENT";
        public const string HotfixParameter = "/HOTFIX";
        public const string IntegrationServer = "IntegrationServer";
        public const string TransformationDesigner = "TransformationDesigner";
        public const string XMLFileExtension = ".xml";
        public const string AutoUpgradeSilentErrorLog = "TungstenAutoUpgradeSilentLog.txt";
        public const string AutoUpgradeErrorLog = "TungstenAutoUpgradeErrorLog.txt";
        /// <summary>
        /// Has a backslash on both sides, so it can sit between a base directory and a file name.
        /// </summary>
        public const string IntegrationServerInstallFolder = "\\IntegrationServerInstall\\";
        public const string TransformationDesignerInstallFolder = "\\Tungsten TaldeRo Transformation Designer\\";
        /// <summary>
        /// The {0} slot is a composite-format placeholder, so this value must go through
        /// string.Format before it is a usable path.
        /// </summary>
        public const string TransformationDesignerPatchInstallFolder = @"\Tungsten TaldeRo Transformation Designer Patch {0}\";
        public const string SilentConfigFile = "SilentInstallConfig.xml";
        public const string IntegrationServerUpgrade = "IntegrationServerUpgrade";
        public const string TransformationDesignerExe = "TransformationDesigner Installer.exe";
        /// <summary>
        /// Also carries a {0} slot and needs formatting before use as a file name; it is static
        /// readonly rather than const.
        /// </summary>
        public static readonly string TransformationDesignerPatchExe = "TransformationDesigner_Patch{0}.exe";
        public const string Application = "Application";
        public const string BPM = "BPM";
        public const string KTASwitch = "KTASwitch";
        public const string Error = "Error";
        public const string TaldeRoFolder = "TungstenTaldeRo-";
        public const string UnderscoreZip = "_IS.zip";
        public const string Iso = @".iso";
        public const string TungstenTransformationDesigner = "TungstenTransformationDesigner-";
        public const string LicenseKey = "LICENSE-KEY-PLACEHOLDER";
        public const string LicenseOwner = "Galtarix";

        /// <summary>
        /// Resource base name that every GetText call in ValidationManager passes along with a key.
        /// </summary>
        public static readonly string ResourceFileName = "Galtarix.TaldeRo.AutoUpgrader.DataModel.Strings";
        /// <summary>
        /// Resource key for the title of the interactive error message box.
        /// </summary>
        public static readonly string TaldeRoCaption = "TALDERO_CAPTION";

        /// <summary>
        /// Resource keys of the validation and error messages.
        /// </summary>
        public const string PERFORMING_VALIDATIONS = "PERFORMING_VALIDATIONS";
        /// <summary>
        /// Shown at progress 20 after all four input checks in ValidateData have run.
        /// </summary>
        public const string VALIDATION_PERFORMED = "VALIDATION_PERFORMED";
        public const string COMPATIBLE_VERSIONS = "COMPATIBLE_VERSIONS";
        public const string SETUP_PATH_EMPTY = "SETUP_PATH_EMPTY";
        public const string USERNAME_EMPTY = "USERNAME_EMPTY";
        public const string SILENTCONFIG_PATH_EMPTY = "SILENTCONFIG_PATH_EMPTY";
        public const string SILENT_AUTO_UPGRADE_LOG = "SILENT_AUTO_UPGRADE_LOG";
        public const string TD_SILENT_ERROR = "TD_SILENT_ERROR";
        /// <summary>
        /// Resource key for the message raised by RaiseErrorForParameters.
        /// </summary>
        public const string PARAMETERS_ERROR = "PARAMETERS_ERROR";

        /// <summary>
        /// Utility mode
        /// </summary>

        public enum UtilityMode
        {
            /// <summary>
            /// The default mode; RaiseError shows a message box only in this mode and logs to a
            /// file otherwise.
            /// </summary>
            Interactive,
            Silent
        }

        /// <summary>
        /// Product type
        /// </summary>
        public enum ProductType
        {
            /// <summary>
            /// The Description text gives a display name; being 0, this is also the enum's default
            /// value.
            /// </summary>
            [Description("Integration Server")]
            IntegrationServer = 0,

            /// <summary>
            /// Implicitly numbered 1.
            /// </summary>
            [Description("Transformation Designer")]
            TransformationDesigner
        }
    }
}
