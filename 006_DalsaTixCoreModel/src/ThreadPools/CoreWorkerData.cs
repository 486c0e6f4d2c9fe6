using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// Core worker data class. Provides the system session id used by the workers
    /// </summary>
    public static class CoreWorkerData
    {
        /// <summary>
        /// System Session Id depending on what mode we are using, Server or Integration Server
        /// </summary>
        public static string SystemSessionId
        {
            get
            {
                // In integration server mode the session id comes from application settings and
                // must be set; the global setting is used only otherwise.
                if (ApplicationSettings.IntegrationServerMode)
                {
                    if (!string.IsNullOrEmpty(ApplicationSettings.SystemSessionId))
                    {
                        return ApplicationSettings.SystemSessionId;
                    }
                    else
                    {
                        // Throws rather than returning an empty id, so workers never run without a
                        // system session.
                        throw ExceptionHandler.CreateUserException(ErrorCode.IS_SystemSessionId_NullOrEmpty);
                    }
                }

                return GlobalSettings.SystemSessionId;
            }
        }
    }
}
