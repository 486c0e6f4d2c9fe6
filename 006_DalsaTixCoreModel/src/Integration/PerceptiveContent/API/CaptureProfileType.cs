/*
 * Capture profile kinds, sent in JSON as member-name strings. AGENT is the zero default.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CaptureProfileType
    {
        AGENT,
        INTERACT,
        EXTERNAL,
        MOBILE,
        EXTERNAL_USER
    }
}
