// Stands in for the Azure cloud service role runtime (Microsoft.WindowsAzure.ServiceRuntime),
// which no registry serves and whose host (an Azure role) can't run here. This process is never
// inside a role: the environment reports itself unavailable and its role calls fail as they do
// outside a role. A role entry point runs until the process ends.
using System;

namespace Microsoft.WindowsAzure.ServiceRuntime
{
    public class LocalResource
    {
        public string RootPath { get; internal set; }
    }

    public class RoleInstance
    {
        public string Id { get; internal set; }
    }

    public static class RoleEnvironment
    {
        private const string NotInRole = "The role environment is not available: the process is not running in an Azure role.";

        public static bool IsAvailable
        {
            get { return false; }
        }

        public static RoleInstance CurrentRoleInstance
        {
            get { throw new InvalidOperationException(NotInRole); }
        }

        public static string GetConfigurationSettingValue(string configurationSettingName)
        {
            throw new InvalidOperationException(NotInRole);
        }

        public static LocalResource GetLocalResource(string localResourceName)
        {
            throw new InvalidOperationException(NotInRole);
        }
    }

    /// <summary>
    /// The entry point of a role: started, run until the role stops, then stopped. A role that
    /// overrides nothing runs until the process ends.
    /// </summary>
    public abstract class RoleEntryPoint
    {
        public virtual bool OnStart()
        {
            return true;
        }

        public virtual void Run()
        {
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public virtual void OnStop()
        {
        }
    }
}
