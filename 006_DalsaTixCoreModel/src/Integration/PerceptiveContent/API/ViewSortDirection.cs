/*
 * View sort order as JSON name strings, mirroring ColumnSortDirection in a separate type.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewSortDirection
    {
        ASCENDING,
        DESCENDING       
    }
}
