/*
 * Column visibility, written to JSON as HIDDEN, VISIBLE or NEVER. HIDDEN is the zero default.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ColumnDisplayType
    {
        HIDDEN,
        VISIBLE,
        NEVER
    }
}
