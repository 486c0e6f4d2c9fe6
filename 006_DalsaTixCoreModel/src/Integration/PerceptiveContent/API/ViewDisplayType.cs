/*
 * View visibility, HIDDEN or VISIBLE, as JSON name strings. Unlike ColumnDisplayType, it has no
 * NEVER member.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewDisplayType
    {
        HIDDEN,
        VISIBLE        
    }
}
