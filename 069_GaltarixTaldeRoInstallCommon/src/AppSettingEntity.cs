/*
 * Holds one application setting as a name and value pair, both null until assigned; neither
 * property checks or trims its input, so empty or repeated names pass through unchanged.
 */
namespace Galtarix.TaldeRo.Install.Common
{
    public class AppSettingEntity
    {
        private string appSettingName = null;
        private string appSettingValue = null;

        public AppSettingEntity()
        {
            // Do nothing.
        }

        public string AppSettingName
        {
            get { return appSettingName; }
            set { appSettingName = value; }
        }

        public string AppSettingValue
        {
            get { return appSettingValue; }
            set { appSettingValue = value; }
        }
    }
}
