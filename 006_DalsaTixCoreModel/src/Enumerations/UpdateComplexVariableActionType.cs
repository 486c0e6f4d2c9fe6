using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Actions on the rows of a complex variable. Values follow declaration order (AddRow = 0 to
    /// GetRows = 3), so inserting or reordering members changes the stored numbers.
    /// </summary>
    public enum UpdateComplexVariableActionType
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
        DeleteRow,

        /// <summary>
        /// Update variable value action
        /// </summary>
        [EnumMember]
        UpdateCellValues,

        /// <summary>
        /// Get query variable value action
        /// </summary>
        [EnumMember]
        GetRows
    }
}
