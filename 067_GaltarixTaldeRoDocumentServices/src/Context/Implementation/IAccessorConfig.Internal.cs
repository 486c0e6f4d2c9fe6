/*
 * Holds accessor settings. ActType defaults to Unknown, and BatchDataAccessor copies it into its
 * context.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation
{
    public class AccessorConfig
    {
        public ActivityType ActType { get; set; }

        public AccessorConfig()
        {
            this.ActType = ActivityType.Unknown;
        }
    }   
}
