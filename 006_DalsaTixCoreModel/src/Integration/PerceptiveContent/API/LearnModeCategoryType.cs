/*
 * Learn mode categories sent as JSON name strings. The camel-cased LearnMode member is written
 * exactly as spelled.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LearnModeCategoryType
    {
        ALL,
        DOCUMENT,
        RECORD,
        LearnMode
    }
}
