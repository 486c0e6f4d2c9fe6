/*
 * Runs the base bootstrapper, then initializes the model mappings.
 */
using DalsaTix.Common;

namespace Agility.Sdk.Services
{
    public class SdkBootstrapper : Bootstrapper
    {
        public override void Run(bool initializeTraceLogging = true)
        {
            // Passes true whatever initializeTraceLogging holds.
            base.Run(true);

            AutoMapping.ModelMappings.Initialize();
        }
    }
}
