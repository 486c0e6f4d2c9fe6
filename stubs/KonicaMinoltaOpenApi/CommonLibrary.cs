// Stands in for the device maker's panel SDK (Konica Minolta OpenAPI SDK, CommonLibrary), which no registry serves.
// Only the members the KM connector (058) calls: panel languages, job status, image transfer settings and the SDK trace log settings.
namespace KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade
{
    using System;

    /// <summary>Language the device panel shows.</summary>
    public enum PanelLanguage
    {
        ENGLISH,
        FRENCH,
        GERMAN,
        ITALIAN,
        PORTUGUESE,
        SPANISH,
        JAPANESE,
    }

    /// <summary>Status of a scan job as the device reports it.</summary>
    public enum JobStatusType
    {
        Unknown,
        Processing,
        Closed,
    }

    /// <summary>Protocol the device uses to send the scanned images.</summary>
    public enum ScanTransferProtocolType
    {
        FTP,
        WebDAV,
    }

    /// <summary>Encryption of the images the device sends.</summary>
    public class ImageTransferEncryption
    {
        public bool Enable { get; set; }
        public string Iv { get; set; }
        public string Key { get; set; }
    }

    /// <summary>Where and how the device sends the scanned images.</summary>
    public abstract class ImageTransferSetting
    {
        private readonly ImageTransferEncryption _encryption = new ImageTransferEncryption();

        public string Address { get; set; }
        public int PortNo { get; set; }
        public string Directory { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public bool UseProxy { get; set; }
        public ImageTransferEncryption Encryption { get { return _encryption; } }
    }

    public class FtpImageTransferSetting : ImageTransferSetting
    {
        public bool AllowAnonymous { get; set; }
        public bool UsePassive { get; set; }
    }

    public class WebDavImageTransferSetting : ImageTransferSetting
    {
        public ScanTransferProtocolType Protocol { get; set; }
        public bool UseSsl { get; set; }
    }

    /// <summary>Levels of the SDK's trace log.</summary>
    [Flags]
    public enum SDKLogLevel
    {
        None = 0,
        KLOG_LEVEL_ERROR = 1,
        KLOG_LEVEL_WARNING = 2,
        KLOG_LEVEL_INFO = 4,
        KLOG_LEVEL_PARAMETER_T = 8,
        All = KLOG_LEVEL_ERROR | KLOG_LEVEL_WARNING | KLOG_LEVEL_INFO | KLOG_LEVEL_PARAMETER_T,
    }

    /// <summary>Settings of the SDK's trace log.</summary>
    public class SDKLogSetting
    {
        public string OutputDirectory { get; set; }
        public SDKLogLevel LogLevel { get; set; }
    }

    /// <summary>Process-wide settings of the SDK.</summary>
    public static class SDKServicePointManager
    {
        private static readonly SDKLogSetting _log = new SDKLogSetting();

        public static SDKLogSetting Log { get { return _log; } }
    }
}
