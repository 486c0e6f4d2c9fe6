/*
 * Picks which kind of service this process runs as from application settings. A non-blank
 * transformation activity order takes priority over export mode, and every other case is the
 * runtime service.
 */
namespace DalsaTix.Core
{
    using DalsaTix.Common.Configuration;
    using DalsaTix.Core.Model.Enumerations;

    public sealed class ServiceHelper
    {
        /// <summary>
        /// The private constructor blocks instances, since the only member is static.
        /// </summary>
        private ServiceHelper()
        {
        }

        /// <summary>
        /// Reads the settings on every access, so changes to them show up on the next read.
        /// </summary>
        public static ServiceType GetServiceType
        {
            get
            {
                ServiceType servicetype = ServiceType.None;
                if (!string.IsNullOrWhiteSpace(ApplicationSettings.TransformationServerActivityOrder))
                {
                    servicetype = ServiceType.TransformationService;
                }
                else if (ApplicationSettings.ExportMode)
                {
                    servicetype = ServiceType.UpgradeService;
                }
                else
                {
                    servicetype = ServiceType.RuntimeService;
                }

                return servicetype;
            }
        }
    }
}
