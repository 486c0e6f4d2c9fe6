/*
 * Column data types exchanged as JSON name strings. It has the same members in the same order as
 * ViewDataType, but the two are distinct types, so values pass between them only by cast or by
 * name.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ColumnDataType
    {
        STRING,
        INTEGER,
        BOOLEAN,
        DATE,
        CUSTOM_PROPERTY,
        PRIV_STRING,
        DOUBLE,
        workflowItemState,
        taskStatus,
        taskType,
        taskCompletionType,
        folderStatus,
        folderContentType,
        digitalSignatureStatus
    }
}
