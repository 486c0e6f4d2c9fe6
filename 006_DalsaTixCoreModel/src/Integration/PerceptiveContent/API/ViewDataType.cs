/*
 * View data types as JSON name strings. They match ColumnDataType member for member and in order,
 * so an integer cast between the two keeps its meaning only while both lists stay aligned.
 */
#pragma warning disable 1591
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
#endregion

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewDataType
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
