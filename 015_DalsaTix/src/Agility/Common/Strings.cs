/*
 * Looks up localized text in one shared resource manager; StringName overloads use the enum
 * member's name as the key, and params overloads treat the found text as a composite format.
 */
namespace Agility.Common
{
    public static class Strings
    {
        public static string GetString(StringName name)
        {
            // Without a culture argument the lookup uses the current UI culture, and a missing key
            // yields null.
            string something = global::DalsaTix.Integration.Common.Resources.StringResources.ResourceManager.GetString(name.ToString());
            return something;
        }

        public static string GetString(string name)
        {
            return global::DalsaTix.Integration.Common.Resources.StringResources.ResourceManager.GetString(name);
        }

        public static string GetStringWithCurrentCulture(StringName name)
        {
            // This picks the resource by CurrentCulture rather than by the UI culture.
            string something = global::DalsaTix.Integration.Common.Resources.StringResources.ResourceManager.GetString(name.ToString(), System.Globalization.CultureInfo.CurrentCulture);
            return something;
        }

        public static string GetString(string name, params object[] customParameters)
        {
            string value = global::DalsaTix.Integration.Common.Resources.StringResources.ResourceManager.GetString(name);
            // Invariant formatting renders 1.5 as "1.5" rather than "1,5"; null text from a
            // missing key makes string.Format throw.
            value = string.Format(System.Globalization.CultureInfo.InvariantCulture, value, customParameters);

            return value;
        }

        public static string GetString(StringName name, params object[] customParameters)
        {
            return GetString(name.ToString(), customParameters);
        }
    }
}
