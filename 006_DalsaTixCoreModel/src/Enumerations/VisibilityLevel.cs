namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Visibility of a process exception (EXCEPTION.AVAILABLE_TO_USE): Private is available to use
    /// in its process (ProcessConstants.AvailableToUse), Protected is available to use for the
    /// server too (ProcessConstants.AvailableToUseForServer).
    /// </summary>
    [DataContract]
    public enum VisibilityLevel
    {
        [EnumMember]
        Private = 1,

        [EnumMember]
        Protected = 2,
    }
}
