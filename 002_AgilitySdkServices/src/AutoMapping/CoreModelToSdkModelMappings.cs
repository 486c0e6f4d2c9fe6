/*
 * Registers the AutoMapper maps that turn core job summaries and job summary collections into
 * their SDK counterparts on the static Mapper.
 */
using AutoMapper;
using DalsaTix.Common.AutoMapping;

namespace Agility.Sdk.Services.AutoMapping
{
    public static class CoreModelToSdkModelMappings
    {
        public static void Initialize()
        {
          // Map object and enum types
          Mapper.CreateMap<DalsaTix.Core.Model.Jobs.JobSummary, Sdk.Model.Jobs.JobSummary>();

          Mapper.CreateMap<DalsaTix.Core.Model.Jobs.JobSummaryCollection, Sdk.Model.Jobs.JobSummaryCollection>();
        }
    }
}
