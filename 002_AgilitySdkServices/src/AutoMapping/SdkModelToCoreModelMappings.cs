/*
 * Registers the single SDK-to-core map used here, from the SDK job filter to the core job filter,
 * on the static Mapper.
 */
using AutoMapper;
using DalsaTix.Common.AutoMapping;

namespace Agility.Sdk.Services.AutoMapping
{
    public static class SdkModelToCoreModelMappings
    {
        public static void Initialize()
        {
            // Map object and enum types
            Mapper.CreateMap<Sdk.Model.Jobs.JobFilter, DalsaTix.Core.Model.Jobs.JobFilter>()
              .IgnoreAllNonExisting();
        }
    }
}
