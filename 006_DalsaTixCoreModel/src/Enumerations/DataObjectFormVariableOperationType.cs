namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the various data object form variables operation types.
    /// </summary>
    public enum DataObjectFormVariableOperationType
    {
        /// <summary>
        /// Gets the formvariables
        /// </summary>
        Get,

        /// <summary>
        /// Updates the form variables
        /// </summary>
        Update
    }
}
