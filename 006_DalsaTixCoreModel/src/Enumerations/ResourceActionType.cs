namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Types of actions on resources
    /// </summary>
    public enum ResourceActionType
    {
        /// <summary>
        /// No action is set
        /// </summary>
        None = 0,

        /// <summary>
        /// Resource(s) to be added
        /// </summary>
        Add = 1,

        /// <summary>
        /// Resource(s) to be removed
        /// </summary>
        Remove = 2,

        /// <summary>
        /// Resource(s) to be updated
        /// </summary>
        Update = 3,
        Added = 4,
        Removed = 5,
    }
}
