using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Actions on the rows of a data list variable, numbered by declaration order from AddRow = 0
    /// to GetRows = 3. New members belong at the end to keep existing numbers.
    /// </summary>
    public enum UpdateDataListVariableActionType
    {
        /// <summary>
        /// Add new row action
        /// </summary>
        [EnumMember]
        AddRow,

        /// <summary>
        /// Delete row action
        /// </summary>
        [EnumMember]
        DeleteRows,

        /// <summary>
        /// Update variable value action
        /// </summary>
        [EnumMember]
        UpdateFieldValues,

        /// <summary>
        /// Get query variable value action
        /// </summary>
        [EnumMember]
        GetRows
    }
}
