// Stands in for the release script host (the COM type library DalsaTix.Export.AscReleaseLib), which
// cannot be had here: it is a Windows COM server. Creating a controller fails as it does where the
// COM class is not registered, so no release or setup script ever runs through it.
using System.Runtime.InteropServices;

namespace DalsaTix.Export.AscReleaseLib
{
    /// <summary>Return values of the release and setup script calls (several names per value).</summary>
    public enum DorvolinReturnValue
    {
        dorvolinRETURN_OK = 0,
        dorvolinRETURN_WARNING_IGNORE = 1,
        dorvolinRETURN_WARNING_IGNORE_ALL = 2,
        dorvolinRETURN_ERROR = 3,
        DORVOLIN_RUNSCRIPT_ALREADYOPENED = 4,
        DORVOLIN_OK = dorvolinRETURN_OK,
        DorvolinReturnvalueOk = dorvolinRETURN_OK,
        DorvolinReturnvalueWarning = dorvolinRETURN_WARNING_IGNORE,
    }

    /// <summary>Status of the last released document.</summary>
    public enum DorvolinInfoReturnValue
    {
        DorvolinInfoReturnvalueSuccess = 0,
        DorvolinInfoReturnvalueFailure = 1,
    }

    /// <summary>Events sent to a setup script.</summary>
    public enum DorvolinActionValue
    {
        dorvolinACTION_ON_ADD_BATCH_INITIALIZE_NOTIFY_MODE = 0,
        dorvolinACTION_ON_ADD_BATCH_TERMINATE_NOTIFY_MODE = 1,
        dorvolinACTION_ON_ADD_BATCH_CLASS_EXISTS = 2,
        dorvolinACTION_ON_DELETE_BATCH_CLASS = 3,
        dorvolinACTION_ON_DELETE_BATCH_CLASS_BEFORE_RENAME = 4,
        dorvolinACTION_ON_RENAME_BATCH_CLASS = 5,
        dorvolinACTION_ON_DELETE_BATCH_INDEX_FIELD = 6,
        dorvolinACTION_ON_RENAME_BATCH_INDEX_FIELD = 7,
    }

    /// <summary>Source kinds of a release link (the adapters carry them as short).</summary>
    public static class DorvolinReleaseLinkType
    {
        public const short Unknown = 0;
        public const short Variable = 1;
        public const short DocumentIndexField = 2;
        public const short BatchField = 3;
        public const short DocumentClassField = 4;
        public const short UniqueDocumentId = 5;
    }

    /// <summary>Data types of a released value (the adapters carry them as short).</summary>
    public static class DataTypeCode
    {
        public const short Unknown = 0;
        public const short String = 1;
        public const short Long = 2;
    }

    /// <summary>Runs a release script on the release data it is opened with.</summary>
    public interface ReleaseController
    {
        DorvolinReturnValue OpenReleaseScript(object parentWindow, object logger, object options, object releaseData);

        DorvolinReturnValue RunReleaseScript(object options);

        DorvolinInfoReturnValue GetADocumentStatus(out object document, out string message, out int pageNumber);

        DorvolinReturnValue CloseReleaseScript();
    }

    /// <summary>Runs a setup script on the setup data it is opened with.</summary>
    public interface ReleaseSetupController
    {
        DorvolinReturnValue OpenSetupScript(object parentWindow, object logger, object options, object setupData);

        DorvolinReturnValue RunUI();

        DorvolinReturnValue ActionEvent(DorvolinActionValue action, string data1, string data2);

        DorvolinReturnValue CloseSetupScript();
    }

    public class ReleaseControllerClass : ReleaseController
    {
        public ReleaseControllerClass()
        {
            throw NotRegistered();
        }

        public DorvolinReturnValue OpenReleaseScript(object parentWindow, object logger, object options, object releaseData)
        {
            throw NotRegistered();
        }

        public DorvolinReturnValue RunReleaseScript(object options)
        {
            throw NotRegistered();
        }

        public DorvolinInfoReturnValue GetADocumentStatus(out object document, out string message, out int pageNumber)
        {
            throw NotRegistered();
        }

        public DorvolinReturnValue CloseReleaseScript()
        {
            throw NotRegistered();
        }

        internal static COMException NotRegistered()
        {
            // REGDB_E_CLASSNOTREG
            return new COMException("The release script host (DalsaTix.Export.AscReleaseLib) is not registered.", unchecked((int)0x80040154));
        }
    }

    public class ReleaseSetupControllerClass : ReleaseSetupController
    {
        public ReleaseSetupControllerClass()
        {
            throw ReleaseControllerClass.NotRegistered();
        }

        public DorvolinReturnValue OpenSetupScript(object parentWindow, object logger, object options, object setupData)
        {
            throw ReleaseControllerClass.NotRegistered();
        }

        public DorvolinReturnValue RunUI()
        {
            throw ReleaseControllerClass.NotRegistered();
        }

        public DorvolinReturnValue ActionEvent(DorvolinActionValue action, string data1, string data2)
        {
            throw ReleaseControllerClass.NotRegistered();
        }

        public DorvolinReturnValue CloseSetupScript()
        {
            throw ReleaseControllerClass.NotRegistered();
        }
    }
}
