/*
 * Holds the streaming service's base address and core services location as plain strings. KeyNames
 * lists the two config keys in the same order as the properties.
 */
namespace Agility.Configuration.DataModel
{
    public class StreamingServiceSettings
    {
        private string[] keyNames = new string[] {
                                                Constants.BaseAddress,
                                                Constants.CoreServicesLocation};

        public StreamingServiceSettings()
        {
        }

        public string BaseAddress { get; set; }
        public string CoreServicesLocation { get; set; }
        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
