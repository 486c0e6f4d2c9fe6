/*
 * Adds an AutoMapper configuration helper that marks every destination member without a matching
 * source member as ignored. A map between two types can then be kept without listing those members
 * one by one.
 */
using System;
using System.Linq;
using AutoMapper;
using Agility.Common.Validation;

namespace DalsaTix.Common.AutoMapping
{
    public static class AutoMapperExtension
    {
        /// <summary>
        /// Should ignore mapping for source which are not exists in destination object 
        /// </summary>
        /// <typeparam name="TSource">Source object</typeparam>
        /// <typeparam name="TDestination">Destination Object</typeparam>
        /// <param name="expression">mappings</param>
        /// <returns>mappings</returns>
        public static IMappingExpression<TSource, TDestination> IgnoreAllNonExisting<TSource, TDestination>(this IMappingExpression<TSource, TDestination> expression)
        {
            ArgumentValidator.ValidateForNotNull("expression", expression);
            Type sourceType = typeof(TSource);
            Type destinationType = typeof(TDestination);

            // First() throws InvalidOperationException when the static Mapper configuration holds
            // no map for exactly this source and destination pair, so the map must already be
            // registered when this runs.
            var existingMaps = Mapper.Configuration.GetAllTypeMaps().First(x => x.SourceType.Equals(sourceType) && x.DestinationType.Equals(destinationType));
            foreach (var property in existingMaps.GetUnmappedPropertyNames())
            {
                // Each unmapped name is ignored on the passed expression, which changes that same
                // map; the expression is returned so configuration calls can keep chaining.
                expression.ForMember(property, opt => opt.Ignore());
            }

            return expression;
        }
    }
}
