/*
 * Marks a class with a related subtype and the serialization scenarios it applies to; a class may
 * carry several, and derived classes do not inherit them.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal sealed class SubTypeAttribute : Attribute, IObjectTypeAttribute
    {
        public SubTypeAttribute()
        {
            // Scenarios default to All unless the attribute sets Models.
            Models = SerializationScenario.All;
        }

        public Type Type { get; set; }

        public SerializationScenario Models { get; set; }
    }
}
