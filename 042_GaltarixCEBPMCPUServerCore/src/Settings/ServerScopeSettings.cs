/*
 * Holds the projects cache lifetime and the task polling timeout read from settings.
 */
namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class ServerScopeSettings
    {
        public int ProjectsCacheTimeToLive { get; set; }

        public int TasksPollingTimeout { get; set; }
    }
}
