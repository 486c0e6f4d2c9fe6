// Stands in for the static map registration of AutoMapper before version 5 (Mapper.CreateMap),
// which the SDK service mappings are written against and which the served AutoMapper no longer
// has. It hands on to the served AutoMapper: the maps are collected in one configuration
// expression, and the static AutoMapper mapper is built again from it after each new map, so that
// its configuration already holds the map (as the extensions that read it expect) and is complete
// when it is validated.
using AutoMapper;
using AutoMapper.Configuration;

namespace Agility.Sdk.Services.AutoMapping
{
    public static class Mapper
    {
        private static readonly object SyncRoot = new object();
        private static readonly MapperConfigurationExpression Expression = new MapperConfigurationExpression();

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            lock (SyncRoot)
            {
                IMappingExpression<TSource, TDestination> mapping = Expression.CreateMap<TSource, TDestination>();
                Build();
                return mapping;
            }
        }

        public static void AssertConfigurationIsValid()
        {
            lock (SyncRoot)
            {
                Build();
                AutoMapper.Mapper.AssertConfigurationIsValid();
            }
        }

        private static void Build()
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(Expression);
        }
    }
}
