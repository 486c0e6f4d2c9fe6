/*
 * View classifiers as JSON name strings, with NONE as the zero default.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewClassifier
    {
        NONE,
        PROCESS,
        SUPERQUEUE
    }
}
