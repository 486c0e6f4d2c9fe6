/*
 * Kinds of view sent as JSON name strings. DOCUMENT is the zero default value.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewCategory
    {
        DOCUMENT,
        FOLDER,
        TASK,
        WORKFLOW,
        FOLDER_CONTENT
    }
}
