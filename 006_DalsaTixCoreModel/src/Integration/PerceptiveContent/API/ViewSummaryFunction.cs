/*
 * Summary functions a view can apply, exchanged as JSON name strings. AVERAGE is the zero member,
 * so an unset value reads as AVERAGE rather than as no function.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewSummaryFunction
    {
        AVERAGE,
        MEDIAN,
        MAXIMUM,
        MINIMUM,
        NUMERIC_MODE,
        TOTAL,
        COUNT_FUTURE,
        COUNT_PAST,
        NEXT,
        PREVIOUS,
        FIRST,
        LAST,
        LIST_COUNT
    }
}
