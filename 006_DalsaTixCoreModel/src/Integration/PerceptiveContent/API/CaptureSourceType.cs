/*
 * Capture source kinds as JSON name strings. KtaPro breaks the upper-case pattern but is still
 * written exactly as spelled.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CaptureSourceType
    {
        FAX_AGENT,
        CONNECTOR_SAP,
        IMPORT_AGENT,
        INTERACT_OUTLOOK,
        EXTERNAL,
        MOBILE,
        EXTERNAL_SCANNER,
        KtaPro
    }
}
