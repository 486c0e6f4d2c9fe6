/*
 * Groups one settings object each for the core worker, the streaming service and the web, created
 * empty here, which the repository fills on read and writes back from.
 */
namespace Agility.Configuration.IntegrationServer
{
    public class ConfigurationUtilitySettings
    {

        public ConfigurationUtilitySettings()
        {
            CoreWorkerSettings = new CoreWorkerSettings();
            StreamingServiceSettings = new Agility.Configuration.DataModel.StreamingServiceSettings();
            WebSettings = new WebSettings();
        }

        public CoreWorkerSettings CoreWorkerSettings { get; set; }

        public Agility.Configuration.DataModel.StreamingServiceSettings StreamingServiceSettings { get; set; }

        public WebSettings WebSettings { get; set; }
    }
}
