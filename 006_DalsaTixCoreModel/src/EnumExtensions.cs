using System;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Lets an enum value give its description directly, as in value.GetDescription(): the text of
    /// its Description attribute, or its name when it has none.
    /// </summary>
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            return EnumDescriptor.GetDescription(value);
        }

        public static string GetEnumDescription(this Enum value)
        {
            return EnumDescriptor.GetDescription(value);
        }
    }
}
