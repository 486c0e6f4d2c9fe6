/*
 * Sources a capture profile value can come from, exchanged in JSON as member-name strings. NONE is
 * the zero default. Names such as DOC_TYPE also appear in CaptureProfileKeyType, but the two are
 * separate types with no conversion between them.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CaptureProfileSourceType
    {
        NONE,
        DICTIONARY,
        LITERAL,
        USER_ENTRY,
        PREDEFINED_LIST,
        USER_NAME_SELECT,
        USER_NAME_CURRENT,
        USER_ID,
        DATE_TIME,
        SEQUENCE_NUM,
        UNIQUE_ID,
        SCRIPT,
        BATCH_ID,
        SYSTEM_DRAWER,
        SYSTEM_DRAWER_LIST,
        DOC_TYPE,
        DOC_TYPE_LIST,
        FOLDER_TYPE,
        FOLDER_TYPE_LIST,
        DOC_KEY,
        DOC_PROPERTY,
        LEGACY_FOLDER_TYPE,
        TARGET_NAME,
        EXTERNAL
    }
}
