/*
 * Turns an enum value into its declared member name after rejecting null; Enum.GetName gives null
 * for an undeclared value.
 */
using System;
using Agility.Common.Validation;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public static class EnumExtensions
    {
        public static string GetValueName(this Enum value)
        {
            ArgumentValidator.ValidateForNotNull("value", value);
            return Enum.GetName(value.GetType(), value);
        }
    }
}
