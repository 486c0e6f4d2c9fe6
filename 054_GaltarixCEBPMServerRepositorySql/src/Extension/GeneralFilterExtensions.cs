/*
 * Turns a GeneralFilter into yes/no answers about which criteria are active, so query code can add
 * a condition only when the answer is true. Empty strings count as unset. A resource or category
 * whose Id matches one fixed value counts as no filter at all.
 */
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Extension
{
    internal static class GeneralFilterExtensions
    {
        internal static bool IsFilteredByName(this GeneralFilter filter)
        {
            return !string.IsNullOrEmpty(filter.Name);
        }

        internal static bool IsFilteredBySearchText(this GeneralFilter filter)
        {
            return !string.IsNullOrEmpty(filter.SearchText);
        }

        internal static bool IsFilteredByResource(this GeneralFilter filter)
        {
            string adminsGroup = "7DF43CCDF24611D2804B00104B71BD10"; // Administrators built-in group

            // A null resource, an empty Id, or the built-in group's Id all mean no resource
            // restriction. The comparison here is plain string inequality.
            return filter.Resource != null && !string.IsNullOrEmpty(filter.Resource.Id) && filter.Resource.Id != adminsGroup;
        }

        internal static bool IsFilteredByCategory(this GeneralFilter filter)
        {
            // Unlike the resource check, this Id is compared through Compare.GuidsAreEqual rather
            // than string inequality.
            return filter.Category != null && !string.IsNullOrEmpty(filter.Category.Id) &&
                   !Compare.GuidsAreEqual(filter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1");
        }

        internal static bool IsFilteredByMinimumLastModified(this GeneralFilter filter)
        {
            // Either date bound can be set alone, which gives an open-ended range.
            return filter.LastModifiedMinimum.HasValue;
        }

        internal static bool IsFilteredByMaximumLastModified(this GeneralFilter filter)
        {
            return filter.LastModifiedMaximum.HasValue;
        }
    }
}
