using System.Globalization;
using DalsaTix.Core.Model;

namespace DalsaTix.Common.RetentionPolicy
{
    /// <summary>
    /// The descriptions of retention policy failures: the kind of item (its entry type's
    /// description) followed by the values that name the item (an id, or a name and version).
    /// </summary>
    public static class RetentionPolicyFailureTypes
    {
        public static string GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType entryType, params object[] parameters)
        {
            string kind = EnumDescriptor.GetDescription(entryType);
            if (parameters == null || parameters.Length == 0)
            {
                return kind;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", kind, string.Join(", ", parameters));
        }
    }
}
