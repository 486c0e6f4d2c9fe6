/*
 * Holds any value together with the text to display for it, both given at construction and
 * settable afterwards.
 */
using System;

namespace Agility.Configuration.HelperClass
{
    public class ValueDisplayEnum
    {
        public ValueDisplayEnum(object value, String display)
        {
            Value = value;
            Display = display;
        }

        /// <summary>
        /// Typed as object, so callers must cast it back themselves.
        /// </summary>
        public Object Value { get; set; }
        
        public String Display { get; set; }
    }
}
