/*
 * ClientButton is a plain property bag describing one device button. The device configuration
 * response lists these buttons, and button configuration and value-change requests carry one back
 * to the service.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Client
{
    public class ClientButton
    {
        public string StaticIconUri { get; set; }
        public bool IsCoversheet { get; set; }
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public string FormVersion { get; set; }
        public string DisplayName { get; set; }
        public string[] Path { get; set; }
        public string[] DisplayPath { get; set; }
        public string Name { get; set; }
        public string IconUri { get; set; }
        public bool ShowNotification { get; set; }
        public bool HasValidationScript { get; set; }
    }
}
