namespace DalsaTix.Core.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Runtime.CompilerServices;

    [CompilerGenerated()]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(SettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The address of the albin service of the message connector; its callers set the
        /// connector's own address before each call.
        /// </summary>
        [ApplicationScopedSetting()]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("")]
        public string DalsaTix_Core_TestingService2_albinService
        {
            get
            {
                return ((string)(this["DalsaTix_Core_TestingService2_albinService"]));
            }
        }
    }
}
