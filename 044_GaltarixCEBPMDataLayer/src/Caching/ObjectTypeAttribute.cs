/*
 * Marks a class for the ObjectType serialization models; Models defaults to
 * SerializationScenario.All.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class ObjectTypeAttribute : Attribute, IObjectTypeAttribute
    {
        public ObjectTypeAttribute()
        {
            Models = SerializationScenario.All;
        }

        /// <inheritdoc />
        public SerializationScenario Models { get; set; }
    }
}
