/*
 * Key kinds for a capture profile. The JSON converter writes and reads each value as its member
 * name rather than a number, so the names must match the external strings exactly.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CaptureProfileKeyType
    {
        DOC_TYPE,
        DOC_DRAWER,
        DOC_FIELD1,
        DOC_FIELD2,
        DOC_FIELD3,
        DOC_FIELD4,
        DOC_FIELD5,
        DOC_PROPERTY,
        FOLDER_NAME,
        FOLDER_TYPE,
        FOLDER_PROPERTY,
        DOC_NAME,
        DOC_SHORTCUT
    }
}
