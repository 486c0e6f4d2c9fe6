/*
 * Runs the core-to-SDK and SDK-to-core registrations in one place; Validate then has AutoMapper
 * check every registered map and throws on errors, so call Initialize first.
 */
using AutoMapper;

namespace Agility.Sdk.Services.AutoMapping
{
    public static class ModelMappings
    {
        public static void Initialize()
        {
            // Initialize mappings
            CoreModelToSdkModelMappings.Initialize();
            SdkModelToCoreModelMappings.Initialize();
        }

        public static void Validate()
        {
          // Test whether the configuration has errors
          Mapper.AssertConfigurationIsValid();
        }
    }
}
